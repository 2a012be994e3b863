namespace Folio.SharedDataStructure
{

    /// <summary>
    /// Image JSON Request creator
    /// </summary>
    public class FileService
    {
        /// <summary>
        /// Service object id.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Service App Id.
        /// </summary>
        public int AppID { get; set; }

        /// <summary>
        /// Service Data Value.
        /// </summary>
        public string dataValue { get; set; }

        /// <summary>
        /// Service Varibable Output Name.
        /// </summary>
        public string VariableName { get; set; }

        /// <summary>
        /// Service Varibable Type.
        /// </summary>
        public string VariableType { get; set; }
    }

}
