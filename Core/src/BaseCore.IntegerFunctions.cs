/*
 * Computes a numbered integer-valued function for the app's procedure runtime and returns it as a
 * double. The functionID picks one case of a single switch, and each case reads the optional
 * doubles and strings in its own way. Those doubles are often codes that say whether a string is a
 * literal, the name of an app variable, or a procedure line whose resolved object name names a
 * variable. The cases measure the design or published panels, query the local SQLite store or the
 * MySQL backend, sign users in and store passwords through the web APIs, and do date, rounding and
 * disk-size arithmetic. All of them read and write the shared state in SharedDataStructures, such
 * as ifCoding, publishedApID, user_id and the variable and component lists. Any exception is
 * caught and logged, the exception procedure given by exceptionID is queued, and result is
 * returned with whatever value it held when the exception was thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Windows.Forms;
using System.Diagnostics;
using MySql.Data.MySqlClient;
using System.Data.SQLite;
using Folio.SharedDataStructure;
using Form = System.Windows.Forms.Form;
using static Folio.Win.DrawControls;

namespace Core
{
    public partial class BaseCore
    {
        /// <summary>
        /// Every path, including the catch path, returns the local double result, so callers never
        /// receive null despite the nullable return type. The parameters have no fixed meaning:
        /// each case below decides which ones it reads.
        /// </summary>
        public override double? functions_Integer(int functionID, double inputValue1 = 0, double double1 = 0, double double2 = 0, double double3 = 0, string string1 = null, string string2 = null, string string3 = null, int exceptionID = 0)
        {

            // Deletes every row of the named table but keeps the table itself. The name is
            // concatenated into the SQL because a table name cannot be sent as a command
            // parameter. Only case 17 calls it, to empty the tables that depend on Users.
            void ClearTable(SQLiteConnection connection, string tableName)
            {
                string sql = $"DELETE FROM {tableName}";
                using (SQLiteCommand command = new SQLiteCommand(sql, connection))
                {
                    command.ExecuteNonQuery();
                    Console.WriteLine($"Data cleared from {tableName} table.");
                }
            }


            // Starts at 0, so any path that assigns nothing returns 0. Examples are an unknown
            // functionID, case 23 when double1 is not 1, case 33 for values other than 0 and 21,
            // case 11 for counts above 1, and case 453 when the drive is not ready.
            double result = 0;
            try
            {
                // For these four codes, string1 arrives holding a variable's name and is replaced
                // by that variable's StringValue before the switch runs. Every case therefore
                // reads the value, not the name. For example, case 421 relies on this for code
                // 662.
                if (double1 == 622 || double1 == 632 || double1 == 672 || double1 == 662)
                {
                    string1 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string1).StringValue;
                }

                switch (functionID)
                {
                    // Width. In design mode (ifCoding 1) this is the editing panel NewPanel;
                    // otherwise it is the desktop bounds of the hosting Form.
                    case 1:
                        {
                            if (SharedDataStructures.ifCoding == 1)
                            {
                                result = NewPanel.Size.Width;
                            }
                            else
                            {
                                result = Form.DesktopBounds.Width;
                            }
                            break;
                        }
                    // Height, chosen the same way as the width in case 1.
                    case 2:
                        {


                            if (SharedDataStructures.ifCoding == 1)
                            {
                                result = NewPanel.Size.Height;
                            }
                            else
                            {
                                result = Form.DesktopBounds.Height;
                            }
                            break;
                        }
                    // Width of the published app's area. Design mode uses NewPanel, while a run
                    // scans NewPanel2 for panels whose Tag text equals publishedApID.
                    case 3:
                        {
                            if (SharedDataStructures.ifCoding == 1)
                            {
                                result = NewPanel.Size.Width;
                            }
                            else
                            {
                                for (int i = 0; i < NewPanel2.Count; i++)
                                {
                                    if (NewPanel2[i] != null)
                                    {
                                        // A panel described as DesktopAppPanel with the matching
                                        // Tag gives its own width, and the break ends the scan
                                        // over NewPanel2. Tag and publishedApID are compared as
                                        // strings, so an int Tag of 7 matches an ID of 7.
                                        if (NewPanel2[i].AccessibleDescription == "DesktopAppPanel" && NewPanel2[i].Tag.ToString() == SharedDataStructures.publishedApID.ToString())
                                        {
                                            result = NewPanel2[i].Size.Width;
                                            break;
                                        }
                                        else if (NewPanel2[i].Tag.ToString() == SharedDataStructures.publishedApID.ToString()) //This works only for 1 iC app having multiple windows opened from a single vbScreen. Reference Link: 11/25/2024 for multiple windows in a single iC Screen
                                        {
                                            // Only direct child controls of type Panel are
                                            // examined; deeper descendants are not searched.
                                            foreach (Panel panel in NewPanel2[i].Controls.OfType<Panel>())
                                            {
                                                if (panel.AccessibleDescription == "App Apps")
                                                {
                                                    result = panel.Size.Width;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    // Height of the published app's area, found by the same scan and the same
                    // rules as the width in case 3.
                    case 4:
                        {
                            if (SharedDataStructures.ifCoding == 1)
                            {
                                result = NewPanel.Size.Height;
                            }
                            else
                            {
                                for (int i = 0; i < NewPanel2.Count; i++)
                                {
                                    if (NewPanel2[i] != null)
                                    {
                                        if (NewPanel2[i].AccessibleDescription == "DesktopAppPanel" && NewPanel2[i].Tag.ToString() == SharedDataStructures.publishedApID.ToString())
                                        {
                                            result = NewPanel2[i].Size.Height;
                                            break;
                                        }
                                        else if (NewPanel2[i].Tag.ToString() == SharedDataStructures.publishedApID.ToString()) //This works only for 1 iC app having multiple windows opened from a single vbScreen. Reference Link: 11/25/2024 for multiple windows in a single iC Screen
                                        {
                                            foreach (Panel panel in NewPanel2[i].Controls.OfType<Panel>())
                                            {
                                                if (panel.AccessibleDescription == "App Apps")
                                                {
                                                    result = panel.Size.Height;
                                                    break;
                                                }   
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    case 5:


                        // The registry entry whose AppID equals publishedApID decides the outcome.
                        // A tray app gives 0; any other app gives the current user_id.
                        if (SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.AppID == SharedDataStructures.publishedApID).IfTrayApp == true)
                        {
                            result = 0;
                        }
                        else
                        {
                            result = SharedDataStructures.user_id;
                        }
                        break;



                    case 6:


                        // The query name and its argument are passed here as string3 then string2.
                        // Case 91 passes string1 then string2 instead. The returned text must
                        // parse as an Int32.
                        result = Convert.ToInt32(SharedLogics.getExecutedQueryReaderValue(string3, string2));
                        break;

                    case 7:

                        // The app-user ID for the current user. Design mode always gives 0. A run
                        // first looks in the local "App Users" table and creates an ID on the
                        // backend only when no row exists.
                        int appUserID = 0;
                        if (SharedDataStructures.ifCoding == 1)
                        {
                            appUserID = 0;
                        }
                        else
                        {
                            string tableName = getLocalTableNameFor1001("App Users", SharedDataStructures.publishedApID, SharedDataStructures.user_id);
                            // UserID is quoted as a text literal while AppID is written bare. The
                            // AppID comes from the first registry entry flagged IfADesktopApp, not
                            // from publishedApID, although publishedApID does pick the table name.
                            string appUserSql = "select AppUserID from " + tableName + " where UserID = \"" + SharedDataStructures.user_id.ToString() + "\" and AppID = " + SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.IfADesktopApp == true).AppID + ";";
                            command = new SQLiteCommand(appUserSql, localConnection);
                            var appUserResult = command.ExecuteScalar();
                            // ExecuteScalar returns null when the query yields no row. That case
                            // is the signal to ask the backend for a new ID.
                            if (appUserResult != null)
                            {
                                appUserID = Convert.ToInt32(appUserResult);
                            }
                            else
                            {
                                // The MySQL connection con is opened just for this
                                // stored-procedure call and closed right after the output value is
                                // read.
                                con.Open();
                                cmd = new MySqlCommand("history.createAppUserID", con);
                                cmd.CommandType = CommandType.StoredProcedure;
                                cmd.Parameters.Add(new MySqlParameter("InputAppID", SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.IfADesktopApp == true).AppID));
                                cmd.Parameters.Add(new MySqlParameter("InputUserID", SharedDataStructures.user_id));
                                cmd.Parameters.Add(new MySqlParameter("ClientTimeIN", SharedLogics.GetNistTime1()));
                                // The app name is lowercased, trimmed and stripped of spaces
                                // before it is sent. For example, " My App " becomes "myapp".
                                cmd.Parameters.Add(new MySqlParameter("AppNameIn", SharedDataStructures.newAppName.ToLower().Trim().Replace(" ", "")));
                                // The procedure fills @OutAppUserID as an Int32 output parameter,
                                // and it becomes readable only after ExecuteNonQuery has returned.
                                cmd.Parameters.Add(new MySqlParameter("@OutAppUserID", MySqlDbType.Int32));
                                cmd.Parameters["@OutAppUserID"].Direction = ParameterDirection.Output;
                                cmd.ExecuteNonQuery();
                                appUserID = (int)cmd.Parameters["@OutAppUserID"].Value;
                                con.Close();
                            }
                        }  
                        result = appUserID;
                        break;
                    case 8:


                        // The user's Language column from the local Users table, chosen by
                        // SharedDataStructures.AppID rather than publishedApID. When no row
                        // matches, ExecuteScalar yields null, which Convert.ToInt32 turns into 0.
                        string tableName3 = getLocalTableNameFor1001("Users", SharedDataStructures.AppID, SharedDataStructures.user_id);
                        command = new SQLiteCommand("select Language from " + tableName3 + " where UserID = " + SharedDataStructures.user_id.ToString(), localConnection);
                        
                        result = Convert.ToInt32(command.ExecuteScalar());
                        break;

                    case 9:
                        // Gives 2 when FileManagerList holds any entry and 1 when it is empty. The
                        // count itself is not returned.
                        int all = SharedDataStructures.FileManagerList.Count();
                        if (all > 0)
                        {
                            result = 2;
                        }
                        else
                        {
                            result = 1;
                        }
                        break;


                    case 10:
                        // Creates a user ID for a name. The name is string1, unless double2 is
                        // 661, in which case it is the variable named by the first procedure line
                        // whose ProcedureID is 661.
                        string VariableNameFrom661 = string1;
                        if (double2 == 661)
                        {

                            string temp661 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;
                            VariableNameFrom661 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == temp661).StringValue;
                        }
                        // The name is normalised the same way as sign-in and password setting do.
                        // For example, "New User" becomes "newuser".
                        VariableNameFrom661 = VariableNameFrom661.Replace(" ", "").ToLower();
                        result = AddUser.CreateNewUserID(VariableNameFrom661);
                        break;

                    case 13:
                        {
                            // Sign-in: the name String1 (Double1 662: the string variable of that name, above), kept as the
                            // sign-up keeps it, and the password String2 (Double2 662: the string variable of that name).
                            // An unknown name (404: no account), a wrong password or an empty field throws: result 0, the exception procedure.
                            string signInName = string1.Replace(" ", "").ToLower();
                            // With double2 set to 662, string2 names a string variable and its
                            // value becomes the password; otherwise string2 is the password
                            // itself.
                            string signInPassword = double2 == 662 ? SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string2).StringValue : string2;
                            // Task.Run followed by .Result blocks this thread until the web call
                            // finishes. A failure surfaces here, wrapped in an AggregateException,
                            // and goes to the catch block.
                            UserInfo account = System.Threading.Tasks.Task.Run(() => WebApis.GetSystemLoginAsyncWebApi(signInName)).Result;
                            // The two-argument overload is used as a check here: a false return
                            // rejects the sign-in before any shared state changes.
                            if (!PasswordEncryption.encryptPassword(signInPassword, account.password))
                            {
                                throw new UnauthorizedAccessException("The password does not match.");
                            }
                            // Signed in: changeRequired to the integer variable named String3, the user, the open session, then the desktop.
                            FolioSql.UpdateToAppVariable(string3, account.changeRequired, SharedDataStructures.publishedApID, 1);
                            // The user ID and name are written only after the password check has
                            // passed. A rejected attempt leaves the previous user in place.
                            SharedDataStructures.user_id = account.userId;
                            SharedDataStructures.user_name = signInName;
                            // Each sign-in appends a session with both the UTC time and the local
                            // clock time.
                            SharedDataStructures.UserLoginSessions.Add(new UserLoginSession { UserID = account.userId, LoginTimeUTC = Time.UTC(), LoginTimeClient = DateTime.Now });
                            WebApis.CreateUserSessionIdAsync(account.userId, SharedDataStructures.macAddress);
                            result = account.userId;
                            // result is already set, so if openDesktop throws, the catch block
                            // still returns the signed-in user's ID.
                            openDesktop();
                            break;
                        }

                    case 14:
                        {
                            // Password: the new password String2 (Double2 662: the string variable of that name), hashed, for the
                            // name String1 (as the sign-in's) and the user of the integer variable named String3 (Double3 652), else
                            // the signed-in user. Waits for the backend, so a sign-in after it finds the password.
                            int passwordUserID = double3 == 652 ? Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string3).IntegerValue) : SharedDataStructures.user_id;
                            string newPassword = double2 == 662 ? SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string2).StringValue : string2;
                            // The one-argument overload produces the value that is sent. Wait()
                            // blocks until the backend call completes, and any failure reaches the
                            // catch block.
                            System.Threading.Tasks.Task.Run(() => WebApis.CreatePasswordAsyncWebApi(passwordUserID, string1.Replace(" ", "").ToLower(), PasswordEncryption.encryptPassword(newPassword))).Wait();
                            result = passwordUserID;
                            break;
                        }



                    case 11:
                        // Design mode returns -2 without querying. A run counts the current user's
                        // rows in the local Contacts table whose Integer1 equals the desktop app's
                        // AppID.
                        if (SharedDataStructures.ifCoding == 1)
                        {
                            result = -2;
                        }
                        else
                        {
                            string tableName4 = getLocalTableNameFor1001("Contacts", SharedDataStructures.publishedApID, SharedDataStructures.user_id);
                            int app_ID = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.IfADesktopApp == true).AppID;

                            string funcsql = "Select count(*) from " + tableName4 + " WHERE UserID = " + SharedDataStructures.user_id.ToString() + " and Integer1 = " + app_ID.ToString() + ";";
                            SQLiteCommand commandfunc = new SQLiteCommand(funcsql, localConnection);
                            Int32 ifContact = Convert.ToInt32(commandfunc.ExecuteScalar());

                            // Only counts of 1 and 0 map onto themselves. A count of 2 or more
                            // matches no branch, so result stays 0.
                            if (ifContact == 1)
                            {
                                result = 1;
                            }
                            else if (ifContact == 0)
                            {
                                result = 0;
                            }
                            else if (ifContact == -1)
                            {
                                result = -1;
                            }
                        }
                        break;

                    case 12:


                        // Design mode returns -1. A run reads AppVersion from the desktop app's
                        // row at ProcedureID 0 and ProcedureLine 0 of PublishAppProcedures; a
                        // missing row gives 0.
                        if (SharedDataStructures.ifCoding == 1)
                        {
                            result = -1;
                        }
                        else
                        {
                            int AppID = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.IfADesktopApp == true).AppID;
                            string getValuesql = "select AppVersion from PublishAppProcedures where AppID=" + AppID.ToString() + " and ProcedureID = 0 and ProcedureLine = 0;";
                            SQLiteCommand getValuecommand = new SQLiteCommand(getValuesql, localConnection);
                            int ifAppLatestVersion = Convert.ToInt32(getValuecommand.ExecuteScalar());

                            result = ifAppLatestVersion;

                        }



                        break;
                    case 17:

                        // Checks the cached table file named string2 against the expected integer2
                        // value in inputValue1. Design mode scopes the lookup to the desktop app
                        // and the current user, while a run scopes it to the published app alone.
                        string checkFileName = null;
                        if (SharedDataStructures.ifCoding == 1)
                        {
                            checkFileName = "select integer2 from FileCache where AppID = " + SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.IfADesktopApp == true).AppID.ToString() + " and FileName = @fileName and FileType = 'table' and UserID = " + SharedDataStructures.user_id.ToString() + "; ";
                        }
                        else
                        {
                            checkFileName = "select integer2 from FileCache where AppID = " + SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.IfAppPublished == true).AppID.ToString() + " and FileName = @fileName and FileType = 'table'; ";
                        }
                        command = new SQLiteCommand(checkFileName, localConnection);
                        // A null string2 is sent as an empty name, so the lookup then matches no
                        // cached table.
                        command.Parameters.AddWithValue("@fileName", string2 ?? string.Empty);
                        command.ExecuteNonQuery();
                        int count = Convert.ToInt32(command.ExecuteScalar());
                        // A stored value that is positive and differs from inputValue1 removes the
                        // local table and its cache row. For example, with inputValue1 3, a stored
                        // 5 drops the table and returns 5. A stored 3 changes nothing and returns
                        // 3, and no row returns 0.
                        if (count > 0 && count != inputValue1)
                        {
                            string tableName1;
                            if (SharedDataStructures.ifCoding == 1)
                            {
                                // The local table name includes the user_id in design mode and
                                // user 0 in a run, which matches the scoping of the lookup above.
                                tableName1 = sharedLogics.getLocalTableName(string2, SharedDataStructures.publishedApID, SharedDataStructures.user_id);
                            }
                            else
                            {
                                tableName1 = sharedLogics.getLocalTableName(string2, SharedDataStructures.publishedApID, 0);
                            }

                            // Before Users is dropped, every table listed for AppID 1001 other
                            // than General is emptied. Each is named "table" plus its Integer1, so
                            // an Integer1 of 12 clears table12.
                            if (string2 == "Users")
                            {
                                //when delete existing collaborators in Users table, delete the tables depends on them
                                checkFileName = "select Integer1 from FileCache where AppID = 1001 and FileType ='table' and FileName != 'General'; ";
                                using (SQLiteCommand command2 = new SQLiteCommand(checkFileName, localConnection))
                                {
                                    using (SQLiteDataReader reader2 = command2.ExecuteReader())
                                    {
                                        while (reader2.Read())
                                        {
                                            ClearTable(localConnection, "table" + (int)reader2["Integer1"]);
                                        }
                                    }
                                }
                            }

                            // The table is dropped only after its dependents have been cleared.
                            checkFileName = "drop table " + tableName1 + ";";
                            command = new SQLiteCommand(checkFileName, localConnection);
                            command.ExecuteScalar();

                            // The cache row is deleted with the same scoping as the lookup, so the
                            // next call for this file finds no row and returns 0.
                            if (SharedDataStructures.ifCoding == 1)
                            {
                                checkFileName = " delete from FileCache where filename = @fileName and appid = " + SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.IfADesktopApp == true).AppID.ToString() + " and UserID = " + SharedDataStructures.user_id.ToString() + " and FileType = 'table';";
                            }
                            else
                            {
                                checkFileName = " delete from FileCache where filename = @fileName and appid = " + SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.IfAppPublished == true).AppID.ToString() + " and FileType = 'table';";
                            }
                            command = new SQLiteCommand(checkFileName, localConnection);
                            command.Parameters.AddWithValue("@fileName", string2 ?? string.Empty);
                            command.ExecuteScalar();
                        }
                        result = count;


                        break;


                    case 23:

                        // The TemplateAppData of the published app's registry entry. A missing
                        // entry or missing data gives 0, and only double1 1 is mapped to a field.
                        var templateAppData = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.AppID == SharedDataStructures.publishedApID)?.TemplateAppData;
                        if (templateAppData == null)
                        {
                            result = 0;
                        }
                        else if (double1 == 1)
                        {
                            result = templateAppData.TempleteAppInteger1;
                        }


                        break;

                    case 25:
                        // The largest ObjectID among the published app's procedure lines. An empty
                        // list makes Max throw, which goes to the catch block.
                        result = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Max(x => x.ObjectID);
                        break;





                    case 33:
                        {
                            // Stays -1 unless double1 is 651, which reads the variable named by
                            // the procedure line whose ProcedureID is double2, or 652, which reads
                            // the variable named string1.
                            int temp1005 = -1;
                            if (double1 == 651)
                            {
                                string temp661 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;
                                temp1005 = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == temp661).IntegerValue);
                            }
                            else if (double1 == 652)
                            {
                                temp1005 = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string1).IntegerValue);
                            }

                            // Swaps the two values: 21 gives 0 and 0 gives 21. Every other value,
                            // including -1, leaves result at 0.
                            if (temp1005 >= 0)
                            {
                                if (temp1005 == 21)
                                {
                                    result = 0; //mainframe
                                }
                                else if (temp1005 == 0)
                                {
                                    result = 21; //for MessageBox return one screen, (21)
                                }
                            }
                            break;
                        }
                    case 53:
                        {
                            // Reads the DoubleValue of the variable named by procedure line
                            // double1. Convert.ToInt32 rounds half to even, so 2.5 gives 2 and 3.5
                            // gives 4.
                            string VariableName_7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double1).objectNameResolved;
                            result = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7006).DoubleValue);
                            break;
                        }
                    case 61:
                        {
                            string VariableName_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double1).objectNameResolved;
                            // The variable's StringValue must be integer text: "42" gives 42,
                            // while "4.2" throws and goes to the catch block.
                            result = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7005).StringValue);
                            break;
                        }
                    case 80:
                        // The number of entries in one dictionary. The component named by
                        // procedure line double1 stores that dictionary's index in Integer1. An
                        // index past the end of dictionaryList, or a double1 of 0 or less, gives
                        // 0.
                        if (double1 > 0)
                        {
                            string dictionaryName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double1).objectNameResolved;
                            int lIndex = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == dictionaryName).Integer1;
                            if (SharedDataStructures.dictionaryList.Count > lIndex)
                            {
                                result = SharedDataStructures.dictionaryList[lIndex].Count;
                            }
                        }
                        break;
                    case 81: //getValueFromKey
                        // Whatever the helper returns is converted to a double.
                        result = Convert.ToDouble(getValueFromKey(double1, double2, double3, string2, string3));
                        break;
                    case 82: //getKeyFromValue
                        result = Convert.ToDouble(getKeyFromValue(double1, double2, double3, string2, string3));
                        break;
                    case 88: //PropertyMethod
                        result = Convert.ToDouble(PropertyMethod(double1, double2, double3, string1));
                        break;
                    case 91:

                        // A positive double1 replaces string1 with the object name resolved on
                        // that procedure line. string1 is then used as the query name.
                        if (double1 > 0)
                        {
                            string1 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double1).objectNameResolved;
                        }
                        string result1 = SharedLogics.getExecutedQueryReaderValue(string1, string2);
                        if (!string.IsNullOrEmpty(result1))
                        {
                            // The text is parsed as an Int64 so values beyond the Int32 range
                            // still parse. Empty or null text leaves result at 0.
                            result = Convert.ToInt64(result1);
                        }
                        break;

                    case 95:
                        // The component is found by appending "Command" to string3, so "Orders"
                        // looks up "OrdersCommand". Its hash and dic are stored into the shared
                        // fields as a side effect, even when no result is found.
                        string queryfrom91 = string3 + "Command";
                        SharedDataStructures.hashTable = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == queryfrom91).hash;
                        SharedDataStructures.dictionary = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == queryfrom91).dic;
                        Dictionary<int, List<object>>.ValueCollection valueColl = SharedDataStructures.hashTable.Values;
                        int value;
                        Console.WriteLine("value: " + string2);
                        if (SharedDataStructures.hashTable.Count >= SharedDataStructures.readerQueryPointer) //to avoid overloading of pointer beyond count of results
                        {
                            // string2 is a key in dic whose value is a position among the hash
                            // table's values. The largest object in the list at that position is
                            // printed and parsed as the result. A missing key leaves 0.
                            if (SharedDataStructures.dictionary.TryGetValue(string2, out value))
                            {
                                // Max compares the boxed objects with the default comparer, so
                                // every element must be comparable with the others.
                                result = Convert.ToInt32(valueColl.ElementAt(value).Max().ToString());
                            }

                            Debug.WriteLine(result);
                            Debug.WriteLine(result);
                        }
                        break;

                    case 99:
                        // Returns the current value of the newDesignObject_CommandID field.
                        result = newDesignObject_CommandID;
                        break;
                    case 100:
                        // Returns the current value of the newDesignObject_ObjectID field.
                        result = newDesignObject_ObjectID;
                        break;

                    case 101:




                        // Counts the tables in the local SQLite database through its sqlite_master
                        // catalogue.
                        string sql = "SELECT COUNT(*) FROM sqlite_master WHERE type='table';";
                        command = new SQLiteCommand(sql, localConnection);

                        result = Convert.ToInt32(command.ExecuteScalar());


                        break;

                    case 102:
                        // Returns the WindowsAppVersion field.
                        result = WindowsAppVersion;
                        break;
                    case 301:
                        // A positive double1 makes the procedure line's resolved object name the
                        // component name, replacing string3. The result is that component's
                        // TotalRowsNumber.
                        if (double1 > 0)
                        {
                            string3 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double1).objectNameResolved;
                        }
                        result = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == string3).TotalRowsNumber;
                        break;



                    case 396:
                        Random random = new Random();
                        // Convert.ToInt32 rounds both bounds, and Next excludes the upper one, so
                        // double2 1 and double3 6 yield 1 to 5. An upper bound below the lower
                        // throws, which goes to the catch block.
                        result = random.Next(Convert.ToInt32(double2), Convert.ToInt32(double3));
                        break;



                    case 401:

                        // Codes 621, 631 and 671 all take the date text from the variable named by
                        // the procedure line whose ProcedureID is double2. Any other code uses
                        // string1 as it is, possibly resolved before the switch. The text is
                        // parsed with the current culture.
                        if (double1 == 621)
                        {
                            string VariableName_7001 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;
                            string1 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7001).StringValue;
                        }
                        else if (double1 == 631)
                        {
                            string VariableName_7001 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;
                            string1 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7001).StringValue;
                        }
                        else if (double1 == 671)
                        {
                            string VariableName_7001 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;
                            string1 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7001).StringValue;
                        }
                        // Day of the month, 1 to 31.
                        result = Convert.ToDateTime(string1).Day;
                        break;
                    case 402:
                        // Same date lookup as case 401; the result is the month, 1 to 12.
                        if (double1 == 621)
                        {
                            string VariableName_7001 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;
                            string1 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7001).StringValue;
                        }
                        else if (double1 == 631)
                        {
                            string VariableName_7001 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;
                            string1 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7001).StringValue;
                        }
                        else if (double1 == 671)
                        {
                            string VariableName_7001 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;
                            string1 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7001).StringValue;
                        }
                        result = Convert.ToDateTime(string1).Month;
                        break;

                    case 403:
                        // Same date lookup as case 401; the result is the four-digit year.
                        if (double1 == 621)
                        {
                            string VariableName_7001 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;
                            string1 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7001).StringValue;
                        }
                        else if (double1 == 631)
                        {
                            string VariableName_7001 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;
                            string1 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7001).StringValue;
                        }
                        else if (double1 == 671)
                        {
                            string VariableName_7001 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;
                            string1 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7001).StringValue;
                        }
                        result = Convert.ToDateTime(string1).Year;
                        break;




                    case 404:
                        // Same date lookup as case 401, for the day of the week.
                        if (double1 == 621)
                        {
                            string VariableName_7001 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;
                            string1 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7001).StringValue;
                        }
                        else if (double1 == 631)
                        {
                            string VariableName_7001 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;
                            string1 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7001).StringValue;
                        }
                        else if (double1 == 671)
                        {
                            string VariableName_7001 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;
                            string1 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7001).StringValue;
                        }
                        result = Convert.ToInt32((int)Convert.ToDateTime(string1).DayOfWeek);
                        // DayOfWeek counts from Sunday as 0, and the added 1 shifts the range:
                        // Sunday gives 1 and Saturday gives 7.
                        result = result + 1;
                        break;


                    case 405:
                        // Same date lookup as case 401, for the length of the month.
                        if (double1 == 621)
                        {
                            string VariableName_7001 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;
                            string1 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7001).StringValue;
                        }
                        else if (double1 == 631)
                        {
                            string VariableName_7001 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;
                            string1 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7001).StringValue;
                        }
                        else if (double1 == 671)
                        {
                            string VariableName_7001 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;
                            string1 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7001).StringValue;
                        }

                        DateTime temp405 = Convert.ToDateTime(string1);
                        int tempYear = Convert.ToDateTime(temp405).Year;
                        int tempMonth = Convert.ToDateTime(temp405).Month;

                        // Takes the parsed date's year and month, so February of a leap year gives
                        // 29 and April gives 30.
                        result = DateTime.DaysInMonth(tempYear, tempMonth);
                        break;


                    case 411:

                        // Same date lookup as case 401; the result is the hour, 0 to 23.
                        if (double1 == 621)
                        {
                            string VariableName_7001 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;
                            string1 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7001).StringValue;
                        }
                        else if (double1 == 631)
                        {
                            string VariableName_7001 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;
                            string1 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7001).StringValue;
                        }
                        else if (double1 == 671) //sqlite type format
                        {
                            string VariableName_7001 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;
                            string1 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7001).StringValue;
                        }
                        result = Convert.ToDateTime(string1).Hour;
                        break;

                    case 412:

                        // Same date lookup as case 401; the result is the minute, 0 to 59.
                        if (double1 == 621)
                        {
                            string VariableName_7001 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;
                            string1 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7001).StringValue;
                        }
                        else if (double1 == 631)
                        {
                            string VariableName_7001 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;
                            string1 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7001).StringValue;
                        }
                        else if (double1 == 671) //sqlite type format
                        {
                            string VariableName_7001 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;
                            string1 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7001).StringValue;
                        }
                        result = Convert.ToDateTime(string1).Minute;
                        break;

                    case 413:

                        // Same date lookup as case 401; the result is the second, 0 to 59.
                        if (double1 == 621)
                        {
                            string VariableName_7001 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;
                            string1 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7001).StringValue;
                        }
                        else if (double1 == 631)
                        {
                            string VariableName_7001 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;
                            string1 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7001).StringValue;
                        }
                        else if (double1 == 671) //sqlite type format
                        {
                            string VariableName_7001 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;
                            string1 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7001).StringValue;
                        }
                        result = Convert.ToDateTime(string1).Second;
                        break;

                    case 414:

                        // Same date lookup as case 401; the result is the millisecond, 0 to 999,
                        // which is 0 for text that has no fractional seconds.
                        if (double1 == 621)
                        {
                            string VariableName_7001 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;
                            string1 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7001).StringValue;
                        }
                        else if (double1 == 631)
                        {
                            string VariableName_7001 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;
                            string1 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7001).StringValue;
                        }
                        else if (double1 == 671) //sqlite type format
                        {
                            string VariableName_7001 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;
                            string1 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7001).StringValue;
                        }
                        result = Convert.ToDateTime(string1).Millisecond;
                        break;

                    case 421: //420 for linux devTools


                        // 661: the string variable named by the line that double2 gives; 662: string1
                        // already holds the variable's value (resolved above).
                        if (double1 == 661)
                        {
                            string temp661 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double2).objectNameResolved;

                            string1 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == temp661).StringValue;
                        }
                        // The position of the first occurrence of string2, counted from 0, so
                        // "abc" and "c" give 2. No match gives -1, an empty string2 gives 0, and a
                        // null string2 throws and goes to the catch block.
                        result = string1.IndexOf(string2);
                        break;
                    case 443:
                        // Math.Round rounds halves to even: 2.5 gives 2 and 3.5 gives 4.
                        result = Math.Round(inputValue1);
                        break;
                    case 444:
                        // Rounds toward negative infinity: -2.5 gives -3.
                        result = Math.Floor(inputValue1);
                        break;
                    case 445:
                        // Rounds toward positive infinity: -2.5 gives -2.
                        result = Math.Ceiling(inputValue1);
                        break;
                    case 446:
                        // Drops the fraction, toward zero: -2.5 gives -2 and 2.9 gives 2.
                        result = Math.Truncate(inputValue1);
                        break;
                    case 447:
                        {
                            // The value comes from VariableTypeHelper with double1 and double2 as
                            // rounded ints, and only when double1 is positive; otherwise it is 0.
                            // The helper's text must parse as a double.
                            double l = 0;
                            if (double1 > 0)
                            {
                                l = Convert.ToDouble(VariableTypeHelper(string1, null, Convert.ToInt32(double1), Convert.ToInt32(double2), null));
                            }
                            result = Math.Truncate(l);
                            break;
                        }
                    case 448:
                        {
                            String l = null;
                            if (double1 > 0)
                            {
                                l = VariableTypeHelper(string1, null, Convert.ToInt32(double1), Convert.ToInt32(double2), null);
                            }
                            // The digits after the point, as a fraction: 2.05 gives 0.05; a whole
                            // number, or no value, gives 0.
                            string[] words = (l ?? "").Split('.');
                            // The fraction is parsed with the invariant culture, so the "." is
                            // read as the decimal point whatever the machine's locale.
                            result = words.Length > 1 ? Convert.ToDouble("0." + words[1], System.Globalization.CultureInfo.InvariantCulture) : 0;
                            break;
                        }
                    case 449:
                        {
                            // The fractional part scaled by 10 to the power double3 and rounded
                            // half to even. For example, 3.75 with double3 2 gives 75, and with
                            // double3 1 gives 7.5 rounded to 8.
                            double l = 0;
                            int gg = 2;
                            if (double1 > 0)
                            {
                                l = Convert.ToDouble(VariableTypeHelper(string1, null, Convert.ToInt32(double1), Convert.ToInt32(double2), null));
                            }
                            gg = Convert.ToInt32(double3);
                            result = Convert.ToDouble(Convert.ToInt32((l - Math.Truncate(l)) * Math.Pow(10, gg)));
                            break;
                        }
                    case 450:
                        // Size of the local database file in mebibytes (1048576 = 1024 × 1024
                        // bytes), so a 5242880-byte file gives 5.0.
                        result = new FileInfo(localDatabaseName).Length / 1048576.0;
                        break;

                    case 451: //The space remaining on thye local drive C
                        // Free space available to the current user on drive C, in mebibytes; a
                        // drive that is not ready gives 0.
                        DriveInfo driveinfo = new DriveInfo("C");
                        if (driveinfo.IsReady)
                        {
                            result = driveinfo.AvailableFreeSpace / 1048576.0;
                        }
                        else
                        {
                            result = 0;
                        }
                        break;

                    case 453:
                        // Total size of drive C in mebibytes. A drive that is not ready assigns
                        // nothing, so result stays 0.
                        DriveInfo driveinfo3 = new DriveInfo("C");
                        if (driveinfo3.IsReady)
                        {
                            result = driveinfo3.TotalSize / 1048576.0;
                        }

                        break;

                    case 661:
                        {
                            // The StringValue of the variable named by procedure line double1,
                            // parsed as a double with the current culture.
                            string VariableName_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == double1).objectNameResolved;
                            result = Convert.ToDouble(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7005).StringValue);
                            break;
                        }



                }

            }
            catch (Exception ex)
            {
                // The exception is written to the debug output only. Execution then continues by
                // queueing the procedure lines for exceptionID, which is 0 when the caller gave
                // none.
                Debug.WriteLine(ex);
                queueProcedureLines2(exceptionID, 0, 0);
            }

            // After an exception, result keeps its last value. In case 13 that can be the user ID
            // set just before openDesktop was called.
            return result;

        }


    }

}
