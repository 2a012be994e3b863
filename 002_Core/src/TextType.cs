namespace Core
{
    /// <summary>
    /// valuesdb.pairedtablenames.TextType: how a paired table keeps its text (BaseCore.14/15); 0,
    /// the default when no row names it, is plain text.
    /// </summary>
    public enum TextType
    {
        Encrypted = 1
    }
}
