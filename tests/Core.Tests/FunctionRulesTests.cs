/*
 * Drives BaseCore's string, integer, double, boolean, date, math, logic, dictionary and
 * file-signature routines through a RecordingCore bound to a fresh CoreForm, and asserts each
 * result. All data lives in the static SharedDataStructures lists under app 66. The constructor
 * clears that app's variables, components and procedure lines, so tests in the shared collection
 * don't see each other's data. Var registers variables and Declare adds start lines that tie an
 * object ID to a variable name; the selector and date tests need both. A failing call that should
 * run an exception procedure shows up in core.Queued.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Folio.SharedDataStructure;
using Xunit;

namespace Core.Tests
{
    /// <summary>
    /// The functions, math, logic and dictionary rules of BaseCore (BaseCore.StringFunctions.cs to BaseCore.MathOperations.cs) on the
    /// variables, declarations and components of one published app.
    /// </summary>
    [Collection("Shared state")]
    public class FunctionRulesTests : IDisposable
    {
        /// <summary>
        /// Every entry these tests add or remove is keyed by this ID, so other apps' data in the
        /// static lists is left alone.
        /// </summary>
        private const int App = 66;
        private readonly CoreForm form = new CoreForm();
        private readonly RecordingCore core;

        public FunctionRulesTests()
        {
            core = new RecordingCore(form);
            // publishedApID and ifCoding are process-wide statics, so each test sets them again
            // instead of relying on values left by another test.
            SharedDataStructures.publishedApID = App;
            SharedDataStructures.ifCoding = 0;
            SharedDataStructures.AppVariablesList.RemoveAll(x => x.AppID == App);
            SharedDataStructures.AppComponentsList.RemoveAll(x => x.AppID == App);
            // Only this app's variables and components are removed, but its procedure-line list is
            // replaced outright, so no earlier test's lines remain.
            SharedDataStructures.ProcedurelinesDictionary[App] = new List<ProcedurelinesClass>();
        }

        public void Dispose() => form.Dispose();

        /// <summary>
        /// Registers a published variable through FolioSql and returns the AppVariables it gives
        /// back; the type is passed as text, e.g. "Integer" or "string".
        /// </summary>
        private static AppVariables Var<T>(string name, string type, T value) => FolioSql.AddToAppVariables(App, "published", 1, name, type, value, 0);

        /// <summary>
        /// Adds a start line (ProcedureID -1) that links objectID to a variable name; calls that
        /// receive an object ID find their variable through such lines.
        /// </summary>
        private static void Declare(int commandID, int objectID, string name) =>
            SharedDataStructures.ProcedurelinesDictionary[App].Add(new ProcedurelinesClass { ProcedureID = -1, CommandID = commandID, ObjectID = objectID, objectNameResolved = name });

        /// <summary>
        /// Single throws when the name is missing or was registered twice, so each call also checks
        /// that an operation updated its variable instead of adding another.
        /// </summary>
        private static double Value(string name)
        {
            var variable = SharedDataStructures.AppVariablesList.Single(x => x.VariableName == name && x.AppID == App);
            return variable.VariableTypeInteger == 3 ? variable.DoubleValue : variable.IntegerValue;
        }

        private string Text(int id, double double2 = 0, string string1 = null, string string2 = null, string string3 = null, int exceptionID = 0) =>
            core.functions_String(id, double2: double2, string1: string1, string2: string2, string3: string3, exceptionID: exceptionID);

        [Fact]
        public void StringFunctionsWorkOnLiteralsAndVariablesAndAFailureQueuesTheExceptionProcedure()
        {
            Var("greeting", "string", "Hello World");
            Var("count", "Integer", 42);

            // 466 trims the literal in String3. The next three use selector 662 in Double2, so
            // String3 names a variable, and 469 replaces String1 with String2 in it: "Hello World"
            // becomes "Hello There".
            Assert.Equal("hi", Text(466, string3: "  hi  "));
            Assert.Equal("Hello There", Text(469, 662, "World", "There", "greeting"));
            Assert.Equal("HELLO WORLD", Text(470, 662, string3: "greeting"));
            Assert.Equal("hello world", Text(471, 662, string3: "greeting"));
            Assert.Equal("42", Text(652, string3: "count"));

            // With Double2 0 instead of 662 and exceptionID 99, the call fails: it returns null
            // and queues procedure 99, which RecordingCore records.
            Assert.Null(Text(470, 0, string3: "greeting", exceptionID: 99));
            Assert.Equal(new[] { 99 }, core.Queued);
        }

        [Fact]
        public void IntegerFunctionsRoundAndSplitNumbers()
        {
            // 443 gets 2.5 and the other three get -2.5; the expected 2, -3, -2 and -2 pin down
            // how each id treats a half value.
            Assert.Equal(new double?[] { 2, -3, -2, -2 }, new[] { 443, 444, 445, 446 }.Select(id => core.functions_Integer(id, id == 443 ? 2.5 : -2.5)));

            Var("price", "double", 12.75);
            // For price 12.75, 447 gives the whole part 12, and 449 with Double3 2 gives the first
            // two decimals as the integer 75.
            Assert.Equal(12, core.functions_Integer(447, double1: 642, string1: "price"));
            Assert.Equal(75, core.functions_Integer(449, double1: 642, double3: 2, string1: "price"));
            // 448: the digits after the point as a fraction; a whole number has none.
            Var("cents", "double", 2.05);
            Var("whole", "double", 7.0);
            // The comparison is exact, so 2.05 must give exactly the double 0.05; a plain 2.05 - 2
            // in binary floating point gives 0.04999999999999982 and would fail.
            Assert.Equal(new double?[] { 0.05, 0 }, new[] { "cents", "whole" }.Select(name => core.functions_Integer(448, double1: 642, string1: name)));

            Var("screen", "Integer", 21);
            // 33 depends on the variable's current value: 21 gives 0, and once UpdateToAppVariable
            // sets it to 0, the same call gives 21.
            Assert.Equal(0, core.functions_Integer(33, double1: 652, string1: "screen"));
            FolioSql.UpdateToAppVariable("screen", 0, App);
            Assert.Equal(21, core.functions_Integer(33, double1: 652, string1: "screen"));
        }

        [Fact]
        public void AVariableSelectorReadsTheVariableOfTheLineThatTheNextFieldGives()
        {
            Var("due", "string", "2024-03-05");
            Var("word", "string", "hello");
            Var("hex", "string", "41");
            // Integer functions find the line by its ProcedureID in Double2 (selector 621 or 661 in Double1), string functions
            // by its ObjectID in Double3 (selector 661 in Double2); 662 names the variable in String1.
            SharedDataStructures.ProcedurelinesDictionary[App].Add(new ProcedurelinesClass { ProcedureID = 31, objectNameResolved = "due" });
            SharedDataStructures.ProcedurelinesDictionary[App].Add(new ProcedurelinesClass { ProcedureID = 32, objectNameResolved = "word" });
            Declare(7005, 33, "hex");

            Assert.Equal(5, core.functions_Integer(401, double1: 621, double2: 31));
            Assert.Equal(2, core.functions_Integer(421, double1: 661, double2: 32, string2: "l"));
            Assert.Equal(2, core.functions_Integer(421, double1: 662, string1: "word", string2: "l"));
            // Declare tied object 33 to hex, so 661 with Double3 33 reads "41"; 24 must give "A",
            // while 471 leaves "41" as it is.
            Assert.Equal("A", core.functions_String(24, double2: 661, double3: 33));
            Assert.Equal("41", core.functions_String(471, double2: 661, double3: 33));
            // 44 encrypts and 43 decrypts the string variable whose line Double4 gives (Double3 names a key).
            Declare(7005, 34, "word");
            // The encrypted text is written back into word, so the decrypt call reads the
            // ciphertext and must restore "hello".
            FolioSql.UpdateToAppVariable("word", core.functions_String(44, double2: 661, double4: 34), App);
            Assert.Equal("hello", core.functions_String(43, double2: 661, double4: 34));
        }

        [Fact]
        public void DoubleFunctionsGiveTheWindowSizeAndTellLocalFromGlobalVariables()
        {
            form.ClientSize = new Size(640, 480);
            Assert.Equal(640, core.functions_Double(1, 0, 0, 0, 0, null, null, null, null, null, 0));
            Assert.Equal(480, core.functions_Double(2, 0, 0, 0, 0, null, null, null, null, null, 0));

            Declare(7004, 5, "n");
            // Two variables share the name n, one flagged localVariable, so they are added
            // directly; Var takes no such flag. Through object 5, 51 must pick the local 3 and 651
            // the global 4.
            SharedDataStructures.AppVariablesList.Add(new AppVariables { AppID = App, VariableName = "n", IntegerValue = 3, localVariable = true });
            SharedDataStructures.AppVariablesList.Add(new AppVariables { AppID = App, VariableName = "n", IntegerValue = 4 });
            Assert.Equal(3, core.functions_Double(51, 0, 0, 0, 0, null, null, null, null, null, 5));
            Assert.Equal(4, core.functions_Double(651, 0, 0, 0, 0, null, null, null, null, null, 5));
        }

        [Fact]
        public void BooleanFunctionsCompareAVariableWithALiteralAndSpotBlankText()
        {
            Var("count", "Integer", 5);
            Var("name", "string", "  ");
            Var("other", "string", "x");
            // Compares count (5), read through selector 652, with a literal; the operator code is
            // the tenth argument and the literal the thirteenth.
            bool? Compare(int operatorCode, double literal) => core.functions_Boolean(4, 0, 0, null, "count", null, null, null, 652, operatorCode, 51, 0, literal, 0);

            Assert.True(Compare(11, 3));
            Assert.False(Compare(12, 3));
            // 11 against 0 fails although 5 exceeds 0, so operator 11 is not a plain greater-than
            // on the literal.
            Assert.False(Compare(11, 0));
            Assert.True(core.functions_Boolean(7, 0, 0, null, "name", null, null, null, 0, 662, 0, 0, 0, 0));
            Assert.False(core.functions_Boolean(7, 0, 0, null, "other", null, null, null, 0, 662, 0, 0, 0, 0));
        }

        [Fact]
        public void DatetimeFunctionsBuildADateFromVariablesAndCheckDateText()
        {
            Declare(7004, 1, "year");
            Declare(7004, 2, "month");
            Declare(7004, 3, "day");
            Var("year", "Integer", 2024);
            Var("month", "Integer", 3);
            var day = Var("day", "Integer", 5);
            Var("due", "string", "2024-03-05");
            Var("note", "string", "soon");
            // Passes object IDs 1, 2 and 3 in the year, month and day slots, which the Declare
            // lines map to those variables; only 62 uses name.
            string Date(int id, string name = null) => core.functions_Datetime(id, 0, 0, null, 1, 2, 3, 0, null, name, null, null, null);

            Assert.Equal("2024-03-05", Date(3));
            day.IntegerValue = 30;
            FolioSql.UpdateToAppVariable("month", 2, App);
            // Day 30 in month 2 is not a date; ArgumentOutOfRangeException is what DateTime's
            // constructor throws for it.
            Assert.Throws<ArgumentOutOfRangeException>(() => Date(3));
            // 62 returns the text of a variable that reads as a date, and null for one that
            // doesn't.
            Assert.Equal("2024-03-05", Date(62, "due"));
            Assert.Null(Date(62, "note"));
        }

        [Fact]
        public void MathOperationsStoreTheirResultInTheNamedVariable()
        {
            core.mathOperation_integer(7, 2, (int)ProcedureTypes.INT_DIVIDE, "Integer", "q");
            Assert.Equal(3, Value("q"));
            // -7 MODULO 2 gives a non-negative 1, while REMAINDER keeps the dividend's sign and
            // gives -1.
            core.mathOperation_integer(-7, 2, (int)ProcedureTypes.MODULO, "Integer", "q");
            Assert.Equal(1, Value("q"));
            core.mathOperation_integer(-7, 2, (int)ProcedureTypes.REMAINDER, "Integer", "q");
            Assert.Equal(-1, Value("q"));
            // Assigning 9.6 to an Integer stores 10, so the value is rounded, not truncated.
            core.mathOperation_integer(9.6, 0, (int)ProcedureTypes.VARIABLE_ASSIGN, "Integer", "q");
            Assert.Equal(10, Value("q"));

            Var("a", "Integer", 4);
            // r must end with VariableTypeInteger 3, or Value could not read 0.5 from DoubleValue
            // two steps later.
            core.setFloatMathOperation2((int)VariableTypes.VTYPES.UInt32, (int)VariableTypes.VTYPES.FLOAT, "r", App, 0, 0, "published", "a", "2", (int)ProcedureTypes.VARIABLE_TIMES, "double");
            Assert.Equal(8, Value("r"));
            // 4 divided by the literal "8" gives 0.5, not 0, so the division is not integer
            // division.
            core.setFloatMathOperation2((int)VariableTypes.VTYPES.INT, (int)VariableTypes.VTYPES.FLOAT, "r", App, 0, 0, "published", "a", "8", (int)ProcedureTypes.VARIABLE_DIVIDE, "double");
            Assert.Equal(0.5, Value("r"));
            // 5000000000 exceeds the int range; the exact 5000000001 after adding 1 shows the long
            // value is kept whole.
            Var("big", "Integer", 5000000000L);
            core.setFloatMathOperation2((int)VariableTypes.VTYPES.FLOAT, (int)VariableTypes.VTYPES.LINT, "r", App, 0, 0, "published", "1", "big", (int)ProcedureTypes.VARIABLE_ADD, "double");
            Assert.Equal(5000000001d, Value("r"));

            int boolean = (int)VariableTypes.VTYPES.BOOLEAN, variable = (int)VariableTypes.VTYPES.VARIABLE;
            Var("on", "Boolean", true);
            Var("off", "Boolean", false);
            Assert.False(core.setMathOperationBoolean(boolean, boolean, "b", App, 0, 0, "published", "true", "false", (int)ProcedureTypes.BOOLEAN_AND, null));
            Assert.True(core.setMathOperationBoolean(boolean, boolean, "b", App, 0, 0, "published", "true", "false", (int)ProcedureTypes.BOOLEAN_OR, null));
            Assert.True(core.setMathOperationBoolean(variable, boolean, "b", App, 0, 0, "published", "on", "true", (int)ProcedureTypes.BOOLEAN_AND, null));
            Assert.False(core.setMathOperationBoolean(variable, variable, "b", App, 0, 0, "published", "on", "off", (int)ProcedureTypes.BOOLEAN_AND, null));

            // With 1 and 0, == and && fail, != XOR and NAND hold, NOR fails, and numerically <
            // fails while >= holds.
            Assert.Equal(new[] { false, true, true, true, false, false, false, true },
                new[] { "==", "!=", "XOR", "NAND", "NOR", "&&", "<", ">=" }.Select(op => core.BooleanComparison(1, 0, op)));
        }

        [Fact]
        public void ALogicOperationThatHoldsRunsItsProcedureAndMarksTheIfAsDone()
        {
            // ifIFEXECUTED is shared static state, so it is cleared before the test checks that
            // false conditions leave it alone.
            SharedDataStructures.ifIFEXECUTED = 0;
            core.logicOperation("!=", "a", "a", 11);
            core.logicOperation("||", "False", "false", 12);
            Assert.Empty(core.Queued);
            Assert.Equal(0, SharedDataStructures.ifIFEXECUTED);

            core.logicOperation("==", "a", "a", 13);
            // > on "10" and "9" holds, which an ordinal string comparison would not give, so these
            // operands compare as numbers. <= on 2 and 1 fails, so 16 is never queued.
            core.logicOperation(">", "10", "9", 14);
            core.logicOperation("Contains", "abc", "b", 15);
            core.logicOperation("<=", "2", "1", 16);
            Assert.Equal(new[] { 13, 14, 15 }, core.Queued);
            Assert.Equal(1, SharedDataStructures.ifIFEXECUTED);
        }

        [Fact]
        public void DictionaryFunctionsFindValuesKeysAndPositions()
        {
            SharedDataStructures.dictionaryList.Add(new Hashtable { { 1, "one" }, { 2, "two" }, { 3, "three" } });
            // The component finds its Hashtable by index in dictionaryList; the table's keys are
            // ints.
            SharedDataStructures.AppComponentsList.Add(new AppComponents { AppID = App, ComponentName = "numbers", ComponentType = "Dictionary", Integer1 = SharedDataStructures.dictionaryList.Count - 1 });
            Var("word", "string", "three");

            // 81 looks up a value by a literal key given as text ("2" finds the int key 2); 82
            // goes the other way, from the value in word to its key "3".
            Assert.Equal("two", Text(81, 51, string2: "2", string3: "numbers"));
            Assert.Equal("3", Text(82, 662, string2: "word", string3: "numbers"));
            // Hashtable order is not fixed, so the loop only checks that 83 and 84 agree at each
            // position, through 81.
            for (int i = 0; i < 3; i++)
                Assert.Equal(Text(84, 51, string2: i.ToString(), string3: "numbers"), Text(81, 51, string2: Text(83, 51, string2: i.ToString(), string3: "numbers"), string3: "numbers"));
            // Position 3 is past the three entries and key 4 is absent; both give the empty
            // string, not null.
            Assert.Equal("", Text(83, 51, string2: "3", string3: "numbers"));
            Assert.Equal("", Text(81, 51, string2: "4", string3: "numbers"));
        }

        [Theory]
        [InlineData(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D }, BaseCore.FileType.Image, "png")]
        [InlineData(new byte[] { 0x00, 0x00, 0x01, 0x00, 0x01 }, BaseCore.FileType.Icon, null)]
        [InlineData(new byte[] { 0xFF, 0xD8, 0xFF, 0xE0 }, BaseCore.FileType.Unknown, "jpg")]
        [InlineData(new byte[] { 0x00, 0x42, 0x4D, 0x00 }, BaseCore.FileType.Unknown, null)]
        [InlineData(new byte[] { 0x89, 0x50, 0x4E }, BaseCore.FileType.Unknown, null)]
        public void FileSignaturesGiveTheFileType(byte[] bytes, BaseCore.FileType type, string extension)
        {
            // The two helpers differ: the second case gives Icon with no extension, the fourth
            // gives Unknown with "jpg", and the first case cut to three bytes matches neither.
            Assert.Equal(type, BaseCore.GetFileType(bytes));
            Assert.Equal(extension, BaseCore.getTypeByStream(bytes));
        }
    }
}
