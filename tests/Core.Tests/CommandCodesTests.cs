/*
 * Drives procedures of one desktop app through queueProcedureLines2 and checks the variables,
 * controls and MySQL rows they leave behind. The constructor resets the app, builds a single list
 * of lines (a procedure 0 header, start lines under procedure -1, then procedures 5 to 15) and
 * opens the desktop with it. Each test then queues one procedure number and reads the result from
 * AppVariablesList, the DrawControls lists or the database. Dispose disposes the form and resets
 * the app again, and xUnit builds a new instance for every test, so each one starts from the same
 * start lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Folio.SharedDataStructure;
using Folio.Win;
using Folio.Win.CustomControls;
using MySql.Data.MySqlClient;
using Xunit;

namespace Core.Tests
{
    /// <summary>
    /// An app whose procedures use the lines of CommandCodes, run through
    /// BaseCore.queueProcedureLines2: the start lines declare variables, draw a panel with a
    /// label and a text box, and add "s" to the variable log.
    /// </summary>
    [Collection("Program")]
    public class CommandCodesTests : IDisposable
    {
        /// <summary>
        /// Variable filters AppVariablesList by this id, and the reset in both the constructor and
        /// Dispose uses it as well.
        /// </summary>
        private const int App = AppRun.Desktop;
        private readonly CoreForm form;
        /// <summary>
        /// Built on form and registered with BaseCoreCtlr in the constructor; every test queues its
        /// procedure on this core.
        /// </summary>
        private readonly BaseCore core;

        public CommandCodesTests()
        {
            // Runs here and again in Dispose, so each test's start lines run between two resets of
            // the same app.
            AppRun.Reset(App);
            SharedDataStructures.ifCoding = 0;
            form = new CoreForm();
            core = new BaseCore(form);
            // Registers the core with BaseCoreCtlr before any line is added or run.
            BaseCoreCtlr.Init(core);
            var lines = new List<ProcedurelinesClass> { new ProcedurelinesClass { ProcedureID = 0, ProcedureLine = 0, String1 = "Test" } };
            // variables and commands are parallel arrays: the i-th name is declared by the i-th
            // command with ObjectID i + 1. So counter gets ObjectID 1, which is why the copy line
            // in procedure 5 (integer5: 1) and the query in procedure 11 (integer7: 1) both refer
            // to counter.
            string[] variables = { "counter", "copy", "half", "name", "greeting", "shout", "flag", "answer", "log", "addRow", "noRows" };
            int[] commands = { 7004, 7004, 7006, 7005, 7005, 7005, 7007, 7005, 7005, 7005, 7005 };
            // Adds eleven start lines, one for each name, all under procedure -1.
            for (int i = 0; i < variables.Length; i++)
                lines.Add(Line(-1, commands[i], variables[i], objectID: i + 1));
            // The label and the text box give ObjectID 20 as their ParentID, so they sit in
            // panel1. The tests find each of them as the single entry of
            // DrawLabelAppProcedureListBox or DrawTextboxAppProcedureListBox.
            lines.Add(new ProcedurelinesClass { ProcedureID = -1, CommandID = 6003, ObjectID = 20, objectNameResolved = "panel1", Double3 = 300, Double4 = 200, String4 = "true", parent = "" });
            lines.Add(new ProcedurelinesClass { ProcedureID = -1, CommandID = 6002, ObjectID = 21, objectNameResolved = "label1", Double3 = 100, Double4 = 20, String4 = "true", parent = "", ParentID = 20 });
            lines.Add(new ProcedurelinesClass { ProcedureID = -1, CommandID = 6004, ObjectID = 22, objectNameResolved = "text1", Double2 = 40, Double3 = 100, Double4 = 20, String4 = "true", parent = "", ParentID = 20 });
            // This join is a start line, so log gains one "s" every time the start lines run. The
            // launch test reads "ss" for that reason: one run when the desktop opens and one more
            // when the app is launched.
            lines.Add(Line(-1, CommandCodes.joinStrings, "log", string1: "log", string2: "s"));
            // The query's connection (1112, String5 encrypted) and its parameters @name, @size (1114).
            lines.Add(Line(-1, 1112, "db13", string5: NewAES.Instance.EncryptString_AES(SharedDataStructures.connectionString)));
            // Each 1114 line adds one named parameter to addRow. noRows gets none, which is the
            // case procedure 14 exercises.
            lines.Add(Line(-1, 1114, "addRow", string1: "name", string2: "widget"));
            lines.Add(Line(-1, 1114, "addRow", string1: "size", string2: "3"));
            // The query firstRow (1117): its reader's rows, read from their first.
            lines.Add(Line(-1, 1117, "firstRow", string1: "select id from valuesdb.i19_items order by id desc", string2: "Remote System Table"));
            // Line leaves ProcedureLine at its default of 0 for every entry here, which is why the
            // failing-line log expects "ProcedureLine: 0".
            lines.AddRange(new[]
            {
                // 5: counter = 4; counter = counter (INT 3) + 3 (FLOAT 7); copy = the 7004 of ObjectID 1; half = 7 / 2; label1 shows counter.
                Line(5, CommandCodes.setVariable, "counter", integer2: 51, string3: "4"),
                Line(5, CommandCodes.setFloatMathOperation2, "counter", integer2: (int)ProcedureTypes.VARIABLE_ADD, integer3: 3, integer4: 7, string1: "Integer", string2: "counter", string3: "3"),
                Line(5, CommandCodes.setVariable, "copy", integer2: 651, integer5: 1),
                Line(5, CommandCodes.mathOperation_integer, "half", integer2: (int)ProcedureTypes.VARIABLE_DIVIDE, string1: "double", double1: 7, double2: 2),
                Line(5, 6012, null, objectID: 21, integer1: 107, integer2: 652, string3: "counter"),
                // 6: greeting = "Hello, " + name; shout = upper(greeting) (function 470); text1 shows shout.
                Line(6, CommandCodes.setVariable, "name", integer2: 51, string3: "Ann"),
                Line(6, CommandCodes.joinStrings, "greeting", string1: "Hello, ", string2: "name"),
                Line(6, CommandCodes.functions_String, "shout", integer1: 470, double2: 662, string3: "greeting"),
                Line(6, 6013, null, objectID: 22, integer1: 107, integer2: 662, string3: "shout"),
                // 7: IF flag (612) == (11) "True" (51) runs 8, ELSE runs 9.
                Line(7, CommandCodes.logicOperation, null, called: 8, integer1: 612, integer2: 51, integer3: 11, string2: "flag", string3: "True"),
                Line(7, CommandCodes.logicOperationElse, null, called: 9),
                Line(8, CommandCodes.setVariable, "answer", integer2: 51, string3: "yes"),
                Line(9, CommandCodes.setVariable, "answer", integer2: 51, string3: "no"),
                // 10: launch the app with procedure 8.
                Line(10, CommandCodes.launchApp, null, called: 8),
                // 11: run addRow (MySQL, connection db13); the new row's id goes to the 7004 of ObjectID 1; label1 shows id of firstRow's first row (91).
                Line(11, CommandCodes.ExecuteQueryProcedure, "addRow", integer1: 1, integer2: 2, integer6: 651, integer7: 1, string1: "db13", string2: "valuesdb.i19_items"),
                Line(11, 6012, null, objectID: 21, integer1: 107, integer2: 91, string2: "firstRow", string4: "id"),
                // 12, 13: an unknown target, an unknown value variable.
                Line(12, CommandCodes.setVariable, "nobody", integer2: 51, string3: "1"),
                Line(13, CommandCodes.setVariable, "counter", integer2: 652, string3: "nobody"),
                // 14, 15: a query with no 1114 rows, a query with no variable.
                Line(14, CommandCodes.ExecuteQueryProcedure, "noRows", integer1: 1, integer2: 2, string1: "db13", string2: "valuesdb.i19_items"),
                Line(15, CommandCodes.ExecuteQueryProcedure, "nobody", integer1: 1, integer2: 2, string1: "db13", string2: "valuesdb.i19_items"),
            });
            // Opens the desktop with the whole list. The procedures from 5 upward run only when a
            // test queues them.
            AppRun.OpenDesktop(core, lines);
        }

        /// <summary>
        /// Builds one line and leaves every argument that is not given at its default (0 or null).
        /// Double3, Double4, parent and ParentID are not parameters, so the draw lines above are
        /// written as object initialisers.
        /// </summary>
        private static ProcedurelinesClass Line(int procedure, int command, string name, int objectID = 0, int called = 0, int integer1 = 0, int integer2 = 0, int integer3 = 0,
            int integer4 = 0, int integer5 = 0, int integer6 = 0, int integer7 = 0, string string1 = null, string string2 = null, string string3 = null, string string4 = null, string string5 = null,
            double double1 = 0, double double2 = 0)
            => new ProcedurelinesClass
            {
                ProcedureID = procedure, CommandID = command, objectNameResolved = name, ObjectID = objectID, CalledProcedureID = called,
                Integer1 = integer1, Integer2 = integer2, Integer3 = integer3, Integer4 = integer4, Integer5 = integer5, Integer6 = integer6, Integer7 = integer7,
                String1 = string1, String2 = string2, String3 = string3, String4 = string4, String5 = string5, Double1 = double1, Double2 = double2,
            };

        /// <summary>
        /// Single throws when the name is missing or declared twice for this app, so a test cannot
        /// pass by reading a default. Where a test expects absence, it uses DoesNotContain instead.
        /// </summary>
        private static AppVariables Variable(string name) => SharedDataStructures.AppVariablesList.Single(x => x.AppID == App && x.VariableName == name);

        /// <summary>
        /// Opens a new connection for each call and returns the first column of the first row. Text
        /// holding two statements joined by ";" is sent as a single command.
        /// </summary>
        private static object Sql(string sql)
        {
            using (var connection = new MySqlConnection(SharedDataStructures.connectionString))
            {
                connection.Open();
                return new MySqlCommand(sql, connection).ExecuteScalar();
            }
        }

        /// <summary>
        /// Called by xUnit after each test; mirrors the reset that the constructor does.
        /// </summary>
        public void Dispose()
        {
            form.Dispose();
            AppRun.Reset(App);
        }

        [Fact]
        public void VariablesAreSetAddedToAndShownInALabel()
        {
            core.queueProcedureLines2(5);

            // Traced: counter is set to 4, then becomes 4 + 3 = 7; copy takes counter's value of
            // 7; half is 7 / 2 = 3.5 as a double; and label1 shows "7".
            Assert.Equal((7L, 7L, 3.5), (Variable("counter").IntegerValue, Variable("copy").IntegerValue, Variable("half").DoubleValue));
            Assert.Equal("7", DrawControls.DrawLabelAppProcedureListBox.Single().Text);
        }

        [Fact]
        public void StringsAreJoinedAndAFunctionResultFillsTheTextBox()
        {
            core.queueProcedureLines2(6);

            Assert.Equal(("Hello, Ann", "HELLO, ANN"), (Variable("greeting").StringValue, Variable("shout").StringValue));
            // The text that is shown lives on the control's inner transparentTextBox1, not on the
            // wrapper.
            Assert.Equal("HELLO, ANN", DrawControls.DrawTextboxAppProcedureListBox.Single().transparentTextBox1.Text);
        }

        [Theory]
        [InlineData(true, "yes")]
        [InlineData(false, "no")]
        public void ElseRunsOnlyWhenTheIfDidNot(bool flag, string answer)
        {
            // Sets flag in the app's variables before procedure 7 reads it. true leads to
            // procedure 8 ("yes") and false leads to the ELSE's procedure 9 ("no").
            FolioSql.UpdateToAppVariable("flag", flag, App, 5);

            core.queueProcedureLines2(7);

            Assert.Equal(answer, Variable("answer").StringValue);
        }

        [Fact]
        public void LaunchingRunsTheStartLinesAgainThenTheNamedProcedure()
        {
            // Procedure 10 launches with procedure 8, so answer becomes "yes". The start lines run
            // again, so log goes from "s" to "ss".
            core.queueProcedureLines2(10);

            Assert.Equal(("ss", "yes"), (Variable("log").StringValue, Variable("answer").StringValue));
        }

        [Fact]
        public void AQueryInsertsARowEachRunAndALabelShowsTheNewId()
        {
            // The table is created here and dropped in finally, so the count below sees only rows
            // inserted by this test.
            Sql("create table if not exists valuesdb.i19_items (id int auto_increment primary key, name varchar(40), size int)");
            try
            {
                // Two runs insert two rows, each with name widget and size 3 from the 1114
                // parameters. After the second run, counter holds the query's new id and the label
                // holds firstRow's first id; both are the newest id.
                core.queueProcedureLines2(11);
                core.queueProcedureLines2(11);

                Assert.Equal(2L, Sql("select count(*) from valuesdb.i19_items where name = 'widget' and size = 3"));
                long id = Convert.ToInt64(Sql("select max(id) from valuesdb.i19_items"));
                Assert.Equal((id, id.ToString()), (Variable("counter").IntegerValue, DrawControls.DrawLabelAppProcedureListBox.Single().Text));
            }
            finally
            {
                Sql("drop table valuesdb.i19_items");
            }
        }

        [Theory]
        [InlineData(14)]
        [InlineData(15)]
        public void AQueryWithNoParametersOrNoVariableIsLoggedAsAFailingLine(int procedure)
        {
            // A user id used only by this test, so its history rows can be deleted before and
            // after the run without touching anyone else's.
            SharedDataStructures.user_id = 1919;
            Sql("delete from history.loggingtablehistory where UserID = 1919; delete from history.errorreporting where UserID = 1919");

            core.queueProcedureLines2(procedure);

            // Procedure 14 (a query with no 1114 rows) and procedure 15 (a query named after no
            // variable) are each expected to log the same text apart from the procedure number.
            // The line number is 0, as for every line built with Line.
            Assert.Equal("AppID: 2000@@ProcedureID: " + procedure + "@@ProcedureLine: 0", Sql("select errorProcedureLine_Info from history.loggingtablehistory where UserID = 1919"));
            // The delete before the run also removes rows left behind by an earlier run whose
            // assert failed before reaching this line.
            Sql("delete from history.loggingtablehistory where UserID = 1919; delete from history.errorreporting where UserID = 1919");
        }

        [Theory]
        [InlineData(12)]
        [InlineData(13)]
        public void AnUnknownVariableNameChangesNothing(int procedure)
        {
            // counter is set to 2 first so that any change would show: procedure 12 assigns to the
            // unknown variable nobody, and procedure 13 assigns nobody's value to counter.
            FolioSql.UpdateToAppVariable("counter", 2, App, 1);

            core.queueProcedureLines2(procedure);

            Assert.Equal(2L, Variable("counter").IntegerValue);
            // Assigning to an unknown name must not create a variable with that name.
            Assert.DoesNotContain(SharedDataStructures.AppVariablesList, x => x.AppID == App && x.VariableName == "nobody");
        }
    }
}
