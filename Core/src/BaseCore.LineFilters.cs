/*
 * Defines the matching rules that select procedure lines, app variables, app components and SQL
 * query records for the line being handled. A ProcedureScope carries values shared across the
 * handled procedure, and a LineFilters instance carries the values of one line plus a link to that
 * scope. Every predicate is an instance method that reads those fields, along with the static
 * SharedDataStructures.publishedApID and user_id, at the moment it is called. The caller must
 * therefore assign them before passing a predicate to a query, and any change between two queries
 * changes what matches. Each procedure-line predicate requires ProcedureID -1 plus one command ID
 * on one object, and each name test uses ordinal, case-sensitive string equality.
 */
using Folio.SharedDataStructure;

namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {
        /// <summary>The method-level locals of HandleProcedure that LineFilters reads through scope, set anew for each line.</summary>
        private sealed class ProcedureScope
        {
            /// <summary>
            /// commandID feeds DeclarationOfScopeCommandIDOfObjectID, procedureID gates the three
            /// AtStart component predicates, and ObjectID is compared with a component's Double5.
            /// All are read through the scope link at call time, so reassigning them affects every
            /// LineFilters instance that points to this object.
            /// </summary>
            public int commandID, procedureID, ObjectID, variableTypeNumber;
            /// <summary>
            /// Compared with SQLConstruction.LeftValue by the WithScopeLeftvalue predicates. A null
            /// here matches only records whose LeftValue is also null.
            /// </summary>
            public string leftvalue;
        }

        private sealed partial class LineFilters
        {
            // The per-line locals of HandleProcedure the predicates below read, and the link to its method-level ones.
            public ProcedureScope scope;
            /// <summary>
            /// Integer IDs of the current line. An unassigned field keeps the default 0, so a
            /// predicate that uses it selects lines whose ObjectID is 0 rather than selecting
            /// nothing. Most predicates key on newObjectID, while newInteger2 to newInteger7 each
            /// serve a smaller group; for example, newInteger5 backs commands 1235, 6001, 6003 and
            /// 7001 to 7006.
            /// </summary>
            public int newObjectID, newInteger2, newInteger3, newInteger4, newInteger5, newInteger6, newInteger7, newCalledProcedureID;
            /// <summary>
            /// newObjectNameResolved is matched against VariableName, ComponentName, String2 and
            /// queryName, while newString4 is matched only against VariableName. Left unassigned
            /// they are null, and because string == treats two nulls as equal, a null name matches
            /// records whose name is also null.
            /// </summary>
            public string newObjectNameResolved, newString4;
            /// <summary>
            /// These doubles are compared directly with ProcedurelinesClass.ObjectID, and the
            /// equality is exact. With an ObjectID of 12, a value of 12.0 matches, but 12.0000001
            /// left over from arithmetic does not, so these fields must hold the ID without
            /// rounding error.
            /// </summary>
            public double newDouble1, newDouble2, newDouble3, newDouble4, newDouble5;

            /// <summary>
            /// The tests run left to right and stop at the first false one, so a line whose
            /// ProcedureID is not -1 is rejected before its command is checked. Example: with
            /// newObjectID 12, the line (ProcedureID -1, CommandID 7004, ObjectID 12) matches,
            /// while (3, 7004, 12) and (-1, 7005, 12) do not.
            /// </summary>
            internal bool Declaration7004OfObjectID(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newObjectID;
            /// <summary>
            /// Selects by the numeric type code only. VariableType is not compared, so any variable
            /// with code 1, this name and the published app's ID matches whatever its type text
            /// says.
            /// </summary>
            internal bool VariableOfTypeCode1NamedObjectNameResolved(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            /// <summary>
            /// ComponentType must equal the text exactly. A component typed "dictionary" in lower
            /// case, or "Dictionary " with a trailing space, is skipped even when its name and app
            /// match.
            /// </summary>
            internal bool DictionaryComponentNamedObjectNameResolved(AppComponents x) => x.ComponentName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Dictionary";
            /// <summary>
            /// Uses newDouble1 instead of newObjectID as the object key, so the same command can be
            /// matched on an object whose ID was carried as a double. Declaration7004OfDouble1Copy2
            /// and Declaration7004OfDouble1Copy3 apply the identical test.
            /// </summary>
            internal bool Declaration7004OfDouble1(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newDouble1;
            /// <summary>
            /// Same shape as Declaration7004OfDouble1, but with command 7005 and newDouble2. A predicate can only ever
            /// match one command ID, so lines of neighbouring commands on the same object stay out
            /// of the result.
            /// </summary>
            internal bool Declaration7005OfDouble2(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == newDouble2;
            /// <summary>
            /// Command 1235 on newInteger5. A 1235 line keyed on the value in newObjectID is not
            /// found unless the two fields hold the same value.
            /// </summary>
            internal bool Declaration1235OfInteger5(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 1235 && x.ObjectID == newInteger5;
            /// <summary>
            /// Command 9123 on newInteger7. The Copy2 to Copy4 versions further down apply the same
            /// test, so any of them returns the same lines for the same newInteger7.
            /// </summary>
            internal bool Declaration9123OfInteger7(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9123 && x.ObjectID == newInteger7;
            /// <summary>
            /// Command 8301 on newObjectID; Declaration8301OfObjectIDCopy2 matches the same lines.
            /// </summary>
            internal bool Declaration8301OfObjectID(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 8301 && x.ObjectID == newObjectID;
            /// <summary>
            /// VariableType must equal "VideoList" exactly, and VariableTypeInteger is not checked.
            /// The key is the name, not an object ID, so two variables of this type with the same
            /// name in the published app both match.
            /// </summary>
            internal bool VideoListVariableNamedObjectNameResolved(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "VideoList" && x.AppID == SharedDataStructures.publishedApID;
            /// <summary>
            /// Same test as VideoListVariableNamedObjectNameResolved, as are Copy3 and Copy4 below.
            /// All of them return the same matches for the same newObjectNameResolved.
            /// </summary>
            internal bool VideoListVariableNamedObjectNameResolvedCopy2(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "VideoList" && x.AppID == SharedDataStructures.publishedApID;
            internal bool Declaration8301OfObjectIDCopy2(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 8301 && x.ObjectID == newObjectID;
            internal bool VideoListVariableNamedObjectNameResolvedCopy3(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "VideoList" && x.AppID == SharedDataStructures.publishedApID;
            internal bool VideoListVariableNamedObjectNameResolvedCopy4(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "VideoList" && x.AppID == SharedDataStructures.publishedApID;
            /// <summary>
            /// Selects BitmapList variables by name. "BitmapList" and "Bitmap" are different
            /// strings under ==, so this never returns a plain Bitmap variable, and the Bitmap
            /// predicates never return a BitmapList one.
            /// </summary>
            internal bool BitmapListVariableNamedObjectNameResolved(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "BitmapList" && x.AppID == SharedDataStructures.publishedApID;
            internal bool BitmapListVariableNamedObjectNameResolvedCopy2(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "BitmapList" && x.AppID == SharedDataStructures.publishedApID;
            /// <summary>
            /// Command 8501 on newObjectID; Copy2 to Copy6 of this predicate apply the same test.
            /// </summary>
            internal bool Declaration8501OfObjectID(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 8501 && x.ObjectID == newObjectID;
            /// <summary>
            /// Command 7004 keyed on newDouble5, newDouble3 and newDouble4 follows. Each predicate
            /// reads only its own field, so assigning newDouble3 leaves the result of the
            /// newDouble5 predicate unchanged.
            /// </summary>
            internal bool Declaration7004OfDouble5(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newDouble5;
            internal bool Declaration7004OfDouble3(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newDouble3;
            internal bool Declaration7004OfDouble4(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newDouble4;
            internal bool BitmapListVariableNamedObjectNameResolvedCopy3(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "BitmapList" && x.AppID == SharedDataStructures.publishedApID;
            internal bool BitmapListVariableNamedObjectNameResolvedCopy4(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "BitmapList" && x.AppID == SharedDataStructures.publishedApID;
            internal bool Declaration7004OfDouble1Copy2(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newDouble1;
            /// <summary>
            /// Commands 7006 and 7004 on the same newDouble2 form a pair here, and the pattern
            /// repeats for newDouble3, newDouble4 and newDouble5. A line carries one CommandID, so
            /// no line is returned by both predicates of a pair, and a caller that needs both must
            /// run two queries.
            /// </summary>
            internal bool Declaration7006OfDouble2(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == newDouble2;
            internal bool Declaration7004OfDouble2(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newDouble2;
            internal bool Declaration7006OfDouble3(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == newDouble3;
            internal bool Declaration7004OfDouble3Copy2(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newDouble3;
            internal bool Declaration7006OfDouble4(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == newDouble4;
            internal bool Declaration7004OfDouble4Copy2(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newDouble4;
            internal bool Declaration7006OfDouble5(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == newDouble5;
            internal bool Declaration7004OfDouble5Copy2(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newDouble5;
            /// <summary>
            /// Keyed on newString4 instead of newObjectNameResolved, so it finds a Bitmap variable
            /// named by a second value of the line. The two names can point to different variables
            /// within the same run of queries.
            /// </summary>
            internal bool BitmapVariableNamedString4(AppVariables x) => x.VariableName == newString4 && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool Declaration8501OfObjectIDCopy2(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 8501 && x.ObjectID == newObjectID;
            internal bool BitmapListVariableNamedObjectNameResolvedCopy5(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "BitmapList" && x.AppID == SharedDataStructures.publishedApID;
            internal bool BitmapListVariableNamedObjectNameResolvedCopy6(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "BitmapList" && x.AppID == SharedDataStructures.publishedApID;
            internal bool Declaration7004OfDouble5Copy3(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newDouble5;
            /// <summary>
            /// This is the 7006 and 7004 pair on newDouble1. From here the pairs repeat for
            /// newDouble2, newDouble3 and newDouble4, with the same tests as the earlier ones.
            /// </summary>
            internal bool Declaration7006OfDouble1(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == newDouble1;
            internal bool Declaration7004OfDouble1Copy3(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newDouble1;
            internal bool Declaration7006OfDouble2Copy2(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == newDouble2;
            internal bool Declaration7004OfDouble2Copy2(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newDouble2;
            internal bool Declaration7006OfDouble3Copy2(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == newDouble3;
            internal bool Declaration7004OfDouble3Copy3(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newDouble3;
            /// <summary>
            /// Matched by newString4 with integer type code 1. VariableOfTypeCode1NamedString4Copy2 repeats this rule.
            /// </summary>
            internal bool VariableOfTypeCode1NamedString4(AppVariables x) => x.VariableName == newString4 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            internal bool Declaration7006OfDouble4Copy2(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == newDouble4;
            internal bool Declaration7004OfDouble4Copy3(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newDouble4;
            internal bool BitmapVariableNamedString4Copy2(AppVariables x) => x.VariableName == newString4 && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool Declaration8501OfObjectIDCopy3(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 8501 && x.ObjectID == newObjectID;
            internal bool BitmapListVariableNamedObjectNameResolvedCopy7(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "BitmapList" && x.AppID == SharedDataStructures.publishedApID;
            internal bool BitmapListVariableNamedObjectNameResolvedCopy8(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "BitmapList" && x.AppID == SharedDataStructures.publishedApID;
            internal bool Declaration8501OfObjectIDCopy4(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 8501 && x.ObjectID == newObjectID;
            internal bool Declaration8501OfObjectIDCopy5(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 8501 && x.ObjectID == newObjectID;
            internal bool Declaration8501OfObjectIDCopy6(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 8501 && x.ObjectID == newObjectID;
            /// <summary>
            /// Command 6003 on newInteger5; Declaration6003OfInteger5Copy2 gives the same result.
            /// </summary>
            internal bool Declaration6003OfInteger5(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 6003 && x.ObjectID == newInteger5;
            /// <summary>
            /// Command 6001 on the same newInteger5. With one value assigned, the 6001 and 6003
            /// predicates select disjoint sets of lines for that object.
            /// </summary>
            internal bool Declaration6001OfInteger5(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 6001 && x.ObjectID == newInteger5;
            /// <summary>
            /// Command 1117 on newDouble1. Declaration1117OfObjectID uses the same command on newObjectID.
            /// </summary>
            internal bool Declaration1117OfDouble1(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 1117 && x.ObjectID == newDouble1;
            /// <summary>
            /// Commands 7004 and 7005 on newInteger4 are split between this predicate and
            /// Declaration7005OfInteger4, and neither returns the other's lines.
            /// </summary>
            internal bool Declaration7004OfInteger4(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newInteger4;
            /// <summary>
            /// Keys on the variable's ObjectID against newInteger2 rather than on a name, and
            /// requires both the code 5 and the text "Boolean". A row whose code is 5 but whose
            /// VariableType is "boolean" or any other spelling fails, because both tests must hold.
            /// </summary>
            internal bool BooleanVariableOfTypeCode5OfObjectInteger2(AppVariables x) => x.ObjectID == newInteger2 && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID && x.VariableType == "Boolean";
            /// <summary>
            /// The command ID comes from scope.commandID and is read each time the predicate runs, so
            /// changing scope between two queries changes which lines match.
            /// </summary>
            internal bool DeclarationOfScopeCommandIDOfObjectID(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == scope.commandID && x.ObjectID == newObjectID;
            /// <summary>
            /// Command 7004 on newInteger3; Copy2 and Copy3 apply the identical test.
            /// </summary>
            internal bool Declaration7004OfInteger3(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newInteger3;
            internal bool Declaration7004OfInteger3Copy2(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newInteger3;
            /// <summary>
            /// Command 7004 on newInteger7, the same field the 9123 predicates use, so one
            /// assignment of newInteger7 serves both commands.
            /// </summary>
            internal bool Declaration7004OfInteger7(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newInteger7;
            internal bool Declaration1117OfObjectID(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 1117 && x.ObjectID == newObjectID;
            internal bool Declaration7004OfInteger3Copy3(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newInteger3;
            /// <summary>
            /// Command 9100 on newObjectID. Copy2 to Copy12 below apply the same test, and
            /// Declaration9100OfInteger2 is the only 9100 predicate keyed on a different field.
            /// </summary>
            internal bool Declaration9100OfObjectID(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newObjectID;
            /// <summary>
            /// Selects type code 6 by name. Like the code 1 and code 8 predicates, it ignores the
            /// VariableType text.
            /// </summary>
            internal bool VariableOfTypeCode6NamedObjectNameResolved(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableTypeInteger == 6 && x.AppID == SharedDataStructures.publishedApID;
            internal bool Declaration9100OfObjectIDCopy2(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newObjectID;
            /// <summary>
            /// Selects Bitmap variables by name in the published app. Copy2 to Copy23 of this
            /// predicate, spread through the rest of the class, apply the same test.
            /// </summary>
            internal bool BitmapVariableNamedObjectNameResolved(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool BitmapVariableNamedObjectNameResolvedCopy2(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool BitmapVariableNamedObjectNameResolvedCopy3(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool Declaration9100OfObjectIDCopy3(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newObjectID;
            internal bool BitmapVariableNamedObjectNameResolvedCopy4(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool BitmapVariableNamedObjectNameResolvedCopy5(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool BitmapVariableNamedObjectNameResolvedCopy6(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool BitmapVariableNamedObjectNameResolvedCopy7(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool Declaration9100OfObjectIDCopy4(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newObjectID;
            /// <summary>
            /// Command 9050 is matched on newInteger6 here, but on newDouble3 in Declaration9050OfDouble3 to Declaration9050OfDouble3Copy3, so
            /// which object counts depends on the predicate chosen.
            /// </summary>
            internal bool Declaration9050OfInteger6(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == newInteger6;
            internal bool BitmapVariableNamedObjectNameResolvedCopy8(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool BitmapVariableNamedObjectNameResolvedCopy9(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool Declaration9100OfObjectIDCopy5(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newObjectID;
            internal bool Declaration9123OfInteger7Copy2(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9123 && x.ObjectID == newInteger7;
            internal bool BitmapVariableNamedObjectNameResolvedCopy10(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            /// <summary>
            /// The inner parentheses change nothing, because every condition is joined with
            /// &amp;&amp;. The match is the same as Declaration6003OfInteger5: ProcedureID -1, command 6003, object
            /// newInteger5.
            /// </summary>
            internal bool Declaration6003OfInteger5Copy2(ProcedurelinesClass x) => x.ProcedureID == -1 && (x.CommandID == 6003 && x.ObjectID == newInteger5);
            internal bool BitmapVariableNamedObjectNameResolvedCopy11(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool Declaration9100OfObjectIDCopy6(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newObjectID;
            internal bool BitmapVariableNamedObjectNameResolvedCopy12(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool BitmapVariableNamedObjectNameResolvedCopy13(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool Declaration9100OfObjectIDCopy7(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newObjectID;
            internal bool BitmapVariableNamedObjectNameResolvedCopy14(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool Declaration9123OfInteger7Copy3(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9123 && x.ObjectID == newInteger7;
            internal bool BitmapVariableNamedObjectNameResolvedCopy15(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool Declaration9100OfObjectIDCopy8(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newObjectID;
            internal bool BitmapVariableNamedObjectNameResolvedCopy16(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool Declaration9100OfObjectIDCopy9(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newObjectID;
            /// <summary>
            /// Command 9100 on newInteger2 instead of newObjectID. With newInteger2 at 7 and
            /// newObjectID at 12, this predicate finds (-1, 9100, 7), while the newObjectID
            /// versions find (-1, 9100, 12).
            /// </summary>
            internal bool Declaration9100OfInteger2(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newInteger2;
            internal bool BitmapVariableNamedObjectNameResolvedCopy17(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            /// <summary>
            /// Command 9121 on newObjectID; no other predicate in this class matches that command.
            /// </summary>
            internal bool Declaration9121OfObjectID(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9121 && x.ObjectID == newObjectID;
            /// <summary>
            /// Filters on AppType, not VariableType, so a variable is returned whenever its AppType
            /// is "Polygon", whatever its VariableType says. Copy2 to Copy4 apply the same test.
            /// </summary>
            internal bool PolygonAppVariableNamedObjectNameResolved(AppVariables x) => x.VariableName == newObjectNameResolved && x.AppType == "Polygon" && x.AppID == SharedDataStructures.publishedApID;
            internal bool PolygonAppVariableNamedObjectNameResolvedCopy2(AppVariables x) => x.VariableName == newObjectNameResolved && x.AppType == "Polygon" && x.AppID == SharedDataStructures.publishedApID;
            internal bool PolygonAppVariableNamedObjectNameResolvedCopy3(AppVariables x) => x.VariableName == newObjectNameResolved && x.AppType == "Polygon" && x.AppID == SharedDataStructures.publishedApID;
            internal bool PolygonAppVariableNamedObjectNameResolvedCopy4(AppVariables x) => x.VariableName == newObjectNameResolved && x.AppType == "Polygon" && x.AppID == SharedDataStructures.publishedApID;
            internal bool Declaration9100OfObjectIDCopy10(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newObjectID;
            /// <summary>
            /// Same test as Declaration9050OfInteger6, as is Copy3. The key is newInteger6, not the
            /// newDouble3 that the Double3 versions use.
            /// </summary>
            internal bool Declaration9050OfInteger6Copy2(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == newInteger6;
            internal bool BitmapVariableNamedObjectNameResolvedCopy18(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool BitmapVariableNamedObjectNameResolvedCopy19(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool VariableOfTypeCode1NamedString4Copy2(AppVariables x) => x.VariableName == newString4 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            /// <summary>
            /// Selects Rectangle components by name. Like the Dictionary and Font predicates, it
            /// compares ComponentType exactly, so only components with that one type text are
            /// returned.
            /// </summary>
            internal bool RectangleComponentNamedObjectNameResolved(AppComponents x) => x.ComponentName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Rectangle";
            internal bool Declaration9100OfObjectIDCopy11(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newObjectID;
            internal bool Declaration9050OfInteger6Copy3(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == newInteger6;
            internal bool Declaration9123OfInteger7Copy4(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9123 && x.ObjectID == newInteger7;
            internal bool BitmapVariableNamedObjectNameResolvedCopy20(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool BitmapVariableNamedObjectNameResolvedCopy21(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool Declaration9100OfObjectIDCopy12(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newObjectID;
            internal bool BitmapVariableNamedObjectNameResolvedCopy22(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool BitmapVariableNamedObjectNameResolvedCopy23(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            /// <summary>
            /// Command 9004 on the object being created or changed. Declaration9004OfObjectIDCopy2 is the same.
            /// </summary>
            internal bool Declaration9004OfObjectID(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9004 && x.ObjectID == newObjectID;
            internal bool Declaration9004OfObjectIDCopy2(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9004 && x.ObjectID == newObjectID;
            /// <summary>
            /// Selects type code 8 by name; VariableOfTypeCode8NamedObjectNameResolvedCopy2 applies
            /// the same test.
            /// </summary>
            internal bool VariableOfTypeCode8NamedObjectNameResolved(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableTypeInteger == 8 && x.AppID == SharedDataStructures.publishedApID;
            internal bool VariableOfTypeCode8NamedObjectNameResolvedCopy2(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableTypeInteger == 8 && x.AppID == SharedDataStructures.publishedApID;
            /// <summary>
            /// The object key is matched by exact double equality against ObjectID. Copy2 and Copy3
            /// repeat this test.
            /// </summary>
            internal bool Declaration9050OfDouble3(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == newDouble3;
            internal bool Declaration9050OfDouble3Copy2(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == newDouble3;
            internal bool Declaration9050OfDouble3Copy3(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == newDouble3;
            /// <summary>
            /// Font components of the published app with this name. FontComponentNamedObjectNameResolvedCopy2 is the same.
            /// </summary>
            internal bool FontComponentNamedObjectNameResolved(AppComponents x) => x.ComponentName == newObjectNameResolved && x.ComponentType == "Font" && x.AppID == SharedDataStructures.publishedApID;
            internal bool FontComponentNamedObjectNameResolvedCopy2(AppComponents x) => x.ComponentName == newObjectNameResolved && x.ComponentType == "Font" && x.AppID == SharedDataStructures.publishedApID;
            /// <summary>
            /// The procedure-ID test reads scope.procedureID rather than the component, so it gates
            /// the whole predicate: while scope.procedureID is not -1, no component matches at all.
            /// </summary>
            internal bool ComponentWithString2ObjectNameResolvedAtStart(AppComponents x) => x.String2 == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID && scope.procedureID == -1;
            /// <summary>
            /// The parentheses are needed. Without them &amp;&amp; binds tighter than ||, and a
            /// component whose String2 equals the name would match in any app whatever
            /// scope.procedureID is. Here either the name or the Double5 link is enough, but the app
            /// and procedure conditions always apply.
            /// </summary>
            internal bool ComponentWithString2ObjectNameResolvedOrDouble5ScopeObjectIDAtStart(AppComponents x) => (x.String2 == newObjectNameResolved || x.Double5 == scope.ObjectID) && x.AppID == SharedDataStructures.publishedApID && scope.procedureID == -1;
            /// <summary>
            /// Same rule as ComponentWithString2ObjectNameResolvedOrDouble5ScopeObjectIDAtStart: a match by String2 name or by Double5 against scope.ObjectID, always
            /// limited to the published app and to scope.procedureID being -1.
            /// </summary>
            internal bool ComponentWithString2ObjectNameResolvedOrDouble5ScopeObjectIDAtStartCopy2(AppComponents x) => (x.String2 == newObjectNameResolved || x.Double5 == scope.ObjectID) && x.AppID == SharedDataStructures.publishedApID && scope.procedureID == -1;
            /// <summary>
            /// Command 1133 on newObjectID. Like the other fixed-command predicates, it ignores
            /// scope.commandID.
            /// </summary>
            internal bool Declaration1133OfObjectID(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 1133 && x.ObjectID == newObjectID;
            /// <summary>
            /// All three keys must match: the user in SharedDataStructures.user_id, the published
            /// app and the query name. A query of the same name saved by another user in the same
            /// app is not returned; QueryNamedObjectNameResolved drops the user test.
            /// </summary>
            internal bool UsersQueryNamedObjectNameResolved(SQLConstruction x) => x.UserID == SharedDataStructures.user_id && x.AppID == SharedDataStructures.publishedApID && x.queryName == newObjectNameResolved;
            /// <summary>
            /// There is no user test, so queries of that name from every user of the published app
            /// are returned, which can be more than one row.
            /// </summary>
            internal bool QueryNamedObjectNameResolved(SQLConstruction x) => x.queryName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID;
            /// <summary>
            /// There is no AppID test, so a query with this name and left value matches in any app.
            /// scope.leftvalue is read first, so scope must be assigned before the query runs; with
            /// a null scope, the member access throws a NullReferenceException on the first record
            /// tested.
            /// </summary>
            internal bool AnyAppsQueryNamedObjectNameResolvedWithScopeLeftvalue(SQLConstruction x) => x.LeftValue == scope.leftvalue && x.queryName == newObjectNameResolved;
            /// <summary>
            /// Same test as AnyAppsQueryNamedObjectNameResolvedWithScopeLeftvalue, as are Copy3 and
            /// Copy4 further down.
            /// </summary>
            internal bool AnyAppsQueryNamedObjectNameResolvedWithScopeLeftvalueCopy2(SQLConstruction x) => x.LeftValue == scope.leftvalue && x.queryName == newObjectNameResolved;
            /// <summary>
            /// Command 1113 on newObjectID. Commands 1113 and 1133 are separate keys, so this
            /// predicate and Declaration1133OfObjectID never match the same line.
            /// </summary>
            internal bool Declaration1113OfObjectID(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 1113 && x.ObjectID == newObjectID;
            /// <summary>
            /// Same key as UsersQueryNamedObjectNameResolved: current user, published app and query name must all agree.
            /// </summary>
            internal bool UsersQueryNamedObjectNameResolvedCopy2(SQLConstruction x) => x.UserID == SharedDataStructures.user_id && x.AppID == SharedDataStructures.publishedApID && x.queryName == newObjectNameResolved;
            internal bool Declaration7005OfInteger4(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == newInteger4;
            /// <summary>
            /// LeftValue is compared with scope.leftvalue using string equality, which is ordinal and
            /// case-sensitive. "Name" and "name" are different rows, and a null LeftValue matches
            /// only when scope.leftvalue is null too.
            /// </summary>
            internal bool QueryNamedObjectNameResolvedWithScopeLeftvalue(SQLConstruction x) => x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID && x.queryName == newObjectNameResolved;
            /// <summary>
            /// Command 7006 on newInteger5. Together with the 7001 to 7005 predicates below, six
            /// separate queries are needed to gather all six commands for this object.
            /// </summary>
            internal bool Declaration7006OfInteger5(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == newInteger5;
            /// <summary>
            /// From here to Declaration7005OfInteger5 the predicates differ only in the command ID, 7001 to 7005, all on
            /// object newInteger5. Each one selects the lines of exactly one of these commands.
            /// </summary>
            internal bool Declaration7001OfInteger5(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7001 && x.ObjectID == newInteger5;
            internal bool Declaration7002OfInteger5(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7002 && x.ObjectID == newInteger5;
            internal bool Declaration7003OfInteger5(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7003 && x.ObjectID == newInteger5;
            internal bool Declaration7004OfInteger5(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newInteger5;
            internal bool Declaration7005OfInteger5(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == newInteger5;
            /// <summary>
            /// Same test as QueryNamedObjectNameResolved: it checks only the name and the published
            /// app, for any user.
            /// </summary>
            internal bool QueryNamedObjectNameResolvedCopy2(SQLConstruction x) => x.queryName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID;
            internal bool AnyAppsQueryNamedObjectNameResolvedWithScopeLeftvalueCopy3(SQLConstruction x) => x.LeftValue == scope.leftvalue && x.queryName == newObjectNameResolved;
            internal bool AnyAppsQueryNamedObjectNameResolvedWithScopeLeftvalueCopy4(SQLConstruction x) => x.LeftValue == scope.leftvalue && x.queryName == newObjectNameResolved;
            /// <summary>
            /// Same test as QueryNamedObjectNameResolvedWithScopeLeftvalue, as are Copy3 and Copy4.
            /// The left value, published app and name must all agree, and the user is not checked.
            /// </summary>
            internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy2(SQLConstruction x) => x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID && x.queryName == newObjectNameResolved;
            internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy3(SQLConstruction x) => x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID && x.queryName == newObjectNameResolved;
            internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy4(SQLConstruction x) => x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID && x.queryName == newObjectNameResolved;
        }
    }
}
