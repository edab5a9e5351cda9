using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Plugin.XControlLib
{
    /// <summary>
    /// The unpacked body of a gzip reply; its text is read as UTF-8, like the server's JSON.
    /// </summary>
    public class HttpGZipContent : HttpContent
    {
        private readonly Stream packed;

        public HttpGZipContent(Stream packed)
        {
            this.packed = packed;
            Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json") { CharSet = "utf-8" };
        }

        protected override async Task SerializeToStreamAsync(Stream stream, TransportContext context)
        {
            using (var gzip = new GZipStream(packed, CompressionMode.Decompress))
            {
                await gzip.CopyToAsync(stream);
            }
        }

        protected override bool TryComputeLength(out long length)
        {
            length = -1;
            return false;
        }
    }
}
