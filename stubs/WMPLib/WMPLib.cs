// Stand-in for WMPLib, the Windows Media Player type library: only the types that Folio.Win and Core use.

namespace WMPLib
{
    /// <summary>The states a player passes through (the values of the player's type library).</summary>
    public enum WMPPlayState
    {
        wmppsUndefined = 0,
        wmppsStopped = 1,
        wmppsPaused = 2,
        wmppsPlaying = 3,
        wmppsReady = 10
    }

    /// <summary>The transport controls of a player.</summary>
    public interface IWMPControls
    {
        void play();
        void pause();
        void stop();
    }

    /// <summary>The settings of a player.</summary>
    public interface IWMPSettings
    {
        bool autoStart { get; set; }
        void setMode(string bstrMode, bool varfMode);
    }
}
