using System;

namespace Folio.SharedDataStructure
{
    /// <summary>
    /// GroupId Response JSON
    /// </summary>
    public class GetGroupIdResponse
    {
        /// <summary>
        /// Group Name
        /// </summary>
        public string groupName { get; set; } = null!;

        /// <summary>
        /// System Defined Group Name
        /// </summary>
        public string systemGroupName { get; set; } = null!;

        /// <summary>
        /// Group Guid
        /// </summary>
        public string groupUuid { get; set; } = null!;

        /// <summary>
        /// Created Date
        /// </summary>
        public DateTime createdOnUtc { get; set; }
    }
}
