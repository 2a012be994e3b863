/*
 * Executes the lines of a published app one at a time, turning each line's numeric CommandID into
 * a call: declaration lines add the app's variables and components once per name, draw lines draw
 * a control and then register it as a component, and the remaining lines go to modify, bitmap,
 * variable, query, app and service handlers. Before dispatch, each line's fields are copied into
 * one ProcedureScope shared by the whole run and into a new LineFilters object, whose members
 * serve as the predicates and setters that the helpers pass to Any, Where and ForEach.
 * setVariable, joinStrings and storeResult write results through FolioSql.UpdateToAppVariable,
 * while addVariable and addComponent create entries through FolioSql. bindAppEvent either stores a
 * procedure ID on the app's header line or subscribes one of this class's handlers to a clock or
 * shared event. Lookups go through the shared lists in SharedDataStructures, filtered by the
 * published app ID, which is read again for every line.
 */
using System.Collections.Generic;
using System.Linq;
using Folio.SharedDataStructure;
using Folio.Win;
using ServiceTemplate;

namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {
        /// <summary>
        /// Runs the given lines of the published app in list order, on the UI thread: one switch on
        /// CommandID per line. Lines with ProcedureID -1 declare the app's objects: a variable or
        /// component declaration registers it, a draw line draws the control and registers it as a
        /// component. A 6041 line binds an app event to its CalledProcedureID. Arguments are the
        /// line's fields of the same name (integerN, stringN, doubleN; objectName is
        /// objectNameResolved, Id the line's ID, the procedure to call its CalledProcedureID, the
        /// exception procedure its ExceptionProcedureID). A modify line's property, type, value,
        /// component name and dictionary data are String1, String2, String3, String4 and String5;
        /// a non-zero Integer1, Integer2 or Integer3 makes the handler use the coded one instead.
        /// The other handlers' numbers are in CommandCodes (README: which field carries which
        /// argument).
        /// </summary>
        public void HandleProcedure(List<ProcedurelinesClass> procedureList, courierWebserviceClient client)
        {
            // One scope serves the whole run, and its fields are overwritten at the top of each
            // iteration, so any predicate that reads scope sees the current line.
            // variableTypeNumber is the exception: only declareVariable sets it, so between
            // declaration lines it keeps the code of the last declaration.
            var scope = new ProcedureScope();
            // Lines run strictly in list order, and none is skipped or retried. A CommandID that
            // matches no case falls out of the switch with no effect, and the loop goes on to the
            // next line.
            foreach (ProcedurelinesClass line in procedureList)
            {
                scope.commandID = line.CommandID;
                scope.procedureID = line.ProcedureID;
                scope.ObjectID = line.ObjectID;
                // String1 is kept as the scope's left value so that the scope-based filter used
                // for SQL construction rows can compare against it.
                scope.leftvalue = line.String1;
                // A new LineFilters is built for every line. Its members are handed out as
                // delegates, so they must carry this line's values. Reusing one from an earlier
                // line would make duplicate checks and header setters use stale names, IDs and
                // procedure numbers.
                var filters = new LineFilters
                {
                    scope = scope,
                    newObjectID = line.ObjectID,
                    newObjectNameResolved = line.objectNameResolved,
                    newInteger2 = line.Integer2,
                    newInteger3 = line.Integer3,
                    newInteger4 = line.Integer4,
                    newInteger5 = line.Integer5,
                    newInteger6 = line.Integer6,
                    newInteger7 = line.Integer7,
                    newDouble1 = line.Double1,
                    newDouble2 = line.Double2,
                    newDouble3 = line.Double3,
                    newDouble4 = line.Double4,
                    newDouble5 = line.Double5,
                    newString4 = line.String4,
                    newCalledProcedureID = line.CalledProcedureID,
                };
                // The error log names the line that was running (BaseCore.EventsPublishingAndLogging.cs).
                SharedDataStructures.globalProcedureID = line.ProcedureID;
                // Both globals are set before the switch, so anything a handler logs while this
                // line is running is recorded against this procedure and line, even if the handler
                // fails partway through.
                SharedDataStructures.globalProcedureLine = line.ProcedureLine;

                // The published app ID is read fresh for each line rather than once before the
                // loop. If a handler changes publishedApID, every line after it declares, looks up
                // and writes under the new ID.
                int app = SharedDataStructures.publishedApID;
                // A guarded case such as "case 7004 when ..." matches only when its when clause
                // holds. The switch takes the first case, in text order, whose value and guard
                // both match.
                switch (line.CommandID)
                {
                    // Variables (ProcedureID -1): VariableTypeInteger 1 integer, 2 string (a date
                    // is kept as text, ModifyControlsClass.cs), 3 double, 5 boolean, 6 bitmap,
                    // 8 PDF, 9 colour.
                    case 7004 when line.ProcedureID == -1: declareVariable(filters, line, "Integer", 1); break;
                    // Declares a string variable with type code 2. The date declaration below uses
                    // the same code but a different type name.
                    case 7005 when line.ProcedureID == -1: declareVariable(filters, line, "String", 2); break;
                    // Declares a double variable with type code 3.
                    case 7006 when line.ProcedureID == -1: declareVariable(filters, line, "Double", 3); break;
                    // Declares a boolean variable with type code 5. The boolean IF and function
                    // results at storeResult are written with this same code.
                    case 7007 when line.ProcedureID == -1: declareVariable(filters, line, "Boolean", 5); break;
                    // Date shares type code 2 with String, but addVariable records "Date" as its
                    // VariableType text. declareVariable's duplicate check is keyed by the type
                    // code held in scope.
                    case 7001 when line.ProcedureID == -1: declareVariable(filters, line, "Date", 2); break;
                    // Bitmap declarations do not go through declareVariable. They test their own
                    // filter and call addVariable directly with code 6, so
                    // scope.variableTypeNumber is left as it was.
                    case 9100 when line.ProcedureID == -1:
                        // When the predicate finds a bitmap variable of this name for the app, the
                        // line adds nothing. Running the declaration section twice therefore does
                        // not create a second entry.
                        if (!SharedDataStructures.AppVariablesList.Any(filters.BitmapVariableNamedObjectNameResolved))
                        {
                            addVariable(line, "Bitmap", 6);
                        }
                        break;
                    case 8501 when line.ProcedureID == -1:
                        if (!SharedDataStructures.AppVariablesList.Any(filters.BitmapListVariableNamedObjectNameResolved))
                        {
                            // A bitmap list gets type code 0 and starts with an empty
                            // ImageBitmapList rather than null. The object returned by addVariable
                            // is the one changed here.
                            addVariable(line, "BitmapList", 0).ImageBitmapList = new List<object>();
                        }
                        break;
                    case 8301 when line.ProcedureID == -1:
                        if (!SharedDataStructures.AppVariablesList.Any(filters.VideoListVariableNamedObjectNameResolved))
                        {
                            // A video list also gets type code 0, but no list object is created
                            // for it here.
                            addVariable(line, "VideoList", 0);
                        }
                        break;
                    case 9121 when line.ProcedureID == -1:
                        if (!SharedDataStructures.AppVariablesList.Any(filters.PolygonAppVariableNamedObjectNameResolved))
                        {
                            // A polygon variable has type code 0 and AppType "Polygon". Its
                            // PolygonPoints starts as an empty dictionary of points keyed by int.
                            AppVariables polygon = addVariable(line, "Polygon", 0);
                            polygon.AppType = "Polygon";
                            polygon.PolygonPoints = new Dictionary<int, System.Drawing.Point>();
                        }
                        break;
                    case 9050 when line.ProcedureID == -1:
                        // Colour: Double2..Double5 are red, green, blue, alpha (BaseCore.DrawBitmap9115.cs
                        // reads AppColor of the type 9 variable).
                        if (!SharedDataStructures.AppVariablesList.Any(x => filters.VariableNamedObjectNameResolvedCopy3(x) && x.VariableTypeInteger == 9))
                        {
                            // The casts truncate toward zero. A line with Double2 200.7, Double3
                            // 10, Double4 0 and Double5 255 gives Red 200, Green 10, Blue 0 and
                            // Alpha 255. The duplicate check pairs the name filter with type code
                            // 9, so a variable of the same name with another type code does not
                            // stop the colour from being added.
                            addVariable(line, "Color", 9).AppColor = new AppVariables.AppColorClass
                            {
                                Red = (int)line.Double2,
                                Green = (int)line.Double3,
                                Blue = (int)line.Double4,
                                Alpha = (int)line.Double5,
                            };
                        }
                        break;
                    // Unlike the declarations above, this case has no ProcedureID guard, so it
                    // runs whenever a 9004 line is reached. The line's ProcedureID is passed to
                    // createPDF.
                    case 9004:
                        // A PDF variable (type 8) holding a one-page document: Integer1 is the page
                        // size, String1 the text.
                        CreatePDF.createPDF(line.objectNameResolved, line.CommandID, app, line.ProcedureID, line.Integer1, line.String1);
                        break;

                    // Components (ProcedureID -1).
                    case 8001 when line.ProcedureID == -1:
                        // A font component is added at most once per name, as decided by
                        // FontComponentNamedObjectNameResolved. The values come from the line
                        // through addComponent.
                        if (!SharedDataStructures.AppComponentsList.Any(filters.FontComponentNamedObjectNameResolved))
                        {
                            addComponent(line, "Font", line.objectNameResolved);
                        }
                        break;
                    case 9123 when line.ProcedureID == -1:
                        // Rectangle components follow the same once-per-name rule, using their own
                        // filter.
                        if (!SharedDataStructures.AppComponentsList.Any(filters.RectangleComponentNamedObjectNameResolved))
                        {
                            addComponent(line, "Rectangle", line.objectNameResolved);
                        }
                        break;
                    case 1235 when line.ProcedureID == -1:
                        // A dictionary is a Dictionary<object, object> of dictionaryList (a 1235 line gives
                        // no key or value type); the component's Integer1 is its index there.
                        if (!SharedDataStructures.AppComponentsList.Any(filters.DictionaryComponentNamedObjectNameResolved))
                        {
                            // The dictionary is appended first and its index is taken afterwards
                            // as Count - 1. With two dictionaries already in dictionaryList, the
                            // new one sits at index 2 and the component's Integer1 becomes 2. This
                            // overwrites the line's own Integer1, which addComponent had copied
                            // in. Reversing these two steps would store the wrong index.
                            SharedDataStructures.dictionaryList.Add((System.Collections.IDictionary)ConstructDictionary(typeof(object), typeof(object)));
                            // addComponent returns the new component, so the index is set on that
                            // same object.
                            addComponent(line, "Dictionary", line.objectNameResolved).Integer1 = SharedDataStructures.dictionaryList.Count - 1;
                        }
                        break;
                    case 1117 when line.ProcedureID == -1:
                        // A named query: the reader "<name>Command" whose String1 is the SQL; its
                        // row pointer starts at the first row (rows count from 1, BaseCore.IncomingUpdates.cs).
                        if (!SharedDataStructures.AppComponentsList.Any(x => x.ComponentType == "Reader" && x.ComponentName == line.objectNameResolved + "Command" && x.AppID == app))
                        {
                            // The reader is named with the suffix: a 1117 line for "orders"
                            // creates the Reader "ordersCommand". The duplicate check looks for
                            // that suffixed name under this app, so a second 1117 line for
                            // "orders" adds nothing. rowsNumber starts at 1, the first row.
                            addComponent(line, "Reader", line.objectNameResolved + "Command").rowsNumber = 1;
                        }
                        break;
                    // These five codes share one body. Because the duplicate check also compares
                    // CommandID, a query can hold one row for each of these codes, for example
                    // both a 1112 row and a 1114 row.
                    case 1112 when line.ProcedureID == -1:
                    case 1113 when line.ProcedureID == -1:
                    case 1114 when line.ProcedureID == -1:
                    case 1133 when line.ProcedureID == -1:
                    case 1134 when line.ProcedureID == -1:
                        // A row of a query's SQL construction: LeftValue String1, RightValue
                        // String2, TableName String3, Database String4, connectingString String5.
                        if (!SharedDataStructures.SQLConstructionList.Any(x => filters.QueryNamedObjectNameResolvedWithScopeLeftvalue(x) && x.CommandID == line.CommandID))
                        {
                            // Each row is stored under the current user and the published app.
                            // queryName and connectingStringName both take objectNameResolved, and
                            // Type and RightType come from Integer1 and Integer2. The
                            // ExecuteQueryProcedure case filters these rows by the same user and
                            // app.
                            SharedDataStructures.SQLConstructionList.Add(new SQLConstruction
                            {
                                AppID = app,
                                UserID = SharedDataStructures.user_id,
                                CommandID = line.CommandID,
                                queryName = line.objectNameResolved,
                                connectingStringName = line.objectNameResolved,
                                Type = line.Integer1,
                                RightType = line.Integer2,
                                LeftValue = line.String1,
                                RightValue = line.String2,
                                TableName = line.String3,
                                Database = line.String4,
                                connectingString = line.String5,
                            });
                        }
                        break;

                    // Draw lines (ProcedureID -1) draw the control and register it.
                    case 6001:
                        // Each draw call receives the line's ID and the shared localConnection as
                        // well as its geometry and style fields. The control is drawn before
                        // registerControl adds its component.
                        drawControls.drawImage2(line.CommandID, app, line.ProcedureID, line.ID, localConnection, line.objectNameResolved, line.Integer1, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.Integer6, line.Integer7, line.String1, line.String2, line.String4, line.Double1, line.Double2, line.Double3, line.Double4, line.parent, line.ParentID);
                        // Registration comes after drawing and adds the Image component only if
                        // none of that name and type exists yet.
                        registerControl(filters, line, "Image");
                        break;
                    case 6002:
                        drawControls.DrawLabel2(line.CommandID, app, line.ProcedureID, line.ID, localConnection, line.objectNameResolved, line.Integer1, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.Integer6, line.Integer7, line.String1, line.String2, line.String4, line.Double1, line.Double2, line.Double3, line.Double4, line.Double5, line.parent, line.ParentID, line.ExceptionProcedureID);
                        // Labels are registered under the type "Label". The exception procedure is
                        // passed only to the label's draw call among these draw lines.
                        registerControl(filters, line, "Label");
                        break;
                    case 6003:
                        // The panel call also takes Double7 and the line's ObjectID, which the
                        // other draw calls here do not receive.
                        drawControls.drawPanel2(line.CommandID, app, line.ProcedureID, line.ID, localConnection, line.objectNameResolved, line.Integer1, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.Integer6, line.Integer7, line.String1, line.String2, line.String4, line.Double1, line.Double2, line.Double3, line.Double4, line.Double7, line.parent, line.ObjectID, line.ParentID);
                        registerControl(filters, line, "Panel");
                        break;
                    case 6004:
                        drawControls.drawBitmapTextbox(line.CommandID, app, line.ProcedureID, line.ID, localConnection, line.objectNameResolved, line.Integer1, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.Integer6, line.Integer7, line.String1, line.String2, line.String4, line.Double1, line.Double2, line.Double3, line.Double4, line.Double5, line.Double6, line.Double7, line.parent, line.ParentID);
                        registerControl(filters, line, "Textbox");
                        break;
                    case 6010:
                        drawControls.drawCustomBitmapCombobox(line.CommandID, app, line.ProcedureID, line.ID, localConnection, line.objectNameResolved, line.Integer1, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.Integer6, line.Integer7, line.String1, line.String2, line.String4, line.Double1, line.Double2, line.Double3, line.Double4, line.Double5, line.Double6, line.Double7, line.parent, line.ParentID);
                        registerControl(filters, line, "Combobox");
                        break;
                    case 6019:
                        drawControls.drawCustomListbox(line.CommandID, app, line.ProcedureID, line.ID, localConnection, line.objectNameResolved, line.Integer1, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.Integer6, line.Integer7, line.String1, line.String2, line.String4, line.Double1, line.Double2, line.Double3, line.Double4, line.Double5, line.Double6, line.Double7, line.parent, line.ParentID);
                        registerControl(filters, line, "Listbox");
                        break;
                    case 6020:
                        drawControls.drawCustomImageListbox(line.CommandID, app, line.ProcedureID, line.ID, localConnection, line.objectNameResolved, line.Integer1, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.Integer6, line.Integer7, line.String1, line.String2, line.String4, line.Double1, line.Double2, line.Double3, line.Double4, line.Double5, line.Double6, line.Double7, line.parent, line.ParentID);
                        registerControl(filters, line, "ImageListbox");
                        break;
                    case 6006:
                        // Video, map, rich text box and web browser lines are drawn, but this
                        // method makes no registerControl call for them, so no component is added
                        // here for those controls.
                        drawControls.drawVideo2(line.CommandID, app, line.ProcedureID, line.ID, localConnection, line.objectNameResolved, line.Integer1, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.Integer7, line.String1, line.String2, line.String4, line.Double1, line.Double2, line.Double3, line.Double4, line.parent, line.ParentID);
                        break;
                    case 6015:
                        drawControls.drawMap(line.CommandID, app, line.ProcedureID, line.ID, localConnection, line.objectNameResolved, line.Integer1, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.Integer6, line.Integer7, line.String1, line.String2, line.String4, line.Double1, line.Double2, line.Double3, line.Double4, line.parent, line.ParentID);
                        break;
                    case 6074:
                        drawControls.drawRichTextbox2(line.CommandID, app, line.ProcedureID, line.ID, localConnection, line.objectNameResolved, line.Integer1, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.Integer6, line.Integer7, line.String1, line.String2, line.String4, line.Double1, line.Double2, line.Double3, line.Double4, line.Double6, line.Double7, line.parent, line.ParentID);
                        break;
                    case 9201:
                        // The timer call gets neither the line ID nor localConnection. The timer
                        // is still registered as a "Timer" component, which the modify-timer lines
                        // below work with.
                        drawControls.drawTimer2(line.CommandID, app, line.ProcedureID, line.objectNameResolved, line.Integer1, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.Integer6, line.String1, line.String2);
                        registerControl(filters, line, "Timer");
                        break;
                    case 9889:
                        drawControls.drawWebBrowser(line.CommandID, app, line.ProcedureID, line.ID, localConnection, line.objectNameResolved, line.Integer1, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.Integer6, line.Integer7, line.String1, line.String2, line.String4, line.Double1, line.Double2, line.Double3, line.Double4, line.parent, line.ParentID);
                        break;

                    // Modify lines: the handler finds the control by objectNameResolved, or by
                    // ObjectID under the draw command it stands for.
                    case 6012:
                        // Modify handlers receive CalledProcedureID in the argument position where
                        // the draw handlers take ProcedureID, plus ObjectID, so they can find the
                        // control by ID when it is not found by name.
                        modifyControls.drawModifyLabel(line.CommandID, app, line.CalledProcedureID, line.ID, localConnection, line.String4, line.objectNameResolved, line.String1, line.String2, line.String3, line.String5, line.Integer1, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.ObjectID, line.Double1, line.Double2, line.Double3, line.ParentID, line.ExceptionProcedureID);
                        break;
                    case 6008:
                        modifyControls.drawModifyPanel(line.CommandID, app, line.CalledProcedureID, line.ID, localConnection, line.String4, line.objectNameResolved, line.String1, line.String2, line.String3, line.Integer1, line.Integer3, line.Integer4, line.Integer5, line.String5, line.Integer2, line.ObjectID, line.Double1, line.Double2, line.Double3, line.Double4, line.Double5, line.ParentID, line.ExceptionProcedureID, line.parent);
                        break;
                    case 6013:
                        modifyControls.drawModifyTextBox(line.CommandID, app, line.CalledProcedureID, line.ID, localConnection, line.String4, line.objectNameResolved, line.String1, line.String2, line.String3, line.Integer1, line.Integer3, line.Integer5, line.String5, line.Integer2, line.Integer4, line.ObjectID, line.Double1, line.Double2, line.Double3, line.ParentID, line.ExceptionProcedureID);
                        break;
                    case 6011:
                        modifyControls.DrawModifyCustomCombobox(line.CommandID, app, line.CalledProcedureID, line.ID, localConnection, line.String4, line.objectNameResolved, line.String1, line.String2, line.String3, line.String5, line.Integer1, line.Integer3, line.Integer5, line.CalledProcedureID, line.Integer4, line.Integer2, line.ObjectID, line.Double1, line.Double2, line.Double3, line.ParentID, line.ExceptionProcedureID);
                        break;
                    case 6031:
                        modifyControls.drawModifyCustomListbox(line.CommandID, app, line.CalledProcedureID, line.ID, localConnection, line.String4, line.objectNameResolved, line.String1, line.String2, line.String3, line.Integer1, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.String5, line.CalledProcedureID, line.ObjectID, line.Double1, line.Double2, line.Double3, line.ExceptionProcedureID);
                        break;
                    case 6021:
                        modifyControls.DrawModifyCustomImageListbox(line.CommandID, app, line.CalledProcedureID, line.ID, localConnection, line.String4, line.objectNameResolved, line.String1, line.String2, line.String3, line.Integer1, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.String5, line.CalledProcedureID, line.ObjectID, line.Double1, line.Double2, line.Double3, line.String2, line.String3, line.ExceptionProcedureID);
                        break;
                    case 6009:
                        modifyControls.drawModifyImageContainer(line.CommandID, app, line.CalledProcedureID, line.ID, localConnection, line.String4, line.objectNameResolved, line.String1, line.String3, line.String2, line.String5, line.Integer3, line.Integer1, line.CalledProcedureID, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.ObjectID, line.Double3, line.Double4, line.Double5, line.ParentID);
                        break;
                    case 6014:
                        modifyControls.drawModifyVideoContainer(line.CommandID, app, line.CalledProcedureID, line.ID, localConnection, line.objectNameResolved, line.String1, line.String3, line.String2, line.Integer1, line.Integer2, line.Integer3, line.Integer5, line.ObjectID, line.Double3);
                        break;
                    case 6018:
                        // The property handler is reached through the ModifyControls type rather
                        // than the modifyControls instance, and its return value is discarded.
                        _ = ModifyControls.property(line.CommandID, line.ObjectID, line.objectNameResolved, app, line.String4, line.String1, line.Integer1, line.Integer2, line.Integer3, line.Integer5, line.String3, line.Double1, line.Double3, line.Double4, line.Integer4, line.ParentID, line.String2);
                        break;
                    case 9202:
                    case 9203:
                    case 9204:
                        // The three timer codes share one handler, which receives CommandID to
                        // tell them apart.
                        modifyControls.DrawModifyTimer(line.CommandID, app, line.objectNameResolved, line.CalledProcedureID, line.Integer1, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.ObjectID, line.ExceptionProcedureID);
                        break;
                    case 9899:
                        // The control-changed handler's return value is discarded, so nothing from
                        // it reaches later lines through this method.
                        _ = drawControls.DoAppControlChanged(line.CommandID, line.ObjectID, line.String4, app, line.String3, line.ParentID, line.Integer2, line.Integer1, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.Double3, line.String1, line.objectNameResolved);
                        break;
                    case 9006:
                    case 9007:
                        // Both PDF item codes go to modifyPDFItems, which receives CommandID to
                        // tell them apart and the exception procedure for failures.
                        modifyControls.modifyPDFItems(line.objectNameResolved, line.ObjectID, line.CommandID, app, line.Double1, line.Double2, line.Double3, line.Double4, line.Double7, line.Integer1, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.Integer6, line.Integer7, line.String1, line.String2, line.String3, line.ExceptionProcedureID);
                        break;

                    // Bitmap lines: the target is the 9100 bitmap (8501 list for 8512/8513)
                    // named by objectNameResolved or by ObjectID.
                    case 9112:
                        // Each bitmap handler receives the line's full set of integer, string and
                        // double fields, along with ObjectID and the resolved name used to find
                        // its target.
                        drawBitmap9112(line.CommandID, line.ObjectID, line.objectNameResolved, localConnection, line.Integer1, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.Integer6, line.Integer7, line.String1, line.String2, line.String3, line.String4, line.String5, line.Double1, line.Double2, line.Double3, line.Double4, line.Double5, line.Double6, line.Double7, line.parent, line.ParentID, line.ExceptionProcedureID);
                        break;
                    case 9113:
                        drawBitmap9113(line.CommandID, line.ObjectID, line.objectNameResolved, localConnection, line.Integer1, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.Integer6, line.Integer7, line.String1, line.String2, line.String3, line.String4, line.String5, line.Double1, line.Double2, line.Double3, line.Double4, line.Double5, line.Double6, line.Double7, line.parent, line.ParentID, line.ExceptionProcedureID);
                        break;
                    case 9115:
                        drawBitmap9115(line.CommandID, line.ObjectID, line.objectNameResolved, localConnection, line.Integer1, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.Integer6, line.Integer7, line.String1, line.String2, line.String3, line.String4, line.String5, line.Double1, line.Double2, line.Double3, line.Double4, line.Double5, line.Double6, line.Double7, line.parent, line.ParentID, line.ExceptionProcedureID);
                        break;
                    case 8512:
                    case 8513:
                        // The bitmap-list codes also pass String7, a field that no other bitmap
                        // line here passes.
                        drawToBitmap(line.CommandID, line.ObjectID, line.objectNameResolved, line.Double1, line.Double2, line.Double3, line.Double4, line.Double5, line.Integer1, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.Integer6, line.Integer7, line.String1, line.String2, line.String3, line.String4, line.String5, line.String7);
                        break;

                    // Opens another app inside this one.
                    case 3010:
                        // The subapp handler receives the same full field set as the bitmap
                        // handlers, including the exception procedure.
                        openSubapp3010(line.CommandID, line.ObjectID, line.objectNameResolved, localConnection, line.Integer1, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.Integer6, line.Integer7, line.String1, line.String2, line.String3, line.String4, line.String5, line.Double1, line.Double2, line.Double3, line.Double4, line.Double5, line.Double6, line.Double7, line.parent, line.ParentID, line.ExceptionProcedureID);
                        break;

                    // Binds the app event coded in Integer1 to CalledProcedureID.
                    case 6041:
                        // Event binding needs the line, the app and the filters built for this
                        // line, whose setters write this line's CalledProcedureID and Integer2.
                        bindAppEvent(filters, line, app);
                        break;

                    // Variables: assignment and joining (the handler whose filters are class VariableFilters),
                    // math and functions; the result goes to the variable objectNameResolved.
                    case CommandCodes.setVariable:
                        // setVariable reads the value code itself, so this call passes only the
                        // line and the app.
                        setVariable(line, app);
                        break;
                    case CommandCodes.joinStrings:
                        joinStrings(line, app);
                        break;
                    case CommandCodes.mathOperation_integer:
                        // The integer math handler gets no app ID. It works from the two doubles,
                        // Integer2, String1 and the result name.
                        mathOperation_integer(line.Double1, line.Double2, line.Integer2, line.String1, line.objectNameResolved);
                        break;
                    case CommandCodes.setFloatMathOperation2:
                        setFloatMathOperation2(line.Integer3, line.Integer4, line.objectNameResolved, app, line.ProcedureID, line.ProcedureLine, SharedDataStructures.appType, line.String2, line.String3, line.Integer2, line.String1);
                        break;
                    case CommandCodes.setMathOperationBoolean:
                        // A null result leaves the variable untouched. Otherwise the boolean is
                        // written with type code 5, the same code a 7007 declaration uses.
                        storeResult(line, app, setMathOperationBoolean(line.Integer3, line.Integer4, line.objectNameResolved, app, line.ProcedureID, line.ProcedureLine, SharedDataStructures.appType, line.String2, line.String3, line.Integer2, line.String1), 5);
                        break;
                    case CommandCodes.functions_String:
                        // String results are written with type code 2.
                        storeResult(line, app, functions_String(line.Integer1, line.Integer2, line.CalledProcedureID, line.objectNameResolved, line.Double1, line.Double2, line.Double3, line.Double4, line.String1, line.String2, line.String3, line.String4, line.String5, line.ExceptionProcedureID), 2);
                        break;
                    case CommandCodes.functions_Integer:
                        // Integer results are written with type code 1, matching 7004
                        // declarations.
                        storeResult(line, app, functions_Integer(line.Integer1, line.Integer2, line.Double1, line.Double2, line.Double3, line.String1, line.String2, line.String3, line.ExceptionProcedureID), 1);
                        break;
                    case CommandCodes.functions_Double:
                        // Double results are written with type code 3.
                        storeResult(line, app, functions_Double(line.Integer1, line.Integer2, line.Double1, line.Double2, line.Double3, line.String1, line.String2, line.String3, line.String4, line.String5, line.ExceptionProcedureID), 3);
                        break;
                    case CommandCodes.functions_Boolean:
                        storeResult(line, app, functions_Boolean(line.Integer1, line.Integer2, line.CalledProcedureID, line.String1, line.String2, line.String3, line.String4, line.String5, line.Double1, line.Double2, line.Double3, line.Double4, line.Double5, line.ExceptionProcedureID), 5);
                        break;
                    case CommandCodes.functions_Datetime:
                        // Date-time results are written with type code 2, the code Date
                        // declarations share with String.
                        storeResult(line, app, functions_Datetime(line.Integer1, line.Integer2, line.CalledProcedureID, line.objectNameResolved, line.Double1, line.Double2, line.Double3, line.Double4, line.String1, line.String2, line.String3, line.String4, line.String5), 2);
                        break;

                    // IF compares its two values (String2 coded by Integer1, String3 by Integer2;
                    // Integer4/Integer5 the declarations of "By ID" values) with the operator
                    // coded in Integer3, or String1; ELSE runs only when the last IF did not.
                    case CommandCodes.logicOperation:
                        // The flag is cleared before each IF is evaluated, so an ELSE that follows
                        // reads only what the most recent IF left in it.
                        SharedDataStructures.ifIFEXECUTED = 0;
                        // When the operator code in Integer3 yields a null dataValue, the text in
                        // String1 is used as the operator. Each operand goes through
                        // VariableTypeHelper with its value, its value code and its declaration
                        // ID.
                        logicOperation(SharedLogics.ControlPropoties(0, 0, line.Integer3).dataValue ?? line.String1,
                            VariableTypeHelper(line.String2, null, line.Integer1, line.Integer4, null),
                            VariableTypeHelper(line.String3, null, line.Integer2, line.Integer5, null), line.CalledProcedureID);
                        break;
                    case CommandCodes.logicOperationElse:
                        // The test of the flag and the queueing of the ELSE procedure happen under
                        // __lockObj, so other code that takes the same lock cannot change the flag
                        // between the two steps.
                        lock (SharedDataStructures.__lockObj)
                        {
                            if (SharedDataStructures.ifIFEXECUTED == 0)
                            {
                                // The ELSE body is not run inline. Its procedure is queued through
                                // queueProcedureLines2 with both extra arguments 0.
                                queueProcedureLines2(line.CalledProcedureID, 0, 0);
                            }
                        }
                        break;

                    case CommandCodes.ExecuteQueryProcedure:
                        // The SQL is the query variable's text; a variable with none gets the INSERT
                        // into String2 that BuildInsertSQL makes from the query's 1114 rows. No
                        // variable, or no 1114 rows, fails the line.
                        AppVariables query = SharedDataStructures.AppVariablesList.First(x => x.VariableName == line.objectNameResolved && x.AppID == app);
                        // ??= builds SQL only while the variable has no text. After the first run,
                        // the INSERT is kept on the variable and reused, and later changes to the
                        // 1114 rows do not alter it.
                        query.LongStringValue ??= SharedDataStructures.SQLConstructionList.Any(x => x.UserID == SharedDataStructures.user_id && x.AppID == app && x.queryName == line.objectNameResolved && x.CommandID == 1114)
                            ? BuildInsertSQL(SharedDataStructures.user_id, app, line.objectNameResolved, line.String2) : throw new System.InvalidOperationException("Query " + line.objectNameResolved + " has no 1114 rows");
                        // Integer3 becomes a bool by comparing it with newOption.True. Any other
                        // value, including 0, gives false.
                        ExecuteQueryProcedure(line.objectNameResolved, line.Integer1, line.Integer2, line.String1, line.String2, line.Integer3 == (int)newOption.True, line.String3, line.Integer4, line.Integer5, line.Integer6, line.Integer7, line.String6, line.String7);
                        break;

                    // The app itself.
                    case CommandCodes.AppBackgroundColor:
                        // Colour channels are truncated from Double2 to Double5 in the same order
                        // as a 9050 colour declaration: red, green, blue, alpha.
                        AppBackgroundColor(line.CommandID, app, (int)line.Double2, (int)line.Double3, (int)line.Double4, (int)line.Double5, line.Integer2, line.Integer3, line.Integer4, line.Integer5);
                        break;
                    case CommandCodes.AppBackgroundImage:
                        // bitmapVariable gives null when the app has no bitmap of that name, and
                        // null is what AppBackgroundImage then receives.
                        AppBackgroundImage(line.CommandID, app, bitmapVariable(line.objectNameResolved), line.objectNameResolved);
                        break;
                    case CommandCodes.setFormActiveControl:
                        setFormActiveControl(line.Integer1, line.objectNameResolved, app);
                        break;

                    // Draw, modify, documents.
                    case CommandCodes.drawScrollBar:
                        drawControls.drawScrollBar(line.CommandID, app, line.ProcedureID, line.ID, localConnection, line.objectNameResolved, line.Integer1, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.Integer6, line.Integer7, line.String1, line.String2, line.String4, line.Double1, line.Double2, line.Double3, line.Double4, line.Double5, line.Double6, line.Double7, line.parent, line.ParentID);
                        break;
                    case CommandCodes.drawModifyRichTextBox:
                        modifyControls.drawModifyRichTextBox(line.CommandID, app, line.CalledProcedureID, line.ID, localConnection, line.String4, line.objectNameResolved, line.String1, line.String2, line.String3, line.Integer1, line.Integer3, line.Integer5, line.String5, line.Integer2, line.Integer4, line.ObjectID, line.Double3);
                        break;
                    case CommandCodes.DrawModifyWebBrowserAsync:
                        drawControls.DrawModifyWebBrowserAsync(line.CommandID, app, line.CalledProcedureID, line.ID, line.String4, line.objectNameResolved, line.String1, line.String2, line.String3, line.Integer1, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.CalledProcedureID, line.ObjectID, line.Double1, line.Double2, line.Double3, line.Double4, line.Double5, line.ParentID, line.ExceptionProcedureID);
                        break;
                    case CommandCodes.drawPDF2:
                        drawControls.drawPDF2(line.CommandID, app, line.ProcedureID, line.ID, localConnection, line.objectNameResolved, line.Integer1, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.Integer6, line.Integer7, line.String1, line.String2, line.String4, line.Double1, line.Double2, line.Double3, line.Double4, line.parent, line.ParentID);
                        break;
                    case CommandCodes.drawPNG:
                        // Here the published app ID is matched against the registry's RunningID,
                        // and the AppID of that entry is what drawPNG receives.
                        DrawPNG.drawPNG(line.CommandID, SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == app).AppID, line.ProcedureID, line.ID, localConnection);
                        break;
                    case CommandCodes.endDocument:
                        EndDocument.endDocument(line.CommandID, app, line.ProcedureID);
                        break;
                    case CommandCodes.exportFile:
                        // exportFile and exportFileStream take the same arguments in the same
                        // order, so they differ only in the method called.
                        exportFile(line.Integer1, line.String1, line.Integer4, line.Integer2, line.String2, line.Integer5, line.Integer3, line.String3, line.Integer6, app);
                        break;
                    case CommandCodes.exportFileStream:
                        exportFileStream(line.Integer1, line.String1, line.Integer4, line.Integer2, line.String2, line.Integer5, line.Integer3, line.String3, line.Integer6, app);
                        break;

                    // Apps.
                    case CommandCodes.launchApp:
                        // The app to launch is given by the line's CalledProcedureID field.
                        launchApp(line.CalledProcedureID);
                        break;
                    case CommandCodes.restartApp:
                        restartApp();
                        break;
                    case CommandCodes.reloadWholeApp:
                        reloadWholeApp();
                        break;
                    case CommandCodes.addToPublishAppFromProcedureLine2:
                        addToPublishAppFromProcedureLine2(line.String1, line.String2);
                        break;

                    // Desktop, coding, search, chat and outside services.
                    case CommandCodes.fillFMSelectFolder:
                        fillFMSelectFolder(line.String1, line.Integer1, line.Integer2);
                        break;
                    case CommandCodes.fillCodingNameDictionary:
                        fillCodingNameDictionary(line.String1, line.String2, line.String3, line.String4);
                        break;
                    case CommandCodes.fillDesktopIconDictionary:
                        fillDesktopIconDictionary(line.String1, line.String2, bitmapVariable(line.String3));
                        break;
                    case CommandCodes.searchNewItem:
                        // A search line's Integer1 becomes a bool by comparison with
                        // newOption.True.
                        searchNewItem(line.String1, line.Integer1 == (int)newOption.True, line.Integer2, app);
                        break;
                    case CommandCodes.searchNewWebsite:
                        searchNewWebsite(line.String1, line.Integer1 == (int)newOption.True, line.Integer2, app);
                        break;
                    case CommandCodes.GetChatMessages:
                        GetChatMessages(line.Integer1, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.Double1);
                        break;
                    case CommandCodes.ChargeCreditCard_Run:
                        // The amount is Double1 converted to decimal, and a new ChargeCreditCard
                        // is created for each line.
                        new ChargeCreditCard().Run(line.String1, line.String2, (decimal)line.Double1, line.String3, line.String4, line.String5);
                        break;
                    case CommandCodes.sendTempPasswordEmail:
                        sendTempPasswordEmail(line.String1, line.String2, line.String3, line.String4);
                        break;
                    case CommandCodes.sendResetTempPasswordEmail:
                        sendResetTempPasswordEmail(line.String1, line.String2);
                        break;
                    case CommandCodes.sendNewDomainRequestEmail:
                        sendNewDomainRequestEmail(line.String1, line.String2);
                        break;
                }
            }
        }

        /// <summary>
        /// A setVariable line gives the variable objectNameResolved (any type) a value of its
        /// type. The value code Integer2 (SharedLogics.ControlPropoties) says where the value is:
        /// 51 the text String3; 651, 661, 641, 611 the integer, string, double or boolean variable
        /// whose declaration (7004, 7005, 7006, 7007) has the ObjectID Integer5; 652, 662, 642, 612
        /// that variable named String3. An unknown variable on either side changes nothing.
        /// </summary>
        private void setVariable(ProcedurelinesClass line, int app)
        {
            // The filter object carries the target name, String3 and Integer5. Its predicates read
            // these fields, and the steps below overwrite some of them between lookups.
            var o = new VariableFilters { variableName = line.objectNameResolved, string3 = line.String3, integer5 = line.Integer5 };
            // Indexing the dictionary throws KeyNotFoundException when the app has no entry there.
            List<ProcedurelinesClass> lines = SharedDataStructures.ProcedurelinesDictionary[app];
            // The target is looked up before the value, but a missing target only shows at the
            // final check, after the value has been resolved.
            AppVariables target = SharedDataStructures.AppVariablesList.FirstOrDefault(o.MatchesNamedVariable2);
            object value = null;
            // The value code in Integer2 is turned into a dataType text, and each case below
            // handles one text. A dataType not listed here leaves value null, so nothing is
            // written. For example, Integer2 51 is the literal case, where String3 is used exactly
            // as written.
            switch (SharedLogics.ControlPropoties(0, line.Integer2, 0).dataType)
            {
                case "Literal Value": value = line.String3; break;
                case "Integer Variable By ID":
                    // A by-ID lookup takes two steps. The declaration line whose ObjectID equals
                    // Integer5 supplies a variable name, and that name selects the variable whose
                    // value is taken. When no declaration line matches, the name is null and the
                    // value stays null.
                    o.variableValue = lines.FirstOrDefault(o.MatchesProcedureLine25)?.objectNameResolved;
                    value = SharedDataStructures.AppVariablesList.FirstOrDefault(o.MatchesTypedVariable72)?.IntegerValue;
                    break;
                case "String Variable By ID":
                    // String by ID follows the same two steps, with the name placed in
                    // variableValue for MatchesTypedVariable75.
                    o.variableValue = lines.FirstOrDefault(o.MatchesProcedureLine26)?.objectNameResolved;
                    value = SharedDataStructures.AppVariablesList.FirstOrDefault(o.MatchesTypedVariable75)?.StringValue;
                    break;
                case "Boolean Variable By ID":
                    // Boolean by ID places the found name in string3 instead, so that the by-name
                    // case it jumps to looks up that variable in place of the line's String3.
                    o.string3 = lines.FirstOrDefault(o.MatchesProcedureLine27)?.objectNameResolved;
                    // goto case continues in the "Boolean Variable Value" case, reusing its
                    // lookup.
                    goto case "Boolean Variable Value";
                case "Boolean Variable Value":
                    value = SharedDataStructures.AppVariablesList.FirstOrDefault(o.MatchesTypedVariable76)?.BooleanValue;
                    break;
                case "Double Variable By ID":
                    // Double by ID works like boolean by ID: the name replaces string3 and control
                    // jumps to the by-name double case.
                    o.string3 = lines.FirstOrDefault(o.MatchesProcedureLine28)?.objectNameResolved;
                    goto case "Double Variable Value";
                case "Double Variable Value":
                    value = SharedDataStructures.AppVariablesList.FirstOrDefault(o.MatchesTypedVariable77)?.DoubleValue;
                    break;
                // By-name cases use String3, as placed in the filter, as the variable name.
                case "Integer Variable Value": value = SharedDataStructures.AppVariablesList.FirstOrDefault(o.MatchesTypedVariable73)?.IntegerValue; break;
                case "String Variable Value": value = SharedDataStructures.AppVariablesList.FirstOrDefault(o.MatchesTypedVariable74)?.StringValue; break;
            }
            // value is null when the source variable is missing or holds no value, so in both
            // cases the target keeps its current value.
            if (target != null && value != null)
            {
                // The write uses the target's own name and type code, not the type implied by the
                // value code.
                FolioSql.UpdateToAppVariable(target.VariableName, value, app, target.VariableTypeInteger);
            }
        }

        /// <summary>
        /// A joinStrings line sets the string variable objectNameResolved to String1, String2,
        /// String3 and String5 joined; a part that names a string or integer variable of the app
        /// gives that variable's value.
        /// </summary>
        private void joinStrings(ProcedurelinesClass line, int app)
        {
            // Each part keeps its text so that joinPart can test whether it names a variable.
            var o = new VariableFilters { string1 = line.String1, string2 = line.String2, string3 = line.String3, string5 = line.String5 };
            // Parts are resolved separately and concatenated in the order String1, String2,
            // String3, String5. With String1 "Hi ", String2 "who" (a string variable holding
            // "Ann"), String3 "!" and String5 "!", the result is "Hi Ann!!".
            string joined = joinPart(o.string1, o.MatchesNamedVariable6, o.MatchesTypedVariable50, o.MatchesTypedVariable51)
                + joinPart(o.string2, o.MatchesNamedVariable7, o.MatchesTypedVariable52, o.MatchesTypedVariable53)
                + joinPart(o.string3, o.MatchesNamedVariable8, o.MatchesTypedVariable54, o.MatchesTypedVariable55)
                + joinPart(o.string5, o.MatchesNamedVariable9, o.MatchesTypedVariable56, o.MatchesTypedVariable57);
            // The joined text is always written with type code 2, whatever type the target was
            // declared with.
            FolioSql.UpdateToAppVariable(line.objectNameResolved, joined, app, 2);
        }

        /// <summary>
        /// Resolves one part of a join. named decides whether the part names a variable at all,
        /// asString is tried before asInteger, and when named matches but neither of the others
        /// does, the result is null, which + then treats as empty text.
        /// </summary>
        private static string joinPart(string part, System.Func<AppVariables, bool> named, System.Func<AppVariables, bool> asString, System.Func<AppVariables, bool> asInteger)
        {
            if (!SharedDataStructures.AppVariablesList.Any(named))
            {
                // Text that names no variable is joined exactly as written.
                return part;
            }
            AppVariables text = SharedDataStructures.AppVariablesList.FirstOrDefault(asString);
            // When both a string and an integer variable match, the string's value is used. An
            // integer value is joined as its ToString text, for example 42 as "42".
            return text != null ? text.StringValue : SharedDataStructures.AppVariablesList.FirstOrDefault(asInteger)?.IntegerValue.ToString();
        }

        /// <summary>Keeps a handler's result in the variable objectNameResolved of that type code.</summary>
        private static void storeResult(ProcedurelinesClass line, int app, object result, int variableType)
        {
            // A handler returning null leaves the variable unchanged rather than clearing it.
            if (result != null)
            {
                FolioSql.UpdateToAppVariable(line.objectNameResolved, result, app, variableType);
            }
        }

        /// <summary>The picture of the app's bitmap variable of that name (null when there is none).</summary>
        private static System.Drawing.Bitmap bitmapVariable(string name)
        {
            // The match uses the VariableType text "Bitmap" and the current published app ID. The
            // as cast also gives null when ImageBitmap holds something other than a Bitmap.
            return SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == name && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID)?.ImageBitmap as System.Drawing.Bitmap;
        }

        /// <summary>
        /// Adds the declared variable of this type to the published app unless one of that name
        /// and type is there.
        /// </summary>
        private void declareVariable(LineFilters filters, ProcedurelinesClass line, string variableType, int variableTypeNumber)
        {
            // The duplicate predicate reads the type code from the shared scope, so the code must
            // be stored there first. Otherwise the check would use the code of the previous
            // declaration line.
            filters.scope.variableTypeNumber = variableTypeNumber;
            // Only a variable with this name and this type code blocks the add, so the same name
            // may be declared again with a different type code.
            if (!SharedDataStructures.AppVariablesList.Any(filters.VariableOfTypeCodeScopeVariableTypeNumberNamedObjectNameResolved))
            {
                addVariable(line, variableType, variableTypeNumber);
            }
        }

        /// <summary>
        /// Creates the variable through FolioSql with a null value for the published app, then
        /// stamps the type code and the line's ObjectID on the returned object. Callers may set
        /// further fields on that same object.
        /// </summary>
        private AppVariables addVariable(ProcedurelinesClass line, string variableType, int variableTypeNumber)
        {
            // The app type, version and user come from the shared state, so the variable belongs
            // to whatever app is published when the line runs.
            AppVariables variable = FolioSql.AddToAppVariables<object>(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion, line.objectNameResolved, variableType, null, SharedDataStructures.user_id);
            variable.VariableTypeInteger = variableTypeNumber;
            variable.ObjectID = line.ObjectID;
            return variable;
        }

        /// <summary>Adds a component of the published app holding the line's values.</summary>
        private AppComponents addComponent(ProcedurelinesClass line, string componentType, string componentName)
        {
            // The line's five integers, ObjectID, strings and five doubles go to FolioSql in a
            // fixed order, and the remaining arguments are passed as 0.
            AppComponents component = FolioSql.AddToComponents2(localConnection, SharedDataStructures.publishedApID, componentType, componentName, SharedDataStructures.user_id,
                line.Integer1, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.ObjectID, 0,
                line.String1, line.String2, line.String3, line.Double1, line.Double2, line.Double3, line.Double4, line.Double5,
                line.String4, 0, line.String5, 0);
            // Every new component starts with an empty key-down map instead of null.
            component.OnKeyDownKeyValuePair = new Dictionary<int, int>();
            return component;
        }

        /// <summary>
        /// Registers a drawn control as a component of its type (the modify handlers keep its
        /// bounds, text and event procedures there), once per name.
        /// </summary>
        private void registerControl(LineFilters filters, ProcedurelinesClass line, string componentType)
        {
            // The match is by name first and then by type. A control with the same name but a
            // different component type is still added.
            if (!SharedDataStructures.AppComponentsList.Where(filters.ComponentNamedObjectNameResolved).Any(x => x.ComponentType == componentType))
            {
                // The component is named after the control, so later modify lines can find it by
                // objectNameResolved.
                addComponent(line, componentType, line.objectNameResolved);
            }
        }

        /// <summary>
        /// A 6041 line: Integer1 is the event (SharedLogics.ControlPropoties), CalledProcedureID the
        /// procedure it runs. Form events are kept on the app's header line (ProcedureID 0, line
        /// 0); the clock, coding, desktop and variable events go to the handlers that look up this
        /// line when they fire.
        /// </summary>
        private void bindAppEvent(LineFilters filters, ProcedurelinesClass line, int app)
        {
            // The header is every line of the app with ProcedureID 0 and ProcedureLine 0, copied
            // into a list. When no such line exists, form event bindings are set on nothing and
            // are dropped, and when several exist, each one is set.
            List<ProcedurelinesClass> header = SharedDataStructures.ProcedurelinesDictionary[app].Where(x => x.ProcedureID == 0 && x.ProcedureLine == 0).ToList();
            // An Integer1 with no case here binds nothing.
            switch (line.Integer1)
            {
                // Each form event setter copies this line's CalledProcedureID into the matching
                // field on each header line.
                case 523: header.ForEach(filters.SetOnResizeToCalledProcedureID); break;
                case 502: header.ForEach(filters.SetOnDoubleClickToCalledProcedureID); break;
                case 528: header.ForEach(filters.SetOnActivateToCalledProcedureID); break;
                case 524: header.ForEach(filters.SetOnLanguageChangeToCalledProcedureID); break;
                case 511: header.ForEach(filters.SetOnEnterToCalledProcedureID); break;
                case 512: header.ForEach(filters.SetOnLeaveToCalledProcedureID); break;
                // Event 542 stores two values: the procedure to call and, from Integer2, the query
                // ID.
                case 542: header.ForEach(filters.SetOnMtableUpdateToCalledProcedureID); header.ForEach(filters.SetOnMtableQueryIDToInteger2); break;
                case 545: header.ForEach(filters.SetLanuchFileManagerToCalledProcedureID); break;

                case 525:
                case 526:
                case 527:
                    // Each app has at most one clock, created by whichever of 525, 526 or 527
                    // comes first for it. Later clock lines for the same app reuse it.
                    if (!MidnightNotifierDictionary.TryGetValue(app, out MidnightNotifier notifier))
                    {
                        notifier = new MidnightNotifier();
                        MidnightNotifierDictionary.Add(app, notifier);
                    }
                    if (line.Integer1 == 525)
                    {
                        // Taking the handler off before adding it keeps one subscription to the
                        // minute event, however often the line runs.
                        notifier.MinuteChanged -= MinuteChangedEvent;
                        notifier.MinuteChanged += MinuteChangedEvent;
                        // setupMinute is called every time a 525 line runs, after the handler is
                        // attached.
                        notifier.setupMinute(app);
                    }
                    else if (line.Integer1 == 526)
                    {
                        // The hour event follows the same pattern, with setupHour called each time
                        // a 526 line runs.
                        notifier.HourChanged -= HourChangedEvent;
                        notifier.HourChanged += HourChangedEvent;
                        notifier.setupHour(app);
                    }
                    else
                    {
                        // 527 is the only remaining case here, so this branch handles the day
                        // event.
                        notifier.DayChanged -= DayChangedEvent;
                        notifier.DayChanged += DayChangedEvent;
                        notifier.setupDay(app);
                    }
                    break;

                // Each handler is taken off before it is put on, so it listens once however
                // often the line runs.
                case 601: CodinglinesEvent.UpdateProcedureNamesEvent -= Codinglines_UpdateProcedureNames; CodinglinesEvent.UpdateProcedureNamesEvent += Codinglines_UpdateProcedureNames; break;
                // The coding events use the same remove-then-add pattern, on events reached
                // through the CodinglinesEvent type.
                case 602: CodinglinesEvent.UpdateAppNameEvent -= Codinglines_UpdateAppNames; CodinglinesEvent.UpdateAppNameEvent += Codinglines_UpdateAppNames; break;
                case 603: CodinglinesEvent.UpdateProcedureLinesEvent -= Codinglines_UpdateProcedureLines; CodinglinesEvent.UpdateProcedureLinesEvent += Codinglines_UpdateProcedureLines; break;
                case 604: CodinglinesEvent.UpdateDesignObjectsEvent -= Codinglines_UpdateDesignObjects; CodinglinesEvent.UpdateDesignObjectsEvent += Codinglines_UpdateDesignObjects; break;
                case 605: CodinglinesEvent.UpdateDesignEventsEvent -= Codinglines_UpdateDesignEvents; CodinglinesEvent.UpdateDesignEventsEvent += Codinglines_UpdateDesignEvents; break;
                case 606: CodinglinesEvent.UpdateProcedureLinesEvent2 -= Codinglines_UpdateProcedureLines2; CodinglinesEvent.UpdateProcedureLinesEvent2 += Codinglines_UpdateProcedureLines2; break;
                // Desktop events are bound through DesktopEvent in the same way. Code 705 has no
                // case here, so it binds nothing.
                case 701: DesktopEvent.DesktopBackgroundEvent -= Desktop_UserBackground; DesktopEvent.DesktopBackgroundEvent += Desktop_UserBackground; break;
                case 702: DesktopEvent.DesktopUserIconsEvent -= Desktop_UserIcons; DesktopEvent.DesktopUserIconsEvent += Desktop_UserIcons; break;
                case 703: DesktopEvent.UpdateCurrentFolderEvent -= FileManage_UpdateCurrentFolder; DesktopEvent.UpdateCurrentFolderEvent += FileManage_UpdateCurrentFolder; break;
                case 704: DesktopEvent.DesktopSearchPanelEvent -= Desktop_SearchPanel; DesktopEvent.DesktopSearchPanelEvent += Desktop_SearchPanel; break;
                case 706: DesktopEvent.UpdateDesktopAppListEvent -= Desktop_UpdateDesktopAppList; DesktopEvent.UpdateDesktopAppListEvent += Desktop_UpdateDesktopAppList; break;
                case 707: DesktopEvent.UpdateUserBalanceEvent -= Desktop_UserBalance; DesktopEvent.UpdateUserBalanceEvent += Desktop_UserBalance; break;
                case 708: DesktopEvent.UpdateFileSyncCompleteEvent -= FileSyncCompletion; DesktopEvent.UpdateFileSyncCompleteEvent += FileSyncCompletion; break;
                // Event 541 attaches Variable_UpdateVariables to the shared variable update event,
                // again at most once.
                case 541: VariablesEvent.UpdateVariablesEvent -= Variable_UpdateVariables; VariablesEvent.UpdateVariablesEvent += Variable_UpdateVariables; break;
            }
        }
    }
}
