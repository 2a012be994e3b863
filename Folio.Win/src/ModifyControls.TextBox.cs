/*
 * Applies one property command to an already drawn textbox and keeps two copies in step: the
 * textbox's record in SharedDataStructures.AppComponentsList, matched by name, type "Textbox" and
 * app ID, and the live control in DrawControls.DrawTextboxAppProcedureListBox, matched by Tag text
 * and by AccessibleName read as the app ID. Object IDs and numeric codes are first turned into
 * names. The property name then picks a branch that computes a value, stores it on the record and
 * pushes it to the control when one is found. Definition lines in ProcedurelinesDictionary and
 * static style fields are shared with other calls.
 */
using System;
using System.Linq;
using MySql.Data.MySqlClient;
using System.Data.SQLite;
using QRCoder;
using Folio.SharedDataStructure;
using static QRCoder.PayloadGenerator;

namespace Folio.Win
{
    public partial class ModifyControls
    {
        /// <summary>
        /// The generic parameters change meaning by branch. integer2 is a data-type code at the top
        /// but a rectangle object ID under "Set size rectangle". integer3 is a data-value code, a
        /// yes/no option code or a variable object ID. integer4 and integer5 carry object IDs for
        /// fonts and variables. Neither the control nor the record is created here. When the
        /// control is missing, the branches that touch it skip it, though several still update the
        /// record.
        /// </summary>
        public void drawModifyTextBox(int CommandID, int ApplicationID, int CallProcedureID, int Id, System.Data.SQLite.SQLiteConnection localConnection, string componentName, string textBoxName, string property, string type, string value, int integer1, int integer3, int integer5, string dictionaryData, int integer2, int integer4, int objectID, double double1, double double2, double double3, int parentID, int exceptionId)
        {
            // A positive objectID names the textbox by reference, so its name is read from the
            // matching definition line instead of from the textBoxName argument.
            if (objectID > 0)
            {
                // Draw_6013 commands address textboxes defined under Draw_6004, so the command is
                // swapped before the lookup. The changed CommandID is used only by that lookup.
                if (CommandID == (int)DrawCommands.Draw_6013)
                {
                    CommandID = (int)DrawCommands.Draw_6004;
                }
                // Takes the first definition line of the published app that has ProcedureID -1 and
                // the same command and object ID. Such a line is expected to exist.
                textBoxName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == CommandID && x.ObjectID == objectID).objectNameResolved;
                Console.WriteLine(textBoxName);
            }
            // get names of textbox, label properties, functions, label...
            var propertyResult = SharedLogics.ControlPropoties(integer1, 0, 0).property;
            var dataTypeResult = SharedLogics.ControlPropoties(0, integer2, 0).dataType;
            var dataValueResult = SharedLogics.ControlPropoties(0, 0, integer3).dataValue;
            // if one of these variables is not null, it's the name of the property, datatype, or datavalue. property name has priority order: property, datatype, datavalue.
            string dataTypeName = null;
            // A zero code or a null result keeps the argument, so property and value fall back to
            // the strings passed in. dataTypeName instead stays null, which matches none of the
            // data-type names tested below, so those branches keep their defaults. Example:
            // integer1 = 0 with property "Left" keeps "Left".
            if (integer1 != 0 && propertyResult != null) { property = propertyResult; }
            if (integer2 != 0 && dataTypeResult != null) { dataTypeName = dataTypeResult; }
            if (integer3 != 0 && dataValueResult != null) { value = dataValueResult; }
            // Result shared by the Left, Top, Width and Height branches. It stays 0 when no
            // data-type case matches.
            int propertyValue = 0;
            if (property == "Font")
            {
                // draw property
                int found = 0;
                // Style letters from the Font record. They stay empty when no record is found,
                // which maps to Regular below.
                string value_style = "";
                // integer4 is the font's object ID. When it is positive, componentName is replaced
                // by the name on its Draw_8001 definition line.
                int fontID = integer4;
                int i = 0;
                if (fontID > 0)
                {
                    componentName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == (int)DrawCommands.Draw_8001 && x.ObjectID == fontID).objectNameResolved;
                    Console.WriteLine(componentName);
                }
                int componentids1 = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == componentName && x.ComponentType == "Font" && x.AppID == ApplicationID)?.Integer1);
                // The Font record is matched by name, type "Font" and this app's ID. When it is
                // absent, found stays 0 and neither colour nor font reaches the control.
                var SharedDataStructuresresults = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == componentName && x.ComponentType == "Font" && x.AppID == ApplicationID);
                if (SharedDataStructuresresults != null)
                {
                    // Size, RGB colour and family are copied into static fields on
                    // SharedDataStructures, which the queued UI delegates below read later. The
                    // record's Integer1 is kept in i as the font's key into fontNameDictionary.
                    SharedDataStructures.drawLabelSize = Convert.ToSingle(SharedDataStructuresresults.Double1);
                    i = SharedDataStructuresresults.Integer1;
                    SharedDataStructures.drawLabelR = SharedDataStructuresresults.Integer2;
                    SharedDataStructures.drawLabelG = SharedDataStructuresresults.Integer3;
                    SharedDataStructures.drawLabelB = SharedDataStructuresresults.Integer4;
                    value_style = SharedDataStructuresresults.String2;
                    SharedDataStructures.drawLabelFont = SharedDataStructuresresults.String1;
                    found++;
                    // When fontNameDictionary has any entries, the family from String1 is replaced
                    // by the dictionary entry at the record's Integer1.
                    if (SharedDataStructures.fontNameDictionary.Count > 0)
                    {
                        SharedDataStructures.drawLabelFont = SharedDataStructures.fontNameDictionary[i];
                    }
                }
                if (value_style == "")
                {
                    DrawControls.fontStyle = System.Drawing.FontStyle.Regular;
                }
                else if (value_style == "BIU")
                {
                    DrawControls.fontStyle = System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Underline;
                }
                else if (value_style == "BI")
                {
                    DrawControls.fontStyle = System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic;
                }
                else if (value_style == "BU")
                {
                    DrawControls.fontStyle = System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline;
                }
                else if (value_style == "IU")
                {
                    DrawControls.fontStyle = System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Underline;
                }
                else if (value_style == "B")
                {
                    DrawControls.fontStyle = System.Drawing.FontStyle.Bold;
                }
                else if (value_style == "I")
                {
                    DrawControls.fontStyle = System.Drawing.FontStyle.Italic;
                }
                else if (value_style == "U")
                {
                    DrawControls.fontStyle = System.Drawing.FontStyle.Underline;
                }
                // The textbox record remembers the font component name in String2 on every Font
                // command, whether or not the font record was found.
                SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == textBoxName && x.ComponentType == "Textbox" && x.AppID == ApplicationID).ToList().ForEach(c => c.String2 = componentName);
                if (found > 0)
                {
                    // Update the DrawTextbox's ForeColor and Font
                    var TextBoxItem = DrawControls.DrawTextboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);

                    if (TextBoxItem != null)
                    {
                        // Both updates are queued to the UI thread through Form.BeginInvoke and
                        // run later. They therefore read the static colour and font fields when
                        // they execute, so another call that changes those fields first changes
                        // what gets applied.
                        try
                        {
                            // color property
                            Form.BeginInvoke(new Action(() =>
                            {
                                TextBoxItem.transparentTextBox1.ForeColor = System.Drawing.Color.FromArgb(SharedDataStructures.drawLabelR, SharedDataStructures.drawLabelG, SharedDataStructures.drawLabelB);
                            }));
                            // draw font size property
                            Form.BeginInvoke(new Action(() =>
                            {
                                TextBoxItem.DrawFont = new System.Drawing.Font(SharedDataStructures.drawLabelFont, SharedDataStructures.drawLabelSize, DrawControls.fontStyle);
                            }));
                        }
                        catch
                        {
                            // If queuing throws, the colour and font are set directly on the
                            // calling thread instead.
                            TextBoxItem.transparentTextBox1.ForeColor = System.Drawing.Color.FromArgb(SharedDataStructures.drawLabelR, SharedDataStructures.drawLabelG, SharedDataStructures.drawLabelB);
                            TextBoxItem.DrawFont = new System.Drawing.Font(SharedDataStructures.drawLabelFont, SharedDataStructures.drawLabelSize, DrawControls.fontStyle);
                        }
                    }
                }
            }
            else if (property == "Parent")
            {
                //get component stuff
                int componentids = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == textBoxName && x.ComponentType == "Textbox" && x.AppID == ApplicationID)?.Integer1);

                // The record's parent name is taken from value as it stands at this point, meaning
                // the argument or the integer3 data value, before the parentID step below.
                SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == textBoxName && x.ComponentType == "Textbox" && x.AppID == ApplicationID).ToList().ForEach(c => c.ParentNameResolved = value);


                // get panel stuff
                string? parent = "";
                string? parentType = "";
                // 0 means the parent is searched among drawn panels and 1 among drawn images. Any
                // other parent type, including an unknown parent, keeps 0.
                int wheretofind = 0;

                Console.WriteLine(parent);
                parent = value; //get new parent name
                // A positive parentID names the parent by object ID through its Draw_6003
                // definition line, replacing value.
                if (parentID > 0)
                {
                    parent = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == (int)DrawCommands.Draw_6003 && x.ObjectID == parentID).objectNameResolved;
                }

                // "Main Form" and an empty name both mean the top-level surface, so no component
                // lookup is made for them.
                if (!parent.Equals("Main Form") && !parent.Equals(""))
                {
                    // The parent's type comes from the first component in this app with that name,
                    // whatever its type. A missing component gives a null type.
                    parentType = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == parent && x.AppID == ApplicationID)?.ComponentType;
                    Console.WriteLine("type: " + parentType);
                    if (parentType == "Panel")
                    {
                        wheretofind = 0;
                    }
                    else if (parentType == "Image")
                    {
                        wheretofind = 1;
                    }
                }

                //get textbox to move
                var TextBoxItem = DrawControls.DrawTextboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                // Without a drawn control there is nothing to reparent, so the branch ends here.
                // The record's ParentNameResolved has already been changed by then.
                if (TextBoxItem == null)
                {
                    return;
                }

                if (parent.Equals("Main Form") || parent.Equals(""))
                {
                    // The top-level surface depends on the mode. It is NewPanel when ifCoding is
                    // 1, LoginPanel when appName is "Desktop", and otherwise the NewPanel2 entry
                    // whose Tag equals this app's ID. Every System Variable case below repeats the
                    // same three-way choice.
                    if (SharedDataStructures.ifCoding == 1) //coding:1
                    {
                        TextBoxItem.Parent = DrawControls.NewPanel;
                    }
                    else if (SharedDataStructures.appName == "Desktop")
                    {
                        TextBoxItem.Parent = DrawControls.LoginPanel;
                    }
                    else // 0 form
                    {
                        // The loop skips null entries and does not stop at the first match, so if
                        // several NewPanel2 entries carry this app's ID, the textbox ends up on
                        // the last one.
                        for (int y = 0; y < DrawControls.NewPanel2.Count; y++)
                        {
                            if (DrawControls.NewPanel2[y] != null)
                            {
                                if (DrawControls.NewPanel2[y].Tag.ToString() == ApplicationID.ToString())
                                {
                                    TextBoxItem.Parent = DrawControls.NewPanel2[y];
                                }
                            }
                        }
                    }
                }
                else
                {
                    //get parent panel
                    if (wheretofind == 0)
                    {
                        // Panels are grouped by app ID. If the app has no panel list, or no panel
                        // with that Tag, the textbox keeps its current parent.
                        if (DrawControls.DrawPanelAppProcedureListBox.TryGetValue(ApplicationID, out var panels))
                        {
                            var NewParent = panels.FirstOrDefault(x => x.Tag.ToString() == parent);

                            // if juz element loaded
                            if (NewParent != null)
                            {
                                TextBoxItem.Parent = NewParent;
                            }
                        }
                    }
                    else if (wheretofind == 1)
                    {
                        // Images are read from a two-level collection keyed first by app ID and
                        // then by parent name.
                        TextBoxItem.Parent = DrawControls.DrawImageAppProcedure2[ApplicationID][parent];
                    }
                }
            }
            else if (property == "Visibility")
            {
                string? visibility = "";
                // The visibility string comes from one of three sources, chosen by the raw
                // integer2 code rather than by dataTypeName. It is a Boolean variable named by
                // type, a Boolean variable named on the Draw_7006 line for object ID integer5, or
                // the literal value.
                if (integer2 == (int)SharedDataStructures.dataType.Boolean) // variable boolean
                {
                    visibility = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == type && x.VariableTypeInteger == (int)SharedDataStructures.VariableTypeCodeNumber.Boolean && x.AppID == SharedDataStructures.publishedApID).BooleanValue.ToString();
                }
                else if (integer2 == (int)SharedDataStructures.dataType.System_Boolean_Variable) // variable system boolean
                {
                    string VariableName_7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == (int)DrawCommands.Draw_7006 && x.ObjectID == integer5).objectNameResolved;
                    visibility = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7006 && x.VariableTypeInteger == (int)SharedDataStructures.VariableTypeCodeNumber.Boolean && x.AppID == SharedDataStructures.publishedApID).BooleanValue.ToString();
                }
                else
                {
                    visibility = value;
                }
                // The control's visibility changes only when the control is drawn. The record
                // below is updated either way.
                var textboxInstance = DrawControls.DrawTextboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (textboxInstance != null)
                {
                    // Only the text "false", in any letter case, hides the control. Every other
                    // string, such as "True" or "0", shows the control and gives it focus.
                    if (visibility.ToLower().Equals("false"))
                    {
                        textboxInstance.Visible = false;
                    }
                    else
                    {
                        textboxInstance.Visible = true;
                        textboxInstance.Focus();
                    }
                }
                // The record keeps the visibility string in String4, even when no control was
                // found.
                SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == textBoxName && x.ComponentType == "Textbox" && x.AppID == ApplicationID).ToList().ForEach(c => c.String4 = visibility);
            }
            else if (property == "Text")
            {
                //get component stuff
                int componentids = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == textBoxName && x.ComponentType == "Textbox" && x.AppID == ApplicationID)?.Integer1);


                // Starts empty, so an unmatched data-type name, including a null one, ends with
                // the textbox text set to an empty string.
                string readerValue = "";

                if (dataTypeName == "Literal Value")
                {
                    readerValue = value;
                }
                else if (dataTypeName == "Variable Value")
                {
                    // The variable is searched under this app's ID, not the published app. A
                    // VariableType of "string" in any case returns StringValue; any other type
                    // returns IntegerValue as text, so 42 becomes "42".
                    if (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).VariableType.ToLower() == "string")
                    {
                        readerValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).StringValue;
                    }
                    else
                    {
                        readerValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).IntegerValue.ToString();
                    }
                }
                else if (dataTypeName == "String Variable Value")
                {
                    // The null-conditional lookup yields null when the published app has no such
                    // variable. That null leads to the queueProcedureLines2 call with exceptionId
                    // below instead of setting the text.
                    readerValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == SharedDataStructures.publishedApID)?.StringValue;
                }
                else if (dataTypeName == "String Variable By ID")
                {
                    //get variable name
                    string variableValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == (int)DrawCommands.Draw_7005 && x.ObjectID == integer4).objectNameResolved;

                    // The variable name comes from the Draw_7005 line for object ID integer4, and
                    // only String-typed variables of the published app match.
                    readerValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableValue && x.VariableTypeInteger == (int)SharedDataStructures.VariableTypeCodeNumber.String && x.AppID == SharedDataStructures.publishedApID).StringValue;

                }
                else if (dataTypeName == "System Variable")
                {
                    //"ScreenWidth", "ScreenHeight"
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        // ScreenWidth and ScreenHeight give the chosen surface's size as text. Any
                        // other name leaves the text empty.
                        if (value == "ScreenWidth")
                        {
                            readerValue = DrawControls.NewPanel.Width.ToString();
                        }
                        else if (value == "ScreenHeight")
                        {
                            readerValue = DrawControls.NewPanel.Height.ToString();
                        }
                    }
                    else if (SharedDataStructures.appName == "Desktop")
                    {
                        if (value == "ScreenWidth")
                        {
                            readerValue = DrawControls.LoginPanel.Width.ToString();
                        }
                        else if (value == "ScreenHeight")
                        {
                            readerValue = DrawControls.LoginPanel.Height.ToString();
                        }
                    }
                    else
                    {
                        for (int y = 0; y < DrawControls.NewPanel2.Count; y++)
                        {
                            if (DrawControls.NewPanel2[y] != null)
                            {
                                if (DrawControls.NewPanel2[y].Tag.ToString() == ApplicationID.ToString())
                                {
                                    if (value == "ScreenWidth")
                                    {
                                        readerValue = DrawControls.NewPanel2[y].Width.ToString();
                                    }
                                    else if (value == "ScreenHeight")
                                    {
                                        readerValue = DrawControls.NewPanel2[y].Height.ToString();
                                    }
                                }
                            }
                        }
                    }
                }
                else if (dataTypeName == "Reader")
                {
                    try
                    {
                        // Reader values come from the current row. hashTable at readerQueryPointer
                        // holds the row, and dictionary maps the column name in value to its
                        // position, so a column mapped to 2 returns the row's third item as text.
                        // An unknown column leaves the text empty, and any exception during the
                        // read also yields an empty string.
                        var itemArray = SharedDataStructures.hashTable[SharedDataStructures.readerQueryPointer];
                        int index = 0;
                        if (SharedDataStructures.dictionary.TryGetValue(value, out index))
                        {
                            readerValue = itemArray.ElementAt(index).ToString();
                        }
                    }
                    catch
                    {
                        readerValue = "";
                    }
                }
                else if (dataTypeName == "ExecutedQuery")
                {
                    // Both value and type are passed to the shared helper, and its string becomes
                    // the text.
                    readerValue = SharedLogics.getExecutedQueryReaderValue(value, type);
                    Console.WriteLine("6013reader91:" + readerValue);
                }
                else if (dataTypeName == "Varchar")
                {
                    //RETURN: string
                    readerValue = BaseCoreCtlr.CoreCtrl.functions_String(integer4, 0, 0, null, double1, double2, double3, 0, value, type, null, null, null, 0);
                }
                else if (dataTypeName == "cacheFileToCacheTable")
                {
                    byte[] compressedData = null;

                    // value is treated as a cache file name. An empty or null name skips the fetch
                    // and leaves the text empty.
                    string filename = value;

                    if (!String.IsNullOrEmpty(filename))
                    {
                        // The cache table is tried first. Only when it returns null is the file
                        // fetched through cachefilesToLocalThread, which receives the "Cache"
                        // table name for this user and app, the current UTC time twice, the user
                        // ID, and the registry AppID whose RunningID is the published app.
                        compressedData = sharedLogics.getFileFromCacheTable(filename);
                        if(compressedData == null)
                        {
                            compressedData = sharedLogics.cachefilesToLocalThread(sharedLogics.getLocalTableNameFor1001("Cache", SharedDataStructures.AppID, SharedDataStructures.user_id),
                                    filename,
                                    DateTime.UtcNow.ToString(),
                                    DateTime.UtcNow.ToString(),
                                    SharedDataStructures.user_id,
                                    SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == SharedDataStructures.publishedApID).AppID, SharedDataStructures.ifCoding, false).ToArray();
                        }
                    }

                    try
                    {
                        if (compressedData != null)
                        {
                            try
                            {
                                // The bytes are read as UTF-8 text. Any exception here is
                                // swallowed and leaves the text empty.
                                readerValue = System.Text.Encoding.UTF8.GetString(compressedData);
                            }
                            catch
                            {
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                // change posible ref not set to instance
                var TextBoxItem = DrawControls.DrawTextboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                // Text is written only to a drawn control. A null result instead queues procedure
                // lines for exceptionId, and when no control exists neither happens.
                if (TextBoxItem != null)
                {
                    //loop precautions 
                    if (readerValue != null)
                    {
                        TextBoxItem.transparentTextBox1.Text = readerValue;
                    }
                    else
                    {
                        BaseCoreCtlr.CoreCtrl.queueProcedureLines2(exceptionId, 0, 0);
                    }
                }
                // The record's String3 mirrors the result, including an empty or null result.
                SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == textBoxName && x.ComponentType == "Textbox" && x.AppID == ApplicationID).ToList().ForEach(c => c.String3 = readerValue);
            }
            else if (property == "Left")
            {
                // Literal values go through Int32.Parse, so text such as "12.5" or "abc" throws.
                // An empty or null value falls back to double3 when it is nonzero and stays 0
                // otherwise. Convert.ToInt32 rounds halves to the even integer, so a double3 of
                // 12.5 gives 12 and 13.5 gives 14.
                if (dataTypeName == "Literal Value")
                {
                    if (value == null || value == "")
                    {
                        if (double3 != 0)
                            propertyValue = Convert.ToInt32(double3);
                    }
                    else
                    {
                        propertyValue = Int32.Parse(value);
                    }
                }
                else if (dataTypeName == "Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).IntegerValue);
                }
                else if (dataTypeName == "Integer Variable By ID")
                {
                    //get variable name
                    string variableValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == (int)DrawCommands.Draw_7004 && x.ObjectID == integer5).objectNameResolved;

                    // The variable name comes from the Draw_7004 line for object ID integer5, and
                    // the variable is searched in the published app.
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableValue && x.AppID == SharedDataStructures.publishedApID).IntegerValue);

                }
                else if (dataTypeName == "Integer Variable Value")
                {
                    // The null-conditional lookup makes a missing variable yield 0, because
                    // Convert.ToInt32 of a null object returns 0.
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID)?.IntegerValue);
                }
                else if (dataTypeName == "System Variable")
                {
                    // A position can take the surface's width or height. The name is not tied to
                    // the axis, so Left can be set to ScreenHeight.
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
                        for (int y = 0; y < DrawControls.NewPanel2.Count; y++)
                        {
                            if (DrawControls.NewPanel2[y] != null)
                            {
                                if (DrawControls.NewPanel2[y].Tag.ToString() == ApplicationID.ToString())
                                {
                                    if (value == "ScreenWidth")
                                    {
                                        propertyValue = DrawControls.NewPanel2[y].Width;
                                    }
                                    else if (value == "ScreenHeight")
                                    {
                                        propertyValue = DrawControls.NewPanel2[y].Height;
                                    }
                                }
                            }
                        }
                    }
                }
                //update arraylist
                SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == textBoxName && x.ComponentType == "Textbox" && x.AppID == ApplicationID).ToList().ForEach(c => c.Double1 = propertyValue);
                //Get Top
                int NewY = 0;
                // The record holds the layout as Double1 = Left, Double2 = Top, Double3 = Width
                // and Double4 = Height. The new Left is stored first, then Top is read back so the
                // control keeps its recorded vertical position. A missing record gives 0.
                NewY = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == textBoxName && x.ComponentType == "Textbox" && x.AppID == ApplicationID)?.Double2);
                int componentids = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == textBoxName && x.ComponentType == "Textbox" && x.AppID == ApplicationID)?.Integer1);

                var TextBoxItem = DrawControls.DrawTextboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (TextBoxItem != null)
                {
                    // Example: Left resolves to 15 and the record's Double2 is 40, so the control
                    // moves to (15, 40). The recorded Top is used, not the control's current one.
                    TextBoxItem.Location = new System.Drawing.Point(propertyValue, NewY);
                }
            }
            else if (property == "Top")
            {
                // Top resolves the same data-type names with the same rules and fallbacks as Left.
                if (dataTypeName == "Literal Value")
                {
                    if (value == null || value == "")
                    {
                        if (double3 != 0)
                            propertyValue = Convert.ToInt32(double3);
                    }
                    else
                    {
                        propertyValue = Int32.Parse(value);
                    }
                }
                else if (dataTypeName == "Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).IntegerValue);
                }
                else if (dataTypeName == "Integer Variable By ID")
                {
                    //get variable name
                    string variableValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == (int)DrawCommands.Draw_7004 && x.ObjectID == integer5).objectNameResolved;

                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableValue && x.AppID == SharedDataStructures.publishedApID).IntegerValue);

                }
                else if (dataTypeName == "Integer Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID)?.IntegerValue);
                }
                else if (dataTypeName == "System Variable")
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
                        for (int y = 0; y < DrawControls.NewPanel2.Count; y++)
                        {
                            if (DrawControls.NewPanel2[y] != null)
                            {
                                if (DrawControls.NewPanel2[y].Tag.ToString() == ApplicationID.ToString())
                                {
                                    if (value == "ScreenWidth")
                                    {
                                        propertyValue = DrawControls.NewPanel2[y].Width;
                                    }
                                    else if (value == "ScreenHeight")
                                    {
                                        propertyValue = DrawControls.NewPanel2[y].Height;
                                    }
                                }
                            }
                        }
                    }
                }
                //update arraylist

                //get Left
                int NewX = 0;
                // Top is stored in Double2 before Left is read back from Double1. The control is
                // then placed at the recorded Left and the new Top.
                SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == textBoxName && x.ComponentType == "Textbox" && x.AppID == ApplicationID).ToList().ForEach(c => c.Double2 = propertyValue);
                NewX = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == textBoxName && x.ComponentType == "Textbox" && x.AppID == ApplicationID)?.Double1);
                int componentids = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == textBoxName && x.ComponentType == "Textbox" && x.AppID == ApplicationID)?.Integer1);

                var TextBoxItem = DrawControls.DrawTextboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (TextBoxItem != null)
                {
                    // Example: Top resolves to 60 and the record's Double1 is 15, so the control
                    // moves to (15, 60).
                    TextBoxItem.Location = new System.Drawing.Point(NewX, propertyValue);
                }
            }
            else if (property == "Width")
            {
                if (dataTypeName == "Literal Value")
                {
                    if (value == null || value == "")
                    {
                        if (double3 != 0)
                            propertyValue = Convert.ToInt32(double3);
                    }
                    else
                    {
                        propertyValue = Int32.Parse(value);
                    }
                }
                else if (dataTypeName == "Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).IntegerValue);
                }
                else if (dataTypeName == "Integer Variable By ID")
                {
                    //get variable name
                    string variableValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == (int)DrawCommands.Draw_7004 && x.ObjectID == integer5).objectNameResolved;

                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableValue && x.AppID == SharedDataStructures.publishedApID).IntegerValue);

                }
                else if (dataTypeName == "Integer Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID)?.IntegerValue);
                }
                else if (dataTypeName == "System Variable")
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
                        for (int y = 0; y < DrawControls.NewPanel2.Count; y++)
                        {
                            if (DrawControls.NewPanel2[y] != null)
                            {
                                if (DrawControls.NewPanel2[y].Tag.ToString() == ApplicationID.ToString())
                                {
                                    if (value == "ScreenWidth")
                                    {
                                        propertyValue = DrawControls.NewPanel2[y].Width;
                                    }
                                    else if (value == "ScreenHeight")
                                    {
                                        propertyValue = DrawControls.NewPanel2[y].Height;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (dataTypeName == "Integer")
                {
                    // Besides the Left cases, Width accepts "Integer", which takes the result of
                    // the integer function evaluated for integer5.
                    propertyValue = Convert.ToInt32(BaseCoreCtlr.CoreCtrl.functions_Integer(integer5, 0, 0, 0, 0, null, null, null, 0));
                }
                //update arraylist
                int NewY = 0;
                // Width goes to Double3, and the recorded height in Double4 is read back so the
                // control keeps it. A missing record gives a height of 0.
                SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == textBoxName && x.ComponentType == "Textbox" && x.AppID == ApplicationID).ToList().ForEach(c => c.Double3 = propertyValue);
                // get height
                NewY = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == textBoxName && x.ComponentType == "Textbox" && x.AppID == ApplicationID)?.Double4);
                int componentids = 0;
                componentids = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == textBoxName && x.ComponentType == "Textbox" && x.AppID == ApplicationID)?.Integer1);
                //
                // rather updating the textbox with a dictionary, just get the reading right off it.
                //

                var TextBoxItem = DrawControls.DrawTextboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);

                if (TextBoxItem != null)
                {
                    // Example: a width of 200 with a recorded height of 30 gives a 200 × 30
                    // control.
                    TextBoxItem.Size = new System.Drawing.Size(propertyValue, NewY);
                }
            }
            else if (property == "Height")
            {
                if (dataTypeName == "Literal Value")
                {
                    if (value == null || value == "")
                    {
                        if (double3 != 0)
                            propertyValue = Convert.ToInt32(double3);
                    }
                    else
                    {
                        propertyValue = Int32.Parse(value);
                    }
                }
                else if (dataTypeName == "Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).IntegerValue);
                }
                else if (dataTypeName == "Integer Variable By ID")
                {
                    //get variable name
                    string variableValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == (int)DrawCommands.Draw_7004 && x.ObjectID == integer5).objectNameResolved;

                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableValue && x.AppID == SharedDataStructures.publishedApID).IntegerValue);

                }
                else if (dataTypeName == "Integer Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID)?.IntegerValue);
                }
                else if (dataTypeName == "System Variable")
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
                        for (int y = 0; y < DrawControls.NewPanel2.Count; y++)
                        {
                            if (DrawControls.NewPanel2[y] != null)
                            {
                                if (DrawControls.NewPanel2[y].Tag.ToString() == ApplicationID.ToString())
                                {
                                    if (value == "ScreenWidth")
                                    {
                                        propertyValue = DrawControls.NewPanel2[y].Width;
                                    }
                                    else if (value == "ScreenHeight")
                                    {
                                        propertyValue = DrawControls.NewPanel2[y].Height;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (dataTypeName == "Integer")
                {
                    // Height also accepts "Integer", evaluating the integer function for integer5
                    // as Width does.
                    propertyValue = Convert.ToInt32(BaseCoreCtlr.CoreCtrl.functions_Integer(integer5, 0, 0, 0, 0, null, null, null, 0));
                }
                //update arraylist
                int NewY = 0;
                // Height goes to Double4. The NewY variable below holds the recorded width read
                // from Double3.
                SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == textBoxName && x.ComponentType == "Textbox" && x.AppID == ApplicationID).ToList().ForEach(c => c.Double4 = propertyValue);
                // get width
                NewY = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == textBoxName && x.ComponentType == "Textbox" && x.AppID == ApplicationID)?.Double3);
                int componentids = 0;
                componentids = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == textBoxName && x.ComponentType == "Textbox" && x.AppID == ApplicationID)?.Integer1);
                //
                // rather updating the textbox with a dictionary, just get the reading right off it.
                //

                var TextBoxItem = DrawControls.DrawTextboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);

                if (TextBoxItem != null)
                {
                    // Example: a height of 50 with a recorded width of 200 gives a 200 × 50
                    // control.
                    TextBoxItem.Size = new System.Drawing.Size(NewY, propertyValue);
                }
            }
            else if (property == "Set size rectangle")
            {
                //draw set size

                //Define temps
                int x1 = 0;
                int y1 = 0;
                int x2 = 0;
                int y2 = 0;

                // Here integer2 is the rectangle's object ID, resolved through its Draw_9123 line.
                // Zero or a negative value does nothing.
                if (integer2 > 0)
                {
                    //select rectangle
                    string RectangleName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == (int)DrawCommands.Draw_9123 && x.ObjectID == integer2).objectNameResolved;

                    // Rectangle records are searched in the published app. A missing record leaves
                    // all four values at 0, so the control moves to (0, 0) with zero size.
                    var RectangleResults = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == RectangleName && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Rectangle");


                    if (RectangleResults != null)
                    {
                        x1 = Convert.ToInt32(RectangleResults.Double1);
                        y1 = Convert.ToInt32(RectangleResults.Double2);
                        x2 = Convert.ToInt32(RectangleResults.Double3);
                        y2 = Convert.ToInt32(RectangleResults.Double4);
                    }

                    var textBox = DrawControls.DrawTextboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                    if (textBox != null)
                    {
                        // The rectangle's Double3 and Double4 are used as width and height, not as
                        // a second corner: a rectangle of 10, 20, 100, 30 puts the control at (10,
                        // 20) with a size of 100 × 30. The textbox record is not updated.
                        textBox.Location = new System.Drawing.Point(x1, y1);
                        textBox.Size = new System.Drawing.Size(x2, y2);
                    }
                }
            }
            else if (property == "On Click")
            {
            }
            else if (property == "Mouse Enter")
            {
                var TextBoxItem = DrawControls.DrawTextboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);

                if (TextBoxItem != null)
                {
                    // The record stores CallProcedureID in onMouseEnter for the shared
                    // TextBoxMouseEnter handler. The record is updated only when the control
                    // exists.
                    SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentType == "Textbox" && x.ComponentName == textBoxName).ToList().ForEach(c => c.onMouseEnter = CallProcedureID);
                    //add MouseEnter event handler
                    TextBoxItem.transparentTextBox1.MouseEnter -= new EventHandler(TextBoxMouseEnter);
                    // Removing the handler before adding it keeps repeated commands from stacking,
                    // so one subscription stays no matter how often this runs.
                    TextBoxItem.transparentTextBox1.MouseEnter += new EventHandler(TextBoxMouseEnter);
                }
            }
            else if (property == "On Leave")
            {

            }
            else if (property == "On KeyDown")
            {
                string variableVal;
                int pID = 0;
                int keyValue = 0;

                // The procedure line is found by its ID under SharedDataStructures.AppID, not the
                // published app, and is expected to exist. Its CalledProcedureID is the procedure
                // registered below.
                var ProceduresResults = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.AppID].FirstOrDefault(x => x.ID == Id);

                pID = ProceduresResults.CalledProcedureID;
                //if integer3 > 0 string == variable based var
                //1. get variable ID, update variable name
                if (integer3 > 0)
                {
                    // With a positive integer3, the variable name comes from the Draw_7004 line
                    // for that object ID. Otherwise the procedure line's String2 is used.
                    variableVal = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == (int)DrawCommands.Draw_7004 && x.ObjectID == integer3).objectNameResolved;

                }//else read literal string
                else
                {
                    variableVal = ProceduresResults.String2;
                }

                keyValue = ProceduresResults.Integer2;
                // A nonzero key code, taken from the line's Integer2, registers a per-key
                // procedure and sets OnSpecialKey from double1. A zero code registers the general
                // OnKeyDown procedure together with the variable name and the interval instead.
                if (keyValue != 0)
                {
                    var appComponents = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.AppID == ApplicationID && x.ComponentType == "Textbox" && x.ComponentName == textBoxName);
                    // A new key is added only to the first matching record. An existing key is
                    // overwritten on every matching record, so running the same command again
                    // replaces the procedure instead of adding a duplicate key.
                    if (!appComponents.OnKeyDownKeyValuePair.ContainsKey(keyValue))
                    {
                        appComponents.OnKeyDownKeyValuePair.Add(keyValue, pID);
                        appComponents.OnSpecialKey = Convert.ToInt32(double1);
                    }
                    else
                    {
                        SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentType == "Textbox" && x.ComponentName == textBoxName).ToList().ForEach(c =>
                        {
                            c.OnKeyDownKeyValuePair[keyValue] = pID;
                            c.OnSpecialKey = Convert.ToInt32(double1);
                        });
                    }
                }
                else //if no key value, do not save to keyvaluepair
                {
                    SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentType == "Textbox" && x.ComponentName == textBoxName).ToList().ForEach(c =>
                    {
                        // In this keyless case the record's String2 receives the variable name,
                        // the same field the Font branch writes, and integer5 becomes the
                        // interval.
                        c.OnKeyDown = pID;
                        c.String2 = variableVal;
                        c.OnKeyDownInterval = integer5;
                    });
                }
            }
            else if (property == "Tab Stop")
            {
                var TextBoxItem = DrawControls.DrawTextboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);

                if (TextBoxItem != null)
                {
                    // Only the False option code turns tab stops off. Any other code, including 0,
                    // turns them on.
                    if (integer3 == (int)newOption.False)
                    {
                        TextBoxItem.TabStop = false;
                    }
                    else
                    {
                        TextBoxItem.TabStop = true;
                    }
                }
            }
            else if (property == "Active Control")
            {
                var TextBoxItem = DrawControls.DrawTextboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);

                if (TextBoxItem != null)
                {
                    // Select and then Focus make this control the active one with keyboard focus.
                    TextBoxItem.Select();
                    TextBoxItem.Focus();
                }
            }
            else if (property == "TextBoxMultiLines")
            {
                var TextBoxItem = DrawControls.DrawTextboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);

                if (TextBoxItem != null)
                {
                    //false
                    if (integer3 == (int)newOption.False)
                    {
                        TextBoxItem.transparentTextBox1.Multiline = false;
                        TextBoxItem.transparentTextBox1.AcceptsTab = false;
                    }
                    else if (integer3 == (int)newOption.True || integer5 == (int)newOption.True)
                    {
                        // Multiline and tab acceptance switch together. False in integer3 is
                        // checked first, so it wins over True in integer5. Codes that are neither
                        // leave both settings unchanged.
                        TextBoxItem.transparentTextBox1.Multiline = true;
                        TextBoxItem.transparentTextBox1.AcceptsTab = true;
                    }
                }
            }
            else if (property == "ReadOnly")
            {
                var TextBoxItem = DrawControls.DrawTextboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);

                if (TextBoxItem != null)
                {
                    //false
                    if (integer3 == (int)newOption.False)
                    {
                        // Only the False and True codes change ReadOnly. Any other code leaves the
                        // setting as it is.
                        TextBoxItem.transparentTextBox1.ReadOnly = false;

                    }//true
                    else if (integer3 == (int)newOption.True)
                    {
                        TextBoxItem.transparentTextBox1.ReadOnly = true;
                    }

                }
            }
            else if (property == "IntegerOnly")
            {
                // Only the record is flagged here, with propotyID 2. The drawn control is not
                // changed by this branch.
                SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == textBoxName && x.ComponentType == "Textbox" && x.AppID == ApplicationID).ToList().ForEach(c => c.propotyID = 2);
            }
            else if (property == "EmailOnly")
            {
                SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == textBoxName && x.ComponentType == "                  " && x.AppID == ApplicationID).ToList().ForEach(c => c.propotyID = 3);
            }
            else if (property == "Password Text")
            {
                var TextBoxItem = DrawControls.DrawTextboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
            }
            else if (property == "On Enter")
            {
                var TextBoxItem = DrawControls.DrawTextboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);

                if (TextBoxItem != null)
                {
                    SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentType == "Textbox" && x.ComponentName == textBoxName).ToList().ForEach(c => c.onEnter = CallProcedureID);
                    //add Enter event handler
                    TextBoxItem.transparentTextBox1.Enter -= new EventHandler(TextBoxOnEnter);
                    TextBoxItem.transparentTextBox1.Enter += new EventHandler(TextBoxOnEnter);

                }
            }
            else if (property == "Clear")
            {
                var TextBoxItem = DrawControls.DrawTextboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);

                if (TextBoxItem != null)
                {
                    // Clear empties only the control. The record's String3 keeps the last text set
                    // through the Text branch.
                    TextBoxItem.transparentTextBox1.Clear();
                }
            }
            else if (property == "BringToFront")
            {
                var TextBoxItem = DrawControls.DrawTextboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);

                if (TextBoxItem != null)
                {
                    // Changes the z-order among the control's siblings only. Nothing is stored on
                    // the record.
                    TextBoxItem.BringToFront();
                }
            }
            else if (property == "SendToBack")
            {
                var TextBoxItem = DrawControls.DrawTextboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);

                if (TextBoxItem != null)
                {
                    // Moves the control behind its siblings. Like BringToFront, this is not stored
                    // on the record.
                    TextBoxItem.SendToBack();
                }
            }
            else if (property == "Hint")
            {
                string hintString = null;
                var TextBoxItem = DrawControls.DrawTextboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                // The hint text comes from a String variable named on the Draw_7005 line for
                // integer4, or otherwise from type rather than value.
                if (dataTypeName == "String Variable By ID")
                {
                    //get variable name
                    string variableValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == (int)DrawCommands.Draw_7005 && x.ObjectID == integer4).objectNameResolved;

                    hintString = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableValue && x.VariableTypeInteger == (int)SharedDataStructures.VariableTypeCodeNumber.String && x.AppID == SharedDataStructures.publishedApID).StringValue;
                }
                else
                {
                    hintString = type;
                }
                if (TextBoxItem != null)
                {
                    // hasHint is set to true even when the hint string is null.
                    TextBoxItem.hasHint = true;
                    TextBoxItem.Hint = hintString;
                }
            }
            else if (property == "Hint Font")
            {
                string style = "";

                // As in the Font branch, a positive integer4 replaces componentName with the name
                // on its Draw_8001 line.
                int fontID = integer4;
                if (fontID > 0)
                {
                    componentName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == (int)DrawCommands.Draw_8001 && x.ObjectID == fontID).objectNameResolved;
                    Console.WriteLine(componentName);
                }
                // Arial at size 16 is the fallback when no Font record matches below.
                System.Drawing.Font newTextFont = new System.Drawing.Font("Arial", (float)16);
                System.Drawing.StringFormat formatRight = new System.Drawing.StringFormat();
                // The Font record is looked up in the published app by the shared
                // drawLabelFontStyle name.
                var SharedDataStructuresresults = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == SharedDataStructures.drawLabelFontStyle && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Font");
                if (SharedDataStructuresresults != null)
                {
                    int fontId = SharedDataStructuresresults.Integer1;
                    // Colour and size go into the drawLabelRed, drawLabelGreen, drawLabelBlue and
                    // drawLabelFontSize statics, separate from the drawLabelR/G/B fields the Font
                    // branch uses. The control itself receives only the resulting font.
                    SharedDataStructures.drawLabelRed = SharedDataStructuresresults.Integer2;
                    SharedDataStructures.drawLabelGreen = SharedDataStructuresresults.Integer3;
                    SharedDataStructures.drawLabelBlue = SharedDataStructuresresults.Integer4;
                    _ = SharedDataStructuresresults.Integer5;
                    SharedDataStructures.drawLabelFontSize = Convert.ToSingle(SharedDataStructuresresults.Double1);
                    string FontfamilyName = SharedDataStructuresresults.String1;

                    style = SharedDataStructuresresults.String2;
                    string ifcentered = SharedDataStructuresresults.String3;

                    // When fontNameDictionary has any entries, the record's Integer1 selects the
                    // family from it instead of String1.
                    if (SharedDataStructures.fontNameDictionary.Count > 0)
                    {
                        FontfamilyName = SharedDataStructures.fontNameDictionary[fontId];
                    }

                    //Font Align: 
                    if (ifcentered == "Left")
                    {
                        formatRight.Alignment = System.Drawing.StringAlignment.Near;
                    }
                    else if (ifcentered == "Center")
                    {
                        formatRight.Alignment = System.Drawing.StringAlignment.Center;
                    }
                    else if (ifcentered == "Right")
                    {
                        formatRight.Alignment = System.Drawing.StringAlignment.Far;
                    }
                    else
                    {
                        formatRight.Alignment = System.Drawing.StringAlignment.Center;
                    }


                    // Style letters map as in the Font branch, but an unrecognised string here
                    // stays Regular instead of keeping an earlier style.
                    System.Drawing.FontStyle style1 = System.Drawing.FontStyle.Regular;
                    if (style == "")
                    {
                        style1 = System.Drawing.FontStyle.Regular;
                    }
                    else if (style == "BIU")
                    {
                        style1 = System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Underline;
                    }
                    else if (style == "BI")
                    {
                        style1 = System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic;
                    }
                    else if (style == "BU")
                    {
                        style1 = System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline;
                    }
                    else if (style == "IU")
                    {
                        style1 = System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Underline;
                    }
                    else if (style == "B")
                    {
                        style1 = System.Drawing.FontStyle.Bold;
                    }
                    else if (style == "I")
                    {
                        style1 = System.Drawing.FontStyle.Italic;
                    }
                    else if (style == "U")
                    {
                        style1 = System.Drawing.FontStyle.Underline;
                    }

                    newTextFont = new System.Drawing.Font(FontfamilyName, SharedDataStructures.drawLabelFontSize, style1);
                }
                var TextBoxItem2 = DrawControls.DrawTextboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);

                if (TextBoxItem2 != null)
                {
                    // Only the hint font is replaced. The textbox's own font and colour are
                    // untouched.
                    TextBoxItem2.hintFont = newTextFont;
                }
            }
            else if (property == "Drag Drop")
            {
                var TextBoxItem = DrawControls.DrawTextboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);

                if (TextBoxItem != null)
                {
                    // AllowDrop must be on for the DragEnter and DragDrop events to fire on the
                    // inner text box.
                    TextBoxItem.transparentTextBox1.AllowDrop = true;


                    // Add event handlers for the DragEnter and DragDrop events
                    TextBoxItem.transparentTextBox1.DragEnter -= new System.Windows.Forms.DragEventHandler(
                        this.TextBox_DragEnter);
                    TextBoxItem.transparentTextBox1.DragEnter += new System.Windows.Forms.DragEventHandler(
                        this.TextBox_DragEnter);
                    // Earlier subscriptions are removed first.
                    TextBoxItem.transparentTextBox1.DragDrop -= new System.Windows.Forms.DragEventHandler(
                        this.TextBox_DragDrop);
                    TextBoxItem.transparentTextBox1.DragDrop += new System.Windows.Forms.DragEventHandler(
                        this.TextBox_DragDrop);
                }
            }
        }
    }
}
