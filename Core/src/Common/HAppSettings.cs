namespace Folio.Client
{
    /// <summary>
    /// The program's named settings, read from Program.AppSettings (section "App"). An unset
    /// value reads as an empty string.
    /// </summary>
    public static class HAppSettings
    {
        public static string ProductTitle => Core.Program.AppSettings["App:ProductTitle"] ?? "";

        public static string HelpSiteUrl => Core.Program.AppSettings["App:HelpSiteUrl"] ?? "";

        public static string HelpGuideFile => Core.Program.AppSettings["App:HelpGuideFile"] ?? "";
    }
}
