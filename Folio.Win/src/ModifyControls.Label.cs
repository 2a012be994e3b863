/*
 * Applies one property or event change, decoded from a command's arguments, to a label of a
 * running application. It updates both the WinForms Label control and the matching AppComponents
 * records in SharedDataStructures.AppComponentsList. The label name is resolved first, from an
 * object ID, a component-name helper or the componentName fallback, and the property, type and
 * value arguments may be replaced by coded lookups before one branch runs for the property text.
 * Branches read variables from AppVariablesList and resolve names through procedure lines with
 * ProcedureID -1 in ProcedurelinesDictionary, matched by a command number and an object ID. The
 * font branch passes its values through shared static fields in SharedDataStructures and
 * DrawControls, so state left by an earlier call can reach a later one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Web;
using Folio.SharedDataStructure;
using System.Data.SQLite;

namespace Folio.Win
{
    public partial class ModifyControls
    {

        /// <summary>
        /// Each call handles one property; a property text that matches no branch changes nothing
        /// after the name and override lookups. Wherever a branch looks up the control, it matches
        /// the Tag text to the resolved label name and the AccessibleName, parsed as an integer, to
        /// ApplicationID; a label in the list with a null Tag or a non-numeric AccessibleName makes
        /// that search throw when it is reached. Records are matched by ComponentName and AppID,
        /// and most branches update every matching record, not just the first.
        /// </summary>
        public void drawModifyLabel(int CommandID, int ApplicationID, int ProcedureID, int Id, SQLiteConnection localConnection, string componentName,
          string labelName, string property, string type, string value, string dictionaryData, int integer1, int integer2, int integer3,
          int integer4, int integer5, int objectID, double double1, double double2, double double3, int parentID, int exceptionId)
        {
            // When objectID is set, the label name comes from the procedure line that declares
            // that object: ProcedureID -1, the same command number and that ObjectID. A 6012 call
            // resolves its name from 6002 lines. With no matching line, FirstOrDefault returns
            // null and reading objectNameResolved throws.
            if (objectID > 0)
            {
                if (CommandID == 6012)
                {
                    CommandID = 6002;
                }
                labelName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 && x.CommandID == CommandID && x.ObjectID == objectID).FirstOrDefault().objectNameResolved;
                Console.WriteLine(labelName);
            }
            // These two locals keep the type and componentName arguments as passed, because type
            // can be replaced by the integer2 override below and componentName by the font branch;
            // the ExecutedQuery, Varchar and executed-query reader lookups use these originals.
            string componentTypeValue = type;
            string componentNameValue = componentName;
            // A non-null name from getComponentsNameBy_ObjectID, built from integer5, the command
            // number and dictionaryData, replaces whatever the objectID lookup produced, so it
            // takes precedence over it.
            String Name = SharedLogics.getComponentsNameBy_ObjectID(integer5, CommandID, dictionaryData, 0);
            if (Name != null) {
                labelName = Name;
            }
            // Each code is looked up on its own, with the other two arguments 0, and replaces
            // property, type or value only when that code is non-zero and the lookup gives
            // non-null text; integer1 0 leaves property as passed even if the lookup returned
            // text.
            string propertyValue = SharedLogics.ControlPropoties(integer1, 0, 0).property;
            string typeValue = SharedLogics.ControlPropoties(0, integer2, 0).dataType;
            string dataValue = SharedLogics.ControlPropoties(0, 0, integer3).dataValue;
            if (integer1 != 0 && propertyValue != null)
            {
                property = propertyValue;
            }
            // integer2 is tested again by the Visibility and Enable branches, which take a
            // variable name from type under code 612, so there type is whatever remains after this
            // replacement.
            if (integer2 != 0 && typeValue != null)
            {
                type = typeValue;
            }
            if (integer3 != 0 && dataValue != null)
            {
                value = dataValue;
            }
            // The empty-name fallback runs after both name lookups, and it uses componentName
            // before the font branch can change it; a null labelName is not replaced.
            if (labelName == "") {
                labelName = componentName;
            }
            // pValue is shared by the Left, Top, Width and Height branches; a type or system
            // variable name they do not recognise leaves it at 0, which then moves or sizes the
            // label to 0.
            int pValue = 0;

            if (property == "Font")
            {
                int fontLoop = 0;
                string fontStyleValue = "";
                string fontAlignValue = "";
                // integer4 holds the object ID of a font declaration. When it is positive, the
                // command 8001 procedure line gives the font component's name, and that name
                // replaces componentName for the lookup below and for the String2 write-back.
                int fontID = integer4;
                int fontType = 0;
                if (fontID > 0)
                {
                    componentName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 && x.CommandID == 8001 && x.ObjectID == fontID).FirstOrDefault().objectNameResolved;
                    Console.WriteLine(componentName);
                }
                try
                {
                    // The font record is read as size from Double1, a font-type code from
                    // Integer1, red, green and blue from Integer2 to Integer4, style letters from
                    // String2, an alignment word from String3 and a family name from String1.
                    // These values land in shared static fields that the label update further down
                    // reads. When no record matches, those fields keep the values from an earlier
                    // call and are applied again.
                    AppComponents findLabelDetails = SharedDataStructures.AppComponentsList.FirstOrDefault(x =>
                    x.ComponentName == componentName && x.AppID == ApplicationID);
                    if (findLabelDetails != null)
                    {
                        SharedDataStructures.drawLabelSize = Convert.ToSingle(findLabelDetails.Double1);
                        fontType = findLabelDetails.Integer1;
                        SharedDataStructures.drawLabelR = findLabelDetails.Integer2;
                        SharedDataStructures.drawLabelG = findLabelDetails.Integer3;
                        SharedDataStructures.drawLabelB = findLabelDetails.Integer4;
                        fontStyleValue = findLabelDetails.String2;
                        fontAlignValue = findLabelDetails.String3;
                        SharedDataStructures.drawLabelFont = findLabelDetails.String1;
                        fontLoop += 1;
                        // When the font-name table holds entries, the family is taken from it by
                        // the Integer1 code instead. A missing key throws into the empty catch,
                        // which keeps the String1 family and the style and alignment already
                        // copied.
                        if (SharedDataStructures.fontNameDictionary.Count > 0)
                        {
                            SharedDataStructures.drawLabelFont = SharedDataStructures.fontNameDictionary[fontType];
                        }
                    }
                }
                catch { }

                if (fontStyleValue == "") {
                    DrawControls.fontStyle = FontStyle.Regular;
                }
                else if (fontStyleValue == "BIU") {
                    DrawControls.fontStyle = FontStyle.Bold | FontStyle.Italic | FontStyle.Underline;
                } else if (fontStyleValue == "BI") {
                    DrawControls.fontStyle = FontStyle.Bold | FontStyle.Italic;
                } else if (fontStyleValue == "BU") {
                    DrawControls.fontStyle = FontStyle.Bold | FontStyle.Underline;
                } else if (fontStyleValue == "IU") {
                    DrawControls.fontStyle = FontStyle.Italic | FontStyle.Underline;
                } else if (fontStyleValue == "B") {
                    DrawControls.fontStyle = FontStyle.Bold;
                } else if (fontStyleValue == "I") {
                    DrawControls.fontStyle = FontStyle.Italic;
                } else if (fontStyleValue == "U") {
                    DrawControls.fontStyle = FontStyle.Underline;
                }

                // The text is always centred vertically. Only Left, Center and Right choose the
                // horizontal part, and any other word stays MiddleCenter.
                var fontAlignment = ContentAlignment.MiddleCenter;
                if (fontAlignValue == "Left")
                {
                    fontAlignment = ContentAlignment.MiddleLeft;
                }
                else if (fontAlignValue == "Center")
                {
                    fontAlignment = ContentAlignment.MiddleCenter;
                }
                else if (fontAlignValue == "Right")
                {
                    fontAlignment = ContentAlignment.MiddleRight;
                }
                (from c in SharedDataStructures.AppComponentsList where c.ComponentType == "Label" && c.AppID == ApplicationID && c.ComponentName == labelName select c).ToList().ForEach(c =>
                {
                    // Every Label record of this app with the label's name stores the font
                    // component name in String2, before the control itself is restyled.
                    c.String2 = componentName;
                });
                try {
                    // The control lookup and the colour and font construction run inside a catch
                    // that swallows errors. For example, a channel above 255 makes Color.FromArgb
                    // throw and a size of 0 makes the Font constructor throw, and in either case
                    // the label keeps its previous look with no notice.
                    Label labelDetails = DrawControls.DrawLabelAppProcedureListBox
                        .FirstOrDefault(x => x.Tag.ToString() == labelName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                    if (labelDetails != null)
                    {
                        // The three-argument FromArgb sets alpha to 255, so the shared red, green
                        // and blue always give an opaque text colour.
                        labelDetails.ForeColor = Color.FromArgb(SharedDataStructures.drawLabelR, SharedDataStructures.drawLabelG, SharedDataStructures.drawLabelB);
                        labelDetails.Font = new Font(SharedDataStructures.drawLabelFont, SharedDataStructures.drawLabelSize, DrawControls.fontStyle);
                        labelDetails.TextAlign = fontAlignment;
                        fontLoop -= 1;
                    }
                }catch { }
            }
            else if (property == "Color")
            {
                int colorRed = 0; 
                int colorGreen = 0;
                int colorBlue = 0;
                int colorAlpha = 0;
                // Only the "Integer Variable Value" source is read: the variable is looked up by
                // name in the published app, and its AppColor supplies all four channels. Any
                // other type leaves every channel 0. When the variable is missing, the
                // null-conditional gives a null color and the next line throws.
                if(type == "Integer Variable Value")
                {
                    var color = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == SharedDataStructures.publishedApID)?.AppColor;

                    colorRed = color.Red;
                    colorGreen = color.Green;
                    colorBlue = color.Blue;
                    colorAlpha = color.Alpha;
                }
                Label getLabel = DrawControls.DrawLabelAppProcedureListBox
                        .FirstOrDefault(x => x.Tag.ToString() == labelName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (getLabel != null)
                {
                    // This overload takes alpha first, so alpha 255, red 200, green 0 and blue 0
                    // give opaque red. All zeros, the result for non-variable types, give fully
                    // transparent black.
                    getLabel.ForeColor = Color.FromArgb(colorAlpha, colorRed, colorGreen, colorBlue);
                }
            }
            else if (property == "Set Time")
            {
                // selectedLabel records the label's index in the shared label list, or -1 when
                // none matches, before ClockClass receives the control.
                selectedLabel = DrawControls.DrawLabelAppProcedureListBox
                .FindIndex(x => x.Tag.ToString() == labelName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                Label getLabel = DrawControls.DrawLabelAppProcedureListBox
                    .FirstOrDefault(x => x.Tag.ToString() == labelName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (getLabel != null)
                {
                    ClockClass(getLabel);
                }
            }
            else if (property == "Set Time 2")
            {
                // Mirrors "Set Time" but writes the index to selectedLabel2 and hands the label to
                // ClockClass2.
                selectedLabel2 = DrawControls.DrawLabelAppProcedureListBox
                .FindIndex(x => x.Tag.ToString() == labelName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                Label getLabel = DrawControls.DrawLabelAppProcedureListBox
                    .FirstOrDefault(x => x.Tag.ToString() == labelName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (getLabel != null)
                {
                    ClockClass2(getLabel);
                }
            }
            else if (property == "Visibility")
            {
                string visibility = "";
                // Code 612 reads the boolean variable (VariableTypeInteger 5) whose name is in
                // type. Code 611 resolves the name through the command 7006 declaration whose
                // ObjectID is integer5. Both look in the published app and take the variable's
                // BooleanValue as text.
                if (integer2 == 612)
                {
                    visibility = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == type && x.VariableTypeInteger == 5 
                    && x.AppID == SharedDataStructures.publishedApID).BooleanValue.ToString();
                }
                else if (integer2 == 611)
                {
                    string VariableName_7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                        .Where(x => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == integer5).FirstOrDefault().objectNameResolved;
                    visibility = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7006 && x.VariableTypeInteger == 5 
                    && x.AppID == SharedDataStructures.publishedApID).BooleanValue.ToString();
                }
                else
                {
                    // With any other code, value is used as the visibility text itself, so "False"
                    // hides the label and "True" shows it.
                    visibility = value;
                }
                Label getLabel = DrawControls.DrawLabelAppProcedureListBox
                .FirstOrDefault(x => x.Tag.ToString() == labelName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (getLabel != null)
                {
                    // Only the text "false" in any letter case hides the label. Anything else,
                    // such as "0", "no" or an empty string, shows it.
                    if (visibility.ToLower().Equals("false"))
                    {
                        getLabel.Visible = false;
                    }
                    else
                    {
                        getLabel.Visible = true;
                    }
                }
                (from c in SharedDataStructures.AppComponentsList where c.AppID == ApplicationID && c.ComponentName == labelName select c).ToList().ForEach(c =>
                {
                    // The visibility text is stored in String4 of every record with this name in
                    // the app, whatever its component type, even when no control was found.
                    c.String4 = visibility;
                });
                
            }
            else if (property == "Parent")
            {
                Label getLabel = DrawControls.DrawLabelAppProcedureListBox
                .FirstOrDefault(x => x.Tag.ToString() == labelName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                (from c in SharedDataStructures.AppComponentsList where c.AppID == ApplicationID && c.ComponentName == labelName select c).ToList().ForEach(c =>
                {
                        // componentName is saved as the resolved parent name on every record with
                        // this label's name. The next step reads it back from the first record, so
                        // parentName ends up as componentName when a record exists and null when
                        // none does.
                        c.ParentNameResolved = componentName;
                });
                string parentName = "";
                string parentObjectType = "";
                int exceptionCaused = 0;
                parentName = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == labelName && x.AppID == ApplicationID)?.ParentNameResolved;
                // A positive parentID overrides that name with the one from the command 6003
                // declaration line, without changing the stored ParentNameResolved.
                if (parentID > 0)
                {
                    parentName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 
                    && x.CommandID == 6003 && x.ObjectID == parentID).FirstOrDefault().objectNameResolved;
                }
                // The parent's ComponentType is read, so the Panel and Image branches depend on
                // what the parent record holds. Any other type keeps
                // exceptionCaused at 0 and is treated as a panel.
                if (!parentName.Equals("Main Form") && !parentName.Equals(""))
                {
                    parentObjectType = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == parentName && x.AppID == ApplicationID)?.ComponentType;
                    if (parentObjectType == "Panel")
                    {
                        exceptionCaused = 0;
                    }
                    else if (parentObjectType == "Image")
                    {
                        exceptionCaused = 1;
                    }
                }

                // "Main Form" or an empty name sends the label to the root container. That is
                // NewPanel when ifCoding is 1, LoginPanel when appName is "Desktop", or else the
                // first NewPanel2 entry whose Tag text equals ApplicationID, such as Tag "7" for
                // ApplicationID 7. Setting Parent moves the control into that container's
                // Controls, and its Location then counts from the new container's client corner.
                if (parentName.Equals("Main Form") || parentName.Equals(""))
                {
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        getLabel.Parent = DrawControls.NewPanel;
                    }
                    else if (SharedDataStructures.appName == "Desktop")
                    {
                        getLabel.Parent = DrawControls.LoginPanel;
                    }
                    else
                    {
                        for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                        {
                            // Null entries are skipped and the loop stops at the first match. When
                            // no entry matches, the label keeps its current parent.
                            if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
                            {
                                getLabel.Parent = DrawControls.NewPanel2[i];
                                break;
                            }
                        }
                    }
                }
                else
                {
                    if(exceptionCaused == 0)
                    {
                        // Panels are looked up in the list for the published app, not
                        // ApplicationID, by Tag text equal to the parent name. When neither the
                        // list nor a panel matches, the label stays where it is.
                        if(DrawControls.DrawPanelAppProcedureListBox.TryGetValue(SharedDataStructures.publishedApID, out var items))
                        {
                            var getPanel = items.FirstOrDefault(x => x.Tag.ToString() == parentName);
                            if (getPanel != null)
                            {
                                getLabel.Parent = getPanel;
                            }
                        }
                    }
                    else if (exceptionCaused == 1)
                    {
                        // Image parents come from the nested table keyed first by ApplicationID
                        // and then by name. An absent key at either level throws
                        // KeyNotFoundException.
                        getLabel.Parent = DrawControls.DrawImageAppProcedure2[ApplicationID][parentName];
                    }         
                }
            }
            else if (property == "Text")
            {
                // readerValue starts empty. A type that matches no source below, or a System
                // Variable other than ScreenWidth or ScreenHeight, therefore writes an empty text
                // rather than leaving the label unchanged.
                string readerValue = "";
                if (type == "Literal Value")
                {
                    readerValue = value;
                }
                else if (type == "Variable Value")
                {
                    // The first lookup reads the variable's declared type by name alone. "string"
                    // in any letter case then takes StringValue from the VariableTypeInteger 2
                    // record with that name, and every other type takes IntegerValue from the
                    // VariableTypeInteger 1 record. A variable missing from either lookup throws.
                    if (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).VariableType.ToLower() == "string")
                    {
                        readerValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.VariableTypeInteger == 2 
                        && x.AppID == ApplicationID).StringValue;
                    }
                    else
                    {
                        readerValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.VariableTypeInteger == 1 
                        && x.AppID == ApplicationID).IntegerValue.ToString();
                    }

                }
                else if (type == "String Variable Value")
                {
                    // Here the lookup is null-conditional, so a missing string variable in the
                    // published app gives null instead of throwing, and that null reaches the
                    // handling at the end of this branch.
                    readerValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.VariableTypeInteger == 2 
                    && x.AppID == SharedDataStructures.publishedApID)?.StringValue;
                }
                else if (type == "String Variable By ID")
                {
                    // The variable name comes from the command 7005 declaration whose ObjectID is
                    // integer4, and the string is read from the published app.
                    string variableValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 
                    && x.CommandID == 7005 && x.ObjectID == integer4).FirstOrDefault().objectNameResolved;
                    readerValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableValue && x.VariableTypeInteger == 2 
                    && x.AppID == SharedDataStructures.publishedApID).StringValue;
                }
                else if (type == "Integer Variable Value")
                {
                    readerValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.VariableTypeInteger == 1 
                    && x.AppID == ApplicationID).IntegerValue.ToString();
                }
                else if (type == "System Variable")
                {
                    if (value == "ScreenWidth")
                    {
                        // Screen.PrimaryScreen.Bounds covers the whole primary monitor in pixels,
                        // taskbar included, so a 1920 by 1080 display gives "1920" or "1080". The
                        // Left, Top, Width and Height branches measure the app's panel instead.
                        readerValue = Screen.PrimaryScreen.Bounds.Width.ToString();
                    }
                    else if (value == "ScreenHeight")
                    {
                        readerValue = Screen.PrimaryScreen.Bounds.Height.ToString();
                    }
                }
                else if (type == "Reader")
                {
                    readerValue = SharedLogics.getReaderValue(value, 0);
                }
                else if (type == "ExecutedQuery")
                {
                    // The query is stored on a component named after the type argument as passed
                    // plus "Command", which is "ExecutedQueryCommand" when no integer2 override
                    // applied. It is looked up in the published app: String1 is taken as the query
                    // text and String2 as its name, and both stay null when no such component
                    // exists. assignReaderValuesToDictionary runs before
                    // getExecutedQueryReaderValue reads the result by the original type and
                    // component name.
                    string qValue = componentTypeValue + "Command";
                    string qName = null;
                    string query = null;
                    Console.WriteLine(qValue);
                    AppComponents qAppComponents = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == qValue && x.AppID == SharedDataStructures.publishedApID);
                    if (qAppComponents != null)
                    {
                        query = qAppComponents.String1;
                        qName = qAppComponents.String2;
                    }
                    Console.WriteLine(query);
                    Console.WriteLine(qName);
                    sharedLogics.assignReaderValuesToDictionary(query, qName, qValue, null, null);
                    readerValue = SharedLogics.getExecutedQueryReaderValue(componentTypeValue, componentNameValue);
                    Console.WriteLine(readerValue);
                }
                else if (type == "Varchar")
                {
                    // The string function selected by integer4 receives value, the three doubles
                    // and the original type argument, and its result becomes the text.
                    readerValue = BaseCoreCtlr.CoreCtrl.functions_String(integer4, 0, 0, null, double1, double2, double3, 0, value, componentTypeValue, null, null, null, 0);
                }
                else if (type == "Dictionary")
                {
                    dynamic valueValue = null;
                    dynamic key = null;
                    // The Dictionary component named by value holds, in Integer1, the index of its
                    // collection in SharedDataStructures.dictionaryList. A missing component
                    // throws here.
                    int dictionaryIndexValue = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == value && x.AppID == ApplicationID && x.ComponentType == "Dictionary").Integer1;
                    // integer3 1 is a reverse lookup: it finds the first key whose value matches.
                    // The match uses object.Equals, so equal boxed numbers or distinct string
                    // instances with the same text match. With no match
                    // the key is null and ToString throws.
                    if (integer3 == 1)
                    {
                        if(integer4 == 99)
                        {
                            // Only code 99 fills the value to search for, from the reader value
                            // named by dictionaryData. With any other integer4, valueValue stays
                            // null, so the search matches the first entry whose value is null.
                            valueValue = SharedLogics.getReaderValue(dictionaryData, 0);
                        }
                        // CastDict's entries are copied into a Dictionary<object, object>, so the
                        // search compares boxed objects.
                        Dictionary<object, object> dictionaryValues = SharedLogics.CastDict(SharedDataStructures.dictionaryList[dictionaryIndexValue]).ToDictionary(entry => entry.Key, entry => entry.Value);

                        Console.WriteLine("value: " + valueValue);

                        readerValue = dictionaryValues.FirstOrDefault(x => object.Equals(x.Value, (object)valueValue)).Key.ToString(); //Gets the Key From Value

                        Console.WriteLine("key: " + readerValue);
                    }
                    else
                    {
                        if(integer4 == 99)
                        {
                            try
                            {
                                // Code 99 reads the current reader row. hashTable, cast to a map
                                // from query pointer to a list of row values, gives the row at
                                // readerQueryPointer, and dictionary maps the column name in
                                // dictionaryData to a position in that row. Any failure, such as a
                                // position past the row's end, is caught, and an unknown column
                                // leaves key null.
                                List<object> hashData = ((Dictionary<int, List<object>>)SharedDataStructures.hashTable)[SharedDataStructures.readerQueryPointer];
                                int readerPointer = 0;
                                if (SharedDataStructures.dictionary.TryGetValue(dictionaryData, out readerPointer))
                                {
                                    key = hashData.ElementAt(readerPointer).ToString();
                                }
                                Console.WriteLine("6012 reader: " +key);
                            }
                            catch { }
                            
                        }
                        else if (integer4 == 61 || integer4 == 652)
                        {
                            // Codes 61 and 652 take the key from the integer variable named by
                            // dictionaryData, and code 51 uses dictionaryData itself as the key.
                            // Any other code leaves key null.
                            key = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == dictionaryData && x.VariableTypeInteger == 1 && x.AppID == ApplicationID).IntegerValue;
                        }
                        else if (integer4 == 51)
                        {
                            key = dictionaryData;
                        }
                        Console.WriteLine("key: " + key);
                        // The key becomes an int when it converts, because IDictionary.Contains
                        // compares boxed keys with Equals and the string "42" never equals the int
                        // 42. Text such as "abc" makes Convert.ToInt32 throw, and the catch keeps
                        // the original string key.
                        if(key != null)
                        {
                            try
                            {
                                key = Convert.ToInt32(key);
                            }
                            catch { }
                        }
                        Console.WriteLine(((IDictionary)SharedDataStructures.dictionaryList[dictionaryIndexValue]).Contains(key));
                        // A key absent from the collection leaves readerValue empty, and that
                        // empty text still overwrites the label text below.
                        if (((IDictionary)SharedDataStructures.dictionaryList[dictionaryIndexValue]).Contains(key))
                        {
                            readerValue = ((IDictionary)SharedDataStructures.dictionaryList[dictionaryIndexValue])[key].ToString();
                            Console.WriteLine("value: " + readerValue);
                        }
                    }
                    Console.WriteLine("keyValue: " + key);
                    Console.WriteLine("valueValue: " + valueValue);
                    Console.WriteLine("listIndex: " + dictionaryIndexValue.ToString());
                    Console.WriteLine("valueValue: " + readerValue);
                }
                (from c in SharedDataStructures.AppComponentsList where c.AppID == ApplicationID && c.ComponentName == labelName && c.ComponentType == "Label" select c).ToList().ForEach(c =>
                {
                    // String1 of every Label record with this name takes the new text, even a null
                    // one, before the control is touched.
                    c.String1 = readerValue;
                });
                Label labelText = DrawControls.DrawLabelAppProcedureListBox
                .FirstOrDefault(x => x.Tag.ToString() == labelName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (labelText != null)
                {
                    // A null text leaves the control's Text unchanged and instead queues the
                    // procedure lines of exceptionId. This happens only when the control itself
                    // was found.
                    if (readerValue != null)
                    {
                        labelText.Text = readerValue;
                    }
                    else
                    {
                        BaseCoreCtlr.CoreCtrl.queueProcedureLines2(exceptionId, 0, 0);
                    }
                }
            }
            else if (property == "Left")
            {
                // A null or empty literal falls back to double3, which Convert.ToInt32 rounds to
                // the nearest integer with ties to even, so 12.5 gives 12 and 13.5 gives 14.
                // Otherwise value must be plain integer text, because int.Parse throws on "12.5".
                if(type == "Literal Value")
                {
                    if (value == null || value == "")
                    {
                        pValue = Convert.ToInt32(double3);
                    }
                    else
                    {
                        pValue = int.Parse(value);
                    }
                }
                else if (type == "Variable Value")
                {
                    // The null-conditional turns a missing variable into null, and Convert.ToInt32
                    // of null returns 0.
                    pValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID)?.IntegerValue);
                }
                else if (type == "Integer Variable By ID")
                {
                    // The variable name is resolved from the command 7004 declaration whose
                    // ObjectID is integer5, and the value is read from the published app.
                    string getValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 && x.CommandID == 7004
                    && x.ObjectID == integer5).FirstOrDefault().objectNameResolved;
                    pValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == getValue && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
                }
                else if (type == "Integer Variable Value")
                {
                    pValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID)?.IntegerValue);
                }
                else if (type == "System Variable")
                {
                    // System Variable measures the app's container, chosen the same way as in the
                    // Parent branch: NewPanel when ifCoding is 1, LoginPanel for the Desktop app,
                    // otherwise the NewPanel2 entries whose Tag equals ApplicationID.
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        if (value == "ScreenWidth")
                        {
                            pValue = DrawControls.NewPanel.Width;
                        }
                        else if (value == "ScreenHeight")
                        {
                            pValue = DrawControls.NewPanel.Height;
                        }
                    }
                    else if (SharedDataStructures.appName == "Desktop")
                    {
                        if (value == "ScreenWidth")
                        {
                            pValue = DrawControls.LoginPanel.Width;
                        }
                        else if (value == "ScreenHeight")
                        {
                            pValue = DrawControls.LoginPanel.Height;
                        }
                    }
                    else
                    {
                        // This loop does not stop at a match, so when several entries carry the
                        // same Tag, the last one's size wins.
                        for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                        {
                            if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
                            {
                                if (value == "ScreenWidth")
                                {
                                    pValue = DrawControls.NewPanel2[i].Width;
                                }
                                else if (value == "ScreenHeight")
                                {
                                    pValue = DrawControls.NewPanel2[i].Height;
                                }
                            }
                        }
                    }
                }

                (from c in SharedDataStructures.AppComponentsList where c.AppID == ApplicationID && c.ComponentName == labelName select c).ToList().ForEach(c =>
                {
                    // Double1 takes the left coordinate on every record with this name in the app,
                    // whatever its component type.
                    c.Double1 = pValue;
                });
                Console.WriteLine("Label: Left: " + pValue.ToString());

                int top = 0;
                // The top is read back from Double2 of the first record and rounded, and it is 0
                // when no record exists. A left of 40 with a stored top of 15.6 places the label
                // at (40, 16).
                top = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == labelName && x.AppID == ApplicationID)?.Double2);

                Label getLabel = DrawControls.DrawLabelAppProcedureListBox
                .FirstOrDefault(x => x.Tag.ToString() == labelName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (getLabel != null)
                {
                    getLabel.Location = new Point(pValue, top);
                }
            }
            else if (property == "Top")
            {
                // Top resolves its number from the same sources as Left: double3 rounding for
                // empty literals, 7004 declarations for By ID, and the app's container for system
                // variables.
                if (type == "Literal Value")
                {
                    if (value == null || value == "")
                    {
                        pValue = Convert.ToInt32(double3);
                    }
                    else
                    {
                        pValue = int.Parse(value);
                    }
                }
                else if (type == "Variable Value")
                {
                    pValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).IntegerValue);
                }
                else if (type == "Integer Variable By ID")
                {
                    string getValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 && x.CommandID == 7004
                    && x.ObjectID == integer5).FirstOrDefault().objectNameResolved;
                    pValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == getValue && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
                }
                else if (type == "Integer Variable Value")
                {
                    pValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID)?.IntegerValue);
                }
                else if (type == "System Variable")
                {
                    // The same container choice as Left applies here, and every NewPanel2 match
                    // again overwrites pValue, so the last one wins.
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        if (value == "ScreenWidth")
                        {
                            pValue = DrawControls.NewPanel.Width;
                        }
                        else if (value == "ScreenHeight")
                        {
                            pValue = DrawControls.NewPanel.Height;
                        }
                    }
                    else if (SharedDataStructures.appName == "Desktop")
                    {
                        if (value == "ScreenWidth")
                        {
                            pValue = DrawControls.LoginPanel.Width;
                        }
                        else if (value == "ScreenHeight")
                        {
                            pValue = DrawControls.LoginPanel.Height;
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
                                    pValue = DrawControls.NewPanel2[i].Width;
                                }
                                else if (value == "ScreenHeight")
                                {
                                    pValue = DrawControls.NewPanel2[i].Height;
                                }
                            }
                        }
                    }
                }

                (from c in SharedDataStructures.AppComponentsList where c.AppID == ApplicationID && c.ComponentName == labelName select c).ToList().ForEach(c =>
                {
                    // Double2 takes the new top on every matching record.
                    c.Double2 = pValue;
                });

                int left = 0;

                // The left comes back from Double1 of the first record, so a Left change followed
                // by a Top change keeps both: Left 40 then Top 25 ends at (40, 25).
                left = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == labelName && x.AppID == ApplicationID)?.Double1);

                Label getLabel = DrawControls.DrawLabelAppProcedureListBox
                .FirstOrDefault(x => x.Tag.ToString() == labelName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (getLabel != null)
                {
                    getLabel.Location = new Point(left, pValue);
                }
            }
            else if(property == "Width")
            {
                // Width and Height use the same sources as Left and Top. The stored pair is
                // Double3 for width and Double4 for height.
                if (type == "Literal Value")
                {
                    if (value == null || value == "")
                    {
                        pValue = Convert.ToInt32(double3);
                    }
                    else
                    {
                        pValue = int.Parse(value);
                    }
                }
                else if (type == "Variable Value")
                {
                    pValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).IntegerValue);
                }
                else if (type == "Integer Variable By ID")
                {
                    string getValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 && x.CommandID == 7004
                    && x.ObjectID == integer5).FirstOrDefault().objectNameResolved;
                    pValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == getValue && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
                }
                else if (type == "Integer Variable Value")
                {
                    pValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID)?.IntegerValue);
                }
                else if (type == "System Variable")
                {
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        if (value == "ScreenWidth")
                        {
                            pValue = DrawControls.NewPanel.Width;
                        }
                        else if (value == "ScreenHeight")
                        {
                            pValue = DrawControls.NewPanel.Height;
                        }
                    }
                    else if (SharedDataStructures.appName == "Desktop")
                    {
                        if (value == "ScreenWidth")
                        {
                            pValue = DrawControls.LoginPanel.Width;
                        }
                        else if (value == "ScreenHeight")
                        {
                            pValue = DrawControls.LoginPanel.Height;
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
                                    pValue = DrawControls.NewPanel2[i].Width;
                                }
                                else if (value == "ScreenHeight")
                                {
                                    pValue = DrawControls.NewPanel2[i].Height;
                                }
                            }
                        }
                    }
                }

                int height = 0;
                (from c in SharedDataStructures.AppComponentsList where c.AppID == ApplicationID && c.ComponentName == labelName select c).ToList().ForEach(c =>
                {
                    // The width goes to Double3 of every matching record.
                    c.Double3 = pValue;
                });
                // The height comes from Double4 of the first record. With no record it is 0, and
                // the label becomes zero pixels tall.
                height = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == labelName && x.AppID == ApplicationID)?.Double4);
                Label getLabel = DrawControls.DrawLabelAppProcedureListBox
                .FirstOrDefault(x => x.Tag.ToString() == labelName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (getLabel != null)
                {
                    getLabel.Size = new Size(pValue, height);
                }

            }
            else if (property == "Height")
            {
                if (type == "Literal Value")
                {
                    if (value == null || value == "")
                    {
                        pValue = Convert.ToInt32(double3);
                    }
                    else
                    {
                        pValue = int.Parse(value);
                    }
                }
                else if (type == "Variable Value")
                {
                    pValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).IntegerValue);
                }
                else if (type == "Integer Variable By ID")
                {
                    string getValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 && x.CommandID == 7004
                    && x.ObjectID == integer5).FirstOrDefault().objectNameResolved;
                    pValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == getValue && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
                }
                else if (type == "Integer Variable Value")
                {
                    pValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID)?.IntegerValue);
                }
                else if (type == "System Variable")
                {
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        if (value == "ScreenWidth")
                        {
                            pValue = DrawControls.NewPanel.Width;
                        }
                        else if (value == "ScreenHeight")
                        {
                            pValue = DrawControls.NewPanel.Height;
                        }
                    }
                    else if (SharedDataStructures.appName == "Desktop")
                    {
                        if (value == "ScreenWidth")
                        {
                            pValue = DrawControls.LoginPanel.Width;
                        }
                        else if (value == "ScreenHeight")
                        {
                            pValue = DrawControls.LoginPanel.Height;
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
                                    pValue = DrawControls.NewPanel2[i].Width;
                                }
                                else if (value == "ScreenHeight")
                                {
                                    pValue = DrawControls.NewPanel2[i].Height;
                                }
                            }
                        }
                    }
                }

                int width = 0;
                (from c in SharedDataStructures.AppComponentsList where c.AppID == ApplicationID && c.ComponentName == labelName select c).ToList().ForEach(c =>
                {
                    // The height goes to Double4 of every matching record.
                    c.Double4 = pValue;
                });
                // The width comes from Double3, so a label given width 120 earlier and now height
                // 30 becomes 120 by 30.
                width = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == labelName && x.AppID == ApplicationID)?.Double3);
                Label getLabel = DrawControls.DrawLabelAppProcedureListBox
                .FirstOrDefault(x => x.Tag.ToString() == labelName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (getLabel != null)
                {
                    getLabel.Size = new Size(width, pValue);
                }
            }
            else if (property == "Set size rectangle")
            {
                int left = 0;
                int right = 0;
                int width = 0;
                int height = 0;
                // Only a positive integer2 acts: it names a rectangle through the command 9123
                // declaration, and the Rectangle component in the published app supplies position
                // and size from Double1 to Double4. A missing rectangle leaves all four at 0,
                // which moves the label to (0, 0) with zero size. The label's own records are not
                // updated here.
                if (integer2 > 0)
                {
                    string RectangleName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => 
                    x.ProcedureID == -1 && x.CommandID == 9123 && x.ObjectID == integer2).FirstOrDefault().objectNameResolved;
                    AppComponents AppComponentsList = SharedDataStructures.AppComponentsList.FirstOrDefault(x =>
                    x.ComponentName == RectangleName && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Rectangle");
                    if (AppComponentsList != null)
                    {
                        left = Convert.ToInt32(AppComponentsList.Double1);
                        right = Convert.ToInt32(AppComponentsList.Double2);
                        width = Convert.ToInt32(AppComponentsList.Double3);
                        height = Convert.ToInt32(AppComponentsList.Double4);
                    }
                    Label getLabel = DrawControls.DrawLabelAppProcedureListBox
                    .FirstOrDefault(x => x.Tag.ToString() == labelName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                    if (getLabel != null)
                    {
                            // The value in right, read from the rectangle's Double2, is passed as
                            // the Y coordinate of the location.
                            getLabel.Location = new Point(left, right);
                            getLabel.Size = new Size(width, height);
                    }
                }
            }
            else if (property == "Enable")
            {
                Label getLabel = DrawControls.DrawLabelAppProcedureListBox
                .FirstOrDefault(x => x.Tag.ToString() == labelName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (getLabel != null)
                {
                    bool? readerValue = false;
                    // Codes 612 and 611 pick the boolean variable exactly as Visibility does, but
                    // use its BooleanValue directly. Code 21 in integer3 enables the label
                    // outright. Every other case disables it, and value's text is never consulted
                    // here.
                    if (integer2 == 612)
                    {
                        readerValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == type && x.VariableTypeInteger == 5
                        && x.AppID == SharedDataStructures.publishedApID).BooleanValue;
                    }
                    else if (integer2 == 611)
                    {
                        string VariableName_7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x =>
                        x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == integer5).FirstOrDefault().objectNameResolved;
                        readerValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7006 && x.VariableTypeInteger == 5 
                        && x.AppID == SharedDataStructures.publishedApID).BooleanValue;
                    }
                    else if(integer3 == 21)
                    {
                        readerValue = true;
                    }
                    else
                    {
                        readerValue = false;
                    }

                    // Only an exact true enables the label; false or a missing value disables it.
                    if (readerValue == true)
                    {
                        getLabel.Enabled = true;
                    }
                    else
                    {
                        getLabel.Enabled = false;
                    }
                }
            }
            else if (property == "BringToFront")
            {
                Label getLabel = DrawControls.DrawLabelAppProcedureListBox
                .FirstOrDefault(x => x.Tag.ToString() == labelName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (getLabel != null)
                {
                    // BringToFront and SendToBack change only the z-order among the controls that
                    // share the label's parent; the records are not touched.
                    getLabel.BringToFront();
                }
            }
            else if (property == "SendToBack")
            {
                Label getLabel = DrawControls.DrawLabelAppProcedureListBox
                .FirstOrDefault(x => x.Tag.ToString() == labelName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (getLabel != null)
                {
                    getLabel.SendToBack();
                }
            }
            else if (property == "On Click")
            {
                int pID = 0;
                // The called procedure comes from the procedure line whose ID is Id, in the list
                // keyed by SharedDataStructures.AppID rather than publishedApID. A missing line
                // stores 0. Only the records change in this branch.
                ProcedurelinesClass getPid = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.AppID].FirstOrDefault(x => x.ID == Id);
                if (getPid != null)
                {
                    pID = getPid.CalledProcedureID;
                }
                (from c in SharedDataStructures.AppComponentsList where c.AppID == ApplicationID && c.ComponentName == labelName select c).ToList().ForEach(c =>
                {
                    c.onClick = pID;
                });
            }
            else if (property == "Mouse Enter")
            {
                Label getLabel = DrawControls.DrawLabelAppProcedureListBox
                .FirstOrDefault(x => x.Tag.ToString() == labelName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (getLabel != null)
                {
                    (from c in SharedDataStructures.AppComponentsList where c.AppID == ApplicationID && c.ComponentName == labelName select c).ToList().ForEach(c =>
                    {
                        // The ProcedureID argument itself, not a called procedure, is stored as
                        // the mouse-enter target.
                        c.onMouseEnter = ProcedureID;
                    });
                    // Removing before adding means repeated calls do not stack extra copies of
                    // LabelMouseEnter; removing a handler that was never attached does nothing.
                    getLabel.MouseEnter -= LabelMouseEnter;
                    getLabel.MouseEnter += LabelMouseEnter;
                }
            }
            else if (property == "Mouse Leave")
            {
                Label getLabel = DrawControls.DrawLabelAppProcedureListBox
                .FirstOrDefault(x => x.Tag.ToString() == labelName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (getLabel != null)
                {
                    (from c in SharedDataStructures.AppComponentsList where c.AppID == ApplicationID && c.ComponentName == labelName select c).ToList().ForEach(c =>
                    {
                        // Mouse Leave only stores ProcedureID in onMouseLeave; no handler is wired
                        // in this branch.
                        c.onMouseLeave = ProcedureID;
                    });
                }
            }
            else if (property == "Double Click")
            {
                Label getLabel = DrawControls.DrawLabelAppProcedureListBox
                .FirstOrDefault(x => x.Tag.ToString() == labelName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (getLabel != null)
                {
                    (from c in SharedDataStructures.AppComponentsList where c.AppID == ApplicationID && c.ComponentName == labelName select c).ToList().ForEach(c =>
                    {
                        // The double-click target is stored in OnRightDoubleClick, and
                        // LabelDoubleClick is wired with the same remove-then-add pattern.
                        c.OnRightDoubleClick = ProcedureID;
                    });
                    getLabel.DoubleClick -= LabelDoubleClick;
                    getLabel.DoubleClick += LabelDoubleClick;
                }
            }
            else if (property == "DragChangeMouseCursor")
            {
                Label getLabel = DrawControls.DrawLabelAppProcedureListBox
                .FirstOrDefault(x => x.Tag.ToString() == labelName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (getLabel != null)
                {
                    (from c in SharedDataStructures.AppComponentsList where c.AppID == ApplicationID && c.ComponentName == labelName select c).ToList().ForEach(c =>
                    {
                        // The drag target goes in OnDragCall, and Label_MouseDown is wired with
                        // remove-then-add so repeats do not stack.
                        c.OnDragCall = ProcedureID;
                    });
                    getLabel.MouseDown -= Label_MouseDown;
                    getLabel.MouseDown += Label_MouseDown;
                }
            }
            else if (property == "Drag Drop")
            {
                Label getLabel = DrawControls.DrawLabelAppProcedureListBox
                .FirstOrDefault(x => x.Tag.ToString() == labelName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (getLabel != null)
                {
                    (from c in SharedDataStructures.AppComponentsList where c.AppID == ApplicationID && c.ComponentName == labelName select c).ToList().ForEach(c =>
                    {
                        // The drop target goes in OnDropCall on every record with this name.
                        c.OnDropCall = ProcedureID;
                    });
                    // AllowDrop must be true, or WinForms raises neither DragEnter nor DragDrop on
                    // the label. Both handlers are then wired with remove-then-add.
                    getLabel.AllowDrop = true;
                    getLabel.DragEnter -= Label_DragEnter;
                    getLabel.DragEnter += Label_DragEnter;
                    getLabel.DragDrop -= Label_DragDrop;
                    getLabel.DragDrop += Label_DragDrop;
                }
            }
        }
    }
}
