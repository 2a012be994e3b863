/*
 * Tests for the helpers that decide a web source's file type. GetSubType takes the part of a media
 * type after the slash. Each network test starts a local HttpListener that answers HEAD and GET
 * differently, so it can check that the sync and async lookups try HEAD first and then fall back
 * to GET. When neither request yields a usable type they return an empty string.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace Folio.Win.Tests
{
    // The file type of a web source, as the browser's save menu works it out.
    public class FileTypeTests
    {
        [Fact]
        public void TheSubtypeOfAMediaTypeIsTheFileType()
        {
            Assert.Equal("pdf", DrawControls.GetSubType("application/pdf"));
            Assert.Equal("Unknown", DrawControls.GetSubType(null));
            // A media type without a slash, or no media type at all, gives "Unknown".
            Assert.Equal("Unknown", DrawControls.GetSubType("text"));
        }

        /// <summary>
        /// Serves one local address: HEAD answers with headContentType (none when null), GET with
        /// getStatus and image/jpeg.
        /// </summary>
        static (HttpListener, string) Serve(string headContentType, int getStatus)
        {
            // Binding to port 0 lets the OS choose a free port, which is read and then released so
            // HttpListener can take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string url = $"http://localhost:{port}/file/";
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    // GetContext throws once the listener is disposed, which ends the serving
                    // loop.
                    try { context = listener.GetContext(); } catch (Exception) { return; }
                    if (context.Request.HttpMethod == "HEAD")
                    {
                        // When no type is given for HEAD, the response carries no Content-Type
                        // header, which forces the caller to fall back to GET.
                        if (headContentType != null) context.Response.ContentType = headContentType;
                    }
                    else
                    {
                        context.Response.StatusCode = getStatus;
                        context.Response.ContentType = "image/jpeg";
                    }
                    // Closing the response sends it, and the loop then waits for the next request.
                    context.Response.Close();
                }
            });
            return (listener, url);
        }

        [Fact]
        public async Task TheTypeComesFromHeadThenFromGetAndIsEmptyOnAFailure()
        {
            var (listener, url) = Serve("image/png", 200);
            using (listener)
            {
                // The HEAD type "image/png" is answered, so the subtype "png" is returned without
                // the GET type being used.
                Assert.Equal("png", DrawControls.GetFileTypeFromUrl(url));
                Assert.Equal("png", await DrawControls.GetFileTypeFromUrlAsync(url));
            }
            // No type on HEAD: GET's headers tell it.
            (listener, url) = Serve(null, 200);
            using (listener)
            {
                Assert.Equal("jpeg", DrawControls.GetFileTypeFromUrl(url));
                Assert.Equal("jpeg", await DrawControls.GetFileTypeFromUrlAsync(url));
            }
            // No type on HEAD and GET fails: "".
            (listener, url) = Serve(null, 404);
            using (listener)
            {
                // The GET answer would be image/jpeg, but its 404 status keeps that type from
                // being used, so the result is "".
                Assert.Equal("", DrawControls.GetFileTypeFromUrl(url));
                Assert.Equal("", await DrawControls.GetFileTypeFromUrlAsync(url));
            }
        }
    }
}
