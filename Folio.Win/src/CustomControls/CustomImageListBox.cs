/*
 * Draws a scrollable list of images onto a bitmap that serves as the Panel's background image, and
 * maps mouse positions to item indices for highlight, hover, right-click, drag and drop. Every
 * visual change goes through PaintBackground, which rebuilds ListBoxBG from the background brush
 * or image. It is followed by paint, which draws items from BottomVisibleItem up to, but not
 * including, TopVisibleItem onto that same bitmap. The list-editing methods change ItemList,
 * refresh ItemToal and, for short lists, can resize the control so the rows fit exactly. Mouse
 * wheel, scrollbar and arrow keys move MaxItemIndex, HighlightItemIndex and the visible range
 * through the Move and KeyMove methods. Click handlers get an item index by dividing a y
 * coordinate by ImageHeight and adding BottomVisibleItem.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Folio.Win.CustomControls
{
    /// <summary>
    /// Items are laid out as rows from top to bottom by default; passing IsVertical to paint
    /// switches to side-by-side columns ImageWidth wide.
    /// </summary>
    public class CustomImageListBox : Panel
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created here and added to Controls in the constructor; ListboxMouseWheel finds it again
        /// through Controls.OfType&lt;VScrollBar&gt;().
        /// </summary>
        VScrollBar vScrollBar1 = new VScrollBar();
        /// <summary>
        /// AdjustScrollbar recomputes it as (ItemToal + 1) * vScrollBarUnit, so 12 items give 130.
        /// </summary>
        private int vScrollBar1Maximum = 1000;
        /// <summary>
        /// Scrollbar units per item. AdjustScrollbar uses it for Maximum, SmallChange and
        /// LargeChange, and vScrollBar1_Scroll waits for a change at least this large before moving
        /// a row.
        /// </summary>
        private int vScrollBarUnit = 10;
        public bool _verticalBar;
        /// <summary>
        /// Scrollbar value at the last row step taken by vScrollBar1_Scroll, or as last set by
        /// ListboxMouseWheel; scroll distances are measured from it.
        /// </summary>
        private int currentScrollValue;
        /// <summary>
        /// Exclusive end of the drawn range: paint draws indices BottomVisibleItem to
        /// TopVisibleItem - 1. The constructor replaces this initial value with ItemToal.
        /// </summary>
        public int TopVisibleItem = 10;
        /// <summary>
        /// Index of the highlighted item, or -1 for none; InsertItem, UpdateItem and DeleteItem act
        /// on it when passed -1.
        /// </summary>
        public int HighlightItemIndex = -1;
        private int _controlWidth;
        private int _controlHeight;
        /// <summary>
        /// Share of one row that fits below the last whole row, computed by the ControlHeight
        /// setter; paint uses it to crop the partly visible last row.
        /// </summary>
        private double lastItemIndex;
        /// <summary>
        /// Set by the DragDrop handler to the row under the drop point plus one, or to -1 when the
        /// point lies past the list.
        /// </summary>
        public int DropRowNumber = -1;
        public int DragItemIndex = -1;
        public int RightClickItemIndex = -1;
        /// <summary>
        /// Position moved by the wheel, scrollbar and arrow-key methods; MoveHighlightItemDown and
        /// MoveHighlightItemUp read it to decide between stepping and shifting the visible range.
        /// </summary>
        public int MaxItemIndex = -1;
        public bool IsVertical = false;
        /// <summary>
        /// Index of the first drawn item, which is the scroll offset added to every row number
        /// computed from a mouse y coordinate.
        /// </summary>
        public int BottomVisibleItem = 0;
        /// <summary>
        /// Cached ItemList.Count; each list-editing method refreshes it, and the hit tests compare
        /// against it.
        /// </summary>
        public int ItemToal = 0;


        public int DrawBackgroundRectRadius = 0;
        public int DrawHighlightRectRadius = 5;
        private Bitmap highLightBitmap;
        /// <summary>
        /// Fills the highlight shape when no HighLightBitmap is set.
        /// </summary>
        public Brush ItemTransBrush = new SolidBrush(Color.FromArgb(255, 255, 255, 255));
        /// <summary>
        /// Optional border outline; PaintBackground switches it to inset alignment so the stroke
        /// stays inside the bitmap.
        /// </summary>
        public Pen BorderPenColor;
        /// <summary>
        /// Drawing surface shared by PaintBackground, which replaces it, and paint, which draws
        /// rows onto it; it is also assigned as the control's BackgroundImage.
        /// </summary>
        public Bitmap ListBoxBG;
        Brush _backgroundBrush = new SolidBrush(Color.FromArgb(255, 255, 255, 255));
        Font DrawFont = new Font("Arial", 16);
        public SolidBrush DrawBrush = new SolidBrush(Color.FromArgb(255, 0, 0, 0));
        public SolidBrush DrawHighLightFontColor = new SolidBrush(Color.FromArgb(255, 255, 255, 255));
        /// <summary>
        /// Overwritten by paint with the bounds of the highlighted row or column.
        /// </summary>
        public Rectangle rectf = new Rectangle(0, 0, 300, 20);
        public StringFormat StringFormat = new StringFormat();
        /// <summary>
        /// Set by paint to the highlighted image in row layout, and set to null by the hit tests
        /// when the pointer is past the list.
        /// </summary>
        public Image SelectedItem;
        /// <summary>
        /// Rows that fit in the control, counting a partly visible last row; the ControlHeight
        /// setter recomputes it.
        /// </summary>
        public int VisibleItemNumber = 15;
        /// <summary>
        /// Cap on how many items the add and insert methods show in full before the list has to
        /// scroll.
        /// </summary>
        public int MaxVisibleItemNumber = 15;
        public int ImageHeight = 100;
        public int ImageWidth = 100;
        public bool BlueLineFlag = false;
        public List<Image> ItemList = new List<Image>();
        Bitmap imageBackground;
        /// <summary>
        /// Offset of the last left click within its row, measured below topGap.
        /// </summary>
        public int clickLocationY = 0;
        public int clickLocationX = 0;
        /// <summary>
        /// Space above the first row: paint adds it to each row position, and the left-click and
        /// double-click hit tests subtract it before dividing by ImageHeight.
        /// </summary>
        private int topGap = 6;

        /// <summary>
        /// Hooks the mouse, wheel, drag-drop and key handlers, then creates the hidden scrollbar
        /// and sizes it for the empty list, so ItemToal and TopVisibleItem both start at 0.
        /// </summary>
        public CustomImageListBox()
        {
            InitializeComponent();
            MouseClick += CustomListbox1_MouseClick;
            MouseDown += CustomImageListBox_MouseDown;
            MouseWheel += this.ListboxMouseWheel;
            DragDrop += CustomImageListBox_DragDrop;
            ItemToal = ItemList.Count;
            TopVisibleItem = ItemToal;
            this.BringToFront();
            this.TabStop = true;
            // Selectable together with TabStop lets the Focus calls in the mouse handlers give the
            // panel keyboard focus, which PreviewKeyDown needs before it receives arrow keys.
            this.SetStyle(ControlStyles.Selectable, true);
            this.PreviewKeyDown += new PreviewKeyDownEventHandler(OnPreviewKeyDown);
            {
                Controls.Add(vScrollBar1);
                // Docked to the right edge at 20 pixels wide, so while visible it covers the
                // rightmost strip of the painted rows.
                this.vScrollBar1.Dock = System.Windows.Forms.DockStyle.Right;
                this.vScrollBar1.Minimum = 0;
                this.vScrollBar1.Name = "vScrollBar1";
                this.vScrollBar1.Size = new System.Drawing.Size(20, 214);
                this.vScrollBar1.SmallChange = 5;
                this.vScrollBar1.Value = 0;
                this.vScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar1_Scroll);
                // Starts hidden; ListboxMouseWheel changes its value only while it is visible.
                this.vScrollBar1.Visible = false;
                this.vScrollBar1.BringToFront();
            }
            // With no items yet, this sets Maximum to one unit (10) and the value to 0.
            AdjustScrollbar();
        }

        /// <summary>
        /// Raised by OnCustomMouseDoubleClick before that method updates the highlight.
        /// </summary>
        public event EventHandler<MouseEventArgs> CustomMouseDoubleClick;
        public event EventHandler<MouseEventArgs> CustomMouseDragClick;

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // Only a multi-click reaches CustomMouseDoubleClick here. Single clicks are handled
            // by the MouseClick handler wired in the constructor.
            if (e.Clicks >= 2)
            {
                OnCustomMouseDoubleClick(e);
            }
        }
        /// <summary>
        /// Forwards to the same handler as the multi-click case in OnMouseClick.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            OnCustomMouseDoubleClick(e);
        }
        /// <summary>
        /// Converts the drop point, which DragEventArgs gives in screen coordinates, to client
        /// coordinates and records the row under it. No topGap is removed here. Example: client y
        /// 250, ImageHeight 100 and BottomVisibleItem 4 give row 2, index 6, and DropRowNumber 7.
        /// </summary>
        private void CustomImageListBox_DragDrop(object sender, DragEventArgs e)
        {
            Focus();
            int x = e.X;
            int y = e.Y;
            Point clientPoint = PointToClient(new Point(e.X, e.Y));
            int heigth = ImageHeight;
            int itemRowOnPos = clientPoint.Y / heigth;
            // Rows are accepted up to and including index ItemToal; anything further gives -1.
            if (itemRowOnPos + BottomVisibleItem <= ItemToal)
            {
                DropRowNumber = itemRowOnPos + BottomVisibleItem;
                DropRowNumber = DropRowNumber + 1;
            }
            else
            {
                DropRowNumber = -1;
            }
        }
        /// <summary>
        /// Subscribers run first, so they still see HighlightItemIndex as it was before this double
        /// click. The left-button branch then repeats the single-click hit test, including the
        /// topGap removal, and repaints with the new highlight.
        /// </summary>
        protected virtual void OnCustomMouseDoubleClick(MouseEventArgs e)
        {
            CustomMouseDoubleClick?.Invoke(this, e);
            if (e.Button == MouseButtons.Left)
            {
                Focus();
                int x = e.X;
                int y = e.Y;
                int heigth = ImageHeight;
                // Like the MouseClick handler, topGap is removed first.
                HighlightItemIndex = (y - topGap) / heigth;
                if (HighlightItemIndex + BottomVisibleItem <= ItemToal)
                {
                    HighlightItemIndex = HighlightItemIndex + BottomVisibleItem;
                    MaxItemIndex = TopVisibleItem - 1;
                    PaintBackground(Width, Height);
                    paint(HighlightItemIndex, 0, IsVertical);
                }
                else
                {
                    SelectedItem = null;
                }
            }
        }
        /// <summary>
        /// Hides the scrollbar once the pointer leaves the scrollbar itself.
        /// </summary>
        private void CustomPanelWithScrollBar_MouseLeave(object sender, EventArgs e)
        {
            vScrollBar1.Visible = false;
        }
        /// <summary>
        /// Shows the scrollbar while the pointer is over the right half of the panel and hides it
        /// elsewhere; only the VerticalBar setter attaches this handler.
        /// </summary>
        private void CustomPanelWithScrollBar_MouseMove(object sender, MouseEventArgs e)
        {
            Rectangle secondBox = new Rectangle(Width / 2, 0, Width / 2, Height);
            if (secondBox.Contains(e.Location))
            {
                vScrollBar1.Visible = true;
            }
            else
            {
                // 在其他地方移动鼠标时隐藏滚动条
                vScrollBar1.Visible = false;
            }
        }

        /// <summary>
        /// True turns on a scrollbar that appears only while the pointer is over the right half;
        /// false hides it and detaches both handlers. Subscriptions are not de-duplicated, so each
        /// true adds one and each false removes one. The add, insert, update, delete and clear
        /// methods call AdjustScrollbar only while this is true.
        /// </summary>
        public bool VerticalBar
        {
            get { return _verticalBar; }
            set
            {
                _verticalBar = value;
                if (value == true)
                {
                    vScrollBar1.Visible = false;
                    MouseMove += CustomPanelWithScrollBar_MouseMove;
                    vScrollBar1.MouseLeave += CustomPanelWithScrollBar_MouseLeave;
                }
                else
                {
                    vScrollBar1.Visible = value;
                    MouseMove -= CustomPanelWithScrollBar_MouseMove;
                    vScrollBar1.MouseLeave -= CustomPanelWithScrollBar_MouseLeave;
                }
                return;
            }
        }
        /// <summary>
        /// Turns scrollbar movement into single-row steps. A step happens only once NewValue is at
        /// least vScrollBarUnit away from currentScrollValue, which then catches up to NewValue.
        /// Example: currentScrollValue 20 and NewValue 35 step down one row and record 35, while
        /// NewValue 28 does nothing. A jump of several units in one event still gives one step.
        /// </summary>
        private void vScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            int changeValue = e.NewValue - e.OldValue;
            int resistance = 2;
            vScrollBar1.Value += changeValue / resistance;
            if (e.NewValue > currentScrollValue && Math.Abs(e.NewValue - currentScrollValue) >= vScrollBarUnit)
            {
                MoveHighlightItemDown();
                currentScrollValue = e.NewValue;
            }
            else if (e.NewValue < currentScrollValue && Math.Abs(e.NewValue - currentScrollValue) >= vScrollBarUnit)
            {
                MoveHighlightItemUp();
                currentScrollValue = e.NewValue;
            }
        }
        /// <summary>
        /// Sizes the scrollbar to one unit per item plus one spare, e.g. 5 items give Maximum 60,
        /// with small and large changes of one unit. Value goes back to 0, but currentScrollValue
        /// is left alone, so the next Scroll event measures from the earlier recorded value.
        /// </summary>
        private void AdjustScrollbar()
        {
            int length = ItemToal;
            int visibleNumber = VisibleItemNumber;
            vScrollBar1Maximum = (length + 1) * vScrollBarUnit;
            vScrollBar1.Maximum = vScrollBar1Maximum;
            int largeChange = vScrollBar1Maximum / Math.Max(1, length + visibleNumber - 1);
            vScrollBar1.LargeChange = vScrollBarUnit;
            vScrollBar1.SmallChange = vScrollBarUnit;
            vScrollBar1.Minimum = 0;
            vScrollBar1.Value = 0;
        }
        /// <summary>
        /// Arrow keys move HighlightItemIndex by one item. MaxItemIndex is set to the highlight
        /// first because the KeyMove methods step both together, and the wheel and scrollbar
        /// methods read MaxItemIndex afterwards. Up needs a highlight above 0; Down is allowed up
        /// to ItemToal - 1.
        /// </summary>
        private void OnPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if(e.KeyCode == Keys.Up && HighlightItemIndex > 0)
            {
                MaxItemIndex = HighlightItemIndex;
                KeyMoveHighlightItemUp();
            }
            else if (e.KeyCode == Keys.Down && HighlightItemIndex <= ItemToal - 1)
            {
                MaxItemIndex = HighlightItemIndex;
                KeyMoveHighlightItemDown();
            }
        }
        /// <summary>
        /// Read when the window handle is created; it ORs one more extended-style bit into the
        /// flags the Panel base class supplies.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x08;
                return cp;
            }
        }


        /// <summary>
        /// Attaches or detaches hover highlighting; subscriptions are not de-duplicated, so each
        /// true needs a matching false to detach.
        /// </summary>
        public void RaiseListBoxMouseMoveEvent(bool flag)
        {
            if (flag)
            {
                MouseMove += customListbox11_MouseMove;
            }
            else
            {
                MouseMove -= customListbox11_MouseMove;
            }
        }
        public int ControlWidth
        {
            get
            {
                return _controlWidth;
            }
            set
            {
                // Resizes the control, then redraws the background and rows with no highlight.
                _controlWidth = value;
                this.Width = _controlWidth;
                PaintBackground(Width, Height);
                paint(-1, 0, IsVertical);
            }
        }
        public int ControlHeight
        {
            get
            {
                return _controlHeight;
            }
            set
            {
                // Recomputes the row counts from the actual Height, counting a partly visible last
                // row as one. Example: Height 355 and ImageHeight 100 give 350 / 100 = 3 whole
                // rows, lastItemIndex 50 / 100 = 0.5, and VisibleItemNumber 4. The view is then
                // reset to the top with item 0 highlighted, and MaxVisibleItemNumber and
                // TopVisibleItem are overwritten.
                _controlHeight = value;
                this.Height = _controlHeight;
                // When ImageHeight is zero or less, the row counts keep their earlier values and
                // no division takes place.
                if (ImageHeight > 0)
                {
                    VisibleItemNumber = (Height - 5) / ImageHeight;
                    lastItemIndex = (double)(Height - 5 - (VisibleItemNumber * ImageHeight)) / ImageHeight;
                    VisibleItemNumber = VisibleItemNumber + 1;
                }
                MaxVisibleItemNumber = VisibleItemNumber;
                TopVisibleItem = MaxVisibleItemNumber;
                HighlightItemIndex = 0;
                BottomVisibleItem = 0;
                MaxItemIndex = 0;
                PaintBackground(Width, Height);
                paint(HighlightItemIndex, 0, IsVertical);
            }
        }

        public Brush BackgroundBrush
        {
            get
            {
                return _backgroundBrush;
            }
            set
            {
                // Each appearance setter here rebuilds the background and redraws the rows without
                // a highlight.
                _backgroundBrush = value;
                PaintBackground(Width, Height);
                paint(-1, 0, IsVertical);
            }
        }
        public Font DrawTextFont
        {
            get
            {
                return DrawFont;
            }
            set
            {
                DrawFont = value;
                PaintBackground(Width, Height);
                paint(-1, 0, IsVertical);
            }
        }
        public Size ControlSize { get; set; }
        public Bitmap HighLightBitmap
        {
            get
            {
                return highLightBitmap;
            }
            set
            {
                // Drawn in place of ItemTransBrush for the highlighted row. This setter calls
                // paint with its defaults, so it draws in row layout even when IsVertical is true.
                highLightBitmap = value;
                PaintBackground(Width, Height);
                paint(HighlightItemIndex);
            }
        }

        /// <summary>
        /// Add an image item to the image list
        /// </summary>
        /// <param name="inputImage"></param>
        public void AddImage(Image inputImage, int dropDownListItemHeight = 0)
        {
            // Null images are ignored. If the list still fits within MaxVisibleItemNumber and
            // dropDownListItemHeight is positive, the control is resized to exactly ItemToal rows
            // of that height. If it fits but no height is given, only TopVisibleItem grows so the
            // new row is drawn. Once the list is longer, the image is stored without a repaint or
            // any change to the visible range.
            if (inputImage != null)
            {
                ItemList.Add(inputImage);

                ItemToal = ItemList.Count();
                if (ItemToal <= MaxVisibleItemNumber && dropDownListItemHeight > 0)
                {
                    TopVisibleItem = ItemToal;
                    VisibleItemNumber = TopVisibleItem;
                    // Example: 3 items with a row height of 40 give a control height of 120.
                    dropDownListItemHeight = dropDownListItemHeight * ItemToal;
                    // The ControlHeight setter overwrites MaxVisibleItemNumber with the number of
                    // rows that fit the new height, so the cap is saved here and restored after
                    // it.
                    int maxVisibleItemNumber = MaxVisibleItemNumber;
                    // This also highlights item 0 and resets the view. With ImageHeight 40 and
                    // height 120, the setter computes 115 / 40 = 2 whole rows, lastItemIndex 35 /
                    // 40 = 0.875, and TopVisibleItem 3.
                    ControlHeight = dropDownListItemHeight;
                    MaxVisibleItemNumber = maxVisibleItemNumber;
                    this.Height = dropDownListItemHeight;
                    PaintBackground(Width, dropDownListItemHeight);
                    paint(-1, TopVisibleItem, IsVertical);
                }
                else if (ItemToal <= MaxVisibleItemNumber)
                {
                    TopVisibleItem = ItemToal;
                    VisibleItemNumber = MaxVisibleItemNumber;
                    PaintBackground(Width, Height);
                    paint(-1, 0, IsVertical);
                }
                if (_verticalBar)
                {
                    AdjustScrollbar();
                }
            }
        }

        public void AddImageToTop(Image inputImage, int dropDownListItemHeight = 0)
        {
            // Uses the same sizing branches as AddImage, but MaxVisibleItemNumber is not restored
            // after the ControlHeight setter, so it keeps the number of rows that fit. It always
            // ends by redrawing with item 0, the new image, highlighted.
            if (inputImage != null)
            {
                ItemList.Insert(0, inputImage); // Insert inputImage at the beginning (top) of the list

                ItemToal = ItemList.Count();
                if (ItemToal <= MaxVisibleItemNumber && dropDownListItemHeight > 0)
                {
                    TopVisibleItem = ItemToal;
                    VisibleItemNumber = TopVisibleItem;
                    dropDownListItemHeight *= ItemToal;
                    ControlHeight = dropDownListItemHeight;
                    this.Height = dropDownListItemHeight;
                    PaintBackground(Width, dropDownListItemHeight);
                    paint(-1, TopVisibleItem, IsVertical);
                }
                else if (ItemToal <= MaxVisibleItemNumber)
                {
                    TopVisibleItem = ItemToal;
                    VisibleItemNumber = MaxVisibleItemNumber;
                    PaintBackground(Width, Height);
                    paint(-1, 0, IsVertical);
                }
                if (_verticalBar)
                {
                    AdjustScrollbar();
                }

                // paint(0) draws in row layout, because its vertical parameter defaults to false.
                PaintBackground(Width, Height);
                HighlightItemIndex = 0;
                paint(0);
            }
        }

        public void AddImageList(List<Bitmap> inputImage, int dropDownListItemHeight = 0)
        {
            // Appends all bitmaps at once; only a null list is rejected, not null entries. Unlike
            // AddImage, a list longer than MaxVisibleItemNumber is still repainted, keeping the
            // current visible range.
            if (inputImage != null)
            {
                ItemList.AddRange(inputImage);
                
                ItemToal = ItemList.Count();
                if (ItemToal <= MaxVisibleItemNumber && dropDownListItemHeight > 0)
                {
                    TopVisibleItem = ItemToal;
                    VisibleItemNumber = TopVisibleItem;
                    dropDownListItemHeight = dropDownListItemHeight * ItemToal;
                    ControlHeight = dropDownListItemHeight;
                    this.Height = dropDownListItemHeight;
                    PaintBackground(Width, dropDownListItemHeight);
                    paint(-1, TopVisibleItem, IsVertical);
                }
                else if (ItemToal <= MaxVisibleItemNumber)
                {
                    TopVisibleItem = ItemToal;
                    VisibleItemNumber = MaxVisibleItemNumber;
                    PaintBackground(Width, Height);
                    paint(-1, 0, IsVertical);
                }
                else
                {
                    PaintBackground(Width, Height);
                    paint(-1, 0, IsVertical);
                }
                if (_verticalBar)
                {
                    AdjustScrollbar();
                }
            }
        }

        /// <summary>
        /// Insert an image item to the image list
        /// </summary>
        /// <param name="inputImage"></param>
        /// <param name="inputIndex"></param>
        public void InsertItem(Image inputImage, int inputIndex = -1, int dropDownListItemHeight = 0)
        {
            // An index of -1 means the highlighted item. Insertion happens only at an existing
            // position, 0 to Count - 1, so this cannot append; the image goes before the item now
            // at that index. Example: with 4 items and index 2, the new image becomes index 2 and
            // the old item moves to 3. The insert itself does not adjust HighlightItemIndex.
            if (inputIndex == -1)
            {
                inputIndex = HighlightItemIndex;
            }
            if (inputIndex >= 0)
            {
                if (ItemList.Count() > inputIndex)
                {
                    ItemList.Insert(inputIndex, inputImage);
                    ItemToal = ItemList.Count();

                    if (ItemToal <= MaxVisibleItemNumber && dropDownListItemHeight > 0)
                    {
                        TopVisibleItem = ItemToal;
                        VisibleItemNumber = TopVisibleItem;
                        dropDownListItemHeight = dropDownListItemHeight * ItemToal;
                        ControlHeight = dropDownListItemHeight;
                        this.Height = dropDownListItemHeight;
                        PaintBackground(Width, dropDownListItemHeight);
                        paint(-1, TopVisibleItem, IsVertical);
                    }
                    else if (ItemToal <= MaxVisibleItemNumber)
                    {
                        TopVisibleItem = ItemToal;
                        VisibleItemNumber = MaxVisibleItemNumber;
                        PaintBackground(Width, Height);
                        paint(-1, 0, IsVertical);
                    }
                    else
                    {
                        PaintBackground(Width, Height);
                        paint(-1, 0, IsVertical);
                    }
                    if (VerticalBar)
                    {
                        AdjustScrollbar();
                    }
                }
            }
        }

        /// <summary>
        /// Upadate an item image to the image list
        /// </summary>
        /// <param name="inputImage"></param>
        /// <param name="inputIndex"></param>
        public void UpdateItem(Image inputImage, int inputIndex = -1, int dropDownListItemHeight = 0)
        {
            // Replaces the image at an existing index, or at the highlighted one for -1. The count
            // does not change, but the same resize and repaint branches as InsertItem run.
            if (inputIndex == -1)
            {
                inputIndex = HighlightItemIndex;
            }
            if (inputIndex >= 0)
            {
                if (ItemList.Count() > inputIndex)
                {
                    ItemList[inputIndex] = inputImage;
                    ItemToal = ItemList.Count();
                    if (ItemToal <= MaxVisibleItemNumber && dropDownListItemHeight > 0)
                    {
                        TopVisibleItem = ItemToal;
                        VisibleItemNumber = TopVisibleItem;
                        dropDownListItemHeight = dropDownListItemHeight * ItemToal;
                        ControlHeight = dropDownListItemHeight;
                        this.Height = dropDownListItemHeight;
                        PaintBackground(Width, dropDownListItemHeight);
                        paint(-1, TopVisibleItem, IsVertical);
                    }
                    else if (ItemToal <= MaxVisibleItemNumber)
                    {
                        TopVisibleItem = ItemToal;
                        VisibleItemNumber = MaxVisibleItemNumber;
                        PaintBackground(Width, Height);
                        paint(-1, 0, IsVertical);
                    }
                    else
                    {
                        PaintBackground(Width, Height);
                        paint(-1, 0, IsVertical);
                    }

                    if (VerticalBar)
                    {
                        AdjustScrollbar();
                    }
                }
            }
        }

        /// <summary>
        /// Delete an item image from the image list
        /// </summary>
        /// <param name="inputIndex"></param>
        public void DeleteItem(int inputIndex = -1)
        {
            // Removes an existing index, or the highlighted one for -1. Only ItemToal is
            // refreshed; HighlightItemIndex, MaxItemIndex and the visible range keep their values,
            // and paint skips indices past the new end.
            if (inputIndex == -1)
            {
                inputIndex = HighlightItemIndex;
            }
            if (inputIndex >= 0)
            {
                if (ItemList.Count() > inputIndex)
                {
                    ItemList.RemoveAt(inputIndex);
                    ItemToal = ItemList.Count();
                    PaintBackground(Width, Height);
                    paint(-1, 0, IsVertical);
                    if (VerticalBar)
                    {
                        AdjustScrollbar();
                    }
                }
            }
        }
        /// <summary>
        /// Clear all the items in the image list
        /// </summary>
        public void ClearList()
        {
            // Empties the list and resets the highlight, the scroll offset and MaxItemIndex. paint
            // draws nothing for an empty list, so only the background remains. TopVisibleItem
            // keeps its value.
            vScrollBar1.Visible = false;
            ItemList.Clear();
            BottomVisibleItem = 0;
            MaxItemIndex = -1;
            ItemToal = ItemList.Count();
            HighlightItemIndex = -1;
            PaintBackground(Width, Height);
            paint(-1, 0, IsVertical);
            if (_verticalBar)
            {
                AdjustScrollbar();
            }
        }
        /// <summary>
        /// Set the background image
        /// </summary>
        public Bitmap ImageBackground
        {
            get
            {
                return imageBackground;
            }
            set
            {
                // Once set, PaintBackground uses a stretched copy of this image instead of the
                // brush-filled rounded rectangle.
                imageBackground = value;
                PaintBackground(Width, Height);
                paint(-1, 0, IsVertical);
            }
        }

        //Resize the image
        public static Bitmap ResizeImage(Bitmap sourceImage, int targetWidth, int targetHeight)
        {
            // Create a new image with the desired dimensions
            Bitmap resizedImage = new Bitmap(targetWidth, targetHeight);

            // Returns a new bitmap owned by the caller and only reads sourceImage. The whole
            // source is scaled to exactly targetWidth by targetHeight with bicubic interpolation,
            // so its aspect ratio is not kept.
            using (Graphics graphics = Graphics.FromImage(resizedImage))
            {
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                // Draw the original image onto the new image with the specified size
                graphics.DrawImage(sourceImage, 0, 0, targetWidth, targetHeight);
            }

            return resizedImage;
        }

        /// <summary>
        /// Paint Background
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void PaintBackground(int width, int height)
        {
            // Rebuilds ListBoxBG from scratch, which wipes any rows paint drew earlier, so every
            // repaint in this class calls it before paint. Sizes of zero or less fall back to 30
            // by 20, so the Bitmap constructor always gets positive dimensions.
            if (width <= 0)
            {
                width = 30;
            }
            if (height <= 0)
            {
                height = 20;
            }
            if (width > 0 && height > 0)
            {
                Bitmap previousBG = ListBoxBG;
                ListBoxBG = new Bitmap(width, height);
                // One pixel is taken off each dimension so the right and bottom edges of the
                // outline land on the last pixel column and row of the bitmap.
                Rectangle bounds = new Rectangle(0, 0, width - 1, height - 1);
                if (BorderPenColor != null)
                {
                    // This changes the shared pen object itself.
                    BorderPenColor.Alignment = PenAlignment.Inset;
                }
                using (Graphics graphics = Graphics.FromImage(ListBoxBG))
                {
                    FillRoundedRectangle(graphics, _backgroundBrush, bounds, DrawBackgroundRectRadius, BorderPenColor);
                }

                // A background image replaces the filled bitmap completely, so the brush, corner
                // radius and border do not show.
                if (imageBackground != null)
                {
                    Bitmap brushBG = ListBoxBG;
                    ListBoxBG = ResizeImage(imageBackground, width, height);
                    brushBG.Dispose();
                }

                // The previous bitmap is disposed only after BackgroundImage points at the new
                // one, so the control does not keep referring to a disposed bitmap.
                BackgroundImage = ListBoxBG;
                BackgroundImageLayout = ImageLayout.Stretch;
                if (previousBG != null && previousBG != ListBoxBG)
                {
                    previousBG.Dispose();
                }
            }
        }

        /// <summary>
        /// Paint the items
        /// </summary>
        /// <param name="index"></param>
        /// <param name="dropDownBoxItemCount"></param>
        public void paint(int index = -1, int dropDownBoxItemCount = 0, bool vertical = false)
        {
            // Draws onto ListBoxBG, which PaintBackground must already have created. Row i sits at
            // (i - BottomVisibleItem) * ImageHeight + topGap, e.g. i 5, BottomVisibleItem 3 and
            // ImageHeight 100 give y 206. With vertical set, the same formula uses ImageWidth for
            // x. The item equal to index gets the highlight. Indices past the list end are
            // skipped, so TopVisibleItem may exceed the count.
            if (ItemList.Count >= 1)
            {
                using (Graphics graphics = Graphics.FromImage(ListBoxBG))
                {
                    for (int i = BottomVisibleItem; i < TopVisibleItem; i += 1)
                    {
                        graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                        graphics.SmoothingMode = SmoothingMode.AntiAlias;
                        int heigth = 0;
                        int width = 0;
                        if (vertical)
                        {
                            // Calculate the width
                            width = ((i - BottomVisibleItem) * ImageWidth) + topGap;
                        }
                        else
                        {
                            // Calculate the heigth
                            heigth = ((i - BottomVisibleItem) * ImageHeight) + topGap;
                        }
                        // Paint the visibleitems
                        if (vertical)
                        {
                            if (i == index)
                            {
                                // In column layout the highlight spans the full control height.
                                rectf = new Rectangle(width, heigth, ImageWidth, Height);
                                using (GraphicsPath path = RoundedRect(rectf, DrawHighlightRectRadius))
                                {
                                    graphics.FillPath(ItemTransBrush, path);
                                }
                                {
                                    // Column images are inset 10 pixels at the top and bottom, so
                                    // the image area is Height - 20 tall.
                                    Rectangle imgRect = new Rectangle(width, 10, ImageWidth, Height - 20);
                                    if (i < ItemList.Count())
                                    {
                                        graphics.DrawImage(ItemList[i], imgRect);
                                    }
                                }
                            }
                            else 
                            {
                                Rectangle imgRect = new Rectangle(width, 10, ImageWidth, Height - 20);
                                if (i < ItemList.Count())
                                {
                                    graphics.DrawImage(ItemList[i], imgRect);
                                }
                            }
                        }
                        else
                        {
                            if (i == index)
                            {
                                rectf = new Rectangle(width, heigth, Width, ImageHeight);
                                using (GraphicsPath path = RoundedRect(rectf, DrawHighlightRectRadius))
                                {
                                    if (highLightBitmap != null)
                                    {
                                        // The field is replaced by a copy scaled to the row size,
                                        // so later paints scale that copy rather than the bitmap
                                        // first assigned.
                                        highLightBitmap = resizeBitmap(highLightBitmap, Width, ImageHeight);
                                        TextureBrush textureBrush = new TextureBrush(highLightBitmap);
                                        // The bitmap is drawn into rectf's rectangle, so the
                                        // rounded path shapes only the brush fallback.
                                        graphics.DrawImage(highLightBitmap, rectf);
                                    }
                                    else
                                    {
                                        graphics.FillPath(ItemTransBrush, path);
                                    }
                                }
                                {
                                    // The item image is drawn afterwards over the same area, so
                                    // the highlight shows only where the image has transparent
                                    // pixels.
                                    Rectangle imgRect = new Rectangle(0, heigth, Width, ImageHeight);
                                    if (i < ItemList.Count())
                                    {
                                        graphics.DrawImage(ItemList[i], imgRect);
                                        SelectedItem = ItemList[i];
                                    }
                                }
                            }
                            else if(i == TopVisibleItem - 1)
                            {
                                // The last drawn row counts as the partly visible one. Unless it
                                // holds the final item, only the top lastItemIndex share of the
                                // source is copied and drawn at that share of ImageHeight.
                                // Example: lastItemIndex 0.5, ImageHeight 100 and a 200-pixel
                                // source crop the top 100 source pixels into a 50-pixel strip.
                                // When lastItemIndex is 0, both heights are 0 and the row stays
                                // blank.
                                Rectangle imgRect = new Rectangle(0, heigth, Width, (int)(lastItemIndex * ImageHeight));
                                if (i < ItemList.Count() - 1)
                                {
                                    int originalWidth = ItemList[i].Width;
                                    int originalHeight = ItemList[i].Height;
                                    Rectangle cropArea = new Rectangle(0, 0, originalWidth, (int)(originalHeight * lastItemIndex));
                                    if (cropArea.Height > 0 && imgRect.Height > 0)
                                    {
                                        // The cast requires the stored image to be a Bitmap; the
                                        // clone is disposed right after drawing.
                                        Bitmap croppedImage = ((Bitmap)ItemList[i]).Clone(cropArea, ItemList[i].PixelFormat);
                                        graphics.DrawImage(croppedImage, imgRect);
                                        croppedImage.Dispose();
                                    }
                                }
                                else
                                {
                                    // The final item of the list is drawn at full height even when
                                    // it is in the last drawn row.
                                    imgRect = new Rectangle(0, heigth, Width, ImageHeight);
                                    if (i < ItemList.Count())
                                    {
                                        graphics.DrawImage(ItemList[i], imgRect);
                                    }
                                }
                            }
                            else
                            {
                                Rectangle imgRect = new Rectangle(0, heigth, Width, ImageHeight);
                                if (i < ItemList.Count())
                                {
                                    graphics.DrawImage(ItemList[i], imgRect);
                                }
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resize highlight image
        /// </summary>
        /// <param name="bitmap"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public Bitmap resizeBitmap(Bitmap bitmap, int width, int height)
        {
            // Returns a new bitmap of width by height and does not dispose the input, so the
            // caller owns both.
            Bitmap resizedBitmap = bitmap;
            int newWidth = width;
            int newHeight = height;
            // Create a new bitmap with the desired size
            Bitmap resizedBitmapWithNewSize = new Bitmap(newWidth, newHeight);
            // Create a graphics object to facilitate the resizing
            using (Graphics graphics = Graphics.FromImage(resizedBitmapWithNewSize))
            {
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                // Draw the original bitmap onto the new bitmap, effectively resizing it
                graphics.DrawImage(resizedBitmap, 0, 0, newWidth, newHeight);
            }

            return resizedBitmapWithNewSize;
        }

        public void GetToBottom()
        {
            // Scrolls so that the last MaxVisibleItemNumber items are drawn. Example: 20 items and
            // MaxVisibleItemNumber 4 give BottomVisibleItem 16 and rows 16 to 19.
            // HighlightItemIndex becomes ItemList.Count, one past the last index, so no row
            // matches it in paint.
            TopVisibleItem = ItemList.Count;
            PaintBackground(Width, Height);
            if(TopVisibleItem > MaxVisibleItemNumber)
            {
                BottomVisibleItem = ItemList.Count - MaxVisibleItemNumber;
            }
            else
            {
                BottomVisibleItem = 0;
            }
            MaxItemIndex = TopVisibleItem - 1;
            HighlightItemIndex = TopVisibleItem;
            paint(HighlightItemIndex, 0, IsVertical);
        }

        public void GetToTop()
        {
            // Resets the view to start at item 0 with item 0 highlighted. TopVisibleItem is set to
            // MaxVisibleItemNumber even for shorter lists, which paint handles by skipping missing
            // indices.
            TopVisibleItem = MaxVisibleItemNumber;
            PaintBackground(Width, Height);
            BottomVisibleItem = 0;
            MaxItemIndex = BottomVisibleItem;
            HighlightItemIndex = 0;
            paint(HighlightItemIndex, 0, IsVertical);
        }

        public void FillRoundedRectangle(Graphics graphics, Brush brush, Rectangle bounds, int cornerRadius, Pen pen=null)
        {
            // Fills the shape from RoundedRect and outlines it when a pen is given; graphics is
            // left in AntiAlias mode for whatever the caller draws next. A null graphics or brush
            // throws ArgumentNullException.
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            if (brush == null)
            {
                throw new ArgumentNullException("brush");
            }
            using (GraphicsPath roundedRect = RoundedRect(bounds, cornerRadius))
            {
                // 設置平滑模式
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                graphics.FillPath(brush, roundedRect);
                if (pen != null)
                {
                    graphics.DrawPath(pen, roundedRect);
                }
            }
        }
        public GraphicsPath RoundedRect(Rectangle bounds, int radius)
        {
            // Builds a closed path of four corner arcs with diameter 2 * radius, clockwise from
            // the top-left. Example: bounds (0, 0, 99, 19) and radius 5 place 10 by 10 arcs at (0,
            // 0), (89, 0), (89, 9) and (0, 9). Radius 0 returns a plain rectangle. The caller owns
            // the path and must dispose it.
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

        private void CustomImageListBox_MouseDown(object sender, MouseEventArgs e)
        {
            // A left press records the item under the pointer in DragItemIndex and paints it
            // highlighted without changing HighlightItemIndex. topGap is not subtracted here, so
            // with ImageHeight 100 a y of 104 gives row 1 here but row 0 in the click handler.
            // WinForms raises MouseDown before MouseClick, so a completed click repaints again
            // using HighlightItemIndex.
            if (e.Button == MouseButtons.Left)
            {
                Focus();
                int x = e.X;
                int y = e.Y;
                int heigth = ImageHeight;
                DragItemIndex = y / heigth;
                if (DragItemIndex + BottomVisibleItem <= ItemToal)
                {
                    DragItemIndex = DragItemIndex + BottomVisibleItem;
                    PaintBackground(Width, Height);
                    paint(DragItemIndex, 0, IsVertical);
                }
                else
                {
                    SelectedItem = null;
                }
            }
        }

        private void CustomListbox1_MouseClick(object sender, MouseEventArgs e)
        {
            // A left click is mapped with integer division, which truncates toward zero, so a
            // click inside the topGap strip still maps to row 0. clickLocationY is the offset
            // within the row and is computed before BottomVisibleItem is added. Example: y 256,
            // topGap 6 and ImageHeight 100 give row 2 and clickLocationY 50.
            MouseEventArgs me = (MouseEventArgs)e;
            if (me.Button == MouseButtons.Left)
            {
                Focus();
                int x = e.X;
                int y = e.Y;
                int heigth = ImageHeight;
                HighlightItemIndex = (y - topGap) / heigth;
                clickLocationY = y -  topGap - (HighlightItemIndex * ImageHeight);
                clickLocationX = e.X;
                if (HighlightItemIndex + BottomVisibleItem <= ItemToal)
                {
                    HighlightItemIndex = HighlightItemIndex + BottomVisibleItem;
                    // MaxItemIndex moves to the last drawn index.
                    MaxItemIndex = TopVisibleItem - 1;
                    PaintBackground(Width, Height);
                    paint(HighlightItemIndex, 0, IsVertical);
                }
                else
                {
                    SelectedItem = null;
                }
            }
            // Right button clicked
            else if (me.Button == MouseButtons.Right)
            {
                Focus();
                int x = e.X;
                int y = e.Y;
                int heigth = ImageHeight;
                // A right click only records RightClickItemIndex, without removing topGap and
                // without repainting.
                RightClickItemIndex = y / heigth;
                if (RightClickItemIndex + BottomVisibleItem <= ItemToal)
                {
                    RightClickItemIndex = RightClickItemIndex + BottomVisibleItem;
                    MaxItemIndex = TopVisibleItem - 1;
                }
                else
                {
                    SelectedItem = null;
                }
            }
        }
        public void ListboxMouseWheel(object sender, MouseEventArgs e)
        {
            // When the scrollbar is visible, its value moves first. The view then steps one item
            // per event, however many notches Delta holds.
            int value_change = e.Delta;
            VScrollBar vScrollBar = this.Controls.OfType<VScrollBar>().FirstOrDefault();
            if (vScrollBar != null && vScrollBar.Visible)
            {
                // 计算滚动条滚动的步长
                int totalRows = ItemToal; // 实际行数
                int visibleRows = VisibleItemNumber; // 可见行数
                int maxValue = 100; // 滚动条最大值
                // step uses integer division, e.g. 10 items and 4 visible rows give 100 / 14 = 7
                // per notch. When items plus visible rows exceed 100, step is 0 and the value
                // stays put.
                int step = maxValue / (totalRows + visibleRows);
                decimal visibleRowsFraction = (decimal)visibleRows / Math.Max(1, totalRows);

                // 滚动滚动条
                int newValue = vScrollBar.Value - ((value_change / 120) * step);
                // Maximum - LargeChange + 1 is the highest value the thumb can reach, so the clamp
                // keeps the value within what a user could set.
                newValue = Math.Max(vScrollBar.Minimum, Math.Min(vScrollBar.Maximum - vScrollBar.LargeChange + 1, newValue));
                vScrollBar.Value = newValue;
                currentScrollValue = newValue;
            }


            if (e.Delta > 0 && MaxItemIndex >= 0)
            {
                MoveHighlightItemUp();
            }
            else if (e.Delta < 0 && MaxItemIndex <= ItemToal - 1)
            {
                MoveHighlightItemDown();
            }
            return;
        }


        /// <summary>
        /// Advances MaxItemIndex by one. While it is within the first VisibleItemNumber rows, the
        /// view stays at the top and BottomVisibleItem is forced to 0; after that, the whole range
        /// shifts down one item. Example: VisibleItemNumber 4 steps MaxItemIndex from 0 to 3
        /// without scrolling, and the next call shifts the range. HighlightItemIndex is unchanged,
        /// and paint uses row layout.
        /// </summary>
        public void MoveHighlightItemDown()
        {
            if (MaxItemIndex + 0 < VisibleItemNumber - 1)
            {
                BottomVisibleItem = 0;
                MaxItemIndex++;
            }
            else if (MaxItemIndex <= ItemToal - 1)
            {
                BottomVisibleItem++;
                TopVisibleItem++;
                MaxItemIndex++;
            }
            PaintBackground(Width, Height);
            int currentHithlightIndex = MaxItemIndex;
            int newHeightLightIndex = VisibleItemNumber;
            paint(HighlightItemIndex);
        }
        public void MoveHighlightItemUp()
        {
            // Shifts the range up one item while BottomVisibleItem is above 0 and MaxItemIndex is
            // past it. Otherwise only MaxItemIndex decreases, and at 0 the method returns without
            // repainting.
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
            else
            {
                return;
            }
            PaintBackground(Width, Height);
            paint(HighlightItemIndex);
        }

        public void KeyMoveHighlightItemDown()
        {
            // Moves the highlight and MaxItemIndex down together and shifts the range once the
            // highlight reaches TopVisibleItem. Example: BottomVisibleItem 0, TopVisibleItem 4 and
            // highlight 3 become highlight 4 with range 1 to 4. From ItemToal - 1 the increment
            // reaches ItemToal, which matches no item.
            if (HighlightItemIndex <= ItemToal - 1)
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
            // Keyboard moves repaint in the control's current layout.
            paint(HighlightItemIndex, 0, IsVertical);
        }

        public void KeyMoveHighlightItemUp()
        {
            // Shifts the range up one item when the highlight moves to just above
            // BottomVisibleItem. At 0 nothing moves, but the rows are still repainted.
            if (HighlightItemIndex > 0)
            {
                HighlightItemIndex--;
                MaxItemIndex--;
                if (HighlightItemIndex == BottomVisibleItem - 1 && BottomVisibleItem > 0)
                {
                    BottomVisibleItem--;
                    TopVisibleItem--;
                }
            }
            PaintBackground(Width, Height);
            paint(HighlightItemIndex, 0, IsVertical);
        }

        private void customListbox11_MouseMove(object sender, MouseEventArgs e)
        {
            // The position comes from Control.MousePosition converted to client coordinates rather
            // than from e, and topGap is not subtracted.
            Point clientPoint = PointToClient(Control.MousePosition);
            // Calculate the item index of the mouse cursor
            HighlightItemIndex = clientPoint.Y / ImageHeight + BottomVisibleItem;

            // Hover accepts only existing items, up to ItemToal - 1. It paints the hovered row
            // and keeps its item index in HighlightItemIndex.
            if (HighlightItemIndex <= ItemToal - 1)
            {
                MaxItemIndex = HighlightItemIndex;
                PaintBackground(Width, Height);
                paint(MaxItemIndex,0, IsVertical);
            }
            else
            {
                SelectedItem = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the components container before the base Panel cleanup runs.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the container that Dispose releases.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
