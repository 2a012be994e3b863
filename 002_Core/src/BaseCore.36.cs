using Folio.SharedDataStructure;

namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {
        /// <summary>The method-level locals of HandleProcedure that pg reads through efx, set anew for each line.</summary>
        private sealed class ProcedureScope
        {
            public int commandID, procedureID, ObjectID, variableTypeNumber;
            public string leftvalue;
        }

        private sealed partial class pg
        {
            // The per-line locals of HandleProcedure the predicates below read, and the link to its method-level ones.
            public ProcedureScope efx;
            public int newObjectID, newInteger2, newInteger3, newInteger4, newInteger5, newInteger6, newInteger7, newCalledProcedureID;
            public string newObjectNameResolved, newString4;
            public double newDouble1, newDouble2, newDouble3, newDouble4, newDouble5;

            /// <summary>
            /// Every procedure-line predicate here requires ProcedureID -1, so it only ever picks
            /// lines stored under that one ID; lines of any real procedure are never touched. Each
            /// field is read when the predicate runs, not when it is built.
            /// </summary>
            internal bool egh(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newObjectID;
            /// <summary>
            /// The variable type is checked here by its integer code 1, not by the type string, so
            /// the VariableType text has no effect on the match.
            /// </summary>
            internal bool egi(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            /// <summary>
            /// Components are matched by name, published app and the exact type text "Dictionary".
            /// A component of another type with the same name is not matched.
            /// </summary>
            internal bool egj(AppComponents x) => x.ComponentName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Dictionary";
            /// <summary>
            /// ObjectID is compared with == against a double. The match is exact, so a value that
            /// arrives through rounding, such as 2.9999999 against 3, does not match.
            /// </summary>
            internal bool egk(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newDouble1;
            /// <summary>
            /// Same shape as egk, but with command 7005 and newDouble2. A predicate can only ever
            /// match one command ID, so lines of neighbouring commands on the same object stay out
            /// of the result.
            /// </summary>
            internal bool egl(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == newDouble2;
            /// <summary>
            /// Command 1235 on newInteger5.
            /// </summary>
            internal bool egm(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 1235 && x.ObjectID == newInteger5;
            /// <summary>
            /// Command 9123 on newInteger7.
            /// </summary>
            internal bool egn(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9123 && x.ObjectID == newInteger7;
            /// <summary>
            /// Command 8301 on the object being created or changed.
            /// </summary>
            internal bool ego(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 8301 && x.ObjectID == newObjectID;
            /// <summary>
            /// VariableType is compared as an exact, case-sensitive string, so "videolist" does not
            /// match. The three predicates after the next line repeat this rule.
            /// </summary>
            internal bool egp(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "VideoList" && x.AppID == SharedDataStructures.publishedApID;
            internal bool egq(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "VideoList" && x.AppID == SharedDataStructures.publishedApID;
            internal bool egr(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 8301 && x.ObjectID == newObjectID;
            internal bool egs(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "VideoList" && x.AppID == SharedDataStructures.publishedApID;
            internal bool egt(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "VideoList" && x.AppID == SharedDataStructures.publishedApID;
            /// <summary>
            /// BitmapList variables of the published app, matched by the resolved object name.
            /// </summary>
            internal bool egu(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "BitmapList" && x.AppID == SharedDataStructures.publishedApID;
            internal bool egv(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "BitmapList" && x.AppID == SharedDataStructures.publishedApID;
            /// <summary>
            /// Command 8501 on the object being created or changed.
            /// </summary>
            internal bool egw(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 8501 && x.ObjectID == newObjectID;
            internal bool egx(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newDouble5;
            internal bool egy(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newDouble3;
            internal bool egz(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newDouble4;
            internal bool eha(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "BitmapList" && x.AppID == SharedDataStructures.publishedApID;
            internal bool ehb(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "BitmapList" && x.AppID == SharedDataStructures.publishedApID;
            internal bool ehc(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newDouble1;
            /// <summary>
            /// This line and the next form a pair on the same object, newDouble2, one for command
            /// 7006 and one for 7004. The pairs that follow repeat this for newDouble3, newDouble4,
            /// newDouble5 and newDouble1.
            /// </summary>
            internal bool ehd(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == newDouble2;
            internal bool ehe(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newDouble2;
            internal bool ehf(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == newDouble3;
            internal bool ehg(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newDouble3;
            internal bool ehh(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == newDouble4;
            internal bool ehi(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newDouble4;
            internal bool ehj(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == newDouble5;
            internal bool ehk(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newDouble5;
            /// <summary>
            /// Matches by newString4, not by the resolved object name, so it can pick a different
            /// variable from the name-based Bitmap predicates.
            /// </summary>
            internal bool ehl(AppVariables x) => x.VariableName == newString4 && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool ehm(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 8501 && x.ObjectID == newObjectID;
            internal bool ehn(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "BitmapList" && x.AppID == SharedDataStructures.publishedApID;
            internal bool eho(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "BitmapList" && x.AppID == SharedDataStructures.publishedApID;
            internal bool ehp(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newDouble5;
            internal bool ehq(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == newDouble1;
            internal bool ehr(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newDouble1;
            internal bool ehs(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == newDouble2;
            internal bool eht(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newDouble2;
            internal bool ehu(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == newDouble3;
            internal bool ehv(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newDouble3;
            /// <summary>
            /// Matched by newString4 with integer type code 1. ekg repeats this rule.
            /// </summary>
            internal bool ehw(AppVariables x) => x.VariableName == newString4 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            internal bool ehx(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == newDouble4;
            internal bool ehy(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newDouble4;
            internal bool ehz(AppVariables x) => x.VariableName == newString4 && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool eia(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 8501 && x.ObjectID == newObjectID;
            internal bool eib(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "BitmapList" && x.AppID == SharedDataStructures.publishedApID;
            internal bool eic(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "BitmapList" && x.AppID == SharedDataStructures.publishedApID;
            internal bool eid(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 8501 && x.ObjectID == newObjectID;
            internal bool eie(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 8501 && x.ObjectID == newObjectID;
            internal bool eif(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 8501 && x.ObjectID == newObjectID;
            /// <summary>
            /// Command 6003 on newInteger5. The next predicate picks command 6001 on the same
            /// object, so a caller can choose either command by which predicate it passes.
            /// </summary>
            internal bool eig(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 6003 && x.ObjectID == newInteger5;
            internal bool eih(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 6001 && x.ObjectID == newInteger5;
            /// <summary>
            /// Command 1117 on newDouble1. eip uses the same command on newObjectID.
            /// </summary>
            internal bool eii(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 1117 && x.ObjectID == newDouble1;
            internal bool eij(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newInteger4;
            /// <summary>
            /// Matches by ObjectID against newInteger2, not by name. The integer and string type
            /// codes must both agree, so a variable whose VariableTypeInteger is 5 but whose
            /// VariableType text is not "Boolean" is never selected.
            /// </summary>
            internal bool eik(AppVariables x) => x.ObjectID == newInteger2 && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID && x.VariableType == "Boolean";
            /// <summary>
            /// The command ID comes from efx.commandID and is read each time the predicate runs, so
            /// changing efx between two queries changes which lines match.
            /// </summary>
            internal bool eil(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == efx.commandID && x.ObjectID == newObjectID;
            internal bool eim(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newInteger3;
            internal bool ein(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newInteger3;
            internal bool eio(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newInteger7;
            internal bool eip(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 1117 && x.ObjectID == newObjectID;
            internal bool eiq(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newInteger3;
            /// <summary>
            /// Command 9100 on the object being created or changed. Many of the predicates below
            /// repeat this exact rule.
            /// </summary>
            internal bool eir(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newObjectID;
            /// <summary>
            /// Integer type code 6, with name and published-app scope.
            /// </summary>
            internal bool eis(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableTypeInteger == 6 && x.AppID == SharedDataStructures.publishedApID;
            internal bool eit(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newObjectID;
            /// <summary>
            /// Bitmap variables are matched by exact type text, name and published app. The many
            /// predicates with this body below all select the same set.
            /// </summary>
            internal bool eiu(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool eiv(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool eiw(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool eix(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newObjectID;
            internal bool eiy(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool eiz(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool eja(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool ejb(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool ejc(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newObjectID;
            /// <summary>
            /// Command 9050 is matched on newInteger6 here, but on newDouble3 in eku to ekw, so
            /// which object counts depends on the predicate chosen.
            /// </summary>
            internal bool ejd(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == newInteger6;
            internal bool eje(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool ejf(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool ejg(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newObjectID;
            internal bool ejh(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9123 && x.ObjectID == newInteger7;
            internal bool eji(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            /// <summary>
            /// The inner parentheses change nothing, because every condition is joined with
            /// &amp;&amp;. The match is the same as eig: ProcedureID -1, command 6003, object
            /// newInteger5.
            /// </summary>
            internal bool ejj(ProcedurelinesClass x) => x.ProcedureID == -1 && (x.CommandID == 6003 && x.ObjectID == newInteger5);
            internal bool ejk(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool ejl(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newObjectID;
            internal bool ejm(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool ejn(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool ejo(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newObjectID;
            internal bool ejp(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool ejq(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9123 && x.ObjectID == newInteger7;
            internal bool ejr(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool ejs(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newObjectID;
            internal bool ejt(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool eju(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newObjectID;
            /// <summary>
            /// Command 9100 on newInteger2, where the other 9100 predicates use newObjectID.
            /// </summary>
            internal bool ejv(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newInteger2;
            internal bool ejw(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            /// <summary>
            /// Command 9121 on the object being created or changed.
            /// </summary>
            internal bool ejx(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9121 && x.ObjectID == newObjectID;
            /// <summary>
            /// Filters on AppType, not VariableType. A variable named the same with another
            /// AppType, or with AppType null, is not matched.
            /// </summary>
            internal bool ejy(AppVariables x) => x.VariableName == newObjectNameResolved && x.AppType == "Polygon" && x.AppID == SharedDataStructures.publishedApID;
            internal bool ejz(AppVariables x) => x.VariableName == newObjectNameResolved && x.AppType == "Polygon" && x.AppID == SharedDataStructures.publishedApID;
            internal bool eka(AppVariables x) => x.VariableName == newObjectNameResolved && x.AppType == "Polygon" && x.AppID == SharedDataStructures.publishedApID;
            internal bool ekb(AppVariables x) => x.VariableName == newObjectNameResolved && x.AppType == "Polygon" && x.AppID == SharedDataStructures.publishedApID;
            internal bool ekc(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newObjectID;
            internal bool ekd(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == newInteger6;
            internal bool eke(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool ekf(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool ekg(AppVariables x) => x.VariableName == newString4 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID;
            internal bool ekh(AppComponents x) => x.ComponentName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Rectangle";
            internal bool eki(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newObjectID;
            internal bool ekj(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == newInteger6;
            internal bool ekk(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9123 && x.ObjectID == newInteger7;
            internal bool ekl(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool ekm(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool ekn(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newObjectID;
            internal bool eko(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            internal bool ekp(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID;
            /// <summary>
            /// Command 9004 on the object being created or changed. ekr is the same.
            /// </summary>
            internal bool ekq(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9004 && x.ObjectID == newObjectID;
            internal bool ekr(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9004 && x.ObjectID == newObjectID;
            /// <summary>
            /// Integer type code 8. The next predicate has the same rule.
            /// </summary>
            internal bool eks(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableTypeInteger == 8 && x.AppID == SharedDataStructures.publishedApID;
            internal bool ekt(AppVariables x) => x.VariableName == newObjectNameResolved && x.VariableTypeInteger == 8 && x.AppID == SharedDataStructures.publishedApID;
            internal bool eku(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == newDouble3;
            internal bool ekv(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == newDouble3;
            internal bool ekw(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == newDouble3;
            /// <summary>
            /// Font components of the published app with this name. eky is the same.
            /// </summary>
            internal bool ekx(AppComponents x) => x.ComponentName == newObjectNameResolved && x.ComponentType == "Font" && x.AppID == SharedDataStructures.publishedApID;
            internal bool eky(AppComponents x) => x.ComponentName == newObjectNameResolved && x.ComponentType == "Font" && x.AppID == SharedDataStructures.publishedApID;
            /// <summary>
            /// The procedure-ID test reads efx.procedureID rather than the component, so it gates
            /// the whole predicate: while efx.procedureID is not -1, no component matches at all.
            /// </summary>
            internal bool ekz(AppComponents x) => x.String2 == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID && efx.procedureID == -1;
            /// <summary>
            /// The parentheses are needed. Without them &amp;&amp; binds tighter than ||, and a
            /// component whose String2 equals the name would match in any app whatever
            /// efx.procedureID is. Here either the name or the Double5 link is enough, but the app
            /// and procedure conditions always apply.
            /// </summary>
            internal bool ela(AppComponents x) => (x.String2 == newObjectNameResolved || x.Double5 == efx.ObjectID) && x.AppID == SharedDataStructures.publishedApID && efx.procedureID == -1;
            /// <summary>
            /// Same rule as ela: a match by String2 name or by Double5 against efx.ObjectID, always
            /// limited to the published app and to efx.procedureID being -1.
            /// </summary>
            internal bool elb(AppComponents x) => (x.String2 == newObjectNameResolved || x.Double5 == efx.ObjectID) && x.AppID == SharedDataStructures.publishedApID && efx.procedureID == -1;
            /// <summary>
            /// Command 1133 on the object being created or changed.
            /// </summary>
            internal bool elc(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 1133 && x.ObjectID == newObjectID;
            /// <summary>
            /// UserID is part of the key, so a query of the same name saved by another user in the
            /// same published app is not matched.
            /// </summary>
            internal bool eld(SQLConstruction x) => x.UserID == SharedDataStructures.user_id && x.AppID == SharedDataStructures.publishedApID && x.queryName == newObjectNameResolved;
            /// <summary>
            /// Queries are matched by name within the published app only, whichever user saved
            /// them.
            /// </summary>
            internal bool ele(SQLConstruction x) => x.queryName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID;
            internal bool elf(SQLConstruction x) => x.LeftValue == efx.leftvalue && x.queryName == newObjectNameResolved;
            internal bool elg(SQLConstruction x) => x.LeftValue == efx.leftvalue && x.queryName == newObjectNameResolved;
            /// <summary>
            /// Command 1113 on the object being created or changed.
            /// </summary>
            internal bool elh(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 1113 && x.ObjectID == newObjectID;
            /// <summary>
            /// Same key as eld: current user, published app and query name must all agree.
            /// </summary>
            internal bool eli(SQLConstruction x) => x.UserID == SharedDataStructures.user_id && x.AppID == SharedDataStructures.publishedApID && x.queryName == newObjectNameResolved;
            internal bool elj(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == newInteger4;
            /// <summary>
            /// LeftValue is compared with efx.leftvalue using string equality, which is ordinal and
            /// case-sensitive. "Name" and "name" are different rows, and a null LeftValue matches
            /// only when efx.leftvalue is null too.
            /// </summary>
            internal bool elk(SQLConstruction x) => x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID && x.queryName == newObjectNameResolved;
            internal bool ell(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == newInteger5;
            /// <summary>
            /// From here to elq the predicates differ only in the command ID, 7001 to 7005, all on
            /// object newInteger5. Each one selects the lines of exactly one of these commands.
            /// </summary>
            internal bool elm(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7001 && x.ObjectID == newInteger5;
            internal bool eln(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7002 && x.ObjectID == newInteger5;
            internal bool elo(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7003 && x.ObjectID == newInteger5;
            internal bool elp(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == newInteger5;
            internal bool elq(ProcedurelinesClass x) => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == newInteger5;
            internal bool elr(SQLConstruction x) => x.queryName == newObjectNameResolved && x.AppID == SharedDataStructures.publishedApID;
            internal bool els(SQLConstruction x) => x.LeftValue == efx.leftvalue && x.queryName == newObjectNameResolved;
            internal bool elt(SQLConstruction x) => x.LeftValue == efx.leftvalue && x.queryName == newObjectNameResolved;
            internal bool elu(SQLConstruction x) => x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID && x.queryName == newObjectNameResolved;
            internal bool elv(SQLConstruction x) => x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID && x.queryName == newObjectNameResolved;
            internal bool elw(SQLConstruction x) => x.LeftValue == efx.leftvalue && x.AppID == SharedDataStructures.publishedApID && x.queryName == newObjectNameResolved;
        }
    }
}
