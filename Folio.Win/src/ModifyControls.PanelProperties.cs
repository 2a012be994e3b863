/*
 * Applies one property or event setting to a designed panel, or to the host panel that stands for
 * the main form, and keeps the shared component records in step with the controls. drawModifyPanel
 * first settles the component name, panel name, property, type and value from procedure definition
 * lines and SharedLogics lookups. It then branches on the property string. Layout and colour
 * branches compute one integer from a literal, a variable, a screen size or a function result,
 * write it into the panel's record in AppComponentsList, and then move, size or recolour the
 * control. Event branches store procedure IDs and variable names in that record and attach
 * handlers, removing each handler before adding it. Procedure lines and drawn panel lists are
 * keyed by SharedDataStructures.publishedApID, while component records, variables and drawn panels
 * are also filtered by the ApplicationID argument.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using Folio.SharedDataStructure;
using System.Drawing;

namespace Folio.Win
{
    public partial class ModifyControls
    {
        /// <summary>
        /// Callers pass one settings line split into fields; which of integer1 to integer5, double1
        /// to double5, type, value, parentID and parent matter depends on the property branch
        /// taken. Nothing is returned: results appear as control changes, updated AppComponentsList
        /// records and created or reset variables. Exceptions from lookups that find nothing are
        /// not caught, except inside parts of the Image branch, so every definition line or record
        /// a branch dereferences must exist before the call.
        /// </summary>
        public void drawModifyPanel(int CommandID, int ApplicationID, int ProcedureID, int Id,
            System.Data.SQLite.SQLiteConnection localConnection, string componentName, string panelName, string property,
            string type, string value, int integer1, int integer3, int integer4, int integer5, string dictionaryData, int integer2,
            int objectID, double double1, double double2, double double3, double double4, double double5, int parentID,
            int excptionID,string parent)
        {

            // Copies of the incoming arguments, taken before any override below. The image,
            // visibility, drop-files and drag branches read these originals, so, for example,
            // ExecutedQuery still sees the caller's type after a non-zero integer2 has replaced
            // type with a ControlPropoties name.
            string prevComponentName = componentName;
            string prevvalue = value;
            string prevtype = type;
            string prevproperty = property;

            // With an object ID, the component name comes from the definition line (ProcedureID
            // -1) that has the same command and object ID. Such a line must exist, because
            // objectNameResolved is read from FirstOrDefault without a null check.
            if (objectID > 0)
            {
                // CommandID 6008 is looked up as 6003. Because the parameter itself is changed,
                // the getComponentsNameBy_ObjectID call below also receives 6003, but only when
                // objectID was positive.
                if (CommandID == 6008)
                {
                    CommandID = 6003;
                }

                componentName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
               .Where(x => (x.ProcedureID == -1) && (x.CommandID == CommandID) && x.ObjectID == objectID).FirstOrDefault().objectNameResolved;

                Console.WriteLine(componentName);
            }

            // A second name resolution from integer5 and the dictionary data. When it returns
            // non-null it replaces both the passed componentName and the object ID result, so its
            // answer takes precedence.
            var objectNameResolved = SharedLogics.getComponentsNameBy_ObjectID(integer5, CommandID, dictionaryData,0);

            if (objectNameResolved != null)
            {
                componentName = objectNameResolved;
            }

            // Each call fills only one of its three slots, so three separate calls are made. They
            // run even when the matching integer is 0, but their results are used only under the
            // checks below.
            var propertyValue1 = SharedLogics.ControlPropoties(integer1, 0, 0).property;
            var typeValue1 = SharedLogics.ControlPropoties(0, integer2, 0).dataType;
            var valueValue1 = SharedLogics.ControlPropoties(0, 0, integer3).dataValue;

            // A property, type or value code replaces the passed string only when the code is
            // non-zero and the lookup found a name. For example, integer1 = 0 keeps property as
            // passed, and integer2 = 5 with a null dataType keeps type as passed.
            if (integer1 != 0 && propertyValue1 != null)
            {
                property = propertyValue1;
            }
            if (integer2 != 0 && typeValue1 != null)
            {
                type = typeValue1;
            }
            if (integer3 != 0 && valueValue1 != null)
            {
                value = valueValue1;

            }

            // For Visibility with no value code, value is set to the component name. In the
            // Visibility branch that string becomes the visibility text when integer2 is none of
            // 612, 611 or 201, and any text other than false shows the panel.
            if ((property == "Visibility") && integer3 == 0)
            {
                value = componentName;
            }

            // An empty panelName falls back to the resolved component name. A null panelName is
            // not replaced, since only the empty string matches here.
            if(panelName == "")
            {
                panelName = componentName;
            }

            // One integer result shared by the numeric branches. Any type a branch does not handle
            // leaves it at 0. For example, Left with type Property Value, which only Top reads,
            // moves the panel to X = 0.
            var propertyValue = 0;



            // Left computes the new X, stores it as Double1 of the panel record, then moves the
            // control while keeping the Y stored in the record. Top, Width and Height follow the
            // same pattern with Double2, Double3 and Double4.
            if (property == "Left")
            {
                #region
                
                if (type == "Literal Value")  {
                    // An empty or null literal falls back to double3, which Convert.ToInt32 rounds
                    // to the nearest integer with ties going to the even one: 45.6 gives 46 and
                    // 44.5 gives 44. A non-numeric literal such as 12px makes int.Parse throw
                    // FormatException.
                    if (value == null || value == "")
                    {
                        propertyValue = Convert.ToInt32(double3);
                    }
                    else
                    {
                        propertyValue = int.Parse(value);
                    }
                }

                else if (type == "Variable Value")
                {
                    // Reads a named variable of this application. If no variable has that name,
                    // FirstOrDefault returns null and reading IntegerValue throws. The Integer
                    // Variable Value case below yields 0 instead.
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList
                        .Where(x => x.VariableName == value && x.AppID == ApplicationID).FirstOrDefault().IntegerValue);
                }
                else if (type == "Integer Variable By ID")
                {
                    // A two-step lookup. The 7004 definition line with object ID integer5 gives a
                    // variable name, and that name is then searched under publishedApID rather
                    // than ApplicationID. Both steps must find a match, because neither result is
                    // null-checked.
                    var VariableName_6008 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                   .Where(x => (x.ProcedureID == -1) && (x.CommandID == 7004) && x.ObjectID == integer5).FirstOrDefault().objectNameResolved;

                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList
                                .Where(x => x.VariableName == VariableName_6008 && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault().IntegerValue);
                }
                else if (type == "Integer Variable Value")
                {
                    // The null-conditional read passes null to Convert.ToInt32 when the variable
                    // is missing, and Convert.ToInt32 returns 0 for null. An unknown name
                    // therefore sets the position to 0 instead of throwing.
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList
                               .Where(x => x.VariableName == value && x.AppID == ApplicationID).FirstOrDefault()?.IntegerValue);
                }
                else if (type == "System Variable")
                {
                    // Screen sizes come from whichever host panel is active: NewPanel when
                    // ifCoding is 1, LoginPanel when the app name is Desktop, otherwise the
                    // NewPanel2 entry tagged with ApplicationID. Any value other than ScreenWidth
                    // or ScreenHeight leaves 0.
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        if (value == "ScreenWidth")
                        {
                            propertyValue = DrawControls.NewPanel.Width;
                        }
                        else if (value == "ScreenHeight")
                        {
                            propertyValue = DrawControls.NewPanel.Height;
                        }
                    }
                    else if (SharedDataStructures.appName == "Desktop")
                    {
                        if (value == "ScreenWidth")
                        {
                            propertyValue = DrawControls.LoginPanel.Width;
                        }
                        else if (value == "ScreenHeight")
                        {
                            propertyValue = DrawControls.LoginPanel.Height;
                        }
                    }
                    else
                    {
                        // Every NewPanel2 slot is scanned and null slots are skipped. If several
                        // slots carry the same ApplicationID tag, the last one read decides the
                        // result.
                        for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                        {
                            if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
                            {
                                if (value == "ScreenWidth")
                                {
                                    propertyValue = DrawControls.NewPanel2[i].Width;
                                }
                                else if (value == "ScreenHeight")
                                {
                                    propertyValue = DrawControls.NewPanel2[i].Height;
                                }

                            }
                        }
                    }
                }


                int originalValue = 0;

                // The record is updated before the control moves, and also when no drawn panel is
                // found. ToList lets ForEach set Double1 on every record that matches app, type
                // Panel and name, so duplicate records all receive the value.
                SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentType == "Panel" && x.ComponentName == panelName)
                        .ToList().ForEach(c => c.Double1 = propertyValue);

                // The Y to keep comes from the record's Double2, not from the control. For
                // example, Left 50 with Double2 30 gives Location (50, 30). A missing record makes
                // the null-conditional read yield null, which converts to Y 0.
                originalValue = Convert.ToInt32(SharedDataStructures.AppComponentsList
                                         .Where(x => x.ComponentName == panelName && x.ComponentType == "Panel" && x.AppID == ApplicationID).FirstOrDefault()?.Double2);


                // This branch tests componentName, while Width, Height and the R, G and B branches
                // test panelName. The two differ only when a non-empty panelName was passed in.
                if (componentName == "Main Form")
                {

                    if (SharedDataStructures.ifCoding == 1)
                    {
                        // On the host only X changes and the current Y is kept. In this branch the
                        // host is NewPanel or the NewPanel2 entries; LoginPanel is not moved even
                        // for the Desktop app.
                        DrawControls.NewPanel.Location = new System.Drawing.Point(propertyValue, DrawControls.NewPanel.Location.Y);
                    }
                    else
                    {
                        for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                        {
                            if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
                            {
                                DrawControls.NewPanel2[i].Location = new System.Drawing.Point(propertyValue, DrawControls.NewPanel2[i].Location.Y);
                            }
                        }

                    }
                }
                else
                {
                    //THIS HANDLES ALL OTHER CONTROL APPEARENCE ON DESIGN FORM
                    var getPanelNew = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID]
                    .Where(x => x.Tag.ToString() == panelName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();

                    // The drawn panel is found by a Tag string equal to panelName and an
                    // AccessibleName that converts to ApplicationID. Where is evaluated only until
                    // FirstOrDefault finds a match, so Convert.ToInt32 throws if a non-numeric
                    // AccessibleName is reached before the match. A missing panel is skipped
                    // without error.
                    if (getPanelNew != null)
                    {
                        getPanelNew.Location = new System.Drawing.Point(propertyValue, originalValue);
                    }
                }
                #endregion
            }
                    else if (property == "Top")
            {
                #region
                // Top reads its integer in the same ways as Left, with one extra Property Value
                // case. The result is stored as Double2, and X is taken from Double1.
                if (type == "Literal Value")  {
                    if (value == null || value == "")
                    {
                        propertyValue = Convert.ToInt32(double3);
                    }
                    else
                    {
                        propertyValue = int.Parse(value);
                    }

                }
                else if (type == "Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList
                        .Where(x => x.VariableName == value && x.AppID == ApplicationID).FirstOrDefault().IntegerValue);
                }
                else if (type == "Integer Variable By ID")
                {
                    var VariableName_6008 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                   .Where(x => (x.ProcedureID == -1) && (x.CommandID == 7004) && x.ObjectID == integer5).FirstOrDefault().objectNameResolved;

                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList
                                .Where(x => x.VariableName == VariableName_6008 && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault().IntegerValue);
                }
                else if (type == "Integer Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList
                               .Where(x => x.VariableName == value && x.AppID == ApplicationID).FirstOrDefault()?.IntegerValue);
                }
                else if (type == "Property Value")
                {
                    // Property Value is relative to the current position: the drawn panel's Y plus
                    // the parsed value. For example, Y 40 with value 15 gives 55, and with value
                    // -10 gives 30. If the drawn panel is absent the result stays 0.
                    var getPanelNew = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID]
                       .Where(x => x.Tag.ToString() == panelName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();

                    if (getPanelNew != null)
                    {
                        propertyValue = getPanelNew.Location.Y;
                        propertyValue = propertyValue + int.Parse(value);
                    }
                }
                else if (type == "System Variable")
                {
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        if (value == "ScreenWidth")
                        {
                            propertyValue = DrawControls.NewPanel.Width;
                        }
                        else if (value == "ScreenHeight")
                        {
                            propertyValue = DrawControls.NewPanel.Height;
                        }
                    }
                    else if (SharedDataStructures.appName == "Desktop")
                    {
                        if (value == "ScreenWidth")
                        {
                            propertyValue = DrawControls.LoginPanel.Width;
                        }
                        else if (value == "ScreenHeight")
                        {
                            propertyValue = DrawControls.LoginPanel.Height;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                        {
                            if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
                            {
                                if (value == "ScreenWidth")
                                {
                                    propertyValue = DrawControls.NewPanel2[i].Width;
                                }
                                else if (value == "ScreenHeight")
                                {
                                    propertyValue = DrawControls.NewPanel2[i].Height;
                                }

                            }
                        }
                    }
                }


                // As in Left, the value is stored before the move. Double1 and Double2 together
                // let either branch rebuild the full point from the record alone.
                SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentType == "Panel" && x.ComponentName == panelName)
                        .ToList().ForEach(c => c.Double2 = propertyValue);

                int originalValue = 0;
                // X comes from the stored Double1. For example, Double1 120 with a new top of 75
                // gives Location (120, 75).
                originalValue = Convert.ToInt32(SharedDataStructures.AppComponentsList
                                         .Where(x => x.ComponentName == panelName && x.ComponentType == "Panel" && x.AppID == ApplicationID).FirstOrDefault()?.Double1);

                if (componentName == "Main Form")
                {
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        // On the host only Y changes, and X keeps the control's current value.
                        DrawControls.NewPanel.Location = new System.Drawing.Point(DrawControls.NewPanel.Location.X, propertyValue);
                    }
                    else
                    {
                        for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                        {
                            if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
                            {
                                DrawControls.NewPanel2[i].Location = new System.Drawing.Point(DrawControls.NewPanel2[i].Location.X, propertyValue);
                            }
                        }
                    }
                }
                else
                {
                    //THIS HANDLES ALL OTHER CONTROL APPEARENCE ON DESIGN FORM
                    var getPanelNew = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID]
                    .Where(x => x.Tag.ToString() == panelName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();

                    if (getPanelNew != null)
                    {
                        getPanelNew.Location = new System.Drawing.Point(originalValue, propertyValue);
                    }
                }
                #endregion
            }
            else if (property == "Width")
            {

                #region
                // Width is stored as Double3, and the height kept when a drawn panel is sized is
                // read back from Double4. Apart from the extra Integer type, the inputs match
                // those of Left.
                if (type == "Literal Value")  {
                    if (value == null || value == "")
                    {
                        propertyValue = Convert.ToInt32(double3);
                    }
                    else
                    {
                        propertyValue = int.Parse(value);
                    }
                }
                else if (type == "Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList
                        .Where(x => x.VariableName == value && x.AppID == ApplicationID).FirstOrDefault().IntegerValue);
                }
                else if (type == "Integer Variable By ID")
                {
                    var VariableName_6008 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                    .Where(x => (x.ProcedureID == -1) && (x.CommandID == 7004) && x.ObjectID == integer5).FirstOrDefault().objectNameResolved;

                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList
                                .Where(x => x.VariableName == VariableName_6008 && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault().IntegerValue);
                }
                else if (type == "Integer Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList
                               .Where(x => x.VariableName == value && x.AppID == ApplicationID).FirstOrDefault()?.IntegerValue);

                }
                else if (type == "System Variable")
                {
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        if (value == "ScreenWidth")
                        {
                            propertyValue = DrawControls.NewPanel.Width;
                        }
                        else if (value == "ScreenHeight")
                        {
                            propertyValue = DrawControls.NewPanel.Height;
                        }
                    }
                    else if (SharedDataStructures.appName == "Desktop")
                    {
                        if (value == "ScreenWidth")
                        {
                            propertyValue = DrawControls.LoginPanel.Width;
                        }
                        else if (value == "ScreenHeight")
                        {
                            propertyValue = DrawControls.LoginPanel.Height;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                        {
                            if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
                            {
                                if (value == "ScreenWidth")
                                {
                                    propertyValue = DrawControls.NewPanel2[i].Width;
                                }
                                else if (value == "ScreenHeight")
                                {
                                    propertyValue = DrawControls.NewPanel2[i].Height;
                                }

                            }
                        }
                    }
                }
                else if (type == "Integer" )
                {
                    // The Integer type takes its number from functions_Integer, called with
                    // integer5 as the first argument and the rest zero or null. The result is
                    // converted with Convert.ToInt32.
                    propertyValue = Convert.ToInt32(BaseCoreCtlr.CoreCtrl.functions_Integer(integer5, 0, 0, 0, 0, null, null, null, 0));
                }

                int originalValue = 0;

                // The width goes into Double3 of every matching panel record before any control is
                // resized. This happens even when no drawn panel exists.
                SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentType == "Panel" && x.ComponentName == panelName)
                        .ToList().ForEach(c => c.Double3 = propertyValue);

                // The height to keep is the record's Double4. For example, width 300 with Double4
                // 200 gives Size (300, 200). A missing record gives height 0.
                originalValue = Convert.ToInt32(SharedDataStructures.AppComponentsList
                                        .Where(x => x.ComponentName == panelName && x.ComponentType == "Panel" && x.AppID == ApplicationID).FirstOrDefault()?.Double4);

                // Unlike Left and Top, this test uses panelName. The host is resized only when the
                // panel name itself is Main Form.
                if (panelName == "Main Form")
                {
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        // Only the width changes on the host, and its current height is kept.
                        DrawControls.NewPanel.Size = new System.Drawing.Size(propertyValue, DrawControls.NewPanel.Size.Height);
                    }
                    else
                    {
                        for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                        {
                            if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
                            {
                                DrawControls.NewPanel2[i].Size = new System.Drawing.Size(propertyValue, DrawControls.NewPanel2[i].Size.Height);
                            }
                        }
                    }
                }
                else
                {
                    //THIS HANDLES ALL OTHER CONTROL APPEARENCE ON DESIGN FORM
                    var getPanelNew = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID]
                    .Where(x => x.Tag.ToString() == panelName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();

                    if (getPanelNew != null)
                    {
                        getPanelNew.Size = new System.Drawing.Size(propertyValue, originalValue);
                    }
                }
                #endregion
            }
            else if (property == "Height")
            {

                #region


                // Height mirrors Width with the fields swapped: it is stored as Double4, and the
                // width is read from Double3.
                if (type == "Literal Value") {
                    if (value == null || value == "")
                    {
                        propertyValue = Convert.ToInt32(double3);
                    }
                    else
                    {
                        propertyValue = int.Parse(value);
                    }
                }
                else if (type == "Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList
                        .Where(x => x.VariableName == value && x.AppID == ApplicationID).FirstOrDefault().IntegerValue);
                }
                else if (type == "Integer Variable By ID")
                {
                    var VariableName_6008 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                   .Where(x => (x.ProcedureID == -1) && (x.CommandID == 7004) && x.ObjectID == integer5).FirstOrDefault().objectNameResolved;

                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList
                                .Where(x => x.VariableName == VariableName_6008 && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault().IntegerValue);
                }
                else if (type == "Integer Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList
                               .Where(x => x.VariableName == value && x.AppID == ApplicationID).FirstOrDefault()?.IntegerValue);
                }
                else if (type == "System Variable")
                {
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        if (value == "ScreenWidth")
                        {
                            propertyValue = DrawControls.NewPanel.Width;
                        }
                        else if (value == "ScreenHeight")
                        {
                            propertyValue = DrawControls.NewPanel.Height;
                        }
                    }
                    else if (SharedDataStructures.appName == "Desktop")
                    {
                        if (value == "ScreenWidth")
                        {
                            propertyValue = DrawControls.LoginPanel.Width;
                        }
                        else if (value == "ScreenHeight")
                        {
                            propertyValue = DrawControls.LoginPanel.Height;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                        {
                            if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
                            {
                                if (value == "ScreenWidth")
                                {
                                    propertyValue = DrawControls.NewPanel2[i].Width;
                                }
                                else if (value == "ScreenHeight")
                                {
                                    propertyValue = DrawControls.NewPanel2[i].Height;
                                }

                            }
                        }
                    }
                }
                else if (type == "Integer")
                {
                    // Same functions_Integer source as in Width, keyed by integer5.
                    propertyValue = Convert.ToInt32(BaseCoreCtlr.CoreCtrl.functions_Integer(integer5, 0, 0, 0, 0, null, null, null, 0));
                }
                int originalValue = 0;

                SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentType == "Panel" && x.ComponentName == panelName)
                        .ToList().ForEach(c => c.Double4 = propertyValue);

                // The width to keep is the record's Double3. For example, Double3 300 with a new
                // height of 90 gives Size (300, 90).
                originalValue = Convert.ToInt32(SharedDataStructures.AppComponentsList
                                         .Where(x => x.ComponentName == panelName && x.ComponentType == "Panel" && x.AppID == ApplicationID).FirstOrDefault()?.Double3);

                if (panelName == "Main Form")
                {
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        // Only the height changes on the host, and its current width is kept.
                        DrawControls.NewPanel.Size = new System.Drawing.Size(DrawControls.NewPanel.Size.Width, propertyValue);
                    }
                    else
                    {
                        for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                        {
                            if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
                            {
                                DrawControls.NewPanel2[i].Size = new System.Drawing.Size(DrawControls.NewPanel2[i].Size.Width, propertyValue);
                            }
                        }
                    }
                }
                else
                {
                    //THIS HANDLES ALL OTHER CONTROL APPEARENCE ON DESIGN FORM
                    var getPanelNew = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID]
                    .Where(x => x.Tag.ToString() == panelName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();

                    if (getPanelNew != null)
                    {
                        getPanelNew.Size = new System.Drawing.Size(originalValue, propertyValue);
                    }
                }
                #endregion
            }
            else if (property == "Set size rectangle")
            {
                #region
                
                // All four start at 0. If the rectangle component is not found, the panel is
                // placed at (0, 0) with size 0 by 0.
                var Top = 0;
                var Left = 0;
                var Width = 0;
                var Height = 0;

                // Nothing happens unless integer2 names a rectangle object. The 9123 definition
                // line with that object ID must exist, otherwise reading objectNameResolved
                // throws.
                if (integer2 > 0)
                {
                    var RectangleName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                       .Where(x => (x.ProcedureID == -1) && (x.CommandID == 9123) && x.ObjectID == integer2).FirstOrDefault().objectNameResolved;

                    // The rectangle is a Rectangle component of the published app, matched by its
                    // resolved name. This search uses publishedApID, not ApplicationID.
                    var components = SharedDataStructures.AppComponentsList
                       .Where(x => x.ComponentName == RectangleName
                        && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Rectangle").FirstOrDefault();

                    if (components != null)
                    {
                        // Double1 to Double4 are copied in that order into Top, Left, Width and
                        // Height, each rounded by Convert.ToInt32.
                        Top = Convert.ToInt32(components.Double1);
                        Left = Convert.ToInt32(components.Double2);
                        Width = Convert.ToInt32(components.Double3);
                        Height = Convert.ToInt32(components.Double4);
                    }

                    if (panelName == "Main Form")
                    {
                        if (SharedDataStructures.ifCoding == 1)
                        {
                            // The point is built as (Top, Left), so Double1 becomes X and Double2
                            // becomes Y. For example, Double1 10, Double2 20, Double3 300 and
                            // Double4 150 give Location (10, 20) and Size (300, 150). The panel
                            // record is not updated in this branch.
                            DrawControls.NewPanel.Location = new System.Drawing.Point(Top, Left);
                            DrawControls.NewPanel.Size = new System.Drawing.Size(Width, Height);
                        }
                        else
                        {
                            for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                            {
                                if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
                                {
                                    // For NewPanel2 entries, Size is set before Location, the
                                    // reverse of the NewPanel case; both orders end with the same
                                    // bounds.
                                    DrawControls.NewPanel2[i].Size = new System.Drawing.Size(Width, Height);
                                    DrawControls.NewPanel2[i].Location = new System.Drawing.Point(Top, Left);
                                }
                            }
                        }
                    }
                    else
                    {
                        var getPanelNew = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID]
                               .Where(x => x.Tag.ToString() == panelName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();

                        if (getPanelNew != null)
                        {
                            getPanelNew.Location = new System.Drawing.Point(Top, Left);
                            getPanelNew.Size = new System.Drawing.Size(Width, Height);
                        }
                    }
                }
                #endregion
            }
            else if (property == "Color A")
            {

                #region
                // Colour channels accept only literal, named variable and screen-size inputs, and
                // any other type leaves 0. A literal is parsed with int.Parse and has no double3
                // fallback, so an empty value throws.
                if (type == "Literal Value")  {
                    propertyValue = int.Parse(value);
                }
                else if (type == "Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList
                        .Where(x => x.VariableName == value && x.AppID == ApplicationID).FirstOrDefault().IntegerValue);
                }
                else if (type == "System Variable")
                {
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        if (value == "ScreenWidth")
                        {
                            propertyValue = DrawControls.NewPanel.Width;
                        }
                        else if (value == "ScreenHeight")
                        {
                            propertyValue = DrawControls.NewPanel.Height;
                        }
                    }
                    else if (SharedDataStructures.appName == "Desktop")
                    {
                        if (value == "ScreenWidth")
                        {
                            propertyValue = DrawControls.LoginPanel.Width;
                        }
                        else if (value == "ScreenHeight")
                        {
                            propertyValue = DrawControls.LoginPanel.Height;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                        {
                            if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
                            {
                                if (value == "ScreenWidth")
                                {
                                    propertyValue = DrawControls.NewPanel2[i].Width;
                                }
                                else if (value == "ScreenHeight")
                                {
                                    propertyValue = DrawControls.NewPanel2[i].Height;
                                }

                            }
                        }
                    }
                }

                // Alpha is stored as Integer1 of the panel record. The R, G and B branches use
                // Integer2, Integer3 and Integer4.
                SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentType == "Panel" && x.ComponentName == panelName)
                        .ToList().ForEach(c => c.Integer1 = propertyValue);

                // As in Left, the host is chosen by componentName here, while the R, G and B
                // branches test panelName.
                if (componentName == "Main Form")
                {
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        // Only alpha changes; the other three channels are read back from the
                        // current BackColor. For example, (255, 10, 20, 30) with 128 gives (128,
                        // 10, 20, 30). FromArgb throws ArgumentException for values outside 0 to
                        // 255, and a screen size such as 800 falls outside that range.
                        int g = DrawControls.NewPanel.BackColor.G;
                        int r = DrawControls.NewPanel.BackColor.R;
                        int b = DrawControls.NewPanel.BackColor.B;

                        DrawControls.NewPanel.BackColor = System.Drawing.Color.FromArgb(propertyValue, r, g, b);
                    }
                    else
                    {
                        for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                        {
                            if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
                            {
                                // Each NewPanel2 entry tagged with ApplicationID keeps its own
                                // red, green and blue and gets only the new alpha.
                                int g = DrawControls.NewPanel2[i].BackColor.G;
                                int r = DrawControls.NewPanel2[i].BackColor.R;
                                int b = DrawControls.NewPanel2[i].BackColor.B;

                                DrawControls.NewPanel2[i].BackColor = System.Drawing.Color.FromArgb(propertyValue, r, g, b);

                            }
                        }
                    }
                }
                else
                {
                    //THIS HANDLES ALL OTHER CONTROL APPEARENCE ON DESIGN FORM
                    var getPanelNew = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID]
                    .Where(x => x.Tag.ToString() == panelName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();

                    if (getPanelNew != null)
                    {
                        // The drawn panel's red, green and blue are read back in the same way
                        // before BackColor is rebuilt with the new alpha.
                        int g = getPanelNew.BackColor.G;
                        int r = getPanelNew.BackColor.R;
                        int b = getPanelNew.BackColor.B;

                        getPanelNew.BackColor = System.Drawing.Color.FromArgb(propertyValue, r, g, b);
                    }
                }

                #endregion
            }
            else if (property == "Color R")
            {

                #region
                // Red takes the same inputs as Color A and is stored as Integer2. It is applied by
                // rebuilding BackColor with the current alpha, green and blue.
                if (type == "Literal Value") {
                    propertyValue = int.Parse(value);
                }
                else if (type == "Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList
                        .Where(x => x.VariableName == value && x.AppID == ApplicationID).FirstOrDefault().IntegerValue);
                }
                else if (type == "System Variable")
                {
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        if (value == "ScreenWidth")
                        {
                            propertyValue = DrawControls.NewPanel.Width;
                        }
                        else if (value == "ScreenHeight")
                        {
                            propertyValue = DrawControls.NewPanel.Height;
                        }
                    }
                    else if (SharedDataStructures.appName == "Desktop")
                    {
                        if (value == "ScreenWidth")
                        {
                            propertyValue = DrawControls.LoginPanel.Width;
                        }
                        else if (value == "ScreenHeight")
                        {
                            propertyValue = DrawControls.LoginPanel.Height;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                        {
                            if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
                            {
                                if (value == "ScreenWidth")
                                {
                                    propertyValue = DrawControls.NewPanel2[i].Width;
                                }
                                else if (value == "ScreenHeight")
                                {
                                    propertyValue = DrawControls.NewPanel2[i].Height;
                                }

                            }
                        }
                    }
                }

                SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentType == "Panel" && x.ComponentName == panelName)
                        .ToList().ForEach(c => c.Integer2 = propertyValue);

                if (panelName == "Main Form")
                {
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        // For example, BackColor (255, 0, 128, 64) with red 200 becomes (255, 200,
                        // 128, 64).
                        int a = DrawControls.NewPanel.BackColor.A;
                        int g = DrawControls.NewPanel.BackColor.G;
                        int b = DrawControls.NewPanel.BackColor.B;

                        DrawControls.NewPanel.BackColor = System.Drawing.Color.FromArgb(a, propertyValue, g, b);
                    }
                    else
                    {
                        for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                        {
                            if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
                            {
                                int a = DrawControls.NewPanel2[i].BackColor.A;
                                int g = DrawControls.NewPanel2[i].BackColor.G;
                                int b = DrawControls.NewPanel2[i].BackColor.B;

                                DrawControls.NewPanel2[i].BackColor = System.Drawing.Color.FromArgb(a, propertyValue, g, b);
                            }
                        }
                    }
                }
                else
                {
                    //THIS HANDLES ALL OTHER CONTROL APPEARENCE ON DESIGN FORM
                    var getPanelNew = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID]
                    .Where(x => x.Tag.ToString() == panelName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();

                    if (getPanelNew != null)
                    {
                        // The drawn panel keeps its alpha, green and blue, so only the red channel
                        // moves.
                        int a = getPanelNew.BackColor.A;
                        int g = getPanelNew.BackColor.G;
                        int b = getPanelNew.BackColor.B;

                        getPanelNew.BackColor = System.Drawing.Color.FromArgb(a, propertyValue, g, b);
                    }
                }

                #endregion
            }
            else if (property == "Color G")
            {

                #region
                // Green is stored as Integer3, and alpha, red and blue are kept from the current
                // colour.
                if (type == "Literal Value")  {
                    propertyValue = int.Parse(value);
                }
                else if (type == "Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList
                        .Where(x => x.VariableName == value && x.AppID == ApplicationID).FirstOrDefault().IntegerValue);
                }
                else if (type == "System Variable")
                {
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        if (value == "ScreenWidth")
                        {
                            propertyValue = DrawControls.NewPanel.Width;
                        }
                        else if (value == "ScreenHeight")
                        {
                            propertyValue = DrawControls.NewPanel.Height;
                        }
                    }
                    else if (SharedDataStructures.appName == "Desktop")
                    {
                        if (value == "ScreenWidth")
                        {
                            propertyValue = DrawControls.LoginPanel.Width;
                        }
                        else if (value == "ScreenHeight")
                        {
                            propertyValue = DrawControls.LoginPanel.Height;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                        {
                            if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
                            {
                                if (value == "ScreenWidth")
                                {
                                    propertyValue = DrawControls.NewPanel2[i].Width;
                                }
                                else if (value == "ScreenHeight")
                                {
                                    propertyValue = DrawControls.NewPanel2[i].Height;
                                }

                            }
                        }
                    }
                }

                SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentType == "Panel" && x.ComponentName == panelName)
                        .ToList().ForEach(c => c.Integer3 = propertyValue);

                if (panelName == "Main Form")
                {
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        // For example, (255, 200, 0, 64) with green 90 becomes (255, 200, 90, 64).
                        int a = DrawControls.NewPanel.BackColor.A;
                        int r = DrawControls.NewPanel.BackColor.R;
                        int b = DrawControls.NewPanel.BackColor.B;

                        DrawControls.NewPanel.BackColor = System.Drawing.Color.FromArgb(a, r, propertyValue, b);
                    }
                    else
                    {
                        for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                        {
                            if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
                            {
                                int a = DrawControls.NewPanel2[i].BackColor.A;
                                int r = DrawControls.NewPanel2[i].BackColor.R;
                                int b = DrawControls.NewPanel2[i].BackColor.B;

                                DrawControls.NewPanel2[i].BackColor = System.Drawing.Color.FromArgb(a, r, propertyValue, b);
                            }
                        }
                    }
                }
                else
                {
                    //THIS HANDLES ALL OTHER CONTROL APPEARENCE ON DESIGN FORM
                    var getPanelNew = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID]
                    .Where(x => x.Tag.ToString() == panelName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();

                    if (getPanelNew != null)
                    {
                        int a = getPanelNew.BackColor.A;
                        int r = getPanelNew.BackColor.R;
                        int b = getPanelNew.BackColor.B;

                        getPanelNew.BackColor = System.Drawing.Color.FromArgb(a, r, propertyValue, b);
                    }
                }
                #endregion
            }
            else if (property == "Color B")
            {


                #region
                // Blue is stored as Integer4, and alpha, red and green are kept from the current
                // colour.
                if (type == "Literal Value")  {
                    propertyValue = int.Parse(value);
                }
                else if (type == "Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList
                        .Where(x => x.VariableName == value && x.AppID == ApplicationID).FirstOrDefault().IntegerValue);
                }
                else if (type == "System Variable")
                {
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        if (value == "ScreenWidth")
                        {
                            propertyValue = DrawControls.NewPanel.Width;
                        }
                        else if (value == "ScreenHeight")
                        {
                            propertyValue = DrawControls.NewPanel.Height;
                        }
                    }
                    else if (SharedDataStructures.appName == "Desktop")
                    {
                        if (value == "ScreenWidth")
                        {
                            propertyValue = DrawControls.LoginPanel.Width;
                        }
                        else if (value == "ScreenHeight")
                        {
                            propertyValue = DrawControls.LoginPanel.Height;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                        {
                            if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
                            {
                                if (value == "ScreenWidth")
                                {
                                    propertyValue = DrawControls.NewPanel2[i].Width;
                                }
                                else if (value == "ScreenHeight")
                                {
                                    propertyValue = DrawControls.NewPanel2[i].Height;
                                }

                            }
                        }
                    }
                }

                SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentType == "Panel" && x.ComponentName == panelName)
                        .ToList().ForEach(c => c.Integer4 = propertyValue);

                if (panelName == "Main Form")
                {
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        // For example, (255, 200, 90, 64) with blue 10 becomes (255, 200, 90, 10).
                        int a = DrawControls.NewPanel.BackColor.A;
                        int r = DrawControls.NewPanel.BackColor.R;
                        int g = DrawControls.NewPanel.BackColor.G;

                        DrawControls.NewPanel.BackColor = System.Drawing.Color.FromArgb(a, r, g, propertyValue);
                    }
                    else
                    {
                        for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                        {
                            if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
                            {
                                int a = DrawControls.NewPanel2[i].BackColor.A;
                                int r = DrawControls.NewPanel2[i].BackColor.R;
                                int g = DrawControls.NewPanel2[i].BackColor.G;

                                DrawControls.NewPanel2[i].BackColor = System.Drawing.Color.FromArgb(a, r, g, propertyValue);
                            }
                        }
                    }
                }
                else
                {
                    //THIS HANDLES ALL OTHER CONTROL APPEARENCE ON DESIGN FORM
                    var getPanelNew = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID]
                    .Where(x => x.Tag.ToString() == panelName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();

                    if (getPanelNew != null)
                    {
                        int a = getPanelNew.BackColor.A;
                        int r = getPanelNew.BackColor.R;
                        int g = getPanelNew.BackColor.G;

                        getPanelNew.BackColor = System.Drawing.Color.FromArgb(a, r, g, propertyValue);
                    }
                }
                #endregion
            }
            else if (property == "Color")
            {
                #region
                // All four channels start at 0. If no colour variable is found, the panel gets
                // FromArgb(0, 0, 0, 0), which is fully transparent black.
                var R = 0;
                var G = 0;
                var B = 0;
                var A = 0;


                AppVariables.AppColorClass colorClass = null;

                // When integer5 is set, it names a 9050 definition line whose resolved name is the
                // colour variable; otherwise value itself is the variable name. Both searches use
                // publishedApID, and the 9050 line must exist when integer5 is set.
                if (integer5 > 0)
                {

                    var VariableName_9050 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                       .Where(x => (x.ProcedureID == -1) && (x.CommandID == 9050) && x.ObjectID == integer5).FirstOrDefault().objectNameResolved;

                    colorClass = SharedDataStructures.AppVariablesList
                        .Where(x => x.VariableName == VariableName_9050 && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault()?.AppColor;

                }
                else
                {
                    colorClass = SharedDataStructures.AppVariablesList
                         .Where(x => x.VariableName == value && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault()?.AppColor;

                }
                // AppColor is read through a null-conditional access, so a missing variable, or
                // one without a colour, leaves colorClass null and the zeros stand.
                if (colorClass != null)
                {
                    R = colorClass.Red;
                    G = colorClass.Green;
                    B = colorClass.Blue;
                    A = colorClass.Alpha;
                }

                //THIS HANDLES ALL OTHER CONTROL APPEARENCE ON DESIGN FORM
                var getPanelNew = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID]
                .Where(x => x.Tag.ToString() == panelName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();

                // There is no Main Form case in this branch. Only a drawn panel found in the list
                // is recoloured, and the panel record is not updated.
                if (getPanelNew != null)
                {
                    getPanelNew.BackColor = System.Drawing.Color.FromArgb(A, R, G, B);
                }
                #endregion
            }
            else if (property == "Image")
            {
                // Image has four sources: a bitmap held in a variable, a cell of an executed
                // query's row, a file from the cache table, and a QR code generated on the spot.
                if (type == "LocalBitmap")
                {
                    // The variable name defaults to the property string as it was passed in. A
                    // positive integer3, or otherwise a positive integer4, replaces it with the
                    // name from the matching 9100 definition line.
                    string VariableName_9100 = prevproperty;
                     
                    if (integer3 > 0)
                    {
                        VariableName_9100 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                       .Where(x => (x.ProcedureID == -1) && (x.CommandID == 9100) && x.ObjectID == integer3).FirstOrDefault().objectNameResolved;
                       Console.WriteLine(VariableName_9100);
                    }
                    else if (integer4 > 0)
                    {
                        VariableName_9100 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                       .Where(x => (x.ProcedureID == -1) && (x.CommandID == 9100) && x.ObjectID == integer4).FirstOrDefault().objectNameResolved;
                        Console.WriteLine(VariableName_9100);
                    }

                    // The variable must exist under ApplicationID and hold an ImageBitmap that
                    // casts to Bitmap; otherwise the dereference or the cast throws.
                    var getStruct = (Bitmap)SharedDataStructures.AppVariablesList
                    .Where(x => x.VariableName == VariableName_9100 && x.AppID == ApplicationID)
                    .FirstOrDefault().ImageBitmap;

                    Console.WriteLine(getStruct.Size);

                    // new Bitmap(image) draws into a separate bitmap, so the panel background is
                    // not the same object as the variable's bitmap.
                    System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(getStruct);

                    var getPanelNew = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID]
                    .Where(x => x.Tag.ToString() == panelName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();

                    if (getPanelNew != null)
                    {
                        // With a transparent back colour and Stretch layout, the image is scaled
                        // to fill the whole client area of the panel.
                        getPanelNew.BackColor = Color.Transparent;
                        getPanelNew.BackgroundImage = bmp;
                        getPanelNew.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
                    }
                }
                else if (type == "ExecutedQuery")
                {
                    // The reader component's name is the original type with Command appended. For
                    // example, type Orders looks for a Reader named OrdersCommand in the published
                    // app, and that Reader must exist.
                    string queryfrom = (prevtype + "Command");

                    // The reader's rowsNumber is stored in the shared readerQueryPointer, which
                    // then selects the row read below.
                    SharedDataStructures.readerQueryPointer = SharedDataStructures.AppComponentsList.Where(x => x.ComponentType == "Reader" && x.ComponentName == queryfrom && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault().rowsNumber;
                    // readerValueImage is reset first, so a failed lookup leaves no bytes from an
                    // earlier call.
                    readerValueImage = null;

                    try
                    {
                        // The row is read only when hashTable holds at least readerQueryPointer
                        // entries. The dictionary maps the original value string to a position,
                        // and ElementAt fetches that cell as a byte array. Any exception here,
                        // including a failed cast, is swallowed and leaves readerValueImage null.
                        if (SharedDataStructures.hashTable.Count >= SharedDataStructures.readerQueryPointer)
                        {
                            var getStructure = SharedDataStructures.hashTable[SharedDataStructures.readerQueryPointer];
                            int index = 0;

                            if (SharedDataStructures.dictionary.TryGetValue(prevvalue, out index))
                            {
                                readerValueImage = (byte[])getStructure.ElementAt(index);
                            }
                        }
                    }
                    catch
                    {

                    }

                    // new MemoryStream needs a non-null array, so when the lookup above found
                    // nothing, ArgumentNullException is raised here, outside the try.
                    MemoryStream ms = new MemoryStream(readerValueImage);

                    var panel = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID].Where(x => x.Tag.ToString() == panelName 
                    && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();

                    if (panel != null)
                    {
                        try
                        {
                            // Image.FromStream is tried first; if it throws, the same stream goes
                            // to ConvertSVGtoPNG. The stream is not disposed, which
                            // Image.FromStream needs for as long as the image is in use.
                            panel.BackgroundImage = System.Drawing.Image.FromStream(ms);
                        }
                        catch
                        {
                            panel.BackgroundImage = ConvertSVGtoPNG(ms);
                        }

                    }

                }
                else if (type == "cacheFileToCacheTable")
                {
                    // The file name is the original value. The cache table is tried first, and
                    // only a miss calls cachefilesToLocalThread, whose result is copied into an
                    // array.
                    byte[] imageData = null;
                    var fileName = prevvalue;

                    if (!String.IsNullOrEmpty(fileName))
                    {
                        imageData = sharedLogics.getFileFromCacheTable(fileName);

                        if (imageData == null)
                        {
                            // The fetch passes the local Cache table name for this app and user,
                            // the current UTC time twice, and the AppID of the registry entry
                            // whose RunningID is publishedApID. That registry entry must exist.
                            imageData = sharedLogics.cachefilesToLocalThread(sharedLogics.getLocalTableNameFor1001("Cache", 
                                SharedDataStructures.AppID, SharedDataStructures.user_id), fileName, DateTime.UtcNow.ToString(), 
                                DateTime.UtcNow.ToString(), SharedDataStructures.user_id, SharedDataStructures.AppRegistryList
                                .Where(x => x.RunningID == SharedDataStructures.publishedApID).FirstOrDefault().AppID,
                                SharedDataStructures.ifCoding, false).ToArray();
                        }
                    }

                    // An empty file name leaves imageData null, and this constructor then throws
                    // ArgumentNullException.
                    MemoryStream ms = new MemoryStream(imageData);

                    var getPanelNew = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID].Where(
                    x => x.Tag.ToString() == panelName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();

                    if (getPanelNew != null)
                    {
                        getPanelNew.BackColor = Color.Transparent;

                        try
                        {
                            // The first four bytes go to getTypeByStream. A non-empty answer loads
                            // the data with Image.FromStream; an empty one sends it to
                            // ConvertSVGtoPNG. Data shorter than four bytes makes Array.Copy
                            // throw, and the catch also falls back to ConvertSVGtoPNG.
                            var bytes = new byte[4];
                            Array.Copy(imageData, 0, bytes, 0, bytes.Length);

                            string type1 = SharedLogics.getTypeByStream(bytes);

                            if (!String.IsNullOrEmpty(type1))
                            {
                                getPanelNew.BackgroundImage = System.Drawing.Image.FromStream(ms);
                            }
                            else
                            {
                                 getPanelNew.BackgroundImage = ConvertSVGtoPNG(ms);
                            }
                           
                        }
                        catch
                        {
                            getPanelNew.BackgroundImage = ConvertSVGtoPNG(ms);
                        }
                    }
                }
                else if (type == "QRCode")
                {
                    try
                    {
                        // A new GUID is encoded on every call, so each time this property is
                        // applied the panel shows a different code. Errors are shown in a message
                        // box rather than thrown.
                        Guid guid = Guid.NewGuid();
                        string qrData = guid.ToString();

                        Bitmap qrCodeBitmap = GenerateQRCode(qrData);

                        var panel = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID].Where(
                        x => x.Tag.ToString() == panelName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();
                        if (panel != null)
                        {
                            panel.BackColor = Color.Transparent;
                            // The back colour becomes Transparent, and the bitmap is applied with
                            // the panel's existing BackgroundImageLayout; Stretch is not set here.
                            panel.BackgroundImage = qrCodeBitmap;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Error generating QR code: " + ex.Message);
                    }
                }

            }
            else if (property == "Visibility")
            {
                #region
                // The visibility text is compared with false after ToLower. Any other text,
                // including True, an empty string or a component name, shows the panel.
                var visibility = "";

                // 612 reads the boolean variable (type 5) named by type; 611 reads the one named
                // by the 7006 definition line for integer5. In both cases the variable must exist,
                // and bool.ToString gives True or False, which ToLower turns into true or false.
                if (integer2 == 612)
                {
                    visibility = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == type && x.VariableTypeInteger == 5
                    && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault().BooleanValue.ToString();
                }
                else if (integer2 == 611)
                {
                    var VariableName_7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                       .Where(x => (x.ProcedureID == -1) && (x.CommandID == 7006) && x.ObjectID == integer5).FirstOrDefault().objectNameResolved;

                    visibility = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == VariableName_7006 && x.VariableTypeInteger == 5
                    && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault().BooleanValue.ToString();

                }
                else if (integer2 == 201)
                {
                    // functions_Boolean receives the original property, type, value and component
                    // name rather than the overridden ones, together with the five doubles and the
                    // exception ID. Its result is converted to text like the variable cases.
                    var VisibilityBoolean = BaseCoreCtlr.CoreCtrl.functions_Boolean(integer4, integer5, 0, prevproperty, prevtype, prevvalue, prevComponentName,null, 
                        double1,double2,double3,double4,double5,excptionID);

                    visibility = VisibilityBoolean.ToString();
                }
                else
                {
                    visibility = value;
                }

                if (panelName == "Main Form")
                {

                    // On the NewPanel host, showing also brings it to the front. NewPanel2 entries
                    // are only shown or hidden, with no change in z-order.
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        if (visibility.ToLower().Equals("false"))
                        {
                            DrawControls.NewPanel.Visible = false;
                        }
                        else
                        {
                            DrawControls.NewPanel.Visible = true;
                            DrawControls.NewPanel.BringToFront(); // push the main form to the front
                        }
                    }
                    else
                    {
                        for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                        {
                            if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
                            {
                                if (visibility.ToLower().Equals("false"))
                                {
                                    DrawControls.NewPanel2[i].Visible = false;
                                }
                                else
                                {
                                    DrawControls.NewPanel2[i].Visible = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    //THIS HANDLES ALL OTHER CONTROL APPEARENCE ON DESIGN FORM
                    Console.WriteLine(panelName);

                    var panel = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID].Where(x => x.Tag.ToString() ==
                    panelName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();

                    if (panel != null)
                    {
                        // Hiding only clears Visible. Showing first sets a black background for
                        // the panel named Image Modify: Rectangle Effects only, then calls
                        // BringToFront, then sets Visible.
                        if (visibility.ToLower().Equals("false"))
                        {
                            panel.Visible = false;
                        }
                        else
                        {
                            if (panelName == "Image Modify: Rectangle Effects") { panel.BackColor = Color.Black; }
                            panel.BringToFront();
                            panel.Visible = true;
                        }
                    }
                    
                    // The visibility text is recorded as String4 only for panels other than Main
                    // Form, and it is recorded even when no drawn panel was found.
                    SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentType == "Panel" && x.ComponentName == panelName)
                            .ToList().ForEach(c => c.String4 = visibility);
                }
                #endregion
            }
            else if (property == "Parent")
            {
                #region
                // The drawn panel must exist, because the assignments below set panel.Parent
                // without a null check.
                var panel = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID]
                               .Where(x => x.Tag.ToString() == panelName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();

                // A positive parentID replaces the parent argument with the resolved name of the
                // 6003 definition line for that object. Otherwise parent must be non-null for the
                // Equals calls below.
                if (parentID > 0)
                {
                    parent = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                        .Where(x => (x.ProcedureID == -1) && (x.CommandID == 6003) && x.ObjectID == parentID).FirstOrDefault().objectNameResolved;
                   
                    Console.WriteLine(parent);
                }



                // The parent name is recorded as ParentNameResolved before any control is
                // reparented.
                SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentType == "Panel" && x.ComponentName == panelName)
                           .ToList().ForEach(c => c.ParentNameResolved = parent);

                string parentType = "";
                var curtainter1 = 0;

                Console.WriteLine(parent);

                // Both the empty string and Main Form mean the host. For any other name the
                // component list decides: Panel gives curtainter1 0 and Image gives 1. A name
                // found as neither leaves parentType null and curtainter1 at 0, so it is handled
                // as a panel.
                if (!(parent.Equals("Main Form") || parent.Equals(""))) // not the main form and not no parent.
                {
                    parentType = SharedDataStructures.AppComponentsList
                                .Where(x => x.ComponentName == parent && (x.ComponentType == "Panel" || x.ComponentType == "Image") && x.AppID == ApplicationID).FirstOrDefault()?.ComponentType;

                    if (parentType == "Panel")
                    {
                        curtainter1 = 0;
                    }
                    else if (parentType == "Image")
                    {
                        curtainter1 = 1;
                    }

                }

                if (parent.Equals("Main Form") || parent.Equals(""))
                {
                    // The host is chosen in the same order as the screen-size lookup: NewPanel
                    // when ifCoding is 1, LoginPanel for Desktop, otherwise each NewPanel2 entry
                    // tagged with ApplicationID, with the last match winning.
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        panel.Parent = DrawControls.NewPanel; // setting the parent to the main form
                    }
                    else
                    {
                        if (SharedDataStructures.appName == "Desktop")
                        {
                            panel.Parent = DrawControls.LoginPanel; // setting the parent to the login main form
                        }
                        else
                        {
                            for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                            {
                                if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
                                {
                                    panel.Parent = DrawControls.NewPanel2[i];
                                }
                            }

                        }
                    }
                }
                else // the parent is another panel and is not the main form
                {
                    if (curtainter1 == 0)
                    {
                        // A parent name that has no drawn panel gives null, and assigning a null
                        // Parent removes the panel from its current container.
                        var getParentPanelNew = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID]
                              .Where(x => x.Tag.ToString() == parent && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();
                        panel.Parent = getParentPanelNew; // setting the parent to defined panel
                    }
                    else if (curtainter1 == 1)
                    {
                        // Image parents come from DrawImageAppProcedure2, indexed first by
                        // ApplicationID and then by the parent name.
                        panel.Parent = DrawControls.DrawImageAppProcedure2[ApplicationID][parent]; // setting the parent to defined panel
                    }
                }
                #endregion
            }
            else if (property == "On Click")
            {
                #region
                // These defaults are used when the source line is missing: procedure 0, no key
                // codes and null variable names.
                var pID = 0;
                var keyValue = 0;
                var XvariableID = 0;
                var keyValueY = 0;
                var YvariableID = 0;
                string variableX = null;
                string variableY = null;

                // The source is the procedure line with this Id, taken from the list for
                // SharedDataStructures.AppID rather than publishedApID. Its CalledProcedureID,
                // Integer2 to Integer5, String2 and String3 carry the procedure and the X and Y
                // variable settings.
                var source = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.AppID].Where(x => x.ID == Id).FirstOrDefault();

                if (source != null)
                {
                    pID = source.CalledProcedureID;
                    keyValue = source.Integer2;
                    keyValueY = source.Integer3;
                    XvariableID = source.Integer4;
                    YvariableID = source.Integer5;
                    variableX = source.String2;
                    variableY = source.String3;
                }

                Console.WriteLine("integer5: " + YvariableID.ToString());
                Console.WriteLine("CalledProcedureID: " + pID.ToString());

                // With key 651, the X name comes from the 7004 definition line for XvariableID
                // instead of String2, and that line must exist.
                if (keyValue == 651)
                {
                    variableX = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                          .Where(x => (x.ProcedureID == -1) && (x.CommandID == 7004) && x.ObjectID == XvariableID).FirstOrDefault().objectNameResolved;
                }

                // X counts as present only as an integer variable (type 1). An absent X is added
                // with 0 and a present one is reset to 0, so every application of On Click sets X
                // back to 0.
                if (SharedDataStructures.AppVariablesList.Where(x => x.VariableName == variableX && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID).Count() == 0)
                {
                    FolioSql.AddToAppVariables(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion, variableX,
                    "Integer", 0, SharedDataStructures.user_id,false); // start with defined default value.
                }
                else
                {
                    FolioSql.UpdateToAppVariable(variableX, 0, SharedDataStructures.publishedApID, 1, false);
                }

                if (keyValueY == 651)
                {
                    variableY = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                          .Where(x => (x.ProcedureID == -1) && (x.CommandID == 7004) && x.ObjectID == YvariableID).FirstOrDefault().objectNameResolved;
                }

                // The Y check matches on name only, without the type filter used for X, and then
                // adds Y or resets it to 0 in the same way.
                if (SharedDataStructures.AppVariablesList.Where(x => x.VariableName == variableY
                       && x.AppID == SharedDataStructures.publishedApID).Count() == 0)
                {
                    FolioSql.AddToAppVariables(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion, variableY,
                    "Integer", 0, SharedDataStructures.user_id,false); // start with defined default value.
                }
                else
                {
                    FolioSql.UpdateToAppVariable(variableY, 0, SharedDataStructures.publishedApID, 1, false);
                }

                // Three passes over the same records store the procedure and both names. No event
                // handler is attached in this branch.
                SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentType == "Panel" && x.ComponentName == panelName)
                           .ToList().ForEach(c => c.onClick = pID);

                SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentType == "Panel" && x.ComponentName == panelName)
                .ToList().ForEach(c => c.String1 = variableX);

                SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentType == "Panel" && x.ComponentName == panelName)
                .ToList().ForEach(c => c.String2 = variableY);


                #endregion
            }
            else if (property == "On KeyDown")
            {
                #region
                var pID = 0;
                var keyValue = 0;

                // This is the same source lookup as On Click, but without a null check, so a
                // missing line throws here.
                var source = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.AppID].Where(x => x.ID == Id).FirstOrDefault();

                pID = source.CalledProcedureID;
                keyValue = source.Integer2;

                var panel = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID]
                               .Where(x => x.Tag.ToString() == panelName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();

                // A non-zero key code maps key to procedure for the panel and its children. Key 0
                // stores the procedure as the panel's plain OnKeyDown only.
                if (keyValue != 0)
                {
                    // Focus goes to the drawn panel only when it exists and is not already
                    // focused.
                    if (panel != null && !panel.Focused)
                    {
                        panel.Focus();
                    }

                    // the main panel gets the key combination and procedure.
                    var target = SharedDataStructures.AppComponentsList
                         .Where(x => x.AppID == ApplicationID && x.ComponentType == "Panel" && x.ComponentName == panelName).FirstOrDefault();

                    // The key map works as add-or-overwrite: for example, a key mapped to
                    // procedure 5 and applied again with 9 ends at 9. The target panel record must
                    // exist.
                    if (!target.OnKeyDownKeyValuePair.ContainsKey(keyValue))
                    {
                        target.OnKeyDownKeyValuePair.Add(keyValue, pID);
                    }
                    else
                    {
                        SharedDataStructures.AppComponentsList
                        .Where(x => x.AppID == ApplicationID && x.ComponentType == "Panel" && x.ComponentName == panelName)
                        .ToList().ForEach(c => c.OnKeyDownKeyValuePair[keyValue] = pID);
                    }

                    //now for each one of the children, apply the key combination and procedure.
                    List<ProcedurelinesClass> children = null;

                    // Children are definition lines (ProcedureID -1, ProcedureLine above 0) whose
                    // parent equals drawPanelText, plus, when objectID is set, those whose
                    // ParentID equals objectID. Because && binds before ||, the two groups are
                    // separate alternatives.
                    if (objectID != 0)
                    {

                        children = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                                  .Where(x => (x.ProcedureID == -1) && x.ProcedureLine > 0 && x.parent == SharedDataStructures.drawPanelText
                                  || (x.ProcedureID == -1) && x.ProcedureLine > 0 && x.ParentID == objectID).ToList();
                    }
                    else
                    {
                        children = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                                 .Where(x => (x.ProcedureID == -1) && x.ProcedureLine > 0 && x.parent == SharedDataStructures.drawPanelText).ToList();
                    }
   


                    if (children != null)
                    {
                        foreach (var child in children)
                        {

                            var commandId = child.CommandID;

                            string controlName = null;
                            string controlType = null;

                            controlName = child.objectNameResolved;

                            // The child's command picks the component type to look up: 6002 Label,
                            // 6003 Panel, 6004 Textbox, 6010 Combobox, 6019 ListBox, 6020
                            // ImageListbox, 6001 Image. Any other command leaves the type null,
                            // finds no record, and the child is skipped.
                            if (commandId == 6002)
                            {
                                controlType = "Label";
                            }
                            else if (commandId == 6003)
                            {
                                controlType = "Panel";
                            }
                            else if (commandId == 6004)
                            {
                                controlType = "Textbox";
                            }
                            else if (commandId == 6010)
                            {
                                controlType = "Combobox";
                            }
                            else if (commandId == 6019)
                            {
                                controlType = "ListBox";
                            }
                            else if (commandId == 6020)
                            {
                                controlType = "ImageListbox";
                            }
                            else if (commandId == 6001)
                            {
                                controlType = "Image";
                            }

                            var target2 = SharedDataStructures.AppComponentsList
                               .Where(x => x.AppID == ApplicationID && x.ComponentType == controlType && x.ComponentName == controlName).FirstOrDefault();

                            // Children without a component record are skipped; no record is
                            // created for them.
                            if (target2 == null) { continue; }

                            if (!target2.OnKeyDownKeyValuePair.ContainsKey(keyValue))
                            {
                                target2.OnKeyDownKeyValuePair.Add(keyValue, pID);
                            }
                            else
                            {
                                SharedDataStructures.AppComponentsList
                                 .Where(x => x.AppID == ApplicationID && x.ComponentType == controlType && x.ComponentName == controlName)
                                    .ToList().ForEach(c => c.OnKeyDownKeyValuePair[keyValue] = pID);
                            }
                        }
                    }
                }
                else
                {
                    // With key 0 no children are touched and no focus change happens.
                    SharedDataStructures.AppComponentsList
                     .Where(x => x.AppID == ApplicationID && x.ComponentType == "Panel" && x.ComponentName == panelName)
                     .ToList().ForEach(c => c.OnKeyDown = pID);
                }
                #endregion
            }
            else if (property == "Double Click")
            {
                #region
                // The same defaults as On Click apply when the source line is missing.
                var pID = 0;
                var keyValue = 0;
                var XvariableID = 0;
                var keyValueY = 0;
                var YvariableID = 0;
                string variableX = null;
                string variableY = null;

                // The source line comes from the SharedDataStructures.AppID list, as in On Click,
                // and a missing line leaves the defaults in place.
                var source = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.AppID].Where(x => x.ID == Id).FirstOrDefault();

                if (source != null)
                {
                    pID = source.CalledProcedureID;
                    keyValue = source.Integer2;
                    keyValueY = source.Integer3;
                    XvariableID = source.Integer4;
                    YvariableID = source.Integer5;
                    variableX = source.String2;
                    variableY = source.String3;
                }

                Console.WriteLine("integer5: " + YvariableID.ToString());
                Console.WriteLine("CalledProcedureID: " + pID.ToString());

                // Unlike On Click, each variable is handled only when its key code is above 0, and
                // the record's String1 or String2 is updated inside the same check.
                if (keyValue > 0)
                {
                    if (keyValue == 651)
                    {
                        variableX = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                              .Where(x => (x.ProcedureID == -1) && (x.CommandID == 7004) && x.ObjectID == XvariableID).FirstOrDefault().objectNameResolved;
                    }

                    // As in On Click, X counts as present only as an integer variable; it is then
                    // added with 0 or reset to 0.
                    if (SharedDataStructures.AppVariablesList.Where(x => x.VariableName == variableX && x.VariableTypeInteger == 1 
                    && x.AppID == SharedDataStructures.publishedApID).Count() == 0)
                    {
                        FolioSql.AddToAppVariables(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion, 
                            variableX, "Integer", 0, SharedDataStructures.user_id,false); // start with defined default value.
                    }
                    else
                    {
                        FolioSql.UpdateToAppVariable(variableX, 0, SharedDataStructures.publishedApID, 1, false);
                    }

                    SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentType == "Panel" && x.ComponentName == panelName)
                             .ToList().ForEach(c => c.String1 = variableX);
                }

                if (keyValueY > 0)
                {
                    if (keyValueY == 651)
                    {
                        variableY = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                              .Where(x => (x.ProcedureID == -1) && (x.CommandID == 7004) && x.ObjectID == YvariableID).FirstOrDefault().objectNameResolved;
                    }

                    // Y also requires type 1 here, unlike the name-only Y check in On Click.
                    if (SharedDataStructures.AppVariablesList.Where(x => x.VariableName == variableY && x.VariableTypeInteger == 1
                        && x.AppID == SharedDataStructures.publishedApID).Count() == 0)
                    {
                        FolioSql.AddToAppVariables(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion,
                             variableY, "Integer", 0, SharedDataStructures.user_id, false); // start with defined default value.
                    }
                    else
                    {
                        FolioSql.UpdateToAppVariable(variableY, 0, SharedDataStructures.publishedApID, 1, false);
                    }

                    SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentType == "Panel" && x.ComponentName == panelName)
                            .ToList().ForEach(c => c.String2 = variableY);

                }

           
                var getPanel = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID]
                 .Where(x => x.Tag.ToString() == panelName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();

                // OnDoubleClick stores ProcedureID, the method argument, not the pID read from the
                // source line, which is only written to the console. Both are stored only when the
                // drawn panel exists.
                if (getPanel != null)
                {
                    SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentType == "Panel" && x.ComponentName == panelName)
                              .ToList().ForEach(c => c.OnDoubleClick = ProcedureID);

                    // Removing panel_DoubleClick before adding it keeps one subscription however
                    // often this property is applied; removing a handler that is not attached does
                    // nothing.
                    getPanel.DoubleClick -= panel_DoubleClick;
                    getPanel.DoubleClick += panel_DoubleClick;
                }
                #endregion
            }
            else if (property == "Mouse Enter")
            {
                #region
                var getPanel = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID]
                 .Where(x => x.Tag.ToString() == panelName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();

                if (getPanel != null)
                {
                    // The procedure is recorded only when the drawn panel exists, unlike Mouse
                    // Down and Mouse Up below, which record it regardless.
                    SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentType == "Panel" && x.ComponentName == panelName)
                              .ToList().ForEach(c => c.onMouseEnter = ProcedureID);

                    getPanel.MouseEnter -= PanelMouseEnter;
                    getPanel.MouseEnter += PanelMouseEnter;
                }
                #endregion
            }
            else if (property == "Mouse Leave")
            {
                #region
                var getPanel = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID]
                 .Where(x => x.Tag.ToString() == panelName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();

                if (getPanel != null)
                {
                    SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentType == "Panel" && x.ComponentName == panelName)
                              .ToList().ForEach(c => c.onMouseLeave = ProcedureID);

                    // The same pattern as Mouse Enter: the record gets onMouseLeave, and
                    // PanelMouseLeave is removed and added again.
                    getPanel.MouseLeave -= PanelMouseLeave;
                    getPanel.MouseLeave += PanelMouseLeave;
                }
                #endregion
            }
            else if (property == "Mouse Wheel Down")
            {
                #region
                var getPanel = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID]
                 .Where(x => x.Tag.ToString() == panelName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();

                if (getPanel != null)
                {
                    SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentType == "Panel" && x.ComponentName == panelName)
                              .ToList().ForEach(c => c.onMouseWheelDown = ProcedureID);

                    // Wheel Down and Wheel Up share PanelMouseWheel, and each branch records its
                    // own procedure field. Removing before adding keeps one subscription even when
                    // both settings are applied.
                    getPanel.MouseWheel -= PanelMouseWheel;
                    getPanel.MouseWheel += PanelMouseWheel;
                }
                #endregion
            }
            else if (property == "Mouse Wheel Up")
            {
                #region
                var getPanel = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID]
                 .Where(x => x.Tag.ToString() == panelName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();

                if (getPanel != null)
                {
                    SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentType == "Panel" && x.ComponentName == panelName)
                              .ToList().ForEach(c => c.onMouseWheelUp = ProcedureID);

                    // Same shared handler as Wheel Down; only onMouseWheelUp differs.
                    getPanel.MouseWheel -= PanelMouseWheel;
                    getPanel.MouseWheel += PanelMouseWheel;
                }
                #endregion
            }
            else if (property == "Enable")
            {
                #region
                var panel = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID].Where(x => x.Tag.ToString() ==
                    panelName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();

                if (panel != null)
                {
                    // The flag starts false. 612 and 611 read a boolean variable as in Visibility,
                    // integer3 21 gives true, and anything else gives false.
                    bool? boolStatus = false;

                    if (integer2 == 612)
                    {
                        boolStatus = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == type && x.VariableTypeInteger == 5
                        && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault().BooleanValue;
                    }
                    else if (integer2 == 611)
                    {
                        var VariableName_7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                           .Where(x => (x.ProcedureID == -1) && (x.CommandID == 7006) && x.ObjectID == integer5).FirstOrDefault().objectNameResolved;

                        boolStatus = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == VariableName_7006 && x.VariableTypeInteger == 5
                        && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault().BooleanValue;

                    }
                    else if (integer3 == 21) // true
                    {
                        boolStatus = true;
                    }
                    else
                    {
                        boolStatus = false;
                    }

                    // boolStatus is nullable, so == true sends a null value to the disabled
                    // branch.
                    if (boolStatus == true)
                    {
                        panel.Enabled = true;
                    }
                    else
                    {
                        panel.Enabled = false;
                    }
                }
                #endregion
            }
            else if (property == "Color RGBA")
            {
                #region
                // The default is opaque white. Literal Value maps double2 to double5 to red,
                // green, blue and alpha, each rounded: 12.4, 200, 0 and 255 give
                // Color.FromArgb(255, 12, 200, 0).
                var red = 255; var green = 255; var blue = 255; var alpha = 255;

                if (type == "Literal Value")
                {
                    red = Convert.ToInt32(double2);
                    green = Convert.ToInt32(double3);
                    blue = Convert.ToInt32(double4);
                    alpha = Convert.ToInt32(double5);
                }

                // Variable sources override the literal. integer2 3 picks the first colour
                // variable whose ObjectID is integer3, and integer2 4 picks the one named by type.
                // A match with a colour must exist, because AppColor is read without a null check.
                if (integer2 == 3)
                {
                   
                    AppVariables.AppColorClass colorClass = SharedDataStructures.AppVariablesList
                       .Where(x => x.ObjectID == integer3 && x.AppID == ApplicationID && x.AppColor != null).FirstOrDefault().AppColor;
                    alpha = colorClass.Alpha;
                    red =  colorClass.Red;
                    green = colorClass.Green;
                    blue = colorClass.Blue;
                }
                else if (integer2 == 4)
                {
                    AppVariables.AppColorClass colorClass = SharedDataStructures.AppVariablesList
                      .Where(x => x.VariableName == type && x.AppID == ApplicationID && x.AppColor != null).FirstOrDefault().AppColor;
                    alpha = colorClass.Alpha;
                    red = colorClass.Red;
                    green = colorClass.Green;
                    blue = colorClass.Blue;

                }

                Console.WriteLine("125: argb: ");
                Console.WriteLine(alpha);
                Console.WriteLine(red);
                Console.WriteLine(green);
                Console.WriteLine(blue);


                // componentName decides the host here, as in Left, and nothing is written to the
                // panel record.
                if (componentName == "Main Form")
                {
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        DrawControls.NewPanel.BackColor = System.Drawing.Color.FromArgb(alpha, red, green, blue);
                    }
                    else
                    {
                        for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                        {
                            if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
                            {
                                DrawControls.NewPanel2[i].BackColor = System.Drawing.Color.FromArgb(alpha, red, green, blue);
                            }
                        }
                    }
                }
                else
                {
                    //THIS HANDLES ALL OTHER CONTROL APPEARENCE ON DESIGN FORM
                    var panel = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID]
                       .Where(x => x.Tag.ToString() == panelName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();

                    if (panel != null)
                    {
                        // FromArgb needs each channel in 0 to 255 and throws ArgumentException
                        // otherwise.
                        panel.BackColor = Color.FromArgb(alpha, red, green, blue);
                    }
                }
                #endregion
            }
            else if (property == "Tag")
            {
                #region
                Console.WriteLine(panelName);
                Console.WriteLine(value);

                // Only the record's Tag changes. The drawn panel's own Tag, which the lookups
                // match against panelName, is left alone.
                SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == panelName && x.AppID == ApplicationID && x.ComponentType == "Panel")
                    .ToList().ForEach(c => c.Tag = value);

                #endregion
            }
            else if (property == "BringToFront")
            {
                #region
                var getPanel = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID]
                 .Where(x => x.Tag.ToString() == panelName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();

                if (getPanel != null)
                {
                    // BringToFront changes z-order only within the panel's current parent, and
                    // nothing is recorded.
                    getPanel.BringToFront();
                }
                #endregion
            }
            else if (property == "SendToBack")
            {
                #region
                var getPanel = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID]
                 .Where(x => x.Tag.ToString() == panelName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();

                if (getPanel != null)
                {
                    // SendToBack is the same as BringToFront but places the panel behind its
                    // siblings in the same parent.
                    getPanel.SendToBack();
                }
                #endregion
            }
            else if (property == "On DropFilesFromWindows")
            {
                #region
                string parentFolderName = null;

                // The folder variable name comes from the original type for 652 and from the 7004
                // line for integer5 for 651; any other code leaves it null.
                if (integer2 == 652)
                {
                    parentFolderName = prevtype;
                }
                else if (integer2 == 651)
                {
                    parentFolderName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                        .Where(x => (x.ProcedureID == -1) && (x.CommandID == 7004) && x.ObjectID == integer5).FirstOrDefault().objectNameResolved;
                }

                var getPanel = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID]
                .Where(x => x.Tag.ToString() == panelName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();

                if (getPanel != null)
                {
                    // Recorded only when the drawn panel exists: the procedure to call on a drop
                    // and the folder variable name.
                    SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == panelName && x.AppID == ApplicationID && x.ComponentType == "Panel")
                        .ToList().ForEach(c =>
                        {
                            c.OnDropCall = ProcedureID;
                            c.parentFolderVariable = parentFolderName;
                        });

                    // AllowDrop must be true for DragEnter and DragDrop to be raised on the panel.
                    getPanel.AllowDrop = true;

                    // Earlier subscriptions are removed first, so each handler is attached once.
                    getPanel.DragEnter -= Panel_DragEnter;
                    getPanel.DragDrop -= Panel_DragDrop;
                    getPanel.DragEnter += Panel_DragEnter;
                    getPanel.DragDrop += Panel_DragDrop;
                }
                #endregion
            }
            else if (property == "DragChangeMouseCursor")
            {
                #region
                // The names default to the original type and value. With 651, each becomes the
                // name from its 7004 definition line.
                string x = prevtype;
                string y = prevvalue;

                // integer2 and integer4 go with X, while integer3 and integer5 go with Y.
                if (integer2 == 651)
                {
                    x = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                        .Where(c => (c.ProcedureID == -1) && (c.CommandID == 7004) && c.ObjectID == integer4).FirstOrDefault().objectNameResolved;
                }

                if (integer3 == 651)
                {
                    y = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                        .Where(c => (c.ProcedureID == -1) && (c.CommandID == 7004) && c.ObjectID == integer5).FirstOrDefault().objectNameResolved;

                }

                // create missing variables

                if (SharedDataStructures.AppVariablesList.Where(a => a.VariableName == x && a.AppID ==
                SharedDataStructures.publishedApID).Count() == 0)
                {
                    // Both names are added as integer 0 or reset to 0, and presence is checked by
                    // name only.
                    FolioSql.AddToAppVariables(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion, x,
                    "Integer", 0, SharedDataStructures.user_id,false);
                }
                else
                {
                    FolioSql.UpdateToAppVariable(x, 0, SharedDataStructures.publishedApID, 1, false);
                }

                if (SharedDataStructures.AppVariablesList.Where(a => a.VariableName == y && a.AppID == SharedDataStructures.publishedApID).Count() == 0)
                {
                    FolioSql.AddToAppVariables(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion, y,
                    "Integer", 0, SharedDataStructures.user_id, false);
                }
                else
                {
                    FolioSql.UpdateToAppVariable(y, 0, SharedDataStructures.publishedApID, 1, false);
                }

                // apply changes to controls and procedures.

                SharedDataStructures.AppComponentsList.Where(a => a.AppID == ApplicationID && a.ComponentName == panelName && a.ComponentType == "Panel")
                    .ToList().ForEach(c =>
                    {
                        // The record gets the procedure and the two names without any condition,
                        // before the control is looked up.
                        c.OnDragCall = ProcedureID;
                        c.MouseDragClickXName = x;
                        c.MouseDragClickYName = y;
                    });

                var getPanel = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID]
                    .Where(a => a.Tag.ToString() == panelName && Convert.ToInt32(a.AccessibleName) == ApplicationID).FirstOrDefault();

                if (getPanel != null)
                {
                    // Earlier MouseMove and GiveFeedback subscriptions are removed before adding.
                    getPanel.MouseMove -= new MouseEventHandler(Image_MouseMove);
                    getPanel.GiveFeedback -= new GiveFeedbackEventHandler(DragSource_GiveFeedback);
                    getPanel.MouseMove += new MouseEventHandler(Image_MouseMove);
                    getPanel.GiveFeedback += new GiveFeedbackEventHandler(DragSource_GiveFeedback);
                }

                #endregion
            }
            else if (property == "Drag Drop")
            {
                #region
                // apply changes to controls and procedures.

                SharedDataStructures.AppComponentsList.Where(a => a.AppID == ApplicationID && a.ComponentName == panelName && a.ComponentType == "Panel")
                    .ToList().ForEach(m => m.OnDropCall = ProcedureID);

                // OnDropCall is stored even when there is no drawn panel. With integer3 set, the
                // 7005 definition line's resolved name is stored as OnDropDataInfoVariable;
                // proceID holds that name, not a number.
                if (integer3 > 0)
                {
                    var proceID = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                        .Where(c => (c.ProcedureID == -1) && (c.CommandID == 7005) && c.ObjectID == integer3).FirstOrDefault().objectNameResolved;

                    SharedDataStructures.AppComponentsList.Where(a => a.AppID == ApplicationID && a.ComponentName == panelName && a.ComponentType == "Panel")
                    .ToList().ForEach(c => c.OnDropDataInfoVariable = proceID);
                }

                var getPanel = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID]
                    .Where(a => a.Tag.ToString() == panelName && Convert.ToInt32(a.AccessibleName) == ApplicationID).FirstOrDefault();

                if (getPanel != null)
                {
                    // AllowDrop enables the drag events; handlers are attached once.
                    getPanel.AllowDrop = true;
                    // This branch attaches Panel_DragIconEnter and Panel_IconDrop, which differ
                    // from the Panel_DragEnter and Panel_DragDrop of On DropFilesFromWindows. A
                    // panel given both settings ends up with both pairs attached.
                    getPanel.DragEnter -= Panel_DragIconEnter;
                    getPanel.DragDrop -= new DragEventHandler(Panel_IconDrop);
                    getPanel.DragEnter += Panel_DragIconEnter;
                    getPanel.DragDrop += new DragEventHandler(Panel_IconDrop);
                }

                #endregion
            }
            else if (property == "Mouse Down")
            {
                #region
                // The procedure is recorded before the control lookup, and also when no drawn
                // panel exists.
                SharedDataStructures.AppComponentsList.Where(a => a.AppID == ApplicationID && a.ComponentName == panelName && a.ComponentType == "Panel")
                    .ToList().ForEach(c => c.onMouseleftDown = ProcedureID);

                var getPanel = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID]
                    .Where(a => a.Tag.ToString() == panelName && Convert.ToInt32(a.AccessibleName) == ApplicationID).FirstOrDefault();
                
                if (getPanel != null)
                {
                    // MouseDown is removed before it is added, so the handler fires once.
                    getPanel.MouseDown -= new MouseEventHandler(PanelMouseDown);
                    getPanel.MouseDown += new MouseEventHandler(PanelMouseDown);
                }
               
                #endregion
            }
            else if (property == "Mouse Up")
            {
                #region
                // Mouse Up records onMouseleftUp unconditionally, in the same way as Mouse Down.
                SharedDataStructures.AppComponentsList.Where(a => a.AppID == ApplicationID && a.ComponentName == panelName && a.ComponentType == "Panel")
                    .ToList().ForEach(c => c.onMouseleftUp = ProcedureID);

                var getPanel = DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID]
                   .Where(a => a.Tag.ToString() == panelName && Convert.ToInt32(a.AccessibleName) == ApplicationID).FirstOrDefault();

                if (getPanel != null)
                {
                    // MouseUp is removed before it is added the same way.
                    getPanel.MouseUp -= new MouseEventHandler(PanelMouseUp);
                    getPanel.MouseUp += new MouseEventHandler(PanelMouseUp);
                }
                #endregion
            }

        }
    }
}
