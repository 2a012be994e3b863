// Stand-in for AxWMPLib, the Windows Media Player ActiveX control: only the members that Folio.Win and Core call.
// A device: a plain Control that keeps its media URL, settings and play state and raises the player's events;
// no sound or picture is made.
using WMPLib;

namespace AxWMPLib
{
    public delegate void _WMPOCXEvents_PlayStateChangeEventHandler(object sender, _WMPOCXEvents_PlayStateChangeEvent e);

    public delegate void _WMPOCXEvents_ClickEventHandler(object sender, _WMPOCXEvents_ClickEvent e);

    public class _WMPOCXEvents_PlayStateChangeEvent
    {
    }

    public class _WMPOCXEvents_ClickEvent
    {
    }

    public class AxWindowsMediaPlayer : Control
    {
        private string url = "";

        public AxWindowsMediaPlayer()
        {
            settings = new PlayerSettings();
            Ctlcontrols = new PlayerControls(this);
        }

        /// <summary>The media to play. Setting it readies the player, and starts it when settings.autoStart is on.</summary>
        public string URL
        {
            get => url;
            set
            {
                url = value ?? "";
                if (url.Length == 0)
                    SetPlayState(WMPPlayState.wmppsUndefined);
                else if (settings.autoStart)
                    SetPlayState(WMPPlayState.wmppsPlaying);
                else
                    SetPlayState(WMPPlayState.wmppsReady);
            }
        }

        public string uiMode { get; set; } = "full";

        public bool enableContextMenu { get; set; } = true;

        public IWMPSettings settings { get; }

        public IWMPControls Ctlcontrols { get; }

        public WMPPlayState playState { get; private set; }

        public event _WMPOCXEvents_PlayStateChangeEventHandler PlayStateChange;

        public event _WMPOCXEvents_ClickEventHandler ClickEvent;

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            ClickEvent?.Invoke(this, new _WMPOCXEvents_ClickEvent());
        }

        private void SetPlayState(WMPPlayState state)
        {
            if (playState == state)
                return;
            playState = state;
            PlayStateChange?.Invoke(this, new _WMPOCXEvents_PlayStateChangeEvent());
        }

        private sealed class PlayerSettings : IWMPSettings
        {
            private readonly Dictionary<string, bool> modes = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

            public bool autoStart { get; set; } = true;

            public void setMode(string bstrMode, bool varfMode) => modes[bstrMode] = varfMode;
        }

        /// <summary>play needs media; pause acts while playing; stop acts while playing or paused.</summary>
        private sealed class PlayerControls : IWMPControls
        {
            private readonly AxWindowsMediaPlayer player;

            public PlayerControls(AxWindowsMediaPlayer player) => this.player = player;

            public void play()
            {
                if (player.url.Length > 0)
                    player.SetPlayState(WMPPlayState.wmppsPlaying);
            }

            public void pause()
            {
                if (player.playState == WMPPlayState.wmppsPlaying)
                    player.SetPlayState(WMPPlayState.wmppsPaused);
            }

            public void stop()
            {
                if (player.playState == WMPPlayState.wmppsPlaying || player.playState == WMPPlayState.wmppsPaused)
                    player.SetPlayState(WMPPlayState.wmppsStopped);
            }
        }
    }
}
