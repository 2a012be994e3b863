/*
 * Draws a list of strings onto a background bitmap and lets the user select rows by click, double
 * click, hover, mouse wheel, scroll bar and the Up/Down keys. Every state change repaints in the
 * same order: PaintBackground makes a fresh rounded-rectangle bitmap and sets it as
 * BackgroundImage, then paint draws the rows from BottomVisibleItem up to, but not including,
 * TopVisibleItem onto that bitmap and highlights the row whose index it is given.
 * HighlightItemIndex is the row drawn highlighted, while MaxItemIndex is the position that wheel
 * and scroll-bar movement steps through. Rows are textHeight (25) pixels tall, so click handlers
 * divide a mouse y by 25 to find the row within the window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;

namespace Folio.Win.CustomControls
{
    public partial class CustomBitmapListbox : UserControl
    {
        /// <summary>
        /// Raised at the start of OnCustomMouseDoubleClick, before that method recomputes
        /// HighlightItemIndex and SelectedItem.
        /// </summary>
        public event EventHandler<MouseEventArgs> CustomMouseDoubleClick;
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            // The standard MouseDoubleClick event is raised first, then the custom event and the
            // selection update.
            base.OnMouseDoubleClick(e);
            OnCustomMouseDoubleClick(e);
        }
        /// <summary>
        /// Docked to the right edge and hidden at start; its range is set by AdjustScrollbar to 0
        /// through (ItemToal + 1) * vScrollBarUnit.
        /// </summary>
        VScrollBar vScrollBar1 = new VScrollBar();
        /// <summary>
        /// Backing field for VerticalBar; when true, AddText and ClearList also call
        /// AdjustScrollbar.
        /// </summary>
        public bool _verticalBar;
        /// <summary>
        /// Exclusive upper index of the rows paint draws. The constructor replaces the initial 10
        /// with ItemToal, which is 0 for an empty list.
        /// </summary>
        public int TopVisibleItem = 10;
        /// <summary>
        /// List index drawn in the top row; item i is drawn at y = (i - BottomVisibleItem) *
        /// textHeight.
        /// </summary>
        public int BottomVisibleItem;
        /// <summary>
        /// Cached ItemList.Count, refreshed by each method here that changes ItemList; the bounds
        /// checks read this value, not the list.
        /// </summary>
        public int ItemToal = 0;
        /// <summary>
        /// Absolute list index of the highlighted row, or -1 for none.
        /// </summary>
        public int HighlightItemIndex = -1;
        /// <summary>
        /// Position that wheel and scroll steps move; once it passes VisibleItemNumber - 1,
        /// MoveHighlightItemDown starts sliding the window.
        /// </summary>
        public int MaxItemIndex = -1;
        /// <summary>
        /// Scroll-bar value at the last step; the scroll handler moves only when the new value is
        /// at least vScrollBarUnit away from it.
        /// </summary>
        int currentScrollValue = 0;
        int _controlWidth=0;
        int _controlHeight=0;
        public int DrawBackgroundRectRadius = 5;
        public int DrawHighlightRectRadius = 0;
        public Brush ItemTransBrush = new SolidBrush(Color.Blue);
        public SolidBrush DrawBrush = new SolidBrush(Color.Black);
        public SolidBrush DrawHighLightFontColor = new SolidBrush(Color.White);
        int vScrollBar1Maximum = 1000;
        /// <summary>
        /// Scroll-bar units per list item; Maximum, LargeChange and SmallChange are all derived
        /// from it.
        /// </summary>
        int vScrollBarUnit = 10;
        private Bitmap highLightBitmap;
        private Font DrawFont = new Font("Arial", 16);
        public Pen BorderPenColor = null;
        private Brush _backgroundBrush = new SolidBrush(Color.FromArgb(255, 255, 255, 255));
        public Rectangle rectf = new Rectangle(0, 0, 300, 20); // Adjust the size as needed
        public StringFormat StringFormat = new StringFormat();
        /// <summary>
        /// Current background bitmap. paint draws into it, so PaintBackground must have run at
        /// least once before paint is called.
        /// </summary>
        public  Bitmap ListBoxBG;
        /// <summary>
        /// Number of rows that fit in the current height, as computed by ControlHeight, or the item
        /// count while AddText sizes the control to its items.
        /// </summary>
        public int VisibleItemNumber = 15;
        /// <summary>
        /// Row count from the last ControlHeight; AddText keeps it as the limit up to which the
        /// control is resized to fit its items.
        /// </summary>
        public int MaxVisibleItemNumber = 15;
        /// <summary>
        /// The same value is the divisor that turns a click's y into a row number.
        /// </summary>
        private int textHeight = 25; // Height of each item
        /// <summary>
        /// Set by paint whenever it draws the highlighted row, and by the click, double-click and
        /// hover handlers; they set it to null when the pointer is below the last item.
        /// </summary>
        public  string SelectedItem;
        /// <summary>
        /// Display order; every index in this class refers to this list.
        /// </summary>
        public List<string> ItemList = new List<string>();
        public List<string> OrignalItemList = new List<string>();
        /// <summary>
        /// When true, paint draws a 2-pixel light-blue vertical line at x = 5 on the highlighted
        /// row.
        /// </summary>
        public bool BlueLineFlag = false;
        public CustomBitmapListbox()
        {
            InitializeComponent();
            this.MouseClick += new MouseEventHandler(CustomListbox1_MouseClick);
            this.MouseWheel += ListboxMouseWheel;
            // ItemList is still empty here, so ItemToal and TopVisibleItem both become 0.
            ItemToal = ItemList.Count;            
            TopVisibleItem = ItemToal;
            this.TabStop = true;
            SetStyle(ControlStyles.Selectable, true);
            this.PreviewKeyDown += OnPreviewKeyDown;
            // Added as a child control so that ListboxMouseWheel can find it through
            // Controls.OfType.
            this.Controls.Add(vScrollBar1);
            vScrollBar1.Dock = DockStyle.Right;
            vScrollBar1.Minimum = 0;
            vScrollBar1.Name = "vScrollBar1";
            vScrollBar1.Size = new Size(20, 214);
            // AdjustScrollbar, called below, overwrites this with vScrollBarUnit.
            vScrollBar1.SmallChange = vScrollBarUnit/2;
           
            vScrollBar1.Value = 0;
            vScrollBar1.Scroll += vScrollBar1_Scroll;
            vScrollBar1.Visible = false;
            // With no items this sets Maximum to (0 + 1) * 10 = 10.
            AdjustScrollbar();
        }
        /// <summary>
        /// Attached to the scroll bar, not to the list, so the bar hides when the pointer leaves
        /// the bar itself.
        /// </summary>
        private void CustomPanelWithScrollBar_MouseLeave(object sender, EventArgs e)
        {
            vScrollBar1.Visible = false;
        }
        private void CustomPanelWithScrollBar_MouseMove(object sender, MouseEventArgs e)
        {
            
            // The right half of the control shows the bar on hover; with Width 300, any x from 150
            // to 299 shows it.
            Rectangle SBClientRectange = new Rectangle(this.Width / 2, 0, this.Width / 2, this.Height);
            if (SBClientRectange.Contains(e.Location))
            {
                vScrollBar1.Visible = true;
            }           
            else
            {
                vScrollBar1.Visible = false;
            }          
        }
        // Properties
        public bool VerticalBar
        {
            get { return _verticalBar; }
            set
            {
                _verticalBar = value;
                // True means the bar stays hidden until the pointer enters the right half; false
                // hides it and removes both hover handlers.
                if (value == true)
                {
                    vScrollBar1.Visible = false;
                    this.MouseMove += CustomPanelWithScrollBar_MouseMove;
                    vScrollBar1.MouseLeave += CustomPanelWithScrollBar_MouseLeave;
                }
                else
                {
                    vScrollBar1.Visible = value;
                    this.MouseMove -= CustomPanelWithScrollBar_MouseMove;
                    vScrollBar1.MouseLeave -= CustomPanelWithScrollBar_MouseLeave;
                }
            }
        }
        /// <summary>
        /// Handles scrolling by moving MaxItemIndex through the Move methods, not by reading the
        /// bar's value as an item index.
        /// </summary>
        void vScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            int scrollChange = e.NewValue - e.OldValue;
            int adjustmentFactor = 2;// Adjust this factor as needed
            // Shifts Value by half the reported change; a move from 0 to 10 adds 5.
            vScrollBar1.Value += scrollChange / adjustmentFactor;

            
            // One item is stepped per event, only after the value has moved at least
            // vScrollBarUnit (10) from the last step: from 0, a new value of 5 does nothing, 10
            // steps down once and records 10, and a jump to 30 still steps only once.
            if (e.NewValue > currentScrollValue)
            {
                if (Math.Abs(e.NewValue - currentScrollValue) >= vScrollBarUnit)
                {
                    MoveHighlightItemDown();
                    currentScrollValue = e.NewValue;
                }
            }
            else if (e.NewValue < currentScrollValue)
            {
                if (Math.Abs(e.NewValue - currentScrollValue) >= vScrollBarUnit)
                {
                    MoveHighlightItemUp();
                    currentScrollValue = e.NewValue;
                }
                
            }
        }

        // Method to adjust scrollbar settings
        private void AdjustScrollbar()
        {
            int itemCount = ItemToal;
            int itemsPerPanel = VisibleItemNumber;
          
            vScrollBar1Maximum = (itemCount+1) * vScrollBarUnit;
            vScrollBar1.Maximum = vScrollBar1Maximum;
            // thumbSize is not used. The divisor is kept at 1 or more so that this line cannot
            // throw DivideByZeroException.
            int thumbSize = vScrollBar1Maximum / Math.Max(1, itemCount + itemsPerPanel - 1);
            vScrollBar1.LargeChange = vScrollBarUnit;
            vScrollBar1.SmallChange = vScrollBarUnit;
            vScrollBar1.Minimum = 0;
            vScrollBar1.Value = 0;
        }
        /// <summary>
        /// Key input arrives only while the control has focus; the constructor makes it selectable
        /// and a click calls Focus.
        /// </summary>
        private void OnPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Up:
                    // At the ends the key is ignored. With no highlight (-1), Up does nothing and
                    // Down moves to item 0 when the list has items.
                    if (HighlightItemIndex > 0)
                    {
                        // MaxItemIndex is synced to the highlight first so that later wheel or
                        // scroll steps continue from the key position.
                        MaxItemIndex = HighlightItemIndex;
                        KeyMoveHighlightItemUp();
                    }
                    break;
                case Keys.Down:
                    if (HighlightItemIndex < ItemToal - 1)
                    {
                        MaxItemIndex = HighlightItemIndex;
                        KeyMoveHighlightItemDown();
                    }
                    break;
            }
        }
        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                cp.ExStyle |= 0x00000008;  // WS_EX_TOPMOST
                return cp;
            }
        }
        




        /// <summary>
        /// True attaches the hover handler so the highlight follows the pointer; false detaches it.
        /// </summary>
        public void RaiseListBoxMouseMoveEvent(bool flag)
        {
            if (flag)
                this.MouseMove += customListbox11_MouseMove;
            else
                this.MouseMove -= customListbox11_MouseMove;
        }
        public int ControlWidth
        {
            get { return _controlWidth; }
            set
            {
                _controlWidth = value;
                // Width is set before PaintBackground so the new bitmap matches the new size.
                this.Width= _controlWidth;
                PaintBackground(Width,Height);
                paint(HighlightItemIndex,0);
            }
        }
        public int ControlHeight
        {
            get { return _controlHeight; }
            set
            {
                _controlHeight = value;
                this.Height = _controlHeight;
                // Rows that fit, leaving 5 pixels spare: a height of 380 gives (380 - 5) / 25 =
                // 15.
                VisibleItemNumber = ((this.Height -5)/ textHeight);
                MaxVisibleItemNumber = VisibleItemNumber;
                // The window is reset to the top: rows 0 through VisibleItemNumber - 1.
                TopVisibleItem = MaxVisibleItemNumber;
                BottomVisibleItem = 0;
                MaxItemIndex = 0;
                PaintBackground(Width, Height);
                paint(HighlightItemIndex,0);
                
            }
        }
        public Brush BackgroundBrush
        {
            get { return _backgroundBrush; }
            set
            {
                _backgroundBrush = value;
                PaintBackground(Width, Height);
                // Repaints with no highlighted row, although HighlightItemIndex keeps its value.
                paint(-1, 0);
            }
        }
        public Font DrawTextFont
        {
            get { return DrawFont; }
            set
            {
                DrawFont = value;
                PaintBackground(Width, Height);
                paint(-1, 0);
            }
        }
        public Size ControlSize {get;set;}
        public Bitmap HighLightBitmap
        {
            get { return highLightBitmap; }
            set
            {
                // paint replaces this bitmap with a copy resized to the row size each time it
                // draws the highlighted row.
                highLightBitmap = value;
                PaintBackground(Width, Height);
                paint(HighlightItemIndex,0);
            }
        }

        /// <summary>
        /// Highlights the first item equal to the text; IndexOf gives -1 when it is absent, so no
        /// row is highlighted. HighlightItemIndex is not changed, so key moves still start from its
        /// earlier value.
        /// </summary>
        public void SetText(string inputText)
        {
            if (!String.IsNullOrEmpty(inputText))
            {
                int itemIndex=ItemList.IndexOf(inputText);
                ItemToal = ItemList.Count();
                PaintBackground(Width, Height);
                paint(itemIndex,0);
            }
        }
        /// <summary>
        /// Appends the text, duplicates included; null is ignored. Once the list holds more items
        /// than MaxVisibleItemNumber, nothing is repainted here and the new item shows only when
        /// the window scrolls to it.
        /// </summary>
        public void AddText(string inputText, int dropDownListItemHeight = 0)
        {
            if (inputText != null)
            {
                ItemList.Add(inputText);
                ItemToal = ItemList.Count();
                // With a per-item height, the control is resized to fit exactly the current items:
                // a height of 25 and a third item give 75 pixels.
                if (ItemToal <= MaxVisibleItemNumber && dropDownListItemHeight > 0)
                {
                    TopVisibleItem = ItemToal;
                    VisibleItemNumber = TopVisibleItem;
                    dropDownListItemHeight = dropDownListItemHeight * ItemToal;
                    // Setting ControlHeight recomputes VisibleItemNumber from the new height and
                    // resets the view, so the row counts are set again before the paint call that
                    // follows.
                    int maxVisibleItemNumber = MaxVisibleItemNumber;
                    this.ControlHeight = dropDownListItemHeight;
                    this.Height = dropDownListItemHeight;
                    MaxVisibleItemNumber = maxVisibleItemNumber;
                    VisibleItemNumber = ItemToal;
                    TopVisibleItem = ItemToal;
                    PaintBackground(this.Width, dropDownListItemHeight);
                    // Repaints with no highlighted row.
                    paint(-1, TopVisibleItem);
                }
                else if (ItemToal <= MaxVisibleItemNumber)
                {
                    TopVisibleItem = ItemToal;
                    VisibleItemNumber = MaxVisibleItemNumber;
                    PaintBackground(Width, Height);
                    paint(-1, 0);
                }

                if (_verticalBar)
                {
                    AdjustScrollbar();
                }
                
            }
        }
        /// <summary>
        /// Removes the first matching item. The window bounds are not moved here; paint lowers
        /// TopVisibleItem to the new count when the list is not empty.
        /// </summary>
        public void DeleteItem(string inputText)
        {
            ItemList.Remove(inputText);
            ItemToal = ItemList.Count();
            PaintBackground(Width, Height);
            paint(-1, 0);
        }
        public void ClearList()
        {
            // Clears the list and resets the scroll position and both indexes, so the next wheel,
            // scroll or key move starts from the top.
            ItemList.Clear();
            BottomVisibleItem = 0;
            MaxItemIndex = -1;
            ItemToal = ItemList.Count();
            HighlightItemIndex = -1;
            PaintBackground(Width, Height);
            paint(-1, 0);
            if (_verticalBar)
            {
                AdjustScrollbar();
            }
        }
        /// <summary>
        /// Sizes of zero or less are replaced with 30x20 so that creating the Bitmap does not
        /// throw. A new Bitmap is made on every call and the previous one is disposed.
        /// </summary>
        public void PaintBackground(int width,int height)
        {
            // A size of zero or less falls back to 30 by 20 pixels.
            if (width <= 0)
                width = 30;
            if (height <= 0)
                height = 20;
            if (width > 0 && height > 0)
            {
                Bitmap oldBG = ListBoxBG;
                ListBoxBG = new Bitmap(width, height);
                // One pixel smaller than the bitmap so the right and bottom edges of the outline
                // stay inside it.
                Rectangle rect = new Rectangle(0, 0, width-1, height-1);
                
                if (BorderPenColor != null)
                {
                    // Inset alignment draws the border inside the path, not centred on it.
                    BorderPenColor.Alignment = PenAlignment.Inset;
                }
                using (Graphics graphics = Graphics.FromImage(ListBoxBG))
                {
                    
                    FillRoundedRectangle(graphics, BackgroundBrush, rect, DrawBackgroundRectRadius, BorderPenColor);
                }
                // The new image is assigned before the old one is disposed, so the control never
                // refers to a disposed bitmap.
                this.BackgroundImage= ListBoxBG;
                this.BackgroundImageLayout = ImageLayout.Stretch;
                if (oldBG != null)
                    oldBG.Dispose();
            }
        }
        /// <summary>
        /// Returns a new bitmap holding the source scaled to width by height with bicubic
        /// interpolation; the source is left as it is and the caller owns the result.
        /// </summary>
        public Bitmap resizeBitmap(Bitmap bitmap, int width, int height)
        {
            Bitmap image1 = bitmap;
            int x, y, w, h;
            x = width;
            y = height;
            w = width;
            h = height;

            Bitmap newImage = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(newImage))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.DrawImage(image1, 0, 0, w, h);
                
            }
            return newImage;
            

        }
        /// <summary>
        /// Draws each row in the window onto ListBoxBG, highlighted or plain, and sets SelectedItem
        /// when it draws the highlighted row.
        /// </summary>
        public void paint(int index = -1, int dropDownBoxItemCount = 0)
        {
            // Lowers the window's end to the item count; for example, TopVisibleItem 15 with 4
            // items becomes 4. An empty list is not clamped, so nothing is drawn unless
            // TopVisibleItem is 0.
            if (ItemList.Count > 0 && ItemList.Count < TopVisibleItem)
            {
                TopVisibleItem= ItemList.Count;
            }
            if (ItemList.Count >= TopVisibleItem)
            {
                using (Graphics g = Graphics.FromImage(ListBoxBG))
                {
                    for (int i = BottomVisibleItem; i < TopVisibleItem; i++)
                    {
                      
                        g.TextRenderingHint = TextRenderingHint.AntiAlias;
                        g.SmoothingMode = SmoothingMode.AntiAlias;
                        int j = i - BottomVisibleItem;
                        // Row position within the window: item 7 with BottomVisibleItem 5 gives j
                        // = 2 and y = 50.
                        int y = j * textHeight;

                        if (i == index)
                        {
                            rectf = new Rectangle(0, y, Width, textHeight); // Adjust the size as needed
                           
                          
                            int highlightItemHeight = textHeight;// Set your desired height and width
                            int highlightItemWidth;
                           
                            highlightItemWidth = Width;

                            // A radius of 0 (the default) gives a plain rectangle through
                            // RoundedRect.
                            using (GraphicsPath roundedRectPath = RoundedRect(rectf, DrawHighlightRectRadius))
                            {
                                if (highLightBitmap != null)
                                {
                                    // The stored bitmap is replaced by a copy sized to the full
                                    // row width and textHeight before drawing.
                                    highLightBitmap = resizeBitmap(highLightBitmap, highlightItemWidth, highlightItemHeight);
                                    TextureBrush gBrush  = new TextureBrush(this.highLightBitmap);
                      
                                    g.DrawImage(highLightBitmap,rectf);
                                }
                                else
                                {
                                    g.FillPath(ItemTransBrush, roundedRectPath);
                                }
                            }
                            if (BlueLineFlag)
                            {
                                Rectangle highlightBlueIndicatorBox = new Rectangle(5, y, 1, textHeight);
                                Pen pen = new Pen(Color.LightBlue, 2);

                                g.DrawRectangle(pen, highlightBlueIndicatorBox);
                            }
                            // Text starts 10 pixels from the left so it clears the optional blue
                            // line at x = 5.
                            Rectangle recf2 = new Rectangle(10, y, Width, textHeight);
                           
                            g.DrawString(ItemList[i], DrawFont, DrawHighLightFontColor, recf2, StringFormat);
                            SelectedItem = ItemList[i];
                        }
                        else
                        {
                            Rectangle rectf1 = new Rectangle(10, y, Width, textHeight);
                            g.DrawString(ItemList[i], DrawFont, DrawBrush, rectf1, StringFormat);
                         }
                    }
                }
                // Reassigned so that the control shows the newly drawn bitmap.
                this.BackgroundImage = ListBoxBG;
            }
            
        }
        private void CustomListbox_Paint(object sender, PaintEventArgs e)
        {
            
        }
        /// <summary>
        /// Fills the rounded path and outlines it only when a pen is given; it throws
        /// ArgumentNullException for a null graphics or brush, and it leaves anti-aliasing switched
        /// on for the Graphics.
        /// </summary>
        public void FillRoundedRectangle(Graphics graphics, Brush brush, Rectangle bounds, int cornerRadius, Pen pen = null)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            if (brush == null)
            {
                throw new ArgumentNullException("brush");
            }

            using (GraphicsPath path = RoundedRect(bounds, cornerRadius))
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;

                graphics.FillPath(brush, path);
                if (pen != null)
                {
                    graphics.DrawPath(pen, path);
                }


            }
        }
        /// <summary>
        /// Builds a closed path from four quarter arcs of diameter 2 * radius, one at each corner,
        /// going clockwise from the top-left. For bounds 0,0,299,99 and radius 5, the arc boxes sit
        /// at (0,0), (289,0), (289,89) and (0,89), each 10 by 10. The caller owns the returned
        /// path.
        /// </summary>
        public GraphicsPath RoundedRect(Rectangle bounds, int radius)
        {
            int diameter = radius * 2;
            Size size = new Size(diameter, diameter);
            Rectangle arc = new Rectangle(bounds.Location, size);
            GraphicsPath path = new GraphicsPath();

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
        protected virtual void OnCustomMouseDoubleClick(MouseEventArgs e)
        {
            CustomMouseDoubleClick?.Invoke(this, e);

            if (e.Button == MouseButtons.Left)
            {
                int mousePositionX = e.X;
                // Calculate the index of the selected item based on the mouse position
                int mousePositionY = e.Y;
                // Row height here is textHeight, the same height used when drawing.
                int itemHeight = textHeight;
                // Row within the window: y = 60 gives row 2; with BottomVisibleItem 3, that is
                // item 5 if the list has at least 6 items.
                HighlightItemIndex = mousePositionY / itemHeight;
                if ((HighlightItemIndex + BottomVisibleItem) <= ItemToal - 1)
                {
                    HighlightItemIndex += BottomVisibleItem;
                    // The wheel position is set to the last visible row.
                    MaxItemIndex = TopVisibleItem - 1;
                    PaintBackground(Width, Height);
                    paint(HighlightItemIndex,0);
                    SelectedItem = ItemList[HighlightItemIndex];
                }
                else
                {
                    // A double click below the last item clears SelectedItem; HighlightItemIndex
                    // is left holding the row number within the window.
                    SelectedItem = null;
                }
            }

        }
        private void CustomListbox1_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                int mousePositionX = e.X;
                // Calculate the index of the selected item based on the mouse position
                int mousePositionY = e.Y;
                // Focus is needed so the Up/Down keys reach OnPreviewKeyDown afterwards.
                this.Focus();
                this.TabStop = true;
                HighlightItemIndex = mousePositionY / textHeight;
                if ((HighlightItemIndex + BottomVisibleItem) <= ItemToal - 1)
                {
                    HighlightItemIndex += BottomVisibleItem;
                    MaxItemIndex = TopVisibleItem - 1;
                    PaintBackground(Width, Height);
                    paint(HighlightItemIndex,0);
                    SelectedItem = ItemList[HighlightItemIndex];
                }
                else
                {
                    SelectedItem = null;
                }
            }
        }
        /// <summary>
        /// Moves the scroll bar, if it is visible, by one thumbSize per wheel notch, then steps
        /// MaxItemIndex one item up or down.
        /// </summary>
        public void ListboxMouseWheel(object sender, MouseEventArgs e)
        {
            int scrollValue = e.Delta;
           
            VScrollBar scrollBar = this.Controls.OfType<VScrollBar>().FirstOrDefault();
            if (scrollBar != null && scrollBar.Visible)
            {
                int itemCount = ItemToal;
                int itemsPerPanel = VisibleItemNumber;
                {
                    // For 20 items and 15 visible rows, Maximum is 210, so the step is 210 / 35 =
                    // 6 units per notch.
                    int thumbSize = (vScrollBar1Maximum)/ (itemCount + itemsPerPanel); // Adjust as needed
                    // Delta is divided by 120 with integer division, so a partial notch smaller
                    // than 120 moves the bar by nothing.
                    int newValue = scrollBar.Value - e.Delta / 120 * thumbSize;
                    // Clamped to the range a user can reach by scrolling, Minimum through Maximum
                    // - LargeChange + 1.
                    newValue = Math.Max(scrollBar.Minimum, Math.Min(scrollBar.Maximum - scrollBar.LargeChange + 1, newValue));
                    scrollBar.Value = newValue;
                    currentScrollValue = newValue;
                }
            }

            if (e.Delta > 0)
            {
                if (MaxItemIndex >= 0)
                {
                    MoveHighlightItemUp();
                }
            }
            else if (e.Delta < 0)
            {
                if (MaxItemIndex <= ItemToal-1)
                {
                   MoveHighlightItemDown();
                    
                }
            }
        }
        /// <summary>
        /// Steps MaxItemIndex down one item. While it is within the first page the window stays at
        /// the top; after that the window slides down by one row per step until MaxItemIndex
        /// reaches the last item. For example, with 15 rows and 20 items the window first moves at
        /// the 15th step and ends as rows 5 to 19. The highlight is redrawn at HighlightItemIndex,
        /// which this method does not change.
        /// </summary>
        public void MoveHighlightItemDown()
        {
            if (MaxItemIndex < VisibleItemNumber - 1)
            {
                BottomVisibleItem = 0;
                MaxItemIndex++;
            }
            else if (MaxItemIndex < ItemToal - 1)
            {
                BottomVisibleItem++;
                TopVisibleItem++;
                MaxItemIndex++;
            }

            PaintBackground(Width, Height);
            int index = MaxItemIndex;
            int itemToBeDisplayed = VisibleItemNumber;
            paint(HighlightItemIndex,0);
        }
        /// <summary>
        /// Slides the window up while it is scrolled and MaxItemIndex is below its top; otherwise
        /// it only decrements MaxItemIndex. At 0 it returns without repainting.
        /// </summary>
        public void MoveHighlightItemUp()
        {
            if (MaxItemIndex > BottomVisibleItem && BottomVisibleItem > 0)
            {
                BottomVisibleItem--;
                TopVisibleItem--;
                MaxItemIndex--;
            }
            else if (MaxItemIndex > 0)
            {
                MaxItemIndex--;
            }
            else return;

            PaintBackground(Width, Height);
            paint(HighlightItemIndex,0);
        }
        /// <summary>
        /// Moves the highlight down one row and slides the window once the highlight reaches
        /// TopVisibleItem: with TopVisibleItem 15, going from 14 to 15 makes the window 1 through
        /// 15.
        /// </summary>
        public void KeyMoveHighlightItemDown()
        {
            if (HighlightItemIndex < ItemToal - 1)
            {
                HighlightItemIndex++;
                MaxItemIndex++;
                if (HighlightItemIndex >= TopVisibleItem)
                {
                    BottomVisibleItem++;
                    TopVisibleItem++;
                }
            }
            PaintBackground(Width, Height);
            paint(HighlightItemIndex,0);
        }

        public void KeyMoveHighlightItemUp()
        {
            if (HighlightItemIndex > 0)
            {
                HighlightItemIndex--;
                MaxItemIndex--;
                // The window slides back only when the highlight moves to the row just above
                // BottomVisibleItem.
                if (HighlightItemIndex == BottomVisibleItem - 1 && BottomVisibleItem>0)
                {
                    BottomVisibleItem--;
                    TopVisibleItem--;
                }
            }
            PaintBackground(Width, Height);
            paint(HighlightItemIndex,0);
        }
        private void customListbox11_MouseMove(object sender, MouseEventArgs e)
        {
            // Reads the current cursor position and does not use the position in the event
            // arguments.
            Point p = this.PointToClient(Control.MousePosition);
            // Row height here is Height divided by the row count, not textHeight: a height of 380
            // with 15 rows gives 25.
            int itemHeight = Height/ VisibleItemNumber;
            HighlightItemIndex = p.Y / itemHeight;
            if ((HighlightItemIndex + BottomVisibleItem) <= ItemToal - 1)
            {
                // Hovering moves the highlight. MaxItemIndex and HighlightItemIndex hold the
                // absolute index of the hovered item.
                MaxItemIndex = HighlightItemIndex + BottomVisibleItem;
                HighlightItemIndex = MaxItemIndex;
                PaintBackground(Width, Height);
                paint(MaxItemIndex,0);
                SelectedItem = ItemList[MaxItemIndex];
            }
            else
            {
                SelectedItem = null;
            }
        }

    }
   
}
