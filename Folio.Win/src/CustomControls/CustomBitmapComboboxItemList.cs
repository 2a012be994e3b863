/*
 * A custom-drawn drop-down list that holds strings in ItemList. It draws itself into a bitmap,
 * ListBoxBG, which it shows as BackgroundImage. PaintBackground replaces that bitmap with a
 * rounded fill, and paint then draws the visible rows onto it. The visible window runs from
 * BottomVisibleItem (inclusive) to TopVisibleItem (exclusive), and the row height is the control
 * height split into VisibleItemNumber slots. Clicks, the wheel, the arrow keys and, when enabled,
 * mouse movement update the window and the highlighted item. Each of them then calls
 * PaintBackground before paint, because paint never clears the bitmap.
 */
using System;

using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

using Region = System.Drawing.Region;

namespace Folio.Win.CustomControls
{
    public class CustomBitmapComboboxItemList : UserControl
    {
        #region Layer Design

        private IContainer components;

        public bool isFirstKeyDown = true;
        /// <summary>
        /// Click and mouse move set this to the row under the cursor, counted within the window.
        /// The arrow-key methods adjust it and pass it to paint, which compares it with absolute
        /// item indices.
        /// </summary>
        public int HighlightItemIndex = -1;
        private Font DrawFont = new Font("Arial", 16);
        /// <summary>
        /// Absolute index into ItemList of the highlighted item, or -1 for none. Both clear methods
        /// reset it to -1.
        /// </summary>
        public int MaxItemIndex = -1;
        /// <summary>
        /// Corner radius of the background shape. A value of 0 makes RoundedRect return a plain
        /// rectangle.
        /// </summary>
        public int DrawBackgroundRectRadius = 5;
        /// <summary>
        /// Left at 0 unless set, so the highlight is drawn as a plain rectangle.
        /// </summary>
        public int DrawHighlightRectRadius;
        /// <summary>
        /// Optional outline for the background. When it is null, PaintBackground fills the shape
        /// without a border.
        /// </summary>
        public Pen BorderPenColor;
        public Brush ItemTransBrush = new SolidBrush(Color.Blue);
        public SolidBrush DrawBrush = new SolidBrush(Color.Black);
        public SolidBrush DrawHighLightFontColor = new SolidBrush(Color.White);
        /// <summary>
        /// PaintBackground creates this bitmap and paint draws rows onto it. It is replaced on
        /// every redraw.
        /// </summary>
        public Bitmap ListBoxBG;
        /// <summary>
        /// Overwritten by paint with the bounds of the highlighted row.
        /// </summary>
        public Rectangle rectf = new Rectangle(0, 0, 300, 20);
        public StringFormat StringFormat = new StringFormat();
        private Brush _backgroundBrush = new SolidBrush(Color.FromArgb(255, 255, 255, 255));
        private int _controlWidth;
        private int _controlHeight;

        /// <summary>
        /// Number of equal slots the height is divided into when drawing and hit-testing rows.
        /// </summary>
        public int VisibleItemNumber = 15;
        private const int MaxVisibleItemNumberFixed = 15;
        /// <summary>
        /// Exclusive end of the visible window. The constructor resets it to the item count, which
        /// is 0 at that point.
        /// </summary>
        public int TopVisibleItem = 10;
        public int MaxVisibleItemNumber = 15;
        public int BottomVisibleItem;

        // Item content
        public List<string> ItemList = new List<string>();
        /// <summary>
        /// After ClearTotalList this refers to the same List instance as ItemList, so changes to
        /// one show in the other.
        /// </summary>
        public List<string> OrignalItemList = new List<string>();
        /// <summary>
        /// Set by paint when it draws the highlighted row, and by click and mouse move. It becomes
        /// null when the pointer is below the last item.
        /// </summary>
        public string SelectedItem;
        /// <summary>
        /// Cached ItemList.Count that each list method refreshes. Navigation reads it, so direct
        /// edits to ItemList need a following RefreshList or SetText.
        /// </summary>
        public int ItemToal;

        /// <summary>
        /// When true, paint adds a 2-pixel light blue bar at the left edge of the highlighted row.
        /// </summary>
        public bool BlueLineFlag;

        #endregion

        /// <summary>
        /// Click and wheel handling are wired here. Mouse-move highlighting is added only through
        /// RaiseListBoxMouseMoveEvent.
        /// </summary>
        public CustomBitmapComboboxItemList()
        {
            InitializeComponent();
            MouseClick += CustomListbox1_MouseClick;
            MouseWheel += ListboxMouseWheel;

            //Prepare the item list
            ItemToal = ItemList.Count;
            TopVisibleItem = ItemToal;
        }

        #region Set Color Alpha Channel Handling

        /// <summary>
        /// ORs the extended style flag into the parameters used to create the window handle, so it
        /// only takes effect when the handle is created.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams param = base.CreateParams;
                param.ExStyle |= 0x00000008; //WS_EX_TOPMOST;
                return param;
            }
        }

        #endregion

        #region Listbox Mouse Move Event

        /// <summary>
        /// Each call with true adds another subscription of the same handler, and each call with
        /// false removes one.
        /// </summary>
        public void RaiseListBoxMouseMoveEvent(bool flag)
        {
            if (flag)
                MouseMove += customListbox11_MouseMove;
            else
                MouseMove -= customListbox11_MouseMove;
        }

        #endregion

        #region Properties

        public int ControlWidth
        {
            get { return _controlWidth; }
            // Resizes the control and redraws it, keeping the current highlight.
            set
            {
                _controlWidth = value;
                Width = _controlWidth;
                PaintBackground(Width, Height);
                paint(HighlightItemIndex);
            }
        }

        public int ControlHeight
        {
            get { return _controlHeight; }
            set
            {
                _controlHeight = value;
                Height = _controlHeight;
                PaintBackground(Width, Height);
                paint(HighlightItemIndex);
            }
        }

        public Brush BackgroundBrush
        {
            get { return _backgroundBrush; }
            // Redraws with no highlighted row.
            set
            {
                _backgroundBrush = value;
                PaintBackground(Width, Height);
                paint(-1);
            }
        }

        public Font DrawTextFont
        {
            get { return DrawFont; }
            set
            {
                DrawFont = value;
                PaintBackground(Width, Height);
                paint(-1);
            }
        }

        public Size ControlSize { get; set; }

        #endregion

        #region DynamicList function

        /// <summary>
        /// Null or empty text is ignored. IndexOf returns -1 when the text is absent, and then no
        /// row is highlighted. paint only reaches items inside the current window.
        /// </summary>
        public void SetText(string inputText)
        {
            if (!string.IsNullOrEmpty(inputText))
            {
                int tempIndex = ItemList.IndexOf(inputText);
                ItemToal = ItemList.Count();
                PaintBackground(Width, Height);
                paint(tempIndex);
            }
        }

        /// <summary>
        /// Up to 15 items with a positive row height, the control grows to one row per item. For
        /// example, a row height of 24 with 3 items gives a height of 72 and 3 slots. Otherwise,
        /// while the count fits MaxVisibleItemNumber, the window grows but the slot count stays the
        /// same. Beyond that the item is stored without a redraw.
        /// </summary>
        public void AddText(string inputText, int dropDownListItemHeight = 0)
        {
            if (inputText != null)
            {
                ItemList.Add(inputText);
                ItemToal = ItemList.Count();

                if (ItemToal <= MaxVisibleItemNumberFixed && dropDownListItemHeight > 0)
                {
                    TopVisibleItem = ItemToal;
                    VisibleItemNumber = TopVisibleItem;

                    // dropDownListItemHeight
                    dropDownListItemHeight = dropDownListItemHeight * ItemToal;
                    // The ControlHeight setter already redraws. The PaintBackground below then
                    // replaces that bitmap, so the list ends up drawn with no highlight.
                    ControlHeight = dropDownListItemHeight; 
                    Height = dropDownListItemHeight;

                    PaintBackground(Width, dropDownListItemHeight);
                    paint(-1, TopVisibleItem);
                }
                else if (ItemToal <= MaxVisibleItemNumber)
                {
                    TopVisibleItem = ItemToal;
                    VisibleItemNumber = MaxVisibleItemNumber;
                    PaintBackground(Width, Height);
                    paint(-1);
                }
            }
        }

        /// <summary>
        /// Removes only the first matching string; text that is not in the list changes nothing.
        /// </summary>
        public void DeleteItem(string inputText)
        {
            ItemList.Remove(inputText);
            ItemToal = ItemList.Count();
            // paint draws only when the window end is within the count, so clamping keeps the list
            // drawn after a removal.
            if (TopVisibleItem > ItemToal)
                TopVisibleItem = ItemToal;
            PaintBackground(Width, Height);
            paint();
        }

        /// <summary>
        /// Above 15 items the height is capped at 15 rows and the first 15 are shown; up to 15,
        /// MaxVisibleItemNumber follows the count and the list is sized to it when the row height
        /// is positive.
        /// </summary>
        public void RefreshList(int dropDownListItemHeight = 1)
        {
            ItemToal = ItemList.Count();

            if (ItemToal > MaxVisibleItemNumberFixed)
            {
                MaxVisibleItemNumber = MaxVisibleItemNumberFixed;

                // dropDownListItemHeight
                dropDownListItemHeight = dropDownListItemHeight * MaxVisibleItemNumberFixed;
                ControlHeight = dropDownListItemHeight;
                Height = dropDownListItemHeight;
            }
            else
                MaxVisibleItemNumber = ItemToal;

            // With 4 items and a row height of 20, the height becomes 80 with 4 slots. An empty
            // list gives 0 slots, so paint draws nothing and PaintBackground falls back to a
            // height of 20.
            if (ItemToal <= MaxVisibleItemNumber && dropDownListItemHeight > 0)
            {
                TopVisibleItem = ItemToal;
                VisibleItemNumber = TopVisibleItem;

                // dropDownListItemHeight
                dropDownListItemHeight = dropDownListItemHeight * ItemToal;
                ControlHeight = dropDownListItemHeight;
                Height = dropDownListItemHeight;

                PaintBackground(Width, dropDownListItemHeight);
                paint(-1, TopVisibleItem);
            }
            else
            {
                // Resets the window to start at the first item.
                BottomVisibleItem = 0;
                TopVisibleItem = MaxVisibleItemNumber;
                VisibleItemNumber = MaxVisibleItemNumber;
                PaintBackground(Width, Height);
                paint(-1);
            }
        }

        /// <summary>
        /// TopVisibleItem is left unchanged. If it is above 0, paint skips drawing because the
        /// empty list is shorter than the window.
        /// </summary>
        public void ClearList()
        {
            // Prepare the item list
            ItemList.Clear();
            BottomVisibleItem = 0;
            MaxItemIndex = -1;
            ItemToal = ItemList.Count();

            PaintBackground(Width, Height);
            paint();
        }

        public void ClearTotalList()
        {
            // Prepare the item list
            ItemList.Clear();
            // Makes OrignalItemList the same instance as ItemList, not a copy.
            OrignalItemList = ItemList;

            BottomVisibleItem = 0;
            MaxItemIndex = -1;
            ItemToal = ItemList.Count();

            PaintBackground(Width, Height);
            paint();
        }

        #endregion

        #region Paint Background

        /// <summary>
        /// Sizes of zero or less become 30 wide or 20 high, so a Bitmap can always be created.
        /// </summary>
        public void PaintBackground(int width, int height)
        {
            if (width <= 0)
                width = 30;
            if (height <= 0)
                height = 20;

            if (width > 0 && height > 0)
            {
                Bitmap oldBG = ListBoxBG;
                ListBoxBG = new Bitmap(width, height);
                // One pixel smaller than the bitmap, so the right and bottom edges of the outline
                // fall inside it.
                Rectangle rect = new Rectangle(0, 0, width - 1, height - 1);
                if (BorderPenColor != null)
                    BorderPenColor.Alignment = PenAlignment.Inset;
                using (Graphics g = Graphics.FromImage(ListBoxBG))
                {
                    FillRoundedRectangle(g, BackgroundBrush, rect, DrawBackgroundRectRadius, BorderPenColor);
                }

                BackgroundImage = ListBoxBG;
                BackgroundImageLayout = ImageLayout.Stretch;
                // The old bitmap is disposed only after BackgroundImage points at the new one.
                if (oldBG != null)
                    oldBG.Dispose();
            }
        }

        #endregion

        #region Paint Words and Change Background Item

        /// <summary>
        /// Draws each row of the window over the current bitmap; index is compared with absolute
        /// item indices. Rows are (Height - 10) / VisibleItemNumber tall and start 6 pixels down.
        /// For example, a height of 310 with 15 slots gives 20-pixel rows, and the third visible
        /// row starts at 46.
        /// </summary>
        public void paint(int index = -1, int dropDownBoxItemCount = 0)
        {
            // Skips drawing, including the Refresh, when the window end is past the list or there
            // are no slots.
            if (ItemList.Count >= TopVisibleItem && VisibleItemNumber > 0)
            {
                int itemHeight = (Height - 10) / VisibleItemNumber;

                using (Graphics g = Graphics.FromImage(ListBoxBG))
                {
                    for (int j = BottomVisibleItem; j < TopVisibleItem; j++)
                    {
                        #region Text Antialiasing

                        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                        g.SmoothingMode = SmoothingMode.AntiAlias;

                        #endregion

                        int itemTopSP = ((j - BottomVisibleItem) * itemHeight) + 6;
                        if (j == index)
                        {
                            #region Draw the highlight rectangle

                            rectf = new Rectangle(0, itemTopSP, Width, itemHeight);

                            using (GraphicsPath path = RoundedRect(rectf, this.DrawHighlightRectRadius))
                            {
                                g.FillPath(ItemTransBrush, path);
                            }

                            if (BlueLineFlag == true)
                            {
                                Rectangle blueLineSquare = new Rectangle(2, itemTopSP, 1, itemHeight);
                                Pen p2 = new Pen(Color.LightBlue, 2);
                                g.DrawRectangle(p2, blueLineSquare);
                            }

                            #endregion

                            #region Draw Text

                            Rectangle al = new Rectangle(4, itemTopSP, Width, itemHeight);
                            g.DrawString(ItemList[j], DrawFont, DrawHighLightFontColor, al, StringFormat);
                            // Drawing the highlight also records the selected text.
                            SelectedItem = ItemList[j];

                            #endregion
                        }
                        else
                        {
                            Rectangle rr = new Rectangle(4, itemTopSP, Width, itemHeight);
                            g.DrawString(ItemList[j], DrawFont, DrawBrush, rr, StringFormat);
                        }
                    }
                }

                //Refresh
                BackgroundImage = ListBoxBG;
                // Reassigning BackgroundImage and calling Refresh makes the new drawing show
                // immediately.
                Refresh();
            }
        }
        #endregion

        #region Implement Form Paint

        private void CustomListbox_Paint(object sender, PaintEventArgs e)
        {
            
        }

        #endregion

        #region Background Rectangle Functions

        /// <summary>
        /// Throws ArgumentNullException for a null graphics or brush. It leaves the caller's
        /// Graphics set to antialiased drawing.
        /// </summary>
        public void FillRoundedRectangle(Graphics graphics, Brush brush, Rectangle bounds, int cornerRadius, Pen pen = null)
        {
            if (graphics == null)
                throw new ArgumentNullException("graphics");
            if (brush == null)
                throw new ArgumentNullException("brush");

            using (GraphicsPath path = RoundedRect(bounds, cornerRadius))
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                graphics.FillPath(brush, path);

                if (pen != null)
                    graphics.DrawPath(pen, path);
            }
        }

        /// <summary>
        /// Builds the outline from four quarter arcs, clockwise from the top-left corner. For
        /// bounds (0,0,99,19) and radius 5, the 10 × 10 arc squares sit at (0,0), (89,0), (89,9)
        /// and (0,9), and CloseFigure joins them with straight edges. The caller disposes the
        /// returned path.
        /// </summary>
        public GraphicsPath RoundedRect(Rectangle bounds, int radius)
        {
            var diameter = radius * 2;
            var size = new Size(diameter, diameter);
            var arc = new Rectangle(bounds.Location, size);
            var path = new GraphicsPath();

            if (radius == 0)
            {
                path.AddRectangle(bounds);
                return path;
            }

            // top left arc
            path.AddArc(arc, 180, 90);

            // top right arc
            arc.X = bounds.Right - diameter;
            path.AddArc(arc, 270, 90);

            // bottom right arc
            arc.Y = bounds.Bottom - diameter;
            path.AddArc(arc, 0, 90);

            // bottom left arc 
            arc.X = bounds.Left;
            path.AddArc(arc, 90, 90);

            path.CloseFigure();
            return path;
        }

        #endregion

        #region Mouse Click Event

        /// <summary>
        /// Left button only. A click below the last item clears SelectedItem and keeps the
        /// highlight.
        /// </summary>
        private void CustomListbox1_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                int y = e.Y;

                // Hit testing uses the same row geometry as paint: (Height - 10) with a 6-pixel
                // offset.
                int itemHeight = Math.Max(1, (Height - 10) / VisibleItemNumber);
                // For a height of 310 with 15 slots, rows are 20 pixels, so a click at y=50 gives
                // (50 - 6) / 20 = 2, which maps to item BottomVisibleItem + 2. Math.Max(1, …)
                // keeps the divisor non-zero on very short controls.
                HighlightItemIndex = Math.Max(0, y - 6) / itemHeight;

                if (HighlightItemIndex + BottomVisibleItem <= ItemToal - 1)
                {
                    MaxItemIndex = HighlightItemIndex + BottomVisibleItem;

                    PaintBackground(Width, Height);
                    paint(MaxItemIndex);

                    SelectedItem = ItemList[MaxItemIndex];
                }
                else
                    SelectedItem = null;
            }
        }

        #endregion

        #region Move Highligt Items

        /// <summary>
        /// Only a plain Up or Down key with no modifiers matches. The key is still passed to the
        /// base class afterwards.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            //Use Arrow key to select highlighted item
            if (keyData == Keys.Down && MaxItemIndex <= ItemToal - 1)
                MoveHighlightItemDown();
            else if (keyData == Keys.Up && MaxItemIndex >= 0)
                MoveHighlightItemUp();

            return base.ProcessCmdKey(ref msg, keyData);
        }

        public void ListboxMouseWheel(object sender, MouseEventArgs e)
        {
            // A positive delta is a wheel roll away from the user, which moves the highlight up.
            if (e.Delta > 0 && (MaxItemIndex >= 0))
                MoveHighlightItemUp();
            else if (e.Delta < 0 && (MaxItemIndex <= ItemToal - 1))
                MoveHighlightItemDown();
        }

        /// <summary>
        /// There are three cases: stepping within the first page, scrolling the window by one when
        /// the highlight is on its last row, or a plain step. For example, starting with no
        /// highlight (-1), the first branch gives item 0, and the increment below brings
        /// HighlightItemIndex from -1 to 0. With 20 items and item 14 highlighted, Down shifts the
        /// window to 1..15 and highlights item 15.
        /// </summary>
        public void MoveHighlightItemDown()
        {
            if (MaxItemIndex < VisibleItemNumber - 1 && TopVisibleItem == VisibleItemNumber)
            {
                BottomVisibleItem = 0;
                MaxItemIndex += 1;
            }
            else if (MaxItemIndex < ItemToal - 1 && MaxItemIndex == TopVisibleItem - 1)
            {
                BottomVisibleItem += 1;
                TopVisibleItem += 1;
                MaxItemIndex += 1;
                HighlightItemIndex += 1;
            }
            else
            {
                MaxItemIndex++;
                HighlightItemIndex = MaxItemIndex <= VisibleItemNumber - 1 ? MaxItemIndex - 1 : MaxItemIndex;
            }

            PaintBackground(Width, Height);

            if (MaxItemIndex <= VisibleItemNumber - 1)
                HighlightItemIndex += 1;

            paint(HighlightItemIndex);
        }

        /// <summary>
        /// At the top row of a scrolled window, it scrolls back by one. Otherwise it steps up, and
        /// at item 0 or with no highlight it returns without redrawing. HighlightItemIndex takes
        /// the absolute index because paint compares absolute indices.
        /// </summary>
        public void MoveHighlightItemUp()
        {
            if (MaxItemIndex == BottomVisibleItem && BottomVisibleItem > 0)
            {
                BottomVisibleItem -= 1;
                TopVisibleItem -= 1;
                MaxItemIndex -= 1 ;
                HighlightItemIndex = MaxItemIndex;
            }
            else if (MaxItemIndex > 0)
            {
                MaxItemIndex -= 1;
                HighlightItemIndex = MaxItemIndex;
            }
            else
                return;

            PaintBackground(Width, Height);
            paint(HighlightItemIndex);
        }

        #endregion

        #region MouseMove Highlight the selected item

        /// <summary>
        /// Reads Cursor.Position instead of the event location. It divides the full height with no
        /// 6- and 10-pixel offsets, unlike click and paint. For example, a height of 300 with 15
        /// slots gives 20-pixel rows, so y=45 maps to row 2.
        /// </summary>
        private void customListbox11_MouseMove(object sender, MouseEventArgs e)
        {
            Point point = PointToClient(Cursor.Position);

            int itemHeight = Height / VisibleItemNumber;

            HighlightItemIndex = point.Y / itemHeight;

            if (HighlightItemIndex + BottomVisibleItem <= ItemToal - 1)
            {
                MaxItemIndex = HighlightItemIndex + BottomVisibleItem;
                PaintBackground(Width, Height);
                paint(MaxItemIndex);

                SelectedItem = ItemList[MaxItemIndex];
            }
            else
                SelectedItem = null;
        }

        #endregion

        #region Component Designer

        /// <summary>
        /// Disposes the designer container before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            AutoScaleMode = AutoScaleMode.Font;
        }

        #endregion
    }
}
