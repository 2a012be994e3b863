namespace Folio.SharedDataStructure
{
    /// <summary>
    /// UserId Response JSON
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// Password.
        /// </summary>
        public string password { get; set; } = null!;

        /// <summary>
        /// UserId
        /// </summary>
        public int userId { get; set; }

        /// <summary>
        /// Changing Required
        /// </summary>
        public int changeRequired { get; set; }
    }
}
