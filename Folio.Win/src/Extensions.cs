using System;
using System.Diagnostics;

namespace Folio.Win
{
    public static class Extensions
    {
        /// <summary>The shared handler for exceptions that are caught and not rethrown: it traces them.</summary>
        public static void HandleException(this Exception ex)
        {
            Trace.WriteLine(ex.ToString());
        }
    }
}
