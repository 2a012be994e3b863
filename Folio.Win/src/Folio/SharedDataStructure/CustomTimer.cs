
namespace Folio.SharedDataStructure {
    /// <summary>
    /// Custom Timer to define custom properties to be used to identify the timer.
    /// </summary>
    public class CustomTimer : System.Timers.Timer {
        /// <summary>
        /// Shadows nothing on Timer; this label exists only so handlers can tell timers apart.
        /// </summary>
        public string Tag { get; set; }
        public string AccessibleName { get; set; }

        /// <summary>
        /// The running app id the timer was drawn for; AccessibleName holds it as text.
        /// </summary>
        public int runningID => System.Convert.ToInt32(AccessibleName);
    }
}
