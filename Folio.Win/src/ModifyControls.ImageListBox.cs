/*
 * Applies one modify command to an image list box at run time. It finds the target box by name and
 * application ID, turns the property, data-type and value codes into strings, then runs the single
 * branch that matches the property name. Values come from shared static state: procedure lines of
 * the published app (rows with ProcedureID -1, keyed by CommandID and ObjectID), app variables,
 * app component records and the dictionary list. Layout branches write the new number into the
 * component record before they move the control, so a later Left, Top, Width or Height command can
 * read the other coordinate back. Event branches store a procedure ID on the component record and
 * remove the handler before adding it again. Several failure paths queue the exceptionId procedure
 * through queueProcedureLines2.
 */
using System;
using System.Collections.Generic;
using Folio.SharedDataStructure;
using static Folio.SharedDataStructure.FolioSql;
using System.Data.SQLite;
using static Folio.SharedDataStructure.SharedLogics;
using System.Dynamic;
using System.IO;
using static Folio.SharedDataStructure.BaseCoreCtlr;
using System.Drawing;
using Folio.Win.CustomControls;
using System.Windows.Forms;
using System.Linq;
using Microsoft.CSharp.RuntimeBinder;
using System.Media;
using Svg;

namespace Folio.Win
{
    public partial class ModifyControls
    {
        /// <summary>
        /// Nothing is returned; every effect lands on the control or on shared lists. The integerN
        /// arguments mean different things per property: integer2 is a data-type code for most
        /// branches, a 1/3 switch for Highlight Color and 611/612 for boolean sources, while
        /// integer3, integer4 and integer5 often carry ObjectIDs of procedure lines.
        /// CallProcedureID and calledProcedureID are separate arguments, and the event branches
        /// below do not all read the same one.
        /// </summary>
        public void DrawModifyCustomImageListbox(int CommandID, int ApplicationID, int CallProcedureID, int Id, SQLiteConnection localConnection, string componentName, string imageListBoxName, string property, string Type, string value, int integer1, int integer2, int integer3, int integer4, int integer5, string dictionaryData, int calledProcedureID, int objectID, double double1, double double2, double double3, string string2, string string3, int exceptionId)
        {
            // Event branches use this string to filter component records by ComponentType. Several
            // other writes (Selected Index, Visibility, layout, the On Change fallback) match on
            // name and application only.
            string controlType = "ImageListbox";

            // When objectID is positive, the name passed in is replaced by the name resolved from
            // the procedure line with ProcedureID -1, this CommandID and this ObjectID. With
            // objectID 0 or below, the imageListBoxName argument is used as given.
            if (objectID > 0)
            {
                // Both command IDs look up rows stored under 6020. For example, CommandID 6021
                // with objectID 14 searches CommandID 6020, ObjectID 14. CommandID is not read
                // again after this lookup.
                if(CommandID == 6021)
                {
                    CommandID = 6020;
                }
                imageListBoxName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == CommandID && x.ObjectID == objectID).objectNameResolved;
                Console.WriteLine(imageListBoxName);
            }

            // Each code is resolved by its own ControlPropoties call, with the other two arguments
            // zero, and only the matching field is read: integer1 gives the property, integer2 the
            // data type and integer3 the data value.
            string property_9051 = SharedLogics.ControlPropoties(integer1, 0, 0).property;
            string dataType_9051 = SharedLogics.ControlPropoties(0, integer2, 0).dataType;
            string dataValue_9051 = SharedLogics.ControlPropoties(0, 0, integer3).dataValue;

            // dataType starts null and is set only from the integer2 lookup. When integer2 is 0 or
            // does not resolve, every dataType comparison below fails and those branches keep
            // their defaults, such as index -1 or propertyValue 0.
            string dataType = null;
            // A code overrides the string argument only when it is nonzero and resolves to a
            // non-null string. Otherwise the caller's text stands: integer1 0 with property
            // "Clear" reaches the Clear branch.
            if (integer1 != 0 && property_9051 != null)
            {
                property = property_9051;
            }
            if (integer2 != 0 && dataType_9051 != null)
            {
                dataType = dataType_9051;
            }
            // This override runs before any branch, so value can change even in branches that use
            // integer3 as an ObjectID or a switch instead of a value code.
            if (integer3 != 0 && dataValue_9051 != null)
            {
                value = dataValue_9051;
            }

            // Shared numeric result for Selected Index, Left, Top, Width, Height and Default Row
            // Height Or Width. It stays 0 whenever none of the source branches matches.
            int propertyValue = 0;

            // A box matches when its Tag text equals the resolved name and its AccessibleName,
            // converted to int, equals ApplicationID. The first match wins.
            CustomImageListBox CustomBox = DrawControls.DrawImageListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == imageListBoxName && Convert.ToInt32(x.AccessibleName) == ApplicationID);

            // When no box matches, the method ends without a change and without queuing the
            // exception procedure, even for properties that only touch component records.
            if (CustomBox != null)
            {
                if (property == "Highlight Color")
                {
                    // integer2 1 takes an ARGB colour from the procedure line with CommandID 9050
                    // and ObjectID integer3. Double2, Double3, Double4 and Double5 are read as
                    // alpha, red, green and blue by four separate searches of the same row.
                    if (integer2 == 1)
                    {
                        try
                        {
                            double AlphaHighLight = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == integer3).Double2;
                            double RedHighLight = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == integer3).Double3;
                            double GreenHighLight = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == integer3).Double4;
                            double BlueHighLight = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == integer3).Double5;

                            // Each double is truncated by the int cast, so 200.9 becomes 200.
                            // Color.FromArgb throws ArgumentException for any component outside 0
                            // to 255, such as alpha 300; control then goes to the catch.
                            CustomBox.ItemTransBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb((int)AlphaHighLight, (int)RedHighLight, (int)GreenHighLight, (int)BlueHighLight));
                        }
                        catch
                        {
                            // Any exception in the block, from the lookups or from FromArgb, ends
                            // here. The existing ItemTransBrush is left unchanged and the
                            // exceptionId procedure is queued.
                            BaseCoreCtlr.CoreCtrl.queueProcedureLines2(exceptionId, 0, 0);
                        }
                    }
                    else if (integer2 == 3)
                    {
                        System.Drawing.Bitmap HighLightBitmap = null;
                        // integer2 3 takes a bitmap instead. The name comes from the procedure
                        // line with CommandID 9100 and ObjectID integer3, and the variable must be
                        // of type "Bitmap" in the published app. With integer3 0 or below, nothing
                        // is looked up.
                        if (integer3 > 0)
                        {
                            string bitmapName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == integer3).objectNameResolved;
                            // The null-conditional yields null when no variable matches, so
                            // HighLightBitmap stays null.
                            HighLightBitmap = (System.Drawing.Bitmap)SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == bitmapName && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID)?.ImageBitmap;
                        }
                        // A null bitmap leaves the box's current HighLightBitmap in place. Unlike
                        // the colour path, no exception procedure is queued.
                        if (HighLightBitmap != null)
                        {
                            CustomBox.HighLightBitmap = HighLightBitmap;
                        }
                    }
                }
                else if (property == "Highlighted Item Color")
                {
                    // Uses the same 9050 ARGB lookup as Highlight Color, but the brush goes to
                    // DrawHighLightFontColor. This property has no bitmap option, so any integer2
                    // other than 1 does nothing.
                    if (integer2 == 1)
                    {
                        try
                        {
                            double AlphaHighLight = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == integer3).Double2;
                            double RedHighLight = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == integer3).Double3;
                            double GreenHighLight = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == integer3).Double4;
                            double BlueHighLight = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == integer3).Double5;

                            CustomBox.DrawHighLightFontColor = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb((int)AlphaHighLight, (int)RedHighLight, (int)GreenHighLight, (int)BlueHighLight));
                        }
                        catch
                        {
                            BaseCoreCtlr.CoreCtrl.queueProcedureLines2(exceptionId, 0, 0);
                        }
                    }
                }
                else if (property == "Add Item" || property == "Add Images")
                {
                    // returnImage holds the image from one of three sources. It stays null for any
                    // other dataType, which queues the exception procedure at the end of the
                    // branch.
                    System.Drawing.Image returnImage = null;

                    if (dataType == "Dictionary")
                    {
                        dynamic keyValue = null;
                        dynamic valueValue = null;
                        dynamic variableResolved = null;

                        // value names the Dictionary component, and its Integer1 is the slot in
                        // dictionaryList. For example, a component "Icons" with Integer1 4 selects
                        // dictionaryList[4].
                        var listIndex = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == value && x.AppID == ApplicationID && x.ComponentType == "Dictionary").Integer1;

                        // integer3 1 is a reverse lookup: it finds the first entry whose value
                        // equals valueValue and uses that entry's key as the image. Only integer4
                        // 99 sets valueValue. Otherwise it stays null, and the search looks for an
                        // entry whose value is null.
                        if (integer3 == 1)
                        {
                            if (integer4 == 99)
                            {
                                valueValue = SharedLogics.getReaderValue(dictionaryData, 0);
                            }

                            // The stored dictionary goes through CastDict and is copied by
                            // ToDictionary so LINQ can search it. object.Equals compares boxed
                            // values with Equals, not by reference.
                            variableResolved = SharedLogics.CastDict(SharedDataStructures.dictionaryList[listIndex]).ToDictionary(entry => entry.Key, entry => entry.Value).FirstOrDefault(x => object.Equals(x.Value, (object)valueValue)).Key;
                        }
                        else
                        {
                            // Forward lookup; integer4 picks the key source. 99 reads it from
                            // dictionaryData through getReaderValue. 61 takes the IntegerValue of
                            // the variable named dictionaryData. 51 uses dictionaryData itself.
                            // 651 takes the integer-typed variable named by the 7004 line with
                            // ObjectID integer5, as text. Any other code leaves the key null.
                            if (integer4 == 99)
                            {
                                keyValue = SharedLogics.getReaderValue(dictionaryData, 0);
                            }
                            else if (integer4 == 61)
                            {
                                keyValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == dictionaryData && x.AppID == ApplicationID).IntegerValue;
                            }
                            else if (integer4 == 51)
                            {
                                keyValue = dictionaryData;
                            }
                            else if (integer4 == 651)
                            {
                                string variableValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5).objectNameResolved;

                                keyValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableValue && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID).IntegerValue.ToString();
                            }

                            try
                            {
                                // The key is converted to int so that numeric text such as "7"
                                // becomes 7 and can match int keys. When conversion fails, the
                                // error is swallowed and the key keeps its original type, so "cat"
                                // stays a string.
                                keyValue = Convert.ToInt32(keyValue);
                            }
                            catch { }

                            // The dynamic indexer binds at run time, so the key's run-time type
                            // has to fit the dictionary's key type.
                            variableResolved = SharedDataStructures.dictionaryList[listIndex][keyValue];
                        }

                        // These three lines only write diagnostics to the console.
                        Console.WriteLine("keyValue: " + keyValue);

                        Console.WriteLine("valueValue: " + valueValue);

                        Console.WriteLine("listIndex: " + listIndex.ToString());

                        // The cast needs the looked-up object to be a System.Drawing.Image. In
                        // reverse mode, the key itself is cast.
                        returnImage = (System.Drawing.Image)variableResolved;
                    }
                    else if (dataType == "LocalBitmap")
                    {
                        // When integer4 is positive, value is replaced by the name on the 9100
                        // procedure line with that ObjectID. Otherwise value itself is the
                        // variable name.
                        if (integer4 > 0)
                        {
                            value = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == integer4).objectNameResolved;
                            Console.WriteLine(value);
                        }

                        // new Bitmap draws a separate copy, so disposing or changing the
                        // variable's bitmap later does not affect the list item. This search
                        // filters by ApplicationID, while the highlight bitmap above filters by
                        // publishedApID.
                        returnImage = new Bitmap((System.Drawing.Image)(Bitmap)SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).ImageBitmap);
                    }
                    else if (dataType == "cacheFileToCacheTable")
                    {
                        byte[] thumbnailpicData = null;
                        // value is the cache file name. A null or empty name skips every fetch,
                        // leaves the data null and ends in the exception procedure.
                        string cacheFileName = value;

                        if (!string.IsNullOrEmpty(cacheFileName))
                        {
                            // The cache table is tried first. Only a null result triggers
                            // cachefilesToLocalThread, which receives the local cache table name,
                            // the file name, the current UTC time twice, the user ID, the AppID of
                            // the registry entry whose RunningID is publishedApID, ifCoding and
                            // false. Its result becomes a byte array.
                            thumbnailpicData = sharedLogics.getFileFromCacheTable(cacheFileName);

                            if (thumbnailpicData == null)
                            {
                                thumbnailpicData = sharedLogics.cachefilesToLocalThread(sharedLogics.getLocalTableNameFor1001("Cache", SharedDataStructures.AppID, SharedDataStructures.user_id), cacheFileName, DateTime.UtcNow.ToString(), DateTime.UtcNow.ToString(), SharedDataStructures.user_id, SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == SharedDataStructures.publishedApID).AppID, SharedDataStructures.ifCoding, false).ToArray();
                            }
                        }

                        // This outer try catches an exception thrown by the SVG conversion inside
                        // the inner catch. It swallows it and leaves returnImage null.
                        try
                        {
                            if (thumbnailpicData != null)
                            {
                                // The stream is not disposed here. Image.FromStream needs its
                                // stream to stay open for the whole life of the image, so
                                // disposing it would break later drawing of the item.
                                MemoryStream thumbnailMemoryStream = new MemoryStream(thumbnailpicData);

                                try
                                {
                                    byte[] headerByte = new byte[4];
                                    // The first four bytes are copied for type detection. Data
                                    // shorter than four bytes makes Array.Copy throw, which sends
                                    // control to the SVG fallback in the catch.
                                    Array.Copy(thumbnailpicData, 0, headerByte, 0, headerByte.Length);

                                    // A non-empty type string from getTypeByStream means a raster
                                    // format that Image.FromStream decodes. An empty string treats
                                    // the data as SVG and converts it to a raster image.
                                    if (!string.IsNullOrEmpty(SharedLogics.getTypeByStream(headerByte)))
                                    {
                                        returnImage = System.Drawing.Image.FromStream(thumbnailMemoryStream);
                                    }
                                    else
                                    {
                                        returnImage = ConvertSVGtoPNG(thumbnailMemoryStream);
                                    }

                                }
                                catch
                                {
                                    // Any failure in the header check or in FromStream lands here
                                    // and tries SVG conversion on the same stream.
                                    returnImage = ConvertSVGtoPNG(thumbnailMemoryStream);
                                }
                            }
                        }
                        catch
                        {

                        }
                    }

                    // A null image from any source, including an unrecognized dataType, queues the
                    // exceptionId procedure. Otherwise the image is appended to the box.
                    if (returnImage != null)
                    {
                        CustomBox.AddImage(returnImage);
                    }
                    else
                    {
                        BaseCoreCtlr.CoreCtrl.queueProcedureLines2(exceptionId, 0, 0);
                    }
                }
                else if (property == "Add Item to Top")
                {
                    // Image resolution here matches Add Item step for step. Only the final call
                    // differs: it places the image at the top of the list.
                    System.Drawing.Image returnImage = null;

                    if (dataType == "Dictionary")
                    {
                        dynamic keyValue = null;
                        dynamic valueValue = null;
                        dynamic variableResolved = null;

                        // Same slot rule: the Dictionary component named by value supplies
                        // Integer1 as the index into dictionaryList.
                        var listIndex = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == value && x.AppID == ApplicationID && x.ComponentType == "Dictionary").Integer1;

                        if (integer3 == 1)
                        {
                            if (integer4 == 99)
                            {
                                valueValue = SharedLogics.getReaderValue(dictionaryData, 0);
                            }

                            // Reverse mode: the key of the first entry whose value equals
                            // valueValue is the result. A null valueValue matches the first null
                            // value.
                            variableResolved = SharedLogics.CastDict(SharedDataStructures.dictionaryList[listIndex]).ToDictionary(entry => entry.Key, entry => entry.Value).FirstOrDefault(x => object.Equals(x.Value, (object)valueValue)).Key;
                        }
                        else
                        {
                            if (integer4 == 99)
                            {
                                keyValue = SharedLogics.getReaderValue(dictionaryData, 0);
                            }
                            else if (integer4 == 61)
                            {
                                keyValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == dictionaryData && x.AppID == ApplicationID).IntegerValue;
                            }
                            else if (integer4 == 51)
                            {
                                keyValue = dictionaryData;
                            }
                            else if (integer4 == 651)
                            {
                                string variableValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5).objectNameResolved;

                                keyValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableValue && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID).IntegerValue.ToString();
                            }

                            try
                            {
                                // Numeric text keys become int. Other keys keep their type because
                                // the conversion exception is swallowed.
                                keyValue = Convert.ToInt32(keyValue);
                            }
                            catch { }

                            variableResolved = SharedDataStructures.dictionaryList[listIndex][keyValue];
                        }

                        Console.WriteLine("keyValue: " + keyValue);

                        Console.WriteLine("valueValue: " + valueValue);

                        Console.WriteLine("listIndex: " + listIndex.ToString());

                        returnImage = (System.Drawing.Image)variableResolved;
                    }
                    else if (dataType == "LocalBitmap")
                    {
                        if (integer4 > 0)
                        {
                            value = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == integer4).objectNameResolved;
                            Console.WriteLine(value);
                        }

                        // A copy of the variable's bitmap is added, so the list item does not
                        // share the variable's Bitmap object.
                        returnImage = new Bitmap((System.Drawing.Image)(Bitmap)SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).ImageBitmap);
                    }
                    else if (dataType == "cacheFileToCacheTable")
                    {
                        byte[] thumbnailpicData = null;
                        string cacheFileName = value;

                        if (!string.IsNullOrEmpty(cacheFileName))
                        {
                            thumbnailpicData = sharedLogics.getFileFromCacheTable(cacheFileName);

                            if (thumbnailpicData == null)
                            {
                                // Reached only when the cache table returns null for a non-empty
                                // file name. The fetched bytes then feed the same decode path.
                                thumbnailpicData = sharedLogics.cachefilesToLocalThread(sharedLogics.getLocalTableNameFor1001("Cache", SharedDataStructures.AppID, SharedDataStructures.user_id), cacheFileName, DateTime.UtcNow.ToString(), DateTime.UtcNow.ToString(), SharedDataStructures.user_id, SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == SharedDataStructures.publishedApID).AppID, SharedDataStructures.ifCoding, false).ToArray();
                            }
                        }

                        try
                        {
                            if (thumbnailpicData != null)
                            {
                                // The stream stays open because an image created from it still
                                // reads from it.
                                MemoryStream thumbnailMemoryStream = new MemoryStream(thumbnailpicData);

                                try
                                {
                                    byte[] headerByte = new byte[4];
                                    // Fewer than four bytes throws here and falls through to SVG
                                    // conversion.
                                    Array.Copy(thumbnailpicData, 0, headerByte, 0, headerByte.Length);

                                    if (!string.IsNullOrEmpty(SharedLogics.getTypeByStream(headerByte)))
                                    {
                                        returnImage = System.Drawing.Image.FromStream(thumbnailMemoryStream);
                                    }
                                    else
                                    {
                                        returnImage = ConvertSVGtoPNG(thumbnailMemoryStream);
                                    }

                                }
                                catch
                                {
                                    returnImage = ConvertSVGtoPNG(thumbnailMemoryStream);
                                }
                            }
                        }
                        catch
                        {

                        }
                    }

                    // A null result queues the exception procedure instead of calling
                    // AddImageToTop.
                    if (returnImage != null)
                    {
                        CustomBox.AddImageToTop(returnImage);
                    }
                    else
                    {
                        BaseCoreCtlr.CoreCtrl.queueProcedureLines2(exceptionId, 0, 0);
                    }
                }
                else if (property == "Remove Item")
                {
                    // -1 is the default when dataType matches none of the three index sources.
                    int index = -1;

                    if (dataType == "Literal Value")
                    {
                        // An empty value reads the index from double3. Convert.ToInt32 rounds to
                        // the nearest integer and halves to even, so 2.5 gives 2 and 3.5 gives 4.
                        // Non-empty text goes to Int32.Parse, which throws FormatException for
                        // non-numeric text; nothing in this method catches it.
                        if (value == null || value == "")
                        {
                            index = Convert.ToInt32(double3);
                        }
                        else
                        {
                            index = Int32.Parse(value);
                        }
                    }
                    else if (dataType == "Integer Variable By ID")
                    {
                        // The variable is named by the 7004 procedure line with ObjectID integer5
                        // and is searched in the published app.
                        string variableValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5).objectNameResolved;
                        index = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableValue && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
                    }
                    else if (dataType == "Integer Variable Value")
                    {
                        // The null-conditional turns a missing variable into null, and
                        // Convert.ToInt32 of a null object returns 0, which becomes -1 after the
                        // decrement below.
                        index = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID)?.IntegerValue);
                    }

                    // Converts the 1-based number from the command to the 0-based list index: 3
                    // becomes 2, while 0 or a missing variable becomes -1.
                    index = index - 1;

                    // Any negative result is sent as exactly -1. For example, an unmatched
                    // dataType goes from -1 to -2 and then calls DeleteItem(-1).
                    if (index >= 0)
                    {
                        CustomBox.DeleteItem(index);
                    }
                    else
                    {
                        CustomBox.DeleteItem(-1);
                    }
                }
                else if (property == "Insert Item" || property == "Update Item")
                {
                    // Insert Item and Update Item resolve the image exactly as Add Item does, then
                    // compute a target index separately.
                    System.Drawing.Image returnImage = null;

                    if (dataType == "Dictionary")
                    {
                        dynamic keyValue = null;
                        dynamic valueValue = null;
                        dynamic variableResolved = null;

                        // The Dictionary component named by value gives the dictionaryList slot
                        // through Integer1.
                        var listIndex = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == value && x.AppID == ApplicationID && x.ComponentType == "Dictionary").Integer1;

                        if (integer3 == 1)
                        {
                            if (integer4 == 99)
                            {
                                valueValue = SharedLogics.getReaderValue(dictionaryData, 0);
                            }

                            // Reverse lookup: the matching entry's key becomes the image.
                            variableResolved = SharedLogics.CastDict(SharedDataStructures.dictionaryList[listIndex]).ToDictionary(entry => entry.Key, entry => entry.Value).FirstOrDefault(x => object.Equals(x.Value, (object)valueValue)).Key;
                        }
                        else
                        {
                            if (integer4 == 99)
                            {
                                keyValue = SharedLogics.getReaderValue(dictionaryData, 0);
                            }
                            else if (integer4 == 61)
                            {
                                keyValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == dictionaryData && x.AppID == ApplicationID).IntegerValue;
                            }
                            else if (integer4 == 51)
                            {
                                keyValue = dictionaryData;
                            }
                            else if (integer4 == 651)
                            {
                                string variableValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5).objectNameResolved;

                                keyValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableValue && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID).IntegerValue.ToString();
                            }

                            try
                            {
                                // Text keys that parse as int become int. Others keep their
                                // original type.
                                keyValue = Convert.ToInt32(keyValue);
                            }
                            catch { }

                            variableResolved = SharedDataStructures.dictionaryList[listIndex][keyValue];
                        }

                        Console.WriteLine("keyValue: " + keyValue);

                        Console.WriteLine("valueValue: " + valueValue);

                        Console.WriteLine("listIndex: " + listIndex.ToString());

                        returnImage = (System.Drawing.Image)variableResolved;
                    }
                    else if (dataType == "LocalBitmap")
                    {
                        if (integer4 > 0)
                        {
                            value = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == integer4).objectNameResolved;
                            Console.WriteLine(value);
                        }

                        // The item receives a copy of the variable's bitmap.
                        returnImage = new Bitmap((System.Drawing.Image)(Bitmap)SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).ImageBitmap);
                    }
                    else if (dataType == "cacheFileToCacheTable")
                    {
                        byte[] thumbnailpicData = null;
                        string cacheFileName = value;

                        if (!string.IsNullOrEmpty(cacheFileName))
                        {
                            thumbnailpicData = sharedLogics.getFileFromCacheTable(cacheFileName);

                            if (thumbnailpicData == null)
                            {
                                // The fallback fetch runs only when the cache table has nothing
                                // for this file name.
                                thumbnailpicData = sharedLogics.cachefilesToLocalThread(sharedLogics.getLocalTableNameFor1001("Cache", SharedDataStructures.AppID, SharedDataStructures.user_id), cacheFileName, DateTime.UtcNow.ToString(), DateTime.UtcNow.ToString(), SharedDataStructures.user_id, SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == SharedDataStructures.publishedApID).AppID, SharedDataStructures.ifCoding, false).ToArray();
                            }
                        }

                        try
                        {
                            if (thumbnailpicData != null)
                            {
                                // The stream must outlive the decoded image, so it is left open.
                                MemoryStream thumbnailMemoryStream = new MemoryStream(thumbnailpicData);

                                try
                                {
                                    byte[] headerByte = new byte[4];
                                    Array.Copy(thumbnailpicData, 0, headerByte, 0, headerByte.Length);

                                    if (!string.IsNullOrEmpty(SharedLogics.getTypeByStream(headerByte)))
                                    {
                                        returnImage = System.Drawing.Image.FromStream(thumbnailMemoryStream);
                                    }
                                    else
                                    {
                                        returnImage = ConvertSVGtoPNG(thumbnailMemoryStream);
                                    }

                                }
                                catch
                                {
                                    returnImage = ConvertSVGtoPNG(thumbnailMemoryStream);
                                }
                            }
                        }
                        catch
                        {

                        }
                    }

                    // The index is computed even when the image turns out to be null. It is used
                    // only if an image was found.
                    int index = -1;

                    // The index source type is looked up from integer3, not integer2, because
                    // integer2 already chose the image source. integer3 also turns on the
                    // dictionary reverse lookup when it is 1, so one argument serves both
                    // purposes.
                    string dataType2 = SharedLogics.ControlPropoties(0, integer3, 0).dataType;
                    if (dataType2 == "Literal Value")
                    {
                        if (value == null || value == "")
                        {
                            index = Convert.ToInt32(double3);
                        }
                        else
                        {
                            // value here is whatever the image branch left in it. LocalBitmap with
                            // integer4 above zero has already replaced it with the bitmap's
                            // variable name.
                            index = Int32.Parse(value);
                        }
                    }
                    else if (dataType2 == "Integer Variable By ID")
                    {
                        string variableValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5).objectNameResolved;
                        index = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableValue && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
                    }
                    else if (dataType2 == "Integer Variable Value")
                    {
                        // A missing variable yields 0, so the index becomes -1 after the
                        // decrement.
                        index = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID)?.IntegerValue);
                    }

                    // Same 1-based to 0-based conversion as Remove Item: 1 selects the first item,
                    // and 0 gives -1, which picks the overload without an index.
                    index = index - 1;

                    // No image means no insert or update. The exception procedure is queued
                    // instead.
                    if (returnImage != null)
                    {
                        if (property == "Insert Item")
                        {
                            // A usable index selects the positioned overload. Otherwise the
                            // highlighted item is used (index -1), as in Remove Item.
                            if (index >= 0)
                            {
                                CustomBox.InsertItem(returnImage, index);
                            }
                            else
                            {
                                CustomBox.InsertItem(returnImage);
                            }
                        }
                        else if (property == "Update Item")
                        {
                            // Update Item follows the same index rule as Insert Item.
                            if (index >= 0)
                            {
                                CustomBox.UpdateItem(returnImage, index);
                            }
                            else
                            {
                                CustomBox.UpdateItem(returnImage);
                            }
                        }
                    }
                    else
                    {
                        BaseCoreCtlr.CoreCtrl.queueProcedureLines2(exceptionId, 0, 0);
                    }
                }
                else if (property == "Clear")
                {
                    // Empties the list in one call and needs no data type or value.
                    CustomBox.ClearList();
                }
                else if (property == "Selected Index")
                {
                    if (dataType == "Literal Value")
                    {
                        // Selected Index takes a literal from integer5, whereas Left, Top, Width
                        // and Height take a literal from value or double3.
                        propertyValue = integer5;
                    }
                    else if (dataType == "Variable Value")
                    {
                        // No null-conditional here: the variable named by value in this
                        // application supplies the number.
                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).IntegerValue);
                    }
                    else if (dataType == "System Variable")
                    {
                        // System Variable reads the size of the container that matches the run
                        // mode. ifCoding 1 uses NewPanel, appName "Desktop" uses LoginPanel, and
                        // any other mode uses the NewPanel2 entry tagged with this ApplicationID.
                        // A value other than ScreenWidth or ScreenHeight leaves 0.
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
                            // The loop does not stop at the first match, so the last panel tagged
                            // with this ApplicationID wins. With no matching panel, the value
                            // stays 0.
                            for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                            {
                                if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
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

                    // Every component record with this name in this application gets Integer1 set
                    // before the control is updated.
                    SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == imageListBoxName).ToList().ForEach(c => c.Integer1 = propertyValue);

                    // The computed number is applied to the box's MaxItemIndex.
                    CustomBox.MaxItemIndex = propertyValue;
                }
                else if (property == "Visibility")
                {
                    string visibility = "";
                    // 612 reads the boolean variable named by the Type argument. 611 reads the
                    // boolean variable named on the 7006 procedure line with ObjectID integer5.
                    // Any other code uses value as literal text. VariableTypeInteger 5 restricts
                    // both searches to boolean variables.
                    if (integer2 == 612)
                    {
                        // Boolean ToString gives "True" or "False", so the comparison below
                        // lowercases the text first.
                        visibility = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == Type && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID).BooleanValue.ToString();
                    }
                    else if (integer2 == 611)
                    {
                        string VariableName_7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == integer5).objectNameResolved;
                        visibility = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7006 && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID).BooleanValue.ToString();
                    }
                    else
                    {
                        visibility = value;
                    }


                    // Only "false", in any letter case, hides the box. Any other text, including
                    // an empty string or "no", shows it.
                    if (visibility.ToLower().Equals("false"))
                    {
                        CustomBox.Visible = false;
                    }
                    else
                    {
                        CustomBox.Visible = true;

                        // A shown box is also raised above its siblings every time this runs.
                        CustomBox.BringToFront();
                    }

                    // String4 keeps the visibility text exactly as resolved, before lowercasing.
                    SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == imageListBoxName).ToList().ForEach(c => c.String4 = visibility);

                }
                else if (property == "Color")
                {
                    int RED = 0;
                    int GREEN = 0;
                    int BLUE = 0;
                    int ALPHA = 0;

                    Folio.SharedDataStructure.AppVariables.AppColorClass colorClass = null;

                    // With integer5 positive, the colour variable is named on the 9050 procedure
                    // line with that ObjectID. Otherwise value is the variable name. Both searches
                    // use publishedApID.
                    if (integer5 > 0)
                    {
                        string periscopeColorVariableName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == integer5).objectNameResolved;
                        colorClass = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == periscopeColorVariableName && x.AppID == SharedDataStructures.publishedApID)?.AppColor;
                    }
                    else
                    {
                        colorClass = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == SharedDataStructures.publishedApID)?.AppColor;
                    }

                    // With no matching variable, every component stays 0 and the background
                    // becomes Color.FromArgb(0, 0, 0, 0), fully transparent black. A variable with
                    // Alpha 255, Red 30, Green 60 and Blue 90 gives an opaque dark blue.
                    if (colorClass != null)
                    {
                        RED = colorClass.Red;
                        GREEN = colorClass.Green;
                        BLUE = colorClass.Blue;
                        ALPHA = colorClass.Alpha;
                    }

                    // A new brush is created on each call, and the box's BackgroundBrush receives
                    // it.
                    CustomBox.BackgroundBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(ALPHA, RED, GREEN, BLUE));
                }
                else if (property == "Enable")
                {
                    // The flag is nullable because boolean variables are read into it.
                    Boolean? isEnabled = false;
                    // The boolean variable sources are checked first. Only when integer2 is
                    // neither 612 nor 611 does integer3 decide: 21 enables the box and any other
                    // value disables it.
                    if (integer2 == 612)
                    {
                        isEnabled = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == Type && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID).BooleanValue;
                    }
                    else if (integer2 == 611)
                    {
                        string VariableName_7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == integer5).objectNameResolved;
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


                    // Comparing with true treats a null value the same as false, so the box is
                    // disabled.
                    if (isEnabled == true)
                    {
                        CustomBox.Enabled = true;

                    }
                    else
                    {
                        CustomBox.Enabled = false;
                    }
                }

                else if (property == "Left")
                {
                    // Left resolves a number from one of five sources. An unmatched dataType
                    // leaves 0 and moves the box to x = 0.
                    if (dataType == "Literal Value")
                    {
                        if (value == null || value == "")
                        {
                            // An empty value reads double3 with round-half-to-even. Otherwise
                            // value is parsed as an integer and throws on non-numeric text.
                            propertyValue = Convert.ToInt32(double3);
                        }
                        else
                        {
                            propertyValue = Int32.Parse(value);
                        }
                    }
                    else if (dataType == "Variable Value")
                    {
                        // Unlike the Integer Variable Value path below, this search has no
                        // null-conditional.
                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).IntegerValue);
                    }
                    else if (dataType == "Integer Variable By ID")
                    {
                        // The variable is named on the 7004 procedure line with ObjectID integer5.
                        string variableValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5).objectNameResolved;
                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableValue && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
                    }
                    else if (dataType == "Integer Variable Value")
                    {
                        // A missing variable converts from null to 0.
                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID)?.IntegerValue);
                    }
                    else if (dataType == "System Variable")
                    {
                        // Container size by run mode, as in Selected Index. Only ScreenWidth and
                        // ScreenHeight change the value.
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
                            // The last panel tagged with this ApplicationID wins, because the loop
                            // keeps scanning after a match.
                            for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                            {
                                if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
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

                    // The new x is stored in Double1 first. Then Double2 is read back as the
                    // current y, so the other coordinate survives. For example, Left 40 with a
                    // stored Double2 of 15 moves the box to (40, 15).
                    SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == imageListBoxName).ToList().ForEach(c => c.Double1 = propertyValue);

                    int top = 0;
                    // A missing component record converts from null to 0. A fractional stored
                    // value is rounded half to even.
                    top = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == imageListBoxName && x.AppID == ApplicationID)?.Double2);

                    CustomBox.Location = new System.Drawing.Point(propertyValue, top);

                }
                else if (property == "Top")
                {
                    // Top mirrors Left: the same five sources, stored in Double2, with x read back
                    // from Double1.
                    if (dataType == "Literal Value")
                    {
                        if (value == null || value == "")
                        {
                            // Literal source, with double3 as the fallback when value is empty.
                            propertyValue = Convert.ToInt32(double3);
                        }
                        else
                        {
                            propertyValue = Int32.Parse(value);
                        }
                    }
                    else if (dataType == "Variable Value")
                    {
                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).IntegerValue);
                    }
                    else if (dataType == "Integer Variable By ID")
                    {
                        // The variable is named on the 7004 procedure line with ObjectID integer5.
                        string variableValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5).objectNameResolved;
                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableValue && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
                    }
                    else if (dataType == "Integer Variable Value")
                    {
                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID)?.IntegerValue);
                    }
                    else if (dataType == "System Variable")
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
                            // Scans for panels tagged with this ApplicationID. The last match sets
                            // the value.
                            for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                            {
                                if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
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

                    // The new y goes into Double2 before Double1 is read as the current x.
                    SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == imageListBoxName).ToList().ForEach(c => c.Double2 = propertyValue);

                    int left = 0;
                    left = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == imageListBoxName && x.AppID == ApplicationID)?.Double1);

                    // Only the location changes; the size stays as it is.
                    CustomBox.Location = new System.Drawing.Point(left, propertyValue);
                }
                else if (property == "Width")
                {
                    // Width supports the same sources as Left, plus "Integer", which evaluates a
                    // function.
                    if (dataType == "Literal Value")
                    {
                        if (value == null || value == "")
                        {
                            propertyValue = Convert.ToInt32(double3);
                        }
                        else
                        {
                            propertyValue = Int32.Parse(value);
                        }
                    }
                    else if (dataType == "Variable Value")
                    {
                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).IntegerValue);
                    }
                    else if (dataType == "Integer Variable By ID")
                    {
                        // The variable is named on the 7004 procedure line with ObjectID integer5.
                        string variableValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5).objectNameResolved;
                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableValue && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
                    }
                    else if (dataType == "Integer Variable Value")
                    {
                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID)?.IntegerValue);
                    }
                    else if (dataType == "System Variable")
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
                            // The last matching panel tagged with this ApplicationID supplies the
                            // size.
                            for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                            {
                                if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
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
                    else if (dataType == "Integer")
                    {
                        // functions_Integer is called with integer5 as its first argument and zero
                        // or null for the rest. Its result is converted to int.
                        propertyValue = Convert.ToInt32(BaseCoreCtlr.CoreCtrl.functions_Integer(integer5, 0, 0, 0, 0, null, null, null, 0));
                    }

                    // Double3 of each matching component record holds the new width.
                    SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == imageListBoxName).ToList().ForEach(c => c.Double3 = propertyValue);

                    int height = 0;
                    height = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == imageListBoxName && x.AppID == ApplicationID)?.Double4);

                    // Width is applied through ControlWidth, not through Size, and Location is
                    // left untouched.
                    CustomBox.ControlWidth = propertyValue;
                }
                else if (property == "Height")
                {
                    // Height mirrors Width and adds the same "Integer" function source.
                    if (dataType == "Literal Value")
                    {
                        if (value == null || value == "")
                        {
                            propertyValue = Convert.ToInt32(double3);
                        }
                        else
                        {
                            propertyValue = Int32.Parse(value);
                        }
                    }
                    else if (dataType == "Variable Value")
                    {
                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).IntegerValue);
                    }
                    else if (dataType == "Integer Variable By ID")
                    {
                        string variableValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5).objectNameResolved;
                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableValue && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
                    }
                    else if (dataType == "Integer Variable Value")
                    {
                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID)?.IntegerValue);
                    }
                    else if (dataType == "System Variable")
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
                            // Scans the panels tagged with this ApplicationID. The last match
                            // wins.
                            for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                            {
                                if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() == ApplicationID.ToString())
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
                    else if (dataType == "Integer")
                    {
                        // The value is computed by functions_Integer from integer5.
                        propertyValue = Convert.ToInt32(BaseCoreCtlr.CoreCtrl.functions_Integer(integer5, 0, 0, 0, 0, null, null, null, 0));
                    }

                    // Double4 of each matching component record holds the new height.
                    SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == imageListBoxName).ToList().ForEach(c => c.Double4 = propertyValue);

                    int width = 0;
                    width = Convert.ToInt32(SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == imageListBoxName && x.AppID == ApplicationID)?.Double3);

                    // Height is applied through ControlHeight.
                    CustomBox.ControlHeight = propertyValue;
                }
                else if (property == "Default Row Height Or Width")
                {
                    // Only three sources exist here. System Variable, Integer Variable Value and
                    // Integer leave propertyValue at 0.
                    if (dataType == "Literal Value")
                    {
                        if (value == null || value == "")
                        {
                            propertyValue = Convert.ToInt32(double3);
                        }
                        else
                        {
                            propertyValue = Int32.Parse(value);
                        }
                    }
                    else if (dataType == "Variable Value")
                    {
                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).IntegerValue);
                    }
                    else if (dataType == "Integer Variable By ID")
                    {
                        string variableValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5).objectNameResolved;
                        propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableValue && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
                    }

                    // The box's orientation decides what the number controls: image width in a
                    // vertical box, image height otherwise. For example, 64 sets ImageWidth when
                    // IsVertical is true.
                    if (CustomBox.IsVertical)
                    {
                        CustomBox.ImageWidth = propertyValue;
                    }
                    else
                    {
                        CustomBox.ImageHeight = propertyValue;
                    }

                }
                else if (property == "Set size rectangle")
                {
                    int left = 0;
                    int top = 0;
                    int width = 0;
                    int height = 0;

                    // Position and size come from the Rectangle component named on the 9123
                    // procedure line with ObjectID integer2. With integer2 0 or below, the box is
                    // untouched.
                    if (integer2 > 0)
                    {
                        string RectangleName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9123 && x.ObjectID == integer2).objectNameResolved;
                        AppComponents RectangularController = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == RectangleName && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Rectangle");

                        // When no Rectangle component matches, all four values stay 0, so the box
                        // moves to (0, 0) with size 0 by 0.
                        if(RectangularController != null)
                        {
                            left = Convert.ToInt32(RectangularController.Double1);
                            top = Convert.ToInt32(RectangularController.Double2);
                            width = Convert.ToInt32(RectangularController.Double3);
                            height = Convert.ToInt32(RectangularController.Double4);
                        }

                        // Unlike Left, Top, Width and Height, this branch writes nothing back to
                        // the list box's component record, so those branches still read the older
                        // Double values.
                        CustomBox.Location = new System.Drawing.Point(left, top);
                        CustomBox.Size = new System.Drawing.Size(width, height);
                    }

                }
                else if (property == "Change Background Image")
                {
                    System.Drawing.Bitmap ImageBackground = null;
                    // Only LocalBitmap supplies an image. Any other dataType assigns null.
                    if (dataType == "LocalBitmap")
                    {
                        // A positive integer4 renames the source through the 9100 procedure line.
                        // Otherwise value is the variable name.
                        if (integer4 > 0)
                        {
                            value = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == integer4).objectNameResolved;
                            Console.WriteLine(value);
                        }

                        // The variable's own Bitmap object is assigned, not a copy as in Add Item.
                        ImageBackground = (Bitmap)SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.AppID == ApplicationID).ImageBitmap;
                    }

                    CustomBox.ImageBackground = ImageBackground;
                }
                else if (property == "On Change" || property == "On Click")
                {
                    int procedureToCall = 0;

                    // The procedure to call comes from calledProcedureID.
                    procedureToCall = calledProcedureID;

                    // string2 and string3 name the variables that receive the click X and Y.
                    string xVariable = string2;
                    string yVariable = string3;

                    // With code 651 and a positive ObjectID, the name comes from the 7004
                    // procedure line instead: integer2 with integer4 for X, integer3 with integer5
                    // for Y.
                    if (integer2 == 651 && integer4 > 0)
                    {
                        xVariable = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer4).objectNameResolved;
                    }

                    if (integer3 == 651 && integer5 > 0)
                    {
                        yVariable = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5).objectNameResolved;
                    }

                    // Each named variable ends up as an integer equal to 0. It is created through
                    // AddToAppVariables when no integer variable of that name exists in the
                    // published app, and otherwise reset with UpdateToAppVariable.
                    if (!string.IsNullOrEmpty(xVariable))
                    {
                        if (SharedDataStructures.AppVariablesList.Where(x => x.VariableName == xVariable && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID).Count() == 0)
                        {
                            FolioSql.AddToAppVariables<int>(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion, xVariable, "Integer", 0, SharedDataStructures.user_id, false);
                        }
                        else
                        {
                            FolioSql.UpdateToAppVariable<int>(xVariable, 0, SharedDataStructures.publishedApID, 1, false);
                        }
                    }

                    if (!string.IsNullOrEmpty(yVariable))
                    {
                        if (SharedDataStructures.AppVariablesList.Where(x => x.VariableName == yVariable && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID).Count() == 0)
                        {
                            FolioSql.AddToAppVariables<int>(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion, yVariable, "Integer", 0, SharedDataStructures.user_id, false);
                        }
                        else
                        {
                            FolioSql.UpdateToAppVariable<int>(yVariable, 0, SharedDataStructures.publishedApID, 1, false);
                        }
                    }

                    // The variables decide the wiring, not the property name. If either coordinate
                    // variable is named, the procedure is stored as a click based on mouse
                    // location, together with both names. Otherwise it becomes OnChange. For
                    // example, string2 "ClickX" with an empty string3 takes the first path and
                    // stores an empty String2.
                    if (!string.IsNullOrEmpty(xVariable) || !string.IsNullOrEmpty(yVariable))
                    {
                        // Three separate passes over the matching records set the procedure and
                        // the two names. The records must also have ComponentType "ImageListbox".
                        SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentType == controlType && x.ComponentName == imageListBoxName).ToList().ForEach(c => c.onClickBasedOnMouseLocation = procedureToCall);
                        SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentType == controlType && x.ComponentName == imageListBoxName).ToList().ForEach(c => c.String1 = xVariable);
                        SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentType == controlType && x.ComponentName == imageListBoxName).ToList().ForEach(c => c.String2 = yVariable);

                    }
                    else
                    {
                        // This fallback write matches on name and application only, without the
                        // type filter.
                        SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == imageListBoxName).ToList().ForEach(c => c.OnChange = procedureToCall);
                    }
                }
                else if (property == "Tab Stop")
                {
                    // integer3 20 turns tab stop off. Any other value turns it on.
                    if (integer3 == 20)
                    {
                        CustomBox.TabStop = false;
                    }
                    else
                    {
                        CustomBox.TabStop = true;
                    }
                }
                else if (property == "BringToFront")
                {
                    CustomBox.BringToFront();
                }
                else if (property == "SendToBack")
                {
                    CustomBox.SendToBack();
                }
                else if (property == "Mouse Enter")
                {
                    // Only the component record changes, using CallProcedureID. No handler is
                    // attached here.
                    SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == imageListBoxName && x.ComponentType == controlType).ToList().ForEach(c => c.onMouseEnter = CallProcedureID);

                }
                else if (property == "Fill with dictionary")
                {
                    // With integer5 0 or below, listIndex stays 0 and dictionaryList[0] is read.
                    int listIndex = 0;
                    if (integer5 > 0)
                    {
                        // The dictionary is named on the 1235 procedure line with ObjectID
                        // integer5, and its component's Integer1 gives the slot.
                        string dictionaryName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 1235 && x.ObjectID == integer5).objectNameResolved;

                        listIndex = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == dictionaryName && x.AppID == ApplicationID && x.ComponentType == "Dictionary").Integer1;
                    }

                    // A null slot adds nothing and queues nothing.
                    if(SharedDataStructures.dictionaryList[listIndex] != null)
                    {
                        try
                        {
                            // Every value is cast to Image in order. The first value that is not
                            // an Image stops the loop, and images already added stay in the list.
                            // The catch then queues the exception procedure.
                            foreach (dynamic key in SharedDataStructures.dictionaryList[listIndex].Values)
                            {
                                CustomBox.AddImage((System.Drawing.Image)key);
                            }
                        }
                        catch
                        {
                            BaseCoreCtlr.CoreCtrl.queueProcedureLines2(exceptionId, 0, 0);
                        }
                    }
                }
                else if (property == "Mouse Wheel Down")
                {
                    if (CustomBox != null)
                    {
                        // Wheel down and wheel up store different procedure IDs but share one
                        // handler, ImageListboxMouseWheel.
                        SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == imageListBoxName && x.ComponentType == controlType).ToList().ForEach(c => c.onMouseWheelDown = CallProcedureID);

                        // Removing the handler before adding it keeps exactly one subscription,
                        // however often the command runs. Removing a handler that is not attached
                        // does nothing, and delegates with the same target and method compare
                        // equal.
                        CustomBox.MouseWheel -= new MouseEventHandler(ImageListboxMouseWheel);
                        CustomBox.MouseWheel += new MouseEventHandler(ImageListboxMouseWheel);
                    }

                }
                else if (property == "Mouse Wheel Up")
                {
                    if (CustomBox != null)
                    {
                        // CallProcedureID is stored for wheel up, and the same shared handler is
                        // attached once.
                        SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == imageListBoxName && x.ComponentType == controlType).ToList().ForEach(c => c.onMouseWheelUp = CallProcedureID);

                        CustomBox.MouseWheel -= new MouseEventHandler(ImageListboxMouseWheel);
                        CustomBox.MouseWheel += new MouseEventHandler(ImageListboxMouseWheel);
                    }
                }

                else if (property == "Get To List Top")
                {
                    if (CustomBox != null)
                    {
                        // Scrolls the list to its first item.
                        CustomBox.GetToTop();
                    }
                }

                else if (property == "Get To List Bottom")
                {
                    if (CustomBox != null)
                    {
                        // Scrolls the list to its last item.
                        CustomBox.GetToBottom();
                    }
                }
                else if (property == "Vertical Scroll Bar")
                {
                    string yesNo = "";

                    // The yes/no text comes from the same sources as Visibility: 612 reads the
                    // boolean variable named by Type, 611 reads the one on the 7006 line, and
                    // anything else uses value.
                    if (integer2 == 612)
                    {
                        yesNo = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == Type && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID).BooleanValue.ToString();
                    }
                    else if (integer2 == 611)
                    {
                        string VariableName_7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == integer5).objectNameResolved;
                        yesNo = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7006 && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID).BooleanValue.ToString();
                    }
                    else
                    {
                        yesNo = value;
                    }


                    if (CustomBox != null)
                    {
                        // Only "false", in any letter case, hides the vertical bar. Any other text
                        // shows it.
                        if (yesNo.ToLower().Equals("false"))
                        {
                            CustomBox.VerticalBar = false;
                        }
                        else
                        {
                            CustomBox.VerticalBar = true;
                        }
                    }
                }

                else if (property == "Double Click")
                {
                    if (CustomBox != null)
                    {
                        // The procedure comes from calledProcedureID and is stored in
                        // OnDoubleClick.
                        SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == imageListBoxName && x.ComponentType == controlType).ToList().ForEach(c => c.OnDoubleClick = calledProcedureID);

                        // The box's own CustomMouseDoubleClick event is used here, not the
                        // standard DoubleClick. The handler is removed before it is added so it
                        // stays single.
                        CustomBox.CustomMouseDoubleClick -= new EventHandler<MouseEventArgs>(ImageListBoxItem_DoubleClick);
                        CustomBox.CustomMouseDoubleClick += new EventHandler<MouseEventArgs>(ImageListBoxItem_DoubleClick);
                    }
                }
                else if (property == "Right Click")
                {
                    if (CustomBox != null)
                    {
                        // Only the procedure ID is stored. No handler is attached in this branch.
                        SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == imageListBoxName && x.ComponentType == controlType).ToList().ForEach(c => c.onRightClick = calledProcedureID);
                    }
                }
                else if (property == "DragChangeMouseCursor")
                {
                    // The drag procedure is stored from calledProcedureID, and both drag-position
                    // variable names are cleared to null.
                    SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == imageListBoxName && x.ComponentType == controlType).ToList().ForEach(c => c.OnDragCall = calledProcedureID);
                    SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == imageListBoxName && x.ComponentType == controlType).ToList().ForEach(c => c.MouseDragClickXName = null);
                    SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == imageListBoxName && x.ComponentType == controlType).ToList().ForEach(c => c.MouseDragClickYName = null);

                    // Each handler is removed before it is added so that repeated commands leave
                    // one MouseMove and one GiveFeedback subscription.
                    CustomBox.MouseMove -= new MouseEventHandler(ImageList_MouseMove);
                    CustomBox.GiveFeedback -= new GiveFeedbackEventHandler(ImageListDragSource_GiveFeedback);
                    CustomBox.MouseMove += new MouseEventHandler(ImageList_MouseMove);
                    CustomBox.GiveFeedback += new GiveFeedbackEventHandler(ImageListDragSource_GiveFeedback);
                }
                else if (property == "Drag Drop")
                {
                    // The drop procedure is stored from calledProcedureID.
                    SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == imageListBoxName && x.ComponentType == controlType).ToList().ForEach(c => c.OnDropCall = calledProcedureID);

                    // 661 takes the variable name from the 7005 procedure line and 651 from the
                    // 7004 line, both with ObjectID integer3. Any other code, or integer3 0 or
                    // below, keeps the previous OnDropDataInfoVariable.
                    if (integer2 == 661)
                    {
                        if (integer3 > 0)
                        {
                            string color_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == integer3).objectNameResolved;

                            SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == imageListBoxName && x.ComponentType == controlType).ToList().ForEach(c => c.OnDropDataInfoVariable = color_7005);
                        }
                    }
                    else if (integer2 == 651)
                    {
                        if (integer3 > 0)
                        {
                            string variableValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer3).objectNameResolved;

                            SharedDataStructures.AppComponentsList.Where(x => x.AppID == ApplicationID && x.ComponentName == imageListBoxName && x.ComponentType == controlType).ToList().ForEach(c => c.OnDropDataInfoVariable = variableValue);
                        }
                    }

                    if (CustomBox != null)
                    {
                        // AllowDrop must be true for Windows Forms to raise DragEnter and DragDrop
                        // on the box. Only this branch's own handlers are removed before they are
                        // added; WebView handlers attached by On DropFilesFromWeb stay subscribed.
                        CustomBox.AllowDrop = true;
                        CustomBox.DragEnter -= new DragEventHandler(ImageList_DragIconEnter);
                        CustomBox.DragDrop -= new DragEventHandler(ImageList_IconDrop);
                        CustomBox.DragEnter += new DragEventHandler(ImageList_DragIconEnter);
                        CustomBox.DragDrop += new DragEventHandler(ImageList_IconDrop);

                    }
                }
                else if (property == "On DropFilesFromWeb")
                {
                    string parentFolderName = null;
                    // 652 uses string2 as the folder variable name, and 651 takes it from the 7004
                    // procedure line with ObjectID integer5. Any other code stores null.
                    if (integer2 == 652)
                    {
                        parentFolderName = string2;
                    }
                    else if (integer2 == 651)
                    {
                        parentFolderName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5).objectNameResolved;
                    }

                    if (CustomBox != null)
                    {
                        // This drop path stores CallProcedureID, whereas Drag Drop stores
                        // calledProcedureID.
                        SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == imageListBoxName && x.AppID == ApplicationID && x.ComponentType == controlType).ToList().ForEach(c => c.OnDropCall = CallProcedureID);
                        SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == imageListBoxName && x.AppID == ApplicationID && x.ComponentType == controlType).ToList().ForEach(c => c.parentFolderVariable = parentFolderName);

                        // Drops are enabled and the WebView drag handlers are attached once each.
                        // Handlers added by the Drag Drop branch are not removed here.
                        CustomBox.AllowDrop = true;
                        CustomBox.DragEnter -= new System.Windows.Forms.DragEventHandler(WebView_DragEnter);
                        CustomBox.DragDrop -= new DragEventHandler(WebView_DragDrop);
                        CustomBox.DragEnter += new System.Windows.Forms.DragEventHandler(WebView_DragEnter);
                        CustomBox.DragDrop += new DragEventHandler(WebView_DragDrop);
                    }
                }
            }

        }
    }
}
