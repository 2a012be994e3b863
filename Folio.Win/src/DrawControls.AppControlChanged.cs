/*
 * Applies one runtime property command to a browser tab control that a running app names.
 * DoAppControlChanged first settles the control name, taking it from a procedure line when
 * objectId is positive. It then turns the integer codes into property, data type and value texts
 * through SharedLogics.ControlPropoties. Next it takes the tab control from
 * DrawWebBrowserTabControlListBox and stores the WebView2 of that control's selected tab in the
 * shared webView21 field. A chain of property branches then reparents, shows, enables, moves,
 * resizes, focuses or reorders the control, drives its browser, or opens a web tab. Layout results
 * are also written to the matching AppComponentsList entries, whose Double1 to Double4 hold left,
 * top, width and height, so later calls build on them.
 */
using System.Diagnostics.Metrics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Security.Policy;
using Folio.SharedDataStructure;
using iTextSharp.text.pdf;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using QRCoder;
using Svg;
using Guid = System.Guid;
using Panel = System.Windows.Forms.Panel;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using Timer = System.Windows.Forms.Timer;
#pragma warning disable CS8622
#pragma warning disable CS1998
#pragma warning disable CA1416
#pragma warning disable CS8602
#pragma warning disable CS8621
#pragma warning disable CS8629
#pragma warning disable CS8620

namespace Folio.Win;

public partial class DrawControls
{
    /// <summary>
    /// Runs one property command against the tab control named by BrowserName or objectId.
    /// integer1, integer2 and integer3 are lookup codes, but some branches read them again as
    /// object ids or flags. integer2 of 611 or 612 picks a variable source. integer3 of 20 or 21
    /// picks false or true. In the By ID branches, integer3 is an object id.
    /// </summary>
    public async Task DoAppControlChanged(int commandId, int objectId, string? componentName, int applicationId,
        string? value, int parentId, int Type, int integer1, int integer2, int integer3, int integer4, int integer5,
        double double3, string? property, string? BrowserName)
    {
        // rs is this instance; the nested new-window handler reads cacheFolderPath and
        // WebView21_NavigationCompleted through it.
        var rs = this;

        // With a positive objectId, the name comes from the published app's procedure line with
        // that object id and overrides BrowserName. If no line has that id the name is null, and
        // no control can then match.
        if (objectId > 0)
        {
            if (commandId == 9899) commandId = 9889;
            var temp65 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                .FirstOrDefault(x => x.ObjectID == objectId)?.objectNameResolved;

            BrowserName = temp65;
        }

        // The componentName argument is always replaced, so callers pass the control name through
        // BrowserName or objectId.
        componentName = BrowserName;

        // Each lookup passes one code and zeros for the other two, and only the matching field of
        // its result is read.
        var controlProperty = SharedLogics.ControlPropoties(integer1, 0, 0).property;
        var dataType = SharedLogics.ControlPropoties(0, integer2, 0).dataType;
        var dataValue = SharedLogics.ControlPropoties(0, 0, integer3).dataValue;

        string? DataTypeString = null;

        // A zero code keeps the caller's text for property and value. DataTypeString then stays
        // null, so no data-type branch below matches and the layout value stays 0.
        if (integer1 != 0) property = controlProperty;

        if (integer2 != 0) DataTypeString = dataType;

        if (integer3 != 0) value = dataValue;

        // Stays 0 whenever no data-type branch sets it, for example when a System Variable name is
        // neither ScreenWidth nor ScreenHeight.
        var propertyValue = 0;

        //Checks if control is form
        var RealForm = DrawControls.DrawWebBrowserTabControlListBox
            .FirstOrDefault(x =>
                x.AccessibleName is not null && x.AccessibleName == componentName);


        // When no tab control has that name, RealForm is null, every branch below is skipped and
        // the call does nothing. Otherwise the browser in the selected tab becomes the shared
        // webView21 that the Browser branches use. With no tab pages, or no WebView2 in that tab,
        // webView21 keeps the browser it already held.
        if (RealForm != null && RealForm.TabPages.Count > 0)
        {
            var Wlb = RealForm.SelectedTab.Controls.OfType<WebView2>().FirstOrDefault();
            if (Wlb != null)
            {
                DrawControls.webView21 = Wlb;
            }
        }


        
        // Found the control
        if (RealForm != null)
        {
            if (property == "Parent")
            {
                

                Console.WriteLine(value);
                // Every matching component records value in String3 exactly as passed, before a
                // positive parentId can replace the name below.
                var compo = SharedDataStructures.AppComponentsList
                    .Where(x => x.ComponentName == componentName && x.AppID == applicationId).ToList();

                compo.ForEach(c => c.String3 = value);

                var parent = "";

                string? Ctype = "";
                var ControlY = 0;
                parent = value ?? "";

                // A positive parentId overrides value: the parent name then comes from the
                // procedure line with that object id. A missing line or value counts as no parent
                // (""), which puts the control back on the top-level surface.
                if (parentId > 0)
                    parent = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                        .FirstOrDefault(x => x.ObjectID == parentId)?.objectNameResolved ?? "";

                // Ctype comes from the first component with that name in any app. Only Image picks
                // the image route. Panel, any other type or no component at all leave ControlY at
                // 0 and take the panel route.
                if (!parent.Equals("Main Form") && !parent.Equals(""))
                {
                    Ctype = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == parent)
                        ?.ComponentType;

                    if (Ctype == "Panel")
                    {
                        ControlY = 0;
                    }
                    else if (Ctype == "Image")
                    {
                        ControlY = 1;
                    }
                }

                if (parent.Equals("Main Form") || parent.Equals(""))
                {
                    // Picks the top-level host: the coding panel when ifCoding is 1, the login
                    // panel for the Desktop app, or else the NewPanel2 entry whose Tag text equals
                    // applicationId. The loop does not stop at a match, so with several matches
                    // the last one wins. With no match the parent stays unchanged.
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        RealForm.Parent = DrawControls.NewPanel;
                    }
                    else if (SharedDataStructures.appName == "Desktop")
                    {
                        RealForm.Parent = DrawControls.LoginPanel;
                    }
                    else
                    {
                        for (var i = 0; i < DrawControls.NewPanel2.Count; i++)
                            if (DrawControls.NewPanel2[i] != null &&
                                DrawControls.NewPanel2[i].Tag.ToString() == applicationId.ToString())
                                RealForm.Parent = DrawControls.NewPanel2[i];
                    }
                }
                else
                {
                    if (ControlY == 0)
                    {
                        // Searches this app's panel list for a panel whose Tag text equals the
                        // parent name. No list for the app, or no matching panel, leaves the
                        // control where it is.
                        if (DrawControls.DrawPanelAppProcedureListBox.TryGetValue(applicationId,
                                out var PanelListBox))
                        {
                            var PicControl = PanelListBox
                                .FirstOrDefault(x => x.Tag.ToString() == parent);

                            if (PicControl != null) RealForm.Parent = PicControl;
                        }
                    }
                    else if (ControlY == 1)
                    {
                        // The image is looked up first by app id and then by parent name.
                        RealForm.Parent = DrawControls.DrawImageAppProcedure2[applicationId][parent];
                    }
                }
            }
            else if (property == "Visibility")
            {
               


                var visibility = "";

                // For 612, value names a type-5 variable of the published app. For 611, integer1
                // is the object id of a procedure line whose resolved name is that variable.
                // Either way its BooleanValue becomes text, and no variable gives null.
                if (integer2 == 612)
                {
                    visibility = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID)?.BooleanValue.ToString();
                }
                else if (integer2 == 611)
                {
                    var variableName7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ObjectID == integer1)?.objectNameResolved;
                    visibility = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableName7006 && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID)?.BooleanValue.ToString();
                }
                else
                {
                    // In every other case, value itself is the text, which may already have been
                    // replaced by the integer3 lookup.
                    visibility = value;
                }

                // Only the text "false", in any letter case, hides the control. Every other text
                // shows it, for example "0" or "no", and so does a missing variable or value.
                if (visibility?.ToLower().Equals("false") == true)
                {
                    RealForm.Visible = false;
                }
                else
                {
                    RealForm.Visible = true;
                }

                // String4 of each matching component records the resolved text, null included,
                // rather than the resulting Visible flag.
                SharedDataStructures.AppComponentsList
                    .Where(x => x.ComponentName == componentName && x.AppID == applicationId).ToList()
                    .ForEach(c => c.String4 = visibility);
            }
            else if (property == "Enable")
            {
                // Enable uses the same 611/612 sources as Visibility. Otherwise, only integer3 of
                // 21 enables the control. A missing variable or a null value counts as disabled.
                bool? isVisible = false;
                if (integer2 == 612)
                {
                    isVisible = SharedDataStructures.AppVariablesList
                        .FirstOrDefault(x => x.VariableName == value && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID)
                        ?.BooleanValue;
                }
                else if (integer2 == 611)
                {
                    var variableName7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ObjectID == integer1).objectNameResolved;
                    isVisible = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableName7006 && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID)
                        ?.BooleanValue;
                }
                else if (integer3 == 21) //Checks if value is true
                {
                    isVisible = true;
                }
                else
                {
                    isVisible = false;
                }

                if (isVisible == true) RealForm.Enabled = true;
                else RealForm.Enabled = false;
            }
            else if (property == "Left")
            {
                // For a literal with empty value, double3 is used. Convert.ToInt32 rounds half to
                // even, so 2.5 gives 2 and 3.5 gives 4. A non-empty value must be integer text,
                // because int.Parse rejects text such as 12.5.
                if (DataTypeString == "Literal Value")
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        propertyValue = Convert.ToInt32(double3);
                    }
                    else
                    {
                        propertyValue = int.Parse(value);
                    }
                }
                else if (DataTypeString == "Variable Value")
                {
                    // A missing variable gives 0, as for "Integer Variable Value".
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x =>
                            x.AppID == SharedDataStructures.publishedApID & x.VariableName == value)
                        ?.IntegerValue);
                }
                else if (DataTypeString == "Integer Variable Value")
                {
                    // This source gives 0 when no variable of that name exists in the published
                    // app.
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList
                        .FirstOrDefault(x => x.AppID == SharedDataStructures.publishedApID && x.VariableName == value)
                        ?.IntegerValue);
                }
                else if (DataTypeString == "Integer Variable By ID")
                {
                    // For By ID, integer3 is the object id of a procedure line, and that line's
                    // resolved name picks the variable in the published app.
                    var temp65 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                        .FirstOrDefault(x => x.ObjectID == integer3).objectNameResolved;
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x =>
                            x.VariableName == temp65 &&
                            x.AppID == SharedDataStructures.publishedApID)
                        .IntegerValue);
                }
                else if (DataTypeString == "System Variable")
                {
                    // ScreenWidth or ScreenHeight is read from the same host surface the Parent
                    // branch would choose. With several matching NewPanel2 entries the last one
                    // wins.
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        if (value == "ScreenWidth")
                            propertyValue = DrawControls.NewPanel.Width;
                        else if (value == "ScreenHeight")
                            propertyValue = DrawControls.NewPanel.Height;
                    }
                    else if (SharedDataStructures.appName == "Desktop")
                    {
                        if (value == "ScreenWidth")
                            propertyValue = DrawControls.LoginPanel.Width;
                        else if (value == "ScreenHeight")
                            propertyValue = DrawControls.LoginPanel.Height;
                    }
                    else
                    {
                        for (var i = 0; i < DrawControls.NewPanel2.Count; i++)
                            if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() ==
                                applicationId.ToString())
                                if (value == "ScreenWidth")
                                    propertyValue = DrawControls.NewPanel2[i].Width;
                                else if (value == "ScreenHeight")
                                    propertyValue = DrawControls.NewPanel2[i].Height;
                    }
                }

                // Stores the new left in Double1, then rebuilds Location from it and the stored
                // top in Double2, so a Left call keeps the last Top. With no matching component
                // the top is 0.
                SharedDataStructures.AppComponentsList
                    .Where(x => x.ComponentName == componentName && x.AppID == applicationId).ToList()
                    .ForEach(c => c.Double1 = propertyValue);

                var Top = 0;
                Top = Convert.ToInt32(SharedDataStructures.AppComponentsList
                    .FirstOrDefault(x => x.ComponentName == componentName && x.AppID == applicationId)?.Double2);
                RealForm.Location = new Point(propertyValue, Top);
            }
            else if (property == "Top")
            {
                // Takes its value from the same sources as Left, including the double3 fallback
                // and the System Variable host choice.
                if (DataTypeString == "Literal Value")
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
                else if (DataTypeString == "Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x =>
                            x.AppID == SharedDataStructures.publishedApID && x.VariableName == value)
                        .IntegerValue);
                }
                else if (DataTypeString == "Integer Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList
                        .FirstOrDefault(x => x.AppID == SharedDataStructures.publishedApID && x.VariableName == value)
                        ?.IntegerValue);
                }
                else if (DataTypeString == "Integer Variable By ID")
                {
                    var temp65 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                        .FirstOrDefault(x => x.ObjectID == integer3).objectNameResolved;
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x =>
                            x.VariableName == temp65 &&
                            x.AppID == SharedDataStructures.publishedApID)
                        .IntegerValue);
                }
                else if (DataTypeString == "System Variable")
                {
                   
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        if (value == "ScreenWidth")
                            propertyValue = DrawControls.NewPanel.Width;
                        else if (value == "ScreenHeight")
                            propertyValue = DrawControls.NewPanel.Height;
                    }
                    else if (SharedDataStructures.appName == "Desktop")
                    {
                        if (value == "ScreenWidth")
                            propertyValue = DrawControls.LoginPanel.Width;
                        else if (value == "ScreenHeight")
                            propertyValue = DrawControls.LoginPanel.Height;
                    }
                    else
                    {
                        for (var i = 0; i < DrawControls.NewPanel2.Count; i++)
                            if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() ==
                                applicationId.ToString())
                                if (value == "ScreenWidth")
                                    propertyValue = DrawControls.NewPanel2[i].Width;
                                else if (value == "ScreenHeight")
                                    propertyValue = DrawControls.NewPanel2[i].Height;
                    }
                }

                // Works as the mirror of Left: the new top goes to Double2 and the left comes back
                // from Double1. For example, Left 40 followed by Top 25 places the control at (40,
                // 25).
                SharedDataStructures.AppComponentsList
                    .Where(x => x.ComponentName == componentName && x.AppID == applicationId).ToList()
                    .ForEach(c => c.Double2 = propertyValue);

                var left = 0;
                left = Convert.ToInt32(SharedDataStructures.AppComponentsList
                    .FirstOrDefault(x => x.ComponentName == componentName && x.AppID == applicationId)?.Double1);
                Console.WriteLine(left);
                Console.WriteLine(propertyValue);
                RealForm.Location = new Point(left, propertyValue);
            }
            else if (property == "Width")
            {
                // Resolves its value the same way as Left, but the result is stored in Double3 and
                // set as the width directly, with no stored value combined.
                if (DataTypeString == "Literal Value")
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
                else if (DataTypeString == "Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x =>
                            x.AppID == SharedDataStructures.publishedApID && x.VariableName == value)
                        .IntegerValue);
                }
                else if (DataTypeString == "Integer Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList
                        .FirstOrDefault(x => x.AppID == SharedDataStructures.publishedApID && x.VariableName == value)
                        ?.IntegerValue);
                }
                else if (DataTypeString == "Integer Variable By ID")
                {
                    var temp65 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                        .FirstOrDefault(x => x.ObjectID == integer3).objectNameResolved;
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x =>
                            x.VariableName == temp65 &&
                            x.AppID == SharedDataStructures.publishedApID)
                        .IntegerValue);
                }
                else if (DataTypeString == "System Variable")
                {
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        if (value == "ScreenWidth")
                            propertyValue = DrawControls.NewPanel.Width;
                        else if (value == "ScreenHeight")
                            propertyValue = DrawControls.NewPanel.Height;
                    }
                    else if (SharedDataStructures.appName == "Desktop")
                    {
                        if (value == "ScreenWidth")
                            propertyValue = DrawControls.LoginPanel.Width;
                        else if (value == "ScreenHeight")
                            propertyValue = DrawControls.LoginPanel.Height;
                    }
                    else
                    {
                        for (var i = 0; i < DrawControls.NewPanel2.Count; i++)
                            if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() ==
                                applicationId.ToString())
                                if (value == "ScreenWidth")
                                    propertyValue = DrawControls.NewPanel2[i].Width;
                                else if (value == "ScreenHeight")
                                    propertyValue = DrawControls.NewPanel2[i].Height;
                    }
                }

                SharedDataStructures.AppComponentsList
                    .Where(x => x.ComponentName == componentName && x.AppID == applicationId).ToList()
                    .ForEach(c => c.Double3 = propertyValue);
                RealForm.Width = propertyValue;
            }
            else if (property == "Height")
            {
                // Resolves its value the same way again; the result is stored in Double4 and set
                // as the height.
                if (DataTypeString == "Literal Value")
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
                else if (DataTypeString == "Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x =>
                            x.AppID == SharedDataStructures.publishedApID && x.VariableName == value)
                        .IntegerValue);
                }
                else if (DataTypeString == "Integer Variable Value")
                {
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList
                        .FirstOrDefault(x => x.AppID == SharedDataStructures.publishedApID && x.VariableName == value)
                        ?.IntegerValue);
                }
                else if (DataTypeString == "Integer Variable By ID")
                {
                    var temp65 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                        .FirstOrDefault(x => x.ObjectID == integer3).objectNameResolved;
                    propertyValue = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x =>
                            x.VariableName == temp65 &&
                            x.AppID == SharedDataStructures.publishedApID)
                        .IntegerValue);
                }
                else if (DataTypeString == "System Variable")
                {
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        if (value == "ScreenWidth")
                            propertyValue = DrawControls.NewPanel.Width;
                        else if (value == "ScreenHeight")
                            propertyValue = DrawControls.NewPanel.Height;
                    }
                    else if (SharedDataStructures.appName == "Desktop")
                    {
                        if (value == "ScreenWidth")
                            propertyValue = DrawControls.LoginPanel.Width;
                        else if (value == "ScreenHeight")
                            propertyValue = DrawControls.LoginPanel.Height;
                    }
                    else
                    {
                        for (var i = 0; i < DrawControls.NewPanel2.Count; i++)
                            if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Tag.ToString() ==
                                applicationId.ToString())
                                if (value == "ScreenWidth")
                                    propertyValue = DrawControls.NewPanel2[i].Width;
                                else if (value == "ScreenHeight")
                                    propertyValue = DrawControls.NewPanel2[i].Height;
                    }
                }

                SharedDataStructures.AppComponentsList
                    .Where(x => x.ComponentName == componentName && x.AppID == applicationId).ToList()
                    .ForEach(c => c.Double4 = propertyValue);
                RealForm.Height = propertyValue;
            }
            else if (property == "Set size rectangle")
            {
                var xX = 0;
                var yYv = 0;
                var widths = 0;
                var heights = 0;
                // integer2 is read here as the object id of the procedure line that names a
                // Rectangle component of the published app. Without a positive id nothing changes.
                if (integer2 > 0)
                {
                    var RectangleName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                        .FirstOrDefault(x => x.ObjectID == integer2).objectNameResolved;
                    var RectanglePropertiesData = SharedDataStructures.AppComponentsList
                        .FirstOrDefault(x => x.ComponentName == RectangleName && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Rectangle");

                    // The rectangle's Double1 to Double4 hold its left, top, width and height, the
                    // same layout this method writes for controls. With no such rectangle all four
                    // stay 0, and the control is still moved to (0, 0) with size 0 by 0.
                    if (RectanglePropertiesData != null)
                    {
                        xX = Convert.ToInt32(RectanglePropertiesData.Double1);
                        yYv = Convert.ToInt32(RectanglePropertiesData.Double2);
                        widths = Convert.ToInt32(RectanglePropertiesData.Double3);
                        heights = Convert.ToInt32(RectanglePropertiesData.Double4);
                    }

                    // The new bounds are not written back to AppComponentsList, so a later Left or
                    // Top call rebuilds Location from the stored values.
                    RealForm.Location = new Point(xX, yYv);
                    RealForm.Size = new Size(widths, heights);
                }
            }
            else if (property == "Tab Stop")
            {
                // Only integer3 of 20 clears TabStop; any other code, 0 included, sets it.
                if (integer3 == 20)
                    RealForm.TabStop = false;
                else
                    RealForm.TabStop = true;
            }

            else if (property == "Active Control")
            {
                // Select activates the control within its container, and Focus then asks for input
                // focus.
                RealForm.Select();
                RealForm.Focus();
            }

            else if (property == "BringToFront")
            {
                // Both BringToFront and SendToBack change only the z-order among the control's
                // siblings in its current parent.
                RealForm.BringToFront();
            }

            else if (property == "SendToBack")
            {
                RealForm.SendToBack();
            }

            else if (property == "Browser Go To URL")
            {
                // If the data type is none of the three listed, or the variable is missing,
                // BrowserURL stays null and nothing is loaded.
                string? BrowserURL = null;

                if (DataTypeString == "String Variable Value")
                {
                    BrowserURL = SharedDataStructures.AppVariablesList
                        .FirstOrDefault(x => x.AppID == SharedDataStructures.publishedApID && x.VariableName == value)
                        ?.StringValue;
                }
                else if (DataTypeString == "String Variable By ID")
                {
                    // integer3 is the object id of the procedure line that names the string
                    // variable.
                    var variableValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                        .FirstOrDefault(x => x.ObjectID == integer3).objectNameResolved;
                    BrowserURL = SharedDataStructures.AppVariablesList.FirstOrDefault(x =>
                            x.VariableName == variableValue &&
                            x.AppID == SharedDataStructures.publishedApID)
                        ?.StringValue;
                }
                else if (DataTypeString == "Literal Value")
                {
                    BrowserURL = value;
                }

                if (!string.IsNullOrEmpty(BrowserURL))
                {
                    BrowserURL = BrowserURL.Replace(" ", "");

                    if (!BrowserURL.Contains("://")) // Check if the scheme is missing
                        BrowserURL = "http://" + BrowserURL; // Add the default scheme

                    // Text that is still not a valid URI is dropped, and the browser keeps its
                    // current page.
                    try
                    {
                        DrawControls.webView21.Source = new Uri(BrowserURL);
                    }
                    catch (UriFormatException)
                    {
                    }
                }
            }

            else if (property == "Browser Go Back")
            {
                // Back and Forward act on webView21, which is this control's selected browser when
                // the first step found one.
                DrawControls.webView21.GoBack();
            }

            else if (property == "Browser Go Forward")
            {
                DrawControls.webView21.GoForward();
            }

            else if (property == "Create New Web Tab")
            {
                // An UnauthorizedAccessException anywhere in tab creation is swallowed. Steps
                // already done, such as adding the tab, stay in place.
                try
                {
                    var NewTab = new TabPage("New Tab");
                    RealForm.TabPages.Add(NewTab);
                    // webAPPID records the published app id at the moment the tab is made.
                    webAPPID = SharedDataStructures.publishedApID;
                    var webView = new WebView2();
                    NewTab.Controls.Add(webView);
                    webView.Dock = DockStyle.Fill;
                    // The browser's AccessibleName is the published app id as text. The new-window
                    // handler below finds its tab control by this text, not by componentName.
                    webView.AccessibleName = SharedDataStructures.publishedApID.ToString();


                    // The new-window handler is attached inside InitializationCompleted, which
                    // EnsureCoreWebView2Async below raises.
                    webView.CoreWebView2InitializationCompleted += (sender2, e2) =>
                    {
                        if (webView.CoreWebView2 != null)
                            webView.CoreWebView2.NewWindowRequested += async (sendertemp, etemp) =>
                            {
                                etemp.Handled = true; // Prevent the default blank window from being created
                                // This RealForm shadows the outer one. It is the tab control whose
                                // AccessibleName equals the app id text stored on webView.
                                var RealForm = DrawControls.DrawWebBrowserTabControlListBox
                                    .FirstOrDefault(x =>
                                        x.AccessibleName is not null && x.AccessibleName == webView.AccessibleName);
                                
                                

                                // Now, open the URL in a new tab by invoking the creation logic
                                var newTab = new TabPage("New Tab");
                                RealForm.TabPages.Add(newTab);
                                // Each popup tab gets its own environment on the same cache
                                // folder, read through rs. Its engine is started before the
                                // browser is put into the tab.
                                var errEnvironment = await CoreWebView2Environment.CreateAsync(userDataFolder: rs.cacheFolderPath);

                                var err = new WebView2();
                                await err.EnsureCoreWebView2Async(errEnvironment);

                                newTab.Controls.Add(err);
                                err.Dock = DockStyle.Fill;
                                err.AccessibleName = SharedDataStructures.publishedApID.ToString();


                                // The popup browser gets the same NavigationCompleted handler but
                                // no NewWindowRequested handler of its own.
                                err.NavigationCompleted +=
                                    rs.WebView21_NavigationCompleted;
                                // etemp.Uri is the address the page asked to open. The new tab is
                                // then made the selected one.
                                err.Source = new Uri(etemp.Uri);
                                RealForm.SelectedTab = newTab;
                            };
                    };

                    try
                    {
                        // Because of the await, the navigation handler and start page below are
                        // set only after the engine has started or failed to load.
                        var environment =
                            await CoreWebView2Environment.CreateAsync(userDataFolder: cacheFolderPath);
                        await webView.EnsureCoreWebView2Async(environment);
                    }
                    // Without WebView2's engine (its WebView2Loader.dll; none under Mono) the browser keeps its
                    // address and its tab and shows nothing: hidden, it is never painted.
                    catch (DllNotFoundException) { webView.Visible = false; }

                    // Each tab browser reports finished navigations to
                    // WebView21_NavigationCompleted. The tab then opens a fixed start page and
                    // becomes the selected tab.
                    webView.NavigationCompleted += WebView21_NavigationCompleted;

                    webView.Source = new Uri("https://www.google.com");

                    RealForm.SelectedTab = NewTab;
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }
    }
}
