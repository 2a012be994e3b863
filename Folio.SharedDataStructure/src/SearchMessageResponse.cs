using System;

namespace Folio.SharedDataStructure
{
    /// <summary>
    /// Search Message Response JSON
    /// </summary>
    public class SearchMessageResponse
    {
        /// <summary>
        /// Group guid
        /// </summary>
        public string groupGuid { get; set; } = null!;

        /// <summary>
        /// Message guid
        /// </summary>
        public string messageGuid { get; set; } = null!;

        /// <summary>
        /// Sender user ID
        /// </summary>
        public int senderUserId { get; set; }

        /// <summary>
        /// Sender name set
        /// </summary>
        public object? senderName { get; set; }

        /// <summary>
        /// Message content
        /// </summary>
        public string message { get; set; } = null!;

        /// <summary>
        /// Device ID
        /// </summary>
        public object? deviceId { get; set; }

        /// <summary>
        /// Device type
        /// </summary>
        public object? deviceType { get; set; }

        /// <summary>
        /// sent time utc
        /// </summary>
        public System.DateTime sentTimeUtc { get; set; }

        /// <summary>
        /// Time Zone name
        /// </summary>
        public string timeZone { get; set; } = null!;

    }
}
