using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace Folio.SharedDataStructure
{
    public class Favicon
    {
        /// <summary>
        /// Fetches the site's /favicon.ico (5 s at most). Returns the icon (null when there is
        /// none) and the address it was asked at.
        /// </summary>
        public static async Task<Tuple<MemoryStream, string>> checkFavicon(string webUrl)
        {
            string faviconUrl = null;
            try
            {
                faviconUrl = new Uri(new Uri(webUrl), "/favicon.ico").ToString();
                using (var httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(5) })
                {
                    byte[] data = await httpClient.GetByteArrayAsync(faviconUrl);
                    return Tuple.Create(new MemoryStream(data), faviconUrl);
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is UriFormatException)
            {
                return Tuple.Create((MemoryStream)null, faviconUrl);
            }
        }
    }
}
