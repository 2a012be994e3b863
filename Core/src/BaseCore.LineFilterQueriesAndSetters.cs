/*
 * Predicates and setters for a nested filter object. Each bool method tests one record (a SQL
 * construction, a procedure line, an app variable or an app component) against values held in the
 * object's own fields: newObjectNameResolved, newObjectID, the numbered newInteger, newDouble and
 * newString slots, and scope. Some also read the static publishedApID and user_id in
 * SharedDataStructures. No method takes the wanted values as arguments, so a caller must load
 * those fields first. A method held as a delegate and run later sees the field values at the time
 * it runs, not when it was picked. The one-argument bool shape lets each test serve as a
 * Predicate<T> or Func<T, bool>, and the void setters fit Action<T> for writing one value into
 * many procedure lines.
 */
using Folio.SharedDataStructure;

namespace Core;

public partial class BaseCore : BaseCoreCtlr
{
    private sealed partial class LineFilters
    {
        /// <summary>
        /// Matches a construction only when three things agree: LeftValue equals scope.leftvalue,
        /// AppID equals the published app id, and queryName equals newObjectNameResolved. Because
        /// &amp;&amp; stops at the first false test, a row with the wrong LeftValue is rejected
        /// before AppID or queryName is read.
        /// </summary>
        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy5(SQLConstruction x)
        {
            // A row can pass only if it belongs to the published app, so two apps holding a query
            // with the same LeftValue and name never both match here.
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        /// <summary>
        /// Has the same body as Copy5. Copy5 through Copy39 all share it, except that Copy19 orders
        /// the tests differently. For the same scope and newObjectNameResolved, these copies return
        /// the same answer for the same row.
        /// </summary>
        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy6(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy7(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy8(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        /// <summary>
        /// Matches a procedure line whose ProcedureID is -1, CommandID is 1133 and ObjectID equals
        /// newObjectID. For example, with newObjectID at 42, a line (-1, 1133, 42) passes, while
        /// (-1, 1133, 43) and (5, 1133, 42) both fail.
        /// </summary>
        internal bool Declaration1133OfObjectIDCopy2(ProcedurelinesClass x)
        {
            // In this class, every Declaration method follows this pattern: the number in its name
            // is the CommandID literal, and the word after Of names the field that ObjectID must
            // equal.
            return (x.ProcedureID == -1 && x.CommandID == 1133) && x.ObjectID == newObjectID;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy9(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy10(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy11(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy12(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy13(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy14(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy15(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy16(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy17(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        /// <summary>
        /// Drops the AppID test, so a construction from any app passes when LeftValue and queryName
        /// match. For example, a row with the right LeftValue and queryName but another app's AppID
        /// fails the QueryNamed...Copy5 test and passes this one.
        /// </summary>
        internal bool AnyAppsQueryNamedObjectNameResolvedWithScopeLeftvalueCopy5(SQLConstruction x)
        {
            return x.LeftValue == scope.leftvalue && x.queryName == newObjectNameResolved;
        }

        internal bool AnyAppsQueryNamedObjectNameResolvedWithScopeLeftvalueCopy6(SQLConstruction x)
        {
            return x.LeftValue == scope.leftvalue && x.queryName == newObjectNameResolved;
        }

        /// <summary>
        /// Uses the same ProcedureID -1 and newObjectID tests as the 1133 method, but requires
        /// CommandID 1113. A line matching one of the two cannot match the other.
        /// </summary>
        internal bool Declaration1113OfObjectIDCopy2(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 1113) && x.ObjectID == newObjectID;
        }

        /// <summary>
        /// Compares ObjectID with newInteger4 rather than newObjectID, so the newInteger4 slot must
        /// be loaded before this runs. A stale value there makes the search match the previous
        /// object's line.
        /// </summary>
        internal bool Declaration7005OfInteger4Copy2(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7005) && x.ObjectID == newInteger4;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy18(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        /// <summary>
        /// Tests the same three conditions as the other QueryNamed...WithScopeLeftvalue methods,
        /// but checks queryName before AppID. With &amp;&amp; only the order of the comparisons
        /// changes. For plain field reads, the same rows pass.
        /// </summary>
        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy19(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.queryName == newObjectNameResolved) && x.AppID == SharedDataStructures.publishedApID;
        }

        /// <summary>
        /// This method and the 7001 to 7005 methods after it differ only in the CommandID literal.
        /// All of them compare ObjectID with newInteger5, so one loaded value can be checked
        /// against several commands in turn without reloading the slot.
        /// </summary>
        internal bool Declaration7006OfInteger5Copy2(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7006) && x.ObjectID == newInteger5;
        }

        internal bool Declaration7001OfInteger5Copy2(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7001) && x.ObjectID == newInteger5;
        }

        internal bool Declaration7002OfInteger5Copy2(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7002) && x.ObjectID == newInteger5;
        }

        internal bool Declaration7003OfInteger5Copy2(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7003) && x.ObjectID == newInteger5;
        }

        internal bool Declaration7004OfInteger5Copy2(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7004) && x.ObjectID == newInteger5;
        }

        internal bool Declaration7005OfInteger5Copy2(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7005) && x.ObjectID == newInteger5;
        }

        /// <summary>
        /// Has the same body as the other WithScopeLeftvalue copies. If scope is replaced between
        /// two uses, the same copy matches a different set of constructions.
        /// </summary>
        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy20(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        /// <summary>
        /// Has the same name-and-LeftValue test as the earlier AnyApps copies, with no AppID
        /// condition. When several apps hold a matching construction, each of them passes.
        /// </summary>
        internal bool AnyAppsQueryNamedObjectNameResolvedWithScopeLeftvalueCopy7(SQLConstruction x)
        {
            return x.LeftValue == scope.leftvalue && x.queryName == newObjectNameResolved;
        }

        internal bool AnyAppsQueryNamedObjectNameResolvedWithScopeLeftvalueCopy8(SQLConstruction x)
        {
            return x.LeftValue == scope.leftvalue && x.queryName == newObjectNameResolved;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy21(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool AnyAppsQueryNamedObjectNameResolvedWithScopeLeftvalueCopy9(SQLConstruction x)
        {
            return x.LeftValue == scope.leftvalue && x.queryName == newObjectNameResolved;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy22(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy23(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy24(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy25(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy26(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy27(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy28(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy29(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy30(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy31(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy32(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy33(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy34(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy35(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy36(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy37(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy38(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool QueryNamedObjectNameResolvedWithScopeLeftvalueCopy39(SQLConstruction x)
        {
            return (x.LeftValue == scope.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        /// <summary>
        /// Has the same test as Declaration1133OfObjectIDCopy2. It returns true only while
        /// newObjectID still holds the object that is being looked up.
        /// </summary>
        internal bool Declaration1133OfObjectIDCopy3(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 1133) && x.ObjectID == newObjectID;
        }

        /// <summary>
        /// Unlike the WithScopeLeftvalue group, this ignores LeftValue. Any construction in the
        /// published app whose queryName equals newObjectNameResolved passes, whatever scope holds.
        /// </summary>
        internal bool QueryNamedObjectNameResolvedCopy3(SQLConstruction x)
        {
            return x.queryName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID;
        }

        /// <summary>
        /// Adds two conditions to the name and app tests: UserID must equal
        /// SharedDataStructures.user_id and CommandID must be 1133. A row that matches user, app
        /// and name but has CommandID 1134 fails here and passes
        /// UsersQuery1134NamedObjectNameResolved. The two methods split one user's rows by command.
        /// </summary>
        internal bool UsersQuery1133NamedObjectNameResolved(SQLConstruction x)
        {
            return ((x.UserID == SharedDataStructures.user_id && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved) && x.CommandID == 1133;
        }

        /// <summary>
        /// This is the 1134 half of the split. A row with CommandID 1133, or a row owned by another
        /// UserID, fails even when its name and app match.
        /// </summary>
        internal bool UsersQuery1134NamedObjectNameResolved(SQLConstruction x)
        {
            return ((x.UserID == SharedDataStructures.user_id && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved) && x.CommandID == 1134;
        }

        /// <summary>
        /// Matches an app variable by name within the published app, with no test on its type. The
        /// VariableOfTypeCode2 and VariableOfTypeCode3 methods below add a fixed
        /// VariableTypeInteger, so they accept a subset of what this one accepts.
        /// </summary>
        internal bool VariableNamedObjectNameResolved(AppVariables x)
        {
            return x.VariableName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool VariableNamedObjectNameResolvedCopy2(AppVariables x)
        {
            return x.VariableName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool Declaration1113OfObjectIDCopy3(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 1113) && x.ObjectID == newObjectID;
        }

        /// <summary>
        /// Requires CommandID 1235 with ObjectID equal to newObjectID.
        /// Declaration1235OfObjectIDCopy2 to Copy4 below repeat this body unchanged.
        /// </summary>
        internal bool Declaration1235OfObjectID(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 1235) && x.ObjectID == newObjectID;
        }

        /// <summary>
        /// Compares ComponentType with the literal "Dictionary" using string ==, which is ordinal
        /// and case-sensitive. A component typed "dictionary" fails, as does a Dictionary component
        /// from an app other than the published one.
        /// </summary>
        internal bool DictionaryComponentNamedObjectNameResolvedCopy2(AppComponents x)
        {
            return (x.ComponentName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID) && x.ComponentType == "Dictionary";
        }

        /// <summary>
        /// Matches against newDouble1, one of the numbered double slots. Each Declaration method
        /// reads a slot fixed in its body, so picking the wrong method compares ObjectID against
        /// the wrong stored value.
        /// </summary>
        internal bool Declaration1117OfDouble1Copy2(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 1117) && x.ObjectID == newDouble1;
        }

        internal bool Declaration7004OfInteger5Copy3(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7004) && x.ObjectID == newInteger5;
        }

        internal bool Declaration1235OfObjectIDCopy2(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 1235) && x.ObjectID == newObjectID;
        }

        internal bool DictionaryComponentNamedObjectNameResolvedCopy3(AppComponents x)
        {
            return (x.ComponentName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID) && x.ComponentType == "Dictionary";
        }

        /// <summary>
        /// Uses the same CommandID as Declaration7004OfInteger5Copy3 above, but compares ObjectID
        /// with newInteger2. With newInteger2 at 3 and newInteger5 at 8, a line (-1, 7004, 3)
        /// passes this method and fails that one.
        /// </summary>
        internal bool Declaration7004OfInteger2(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7004) && x.ObjectID == newInteger2;
        }

        internal bool Declaration7004OfInteger5Copy4(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7004) && x.ObjectID == newInteger5;
        }

        internal bool Declaration1235OfObjectIDCopy3(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 1235) && x.ObjectID == newObjectID;
        }

        internal bool DictionaryComponentNamedObjectNameResolvedCopy4(AppComponents x)
        {
            return (x.ComponentName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID) && x.ComponentType == "Dictionary";
        }

        internal bool Declaration1235OfObjectIDCopy4(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 1235) && x.ObjectID == newObjectID;
        }

        internal bool DictionaryComponentNamedObjectNameResolvedCopy5(AppComponents x)
        {
            return (x.ComponentName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID) && x.ComponentType == "Dictionary";
        }

        /// <summary>
        /// Requires CommandID 9004 with ObjectID equal to newInteger5.
        /// Declaration9004OfInteger5Copy2 further down repeats this body.
        /// </summary>
        internal bool Declaration9004OfInteger5(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 9004) && x.ObjectID == newInteger5;
        }

        /// <summary>
        /// This is the only test in the class that uses CommandID 8001. It reads newInteger2, so it
        /// shares its input slot with the 7004, 9050 and 9100 variants that also read newInteger2.
        /// </summary>
        internal bool Declaration8001OfInteger2(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 8001) && x.ObjectID == newInteger2;
        }

        internal bool Declaration7005OfInteger5Copy3(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7005) && x.ObjectID == newInteger5;
        }

        /// <summary>
        /// Declaration7006OfDouble1Copy2 through Declaration7006OfDouble2Copy5 all use CommandID
        /// 7006. They differ only in which newDouble slot, from 1 to 4, ObjectID must equal.
        /// </summary>
        internal bool Declaration7006OfDouble1Copy2(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7006) && x.ObjectID == newDouble1;
        }

        internal bool Declaration7006OfDouble2Copy3(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7006) && x.ObjectID == newDouble2;
        }

        internal bool Declaration7006OfDouble3Copy3(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7006) && x.ObjectID == newDouble3;
        }

        internal bool Declaration7006OfDouble4Copy3(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7006) && x.ObjectID == newDouble4;
        }

        internal bool Declaration7006OfDouble1Copy3(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7006) && x.ObjectID == newDouble1;
        }

        internal bool Declaration7006OfDouble2Copy4(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7006) && x.ObjectID == newDouble2;
        }

        /// <summary>
        /// CommandID 9100 appears in this class with newInteger5, newInteger2, newInteger3 and
        /// newDouble5. Each variant tests the same command against a different slot.
        /// </summary>
        internal bool Declaration9100OfInteger5(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 9100) && x.ObjectID == newInteger5;
        }

        internal bool Declaration7006OfDouble1Copy4(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7006) && x.ObjectID == newDouble1;
        }

        internal bool Declaration7006OfDouble2Copy5(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7006) && x.ObjectID == newDouble2;
        }

        internal bool Declaration9004OfInteger5Copy2(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 9004) && x.ObjectID == newInteger5;
        }

        internal bool Declaration9050OfInteger2(ProcedurelinesClass x)
        {
            // Four identical 9050 predicates (Declaration9050OfInteger2 through Declaration9050OfInteger2Copy4) read newInteger2. Each one sees
            // whatever newInteger2 holds when it runs, so changing that field between calls
            // changes which line matches.
            return (x.ProcedureID == -1 && x.CommandID == 9050) && x.ObjectID == newInteger2;
        }

        internal bool Declaration9050OfInteger2Copy2(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 9050) && x.ObjectID == newInteger2;
        }

        internal bool Declaration9050OfInteger2Copy3(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 9050) && x.ObjectID == newInteger2;
        }

        internal bool Declaration9050OfInteger2Copy4(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 9050) && x.ObjectID == newInteger2;
        }

        internal bool Declaration9100OfInteger2Copy2(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 9100) && x.ObjectID == newInteger2;
        }

        /// <summary>
        /// Writes newCalledProcedureID into OnResize, replacing any earlier value. The field is
        /// read when the method runs, so the caller must set newCalledProcedureID before applying
        /// this to lines.
        /// </summary>
        internal void SetOnResizeToCalledProcedureID(ProcedurelinesClass c)
        {
            c.OnResize = newCalledProcedureID;
        }

        /// <summary>
        /// SetOnDoubleClickToCalledProcedureID and SetOnDoubleClickToCalledProcedureIDCopy2 are identical; both set onDoubleClick to newCalledProcedureID.
        /// </summary>
        internal void SetOnDoubleClickToCalledProcedureID(ProcedurelinesClass c)
        {
            c.onDoubleClick = newCalledProcedureID;
        }

        internal void SetOnDoubleClickToCalledProcedureIDCopy2(ProcedurelinesClass c)
        {
            c.onDoubleClick = newCalledProcedureID;
        }

        /// <summary>
        /// The onActivate, OnLanguageChange, onEnter and onLeave setters each write the same
        /// newCalledProcedureID into a different property. Applying two of them to one line leaves
        /// both properties holding the same id.
        /// </summary>
        internal void SetOnActivateToCalledProcedureID(ProcedurelinesClass c)
        {
            c.onActivate = newCalledProcedureID;
        }

        internal void SetOnLanguageChangeToCalledProcedureID(ProcedurelinesClass c)
        {
            c.OnLanguageChange = newCalledProcedureID;
        }

        internal void SetOnEnterToCalledProcedureID(ProcedurelinesClass c)
        {
            c.onEnter = newCalledProcedureID;
        }

        internal void SetOnLeaveToCalledProcedureID(ProcedurelinesClass c)
        {
            c.onLeave = newCalledProcedureID;
        }

        internal bool Declaration7005OfInteger3(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7005) && x.ObjectID == newInteger3;
        }

        /// <summary>
        /// Writes newCalledProcedureID into onMtableUpdate. Running it over a list of lines gives
        /// every line the same update handler id.
        /// </summary>
        internal void SetOnMtableUpdateToCalledProcedureID(ProcedurelinesClass c)
        {
            c.onMtableUpdate = newCalledProcedureID;
        }

        /// <summary>
        /// Unlike the other setters, this writes newInteger2 rather than newCalledProcedureID. A
        /// single line can therefore get onMtableQueryID and onMtableUpdate from two different
        /// fields, and each must be loaded before its setter runs.
        /// </summary>
        internal void SetOnMtableQueryIDToInteger2(ProcedurelinesClass c)
        {
            c.onMtableQueryID = newInteger2;
        }

        /// <summary>
        /// Writes newCalledProcedureID into lanuchFileManager, under the property name exactly as
        /// ProcedurelinesClass declares it.
        /// </summary>
        internal void SetLanuchFileManagerToCalledProcedureID(ProcedurelinesClass c)
        {
            c.lanuchFileManager = newCalledProcedureID;
        }

        /// <summary>
        /// Requires CommandID 6020 with ObjectID equal to newObjectID. Declaration6001OfObjectID
        /// next has the same shape with 6001.
        /// </summary>
        internal bool Declaration6020OfObjectID(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 6020) && x.ObjectID == newObjectID;
        }

        internal bool Declaration6001OfObjectID(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 6001) && x.ObjectID == newObjectID;
        }

        /// <summary>
        /// Compares ObjectID with newInteger3, the same slot Declaration7005OfInteger3 reads.
        /// Loading newInteger3 once serves both the 7005 and 9100 checks.
        /// </summary>
        internal bool Declaration9100OfInteger3(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 9100) && x.ObjectID == newInteger3;
        }

        internal bool Declaration7005OfInteger4Copy3(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7005) && x.ObjectID == newInteger4;
        }

        internal bool Declaration9100OfDouble5(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 9100) && x.ObjectID == newDouble5;
        }

        /// <summary>
        /// Checks AppID and ComponentType before the name. A component of type "Image" with the
        /// right name fails here and passes ImageComponentNamedObjectNameResolved, since each type
        /// literal must match exactly.
        /// </summary>
        internal bool ImageListboxComponentNamedObjectNameResolved(AppComponents x)
        {
            return (x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "ImageListbox") && x.ComponentName == newObjectNameResolved;
        }

        internal bool ImageComponentNamedObjectNameResolved(AppComponents x)
        {
            return (x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Image") && x.ComponentName == newObjectNameResolved;
        }

        internal bool DeclarationOfScopeCommandIDOfObjectIDCopy2(ProcedurelinesClass x)
        {
            // The command id comes from scope.commandID instead of a literal, so this one predicate
            // serves whatever command scope holds at the moment of the call.
            return (x.ProcedureID == -1 && x.CommandID == scope.commandID) && x.ObjectID == newObjectID;
        }

        /// <summary>
        /// Requires VariableTypeInteger to be exactly 2 on top of the name and app tests. A
        /// variable with the right name but type 3 fails here and passes
        /// VariableOfTypeCode3NamedObjectNameResolved.
        /// </summary>
        internal bool VariableOfTypeCode2NamedObjectNameResolved(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.VariableTypeInteger == 2) && x.AppID == SharedDataStructures.publishedApID;
        }

        /// <summary>
        /// With scope.commandID at 1133, this matches the same lines as
        /// Declaration1133OfObjectIDCopy2. With it at 1235, it matches the lines of
        /// Declaration1235OfObjectID instead.
        /// </summary>
        internal bool DeclarationOfScopeCommandIDOfObjectIDCopy3(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == scope.commandID) && x.ObjectID == newObjectID;
        }

        internal bool VariableOfTypeCode2NamedObjectNameResolvedCopy2(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.VariableTypeInteger == 2) && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool DeclarationOfScopeCommandIDOfObjectIDCopy4(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == scope.commandID) && x.ObjectID == newObjectID;
        }

        internal bool VariableOfTypeCode2NamedObjectNameResolvedCopy3(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.VariableTypeInteger == 2) && x.AppID == SharedDataStructures.publishedApID;
        }

        /// <summary>
        /// Has the same name-and-app test as VariableNamedObjectNameResolved, with no type
        /// condition. A variable of any VariableTypeInteger passes when its name matches.
        /// </summary>
        internal bool VariableNamedObjectNameResolvedCopy3(AppVariables x)
        {
            return x.VariableName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool DeclarationOfScopeCommandIDOfObjectIDCopy5(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == scope.commandID) && x.ObjectID == newObjectID;
        }

        internal bool Declaration7004OfInteger5Copy5(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7004) && x.ObjectID == newInteger5;
        }

        internal bool DeclarationOfScopeCommandIDOfObjectIDCopy6(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == scope.commandID) && x.ObjectID == newObjectID;
        }

        internal bool Declaration7004OfInteger5Copy6(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7004) && x.ObjectID == newInteger5;
        }

        internal bool Declaration7005OfInteger5Copy4(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7005) && x.ObjectID == newInteger5;
        }

        /// <summary>
        /// Matches on ComponentName alone, across every app and every component type. If several
        /// apps have a component with that name, each of them passes.
        /// </summary>
        internal bool AnyAppsComponentNamedObjectNameResolved(AppComponents x)
        {
            return x.ComponentName == newObjectNameResolved;
        }

        /// <summary>
        /// Looks up a variable by newString4 instead of newObjectNameResolved. This lets the filter
        /// match a second name without overwriting the first.
        /// </summary>
        internal bool VariableNamedString4(AppVariables x)
        {
            return x.VariableName == newString4 && x.AppID == SharedDataStructures.publishedApID;
        }

        /// <summary>
        /// Combines the newString4 name with the fixed type 2. A variable named by newString4 but
        /// typed otherwise fails, unlike with VariableNamedString4.
        /// </summary>
        internal bool VariableOfTypeCode2NamedString4(AppVariables x)
        {
            return (x.VariableName == newString4 && x.VariableTypeInteger == 2) && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool VariableOfTypeCodeScopeVariableTypeNumberNamedObjectNameResolved(AppVariables x)
        {
            // The required variable type comes from scope.variableTypeNumber, so the accepted type
            // follows whatever scope holds at the call.
            return (x.VariableName == newObjectNameResolved && x.VariableTypeInteger == scope.variableTypeNumber) && x.AppID == SharedDataStructures.publishedApID;
        }

        /// <summary>
        /// Tests the name and the published app, with no type test. A Dictionary, Image or
        /// ImageListbox component of that name in the published app passes equally.
        /// </summary>
        internal bool ComponentNamedObjectNameResolved(AppComponents x)
        {
            return x.ComponentName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool ComponentNamedObjectNameResolvedCopy2(AppComponents x)
        {
            return x.ComponentName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID;
        }

        /// <summary>
        /// Copies 2 to 8 share this body with the scope-typed method above. A variable whose
        /// VariableTypeInteger differs from scope.variableTypeNumber fails even when name and app
        /// match, for example type 2 against a scope value of 3.
        /// </summary>
        internal bool VariableOfTypeCodeScopeVariableTypeNumberNamedObjectNameResolvedCopy2(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.VariableTypeInteger == scope.variableTypeNumber) && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool VariableOfTypeCodeScopeVariableTypeNumberNamedObjectNameResolvedCopy3(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.VariableTypeInteger == scope.variableTypeNumber) && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool Declaration7004OfInteger4Copy2(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7004) && x.ObjectID == newInteger4;
        }

        internal bool Declaration7005OfInteger4Copy4(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7005) && x.ObjectID == newInteger4;
        }

        /// <summary>
        /// Has the same unfiltered name test as AnyAppsComponentNamedObjectNameResolved, and it
        /// ignores publishedApID. Copies 3 to 6 below repeat it.
        /// </summary>
        internal bool AnyAppsComponentNamedObjectNameResolvedCopy2(AppComponents x)
        {
            return x.ComponentName == newObjectNameResolved;
        }

        internal bool VariableOfTypeCodeScopeVariableTypeNumberNamedObjectNameResolvedCopy4(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.VariableTypeInteger == scope.variableTypeNumber) && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool VariableOfTypeCodeScopeVariableTypeNumberNamedObjectNameResolvedCopy5(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.VariableTypeInteger == scope.variableTypeNumber) && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool VariableOfTypeCodeScopeVariableTypeNumberNamedObjectNameResolvedCopy6(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.VariableTypeInteger == scope.variableTypeNumber) && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool VariableNamedObjectNameResolvedCopy4(AppVariables x)
        {
            return x.VariableName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool VariableOfTypeCodeScopeVariableTypeNumberNamedObjectNameResolvedCopy7(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.VariableTypeInteger == scope.variableTypeNumber) && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool AnyAppsComponentNamedObjectNameResolvedCopy3(AppComponents x)
        {
            return x.ComponentName == newObjectNameResolved;
        }

        internal bool VariableOfTypeCodeScopeVariableTypeNumberNamedObjectNameResolvedCopy8(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.VariableTypeInteger == scope.variableTypeNumber) && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool DeclarationOfScopeCommandIDOfObjectIDCopy7(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == scope.commandID) && x.ObjectID == newObjectID;
        }

        /// <summary>
        /// Compares ObjectID with newDouble1 under CommandID 7004. The same command appears
        /// elsewhere with newInteger2, newInteger4 and newInteger5, each a separate slot.
        /// </summary>
        internal bool Declaration7004OfDouble1Copy4(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7004) && x.ObjectID == newDouble1;
        }

        /// <summary>
        /// Puts the AppID test before the type test, the reverse of the code-2 methods. The same
        /// three-way match decides the result, and only the order of evaluation differs.
        /// </summary>
        internal bool VariableOfTypeCode3NamedObjectNameResolved(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID) && x.VariableTypeInteger == 3;
        }

        internal bool AnyAppsComponentNamedObjectNameResolvedCopy4(AppComponents x)
        {
            return x.ComponentName == newObjectNameResolved;
        }

        internal bool AnyAppsComponentNamedObjectNameResolvedCopy5(AppComponents x)
        {
            return x.ComponentName == newObjectNameResolved;
        }

        internal bool AnyAppsComponentNamedObjectNameResolvedCopy6(AppComponents x)
        {
            return x.ComponentName == newObjectNameResolved;
        }

        internal bool Declaration7006OfInteger5Copy3(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7006) && x.ObjectID == newInteger5;
        }

        internal bool VariableOfTypeCode3NamedObjectNameResolvedCopy2(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID) && x.VariableTypeInteger == 3;
        }

        internal bool VariableOfTypeCode3NamedObjectNameResolvedCopy3(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID) && x.VariableTypeInteger == 3;
        }

        /// <summary>
        /// Uses CommandID 7006 with newInteger4. The other 7006 tests read newInteger5 or the
        /// newDouble slots, so a line found by one of them is not found by this one unless the
        /// slots hold equal values.
        /// </summary>
        internal bool Declaration7006OfInteger4(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7006) && x.ObjectID == newInteger4;
        }

        internal bool VariableOfTypeCode3NamedObjectNameResolvedCopy4(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID) && x.VariableTypeInteger == 3;
        }

        internal bool VariableOfTypeCode3NamedObjectNameResolvedCopy5(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID) && x.VariableTypeInteger == 3;
        }

        internal bool VariableOfTypeCode3NamedObjectNameResolvedCopy6(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID) && x.VariableTypeInteger == 3;
        }

        /// <summary>
        /// Has the same body as Declaration7006OfInteger5Copy2 and Copy3. It passes only lines
        /// whose ProcedureID is -1.
        /// </summary>
        internal bool Declaration7006OfInteger5Copy4(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7006) && x.ObjectID == newInteger5;
        }

        /// <summary>
        /// Like the other scope-driven declaration tests, this ties ProcedureID to -1. A line whose
        /// ProcedureID holds any other value never passes, however well its command and object
        /// match.
        /// </summary>
        internal bool DeclarationOfScopeCommandIDOfObjectIDCopy8(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == scope.commandID) && x.ObjectID == newObjectID;
        }
    }
}
