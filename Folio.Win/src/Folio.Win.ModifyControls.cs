using Folio.SharedDataStructure;
using System;
using System.IO;
using System.Linq;
using System.Text;


namespace Folio.Win
{
    public partial class ModifyControls
    {
        /// <summary>
        /// Nothing is returned; every outcome is a side effect on the player control, the shared
        /// component list or the shared variable tables. localConnection is used only by the
        /// cacheLocalVideo branches, which run a command on it directly, so it must already be open
        /// by then. double3 is the fallback number for an empty literal and integer5 feeds the
        /// Integer type. integer2 and integer3 carry object IDs or codes that depend on the
        /// property branch, in addition to their use as override codes just below.
        /// </summary>
        public void drawModifyVideoContainer(int CommandID, int ApplicationID, int ProcedureID, int Id, System.Data.SQLite.SQLiteConnection localConnection, string videoContainerName, string property, string value, string type, int integer1, int integer2, int integer3, int integer5, int objectID, double double3)
        {
            // A positive objectID replaces the caller's container name with the resolved name of
            // the first procedure line in the published app that has that ObjectID. If the
            // published app has no entry in the dictionary, or no line has that ID, the lookup
            // throws instead of falling back to the name that was passed in.
            if (objectID > 0)
            {
                if (CommandID == 6014)
                {
                    CommandID = 6006;
                }
                videoContainerName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(line => line.ObjectID == objectID).objectNameResolved;
                System.Console.WriteLine(videoContainerName);
            }
            // Each ControlPropoties call gets one code with the other two set to zero, and only
            // the matching field of its result is kept: the property name for integer1, the data
            // type for integer2 and the data value for integer3.
            string resolvedProperty = SharedLogics.ControlPropoties(integer1, 0, 0).property;
            string resolvedPType = SharedLogics.ControlPropoties(0, integer2, 0).dataType;
            string resolvedPValue = SharedLogics.ControlPropoties(0, 0, integer3).dataValue;
            // A replacement happens only when its code is nonzero and the lookup returned
            // something; otherwise the string passed in stays. For example, integer1 = 0 with
            // property "Top" keeps "Top" whatever the lookup would have returned.
            if (integer1 != 0 && resolvedProperty != null)
            {
                property = resolvedProperty;
            }
            if (integer2 != 0 && resolvedPType != null)
            {
                type = resolvedPType;
            }
            if (integer3 != 0 && resolvedPValue != null)
            {
                value = resolvedPValue;
            }

            // propertyValue stays 0 when the type matches no branch, so such a command moves or
            // sizes the player to 0 on that edge. The same holds for a System Variable whose value
            // is neither ScreenWidth nor ScreenHeight.
            int propertyValue = 0;


            // Players are matched when the text of their Tag equals the resolved container name,
            // and the first match wins. When none matches, the whole command is skipped, including
            // the Parent component updates.
            var videoItem = DrawControls.DrawVideoAppProcedureListBox.FirstOrDefault(player => player.Tag.ToString() == videoContainerName);
            if (videoItem != null)
            {
                // Every matched command first makes the player visible. Only a Video command docks
                // it to fill its parent, so Location and Size commands take effect until then.
                videoItem.Visible = true;

                if (property == "Video") videoItem.Dock = System.Windows.Forms.DockStyle.Fill;

                // Left, Top, Width and Height share the same four ways of getting their number:
                // literal, named variable, variable by object ID and system variable. Width and
                // Height add a fifth, Integer.
                if (property == "Left")
                {
                    if (type == "Literal Value")
                    {
                        if (value == null || value == "")
                        {
                            // An empty or null literal falls back to double3, which
                            // Convert.ToInt32 rounds to the nearest integer and to the even one on
                            // a tie, so 12.5 gives 12 and 13.5 gives 14.
                            propertyValue = Convert.ToInt32(double3);
                        }
                        else
                        {
                            // A non-empty literal must be whole-number text: "120" gives 120,
                            // while "120.5" or "120px" makes int.Parse throw a FormatException
                            // that leaves this method.
                            propertyValue = int.Parse(value);
                        }
                    }
                    else if (type == "Variable Value")
                    {
                        // The variable is matched by name alone, in any app. The null-conditional
                        // turns a missing variable into null, which Convert.ToInt32 turns into 0.
                        // The Top, Width and Height branches have no such guard and throw instead.
                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(variable => variable.VariableName == value)?.IntegerValue);

                    }
                    else if (type == "Integer Variable By ID")
                    {
                        // integer3 is read as the ObjectID of a procedure line whose resolved name
                        // is the variable's name. Unlike Variable Value, the variable must also
                        // belong to the published app, and a missing line or variable throws.
                        string objVariableName_6004 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(line => line.ObjectID == integer3).objectNameResolved;
                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == objVariableName_6004 && x.AppID == SharedDataStructures.publishedApID).IntegerValue);

                    }
                    else if (type == "System Variable")
                    {

                        // System variables read the primary screen's full bounds in pixels, so
                        // ScreenWidth on a 1920 by 1080 display gives 1920.
                        if (value == "ScreenWidth")
                        {
                            propertyValue = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                        }
                        else if (value == "ScreenHeight")
                        {
                            propertyValue = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                        }
                    }
                    // Left is stored in Double1 (X) of every "Parent" component with this name,
                    // whatever its AppID.
                    SharedDataStructures.AppComponentsList.Where(component => component.ComponentType == "Parent" && component.ComponentName == videoContainerName).ToList().ForEach(component =>
                    {
                        component.Double1 = propertyValue;
                    });
                    // valueToUse becomes 0 when the published app has no Parent component with
                    // this name, because the null-conditional hands null to Convert.ToInt32.
                    int valueToUse = 0;

                    // This reads back Double2 (Y) from the published app's Parent component, so
                    // the player keeps its top.
                    valueToUse = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(component => component.ComponentName == videoContainerName && component.AppID == SharedDataStructures.publishedApID && component.ComponentType == "Parent")?.Double2);
                    if (videoItem.Tag.ToString() == videoContainerName)
                    {
                        // For example, Left 120 with a stored Double2 of 40 moves the player to
                        // (120, 40).
                        videoItem.Location = new System.Drawing.Point(propertyValue, valueToUse);
                    }




                }
                else if (property == "Top")
                {
                    // Top gets its number the same way as Left; the notes on the Left branch apply
                    // here too.
                    if (type == "Literal Value")
                    {
                        if (value == null || value == "")
                        {
                            propertyValue = Convert.ToInt32(double3);
                        }
                        else
                        {
                            propertyValue = int.Parse(value);
                        }
                    }
                    else if (type == "Variable Value")
                    {
                        // There is no null-conditional here, so a value that names no variable
                        // throws a NullReferenceException.
                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(variable => variable.VariableName == value).IntegerValue);
                    }
                    else if (type == "Integer Variable By ID")
                    {
                        string objVariableName_6004 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(line => line.ObjectID == integer3).objectNameResolved;
                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == objVariableName_6004 && x.AppID == SharedDataStructures.publishedApID).IntegerValue);

                    }
                    else if (type == "System Variable")
                    {

                        if (value == "ScreenWidth")
                        {
                            propertyValue = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                        }
                        else if (value == "ScreenHeight")
                        {
                            propertyValue = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                        }
                    }
                    int wdthToUse = 0;

                    // Top is stored in Double2 (Y) of every matching Parent component.
                    SharedDataStructures.AppComponentsList.Where(component => component.ComponentType == "Parent" && component.ComponentName == videoContainerName).ToList().ForEach(component =>
                    {
                        component.Double2 = propertyValue;
                    });
                    // This reads Double1 (X) back, so the player keeps its left.
                    wdthToUse = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(component => component.ComponentName == videoContainerName && component.AppID == SharedDataStructures.publishedApID && component.ComponentType == "Parent")?.Double1);
                    if (videoItem.Tag.ToString() == videoContainerName)
                    {
                        // For example, Top 60 with a stored Double1 of 120 gives (120, 60). With
                        // no Parent component for the published app, the X becomes 0.
                        videoItem.Location = new System.Drawing.Point(wdthToUse, propertyValue);
                    }

                }
                else if (property == "Width")
                {
                    // Width gets its number like Left, plus the Integer type handled below.
                    if (type == "Literal Value")
                    {
                        if (value == null || value == "")
                        {
                            propertyValue = Convert.ToInt32(double3);
                        }
                        else
                        {
                            propertyValue = int.Parse(value);
                        }
                    }
                    else if (type == "Variable Value")
                    {
                        // A value that names no variable throws here, as it does in Top.
                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(variable => variable.VariableName == value).IntegerValue);
                    }
                    else if (type == "Integer Variable By ID")
                    {
                        string objVariableName_6004 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(line => line.ObjectID == integer3).objectNameResolved;
                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == objVariableName_6004 && x.AppID == SharedDataStructures.publishedApID).IntegerValue);


                    }
                    else if (type == "System Variable")
                    {
                        if (value == "ScreenWidth")
                        {
                            propertyValue = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                        }
                        else if (value == "ScreenHeight")
                        {
                            propertyValue = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                        }
                    }
                    else if (type == "Integer")
                    {
                        // The Integer type passes integer5 to
                        // BaseCoreCtlr.CoreCtrl.functions_Integer with every other argument zero
                        // or null, then converts the result to int.
                        propertyValue = Convert.ToInt32(BaseCoreCtlr.CoreCtrl.functions_Integer(integer5, 0, 0, 0, 0, null, null, null, 0));
                    }
                    // Width goes into Double3 of every Parent component with this name, whatever
                    // its AppID.
                    SharedDataStructures.AppComponentsList.Where(component => component.ComponentType == "Parent" && component.ComponentName == videoContainerName).ToList().ForEach(component =>
                    {
                        component.Double3 = propertyValue;
                    });

                    if (videoItem.Tag.ToString() == videoContainerName)
                    {
                        // Only the width changes; the player is then raised above its siblings in
                        // z-order.
                        videoItem.Width = propertyValue;
                        videoItem.BringToFront();

                    }




                }
                else if (property == "Height")
                {
                    // Height mirrors Width, including the Integer type, but writes Double4 and the
                    // control's Height.
                    if (type == "Literal Value")
                    {
                        if (value == null || value == "")
                        {
                            propertyValue = Convert.ToInt32(double3);
                        }
                        else
                        {
                            propertyValue = int.Parse(value);
                        }
                    }
                    else if (type == "Variable Value")
                    {
                        // A value that names no variable throws here.
                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(variable => variable.VariableName == value).IntegerValue);
                    }
                    else if (type == "Integer Variable By ID")
                    {
                        string objVariableName_6004 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(line => line.ObjectID == integer3).objectNameResolved;
                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == objVariableName_6004 && x.AppID == SharedDataStructures.publishedApID).IntegerValue);

                    }
                    else if (type == "System Variable")
                    {

                        if (value == "ScreenWidth")
                        {
                            propertyValue = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                        }
                        else if (value == "ScreenHeight")
                        {
                            propertyValue = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                        }
                    }
                    else if (type == "Integer")
                    {
                        // Same integer5 evaluation as the Width branch.
                        propertyValue = Convert.ToInt32(BaseCoreCtlr.CoreCtrl.functions_Integer(integer5, 0, 0, 0, 0, null, null, null, 0));
                    }
                    SharedDataStructures.AppComponentsList.Where(component => component.ComponentType == "Parent" && component.ComponentName == videoContainerName).ToList().ForEach(component =>
                    {
                        // Height goes into Double4 of every Parent component with this name,
                        // whatever its AppID.
                        component.Double4 = propertyValue;
                    });
                    if (videoItem.Tag.ToString() == videoContainerName)
                    {
                        videoItem.Height = propertyValue;
                    }

                }
                else if (property == "Set size rectangle")
                {

                    // Every edge starts at 0, so when no Rectangle component is found the player
                    // moves to (0, 0) with size 0 by 0.
                    int rectangleX = 0;
                    int rectangleY = 0;
                    int rectangleWidth = 0;
                    int rectangleHeight = 0;

                    // integer2 here is the ObjectID of the procedure line that names the
                    // rectangle; with 0 or less the command does nothing. Unlike the single-edge
                    // commands, this branch changes only the control and writes nothing to the
                    // Parent components.
                    if (integer2 > 0)
                    {

                        string RectangleName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(line => line.ObjectID == integer2).objectNameResolved;

                        // The rectangle must be a Rectangle component of the published app. Its
                        // Double1 to Double4 are read as X, Y, width and height, so 10, 20, 640,
                        // 360 places the player at (10, 20) with size 640 by 360.
                        AppComponents rectangle = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == RectangleName && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Rectangle");
                        if (rectangle != null)
                        {
                            rectangleX = Convert.ToInt32(rectangle.Double1);
                            rectangleY = Convert.ToInt32(rectangle.Double2);
                            rectangleWidth = Convert.ToInt32(rectangle.Double3);
                            rectangleHeight = Convert.ToInt32(rectangle.Double4);
                        }

                        if (videoItem.Tag.ToString() == videoContainerName)
                        {
                            videoItem.Location = new System.Drawing.Point(rectangleX, rectangleY);

                            videoItem.Size = new System.Drawing.Size(rectangleWidth, rectangleHeight);



                        }
                    }


                }
                else if (property == "Visibility")
                {
                    // integer2 picks one of three sources for the visibility text. 612 reads the
                    // Boolean of the variable named by value, in any app. 611 reads the Boolean of
                    // the variable named by the procedure line with ObjectID integer3, limited to
                    // the published app and to VariableTypeInteger 5. Any other code uses value as
                    // given.
                    string visibility = "";
                    if (integer2 == 612)
                    {
                        // bool.ToString gives "True" or "False", and the lower-casing below turns
                        // "False" into a match for "false". A value that names no variable throws
                        // here.
                        visibility = SharedDataStructures.AppVariablesList.FirstOrDefault(variable => variable.VariableName == value).BooleanValue.ToString();
                    }
                    else if (integer2 == 611)
                    {
                        string VariableName_7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(line => line.ObjectID == integer3).objectNameResolved;
                        visibility = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7006 && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID).BooleanValue.ToString();
                    }
                    else
                    {
                        visibility = value;
                    }
                    if (videoItem.Tag.ToString() == videoContainerName)
                    {

                        // Only the text "false", in any letter case, hides the player; "0", "no"
                        // or any other text shows it. In the literal case a null value throws at
                        // ToLower.
                        if (visibility.ToLower().Equals("false"))
                        {
                            videoItem.Visible = false;
                        }
                        else
                        {
                            videoItem.Visible = true;
                        }

                        videoItem.Refresh();

                    }
                    // The text is stored as given in String4 of every matching Parent component,
                    // even when it was neither true nor false.
                    SharedDataStructures.AppComponentsList.Where(component => component.ComponentType == "Parent" && component.ComponentName == videoContainerName).ToList().ForEach(c =>
                    {
                        c.String4 = visibility;

                    });

                }
                else if (property == "Parent")
                {
                    // Parent writes the container's own name into the same String4 field that
                    // Visibility uses, so a later Parent command replaces a stored visibility
                    // text, and the reverse.
                    SharedDataStructures.AppComponentsList.Where(component => component.ComponentType == "Parent" && component.ComponentName == videoContainerName).ToList().ForEach(component =>
                    {
                        component.String4 = videoContainerName;
                    });



                }
                else if (property == "Image")
                {
                    // Image loads a media source onto the player, and type picks where the file's
                    // name and extension come from.
                    string result = "";
                    if (type == "Azure")
                    {

                        // getReaderValue turns value into the file name to look up; the file row
                        // is then matched on that name and the current user.
                        result = SharedLogics.getReaderValue(value, 0);
                        string fileType = "";
                        int fileID = 0;

                        using (MySql.Data.MySqlClient.MySqlConnection sqlConnectionAzure = new MySql.Data.MySqlClient.MySqlConnection(SharedDataStructures.connectionStringServer))
                        {
                            sqlConnectionAzure.Open();
                            // limit 1 returns at most one row. With no row, fileID stays 0 and
                            // fileType stays empty, so the URL ends in "/newuserfiles/0.".
                            MySql.Data.MySqlClient.MySqlCommand cmdAzure = new MySql.Data.MySqlClient.MySqlCommand("select idfilecontents,FileType from filecontents where FileName = @FileName and UserID = @UserID limit 1;", sqlConnectionAzure);
                            cmdAzure.Parameters.AddWithValue("@FileName", result);
                            cmdAzure.Parameters.AddWithValue("@UserID", SharedDataStructures.user_id);
                            cmdAzure.ExecuteNonQuery();


                            MySql.Data.MySqlClient.MySqlDataReader readerAzure;

                            readerAzure = cmdAzure.ExecuteReader();

                            while (readerAzure.Read())
                            {
                                fileID = Convert.ToInt32(readerAzure["idfilecontents"]);
                                fileType = Convert.ToString(readerAzure["FileType"]);
                            }
                            readerAzure.Close();
                        }

                        // The server path is MediaBaseUrl, then /newuserfiles/, then the row ID
                        // and the file type; ID 42 with type mp4 gives .../newuserfiles/42.mp4.
                        string path = SharedDataStructures.MediaBaseUrl + $"/newuserfiles/" + fileID + "." + fileType;

                        if (videoItem.Tag.ToString() == videoContainerName)
                        {

                            try
                            {

                                // The URL is set before play, so play starts the new source.
                                // Looping, autoStart, uiMode none and a disabled context menu then
                                // leave the player running with no visible controls. Any exception
                                // from the player is caught and dropped, and the settings already
                                // applied before it stay in place.
                                videoItem.URL = path;
                                videoItem.settings.setMode("loop", true);
                                videoItem.Ctlcontrols.play();

                                videoItem.Focus();
                                videoItem.settings.autoStart = true;
                                videoItem.uiMode = "none";
                                videoItem.enableContextMenu = false;
                                videoItem.BringToFront();
                                videoItem.TabIndex = 0;
                               

                            }
                            catch
                            {
                            }

                        }

                    }
                    else if (type == "Azure New")
                    {
                        // Azure New reads the file ID from the variable named by value: its
                        // StringValue when its VariableType is "string" in any case, otherwise its
                        // IntegerValue as text. A value that names no variable throws here.
                        string right1 = "";
                        if (SharedDataStructures.AppVariablesList.FirstOrDefault(variable => variable.VariableName == value).VariableType.ToLower() == "string")
                        {
                            right1 = SharedDataStructures.AppVariablesList.FirstOrDefault(variable => variable.VariableName == value).StringValue;
                        }
                        else
                        {
                            right1 = SharedDataStructures.AppVariablesList.FirstOrDefault(variable => variable.VariableName == value).IntegerValue.ToString();
                        }

                        string ext1 = "";
                        // The extension sits in a second variable named value plus "Extension", so
                        // value "Clip" reads "ClipExtension". When that variable is missing, ext1
                        // is null and the URL ends in a bare dot, such as .../newuserfiles/7..
                        ext1 = SharedDataStructures.AppVariablesList.FirstOrDefault(variable => variable.VariableName == value + "Extension")?.StringValue;

                        
                        string path = SharedDataStructures.MediaBaseUrl + $"/newuserfiles/" + right1 + "." + ext1;

                        if (videoItem.Tag.ToString() == videoContainerName)
                        {

                            
                            try
                            {
                              
                                videoItem.URL = path;
                                videoItem.settings.setMode("loop", true);
                                videoItem.Ctlcontrols.play();

                                
                                videoItem.Focus();
                                videoItem.settings.autoStart = true;
                                videoItem.uiMode = "none";
                                videoItem.enableContextMenu = false;
                                videoItem.BringToFront();
                                videoItem.TabIndex = 0;
                            }

                            catch
                            {
                            }

                        }

                    }

                    else if (type == "Azure Direct")
                    {
                        // Azure Direct takes the file name from the StringValue of the variable
                        // named by value. It then finds that user's history row with Action 'ADD
                        // FILE' and fileDescriptionID 2.
                        string filename = "";
                        filename = SharedDataStructures.AppVariablesList.FirstOrDefault(variable => variable.VariableName == value).StringValue;
                        string filetype = "";

                        int idFileSystemHistory = 0;

                        using (MySql.Data.MySqlClient.MySqlConnection sqlConnectionAzureDirect = new MySql.Data.MySqlClient.MySqlConnection(SharedDataStructures.connectionStringServer))
                        {
                            sqlConnectionAzureDirect.Open();
                            MySql.Data.MySqlClient.MySqlCommand cmdAzureDirect = new MySql.Data.MySqlClient.MySqlCommand("select idFileSystemHistory,FileType from filesystemhistory  where FileName= @FileName and Action='ADD FILE' and fileDescriptionID = 2 and UserID = @UserID limit 1;", sqlConnectionAzureDirect);
                            cmdAzureDirect.Parameters.AddWithValue("@FileName", filename);
                            cmdAzureDirect.Parameters.AddWithValue("@UserID", SharedDataStructures.user_id);
                            cmdAzureDirect.ExecuteNonQuery();

                            MySql.Data.MySqlClient.MySqlDataReader readerAzureDirect;
                            
                            readerAzureDirect = cmdAzureDirect.ExecuteReader();

                            while (readerAzureDirect.Read())
                            {
                                idFileSystemHistory = Convert.ToInt32(readerAzureDirect["idFileSystemHistory"]);
                                filetype = Convert.ToString(readerAzureDirect["FileType"]);
                            }
                            readerAzureDirect.Close();
                        }

                        // The path uses the history row's ID rather than a filecontents ID. With
                        // no row, the ID is 0 and the type is empty.
                        string path = SharedDataStructures.MediaBaseUrl + $"/newuserfiles/" + idFileSystemHistory + "." + filetype;

                        if (videoItem.Tag.ToString() == videoContainerName)
                        {
                            try

                            {
                                videoItem.URL = path;
                                videoItem.settings.setMode("loop", true);
                                videoItem.Ctlcontrols.play();

                                videoItem.Focus();
                                videoItem.settings.autoStart = true;
                                videoItem.uiMode = "none";
                                videoItem.enableContextMenu = false;
                                videoItem.BringToFront();
                                videoItem.TabIndex = 0;
                            }
                            catch
                            {
                            }
                        }

                    }

                    else if (type == "Reader")
                    {
                        // The reader settings come from the first Reader component in the whole
                        // list, whatever its AppID; with no such component, reading String2
                        // throws.
                        string readerName = "";
                        int readerType = 0;

                        var readerControl = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentType == "Reader");
                        readerName = readerControl.String2;
                        readerType = readerControl.Integer1;
                        // readerValueImage is a member of the class, not a local, so it is cleared
                        // first; if any lookup below fails, it stays null.
                        readerValueImage = null;
                        try
                        {


                            // The bytes come from the row at readerQueryPointer in
                            // SharedDataStructures.hashTable, at the position that
                            // SharedDataStructures.dictionary maps value to. A missing key leaves
                            // null, and any exception in these steps is swallowed.
                            var hashtableElementToLoop = SharedDataStructures.hashTable[SharedDataStructures.readerQueryPointer];

                            int itemIndex = 0;


                            if (SharedDataStructures.dictionary.TryGetValue(value, out itemIndex))
                            {
                                readerValueImage = (byte[])hashtableElementToLoop.ElementAt(itemIndex);
                            }
                        }
                        catch
                        { }
                        // For reader types 1 and 2 the bytes are decrypted with
                        // AESEncryption.AESDecryptBytes and AESEncryption.saltBytes; other types
                        // pass the bytes on as they were read.
                        if (readerType == 2 || readerType == 1)
                        {
                            // The key depends on the reader's name, checked in this order. A name
                            // containing "domainicons" uses a fixed key string, a name containing
                            // "UserID=" once spaces are removed uses
                            // SharedDataStructures.passPhrase, and any other name uses the domain
                            // key from the server. Each key string becomes bytes through ASCII
                            // encoding.
                            if (readerName.Contains("domainicons"))
                            {
                                string keyDomainIcons = "DOMAIN_ICONS_KEY_PLACEHOLDER";
                                byte[] key = Encoding.ASCII.GetBytes(keyDomainIcons);
                                readerValueImage = AESEncryption.AESDecryptBytes(readerValueImage, key, AESEncryption.saltBytes);
                            }
                            else
                            {
                                // Spaces are stripped first, so "UserID = 5" still matches
                                // "UserID=".
                                if (readerName.Replace(" ", "").Trim().Contains("UserID="))
                                {
                                    byte[] key = Encoding.ASCII.GetBytes(SharedDataStructures.passPhrase);

                                    readerValueImage = AESEncryption.AESDecryptBytes(readerValueImage, key, AESEncryption.saltBytes);
                                }
                                else
                                {
                                    string keyDomainId = "";
                                    using (MySql.Data.MySqlClient.MySqlConnection sqlConnectionParentQueryOnSubQuery = new MySql.Data.MySqlClient.MySqlConnection(SharedDataStructures.connectionStringServer))
                                    {
                                        MySql.Data.MySqlClient.MySqlDataReader reader_ParentQueryOnSubQuery;

                                        // The domain key comes from domainleases for appDomainID;
                                        // if several rows match, the last one read wins.
                                        MySql.Data.MySqlClient.MySqlCommand domainIdKeyQuery = new MySql.Data.MySqlClient.MySqlCommand("select DomainKey from domainleases where DomainID=@DomainID;", sqlConnectionParentQueryOnSubQuery);
                                        domainIdKeyQuery.Parameters.AddWithValue("@DomainID", SharedDataStructures.appDomainID);
                                        sqlConnectionParentQueryOnSubQuery.Open();
                                        domainIdKeyQuery.ExecuteNonQuery();


                                        reader_ParentQueryOnSubQuery = domainIdKeyQuery.ExecuteReader();
                                        while (reader_ParentQueryOnSubQuery.Read())
                                        {
                                            keyDomainId = Convert.ToString(reader_ParentQueryOnSubQuery["DomainKey"]);

                                        }
                                        reader_ParentQueryOnSubQuery.Close();

                                        byte[] key = Encoding.ASCII.GetBytes(keyDomainId);

                                        readerValueImage = AESEncryption.AESDecryptBytes(readerValueImage, key, AESEncryption.saltBytes);


                                    }
                                }
                            }
                        }

                        if (videoItem.Tag.ToString() == videoContainerName)
                        {

                            try
                            {
                                // The bytes go to one fixed local file that every Reader command
                                // overwrites, and the player then opens that file. If
                                // readerValueImage is null, File.WriteAllBytes throws, the catch
                                // absorbs it and the player keeps its old source.
                                File.WriteAllBytes("C:\\ProgramData\\Core\\SelectedVideo.mp4", readerValueImage);
                                videoItem.Enabled = true;
                                videoItem.URL = @"C:\ProgramData\Core\SelectedVideo.mp4";
                                videoItem.Ctlcontrols.play();
                                videoItem.Refresh();
                            }
                            catch
                            {
                            }

                        }

                    }
                    else if (type == "cacheLocalVideo")
                    {
                        // cacheLocalVideo finds a key for the local cache table, and integer3
                        // picks where that key comes from.
                        string database_operation_TableName9001 = null;
                        System.Data.SQLite.SQLiteDataReader db_operation_ri_9001;
                        string FileStorageKey = null;

                        // 61 reads the variable named by value as string or integer text,
                        // depending on its VariableType. 662 reads its StringValue, 652 reads its
                        // IntegerValue as text, and 51 or any other code uses value itself. In the
                        // first three cases a value that names no variable throws.
                        if (integer3 == 61)
                        {
                            if (SharedDataStructures.AppVariablesList.FirstOrDefault(variable => variable.VariableName == value).VariableType.ToLower() == "string")
                            {
                                FileStorageKey = SharedDataStructures.AppVariablesList.FirstOrDefault(variable => variable.VariableName == value).StringValue;
                            }
                            else
                            {
                                FileStorageKey = SharedDataStructures.AppVariablesList.FirstOrDefault(variable => variable.VariableName == value).IntegerValue.ToString();
                            }
                        }
                        else if (integer3 == 662)
                        {
                            FileStorageKey = SharedDataStructures.AppVariablesList.FirstOrDefault(variable => variable.VariableName == value).StringValue;
                        }
                        else if (integer3 == 652)
                        {
                            FileStorageKey = SharedDataStructures.AppVariablesList.FirstOrDefault(variable => variable.VariableName == value).IntegerValue.ToString();
                        }
                        else if (integer3 == 51)
                        {
                            FileStorageKey = value;
                        }
                        else
                        {
                            FileStorageKey = value;
                        }


                        string cacheText_6014 = "Cache";

                        // The cache table name is built from "Cache", the application ID and the
                        // user ID and joined into the SQL text; only the key and the user are
                        // passed as parameters.
                        database_operation_TableName9001 = sharedLogics.getLocalTableNameFor1001(cacheText_6014, ApplicationID, SharedDataStructures.user_id);

                        byte[] FileContent = null;

                        System.Data.SQLite.SQLiteCommand cacheCommand = new System.Data.SQLite.SQLiteCommand("select File from " + database_operation_TableName9001 + " where FileStorageKey = @FileStorageKey and UserID = @UserID; ", localConnection);
                        cacheCommand.Parameters.AddWithValue("@FileStorageKey", FileStorageKey);
                        cacheCommand.Parameters.AddWithValue("@UserID", SharedDataStructures.user_id);
                        db_operation_ri_9001 = cacheCommand.ExecuteReader();
                        // If several rows match, the last non-null File wins. Null File values are
                        // skipped, so a key whose rows are all null counts as not cached.
                        while (db_operation_ri_9001.Read())
                        {
                            if (!db_operation_ri_9001.IsDBNull(db_operation_ri_9001.GetOrdinal("File")))
                            {
                                FileContent = (byte[])db_operation_ri_9001["File"];
                            }
                        }
                        // Both branches point the player at MediaBaseUrl, then /mediacache/, then
                        // the key; key "intro.mp4" gives .../mediacache/intro.mp4. The cached
                        // bytes only decide which branch runs and are not handed to the player.
                        // The cached branch also focuses the player, sets uiMode to none, disables
                        // the context menu and sets its tab index.
                        if (FileContent != null && FileStorageKey != null)
                        {
                            try
                            {
                                videoItem.URL = SharedDataStructures.MediaBaseUrl + $"/mediacache/" + FileStorageKey;
                                videoItem.settings.setMode("loop", true);
                                videoItem.Ctlcontrols.play();

                                videoItem.Focus();
                                videoItem.settings.autoStart = true;
                                videoItem.uiMode = "none";
                                videoItem.enableContextMenu = false;
                                videoItem.BringToFront();
                                videoItem.TabIndex = 0;

                            }
                            catch
                            {
                            }

                        }
                        else
                        {
                            // With no cached bytes, the player still streams the same URL with
                            // looping and autoStart, but keeps its current UI mode and focus.
                            try
                            {
                                videoItem.URL = SharedDataStructures.MediaBaseUrl + $"/mediacache/" + FileStorageKey;
                                videoItem.settings.autoStart = true;
                                videoItem.BringToFront();
                                videoItem.settings.setMode("loop", true);
                                videoItem.Ctlcontrols.play();
                               
                            }
                            catch
                            {
                            }

                        }
                    }
                }
                else if (property == "Video")
                {
                    // Video handles only cacheLocalVideo, and its key and cache lookup work as in
                    // the Image branch. Any other type does nothing beyond the visibility and Fill
                    // docking applied above.
                    if (type == "cacheLocalVideo")
                    {
                        string database_operation_TableName9001 = null;
                        System.Data.SQLite.SQLiteDataReader db_operation_ri_9001;
                        string FileStorageKey = null;

                        if (integer3 == 61)
                        {
                            if (SharedDataStructures.AppVariablesList.FirstOrDefault(variable => variable.VariableName == value).VariableType.ToLower() == "string")
                            {
                                FileStorageKey = SharedDataStructures.AppVariablesList.FirstOrDefault(variable => variable.VariableName == value).StringValue;
                            }
                            else
                            {
                                FileStorageKey = SharedDataStructures.AppVariablesList.FirstOrDefault(variable => variable.VariableName == value).IntegerValue.ToString();
                            }
                        }
                        else if (integer3 == 662)
                        {
                            FileStorageKey = SharedDataStructures.AppVariablesList.FirstOrDefault(variable => variable.VariableName == value).StringValue;
                        }
                        else if (integer3 == 652)
                        {
                            FileStorageKey = SharedDataStructures.AppVariablesList.FirstOrDefault(variable => variable.VariableName == value).IntegerValue.ToString();
                        }
                        else if (integer3 == 51)
                        {
                            FileStorageKey = value;
                        }
                        else
                        {
                            FileStorageKey = value;
                        }


                        string cacheText_6014 = "Cache";

                        database_operation_TableName9001 = sharedLogics.getLocalTableNameFor1001(cacheText_6014, ApplicationID, SharedDataStructures.user_id);

                        byte[] FileContent = null;

                        System.Data.SQLite.SQLiteCommand cacheCommand = new System.Data.SQLite.SQLiteCommand("select File from " + database_operation_TableName9001 + " where FileStorageKey = @FileStorageKey and UserID = @UserID; ", localConnection);
                        cacheCommand.Parameters.AddWithValue("@FileStorageKey", FileStorageKey);
                        cacheCommand.Parameters.AddWithValue("@UserID", SharedDataStructures.user_id);
                        db_operation_ri_9001 = cacheCommand.ExecuteReader();
                        while (db_operation_ri_9001.Read())
                        {
                            if (!db_operation_ri_9001.IsDBNull(db_operation_ri_9001.GetOrdinal("File")))
                            {
                                FileContent = (byte[])db_operation_ri_9001["File"];
                            }
                        }
                        // In this branch playback is not set to loop, and a PlayStateChange
                        // handler is attached after play is started.
                        if (FileContent != null && FileStorageKey != null)
                        {
                            try
                            {

                                videoItem.URL = SharedDataStructures.MediaBaseUrl + $"/mediacache/" + FileStorageKey;
                                videoItem.Ctlcontrols.play();

                                videoItem.Focus();
                                videoItem.settings.autoStart = true;
                                videoItem.enableContextMenu = false;
                                videoItem.BringToFront();
                                videoItem.TabIndex = 0;


                                videoItem.PlayStateChange += ((s, e) =>
                                {
                                    // The handler sets "System Video Paused" to "Yes" when the
                                    // player is paused and to "No" in every other state. Both the
                                    // system and string variable tables are updated before
                                    // procedures are re-evaluated.
                                    if (videoItem.playState == WMPLib.WMPPlayState.wmppsPaused)
                                    {


                                        string systemVariableName = "";
                                        if (type == "Literal Value")
                                        {
                                            systemVariableName = "System Video Paused";
                                            sharedLogics.updateSystemVariablesTable(systemVariableName, "Yes", 0, 0);
                                        }
                                        else
                                        {
                                            systemVariableName = "System Video Paused";
                                            sharedLogics.updateSystemVariablesTable(systemVariableName, "Yes", 0, 0);
                                        }
                                        sharedLogics.updateStringVariablesTable(systemVariableName, "Yes", 0, SharedDataStructures.user_id);
                                        sharedLogics.interpretProcedureComponentsNoExecution();

                                        videoItem.uiMode = "false";

                                    }
                                    else
                                    {
                                        string systemVariableName = "";
                                        if (type == "Literal Value")
                                        {
                                            systemVariableName = "System Video Paused";
                                            sharedLogics.updateSystemVariablesTable(systemVariableName, "No", 0, 0);
                                        }
                                        else
                                        {
                                            systemVariableName = "System Video Paused";
                                            sharedLogics.updateSystemVariablesTable(systemVariableName, "No", 0, 0);
                                        }

                                        sharedLogics.updateStringVariablesTable(systemVariableName, "No", 0, SharedDataStructures.user_id);
                                        sharedLogics.interpretProcedureComponentsNoExecution();
                                        videoItem.uiMode = "false";

                                    }

                                    videoItem.uiMode = "false";


                                });
                            }
                            catch
                            {
                            }

                        }
                        else
                        {
                            // Without cached bytes, the player is shown, docked to fill its parent
                            // and given the same URL, with no explicit play call; whether it
                            // starts depends on the player's autoStart setting.
                            try
                            {


                                videoItem.Visible = true;
                                videoItem.Dock = System.Windows.Forms.DockStyle.Fill;
                                videoItem.URL = SharedDataStructures.MediaBaseUrl + $"/mediacache/" + FileStorageKey;
                            }
                            catch
                            {
                            }

                        }
                    }
                }
                else if (property == "Video Status")
                {
                    // Video Status sets uiMode to none and pauses only when value is "false" in
                    // any letter case; any other text plays. A null value throws at ToLower.
                    videoItem.uiMode = "none";
                    if (value.ToLower().Equals("false"))
                    {
                        videoItem.Ctlcontrols.pause();
                    }
                    else
                    {
                        videoItem.Ctlcontrols.play();
                    }
                }
                else if (property == "Stop Video")
                {

                    // Stop Video stops playback without clearing the URL, so a later play command
                    // reuses the same source.
                    videoItem.Ctlcontrols.stop();

                }
                else if (property == "BringToFront")
                {
                    // BringToFront and SendToBack change only the player's z-order among the
                    // controls in its parent; nothing is written to the component list.
                    videoItem.BringToFront();
                }
                else if (property == "SendToBack")
                {
                    videoItem.SendToBack();

                }

            }

        }
           
    }
}
