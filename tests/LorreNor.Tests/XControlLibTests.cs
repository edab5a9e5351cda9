/*
 * Tests the control library's REST client and tree search apart from the app. Listener is a local
 * HTTP server that answers each request through a caller-supplied function. It records every path
 * and query and gzips the reply when asked. Clients are pointed at it with SetHost and SetAddress.
 * The tests then check query encoding, gzip decoding, posted bodies, token renewal with a repeated
 * request, error codes, and form and multipart posts. A last test runs SearchModels over a small
 * three-level tree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using NorvaTra.Query;
using Plugin.XControlLib;
using Plugin.XControlLib.Interface;
using XControlLib.TreeViewEx;
using Xunit;

namespace LorreNor.Tests
{
    public class XControlLibTests
    {
        /// <summary>A one-path HTTP listener on 127.0.0.1 that answers each request with reply(request, body).</summary>
        sealed class Listener : IDisposable
        {
            /// <summary>
            /// Started in the constructor and closed by Dispose, which also ends the serving loop.
            /// </summary>
            readonly HttpListener http = new HttpListener();
            public readonly string Host;
            /// <summary>
            /// Path and query of each request in arrival order; guarded by a lock because the
            /// serving loop adds to it on another thread.
            /// </summary>
            public readonly List<string> Urls = new List<string>();

            public Listener(Func<HttpListenerRequest, string, (string text, bool gzip)> reply)
            {
                // Binding to port 0 lets the system choose a free port; the probe stops so
                // HttpListener can take that port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Host = "http://127.0.0.1:" + port;
                // HttpListener prefixes must end with a slash.
                http.Prefixes.Add(Host + "/");
                http.Start();
                // Serves one request at a time until the listener is closed.
                Task.Run(async () =>
                {
                    while (http.IsListening)
                    {
                        HttpListenerContext ctx;
                        // GetContextAsync throws once Dispose closes the listener, and the catch
                        // ends the loop.
                        try { ctx = await http.GetContextAsync(); } catch { return; }
                        // The body is read before calling reply, so echoing replies can return it.
                        var body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                        lock (Urls) Urls.Add(ctx.Request.Url.PathAndQuery);
                        var (text, gzip) = reply(ctx.Request, body);
                        var bytes = Encoding.UTF8.GetBytes(text);
                        if (gzip)
                        {
                            var packed = new MemoryStream();
                            // leaveOpen keeps the MemoryStream usable after disposing the
                            // GZipStream, which writes the gzip trailer; ToArray then takes the
                            // complete data.
                            using (var z = new GZipStream(packed, CompressionMode.Compress, true)) z.Write(bytes, 0, bytes.Length);
                            bytes = packed.ToArray();
                            ctx.Response.AddHeader("Content-Encoding", "gzip");
                        }
                        ctx.Response.ContentType = "application/json";
                        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        // Closing sends the response and frees the context for the next request.
                        ctx.Response.Close();
                    }
                });
            }

            public void Dispose() => http.Close();
        }

        /// <summary>
        /// Lower-case property names match the JSON keys the listener writes.
        /// </summary>
        class Item { public string name { get; set; } public int count { get; set; } }

        [Fact]
        public async Task GetWithQueryStringsReadsGzipReply()
        {
            // Echoes the query values back in a gzipped reply, so the test sees both URL encoding
            // of the space and non-ASCII text and decompression.
            using var server = new Listener((req, body) => ("{\"code\":\"0\",\"result\":{\"name\":\"" + req.QueryString["name"] + "\",\"count\":" + req.QueryString["n"] + "}}", true));
            var client = new XControlLibImp().GetRestClient();
            client.SetHost(server.Host);
            client.SetAddress("/api/item");
            client.AddQueryString("name", "罐 1");
            client.AddQueryString("n", "3");
            var reply = await client.Get<ResponseMessage<Item>>();
            Assert.True(reply.IsOk());
            Assert.Equal("罐 1", reply.result.name);
            Assert.Equal(3, reply.result.count);
        }

        [Fact]
        public async Task PostObjectReadsResponseMessage()
        {
            // Echoes the posted body as the result; code 200 counts as OK here, as code 0 does
            // elsewhere.
            using var server = new Listener((req, body) => ("{\"code\":\"200\",\"message\":\"\",\"result\":" + body + "}", false));
            var client = new MyRestClient();
            client.SetHost("http://unused.example");
            // An absolute address is used as given, so the host set just before is not used and
            // the listener sees only the path.
            client.SetAddress(server.Host + "/api/item/update");
            var reply = await client.Post<ResponseMessage<Item>>(new Item { name = "LNG", count = 7 });
            Assert.True(reply.IsOk());
            Assert.Equal(("LNG", 7), (reply.result.name, reply.result.count));
            Assert.Equal("/api/item/update", server.Urls[0]);
        }

        [Fact]
        public async Task ExpiredTokenIsRenewedAndTheRequestRepeated()
        {
            // Every request answers 401 unless its userToken is "new".
            using var server = new Listener((req, body) => req.QueryString["userToken"] == "new"
                ? ("{\"code\":\"0\",\"message\":\"\",\"result\":{\"name\":\"ok\",\"count\":1}}", false)
                : ("{\"code\":\"401\",\"message\":\"token expired\"}", false));
            var client = new MyRestClient();
            int renewals = 0;
            // Counts renewals and supplies the new token for the retry.
            client.SetTokenExpairedDelegate(() => { renewals++; return Task.FromResult("new"); });
            try
            {
                client.SetHost(server.Host);
                client.SetAddress("/api/item");
                client.AddQueryString("userToken", "old");
                var reply = await client.Get<ResponseMessage<Item>>();
                Assert.Equal(1, renewals);
                Assert.Equal("ok", reply.result.name);
                // The retry replaces the userToken value rather than adding a second one.
                Assert.Equal(new[] { "/api/item?userToken=old", "/api/item?userToken=new" }, server.Urls);

                // This second client never registers a delegate, yet its renewal is counted too,
                // so the delegate set above applies beyond its own instance; the finally block
                // clears it for that reason.
                var posted = new MyRestClient();
                posted.SetHost(server.Host);
                posted.SetAddress("/api/item");
                posted.AddQueryString("userToken", "old");
                Assert.Equal("ok", (await posted.Post<ResponseMessage<Item>>(new Item())).result.name);
                Assert.Equal(2, renewals);
            }
            finally
            {
                client.SetTokenExpairedDelegate(null);
            }
        }

        [Fact]
        public async Task ErrorsArraysAndFormsReachTheCaller()
        {
            // Routes by path: a bare array, a form echo of the query and content type, and an
            // error reply for anything else.
            using var server = new Listener((req, body) => req.Url.AbsolutePath switch
            {
                "/api/list" => ("[{\"name\":\"a\",\"count\":1}]", false),
                "/api/form" => ("{\"name\":\"" + req.QueryString["q"] + "|" + req.ContentType.Split(';')[0] + "\",\"count\":1}", false),
                _ => ("{\"code\":\"500\",\"message\":\"failed\",\"result\":\"x\"}", false),
            });
            var client = new MyRestClient();
            client.SetHost(server.Host);
            client.SetAddress("/api/list");
            // A bare JSON array deserializes straight into a list, for GET and POST alike.
            Assert.Equal("a", (await client.Get<List<Item>>())[0].name);
            Assert.Equal(1, (await client.Post<List<Item>>(new Item()))[0].count);

            client.SetAddress("/api/fail");
            await client.Post<string>(new Item());
            // After an error reply, GetError holds the server's code.
            Assert.Equal("500", client.GetError().code);
            Assert.Null(await client.Post<ResponseMessage<Item>>(new Item()));
            // Reading that error reply as ResponseMessage<Item> returns null and sets the error
            // code to -1.
            Assert.Equal("-1", client.GetError().code);

            client.SetAddress("/api/form");
            // The value contains & and =, so it must be escaped for the server to read it back
            // whole.
            client.AddQueryString("q", "a&b=c");
            Assert.Equal("a&b=c|application/x-www-form-urlencoded", (await client.PostForm<Item>(null, new Dictionary<string, string> { ["n"] = "1" }, null)).name);
            // An object reply read as a list returns null rather than throwing.
            Assert.Null(await client.PostForm<List<Item>>(null, null, null));
            // Both form posts reached the server, so that null came from reading the reply, not
            // from a failed request.
            Assert.Equal(2, server.Urls.Count(u => u.StartsWith("/api/form")));
            var files = new List<FileBinaryData> { new FileBinaryData { Tag = "1", FileName = "a.png", BinaryData = new byte[] { 1 } } };
            // PostMultiPartForm returns the raw reply text; the query string is still sent, and
            // the content type is multipart.
            var uploaded = JsonConvert.DeserializeObject<Item>(await client.PostMultiPartForm(files, "file", "image/png", null, null));
            Assert.Equal("a&b=c|multipart/form-data", uploaded.name);
        }

        [Fact]
        public void SearchModelsFindsNodesAtEveryDepth()
        {
            // Three levels deep, with matches at the root and the grandchild and none in between.
            var root = new TreeNodeModel { Title = "North Depot", Key = "1" };
            var city = new TreeNodeModel { Title = "Harbin station", Key = "2" };
            var yard = new TreeNodeModel { Title = "north yard", Key = "3" };
            root.SubItems.Add(city);
            city.SubItems.Add(yard);
            var roots = new ObservableCollection<TreeNodeModel> { root, new TreeNodeModel { Title = "South", Key = "4" } };

            var found = new ObservableCollection<TreeNodeModel>();
            // Matching ignores case, so "NORTH" finds "North Depot" and "north yard", and results
            // are added in tree order.
            TreeViewEx.SearchModels(roots, "NORTH", ref found);
            Assert.Equal(new[] { "1", "3" }, new[] { found[0].Key, found[1].Key });

            var none = new ObservableCollection<TreeNodeModel>();
            TreeViewEx.SearchModels(roots, "WEST", ref none);
            // With no match, the result collection stays empty.
            Assert.Empty(none);
        }
    }
}
