namespace Folio.SharedDataStructure
{
    /// <summary>
    /// Template app Jsong Info data
    /// </summary>
    public class TemplateAppData
    {

        /// <summary>
        /// Template app id.
        /// </summary>
        public int TempleteAppInteger1 { get; set; }

        /// <summary>
        /// Template app Name.
        /// </summary>
        public string TempleteAppName { get; set; }

        /// <summary>
        /// Template app Title
        /// </summary>
        public string TempleteAppString3 { get; set; }
    }


    /// <summary>
    /// App Registry Json Request
    /// </summary>
    public class AppRegistry
    {
        /// <summary>
        /// Running id.
        /// </summary>
        public int RunningID { get; set; }

        /// <summary>
        /// App id.
        /// </summary>
        public int AppID { get; set; }

        /// <summary>
        /// App type.
        /// </summary>
        public int AppType { get; set; }

        /// <summary>
        /// If it is servers app
        /// </summary>
        public bool IfServiceApp { get; set; }

        /// <summary>
        /// app call source id
        /// </summary>
        public int CallingAppRunningID { get; set; }

        /// <summary>
        /// App Name.
        /// </summary>
        public string? AppName { get; set; }

        /// <summary>
        /// Template app data.
        /// </summary>
        public TemplateAppData TemplateAppData {get; set;}

        /// <summary>
        /// App Parent ID
        /// </summary>
        public int ParentAppID { get; set; }

        /// <summary>
        /// If it is tray app
        /// </summary>
        public bool IfTrayApp { get; set; }

        /// <summary>
        /// If it is the desktop app
        /// </summary>
        public bool IfADesktopApp { get; set; }

        /// <summary>
        /// If it runs as a published app
        /// </summary>
        public bool IfAppPublished { get; set; }

    }
}
