namespace Core
{
    /// <summary>
    /// The small window that a left click on the tray icon opens.
    /// </summary>
    public class PopUpForm : Form
    {
        public PopUpForm()
        {
            Name = "PopUpForm";
            Text = Folio.Client.HAppSettings.ProductTitle;
            StartPosition = FormStartPosition.Manual;
            Location = new Point(Screen.PrimaryScreen.WorkingArea.Right - 320, Screen.PrimaryScreen.WorkingArea.Bottom - 200);
            Size = new Size(320, 200);
            Icon = Properties.Resources.folio_transp_Ico;
        }
    }
}
