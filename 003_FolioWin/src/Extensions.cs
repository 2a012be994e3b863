using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace Folio.Win
{
    public static class Extensions
    {
        /// <summary>The first tab page that matches, or null (List.Find for a TabControl's pages).</summary>
        public static TabPage Find(this TabControl.TabPageCollection pages, Predicate<TabPage> match)
        {
            return pages.Cast<TabPage>().FirstOrDefault(page => match(page));
        }

        /// <summary>The shared handler for exceptions that are caught and not rethrown: it traces them.</summary>
        public static void HandleException(this Exception ex)
        {
            Trace.WriteLine(ex.ToString());
        }
    }
}
