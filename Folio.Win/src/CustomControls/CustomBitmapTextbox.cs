/*
 * Hosts a TransparentTextBox that fills the control and paints a white, rounded, bordered
 * background bitmap behind it whenever the size changes or RoundedBorder is set. An optional hint
 * is shown in hintFont while the box is empty: setting Hint while hasHint is true attaches Enter
 * and Leave handlers that clear the hint when the box gains focus and put it back when the box is
 * left blank. The padding set in the constructor insets the docked text box from the painted
 * border.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Font = System.Drawing.Font;
using Color = System.Drawing.Color;
using Bitmap = System.Drawing.Bitmap;
using Rectangle = System.Drawing.Rectangle;




namespace Folio.Win.CustomControls
{
    public partial class CustomBitmapTextbox : UserControl
    {
        /// <summary>
        /// Must be true before Hint is assigned for the hint handlers to be attached.
        /// </summary>
        public  bool hasHint;
        string hint = "Enter your text here...";
        /// <summary>
        /// Set by DisplayHint when the hint is put into an empty box; after that, RefreshHint
        /// writes the hint into the box on every Hint assignment.
        /// </summary>
        private bool isHintDisplayed;
        public Font hintFont = new Font("Arial", 10, FontStyle.Italic);
        public Pen BorderPenColor = new Pen(Color.FromArgb(255, 200, 200, 200),1);
        public int DrawRectRadius = 5;
        /// <summary>
        /// Replaced with opaque white every time the rounded background is painted.
        /// </summary>
        public Brush BackgroundBrush = new SolidBrush(Color.FromArgb(0, 255, 255, 255));
        private Font _drawfont = new Font("Arial", 16);
        private bool _roundedBorder = true;
       
        /// <summary>
        /// A new bitmap is created on each paint.
        /// </summary>
        public Bitmap ComboboxBG;
        public CustomBitmapTextbox()
        {
            InitializeComponent();
            this.SizeChanged += OnSizeChanged;
            transparentTextBox1.m_transparent = true;
            transparentTextBox1.Multiline = false;
            transparentTextBox1.DetectUrls = false;
            transparentTextBox1.Dock = DockStyle.Fill;
            // Together with Dock Fill, this padding keeps the text box inside the painted border.
            this.Padding = new Padding(5, 4, 2, 0);
            transparentTextBox1.SelectionStart = transparentTextBox1.TextLength;
            transparentTextBox1.ScrollToCaret();
            
        }


        public string Hint
        {
            get { return hint; }
            set { hint = value; RefreshHint(); }
        }

        private void RefreshHint()
        {
            if (hasHint == true)
            {
                transparentTextBox1.Enter += RichTextBox_Enter;
                transparentTextBox1.Leave += RichTextBox_Leave;
                DisplayHint();
            }
            // This rewrites the box's text even if the user has typed something since the hint was
            // first shown.
            if (isHintDisplayed == true)
            {
                transparentTextBox1.Text = hint;
                transparentTextBox1.Font = hintFont;
                
                
            }
        }

        private void RichTextBox_Enter(object sender, EventArgs e)
        {
            // Any text equal to the hint is cleared on entry, including text the user typed.
            if (transparentTextBox1.Text == hint)
            {
                transparentTextBox1.Text = "";
                transparentTextBox1.Font=DrawFont;
                
            }
        }

        private void RichTextBox_Leave(object sender, EventArgs e)
        {
            // Whitespace-only text counts as empty here, whereas DisplayHint checks only for null
            // or empty text.
            if (String.IsNullOrWhiteSpace(transparentTextBox1.Text))
            {
                transparentTextBox1.Text = hint;
                transparentTextBox1.Font = hintFont;
            }
        }
        
        private void DisplayHint()
        {
            if (String.IsNullOrEmpty(transparentTextBox1.Text))
            {
                
                isHintDisplayed = true;
                transparentTextBox1.Text = hint;
                transparentTextBox1.Font = hintFont;
            }
        }

        public void OnSizeChanged(object sender, EventArgs e)
        {
           
            // The background is repainted after every resize so that the bitmap matches the new
            // size.
            transparentTextBox1.Size = this.Size;
            PaintComboboxHeaderBackground(Width, Height);
        }

        public Font DrawFont
        {
            get {return _drawfont; }
            set 
            { 
                _drawfont = value;
                // Applied at once, including while the hint is shown in hintFont.
                transparentTextBox1.Font = this._drawfont;
                
            }
        }
        public bool RoundedBorder
        {
            get { return _roundedBorder; }
            set 
            { 
                _roundedBorder = value;
                RePaintBackground();
            }
        }
        public void RePaintBackground()
        {
            PaintComboboxHeaderBackground(Width,Height);
        }
        /// <summary>
        /// Paints only when the size is positive and RoundedBorder is true; in every other case the
        /// background image is removed.
        /// </summary>
        private void  PaintComboboxHeaderBackground(int width, int height)
        {
            if (width > 0 && height > 0 && _roundedBorder)

            {
                ComboboxBG = new Bitmap(width, height);
                Rectangle rect = new Rectangle(0, 0, width-1, height-1);
                if (BorderPenColor != null)
                {
                    // Center alignment puts half the pen outside the path; the rectangle one pixel
                    // smaller than the bitmap keeps a 1-pixel border visible.
                    BorderPenColor.Alignment = PenAlignment.Center;
                }
                if (_roundedBorder)
                {
                    BackgroundBrush = new SolidBrush(Color.White);

                }
                using (Graphics graphics = Graphics.FromImage(ComboboxBG))
                {
                    FillRoundedRectangle(graphics, BackgroundBrush, rect, DrawRectRadius, BorderPenColor);
                }
                this.BackgroundImage = ComboboxBG;
                this.BackgroundImageLayout = ImageLayout.Stretch;

            }
            else
            {
                this.BackgroundImage = null;
            }
        }
        /// <summary>
        /// Fills the rounded path, outlines it only when a pen is given, and throws
        /// ArgumentNullException for a null graphics or brush.
        /// </summary>
        public  void FillRoundedRectangle(Graphics graphics, Brush brush, Rectangle bounds, int cornerRadius, Pen pen = null)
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
        /// Traces the four corner arcs of diameter 2 * radius clockwise from the top-left and
        /// closes the path; a radius of 0 gives a plain rectangle.
        /// </summary>
        public  GraphicsPath RoundedRect(Rectangle bounds, int radius)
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
    }
}
