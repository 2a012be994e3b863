using System;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Core
{
    /// <summary>The page that Wiki.WikiResult found for a search text.</summary>
    public class WikiResultItems
    {
        /// <summary>The search text the page was looked up for.</summary>
        public string searchContent;

        /// <summary>The page's id; null when no page has that title.</summary>
        public int? pageid;

        public string title;

        /// <summary>The page's opening text, plain; fetched only when "extract" was asked for.</summary>
        public string extract;
    }

    /// <summary>Looks pages up through the MediaWiki query API at the address the setting Wiki:ApiUrl holds.</summary>
    public static class Wiki
    {
        /// <summary>
        /// The page titled searchContent (redirects followed). field "extract" also fetches the
        /// page's opening text; "title" fetches the title alone. appID is the app that asks.
        /// </summary>
        public static WikiResultItems WikiResult(string searchContent, string field, int appID)
        {
            var result = new WikiResultItems { searchContent = searchContent };
            if (string.IsNullOrEmpty(searchContent))
            {
                return result;
            }
            string url = Program.AppSettings["Wiki:ApiUrl"] + "?action=query&format=json&formatversion=2&redirects=1&prop="
                + (field == "extract" ? "extracts&exintro=1&explaintext=1" : "info")
                + "&titles=" + Uri.EscapeDataString(searchContent);
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                client.Headers[HttpRequestHeader.UserAgent] = Folio.Client.HAppSettings.ProductTitle;
                JToken page = JObject.Parse(client.DownloadString(url))["query"]?["pages"]?.First;
                result.pageid = (int?)page?["pageid"];
                result.title = (string)page?["title"];
                result.extract = (string)page?["extract"];
            }
            return result;
        }
    }
}
