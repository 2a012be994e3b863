using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Folio.SharedDataStructure;
using Folio.Win;
using Folio.Win.CustomControls;
using Microsoft.Web.WebView2.WinForms;
using Xunit;

namespace Core.Tests
{
    /// <summary>
    /// A web browser drawn by its 9889 line and given a tab and an address by 9899 lines, under Mono, where WebView2
    /// has no engine: the control keeps its tab and address and shows nothing.
    /// </summary>
    [Collection("Program")]
    public class WebBrowserLineTests
    {
        private const int App = AppRun.Desktop;

        [Fact]
        public void TheBrowserKeepsItsTabAndAddress()
        {
            SharedDataStructures.ifCoding = 0;
            CustomPanel panel = null;
            // A 9899 line finds its tab control by the name that the draw gives it (AccessibleName: the app id).
            var lines = new List<ProcedurelinesClass>
            {
                new ProcedurelinesClass { ProcedureID = 0, ProcedureLine = 0, String1 = "Test" },
                new ProcedurelinesClass { ProcedureID = -1, ProcedureLine = 1, CommandID = 9889, ObjectID = 20, objectNameResolved = "2", Double3 = 300, Double4 = 200, parent = "" },
                new ProcedurelinesClass { ProcedureID = 5, ProcedureLine = 1, CommandID = 9899, objectNameResolved = "2", String1 = "Create New Web Tab" },
                // Integer2 51: the value String3 is a literal.
                new ProcedurelinesClass { ProcedureID = 5, ProcedureLine = 2, CommandID = 9899, objectNameResolved = "2", String1 = "Browser Go To URL", Integer2 = 51, String3 = "example.org/page" },
                // Procedure 6 hides the browser; procedure 7 shows it by a boolean variable (612) that does not exist.
                new ProcedurelinesClass { ProcedureID = 6, ProcedureLine = 1, CommandID = 9899, objectNameResolved = "2", String1 = "Visibility", String3 = "false" },
                new ProcedurelinesClass { ProcedureID = 7, ProcedureLine = 1, CommandID = 9899, objectNameResolved = "2", String1 = "Visibility", Integer2 = 612, String3 = "missing" },
                // Procedure 8 names variables that do not exist: Enable (612) disables the browser and Left (61) is 0.
                new ProcedurelinesClass { ProcedureID = 8, ProcedureLine = 1, CommandID = 9899, objectNameResolved = "2", String1 = "Enable", Integer2 = 612, String3 = "missing" },
                new ProcedurelinesClass { ProcedureID = 8, ProcedureLine = 2, CommandID = 9899, objectNameResolved = "2", String1 = "Left", Integer2 = 61, String3 = "missing" },
            };
            try
            {
                using (var form = new CoreForm())
                {
                    var core = AppRun.ShownDesktop(form, lines);
                    panel = DrawControls.NewPanel2.Single();
                    core.queueProcedureLines2(5);
                    for (int i = 0; i < 50; i++) { Application.DoEvents(); Thread.Sleep(20); }

                    var tabs = DrawControls.DrawWebBrowserTabControlListBox.Single(x => x.Parent == panel);
                    var browser = tabs.TabPages.Cast<TabPage>().Single().Controls.OfType<WebView2>().Single();
                    Assert.Equal("http://example.org/page", browser.Source.ToString());
                    Assert.False(browser.Visible);

                    core.queueProcedureLines2(6);
                    Assert.False(tabs.Visible);
                    core.queueProcedureLines2(7);
                    Assert.True(tabs.Visible);

                    tabs.Left = 40;
                    core.queueProcedureLines2(8);
                    Assert.Equal((false, 0), (tabs.Enabled, tabs.Left));
                }
            }
            finally
            {
                DrawControls.DrawWebBrowserTabControlListBox.RemoveAll(x => x.Parent == panel);
                AppRun.Reset(App);
            }
        }
    }
}
