using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace Folio.SharedDataStructure
{
    public class Favicon
    {
        /// <summary>
        /// Fetches the site's icon from the favicon service (Favicon:ServiceUrl, as
        /// BaseCore.CheckAndInsertSearchNameWithFavicon does; 5 s at most). Returns the icon (null
        /// when there is none) and the address it was asked at. It does not come back to the
        /// caller's context, so a caller on the window's thread can wait for its Result.
        /// </summary>
        public static async Task<Tuple<MemoryStream, string>> checkFavicon(string webUrl)
        {
            string faviconUrl = null;
            try
            {
                faviconUrl = SharedDataStructures.AppSettings["Favicon:ServiceUrl"] + webUrl;
                using (var httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(5) })
                {
                    byte[] data = await httpClient.GetByteArrayAsync(faviconUrl).ConfigureAwait(false);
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
