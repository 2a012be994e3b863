/*
 * Applies one property change from a running procedure to a rich text box, then records the new
 * value on the matching component records so later reads and redraws see it. The property name,
 * data type and value can each arrive as strings or be replaced by results from
 * SharedLogics.ControlPropoties. A string comparison on the property then picks one branch. Each
 * branch finds the live control in DrawControls.DrawRichTextboxAppProcedure by its Tag (the
 * component name) and its AccessibleName (the application id), and updates records in
 * SharedDataStructures.AppComponentsList with the same name and application id. Font values pass
 * through the shared drawLabel fields and DrawControls.fontStyle. Position and size are kept as a
 * pair of record fields, so each branch reads the stored partner value to rebuild the Point or
 * Size.
 */
using Folio.SharedDataStructure;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Folio.Win
{
    public partial class ModifyControls
    {      
        /// <summary>
        /// Most parameters are overloaded by branch: type can carry a parent name or a variable
        /// name rather than a data type, integer3 selects the cache id source or the tab-stop
        /// state, integer4 is a font object id and double3 is the fallback literal for Left, Top,
        /// Width and Height. CommandID is overwritten and never read afterwards, and Id is used
        /// only by the key-down branch.
        /// </summary>
        public void drawModifyRichTextBox(int CommandID,int ApplicationID,int CallProcedureID,int Id, SQLiteConnection localConnection,string componentName,string textBoxName, string property, string type, string value, int integer1, int integer3, int integer5, string dictionaryData, int integer2, int integer4, int objectID, double double3)
        {
            // A positive objectID replaces the caller's textBoxName with the resolved name of the
            // published application's procedure line with ProcedureID -1, command 6074 and that
            // object id. Such a line must exist, because the name is read directly from the first
            // match.
            if(objectID > 0)
            {
                CommandID = 6074;
                textBoxName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 && x.CommandID == CommandID && x.ObjectID == objectID).FirstOrDefault().objectNameResolved;
            }
            // Each lookup passes one code in its own slot and zeros in the other two, then reads
            // only the field for that slot.
            String controlProperty = SharedLogics.ControlPropoties(integer1, 0, 0).property;
            String controlPropertyDataTypeResolved = SharedLogics.ControlPropoties(0, integer2, 0).dataType;
            String controlPropertyDataValueResolved = SharedLogics.ControlPropoties(0, 0, integer3).dataValue; 
            
            // A code overrides the matching string argument only when the code is non-zero and the
            // lookup returned a name. With integer1 = 0, for example, the property string passed
            // in is used unchanged.
            if (integer1 != 0 && controlProperty != null)
            {
                property = controlProperty;
            }
            if (integer2 != 0 && controlPropertyDataTypeResolved != null)
            {
                type = controlPropertyDataTypeResolved;
            }
            if (integer3 != 0 && controlPropertyDataValueResolved != null)
            {
                value = controlPropertyDataValueResolved;
            }

            // Shared by the Left, Top, Width and Height branches. If type matches none of their
            // cases, it stays 0 and the control is moved to 0 or sized to 0 on that axis.
            Int32 propertyValue = 0;

            // Both font properties share the lookup below and differ only in whether the whole
            // control or just the selection is restyled.
            if (property == "Font" || property== "HighlightedTextFont")
            {
                int ifFontsExist = 0;
                string textSign = "";
                // A positive integer4 names the font through a procedure line with command 8001
                // and replaces the componentName argument. With 0 or less, the caller's
                // componentName is used as the font name.
                int fontID = integer4;
                if (fontID > 0)
                {
                    componentName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 && x.CommandID == 8001 && x.ObjectID == fontID).FirstOrDefault().objectNameResolved;
                    Console.WriteLine(componentName);
                }
                // The font is a component record of type "Font" in the same application. Its
                // Double1 is the size, Integer2 to Integer4 are the red, green and blue values,
                // String1 is the family name and String2 holds style letters.
                AppComponents fonts = SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == componentName && x.ComponentType == "Font" && x.AppID == ApplicationID).FirstOrDefault();

                if (fonts != null)
                {
                    // The values are copied into shared static fields, which the constructors
                    // further down read. When no font record is found, these fields keep whatever
                    // an earlier call left in them, but they are not applied because ifFontsExist
                    // stays 0.
                    SharedDataStructures.drawLabelSize = Convert.ToSingle(fonts.Double1);
                    SharedDataStructures.drawLabelR = fonts.Integer2;
                    SharedDataStructures.drawLabelG = fonts.Integer3;
                    SharedDataStructures.drawLabelB = fonts.Integer4;
                    textSign = fonts.String2;
                    SharedDataStructures.drawLabelFont = fonts.String1;

                    // Only one record is ever taken, so this counter is either 0 or 1 and works as
                    // a found flag.
                    ifFontsExist++;
                }

                // The style letters must appear in the exact order B, I, U. A value such as "UB"
                // or "BUI" matches no case and leaves DrawControls.fontStyle as an earlier call
                // set it. An empty string gives a plain style.
                if (textSign == "")
                {
                    DrawControls.fontStyle = FontStyle.Regular | FontStyle.Regular | FontStyle.Regular | FontStyle.Regular;
                }
                else if (textSign == "BIU")
                {
                    DrawControls.fontStyle = FontStyle.Bold | FontStyle.Italic | FontStyle.Underline;
                }
                else if (textSign == "BI")
                {
                    DrawControls.fontStyle = FontStyle.Bold | FontStyle.Italic;
                }
                else if (textSign == "BU")
                {
                    DrawControls.fontStyle = FontStyle.Bold | FontStyle.Underline;
                }
                else if (textSign == "IU")
                {
                    DrawControls.fontStyle = FontStyle.Italic | FontStyle.Underline;  
                }
                else if (textSign == "B")
                {
                    DrawControls.fontStyle = FontStyle.Bold;
                }
                else if (textSign == "I")
                {
                    DrawControls.fontStyle = FontStyle.Italic;
                }
                else if (textSign == "U")
                {
                    DrawControls.fontStyle = FontStyle.Underline;
                }

                // Saving the latest choice to the textbox object
                SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == textBoxName && x.ComponentType == "Textbox" && x.AppID == ApplicationID).ToList().ForEach(c => c.String2 = componentName);

                // A font is applied only when its record was found. The textbox record above has
                // already been pointed at componentName either way.
                if (ifFontsExist > 0)
                {
                    // AccessibleName is parsed with Convert.ToInt32 for every candidate, so each
                    // rich text box in the list must carry a numeric AccessibleName for the search
                    // to run.
                    var textbox = DrawControls.DrawRichTextboxAppProcedure.Where(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();

                    if (textbox != null)
                    {
                        // SelectionFont and SelectionColor restyle only the current selection, or
                        // the text typed next at the caret. The other path sets Font and ForeColor
                        // for the whole control.
                        if(property == "HighlightedTextFont")
                        {
                            // Applying highlighted font style
                            textbox.SelectionFont = new Font(SharedDataStructures.drawLabelFont, SharedDataStructures.drawLabelSize, DrawControls.fontStyle);
                            // Color.FromArgb with three arguments needs each component in the
                            // range 0 to 255, so the Integer2 to Integer4 values of the font
                            // record must stay in that range.
                            textbox.SelectionColor = Color.FromArgb(SharedDataStructures.drawLabelR, SharedDataStructures.drawLabelG, SharedDataStructures.drawLabelB);
                        }
                         else
                         {
                            // Applying font
                            textbox.Font = new Font(SharedDataStructures.drawLabelFont, SharedDataStructures.drawLabelSize, DrawControls.fontStyle);
                            textbox.ForeColor = Color.FromArgb(SharedDataStructures.drawLabelR, SharedDataStructures.drawLabelG, SharedDataStructures.drawLabelB);
                        }

                    }
                }
            }
            else if (property == "Parent")
            {
                // For this property the type argument carries the new parent's name. It is stored
                // on every record with this component name before the parent type is worked out.
                SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == textBoxName && x.AppID == ApplicationID).ToList().ForEach(c => c.ParentNameResolved = type);
                string parentComponentName = "";
                String parentComponentType = "";
                int parentComponentTypeInt = 0;
                // This reads back the value just written, so it equals type whenever a record
                // exists.
                parentComponentName = SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == textBoxName && x.AppID == ApplicationID).FirstOrDefault()?.ParentNameResolved;          
                // "Main Form" and the empty string both mean the text box sits directly on the
                // application's top-level surface rather than inside another component.
                if (!parentComponentName.Equals("Main Form") && !parentComponentName.Equals(""))
                {
                    // The parent's type is looked up by name among this application's components.
                    // When it is not found, parentComponentTypeInt stays 0 and the parent is
                    // searched for as a panel.
                    parentComponentType = SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == type && x.AppID==ApplicationID).FirstOrDefault()?.ComponentType;

                    // Only "Panel" and "Image" are distinguished. Any other parent type also
                    // leaves 0, so the parent is looked for among the panels.
                    if (parentComponentType == "Panel")
                    {
                        parentComponentTypeInt = 0;
                    }
                    else if (parentComponentType == "Image")
                    {
                        parentComponentTypeInt = 1;
                    }
                }
                // The control is looked up once and used by both placement paths below.
                var textBox = DrawControls.DrawRichTextboxAppProcedure.Where(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();
                // The top-level surface depends on mode. In coding mode (ifCoding == 1) it is
                // NewPanel; in the "Desktop" application it is LoginPanel; otherwise it is the
                // NewPanel2 entry whose Tag matches this application id.
                if (parentComponentName.Equals("Main Form") || parentComponentName.Equals(""))
                {
                    if (SharedDataStructures.ifCoding == 1)
                    {                     
                                textBox.Parent = DrawControls.NewPanel;                     
                    }
                    else if (SharedDataStructures.appName == "Desktop")
                    {
                        textBox.Parent = DrawControls.LoginPanel;
                    }
                    else
                    {
                        
                             // The loop does not stop at the first match, so if several entries
                             // carry the same application Tag, the last one becomes the parent.
                             // Null entries are skipped.
                             for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                        {
                            if (DrawControls.NewPanel2[i] != null)
                            {
                                if (DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
                                {
                                    textBox.Parent = DrawControls.NewPanel2[i];
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (parentComponentTypeInt == 0)
                    {
                        List<PictureBox> panelLabelsList;
                        // Panels are held as PictureBox lists keyed by application id and matched
                        // by Tag. When the application has no list, or no panel has that name, the
                        // text box keeps its current parent.
                        if (DrawControls.DrawPanelAppProcedureListBox.TryGetValue(ApplicationID, out panelLabelsList))
                        {
                            var panel1 = panelLabelsList.Where(x => x.Tag.ToString() == parentComponentName).FirstOrDefault();
                            if (panel1 != null)
                            {
                                textBox.Parent = panel1;
                            }
                        }
                    }
                    else if (parentComponentTypeInt == 1)
                    {
                        // Image parents come from a two-level dictionary keyed by application id,
                        // then by component name. Both keys must be present, or the indexer throws
                        // KeyNotFoundException.
                        textBox.Parent = DrawControls.DrawImageAppProcedure2[ApplicationID][parentComponentName];
                    }
                }

            }
            else if (property == "Visibility")
            {
                string visibility = "";
                // With integer2 = 612 the type argument names a variable of VariableTypeInteger 5
                // in the published application. Its BooleanValue is turned into text such as
                // "True" or "False".
                if (integer2 == 612)
                {
                    visibility = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == type && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault().BooleanValue.ToString();
                }
                else if (integer2 == 611)
                {
                   // With integer2 = 611 the variable name is taken from the published
                   // application's procedure line with command 7006 and object id integer5, and is
                   // then read the same way as above.
                   String VariableName_7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == integer5).FirstOrDefault().objectNameResolved;
                    visibility = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == VariableName_7006 && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault().BooleanValue.ToString();
                }
                else
                {
                    // With any other integer2, the value argument is used as the visibility text
                    // directly.
                    visibility = value;
                }

                var textBox = DrawControls.DrawRichTextboxAppProcedure.Where(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();
                if (textBox != null)
                {
                    // The test lower-cases the text, so "False", "FALSE" and "false" all hide the
                    // control. Any other text, including "0" or an empty string, shows it.
                    if (visibility.ToLower().Equals("false"))
                    {
                        textBox.Visible = false;
                    }
                    else
                    {
                        textBox.Visible = true;
                        // Showing the control also moves keyboard focus to it.
                        textBox.Focus();
                    }
                }

                // The visibility text is kept in String4 of every matching record, even when no
                // live control was found.
                var textboxObject = SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == textBoxName && x.AppID == ApplicationID).ToList();
                textboxObject.ForEach(c => c.String4 = visibility);
            }
            else if (property == "Text")
            {
                string readerValue = "";
                // "cacheLocalImage" fills the box from stored rich text content identified by a
                // file id, instead of setting plain text.
                if (type == "cacheLocalImage")
                {
                    string FileLocation;
                    string tableNumber = null;
                    string commandSequel;
                    MemoryStream downloadedImage;

                    SQLiteDataReader reader;

                    int cacheID = 0;

                    // The file id comes from a variable named by value when integer3 is 61, or
                    // from SharedLogics.getReaderValue(value, 0) when it is 99. A string variable
                    // holds the id as text and is parsed; for example, "42" becomes 42. Any other
                    // integer3 leaves cacheID at 0 and nothing is loaded.
                    if (integer3 == 61)
                    {
                        if (SharedDataStructures.AppVariablesList.Where(x => x.VariableName == value).FirstOrDefault().VariableType.ToLower() == "string")
                        {
                            cacheID = Convert.ToInt32(SharedDataStructures.AppVariablesList.Where(x => x.VariableName == value).FirstOrDefault().StringValue);
                        }
                        else
                        {
                            cacheID = Convert.ToInt32(SharedDataStructures.AppVariablesList.Where(x => x.VariableName == value).FirstOrDefault().IntegerValue);
                        }
                    }else if (integer3 == 99)
                    {
                        cacheID = Convert.ToInt32(SharedLogics.getReaderValue(value,0));
                    }

                    if (cacheID > 0)
                    {
                        // The per-user cache table is found by name in FileCache. Its Integer1
                        // column gives the table number used to build the table name.
                        string tableName = "File System";

                        // Select appropriate table
                        commandSequel = "select Integer1 from FileCache where AppID = 2000 and FileName=\"" + tableName + "\" and FileType ='table'; ";
                        try
                        {
                            reader = new SQLiteCommand(commandSequel, localConnection).ExecuteReader();
                            // If several rows match, the last one read decides the table number.
                            while (reader.Read())
                            {
                                tableNumber = Convert.ToString(reader["Integer1"]);
                            }
                            // A found number n becomes "table" + n, for example 7 gives "table7".
                            // No row gives "0".
                            if (tableNumber != null)
                            {
                                tableNumber = "table" + tableNumber;
                            }
                            else
                            {
                                tableNumber = "0";
                            }
                        }
                        catch
                        {
                        }

                        // Both outputs start as null so that a missing row, or a null column,
                        // sends control to the download path below.
                        FileLocation = null;
                        byte[] byteArray2 = null;

                        // Check if cache exists
                        commandSequel = "select FileLocation,FileContents from " + tableNumber + " where FileID = @fileID and UserID = @userID; ";

                        // The file id and user id are bound as parameters. The table name is
                        // concatenated into the text because SQL parameters cannot stand for table
                        // names.
                        SQLiteCommand cacheCommand = new SQLiteCommand(commandSequel, localConnection);
                        cacheCommand.Parameters.AddWithValue("@fileID", cacheID);
                        cacheCommand.Parameters.AddWithValue("@userID", SharedDataStructures.user_id);
                        reader = cacheCommand.ExecuteReader();
                        // Null columns are skipped, and if several rows match, the last non-null
                        // value read wins for each column.
                        while (reader.Read())
                        {
                            if (!reader.IsDBNull(reader.GetOrdinal("FileLocation")))
                            {
                                FileLocation = Convert.ToString(reader["FileLocation"]);
                            }
                            if (!reader.IsDBNull(reader.GetOrdinal("FileContents")))
                            {
                                byteArray2 = (byte[])reader["FileContents"];
                            }
                        }

                        // Cached bytes are used only when both the location and the contents are
                        // present. Otherwise the file is downloaded again, which is the only path
                        // that refreshes the cache.
                        if (byteArray2 != null && FileLocation != null)
                        {
                            try
                            {
                                // LoadFile with RichTextBoxStreamType.RichText expects RTF data.
                                // Content in another format, or a missing control, ends in the
                                // empty catch and the box is left unchanged.
                                MemoryStream assetImage2 = new MemoryStream(byteArray2);
                                var textBox = DrawControls.DrawRichTextboxAppProcedure.Where(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();
                                textBox.LoadFile(assetImage2, RichTextBoxStreamType.RichText);
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            downloadedImage = null;
                            // The file is fetched from the personal file container at
                            // FileLocation. FileLocation is still null when the cache query found
                            // no row.
                            downloadedImage = SharedLogics.DownloadFromStreamDecryptedAsync(SharedDataStructures.Azure_PersonalFileContainer, FileLocation, false);

                            var textBox = DrawControls.DrawRichTextboxAppProcedure.Where(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();
                            textBox.LoadFile(downloadedImage, RichTextBoxStreamType.RichText);

                            // Open a thread for Cache Checking
                            Thread cacheThread;
                            // The same downloaded stream is handed to cacheImage together with its
                            // length. This stores the content in the table chosen above, so the
                            // next call can load it from the local database.
                            cacheThread = new Thread(() =>
                            {
                                sharedLogics.cacheImage(tableNumber, FileLocation, downloadedImage, downloadedImage.Length);
                            });

                            // The thread is started and not joined, so the method returns while
                            // caching may still be running.
                            cacheThread.Start();
                        }  
                    }
                   
                }
                else
                {
                    // Each source below fills readerValue. Any type or value not handled leaves it
                    // as the empty string, which then clears the box.
                    if (type == "Literal Value")
                    {
                        readerValue = value;
                    }
                    else if (type == "Variable Value")
                    {
                        // The variable is looked up by name within this application. String
                        // variables give StringValue, and any other type gives IntegerValue as
                        // text, for example 15 gives "15".
                        if (SharedDataStructures.AppVariablesList.Where(x => x.VariableName == value && x.AppID == ApplicationID).FirstOrDefault().VariableType.ToLower() == "string")
                        {
                            readerValue = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == value && x.AppID == ApplicationID).FirstOrDefault().StringValue;
                        }
                        else
                        {
                            readerValue = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == value && x.AppID == ApplicationID).FirstOrDefault().IntegerValue.ToString();
                        }
                    }
                    else if (type == "System Variable")
                    {
                        // ScreenWidth and ScreenHeight report the size of the same top-level
                        // surface that the Parent branch uses for this mode. Other names leave the
                        // text empty.
                        if (SharedDataStructures.ifCoding == 1)
                        {
                            if (value == "ScreenWidth")
                            {
                                readerValue = DrawControls.NewPanel.Width.ToString();
                            }
                            else if (value == "ScreenHeight")
                            {
                                readerValue = DrawControls.NewPanel.Height.ToString();
                            }
                        }
                        else
                        {
                            if (SharedDataStructures.appName == "Desktop")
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
                                // As in the Parent branch, the last NewPanel2 entry whose Tag
                                // matches the application id supplies the size.
                                for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                                {
                                    if (DrawControls.NewPanel2[i] != null)
                                    {
                                        if (DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
                                        {
                                            if (value == "ScreenWidth")
                                            {
                                                readerValue = DrawControls.NewPanel2[i].Width.ToString();
                                            }
                                            else if (value == "ScreenHeight")
                                            {
                                                readerValue = DrawControls.NewPanel2[i].Height.ToString();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (type == "Reader")
                    {
                        try
                        {
                            List<Object> list2;
                            // hashTable holds the current row for each reader query, selected by
                            // readerQueryPointer, and dictionary maps a column name to its
                            // position in that row. A name not in the dictionary leaves the text
                            // empty.
                            list2 = SharedDataStructures.hashTable[SharedDataStructures.readerQueryPointer];
                            int position = 0;
                            if (SharedDataStructures.dictionary.TryGetValue(value, out position))
                            {
                                readerValue = list2.ElementAt(position).ToString();
                            }
                        }
                        catch
                        {
                            // Any failure in the lookup, such as a missing query key or a position
                            // past the end of the row, clears the text instead of stopping the
                            // procedure.
                            readerValue = "";
                        }
                    }
                    // Only the live control's Text is replaced here. The record update that
                    // follows runs even when the control was not found.
                    var textBox = DrawControls.DrawRichTextboxAppProcedure.Where(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();
                    if (textBox != null)
                    {
                        textBox.Text = readerValue;
                    }

                    // Saving the latest choice to the textbox object
                    SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == textBoxName && x.AppID == ApplicationID).ToList().ForEach(c => c.String3 = readerValue);
                }
            }
            else if (property == "Left")
            {
                // A literal value must be a whole-number string, because Int32.Parse rejects text
                // such as "12.5". A null value falls back to double3, which Convert.ToInt32 rounds
                // half to even, so 2.5 becomes 2 and 3.5 becomes 4.
                if (type == "Literal Value")
                {
                    if (value == null)
                    {
                        propertyValue = Convert.ToInt32(double3);
                    }
                    else
                    {
                        propertyValue = Int32.Parse(value);
                    }
                }
                else if (type == "Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.Where(x => x.VariableName == value && x.AppID == ApplicationID).FirstOrDefault().IntegerValue);
                }
                else if (type == "Integer Variable Value")
                {
                    // With the null-conditional read, a missing variable converts to 0 instead of
                    // stopping the procedure.
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.Where(x => x.VariableName == value && x.AppID == ApplicationID).FirstOrDefault()?.IntegerValue);
                }
                else if (type == "System Variable")
                {
                    // Screen sizes come from the same mode-dependent surface as in the Text
                    // branch, so a text box can be aligned to the width or height of its host.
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
                    else
                    {
                        if (SharedDataStructures.appName == "Desktop")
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
                                    if (DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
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
                }


                // Left is stored in Double1 of every matching record. Top (Double2), Width
                // (Double3) and Height (Double4) use the other fields of the same set.
                var textboxObject = SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == textBoxName && x.AppID == ApplicationID).ToList();
                textboxObject.ForEach(c => c.Double1 = propertyValue);

                int y = 0;
                // The stored top is read back so that moving horizontally keeps the vertical
                // position. A missing record gives 0.
                y = Convert.ToInt32(SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == textBoxName && x.AppID == ApplicationID).FirstOrDefault()?.Double2);
                var textBox = DrawControls.DrawRichTextboxAppProcedure.Where(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();
                if (textBox != null)
                {
                    // For example, Left 120 with a stored Double2 of 40 places the box at (120,
                    // 40).
                    textBox.Location = new Point(propertyValue, y);
                }
            }
            else if (property == "Top")
            {
                if (type == "Literal Value")
                {
                    if (value == null)
                    {
                        propertyValue = Convert.ToInt32(double3);
                    }
                    else
                    {
                        propertyValue = Int32.Parse(value);
                    }
                }
                else if (type == "Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.Where(x => x.VariableName == value && x.AppID == ApplicationID).FirstOrDefault().IntegerValue);
                }
                else if (type == "Integer Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.Where(x => x.VariableName == value && x.AppID == ApplicationID).FirstOrDefault()?.IntegerValue);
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
                    else
                    {
                        if (SharedDataStructures.appName == "Desktop")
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
                                    if (DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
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
                }
                // Top mirrors Left: it stores into Double2 and rebuilds the location with the
                // stored Double1 as the horizontal coordinate.
                int x = 0;
                SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == textBoxName && x.AppID == ApplicationID).ToList().ForEach(c => c.Double2 = propertyValue);

                   // A missing record gives 0, which moves the box to the left edge of its parent.
                   x = Convert.ToInt32(SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == textBoxName && x.AppID == ApplicationID).FirstOrDefault()?.Double1);
                var textBox = DrawControls.DrawRichTextboxAppProcedure.Where(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();
                if (textBox != null)
                {
                    textBox.Location = new Point(x, propertyValue);
                }
            }
            else if (property == "Width")
            {
                if (type == "Literal Value")
                {
                    if (value == null)
                    {
                        propertyValue = Convert.ToInt32(double3);
                    }
                    else
                    {
                        propertyValue = Int32.Parse(value);
                    }
                }
                else if (type == "Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.Where(x => x.VariableName == value && x.AppID == ApplicationID).FirstOrDefault().IntegerValue);
                }
                else if (type == "Integer Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.Where(x => x.VariableName == value && x.AppID == ApplicationID).FirstOrDefault()?.IntegerValue);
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
                    else
                    {
                        if (SharedDataStructures.appName == "Desktop")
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
                                    if (DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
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
                }

                // Width writes Double3 and keeps the stored height from Double4. For example,
                // width 300 with a stored height of 80 gives a 300 by 80 box.
                int y = 0;
                SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == textBoxName && x.AppID == ApplicationID).ToList().ForEach(c => c.Double3 = propertyValue);

                // A record with no stored height gives 0, which collapses the box vertically until
                // Height is set.
                y = Convert.ToInt32(SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == textBoxName && x.AppID == ApplicationID).FirstOrDefault()?.Double4);
                var textBox = DrawControls.DrawRichTextboxAppProcedure.Where(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();
                if (textBox != null)
                {
                    textBox.Size = new Size(propertyValue, y);
                }
            }
            else if (property == "Height")
            {
                if (type == "Literal Value")
                {
                    if (value == null)
                    {
                        propertyValue = Convert.ToInt32(double3);
                    }
                    else
                    {
                        propertyValue = Int32.Parse(value);
                    }
                }
                else if (type == "Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.Where(x => x.VariableName == value && x.AppID == ApplicationID).FirstOrDefault().IntegerValue);
                }
                else if (type == "Integer Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.Where(x => x.VariableName == value && x.AppID == ApplicationID).FirstOrDefault()?.IntegerValue);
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
                    else
                    {
                        if (SharedDataStructures.appName=="Desktop")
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
                                    if (DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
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
                }
                // Height writes Double4 and keeps the stored width from Double3, mirroring the
                // Width branch.
                Int32 width = 0;
                SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == textBoxName && x.AppID == ApplicationID).ToList().ForEach(c => c.Double4 = propertyValue);

                width = Convert.ToInt32(SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == textBoxName && x.AppID == ApplicationID).FirstOrDefault()?.Double3);
                var textBox = DrawControls.DrawRichTextboxAppProcedure.Where(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();
                if (textBox != null)
                {
                    textBox.Size = new Size(width, propertyValue);
                }
            }
            else if (property == "Mouse Enter")
            {
                var textBox = DrawControls.DrawRichTextboxAppProcedure.Where(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();
                if (textBox != null)
                {
                    // The procedure to run is kept on the record, so the shared handler can find
                    // it for this control. Removing the handler before adding it keeps exactly one
                    // subscription when the property is set more than once.
                    SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == textBoxName).ToList().ForEach(c => c.onMouseEnter = CallProcedureID);
                    textBox.MouseEnter -= new EventHandler(TextBoxMouseEnter);
                    textBox.MouseEnter += new EventHandler(TextBoxMouseEnter);
                }
            }
            else if (property == "On KeyDown")
            {
                int CalledProcedureID = 0;
                int keyValue = 0;
                // The handler details come from the procedure line with this Id in the dictionary
                // for SharedDataStructures.AppID, not the published application id used elsewhere
                // in this method.
                ProcedurelinesClass procedureLines = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.AppID].Where(x => x.ID == Id).FirstOrDefault();                          
                CalledProcedureID = procedureLines.CalledProcedureID; 
                keyValue = procedureLines.Integer2;
                String variableVal = procedureLines.String2;
                // A non-zero key code registers a procedure for that key alone in
                // OnKeyDownKeyValuePair, replacing any earlier entry for the same key.
                if (keyValue != 0)
                {
                    var textboxObject = SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == textBoxName).FirstOrDefault();
                    // Only the first matching record is checked and added to. When the key already
                    // exists there, every matching record that holds the key is updated.
                    if (!textboxObject.OnKeyDownKeyValuePair.ContainsKey(keyValue))
                    {
                        textboxObject.OnKeyDownKeyValuePair.Add(keyValue, CalledProcedureID);
                    }
                    else
                    {
                        SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == textBoxName).ToList().ForEach(c => c.OnKeyDownKeyValuePair[keyValue] = CalledProcedureID);
                    }
                }
                else
                {
                    // Key code 0 sets the procedure for any key press. The String2 value from the
                    // procedure line goes into the record's String2, which the Font branch also
                    // uses to store a font name on "Textbox" records.
                    SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == textBoxName).ToList().ForEach(c => {
                        c.OnKeyDown = CalledProcedureID;
                     c.String2 = variableVal; });
                }
            }
            else if (property == "Tab Stop")
            {
                var textBox = DrawControls.DrawRichTextboxAppProcedure.Where(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();
                if (textBox != null)
                {
                    // Only integer3 = 20 turns tab stopping off. Every other value, including 0,
                    // turns it on.
                    if (integer3 == 20)
                        textBox.TabStop = false;
                    else
                        textBox.TabStop = true;
                }
            }
            else if (property == "Active Control")
            {
                var textBox = DrawControls.DrawRichTextboxAppProcedure.Where(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();
                if (textBox != null)
                {
                    // Select makes the control the active one in its container, and Focus then
                    // gives it keyboard input.
                    textBox.Select();
                    textBox.Focus();
                }
            }
            else if (property == "On Enter")
            {
                var textBox = DrawControls.DrawRichTextboxAppProcedure.Where(x => x.Tag.ToString() == textBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault();
                if (textBox != null)
                {
                    // Like Mouse Enter, the procedure id is stored on the record and the handler
                    // is removed before it is re-added, so repeated calls do not run the procedure
                    // more than once per entry.
                    SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == textBoxName).ToList().ForEach(c => c.onEnter = CallProcedureID);
                    textBox.Enter -= new EventHandler(TextBoxOnEnter);
                    textBox.Enter += new EventHandler(TextBoxOnEnter);
                }
            }
        }
    }
}
