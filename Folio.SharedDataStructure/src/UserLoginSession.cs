using System;

namespace Folio.SharedDataStructure
{
    /// <summary>
    /// Login Session Class
    /// </summary>
    public class UserLoginSession
    {
        /// <summary>
        /// Session ID
        /// </summary>
        public int SessionID { get; set; }

        /// <summary>
        /// User ID
        /// </summary>
        public int UserID { get; set; }

        /// <summary>
        /// Login Time UTC
        /// </summary>
        public DateTime LoginTimeUTC { get; set; }

        /// <summary>
        /// Logout Time UTC
        /// </summary>
        public DateTime? LogoutTimeUTC { get; set; }

        /// <summary>
        /// Login Time Client
        /// </summary>
        public DateTime LoginTimeClient { get; set; }

        /// <summary>
        /// Logout Time Client
        /// </summary>
        public DateTime? LogoutTimeClient { get; set; }
    }
}
