namespace Folio.Win.CustomControls
{
    /// <summary>
    /// The key-down procedure and its delay of the textbox that changed last; set in
    /// DrawControls.TextboxTextChange and read when its delay timer elapses.
    /// </summary>
    public static class CustomDrawComponents
    {
        public static int timer_keyDownEvent;
        public static int timer_interval;
    }
}
