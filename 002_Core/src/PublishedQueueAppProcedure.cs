namespace Core
{
    /// <summary>
    /// Helpers of the published app's queued procedures; IsUrlValid tells a web address from a
    /// stored file's name (BaseCore.13.cs, BaseCtlr.SocialMedialSearch.cs).
    /// </summary>
    public static partial class PublishedQueueAppProcedure
    {
        /// <summary>True for an absolute http or https address.</summary>
        public static bool IsUrlValid(string url)
            => System.Uri.TryCreate(url, System.UriKind.Absolute, out System.Uri uri) && (uri.Scheme == System.Uri.UriSchemeHttp || uri.Scheme == System.Uri.UriSchemeHttps);
    }
}
