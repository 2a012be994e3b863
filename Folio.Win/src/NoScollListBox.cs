/*
 * A ListBox whose vertical scroll bar is hidden by default: CreateParams strips WS_VSCROLL while
 * ShowScrollbar is false, and changing that property rebuilds an existing handle so the new style
 * applies.
 */
using System.Windows.Forms;

namespace Folio.Win
{
    public class NoScollListBox : System.Windows.Forms.ListBox
    {
        private bool mShowScroll;

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                if (!mShowScroll) cp.Style = cp.Style & ~0x200000; // Turn off WS_VSCROLL
                return cp;
            }
        }

        public bool ShowScrollbar
        {
            get { return mShowScroll; }
            set
            {
                if (value != mShowScroll)
                {
                    mShowScroll = value;
                    if (IsHandleCreated) RecreateHandle();
                }

            }
        }
    }
    }
