// Stand-in for the ModernHttpClient package (not served here): its handler is the plain
// HttpClientHandler of .NET, which does the same work on this machine.
using System.Net.Http;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
    }
}
