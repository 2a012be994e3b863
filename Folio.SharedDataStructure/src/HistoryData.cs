namespace Folio.SharedDataStructure
{
    /// <summary>
    /// History data classs
    /// </summary>
    public class HistoryData
    {
        /// <summary>
        /// history id.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// history name.
        /// </summary>
        public string ColumnName { get; set; }

        /// <summary>
        /// history value.
        /// </summary>
        public object Value { get; set; }

    }
}
