/*
 * Applies one runtime property command to a custom combobox control found in
 * DrawControls.DrawCustomComboboxAppProcedureListBox for the published application.
 * DrawModifyCustomCombobox first settles the control's name, taking it from a procedure line when
 * objectId is set. It then turns three selector integers into a property name, a data-source kind
 * and a value through SharedLogics.ControlPropoties, and finds the control by its Tag. The
 * property string chooses one branch. Inside most branches the data-source kind decides where the
 * value comes from: a literal, an app variable, a reader row, an executed query, a dictionary, a
 * database query, or the screen or panel size. Most branches change the control and also write the
 * result into matching SharedDataStructures.AppComponentsList entries, which lets the layout
 * branches read each other's stored coordinates.
 */
using Folio.SharedDataStructure;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Windows.Forms;
using MySql.Data.MySqlClient;

namespace Folio.Win
{
    public partial class ModifyControls
    {
        /// <summary>
        /// Parameters form one flat command record, and their meaning depends on the branch.
        /// integer1, integer2 and integer3 select the property, the data-source kind and the value;
        /// integer3 also carries mode numbers in the Dictionary, Enable and Tab Stop branches.
        /// integer4 and integer5 act as procedure-line object IDs or mode numbers. Type serves as a
        /// variable name, a reader column or a function argument. The method returns nothing and
        /// makes no change when no combobox Tag matches the resolved name.
        /// </summary>
        public void DrawModifyCustomCombobox(int commandId, int applicationId, int procedureId, int id, System.Data.SQLite.SQLiteConnection localConnection, string componentName, string labelName, string property, string Type, string value, string dictionaryData, int integer1, int integer3, int integer5, int calledProcedureId, int integer4, int integer2, int objectId, double double1, double double2, double double3, int parentId, int exceptionId)
        {

            // A positive objectId means the control is named through a procedure line, not through
            // labelName.
            if(objectId > 0)
            {
                // Command 6011 is looked up under 6010. A 6011 command therefore resolves the same
                // object names as 6010.
                if (commandId == 6011)
                {
                    commandId = 6010;
                }
                // The name comes from the first procedure line of the published app with
                // ProcedureID -1 and the given command and object IDs. When nothing matches,
                // labelName becomes null and no control Tag will match further down.
                labelName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 && x.CommandID == commandId && x.ObjectID == objectId).Select(x => x.objectNameResolved).FirstOrDefault();
                Console.WriteLine(labelName);
            }

            // From this point the branches match AppComponentsList entries by componentName, so it
            // has to hold the same resolved name that is used to find the control.
            componentName = labelName;
            // Each ControlPropoties call sets only one of its three arguments, so each call yields
            // a single definition: the property, the data type or the data value.
            var property_connect = SharedLogics.ControlPropoties(integer1, 0, 0);
            string propertyDef = property_connect.property;

            // The data-type definition is stored in the local dataValue, and that local is what
            // every branch tests for "Literal Value", "Reader" and so on. The value definition
            // goes into value.
            var dataType_connect = SharedLogics.ControlPropoties(0, integer2, 0);
            string dataTypeDef = dataType_connect.dataType;

            var dataValue_connect = SharedLogics.ControlPropoties(0, 0, integer3);
            string dataValueDef = dataValue_connect.dataValue;

            string dataValue = null;


            // A zero selector keeps the value passed in. With integer2 zero, dataValue stays null,
            // no data-source branch matches, and the result variables keep their defaults ("" or
            // 0).
            if (integer1 != 0)
            {

                property = propertyDef;

            }
            if (integer2 != 0)
            {
                dataValue = dataTypeDef;
            }
            if (integer3 != 0)
            {

                value = dataValueDef;

            }

            int propertyValue = 0;




            // Finds the first combobox of the published app whose Tag text equals labelName. Every
            // branch below runs only when such a control exists.
            var matchingControl = DrawControls.DrawCustomComboboxAppProcedureListBox[SharedDataStructures.publishedApID].FirstOrDefault(x => x.Tag.ToString() == labelName);

            if (matchingControl != null)
            {
                // Add Item works out a string from the chosen data source and appends it to the
                // control. readerValue starts as "", so a source kind that is not listed, or a
                // System Variable other than the two screen sizes, adds an empty item.
                if (property == "Add Item")
                {
                    string readerValue = "";

                    if (dataValue == "Literal Value")
                    {
                        readerValue = value;

                    }
                    else if (dataValue == "Variable Value")
                    {
                        string dataType = "";
                        // The variable is found by name within applicationId. The type test
                        // ignores case, so "String" and "STRING" both read StringValue. Any other
                        // type reads IntegerValue as text.
                        dataType = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == applicationId)?.VariableType;
                        if (!string.IsNullOrEmpty(dataType) && dataType.ToLower() == "string")
                        {
                            readerValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == applicationId)?.StringValue;
                        }
                        else
                        {
                            readerValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == applicationId)?.IntegerValue.ToString();
                        }
                    }
                    else if (dataValue == "String Variable Value")
                    {

                        // Unlike "Variable Value", this looks the variable up under publishedApID
                        // and not applicationId.
                        readerValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == SharedDataStructures.publishedApID)?.StringValue;
                    }
                    else if (dataValue == "String Variable By ID")
                    {
                        // Procedure line command 7005, with integer4 as the object ID, supplies
                        // the variable name. Its StringValue is then read from the published app.
                        string variableName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == integer4).Select(x => x.objectNameResolved).FirstOrDefault();

                        readerValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableName && x.AppID == SharedDataStructures.publishedApID)?.StringValue;
                    }
                    else if (dataValue == "System Variable")
                    {
                        // In this branch the system variables come from the primary screen bounds.
                        // The Text and layout branches read panel sizes instead.
                        if (value == "ScreenWidth")
                        {
                            System.Drawing.Rectangle Bounds = Screen.PrimaryScreen.Bounds;
                            readerValue = Bounds.Width.ToString();
                        }
                        else if (value == "ScreenHeight")
                        {
                            System.Drawing.Rectangle Bounds = Screen.PrimaryScreen.Bounds;
                            readerValue = Bounds.Height.ToString();

                        }
                    }
                    else if (dataValue == "Reader")
                    {

                        try
                        {
                            // The current reader rows are held in the shared hashTable, keyed by
                            // readerQueryPointer. The shared dictionary maps a column name to its
                            // position in that row list.
                            var getList = ((Dictionary<int, List<object>>)SharedDataStructures.hashTable)[SharedDataStructures.readerQueryPointer];
                            var index = 0;
                            // Example: if dictionary maps "Name" to 2, readerValue becomes the
                            // third element of the current row list. A column name that is not
                            // mapped leaves readerValue as "".
                            if (SharedDataStructures.dictionary.TryGetValue(value, out index))
                            {
                                readerValue = getList.ElementAt(index).ToString();
                            }
                        }
                        catch
                        {
                            // Any failure in the lookup, such as a missing pointer key or a bad
                            // cast, results in an empty string, not an error.
                            readerValue = "";
                        }

                    }
                    else if (dataValue == "ExecutedQuery")
                    {
                        // A positive double1 is an object ID. The query name is replaced by the
                        // name on the matching command 1117 procedure line before the
                        // executed-query value is read, using Type as the column.
                        if (double1 > 0)
                        {
                            value = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 && x.CommandID == 1117 && x.ObjectID == double1).FirstOrDefault().objectNameResolved;
                        }
                        readerValue = SharedLogics.getExecutedQueryReaderValue(value, Type);
                    }else if(dataValue == "Varchar")
                    {
                        // Passes integer4, the three doubles, value and Type to the shared
                        // string-function routine, and uses its result as the item text.
                        readerValue = BaseCoreCtlr.CoreCtrl.functions_String(integer4, 0, 0, null, double1, double2, double3, 0, value, Type, null, null, null, 0);
                    }

                    // A positive integer5 skips the add entirely; the value is worked out but then
                    // discarded.
                    if (integer5 <= 0)
                    {
                        Console.WriteLine(readerValue);


                        // Before adding, the value is copied to String1 of this app's component
                        // entries whose ComponentType equals componentName.
                        SharedDataStructures.AppComponentsList.Where(x => x.ComponentType == componentName && x.AppID == applicationId).ToList().ForEach(c => c.String1 = readerValue);


                        // A null result can only come from the variable, executed-query or Varchar
                        // sources. In that case no item is added, and exceptionId is handed to
                        // queueProcedureLines2.
                        if (readerValue != null)
                        {
                            matchingControl.AddItem(readerValue);

                        }
                        else
                        {


                            BaseCoreCtlr.CoreCtrl.queueProcedureLines2(exceptionId, 0, 0);
                        }
                    }




                }
                else if (property == "Remove Item")
                {
                    // Remove Item resolves the item text in the same way as Add Item, but with
                    // fewer source kinds. A kind that is not listed removes "".
                    string listboxvalue = "";

                    if (dataValue == "Literal Value")
                    {
                        listboxvalue = value;

                    }
                    else if (dataValue == "Variable Value")
                    {
                        string dataType = "";

                        // This type lookup dereferences the first match directly, so the variable
                        // must exist under applicationId.
                        dataType = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == value && x.AppID == applicationId).FirstOrDefault().VariableType;
                        if (!string.IsNullOrEmpty(dataType) && dataType.ToLower() == "string")
                        {
                            listboxvalue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == applicationId)?.StringValue;
                        }
                        else
                        {
                            listboxvalue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == applicationId)?.IntegerValue.ToString();
                        }
                    }
                    else if (dataValue == "System Variable")
                    {
                        if (value == "ScreenWidth")
                        {
                            System.Drawing.Rectangle Bounds = Screen.PrimaryScreen.Bounds;
                            listboxvalue = Bounds.Width.ToString();
                        }
                        else if (value == "ScreenHeight")
                        {
                            System.Drawing.Rectangle Bounds = Screen.PrimaryScreen.Bounds;
                            listboxvalue = Bounds.Height.ToString();

                        }
                    }
                    else if (dataValue == "Reader")
                    {


                        try
                        {
                            var getList = ((Dictionary<int, List<object>>)SharedDataStructures.hashTable)[SharedDataStructures.readerQueryPointer];
                            var index = 0;
                            if (SharedDataStructures.dictionary.TryGetValue(value, out index))
                            {
                                listboxvalue = getList.ElementAt(index).ToString();
                            }
                        }
                        catch
                        {
                            listboxvalue = "";
                        }

                    }
                    // The removal runs even when listboxvalue is still "".
                    matchingControl.Remove(listboxvalue);

                }
                else if (property == "On KeyDown")
                {
                    // For On KeyDown, calledProcedureId is the procedure to run, integer2 is the
                    // key value and Type is the value stored in String2.
                    int pID = 0;
                    int keyValue = 0;
                    string variableVal = Type;
                    pID = calledProcedureId;
                    keyValue = integer2;

                    // A non-zero key value adds or updates one key-to-procedure mapping. A zero
                    // key value sets the general OnKeyDown procedure instead.
                    if (keyValue != 0)
                    {
                        var onKeyDown = SharedDataStructures.AppComponentsList.Where(x => x.AppID == applicationId && x.ComponentName == labelName).FirstOrDefault();

                        // The key is added to the first matching component only. When the key is
                        // already there, the procedure ID is overwritten on every matching
                        // component, so the last command for a key wins.
                        if (!(onKeyDown.OnKeyDownKeyValuePair.ContainsKey(keyValue)))
                        {

                            onKeyDown.OnKeyDownKeyValuePair.Add(keyValue, pID);

                        }
                        else
                        {
                            SharedDataStructures.AppComponentsList.Where(x => x.AppID == applicationId && x.ComponentName == labelName).ToList().ForEach(c => c.OnKeyDownKeyValuePair[keyValue] = pID);

                        }
                    }
                    else
                    {
                        // With no key value, OnKeyDown and String2 are set on every component of
                        // this app that has this name.
                        SharedDataStructures.AppComponentsList.Where(x => x.AppID == applicationId && x.ComponentName == labelName).ToList().ForEach(c => c.OnKeyDown = pID);


                        SharedDataStructures.AppComponentsList.Where(x => x.AppID == applicationId && x.ComponentName == labelName).ToList().ForEach(c => c.String2 = variableVal);
                    }

                }
                else if (property == "Parent")
                {
                    Console.WriteLine(value);
                    // The requested parent name is recorded before the control is moved. This
                    // happens even if no parent control is found later.
                    SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == componentName && x.AppID == applicationId).ToList().ForEach(c => c.ParentNameResolved = value);
                    string parent = "";
                    string componentType = "";

                    int check = 0;

                    parent = value;
                    // A positive parentId swaps in the name from the command 6003 procedure line
                    // with that object ID.
                    if (parentId > 0)
                    {
                        parent = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 && x.CommandID == 6003 && x.ObjectID == parentId).FirstOrDefault()?.objectNameResolved;
                    }
                    // For a named parent, the ComponentType of the component named value decides
                    // the container kind. "Image" sets check to 1. "Panel" and any other type
                    // leave it at 0.
                    if(!parent.Equals("Main Form") && !parent.Equals("")) {


                        componentType = SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == value && x.AppID == applicationId).FirstOrDefault()?.ComponentType;
                        if (componentType == "Panel")
                        {
                            check = 0;

                        }
                        else if (componentType == "Image")
                        {
                            check = 1;
                        }
                    }
                        // "Main Form" and the empty name both mean the top-level surface, which is
                        // chosen from the ifCoding and appName state.
                        if (parent.Equals("Main Form") || parent.Equals(""))
                    {
                        if (SharedDataStructures.ifCoding == 1)
                        {
                            matchingControl.Parent = DrawControls.NewPanel;

                        }
                        else
                        {
                            if (SharedDataStructures.appName == "Desktop")
                            {
                                matchingControl.Parent = DrawControls.LoginPanel;

                            }
                            else
                            {
                                // Scans the NewPanel2 list for panels whose Tag text equals
                                // applicationId. The loop does not break, so the last such panel
                                // becomes the parent.
                                for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                                {
                                    if (DrawControls.NewPanel2[i] != null)
                                    {
                                        if ((DrawControls.NewPanel2[i]).Tag.ToString() == applicationId.ToString())
                                        {
                                            matchingControl.Parent = DrawControls.NewPanel2[i];
                                        }
                                    }
                                }
                            }

                        }
                    }
                    else
                    {
                        // Panel-type parents are looked up among the PictureBox controls
                        // registered for this application, matched by Tag against the parent name.
                        // If none matches, the parent stays as it was.
                        if (check == 0)
                        {
                            if (DrawControls.DrawPanelAppProcedureListBox.TryGetValue(applicationId, out List<PictureBox> pictureBoxList))
                            {
                                var pictureBox = pictureBoxList.FirstOrDefault(x => x.Tag.ToString() == parent);
                                if (pictureBox != null)
                                {



                                    matchingControl.Parent = pictureBox;

                                }

                            }
                        }
                        else if (check == 1)
                        {
                            // Image parents are indexed directly by application ID and parent name
                            // in DrawImageAppProcedure2.
                            matchingControl.Parent = DrawControls.DrawImageAppProcedure2[applicationId][parent];
                        }
                    }

                }
                else if (property == "Clear")
                {
                    // Clear is called first and then ResetText, so both the items and the
                    // displayed text are reset.
                    matchingControl.Clear();
                    matchingControl.ResetText();
                }
                else
                if (property == "Fill Combobox")
                {

                    // Fill Combobox with "Reader" runs the stored query of a Reader component and
                    // adds the column named by value from each row. "Fill" adds the entries of a
                    // built array list.
                    if (dataValue == "Reader")
                    {
                        string fieldIndex = "";
                        string connectionString = "";
                        // The Reader component is found by String1 equal to value plus "Command".
                        // For example, value "City" looks for "CityCommand", and then reads the
                        // "City" column from each row.
                        string tempValue = value + "Command";
                        int queryStatus = 0;




                        // String2 of the Reader component holds the SQL text and Integer1 holds
                        // the query status. For status 3, ParentNameResolved holds a MySQL
                        // connection string.
                        var existingControl = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentType == "Reader" && x.AppID == applicationId && x.String1 == tempValue);

                        if (existingControl != null)
                        {
                            fieldIndex = existingControl.String2;
                            queryStatus = existingControl.Integer1;
                            if(queryStatus == 3)
                            {
                                connectionString = existingControl.ParentNameResolved;
                            }
                        }

                        // Status 0 runs the SQL on the localConnection SQLite connection passed
                        // in, which must already be open. With no matching Reader component,
                        // status stays 0 and fieldIndex stays "".
                        if (queryStatus == 0)
                        {
                            SQLiteCommand selectDATA = new SQLiteCommand(fieldIndex, localConnection);
                            selectDATA.ExecuteNonQuery();
                            SQLiteDataReader reader = selectDATA.ExecuteReader();
                            while (reader.Read())
                            {
                                // Ampersands are doubled because WinForms treats a single "&" as a
                                // mnemonic prefix. For example, "R&D" is added as "R&&D" and shows
                                // as R&D.
                                matchingControl.AddItem(Convert.ToString(reader[value]).Replace("&", "&&"));
                            }
                            reader.Close();
                        }
                        else if(queryStatus == 3)
                        {
                            // Status 3 opens a MySQL connection from the component's own
                            // connection string and closes it after reading every row.
                            MySqlConnection selectCon = new MySqlConnection(connectionString);
                            selectCon.Open();
                            MySqlCommand selectDATANew = new MySqlCommand(fieldIndex, selectCon);
                            selectDATANew.ExecuteNonQuery();
                            MySqlDataReader mdr = selectDATANew.ExecuteReader();
                            while (mdr.Read())
                            {
                                matchingControl.AddItem(Convert.ToString(mdr[value]).Replace("&", "&&"));

                            }
                            mdr.Close();
                            selectCon.Close();
                        }else if (queryStatus == 2)
                        {
                            // Statuses 2 and 1 use the shared server connection string. Each call
                            // opens a new connection and closes it at the end.
                            MySqlConnection selectCon = new MySqlConnection(SharedDataStructures.connectionStringServer);
                            selectCon.Open();
                            MySqlCommand selectDATANew = new MySqlCommand(fieldIndex, selectCon);
                            selectDATANew.ExecuteNonQuery();
                            MySqlDataReader mdr = selectDATANew.ExecuteReader();
                            while (mdr.Read())
                            {
                                matchingControl.AddItem(Convert.ToString(mdr[value]).Replace("&", "&&"));

                            }
                            mdr.Close();
                            selectCon.Close();
                        }
                        else if(queryStatus == 1)
                        {

                            fieldIndex = fieldIndex.Replace(" from ", " from ");

                            MySqlConnection selectCon = new MySqlConnection(SharedDataStructures.connectionStringServer);
                            selectCon.Open();
                            MySqlCommand selectDATANew = new MySqlCommand(fieldIndex, selectCon);
                            selectDATANew.ExecuteNonQuery();
                            MySqlDataReader mdr = selectDATANew.ExecuteReader();
                            while (mdr.Read())
                            {
                                matchingControl.AddItem(Convert.ToString(mdr[value]).Replace("&", "&&"));

                            }
                            mdr.Close();
                            selectCon.Close();
                        }
                        

                    }
                    else if (dataValue == "Fill")
                    {

                        // buildArrayList holds lists keyed by application ID and then by list
                        // name. Each element is added as text with ampersands doubled.
                        var list = ((Dictionary<int, Dictionary<string, List<object>>>)SharedDataStructures.buildArrayList)[applicationId][value];
                        foreach (var item in list)
                        {


                            matchingControl.AddItem(Convert.ToString(item).Replace("&", "&&"));
                        }

                    }
                }
                else if (property == "Fill with dictionary")
                {

                    int dictionaryId = 0;

                    // A positive integer5 finds the dictionary name on a command 1235 procedure
                    // line. Integer1 of the matching Dictionary component is the index into
                    // dictionaryList. Without it, index 0 is used.
                    if (integer5 > 0)
                    {
                        string dictionaryName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 && x.CommandID == 1235 && x.ObjectID == integer5).FirstOrDefault().objectNameResolved;
                        dictionaryId = SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == dictionaryName && x.AppID == applicationId && x.ComponentType == "Dictionary").FirstOrDefault().Integer1;

                    }

                    // Only the dictionary's values are added, in whatever order its Values
                    // collection gives them. The keys are not shown.
                    if (SharedDataStructures.dictionaryList[dictionaryId] != null)
                    {
                        try
                        {
                            foreach (var item in SharedDataStructures.dictionaryList[dictionaryId].Values)
                            {

                                matchingControl.AddItem(item);
                            }
                        }
                        catch
                        {
                            // If enumeration or adding fails, exceptionId is queued and any items
                            // added before the failure stay in the control.
                            BaseCoreCtlr.CoreCtrl.queueProcedureLines2(exceptionId, 0, 0);
                        }
                    }



                }
                else if (property == "Selected Index")
                {


                    if (dataValue == "Literal Value")
                    {
                        // For Selected Index, a literal index comes from integer5 and not from
                        // value.
                        propertyValue = integer5;

                    }
                    else if (dataValue == "Variable Value")
                    {


                        // The variable's IntegerValue is converted with Convert.ToInt32. A missing
                        // variable yields null, which converts to 0.
                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == applicationId)?.IntegerValue);


                    }
                    else if (dataValue == "System Variable")
                    {

                        // Here the system variables are panel sizes: NewPanel when ifCoding is 1,
                        // LoginPanel for the "Desktop" app, otherwise the NewPanel2 entry tagged
                        // with applicationId. If several entries carry that tag, the last one
                        // wins.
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
                                        if ((DrawControls.NewPanel2[i]).Tag.ToString() == applicationId.ToString())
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
                    else if (dataValue == "Integer Variable Value")
                    {

                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == applicationId)?.IntegerValue);


                    }
                    else if (dataValue == "Integer Variable By ID")
                    {

                        // This branch looks up both the command 7004 line and the variable under
                        // applicationId. The layout branches below use publishedApID for the same
                        // lookup.
                        var temp651 = SharedDataStructures.ProcedurelinesDictionary[applicationId].Where(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5).FirstOrDefault().objectNameResolved;

                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.Where(x => x.VariableName == temp651 && x.AppID == applicationId).FirstOrDefault().IntegerValue);

                    }
                    // The index is stored in Integer1 of this app's components whose ComponentType
                    // equals componentName, and this happens before the control is touched.
                    SharedDataStructures.AppComponentsList.Where(x => x.ComponentType == componentName && x.AppID == applicationId).ToList().ForEach(c => c.Integer1 = propertyValue);





                    try
                    {
                        // The index is applied only when Count() reports more than zero, so an
                        // empty control keeps its selection state.
                        if (matchingControl.Count() > 0)
                        {
                            matchingControl.ComboboxSelectIndex = propertyValue;
                        }
                    }
                    catch
                    {
                        // If setting the index throws, for example because it is out of range, the
                        // selection is reset to -1.
                        matchingControl.ComboboxSelectIndex = -1;
                    }


                }

                else if (property == "Text")
                {
                    string readerValue = "";

                    if (dataValue == "Literal Value")
                    {
                        readerValue = value;

                    }
                    else if (dataValue == "Variable Value")
                    {

                        // For Text, "Variable Value" reads StringValue whatever the variable's
                        // type, unlike Add Item, which checks the type first.
                        readerValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == applicationId)?.StringValue;



                    }
                    else if (dataValue == "String Variable Value")
                    {

                        readerValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == SharedDataStructures.publishedApID)?.StringValue;


                    }
                    else if (dataValue == "String Variable By ID")
                    {

                        var variableValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == integer4).FirstOrDefault()?.objectNameResolved;

                        readerValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableValue && x.AppID == SharedDataStructures.publishedApID)?.StringValue;


                    }
                    else if (dataValue == "System Variable")
                    {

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
                                for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                                {
                                    if (DrawControls.NewPanel2[i] != null)
                                    {
                                        if ((DrawControls.NewPanel2[i]).Tag.ToString() == applicationId.ToString())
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
                    else if (dataValue == "ExecutedQuery")
                    {
                        // The executed-query value is read with value as the query name and Type
                        // as the column. Unlike Add Item, double1 does not redirect the name here.
                        readerValue = SharedLogics.getExecutedQueryReaderValue(value, Type);
                        Console.WriteLine("6013reader91:" + readerValue);
                    }
                    else if (dataValue == "Dictionary")
                    {
                        dynamic keyValue = null;
                        dynamic valueValue = null;
                        // The Dictionary component named by value gives, through Integer1, the
                        // index into dictionaryList.
                        int dictionaryId = SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == value && x.AppID == applicationId && x.ComponentType == "Dictionary").FirstOrDefault().Integer1;

                        // integer3 equal to 1 means a reverse lookup, from a value to its key. Any
                        // other integer3 looks up a value by key.
                        if (integer3 == 1)
                        {
                            if (integer4 == 99)
                            {

                                // Only mode 99 fills valueValue, reading the column named by
                                // dictionaryData from the current reader row. In any other mode,
                                // valueValue stays null.
                                valueValue = SharedLogics.getReaderValue(dictionaryData, 0);


                            }
                            var wanted = SharedLogics.CastDict(SharedDataStructures.dictionaryList[dictionaryId])
                            .ToDictionary(entry => entry.Key, entry => entry.Value);
                            Console.WriteLine("value: " + valueValue);
                            // object.Equals compares the boxed types as well. A string value "5"
                            // does not match an integer entry 5, and the first entry found wins.
                            var pair = wanted.FirstOrDefault(x => object.Equals(x.Value, (object)valueValue));
                            readerValue = pair.Key.ToString();

                        }
                        else
                        {
                            // The key source comes from integer4: 99 reads a reader column, 61
                            // reads an integer variable, 662 reads a string variable with type 2,
                            // and 652 reads an integer variable with type 1. Each is named by
                            // dictionaryData.
                            if (integer4 == 99)
                            {


                                try
                                {
                                    var getList = ((Dictionary<int, List<object>>)SharedDataStructures.hashTable)[SharedDataStructures.readerQueryPointer];
                                    var index = 0;
                                    if (SharedDataStructures.dictionary.TryGetValue(dictionaryData, out index))
                                    {
                                        keyValue = getList.ElementAt(index).ToString();
                                    }
                                    Console.WriteLine("6011 reader: " + keyValue);
                                }
                                catch
                                {
                                }
                            }
                            else if (integer4 == 61)
                            {
                                keyValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == dictionaryData && x.AppID == applicationId)?.IntegerValue;
                            }
                            else if (integer4 == 662)
                            {
                                // For mode 662, the string variable must have VariableTypeInteger
                                // 2. The value is then tried as an integer key below.
                                keyValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == dictionaryData && x.VariableTypeInteger == 2 && x.AppID == applicationId)?.StringValue;

                            }
                            else if (integer4 == 652)
                            {
                                keyValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == dictionaryData && x.VariableTypeInteger == 1 && x.AppID == applicationId)?.IntegerValue;

                            }
                            Console.WriteLine("key: " + keyValue);
                            if (keyValue != null)
                            {
                                try
                                {
                                    // Keys that look numeric are turned into int so they match
                                    // integer keys. For example, "7" becomes 7. A key that cannot
                                    // be converted throws, the error is swallowed, and the key
                                    // stays as it was.
                                    keyValue = Convert.ToInt32(keyValue);
                                }
                                catch
                                {

                                }
                            }
                            // When the key is absent, readerValue stays "" and the text is cleared
                            // rather than left unchanged.
                            if (SharedDataStructures.dictionaryList[dictionaryId].Contains(keyValue))
                            {
                                readerValue = SharedDataStructures.dictionaryList[dictionaryId][keyValue].ToString();
                            }
                        }

                        Console.WriteLine("keyValue: " + keyValue);

                        Console.WriteLine("valueValue: " + valueValue);



                    }else if(dataValue == "Varchar")
                    {
                        readerValue = BaseCoreCtlr.CoreCtrl.functions_String(integer4, 0, 0, null, double1, double2, double3, 0, value, Type, null, null, null, 0);
                    }

                    // Before the text is applied, it is stored in String3 of this app's components
                    // whose ComponentType equals componentName.
                    SharedDataStructures.AppComponentsList.Where(x => x.ComponentType == componentName && x.AppID == applicationId).ToList().ForEach(c => c.String3 = readerValue);


                    // A null result, for example from a missing string variable, leaves the text
                    // unchanged and queues exceptionId.
                    if (readerValue != null)
                    {
                        matchingControl.ComboboxText = readerValue;

                    }
                    else
                    {
                        BaseCoreCtlr.CoreCtrl.queueProcedureLines2(exceptionId, 0, 0);
                    }

                }
                else if (property == "Visibility")
                {
                    string visibility = "";
                    // For Visibility, integer2 picks the source: 612 reads a boolean variable
                    // named by Type, 611 reads one named on the command 7006 line for integer5,
                    // and anything else uses value. The variables are typed 5 in the published
                    // app.
                    if (integer2 == 612)
                    {
                        visibility = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == Type && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID)?.BooleanValue.ToString();

                    }
                    else if (integer2 == 611)
                    {
                        var variableName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == integer5).FirstOrDefault()?.objectNameResolved;

                        visibility = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableName && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID)?.BooleanValue.ToString();

                    }
                    else
                    {



                        visibility = value;
                    }



                    // Only the text "false", in any letter case, hides the control. For example,
                    // "FALSE" hides it, while "no" or "0" leave it visible.
                    if (visibility.ToLower().Equals("false"))
                    {
                        matchingControl.Visible = false;

                    }
                    else
                    {
                        matchingControl.Visible = true;

                    }
                    // The visibility text is saved in String4 of this app's components whose
                    // ComponentType equals componentName.
                    SharedDataStructures.AppComponentsList.Where(x => x.ComponentType == componentName && x.AppID == applicationId).ToList().ForEach(c => c.String4 = visibility);


                }
                else if (property == "Enable")
                {
                    // For Enable, 612 and 611 read a boolean variable in the same way as
                    // Visibility. Otherwise integer3 equal to 21 enables the control and any other
                    // value disables it.
                    bool? temp = false;
                    if (integer2 == 612)
                    {

                        temp = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == Type && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID).BooleanValue;
                    }
                    else if (integer2 == 611)
                    {
                        var variableName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == integer5).FirstOrDefault().objectNameResolved;
                        temp = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableName && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID).BooleanValue;

                    }
                    else if (integer3 == 21)
                    {
                        temp = true;
                    }
                    else
                    {
                        temp = false;
                    }
                    // Only an actual true enables the control. A null boolean value disables it.
                    if (temp == true)
                    {
                        matchingControl.Enabled = true;

                    }
                    else
                    {
                        matchingControl.Enabled = false;

                    }
                }
                else if (property == "Left")
                {

                    // Left, Top, Width and Height share one way of resolving an integer. It starts
                    // with a literal, then by-name and by-ID integer variables, then panel-size
                    // system variables.
                    if (dataValue == "Literal Value")
                    {
                        // An empty literal falls back to double3, which Convert.ToInt32 rounds to
                        // the nearest even integer on ties: 12.5 gives 12 and 13.5 gives 14.
                        if (string.IsNullOrEmpty(value))
                        {
                            propertyValue = Convert.ToInt32(double3);

                        }
                        else
                        {

                            // A non-empty literal must parse as an integer, otherwise int.Parse
                            // throws.
                            propertyValue = int.Parse(value);
                        }
                    }
                    else if (dataValue == "Variable Value")
                    {


                        // This lookup dereferences the first matching variable directly, so the
                        // variable must exist.
                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.Where(x => x.VariableName == value && x.AppID == applicationId).FirstOrDefault().IntegerValue);


                    }

                    else if (dataValue == "Integer Variable Value")
                    {

                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == applicationId)?.IntegerValue);


                    }
                    else if (dataValue == "Integer Variable By ID")
                    {

                        // Procedure line command 7004, with integer5 as the object ID, supplies
                        // the variable name. Both lookups use the published app.
                        var temp651 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5).FirstOrDefault().objectNameResolved;

                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.Where(x => x.VariableName == temp651 && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault().IntegerValue);

                    }
                    else if (dataValue == "System Variable")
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
                                        if ((DrawControls.NewPanel2[i]).Tag.ToString() == applicationId.ToString())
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



                    // Left is stored in Double1, and Double2 is read back as the current top. This
                    // keeps the other coordinate when only one is changed.
                    SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == componentName && x.AppID == applicationId).ToList().ForEach(c => c.Double1 = propertyValue);

                    int top = 0;


                    // Example: with Double2 holding 40 and a new left of 120, the control moves to
                    // (120, 40). A missing component gives a top of 0.
                    top = Convert.ToInt32(SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == componentName && x.AppID == applicationId).FirstOrDefault()?.Double2);




                    matchingControl.Location = new System.Drawing.Point(propertyValue, top);



                }
                else if (property == "Top")
                {


                    if (dataValue == "Literal Value")
                    {

                        if (value == null || value == "")
                        {
                            propertyValue = (Convert.ToInt32(double3));
                        }
                        else
                        {
                            propertyValue = int.Parse(value);
                        }
                    }
                    else if (dataValue == "Variable Value")
                    {


                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.Where(x => x.VariableName == value && x.AppID == applicationId).FirstOrDefault().IntegerValue);


                    }
                    else if (dataValue == "Integer Variable Value")
                    {

                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == applicationId)?.IntegerValue);


                    }
                    else if (dataValue == "Integer Variable By ID")
                    {

                        var temp651 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5).FirstOrDefault().objectNameResolved;

                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.Where(x => x.VariableName == temp651 && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault().IntegerValue);

                    }
                    else if (dataValue == "System Variable")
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
                                        if ((DrawControls.NewPanel2[i]).Tag.ToString() == applicationId.ToString())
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



                    // Top mirrors Left. It writes Double2 and keeps the stored left from Double1.
                    SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == componentName && x.AppID == applicationId).ToList().ForEach(c => c.Double2 = propertyValue);

                    int left = 0;

                    left = Convert.ToInt32(SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == componentName && x.AppID == applicationId).FirstOrDefault()?.Double1);
                    Console.WriteLine(left);
                    Console.WriteLine(propertyValue);
                    matchingControl.Location = new System.Drawing.Point(left, propertyValue);



                }
                else if (property == "Width")
                {


                    if (dataValue == "Literal Value")
                    {

                        if (value == null || value == "")
                        {
                            propertyValue = (Convert.ToInt32(double3));
                        }
                        else
                        {
                            propertyValue = int.Parse(value);
                        }
                    }

                    else if (dataValue == "Variable Value")
                    {


                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.Where(x => x.VariableName == value && x.AppID == applicationId).FirstOrDefault().IntegerValue);


                    }

                    else if (dataValue == "Integer Variable Value")
                    {

                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == applicationId)?.IntegerValue);


                    }
                    else if (dataValue == "Integer Variable By ID")
                    {

                        var temp651 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5).FirstOrDefault().objectNameResolved;

                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.Where(x => x.VariableName == temp651 && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault().IntegerValue);

                    }
                    else if (dataValue == "System Variable")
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
                                        if ((DrawControls.NewPanel2[i]).Tag.ToString() == applicationId.ToString())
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



                    // Width is stored in Double3 and Height in Double4. The Set size rectangle
                    // branch reads these same four fields from a Rectangle component.
                    SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == componentName && x.AppID == applicationId).ToList().ForEach(c => c.Double3 = propertyValue);




                    // Only ControlWidth changes, so the stored height and position stay as they
                    // are.
                    matchingControl.ControlWidth = propertyValue;

                }

                else if (property == "Height")
                {


                    if (dataValue == "Literal Value")
                    {

                        if (value == null || value == "")
                        {
                            propertyValue = (Convert.ToInt32(double3));
                        }
                        else
                        {
                            propertyValue = int.Parse(value);
                        }
                    }

                    else if (dataValue == "Variable Value")
                    {


                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.Where(x => x.VariableName == value && x.AppID == applicationId).FirstOrDefault().IntegerValue);


                    }

                    else if (dataValue == "Integer Variable Value")
                    {

                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == applicationId)?.IntegerValue);


                    }
                    else if (dataValue == "Integer Variable By ID")
                    {

                        var temp651 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5).FirstOrDefault().objectNameResolved;

                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.Where(x => x.VariableName == temp651 && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault().IntegerValue);

                    }
                    else if (dataValue == "System Variable")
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
                                        if ((DrawControls.NewPanel2[i]).Tag.ToString() == applicationId.ToString())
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



                    SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == componentName && x.AppID == applicationId).ToList().ForEach(c => c.Double4 = propertyValue);




                    // Only ControlHeight changes, so the stored width and position stay as they
                    // are.
                    matchingControl.ControlHeight = propertyValue;

                }
                else if (property == "Set size rectangle")
                {
                    int RectangleLeft = 0;
                    int RectangleTop = 0;
                    int RectangleWidth = 0;
                    int RectangleHeight = 0;
                    // A positive integer2 names a Rectangle component through the command 9123
                    // procedure line. Its Double1 to Double4 become the left, top, width and
                    // height.
                    if (integer2 > 0)
                    {

                        string RectangleName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 && x.CommandID == 9123 && x.ObjectID == integer2).FirstOrDefault().objectNameResolved;
                        var findRecLinesDef = SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == RectangleName && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Rectangle").FirstOrDefault();

                        if (findRecLinesDef != null)
                        {
                            RectangleLeft = Convert.ToInt32(findRecLinesDef.Double1);
                            RectangleTop = Convert.ToInt32(findRecLinesDef.Double2);
                            RectangleWidth = Convert.ToInt32(findRecLinesDef.Double3);
                            RectangleHeight = Convert.ToInt32(findRecLinesDef.Double4);
                        }

                        // The control is moved and resized even when no Rectangle component
                        // matched. In that case all four values stay 0.
                        matchingControl.Location = new System.Drawing.Point(RectangleLeft, RectangleTop);
                        matchingControl.Size = new System.Drawing.Size(RectangleWidth, RectangleHeight);

                    }


                }
                else if (property == "On Change")
                {
                    int pId = 0;
                    pId = calledProcedureId;
                    // Only the procedure ID is recorded on the matching components. This call
                    // attaches no event handler to the control.
                    SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == componentName && x.AppID == applicationId).ToList().ForEach(c => c.OnChange = pId);



                }
                else if (property == "Tab Stop")
                {
                    // integer3 equal to 20 turns tab stop off. Any other value turns it on.
                    if (integer3 == 20)
                    {
                        matchingControl.TabStop = false;
                    }
                    else
                    {

                        matchingControl.TabStop = true;
                    }
                    
                }
                else if (property == "Active Control")
                {
                    // Select is called before Focus, so the control becomes the active control and
                    // then takes keyboard focus.
                    matchingControl.Select();
                    matchingControl.Focus();
                }else if (property == "BringToFront")
                {
                    matchingControl.BringToFront();
                }
                else if (property == "SendToBack")
                {
                    matchingControl.SendToBack();
                }
                else if (property == "Fill with query")
                {
                    string queryName = null;


                    // A positive integer5 resolves the query name from the command 1117 procedure
                    // line. Otherwise queryName stays null and the lookup searches for "Command".
                    if (integer5 > 0)
                    {
                        queryName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 && x.CommandID == 1117 && x.ObjectID == integer5).FirstOrDefault().objectNameResolved;
                    }


                    // Unlike Fill Combobox, this matches the Reader component by ComponentName,
                    // not String1. TotalRowsNumber decides how many rows are read.
                    int totalRowsComboDef = SharedDataStructures.AppComponentsList.Where(x => x.ComponentType == "Reader" && x.ComponentName == queryName + "Command" && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault().TotalRowsNumber;
                    var existingCombo = SharedDataStructures.AppComponentsList.Where(x => x.ComponentType == "Reader" && x.ComponentName == queryName + "Command" && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault();

                    int totalrowsIteratorCombo = 1;


                    // The shared hashTable and dictionary are replaced with this Reader's data.
                    // Later "Reader" lookups anywhere then see these rows until something swaps
                    // them again.
                    SharedDataStructures.hashTable = existingCombo.hash;
                    SharedDataStructures.dictionary = existingCombo.dic;
                    // Rows are read from index 1 upward, one per pass. For example, a total of 3
                    // reads rows 1, 2 and 3 and adds three items.
                    while (totalRowsComboDef > 0)
                    {

                        // Type names the column, and getReaderValue returns its value for the row
                        // at the given position.
                        string readValue = SharedLogics.getReaderValue(Type, totalrowsIteratorCombo);

                        matchingControl.AddItem(readValue);


                        totalrowsIteratorCombo = totalrowsIteratorCombo + 1;
                        totalRowsComboDef = totalRowsComboDef - 1;
                    }

                }

            }
        }


    }

}
