/*
 * Holds shared state for the ModifyControls partial class: database command and reader fields,
 * byte buffers, mouse-event snapshots, wheel counters and PDF font settings, with no logic here.
 */
using System;
using System.Security.Policy;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using static Folio.Win.ModifyControls;
namespace Folio.Win
{
    public partial class ModifyControls
    {
        #region VARIABLE DECLARE  

        /// <summary>
        /// Static, so every ModifyControls instance shares this command and the reader below.
        /// </summary>
        public static MySql.Data.MySqlClient.MySqlCommand mysqlcommand;

        public static MySql.Data.MySqlClient.MySqlDataReader mysqldatareader;


        /// <summary>
        /// Static and shared across instances; null until assigned.
        /// </summary>
        public static byte[] readerValueImage;

        /// <summary>
        /// Per instance, starting false.
        /// </summary>
        private bool cursorAssigned = false;
        #endregion


        #region MOUSE EVENTS
        /// <summary>
        /// Static, one snapshot for all instances, unlike the per-instance EventArgs below.
        /// </summary>
        public static MouseEventArgs DraggingTimerMouseDown;

        public EventArgs OnClickTimerMouseDown;


        /// <summary>
        /// Static counter shared by every instance, starting at 0.
        /// </summary>
        public static int flag = 0;

        public System.Data.SQLite.SQLiteCommand sqliteCommand;
        public System.Data.SQLite.SQLiteDataReader sqliteReader;
        public MySql.Data.MySqlClient.MySqlDataReader reader;
        public MySql.Data.MySqlClient.MySqlDataReader reader3;
        public MySql.Data.MySqlClient.MySqlDataReader MySqlreader2;
        public MySql.Data.MySqlClient.MySqlCommand cmd;
        public MySql.Data.MySqlClient.MySqlCommand command3;
        public MySql.Data.MySqlClient.MySqlCommand command2;
        public MySql.Data.MySqlClient.MySqlConnection conTemp;
        #endregion


        #region TEST DRAGGING CONTROLS
        private string MouseWheelPanelName;
        private int mouseWhellDownEvent;
        private int mouseWhellUpEvent;
        #endregion


        #region DEBOUNCE

        /// <summary>
        /// GLOBAL TIMER FOR DEBOUNCE
        /// </summary>
        private System.Timers.Timer timer_panelClick;
        #endregion


        #region PDF GLOBAL VARIABLES
        /// <summary>
        /// Per instance; null and 0 until set.
        /// </summary>
        public iTextSharp.text.pdf.BaseFont globalPDF_BaseFont;

        public int globalPDF_BaseFontAlignment;

        /// <summary>
        /// Static, so one PDF byte array serves every instance.
        /// </summary>
        public static byte[] pdfValue;
        #endregion







    }



}
