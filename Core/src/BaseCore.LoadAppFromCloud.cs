/*
 * Brings a published app's procedure lines up to date and rebuilds the in-memory copy for one
 * running instance. It reads the newest published version from the central MySQL database, and if
 * that version is newer than the client's, it downloads the lines through the web API. It replaces
 * the app's rows in the local SQLite table PublishAppProcedures inside a single transaction,
 * optionally caching referenced files along the way. It then clears the shared lists and drawn
 * controls tied to runningID and reloads from the local database. If nothing was downloaded and
 * runningID has no in-memory lines yet, it still loads from the local database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Data.SQLite;
using MySql.Data.MySqlClient;
using Folio.SharedDataStructure;
using Folio.Win;
using Folio.Win.CustomControls;

namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {
        /// <summary>
        /// Returns the downloaded lines, or null when the server version is not newer than
        /// ClientMinVersion or the web API returned null. loadAppID selects the published app;
        /// runningID keys every in-memory structure that is cleared and reloaded.
        /// </summary>
        public async Task<List<ProcedurelinesClass>> LoadAppProceduresAndDataStructuresFromCloudNew(int loadAppID, int runningID, int ClientMinVersion, bool cacheFiles)
        {
            // Stays null unless a newer version is fetched, and that null is what callers receive
            // on the no-update path.
            List<ProcedurelinesClass> proclist = null;
            List<int> appidlist = new List<int>();
            using (MySqlConnection cn = new MySqlConnection(SharedDataStructures.connectionString))
            {
                cn.Open();
                int versiondb = 0;
                using (cmd = new MySqlCommand("centraldbset.clientBottomPublishedApps3", cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add("@AppIDIn", MySqlDbType.Int32).Value = loadAppID;
                    // The stored procedure's single scalar is taken as the newest published
                    // version number for loadAppID.
                    versiondb = Convert.ToInt32(cmd.ExecuteScalar());
                }
                Console.WriteLine("SignIn_MaxServerVersion: " + versiondb);
                Console.WriteLine("SignIn_ClientMaxVersion: " + ClientMinVersion);
                // For example, a server version of 7 against ClientMinVersion 5 downloads version
                // 7, while a server version of 5 against 5 skips the download.
                if (versiondb > ClientMinVersion)
                {
                    // Reading .Result blocks until the web API task finishes.
                    proclist = WebApis.getProceduresWebApi(loadAppID, versiondb).Result;

                    // Resolved before the transaction because every cached file in the loop is
                    // written against this one table name.
                    string localCacheName = getLocalTableNameFor1001("Cache", SharedDataStructures.AppID, SharedDataStructures.user_id, null, null);

                    if (proclist != null)
                    {
                        using (SQLiteTransaction trn1 = localConnection.BeginTransaction())
                        {
                            try
                            {
                                // Runs inside trn1, so a failed insert later rolls the removal
                                // back as well. An empty proclist still clears the old data and
                                // commits with no new rows.
                                clearOldData(loadAppID, versiondb, trn1);
                                string resolveddomain = null;
                                string localSearchName = getLocalTableNameFor1001("Search", SharedDataStructures.publishedApID, SharedDataStructures.user_id, null, null);

                                // A table name of "0" is treated as no search table, which leaves
                                // resolveddomain null.
                                if (localSearchName != "0")
                                {
                                    // Looks up the resolved entity name for this app where
                                    // ActionID is 2 and PlatformID is 20. Only the first column of
                                    // the first row is used.
                                    string query2 = "Select EntityNameResolved from " + localSearchName + " where integer1 = " + loadAppID + " and ActionID = " + 2.ToString() + " and PlatformID = " + 20 + ";";
                                    SQLiteCommand myCommand2 = new SQLiteCommand(query2, localConnection);
                                    // Convert.ToString turns a missing row (null scalar) into an
                                    // empty string, which the IsNullOrEmpty check below treats the
                                    // same as null.
                                    resolveddomain = Convert.ToString(myCommand2.ExecuteScalar());
                                }
                                else
                                {
                                    resolveddomain = null;
                                }

                                // There is one named parameter per column, and each is filled from
                                // the matching ProcedurelinesClass member in the loop.
                                string query = "INSERT INTO PublishAppProcedures (ID,ResolvedDomain, AppID, AppVersion, " +
                                "ProcedureID, ProcedureLine, CommandID, ObjectNameResolved," +
                                "Double1,Double2, Double3,Double4,Double5,Double6,Double7," +
                                "Integer1,Integer2,Integer3, Integer4, Integer5,Integer6,Integer7," +
                                "String1, String2, String3, String4, String5, String6, String7, Parent,ParentID," +
                                "Active,CalledProcedureID,ObjectID,ExceptionProcedureID ) VALUES (@ID,@ResolvedDomain, @AppID," +
                                "@AppVersion, @ProcedureID, @ProcedureLine, @CommandID, @ObjectNameResolved, @Double1,@Double2, @Double3,@Double4,@Double5,@Double6,@Double7," +
                                "@Integer1,@Integer2,@Integer3, @Integer4, @Integer5,@Integer6,@Integer7, @String1, @String2,"
                                + "@String3, @String4, @String5,@String6,@String7, @Parent,@ParentID, @Active,@CalledProcedureID, @ObjectID, @ExceptionProcedureID)";

                                foreach (ProcedurelinesClass procedurelinesClass in proclist)
                                {

                                    // A fresh command is built for every line, so parameters never
                                    // carry over from the previous row.
                                    SQLiteCommand myCommand = new SQLiteCommand(query, localConnection);
                                    // Enlists each insert in trn1 so that all rows commit or roll
                                    // back together with clearOldData.
                                    myCommand.Transaction = trn1;
                                    myCommand.Parameters.AddWithValue("@ID", procedurelinesClass.ID);
                                    // The same resolved domain is stamped on every inserted row.
                                    // An empty or missing lookup binds null instead.
                                    if (!string.IsNullOrEmpty(resolveddomain))
                                    {
                                        myCommand.Parameters.AddWithValue("@ResolvedDomain", resolveddomain);
                                    }
                                    else
                                    {
                                        myCommand.Parameters.AddWithValue("@ResolvedDomain", null);
                                    }
                                    myCommand.Parameters.AddWithValue("@AppID", procedurelinesClass.AppID);
                                    myCommand.Parameters.AddWithValue("@AppVersion", procedurelinesClass.AppVersion);
                                    myCommand.Parameters.AddWithValue("@ProcedureID", procedurelinesClass.ProcedureID);
                                    myCommand.Parameters.AddWithValue("@ProcedureLine", procedurelinesClass.ProcedureLine);
                                    myCommand.Parameters.AddWithValue("@CommandID", procedurelinesClass.CommandID);
                                    myCommand.Parameters.AddWithValue("@ObjectNameResolved", procedurelinesClass.objectNameResolved);
                                    myCommand.Parameters.AddWithValue("@Double1", procedurelinesClass.Double1);
                                    myCommand.Parameters.AddWithValue("@Double2", procedurelinesClass.Double2);
                                    myCommand.Parameters.AddWithValue("@Double3", procedurelinesClass.Double3);
                                    myCommand.Parameters.AddWithValue("@Double4", procedurelinesClass.Double4);
                                    myCommand.Parameters.AddWithValue("@Double5", procedurelinesClass.Double5);
                                    myCommand.Parameters.AddWithValue("@Double6", procedurelinesClass.Double6);
                                    myCommand.Parameters.AddWithValue("@Double7", procedurelinesClass.Double7);
                                    myCommand.Parameters.AddWithValue("@Integer1", procedurelinesClass.Integer1);
                                    myCommand.Parameters.AddWithValue("@Integer2", procedurelinesClass.Integer2);
                                    myCommand.Parameters.AddWithValue("@Integer3", procedurelinesClass.Integer3);
                                    myCommand.Parameters.AddWithValue("@Integer4", procedurelinesClass.Integer4);
                                    myCommand.Parameters.AddWithValue("@Integer5", procedurelinesClass.Integer5);
                                    myCommand.Parameters.AddWithValue("@Integer6", procedurelinesClass.Integer6);
                                    myCommand.Parameters.AddWithValue("@Integer7", procedurelinesClass.Integer7);
                                    myCommand.Parameters.AddWithValue("@String1", procedurelinesClass.String1);
                                    myCommand.Parameters.AddWithValue("@String2", procedurelinesClass.String2);
                                    myCommand.Parameters.AddWithValue("@String3", procedurelinesClass.String3);
                                    myCommand.Parameters.AddWithValue("@String4", procedurelinesClass.String4);
                                    myCommand.Parameters.AddWithValue("@String5", procedurelinesClass.String5);
                                    myCommand.Parameters.AddWithValue("@String6", procedurelinesClass.String6);
                                    myCommand.Parameters.AddWithValue("@String7", procedurelinesClass.String7);
                                    myCommand.Parameters.AddWithValue("@Parent", procedurelinesClass.parent);
                                    myCommand.Parameters.AddWithValue("@Active", procedurelinesClass.Active);
                                    myCommand.Parameters.AddWithValue("@CalledProcedureID", procedurelinesClass.CalledProcedureID);
                                    myCommand.Parameters.AddWithValue("@ObjectID", procedurelinesClass.ObjectID);
                                    myCommand.Parameters.AddWithValue("@ParentID", procedurelinesClass.ParentID);
                                    myCommand.Parameters.AddWithValue("@ExceptionProcedureID", procedurelinesClass.ExceptionProcedureID);

                                    // When caching is requested, a line with CommandID 1114 and
                                    // Integer2 561 has its String3 passed to cacheFilesToLocal
                                    // before the row itself is inserted.
                                    if (cacheFiles == true && procedurelinesClass.CommandID == 1114 && procedurelinesClass.Integer2 == 561) // Import Data
                                    {
                                        cacheFilesToLocal(localCacheName, procedurelinesClass.String3, null, null, procedurelinesClass.UserID, procedurelinesClass.AppID, SharedDataStructures.ifCoding, false, false);
                                    }

                                    // The same caching applies when CommandID is 9103 and Integer1
                                    // is 561, but String1 is passed instead.
                                    if (cacheFiles == true && procedurelinesClass.CommandID == 9103 && procedurelinesClass.Integer1 == 561) //set the global variables from Database
                                    {
                                        cacheFilesToLocal(localCacheName, procedurelinesClass.String1, null, null, procedurelinesClass.UserID, procedurelinesClass.AppID, SharedDataStructures.ifCoding, false, false);
                                    }

                                    myCommand.ExecuteNonQuery();

                                }
                                // Commit happens only after every line has been inserted and
                                // cached.
                                trn1.Commit();
                            }
                            catch
                            {
                                // Any exception from the clear, the lookup, caching or an insert
                                // undoes the whole batch. The exception is not rethrown, so the
                                // in-memory reload below still runs against whatever the local
                                // table now holds.
                                trn1.Rollback();
                            }
                        }


                        // With no in-memory procedure lines for runningID, every shared list and
                        // drawn-control collection tied to it is purged before reloading.
                        // Otherwise only the dictionary entry is dropped.
                        if (!SharedDataStructures.ProcedurelinesDictionary.ContainsKey(runningID))
                        {
                            //remove the clerard controls as they have closing events in various forms ex close a webbrowser on closing the map , reload the map on 
                            //procedure Run
                            SharedDataStructures.AppComponentsList.RemoveAll(x => x.AppID == runningID);
                            // These entries match on AppID equal to runningID, not loadAppID.
                            SharedDataStructures.SQLConstructionList.RemoveAll(x => x.AppID == runningID);
                            SharedDataStructures.AppVariablesList.RemoveAll(x => x.AppID == runningID);

                            SharedDataStructures.ProcedurelinesDictionary.Remove(runningID);


                            DrawControls.DrawImageAppProcedure2.Remove(runningID);
                            DrawControls.DrawRichTextboxAppProcedure.RemoveAll(x => x.Tag!=null  && ((CustomTag)x.Tag).runningID == runningID);
                            // Video tiles store the running ID inside the MetroTile's own Tag,
                            // which is converted to an int for the comparison.
                            DrawControls.DrawVideoAppProcedureListBox.RemoveAll(x=> x.Tag!=null && Convert.ToInt32(((MetroFramework.Controls.MetroTile)x.Tag).Tag) == runningID);
                
                            // The matching timers are copied to a list and disposed first. They
                            // are removed from DrawTimerAppProcedureListBox afterwards, further
                            // down.
                            foreach (var item in DrawControls.DrawTimerAppProcedureListBox.Where(x => x.runningID == runningID).ToList())
                            {
                                item.Dispose();
                            }
                            // Map controls carry the running ID in AccessibleName, parsed as an
                            // int.
                            DrawControls.DrawMapAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == runningID);

                            DrawControls.DrawWebBrowserTabControlListBox.RemoveAll(x=>x.Tag!=null  && ((CustomTag)x.Tag).runningID == runningID);//This line closes the user controls which are oper but its linked procesus is edited

                            // When no browser process maps to runningID, FirstOrDefault yields a
                            // default pair whose Key is 0, so the Remove call below is made with
                            // key 0.
                            uint key = DrawControls.BrowswerProcessIDDictionary.FirstOrDefault(x => x.Value == runningID).Key;
                            DrawControls.BrowswerProcessIDDictionary.Remove(key);
                            
                            DrawControls.DrawTimerAppProcedureListBox.RemoveAll(x => x.runningID == runningID);

                            DrawControls.DrawLabelAppProcedureListBox.RemoveAll(x => x.Tag!=null  && ((CustomTag)x.Tag).runningID == runningID);


                            DrawControls.DrawTextboxAppProcedureListBox.RemoveAll(x=>x.Tag!=null  && ((CustomTag)x.Tag).runningID == runningID);


                            
                            // This collection and the combobox one are indexed by runningID first,
                            // and then filtered by the tag's runningID.
                            DrawControls.DrawPanelAppProcedureListBox[runningID].RemoveAll(x => x.Tag != null && ((CustomTag)x.Tag).runningID == runningID);


                            DrawControls.DrawListboxAppProcedureListBox.RemoveAll(x=>x.Tag!=null  && ((CustomTag)x.Tag).runningID == runningID); 
                            DrawControls.DrawImageListboxAppProcedureListBox.RemoveAll(x=>x.Tag!=null  && ((CustomTag)x.Tag).runningID == runningID);

                            DrawControls.DrawCustomComboboxAppProcedureListBox[runningID].RemoveAll(x=>x.Tag!=null  && ((CustomTag)x.Tag).runningID == runningID);


                            DrawControls.DrawPdfControlAppProcedureListBox.RemoveAll(x => x.Tag != null && ((CustomTag)x.Tag).runningID == runningID); 

                            // Cleared last, just before LoadDatafromClientDBToDataStructure
                            // rebuilds the structures from the committed local rows.
                            SharedDataStructures.buildArrayList.Remove(runningID);
                            LoadDatafromClientDBToDataStructure(loadAppID, runningID);
                        }
                        else
                        {
                            // The existing entry is removed so the reload below replaces it
                            // instead of being skipped.
                            SharedDataStructures.ProcedurelinesDictionary.Remove(runningID);
                            LoadDatafromClientDBToDataStructure(loadAppID, runningID);
                        }

                    }
                }
                // Covers both the no-update path and a null download. Lines are loaded from the
                // local database only when runningID still has no in-memory entry at this point.
                if (!SharedDataStructures.ProcedurelinesDictionary.ContainsKey(runningID))
                {
                    LoadDatafromClientDBToDataStructure(loadAppID, runningID);
                }
            }

            return proclist;
        }
    }
}
