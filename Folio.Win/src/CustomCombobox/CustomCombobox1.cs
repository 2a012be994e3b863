/*
 * An owner-drawn combobox: a header panel whose look is rendered into a bitmap, and a drop-down
 * list shown in a borderless, lazily created Form that is reused on later openings. Keyboard
 * arrows, list clicks and ComboboxSelectIndex all end in the ComboboxText setter. That setter
 * accepts only strings in the item list, repaints the header, and raises TextChanged only when
 * userSelected was set just before. Every header repaint first rebuilds the bitmap with
 * PaintComboboxHeaderBackground and then draws the text on it with paint. An optional search box
 * filters a snapshot of the items and reopens the list with the matches.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Reflection.Emit;
using System.Windows.Forms;
using Folio.Win.CustomControls;
using Svg.FilterEffects;


namespace CustomCombobox
{
    public partial class CustomCombobox1 : UserControl
    {   
        private bool dropDownListPanel_isVisible = false;

        /// <summary>
        /// Stored header size, kept separate from Width/Height. OnSizeChanged and the drop-down
        /// layout read these, so they stay 0 until ControlWidth/ControlHeight are assigned.
        /// </summary>
        private int _controlWidth = 0;
        private int _controlHeight = 0;
        /// <summary>
        /// Current header bitmap; panel1 shows it as its background and paint draws text onto it.
        /// </summary>
        public Bitmap ComboboxBG;

        //combobox header text
        private string _comboboxText;
        /// <summary>
        /// Set just before a selection made by the user, and cleared by the ComboboxText setter
        /// once it has raised TextChanged, so selections made in code raise no event.
        /// </summary>
        private Boolean userSelected;

        private bool _enableSearchBox = false;
        public Brush BackgroundBrush = new SolidBrush(Color.FromArgb(255, 255, 255, 255));
        public Brush ItemTransBrush = new SolidBrush(Color.Blue);
        public Pen BorderPenColor = new Pen(Color.FromArgb(255, 200, 200, 200), 1);
        public int DrawRectRadius = 5;

        private SolidBrush _drawBrush = new SolidBrush(Color.Black);
        private Font _drawfont = new Font("Arial", 16);

        public SolidBrush DrawHighLightFontColor = new SolidBrush(Color.White);
        public StringFormat StringFormat = new StringFormat();

        /// <summary>
        /// Holds the item index chosen for the header, -1 when nothing is chosen; passed to the
        /// list as the item to highlight when the drop-down is painted.
        /// </summary>
        private int _comboboxSelectIndex;
        private int highLightIndexNumber = -1;
        /// <summary>
        /// Tracks whether the drop-down is considered open; the click handlers use it to toggle
        /// between showing and hiding.
        /// </summary>
        private bool ListBoxVisible;
        
        private int tempW;
        private int tempH;

        public CustomCombobox1()
        {
            // The designer places panel1 and the item list at fixed test positions; OnSizeChanged
            // later moves panel1 to 0,0, and the list is moved into the drop-down Form when that
            // Form is built.
            InitializeComponent();
            panel1.BackColor = Color.Transparent;
            customComboboxItemList.Visible = false;
            customComboboxItemList.MouseClick += CustomListbox11_MouseClick;
            customComboboxItemList.MouseWheel += CustomListbox11_MouseWheel;
            customComboboxItemList.MouseMove += CustomListbox11_MouseEnter;
            customComboboxItemList.RaiseListBoxMouseMoveEvent(true);
            this.Resize += OnSizeChanged;

            customComboboxItemList.BorderPenColor = new Pen(Color.FromArgb(150, 90, 90, 90), 1);
            // Makes the user control focusable, so it can raise Enter/Leave and receive the
            // KeyDown events wired below.
            this.SetStyle(ControlStyles.Selectable, true);
            this.MouseClick += customCombobox_MouseClick;
            // Clicking the header panel opens or closes the drop-down rather than using
            // panel1_MouseClick.
            panel1.Click += comboBox1_DropDown;

            customComboboxItemList.Visible = true;

            //handle events when control get focus or lost focus
            this.Enter += Control_Enter;
            this.Leave += Control_Leave;
            panel1.MouseEnter += ComboboxHeader_MouseEnter;
            panel1.MouseLeave += ComboboxHeader_MouseLeave;

            this.KeyDown += CustomCombobox1_KeyDown;

            // KeyDown is also wired on panel1, so arrow keys work whichever of the two holds
            // focus.
            panel1.KeyDown += CustomCombobox1_KeyDown;

            // The search box stays hidden until enableSearchBox is set to true.
            searchBox.Visible = false;

        }

        /// <summary>
        /// Returning false for the four arrow keys stops the form from using them to move focus, so
        /// they reach CustomCombobox1_KeyDown instead; all other keys keep the default dialog
        /// handling.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // return true if you want to handle the key
            switch (keyData)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:

                    return false;
            }
            // all other keys use base definition
            return base.ProcessDialogKey(keyData);
        }

        private void CustomCombobox1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Up:

                    // Up moves the highlight in the list and immediately makes the highlighted
                    // item the selection, like stepping through a standard combobox.
                    if (customComboboxItemList.MaxItemIndex >= 0)
                    {
                        customComboboxItemList.MoveHighlightItemUp();
                        // Only the upper bound of HighlightItemIndex is checked before indexing.
                        // With 3 items, an index of 2 passes (2 >= 2) and an index of 3 is
                        // skipped.
                        if (customComboboxItemList.ItemList.Count - 1 >= customComboboxItemList.HighlightItemIndex)
                        {
                            customComboboxItemList.SelectedItem = customComboboxItemList.ItemList[customComboboxItemList.HighlightItemIndex];
                            // Setting userSelected first makes the ComboboxText setter raise
                            // TextChanged for this keyboard choice.
                            userSelected = true;
                            ComboboxText = customComboboxItemList.SelectedItem;
                        }
                    }

                    break;
                
                case Keys.Down:

                    // Down is allowed while MaxItemIndex is at most ItemToal - 1; the move and the
                    // bounds check then work the same as for Up.
                    if (customComboboxItemList.MaxItemIndex <= (customComboboxItemList.ItemToal - 1))
                    {
                        customComboboxItemList.MoveHighlightItemDown();
                        if (customComboboxItemList.ItemList.Count - 1 >= customComboboxItemList.HighlightItemIndex)
                        {
                            customComboboxItemList.SelectedItem = customComboboxItemList.ItemList[customComboboxItemList.HighlightItemIndex];
                            userSelected = true;
                            ComboboxText = customComboboxItemList.SelectedItem;
                        }

                    }
                    break;


                default:
                    break;

            }
        }

        //Eevnt fire when app control get focus on customized combobox
        private void Control_Enter(object sender, EventArgs e)
        {
            if (sender is Control myControl)
            {
                // On focus the border becomes a darker 2-pixel pen. The background is rebuilt
                // before the text is drawn, because paint draws onto whatever bitmap currently
                // exists.
                BorderPenColor = new Pen(Color.FromArgb(150, 90, 90, 90), 2);
                PaintComboboxHeaderBackground(panel1.Width, panel1.Height);
                paint(_comboboxText);

                ContainerControl f = (ContainerControl)ParentForm;
                f.ActiveControl = myControl;
                // Passing false builds the drop-down Form without showing it the first time. On
                // later calls it only repositions a hidden list, or hides one that is already
                // open.
                DisplayDropdpwnList(false);
                myControl.Focus();
            }
        }

        //Eevnt fire when app control get lost focus on customized combobox
        private void Control_Leave(object sender, EventArgs e)
        {
            if (sender is Control mycontrol)
            {
                // On leaving, the border goes back to the light 1-pixel pen.
                BorderPenColor = new Pen(Color.FromArgb(255, 200, 200, 200), 1);
                PaintComboboxHeaderBackground(panel1.Width, panel1.Height);
                paint(_comboboxText);
            }
        }

        private void OnParentFormMouseDown(object sender, MouseEventArgs e)
        {
            // Hides the drop-down when a mouse-down lands outside its bounds and focus is not
            // inside it.
            if (!DropDownListPanel.Bounds.Contains(DropDownListPanel.PointToClient(e.Location)) && !DropDownListPanel.ContainsFocus)
            {
                DropDownListPanel.Hide();
            }
        }

        

        /// <summary>
        /// Three cases: no Form yet (build it), Form hidden (reposition and resize it), Form
        /// visible (hide it). The argument decides whether the first two cases actually show the
        /// list.
        /// </summary>
        public void DisplayDropdpwnList(bool userSelected)
        {
            if (DropDownListPanel == null || DropDownListPanel.IsDisposed)
            {
                DropDownListPanel = new Form();
                DropDownListPanel.MinimumSize = new Size(1, 1);
                DropDownListPanel.StartPosition = FormStartPosition.Manual;
                // Screen coordinates of the control's left edge, _controlHeight pixels down, so
                // the list opens directly under the header.
                DropDownListPanel.Location = this.PointToScreen(new Point(0, this._controlHeight));


                DropDownListPanel.FormBorderStyle = FormBorderStyle.None;
                DropDownListPanel.BackColor = Color.WhiteSmoke;
                // The back colour equals the TransparencyKey, so any part of the Form not covered
                // by the list is see-through.
                DropDownListPanel.TransparencyKey = Color.WhiteSmoke;
                DropDownListPanel.ShowInTaskbar = false;

                //Set drpdown list width to combobox width
                DropDownListPanel.Width = _controlWidth;

                // An empty list uses the header height as the drop-down height. The chosen height
                // is saved in the list's ControlHeight so later openings can restore it.
                if (customComboboxItemList.ItemList.Count() > 0)
                {
                    DropDownListPanel.Height = customComboboxItemList.Height;
                    customComboboxItemList.ControlHeight = DropDownListPanel.Height;
                }
                else
                {
                    DropDownListPanel.Height = this.ControlHeight;
                    customComboboxItemList.ControlHeight = this.ControlHeight;
                }


                //Add drop down list closed event
                DropDownListPanel.FormClosed += DropDownListPanel_FormClosed;

                //Add deactive event
                DropDownListPanel.Deactivate += Form1_Deactivate;
                //Prevent drop down list panel appear on top of other side of the screen if position is below the screen
                Rectangle screen = Screen.GetBounds(this);
                // If the list would run past the bottom of the screen it opens above the control
                // instead. Example: control top 900, list height 300, screen bottom 1080; 1200 >
                // 1080, so Top becomes 600.
                Point p = this.PointToScreen(Point.Empty);
                if (p.Y + DropDownListPanel.Height > screen.Bottom)
                {
                    int n = p.Y - DropDownListPanel.Height;
                    DropDownListPanel.Top = n;
                }

                
                //Set custom combobox item list to fill the drop down list panel
                customComboboxItemList.Dock = DockStyle.Fill;
                // Adding the item list to the Form moves it out of this user control, because a
                // WinForms control has only one parent.
                DropDownListPanel.Controls.Add(customComboboxItemList);
                customComboboxItemList.PaintBackground(DropDownListPanel.Width, customComboboxItemList.Height);
                // Draws the list with the current selection (highLightIndexNumber) highlighted.
                customComboboxItemList.paint(highLightIndexNumber, 0);
                
                if (userSelected)
                {
                    DropDownListPanel.Show();
                    this.ListBoxVisible = true;
                }
            }

            //drop down list panel is exising when combo box is clicked the second time
            else if (!DropDownListPanel.Visible)
            {
                //restore the heigth back to the saved vlaue to prevent unexpected list item change if the tyler is resized          
                DropDownListPanel.Height = customComboboxItemList.ControlHeight;
                // Adding the list again is a re-parenting step in case it was moved; the Form is
                // then positioned again under the control's current screen location.
                DropDownListPanel.Controls.Add(customComboboxItemList);
                DropDownListPanel.Location = this.PointToScreen(new Point(0, this._controlHeight));
                customComboboxItemList.PaintBackground(DropDownListPanel.Width, customComboboxItemList.ControlHeight);
                customComboboxItemList.paint(highLightIndexNumber, 0);

                //Show correction height of drop down panel if item to display is less than 5.
                if (customComboboxItemList.ItemList.Count() > 0)
                {
                    // After repainting, the height is recomputed from the list, so a list with
                    // fewer items gets a shorter panel.
                    DropDownListPanel.Height = customComboboxItemList.Height;
                    customComboboxItemList.ControlHeight = DropDownListPanel.Height;
                }
                else
                {
                    DropDownListPanel.Height = this.ControlHeight;
                    customComboboxItemList.ControlHeight = this.ControlHeight;
                }
                // The same flip-above check as when the Form is built, now using the recomputed
                // height.
                Rectangle screen = Screen.GetBounds(this);
                Point p = this.PointToScreen(Point.Empty);
                if (p.Y + DropDownListPanel.Height > screen.Bottom)
                {
                    int n = p.Y - DropDownListPanel.Height;
                    DropDownListPanel.Top = n;
                }

                if (userSelected)
                {
                    DropDownListPanel.Show();
                    DropDownListPanel.Visible = true;
                    this.ListBoxVisible = true;
                    // Focus goes to the list, so wheel and key input go to it while it is open.
                    customComboboxItemList.Focus();
                }

            }
            else if (DropDownListPanel.Visible)
            {
                // A call while the list is visible acts as a toggle and closes it.
                DropDownListPanel.Hide();
                this.ListBoxVisible = false;
            }

        }

        /// <summary>
        /// Variant used while typing in the search box. It always shows the Form; it differs from
        /// DisplayDropdpwnList in that it attaches no Deactivate handler and skips the flip-above
        /// check.
        /// </summary>
        public void DisplayDropdpwnListForSearch()
        {
            
            if (DropDownListPanel == null || DropDownListPanel.IsDisposed)
            {
                DropDownListPanel = new Form();
                DropDownListPanel.MinimumSize = new Size(1, 1);
                DropDownListPanel.StartPosition = FormStartPosition.Manual;
                DropDownListPanel.Location = this.PointToScreen(new Point(0, this._controlHeight));


                DropDownListPanel.FormBorderStyle = FormBorderStyle.None;
                DropDownListPanel.BackColor = Color.WhiteSmoke;
                DropDownListPanel.TransparencyKey = Color.WhiteSmoke;
                DropDownListPanel.ShowInTaskbar = false;

                //Set drpdown list width to combobox width
                DropDownListPanel.Width = _controlWidth;

                if (customComboboxItemList.ItemList.Count() > 0)
                {
                    DropDownListPanel.Height = customComboboxItemList.Height;
                    customComboboxItemList.ControlHeight = DropDownListPanel.Height;
                }
                else
                {
                    DropDownListPanel.Height = this.ControlHeight;
                    customComboboxItemList.ControlHeight = this.ControlHeight;
                }


                //Add drop down list closed event
                DropDownListPanel.FormClosed += DropDownListPanel_FormClosed;

                //Set custom combobox item list to fill the drop down list panel
                customComboboxItemList.Dock = DockStyle.Fill;
                DropDownListPanel.Controls.Add(customComboboxItemList);
                customComboboxItemList.PaintBackground(DropDownListPanel.Width, customComboboxItemList.Height);
                customComboboxItemList.paint(highLightIndexNumber, 0);

                // Shown straight away, because every call comes from a search-text change.
                DropDownListPanel.Show();
                this.ListBoxVisible = true;
            }

            //drop down list panel is exising when combo box is clicked the second time
            else
            {
                //restore the heigth back to the saved vlaue to prevent unexpected list item change if the tyler is resized          
                DropDownListPanel.Height = customComboboxItemList.ControlHeight;
                DropDownListPanel.Controls.Add(customComboboxItemList);
                DropDownListPanel.Location = this.PointToScreen(new Point(0, this._controlHeight));
                customComboboxItemList.PaintBackground(DropDownListPanel.Width, customComboboxItemList.ControlHeight);
                customComboboxItemList.paint(highLightIndexNumber, 0);

                //Show correction height of drop down panel if item to display is less than 5.
                if (customComboboxItemList.ItemList.Count() > 0)
                {
                    DropDownListPanel.Height = customComboboxItemList.Height;
                    customComboboxItemList.ControlHeight = DropDownListPanel.Height;
                }
                else
                {
                    DropDownListPanel.Height = this.ControlHeight;
                    customComboboxItemList.ControlHeight = this.ControlHeight;
                }
                DropDownListPanel.Show();
                DropDownListPanel.Visible = true;
                this.ListBoxVisible = true;
                customComboboxItemList.Focus();
            }
        }

        /// <summary>
        /// When the control was not already focused, Focus raises Enter, which builds the Form
        /// hidden. The following call then takes the reuse branch and shows it, and a second click
        /// while it is open hides it.
        /// </summary>
        private void comboBox1_DropDown(object sender, EventArgs e)
        {
            //select the combobox when clicked
            this.Focus();
            DisplayDropdpwnList(true);

        }

        /// <summary>
        /// Hiding on deactivation closes the list when another window becomes active.
        /// </summary>
        private void Form1_Deactivate(object sender, EventArgs e)
        {
            //Prevent unexpected window pop up
            DropDownListPanel.Visible = false;
        }


        private void DropDownListPanel_FormClosed(object sender, FormClosedEventArgs e)
        {
        }



        //find out the control where  cursor is pointing
        public static Control FindControlAtPoint(Control container, Point pos)
        {

            // Depth-first search. A match is looked for in the child first, using the point
            // shifted into that child's coordinates (pos minus Left/Top), and its deepest visible
            // descendant is returned. The first match in Controls order wins; null means no
            // visible control contains the point.
            Control child;
            foreach (Control c in container.Controls)
            {
                if (c.Visible)
                {
                    if (c.Bounds.Contains(pos))
                    {
                        child = FindControlAtPoint(c, new Point(pos.X - c.Left, pos.Y - c.Top));
                        if (child == null)
                            return c;
                        else
                            return child;
                    }
                }

            }
            return null;
        }

        public static Control FindControlAtCursor(Form form)
        {
            Point pos = Cursor.Position;
            // Form.Bounds is in screen coordinates, as is Cursor.Position, so this rejects points
            // outside the form before converting to client coordinates for the search.
            if (form.Bounds.Contains(pos))
                return FindControlAtPoint(form, form.PointToClient(Cursor.Position));
            // Return null if cursor not in form
            return null;
        }

        //***********************************Header section**********************************************************

        //Header control width
        public int ControlWidth
        {
            get { return _controlWidth; }
            set
            {
                // The field is stored before Width is changed, because the change raises Resize
                // and OnSizeChanged lays out from _controlWidth.
                _controlWidth = value;
                this.Width = _controlWidth;
            }
        }

        //Header control height...............
        public int ControlHeight
        {
            get { return _controlHeight; }
            set
            {
                // Same order as ControlWidth: the field first, then Height, which triggers layout
                // from _controlHeight.
                _controlHeight = value;
                this.Height = _controlHeight;
            }
        }

        //Font color......................
        public SolidBrush DrawBrush
        {
            get { return _drawBrush; }
            set
            {
                _drawBrush = value;
                // Forwarded to the item list so the header text and the list items share one text
                // brush.
                customComboboxItemList.DrawBrush = _drawBrush;
            }
        }

        //Font
        public Font DrawFont
        {
            get { return _drawfont; }
            set
            {
                _drawfont = value;
                // Forwarded so the list draws its items in the same font as the header.
                customComboboxItemList.DrawTextFont = _drawfont;
            }
        }

        public void Remove(object item)
        {
            // Items are stored as strings, so removal matches on the item's ToString text.
            customComboboxItemList.DeleteItem(item.ToString());
        }

        public void Clear()
        {
            // The header is cleared to an empty string and repainted before the items themselves
            // are cleared.
            _comboboxText = "";
            PaintComboboxHeaderBackground(panel1.Width, panel1.Height);
            paint(_comboboxText);

            customComboboxItemList.ClearTotalList();
            //Clear datasource
        }

        //Property changed event
        public event EventHandler<TextChangedEventArgs> TextChanged;

        public bool enableSearchBox
        {
            get
            {
                return _enableSearchBox;
            }
            set
            {
                // Only toggles the search box's visibility; filtering happens in
                // SearchBox_TextChanged.
                searchBox.Visible = value;
                _enableSearchBox = value;

            }
        }

        //Header Text.........
        public string ComboboxText
        {
            get { return _comboboxText; }
            set
            {
                //Prevent text that is nbt in list cannot be saved and get primacy errot
                if (value != null)
                {
                    // Strings not in the current ItemList are ignored, including ones removed by
                    // an active search filter, so the header can only show a listed item.
                    if (customComboboxItemList.ItemList.Contains(value))
                    {
                        // IndexOf gives the first occurrence. With items "A","B","B", setting "B"
                        // selects index 1.
                        highLightIndexNumber = customComboboxItemList.ItemList.IndexOf(value);
                        _comboboxText = value;
                        PaintComboboxHeaderBackground(panel1.Width, panel1.Height);
                        paint(value.ToString());
                        // TextChanged is raised only when userSelected is set, and the flag is
                        // cleared at once so a later assignment from code does not raise it again.
                        if (userSelected)
                        {
                            OnTextChanged(new TextChangedEventArgs(value));
                            userSelected = false;
                        }

                        if (enableSearchBox)
                        {
                            // Assigning searchBox.Text also raises SearchBox_TextChanged, which
                            // filters the list by the selected text and shows the drop-down.
                            searchBox.Text = _comboboxText;
                        }


                        //User text update property value and display the text on combobox upon username is entered
                    }

                }
            }
        }

        public int ComboboxSelectIndex
        {
            set
            {
                // Accepts only valid indexes. With 4 items, 0 to 3 are applied; -1 or 4 are
                // ignored and keep the current selection.
                if (value > -1 && (customComboboxItemList.ItemList.Count - 1 >= value))
                {
                    //save index number in local variable
                    highLightIndexNumber = value;

                    // Routing through ComboboxText repaints the header and applies the same event
                    // rule as other selections.
                    ComboboxText = customComboboxItemList.ItemList[value].ToString();

                    if (enableSearchBox)
                    {
                        searchBox.Text = _comboboxText;
                    }

                }
            }
            get { return highLightIndexNumber; }
        }

        //fire  .combobox text property changed event
        protected virtual void OnTextChanged(TextChangedEventArgs e)
        {
            TextChanged?.Invoke(this, e);
        }


        public void SelectedItem(Object input)
        {
        }

        public void SelectedIndex(int inputIndex)
        {
            // Passes the index to the list's MaxItemIndex; the header text and
            // highLightIndexNumber are not changed here.
            customComboboxItemList.MaxItemIndex = inputIndex;
        }

        public int Count()
        {
            return customComboboxItemList.ItemList.Count();
        }


        //Adjust control size, triggered by control size change event
        public void OnSizeChanged(object sender, EventArgs e)
        {
            // Layout uses the stored _controlWidth/_controlHeight rather than the size Resize
            // reports, so the control must be sized through ControlWidth/ControlHeight.
            int left_width = _controlWidth;
            int left_height = _controlHeight;
            int left_x, left_y;


            left_x = 0;
            left_y = 0;

            panel1.Location = new Point(left_x, left_y);
            // The header panel is made one pixel narrower than the control, and the list width
            // below matches it.
            panel1.Size = new Size(left_width - 1, left_height);

            // The search box ends where the arrow image begins (panel width minus height plus 8,
            // the same X as in DrawArrowIcon). Example: panel 193x39 gives a width of 162.
            searchBox.Size = new Size(panel1.Width- panel1.Height + 8, panel1.Height);

            customComboboxItemList.ControlWidth = left_width - 1;
            
            //----------  if user change the size resizing, new bitmap will initialize cause the whole bitmap lost  -----

            customComboboxItemList.PaintBackground(left_width - 1, customComboboxItemList.Height);
            // Redraws the list with no item highlighted, because resizing replaces its bitmap.
            customComboboxItemList.paint(-1, 0);

            PaintComboboxHeaderBackground(panel1.Width, panel1.Height);
        }

        public void AddItem(Object input)
        {

            // Passes the header height along with the item text.
            customComboboxItemList.AddText(input.ToString(), this._controlHeight);

        }

        private void SearchBox_TextChanged(object sender, EventArgs e)
        {

            // On the first change the full item list is copied, so later filters always start from
            // the complete set, not from an earlier filtered result.
            if (customComboboxItemList.isFirstKeyDown)
            {
                customComboboxItemList.OrignalItemList = customComboboxItemList.ItemList.ToList();
                customComboboxItemList.isFirstKeyDown = false;
            }

            // Case-insensitive substring match against the snapshot. Example: items Apple, Grape,
            // Plum with text "ap" give Apple and Grape.
            List<string> resultList = FilterList(customComboboxItemList.OrignalItemList, item => item.Contains(searchBox.Text, StringComparison.OrdinalIgnoreCase));

            if (string.IsNullOrEmpty(searchBox.Text))
            {
                // Empty search text restores a copy of the full snapshot instead of filtering.
                customComboboxItemList.ItemList = customComboboxItemList.OrignalItemList.ToList();
                
                customComboboxItemList.RefreshList(_controlHeight);
            }
            else
            {
                // Otherwise the visible list is emptied and rebuilt from the matches through
                // AddItem.
                customComboboxItemList.ClearList();

                //Go through the filtered list and add those string item
                foreach (string item in resultList)
                {
                    AddItem(item.ToString());
                }

               
            }
            // After filtering, the list is opened on top, and focus is handed back to the search
            // box so typing can continue.
            DisplayDropdpwnListForSearch();
            DropDownListPanel.Visible = true;
            DropDownListPanel.TopMost = true;
            searchBox.Focus();

        }
        static List<T> FilterList<T>(List<T> inputList, Func<T, bool> predicate)
        {
            return inputList.Where(predicate).ToList();
        }

       
        //draw the header control ' base
        private void PaintComboboxHeaderBackground(int width, int height)
        {
            // A Bitmap cannot have a zero or negative size, so painting is skipped until the panel
            // has a real size.
            if (width>0 && height>0)
            {

            Rectangle boundsBackHeader;
            //Bitmap global variable
            Bitmap oldBG = ComboboxBG;
            // A new bitmap is made each time. The old one is disposed only after panel1 shows the
            // new one, so the panel never points to a disposed image.
            ComboboxBG = new Bitmap(width, height);
            //create boundries for header control
            boundsBackHeader = new Rectangle(0, 0, width - 1, height - 1);


            if (BorderPenColor != null)
            {
                BorderPenColor.Alignment = PenAlignment.Center;
            }

            using (Graphics g = Graphics.FromImage(ComboboxBG))
            {
                //paint background
                FillRoundedRectangle(g, BackgroundBrush, boundsBackHeader, DrawRectRadius, BorderPenColor);

                //paint arrow
                DrawArrowIcon(g);
            }
            // Stretch keeps the bitmap filling the panel if the panel's size differs from the size
            // it was drawn at.
            panel1.BackgroundImage = ComboboxBG;
            panel1.BackgroundImageLayout = ImageLayout.Stretch;
            if (oldBG != null)
                oldBG.Dispose();
            }
        }

        public void DrawArrowIcon(Graphics g)
        {
            // The arrow image is read from an embedded resource each time the header is repainted.
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            var resourceName = "Folio.Win.combobox_Arrow.jpeg";

            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                Image img = Image.FromStream(stream);
                // The arrow sits at the right end of the header. Example: panel 193x39 gives x
                // 162, y 5, size 26x29, ending at 188,34.
                Rectangle destRect = new Rectangle(panel1.Width - panel1.Height + 8, 5, panel1.Height - 13, panel1.Height - 10);
                g.DrawImage(img, destRect);

                img.Dispose();
            }
        }

        public void FillRoundedRectangle(Graphics graphics, Brush brush, Rectangle bounds, int cornerRadius, Pen pen = null)
        {

            if (graphics == null)
            {
                // The graphics and the brush are required; the pen is optional and only outlines
                // the shape.
                throw new ArgumentNullException("graphics");
            }

            if (brush == null)
            {
                throw new ArgumentNullException("brush");
            }

            using (GraphicsPath path = RoundedRect(bounds, cornerRadius))
            {
                // Anti-aliasing smooths the curved corners for both the fill and the outline.
                graphics.SmoothingMode = SmoothingMode.AntiAlias;

                graphics.FillPath(brush, path);


                if (pen != null)
                {
                    graphics.DrawPath(pen, path);
                }

            }
        }

        /// <summary>
        /// Builds a rounded rectangle clockwise from the top-left corner. Each arc covers 90
        /// degrees in a square of side 2*radius, and CloseFigure joins the straight edges. The
        /// caller owns and disposes the path.
        /// </summary>
        public GraphicsPath RoundedRect(Rectangle bounds, int radius)
        {
            int diameter = radius * 2;
            Size size = new Size(diameter, diameter);
            Rectangle arc = new Rectangle(bounds.Location, size);
            GraphicsPath path = new GraphicsPath();

            // A radius of 0 would produce zero-size arcs, so a plain rectangle is used instead.
            if (radius == 0)
            {
                path.AddRectangle(bounds);
                return path;
            }

            // top left arc  
            path.AddArc(arc, 180, 90);

            // top right arc  
            arc.X = bounds.Right - diameter;
            // Example for bounds 0,0,192,38 and radius 5: diameter 10, so this arc's square starts
            // at x 182 and the bottom arcs start at y 28.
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

        private void panel1_MouseClick(object sender, MouseEventArgs e)
        {
        }

        //mouse click event
        //get selected button and remark it back to red
        private void CustomListbox11_MouseClick(object sender, MouseEventArgs e)
        {
            string selectIteam;
            int _curMaxIndex;
            // Reads the item and index the list has just recorded as selected.
            selectIteam = customComboboxItemList.SelectedItem;
            _curMaxIndex = customComboboxItemList.MaxItemIndex;

            PaintComboboxHeaderBackground(panel1.Width, panel1.Height);
            paint(selectIteam);




            // userSelected is set before ComboboxSelectIndex, so that path raises TextChanged once
            // and clears the flag. The following ComboboxText assignment then raises nothing more.
            userSelected = true;
            ComboboxSelectIndex = _curMaxIndex;
            ComboboxText = selectIteam;

            
            if(_enableSearchBox)
            {
                searchBox.Text = selectIteam;
            }

            //prevent unexpected trigger in selecteditem combobox event
            if (e.Button.HasFlag(MouseButtons.Left))
            {
                // With the left button, a click toggles the open state; when the list was marked
                // open, the drop-down Form is hidden.
                if (!this.ListBoxVisible)
                {
                    this.ListBoxVisible = true;
                    customComboboxItemList.Visible = true;
                }
                else
                {
                    DropDownListPanel.Visible = false;
                    this.ListBoxVisible = false;
                }

                // Keeps the focused-style border after the click, since the control still holds
                // focus.
                BorderPenColor = new Pen(Color.FromArgb(150, 90, 90, 90), 2);
                PaintComboboxHeaderBackground(panel1.Width, panel1.Height);
                paint(_comboboxText);
            }
        }

        private void customCombobox_MouseClick(object sender, MouseEventArgs e)
        {
            string selectIteam;
            selectIteam = customComboboxItemList.SelectedItem;
            PaintComboboxHeaderBackground(panel1.Width, panel1.Height);
            paint(selectIteam);



            //prevent unexpected trigger in selecteditem combobox event

            if (e.Button.HasFlag(MouseButtons.Left))
            {


                // A left click on the control itself toggles the open state. When it closes, the
                // control is resized back to the stored header size and the list is hidden.
                if (!this.ListBoxVisible)
                {
                    this.ListBoxVisible = true;
                    customComboboxItemList.Visible = true;

                }
                else
                {
                    this.Width = _controlWidth;
                    this.Height = _controlHeight;
                    customComboboxItemList.Visible = false;
                    this.ListBoxVisible = false;
                }

            }


        }



        public void CustomListbox11_MouseWheel(object sender, MouseEventArgs e)
        {
            // Repaints the header with the list's current selection after scrolling.
            string curItemTextBefore = customComboboxItemList.SelectedItem;
            PaintComboboxHeaderBackground(panel1.Width, panel1.Height);

            paint(curItemTextBefore);
        }

        /// <summary>
        /// Wired to the list's MouseMove, so the header follows the list's current selection while
        /// the mouse moves over it.
        /// </summary>
        private void CustomListbox11_MouseEnter(object sender, MouseEventArgs e)
        {
            string curItemText = customComboboxItemList.SelectedItem;
            PaintComboboxHeaderBackground(panel1.Width, panel1.Height);

            paint(curItemText);
        }

        //event handle header control to highlight or not highlight
        private void ComboboxHeader_MouseEnter(object sender, EventArgs e)
        {
            if (sender is Control mycontrol)
            {
                // The sender is panel1, so its Parent is this control; hovering makes it the
                // form's active control and shows the hover border.
                ContainerControl f = (ContainerControl)ParentForm;
                f.ActiveControl = mycontrol.Parent;
                BorderPenColor = new Pen(Color.FromArgb(150, 90, 90, 90), 2);
                PaintComboboxHeaderBackground(panel1.Width, panel1.Height);
                paint(_comboboxText);
            }
        }

        private void ComboboxHeader_MouseLeave(object sender, EventArgs e)
        {
            if (sender is Control mycontrol)
            {
                // Restores the light 1-pixel border when the pointer leaves the header.
                BorderPenColor = new Pen(Color.FromArgb(255, 200, 200, 200), 1);
                PaintComboboxHeaderBackground(panel1.Width, panel1.Height);
                paint(_comboboxText);
            }
        }


        //paint everything except combobox background
        private void paint(string headerText)
        {
            // Draws onto the current bitmap without clearing it, so callers rebuild the background
            // first to avoid drawing text over older text.
            if (ComboboxBG != null)
            {
                using (Graphics gPaint = Graphics.FromImage(ComboboxBG))
                {

                    gPaint.TextRenderingHint = TextRenderingHint.AntiAlias;
                    gPaint.SmoothingMode = SmoothingMode.AntiAlias;

                    //header text
                    Rectangle rectangle = new Rectangle(4, 5, panel1.Width, panel1.Height);
                    // Text starts at 4,5, the same offset as the search box, and uses the public
                    // StringFormat for alignment.
                    gPaint.DrawString(headerText, _drawfont, _drawBrush, rectangle, StringFormat);
                }

                panel1.BackgroundImage = ComboboxBG;
                // Refresh repaints the panel immediately so the new text shows without waiting for
                // the next paint cycle.
                panel1.Refresh();
            }
        }
    }
}
