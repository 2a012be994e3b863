/*
 * Opens a shown desktop whose single procedure has a 3010 line that opens app 987013, then checks
 * the panel tree. The desktop panel sits on the form, the opened app's panel sits on the desktop,
 * and the login panel is hidden. The finally resets the desktop app and clears AppRegistryList, so
 * later tests in the collection do not see the opened app.
 */
using System.Collections.Generic;
using System.Linq;
using Folio.SharedDataStructure;
using Folio.Win;
using Folio.Win.CustomControls;
using Xunit;

namespace Core.Tests
{
    /// <summary>The desktop that a sign-in opens (BaseCore.openDesktop), in a shown window: an app that a 3010 line opens is placed on it.</summary>
    [Collection("Program")]
    public class DesktopTests
    {
        [Fact]
        public void AnAppThatALineOpensIsPlacedOnTheDesktop()
        {
            var lines = new List<ProcedurelinesClass>
            {
                new ProcedurelinesClass { ProcedureID = 0, ProcedureLine = 0, String1 = "Test" },
                // 5: open app 987013 (a literal id, Integer3 51), which has no lines.
                new ProcedurelinesClass { ProcedureID = 5, ProcedureLine = 1, CommandID = 3010, Integer3 = 51, String2 = "987013" },
            };
            try
            {
                using (var form = new CoreForm())
                {
                    AppRun.ShownDesktop(form, lines).queueProcedureLines2(5);

                    // The desktop is the first panel in NewPanel2; the opened app's panel is the
                    // only one described as "published Apps".
                    CustomPanel desktop = DrawControls.NewPanel2[0], opened = DrawControls.NewPanel2.Single(x => x.AccessibleDescription == "published Apps");
                    Assert.Equal(("DesktopAppPanel", "DesktopAppPanel"), (desktop.AccessibleName, desktop.AccessibleDescription));
                    Assert.Same(form, desktop.Parent);
                    Assert.Same(desktop, opened.Parent);
                    Assert.False(DrawControls.LoginPanel.Visible);
                }
            }
            finally
            {
                AppRun.Reset(AppRun.Desktop);
                SharedDataStructures.AppRegistryList.Clear();
            }
        }
    }
}
