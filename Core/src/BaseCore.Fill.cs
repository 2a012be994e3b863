/*
 * Loads rows from per-user local SQLite tables into the shared dictionaries held in
 * SharedDataStructures.dictionaryList. Each method first finds its target dictionaries by taking
 * the last "Dictionary" component with the given name in the published app and using its Integer1
 * as the list index. It then runs one query over localConnection and copies each row into those
 * dictionaries under a position or name key. A key that already exists is never overwritten, and a
 * row that throws is skipped so the rest still load. fillCodingNameDictionary also writes the
 * final position into an app variable and into a Reader component.
 */
using Folio.SharedDataStructure;
using MySqlX.XDevAPI;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {
        /// <summary>
        /// Fills two parallel dictionaries keyed by 1-based position in AppName order, with names
        /// in dic1Name and IDs in dic2Name, so the same key links a name to its ID.
        /// </summary>
        public void fillCodingNameDictionary(string dic1Name, string dic2Name, string appPosition_Counter, string queryName)
        {
            // Both named dictionary components must already be registered for the published app;
            // when several share a name, the last one in the list wins.
            int dictionaryPos = SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == dic1Name && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Dictionary").LastOrDefault().Integer1;
            int dictionaryColumnNo = SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == dic2Name && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Dictionary").LastOrDefault().Integer1;

            string ta = getLocalTableNameFor1001("Coding Apps", SharedDataStructures.publishedApID, SharedDataStructures.user_id);

            string sqlQuery = "select AppID, AppName from " + ta + " where UserID =" + SharedDataStructures.user_id.ToString() + " ORDER BY AppName;; ";

            SQLiteCommand iCmd = new SQLiteCommand(sqlQuery, localConnection);
            SQLiteDataReader iReader;

            iReader = iCmd.ExecuteReader();
            // Keys start at 1, and position advances even for a row whose insert failed, so keys
            // stay aligned with row order.
            int position = 1;

            while (iReader.Read())
            {
                try
                {
                    // A key that is already present, for example from an earlier call, keeps its
                    // old value, because this method does not clear either dictionary first.
                    if (!SharedDataStructures.dictionaryList[dictionaryPos].Contains(position))
                    {
                        SharedDataStructures.dictionaryList[dictionaryPos].Add(position, Convert.ToString(iReader["AppName"]));
                    }

                    if (!SharedDataStructures.dictionaryList[dictionaryColumnNo].Contains(position))
                    {
                        SharedDataStructures.dictionaryList[dictionaryColumnNo].Add(position, Convert.ToInt32(iReader["AppID"]));
                    }
                }
                catch
                {

                }

                position++;
            }
            iReader.Close();

            // After the loop, position is one past the last key: 3 rows give keys 1 to 3 and
            // position 4. That value is stored as the named counter, creating the variable on
            // first use and updating it afterwards.
            int exist = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == appPosition_Counter && x.AppID == SharedDataStructures.publishedApID).Count();

            if (exist == 0)
            {
                FolioSql.AddToAppVariables(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion, appPosition_Counter, "Integer", position, SharedDataStructures.user_id);
            }
            else
            {
                FolioSql.UpdateToAppVariable(appPosition_Counter, position, SharedDataStructures.publishedApID, 1);
            }

            // The existence check matches a component with this name of any type, while both
            // branches set TotalRowsNumber to the same one-past-last position only on components
            // of type Reader.
            exist = SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == queryName + "Command" && x.AppID == SharedDataStructures.publishedApID).Count();
            if (exist == 0)
            {
                FolioSql.AddToComponents2(localConnection, SharedDataStructures.publishedApID, "Reader", queryName + "Command", SharedDataStructures.user_id, 0, 0, 0, 0, 0, 0, 0, null, null, null, 0, 0, 0, 0, 0, "", 0, "", 0);
                SharedDataStructures.AppComponentsList.Where(x => x.ComponentType == "Reader" && x.ComponentName == queryName + "Command" && x.AppID == SharedDataStructures.publishedApID).ToList().ForEach(c => c.TotalRowsNumber = position);
            }
            else
            {
                SharedDataStructures.AppComponentsList.Where(x => x.ComponentType == "Reader" && x.ComponentName == queryName + "Command" && x.AppID == SharedDataStructures.publishedApID).ToList().ForEach(c => c.TotalRowsNumber = position);
            }
        }

        /// <summary>
        /// Maps each resolved entity name to its stored icon data in dic1Name and to the supplied
        /// webLinkValue bitmap in dic2Name.
        /// </summary>
        public void fillDesktopIconDictionary(string dic1Name, string dic2Name, Bitmap webLinkValue)
        {
            int dicName = SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == dic1Name && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Dictionary").LastOrDefault().Integer1;
            int dicUrl = SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == dic2Name && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Dictionary").LastOrDefault().Integer1;

            string t1 = getLocalTableNameFor1001("Search", SharedDataStructures.publishedApID, SharedDataStructures.user_id);

            // The subquery keeps the highest UpdateID for each EntityNameResolved among rows with
            // PlatformID 21 and actionID 2. The outer query then returns the rows whose PlatformID
            // and UpdateID pair matches one of those results.
            string sqlQuery = "SELECT * FROM " + t1 + " WHERE (PlatformID, UpdateID) IN (SELECT  PlatformID,MAX(UpdateID) FROM " + t1 + " where PlatformID=21 and actionID =2 GROUP BY EntityNameResolved);";

            SQLiteCommand iCmd = new SQLiteCommand(sqlQuery, localConnection);
            SQLiteDataReader iReader;

            iReader = iCmd.ExecuteReader();
            while (iReader.Read())
            {
                try
                {
                    string entityNameResolved = Convert.ToString(iReader["EntityNameResolved"]);
                    int iconFileIndex = iReader.GetOrdinal("IconFile");
                    // A row with a null IconFile gets no icon entry but still gets a link entry
                    // below, so dic2Name can hold names that dic1Name lacks.
                    if (!(iReader.IsDBNull(iconFileIndex)))
                    {
                        // The column value is stored exactly as it was read, with no conversion to
                        // an image.
                        object iconFileBA = iReader["IconFile"];
                        // If several rows share an entity name, only the first one read is kept.
                        if (!SharedDataStructures.dictionaryList[dicName].Contains(entityNameResolved))
                        {
                            SharedDataStructures.dictionaryList[dicName].Add(entityNameResolved, iconFileBA);
                        }
                    }
                    if (!SharedDataStructures.dictionaryList[dicUrl].Contains(entityNameResolved))
                    {
                        // Every entity is mapped to the same webLinkValue instance.
                        SharedDataStructures.dictionaryList[dicUrl].Add(entityNameResolved, webLinkValue);
                    }
                }
                catch
                {
                    // A failing row is logged and skipped, and the loop continues with the next
                    // row.
                    Debug.WriteLine("Insert into Icon dictionary exception! 1335");
                }
            }
            iReader.Close();
        }

        /// <summary>
        /// Rebuilds one dictionary from the targetName column of the procedure's active type 1
        /// lines, keyed 0, 1, 2 in ProcedureLine order.
        /// </summary>
        public void fillCodingProcedureLineDictionaries(string dic1Name, string targetName, int appID, int procedureID)
        {
            int codeDictionary = SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == dic1Name && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Dictionary").LastOrDefault().Integer1;

            string t1 = getLocalTableNameFor1001("Procedures", SharedDataStructures.publishedApID, SharedDataStructures.user_id);

            string query = "select * from " + t1 + " where AppID=" + appID.ToString() + " and UserID = " + SharedDataStructures.user_id.ToString() + " and ProcedureID= " + procedureID.ToString() + " and Type = 1 and Isactive =1 order by ProcedureLine;";

            SQLiteCommand iCmd = new SQLiteCommand(query, localConnection);
            SQLiteDataReader iReader;

            iReader = iCmd.ExecuteReader();
            // Keys start at 0. The dictionary is cleared before reading because otherwise the
            // Contains check below would keep stale values from a previous procedure under the
            // same keys.
            int pos = 0;
            //need to clear existing dictionary 
            SharedDataStructures.dictionaryList[codeDictionary].Clear();
            if (iReader.HasRows)
            {
                while (iReader.Read())
                {
                    try
                    {
                        // The column named by targetName is looked up again on every row.
                        int targetNameIndex = iReader.GetOrdinal(targetName);
                        if (!(iReader.IsDBNull(targetNameIndex)))
                        {
                            int ProcedureLine = Convert.ToInt32(iReader[targetName]);

                            if (!SharedDataStructures.dictionaryList[codeDictionary].Contains(pos))
                            {
                                SharedDataStructures.dictionaryList[codeDictionary].Add(pos, ProcedureLine);
                                // pos advances only when a value is added, so null rows leave no
                                // gaps: values 5, null and 7 become {0: 5, 1: 7}.
                                pos++;
                            }
                        }
                    }
                    catch
                    {
                        // A failing row is logged and skipped, and the loop continues with the
                        // next row.
                        Debug.WriteLine("Insert into Icon dictionary exception! 1335");
                    }
                }
            }
            iReader.Close();
        }

        /// <summary>
        /// Works like fillCodingNameDictionary but reads the "Desktop Icons" table, puts IDs in
        /// dic1Name and names in dic2Name, and records no counter.
        /// </summary>
        public void fillAppNameDictionary(string dic1Name, string dic2Name)
        {
            int appIDList = SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == dic1Name && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Dictionary").LastOrDefault().Integer1;
            int dictionaryColumnNo = SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == dic2Name && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Dictionary").LastOrDefault().Integer1;

            string t1 = getLocalTableNameFor1001("Desktop Icons", SharedDataStructures.publishedApID, SharedDataStructures.user_id);

            string query = "Select AppID, AppName From " + t1 + " Where UserID=" + SharedDataStructures.user_id.ToString() + " ORDER BY AppName;";

            SQLiteCommand iCmd = new SQLiteCommand(query, localConnection);
            SQLiteDataReader iReader;

            iReader = iCmd.ExecuteReader();
            int position = 1;
            while (iReader.Read())
            {
                try
                {
                    // These are unboxing casts rather than Convert, so a value whose stored type
                    // is not exactly int or string throws and the catch skips the row.
                    int appID = (int)iReader["AppID"];
                    string appName = (string)iReader["AppName"];

                    if (!SharedDataStructures.dictionaryList[appIDList].Contains(position))
                    {
                        SharedDataStructures.dictionaryList[appIDList].Add(position, appID);
                    }

                    if (!SharedDataStructures.dictionaryList[dictionaryColumnNo].Contains(position))
                    {
                        SharedDataStructures.dictionaryList[dictionaryColumnNo].Add(position, appName);
                    }
                }
                catch
                {
                    Debug.WriteLine("Insert into Icon dictionary exception! 1335");
                }
                // position advances for every row, so keys follow row order even when a row fails.
                position++;
            }

            iReader.Close();
        }
    }
}
