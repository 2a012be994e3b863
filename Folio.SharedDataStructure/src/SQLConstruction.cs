using System.IO;

namespace Folio.SharedDataStructure
{
    /// <summary>
    /// With Parameter JSON Request
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1844:Provide memory-based overrides of async methods when subclassing 'Stream'", Justification = "<Pending>")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2215:Dispose methods should call base class dispose", Justification = "<Pending>")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1810:Initialize reference type static fields inline", Justification = "<Pending>")]
    public class SQLConstruction
    {
        #region Basic
        /// <summary>
        /// App ID
        /// </summary>
        public int AppID { get; set; }

        /// <summary>
        /// LeftValue data type
        /// </summary>
        public string? LeftType { get; set; }

        /// <summary>
        /// LeftValue Value
        /// </summary>
        public string? LeftValue { get; set; }

        /// <summary>
        /// RightValue data type
        /// </summary>
        public int RightType { get; set; }

        /// <summary>
        /// RightValue Value
        /// </summary>
        public string? RightValue { get; set; }

        /// <summary>
        /// Table name
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// User ID.
        /// </summary>
        public int UserID { get; set; }

        /// <summary>
        /// Command ID
        /// </summary>
        public int CommandID { get; set; }

        /// <summary>
        /// Query Name
        /// </summary>
        public string? queryName { get; set; }

        /// <summary>
        /// Type
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// Database
        /// </summary>
        public string? Database { get; set; }

        /// <summary>
        /// RightValueBlob
        /// </summary>
        public byte[] RightValueBlob { get; set; }

        /// <summary>
        /// If Blob
        /// </summary>
        public int ifBlob { get; set; }

        /// <summary>
        /// ConnectingString
        /// </summary>
        public string connectingString { get; set; }

        /// <summary>
        /// ConnectingString Name
        /// </summary>
        public string connectingStringName { get; set; }
        #endregion
    }
}
