/*
 * Predicate methods on one shared instance. Each takes a single record and says whether it matches
 * values already stored in the instance's fields. The AppVariables tests compare VariableName with
 * one string field, in some cases also VariableTypeInteger with a fixed number, and AppID with
 * SharedDataStructures.publishedApID or RunningAppNumber. The ProcedurelinesClass tests need a
 * ProcedureID of -1, a fixed CommandID and an ObjectID equal to a numeric field. The rest test
 * FileService, AppRegistry, AppComponents and PictureBox items. No method writes a field, so once
 * its fields are assigned, one instance can serve several searches in turn; every signature fits
 * Predicate<T> or Func<T, bool>.
 */
using System;
using System.Windows.Forms;
using Folio.SharedDataStructure;

namespace Core
{
    //This class holds components that are shared between all coding apps
    // as well as components of a running app
    public partial class BaseCore : Folio.SharedDataStructure.BaseCoreCtlr
    {
        private sealed partial class VariableFilters
        {
            // The captured locals the filters below read.
            public string string1, string2, string3, string4, string5, variableValue, variableName, parent;
            /// <summary>
            /// Integer keys compared with ObjectID or AppID. An int field that was never assigned
            /// stays 0, so a filter run before its key is set does not fail; it looks for records
            /// whose ObjectID or AppID is 0.
            /// </summary>
            public int integer1, integer2, integer3, integer4, integer5, integer6;
            /// <summary>
            /// Numeric keys read only by MatchesProcedureLine1 (double2), MatchesProcedureLine13
            /// (double7) and MatchesProcedureLine23 (double1). ObjectID must equal them exactly,
            /// with no tolerance, so a key of 12.0000001 does not match an ObjectID of 12.
            /// </summary>
            public double double1, double2, double7;

            /// <summary>
            /// The filters in this class all close over fields of the same VariableFilters instance (string1 to
            /// string5, integer1 to integer6, double1, double2, double7, variableValue,
            /// variableName, parent). Each field must be set before the filter runs, because each
            /// comparison reads the field's value at the moment it is called, not when the filter
            /// was created. The AppVariables filters that test AppID also read
            /// SharedDataStructures.publishedApID at call time, so changing the published app
            /// between setting up a filter and running it changes what it finds. String tests use
            /// ==, so names match exactly, with case, and a null name matches only a null
            /// VariableName.
            /// </summary>
            internal bool MatchesTypedVariable1(AppVariables x)
            {
                // Example: with string2 "Total" and publishedApID 4, a variable {VariableName
                // "Total", VariableTypeInteger 2, AppID 4} matches. The same variable with AppID
                // 3, or with type 1, does not.
                return x.VariableName == string2 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            /// <summary>
            /// For every input this returns the same result as MatchesTypedVariable1: same name
            /// field, same type number 2, same app test.
            /// </summary>
            internal bool MatchesTypedVariable2(AppVariables x)
            {
                return x.VariableName == string2 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            /// <summary>
            /// Same shape with type number 1. A variable named string2 with VariableTypeInteger 2
            /// is rejected here but accepted by MatchesTypedVariable1, so the two split one name by
            /// its type.
            /// </summary>
            internal bool MatchesTypedVariable3(AppVariables x)
            {
                return x.VariableName == string2 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable4(AppVariables x)
            {
                // Keys on string3 rather than string2, so string3 must be assigned for this search
                // even if string2 already holds the wanted name.
                return x.VariableName == string3 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable5(AppVariables x)
            {
                return x.VariableName == string2 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable6(AppVariables x)
            {
                return x.VariableName == string3 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable7(AppVariables x)
            {
                // Keys on string1 with type 2; string1 is left unchanged by the string2 and
                // string3 searches above.
                return x.VariableName == string1 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable8(AppVariables x)
            {
                return x.VariableName == string2 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable9(AppVariables x)
            {
                return x.VariableName == string2 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable10(AppVariables x)
            {
                // The only filter in this stretch keyed on string4. string4 is also read as a
                // number by MatchesProcedureLine12 and as a name prefix by
                // MatchesReaderCommandComponent, so one assignment feeds all three.
                return x.VariableName == string4 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable11(AppVariables x)
            {
                return x.VariableName == string2 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            /// <summary>
            /// Every procedure-line filter requires ProcedureID -1, so a line with any other
            /// ProcedureID never matches, even with the right command and object. Example: with
            /// double2 = 12, {ProcedureID -1, CommandID 7004, ObjectID 12} matches and {ProcedureID
            /// 3, CommandID 7004, ObjectID 12} does not.
            /// </summary>
            internal bool MatchesProcedureLine1(ProcedurelinesClass x)
            {
                return x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == double2;
            }

            internal bool MatchesTypedVariable12(AppVariables x)
            {
                // The name searched for is whatever text is stored in variableValue, not in
                // variableName. That field must therefore hold a variable name when this filter
                // runs.
                return x.VariableName == variableValue && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable13(AppVariables x)
            {
                return x.VariableName == string3 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable14(AppVariables x)
            {
                // The first filter keyed on string5. An unassigned string5 is null and so matches
                // only variables whose VariableName is null.
                return x.VariableName == string5 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            /// <summary>
            /// integer1 is also the AppID key for MatchesApp1, MatchesApp2 and MatchesCodingApp.
            /// Setting it for this command-9050 search changes what those three find, and the
            /// reverse.
            /// </summary>
            internal bool MatchesProcedureLine2(ProcedurelinesClass x)
            {
                return x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == integer1;
            }

            /// <summary>
            /// Has no VariableTypeInteger test, so it accepts a variable of any type. If the
            /// published app holds the same name under type 1 and type 2, a first-match search
            /// returns whichever comes first in the list.
            /// </summary>
            internal bool MatchesNamedVariable1(AppVariables x)
            {
                return x.VariableName == string1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable15(AppVariables x)
            {
                // Differs from MatchesNamedVariable1 only by also requiring type 2, so its matches
                // are a subset of that filter's matches for the same string1.
                return x.VariableName == string1 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable16(AppVariables x)
            {
                return x.VariableName == string1 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable17(AppVariables x)
            {
                return x.VariableName == string2 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesProcedureLine3(ProcedurelinesClass x)
            {
                // ObjectID is compared with integer3, which only MatchesProcedureLine3 and
                // MatchesProcedureLine9 read; both test command 7004.
                return x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer3;
            }

            internal bool MatchesTypedVariable18(AppVariables x)
            {
                return x.VariableName == variableValue && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable19(AppVariables x)
            {
                return x.VariableName == string1 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            /// <summary>
            /// Limits the FileService entry to the published app; MatchesFileService3 and
            /// MatchesFileService4 apply the same two conditions.
            /// </summary>
            internal bool MatchesFileService1(FileService x)
            {
                return x.VariableName == string2 && x.AppID == SharedDataStructures.publishedApID;
            }

            /// <summary>
            /// Unlike the other FileService tests, this one has no AppID condition. An entry named
            /// string2 under any app matches, so the first hit can belong to an app other than the
            /// published one.
            /// </summary>
            internal bool MatchesFileService2(FileService x)
            {
                return x.VariableName == string2;
            }

            internal bool MatchesNamedVariable2(AppVariables x)
            {
                // The only filter keyed on variableName. Names held in string1 to string5 have no
                // effect here.
                return x.VariableName == variableName && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesFileService3(FileService x)
            {
                return x.VariableName == string2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesFileService4(FileService x)
            {
                return x.VariableName == string2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesNamedVariable3(AppVariables x)
            {
                // Name-only test on string3; MatchesTypedVariable20 and MatchesTypedVariable21
                // narrow the same name to type 2 and type 1.
                return x.VariableName == string3 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable20(AppVariables x)
            {
                return x.VariableName == string3 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable21(AppVariables x)
            {
                return x.VariableName == string3 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesProcedureLine4(ProcedurelinesClass x)
            {
                // MatchesProcedureLine4 to 8 share integer6 and differ only in CommandID (6001,
                // 6003, 9004, 6004, 8301). One assignment of integer6 serves a series of lookups
                // for the same object across those commands.
                return x.ProcedureID == -1 && x.CommandID == 6001 && x.ObjectID == integer6;
            }

            internal bool MatchesProcedureLine5(ProcedurelinesClass x)
            {
                return x.ProcedureID == -1 && x.CommandID == 6003 && x.ObjectID == integer6;
            }

            internal bool MatchesProcedureLine6(ProcedurelinesClass x)
            {
                return x.ProcedureID == -1 && x.CommandID == 9004 && x.ObjectID == integer6;
            }

            internal bool MatchesProcedureLine7(ProcedurelinesClass x)
            {
                return x.ProcedureID == -1 && x.CommandID == 6004 && x.ObjectID == integer6;
            }

            internal bool MatchesProcedureLine8(ProcedurelinesClass x)
            {
                // Command 8301 is also tested by MatchesProcedureLine11, but that filter takes its
                // object from integer2, so the two can target different objects.
                return x.ProcedureID == -1 && x.CommandID == 8301 && x.ObjectID == integer6;
            }

            internal bool MatchesApp1(AppRegistry n)
            {
                // Tests only AppID, so an entry of any AppType matches. MatchesApp2 applies the
                // same test.
                return n.AppID == integer1;
            }

            internal bool MatchesApp2(AppRegistry x)
            {
                return x.AppID == integer1;
            }

            internal bool MatchesCodingApp(AppRegistry x)
            {
                // Needs both AppType equal to SharedDataStructures.ifCoding, read at call time,
                // and AppID equal to integer1. An entry with the right ID but another AppType does
                // not match.
                return x.AppType == SharedDataStructures.ifCoding && x.AppID == integer1;
            }

            internal bool MatchesTypedVariable22(AppVariables x)
            {
                return x.VariableName == string1 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesRunningVariable(AppVariables x)
            {
                // Uses SharedDataStructures.RunningAppNumber instead of publishedApID. Example:
                // with publishedApID 5 and RunningAppNumber 8, a variable named string2 with AppID
                // 8 matches here but not in MatchesNamedVariable4.
                return x.VariableName == string2 && x.AppID == SharedDataStructures.RunningAppNumber;
            }

            internal bool MatchesTypedVariable23(AppVariables x)
            {
                return x.VariableName == string1 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesRunningTypedVariable(AppVariables x)
            {
                // Narrows MatchesRunningVariable to type 2, still in the running app rather than
                // the published one.
                return x.VariableName == string2 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.RunningAppNumber;
            }

            internal bool MatchesTypedVariable24(AppVariables x)
            {
                return x.VariableName == string2 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable25(AppVariables x)
            {
                return x.VariableName == string2 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable26(AppVariables x)
            {
                return x.VariableName == string4 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesNamedVariable4(AppVariables x)
            {
                // The published-app counterpart of MatchesRunningVariable: same name field,
                // different app number.
                return x.VariableName == string2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable27(AppVariables x)
            {
                return x.VariableName == string2 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable28(AppVariables x)
            {
                return x.VariableName == string2 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesProcedureLine9(ProcedurelinesClass x)
            {
                return x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer3;
            }

            internal bool MatchesProcedureLine10(ProcedurelinesClass x)
            {
                // integer4 keys the 7004, 7005, 7006 and 7007 filters in MatchesProcedureLine10,
                // 15, 16, 17, 20, 21 and 29 to 33. One value therefore addresses the same object
                // under each of those commands.
                return x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer4;
            }

            internal bool MatchesNamedVariable5(AppVariables x)
            {
                // Name-only test on string4. A variable of any type named string4 in the published
                // app matches.
                return x.VariableName == string4 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesProcedureLine11(ProcedurelinesClass x)
            {
                // integer2 is read only here. It must be set before this runs, or the search looks
                // for ObjectID 0.
                return x.ProcedureID == -1 && x.CommandID == 8301 && x.ObjectID == integer2;
            }

            internal bool MatchesTypedVariable29(AppVariables x)
            {
                return x.VariableName == string1 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable30(AppVariables x)
            {
                return x.VariableName == string2 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable31(AppVariables x)
            {
                return x.VariableName == string2 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            /// <summary>
            /// string4 is converted only for lines that already have ProcedureID -1 and CommandID
            /// 9100, because &amp;&amp; stops at the first false. Convert.ToInt32 gives 0 for a
            /// null string and throws FormatException for non-numeric text, or OverflowException
            /// beyond the Int32 range, and that exception ends the search. Example: string4 "42"
            /// matches a line with ObjectID 42.
            /// </summary>
            internal bool MatchesProcedureLine12(ProcedurelinesClass x)
            {
                return x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == Convert.ToInt32(string4);
            }

            internal bool MatchesTypedVariable32(AppVariables x)
            {
                return x.VariableName == string5 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable33(AppVariables x)
            {
                return x.VariableName == string1 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable34(AppVariables x)
            {
                return x.VariableName == string2 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable35(AppVariables x)
            {
                return x.VariableName == string3 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            /// <summary>
            /// Same command number as MatchesProcedureLine12, but the object key comes from double7
            /// directly, with no parsing and no exception from bad text.
            /// </summary>
            internal bool MatchesProcedureLine13(ProcedurelinesClass x)
            {
                return x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == double7;
            }

            internal bool MatchesProcedureLine14(ProcedurelinesClass x)
            {
                return x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5;
            }

            internal bool MatchesTypedVariable36(AppVariables x)
            {
                return x.VariableName == variableValue && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            /// <summary>
            /// The expected name is built by appending the literal "Command" to string4 on every
            /// call: string4 "Save" looks for "SaveCommand". A null string4 concatenates to
            /// "Command" alone. ComponentType must equal "Reader" exactly, case included.
            /// </summary>
            internal bool MatchesReaderCommandComponent(AppComponents x)
            {
                return x.ComponentType == "Reader" && x.ComponentName == string4 + "Command" && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable37(AppVariables x)
            {
                return x.VariableName == string2 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesProcedureLine15(ProcedurelinesClass x)
            {
                return x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer4;
            }

            internal bool MatchesTypedVariable38(AppVariables x)
            {
                return x.VariableName == variableValue && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesProcedureLine16(ProcedurelinesClass x)
            {
                // Same object key as MatchesProcedureLine15 but command 7005. The same integer4
                // can therefore find one object's 7004 line and its 7005 line in turn.
                return x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == integer4;
            }

            internal bool MatchesTypedVariable39(AppVariables x)
            {
                return x.VariableName == variableValue && x.VariableTypeInteger == 2 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesProcedureLine17(ProcedurelinesClass x)
            {
                // Command 7006 with integer4; the type-3 variable filter that follows is keyed on
                // variableValue, so that field needs the matching name before it runs.
                return x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == integer4;
            }

            internal bool MatchesTypedVariable40(AppVariables x)
            {
                // Type number 3 appears only here and in MatchesTypedVariable46, 77 and 84, so a
                // type-1 or type-2 variable of the same name is not returned.
                return x.VariableName == variableValue && x.VariableTypeInteger == 3 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable41(AppVariables x)
            {
                return x.VariableName == string3 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesProcedureLine18(ProcedurelinesClass x)
            {
                // integer5 keys the same command numbers as integer4, in MatchesProcedureLine14,
                // 18, 19, 22, 24 to 28 and 34. Keeping the two fields separate lets two objects be
                // searched without reassigning either key.
                return x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5;
            }

            internal bool MatchesTypedVariable42(AppVariables x)
            {
                return x.VariableName == variableValue && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesProcedureLine19(ProcedurelinesClass x)
            {
                // Command 7005 for integer5's object. Lines for command 7004 or 7006 with the same
                // ObjectID are rejected.
                return x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == integer5;
            }

            internal bool MatchesTypedVariable43(AppVariables x)
            {
                // Type 2 with the name taken from variableValue. variableValue must hold the name,
                // not a value, when this runs.
                return x.VariableName == variableValue && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable44(AppVariables x)
            {
                return x.VariableName == string2 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesProcedureLine20(ProcedurelinesClass x)
            {
                return x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer4;
            }

            internal bool MatchesTypedVariable45(AppVariables x)
            {
                return x.VariableName == variableValue && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesProcedureLine21(ProcedurelinesClass x)
            {
                return x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == integer4;
            }

            internal bool MatchesTypedVariable46(AppVariables x)
            {
                return x.VariableName == variableValue && x.VariableTypeInteger == 3 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable47(AppVariables x)
            {
                // Keys on string3 with type 1. The next procedure filter switches back to
                // integer5, so string3 and integer5 can be set together once.
                return x.VariableName == string3 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesProcedureLine22(ProcedurelinesClass x)
            {
                return x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5;
            }

            internal bool MatchesTypedVariable48(AppVariables x)
            {
                return x.VariableName == variableValue && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable49(AppVariables x)
            {
                return x.VariableName == string3 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesNamedVariable6(AppVariables x)
            {
                // From here, each of string1, string2, string3 and string5 has a triple of
                // filters: name only, type 2, type 1. A variable of type 3 or 5 named string1
                // passes MatchesNamedVariable6 but neither of the typed filters that follow.
                return x.VariableName == string1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable50(AppVariables x)
            {
                return x.VariableName == string1 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable51(AppVariables x)
            {
                return x.VariableName == string1 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesNamedVariable7(AppVariables x)
            {
                return x.VariableName == string2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable52(AppVariables x)
            {
                return x.VariableName == string2 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable53(AppVariables x)
            {
                return x.VariableName == string2 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesNamedVariable8(AppVariables x)
            {
                return x.VariableName == string3 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable54(AppVariables x)
            {
                return x.VariableName == string3 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable55(AppVariables x)
            {
                return x.VariableName == string3 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesNamedVariable9(AppVariables x)
            {
                return x.VariableName == string5 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable56(AppVariables x)
            {
                // Type-2 member of the string5 triple. With string5 unassigned it matches only a
                // null VariableName, whatever the type.
                return x.VariableName == string5 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable57(AppVariables x)
            {
                return x.VariableName == string5 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesNamedVariable10(AppVariables x)
            {
                // Starts a second run of the same four triples, with identical conditions to those
                // just above.
                return x.VariableName == string1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable58(AppVariables x)
            {
                return x.VariableName == string1 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable59(AppVariables x)
            {
                return x.VariableName == string1 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesNamedVariable11(AppVariables x)
            {
                return x.VariableName == string2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable60(AppVariables x)
            {
                return x.VariableName == string2 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable61(AppVariables x)
            {
                return x.VariableName == string2 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesNamedVariable12(AppVariables x)
            {
                return x.VariableName == string3 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable62(AppVariables x)
            {
                return x.VariableName == string3 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable63(AppVariables x)
            {
                return x.VariableName == string3 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesNamedVariable13(AppVariables x)
            {
                return x.VariableName == string5 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable64(AppVariables x)
            {
                return x.VariableName == string5 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable65(AppVariables x)
            {
                return x.VariableName == string5 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable66(AppVariables x)
            {
                return x.VariableName == string1 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable67(AppVariables x)
            {
                return x.VariableName == string3 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesProcedureLine23(ProcedurelinesClass x)
            {
                // The object key here is double1. It is read only by this filter, so setting
                // integer keys has no effect on it.
                return x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == double1;
            }

            internal bool MatchesTypedVariable68(AppVariables x)
            {
                return x.VariableName == string1 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesNamedVariable14(AppVariables x)
            {
                return x.VariableName == string2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable69(AppVariables x)
            {
                return x.VariableName == string2 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable70(AppVariables x)
            {
                return x.VariableName == string2 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesPictureBox(PictureBox x)
            {
                // Each box is tested by converting Tag with ToString and AccessibleName with
                // Convert.ToInt32. A null Tag throws NullReferenceException. A null AccessibleName
                // converts to 0 and matches only when publishedApID is 0, and non-numeric text
                // throws FormatException. AccessibleName is parsed only for boxes whose Tag text
                // equals parent. Example: Tag "Panel1", AccessibleName "5", parent "Panel1" and
                // publishedApID 5 gives true.
                return x.Tag.ToString() == parent && Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID;
            }

            internal bool MatchesNamedVariable15(AppVariables x)
            {
                // Name-only test on string5, the same condition as MatchesNamedVariable9, 13 and
                // 17.
                return x.VariableName == string5 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesProcedureLine24(ProcedurelinesClass x)
            {
                return x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5;
            }

            internal bool MatchesTypedVariable71(AppVariables x)
            {
                return x.VariableName == variableValue && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesProcedureLine25(ProcedurelinesClass x)
            {
                return x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5;
            }

            internal bool MatchesTypedVariable72(AppVariables x)
            {
                return x.VariableName == variableValue && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable73(AppVariables x)
            {
                return x.VariableName == string3 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable74(AppVariables x)
            {
                return x.VariableName == string3 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesProcedureLine26(ProcedurelinesClass x)
            {
                return x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == integer5;
            }

            internal bool MatchesTypedVariable75(AppVariables x)
            {
                return x.VariableName == variableValue && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesProcedureLine27(ProcedurelinesClass x)
            {
                // Command 7007 appears only here, with integer5, and in MatchesProcedureLine29,
                // with integer4.
                return x.ProcedureID == -1 && x.CommandID == 7007 && x.ObjectID == integer5;
            }

            internal bool MatchesTypedVariable76(AppVariables x)
            {
                // Type number 5 appears only here and in MatchesTypedVariable80. A variable of the
                // same name with another type falls through to the other filters.
                return x.VariableName == string3 && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesProcedureLine28(ProcedurelinesClass x)
            {
                return x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == integer5;
            }

            internal bool MatchesTypedVariable77(AppVariables x)
            {
                // Type-3 filter keyed on string3 rather than variableValue, unlike
                // MatchesTypedVariable40 and 46.
                return x.VariableName == string3 && x.VariableTypeInteger == 3 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesNamedVariable16(AppVariables x)
            {
                return x.VariableName == string2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable78(AppVariables x)
            {
                return x.VariableName == string2 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesTypedVariable79(AppVariables x)
            {
                return x.VariableName == string2 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesProcedureLine29(ProcedurelinesClass x)
            {
                return x.ProcedureID == -1 && x.CommandID == 7007 && x.ObjectID == integer4;
            }

            internal bool MatchesTypedVariable80(AppVariables x)
            {
                // Type 5 keyed on string2. It shares its name field with the type-1, type-2 and
                // name-only string2 filters, so the type number alone decides which of them
                // accepts a given variable.
                return x.VariableName == string2 && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesProcedureLine30(ProcedurelinesClass x)
            {
                return x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer4;
            }

            internal bool MatchesTypedVariable81(AppVariables x)
            {
                return x.VariableName == variableValue && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesProcedureLine31(ProcedurelinesClass x)
            {
                return x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer4;
            }

            internal bool MatchesTypedVariable82(AppVariables x)
            {
                return x.VariableName == variableValue && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesProcedureLine32(ProcedurelinesClass x)
            {
                return x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == integer4;
            }

            internal bool MatchesTypedVariable83(AppVariables x)
            {
                return x.VariableName == variableValue && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesProcedureLine33(ProcedurelinesClass x)
            {
                return x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == integer4;
            }

            internal bool MatchesTypedVariable84(AppVariables x)
            {
                // The conditions appear in a different order from the other filters, but the
                // result is the same. Because && stops at the first false, a name mismatch skips
                // the remaining checks either way.
                return x.VariableName == string2 && x.AppID == SharedDataStructures.publishedApID && x.VariableTypeInteger == 3;
            }

            internal bool MatchesNamedVariable17(AppVariables x)
            {
                return x.VariableName == string5 && x.AppID == SharedDataStructures.publishedApID;
            }

            internal bool MatchesProcedureLine34(ProcedurelinesClass x)
            {
                // Command 7004 with integer5, as in MatchesProcedureLine14, 18, 22, 24 and 25.
                // Each returns the same result for the same line, so any of them can serve.
                return x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5;
            }
        }
    }
}
