namespace Folio.Win.CustomControls
{
    /// <summary>
    /// The host panel of a published app (DrawControls.NewPanel2). ScreenMode is the layout it was
    /// placed with: 0 fills the client area, 1 to 3 are the preset app panel modes.
    /// </summary>
    public class CustomPanel : System.Windows.Forms.Panel
    {
        public int ScreenMode { get; set; }
    }
}
