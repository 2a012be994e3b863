/*
 * Applies one named property change to a CustomBitmapListbox that DrawControls has already drawn,
 * and copies most of the changes into the matching AppComponents records. drawModifyCustomListbox
 * first settles the list box name, then lets the codes integer1, integer2 and integer3 replace the
 * property, data type and value through SharedLogics.ControlPropoties. It then branches on the
 * property string. Each branch works out a value from a literal, an app variable, a reader row, a
 * panel size or a database query, finds the control and sets it. All shared state is static in
 * SharedDataStructures and DrawControls, so controls, procedure lines and variables must be loaded
 * before the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data.SQLite;
using MySql.Data.MySqlClient;
using Folio.SharedDataStructure;
using Folio.Win.CustomControls;
using Bitmap = System.Drawing.Bitmap;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using FontStyle = System.Drawing.FontStyle;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using SolidBrush = System.Drawing.SolidBrush;


namespace Folio.Win
{
    public partial class ModifyControls
    {

        /// <summary>
        /// Applies the change named by property to the list box and returns nothing; a property
        /// string that matches no branch changes nothing. The value argument serves as a literal, a
        /// variable name, a query name or a column name, depending on the branch. Type names the
        /// variable or column for some sources. integer4 and integer5 carry object ids or literal
        /// integers that the branches resolve, and double1 to double3 feed query and function
        /// lookups. calledProcedureID and CallProcedureID are stored as event targets, and
        /// exceptionId is handed on when a branch fails.
        /// </summary>
        public void drawModifyCustomListbox(int CommandID, int ApplicationID, int CallProcedureID, int Id, System.Data.SQLite.SQLiteConnection localConnection, string componentName, string listBoxName, string property, string Type, string value, int integer1, int integer2, int integer3, int integer4, int integer5, string dictionaryData, int calledProcedureID, int objectID, double double1, double double2, double double3, int exceptionId)
        {

            // When objectID is positive, the caller's listBoxName is replaced with
            // objectNameResolved from the published app's procedure line that has ProcedureID -1,
            // the adjusted CommandID and this ObjectID. Otherwise the name passed in is used
            // unchanged.
            if (objectID > 0)
            {
                // CommandID 6031 is looked up as 6019, so a call made with either command id finds
                // the same procedure line for the same objectID.
                if (CommandID == 6031)
                {
                    CommandID = 6019;
                }
                // A matching line is required. FirstOrDefault returns null when nothing matches,
                // and reading objectNameResolved from that null throws NullReferenceException
                // before any branch runs.
                listBoxName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == CommandID && x.ObjectID == objectID).objectNameResolved;
                Console.WriteLine(listBoxName);
            }

            // Each of the three ControlPropoties calls passes a single nonzero code and reads only
            // the field that belongs to it. Property, data type and value are therefore resolved
            // independently of each other.
            string dataProperty = SharedLogics.ControlPropoties(integer1, 0, 0).property;
            string datadataType = SharedLogics.ControlPropoties(0, integer2, 0).dataType;
            string datavalue = SharedLogics.ControlPropoties(0, 0, integer3).dataValue;

            // propertytype stays null unless integer2 resolves to a data type. With null, none of
            // the source branches below match, and each property keeps its default: "" for the
            // text branches and 0 for propertyValue.
            string propertytype = null;
            // An override needs both a nonzero code and a non-null lookup result. For example,
            // integer1 = 0 keeps the caller's property string even if ControlPropoties would
            // return a name for 0.
            if (integer1 != 0 && dataProperty != null)
            {
                property = dataProperty;
            }

            if (integer2 != 0 && datadataType != null)
            {
                propertytype = datadataType;
            }

            if (integer3 != 0 && datavalue != null)
            {
                value = datavalue;
            }

            // The integer result shared by the Selected Index, Left, Top, Width and Height
            // branches. It stays 0 when no source branch for the data type matches.
            int propertyValue = 0;
            // Both font properties follow the same path and write ForeColor and DrawTextFont on
            // the control. "Highlighted Item Font" is not given a separate target here.
            if (property == "Font" || property == "Highlighted Item Font")
            {

                int count = 0;
                string strFontColor = "";
                // integer4 is the object id of the font. When it is not positive, the
                // componentName argument already names the font component.
                int fontID = integer4;
                int intICetrl = 0;

                if (fontID > 0)
                {

                    // The font name comes from the published app's procedure line with CommandID
                    // 8001 and this font id. A matching line is required for the property read to
                    // succeed.
                    componentName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 8001 && x.ObjectID == fontID).objectNameResolved;
                    Console.WriteLine(componentName);
                }

                int componetID = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == componentName && x.AppID == ApplicationID)?.Integer1);
                // The font component's fields carry its settings: Double1 is the size, Integer1 is
                // the key into fontNameDictionary, Integer2 to Integer4 are red, green and blue,
                // String2 is the style code and String1 is the family name. The size, colour and
                // family are stored in the static SharedDataStructures.drawLabel fields, which
                // replaces whatever the previous call left there.
                AppComponents font = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == componentName && x.AppID == ApplicationID);
                if (font != null)
                {
                    SharedDataStructures.drawLabelSize = Convert.ToSingle(font.Double1);
                    intICetrl = font.Integer1;
                    SharedDataStructures.drawLabelR = font.Integer2;
                    SharedDataStructures.drawLabelG = font.Integer3;
                    SharedDataStructures.drawLabelB = font.Integer4;
                    strFontColor = font.String2;
                    SharedDataStructures.drawLabelFont = font.String1;

                    // count becomes 1 only when a font component was found. The control is updated
                    // only in that case, so a missing font leaves the list box as it was.
                    count = count + 1;
                    // When fontNameDictionary has any entries, the family name is taken from it by
                    // Integer1 and String1 is ignored. The indexer throws KeyNotFoundException if
                    // Integer1 is not a key.
                    if (SharedDataStructures.fontNameDictionary.Count > 0)
                    {
                        SharedDataStructures.drawLabelFont = SharedDataStructures.fontNameDictionary[intICetrl];
                    }

                }
                if (strFontColor == "")
                {
                    DrawControls.fontStyle = FontStyle.Regular;
                }
                else if (strFontColor == "BIU")
                {
                    DrawControls.fontStyle = FontStyle.Italic | FontStyle.Bold | FontStyle.Underline;
                }
                else if (strFontColor == "BI")
                {
                    DrawControls.fontStyle = FontStyle.Italic | FontStyle.Bold;
                }
                else if (strFontColor == "BU")
                {
                    DrawControls.fontStyle = FontStyle.Underline | FontStyle.Bold;
                }
                else if (strFontColor == "IU")
                {
                    DrawControls.fontStyle = FontStyle.Underline | FontStyle.Italic;
                }
                else if (strFontColor == "B")
                {
                    DrawControls.fontStyle = FontStyle.Bold;
                }
                else if (strFontColor == "I")
                {
                    DrawControls.fontStyle = FontStyle.Italic;
                }
                else if (strFontColor == "U")
                {
                    DrawControls.fontStyle = FontStyle.Underline;
                }
                // Records the font component name in String2 of every record for this list box.
                // The == comparison is case-sensitive, so only records whose ComponentType is
                // exactly "ListBox" are updated.
                SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == listBoxName && x.ComponentType == "ListBox" && x.AppID == ApplicationID).ToList().ForEach(c => c.String2 = componentName);
                if (count > 0)
                {
                    // Every branch finds its control the same way: the first control in
                    // DrawControls.DrawListboxAppProcedureListBox whose Tag text equals
                    // listBoxName and whose AccessibleName parses to ApplicationID. The Tag is
                    // tested first, so AccessibleName is parsed only for controls with a matching
                    // Tag. Every control that is scanned must have a non-null Tag.
                    CustomBitmapListbox comboboxValue = DrawControls.DrawListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == listBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                    if (comboboxValue != null)
                    {
                        // Color.FromArgb with three arguments takes red, green and blue and throws
                        // ArgumentException outside 0..255. The float size comes from Double1, so
                        // 12.0 becomes 12f, and a new Font is built on every call.
                        comboboxValue.ForeColor = System.Drawing.Color.FromArgb(SharedDataStructures.drawLabelR, SharedDataStructures.drawLabelG, SharedDataStructures.drawLabelB);
                        comboboxValue.DrawTextFont = new Font(SharedDataStructures.drawLabelFont, SharedDataStructures.drawLabelSize, DrawControls.fontStyle);
                    }
                }

            }
            else if (property == "Highlight Color")
            {

                // integer2 selects the source of the highlight. 1 reads a colour from a procedure
                // line and 3 reads a bitmap variable; any other value does nothing.
                if (integer2 == 1)
                {
                    try
                    {

                        // The same procedure line, CommandID 9050 with ObjectID integer3, is
                        // searched four times to read Double2 to Double5. The try block covers a
                        // missing line as well as any colour component outside 0..255.
                        double red = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == integer3).Double2;
                        double green = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == integer3).Double3;
                        double blue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == integer3).Double4;
                        double alpah = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == integer3).Double5;
                        CustomBitmapListbox listbox = DrawControls.DrawListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == listBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                        if (listbox != null)
                        {
                            // Each double is truncated by the cast, so 127.9 becomes 127.
                            // ItemTransBrush is replaced only when the control exists.
                            listbox.ItemTransBrush = new SolidBrush(Color.FromArgb((int)red, (int)green, (int)blue, (int)alpah));
                        }

                    }
                    catch
                    {

                        // On any exception, exceptionId is passed to queueProcedureLines2 and the
                        // control keeps its old brush.
                        BaseCoreCtlr.CoreCtrl.queueProcedureLines2(exceptionId, 0, 0);
                    }
                }

                else if (integer2 == 3)//Bitmap
                {
                    Bitmap bitmapImage = null;
                    if (integer3 > 0)
                    {
                        // The bitmap's name comes from the published app's procedure line with
                        // CommandID 9100. The variable is then looked up in the published app,
                        // while the control is looked up by ApplicationID.
                        string bitmapName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == integer3).objectNameResolved;

                        bitmapImage = (Bitmap?)SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == bitmapName && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID)?.ImageBitmap;

                    }
                    CustomBitmapListbox customlistbox = DrawControls.DrawListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == listBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                    // A missing bitmap, or an integer3 that is not positive, leaves the control's
                    // current HighLightBitmap in place rather than clearing it.
                    if (customlistbox != null && bitmapImage != null)
                    {
                        customlistbox.HighLightBitmap = bitmapImage;
                    }
                }
            }

            else if (property == "Highlighted Item Color")
            {
                // This follows the colour path of Highlight Color and has the same failure
                // handling, but the brush goes to DrawHighLightFontColor. Only integer2 == 1 is
                // handled here.
                if (integer2 == 1)
                {
                    try
                    {
                        double red = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == integer3).Double2;
                        double green = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == integer3).Double3;
                        double blue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == integer3).Double4;
                        double alpah = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == integer3).Double5;

                        CustomBitmapListbox listbox = DrawControls.DrawListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == listBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                        if (listbox != null)
                        {
                            listbox.DrawHighLightFontColor = new SolidBrush(Color.FromArgb((int)red, (int)green, (int)blue, (int)alpah));
                        }
                    }
                    catch
                    {
                        BaseCoreCtlr.CoreCtrl.queueProcedureLines2(exceptionId, 0, 0);
                    }
                }
            }

            else if (property == "Add Item")
            {

                // readerValue starts as "", so a data type with no source branch below adds an
                // empty item. It is nullable because the lookups that use ?. and the function
                // calls can return null, which is handled after the source branches.
                string? readerValue = "";
                if (propertytype == "Literal Value")
                {
                    readerValue = value;
                }
                else if (propertytype == "Variable Value")//200
                {
                    // The variable is looked up in ApplicationID and must exist. Its type is
                    // lowercased before the comparison, so "String" counts as a string. Any other
                    // type is converted from IntegerValue, so 42 becomes "42".
                    if (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).VariableType.ToLower() == "string")
                    {
                        readerValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).StringValue;

                    }
                    else
                    {
                        readerValue = Convert.ToString(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).IntegerValue);

                    }
                }
                else if (propertytype == "String Variable Value")
                {
                    // Unlike Variable Value, this reads from the published app and uses ?., so a
                    // missing variable gives null and leads to the exceptionId path below instead
                    // of an exception.
                    readerValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == SharedDataStructures.publishedApID)?.StringValue;

                }
                else if (propertytype == "String Variable By ID")
                {

                    // integer4 is a variable object id. Its name is the objectNameResolved of the
                    // CommandID 7005 line, and the string variable with that name must exist in
                    // the published app.
                    string VariableName_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == integer4).objectNameResolved;

                    readerValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7005 && x.AppID == SharedDataStructures.publishedApID).StringValue;
                }

                else if (propertytype == "System Variable")//551
                {
                    // Uses the primary screen's bounds in pixels. A value other than the two names
                    // leaves readerValue as "".
                    if (value == "ScreenWidth")
                    {
                        readerValue = Convert.ToString(Screen.PrimaryScreen.Bounds.Width);

                    }
                    else if (value == "ScreenHeight")
                    {
                        readerValue = Convert.ToString(Screen.PrimaryScreen.Bounds.Height);

                    }
                }
                else if (propertytype == "Reader")//599
                {
                    try
                    {
                        // The current row is the List<object> that hashTable, cast to
                        // Dictionary<int, List<object>>, holds at key readerQueryPointer.
                        // SharedDataStructures.dictionary maps column names to positions in that
                        // row. For example, if dictionary["Name"] is 2, the third element is read.
                        var temp99 = ((Dictionary<int, List<object>>)SharedDataStructures.hashTable)[SharedDataStructures.readerQueryPointer];
                        var counter = 0;
                        // A column name not in the dictionary leaves readerValue as "". Any failed
                        // cast, missing key or out-of-range position falls into the catch, which
                        // also sets "".
                        if (SharedDataStructures.dictionary.TryGetValue(value, out counter))
                        {
                            readerValue = Convert.ToString(((IEnumerable<object>)temp99).ElementAt(counter));
                        }
                    }
                    catch
                    {
                        readerValue = "";
                    }


                }
                else if (propertytype == "ExecutedQuery")//608
                {
                    // A positive double1 replaces value with the query name from the CommandID
                    // 1117 line. ObjectID is compared as a double, so double1 = 5.0 matches
                    // ObjectID 5.
                    if (double1 > 0)
                    {
                        value = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 1117 && x.ObjectID == double1).objectNameResolved;
                    }

                    // The value comes from SharedLogics.getExecutedQueryReaderValue, given the
                    // query name and the column named by Type.
                    readerValue = SharedLogics.getExecutedQueryReaderValue(value, Type);

                }
                else if (propertytype == "String Function")
                {

                    {
                    }
                }
                else if (propertytype == "Varchar")
                {
                    // Passes integer4, the three doubles, value and Type to functions_String and
                    // takes its string result.
                    readerValue = BaseCoreCtlr.CoreCtrl.functions_String(integer4, 0, 0, null, double1, double2, double3, 0, value, Type, null, null, null, 0);
                }
                Console.WriteLine(readerValue);

                // The value is stored in String1 of the records whose ComponentType is exactly
                // "Listbox". This happens before the null check, so a null result is stored there
                // too.
                SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == listBoxName && x.ComponentType == "Listbox").ToList().ForEach(c => c.String1 = readerValue);
                CustomBitmapListbox? bitMap = DrawControls.DrawListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == listBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (bitMap != null)
                {
                    if (readerValue != null)
                    {
                        // Each item is appended with AddText. The second argument is 0 in every
                        // call in this method.
                        bitMap.AddText(readerValue, 0);
                    }
                    else
                    {
                        // A null readerValue adds nothing. Instead, exceptionId is passed to
                        // queueProcedureLines2, but only when the control was found.
                        BaseCoreCtlr.CoreCtrl.queueProcedureLines2(exceptionId, 0, 0);
                    }
                }
            }
            else if (property == "Remove Item")
            {

                // Fewer sources are handled than for Add Item. Any other data type leaves
                // readerValue as "", and that empty text is what DeleteItem receives.
                string readerValue = "";
                if (propertytype == "Literal Value")
                {
                    readerValue = value;
                }
                else if (propertytype == "Variable Value")//200
                {
                    // Like Add Item, the variable must exist in ApplicationID. A type other than
                    // string is converted from IntegerValue.
                    if (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).VariableType.ToLower() == "string")
                    {
                        readerValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).StringValue;

                    }
                    else
                    {
                        readerValue = Convert.ToString(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).IntegerValue);

                    }
                }
                else if (propertytype == "System Variable")//551
                {
                    if (value == "ScreenWidth")
                    {
                        readerValue = Convert.ToString(Screen.PrimaryScreen.Bounds.Width);

                    }
                    else if (value == "ScreenHeight")
                    {
                        readerValue = Convert.ToString(Screen.PrimaryScreen.Bounds.Height);

                    }
                }
                else if (propertytype == "Reader")//599
                {
                    try
                    {
                        // Reads the current reader row in the same way as the Add Item Reader
                        // source, and catches every failure as "".
                        var temp99 = ((Dictionary<int, List<object>>)SharedDataStructures.hashTable)[SharedDataStructures.readerQueryPointer];
                        var counter = 0;
                        if (SharedDataStructures.dictionary.TryGetValue(value, out counter))
                        {
                            readerValue = Convert.ToString(((IEnumerable<object>)temp99).ElementAt(counter));
                        }
                    }
                    catch
                    {
                        readerValue = "";
                    }
                }
                CustomBitmapListbox? bitMap = DrawControls.DrawListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == listBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (bitMap != null)
                {
                    // Which item is removed for a given text is decided inside
                    // CustomBitmapListbox.DeleteItem. No AppComponents record is updated for a
                    // removal.
                    bitMap.DeleteItem(readerValue);
                }

            }

            else if (property == "Clear")
            {
                CustomBitmapListbox? bitMap = DrawControls.DrawListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == listBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (bitMap != null)
                {
                    // ClearList empties the items. ResetText then returns the control's Text to
                    // its default, so no earlier selection text is left behind.
                    bitMap.ClearList();
                    bitMap.ResetText();
                }
            }

            else if (property == "Fill Listbox")
            {

                // A missing list box skips the Reader source before its query runs. The List
                // source does not check bitMap and throws NullReferenceException on the first AddText.
                CustomBitmapListbox? bitMap = DrawControls.DrawListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == listBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                // value serves twice: as the base of the reader component name and as the column
                // read from each row. For example, value "City" uses the reader "CityReader" and
                // adds reader["City"] for each row.
                if (bitMap != null && propertytype == "Reader")
                {

                    var query = "";
                    var dcPro = "";
                    var querfrom = value + "Reader";
                    int fromType = 0;
                    // The reader component is the "Reader" in appDomainID named querfrom. With none
                    // found, query stays "" and fromType 0 runs an empty SQLite command.
                    AppComponents readerSql = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentType == "Reader" && x.ComponentName == querfrom && x.AppID == SharedDataStructures.appDomainID);

                    if (readerSql != null)
                    {
                        // String2 holds the query text and Integer1 holds the source kind. For
                        // kind 3, ParentNameResolved supplies the connection string.
                        query = readerSql.String2;
                        var temp = readerSql.String3;
                        fromType = readerSql.Integer1;
                        if (fromType == 2)
                        {
                            var temp2 = readerSql.String4;
                        }
                        if (fromType == 3)
                        {
                            dcPro = readerSql.ParentNameResolved;
                        }

                    }

                    // Kind 0 runs on localConnection, which this method never opens, so the caller
                    // must pass an open connection. Each '' pair becomes a double quote, so SELECT
                    // ''Name'' is sent as SELECT "Name".
                    if (fromType == 0)
                    {
                        Console.WriteLine(query.Replace("''", "\""));
                        SQLiteCommand sqlitecmed = new SQLiteCommand(query.Replace("''", "\""), localConnection);
                        sqlitecmed.ExecuteNonQuery();
                        SQLiteDataReader reader = sqlitecmed.ExecuteReader();


                        while (reader.Read())
                        {
                            // Columns are read by name. A DBNull value becomes "" through
                            // Convert.ToString.
                            bitMap.AddText(Convert.ToString(reader[value]), 0);
                        }

                        reader.Close();
                    }

                    else if (fromType == 3)
                    {
                        // Kind 3 builds a MySqlConnection from the component's own connection
                        // string and stores it in the selectCon field. It is opened here and
                        // closed after the rows are read.
                        selectCon = new MySqlConnection(dcPro);
                        selectCon.Open();
                        MySqlCommand vm = new MySqlCommand(query.Replace("''", "\""), selectCon);
                        vm.ExecuteNonQuery();
                        MySqlDataReader reader2 = vm.ExecuteReader();

                        while (reader2.Read())
                        {
                            bitMap.AddText(Convert.ToString(reader2[value]), 0);
                        }
                        reader2.Close();
                        selectCon.Close();

                    }
                    else if (fromType == 2)
                    {
                        // Kind 2 uses SharedDataStructures.connectionStringServer and sends the
                        // query text as stored, without replacing '' with a double quote.
                        MySqlConnection cnn = new MySqlConnection(SharedDataStructures.connectionStringServer);
                        cnn.Open();
                        MySqlCommand cm = new MySqlCommand(query, cnn);
                        cm.ExecuteNonQuery();
                        MySqlDataReader reader2 = cm.ExecuteReader();

                        while (reader2.Read())
                        {
                            bitMap.AddText(Convert.ToString(reader2[value]), 0);
                        }
                        reader2.Close();
                        cnn.Close();
                    }
                    else if (fromType == 1)
                    {

                        query = query.Replace(" from ", " from ");

                        // Kind 1 uses the same server connection as kind 2, but applies the '' to
                        // double-quote replacement first.
                        MySqlConnection cnn = new MySqlConnection(SharedDataStructures.connectionStringServer);
                        cnn.Open();
                        MySqlCommand cm = new MySqlCommand(query.Replace("''", "\""), cnn);
                        cm.ExecuteNonQuery();
                        MySqlDataReader reader2 = cm.ExecuteReader();

                        while (reader2.Read())
                        {
                            bitMap.AddText(Convert.ToString(reader2[value]), 0);
                        }
                        reader2.Close();
                        cnn.Close();

                    }

                }
                else if (propertytype == "List")
                {
                    // buildArrayList is cast to Dictionary<int, Dictionary<string, List<object>>>,
                    // indexed by ApplicationID and then by value as the list name. Each element's
                    // ToString text is added, and a missing key throws KeyNotFoundException.
                    foreach (var item in ((Dictionary<int, Dictionary<string, List<object>>>)SharedDataStructures.buildArrayList)[ApplicationID][value])
                    {

                        bitMap.AddText(item.ToString(), 0);
                    }
                }
            }
            else if (property == "Decrypt Fill Listbox")
            {
                // The ASCII bytes of SharedDataStructures.passPhrase, together with
                // AESEncryption.saltBytes, are passed to AESDecryptBytes for every row. The column
                // named by value must hold a byte[], or the cast throws.
                byte[] passwordBytes = System.Text.Encoding.ASCII.GetBytes(SharedDataStructures.passPhrase);

                var query = "";
                var dcPro = "";
                var querfrom = value + "Reader";
                int fromType = 0;
                // The reader component is resolved exactly as in Fill Listbox: the "Reader"
                // component named value + "Reader" in appDomainID. Without one, kind 0 runs an
                // empty query.
                AppComponents readerSql = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentType == "Reader" && x.ComponentName == querfrom && x.AppID == SharedDataStructures.appDomainID);

                if (readerSql != null)
                {
                    query = readerSql.String2;
                    var temp = readerSql.String3;
                    fromType = readerSql.Integer1;
                    if (fromType == 2)
                    {
                        var temp2 = readerSql.String4;
                    }
                    if (fromType == 3)
                    {
                        dcPro = readerSql.ParentNameResolved;
                    }

                }

                // A missing list box ends here, before the query runs.
                CustomBitmapListbox? bitMap = DrawControls.DrawListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == listBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (bitMap == null) return;
                // The source kinds match Fill Listbox. Decrypted bytes for kind 0 are decoded as
                // UTF-8.
                if (fromType == 0)
                {

                    SQLiteCommand sqlitecmed = new SQLiteCommand(query.Replace("''", "\""), localConnection);
                    sqlitecmed.ExecuteNonQuery();
                    SQLiteDataReader reader = sqlitecmed.ExecuteReader();


                    while (reader.Read())
                    {


                        bitMap.AddText(System.Text.Encoding.UTF8.GetString(AESEncryption.AESDecryptBytes((byte[])reader[value], passwordBytes, AESEncryption.saltBytes)), 0);
                    }

                    reader.Close();
                }

                else if (fromType == 3)
                {
                    selectCon = new MySqlConnection(dcPro);
                    selectCon.Open();
                    MySqlCommand vm = new MySqlCommand(query.Replace("''", "\""), selectCon);
                    vm.ExecuteNonQuery();
                    MySqlDataReader reader2 = vm.ExecuteReader();

                    while (reader2.Read())
                    {

                        bitMap.AddText(System.Text.Encoding.UTF8.GetString(AESEncryption.AESDecryptBytes((byte[])reader2[value], passwordBytes, AESEncryption.saltBytes)), 0);

                    }
                    reader2.Close();
                    selectCon.Close();

                }
                else if (fromType == 2)
                {
                    MySqlConnection cnn = new MySqlConnection(SharedDataStructures.connectionStringServer);
                    cnn.Open();
                    MySqlCommand cm = new MySqlCommand(query, cnn);
                    cm.ExecuteNonQuery();
                    MySqlDataReader reader2 = cm.ExecuteReader();

                    while (reader2.Read())
                    {

                        // Kind 2 decodes the decrypted bytes as ASCII, so every byte above 127
                        // becomes '?'. The other kinds decode as UTF-8.
                        bitMap.AddText(System.Text.Encoding.ASCII.GetString(AESEncryption.AESDecryptBytes((byte[])reader2[value], passwordBytes, AESEncryption.saltBytes)), 0);
                    }
                    reader2.Close();
                    cnn.Close();
                }
                else if (fromType == 1)
                {

                    query = query.Replace(" from ", " from ");

                    MySqlConnection cnn = new MySqlConnection(SharedDataStructures.connectionStringServer);
                    cnn.Open();
                    MySqlCommand cm = new MySqlCommand(query.Replace("''", "\""), cnn);
                    cm.ExecuteNonQuery();
                    MySqlDataReader reader2 = cm.ExecuteReader();

                    while (reader2.Read())
                    {

                        bitMap.AddText(System.Text.Encoding.UTF8.GetString(AESEncryption.AESDecryptBytes((byte[])reader2[value], passwordBytes, AESEncryption.saltBytes)), 0);

                    }
                    reader2.Close();
                    cnn.Close();

                }

            }
            else if (property == "Selected Index")
            {
                // For a literal, the index comes from integer5, not from value.
                if (propertytype == "Literal Value")
                {
                    propertyValue = integer5;
                }
                else if (propertytype == "Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).IntegerValue);
                }

                else if (propertytype == "System Variable")//551
                {
                    // The panel for system sizes is chosen in order. If ifCoding is 1, NewPanel is
                    // used; otherwise, if appName is "Desktop", LoginPanel is used; otherwise the
                    // NewPanel2 entry whose Tag equals ApplicationID is used. The loop does not
                    // stop at a match, so the last matching panel decides.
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
                else if (propertytype == "Integer Variable Value")//199
                {
                    // The ?. lookup makes a missing variable give Convert.ToInt32(null), which is
                    // 0, instead of an exception.
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID)?.IntegerValue);
                }

                else if (propertytype == "Integer Variable By ID")//203
                {
                    // This By ID source looks up both the procedure line (CommandID 7004, ObjectID
                    // integer5) and the variable in ApplicationID. The geometry branches look them
                    // up in publishedApID.
                    string temp = SharedDataStructures.ProcedurelinesDictionary[ApplicationID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5).objectNameResolved;
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == temp && x.AppID == ApplicationID).IntegerValue);
                }


                // The result is stored in Integer1 of the "Listbox" records and set as the
                // control's MaxItemIndex.
                SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == listBoxName && x.ComponentType == "Listbox").ToList().ForEach(c => c.Integer1 = propertyValue);
                CustomBitmapListbox? bitMap = DrawControls.DrawListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == listBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (bitMap != null)
                {
                    bitMap.MaxItemIndex = propertyValue;
                }
            }
            else if (property == "Text")
            {
                string readerValue = "";
                if (propertytype == "Literal Value")
                {
                    readerValue = value;

                }
                else if (propertytype == "Variable Value")//200
                {
                    // Here Variable Value reads StringValue only, without the integer conversion
                    // Add Item applies, and the variable must exist in ApplicationID.
                    readerValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).StringValue;
                }
                else if (propertytype == "String Variable Value")
                {
                    readerValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == SharedDataStructures.publishedApID)?.StringValue;

                }
                else if (propertytype == "String Variable By ID")
                {
                    string variableValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == integer4).objectNameResolved;
                    readerValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableValue && x.AppID == SharedDataStructures.publishedApID).StringValue;
                }
                else if (propertytype == "System Variable")//551
                {
                    // The panel is chosen as in Selected Index, and the size is turned into text,
                    // so a width of 800 becomes "800".
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        if (value == "ScreenWidth")
                        {
                            readerValue = Convert.ToString(DrawControls.NewPanel.Width);

                        }
                        else if (value == "ScreenHeight")
                        {
                            readerValue = Convert.ToString(DrawControls.NewPanel.Height);
                        }
                    }
                    else if (SharedDataStructures.appName == "Desktop")
                    {
                        if (value == "ScreenWidth")
                        {

                            readerValue = Convert.ToString(DrawControls.LoginPanel.Width);

                        }
                        else if (value == "ScreenHeight")
                        {

                            readerValue = Convert.ToString(DrawControls.LoginPanel.Height);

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
                                        readerValue = Convert.ToString(DrawControls.NewPanel2[i].Width);

                                    }
                                    else if (value == "ScreenHeight")
                                    {
                                        readerValue = Convert.ToString(DrawControls.NewPanel2[i].Height);
                                    }
                                }
                            }
                        }
                    }
                }
                else if (propertytype == "ExecutedQuery")//608
                {
                    // Same query lookup as Add Item, but value is used as given, with no
                    // replacement from double1.
                    readerValue = SharedLogics.getExecutedQueryReaderValue(value, Type);
                    Console.WriteLine("6031reader91:" + readerValue);
                }
                else if (propertytype == "Varchar")
                {
                    readerValue = BaseCoreCtlr.CoreCtrl.functions_String(integer4, 0, 0, null, double1, double2, double3, 0, value, Type, null, null, null, 0);

                }


                // Stores the text in String3 of every record with this name, whatever its
                // ComponentType, and then sets SelectedItem.
                SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == listBoxName).ToList().ForEach(c => c.String3 = readerValue);
                CustomBitmapListbox? bitMap = DrawControls.DrawListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == listBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);

                if (bitMap != null)
                {
                    bitMap.SelectedItem = readerValue;
                }
            }

            else if (property == "Visibility")
            {
                string visibility = "";
                // integer2 picks the flag source. 612 reads the boolean variable named by Type
                // with VariableTypeInteger 5, 611 resolves integer5 through the CommandID 7006
                // line, and any other value uses value as literal text.
                if (integer2 == 612)
                {
                    visibility = Convert.ToString(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == Type && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID).BooleanValue);
                }

                else if (integer2 == 611)
                {

                    var VariableName_7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == integer5).objectNameResolved;
                    visibility = Convert.ToString(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7006 && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID).BooleanValue);


                }
                else
                {
                    visibility = value;
                }

                CustomBitmapListbox listbox = DrawControls.DrawListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == listBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (listbox != null)
                {
                    // Only "false", in any case, hides the control, and every other text shows it.
                    // Convert.ToString of a bool gives "False" or "True", so a false variable
                    // hides it, while "" or "no" shows it.
                    if (visibility.ToLower().Equals("false"))
                    {
                        listbox.Visible = false;
                    }
                    else
                    {

                        listbox.Visible = true;
                    }
                }
                // The visibility text goes into String4 even when no control was found.
                SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == listBoxName).ToList().ForEach(c => c.String4 = visibility);


            }

            else if (property == "Color")
            {
                // The colour components default to 0, so a missing colour variable paints ARGB(0,
                // 0, 0, 0), fully transparent black.
                int red = 0;
                int green = 0;
                int blue = 0;
                int alpah = 0;
                AppVariables.AppColorClass color = null;
                // A positive integer5 finds the colour variable through the name on its CommandID
                // 9050 line. Otherwise value names the variable. Both lookups use the published
                // app.
                if (integer5 > 0)
                {
                    string temp = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == integer5).objectNameResolved;
                    color = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == temp && x.AppID == SharedDataStructures.publishedApID)?.AppColor;
                }
                else
                {
                    color = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == SharedDataStructures.publishedApID)?.AppColor;
                }
                if (color != null)
                {
                    red = color.Red;
                    green = color.Green;
                    blue = color.Blue;
                    alpah = color.Alpha;
                }
                CustomBitmapListbox listbox = DrawControls.DrawListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == listBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (listbox != null)
                {

                    // The four-argument FromArgb takes alpha first, then red, green and blue, each
                    // of which must be within 0..255.
                    listbox.BackgroundBrush = new SolidBrush(Color.FromArgb(alpah, red, green, blue));

                }


            }


            else if (property == "Enable")
            {

                CustomBitmapListbox listbox = DrawControls.DrawListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == listBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (listbox != null)
                {
                    bool? isEnabled = false;
                    // The flag sources are the same 612 and 611 rules as Visibility. Failing both,
                    // integer3 == 21 enables the control and anything else disables it.
                    if (integer2 == 612)
                    {
                        isEnabled = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == Type && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID).BooleanValue;
                    }
                    else if (integer2 == 611)
                    {
                        var VariableName_7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == integer5).objectNameResolved;

                        isEnabled = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7006 && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID).BooleanValue;


                    }
                    else if (integer3 == 21)
                    {
                        isEnabled = true;
                    }
                    else
                    {
                        isEnabled = false;
                    }




                    // Only a true value enables the control, so a null BooleanValue disables it.
                    if (isEnabled == true)
                    {
                        listbox.Enabled = true;
                    }
                    else
                    {

                        listbox.Enabled = false;
                    }
                }

            }

            else if (property == "Left")
            {
                if (propertytype == "Literal Value")
                {
                    // A literal is parsed with Int32.Parse, so "120" gives 120 and "12.5" throws
                    // FormatException. An empty or null value falls back to double3, rounded by
                    // Convert.ToInt32 to the nearest even integer on ties, so 2.5 becomes 2.
                    if (value == null || value == "")
                    {
                        propertyValue = Convert.ToInt32(double3);
                    }
                    else
                    {
                        propertyValue = Int32.Parse(value);
                    }
                }
                else if (propertytype == "Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).IntegerValue);
                }
                else if (propertytype == "Integer Variable By ID")//203
                {
                    string temp = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5).objectNameResolved;
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == temp && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
                }
                else if (propertytype == "Integer Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID)?.IntegerValue);
                }

                else if (propertytype == "System Variable")//551
                {
                    // The panel is chosen as in Selected Index: NewPanel, then LoginPanel, then
                    // the last NewPanel2 entry tagged with ApplicationID.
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



                // Left is stored in Double1 of every matching record. Top is read back from
                // Double2 of the first one to build the location, so left 120 with Double2 40
                // gives Point(120, 40).
                SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == listBoxName).ToList().ForEach(c => c.Double1 = propertyValue);
                int componetTopID = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == listBoxName && x.AppID == ApplicationID)?.Double2);
                CustomBitmapListbox listbox = DrawControls.DrawListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == listBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (listbox != null)
                {
                    listbox.Location = new Point(propertyValue, componetTopID);
                }
            }


            else if (property == "Top")
            {
                if (propertytype == "Literal Value")
                {
                    // The literal rules are the same as for Left: Int32.Parse on value, or double3
                    // rounded when value is empty.
                    if (value == null || value == "")
                    {
                        propertyValue = Convert.ToInt32(double3);
                    }
                    else
                    {
                        propertyValue = Int32.Parse(value);
                    }
                }
                else if (propertytype == "Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).IntegerValue);
                }
                else if (propertytype == "Integer Variable By ID")//203
                {
                    string temp = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5).objectNameResolved;
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == temp && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
                }
                else if (propertytype == "Integer Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID)?.IntegerValue);
                }

                else if (propertytype == "System Variable")//551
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

                // Top goes to Double2, and Double1 supplies the left edge. A record that is
                // missing gives left 0, because Convert.ToInt32(null) is 0.
                SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == listBoxName).ToList().ForEach(c => c.Double2 = propertyValue);
                int componetLeftID = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == listBoxName && x.AppID == ApplicationID)?.Double1);
                CustomBitmapListbox listbox = DrawControls.DrawListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == listBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (listbox != null)
                {
                    listbox.Location = new Point(componetLeftID, propertyValue);
                }
            }

            else if (property == "Width")
            {
                if (propertytype == "Literal Value")
                {
                    // The literal rules are the same as for Left.
                    if (value == null || value == "")
                    {
                        propertyValue = Convert.ToInt32(double3);
                    }
                    else
                    {
                        propertyValue = Int32.Parse(value);
                    }
                }
                else if (propertytype == "Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).IntegerValue);

                }
                else if (propertytype == "Integer Variable By ID")//203
                {
                    string temp = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5).objectNameResolved;
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == temp && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
                }
                else if (propertytype == "Integer Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID)?.IntegerValue);
                }

                else if (propertytype == "System Variable")//551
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
                else if (propertytype == "Integer")//198
                {
                    propertyValue = Convert.ToInt32(BaseCoreCtlr.CoreCtrl.functions_Integer(integer5, 0, 0, 0, 0, null, null, null, 0));
                }

                // Width is stored in Double3 and applied through the control's ControlWidth
                // property rather than Size.
                SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == listBoxName).ToList().ForEach(c => c.Double3 = propertyValue);
                int componetHeightID = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == listBoxName && x.AppID == ApplicationID)?.Double4);

                CustomBitmapListbox listbox = DrawControls.DrawListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == listBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (listbox != null)
                {
                    listbox.ControlWidth = propertyValue;
                }
            }

            else if (property == "Height")
            {
                if (propertytype == "Literal Value")
                {

                    // The literal rules are the same as for Left.
                    if (value == null || value == "")
                    {
                        propertyValue = Convert.ToInt32(double3);
                    }
                    else
                    {
                        propertyValue = Int32.Parse(value);
                    }
                }
                else if (propertytype == "Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).IntegerValue);
                }
                else if (propertytype == "Integer Variable By ID")//203
                {
                    string temp = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5).objectNameResolved;
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == temp && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
                }
                else if (propertytype == "Integer Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID)?.IntegerValue);
                }

                else if (propertytype == "System Variable")//551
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
                else if (propertytype == "Integer")//198
                {
                    propertyValue = Convert.ToInt32(BaseCoreCtlr.CoreCtrl.functions_Integer(integer5, 0, 0, 0, 0, null, null, null, 0));
                }

                // Height is stored in Double4 and applied through ControlHeight.
                SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == listBoxName).ToList().ForEach(c => c.Double4 = propertyValue);
                int componetWidthID = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == listBoxName && x.AppID == ApplicationID)?.Double3);

                CustomBitmapListbox listbox = DrawControls.DrawListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == listBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (listbox != null)
                {
                    listbox.ControlHeight = propertyValue;
                }
            }

            else if (property == "Set size rectangle")
            {
                int recRectLeft = 0;
                int recRectTop = 0;
                int recRectWidth = 0;
                int recRectHeight = 0;
                // integer2 is the rectangle object id, resolved through the published app's
                // CommandID 9123 line to a "Rectangle" component. When integer2 is not positive,
                // nothing happens.
                if (integer2 > 0)
                {

                    string RectangleName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9123 && x.ObjectID == integer2).objectNameResolved;
                    AppComponents rectangle = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == RectangleName && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Rectangle");
                    if (rectangle != null)
                    {
                        // Double1 to Double4 give left, top, width and height, each rounded to an
                        // int. If the rectangle is missing, all four stay 0, which moves the
                        // control to (0, 0) with size 0 by 0.
                        recRectLeft = Convert.ToInt32(rectangle.Double1);
                        recRectTop = Convert.ToInt32(rectangle.Double2);
                        recRectWidth = Convert.ToInt32(rectangle.Double3);
                        recRectHeight = Convert.ToInt32(rectangle.Double4);
                    }
                    CustomBitmapListbox customListbox = DrawControls.DrawListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == listBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                    if (customListbox != null)
                    {
                        // Only the control moves; the list box's AppComponents record keeps its
                        // old geometry.
                        customListbox.Location = new Point(recRectLeft, recRectTop);
                        customListbox.Size = new Size(recRectWidth, recRectHeight);
                    }
                }
            }


            else if (property == "On Change" || property == "On Click")
            {
                int pID = 0;

                // On Change and On Click both store calledProcedureID in the OnChange field, and
                // no event handler is attached in this branch.
                pID = calledProcedureID;

                SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == listBoxName).ToList().ForEach(c => c.OnChange = pID);


            }
            else if (property == "Tab Stop")
            {
                CustomBitmapListbox listbox = DrawControls.DrawListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == listBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (listbox != null)
                {
                    // integer3 == 20 turns tab stop off, and every other value turns it on.
                    if (integer3 == 20)
                    {
                        listbox.TabStop = false;
                    }
                    else
                    {
                        listbox.TabStop = true;
                    }
                }
            }

            else if (property == "BringToFront")
            {
                CustomBitmapListbox listbox = DrawControls.DrawListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == listBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (listbox != null)
                {
                    // Changes only the z-order among the control's siblings.
                    listbox.BringToFront();
                }
            }
            else if (property == "SendToBack")
            {
                CustomBitmapListbox listbox = DrawControls.DrawListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == listBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (listbox != null)
                {
                    listbox.SendToBack();
                }
            }

            else if (property == "Mouse Enter")
            {
                CustomBitmapListbox listbox = DrawControls.DrawListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == listBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (listbox != null)
                {
                    // Stores CallProcedureID, not calledProcedureID, as the mouse-enter target.
                    // The handler is removed before it is added, so repeated calls keep one
                    // subscription.
                    SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == listBoxName).ToList().ForEach(c => c.onMouseEnter = CallProcedureID);
                    listbox.MouseEnter -= new System.EventHandler(this.ListBoxMouseEnter);
                    listbox.MouseEnter += new System.EventHandler(this.ListBoxMouseEnter);
                }
            }
            else if (property == "Double Click")
            {

                CustomBitmapListbox comboBox = DrawControls.DrawListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == listBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (comboBox != null)
                {

                    // Stores calledProcedureID in OnDoubleClick.
                    SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == listBoxName).ToList().ForEach(c => c.OnDoubleClick = calledProcedureID);
                    // The handler is removed before being added, so repeated calls leave exactly
                    // one subscription.
                    comboBox.CustomMouseDoubleClick -= new EventHandler<System.Windows.Forms.MouseEventArgs>(this.ListBoxDoubleClick);
                    comboBox.CustomMouseDoubleClick += new EventHandler<System.Windows.Forms.MouseEventArgs>(this.ListBoxDoubleClick);
                }
            }
            else if (property == "Fill with dictionary")
            {
                // dictionaryId stays 0 when integer5 is not positive, so dictionaryList[0] is
                // used. Otherwise the id is Integer1 of the "Dictionary" component named by the
                // CommandID 1235 line, and that component must exist.
                int dictionaryId = 0;
                if (integer5 > 0)
                {
                    string dictionaryName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 1235 && x.ObjectID == integer5).objectNameResolved;
                    dictionaryId = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == dictionaryName && x.AppID == ApplicationID && x.ComponentType == "Dictionary").Integer1;
                }

                CustomBitmapListbox comboBox = DrawControls.DrawListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == listBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                // dictionaryList must have an entry at dictionaryId; a null entry skips the fill.
                if (comboBox != null && SharedDataStructures.dictionaryList[dictionaryId] != null)
                {
                    try
                    {
                        // Only the values are added, in enumeration order, and the keys are
                        // ignored. If an exception occurs partway, exceptionId is passed on and
                        // the items already added remain.
                        foreach (KeyValuePair<string, object> v in SharedDataStructures.dictionaryList[dictionaryId])
                        {
                            comboBox.AddText(v.Value.ToString(), 0);
                        }
                    }

                    catch
                    {

                        BaseCoreCtlr.CoreCtrl.queueProcedureLines2(exceptionId, 0, 0);
                    }
                }
            }

            else if (property == "Fill with query")
            {

                string queryName = null;
                if (integer5 > 0)
                {
                    queryName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 1117 && x.ObjectID == integer5).objectNameResolved;
                }
                // The reader component is named queryName + "Command", so "Orders" uses
                // "OrdersCommand". Its TotalRowsNumber is read before the control lookup, so the
                // reader must exist even when the control does not.
                int totalRowNumber = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentType == "Reader" && x.ComponentName == queryName + "Command" && x.AppID == SharedDataStructures.publishedApID).TotalRowsNumber;

                CustomBitmapListbox comboBox = DrawControls.DrawListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == listBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (comboBox != null)
                {
                    string queryfrom = queryName + "Command";
                    AppComponents readerSql = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentType == "Reader" && x.ComponentName == queryfrom && x.AppID == SharedDataStructures.publishedApID);

                    int temp = 1;
                    // Points the shared hashTable and dictionary at this reader's data so that
                    // getReaderValue reads from it. These static fields stay set after the call,
                    // so later Reader sources see this reader's data.
                    SharedDataStructures.hashTable = readerSql.hash;
                    SharedDataStructures.dictionary = readerSql.dic;
                    // Row numbers run from 1 upward while the count runs down. A count of 3 calls
                    // getReaderValue(Type, 1), then 2, then 3, adding one item for each.
                    for (; totalRowNumber > 0; totalRowNumber--)
                    {


                        string labelText = SharedLogics.getReaderValue(Type, temp);
                        comboBox.AddText(labelText, 0);
                        temp++;
                    }
                }
            }
            else if (property == "Vertical Scroll Bar")
            {
                // The flag sources and the "false" test are the same as for Visibility, but the
                // result drives VerticalBar, and no AppComponents record is updated.
                string visibility = "";
                if (integer2 == 612)
                {
                    visibility = Convert.ToString(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == Type && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID).BooleanValue);
                }

                else if (integer2 == 611)
                {

                    var VariableName_7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == integer5).objectNameResolved;
                    visibility = Convert.ToString(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7006 && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID).BooleanValue);


                }
                else
                {
                    visibility = value;
                }

                CustomBitmapListbox customBitmapListbox = DrawControls.DrawListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == listBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);
                if (customBitmapListbox != null)
                {
                    if (visibility.ToLower().Equals("false"))
                    {
                        customBitmapListbox.VerticalBar = false;
                    }
                    else
                    {

                        customBitmapListbox.VerticalBar = true;
                    }

                }


            }



        }
    }
}
