using Folio.SharedDataStructure;

namespace Core;

public partial class BaseCore : BaseCoreCtlr
{
    private sealed partial class pg
    {
        /// <summary>
        /// Matches a query row by its left value and query name, limited to the published app. The
        /// same test recurs in most SQLConstruction predicates below, so a change to how queries
        /// are identified has to be made in each copy.
        /// </summary>
        internal bool elx(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool ely(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool elz(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool ema(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool emb(ProcedurelinesClass x)
        {
            // Matches a procedure line by command and object. A ProcedureID of -1 restricts the
            // match to lines not attached to a real procedure; lines inside an actual procedure
            // never match.
            return (x.ProcedureID == -1 && x.CommandID == 1133) && x.ObjectID == newObjectID;
        }

        internal bool emc(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool emd(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool eme(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool emf(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool emg(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool emh(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool emi(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool emj(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool emk(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool eml(SQLConstruction x)
        {
            // Unlike most query predicates here, this one leaves out the AppID check, so a row
            // from any app with the same left value and query name also matches.
            return x.LeftValue == efx.leftvalue && x.queryName == newObjectNameResolved;
        }

        internal bool emm(SQLConstruction x)
        {
            // Leaves out the AppID check, so a query with this left value and name in any app
            // matches.
            return x.LeftValue == efx.leftvalue && x.queryName == newObjectNameResolved;
        }

        internal bool emn(ProcedurelinesClass x)
        {
            // Same shape as the 1133 match, for command 1113, keyed on newObjectID.
            return (x.ProcedureID == -1 && x.CommandID == 1113) && x.ObjectID == newObjectID;
        }

        internal bool emo(ProcedurelinesClass x)
        {
            // Uses newInteger4 rather than newObjectID as the object key. Which of the new* fields
            // a predicate reads decides which stored value it looks up, so changing that field
            // retargets the lookup.
            return (x.ProcedureID == -1 && x.CommandID == 7005) && x.ObjectID == newInteger4;
        }

        internal bool emp(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool emq(SQLConstruction x)
        {
            // The same three conditions as the other query matches, tested in a different order.
            // The && operators short-circuit, but no condition has a side effect, so the order
            // does not change the result.
            return (x.LeftValue == efx.leftvalue && x.queryName == newObjectNameResolved) && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool emr(ProcedurelinesClass x)
        {
            // Command 7006 is keyed on newInteger5 here, while other 7006 predicates compare
            // against newInteger4 or one of the newDouble fields. The same command may be looked
            // up through different captured values.
            return (x.ProcedureID == -1 && x.CommandID == 7006) && x.ObjectID == newInteger5;
        }

        internal bool ems(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7001) && x.ObjectID == newInteger5;
        }

        internal bool emt(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7002) && x.ObjectID == newInteger5;
        }

        internal bool emu(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7003) && x.ObjectID == newInteger5;
        }

        internal bool emv(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7004) && x.ObjectID == newInteger5;
        }

        internal bool emw(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7005) && x.ObjectID == newInteger5;
        }

        internal bool emx(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool emy(SQLConstruction x)
        {
            // Leaves out the AppID check, so a same-named query from another app can match.
            return x.LeftValue == efx.leftvalue && x.queryName == newObjectNameResolved;
        }

        internal bool emz(SQLConstruction x)
        {
            // Leaves out the AppID check, so a same-named query from another app can match.
            return x.LeftValue == efx.leftvalue && x.queryName == newObjectNameResolved;
        }

        internal bool ena(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool enb(SQLConstruction x)
        {
            // Leaves out the AppID check, so a same-named query from another app can match.
            return x.LeftValue == efx.leftvalue && x.queryName == newObjectNameResolved;
        }

        internal bool enc(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool end(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool ene(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool enf(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool eng(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool enh(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool eni(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool enj(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool enk(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool enl(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool enm(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool enn(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool eno(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool enp(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool enq(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool enr(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool ens(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool ent(SQLConstruction x)
        {
            return (x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved;
        }

        internal bool enu(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 1133) && x.ObjectID == newObjectID;
        }

        internal bool env(SQLConstruction x)
        {
            // Matches on query name and app only, with no left value test, so any query of that
            // name in the published app qualifies whatever its left value.
            return x.queryName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool enw(SQLConstruction x)
        {
            // Scoped to the current user as well as the published app, and requires command 1133.
            // A row saved under another user id never matches, even when the name and app agree.
            return ((x.UserID == SharedDataStructures.user_id && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved) && x.CommandID == 1133;
        }

        internal bool enx(SQLConstruction x)
        {
            // The same user and app scoping as the 1133 match above, but for command 1134. Rows
            // with the same name and different command ids stay separate.
            return ((x.UserID == SharedDataStructures.user_id && x.AppID == SharedDataStructures.publishedApID) && x.queryName == newObjectNameResolved) && x.CommandID == 1134;
        }

        internal bool eny(AppVariables x)
        {
            return x.VariableName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool enz(AppVariables x)
        {
            return x.VariableName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool eoa(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 1113) && x.ObjectID == newObjectID;
        }

        internal bool eob(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 1235) && x.ObjectID == newObjectID;
        }

        internal bool eoc(AppComponents x)
        {
            // Matches only components of type "Dictionary" in the published app. A component with
            // the same name and another type is skipped, and the type string is compared exactly
            // and case-sensitively.
            return (x.ComponentName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID) && x.ComponentType == "Dictionary";
        }

        internal bool eod(ProcedurelinesClass x)
        {
            // ObjectID is compared to newDouble1. Because that field is named as a double, the
            // comparison is presumably numeric and exact, so the stored object id has to equal the
            // value exactly.
            return (x.ProcedureID == -1 && x.CommandID == 1117) && x.ObjectID == newDouble1;
        }

        internal bool eoe(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7004) && x.ObjectID == newInteger5;
        }

        internal bool eof(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 1235) && x.ObjectID == newObjectID;
        }

        internal bool eog(AppComponents x)
        {
            return (x.ComponentName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID) && x.ComponentType == "Dictionary";
        }

        internal bool eoh(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7004) && x.ObjectID == newInteger2;
        }

        internal bool eoi(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7004) && x.ObjectID == newInteger5;
        }

        internal bool eoj(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 1235) && x.ObjectID == newObjectID;
        }

        internal bool eok(AppComponents x)
        {
            return (x.ComponentName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID) && x.ComponentType == "Dictionary";
        }

        internal bool eol(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 1235) && x.ObjectID == newObjectID;
        }

        internal bool eom(AppComponents x)
        {
            return (x.ComponentName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID) && x.ComponentType == "Dictionary";
        }

        internal bool eon(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 9004) && x.ObjectID == newInteger5;
        }

        internal bool eoo(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 8001) && x.ObjectID == newInteger2;
        }

        internal bool eop(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7005) && x.ObjectID == newInteger5;
        }

        internal bool eoq(ProcedurelinesClass x)
        {
            // One of several 7006 matches, each keyed on a different newDouble field. Keep each
            // paired with its own field, or the handlers look up the wrong object.
            return (x.ProcedureID == -1 && x.CommandID == 7006) && x.ObjectID == newDouble1;
        }

        internal bool eor(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7006) && x.ObjectID == newDouble2;
        }

        internal bool eos(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7006) && x.ObjectID == newDouble3;
        }

        internal bool eot(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7006) && x.ObjectID == newDouble4;
        }

        internal bool eou(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7006) && x.ObjectID == newDouble1;
        }

        internal bool eov(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7006) && x.ObjectID == newDouble2;
        }

        internal bool eow(ProcedurelinesClass x)
        {
            // Command 9100 is matched against newInteger5 here. Elsewhere it is keyed on
            // newInteger2, newInteger3 or newDouble5, depending on which captured value holds the
            // object id.
            return (x.ProcedureID == -1 && x.CommandID == 9100) && x.ObjectID == newInteger5;
        }

        internal bool eox(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7006) && x.ObjectID == newDouble1;
        }

        internal bool eoy(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7006) && x.ObjectID == newDouble2;
        }

        internal bool eoz(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 9004) && x.ObjectID == newInteger5;
        }

        internal bool epa(ProcedurelinesClass x)
        {
            // Four identical 9050 predicates (epa through epd) read newInteger2. Each one sees
            // whatever newInteger2 holds when it runs, so changing that field between calls
            // changes which line matches.
            return (x.ProcedureID == -1 && x.CommandID == 9050) && x.ObjectID == newInteger2;
        }

        internal bool epb(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 9050) && x.ObjectID == newInteger2;
        }

        internal bool epc(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 9050) && x.ObjectID == newInteger2;
        }

        internal bool epd(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 9050) && x.ObjectID == newInteger2;
        }

        internal bool epe(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 9100) && x.ObjectID == newInteger2;
        }

        /// <summary>
        /// Stores newCalledProcedureID in the line's OnResize slot. Whatever value that field holds
        /// at the call is written unchanged, including one that was never set.
        /// </summary>
        internal void epf(ProcedurelinesClass c)
        {
            c.OnResize = newCalledProcedureID;
        }

        /// <summary>
        /// epg and eph are identical; both set onDoubleClick to newCalledProcedureID.
        /// </summary>
        internal void epg(ProcedurelinesClass c)
        {
            c.onDoubleClick = newCalledProcedureID;
        }

        internal void eph(ProcedurelinesClass c)
        {
            c.onDoubleClick = newCalledProcedureID;
        }

        /// <summary>
        /// Assigns the activate handler. The value written is whatever newCalledProcedureID holds
        /// when this runs.
        /// </summary>
        internal void epi(ProcedurelinesClass c)
        {
            c.onActivate = newCalledProcedureID;
        }

        /// <summary>
        /// Assigns the language-change handler procedure id.
        /// </summary>
        internal void epj(ProcedurelinesClass c)
        {
            c.OnLanguageChange = newCalledProcedureID;
        }

        /// <summary>
        /// Sets the enter handler. The leave handler is assigned separately below, so setting one
        /// leaves the other unchanged.
        /// </summary>
        internal void epk(ProcedurelinesClass c)
        {
            c.onEnter = newCalledProcedureID;
        }

        internal void epl(ProcedurelinesClass c)
        {
            c.onLeave = newCalledProcedureID;
        }

        internal bool epm(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7005) && x.ObjectID == newInteger3;
        }

        /// <summary>
        /// Assigns the procedure called on mtable update. The matching query id is set by the next
        /// method from a different field.
        /// </summary>
        internal void epn(ProcedurelinesClass c)
        {
            c.onMtableUpdate = newCalledProcedureID;
        }

        /// <summary>
        /// Takes its value from newInteger2, not from newCalledProcedureID, so the query id and the
        /// update procedure come from separate captured fields.
        /// </summary>
        internal void epo(ProcedurelinesClass c)
        {
            c.onMtableQueryID = newInteger2;
        }

        /// <summary>
        /// Stores newCalledProcedureID in the lanuchFileManager member, under that name as it
        /// stands.
        /// </summary>
        internal void epp(ProcedurelinesClass c)
        {
            c.lanuchFileManager = newCalledProcedureID;
        }

        internal bool epq(ProcedurelinesClass x)
        {
            // Matches unattached lines with command 6020 for the current object.
            return (x.ProcedureID == -1 && x.CommandID == 6020) && x.ObjectID == newObjectID;
        }

        internal bool epr(ProcedurelinesClass x)
        {
            // Matches unattached lines with command 6001 for the current object.
            return (x.ProcedureID == -1 && x.CommandID == 6001) && x.ObjectID == newObjectID;
        }

        internal bool eps(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 9100) && x.ObjectID == newInteger3;
        }

        internal bool ept(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7005) && x.ObjectID == newInteger4;
        }

        internal bool epu(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 9100) && x.ObjectID == newDouble5;
        }

        internal bool epv(AppComponents x)
        {
            // Restricted to "ImageListbox" components. The comparison is ordinal and
            // case-sensitive, so a stored type with different casing does not match.
            return (x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "ImageListbox") && x.ComponentName == newObjectNameResolved;
        }

        internal bool epw(AppComponents x)
        {
            // Restricted to "Image" components. An "ImageListbox" of the same name does not match,
            // because string equality is exact rather than a prefix test.
            return (x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Image") && x.ComponentName == newObjectNameResolved;
        }

        internal bool epx(ProcedurelinesClass x)
        {
            // The command id comes from efx.commandID instead of a literal, so this one predicate
            // serves whatever command efx holds at the moment of the call.
            return (x.ProcedureID == -1 && x.CommandID == efx.commandID) && x.ObjectID == newObjectID;
        }

        internal bool epy(AppVariables x)
        {
            // Only variables with VariableTypeInteger 2 in the published app match, so a
            // same-named variable of another type is ignored.
            return (x.VariableName == newObjectNameResolved && x.VariableTypeInteger == 2) && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool epz(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == efx.commandID) && x.ObjectID == newObjectID;
        }

        internal bool eqa(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.VariableTypeInteger == 2) && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool eqb(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == efx.commandID) && x.ObjectID == newObjectID;
        }

        internal bool eqc(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.VariableTypeInteger == 2) && x.AppID == SharedDataStructures.publishedApID;
        }

        /// <summary>
        /// Matches by name and app with no type filter, so a variable of any type with that name
        /// qualifies.
        /// </summary>
        internal bool eqd(AppVariables x)
        {
            return x.VariableName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool eqe(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == efx.commandID) && x.ObjectID == newObjectID;
        }

        internal bool eqf(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7004) && x.ObjectID == newInteger5;
        }

        internal bool eqg(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == efx.commandID) && x.ObjectID == newObjectID;
        }

        internal bool eqh(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7004) && x.ObjectID == newInteger5;
        }

        internal bool eqi(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7005) && x.ObjectID == newInteger5;
        }

        /// <summary>
        /// Matches any component with this name in any app, with no app or type filter. If names
        /// repeat across apps, the first match found by the caller wins.
        /// </summary>
        internal bool eqj(AppComponents x)
        {
            return x.ComponentName == newObjectNameResolved;
        }

        /// <summary>
        /// Keyed on newString4 rather than newObjectNameResolved, so it finds a second, separately
        /// named variable.
        /// </summary>
        internal bool eqk(AppVariables x)
        {
            return x.VariableName == newString4 && x.AppID == SharedDataStructures.publishedApID;
        }

        /// <summary>
        /// Same as the newString4 lookup above, but also requires VariableTypeInteger 2.
        /// </summary>
        internal bool eql(AppVariables x)
        {
            return (x.VariableName == newString4 && x.VariableTypeInteger == 2) && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool eqm(AppVariables x)
        {
            // The required variable type comes from efx.variableTypeNumber, so the accepted type
            // follows whatever efx holds at the call.
            return (x.VariableName == newObjectNameResolved && x.VariableTypeInteger == efx.variableTypeNumber) && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool eqn(AppComponents x)
        {
            return x.ComponentName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool eqo(AppComponents x)
        {
            return x.ComponentName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool eqp(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.VariableTypeInteger == efx.variableTypeNumber) && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool eqq(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.VariableTypeInteger == efx.variableTypeNumber) && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool eqr(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7004) && x.ObjectID == newInteger4;
        }

        internal bool eqs(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7005) && x.ObjectID == newInteger4;
        }

        internal bool eqt(AppComponents x)
        {
            return x.ComponentName == newObjectNameResolved;
        }

        internal bool equ(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.VariableTypeInteger == efx.variableTypeNumber) && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool eqv(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.VariableTypeInteger == efx.variableTypeNumber) && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool eqw(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.VariableTypeInteger == efx.variableTypeNumber) && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool eqx(AppVariables x)
        {
            return x.VariableName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool eqy(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.VariableTypeInteger == efx.variableTypeNumber) && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool eqz(AppComponents x)
        {
            return x.ComponentName == newObjectNameResolved;
        }

        internal bool era(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.VariableTypeInteger == efx.variableTypeNumber) && x.AppID == SharedDataStructures.publishedApID;
        }

        internal bool erb(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == efx.commandID) && x.ObjectID == newObjectID;
        }

        internal bool erc(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7004) && x.ObjectID == newDouble1;
        }

        internal bool erd(AppVariables x)
        {
            // Requires VariableTypeInteger 3. A variable with the same name and a different type
            // code is not found.
            return (x.VariableName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID) && x.VariableTypeInteger == 3;
        }

        internal bool ere(AppComponents x)
        {
            return x.ComponentName == newObjectNameResolved;
        }

        internal bool erf(AppComponents x)
        {
            return x.ComponentName == newObjectNameResolved;
        }

        internal bool erg(AppComponents x)
        {
            return x.ComponentName == newObjectNameResolved;
        }

        internal bool erh(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7006) && x.ObjectID == newInteger5;
        }

        internal bool eri(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID) && x.VariableTypeInteger == 3;
        }

        internal bool erj(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID) && x.VariableTypeInteger == 3;
        }

        internal bool erk(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7006) && x.ObjectID == newInteger4;
        }

        internal bool erl(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID) && x.VariableTypeInteger == 3;
        }

        internal bool erm(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID) && x.VariableTypeInteger == 3;
        }

        internal bool ern(AppVariables x)
        {
            return (x.VariableName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID) && x.VariableTypeInteger == 3;
        }

        internal bool ero(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == 7006) && x.ObjectID == newInteger5;
        }

        internal bool erp(ProcedurelinesClass x)
        {
            return (x.ProcedureID == -1 && x.CommandID == efx.commandID) && x.ObjectID == newObjectID;
        }
    }
}
