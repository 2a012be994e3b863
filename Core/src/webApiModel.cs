/*
 * Classes shaped like a JSON search response. Root holds the type string, a WebPages block and raw
 * entities. WebPages holds a search URL, an estimated match count and a list of Value items. Value
 * carries fields for both page and image results.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Core
{
    public class Root
    {
        public string _type { get; set; }
        public WebPages webPages { get; set; }
        /// <summary>
        /// Kept as a JObject, so its contents can be read without a fixed class.
        /// </summary>
        public Newtonsoft.Json.Linq.JObject entities { get; set; }
    }
    public class Value
    {
        public string id { get; set; }
        public string name { get; set; }
        public string url { get; set; }
        public bool isFamilyFriendly { get; set; }
        public string displayUrl { get; set; }
        public string snippet { get; set; }
        /// <summary>
        /// DateTime is a value type, so when a date is absent it stays DateTime.MinValue rather
        /// than null.
        /// </summary>
        public DateTime dateLastCrawled { get; set; }
        public string language { get; set; }
        public bool isNavigational { get; set; }
        public string thumbnailUrl { get; set; }
        public string webSearchUrl { get; set; }
        public string description { get; set; }
        public string bingId { get; set; }
        public DateTime datePublished { get; set; }
        public string contentUrl { get; set; }
        public string hostPageUrl { get; set; }
        public string contentSize { get; set; }
        public string encodingFormat { get; set; }
        public string hostPageDisplayUrl { get; set; }
        /// <summary>
        /// Width and height stay 0 when absent.
        /// </summary>
        public int width { get; set; }
        public int height { get; set; }
        /// <summary>
        /// A System.Drawing image held in memory alongside the result's URL fields.
        /// </summary>
        public Image image { get; set; }
        public string category { get; set; }
    }

    public class WebPages
    {
        public string webSearchUrl { get; set; }
        public int totalEstimatedMatches { get; set; }
        public List<Value> value { get; set; }
    }
}
