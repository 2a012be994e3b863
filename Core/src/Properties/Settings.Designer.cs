using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Core.Properties
{
    /// <summary>
    /// The updater's settings (Settings.settings); CreateUpdaterIntance reads them.
    /// </summary>
    [CompilerGenerated]
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.2.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        [DebuggerNonUserCode]
        public string AppCastPath => (string)this["AppCastPath"];

        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        [DebuggerNonUserCode]
        public string DownloadFolder => (string)this["DownloadFolder"];

        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        [DebuggerNonUserCode]
        public string PublicKey => (string)this["PublicKey"];

        [ApplicationScopedSetting]
        [DefaultSettingValue("False")]
        [DebuggerNonUserCode]
        public bool AutoUpdateCheckEnabled => (bool)this["AutoUpdateCheckEnabled"];

        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        [DebuggerNonUserCode]
        public string DownloadBaseUrl => (string)this["DownloadBaseUrl"];

        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        [DebuggerNonUserCode]
        public string InstallerFamilyName => (string)this["InstallerFamilyName"];
    }
}
