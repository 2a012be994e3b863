using System.Diagnostics;
using Folio.SharedDataStructure;
using Folio.Win;

namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {
        #region Helpers the steps call on the control library
        /// <summary>The control library's image helpers (grey, turn, blends, icon to PNG) that drawBitmap9113 uses.</summary>
        private readonly DrawControls drawControls = new DrawControls();

        /// <summary>The control library's modify helpers (SVG to PNG, the picture double click).</summary>
        private readonly ModifyControls modifyControls = new ModifyControls();
        #endregion

        /// <summary>drawBitmap9113's target: the image of the Bitmap variable being drawn on.</summary>
        private Bitmap ImageBitmap9113;

        /// <summary>Handed to searchNewItem when drawBitmap9113 looks up a sub-app's icon.</summary>
        private bool DuplicateIconFlagNewItem;

        /// <summary>The left and right app panels that openSubapp3010 last laid side by side.</summary>
        private int leftPanelNumber, rightPanelNumber;

        /// <summary>The last page functions_String (11, 12) and functions_Boolean (13) fetched with Wiki.WikiResult.</summary>
        private WikiResultItems wikiResultItems;

        #region State of the panel and text box handlers (WebUtility_Folio.Services-Exp.cs)
        /// <summary>Shows a control's name and parent when the mouse enters it.</summary>
        private readonly ToolTip tip = new ToolTip();

        /// <summary>Holds back a single click on a panel until no double click follows.</summary>
        private readonly System.Windows.Forms.Timer timer_panelClick = new System.Windows.Forms.Timer();

        /// <summary>Ticks of timer_panelClick since the click; the click runs at 5 and it starts again from 1.</summary>
        private int panelClick_Counter = 1;

        /// <summary>The panel whose single click timer_panelClick holds back.</summary>
        private object panelclickSender;

        /// <summary>Index in DrawControls.NewPanel2 of the running app's panel.</summary>
        private int runningApp;

        /// <summary>Time since the last keystroke in a text box; T_Elapsed runs the key-down procedure once it passes the interval.</summary>
        private readonly Stopwatch textboxTextChange_StopWatch = new Stopwatch();

        /// <summary>The timer whose Elapsed runs T_Elapsed.</summary>
        private readonly System.Timers.Timer t = new System.Timers.Timer();
        #endregion
    }
}
