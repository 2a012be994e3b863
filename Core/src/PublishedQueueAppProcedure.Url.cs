using System;

namespace Core
{
    public static partial class PublishedQueueAppProcedure
    {
        /// <summary>
        /// True when text is a whole web address (http or https) to download from; anything else
        /// is the name of a file in the storage container.
        /// </summary>
        public static bool IsUrlValid(string text)
        {
            return Uri.TryCreate(text, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }
    }
}
