namespace Core
{
    /// <summary>How a paired table keeps its text (valuesdb.pairedtablenames.TextType); 0 is plain text.</summary>
    public enum TextType
    {
        /// <summary>The text is in EString1..EString10, AES-encrypted with the table's key.</summary>
        Encrypted = 1
    }
}
