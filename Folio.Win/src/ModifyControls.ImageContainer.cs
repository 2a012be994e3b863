/*
 * Carries out one runtime command on an image control. It resolves the command's property and
 * value, writes the result to the control held in DrawControls.DrawImageAppProcedure2 under the
 * application ID and object name, and copies it into the matching records of
 * SharedDataStructures.AppComponentsList. A type string picks where the value comes from: a
 * literal, an app variable, a screen size, a reader row, a dictionary, a local cache table or a
 * decrypted download. Event properties store a number in a record slot and attach a handler method
 * of the class. Several branches read or overwrite shared static reader state, so their results
 * depend on earlier commands.
 */
using System;
using System.IO;
using System.Net;
using System.Linq;
using System.Drawing;
using System.Threading;
using System.Data.SQLite;
using System.Windows.Forms;
using System.Collections.Generic;
using Folio.SharedDataStructure;
using MySql.Data.MySqlClient;

namespace Folio.Win
{
    public partial class ModifyControls
    {        
		/// <summary>
		/// Integer3 and integer3 are different parameters. integer3 selects a data value or a value
		/// source. Integer3 is checked for 9 after an image has loaded, and the Dictionary branch
		/// uses it as an object ID. Component records are always matched by AppID, ProcedureID,
		/// ComponentName and Command4Active equal to 1, unless a branch says otherwise.
		/// </summary>
		public void drawModifyImageContainer(int CommandID, int ApplicationID, int ProcedureID, int Id, SQLiteConnection localConnection, string string4, string imageContainerName, string property, string value, string Type, string string5, int Integer3, int integer1, int calledProcedureID, int integer2, int integer3, int integer4, int integer5, int objectID, double double3, double double4, double double5, int parentID)
        {
            // These are local copies of the parameters. value_string, tempValue and newString3 are
            // rewritten below, and property is reassigned in place, so later branches see the
            // resolved text rather than what the caller passed.
            int CommandID2 = CommandID;
            // actionID is objectID. When it is positive it names the target object through the
            // procedure lines, and Set size rectangle reuses it to find the rectangle component.
            int actionID = objectID;
            int appID = ApplicationID;
            // value_int is integer5. It is the object ID for the Integer Variable By ID and 611
            // lookups, and the number Image Style, DragChangeMouseCursor and Drag Drop act on.
            int value_int = integer5;
            string objectName = imageContainerName;
            int procedureID = integer2;
            string value_string = value;
            string tempValue = value;
            int parentID2 = parentID;
            string Type2 = Type;
            string string5_2 = string5;
            int integer4_2 = integer4;
            int calledProcedureID2 = calledProcedureID;
            int ProcedureID2 = ProcedureID;

            string controlType = "Image";

            string objectName_new = null;
            string newString3 = null;

            // When objectID is positive, objectName_new is resolved from the published app's
            // procedure lines by ObjectID. FirstOrDefault gives null when nothing matches, so an
            // unknown ID throws NullReferenceException here, before any property is handled.
            if (actionID > 0)
            {
                if (CommandID2 == 6009)
                {
                    CommandID2 = 6001;
                }
                objectName_new = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(procedureLines => procedureLines.ObjectID == actionID).objectNameResolved;
                Console.WriteLine(objectName_new);
            }

            // value_type keeps the value as passed, before the fallback and overrides below.
            // LoadingFileFromURL uses it as its default path.
            string value_type = value_string;

            // newString3 prefers Type and falls back to value when Type is null or empty. For
            // example, Type "" and value "logo" give "logo". It is the cache key in
            // cacheFileToCacheTable and a variable name in the event branches.
            if (Type2 == null || Type2 == "")
            {
                newString3 = value_string;
            }
            else
            {
                newString3 = Type2;
            }

            string string4_2 = string4;

            //Transaction Values/////
            string property1 = SharedLogics.ControlPropoties(integer1, 0, 0).property; //get correct property
            string dataType = SharedLogics.ControlPropoties(0, integer2, 0).dataType;
            string dataValue = SharedLogics.ControlPropoties(0, 0, integer3).dataValue;
            // tempValue is captured before the empty-value fallback, so it keeps the raw value
            // text for ExecutedQuery and the event branches.
            tempValue = value_string;

            // An empty value falls back to Type. A null value stays null, because only the empty
            // string is compared.
            if (value_string == "")
            {
                value_string = Type2;
            }

            // valueType stays null unless integer2 is nonzero and maps to a data type. When it is
            // null, none of the type branches below match, so Left, Top, Width and Height use 0.
            string valueType = null;

            // Each override applies only when its code is nonzero and the lookup returned
            // non-null; otherwise the incoming text stands. For example, integer1 0 keeps property
            // as passed even if the lookup found a name.
            if (integer1 != 0 && property1 != null)
            {
                property = property1;
            }
            if (integer2 != 0 && dataType != null)
            {
                valueType = dataType;
            }
            if (integer3 != 0 && dataValue != null)
            {
                value_string = dataValue;
            }
            // An empty object name is replaced by the name resolved from objectID. If objectID was
            // not positive the name becomes null, and every control lookup by that name then
            // fails.
            if (objectName == "")
            {
                objectName = objectName_new;
            }

            // frm_tempp is the first control in NewPanel2 with TabIndex 0. It serves as the root
            // for screen sizes and as the parent when neither coding mode nor the Desktop app
            // applies, and it is null when no such control exists.
            var frm_tempp = DrawControls.NewPanel2.FirstOrDefault(c => c.TabIndex == 0);

            // propertyValue is shared by all geometry branches and stays 0 when no value type
            // matches.
            int propertyValue = 0;

            // Left writes the new X to Integer1 of the matching records, takes Y from Double2 of
            // the first match, and sets both on the control's Location.
            if (property == "Left")
            {
                if (valueType == "Literal Value")
                {
                    // An empty literal falls back to double3, which Convert.ToInt32 rounds to the
                    // nearest even number on ties (2.5 gives 2, 3.5 gives 4). A non-empty literal
                    // must be a whole number, or Int32.Parse throws FormatException, for example
                    // on "12.5".
                    if (value_string == null || value_string == "")
                    {
                        propertyValue = Convert.ToInt32(double3);
                    }
                    else
                    {
                        propertyValue = Int32.Parse(value_string);
                    }
                }
                else if (valueType == "Variable Value")
                {
                    // Because of the null-conditional, an absent variable yields 0, since
                    // Convert.ToInt32 returns 0 for null. The variable is searched in the called
                    // procedure, not in ProcedureID.
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.AppID == appID && q.ProcedureID == calledProcedureID2 && q.VariableName == value_string)?.IntegerValue);
                }
                else if (valueType == "Integer Variable Value")
                {
                    // This is the same lookup as Variable Value; both type names read the
                    // variable's IntegerValue.
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.AppID == appID && q.ProcedureID == calledProcedureID2 && q.VariableName == value_string)?.IntegerValue);
                }
                else if (valueType == "Integer Variable By ID")
                {
                    // The variable name comes from the procedure line whose ObjectID is integer5.
                    // This chain has no null-conditional, so an absent line or variable throws
                    // NullReferenceException instead of giving 0.
                    var temp651 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(q => q.ObjectID == value_int).objectNameResolved;

                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.AppID == appID && q.ProcedureID == calledProcedureID2 && q.VariableName == temp651).IntegerValue);
                }
                else if (valueType == "System Variable")
                {
                    // Screen sizes come from NewPanel in coding mode, from LoginPanel when appName
                    // is Desktop, and otherwise from frm_tempp. Value text other than ScreenWidth
                    // or ScreenHeight leaves 0.
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        if (value_string == "ScreenWidth")
                        {
                            propertyValue = DrawControls.NewPanel.Width;
                        }
                        else if (value_string == "ScreenHeight")
                        {
                            propertyValue = DrawControls.NewPanel.Height;
                        }
                    }
                    else if (SharedDataStructures.appName == "Desktop")
                    {
                        if (value_string == "ScreenWidth")
                        {
                            propertyValue = DrawControls.LoginPanel.Width;
                        }
                        else if (value_string == "ScreenHeight")
                        {
                            propertyValue = DrawControls.LoginPanel.Height;
                        }
                    }
                    else
                    {
                        if (value_string == "ScreenWidth")
                        {
                            // frm_tempp is dereferenced here, so NewPanel2 needs a control with
                            // TabIndex 0 or this throws NullReferenceException.
                            propertyValue = frm_tempp.Width;
                        }
                        else if (value_string == "ScreenHeight")
                        {
                            propertyValue = frm_tempp.Height;
                        }
                    }
                }

                // All matching records receive the value, but only the first supplies the Y.
                // ToList comes before ForEach because IEnumerable has no ForEach method.
                SharedDataStructures.AppComponentsList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.ComponentName == objectName && q.Command4Active == 1).ToList().ForEach(q => { q.Integer1 = propertyValue; });

                int propertyValueTop = 0;

                // Convert.ToInt32 rounds the stored double. With no matching record, the
                // null-conditional gives null and the Y becomes 0.
                propertyValueTop = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.ComponentName == objectName && q.Command4Active == 1)?.Double2);

                // A control that is absent from the image table is skipped silently here, after
                // the records have already been updated.
                try
                {
                    DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Location = new Point(propertyValue, propertyValueTop);

                }
                catch
                {
                }
            }
            else if (property == "Top")
            {
                // Top mirrors Left with the axes swapped: the new Y goes to Integer2, and X comes
                // from Double1 of the first matching record.
                if (valueType == "Literal Value")
                {
                    if (value_string == null || value_string == "")
                    {
                        propertyValue = Convert.ToInt32(double3);
                    }
                    else
                    {
                        propertyValue = Int32.Parse(value_string);
                    }
                }
                else if (valueType == "Property Value")
                {
                    // Property Value is relative: the offset in value is added to the control's
                    // current Y. For example, Y 40 and "15" give 55, and "-10" gives 30. This read
                    // is outside any try, so a failed control lookup propagates to the caller.
                    propertyValue = DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Location.Y;

                    propertyValue = propertyValue + Int32.Parse(value_string);
                }
                else if (valueType == "Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.AppID == appID && q.ProcedureID == calledProcedureID2 && q.VariableName == value_string)?.IntegerValue);
                }
                else if (valueType == "Integer Variable By ID")
                {
                    var temp651 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(q => q.ObjectID == value_int).objectNameResolved;

                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.AppID == appID && q.ProcedureID == calledProcedureID2 && q.VariableName == temp651).IntegerValue);

                }
                else if (valueType == "Integer Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.AppID == appID && q.ProcedureID == calledProcedureID2 && q.VariableName == value_string)?.IntegerValue);
                }
                else if (valueType == "System Variable")
                {
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        if (value_string == "ScreenWidth")
                        {
                            propertyValue = DrawControls.NewPanel.Width;
                        }
                        else if (value_string == "ScreenHeight")
                        {
                            propertyValue = DrawControls.NewPanel.Height;
                        }
                    }
                    else if (SharedDataStructures.appName == "Desktop")
                    {
                        if (value_string == "ScreenWidth")
                        {
                            propertyValue = DrawControls.LoginPanel.Width;
                        }
                        else if (value_string == "ScreenHeight")
                        {
                            propertyValue = DrawControls.LoginPanel.Height;
                        }
                    }
                    else
                    {
                        if (value_string == "ScreenWidth")
                        {
                            propertyValue = frm_tempp.Width;
                        }
                        else if (value_string == "ScreenHeight")
                        {
                            propertyValue = frm_tempp.Height;
                        }
                    }
                }


                int propertyValueLeft = 0;

                // X is read from the stored Double1, not from the control's current location.
                propertyValueLeft = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.ComponentName == objectName && q.Command4Active == 1)?.Double1);

                // Integer2 also receives the values for Mouse Wheel Down, Mouse Up and Mouse Enter
                // below, so those settings and Top overwrite one another.
                SharedDataStructures.AppComponentsList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.ComponentName == objectName && q.Command4Active == 1).ToList().ForEach(q => { q.Integer2 = propertyValue; });

                Console.WriteLine("Top: " + propertyValue);
                Console.WriteLine("Left: " + propertyValueLeft);

                try
                {
                    DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Location = new Point(propertyValueLeft, propertyValue);

                }
                catch
                {

                }
            }
            else if (property == "Width")
            {
                // Width writes Integer3 and pairs the new width with the height stored in Double4.
                // It also accepts an Integer type, computed by functions_Integer from integer5.
                if (valueType == "Literal Value")
                {
                    if (value_string == null || value_string == "")
                    {
                        propertyValue = Convert.ToInt32(double3);
                    }
                    else
                    {
                        propertyValue = Int32.Parse(value_string);
                    }
                }
                else if (valueType == "Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.AppID == appID && q.ProcedureID == calledProcedureID2 && q.VariableName == value_string)?.IntegerValue);
                }
                else if (valueType == "Integer Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.AppID == appID && q.ProcedureID == calledProcedureID2 && q.VariableName == value_string)?.IntegerValue);
                }
                else if (valueType == "Integer Variable By ID")
                {
                    var temp651 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(q => q.ObjectID == value_int).objectNameResolved;

                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.AppID == appID && q.ProcedureID == calledProcedureID2 && q.VariableName == temp651).IntegerValue);
                }
                else if (valueType == "System Variable")
                {
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        if (value_string == "ScreenWidth")
                        {
                            propertyValue = DrawControls.NewPanel.Width;
                        }
                        else if (value_string == "ScreenHeight")
                        {
                            propertyValue = DrawControls.NewPanel.Height;
                        }
                    }
                    else if (ApplicationID == 2000)
                    {
                        if (value_string == "ScreenWidth")
                        {
                            propertyValue = DrawControls.LoginPanel.Width;
                        }
                        else if (value_string == "ScreenHeight")
                        {
                            propertyValue = DrawControls.LoginPanel.Height;
                        }
                    }
                    else
                    {
                        if (value_string == "ScreenWidth")
                        {
                            propertyValue = frm_tempp.Width;
                        }
                        else if (value_string == "ScreenHeight")
                        {
                            propertyValue = frm_tempp.Height;
                        }
                    }
                }
                else if (valueType == "Integer")
                {
                    // functions_Integer receives integer5 with all other arguments zero or null,
                    // and its result is rounded to an int.
                    propertyValue = Convert.ToInt32(BaseCoreCtlr.CoreCtrl.functions_Integer(integer5, 0d, 0d, 0d, 0d, null, null, null, 0));
                }

                Console.WriteLine("Image: Width: " + propertyValue);

                // Integer3 is also the slot for Mouse Wheel Up, On Click and Mouse Leave.
                SharedDataStructures.AppComponentsList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.ComponentName == objectName && q.Command4Active == 1).ToList().ForEach(q => { q.Integer3 = propertyValue; });

                int propertyHeight = 0;

                // Double4 is read as the height. With no matching record it is 0, and the control
                // gets zero height.
                propertyHeight = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.ComponentName == objectName && q.Command4Active == 1)?.Double4);

                try
                {                   
                    DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Size = new Size(propertyValue, propertyHeight);
                }
                catch
                {
                }
            }
            else if (property == "Height")
            {
                // Height writes Integer4, pairs it with the width stored in Double3, and then
                // repaints the control at once.
                if (valueType == "Literal Value")
                {
                    if (value_string == null || value_string == "")
                    {
                        propertyValue = Convert.ToInt32(double3);
                    }
                    else
                    {
                        propertyValue = Int32.Parse(value_string);
                    }
                }
                else if (valueType == "Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.AppID == appID && q.ProcedureID == calledProcedureID2 && q.VariableName == value_string)?.IntegerValue);
                }
                else if (valueType == "Integer Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.AppID == appID && q.ProcedureID == calledProcedureID2 && q.VariableName == value_string)?.IntegerValue);
                }
                else if (valueType == "Integer Variable By ID")
                {
                    var temp651 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(q => q.ObjectID == value_int).objectNameResolved;

                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.AppID == appID && q.ProcedureID == calledProcedureID2 && q.VariableName == temp651).IntegerValue);
                }
                else if (valueType == "System Variable")
                {
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        if (value_string == "ScreenWidth")
                        {
                            propertyValue = DrawControls.NewPanel.Width;
                        }
                        else if (value_string == "ScreenHeight")
                        {
                            propertyValue = DrawControls.NewPanel.Height;
                        }
                    }
                    else if (ApplicationID == 2000)
                    {
                        if (value_string == "ScreenWidth")
                        {
                            propertyValue = DrawControls.LoginPanel.Width;
                        }
                        else if (value_string == "ScreenHeight")
                        {
                            propertyValue = DrawControls.LoginPanel.Height;
                        }
                    }
                    else
                    {
                        if (value_string == "ScreenWidth")
                        {
                            propertyValue = frm_tempp.Width;
                        }
                        else if (value_string == "ScreenHeight")
                        {
                            propertyValue = frm_tempp.Height;
                        }
                    }
                }
                else if (valueType == "Integer")
                {
                    // This matches the Width branch: integer5 goes to functions_Integer and the
                    // result is rounded.
                    propertyValue = Convert.ToInt32(BaseCoreCtlr.CoreCtrl.functions_Integer(integer5, 0d, 0d, 0d, 0d, null, null, null, 0));
                }

                Console.WriteLine("Image: Height: " + propertyValue);
               
                int widthPropertyValue = 0;

                SharedDataStructures.AppComponentsList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.ComponentName == objectName && q.Command4Active == 1).ToList().ForEach(q => { q.Integer4 = propertyValue; });

                // The width is read from Double3 after Integer4 was written; these are separate
                // fields, so the order does not affect the result.
                widthPropertyValue = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.ComponentName == objectName && q.Command4Active == 1)?.Double3);

                try
                {
                    DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Size = new Size(widthPropertyValue, propertyValue);
                    // Update paints pending invalid regions immediately, and Refresh invalidates
                    // and repaints the control and its children.
                    DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Update();
                    DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Refresh();

                }
                catch
                {

                }
            }
            else if (property == "Set size rectangle")
            {
                // Set size rectangle copies another component's bounds onto the image, but only
                // when integer2 is positive.
                var left = 0;
                var top = 0;
                var width = 0;
                var height = 0;

                if (integer2 > 0)
                {
                    // The rectangle name is resolved from objectID by the same lookup as
                    // objectName_new, so it throws when objectID matches no line. The component is
                    // then searched by name and Command4Active only, across all apps and
                    // procedures.
                    var RectangleName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(procedureLines => procedureLines.ObjectID == actionID).objectNameResolved;

                    var rectInfo = SharedDataStructures.AppComponentsList.FirstOrDefault(ac => ac.ComponentName == RectangleName && ac.Command4Active == 1);

                    // With no matching component the bounds stay 0, so the image moves to the
                    // origin with zero size.
                    if (rectInfo != null)
                    {
                        left = Convert.ToInt32(rectInfo.Double1);
                        top = Convert.ToInt32(rectInfo.Double2);
                        width = Convert.ToInt32(rectInfo.Double3);
                        height = Convert.ToInt32(rectInfo.Double4);
                    }

                    // These calls are outside any try, so a failed control lookup propagates. The
                    // return ends the method once the bounds are applied.
                    DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Location = new Point(left, top);
                    DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Size = new Size(width, height);

                    DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Update();
                    DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Refresh();
                    return;
                }
            }
            else if (property == "Parent")
            {
                // Parent first records integer5 in Integer5, a slot that Double Click and
                // DragChangeMouseCursor also write.
                SharedDataStructures.AppComponentsList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.ComponentName == objectName && q.Command4Active == 1).ToList().ForEach(q => { q.Integer5 = integer5; });

                var parent = "";
                var parentType = "";
                int parentIntType = 0;

                // The stored parent name is looked up by AppID and name only, without ProcedureID,
                // and a positive parentID overrides it with the name resolved from the procedure
                // lines. The name must be non-null before the Equals calls below, or they throw.
                parent = SharedDataStructures.AppComponentsList.FirstOrDefault(q => q.AppID == ApplicationID && q.ComponentName == objectName && q.Command4Active == 1)?.ParentNameResolved;

                if (parentID > 0)
                {
                    parent = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(procedureLines => procedureLines.ObjectID == parentID).objectNameResolved;
                }

                // For a named parent, its component type decides how to find it: Panel gives 0 and
                // Image gives 1. Any other type, or no record, leaves 0, and the parent is then
                // searched as a panel.
                if (!parent.Equals("Main Form") && !parent.Equals(""))
                {
                    parentType = SharedDataStructures.AppComponentsList.FirstOrDefault(q => q.AppID == ApplicationID && q.ComponentName == parent)?.ComponentType;

                    if (parentType == "Panel")
                    {
                        parentIntType = 0;
                    }
                    else if (parentType == "Image")
                    {
                        parentIntType = 1;
                    }
                }

                // Main Form or an empty name attaches the image to the root for the current mode,
                // the same roots used for screen sizes.
                if (parent.Equals("Main Form") || parent.Equals(""))
                {
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Parent = DrawControls.NewPanel;
                    }
                    else if (SharedDataStructures.appName == "Desktop")
                    {
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Parent = DrawControls.LoginPanel;
                    }
                    else
                    {
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Parent = frm_tempp;
                    }
                }

                else
                {
                    if (parentIntType == 0)
                    {
                        // Panels are PictureBox instances listed per app in
                        // DrawPanelAppProcedureListBox and matched by Tag text. If the app has no
                        // list or no Tag matches, the parent is left unchanged; a null Tag throws.
                        if (DrawControls.DrawPanelAppProcedureListBox.TryGetValue(ApplicationID, out List<PictureBox> panelList))
                        {
                            var myPanel = panelList.FirstOrDefault(frm => frm.Tag.ToString() == parent);

                            if (myPanel != null)
                            {
                                DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Parent = myPanel;
                            }
                        }
                    }
                    else if (parentIntType == 1)
                    {
                        // An image parent is looked up in the same image table as the target, so
                        // the parent image must already exist in this application.
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Parent = DrawControls.DrawImageAppProcedure2[ApplicationID][parent];
                    }
                }
            }
            else
            {
                // Visibility picks its text by integer2: 612 reads the Boolean of the variable
                // named by value, 611 that of the variable named by the procedure line with
                // ObjectID integer5, and anything else uses value itself. Both variable lookups
                // filter on ProcedureID without AppID and throw when nothing matches.
                if (property == "Visibility")
                {
                    string visibility = "";

                    if (integer2 == 612)
                    {
                        visibility = SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.ProcedureID == ProcedureID2 && q.VariableName == value_string).BooleanValue.ToString();
                    }
                    else if (integer2 == 611)
                    {
                        var VariableName_7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(q => q.ObjectID == value_int).objectNameResolved;

                        visibility = SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.ProcedureID == ProcedureID2 && q.VariableName == VariableName_7006).BooleanValue.ToString();
                    }
                    else
                    {
                        visibility = value_string;
                    }
               
                    // Only "false", in any case, hides the control. Any other text, including "0"
                    // or "no", shows it.
                    if (visibility.ToLower().Equals("false"))
                    {
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Visible = false;
                    }
                    else
                    {
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Visible = true;
                    }

                    // Convert.ToBoolean accepts only true or false text in any case and throws
                    // FormatException otherwise, for example on "yes". Visible has already been
                    // set by then, so such input leaves the control shown and the records
                    // unchanged.
                    SharedDataStructures.AppComponentsList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.ComponentName == objectName && q.Command4Active == 1).ToList().ForEach(q => { q.BooleanValue = Convert.ToBoolean(visibility); });
                    return;
                }
                else if (property == "Enable")
                {
                    // Enable: integer2 612 and 611 read a Boolean variable as Visibility does and
                    // take precedence. Otherwise integer3 21 enables and any other value disables.
                    // Unlike Visibility, this branch does not update the component records.
                    bool? enable = false;

                    if (integer2 == 612)
                    {
                        enable = SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.ProcedureID == ProcedureID2 && q.VariableName == value_string).BooleanValue;
                    }
                    else if (integer2 == 611)
                    {
                        var VariableName_7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(q => q.ObjectID == value_int).objectNameResolved;

                        enable = SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.ProcedureID == ProcedureID2 && q.VariableName == VariableName_7006).BooleanValue;
                    }
                    else if (integer3 == 21)
                    {
                        enable = true;
                    }
                    else
                    {
                        enable = false;
                    }

                    // Only a true result enables the control; false, or null in the nullable
                    // local, disables it.
                    if (enable == true)
                    {
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Enabled = true;
                    }
                    else
                    {
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Enabled = false;
                    }
                    return;
                }

                else if (property == "Image")
                {
                    // For Image, the type string picks where the picture comes from. After the
                    // chain, Integer3 9 can replace the picture with a plain web download, and
                    // CenterImage mode triggers a resize. Only the Blank literal returns before
                    // those steps.
                    if (valueType == "Literal Value")
                    {
                        // Blank is the only literal handled; any other literal text leaves the
                        // picture as it is.
                        if (value_string == "Blank")
                        {
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = null;
                            return;
                        }
                    }
                    else if (valueType == "App Icon")
                    {
                        // App Icon ends by clearing the picture. In the Varaible Value case the
                        // variable's type decides whether StringValue or IntegerValue is read, and
                        // an absent variable throws NullReferenceException.
                        if (value_string == "Literal Value")
                        {
                            Convert.ToInt32(string5_2);
                        }
                        else if (value_string == "Varaible Value")
                        {
                            if (SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.AppID == ApplicationID && q.VariableName == string5_2).VariableType.ToLower() == "string")
                            {
                                Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.AppID == ApplicationID && q.ProcedureID == calledProcedureID2 && q.VariableName == string5_2).StringValue);
                            }
                            else
                            {
                                Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.AppID == ApplicationID && q.ProcedureID == calledProcedureID2 && q.VariableName == string5_2).IntegerValue);
                            }
                        }
                        else if (value_string == "Reader")
                        {
                            Convert.ToInt32(SharedLogics.getReaderValueDouble(string5_2).Item2);
                        }

                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = null;

                    }
                    else if (valueType == "Domain ID")
                    {
                        // Domain ID: the reader column named by value gives a number, used as the
                        // AppID of the icon row.
                        propertyValue = Convert.ToInt32(SharedLogics.getReaderValueDouble(value_string).Item2);

                        try
                        {
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = null;

                            // The query selects the row with the highest ID for that AppID, the
                            // newest icon. For example, AppID 7 with icon rows 3 and 9 returns row
                            // 9. propertyValue is an int, so the concatenated text holds only
                            // digits and a sign.
                            string test3 = "select Icon from PublishedAppIcon where AppID = " + propertyValue + " and ID = (select max(ID) from PublishedAppIcon where AppID = " + propertyValue + "); ";

                            // sqliteCommand and sqliteReader are not locals, so this branch
                            // replaces whatever they held for other code.
                            sqliteCommand = new SQLiteCommand(test3, localConnection);
                            // ExecuteNonQuery runs the select once without reading it;
                            // ExecuteReader then runs it again to read the rows.
                            sqliteCommand.ExecuteNonQuery();

                            sqliteReader = sqliteCommand.ExecuteReader();
                            while (sqliteReader.Read())
                            {
                                // The Icon column is cast to byte[]. Each row read replaces the
                                // picture, so the last row wins.
                                System.IO.MemoryStream ms = new System.IO.MemoryStream((byte[])sqliteReader["Icon"]);

                                DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = System.Drawing.Image.FromStream(ms);
                            }
                            sqliteReader.Close();

                        }
                        catch
                        {
                            // Any failure in the query, the cast or the decoding leaves the
                            // picture empty.
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = null;
                        }

                    }
                    else if (valueType == "Azure New")
                    {
                        // Azure New: the variable named by value supplies the storage key, and its
                        // StringValue supplies the file extension.
                        string filestoragekey = "";
                        // This lookup has no null-conditional, so an absent variable throws. A
                        // non-string variable gives its IntegerValue as text for the key.
                        if (SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.ProcedureID == ProcedureID2 && q.VariableName == value_string).VariableType.ToLower() == "string")
                        {
                            filestoragekey = SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.ProcedureID == ProcedureID2 && q.VariableName == value_string)?.StringValue;
                        }
                        else
                        {
                            filestoragekey = SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.ProcedureID == ProcedureID2 && q.VariableName == value_string)?.IntegerValue.ToString();
                        }

                        string file_type = "";

                        file_type = SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.ProcedureID == ProcedureID2 && q.VariableName == value_string)?.StringValue;
                        // For example, key "42" and file_type "png" give MediaBaseUrl +
                        // "/newuserfiles/42.png".
                        string path = SharedDataStructures.MediaBaseUrl + $"/newuserfiles/" + filestoragekey + "." + file_type + "";

                        WebClient client = new WebClient();
                        // DownloadData blocks the calling thread until the whole file arrives and
                        // throws WebException on failure. It sits outside the try, so that error
                        // reaches the caller.
                        byte[] fileBytes = client.DownloadData(path);

                        // The passphrase becomes ASCII bytes and is passed with the shared salt to
                        // AESDecryptBytes. A wrong key or corrupt data fails there, also outside
                        // the try.
                        var encryptalgo = System.Text.Encoding.ASCII.GetBytes(SharedDataStructures.passPhrase);

                        System.IO.MemoryStream ms = new System.IO.MemoryStream(AESEncryption.AESDecryptBytes(fileBytes, encryptalgo, AESEncryption.saltBytes));

                        // Only decoding is guarded. Bytes that are not an image GDI+ can read
                        // leave the previous picture in place, because this branch does not clear
                        // it first.
                        try
                        {
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = System.Drawing.Image.FromStream(ms);
                        }
                        catch
                        {
                        }
                    }
                    else if (valueType == "Azure")
                    {
                        // Azure: the file name is read from the current reader row's column named
                        // by value. The MySQL filecontents table maps that name, for the current
                        // user, to a numeric key and a file type.
                        string filestoragekey = SharedLogics.getReaderValue(value_string, 0);

                        string file_type = "";
                        int fileKey = 0;

                        MySqlConnection connectionAsync = new MySqlConnection(SharedDataStructures.connectionStringServer);
                        connectionAsync.Open();
                        // Both values are bound as parameters, and limit 1 keeps at most one row.
                        // With no row, fileKey stays 0 and file_type stays empty, so the path ends
                        // in "/userfilesencryption/0.".
                        MySqlCommand mySqlCommand2 = new MySqlCommand("select idfilecontents,FileType from filecontents where FileName = @fileName and UserID = @userId limit 1;", connectionAsync);
                        mySqlCommand2.Parameters.AddWithValue("@fileName", filestoragekey);
                        mySqlCommand2.Parameters.AddWithValue("@userId", SharedDataStructures.user_id);
                        mySqlCommand2.ExecuteNonQuery();
                        MySqlDataReader mySqlDataReader = mySqlCommand2.ExecuteReader();
                        while (mySqlDataReader.Read())
                        {
                            fileKey = Convert.ToInt32(mySqlDataReader["idfilecontents"]);

                            file_type = Convert.ToString(mySqlDataReader["FileType"]);
                        }
                        mySqlDataReader.Close();
                        connectionAsync.Close();

                        // For example, key 42 and type "jpg" give MediaBaseUrl +
                        // "/userfilesencryption/42.jpg". The download and decryption then follow
                        // the same steps as Azure New.
                        string path = SharedDataStructures.MediaBaseUrl + $"/userfilesencryption/" + fileKey + "." + file_type + "";

                        WebClient client = new WebClient();
                        byte[] fileBytes = client.DownloadData(path);

                        var encryptalgo = System.Text.Encoding.ASCII.GetBytes(SharedDataStructures.passPhrase);
                        System.IO.MemoryStream ms = new System.IO.MemoryStream(AESEncryption.AESDecryptBytes(fileBytes, encryptalgo, AESEncryption.saltBytes));

                        try
                        {
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = System.Drawing.Image.FromStream(ms);
                        }
                        catch
                        {

                        }
                    }
                    else if (valueType == "Reader")
                    {
                        // Reader: readerValueImage is reset so that a failed lookup cannot show
                        // bytes left from an earlier call.
                        readerValueImage = null;

                        try
                        {
                            // The row comes from the shared hashTable at readerQueryPointer, and
                            // the shared dictionary maps the column name in value to its index in
                            // that row; both hold whatever ExecutedQuery or other reader code last
                            // stored. A missing row or column, or a value that is not byte[],
                            // leaves null.
                            var row = ((Dictionary<int, List<object>>)SharedDataStructures.hashTable)[SharedDataStructures.readerQueryPointer];

                            int tempInt = 0;

                            if (SharedDataStructures.dictionary.TryGetValue(value_string, out tempInt))
                            {
                                readerValueImage = (byte[])row.ElementAt(tempInt);
                            }
                        }
                        catch
                        {
                        }

                        try
                        {
                            // The picture is cleared first. When the bytes are null, the
                            // MemoryStream constructor throws, the catch swallows it, and the
                            // control stays empty.
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = null;

                            MemoryStream ms = new MemoryStream(readerValueImage);
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = System.Drawing.Image.FromStream(ms);
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Refresh();
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Update();
                        }
                        catch
                        {
                        }
                    }
                    else if (valueType == "Dictionary")
                    {
                        // Dictionary: the component's Integer1 selects an entry of
                        // SharedDataStructures.dictionaryList, and the shown value is looked up in
                        // it by key or by value. dynamic defers the type checks to run time.
                        dynamic valueValue = null;
                        dynamic keyValue = null;
                        dynamic valueValue2 = null;

                        // The component is found by AppID and name without ProcedureID; if none
                        // matches, this throws NullReferenceException.
                        int listIndex = SharedDataStructures.AppComponentsList.FirstOrDefault(ac => ac.AppID == ApplicationID && ac.ComponentName == objectName && ac.Command4Active == 1).Integer1;

                        if (integer3 == 1) // KEY
                        {
                            // integer4 99 reads the search value from the reader column named by
                            // string5. Any other integer4 leaves it null.
                            if (integer4 == 99)
                            {
                                valueValue = SharedLogics.getReaderValue(string5_2, 0);
                            }

                            // CastDict's result is inverted so that values become keys, and the
                            // first entry whose key equals valueValue supplies its key.
                            // ToDictionary throws ArgumentException when two entries share a
                            // value. With no match, FirstOrDefault gives a default pair.
                            valueValue2 = SharedLogics.CastDict(SharedDataStructures.dictionaryList[listIndex]).ToDictionary(entry => entry.Value, entry => entry.Key)
                                                                                 .Where(kvp => kvp.Key == valueValue).FirstOrDefault().Key;
                        }
                        else
                        {
                            // integer4 chooses the key: 99 a reader column, 61 a variable's
                            // IntegerValue, 51 string5 as written, and 651 the IntegerValue, as
                            // text, of the variable named by the procedure line with ObjectID
                            // Integer3. Other codes leave null.
                            if (integer4 == 99)
                            {
                                keyValue = SharedLogics.getReaderValue(string5_2, 0); ;
                            }
                            else if (integer4 == 61)
                            {
                                keyValue = SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.AppID == ApplicationID && q.ProcedureID == calledProcedureID2 && q.VariableName == string5_2).IntegerValue;
                            }
                            else if (integer4 == 51)
                            {
                                keyValue = string5_2;
                            }
                            else if (integer4 == 651)
                            {
                                var variableValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(q => q.ObjectID == Integer3).objectNameResolved;

                                keyValue = SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.AppID == ApplicationID && q.ProcedureID == calledProcedureID2 && q.VariableName == variableValue).IntegerValue.ToString();
                            }

                            // Numeric text is converted to an int so it can match integer keys;
                            // for example, "7" becomes 7. Text that fails to convert stays a
                            // string.
                            try
                            {
                                keyValue = Convert.ToInt32(keyValue);
                            }
                            catch
                            {

                            }

                            // The entry is read with the indexer, using the int or string key
                            // produced above.
                            valueValue2 = SharedDataStructures.dictionaryList[listIndex][keyValue];
                        }

                        Console.WriteLine(String.Format("keyValue: {0}", keyValue));

                        Console.WriteLine(String.Format("valueValue: {0}", valueValue));
                        Console.WriteLine(String.Format("listIndex: {0}", listIndex));

                        // Assigning through dynamic works only if the stored value is an Image at
                        // run time. Otherwise the binder throws, and the value goes to
                        // ConvertSVGtoPNG instead.
                        try
                        {
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = null;
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = valueValue2;
                        }
                        catch
                        {
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = ConvertSVGtoPNG(valueValue2);
                        }
                    }
                    else if (valueType == "cacheLocalImage")
                    {
                        // cacheLocalImage: the file is looked up in the local SQLite cache table
                        // first, and it is downloaded and cached only when that lookup misses.
                        string tableNumber = null;
                        string FileLocation = null;

                        // integer3 61, 652 or 662 reads the key from the variable named by value:
                        // the text for string variables, otherwise IntegerValue as text. 99 reads
                        // it from the reader row. Any other code leaves it null.
                        if (integer3 == 61 || integer3 == 652 || integer3 == 662)
                        {
                            if (SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.ProcedureID == ProcedureID2 && q.VariableName == value_string).VariableType.ToLower() == "string")
                            {
                                FileLocation = SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.ProcedureID == ProcedureID2 && q.VariableName == value_string)?.StringValue;
                            }
                            else
                            {
                                FileLocation = SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.ProcedureID == ProcedureID2 && q.VariableName == value_string)?.IntegerValue.ToString();
                            }
                        }
                        else if (integer3 == 99)
                        {
                            Console.WriteLine(SharedLogics.getReaderValue(value_string, 0));

                            FileLocation = SharedLogics.getReaderValue(value_string, 0);
                        }

                        Console.WriteLine(String.Format("FileLocation: {0}", FileLocation));

                        // A null or empty key skips the branch and keeps the current picture.
                        if (!string.IsNullOrEmpty(FileLocation))
                        {
                            string tableName = "Cache";

                            // The table name from getLocalTableNameFor1001 is concatenated into
                            // the SQL, while the key and user are bound as parameters.
                            tableNumber = sharedLogics.getLocalTableNameFor1001(tableName, ApplicationID, SharedDataStructures.user_id);

                            var cmd33aWinForms = "select File from " + tableNumber + " where FileStorageKey = @fileStorageKey and UserID = @userId; ";

                            byte[] imageArray = null;

                            SQLiteCommand cacheCommand = new SQLiteCommand(cmd33aWinForms, localConnection);
                            cacheCommand.Parameters.AddWithValue("@fileStorageKey", FileLocation);
                            cacheCommand.Parameters.AddWithValue("@userId", SharedDataStructures.user_id);

                            SQLiteDataReader sqliteReader = cacheCommand.ExecuteReader();

                            // If several rows match, the last non-null File wins; rows with a null
                            // File are skipped.
                            while (sqliteReader.Read())
                            {
                                if (!sqliteReader.IsDBNull(sqliteReader.GetOrdinal("File")))
                                {
                                    imageArray = (byte[])sqliteReader["File"];
                                }
                            }

                            if (imageArray != null)
                            {
                                DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = null;

                                MemoryStream memstr = new MemoryStream(imageArray);

                                // Bytes that GDI+ cannot decode are passed to ConvertSVGtoPNG.
                                try
                                {
                                    DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = System.Drawing.Image.FromStream(memstr);
                                }
                                catch
                                {
                                    DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = ConvertSVGtoPNG(memstr);
                                }
                            }
                            else ///load in local image file in background
                            {
                                dynamic downloadedImage = null;

                                try
                                {
                                    // The decrypted stream is shown at once. Meanwhile a new
                                    // thread writes its bytes to the cache table, with the current
                                    // NTP UTC time as both timestamps. The lambda is async, so the
                                    // thread only starts the cache write and nothing here waits
                                    // for it.
                                    downloadedImage = SharedLogics.DownloadFromStreamDecryptedAsync(SharedDataStructures.Azure_PersonalFileContainer, FileLocation, false);

                                    if (downloadedImage != null)
                                    {
                                        new Thread(new ThreadStart(async () => { await sharedLogics.CachefileToCacheTable(tableNumber, FileLocation, downloadedImage.ToArray(), DrawControls.NTPconnection.GetUtc().ToString(), DrawControls.NTPconnection.GetUtc().ToString(), SharedDataStructures.user_id, SharedDataStructures.AppID, SharedDataStructures.ifCoding, false); })).Start();
                                    }

                                    // A stream that GDI+ cannot decode is handed to
                                    // ConvertSVGtoPNG in the catch.
                                    DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = System.Drawing.Image.FromStream(downloadedImage);
                                }
                                catch
                                {
                                    DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = ConvertSVGtoPNG(downloadedImage);
                                }
                            }
                        }
                    }
                    else if (valueType == "cacheBackground")
                    {
                        // cacheBackground stores a downloaded file in a local Users table through
                        // cacheBackground and does not change the picture. Only integer3 61
                        // supplies a key.
                        string tempValueString = null;

                        if (integer3 == 61)
                        {
                            if (SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.ProcedureID == ProcedureID2 && q.VariableName == value_string).VariableType.ToLower() == "string")
                            {
                                // For string variables the value is selected with
                                // DefaultIfEmpty(null), so an empty selection gives null and the
                                // download is skipped.
                                tempValueString = SharedDataStructures.AppVariablesList.Where(q => q.ProcedureID == ProcedureID2 && q.VariableName == value_string).Select(q => q.StringValue).DefaultIfEmpty(null).First();
                            }
                            else
                            {
                                tempValueString = SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.ProcedureID == ProcedureID2 && q.VariableName == value_string)?.IntegerValue.ToString();
                            }
                        }

                        Console.WriteLine(tempValueString);

                        if (tempValueString != null)
                        {
                            string tableName = "Users";

                            // The table comes from getLocalTableName with the published app ID,
                            // not with the ApplicationID parameter.
                            string tableNumber = sharedLogics.getLocalTableName(tableName, SharedDataStructures.publishedApID, SharedDataStructures.user_id);
                            MemoryStream imageArray = null;

                            imageArray = SharedLogics.DownloadFromStreamDecryptedAsync(SharedDataStructures.Azure_PersonalFileContainer, tempValueString, false); ;

                            sharedLogics.cacheBackground(tableNumber, tempValueString, imageArray);
                        }
                    }
                    else if (valueType == "LocalBitmap")
                    {
                        // LocalBitmap: a positive integer4 replaces the variable name with the one
                        // resolved from the procedure line with that ObjectID.
                        if (integer4 > 0)
                        {
                            value_string = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(procedureLines => procedureLines.ObjectID == integer4).objectNameResolved;
                            Console.WriteLine(value_string);
                        }

                        // The bitmap is read from the variable in the called procedure. If no
                        // variable matches, this throws NullReferenceException.
                        var gettingBitmap = SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.AppID == ApplicationID && q.ProcedureID == calledProcedureID2 && q.VariableName == value_string).ImageBitmap;

                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].BackColor = Color.Transparent;
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = (System.Drawing.Bitmap)gettingBitmap;
                        // Because StretchImage is set here, the CenterImage resize after the chain
                        // does not run for this branch.
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].SizeMode = PictureBoxSizeMode.StretchImage;
                    }
                    else if (valueType == "LocalBitmapList")
                    {
                        // LocalBitmapList plays the variable's bitmaps as frames on the calling
                        // thread, showing each one, sleeping 20 ms and repainting. The call blocks
                        // for at least 20 ms per frame, so 50 frames take a second, and the last
                        // frame stays on screen. Each item must be a Bitmap or the cast throws.
                        foreach (System.Drawing.Bitmap item in (System.Collections.Generic.List<dynamic>)SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.ProcedureID == ProcedureID2 && q.VariableName == value_string).ImageBitmapList)
                        {
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = null;
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = (System.Drawing.Image)item;
                            Thread.Sleep(20);
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Refresh();
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Update();
                        }
                    }
                    else if (valueType == "LocalBitmapMove")
                    {
                        // LocalBitmapMove pans a wider bitmap through the image box by showing
                        // box-sized crops taken from the top edge. double4 2 pans right to left
                        // and 1 left to right; other values show nothing.
                        var gettingBitmap = SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.ProcedureID == ProcedureID2 && q.VariableName == value_string).ImageBitmap;

                        int myImageWidth = DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Width;

                        int myImageHeight = DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Height;

                        int myTop = 0;
                        // increment is double3 rounded to the nearest even on ties; for example,
                        // 12.5 gives 12. A value of 0 disables both pans.
                        int increment = Convert.ToInt32(double3);

                        if (double4 == 2 && increment != 0)
                        {
                            // Right-to-left pan: the first crop starts at the right edge of the
                            // bitmap (bitmap width minus box width) and steps left by increment.
                            // For example, a 500 px bitmap in a 200 px box with increment 50 gives
                            // crops at 300, 250, … 0. An increment of 0 shows nothing.
                            for (int i = ((System.Drawing.Image)(Bitmap)gettingBitmap).Width - myImageWidth; i >= 0; i -= increment)
                            {
                                if (i < 0)
                                {
                                    i = 0;
                                }
                                Console.WriteLine($"i: {i}");
                                Rectangle cropArea = new Rectangle(new Point(i, myTop), new Size(myImageWidth, myImageHeight));

                                DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = null;
                                DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = (System.Drawing.Image)DrawControls.CropImage((Bitmap)gettingBitmap, cropArea);

                                // Update paints each crop before the next is made; there is no
                                // delay between frames.
                                DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Update();
                            }
                        }
                        if (double4 == 1 && increment != 0)
                        {
                            // Left to right, crops start at 0 and step by increment while the crop
                            // still fits. For example, a 500 px bitmap in a 200 px box with
                            // increment 50 gives 0, 50, … 300. A bitmap narrower than the box
                            // gives a negative bound and no frames.
                            for (int i = 0; i <= ((System.Drawing.Image)(Bitmap)gettingBitmap).Width - myImageWidth; i += increment)
                            {
                                if (i > ((System.Drawing.Image)(Bitmap)gettingBitmap).Width)
                                {
                                    i = ((System.Drawing.Image)(Bitmap)gettingBitmap).Width;
                                }

                                Rectangle cropArea = new Rectangle(new Point(i, myTop), new Size(myImageWidth, myImageHeight));

                                DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = null;
                                DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = (System.Drawing.Image)DrawControls.CropImage((Bitmap)gettingBitmap, cropArea);

                                DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Update();
                            }
                        }

                    }
                    else if (valueType == "ExecutedQuery")
                    {
                        // ExecutedQuery: the component's stored query result becomes the shared
                        // reader state, and the column named by Type supplies the picture bytes
                        // from the current row.
                        string tempValueString = tempValue + "Command";

                        Console.WriteLine(tempValueString);
                        Console.WriteLine(Type2);

                        // These three assignments overwrite the global readerQueryPointer,
                        // hashTable and dictionary, so later Reader commands and other reader code
                        // see this component's row and columns. If no component matches, the first
                        // assignment throws NullReferenceException before any of the three is set.
                        SharedDataStructures.readerQueryPointer = SharedDataStructures.AppComponentsList.FirstOrDefault(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.ComponentName == objectName && q.Command4Active == 1).rowsNumber;
                        SharedDataStructures.hashTable = SharedDataStructures.AppComponentsList.FirstOrDefault(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.ComponentName == objectName && q.Command4Active == 1).hash;
                        SharedDataStructures.dictionary = SharedDataStructures.AppComponentsList.FirstOrDefault(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.ComponentName == objectName && q.Command4Active == 1).dic;

                        readerValueImage = null;

                        try
                        {
                            // The count check skips the lookup when the pointer is greater than
                            // the row count, for example 3 rows and pointer 5. A pointer within
                            // range that is not a key throws, the catch handles it, and the result
                            // is null.
                            if (((Dictionary<int, List<object>>)SharedDataStructures.hashTable).Count >= SharedDataStructures.readerQueryPointer)
                            {
                                var row = ((Dictionary<int, List<object>>)SharedDataStructures.hashTable)[SharedDataStructures.readerQueryPointer];

                                int tempInt = 0;

                                // This branch looks up the column by Type, where Reader uses
                                // value.
                                if (SharedDataStructures.dictionary.TryGetValue(Type2, out tempInt))
                                {
                                    readerValueImage = (byte[])row.ElementAt(tempInt);
                                }
                            }
                        }
                        catch
                        {
                        }

                        try
                        {
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = null;

                            // A null result leaves the picture cleared.
                            if (readerValueImage != null)
                            {
                                MemoryStream ms = new MemoryStream(readerValueImage);

                                try
                                {
                                    DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = System.Drawing.Image.FromStream(ms);
                                }
                                catch
                                {
                                    DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = ConvertSVGtoPNG(ms);
                                }
                            }

                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Refresh();
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Update();
                        }
                        catch
                        {

                        }
                    }
                    else if (valueType == "SharedFiles")
                    {
                        // SharedFiles: the reference key of the shared file whose ID is string4 is
                        // read from MySQL history.sharedfiles, and the file is then downloaded
                        // decrypted from the personal container. The using block closes the
                        // connection even when a later step throws.
                        using (MySqlConnection connectionAsync = new MySqlConnection(SharedDataStructures.connectionString))
                        {
                            connectionAsync.Open();

                            MySqlCommand sharedFileCommand = new MySqlCommand("select BlobStorageRefKey from history.sharedfiles where idSharedFiles=@idSharedFiles limit 1;", connectionAsync);
                            sharedFileCommand.Parameters.AddWithValue("@idSharedFiles", string4_2);

                            // ExecuteScalar gives null when no row matches, and Convert.ToString
                            // turns that, or DBNull, into an empty string.
                            String path = Convert.ToString(sharedFileCommand.ExecuteScalar());

                            MemoryStream imageArray = null;

                            imageArray = SharedLogics.DownloadFromStreamDecryptedAsync(SharedDataStructures.Azure_PersonalFileContainer, path, false);
                            Console.WriteLine(imageArray.Length);
                            Console.WriteLine(imageArray == null);

                            try
                            {
                                DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = null;

                                if (imageArray != null)
                                {
                                    DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = System.Drawing.Image.FromStream(imageArray);
                                }

                                DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Refresh();
                                DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Update();
                            }
                            catch
                            {
                            }
                        }
                    }
                    else if (valueType == "LoadingFileFromURL")
                    {
                        // LoadingFileFromURL: the path is value as passed, unless integer3 61 or
                        // 662 takes it from the StringValue of the variable named by value. It is
                        // used as the blob name in the personal container.
                        string path = value_type;

                        if (integer3 == 61 || integer3 == 662)
                        {
                            path = SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.ProcedureID == ProcedureID2 && q.VariableName == value_string).StringValue;
                        }

                        Console.WriteLine(path);

                        MemoryStream imageArray = null;

                        imageArray = SharedLogics.DownloadFromStreamDecryptedAsync(SharedDataStructures.Azure_PersonalFileContainer, path, false);
                        Console.WriteLine(imageArray.Length);
                        Console.WriteLine(imageArray == null);

                        try
                        {
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = null;

                            if (imageArray != null)
                            {
                                DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = System.Drawing.Image.FromStream(imageArray);
                            }

                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Refresh();
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Update();
                        }
                        catch
                        {

                        }
                    }
                    else if (valueType == "cacheFileToCacheTable")
                    {
                        // cacheFileToCacheTable: the key is newString3, which is Type or else
                        // value. On a cache miss, cachefilesToLocalThread fetches the file into
                        // the app's Cache table, and its returned bytes are used.
                        byte[] imageArray = null;

                        string fileStorageKey = newString3;

                        if (!string.IsNullOrEmpty(fileStorageKey))
                        {
                            imageArray = sharedLogics.getFileFromCacheTable(fileStorageKey);

                            if (imageArray == null)
                            {
                                // The app ID passed is the one registered with RunningID equal to
                                // ApplicationID. If none is registered, this throws
                                // NullReferenceException.
                                imageArray = sharedLogics.cachefilesToLocalThread(sharedLogics.getLocalTableNameFor1001("Cache", SharedDataStructures.AppID, SharedDataStructures.user_id), fileStorageKey, DrawControls.NTPconnection.GetUtc().ToString(), DrawControls.NTPconnection.GetUtc().ToString(), SharedDataStructures.user_id, SharedDataStructures.AppRegistryList.FirstOrDefault(q => q.RunningID == ApplicationID).AppID, SharedDataStructures.ifCoding, false).ToArray();
                            }
                        }

                        try
                        {
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = null;

                            if (imageArray != null)
                            {
                                MemoryStream ms = new MemoryStream(imageArray);

                                try
                                {
                                    // getTypeByStream checks the first four bytes. A recognised
                                    // type goes to FromStream and anything else to
                                    // ConvertSVGtoPNG. An array shorter than four bytes makes
                                    // Array.Copy throw, and the catch also sends it to
                                    // ConvertSVGtoPNG.
                                    byte[] checkBytes = new byte[4];

                                    Array.Copy(imageArray, 0, checkBytes, 0, checkBytes.Length);

                                    if (!string.IsNullOrEmpty(SharedLogics.getTypeByStream(checkBytes)))
                                    {
                                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = System.Drawing.Image.FromStream(ms);
                                    }
                                    else
                                    {
                                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = ConvertSVGtoPNG(ms);
                                    }
                                }
                                catch
                                {
                                    DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = ConvertSVGtoPNG(ms);
                                }
                            }

                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Refresh();
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Update();
                        }
                        catch
                        {

                        }
                    }

                    // This checks Integer3, not integer3. The value 9 downloads the URL held in
                    // the variable named by value, without decryption, after whichever branch ran
                    // above, so a decodable result replaces their picture. A null path or failed
                    // download throws to the caller.
                    if (Integer3 == 9)
                    {
                        string path = SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.ProcedureID == ProcedureID2 && q.VariableName == value_string)?.StringValue;

                        WebClient client = new WebClient();
                        byte[] fileBytes = client.DownloadData(path);

                        System.IO.MemoryStream ms = new System.IO.MemoryStream(fileBytes);

                        try
                        {
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = System.Drawing.Image.FromStream(ms);
                        }
                        catch
                        {
                        }
                    }

                    // In CenterImage mode the picture is replaced by what resizeImage returns for
                    // it and this control.
                    if (DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].SizeMode == PictureBoxSizeMode.CenterImage)
                    {
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = resizeImage(DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image, DrawControls.DrawImageAppProcedure2[ApplicationID][objectName]);
                    }
                    return;
                }

                else
                {
                    // Event properties store integer5 in one slot of the component records, and
                    // most also attach a handler. Mouse Down - Right only stores Integer1 and
                    // attaches nothing.
                    if (property == "Mouse Down - Right")
                    {
                        SharedDataStructures.AppComponentsList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.ComponentName == objectName && q.Command4Active == 1).ToList().ForEach(q => { q.Integer1 = integer5; });
                        return;
                    }
                    else if (property == "Mouse Wheel Down")
                    {
                        SharedDataStructures.AppComponentsList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.ComponentName == objectName && q.Command4Active == 1).ToList().ForEach(q => { q.Integer2 = integer5; });

                        // Mouse Wheel Down and Up share the ImageMouseWheel handler and differ
                        // only in the slot they write: Integer2 for down, Integer3 for up.
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].MouseWheel -= new MouseEventHandler(ImageMouseWheel);
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].MouseWheel += new MouseEventHandler(ImageMouseWheel);

                        return;
                    }
                    else if (property == "Mouse Wheel Up")
                    {
                        SharedDataStructures.AppComponentsList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.ComponentName == objectName && q.Command4Active == 1).ToList().ForEach(q => { q.Integer3 = integer5; });

                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].MouseWheel -= new MouseEventHandler(ImageMouseWheel);
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].MouseWheel += new MouseEventHandler(ImageMouseWheel);

                        return;
                    }
                    else if (property == "BringToFront")
                    {
                        // BringToFront and SendToBack change the z-order among the controls that
                        // share the image's current parent.
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].BringToFront();
                        return;
                    }
                    else if (property == "SendToBack")
                    {
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].SendToBack();
                        return;
                    }
                    else if (property == "Clear")
                    {
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Image = null;
                        return;
                    }
                    else if (property == "Mouse Down")
                    {
                        // Mouse Down and Right Click both attach imageMouseDown; Mouse Down keeps
                        // its value in Integer1 and Right Click in Integer6.
                        SharedDataStructures.AppComponentsList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.ComponentName == objectName && q.Command4Active == 1).ToList().ForEach(q => { q.Integer1 = integer5; });

                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].MouseDown -= new MouseEventHandler(imageMouseDown);
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].MouseDown += new MouseEventHandler(imageMouseDown);
                        return;
                    }
                    else if (property == "Mouse Up")
                    {
                        SharedDataStructures.AppComponentsList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.ComponentName == objectName && q.Command4Active == 1).ToList().ForEach(q => { q.Integer2 = integer5; });

                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].MouseUp -= new MouseEventHandler(image_MouseUp);
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].MouseUp += new MouseEventHandler(image_MouseUp);
                        return;
                    }
                    else if (property == "On Click")
                    {
                        // On Click: when integer2 is 651 the first variable name is resolved from
                        // the procedure lines, and when integer3 is 651 the second is. Otherwise
                        // the raw value and newString3 serve as the names.
                        if (procedureID == 651)
                        {
                            tempValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(procedureLines => procedureLines.ObjectID == procedureID).objectNameResolved;
                        }

                        if (integer3 == 651)
                        {
                            newString3 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(procedureLines => procedureLines.ObjectID == integer3).objectNameResolved;
                        }

                        // Each variable is created as an Integer with 0 when this app and
                        // procedure have none by that name; otherwise it is updated with 0. New
                        // variables are added under the published app ID.
                        if (SharedDataStructures.AppVariablesList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.VariableName == tempValue).Count() == 0)
                        {
                            FolioSql.AddToAppVariables(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion, tempValue, "Integer", 0, SharedDataStructures.user_id, false);
                        }
                        else
                        {
                            FolioSql.UpdateToAppVariable(tempValue, 0, SharedDataStructures.publishedApID, 1, false);
                        }

                        if (SharedDataStructures.AppVariablesList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.VariableName == newString3).Count() == 0)
                        {
                            FolioSql.AddToAppVariables(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion, newString3, "Integer", 0, SharedDataStructures.user_id, false);
                        }
                        else
                        {
                            FolioSql.UpdateToAppVariable(newString3, 0, SharedDataStructures.publishedApID, 1, false);
                        }

                        // Integer3 is also written by Width, Mouse Wheel Up and Mouse Leave.
                        SharedDataStructures.AppComponentsList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.ComponentName == objectName && q.Command4Active == 1).ToList().ForEach(q => { q.Integer3 = integer5; });

                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Click -= new EventHandler(imageOnClick);
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].Click += new EventHandler(imageOnClick);

                        return;
                    }
                    else if (property == "On DragMouseChange")
                    {
                        // DragMouseChange sets up its Integer variables with 0, stores integer5 in
                        // Integer4, and attaches imageOnMouseCursorChange to MouseClick.
                        if (SharedDataStructures.AppVariablesList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.VariableName == value_string).Count() == 0)
                        {
                            FolioSql.AddToAppVariables(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion, tempValue, "Integer", 0, SharedDataStructures.user_id, false);
                        }
                        else
                        {
                            FolioSql.UpdateToAppVariable(newString3, 0, SharedDataStructures.publishedApID, 1, false);
                        }

                        if (SharedDataStructures.AppVariablesList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.VariableName == Type2).Count() == 0)
                        {
                            FolioSql.AddToAppVariables(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion, newString3, "Integer", 0, SharedDataStructures.user_id, false);
                        }
                        else
                        {
                            FolioSql.UpdateToAppVariable(newString3, 0, SharedDataStructures.publishedApID, 1, false);
                        }

                        Console.WriteLine(tempValue);
                        Console.WriteLine(newString3);

                        SharedDataStructures.AppComponentsList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.ComponentName == objectName && q.Command4Active == 1).ToList().ForEach(q => { q.Integer4 = integer5; });

                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].MouseClick -= new MouseEventHandler(imageOnMouseCursorChange);
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].MouseClick += new MouseEventHandler(imageOnMouseCursorChange);
                        return;
                    }
                    else if (property == "Double Click")
                    {
                        // Double Click sets up its variables in the same way and stores integer5
                        // in Integer5, but attaches no handler.
                        if (SharedDataStructures.AppVariablesList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.VariableName == value_string).Count() == 0)
                        {
                            FolioSql.AddToAppVariables(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion, tempValue, "Integer", 0, SharedDataStructures.user_id, false);
                        }
                        else
                        {
                            FolioSql.UpdateToAppVariable(newString3, 0, SharedDataStructures.publishedApID, 1, false);
                        }

                        if (SharedDataStructures.AppVariablesList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.VariableName == Type2).Count() == 0)
                        {
                            FolioSql.AddToAppVariables(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion, newString3, "Integer", 0, SharedDataStructures.user_id, false);
                        }
                        else
                        {
                            FolioSql.UpdateToAppVariable(newString3, 0, SharedDataStructures.publishedApID, 1, false);
                        }

                        Console.WriteLine(tempValue);
                        Console.WriteLine(newString3);

                        SharedDataStructures.AppComponentsList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.ComponentName == objectName && q.Command4Active == 1).ToList().ForEach(q => { q.Integer5 = integer5; });
                        return;
                    }
                    else if (property == "Right Click")
                    {
                        // Right Click sets up its variables, stores integer5 in Integer6, and
                        // shares the imageMouseDown handler with Mouse Down.
                        if (SharedDataStructures.AppVariablesList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.VariableName == value_string).Count() == 0)
                        {
                            FolioSql.AddToAppVariables(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion, tempValue, "Integer", 0, SharedDataStructures.user_id, false);
                        }
                        else
                        {
                            FolioSql.UpdateToAppVariable(tempValue, 0, SharedDataStructures.publishedApID, 1, false);
                        }

                        if (SharedDataStructures.AppVariablesList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.VariableName == Type2).Count() == 0)
                        {
                            FolioSql.AddToAppVariables(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion, newString3, "Integer", 0, SharedDataStructures.user_id, false);
                        }
                        else
                        {
                            FolioSql.UpdateToAppVariable(newString3, 0, SharedDataStructures.publishedApID, 1, false);
                        }

                        Console.WriteLine(tempValue);
                        Console.WriteLine(newString3);

                        SharedDataStructures.AppComponentsList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.ComponentName == objectName && q.Command4Active == 1).ToList().ForEach(q => { q.Integer6 = integer5; });

                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].MouseDown -= new MouseEventHandler(imageMouseDown);
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].MouseDown += new MouseEventHandler(imageMouseDown);
                        return;
                    }
                    else if (property == "Tab Stop")
                    {
                        // Only "false", in any case, clears TabStop. A null value throws
                        // NullReferenceException at ToLower.
                        if (value_string.ToLower().Equals("false"))
                        {
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].TabStop = false;
                        }
                        else
                        {
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].TabStop = true;
                            // SetStyle is protected, so reflection is used to make the PictureBox
                            // selectable. Without the Selectable style it cannot take focus, and
                            // TabStop alone has no effect.
                            typeof(PictureBox).GetMethod("SetStyle", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(DrawControls.DrawImageAppProcedure2[ApplicationID][objectName], new object[] { ControlStyles.Selectable, true });
                        }
                        return;
                    }
                    else if (property == "On KeyDown")
                    {
                        // The key-down value goes to Integer64. The handler is attached to
                        // PreviewKeyDown, which is raised before KeyDown.
                        SharedDataStructures.AppComponentsList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.ComponentName == objectName && q.Command4Active == 1).ToList().ForEach(q => { q.Integer64 = integer5; });

                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].PreviewKeyDown -= new PreviewKeyDownEventHandler(ImageKeyDown);
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].PreviewKeyDown += new PreviewKeyDownEventHandler(ImageKeyDown);
                        return;
                    }
                    else if (property == "Mouse Enter")
                    {
                        // Mouse Enter, Leave and Move reuse the panel handlers PanelMouseEnter,
                        // PanelMouseLeave and PanelMouseHover, with the slots Integer2, Integer3
                        // and Integer4.
                        SharedDataStructures.AppComponentsList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.ComponentName == objectName && q.Command4Active == 1).ToList().ForEach(q => { q.Integer2 = integer5; });

                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].MouseEnter -= new EventHandler(PanelMouseEnter);
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].MouseEnter += new EventHandler(PanelMouseEnter);
                        return;
                    }
                    else if (property == "Mouse Leave")
                    {
                        SharedDataStructures.AppComponentsList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.ComponentName == objectName && q.Command4Active == 1).ToList().ForEach(q => { q.Integer3 = integer5; });

                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].MouseLeave -= new EventHandler(PanelMouseLeave);
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].MouseLeave += new EventHandler(PanelMouseLeave);
                        return;
                    }
                    else if (property == "Mouse Move")
                    {
                        SharedDataStructures.AppComponentsList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.ComponentName == objectName && q.Command4Active == 1).ToList().ForEach(q => { q.Integer4 = integer5; });

                        // Mouse Move is attached to the MouseHover event, which is raised when the
                        // pointer rests on the control, not on each movement.
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].MouseHover -= new EventHandler(PanelMouseHover);
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].MouseHover += new EventHandler(PanelMouseHover);
                        return;
                    }
                    else if (property == "Image Style")
                    {
                        // value_int 1 to 5 selects Stretch, Center, AutoSize, Zoom and Normal; any
                        // other number changes nothing.
                        if (value_int == 1)
                        {
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].SizeMode = PictureBoxSizeMode.StretchImage;
                            return;
                        }
                        else if (value_int == 2)
                        {
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].SizeMode = PictureBoxSizeMode.CenterImage;
                            return;
                        }
                        else if (value_int == 3)
                        {
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].SizeMode = PictureBoxSizeMode.AutoSize;
                            return;
                        }
                        else if (value_int == 4)
                        {
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].SizeMode = PictureBoxSizeMode.Zoom;
                            return;
                        }
                        else if (value_int == 5)
                        {
                            DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].SizeMode = PictureBoxSizeMode.Normal;
                            return;
                        }
                    }
                    else if (property == "DragChangeMouseCursor")
                    {
                        // DragChangeMouseCursor: integer2 651 and integer3 651 replace tempValue
                        // and newString3 with the IntegerValue, as text, of the variables named by
                        // the resolved procedure lines. If a line or variable is not found, this
                        // throws.
                        if (procedureID == 651)
                        {
                            var temp651 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(q => q.ObjectID == procedureID).objectNameResolved;

                            tempValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.AppID == appID && q.ProcedureID == calledProcedureID2 && q.VariableName == temp651).IntegerValue).ToString();
                        }

                        if (integer3 == 651)
                        {
                            var temp651 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(q => q.ObjectID == integer3).objectNameResolved;

                            newString3 = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(q => q.AppID == appID && q.ProcedureID == calledProcedureID2 && q.VariableName == temp651).IntegerValue).ToString();
                        }

                        if (SharedDataStructures.AppVariablesList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.VariableName == value_string).Count() == 0)
                        {
                            FolioSql.AddToAppVariables(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion, tempValue, "Integer", 0, SharedDataStructures.user_id, false);
                        }
                        else
                        {
                            FolioSql.UpdateToAppVariable(tempValue, 0, SharedDataStructures.publishedApID, 1, false);
                        }

                        if (SharedDataStructures.AppVariablesList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.VariableName == newString3).Count() == 0)
                        {
                            FolioSql.AddToAppVariables(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion, newString3, "Integer", 0, SharedDataStructures.user_id, false);
                        }
                        else
                        {
                            FolioSql.UpdateToAppVariable(newString3, 0, SharedDataStructures.publishedApID, 1, false);
                        }

                        // value_int goes to Integer5, a slot shared with Parent and Double Click.
                        // This branch has no return and runs to the end of the method.
                        SharedDataStructures.AppComponentsList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.ComponentName == objectName && q.Command4Active == 1).ToList().ForEach(q => { q.Integer5 = value_int; });

                        // These handlers are removed before they are added, so repeating this
                        // command keeps exactly one subscription.
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].MouseMove -= new System.Windows.Forms.MouseEventHandler(Image_MouseMove);
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].MouseMove += new System.Windows.Forms.MouseEventHandler(Image_MouseMove);
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].GiveFeedback -= new GiveFeedbackEventHandler(DragSource_GiveFeedback);
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].GiveFeedback += new GiveFeedbackEventHandler(DragSource_GiveFeedback);
                    }
                    else if (property == "Drag Drop")
                    {
                        // Drag Drop stores value_int in Integer6, shared with Right Click, and
                        // turns on AllowDrop so that DragEnter and DragDrop are raised.
                        SharedDataStructures.AppComponentsList.Where(q => q.AppID == ApplicationID && q.ProcedureID == ProcedureID2 && q.ComponentName == objectName && q.Command4Active == 1).ToList().ForEach(q => { q.Integer6 = value_int; });

                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].AllowDrop = true;

                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].DragEnter -= new System.Windows.Forms.DragEventHandler(Image_DragEnter);
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].DragEnter += new System.Windows.Forms.DragEventHandler(Image_DragEnter);
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].DragDrop -= new System.Windows.Forms.DragEventHandler(Image_DragDrop);
                        DrawControls.DrawImageAppProcedure2[ApplicationID][objectName].DragDrop += new System.Windows.Forms.DragEventHandler(Image_DragDrop);
                    }
                }
            }
        }
	}
}
