// Stand-in for App.Utils (an auto-updater built on NetSparkleUpdater): only the members that Core calls.
// It reaches no update server: it never finds or downloads an update, so there is never one to install.
using App.Utils.Models;

namespace App.Utils
{
    public class DarkModeAutoUpdateOrchastrator
    {
        private readonly AutoUpdateSettings settings;
        private readonly NetSparkleCallBacks callBacks;

        public DarkModeAutoUpdateOrchastrator(AutoUpdateSettings settings, NetSparkleCallBacks callBacks)
        {
            this.settings = settings;
            this.callBacks = callBacks;
        }

        /// <summary>Installs the downloaded update; no update is ever downloaded here, so it completes at once.</summary>
        public Task InstallUpdatesAsync() => Task.CompletedTask;
    }
}

namespace App.Utils.Models
{
    /// <summary>Where updates are looked for and how they are checked and installed.</summary>
    public class AutoUpdateSettings
    {
        public string AppCastUrl { get; set; }
        public string DownloadFolder { get; set; }
        public string PublicKey { get; set; }
        public bool AutoUpdateCheckEnabled { get; set; }
        public string DownloadBaseUrl { get; set; }
        public string InstallerFamilyName { get; set; }
    }

    /// <summary>What the updater calls back while it updates.</summary>
    public class NetSparkleCallBacks
    {
        public Action OnCloseApplication { get; set; }
        public EventHandler OnPreparingToExit { get; set; }
        public EventHandler OnDownloadCompleted { get; set; }
    }
}
