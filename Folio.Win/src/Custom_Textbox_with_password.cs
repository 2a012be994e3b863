/*
 * Three text box controls. CustomTextBox switches a TextBox to double-buffered user painting on a
 * transparent background. PasswordTextBox, built on RichTextBox, masks its text by adding the
 * edit-control password style to its creation parameters, and rebuilds its window when Password
 * changes. TransparentTextBox derives from it and adds the transparent extended style when its
 * flag is set, so its window carries both sets of bits.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Text;

namespace Folio.Win
{
    public class CustomTextBox : TextBox
    {
        public CustomTextBox()
        {
            // UserPaint together with AllPaintingInWmPaint keeps all drawing inside WM_PAINT, and
            // OptimizedDoubleBuffer draws off screen to cut flicker.
            SetStyle(
     ControlStyles.AllPaintingInWmPaint
     | ControlStyles.UserPaint
     | ControlStyles.ResizeRedraw
     | ControlStyles.SupportsTransparentBackColor
     | ControlStyles.OptimizedDoubleBuffer,
     true);
            // A transparent BackColor is accepted only because SupportsTransparentBackColor was
            // turned on just above; if these two steps are swapped, Control throws on this
            // assignment.
            BackColor = Color.Transparent;
        }
    }

    public class PasswordTextBox : RichTextBox
    {
        private bool m_password;

        [Description("Secures the data from viewing or copying if set to true.")]
        [Category("Appearance")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public bool Password
        {
            get
            {
                return this.m_password;
            }
            set
            {
                this.m_password = value;
                // ES_PASSWORD is read only when the window handle is created, so an existing
                // handle is made again to switch masking.
                base.RecreateHandle();
            }
        }

        /// <summary>
        /// Window styles are fixed at handle creation; setting Password makes the handle again.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                if (m_password)
                {
                    createParams.Style |= 0x00000020; /* ES_PASSWORD */
                    return createParams;
                }

                return createParams;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Refresh repaints at once after the base raises SizeChanged, so the control is drawn
            // at its new size straight away.
            this.Refresh();
        }

        protected void InvalidateEx()
        {
            if (Parent == null)
            {
                return;
            }

            // Location is relative to the parent, so this rectangle covers the control's area in
            // the parent's coordinates; passing true also invalidates the child controls there.
            Rectangle rc = new Rectangle(Location, Size);
            Parent.Invalidate(rc, true);
        }

        private string ReplaceAll(string input, char target)
        {
            // Builds a string of the same length made only of target, e.g. "abc" with '*' gives
            // "***"; a null input throws on Length.
            StringBuilder sb = new StringBuilder(input.Length);

            for (int i = 0; i < input.Length; i++)
            {
                sb.Append(target);
            }

            return sb.ToString();
        }

        private Color _focusBorderColor = Color.Blue;
        private Color _defaultBorderColor = Color.LightGray;

    }

    public class TransparentTextBox : PasswordTextBox
    {
        /// <summary>
        /// CreateParams reads this flag, so a change takes effect only when the handle is next
        /// created.
        /// </summary>
        public bool m_transparent;

        [Description("Secures the data from viewing or copying if set to true.")]
        [Category("Appearance")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            this.Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            Password = false;
            base.Dispose(disposing);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                if (m_transparent)
                {
                    // WS_EX_TRANSPARENT goes in ExStyle, while the same value 0x20 in Style is the
                    // password bit the base may already have set, so the two do not clash.
                    createParams.ExStyle |= 0x00000020; /* WS_EX_TRANSPARENT */

                    return createParams;
                }

                return createParams;
            }
        }

        protected void InvalidateEx()
        {
            if (Parent == null)
            {
                return;
            }

            Rectangle rc = new Rectangle(Location, Size);
            Parent.Invalidate(rc, true);
        }

        private string ReplaceAll(string input, char target)
        {
            StringBuilder sb = new StringBuilder(input.Length);

            for (int i = 0; i < input.Length; i++)
            {
                sb.Append(target);
            }

            return sb.ToString();
        }

        private Color _focusBorderColor = Color.Blue;
        private Color _defaultBorderColor = Color.LightGray;

    }


}
