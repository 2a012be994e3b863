namespace Folio.SharedDataStructure
{
    /// <summary>
    /// File Manager JSON Response
    /// </summary>
    public class FileManager
    {
        /// <summary>
        /// App Id.
        /// </summary>
        public int AppID { get; set; }

        /// <summary>
        /// Saved File.
        /// </summary>
        public byte[] SavedFile { get; set; }

        /// <summary>
        /// Variable Type.
        /// </summary>
        public string VariableType { get; set; }

        /// <summary>
        /// URL.
        /// </summary>
        public string FileURL { get; set; }

        /// <summary>
        /// If it is URL.
        /// </summary>
        public bool IsUrl { get; set; }

    }
}
