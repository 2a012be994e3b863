namespace Folio.Win.CustomControls
{
    /// <summary>
    /// A control Tag that carries the running app id the control belongs to, so an app's controls
    /// can be dropped from the DrawControls lists when the app is reloaded.
    /// </summary>
    public class CustomTag
    {
        public int runningID { get; set; }
    }
}
