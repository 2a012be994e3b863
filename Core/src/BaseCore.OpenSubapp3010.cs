/*
 * Launches or brings forward an app, in one of two ways chosen by integer1. When integer1 is 1, an
 * app ID is read from string2 in the way string3 names, registered in AppRegistryList with AppType
 * 1 and handed to runClick2Method. Otherwise a launch ID, an argument value and an optional
 * template name are resolved from the integer3 to integer5 selectors, with the local Search table
 * as fallback, and the app is registered with AppType 0. Its running number then becomes the
 * current app in SharedDataStructures. The method either rearranges the panels in
 * Win.DrawControls.NewPanel2 and queues the app's resize and activate procedures, or starts the
 * app through commandID3010Run2 and records the launch in MySQL. publishedApID is switched to the
 * running number and, on some paths, restored from a copy taken at entry.
 */
using System;
using System.Linq;
using System.Drawing;
using MySql.Data;
using MySql.Data.MySqlClient;
using System.Data;
using Folio.SharedDataStructure;
using Win = Folio.Win;


namespace Core
{
    public partial class BaseCore :BaseCoreCtlr
    {

        #region Existing Codes
        /// <summary>
        /// As an async void method it cannot be awaited by its caller. Control returns to the
        /// caller at the await in the integer1 == 1 path. The other path contains no await, so it
        /// runs to the end synchronously and blocks on commandID3010Run2 where that is called.
        /// </summary>
        public async  void openSubapp3010(int CommandID, int newObjectID, string newObjectNameResolved, System.Data.SQLite.SQLiteConnection localConnection, int integer1, int integer2, int integer3, int integer4, int integer5, int integer6, int integer7, string string1, string string2, string string3, string string4, string string5, double double1, double double2, double double3, double double4, double double5, double double6, double double7, string parent, int ParentID, int ExceptionProcedureID)
        {

            // These copies hold the parameter values as passed. string1 and string3 are
            // overwritten just below, but integer3 to integer7 and string4 are never reassigned in
            // this method, so the selectors later on read the original values.
            var duplicateInteger3 = integer3;
            var duplicateInteger4 = integer4;
            var duplicateInteger5 = integer5;
            var duplicateInteger6 = integer6;
            var duplicateInteger7 = integer7;
            var duplicateString4 = string4;
            // A non-zero integer1 replaces string1 with the data type that
            // SharedLogics.ControlPropoties reports for that ID.
            if (integer1 != 0)
            {
                var dataType = SharedLogics.ControlPropoties(0, integer1, 0).dataType;
                string1 = dataType;
            }
            // string3 is replaced the same way from integer3. Whenever integer3 is non-zero, the
            // mode names tested in the integer1 == 1 path therefore come from this lookup.
            if (integer3 != 0)
            {
                var dataType = SharedLogics.ControlPropoties(0, integer3, 0).dataType;
                string3 = dataType;
            }
            // Saved so that publishedApID can be put back after an activate procedure is queued or
            // the app is started, since publishedApID is reassigned to the new running number
            // further down.
            var localAppIDcopy = SharedDataStructures.publishedApID;
            int launchAppID = 0;
            // integer1 == 1 opens a personal app through runClick2Method; every other value takes
            // the launch-ID path in the else branch.
            if (integer1 == 1)
            {
                int PersonalAppID = 0;
                // string3 decides how string2 is read. If none of the five modes matches,
                // PersonalAppID stays 0 and an entry for app 0 is registered and run.
                if (string3 == "Literal Value")
                {
                    // Literal mode parses string2 directly, so "42" gives 42; text that is not an
                    // integer makes int.Parse throw.
                    PersonalAppID = int.Parse(string2);
                }
                else if (string3 == "Variable Value")
                {
                    // Variable mode and Integer Variable mode do the same lookup: an integer
                    // variable (type 1) named string2 in the current app. A matching variable is
                    // expected, because the result of FirstOrDefault is dereferenced without a
                    // null check.
                    PersonalAppID = Convert.ToInt32(SharedDataStructures.AppVariablesList.Where(x => x.VariableName == string2 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault().IntegerValue);
                }
                else if (string3 == "String Variable Value")
                {
                    // This reads a string variable (type 2) and converts its text, so the variable
                    // must hold a whole number written in decimal.
                    PersonalAppID = Convert.ToInt32(SharedDataStructures.AppVariablesList.Where(x => x.VariableName == string2 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault().StringValue);
                }
                else if (string3 == "Integer Variable Value")
                {
                    PersonalAppID = Convert.ToInt32(SharedDataStructures.AppVariablesList.Where(x => x.VariableName == string2 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault().IntegerValue);
                }
                else if (string3 == "Reader")
                {
                    // Only the second item of the reader result is used as the app ID.
                    var calcValues = SharedLogics.getReaderValueDouble(string2);
                    PersonalAppID = Convert.ToInt32(calcValues.Item2);
                }
                // Only non-service entries count as existing, so a service entry with the same ID
                // does not stop a new entry from being added.
                var ifPublishedAppRegistryExists = SharedDataStructures.AppRegistryList.Any(n => n.AppID == PersonalAppID && n.IfServiceApp == false);
                if (!ifPublishedAppRegistryExists)
                {
                    // A new entry gets one more than the largest RunningID, so a highest value of
                    // 7 gives 8. The registry must already hold at least one entry, because Max
                    // has no value for an empty list.
                    SharedDataStructures.RunningAppNumber = SharedDataStructures.AppRegistryList.Max(x => x.RunningID) + 1;
                    SharedDataStructures.AppRegistryList.Add(new AppRegistry { AppID = PersonalAppID, AppType = 1, IfServiceApp = false, RunningID = SharedDataStructures.RunningAppNumber, ParentAppID = SharedDataStructures.publishedApID, IfTrayApp = false });
                }
                else
                {
                    // Every entry with this AppID, service entries included, is set to AppType 1
                    // and re-parented to the current app. The running number is taken from the
                    // first of those entries.
                    SharedDataStructures.AppRegistryList.Where(x => x.AppID == PersonalAppID).ToList().ForEach(c => { c.AppType = 1; c.ParentAppID = SharedDataStructures.publishedApID; });
                    SharedDataStructures.RunningAppNumber = (SharedDataStructures.AppRegistryList.Where(x => x.AppID == PersonalAppID).FirstOrDefault().RunningID);
                }

                // The procedures table name is built from AppID and user_id rather than
                // publishedApID, and is passed on to runClick2Method.
                string createLocalAppDB = null;
                createLocalAppDB = getLocalTableNameFor1001("Procedures", SharedDataStructures.AppID, SharedDataStructures.user_id, null, null);
                // These five IDs are run with the fourth argument set to true; all other IDs get
                // false.
                if (PersonalAppID == 21 || PersonalAppID == 171 || PersonalAppID == 172 || PersonalAppID == 170 || PersonalAppID == 191)
                {
                    // This await is where the method first yields control to its caller.
                    await runClick2Method(PersonalAppID, SharedDataStructures.RunningAppNumber, createLocalAppDB, true, null);
                }
                else
                {
                    await runClick2Method(PersonalAppID, SharedDataStructures.RunningAppNumber, createLocalAppDB, false, null);
                }
            }
            else
            {


                // Launch-ID selector: 61 and 662 read a string variable named string2, and 51
                // parses string2 directly. 661 and 651 go through a procedure line, and 99 uses
                // the reader. Any other code leaves launchAppID at 0, so the Search table lookup
                // below decides it.
                if (duplicateInteger3 == 61 || duplicateInteger3 == 662)
                {
                    // The null-conditional turns a missing variable into a null string, which
                    // Convert.ToInt32 maps to 0. The ID then falls through to the Search table
                    // lookup.
                    launchAppID = Convert.ToInt32(SharedDataStructures.AppVariablesList.Where(x => x.VariableName == string2 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault()?.StringValue);
                }
                else if (duplicateInteger3 == 51)
                {
                    launchAppID = Convert.ToInt32(string2);
                }
                else if (duplicateInteger3 == 661)
                {
                    // Indirect mode: the procedure line with ProcedureID -1, CommandID 7005 and
                    // ObjectID equal to integer6 names a variable. That string variable holds the
                    // ID.
                    var variableValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == duplicateInteger6).FirstOrDefault().objectNameResolved;
                    launchAppID = Convert.ToInt32(SharedDataStructures.AppVariablesList.Where(x => x.VariableName == variableValue && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault().StringValue);
                }
                else if (duplicateInteger3 == 651)
                {
                    // The same indirection with CommandID 7004, except that it reads an integer
                    // variable instead of a string one.
                    var variableValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == duplicateInteger6).FirstOrDefault().objectNameResolved;
                    launchAppID = Convert.ToInt32(SharedDataStructures.AppVariablesList.Where(x => x.VariableName == variableValue && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault().IntegerValue);
                }
                else if (duplicateInteger3 == 99)
                {
                    var calcValues = SharedLogics.getReaderValueDouble(string2);
                    launchAppID = Convert.ToInt32(calcValues.Item2);


                }
                // These start empty. passedOriginalVariableValue stays null unless integer4 is 61,
                // 662, 51 or 661, and templateAppName stays null unless integer5 is 662, 51 or
                // 661.
                string passedOriginalVariableValue = null;
                string templateAppName = null;
                string templateAppString3 = null;
                int templateAppInteger1 = 0;
                TemplateAppData templateData = null;
                // The argument value is chosen like the launch ID, but from integer4 and string4,
                // with integer7 as the object for indirect mode 661. There is no 651 or 99 mode
                // here.
                if (duplicateInteger4 == 61 || duplicateInteger4 == 662)
                {
                    passedOriginalVariableValue = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == duplicateString4 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault()?.StringValue;

                }
                else if (duplicateInteger4 == 51)
                {
                    passedOriginalVariableValue = duplicateString4;
                }
                else if (duplicateInteger4 == 661)
                {
                    var variableValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == duplicateInteger7).FirstOrDefault().objectNameResolved;
                    passedOriginalVariableValue = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == variableValue && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault().StringValue;
                }



                // The template name uses integer5 and string5. In mode 661 the object ID comes
                // from double7, and the integer ObjectID is widened to double for the comparison.
                if (duplicateInteger5 == 662)
                {
                    templateAppName = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == string5 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault()?.StringValue;
                }
                else if (duplicateInteger5 == 51)
                {
                    templateAppName = string5;
                }
                else if (duplicateInteger5 == 661)
                {
                    var variableValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == double7).FirstOrDefault().objectNameResolved;
                    templateAppName = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == variableValue && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault().StringValue;
                }
                // The Search table of the current app serves two lookups: the app-ID fallback with
                // platformID 20 and the template lookup with platformID 40.
                var localAppDB = getLocalTableNameFor1001("Search", SharedDataStructures.publishedApID, 0, null, null);
                // This fallback runs when no selector produced an ID. The argument value is
                // lower-cased and looked up as an entity name, so passedOriginalVariableValue must
                // be non-null here because ToLower is called on it.
                if (launchAppID == 0)
                {
                    // Only the entity name is a parameter; the table name is concatenated into the
                    // SQL text.
                    var command1 = "select string1 from " + localAppDB + " where EntityNameResolved = @entityName and actionID =2 and platformID = 20;";
                    System.Data.SQLite.SQLiteCommand searchAppId = new System.Data.SQLite.SQLiteCommand(command1, localConnection);
                    searchAppId.Parameters.AddWithValue("@entityName", passedOriginalVariableValue.ToLower());
                    // ExecuteScalar returns null when no row matches, and Convert.ToInt32 maps
                    // that null to 0, which triggers the refill and retry below.
                    launchAppID = Convert.ToInt32(searchAppId.ExecuteScalar());
                    if (launchAppID == 0)
                    {
                        // The search table is refilled for this name and the same query runs once
                        // more. If it still finds nothing, launchAppID stays 0 and an entry for
                        // app 0 is registered.
                        SearchAndFillSignInSearchTable(passedOriginalVariableValue);
                        command1 = "select string1 from " + localAppDB + " where EntityNameResolved = @entityName and actionID =2 and platformID = 20;";
                        searchAppId = new System.Data.SQLite.SQLiteCommand(command1, localConnection);
                        searchAppId.Parameters.AddWithValue("@entityName", passedOriginalVariableValue.ToLower());
                        launchAppID = Convert.ToInt32(searchAppId.ExecuteScalar());
                    }
                }


                // For 1001 and 2000 the method ends here, before the registry, the shared app IDs
                // or any panel are touched.
                if (launchAppID == 1001 || launchAppID == 2000)
                {
                    return;
                }
                // Template data is built only for a non-empty name. Otherwise templateData stays
                // null, and the registry update below stores that null, replacing any earlier
                // template data.
                if (!string.IsNullOrEmpty(templateAppName))

                {
                    var commandString = "select string3,integer1 from " + localAppDB + " where EntityNameResolved = @entityName and actionID =2 and platformID = 40;";
                    System.Data.SQLite.SQLiteCommand command = new System.Data.SQLite.SQLiteCommand(commandString, localConnection);
                    command.Parameters.AddWithValue("@entityName", templateAppName.ToLower());
                    System.Data.SQLite.SQLiteDataReader reader = command.ExecuteReader();

                    // Each row overwrites both values, so when several rows match, the last row
                    // read wins. A NULL column keeps the value from an earlier row, or 0 and null
                    // if no row had one.
                    while (reader.Read())
                    {
                        if (!reader.IsDBNull(reader.GetOrdinal("integer1")))
                        {
                            templateAppInteger1 = reader.GetInt32(reader.GetOrdinal("integer1"));
                        }
                        if (!reader.IsDBNull(reader.GetOrdinal("string3")))
                        {
                            templateAppString3 = reader.GetString(reader.GetOrdinal("string3"));
                        }
                    }
                    reader.Close();
                    // TemplateAppData is created even when no row matched; it then carries 0, null
                    // and the name.
                    templateData = new TemplateAppData();
                    templateData.TempleteAppInteger1 = templateAppInteger1;
                    templateData.TempleteAppString3 = templateAppString3;
                    templateData.TempleteAppName = templateAppName;
                }

                // Unlike the personal-app path, tray entries are also excluded from this existence
                // check.
                var ifAppRegistryExists = SharedDataStructures.AppRegistryList.Any(n => n.AppID == launchAppID && n.IfServiceApp == false && n.IfTrayApp == false);
                if (!ifAppRegistryExists)
                {
                    SharedDataStructures.RunningAppNumber = SharedDataStructures.AppRegistryList.Max(x => x.RunningID) + 1;
                    // The new entry is AppType 0, marked as published, and carries the template
                    // data built above.
                    SharedDataStructures.AppRegistryList.Add(new AppRegistry { AppID = launchAppID, AppType = 0, IfServiceApp = false, RunningID = SharedDataStructures.RunningAppNumber, TemplateAppData = templateData, IfTrayApp = false, IfAppPublished = true });

                }
                else
                {
                    // Every entry with this AppID gets AppType 0 and the new template data, so the
                    // lookup on the following line returns the first entry with this AppID.
                    SharedDataStructures.AppRegistryList.Where(x => x.AppID == launchAppID).ToList().ForEach(c => c.AppType = 0);
                    SharedDataStructures.AppRegistryList.Where(x => x.AppID == launchAppID).ToList().ForEach(c => c.TemplateAppData = templateData);
                    SharedDataStructures.RunningAppNumber = (SharedDataStructures.AppRegistryList.Where(x => x.AppType == 0 && x.AppID == launchAppID).FirstOrDefault().RunningID);
                }
                if (duplicateInteger4 == 61)
                {
                    // With integer4 == 61, the argument is also stored as a string variable named
                    // string4, scoped to the running number rather than the app ID. It is created
                    // through FolioSql.AddToAppVariables if absent; otherwise every existing copy
                    // is overwritten.
                    var countVersions = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == duplicateString4 && x.AppID == SharedDataStructures.RunningAppNumber).Count();
                    if (countVersions == 0)
                    {
                        FolioSql.AddToAppVariables(SharedDataStructures.RunningAppNumber, SharedDataStructures.appType, SharedDataStructures.appVersion, duplicateString4, "string", passedOriginalVariableValue, SharedDataStructures.user_id, false);
                    }
                    else
                    {
                        SharedDataStructures.AppVariablesList.Where(x => x.VariableName == duplicateString4 && x.AppID == SharedDataStructures.RunningAppNumber).ToList().ForEach(c => c.StringValue = passedOriginalVariableValue);
                    }

                }

                // From here on, the running number is the current app in all three shared IDs, and
                // the visible panel counter goes up by one. Later lookups keyed by publishedApID,
                // such as ProcedurelinesDictionary, use this running number.
                launchAppIDGlobal = launchAppID;
                webAppType = 0;

                SharedDataStructures.publishedApID = SharedDataStructures.RunningAppNumber;
                SharedDataStructures.AppID = SharedDataStructures.RunningAppNumber;
                SharedDataStructures.appDomainID = SharedDataStructures.RunningAppNumber;
                SharedDataStructures.VisiblePanel = SharedDataStructures.VisiblePanel + 1;
               
                int ifAppVisible = 0;
                int publishedAppCount = 0;
                int newPanel3Number = 0;
                int newPanel4Number = 0;
                int newPanel5Number = 0;
                int OneOpened = 0;
                int opened = 0;
                // Scans every app panel. OneOpened and leftPanelNumber end at the last visible
                // "published Apps" panel. newPanel3Number ends at the last published panel,
                // visible or not, whose Tag equals the new running number. If no panel is visible,
                // OneOpened stays 0.
                for (int i = 0; i < Win.DrawControls.NewPanel2.Count; i++)
                {
                    if (Win.DrawControls.NewPanel2[i] != null)
                    {
                        if (Win.DrawControls.NewPanel2[i].Visible == true && Win.DrawControls.NewPanel2[i].AccessibleDescription == "published Apps")
                        {
                            opened++;
                            OneOpened = i;
                            leftPanelNumber = i;

                        }
                        if (Win.DrawControls.NewPanel2[i].Tag != null)
                        {

                            if (Win.DrawControls.NewPanel2[i].Tag.ToString() == SharedDataStructures.publishedApID.ToString() && Win.DrawControls.NewPanel2[i].AccessibleDescription == "published Apps")
                            {
                                newPanel3Number = i;
                                ifAppVisible = 1;
                            }
                        }
                    }
                }


                // Panels are rearranged only when the app already has a panel and it is not the
                // last visible one; otherwise the else branch starts or reactivates the app.
                if (ifAppVisible == 1 && OneOpened != newPanel3Number)
                {
                    if (Win.DrawControls.NewPanel2[OneOpened] != null)
                    {
                        // If the last visible panel sits at the mode 1 or mode 2 X position, the
                        // app's panel takes the mode 3 position and size. The visible panel
                        // shrinks to mode 2 size without moving.
                        if (Win.DrawControls.NewPanel2[OneOpened].Location.X == SharedDataStructures.AppPanelMode1X || Win.DrawControls.NewPanel2[OneOpened].Location.X == SharedDataStructures.AppPanelMode2X)
                        {
                            Win.DrawControls.NewPanel2[newPanel3Number].Location = new System.Drawing.Point(SharedDataStructures.AppPanelMode3X, SharedDataStructures.AppPanelMode3Y);
                            Win.DrawControls.NewPanel2[newPanel3Number].Size = new System.Drawing.Size(SharedDataStructures.AppPanelMode3Width, SharedDataStructures.AppPanelMode3Height);
                            Win.DrawControls.NewPanel2[OneOpened].Size = new System.Drawing.Size(SharedDataStructures.AppPanelMode2Width, SharedDataStructures.AppPanelMode2Height);
                       
                            // Each child panel described as "App Apps" is repainted. Its stored
                            // background, keyed by the child's AccessibleName as an integer, is
                            // scaled to the parent's size, and the parent gets corners of radius
                            // 12. The child receives a crop of the scaled bitmap that skips the
                            // parent's top and bottom padding: for a 600 pixel tall parent with
                            // padding 10 and 20, the crop starts 10 down and is 570 high.
                            foreach (System.Windows.Forms.Panel control in Win.DrawControls.NewPanel2[newPanel3Number].Controls.OfType<System.Windows.Forms.Panel>())
                            {
                                if (control.AccessibleDescription == "App Apps")
                                {
                                    if (Win.DrawControls.AppPanelBackgroundDictionary.ContainsKey(Convert.ToInt32(control.AccessibleName)))
                                    {
                                        Bitmap bitmap = Win.DrawControls.AppPanelBackgroundDictionary[Convert.ToInt32(control.AccessibleName)];
                                        bitmap = new System.Drawing.Bitmap(bitmap, new System.Drawing.Size(Win.DrawControls.NewPanel2[newPanel3Number].Width, Win.DrawControls.NewPanel2[newPanel3Number].Height));
                                        SetAppPanelRoundedImageBitmap(Win.DrawControls.NewPanel2[newPanel3Number], bitmap, 12);
                                        var rect = new System.Drawing.Rectangle(x, Win.DrawControls.NewPanel2[newPanel3Number].Padding.Top, bitmap.Width, bitmap.Height - Win.DrawControls.NewPanel2[newPanel3Number].Padding.Top - Win.DrawControls.NewPanel2[newPanel3Number].Padding.Bottom);
                                        control.BackgroundImage = bitmap.Clone(rect, bitmap.PixelFormat);
                                    }
                                    else
                                    {
                                        // A child with no stored background only gets the parent
                                        // rounded in the child's own back colour.
                                        SetAppPanelRoundedBitmap(Win.DrawControls.NewPanel2[newPanel3Number], control.BackColor, 12);
                                    }
                                }
                            }
                            // The right panel number is taken from the panel's Tag, which holds a
                            // running number, not a list index.
                            rightPanelNumber = Convert.ToInt32(Win.DrawControls.NewPanel2[newPanel3Number].Tag);
                        }
                        else if (Win.DrawControls.NewPanel2[OneOpened].Location.X == SharedDataStructures.AppPanelMode3X)
                        {
                            Win.DrawControls.NewPanel2[newPanel3Number].Location = new System.Drawing.Point(SharedDataStructures.AppPanelMode2X, SharedDataStructures.AppPanelMode2Y);
                            Win.DrawControls.NewPanel2[newPanel3Number].Size = new System.Drawing.Size(SharedDataStructures.AppPanelMode2Width, SharedDataStructures.AppPanelMode2Height);
                            Win.DrawControls.NewPanel2[OneOpened].Size = new System.Drawing.Size(SharedDataStructures.AppPanelMode3Width, SharedDataStructures.AppPanelMode3Height);
                           
                            foreach (System.Windows.Forms.Panel control in Win.DrawControls.NewPanel2[newPanel3Number].Controls.OfType<System.Windows.Forms.Panel>())
                            {
                                if (control.AccessibleDescription == "App Apps")
                                {
                                    if (Win.DrawControls.AppPanelBackgroundDictionary.ContainsKey(Convert.ToInt32(control.AccessibleName)))
                                    {
                                        Bitmap bitmap = Win.DrawControls.AppPanelBackgroundDictionary[Convert.ToInt32(control.AccessibleName)];
                                        bitmap = new System.Drawing.Bitmap(bitmap, new System.Drawing.Size(Win.DrawControls.NewPanel2[newPanel3Number].Width, Win.DrawControls.NewPanel2[newPanel3Number].Height));
                                        SetAppPanelRoundedImageBitmap(Win.DrawControls.NewPanel2[newPanel3Number], bitmap, 12);
                                        var rect = new System.Drawing.Rectangle(x, Win.DrawControls.NewPanel2[newPanel3Number].Padding.Top, bitmap.Width, bitmap.Height - Win.DrawControls.NewPanel2[newPanel3Number].Padding.Top - Win.DrawControls.NewPanel2[newPanel3Number].Padding.Bottom);
                                        control.BackgroundImage = bitmap.Clone(rect, bitmap.PixelFormat);
                                    }
                                    else
                                    {
                                        SetAppPanelRoundedBitmap(Win.DrawControls.NewPanel2[newPanel3Number], control.BackColor, 12);
                                    }
                                }
                            }
                            // This overwrites the index stored in leftPanelNumber during the scan
                            // with a Tag value.
                            leftPanelNumber = Convert.ToInt32(Win.DrawControls.NewPanel2[newPanel3Number].Tag);
                        }
                        else
                        {
                            // At any other position nothing moves; the app's panel is only
                            // repainted, with a corner radius set by its ScreenMode: 25 for mode
                            // 1, 12 for modes 2 and 3, and 0 otherwise. In this branch, children
                            // with no stored background are left as they are.
                            foreach (System.Windows.Forms.Panel control in Win.DrawControls.NewPanel2[newPanel3Number].Controls.OfType<System.Windows.Forms.Panel>())
                            {
                                if (control.AccessibleDescription == "App Apps")
                                {
                                    if (Win.DrawControls.AppPanelBackgroundDictionary.ContainsKey(Convert.ToInt32(control.AccessibleName)))
                                    {
                                        Bitmap bitmap = Win.DrawControls.AppPanelBackgroundDictionary[Convert.ToInt32(control.AccessibleName)];
                                        bitmap = new System.Drawing.Bitmap(bitmap, new System.Drawing.Size(Win.DrawControls.NewPanel2[newPanel3Number].Width, Win.DrawControls.NewPanel2[newPanel3Number].Height));
                                        ScreenMode = Win.DrawControls.NewPanel2[newPanel3Number].ScreenMode;
                                        if (ScreenMode == 1)
                                        {
                                            SetAppPanelRoundedImageBitmap(Win.DrawControls.NewPanel2[newPanel3Number], bitmap, 25);
                                        }
                                        else if (ScreenMode == 2 || ScreenMode == 3)
                                        {
                                            SetAppPanelRoundedImageBitmap(Win.DrawControls.NewPanel2[newPanel3Number], bitmap, 12);
                                        }
                                        else
                                        {
                                            SetAppPanelRoundedImageBitmap(Win.DrawControls.NewPanel2[newPanel3Number], bitmap, 0);
                                        }
                                        var rect = new System.Drawing.Rectangle(x, Win.DrawControls.NewPanel2[newPanel3Number].Padding.Top, bitmap.Width, bitmap.Height - Win.DrawControls.NewPanel2[newPanel3Number].Padding.Top - Win.DrawControls.NewPanel2[newPanel3Number].Padding.Bottom);
                                        control.BackgroundImage = bitmap.Clone(rect, bitmap.PixelFormat);
                                    }
                                }
                            }
                        }

                        // If a service app with ID 100479 and the current coding type was called
                        // from the visible panel's app, its panel is resized and centred over the
                        // visible panel.
                        if (SharedDataStructures.AppRegistryList.Any(n => n.AppType == SharedDataStructures.ifCoding && n.AppID == 100479 && n.IfServiceApp == true && n.CallingAppRunningID.ToString() == Win.DrawControls.NewPanel2[OneOpened].Tag.ToString()))
                        {
                            var runningIDnum = SharedDataStructures.AppRegistryList.Where(n => n.AppType == SharedDataStructures.ifCoding && n.AppID == 100479 && n.IfServiceApp == true && n.CallingAppRunningID.ToString() == Win.DrawControls.NewPanel2[OneOpened].Tag.ToString()).FirstOrDefault().RunningID;
                            // Only the first 20 panels are searched, and the first one tagged with
                            // the service's running number is used.
                            for (int n = 0; n < 20 && n < Win.DrawControls.NewPanel2.Count; n++)
                            {
                                if (Win.DrawControls.NewPanel2[n] != null)
                                {
                                    if (Win.DrawControls.NewPanel2[n].Tag.ToString() == runningIDnum.ToString())
                                    {
                                        // With ifCoding 1, the service panel is 100 pixels smaller
                                        // than the main NewPanel in each direction; otherwise it
                                        // is 100 smaller than the visible panel. It is centred on
                                        // the visible panel: for a visible panel at (100, 50)
                                        // sized 1000 by 800 and a service panel of 900 by 700, the
                                        // location is (150, 100).
                                        if (SharedDataStructures.ifCoding == 1)
                                        {
                                            Win.DrawControls.NewPanel2[n].Width = Win.DrawControls.NewPanel.Size.Width - 100;

                                            Win.DrawControls.NewPanel2[n].Height = Win.DrawControls.NewPanel.Size.Height - 100;
                                            var locationX = Win.DrawControls.NewPanel2[OneOpened].Location.X + Win.DrawControls.NewPanel2[OneOpened].Width / 2 - Win.DrawControls.NewPanel2[n].Width / 2;
                                            var locationY = Win.DrawControls.NewPanel2[OneOpened].Location.Y + Win.DrawControls.NewPanel2[OneOpened].Height / 2 - Win.DrawControls.NewPanel2[n].Height / 2;
                                            Win.DrawControls.NewPanel2[n].Location = new System.Drawing.Point(locationX, locationY);
                                        }
                                        else
                                        {
                                            Win.DrawControls.NewPanel2[n].Width = Win.DrawControls.NewPanel2[OneOpened].Width - 100;
                                            Win.DrawControls.NewPanel2[n].Height = Win.DrawControls.NewPanel2[OneOpened].Height - 100;
                                            var locationX = Win.DrawControls.NewPanel2[OneOpened].Location.X + Win.DrawControls.NewPanel2[OneOpened].Width / 2 - Win.DrawControls.NewPanel2[n].Width / 2;
                                            var locationY = Win.DrawControls.NewPanel2[OneOpened].Location.Y + Win.DrawControls.NewPanel2[OneOpened].Height / 2 - Win.DrawControls.NewPanel2[n].Height / 2;
                                            Win.DrawControls.NewPanel2[n].Location = new System.Drawing.Point(locationX, locationY);
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // The visible panel's children are repainted after its size may have changed
                    // above, always with corner radius 12.
                    foreach (System.Windows.Forms.Panel control in Win.DrawControls.NewPanel2[OneOpened].Controls.OfType<System.Windows.Forms.Panel>())
                    {
                        if (control.AccessibleDescription == "App Apps")
                        {
                            if (Win.DrawControls.AppPanelBackgroundDictionary.ContainsKey(Convert.ToInt32(control.AccessibleName)))
                            {
                                Bitmap bitmap = Win.DrawControls.AppPanelBackgroundDictionary[Convert.ToInt32(control.AccessibleName)];
                                bitmap = new System.Drawing.Bitmap(bitmap, new System.Drawing.Size(Win.DrawControls.NewPanel2[OneOpened].Width, Win.DrawControls.NewPanel2[OneOpened].Height));
                                SetAppPanelRoundedImageBitmap(Win.DrawControls.NewPanel2[OneOpened], bitmap, 12);
                                var rect = new System.Drawing.Rectangle(x, Win.DrawControls.NewPanel2[OneOpened].Padding.Top, bitmap.Width, bitmap.Height - Win.DrawControls.NewPanel2[OneOpened].Padding.Top - Win.DrawControls.NewPanel2[OneOpened].Padding.Bottom);
                                control.BackgroundImage = bitmap.Clone(rect, bitmap.PixelFormat);
                            }
                            else
                            {
                                SetAppPanelRoundedBitmap(Win.DrawControls.NewPanel2[OneOpened], control.BackColor, 12);
                            }
                        }
                    }
                    // The app's panel is shown, raised and focused before its procedures are
                    // queued.
                    Win.DrawControls.NewPanel2[newPanel3Number].Visible = true;
                    Win.DrawControls.NewPanel2[newPanel3Number].BringToFront();
                    Win.DrawControls.NewPanel2[newPanel3Number].Focus();
                    var newProcedureIdOnResize = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == 0 && x.ProcedureLine == 0).FirstOrDefault().OnResize;
                    Console.WriteLine(newProcedureIdOnResize);
                    // A non-zero resize procedure is queued while publishedApID still holds the
                    // new running number.
                    if (newProcedureIdOnResize != 0)
                    {
                        queueProcedureLines2(newProcedureIdOnResize, 0, 0);
                    }
                    var newProcedureId = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == 0 && x.ProcedureLine == 0).FirstOrDefault().onActivate;
                    // The activate procedure is queued with thisAppID and GlobalPublishedApID set
                    // to the new app, and publishedApID is then restored to the value saved at
                    // entry. When there is no activate procedure, publishedApID keeps the new
                    // running number.
                    if (newProcedureId > 0)
                    {
                        SharedDataStructures.thisAppID = SharedDataStructures.publishedApID;
                        SharedDataStructures.GlobalPublishedApID = SharedDataStructures.publishedApID;
                        queueProcedureLines2(newProcedureId, 0, 0);
                        SharedDataStructures.publishedApID = localAppIDcopy;
                    }


                }
                else
                {
                    // Counts the visible published panels in newPanel4Number, and sets
                    // newPanel5Number to 1 when one of them is tagged with the new running number.
                    for (int i = 0; i < Win.DrawControls.NewPanel2.Count; i++)
                    {
                        if (Win.DrawControls.NewPanel2[i] != null)
                        {
                            if (Win.DrawControls.NewPanel2[i].Visible == true && Win.DrawControls.NewPanel2[i].AccessibleDescription == "published Apps")
                            {
                                publishedAppCount = i;
                                newPanel4Number++;
                                if (Win.DrawControls.NewPanel2[i].Tag.ToString() == SharedDataStructures.publishedApID.ToString())
                                {
                                    newPanel5Number = 1;
                                }
                            }
                        }
                    }

                    // A new app is started only when it is not already visible and at most two
                    // published panels are showing. With three or more visible, nothing further
                    // happens.
                    if (newPanel5Number != 1 && newPanel4Number <= 2)
                    {
                        // Reading Result blocks until commandID3010Run2 finishes; it receives the
                        // launch ID, the argument value and integer7.
                        var runProg = commandID3010Run2(launchAppID, passedOriginalVariableValue, integer7).Result;

                        // With a signed-in user and a positive app ID, the launch is recorded
                        // through the history.createAppUserID stored procedure. The app name is
                        // lower-cased, trimmed and stripped of spaces, so "My App " becomes
                        // "myapp".
                        if (SharedDataStructures.user_id > 0 && launchAppID > 0)
                        {
                            using (MySqlConnection connection = new MySqlConnection(SharedDataStructures.connectionString))
                            {
                                connection.Open();
                                cmd = new MySqlCommand("history.createAppUserID", connection);
                                cmd.CommandType = CommandType.StoredProcedure;
                                cmd.Parameters.Add(new MySqlParameter("InputAppID", launchAppID));
                                cmd.Parameters.Add(new MySqlParameter("InputUserID", SharedDataStructures.user_id));
                                // The client time passed to the procedure comes from
                                // SharedLogics.GetNistTime1.
                                cmd.Parameters.Add(new MySqlParameter("ClientTimeIN", SharedLogics.GetNistTime1()));
                                cmd.Parameters.Add(new MySqlParameter("AppNameIn", SharedDataStructures.newAppName.ToLower().Trim().Replace(" ", "")));
                                // The procedure's result parameter is declared with Output
                                // direction.
                                cmd.Parameters.Add(new MySqlParameter("@OutAppUserID", MySqlDbType.Int32));
                                cmd.Parameters["@OutAppUserID"].Direction = ParameterDirection.Output;
                                cmd.ExecuteNonQuery();

                                connection.Close();
                            }
                        }
                        // publishedApID is restored only when commandID3010Run2 returns true;
                        // otherwise it keeps the new running number.
                        if (runProg == true)
                        {
                            SharedDataStructures.publishedApID = localAppIDcopy;
                        }
                    }
                    else if (newPanel5Number == 1 && newPanel4Number <= 2)
                    {
                        // The app is already visible and at most two panels are showing, so it is
                        // only reactivated. For app 105732, activation runs only when the web
                        // view's current source differs from the TempleteAppName stored for the
                        // running app, which is found by RunningID and the current coding type.
                        // With no template data, the source is compared against null.
                        if (launchAppID == 105732)
                        {
                            string urlPath = null;
                            var xCode = SharedDataStructures.AppRegistryList.Where(x => x.AppType == SharedDataStructures.ifCoding && x.RunningID == SharedDataStructures.publishedApID).FirstOrDefault()?.TemplateAppData;
                            if (xCode != null)
                            {
                                urlPath = xCode.TempleteAppName;
                            }
                            if (Win.DrawControls.webView21.Source.ToString() != urlPath)
                            {
                                var newProcedureId = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == 0 && x.ProcedureLine == 0).FirstOrDefault().onActivate;
                                if (newProcedureId > 0)
                                {
                                    SharedDataStructures.thisAppID = SharedDataStructures.publishedApID;
                                    SharedDataStructures.GlobalPublishedApID = SharedDataStructures.publishedApID;
                                    queueProcedureLines2(newProcedureId, 0, 0);
                                    SharedDataStructures.publishedApID = localAppIDcopy;
                                }
                            }
                        }
                        else
                        {
                            // Any other app ID runs its activate procedure unconditionally, with
                            // the same set-and-restore of the shared app IDs.
                            var newProcedureId = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == 0 && x.ProcedureLine == 0).FirstOrDefault().onActivate;
                            if (newProcedureId > 0)
                            {
                                SharedDataStructures.thisAppID = SharedDataStructures.publishedApID;
                                SharedDataStructures.GlobalPublishedApID = SharedDataStructures.publishedApID;
                                queueProcedureLines2(newProcedureId, 0, 0);
                                SharedDataStructures.publishedApID = localAppIDcopy;
                            }
                        }

                    }
                }
            }
        }
        #endregion
    }
}
