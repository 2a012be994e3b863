/*
 * Opens a desktop app from a hand-built list of procedure lines and checks what running them does.
 * It registers variables and a PDF, draws controls into a panel, changes a label through procedure
 * 5, logs a failing line to the database, and fires procedure 5 from bound events. The constructor
 * resets the app, builds a fresh CoreForm and BaseCore, hands the core to BaseCoreCtlr.Init and
 * opens the desktop, so every test starts with the controls already drawn. Dispose resets the app
 * again. Several tests reach protected or private members by reflection to raise events without
 * user input.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Folio.SharedDataStructure;
using Folio.Win;
using Folio.Win.CustomControls;
using Xunit;

namespace Core.Tests
{
    /// <summary>
    /// A small desktop app, opened by BaseCore.openDesktop and run through BaseCore.queueProcedureLines2: its start lines (-1) declare two
    /// variables and draw a panel holding a label and a text box; procedure 5 changes the label
    /// and binds the minute event to itself.
    /// </summary>
    [Collection("Program")]
    public class HandleProcedureTests : IDisposable
    {
        /// <summary>
        /// The shared lists and draw registries are indexed by this ID, which AppRun.Reset clears
        /// in both the constructor and Dispose.
        /// </summary>
        private const int App = AppRun.Desktop;
        private readonly CoreForm form;
        private readonly BaseCore core;

        public HandleProcedureTests()
        {
            AppRun.Reset(App);
            SharedDataStructures.ifCoding = 0;
            // The header line must stay at index 0, because one test edits it there. The panel is
            // drawn before the label and text box, whose ParentID 10 is the panel's object ID.
            var lines = new List<ProcedurelinesClass>
            {
                new ProcedurelinesClass { ProcedureID = 0, ProcedureLine = 0, String1 = "Test" },
                Start(1, 7004, 1, "counter"),
                Start(2, 7005, 2, "greeting"),
                Start(3, 9004, 3, "report", text: "page text"),
                Start(4, 6003, 10, "panel1", 5, 5, 300, 200),
                Start(5, 6002, 11, "label1", 10, 10, 100, 20, "hello", 10),
                Start(6, 6004, 12, "text1", 10, 40, 100, 20, "typed", 10),
                // Procedure 5: the label's Text (property 107) becomes the literal (51) "changed".
                new ProcedurelinesClass { ProcedureID = 5, ProcedureLine = 1, CommandID = 6012, ObjectID = 11, Integer1 = 107, Integer2 = 51, String3 = "changed" },
                // Procedure 6 modifies a label the app never drew (object 99).
                new ProcedurelinesClass { ProcedureID = 6, ProcedureLine = 4, CommandID = 6012, ObjectID = 99, Integer1 = 107, Integer2 = 51, String3 = "x" },
                // At start-up, the minute event (525) is bound to procedure 5.
                new ProcedurelinesClass { ProcedureID = -1, ProcedureLine = 7, CalledProcedureID = 5, CommandID = 6041, Integer1 = 525 },
                // At start-up, the label's On Click (501) is bound to procedure 5.
                new ProcedurelinesClass { ID = 8, ProcedureID = -1, ProcedureLine = 8, CalledProcedureID = 5, CommandID = 6012, ObjectID = 11, Integer1 = 501 },
            };
            form = new CoreForm();
            core = new BaseCore(form);
            BaseCoreCtlr.Init(core);
            AppRun.OpenDesktop(core, lines);
        }

        /// <summary>
        /// Builds a start line (ProcedureID -1) with left, top, width and height in Double1 to
        /// Double4 and the text in String1.
        /// </summary>
        private static ProcedurelinesClass Start(int line, int command, int objectID, string name, double left = 0, double top = 0, double width = 0, double height = 0, string text = null, int parentID = 0)
            => new ProcedurelinesClass
            {
                ProcedureID = -1, ProcedureLine = line, CommandID = command, ObjectID = objectID, objectNameResolved = name,
                Double1 = left, Double2 = top, Double3 = width, Double4 = height, String1 = text, String4 = "true", parent = "", ParentID = parentID,
            };

        public void Dispose()
        {
            form.Dispose();
            AppRun.Reset(App);
        }

        [Fact]
        public void DeclarationsRegisterTheirVariablesOnceAndMakeThePdf()
        {
            // Runs the start lines again after OpenDesktop; each Single below fails on a
            // duplicate, so this run must not register any variable twice.
            core.queueProcedureLines2(-1);

            AppVariables counter = SharedDataStructures.AppVariablesList.Single(x => x.AppID == App && x.VariableName == "counter");
            Assert.Equal((1, "Integer", 1), (counter.VariableTypeInteger, counter.VariableType, counter.ObjectID));
            Assert.Equal(2, SharedDataStructures.AppVariablesList.Single(x => x.AppID == App && x.VariableName == "greeting").VariableTypeInteger);
            AppVariables pdf = SharedDataStructures.AppVariablesList.Single(x => x.AppID == App && x.VariableName == "report");
            Assert.Equal(8, pdf.VariableTypeInteger);
            // A PDF file starts with the bytes "%PDF", so the report variable must hold an actual
            // PDF stream, not an empty buffer.
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(pdf.PDFStream, 0, 4));
        }

        [Fact]
        public void DrawLinesPutTheLabelAndTextBoxInThePanelAndRegisterThem()
        {
            var panel = DrawControls.DrawPanelAppProcedureListBox[App].Single();
            Assert.Equal("panel1", panel.Tag);
            // The panel hangs from the first entry of NewPanel2, and the label and text box sit
            // inside it through their ParentID.
            Assert.Same(DrawControls.NewPanel2[0], panel.Parent);
            var label = DrawControls.DrawLabelAppProcedureListBox.Single();
            Assert.Equal(("hello", "label1"), (label.Text, (string)label.Tag));
            Assert.Same(panel, label.Parent);
            Assert.Same(panel, DrawControls.DrawTextboxAppProcedureListBox.Single().Parent);
            // Components must be registered in the order the start lines drew them, each shown as
            // type and name.
            Assert.Equal(new[] { "Panel:panel1", "Label:label1", "Textbox:text1" },
                SharedDataStructures.AppComponentsList.Where(x => x.AppID == App).Select(x => x.ComponentType + ":" + x.ComponentName));
        }

        [Fact]
        public void ALetterTypedIntoADigitsOnlyBoxIsNotKeptInTheRecord()
        {
            AppComponents record = SharedDataStructures.AppComponentsList.Single(x => x.AppID == App && x.ComponentType == "Textbox");
            // propotyID 2 makes this box digits-only; typing a letter empties the whole text, not
            // just the letter, and the record's String3 ends empty as well.
            record.propotyID = 2;
            TransparentTextBox box = DrawControls.DrawTextboxAppProcedureListBox.Single().transparentTextBox1;

            box.Text = "12a";

            Assert.Equal("", box.Text);
            Assert.Equal("", record.String3);
        }

        [Fact]
        public void AModifyLineChangesTheDrawnLabel()
        {
            core.queueProcedureLines2(5);

            // Procedure 5 must update both the drawn control and its component record's String1.
            Assert.Equal("changed", DrawControls.DrawLabelAppProcedureListBox.Single().Text);
            Assert.Equal("changed", SharedDataStructures.AppComponentsList.Single(x => x.AppID == App && x.ComponentType == "Label").String1);
        }

        [Fact]
        public void ALineThatFailsIsLoggedAndReportedWithItsProcedureLine()
        {
            // Needs a reachable MySQL database at connectionString; user 1414's rows are deleted
            // before and after, so the single-row checks see only this run.
            SharedDataStructures.user_id = 1414;
            string Query(string sql) => Convert.ToString(MySql.Data.MySqlClient.MySqlHelper.ExecuteScalar(SharedDataStructures.connectionString, sql));
            Query("delete from history.loggingtablehistory where UserID = 1414; delete from history.errorreporting where UserID = 1414");

            core.queueProcedureLines2(6);

            Assert.Equal("AppID: 2000@@ProcedureID: 6@@ProcedureLine: 4", Query("select errorProcedureLine_Info from history.loggingtablehistory where UserID = 1414"));
            Assert.Equal("127.0.0.1", Query("select IPAddress from history.errorreporting where UserID = 1414"));
            Assert.Equal("1", Query("select count(*) from history.errorreporting where UserID = 1414 and `date` is not null and `time` is not null"));
            Query("delete from history.loggingtablehistory where UserID = 1414; delete from history.errorreporting where UserID = 1414");
        }

        [Fact]
        public void AnOnClickBoundAtStartUpRunsItsProcedureWhenTheLabelIsClicked()
        {
            var label = DrawControls.DrawLabelAppProcedureListBox.Single();
            Assert.Equal("hello", label.Text);

            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(label, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
            Assert.Equal("changed", label.Text);
        }

        [Fact]
        public void ADoubleClickBoundToTheLabelRunsItsProcedure()
        {
            // Procedure 7 binds the label's Double Click (502) to procedure 5.
            SharedDataStructures.ProcedurelinesDictionary[App].Add(new ProcedurelinesClass { ProcedureID = 7, ProcedureLine = 1, CalledProcedureID = 5, CommandID = 6012, ObjectID = 11, Integer1 = 502 });
            // Procedure 7 only makes the binding; procedure 5 runs when the double-click is raised
            // below.
            core.queueProcedureLines2(7);
            var label = DrawControls.DrawLabelAppProcedureListBox.Single();

            typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(label, new object[] { EventArgs.Empty });
            Assert.Equal("changed", label.Text);
        }

        [Fact]
        public void ADoubleClickOnTheOnlyAppPanelRunsTheAppsDoubleClickProcedure()
        {
            // The header line (procedure 0, line 0) binds the app's double-click to procedure 5.
            SharedDataStructures.ProcedurelinesDictionary[App][0].onDoubleClick = 5;
            // The null check skips empty slots in NewPanel2; the app's panel is the one whose Tag
            // is the app ID as text.
            var panel = DrawControls.NewPanel2.Single(x => x != null && x.Tag.ToString() == App.ToString());

            typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(panel, new object[] { EventArgs.Empty });
            Assert.Equal("changed", DrawControls.DrawLabelAppProcedureListBox.Single().Text);
        }

        [Fact]
        public void TheBalanceAndSearchPanelEventsPassWhenNoLineBindsThem()
        {
            // The desktop binds neither the balance (707) nor the search panel (704) event to a procedure.
            object events = typeof(BaseCore).GetField("DesktopEvent", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(core);
            foreach (string fire in new[] { "UserBalanceChangeFire", "SearchPanelChangeFire" })
                events.GetType().GetMethod(fire).Invoke(events, null);
            Assert.Equal("hello", DrawControls.DrawLabelAppProcedureListBox.Single().Text);
        }

        [Fact]
        public void TheBoundMinuteEventRunsItsProcedure()
        {
            // Reading Handle creates the form's window handle if it doesn't exist yet.
            Assert.NotEqual(IntPtr.Zero, form.Handle);
            var label = DrawControls.DrawLabelAppProcedureListBox.Single();
            // The label is set to other text first, so "changed" can only come from procedure 5
            // running on the timer.
            label.Text = "reset";

            var timer = (System.Timers.Timer)typeof(MidnightNotifier).GetField("MinuteTimer", BindingFlags.Instance | BindingFlags.NonPublic)
                .GetValue(BaseCore.MidnightNotifierDictionary[App]);
            // The private MinuteTimer gets a 1 ms interval so it fires at once.
            timer.Interval = 1;
            var watch = Stopwatch.StartNew();
            // DoEvents lets the UI thread handle pending messages while the loop waits up to 5
            // seconds for procedure 5 to change the label.
            while (label.Text != "changed" && watch.ElapsedMilliseconds < 5000)
            {
                Application.DoEvents();
            }
            Assert.Equal("changed", label.Text);
        }
    }
}
