/*
 * Answers yes/no questions for a running app: functionID picks one check, and the result comes
 * back as a nullable bool. Most checks read the shared lists in SharedDataStructures (app
 * registry, procedure lines, app variables and components), keyed by publishedApID, ifCoding and
 * user_id. Some checks query the local SQLite connection, the MySQL server behind
 * connectionString, or the cached Wikipedia result. The instance fields command, cmd and
 * wikiResultItems are written here and keep their values between calls. Any exception is logged
 * and handed to the procedure named by exceptionID, and the value held at that moment is returned.
 */
using Folio.SharedDataStructure;
using MySql.Data.MySqlClient;
using System;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.Linq;

namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {
        /// <summary>
        /// The string and double parameters are general-purpose slots whose meaning depends on
        /// functionID. Several double slots carry ObjectIDs for procedure lines with ProcedureID
        /// -1, or selector codes compared against fixed numbers.
        /// </summary>
        public override bool? functions_Boolean(int functionID, int inputValue, int calledProcedureID, string string1, string string2, string string3, string string4, string string5, double double1, double double2, double double3, double double4, double double5, int exceptionID)
        {
            // Starts as false, so an unmatched functionID returns false. So does a case whose
            // guard fails, as in 25, 31, 32 and 33. A throw before the final assignment also
            // leaves false.
            bool? returnValue = false;
            try
            {
                switch (functionID)
                {
                    // The registry entry is the one whose AppType equals ifCoding and whose
                    // RunningID equals publishedApID. The same lookup recurs in cases 3 and 6. If
                    // no entry matches, the member access throws and control goes to the catch
                    // block.
                    case 2:
                        returnValue = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.AppType == SharedDataStructures.ifCoding && x.RunningID == SharedDataStructures.publishedApID).IfServiceApp;
                        break;
                    case 3:
                        // When ifCoding is 1, this check returns null instead of false, so a
                        // caller can tell it was not evaluated. Cases 12 and 13 follow the same
                        // rule.
                        if (SharedDataStructures.ifCoding != 1)
                        {
                            // The physical table name for "Contacts" depends on the app and user,
                            // so it is resolved before the query text is built.
                            var tableName = getLocalTableNameFor1001("Contacts", SharedDataStructures.publishedApID, SharedDataStructures.user_id, null, null);
                            var currentAppID = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.AppType == SharedDataStructures.ifCoding && x.RunningID == SharedDataStructures.publishedApID).AppID;
                            // Counts the current user's rows whose Integer1 holds this app's
                            // AppID.
                            var sqlCommand = "Select count(*) from " + tableName + " WHERE UserID = " + SharedDataStructures.user_id + " and Integer1 = " + currentAppID + ";";
                            using (var sqlCommandObj = new SQLiteCommand(sqlCommand, localConnection))
                            {
                                var matchingRows = Convert.ToInt32(sqlCommandObj.ExecuteScalar());
                                // Only exactly one row gives true. Zero rows, or a duplicate such
                                // as two matching rows, gives false.
                                returnValue = matchingRows == 1;
                            }
                        }
                        else
                        {
                            returnValue = null;
                        }
                        break;
                    case 4:
                        {
                            // Declared dynamic so BooleanComparison receives whatever runtime
                            // types the sources supply. Either value stays null when its selector
                            // code does not match.
                            dynamic variableContent = null;
                            dynamic inputContent = null;
                            // Only the selector value 652 reads the integer value of the variable
                            // named by string2. Any other value leaves the left operand null.
                            if (double1 == 652)
                            {
                                variableContent = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string2 && x.AppID == SharedDataStructures.publishedApID).IntegerValue;
                            }
                            // Only the selector value 51 takes double5 as a literal right operand.
                            if (double3 == 51)
                            {
                                inputContent = double5;
                            }
                            string dataType = null;
                            // A zero double2 means no data type, and null is passed on. Otherwise
                            // double2 is an ID whose dataValue names the type used for the
                            // comparison.
                            if (double2 != 0)
                            {
                                dataType = SharedLogics.ControlPropoties(0, 0, Convert.ToInt32(double2)).dataValue;
                            }
                            returnValue = BooleanComparison(variableContent, inputContent, dataType);
                        }
                        break;
                    case 5:
                        {
                            var queryName = "";
                            var typeOfPresentation = "";
                            var varPanelName = "";
                            var varPanelID = "";
                            var varPanelName_Output = "";
                            var ifList = 0;
                            int totalRowsNumber = 0;
                            string promotedQueryName = null;

                            // A positive double1 is the ObjectID of a CommandID 1117 procedure
                            // line, whose resolved name is the query. Otherwise string4 supplies
                            // the name directly.
                            if (double1 > 0)
                            {
                                promotedQueryName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 1117 && x.ObjectID == double1).objectNameResolved;
                            }
                            else
                            {
                                promotedQueryName = string4;
                            }

                            if (!string.IsNullOrEmpty(promotedQueryName))
                            {

                                // The Reader component is stored under the query name plus the
                                // suffix "Command".
                                var queryComponent = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentType == "Reader" && x.ComponentName == promotedQueryName + "Command"
                                                                                                                           && x.AppID == SharedDataStructures.publishedApID);
                                if (queryComponent != null)
                                {

                                    queryName = queryComponent.String2;
                                    typeOfPresentation = queryComponent.String3;
                                    ifList = queryComponent.Integer1;
                                    totalRowsNumber = queryComponent.TotalRowsNumber;
                                    if (ifList == 2)
                                        varPanelID = queryComponent.String4;
                                    if (ifList == 3)
                                        varPanelName_Output = queryComponent.ParentNameResolved;

                                    // Calls queueProcedureLines2 with calledProcedureID once per
                                    // row of the query. For example, a TotalRowsNumber of 3 makes
                                    // three calls. A count of zero or less makes none.
                                    while (totalRowsNumber > 0)
                                    {
                                        queueProcedureLines2(calledProcedureID, 0, 0);
                                        totalRowsNumber--;
                                    }
                                }
                            }

                            // Returns true even when no query name or component was found, so this
                            // case reports only that it ran.
                            returnValue = true;
                        }
                        break;
                    case 6:
                        string sqlcommand = null;
                        // When ifCoding is 1 the lookup is also restricted to the current user.
                        // Otherwise any cached entry for the app counts.
                        if (SharedDataStructures.ifCoding == 1)
                            sqlcommand = "select count(*) from FileCache where AppID = " + SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.AppType == SharedDataStructures.ifCoding && x.RunningID == SharedDataStructures.publishedApID).AppID + " and FileName = @fileName and FileType = 'table' and UserID = " + SharedDataStructures.user_id + "; ";
                        else
                            sqlcommand = "select count(*) from FileCache where AppID = " + SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.AppType == SharedDataStructures.ifCoding && x.RunningID == SharedDataStructures.publishedApID).AppID + " and FileName = @fileName and FileType = 'table'; ";

                        // Stored in the instance field command, which keeps its value after this
                        // call.
                        command = new SQLiteCommand(sqlcommand, localConnection);
                        // A null string2 is sent as an empty string, so the parameter always has a
                        // value.
                        command.Parameters.AddWithValue("@fileName", string2 ?? "");
                        command.ExecuteNonQuery();
                        int count8 = Convert.ToInt32(command.ExecuteScalar());
                        // Any positive count, including duplicates, means the table file is
                        // cached.
                        if (count8 > 0)
                        {
                            returnValue = true;
                        }
                        else
                        {
                            returnValue = false;
                        }
                        break;
                    case 7:
                        {
                            string wrappedString = null;

                            // The value 661 looks up a CommandID 7005 procedure line by ObjectID
                            // double3 to get the variable name. The value 662 uses string2 as the
                            // name directly. Only string variables (VariableTypeInteger 2)
                            // qualify.
                            if (double2 == 661)
                            {
                                string Variable7005Value = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                                      .FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == double3).objectNameResolved;
                                wrappedString = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == Variable7005Value && x.AppID == SharedDataStructures.publishedApID && x.VariableTypeInteger == 2).StringValue;
                            }
                            else if (double2 == 662)
                            {
                                wrappedString = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string2 && x.AppID == SharedDataStructures.publishedApID && x.VariableTypeInteger == 2).StringValue;
                            }
                            // True for a null, empty or whitespace-only value. Any other double2
                            // value leaves wrappedString null, which also gives true.
                            returnValue = string.IsNullOrWhiteSpace(wrappedString);
                        }
                        break;
                    case 10:
                        {
                            string keyName = null;
                            int promotedAppID = 0;

                            // The search key comes from a string variable reached through a
                            // CommandID 7005 line with ObjectID double2. The app ID comes from an
                            // integer variable (type 1) reached through a CommandID 7004 line with
                            // ObjectID double4. Each one is read only when its selector equals
                            // 661.
                            if (double1 == 661)
                            {
                                string Variable7005Value = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                                      .FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == double2).objectNameResolved;
                                keyName = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == Variable7005Value && x.AppID == SharedDataStructures.publishedApID && x.VariableTypeInteger == 2).StringValue;
                            }

                            if (double3 == 661)
                            {
                                string Variable7004Value = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                                      .FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == double4).objectNameResolved;
                                promotedAppID = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == Variable7004Value && x.AppID == SharedDataStructures.publishedApID && x.VariableTypeInteger == 1).IntegerValue);
                            }


                            if (wikiResultItems?.searchContent != keyName)//If the App is started on another mouse click, it is still in Memory and dosn't need rerun Wikipedia API
                            {
                                // An empty key starts no new search, so whatever wikiResultItems
                                // already holds, possibly from an earlier key, decides the result
                                // below.
                                if (!string.IsNullOrEmpty(keyName))
                                {
                                    wikiResultItems = Wiki.WikiResult(keyName, "title", promotedAppID);
                                }
                            }
                            if (wikiResultItems != null)
                            {
                                // True when the cached result's pageid renders as a non-empty
                                // string. No result at all gives false.
                                if (!string.IsNullOrEmpty(wikiResultItems.pageid.ToString()))
                                {
                                    returnValue = true;
                                }
                                else
                                {
                                    returnValue = false;
                                }
                            }
                            else
                            {
                                returnValue = false;
                            }
                        }
                        break;
                    case 11:

                        // Returns the shared desktopFinishLoading flag as it stands at call time.
                        returnValue = SharedDataStructures.desktopFinishLoading;
                        break;
                    case 12:
                        if (SharedDataStructures.ifCoding != 1)
                        {
                            // The app name is String1 of the procedure line with ProcedureID 0 and
                            // ProcedureLine 0.
                            var currentAppName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == 0 && x.ProcedureLine == 0).String1;
                            using (var connection = new MySqlConnection(SharedDataStructures.connectionString))
                            {
                                connection.Open();
                                cmd = new MySqlCommand("valuesdb.GetFollowingStatus", connection);
                                cmd.CommandType = CommandType.StoredProcedure;
                                cmd.Parameters.Add(new MySqlParameter("inUserID", SharedDataStructures.user_id));
                                cmd.Parameters.Add(new MySqlParameter("InAppName", currentAppName));
                                // The stored procedure writes the status through this output
                                // parameter. It must be marked Output before execution for the
                                // value to be read back.
                                cmd.Parameters.Add(new MySqlParameter("@statusOut", MySqlDbType.Int32));

                                cmd.Parameters["@statusOut"].Direction = ParameterDirection.Output;

                                cmd.ExecuteNonQuery();
                                // The value is cast directly to int, so a non-integer or null
                                // output throws and goes to the catch block. Status 1 gives true.
                                // Any other status gives false.
                                var statusOut = (int)cmd.Parameters["@statusOut"].Value;
                                if (statusOut == 1)
                                {
                                    returnValue = true;
                                }
                                else
                                {
                                    returnValue = false;
                                }
                            }
                        }
                        else
                        {
                            returnValue = null;
                        }

                        break;
                    case 13:
                        if (SharedDataStructures.ifCoding != 1)
                        {
                            // Same stored-procedure call as case 12, but here the status value 2
                            // gives true.
                            var currentAppName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == 0 && x.ProcedureLine == 0).String1;
                            using (var connection = new MySqlConnection(SharedDataStructures.connectionString))
                            {
                                connection.Open();
                                cmd = new MySqlCommand("valuesdb.GetFollowingStatus", connection);
                                cmd.CommandType = CommandType.StoredProcedure;
                                cmd.Parameters.Add(new MySqlParameter("inUserID", SharedDataStructures.user_id));
                                cmd.Parameters.Add(new MySqlParameter("InAppName", currentAppName));
                                cmd.Parameters.Add(new MySqlParameter("@statusOut", MySqlDbType.Int32));

                                cmd.Parameters["@statusOut"].Direction = ParameterDirection.Output;

                                cmd.ExecuteNonQuery();
                                var statusOut = (int)cmd.Parameters["@statusOut"].Value;
                                if (statusOut == 2)
                                {
                                    returnValue = true;
                                }
                                else
                                {
                                    returnValue = false;
                                }
                            }
                        }
                        else
                        {
                            returnValue = null;
                        }
                        break;
                    case 14:
                        {
                            string rectangleName = null;
                            // A positive double4 is the ObjectID of a CommandID 9123 line naming
                            // the rectangle. Otherwise rectangleName stays null and only a
                            // component with a null name could match.
                            if (double4 > 0)
                            {
                                rectangleName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9123 && x.ObjectID == Convert.ToInt32(double4)).objectNameResolved;
                            }
                            Single x_Start = 0;
                            Single y_Start = 0;
                            Single x_Width = 0;
                            Single y_Width = 0;
                            var rectangleComponent = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == rectangleName && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Rectangle");
                            // If no Rectangle component is found, the rectangle stays zero-sized.
                            // A zero-sized rectangle contains no point, so the result is false.
                            if (rectangleComponent != null)
                            {
                                x_Start = Convert.ToSingle(rectangleComponent.Double1);
                                y_Start = Convert.ToSingle(rectangleComponent.Double2);
                                x_Width = Convert.ToSingle(rectangleComponent.Double3);
                                y_Width = Convert.ToSingle(rectangleComponent.Double4);
                            }
                            // Double1 and Double2 give the origin, and Double3 and Double4 give
                            // the width and height.
                            RectangleF qqq = new RectangleF(x_Start, y_Start, x_Width, y_Width);

                            int inputX = 0;
                            int inputY = 0;

                            // A positive double1 is the ObjectID of a CommandID 7004 line naming
                            // the X variable. Otherwise string2 names it. The Y coordinate below
                            // follows the same rule with double2 and string3.
                            if (double1 > 0)
                            {
                                var inputField1Name = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == double1).objectNameResolved; ;
                                inputX = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == inputField1Name && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
                            }
                            else
                            {
                                inputX = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string2 && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
                            }

                            //input number
                            if (double2 > 0)
                            {
                                var inputField2Name = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == double2).objectNameResolved; ;
                                inputY = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == inputField2Name && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
                            }
                            else
                            {
                                inputY = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string3 && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
                            }

                            // RectangleF.Contains includes the left and top edges but excludes the
                            // right and bottom ones. For a rectangle at (10,20) of size 100×50,
                            // the point (10,20) gives true and (110,20) gives false.
                            if (qqq.Contains((new Point(inputX, inputY))))
                            {
                                returnValue = true;
                            }
                            else
                            {
                                returnValue = false;
                            }

                        }
                        break;
                    case 25:
                        // True only when ifCoding is 1. Otherwise the default false is kept.
                        if (SharedDataStructures.ifCoding == 1)
                        {
                            returnValue = true;
                        }
                        break;
                    case 31:
                        // Works only with a positive double2, the ObjectID of a CommandID 7004
                        // line naming an integer variable. Otherwise the result stays false.
                        if (double2 > 0)
                        {
                            var numberName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == double2).objectNameResolved;
                            var number = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == numberName && x.AppID == SharedDataStructures.publishedApID && x.VariableTypeInteger == 1).IntegerValue;
                            // An odd number gives true. For example, 7 gives true. In C#, -3 % 2
                            // is -1, which is not 0, so negative odd numbers also give true.
                            if (Convert.ToInt32(number) % 2 == 0)
                            {
                                returnValue = false;

                            }
                            else
                            {
                                returnValue = true;
                            }
                        }
                        break;
                    case 32:
                        if (double2 > 0)
                        {
                            var numberName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == double2).objectNameResolved;
                            var number = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == numberName && x.AppID == SharedDataStructures.publishedApID && x.VariableTypeInteger == 1).IntegerValue;
                            // The inverse of case 31: an even number, including 0, gives true.
                            if (Convert.ToInt32(number) % 2 == 0)
                            {
                                returnValue = true;
                            }
                            else
                            {
                                returnValue = false;
                            }
                        }
                        break;
                    case 33:
                        // Only the selector value 611 is handled. The variable is found through a
                        // CommandID 7007 line with ObjectID double2, and it must be of type 5 with
                        // VariableType "Boolean".
                        if (double1 == 611)
                        {
                            var variableName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7007 && x.ObjectID == double2).objectNameResolved;
                            // The stored BooleanValue is inverted on the next step. A null value
                            // also becomes true there, because null is not equal to true.
                            returnValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableName && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID && x.VariableType == "Boolean").BooleanValue;
                            //If the variable has a True value, then the output is False
                            returnValue = returnValue != true;
                        }
                        break;
                    case 81:
                        {
                            // The looked-up value, or an empty string when null, is parsed as an
                            // integer ID. An empty or non-numeric value throws and goes to the
                            // catch block. Otherwise the ID's dataValue is parsed as a boolean.
                            var oneValue = getValueFromKey(double1, double2, double3, string2, string3)?.ToString() ?? "";
                            returnValue = Convert.ToBoolean(SharedLogics.ControlPropoties(0, 0, Convert.ToInt32(oneValue)).dataValue);

                        }
                        break;
                    case 82:
                        {
                            // Mirrors case 81 but resolves in the other direction, from value to
                            // key, before the same parsing steps.
                            var oneValue = getKeyFromValue(double1, double2, double3, string2, string3)?.ToString() ?? "";
                            returnValue = Convert.ToBoolean(SharedLogics.ControlPropoties(0, 0, Convert.ToInt32(oneValue)).dataValue);

                        }
                        break;
                    case 91:
                        {
                            // A positive double1 replaces string1 with the name from the CommandID
                            // 1117 line that has that ObjectID.
                            if (double1 > 0)
                            {
                                string1 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 1117 && x.ObjectID == double1).objectNameResolved;
                            }
                            // A non-empty string3 takes precedence over string1 as the first
                            // argument to the reader lookup. string2 is always passed as the
                            // second argument.
                            if (string3 == null || string3 == "")
                            {
                                returnValue = Convert.ToBoolean(SharedLogics.getExecutedQueryReaderValue(string1, string2));
                            }
                            else
                            {
                                returnValue = Convert.ToBoolean(SharedLogics.getExecutedQueryReaderValue(string3, string2));
                            }
                        }
                        break;
                }

            }
            catch (Exception e)
            {
                // After logging, the procedure identified by exceptionID is passed to
                // queueProcedureLines2. The method then returns whatever returnValue held when the
                // exception was thrown.
                Debug.WriteLine(e);
                queueProcedureLines2(exceptionID, 0, 0);
            }
            return returnValue;
        }
    }
}
