// Stand-in for MetroFramework (Metro-styled WinForms controls): only the members that Folio.Win and Core call.
// The controls are the plain WinForms ones underneath; the Metro colour style is kept, not painted.

namespace MetroFramework
{
    /// <summary>The accent colour a Metro control is styled with.</summary>
    public enum MetroColorStyle
    {
        Blue
    }
}

namespace MetroFramework.Controls
{
    /// <summary>
    /// A TabControl with the Metro members the callers set: the colour style, whether the style
    /// colours are used, and a public AutoSizeMode (TabControl keeps its own protected).
    /// </summary>
    public class MetroTabControl : TabControl
    {
        public MetroTabControl()
        {
            TabPages = new MetroTabPageCollection(this);
        }

        public MetroColorStyle Style { get; set; }

        public bool UseStyleColors { get; set; }

        public AutoSizeMode AutoSizeMode
        {
            get => GetAutoSizeMode();
            set => SetAutoSizeMode(value);
        }

        /// <summary>The same pages as TabControl.TabPages, with Find added.</summary>
        public new MetroTabPageCollection TabPages { get; }
    }

    /// <summary>The tab pages of a MetroTabControl; Find returns the first page that matches, or null.</summary>
    public class MetroTabPageCollection : TabControl.TabPageCollection
    {
        public MetroTabPageCollection(MetroTabControl owner) : base(owner)
        {
        }

        public TabPage Find(Predicate<TabPage> match)
        {
            foreach (TabPage page in this)
            {
                if (match(page))
                    return page;
            }
            return null;
        }
    }

    /// <summary>A Metro tile: a button that callers reach through a control's Tag.</summary>
    public class MetroTile : Button
    {
    }
}
