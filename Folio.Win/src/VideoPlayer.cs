using System.Windows.Forms;
using AxWMPLib;

namespace Folio.Win
{
    /// <summary>
    /// A video player for a form drawn inside an app: a media player that fills the control and
    /// plays URL.
    /// </summary>
    public class VideoPlayer : UserControl
    {
        readonly AxWindowsMediaPlayer player = new AxWindowsMediaPlayer();

        public VideoPlayer()
        {
            player.Dock = DockStyle.Fill;
            Controls.Add(player);
        }

        public string URL
        {
            get => player.URL;
            set => player.URL = value;
        }
    }
}
