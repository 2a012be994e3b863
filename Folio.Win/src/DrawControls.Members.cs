using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AxWMPLib;
using Folio.SharedDataStructure;
using Folio.Win.CustomControls;
using GMap.NET.WindowsForms;
using MetroFramework.Controls;
using Microsoft.Web.WebView2.WinForms;
using NtpClient;
using PdfiumViewer;

namespace Folio.Win
{
    /// <summary>
    /// The shared state of the drawn apps: the host panels, the controls drawn per app (found
    /// again by Tag and by the app id held in AccessibleName) and the values the draw calls share.
    /// </summary>
    public partial class DrawControls
    {
        /// <summary>The coding (designer) panel; BaseCore creates it when an app is opened for coding.</summary>
        public static Panel NewPanel;

        /// <summary>The panel of the "Desktop" app (the login screen); BaseCore creates it.</summary>
        public static Panel LoginPanel;

        /// <summary>One host panel per published app, tagged with its running app id.</summary>
        public static List<CustomPanel> NewPanel2 = new List<CustomPanel>();

        /// <summary>The panels of the coding sessions, the newest last.</summary>
        public static List<Panel> CodingAppPanelsList = new List<Panel>();

        /// <summary>The bounds of the primary screen, read when the main form is sized.</summary>
        public static Rectangle screen;

        /// <summary>The style chosen by the last font code, shared by the draw and modify calls.</summary>
        public static FontStyle fontStyle = FontStyle.Regular;

        /// <summary>The network clock: the time server named by the setting Time:NtpServer.</summary>
        public static NtpConnection NTPconnection = new NtpConnection(SharedDataStructures.AppSettings["Time:NtpServer"]);

        /// <summary>The browser of the selected web tab.</summary>
        public static WebView2 webView21;

        /// <summary>The app id that a browser being created registers its process under.</summary>
        static int webAPPID;

        // Images per app id, then per image name.
        public static Dictionary<int, Dictionary<string, PictureBox>> DrawImageAppProcedure2 = new Dictionary<int, Dictionary<string, PictureBox>>();
        // Panels (drawn as picture boxes) per app id.
        public static Dictionary<int, List<PictureBox>> DrawPanelAppProcedureListBox = new Dictionary<int, List<PictureBox>>();
        public static Dictionary<int, List<CustomCombobox.CustomCombobox1>> DrawCustomComboboxAppProcedureListBox = new Dictionary<int, List<CustomCombobox.CustomCombobox1>>();
        public static List<Label> DrawLabelAppProcedureListBox = new List<Label>();
        public static List<CustomBitmapTextbox> DrawTextboxAppProcedureListBox = new List<CustomBitmapTextbox>();
        public static List<RichTextBox> DrawRichTextboxAppProcedure = new List<RichTextBox>();
        public static List<CustomBitmapListbox> DrawListboxAppProcedureListBox = new List<CustomBitmapListbox>();
        public static List<CustomImageListBox> DrawImageListboxAppProcedureListBox = new List<CustomImageListBox>();
        public static List<MetroTabControl> DrawWebBrowserTabControlListBox = new List<MetroTabControl>();
        public static List<GMapControl> DrawMapAppProcedureListBox = new List<GMapControl>();
        public static List<PdfViewer> DrawPdfControlAppProcedureListBox = new List<PdfViewer>();
        public static List<AxWindowsMediaPlayer> DrawVideoAppProcedureListBox = new List<AxWindowsMediaPlayer>();
        public static List<CustomTimer> DrawTimerAppProcedureListBox = new List<CustomTimer>();
        public static List<ScrollBar> DrawScrollBar = new List<ScrollBar>();
        public static Dictionary<int, AxWindowsMediaPlayer> AudioDictionary = new Dictionary<int, AxWindowsMediaPlayer>();
        public static List<ProcedurelinesClass> ProcedureLineDisplayAppProcedureListBox = new List<ProcedurelinesClass>();

        /// <summary>The background picture of each app panel, by app id.</summary>
        public static Dictionary<int, Bitmap> AppPanelBackgroundDictionary = new Dictionary<int, Bitmap>();

        /// <summary>The captured picture of each app, by app id, and the place each was last drawn.</summary>
        public static Dictionary<int, Bitmap> SubAppCapturesList = new Dictionary<int, Bitmap>();
        public static Dictionary<int, RectangleF> CaptureRegionList = new Dictionary<int, RectangleF>();
        public static int SubAppCapturesCurrentIndex;

        /// <summary>The value of the scroll bar moved last.</summary>
        static int previousValue;

        /// <summary>
        /// The subtype of an inline "data:" source, e.g. "png" for "data:image/png;base64,...";
        /// "Unknown" when it names no media type.
        /// </summary>
        static string getSubTypeFromData(string data)
        {
            int start = data.IndexOf(':') + 1;
            int end = data.IndexOfAny(new[] { ';', ',' }, start);
            return GetSubType(end < 0 ? null : data.Substring(start, end - start));
        }

        /// <summary>The bytes of an inline "data:...;base64," source (or of bare base64 text).</summary>
        static byte[] getByteFromBase64(string data)
        {
            return Convert.FromBase64String(data.Substring(data.IndexOf(',') + 1));
        }

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        static extern bool GetIconInfo(IntPtr hIcon, ref IconInfo pIconInfo);

        [DllImport("user32.dll")]
        static extern IntPtr CreateIconIndirect(ref IconInfo icon);
    }
}
