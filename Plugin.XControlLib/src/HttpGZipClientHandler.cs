using System.Net;
using System.Net.Http;

namespace Plugin.XControlLib
{
    /// <summary>
    /// Leaves a gzip reply packed, with its Content-Encoding header, so that MyRestClient can see
    /// the encoding and read the reply through HttpGZipContent.
    /// </summary>
    public class HttpGZipClientHandler : HttpClientHandler
    {
        public HttpGZipClientHandler()
        {
            AutomaticDecompression = DecompressionMethods.None;
        }
    }
}
