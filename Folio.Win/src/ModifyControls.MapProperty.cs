/*
 * Applies one property-change command to a map control drawn for an application at run time, and
 * records the new value in the shared component list. First the control's name is found: a
 * positive objectId looks it up in the published application's procedure lines, and that name also
 * becomes the component name. Numeric codes integer1, integer2 and integer3 can replace the
 * property name, supply a data type and replace the value through SharedLogics.ControlPropoties.
 * The control is then found by tag and application id. The property name picks one branch: parent,
 * visibility, enabling, position and size, tab stop, focus, z-order, or a map position from
 * latitude and longitude variables.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Folio.SharedDataStructure;

namespace Folio.Win{
    public partial class ModifyControls
    {

        /// <summary>
        /// Parameters take different roles per branch. integer2 is a data-type code for positions,
        /// a variable source (612 or 611) for Visibility and Enable, and a rectangle object id for
        /// Set size rectangle. integer3 is a value code (21 enables, 20 clears the tab stop).
        /// integer5 is an object id for variable lookups, and double3 is the fallback literal.
        /// double1 and double4 are object ids for the coordinate variables. Type names a boolean
        /// variable, and parentId names a parent object.
        /// </summary>
        public static async Task property(int commandId,int objectId,string MapName, int applicationId, string componentName, string property, int integer1, int integer2, int integer3, int integer5,string value, double double1,double double3,double double4,int integer4,int parentId,string Type)
        {
                // Only a positive object id triggers a name lookup; otherwise the MapName argument
                // is used as given.
                if (objectId > 0)
                {
                    // A 6018 command is matched against procedure lines stored under command 6015.
                    if (commandId == 6018)///to resize image
                    {
                        commandId = 6015;
                    }
                    // Searches only lines with ProcedureID -1 in the published application's list,
                    // matching both command and object id. With no match, MapName becomes null and
                    // the control search below compares tags against null.
                    MapName = Folio.SharedDataStructure.SharedDataStructures.ProcedurelinesDictionary[SharedDataStructure.SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && (x.CommandID == commandId && x.ObjectID == objectId))?.objectNameResolved;
                    // Prints the resolved name; a null name prints an empty line.
                    Console.WriteLine(MapName);
                    
                }
                    // The component name always follows the control name, so the componentName
                    // argument is discarded. Every shared-list update below matches on this name
                    // together with applicationId.
                    componentName = MapName;

                    // Each call passes one code and reads one member of the result: integer1 for a
                    // property name, integer2 for a data type, integer3 for a value. All three
                    // calls run even for zero codes, but a zero code leaves the matching string
                    // untouched below.
                    var property1 = Folio.SharedDataStructure.SharedLogics.ControlPropoties(integer1, 0, 0).property;
                    var dataTypeValue = Folio.SharedDataStructure.SharedLogics.ControlPropoties(0, integer2, 0).dataType;
                    var dataValue = Folio.SharedDataStructure.SharedLogics.ControlPropoties(0, 0, integer3).dataValue;
                    if (integer1 != 0)
                    {
                        // A nonzero integer1 replaces the property argument, so the branch chosen
                        // below follows the code rather than the passed name.
                        property = property1;
                    }
                    // There is no data-type argument. With integer2 of 0, dataType stays null, no
                    // source in Left, Top, Width or Height matches, and those branches apply 0.
                    string dataType = null;
                    if (integer2 != 0)
                    {
                        dataType = dataTypeValue;
                    }
                    if (integer3 != 0)
                    {
                        // A nonzero integer3 overrides the value string, which feeds the Parent,
                        // Visibility and literal and variable-name lookups below.
                        value = dataValue;
                    }
                    // Result for the position and size branches; it stays 0 when no source sets
                    // it.
                    int propertyValue = 0;

                    // Takes the first drawn map control whose Tag text equals the name and whose
                    // AccessibleName converts to applicationId. Convert.ToInt32 turns a null
                    // AccessibleName into 0.
                    var GControl = DrawControls.DrawMapAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == MapName && Convert.ToInt32(x.AccessibleName) == applicationId);
                    // Every branch needs the control, so with no match the call ends without
                    // changing any control or shared record.
                    if (GControl != null)
                    {
                        
                        if (property == "Parent")
                        {
                            Console.WriteLine(value);
                            // The parent name is recorded on every matching component before any
                            // control moves, so the record changes even if no parent control is
                            // found.
                            Folio.SharedDataStructure.SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == componentName && x.AppID == applicationId).ToList().ForEach(c => c.ParentNameResolved = value);

                        string parent = "";
                        string Tag = "";
                        int check = 0;
                        parent = value;
                        // A positive parentId overrides the value: the parent name comes from the
                        // 6003 procedure line with that object id.
                        if (parentId > 0)
                        {
                            parent = Folio.SharedDataStructure.SharedDataStructures.ProcedurelinesDictionary[SharedDataStructure.SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && (x.CommandID == 6003 && x.ObjectID == parentId))?.objectNameResolved;
                        }

                        // For a named parent, the component type picks the container collection.
                        // Panel, any other type or a missing component leave check at 0; only
                        // Image sets it to 1.
                        if (!parent.Equals("Main Form") && !parent.Equals(""))
                        {
                            // The type is looked up by the value string, even when parentId
                            // supplied the parent name.
                            Tag = Folio.SharedDataStructure.SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == value && x.AppID == applicationId)?.ComponentType;
                            if (Tag == "Panel")
                            {
                                check = 0;
                            }
                            else if (Tag == "Image")
                            {
                                check = 1;
                            }
                        }
                                                    
                        // Main Form or an empty name places the control on the host surface. The
                        // host is NewPanel when ifCoding is 1, LoginPanel for the Desktop app, and
                        // otherwise the NewPanel2 entry tagged with applicationId.
                        if (parent.Equals("Main Form") || parent.Equals(""))
                        {
                            if(SharedDataStructure.SharedDataStructures.ifCoding == 1)
                                GControl.Parent = DrawControls.NewPanel;
                            else if (SharedDataStructure.SharedDataStructures.appName == "Desktop") 
                                GControl.Parent = DrawControls.LoginPanel;
                            else {
                                // Null entries are skipped and the loop does not stop on a match,
                                // so the last panel carrying the tag becomes the parent. With no
                                // tagged panel, the parent is unchanged.
                                for(int i=0;i< DrawControls.NewPanel2.Count; i++)
                                {
                                        if (DrawControls.NewPanel2[i] != null)
                                        {
                                            if(DrawControls.NewPanel2[i].Tag.ToString() == applicationId.ToString())
                                            {
                                                GControl.Parent = DrawControls.NewPanel2[i];
                                            }
                                        }
                                }
                            }

                        }
                        else if (check == 0)
                        {
                            List<PictureBox> DrawPictureBox;
                            // Panels are PictureBoxes grouped by application id. If the
                            // application has no list, or no PictureBox is tagged with the parent
                            // name, the control keeps its current parent.
                            if (DrawControls.DrawPanelAppProcedureListBox.TryGetValue(applicationId, out DrawPictureBox))
                            {
                                var MyControll = DrawPictureBox.FirstOrDefault(x => x.Tag.ToString() == parent);
                                if (MyControll != null)
                                {
                                    GControl.Parent = MyControll;
                                }
                            }
                        }
                        else if (check == 1)
                        {
                            // Image parents are indexed directly, first by application id and then
                            // by parent name.
                            GControl.Parent = DrawControls.DrawImageAppProcedure2[applicationId][parent];
                        }
                    }
                    else if (property == "Visibility")
                    {
                        // tempV ends up as either the text of a boolean variable or the raw value;
                        // it is applied to the control and then stored.
                        string tempV = "";
                        // 612 reads the boolean variable (type 5) named by Type in the published
                        // application. 611 first resolves the variable name from the 7006
                        // procedure line with object id integer5. A missing variable leaves tempV
                        // null.
                        if (integer2 == 612)
                        {
                            tempV = Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == Type && x.VariableTypeInteger == 5 && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID)?.BooleanValue.ToString();
                        }
                        else if (integer2 == 611)
                        {
                            string tempString = Folio.SharedDataStructure.SharedDataStructures.ProcedurelinesDictionary[SharedDataStructure.SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == integer5)?.objectNameResolved;
                            tempV = Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == tempString && x.VariableTypeInteger == 5 && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID)?.BooleanValue.ToString();
                        }
                        else
                        {
                            tempV = value;
                        }
                        // Only "false" in any letter case hides the control. Any other text, such
                        // as "0" or "no", shows it, and so does a missing variable or value.
                        if (tempV?.ToLower().Equals("false") == true)
                            {
                            GControl.Visible = false;
                            }
                        else
                        {
                            GControl.Visible = true;
                            
                        }
                        // Stores the text that decided visibility in String4 of every matching
                        // component. For example, it holds "False" from a variable, or null when
                        // the variable was missing.
                        Folio.SharedDataStructure.SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == componentName && x.AppID == applicationId).ToList().ForEach(c => c.String4 = tempV);

                    }
                    else if (property == "Enable")
                    {
                    // Sources are tried in order, so integer3 is consulted only when integer2 is
                    // neither 612 nor 611.
                    bool? tempBool = false;
                    if (integer2 == 612)
                    {
                        // A missing variable yields null, which disables the control the same as
                        // false.
                        tempBool = Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == Type && x.VariableTypeInteger == 5 && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID)?.BooleanValue;
                    }
                    else if (integer2 == 611)
                    {
                        // Resolves the variable name the same way as 611 in Visibility: from the
                        // 7006 procedure line with object id integer5.
                        string tempString = Folio.SharedDataStructure.SharedDataStructures.ProcedurelinesDictionary[SharedDataStructure.SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == integer5).objectNameResolved;
                        tempBool = Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == tempString && x.VariableTypeInteger == 5 && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID)?.BooleanValue;
                    }
                    else if (integer3 == 21)
                    {
                        // Value code 21 enables; any other code, including 0, disables.
                        tempBool = true;
                    }
                    else
                    {
                        tempBool = false;
                    }
                    // Only an explicit true enables; false and null both disable.
                    if (tempBool == true)
                        GControl.Enabled = true;
                    else
                        GControl.Enabled = false;
                    }
                    else if (property == "Left")
                    {
                        // With empty or null text, the value falls back to double3, which
                        // Convert.ToInt32 rounds to the nearest integer with ties to even: 12.5
                        // gives 12 and 13.5 gives 14. Otherwise the text must parse as an integer,
                        // so "12.5" throws a FormatException.
                        if (dataType == "Literal Value")
                        {
                            if (string.IsNullOrEmpty(value))
                                propertyValue = Convert.ToInt32(double3);
                            else
                            propertyValue = int.Parse(value);
                        }
                        else if (dataType == "Variable Value")
                        {
                            // Looks the variable up by name within applicationId.
                            propertyValue = Convert.ToInt32(Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == applicationId).IntegerValue);
                        }
                        else if (dataType == "Integer Variable Value")
                        {
                            // Same lookup as above, but a missing variable gives null, which
                            // Convert.ToInt32 turns into 0.
                            propertyValue = Convert.ToInt32(Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == applicationId)?.IntegerValue);
                        }
                        else if (dataType == "Integer Variable By ID")
                        {
                            // The variable name comes from the 7004 procedure line with object id
                            // integer5. The variable itself is looked up in the published
                            // application, not in applicationId.
                            string tempString = Folio.SharedDataStructure.SharedDataStructures.ProcedurelinesDictionary[SharedDataStructure.SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5).objectNameResolved;
                            propertyValue = Convert.ToInt32(Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == tempString && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID).IntegerValue);
                        }
                        else if (dataType == "System Variable")
                        {
                            // Reads ScreenWidth or ScreenHeight from the same host surface the
                            // Parent branch uses; any other name leaves 0.
                            if (SharedDataStructure.SharedDataStructures.ifCoding == 1)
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
                            else if (SharedDataStructure.SharedDataStructures.appName == "Desktop")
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
                                // As in the Parent branch, the last panel tagged with the
                                // application id supplies the dimension.
                                for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                                {
                                    if (DrawControls.NewPanel2[i] != null)
                                    {
                                        if (DrawControls.NewPanel2[i].Tag.ToString() == applicationId.ToString())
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


                        }
                        // Double1 holds the left edge; the int is stored through its text form, so
                        // 120 becomes 120.0.
                        Folio.SharedDataStructure.SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == componentName && x.AppID == applicationId).ToList().ForEach(c => c.Double1 = Double.Parse(propertyValue.ToString()));
                        int top = 0;
                        // The new left is paired with the stored top from Double2, not the
                        // control's current top. A missing component gives 0, and a stored 40.6
                        // rounds to 41.
                        top = Convert.ToInt32(Folio.SharedDataStructure.SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == componentName && x.AppID == applicationId)?.Double2);
                        GControl.Location = new Point(propertyValue, top);
                    }
                    else if (property == "Top")
                    {
                        // Top uses the same sources as Left, stores into Double2 and pairs the
                        // result with the stored left from Double1.
                        if (dataType == "Literal Value")
                        {
                            if (value == null || value == "")
                                propertyValue = Convert.ToInt32(double3);
                            else
                                propertyValue = int.Parse(value);
                        }
                        else if (dataType == "Variable Value")
                        {
                            propertyValue = Convert.ToInt32(Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == applicationId).IntegerValue);
                        }
                        else if (dataType == "Integer Variable Value")
                        {
                            propertyValue = Convert.ToInt32(Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == applicationId)?.IntegerValue);
                        }
                        else if (dataType == "Integer Variable By ID")
                        {
                            // Same by-ID resolution as Left: the 7004 line, then a variable in the
                            // published application.
                            string tempString = Folio.SharedDataStructure.SharedDataStructures.ProcedurelinesDictionary[SharedDataStructure.SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5).objectNameResolved;
                            propertyValue = Convert.ToInt32(Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == tempString && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID).IntegerValue);
                        }
                        else if (dataType == "System Variable")
                        {
                            // Both names are accepted for any of the four properties. For example,
                            // a Top with ScreenWidth sets y to the host width.
                            if (SharedDataStructure.SharedDataStructures.ifCoding == 1)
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
                            else if (SharedDataStructure.SharedDataStructures.appName == "Desktop")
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
                                    if (DrawControls.NewPanel2[i] != null)
                                    {
                                        if (DrawControls.NewPanel2[i].Tag.ToString() == applicationId.ToString())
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

                        }
                        // Double2 holds the top edge, the same slot a Rectangle component uses for
                        // its top.
                        Folio.SharedDataStructure.SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == componentName && x.AppID == applicationId).ToList().ForEach(c => c.Double2 = Double.Parse(propertyValue.ToString()));

                        int left = 0;
                        // A missing component gives left 0, which puts the control at the host's
                        // left edge.
                        left = Convert.ToInt32(Folio.SharedDataStructure.SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == componentName && x.AppID == applicationId)?.Double1);
                        // Prints the stored left and the new top.
                        Console.WriteLine(left);
                        Console.WriteLine(propertyValue);
                        GControl.Location = new Point(left, propertyValue);
                    }
                    else if (property == "Width")
                    {
                        // Width uses the same sources and changes only the width; the location
                        // stays as it is.
                        if (dataType == "Literal Value")
                        {
                            if (value == null || value == "")
                                propertyValue = Convert.ToInt32(double3);
                            else

                                propertyValue = int.Parse(value);
                        }
                        else if (dataType == "Variable Value")
                        {
                            propertyValue = Convert.ToInt32(Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == applicationId).IntegerValue);
                        }
                        else if (dataType == "Integer Variable Value")
                        {
                            propertyValue = Convert.ToInt32(Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == applicationId)?.IntegerValue);
                        }
                        else if (dataType == "Integer Variable By ID")
                        {
                            string tempString = Folio.SharedDataStructure.SharedDataStructures.ProcedurelinesDictionary[SharedDataStructure.SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5).objectNameResolved;
                            propertyValue = Convert.ToInt32(Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == tempString && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID).IntegerValue);
                        }
                        else if (dataType == "System Variable")
                        {
                            if (SharedDataStructure.SharedDataStructures.ifCoding == 1)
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
                            else if (SharedDataStructure.SharedDataStructures.appName == "Desktop")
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
                                    if (DrawControls.NewPanel2[i] != null)
                                    {
                                        if (DrawControls.NewPanel2[i].Tag.ToString() == applicationId.ToString())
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

                        }
                        // Double3 is the width slot, the one Set size rectangle reads from
                        // Rectangle components.
                        Folio.SharedDataStructure.SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == componentName && x.AppID == applicationId).ToList().ForEach(c => c.Double3 = Double.Parse(propertyValue.ToString()));
                        GControl.Width = propertyValue;
                    }
                    else if (property == "Height")
                    {
                        // Height follows Width: the same sources, stored into Double4, changing
                        // only the height.
                        if (dataType == "Literal Value")
                        {
                            if (value == null || value == "")
                                propertyValue = Convert.ToInt32(double3);
                            else
                                propertyValue = int.Parse(value);
                        }
                        else if (dataType == "Variable Value")
                        {
                            propertyValue = Convert.ToInt32(Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == applicationId).IntegerValue);
                        }
                        else if (dataType == "Integer Variable Value")
                        {
                            propertyValue = Convert.ToInt32(Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == applicationId)?.IntegerValue);
                        }
                        else if (dataType == "Integer Variable By ID")
                        {
                            string tempString = Folio.SharedDataStructure.SharedDataStructures.ProcedurelinesDictionary[SharedDataStructure.SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5).objectNameResolved;
                            propertyValue = Convert.ToInt32(Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == tempString && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID).IntegerValue);
                        }
                        else if (dataType == "System Variable")
                        {
                            if (SharedDataStructure.SharedDataStructures.ifCoding == 1)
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
                            else if (SharedDataStructure.SharedDataStructures.appName== "Desktop")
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
                                    if (DrawControls.NewPanel2[i] != null)
                                    {
                                        if (DrawControls.NewPanel2[i].Tag.ToString() == applicationId.ToString())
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

                        }
                    // Unlike Left and Top, Width and Height read no other stored slot before
                    // applying the value.
                    Folio.SharedDataStructure.SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == componentName && x.AppID == applicationId).ToList().ForEach(c => c.Double4 = Double.Parse(propertyValue.ToString()));
                    GControl.Height = propertyValue;
                }
                else if (property == "Set size rectangle")
                    {
                        // Defaults used when the rectangle component is missing: the control then
                        // moves to 0,0 with zero size.
                        int Rleft = 0;
                        int RTop = 0;
                        int RWidth = 0;
                        int RHeight = 0;
                        // Here integer2 is a rectangle's object id, not a data-type code; its name
                        // comes from the 9123 procedure line. A value of 0 or less skips the
                        // branch.
                        if (integer2 > 0)
                        {
                            string RectangleName = Folio.SharedDataStructure.SharedDataStructures.ProcedurelinesDictionary[SharedDataStructure.SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9123 && x.ObjectID == integer2).objectNameResolved;
                            // Only a Rectangle-type component of the published application
                            // supplies geometry. Double1 to Double4 are read as left, top, width
                            // and height, each rounded to int, so 10.5, 20, 99.5, 50 gives 10, 20,
                            // 100, 50.
                            var AppComponentWhereClause = Folio.SharedDataStructure.SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == RectangleName && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID && x.ComponentType == "Rectangle");
                            if (AppComponentWhereClause != null)
                            {
                                Rleft = Convert.ToInt32(AppComponentWhereClause.Double1);
                                RTop = Convert.ToInt32(AppComponentWhereClause.Double2);
                                RWidth = Convert.ToInt32(AppComponentWhereClause.Double3);
                                RHeight = Convert.ToInt32(AppComponentWhereClause.Double4);
                            }
                            // Unlike the single-coordinate branches, this one does not write the
                            // new geometry back to the component record.
                            GControl.Location = new Point(Rleft, RTop);
                            GControl.Size = new Size(RWidth, RHeight);
                        }
                    }
                    else if (property == "Tab Stop")
                    {
                        // Value code 20 clears the tab stop; any other code, including 0, sets it.
                        if(integer3==20)
                            GControl.TabStop = false;
                        else 
                            GControl.TabStop = true;
                    }
                    else if (property == "Active Control")
                    {
                        // Select makes it the active control in its container; Focus then requests
                        // keyboard input for it.
                        GControl.Select();
                        GControl.Focus();
                    }
                    else if (property == "BringToFront")
                    {
                        // Z-order changes apply only among siblings in the current parent, so an
                        // earlier Parent change decides which controls it can cover.
                        GControl.BringToFront();
                    }
                    else if (property == "SendToBack")
                    {
                        GControl.SendToBack();
                    }
                    else if (property == "Map Go To location")
                    {
                        // Both codes are read as data types here: integer2 for latitude, integer3
                        // for longitude. The value string this branch ignores may already have
                        // been replaced by integer3.
                        var dataType1 = Folio.SharedDataStructure.SharedLogics.ControlPropoties(0, integer2, 0).dataType;
                        var dataType2 = Folio.SharedDataStructure.SharedLogics.ControlPropoties(0, integer3, 0).dataType;
                        double database1 = 0;
                        double database2 = 0;
                        // Only Double Variable By ID supplies a coordinate. Any other data type
                        // leaves 0, so with neither code matching, the map goes to 0,0.
                        if (dataType1 == "Double Variable By ID")
                        {
                            // double1 is compared with the integer ObjectID after widening to
                            // double, so it must equal an id exactly: 12.0 matches 12, while 12.5
                            // matches nothing. The variable must be of type 3.
                            string VariableName_7006 = Folio.SharedDataStructure.SharedDataStructures.ProcedurelinesDictionary[SharedDataStructure.SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == double1).objectNameResolved;
                            database1 = Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7006 && x.VariableTypeInteger == 3 && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID).DoubleValue;
                        }
                        if (dataType2 == "Double Variable By ID")
                        {
                            // Longitude resolves the same way, from object id double4.
                            string VariableName_7006 = Folio.SharedDataStructure.SharedDataStructures.ProcedurelinesDictionary[SharedDataStructure.SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == double4).objectNameResolved;
                            database2 = Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7006 && x.VariableTypeInteger == 3 && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID).DoubleValue;

                        }
                        // PointLatLng takes latitude first, so database1 is the latitude and
                        // database2 the longitude.
                        GControl.Position = new GMap.NET.PointLatLng(database1, database2);
                    }
                }
        }
    }
}
