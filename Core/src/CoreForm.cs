/*
 * Builds the main window's menu strip, a status item wired to Program.OnNotifyIconClick plus Help,
 * and registers the form as Program.MainForm.
 */
namespace Core
{
    /// <summary>
    /// The main window. BaseCore draws the apps into it; its menu shows the newest status message
    /// (Program.ShowStatusMessages mirrors it into mnuStatus) and opens the help.
    /// </summary>
    public class CoreForm : Form
    {
        private MenuStrip mnuMain;
        private ToolStripMenuItem mnuStatus;
        private ToolStripMenuItem mnuHelp;

        public CoreForm()
        {
            InitializeComponent();
            // Assigned after InitializeComponent, so Program.MainForm never refers to a form
            // without its menu.
            Program.MainForm = this;
        }

        private void InitializeComponent()
        {
            mnuMain = new MenuStrip();
            mnuStatus = new ToolStripMenuItem();
            mnuHelp = new ToolStripMenuItem();
            mnuMain.SuspendLayout();
            SuspendLayout();

            mnuStatus.Name = "mnuStatus";
            mnuStatus.Click += Program.OnNotifyIconClick;
            mnuHelp.Name = "mnuHelp";
            mnuHelp.Text = "Help";
            mnuHelp.Click += (sender, e) => Program.ShowHelpFile(sender);
            mnuMain.Name = "mnuMain";
            mnuMain.Items.AddRange(new ToolStripItem[] { mnuStatus, mnuHelp });

            ClientSize = new Size(1024, 700);
            Controls.Add(mnuMain);
            MainMenuStrip = mnuMain;
            Name = "CoreForm";
            Text = Folio.Client.HAppSettings.ProductTitle;
            mnuMain.ResumeLayout(false);
            mnuMain.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
