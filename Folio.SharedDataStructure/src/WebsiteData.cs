namespace Folio.SharedDataStructure
{

    /// <summary>
    /// Website data
    /// </summary>
    public class WebsiteData
    {
        /// <summary>
        /// Web Title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Web Description.
        /// </summary>
        public string Description { get; set; }
    }
}
