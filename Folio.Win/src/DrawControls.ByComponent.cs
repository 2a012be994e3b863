/*
 * Builds WinForms controls at runtime from shared procedure-line records. DrawControl maps a
 * component-type string to a command id and then hands off to a per-type drawing method for
 * panels, tab controls, timers, textboxes, PDF viewers, videos, pictures, combo boxes and web
 * browsers. Each drawer queries SharedDataStructures.Procedurelines for ProcedureID -1 with a
 * command id and an object id, and prefixes the found string with ProjectId to get a variable or
 * parent name. It then resolves that name against AppVariablesList, Projects, Panelcontrols or
 * DrawnControls. Tab controls and panels register themselves in Panelcontrols and DrawnControls so
 * later calls can find them as parents, while DrawTextbox and timer setup expect their entries to
 * be registered already.
 */
using Folio.SharedDataStructure;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using PdfiumViewer;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
namespace Folio.Win
{
    public partial class DrawControls
    {
        /// <summary>
        /// Keyed by WebView2 browser process id; the value is whatever webAPPID held when the first
        /// view on that process finished initializing. The ContainsKey guard in DrawWebbrowser
        /// leaves that entry unchanged for later views that share the same process.
        /// </summary>
        public static Dictionary<uint, int> BrowswerProcessIDDictionary { get; set; } = new Dictionary<uint, int>();
         

        /// <summary>
        /// Hooked onto every browser view made by DrawWebbrowser. A request is taken over only when
        /// its target is exactly "about:blank". In that case the popup is shown as a new tab beside
        /// the sender and WebView2's own window is suppressed. Any other target falls through with
        /// Handled left false, so WebView2 applies its default new-window behaviour.
        /// </summary>
        private void CoreWebView2_NewWindowRequested(object sender, CoreWebView2NewWindowRequestedEventArgs e)
        {
              
           
            if (e.Uri == "about:blank")
            {
                 var sourceWebView = (Microsoft.Web.WebView2.WinForms.WebView2)sender;
                uint processId = sourceWebView.CoreWebView2.BrowserProcessId;

             

                // The popup view fills a new tab page titled "PopUp". The tab page is only
                // attached to a container when the ancestor check below succeeds.
                WebView2 popupWebView = new WebView2();
                TabPage newTabPage = new TabPage()
                {
                    Text = "PopUp"
                };
                newTabPage.Controls.Add(popupWebView);

                var parent = ((Microsoft.Web.WebView2.WinForms.WebView2)sender).Parent;
                // Inside DrawWebbrowser the sender's parent is a TabPage whose parent is a
                // MetroTabControl, so this checks the control one level above that. When it is a
                // MetroTabControl, the popup tab is added there and selected; otherwise the new
                // tab page is not placed in any container.
                if (parent.Parent.Parent is MetroFramework.Controls.MetroTabControl)
                {
                    ((MetroFramework.Controls.MetroTabControl)parent.Parent.Parent).TabPages.Add(newTabPage);
                    ((MetroFramework.Controls.MetroTabControl)parent.Parent.Parent).SelectedTab = newTabPage;
                }
                popupWebView.Dock = DockStyle.Fill;
                popupWebView.CoreWebView2.Settings.IsWebMessageEnabled = true;
                // The popup starts on the sender's current address, copied only when that source
                // is non-null, non-empty and not the literal text "Empty actions!". Otherwise the
                // popup's Source is left as it is.
                if (((Microsoft.Web.WebView2.WinForms.WebView2)sender).CoreWebView2.Source != "Empty actions!" && ((Microsoft.Web.WebView2.WinForms.WebView2)sender).CoreWebView2.Source != null
                    && ((Microsoft.Web.WebView2.WinForms.WebView2)sender).CoreWebView2.Source != "")
                {
                    popupWebView.Source = new Uri(
                        ((Microsoft.Web.WebView2.WinForms.WebView2)sender).CoreWebView2.Source);
                }
                // When the popup's browser process fails, its tab page is removed from the same
                // ancestor of the sender that it was added to. The sender's parent is read again
                // at that moment rather than captured now.
                popupWebView.CoreWebView2.ProcessFailed += new System.EventHandler<Microsoft.Web.WebView2.Core.CoreWebView2ProcessFailedEventArgs>((send, args) =>
                {
                    try
                    {
                       
                        var parent = ((Microsoft.Web.WebView2.WinForms.WebView2)sender).Parent;
                        ((MetroFramework.Controls.MetroTabControl)parent.Parent.Parent).TabPages.Remove(newTabPage);
                        
                    }
                    catch (Exception ex)
                    {
                        // Any exception from the removal is passed to HandleException, including
                        // the cast failing when the ancestor is not a MetroTabControl, so the
                        // failure handler never throws back into WebView2.
                        ex.HandleException();
                    }

                });
                // Marking the request handled stops WebView2 from opening a separate top-level
                // window for it.
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }

        }

        /// <summary>
        /// Entry point for drawing one component. The component name is compared case-sensitively
        /// against fixed type strings, and unknown names fall through without drawing anything. A
        /// null name returns at once and "Exit" ends the process. value is the component's own
        /// name, applicationId selects the app whose registered controls and variables are used,
        /// and parentId is the object id used to look up the component's procedure lines.
        /// </summary>
        public void DrawControl(
            string componentName,
            string value,
            int applicationId,
            int parentId)//draw control by component
        {
            // These stay 0 for types with no block below, such as "Panel", so the record lookup
            // further down then searches for command id 0.
            int commandId = 0;
            int objectId = 0;
            if (componentName == null)
                return;
            // Both branches terminate the process with code 0. "All Open Projects" additionally
            // sets CloseAll to true and maximized to false before exiting, and the process ends
            // before any later step of this method runs.
            if (componentName == "Exit")
            {
                if (value == "All Open Projects")
                {
                    SharedDataStructures.CloseAll = true;
                    SharedDataStructures.maximized = false;
                    Environment.Exit(0);
                }
                else
                    Environment.Exit(0);
            }
            // Each of these blocks picks the command id under which the type's record is stored,
            // and objectId is always parentId. For example "Textbox" with parentId 12 searches for
            // CommandID 6017 and ObjectID 12.
            if (componentName == "MetroTabControl")
            {
                commandId = 6013;
                objectId = parentId;
            }
            if (componentName == "Timer")
            {
                commandId = 6005;
                objectId = parentId;
            }
            if (componentName == "Textbox")
            {
                commandId = 6017;
                objectId = parentId;
            }
            if (componentName == "PictureBox")
            {
                commandId = 6014;
                objectId = parentId;
            }
            if (componentName == "PdfFileDisplay")
            {
                commandId = 6015;
                objectId = parentId;
            }
            if (componentName == "VideoPlayer")
            {
                commandId = 6016;
                objectId = parentId;
            }
            if (componentName == "Combobox")
            {
                commandId = 6022;
                objectId = parentId;
            }
            if (componentName == "Webbrowser")
            {
                commandId = 6024;
                objectId = parentId;
            }

            var Type = SharedDataStructures.ProjectId + "." +
                    SharedDataStructures.Procedurelines.SingleOrDefault(x =>
                    x.ProcedureID == -1 &&
                    x.CommandID == commandId &&
                    x.ObjectID == objectId)?.StringC1;
        
            // Panels are drawn entirely by DrawPanel, which reads its own parent and colour
            // records using parentId.
            if (componentName == "Panel")
            {
                commandId = 6002;
                objectId = parentId;

                DrawPanel(value, parentId, componentName, applicationId);
            }
            // The tab-control drawer receives both the type string and the component name, because
            // it stores the type in the DrawnControls entry it creates.
            if (componentName == "MetroTabControl")
            {

                DrawTabcontrol
                    (componentName, value, applicationId, parentId);

            }
            // The timer interval comes from a variable whose name is ProjectId plus "." plus
            // StringC3 of the line with command 9126. Its DoubleValue is read for publishedApID
            // and converted with Convert.ToInt32, which rounds halves to even: 1500.5 becomes 1500
            // and 1501.5 becomes 1502. The timer itself must already be registered in
            // DrawnControls under this name, type "Timer" and application id, or the FindIndex
            // result of -1 makes the indexer throw.
            if (componentName == "Timer")
            {
                var integer5 = SharedDataStructures.ProjectId + "." +
                   SharedDataStructures.Procedurelines.SingleOrDefault(x =>
                   x.ProcedureID == -1 &&
                   x.CommandID == 9126 &&
                   x.ObjectID == parentId).StringC3;
                var timervalue = Convert.ToInt32(SharedDataStructures.AppVariablesList.SingleOrDefault
                       (x => x.VariableName == integer5 &&
                       x.AppID == SharedDataStructures.publishedApID).DoubleValue);

               
              

                var integer4 = SharedDataStructures.ProjectId + "." +
                SharedDataStructures.Procedurelines.SingleOrDefault(x =>
                x.ProcedureID == -1 &&
                x.CommandID == 7005 &&
                x.ObjectID == parentId).StringC5;


                commandId = 9126;
                objectId = parentId;
                // CreateTimers sets the interval and enables the timer. The statements after it
                // set Interval and Enabled on the same DrawnControls entry again, so the timer is
                // left running with the interval read above.
                CreateTimers(timervalue,
                    component:(System.Windows.Forms.Timer)SharedDataStructures.DrawnControls[
                        SharedDataStructures.DrawnControls.FindIndex(x =>
                        x.ComponentName == value && x.ComponentType == componentName && x.AppID == applicationId)].Component,
                    running: true);
                ((System.Windows.Forms.Timer)SharedDataStructures.DrawnControls[
                       SharedDataStructures.DrawnControls.FindIndex(x =>
                       x.ComponentName == value && x.ComponentType == componentName && x.AppID == applicationId)].Component).Interval = timervalue;

                ((System.Windows.Forms.Timer)SharedDataStructures.DrawnControls[
                       SharedDataStructures.DrawnControls.FindIndex(x =>
                       x.ComponentName == value && x.ComponentType == componentName && x.AppID == applicationId)].Component).Enabled = true;
            }
           
             
            // Textboxes are not created here; DrawTextbox configures a textbox that is already in
            // DrawnControls.
            if (componentName == "Textbox")
            {

                DrawTextbox(value, applicationId, parentId);
            }
            if (componentName == "PdfFileDisplay")
            {
                DrawPdfFileDisplay
                (
                    value,
                   parentId,
                   componentName,
                   applicationId
                );
            }
            // nameof(VideoPlayer) evaluates to the string "VideoPlayer", so this matches the same
            // name as the command-id block above.
            if (componentName == nameof(VideoPlayer))
            {
                DrawVideo(value, parentId, componentName, applicationId);
            }
            if (componentName == "PictureBox")
            {
                DrawImage(value, parentId, componentName, applicationId);
            }

            if (componentName == "Combobox")
            {
                DrawCombobox(value, applicationId, parentId);
            }
            // The web browser is added as a new tab of a registered tab control. DrawWebbrowser is
            // async void, so this call returns before the browser finishes initializing.
            if (componentName == "Webbrowser")
            {
                DrawWebbrowser(value, applicationId, parentId);
            }
        }
        /// <summary>
        /// Adds a WebView2 browser as a new tab page of a registered MetroTabControl.
        /// Initialization is awaited only after the page is attached, and the completion handler
        /// wires up web messages, the context menu, pop-ups and the image-drag script. BrowserName
        /// becomes the tab text, integer1 is the application id and integer2 is the object id used
        /// in the record lookup.
        /// </summary>
        public async void DrawWebbrowser
            (
            string BrowserName,
            int integer1,
            int integer2)
        {
            // The parent's name is ProjectId, a dot and StringC1 of the single line with
            // ProcedureID -1, command 6003 and this object id. For example, ProjectId "P" and
            // StringC1 "Main" give "P.Main".
            var integer3 = SharedDataStructures.ProjectId + "." +
                  SharedDataStructures.Procedurelines.SingleOrDefault(x =>
                  x.ProcedureID == -1 &&
                  x.CommandID == 6003 &&
                  x.ObjectID == integer2).StringC1;

            var Parentaccessname = SharedDataStructures.Projects.SingleOrDefault(x => x.Name == integer3).PublishedId;

            TabPage tabPage = null;

            MetroFramework.Controls.MetroTabControl parent = null;
            // The parent is the registered control whose Tag text equals that name and whose
            // AccessibleName parses to the application id. The direct cast requires that control
            // to be a MetroTabControl; if nothing matches, parent stays null and nothing is drawn.
            parent = (MetroFramework.Controls.MetroTabControl)SharedDataStructures.Panelcontrols
                                    .SingleOrDefault(x => x.Tag.ToString() == integer3 && Convert.ToInt32(x.AccessibleName) == integer1);
             
            WebView2 webView = new WebView2();
            webView.Dock = DockStyle.Fill;

            // The handler is attached before EnsureCoreWebView2Async is awaited below so that it
            // runs when initialization completes. All of its wiring happens only when
            // initialization succeeded.
            webView.CoreWebView2InitializationCompleted += (sender, e) =>
            {
                if (e.IsSuccess)
                {
                    webView.CoreWebView2.WebMessageReceived += CoreWebView2_WebMessageReceived;
                    webView.CoreWebView2.Settings.IsWebMessageEnabled = true;
                    webView.CoreWebView2.ContextMenuRequested += CoreWebView2_ContextMenuRequested;
                    // The first view to initialize on a given browser process records webAPPID for
                    // that process id. Views that share the process afterwards do not overwrite
                    // it.
                    if (!BrowswerProcessIDDictionary.ContainsKey(webView.CoreWebView2.BrowserProcessId))
                    {
                        BrowswerProcessIDDictionary.Add(webView.CoreWebView2.BrowserProcessId, webAPPID);
                    }
                     
                    // The status bar and browser accelerator keys are turned off for this view.
                    // Pop-up requests are then routed to CoreWebView2_NewWindowRequested.
                    webView.CoreWebView2.Settings.IsStatusBarEnabled = false;
                    webView.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                    webView.CoreWebView2.NewWindowRequested += CoreWebView2_NewWindowRequested;
                    // The injected script listens for drag starts on IMG elements and posts the
                    // image's src to the host. CoreWebView2_WebMessageReceived turns that message
                    // into a host-side drag.
                    string script = @"
                                document.addEventListener('dragstart', function(event) {
                                    if (event.target.tagName === 'IMG') {
                                        window.chrome.webview.postMessage(event.target.src);
                                    }
                                });
                            ";
                    // The script is registered for every document created later in this view; the
                    // returned task is not awaited.
                    webView.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(script);
                }
            };

            // The browser is added only when a tab-control parent was found and it is not the host
            // Form itself.
            if (parent != null)
            {
                if ((System.Windows.Forms.Control)parent != this.Form)
                {

                    tabPage = new TabPage
                    {
                        Text = BrowserName,
                        Tag = tabPage
                    };
                    tabPage.Controls.Add(webView);
                    // The view is attached through its tab page before initialization is awaited,
                    // so the page is visible while WebView2 starts.
                    parent.TabPages.Add(tabPage);

                    // Once initialization completes, the view re-navigates to its own current
                    // source, unless that source is null, empty or the literal "Empty actions!".
                    await webView.EnsureCoreWebView2Async();
                    if(webView.CoreWebView2.Source != "Empty actions!" && webView.CoreWebView2.Source != null
                        && webView.CoreWebView2.Source != "")
                        webView.CoreWebView2.Navigate(webView.CoreWebView2.Source);

                }
            }

        }

        /// <summary>
        /// Receives the src strings posted by the drag script. For a non-empty string it starts a
        /// copy drag from the host Form carrying the URL as its data. DoDragDrop does not return
        /// until the drag operation ends, so this handler blocks for that time.
        /// </summary>
        private void CoreWebView2_WebMessageReceived(object? sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            var imageUrl = e.TryGetWebMessageAsString();
            if (!string.IsNullOrEmpty(imageUrl))
            {
                DataObject data = new DataObject();
                data.SetText(imageUrl);
                Form.DoDragDrop(imageUrl, DragDropEffects.Copy);
            }
        }

        /// <summary>
        /// Creates a 200 by 200 ComboBox styled from a "Font" component and places it on the
        /// "Form1" form nested inside a registered parent control. integer1 is the application id,
        /// used both for the parent lookup and the font component; integer2 is the object id used
        /// in the procedure-line lookups. The font setting also overwrites the parent form's
        /// BackColor.
        /// </summary>
        public async void DrawCombobox
            (string comboboxname,
            int integer1,
            int integer2)
        {
            // The parent name is built as in DrawWebbrowser, from the StringC1 of the 6003 line
            // for this object id.
            var integer3 = SharedDataStructures.ProjectId + "." +
                    SharedDataStructures.Procedurelines.SingleOrDefault(x =>
                    x.ProcedureID == -1 &&
                    x.CommandID == 6003 &&
                    x.ObjectID == integer2).StringC1;

            var Parentaccessname = SharedDataStructures.Projects.SingleOrDefault(x => x.Name == integer3).PublishedId;
             
            // Inside the registered control matching that name and application id, Controls.Find
            // searches all descendants for controls named "Form1". The single one that is a Form
            // is taken, and parent is null when there is none.
            var parent = SharedDataStructures.Panelcontrols
                                   .SingleOrDefault(x => x.Tag.ToString() == integer3 && Convert.ToInt32(x.AccessibleName) == integer1).Controls.Find("Form1", true).SingleOrDefault(x => x is Form);

            // The font component's name comes from StringC1 of the 8001 line. The matching
            // AppComponentsList entry supplies the family in String5, the point size in String1,
            // bold when String2 is "YES", the text colour in String3 and the background colour in
            // String4.
            var fontID = SharedDataStructures.ProjectId + "." +
              SharedDataStructures.Procedurelines.SingleOrDefault(x => x.ProcedureID == -1 &&
              x.CommandID == 8001 &&
              x.ObjectID == integer2).StringC1;

          

            var font = SharedDataStructures.AppComponentsList.SingleOrDefault(x => x.ComponentName == fontID
                             && x.AppID == integer1 && x.ComponentType == "Font");

          

            

            if (parent != null)
            {
                var combobox = new ComboBox()
                {
                    Name = comboboxname,
                    Width = 200,
                    Height = 200,
                    Font = new Font(
                        font.String5,
                        Convert.ToInt32(font.String1),
                        ((font.String2) == "YES") ? FontStyle.Bold : FontStyle.Regular)
                };
                // Colour values above 25 are used as 32-bit ARGB integers. Smaller values index
                // the names of KnownColor in declaration order, so 3 selects the fourth name. The
                // background test below uses >= 25, so a value of exactly 25 is a name index here
                // but an ARGB value there.
                if (Convert.ToInt32(font.String3) > 25)
                {
                    combobox.ForeColor = Color.FromArgb(Convert.ToInt32(font.String3));
                }
                else
                {
                    var colorname = Enum.GetNames(typeof(KnownColor))[Convert.ToInt32(font.String3)];
                    var color = Color.FromName(colorname);
                    combobox.ForeColor = color;
                }

                // The background colour is applied to the parent form, and the combobox copies it
                // from the form on the next step.
                if (Convert.ToInt32(font.String4) >= 25)
                {
                    ((Form)parent).BackColor = Color.FromArgb(Convert.ToInt32(font.String4));
                }
                else
                {
                    var colorname = Enum.GetNames(typeof(KnownColor))[Convert.ToInt32(font.String4)];
                    var color = Color.FromName(colorname);
                    ((Form)parent).BackColor = color;
                }
                combobox.BackColor = ((Form)parent).BackColor;
                combobox.Tag = parent;

                // The combobox is added only when the found form is not the host Form. In that
                // case its Tag is changed from the parent to the host Form before it is added.
                if ((System.Windows.Forms.Control)parent != this.Form)
                {

                    combobox.Tag = this.Form;
                    ((Form)parent).Controls.Add(combobox);
                }

            }
        }
        /// <summary>
        /// Loads a PDF whose path is held in a string variable and shows it in a PdfViewer on the
        /// "Form1" form inside the registered parent. DrawControl passes the object id as integer1
        /// and the application id as integer2, which is the reverse of the other drawers' integer
        /// names. componentType is not read.
        /// </summary>
        public async void DrawPdfFileDisplay(string pictureboxname,
            int integer1,
            string componentType,
            int integer2)
        {

            // The parent name comes from StringC1 of the 6003 line for object id integer1. It is
            // matched against Tag text together with integer2 as the application id.
            var integer3 = SharedDataStructures.ProjectId + "." +
                     SharedDataStructures.Procedurelines.SingleOrDefault(x =>
                     x.ProcedureID == -1 &&
                     x.CommandID == 6003 &&
                     x.ObjectID == integer1).StringC1;



            var parent = SharedDataStructures.Panelcontrols
                                    .SingleOrDefault(x => x.Tag.ToString() == integer3 && Convert.ToInt32(x.AccessibleName) == integer2).Controls.Find("Form1", true).SingleOrDefault(x => x is Form);
             

            if (parent != null)
            {
                // The PDF path variable is named by StringC5 of the 7006 line. When that StringC5
                // is "-1" the composed name equals ProjectId + ".-1" and the path stays the empty
                // string. Otherwise the path is the StringValue of the type-5 variable for
                // publishedApID.
                var integer5 = SharedDataStructures.ProjectId + "." +
                    SharedDataStructures.Procedurelines.SingleOrDefault(x =>
                    x.ProcedureID == -1 &&
                    x.CommandID == 7006 &&
                    x.ObjectID == integer1).StringC5;

                string temp6 = "";
                if (integer5 != SharedDataStructures.ProjectId + ".-1")
                {

                        temp6 = SharedDataStructures
                            .AppVariablesList.SingleOrDefault(x => x.VariableName == integer5 &&
                            x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID).StringValue;
                }

                // The document is loaded before the viewer exists, so a load failure leaves the
                // form without a viewer.
                var PdfDocument = PdfiumViewer.PdfDocument.Load(temp6);

                // The viewer starts with the host Form as its Tag. After it is added and given the
                // document, the Tag is replaced with the parent form.
                PdfViewer pictureBox = new PdfViewer()
                {
                    Name = pictureboxname,
                    
                    Tag = this.Form
                };
                ((Form)parent).Controls.Add(pictureBox);
                pictureBox.Document = PdfDocument;
                pictureBox.Tag = parent;
                 
            }
        }
        /// <summary>
        /// Images can be loaded from any 
        /// location by providing a string path
        /// </summary>
        public async void DrawImage(string pictureboxname,
            int parentId,
            string componentType,
            int applicationId)
        {

            // The image variable is named by StringC3 of the 6014 line. link is that variable's
            // StringValue for publishedApID, and it serves as the image location when no file
            // exists at the composed name.
            var variableValue = SharedDataStructures.ProjectId + "." +
                    SharedDataStructures.Procedurelines.SingleOrDefault(x =>
                    x.ProcedureID == -1 &&
                    x.CommandID == 6014 &&
                    x.ObjectID == parentId).StringC3;

            var link = SharedDataStructures.AppVariablesList.SingleOrDefault(x => x.VariableName == variableValue
                    && x.AppID == SharedDataStructures.publishedApID).StringValue;

            // The parent name comes from StringC1 of the 6003 line, and parent is the "Form1" form
            // nested inside the matching registered control.
            var integer3 = SharedDataStructures.ProjectId + "." +
                     SharedDataStructures.Procedurelines.SingleOrDefault(x =>
                     x.ProcedureID == -1 &&
                     x.CommandID == 6003 &&
                     x.ObjectID == parentId).StringC1;

            var parent = SharedDataStructures.Panelcontrols
                                    .SingleOrDefault(x => x.Tag.ToString() == integer3 && Convert.ToInt32(x.AccessibleName) == applicationId).Controls.Find("Form1", true).SingleOrDefault(x => x is Form);

            // Nothing is drawn when no nested form is found or when it is the host Form.
            if (parent != null && (Control)parent != this.Form)
            {

                if (System.IO.File.Exists(variableValue))
                {
                    MetroFramework.Controls.MetroTabControl Tabparent = null;
                    // When the registered parent is a MetroTabControl, the `as` cast yields it and
                    // the image is shown through DrawFullscreenImageOnTabControl. For any other
                    // control type the cast yields null and the image goes straight onto the form.
                    if (SharedDataStructures.Panelcontrols.FindIndex
                     (x => x.Tag.ToString() == integer3 &&
                     Convert.ToInt32(x.AccessibleName) == applicationId) != -1)
                    {
                        Tabparent = SharedDataStructures.Panelcontrols
                                         .SingleOrDefault(x => x.Tag.ToString() == integer3 && Convert.ToInt32(x.AccessibleName) == applicationId) as MetroFramework.Controls.MetroTabControl;
                    }
                    PictureBox pictureBox = new PictureBox()
                    {
                        Name = pictureboxname,
                        Image = Image.FromFile(variableValue.Replace("file:///", "")),
                        Tag = this.Form
                    };
                     // In the tab-control case the method returns right after the handoff, so the
                     // picture box is never added to the form and its BackColor is not set.
                     if (Tabparent != null)
                    {
                        var x = ((Form)parent).DrawFullscreenImageOnTabControl(Tabparent, pictureBox, link);
                        return;
                    }
                    // Outside the tab-control case the picture box takes the form's background
                    // colour before being added.
                    if (((Form)parent).BackColor != null)
                    {
                        pictureBox.BackColor = ((Form)parent).BackColor;
                    }
                    ((Form)parent).Controls.Add(pictureBox);
                }
                else
                {
                    // This path mirrors the file branch above, but the PictureBox gets link as
                    // ImageLocation, so the image is fetched by the control rather than read here.
                    MetroFramework.Controls.MetroTabControl Tabparent = null;
                    if (SharedDataStructures.Panelcontrols.FindIndex
                     (x => x.Tag.ToString() == integer3 &&
                     Convert.ToInt32(x.AccessibleName) == applicationId) != -1)
                    {
                        Tabparent = SharedDataStructures.Panelcontrols
                                         .SingleOrDefault(x => x.Tag.ToString() == integer3 && Convert.ToInt32(x.AccessibleName) == applicationId) as MetroFramework.Controls.MetroTabControl;
                    }
                    PictureBox pictureBox = new PictureBox()
                    {
                        Name = pictureboxname,

                        ImageLocation = link,

                        Tag = this.Form
                    };
                    // Same handoff as the file branch: with a tab-control parent, the picture is
                    // given to DrawFullscreenImageOnTabControl along with link and the method
                    // ends.
                    if (Tabparent != null)
                    {
                        var x = ((Form)parent).DrawFullscreenImageOnTabControl(Tabparent, pictureBox, link);
                        return;
                    }
                    if (((Form)parent).BackColor != null)
                    {
                        pictureBox.BackColor = ((Form)parent).BackColor;
                    }
                    else
                    {
                        ((Form)parent).BackColor = Color.Black;
                        if (((Form)parent).BackColor != null)
                        {
                            pictureBox.BackColor = ((Form)parent).BackColor;
                        }
                    }
                    ((Form)parent).Controls.Add(pictureBox);
                }

            }

        }


        /// <summary>
        /// Displays a video under a selected panel on the UI.
        /// </summary>
        public async void DrawVideo(string componentName, 
            int parentId,
            string componentType,
            int applicationId)
        {
            // Every step of the video setup is wrapped so that any exception, including a failed
            // lookup or cast, is only written to debug output.
            try
            {
                // drawVideoInteger first holds the variable name built from StringC3 of the 6016
                // line. A few lines below it is replaced by that variable's string value, which
                // becomes the player URL.
                var drawVideoInteger = SharedDataStructures.ProjectId + "." +
                   SharedDataStructures.Procedurelines.SingleOrDefault(x =>
                   x.ProcedureID == -1 &&
                   x.CommandID == 6016 &&
                   x.ObjectID == parentId).StringC3;
                // The parent name comes from the 6003 line, as in the other drawers.
                var drawVideoParent = SharedDataStructures.ProjectId + "." +
                       SharedDataStructures.Procedurelines.SingleOrDefault(x =>
                       x.ProcedureID == -1 && (x.CommandID == 6003 &&
                       x.ObjectID == parentId)).StringC1;

                var publishedapId = SharedDataStructures.publishedApID;

                // The presence check matches on name and publishedApID only. The value read
                // afterwards also requires VariableTypeInteger 5, so a variable with that name but
                // a different type passes the check and then fails the second lookup.
                if (SharedDataStructures.AppVariablesList.SingleOrDefault(o => o.VariableName == drawVideoInteger && o.AppID == publishedapId) != null)
                {
                    drawVideoInteger = SharedDataStructures.AppVariablesList.SingleOrDefault(o => o.VariableName == drawVideoInteger && o.VariableTypeInteger == 5 &&
                    o.AppID == publishedapId).StringValue;

                    var fileInfo = new FileInfo(drawVideoInteger);
                     
                    // The player goes onto the "Form1" form nested inside the registered parent
                    // control.
                    var parent = SharedDataStructures.Panelcontrols
                    .SingleOrDefault(x => x.Tag.ToString() == drawVideoParent
                    && Convert.ToInt32(x.AccessibleName) == applicationId).Controls.Find("Form1", true).SingleOrDefault(x => x is Form);
                    if (parent != null)
                    {
                        Debug.WriteLine("PlayVideo");
                        // Every player drawn here gets the fixed name "VideoPlayer1", whatever
                        // componentName was passed.
                        VideoPlayer vedioPlayer = new VideoPlayer()
                        {
                            URL =  drawVideoInteger,
                            Name = "VideoPlayer1"
                        };
                        // video is the registered parent control itself. The player copies its
                        // location and size, and the control turns white. Its Tag becomes the host
                        // Form, so later lookups that match this control by Tag text compare
                        // against the host Form's text instead of the parent name.
                        var video = SharedDataStructures.Panelcontrols.Find(x => x.Tag.ToString() == drawVideoParent &&
                   Convert.ToInt32(x.AccessibleName) == applicationId);
                        if (video != null)
                        {
                            vedioPlayer.Location = video.Location;
                            vedioPlayer.Size = video.Size;
                            video.BackColor = Color.White;
                            video.Tag = this.Form;
                             
                            // When this runs off the UI thread, the add is marshalled to the
                            // form's thread through Invoke.
                            if (((Form)parent).InvokeRequired)
                            {
                                ((Form)parent).Invoke(new Action(() => ((Form)parent).Controls.Add(vedioPlayer)));
                            }
                            else
                            {
                                ((Form)parent).Controls.Add(vedioPlayer);
                            }

                         }
                    }
                }
            }
            catch(Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }
     
        /// <summary>
        /// Configures a textbox that must already be registered in DrawnControls under
        /// componentName, type "Textbox" and applicationId. It makes the box read-only, fills its
        /// text from up to two variables and stores a number in the entry's Double4. It then moves
        /// the box into the registered panel of its parent project.
        /// </summary>
        public void DrawTextbox(string componentName, int applicationId, int parentId)
        {
            // The two possible text variables are named by StringC5 of the 7006 line and of the
            // 7004 line.
            var variableName5 = SharedDataStructures.ProjectId + "." +
                  SharedDataStructures.Procedurelines.SingleOrDefault(x =>
                  x.ProcedureID == -1 &&
                  x.CommandID == 7006 &&
                  x.ObjectID == parentId).StringC5;

            var variableName6 = SharedDataStructures.ProjectId + "." +
                  SharedDataStructures.Procedurelines.SingleOrDefault(x =>
                  x.ProcedureID == -1 &&
                  x.CommandID == 7004 &&
                  x.ObjectID == parentId).StringC5;

            ((TextBox)SharedDataStructures.DrawnControls[
                 SharedDataStructures.DrawnControls.FindIndex(x =>
                 x.ComponentName == componentName && x.ComponentType == "Textbox" && x.AppID == applicationId)].Component).ReadOnly = true;
            // The "Int.-1" comparison matches only when ProjectId is "Int" and StringC5 is "-1".
            // The composed name is never null, so in practice only that case skips this block.
            if (variableName5 != null && variableName5 != "" && variableName5 != "Int.-1")
            {
                var variableValue = String.Empty;
                // The variable is looked up for the current application first and falls back to
                // publishedApID when the current application has none.
                if (SharedDataStructures.AppVariablesList.SingleOrDefault(x => x.VariableName == variableName5
                && x.AppID == applicationId) != null)
                {
                    variableValue = SharedDataStructures.AppVariablesList.SingleOrDefault(x => x.VariableName == variableName5
                        && x.AppID == applicationId).StringValue;
                }
                else
                {
                    variableValue = SharedDataStructures.AppVariablesList.SingleOrDefault(x => x.VariableName == variableName5
                        && x.AppID == SharedDataStructures.publishedApID).StringValue;
                }
               
                ((TextBox)SharedDataStructures.DrawnControls[
                  SharedDataStructures.DrawnControls.FindIndex(x =>
                  x.ComponentName == componentName && x.ComponentType == "Textbox" && x.AppID == applicationId)].Component).Text =
                  variableValue;
            }
            // The 7004 variable is applied after the 7006 one, so when both are set the box ends
            // up showing this value.
            if (variableName6 != null && variableName6 != "" && variableName6 != "Int.-1")
            {
                var variableValue = String.Empty;
                if (SharedDataStructures.AppVariablesList.SingleOrDefault(x => x.VariableName == variableName6
                && x.AppID == applicationId) != null)
                {
                    variableValue = SharedDataStructures.AppVariablesList.SingleOrDefault(x => x.VariableName == variableName6
                        && x.AppID == applicationId).StringValue;
                }
                else
                {
                    variableValue = SharedDataStructures.AppVariablesList.SingleOrDefault(x => x.VariableName == variableName6
                        && x.AppID == SharedDataStructures.publishedApID).StringValue;
                }

                ((TextBox)SharedDataStructures.DrawnControls[
                  SharedDataStructures.DrawnControls.FindIndex(x =>
                  x.ComponentName == componentName && x.ComponentType == "Textbox" && x.AppID == applicationId)].Component).ReadOnly = true;

                ((TextBox)SharedDataStructures.DrawnControls[
                  SharedDataStructures.DrawnControls.FindIndex(x =>
                  x.ComponentName == componentName && x.ComponentType == "Textbox" && x.AppID == applicationId)].Component).Text =
                  variableValue;
            }

            var integer4 = SharedDataStructures.ProjectId + "." +
                  SharedDataStructures.Procedurelines.SingleOrDefault(x =>
                  x.ProcedureID == -1 &&
                  x.CommandID == 7005 &&
                  x.ObjectID == parentId).StringC5;
            // Double4 on the DrawnControls entry receives the DoubleValue of the type-5 variable
            // named by StringC5 of the 7005 line, read for publishedApID.
            if (integer4 != "Int.-1")
            {
                SharedDataStructures.DrawnControls[
                                           SharedDataStructures.DrawnControls.FindIndex(
                                               x => x.ComponentName == componentName &&
                                               x.ComponentType == "Textbox" &&
                                               x.AppID == applicationId)].Double4 =
                                               SharedDataStructures
                                                   .AppVariablesList.SingleOrDefault(x => x.VariableName == integer4 &&
                                                   x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID).DoubleValue;
            }

            // The parent panel's name is the Name of the project whose PublishedId equals the
            // entry's ParentAccessName. Find returns the first such project, and that project must
            // exist.
            var parent = SharedDataStructures.Projects.Find(x => x.PublishedId == SharedDataStructures.DrawnControls[
                                SharedDataStructures.DrawnControls.FindIndex(
                                    x => x.ComponentName == componentName &&
                                    x.ComponentType == "Textbox" &&
                                    x.AppID == applicationId)].ParentAccessName).Name;
            // Setting Parent moves the textbox into the registered control whose Tag text is that
            // project name and whose AccessibleName parses to applicationId.
            if (parent != null)
            {
                ((TextBox)SharedDataStructures.DrawnControls[
                      SharedDataStructures.DrawnControls.FindIndex(x =>
                      x.ComponentName == componentName && x.ComponentType == "Textbox" && x.AppID == applicationId)].Component).Parent =
                      SharedDataStructures
                      .Panelcontrols[SharedDataStructures.Panelcontrols.FindIndex(x =>
                      x.Tag.ToString() == parent && Convert.ToInt32(x.AccessibleName) == applicationId)];
            }
        }
        /// <summary>
        /// A null timer is ignored. Otherwise the timer always ends up enabled with the given
        /// interval, whatever running says. The standard WinForms Timer rejects intervals below 1,
        /// so a stored value of 0 throws here.
        /// </summary>
        public void CreateTimers(int interval, System.Windows.Forms.Timer? component, bool running)
        {
            if (component == null)
            {
                return;
            }
            component.Interval = interval;
            component.Enabled = true;

        }
        /// <summary>
        /// Creates a MetroTabControl named value and registers it in Panelcontrols and
        /// DrawnControls, so later panels and browsers can find it as a parent. Its container is
        /// chosen from DrawnControls by the parent name taken from the 6003 line.
        /// </summary>
        public async void DrawTabcontrol
            (
            string componentName, string value,
            int applicationId, int parentId)
        {

            var integer3 = SharedDataStructures.ProjectId + "." +
                       SharedDataStructures.Procedurelines.SingleOrDefault(x => x.ProcedureID == -1 &&
                       x.CommandID == 6003 &&
                       x.ObjectID == parentId).StringC1;




            // A tab control is drawn at most once per application: any DrawnControls entry already
            // named value for this application ends the call, whatever its type.
            if (SharedDataStructures.DrawnControls.FindIndex(x => x.ComponentName == value && x.AppID == applicationId) != -1)
            {
                return;
            }

            MetroFramework.Controls.MetroTabControl? parent = null;
            Control? parent2 = null;
            // && binds tighter than ||, so this reads as two alternatives. The first is that the
            // first entry whose ParentComponentName is the parent name is a "Panel". The second is
            // that the entry named after the parent is itself a "MetroTabControl". Either way the
            // registered parent is cast to MetroTabControl and the new control goes into a new
            // page of it.
            if (SharedDataStructures.DrawnControls.FindIndex(x => x.ParentComponentName == integer3 && x.AppID == applicationId) != -1
                && SharedDataStructures.DrawnControls[SharedDataStructures.DrawnControls.FindIndex(x =>
                           x.ParentComponentName == integer3 && x.AppID == applicationId)].ComponentType == "Panel" ||
                           (SharedDataStructures.DrawnControls.FindIndex(x => x.ComponentName == integer3 && x.AppID == applicationId) != -1) &&
                           (SharedDataStructures.DrawnControls[SharedDataStructures.DrawnControls.FindIndex(x =>
                           x.ComponentName == integer3 && x.AppID == applicationId)].ComponentType == "MetroTabControl"))
            {
                parent = (MetroFramework.Controls.MetroTabControl)SharedDataStructures.Panelcontrols
                .SingleOrDefault(x => x.Tag.ToString() == integer3 && Convert.ToInt32(x.AccessibleName) == applicationId);
            }
            else if (SharedDataStructures.DrawnControls.FindIndex(x => x.ComponentName == integer3 && x.AppID == applicationId) != -1 &&
                SharedDataStructures.DrawnControls[SharedDataStructures.DrawnControls.FindIndex(x =>
                           x.ComponentName == integer3 && x.AppID == applicationId)].ComponentType == "Panel")
            {
                parent2 = SharedDataStructures.Panelcontrols
               .SingleOrDefault(x => x.Tag.ToString() == integer3 && Convert.ToInt32(x.AccessibleName) == applicationId);
            }
            else
            {
                // In every other case the tab control goes onto the "Form1" form nested inside the
                // registered parent control.
                parent2 = SharedDataStructures.Panelcontrols
               .SingleOrDefault(x => x.Tag.ToString() == integer3 && Convert.ToInt32(x.AccessibleName) == applicationId).Controls.Find("Form1", true).SingleOrDefault(x => x is Form);
            }
            // The container branch is checked first. Only one of parent and parent2 is ever set,
            // so exactly one branch runs, or none when the chosen lookup found nothing.
            if (parent2 != null)
            {

                MetroFramework.Controls.MetroTabControl tabControl = new MetroFramework.Controls.MetroTabControl
                {
                    Name = value,
                    AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink,
                    UseStyleColors = false,
                    Tag = value
                };

                // The control is brought to the front of its container. Its DrawnControls entry
                // records the container's Name as ParentAccessName.
                parent2.Controls.Add(tabControl);
                tabControl.BringToFront();
                SharedDataStructures.Panelcontrols.Add(tabControl);

                SharedDataStructures.DrawnControls.Add(new ControlComponent
                {
                    ComponentName = value,
                    ComponentType = componentName,
                    ParentAccessName = parent2.Name,
                    AppID = applicationId
                });
            }
            else if (parent != null)
            {
                // Under a tab-control parent, the new tab control sits inside a new tab page whose
                // text is value.
                MetroFramework.Controls.MetroTabControl tabControl = new MetroFramework.Controls.MetroTabControl
                {
                    Name = value,
                    AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink,
                    UseStyleColors = false,
                    Tag = value
                };
                TabPage tabPage = new TabPage(value);
                tabPage.Controls.Add(tabControl);
                parent.TabPages.Add(tabPage);
                SharedDataStructures.Panelcontrols.Add(tabControl);

                SharedDataStructures.DrawnControls.Add(new ControlComponent
                {
                    ComponentName = value,
                    ComponentType = componentName,
                    ParentAccessName = parent.Name,
                    AppID = applicationId
                });
            }
        }
        /// <summary>
        /// Draws a panel named value or re-parents the panel registered under that name, depending
        /// on whether SharedDataStructures.Panels already contains value. A newly created panel is
        /// also coloured from the 6002 line. The parent is found by Name among Panelcontrols. The
        /// host Form as parent gets its own placement rules, and a MetroTabControl parent places
        /// the panel into its last tab page.
        /// </summary>
        public async void DrawPanel
          (string value, int parentId,
          string componentType, int applicationId)
        {

            // The parent name comes from StringC1 of the 6003 line. The PublishedId of the
            // projects named after the parent and after value are stored on new panels as
            // AccessibleDescription and AccessibleName.
            var parent = SharedDataStructures.ProjectId + "." + SharedDataStructures.Procedurelines.SingleOrDefault(x =>
            x.ProcedureID == -1 && (x.CommandID == 6003 &&
            x.ObjectID == parentId)).StringC1;

            var Parentaccessname = SharedDataStructures.Projects.SingleOrDefault(x => x.Name == parent.ToString()).PublishedId;
            var accessName = SharedDataStructures.Projects.SingleOrDefault(x => x.Name == value.ToString()).PublishedId;



                // Both lookups find the same registered control by Name and application id.
                // tabControl is null unless that control is a MetroTabControl, while parentControl
                // keeps it as a plain Control.
                MetroFramework.Controls.MetroTabControl? tabControl = SharedDataStructures.Panelcontrols.SingleOrDefault(x => x.Name == parent
                && Convert.ToInt32(x.AccessibleName) == applicationId) as MetroFramework.Controls.MetroTabControl;

                Control? parentControl = SharedDataStructures.Panelcontrols.SingleOrDefault(x => x.Name == parent
                 && Convert.ToInt32(x.AccessibleName) == applicationId);

                
                    // A value not in Panels gets a new Panel, registered in Panelcontrols. A value
                    // already in Panels reuses the registered panel and only changes where it
                    // sits.
                    if (!SharedDataStructures.Panels.Contains(value))
                    {
                        if ((Control)parentControl != this.Form)
                        {
                            // AccessibleName holds the panel's own project PublishedId, which is
                            // the number the Convert.ToInt32(AccessibleName) lookups compare with
                            // application ids.
                            Panel panel = new Panel()
                            {

                                Name = value,
                                AccessibleName = accessName.ToString(),
                                AccessibleDescription = Parentaccessname.ToString(),
                                AccessibleRole = AccessibleRole.ScrollBar,

                            };
                            SharedDataStructures.Panelcontrols.Add(panel);
                            // A tab control with no pages first gets a "Publishcontrol" page, so
                            // that indexing TabCount - 1 below always points at an existing page.
                            if (tabControl != null && tabControl.TabPages.Count == 0)
                            {
                                TabPage tabPage = new TabPage("Publishcontrol")
                                {
                                    Name = "Publishcontrol",
                                   
                                };
                                tabControl.TabPages.Add(tabPage);

                            }
                            if (tabControl == null)
                            {
                                if (parentControl != null)
                                {
                                    parentControl.Controls.Add(panel);

                                    panel.BringToFront();
                                }
                            }
                            else
                            {
                                // The panel goes into the tab control's last page and is brought
                                // to the front there.
                                tabControl.TabPages[tabControl.TabCount - 1].Controls.Add(panel);

                                panel.BringToFront();
                            }
                        }
                        else
                        {
                            // Under the host Form, the new panel is named from the first two
                            // dot-separated parts of value, so "P.Main.Sub" becomes "P.Main".
                            // value must contain at least one dot for array[1] to exist.
                            if (tabControl == null)
                            {
                                if (parentControl != null)
                                {

                                    var array = value.Split('.');
                                    var panelName = array[0] + "." + array[1];
                                    Panel panel = new Panel()
                                    {
                                        Name = panelName,
                                        AccessibleName = accessName.ToString(),
                                        AccessibleDescription = Parentaccessname.ToString(),
                                        AccessibleRole = AccessibleRole.ScrollBar,
                                    };
                                    SharedDataStructures.Panelcontrols.Add(panel);
                                    
                                    parentControl.Controls.Add(panel);
                                   
                                    panel.BringToFront();

                                }
                            }
                            else
                            {
                                var array = value.Split('.');
                                var panelName = array[0] + "." + array[1];
                                Panel panel = new Panel()
                                {
                                    Name = panelName,
                                    AccessibleName = accessName.ToString(),
                                    AccessibleDescription = Parentaccessname.ToString(),
                                    AccessibleRole = AccessibleRole.ScrollBar,
                                };
                                SharedDataStructures.Panelcontrols.Add(panel);
                                
                                // Here the panel is added to the tab control's own Controls
                                // collection rather than to one of its pages.
                                tabControl.Controls.Add(panel);

                                 
                                panel.BringToFront();

                            }
                        }
                    }
                    else
                    {
                        // For a panel that already exists, its DrawnControls entry, matched by
                        // value, componentType and applicationId, gets the new parent name before
                        // the panel is moved.
                        SharedDataStructures.DrawnControls.Find(x => x.ComponentName == value && x.ComponentType == componentType
                        && x.AppID == applicationId).ParentAccessName = parent;

                        var panel = SharedDataStructures.Panelcontrols.SingleOrDefault(x => x.Name == value
                        && Convert.ToInt32(x.AccessibleName) == applicationId);

                        if ((Control)parentControl != this.Form)
                        {
                            if (tabControl == null)
                            {
                                if (parentControl != null)
                                {
                                    parentControl.Controls.Add(panel);
                                    panel.BringToFront();
                                }
                            }
                            else
                            {
                                 
                                // Under a non-host tab control, the panel moves into the last page
                                // and that page is selected so the panel becomes visible.
                                tabControl.TabPages[tabControl.TabCount-1].Controls.Add(panel);

                                tabControl.SelectedIndex= tabControl.TabCount-1;
                                panel.BringToFront();
                            }
                        }
                        else
                        {

                            if (tabControl == null)
                            {
                                if (parentControl != null)
                                {
                                    parentControl.Controls.Add(panel);
                                    panel.BringToFront();

                                }
                            }
                            else
                            {

                                // Under the host Form with a tab-control parent, the reused panel
                                // is added to the tab control's Controls directly, matching the
                                // creation path.
                                tabControl.Controls.Add(panel);
                                panel.BringToFront();

                            }
                        }
                    }

                // Only panels that were not yet in Panels are coloured. The panel is found by its
                // full name value among the registered controls.
                if (!SharedDataStructures.Panels.Contains(value))
                {
                    var panel = SharedDataStructures.Panelcontrols.SingleOrDefault(x => x.Name == value
                        && Convert.ToInt32(x.AccessibleName) == applicationId);

                    Color colour;
                    // String2 of the 6002 line uses the same colour rule as the font colours:
                    // above 25 it is an ARGB integer, otherwise an index into the KnownColor
                    // names.
                    if (Convert.ToInt32(SharedDataStructures.Procedurelines.SingleOrDefault(x =>
                    x.ProcedureID == -1 && x.CommandID == 6002
                    && x.ObjectID == parentId).String2) > 25)
                    {
                        colour = Color.FromArgb(Convert.ToInt32(SharedDataStructures.Procedurelines.SingleOrDefault(x =>
                        x.ProcedureID == -1 && x.CommandID == 6002
                        && x.ObjectID == parentId).String2));
                    }
                    else
                    {
                        var colorname = Enum.GetNames(typeof(KnownColor))[Convert.ToInt32(SharedDataStructures.Procedurelines.SingleOrDefault(x =>
                        x.ProcedureID == -1 && x.CommandID == 6002
                        && x.ObjectID == parentId).String2)];
                        var color = Color.FromName(colorname);
                        colour = color;
                    }
                    
                    panel.ForeColor = colour;



                    // The background follows the panel's container, or ControlLight when the panel
                    // has not been placed in any container.
                    panel.BackColor = panel.Parent == null ? Color.FromKnownColor
                        (KnownColor.ControlLight) : panel.Parent.BackColor;

                }
        }
        /// <summary>
        /// Adds an image page to a registered MetroTabControl. The image sits in a page of an inner
        /// header-less TabControl held by a "Fullscreen" page, which is created on first use. The
        /// image is read from a file path when the URL does not contain "http"; otherwise it is
        /// loaded by URL once for each listed extension found in it. Pages are named from taskmenu
        /// and SharedDataStructures.addedTaskMenuCount, which is only read here.
        /// </summary>
        public async void DrawTaskMenuImages(MetroFramework.Controls.MetroTabControl tabControl,
        string imageURL, string taskmenu, string applicationId)
        {
            // The test is a case-sensitive substring search anywhere in the string, so a local
            // path containing "http" takes the URL branch.
            if (!imageURL.Contains("http"))
            {
                try
                {
                    // The outer tab control is the registered one whose Tag text matches the given
                    // tabControl's Tag and whose AccessibleName parses to the same number as
                    // applicationId.
                    var parent = (MetroFramework.Controls.MetroTabControl)SharedDataStructures.Panelcontrols
                                     .SingleOrDefault(x => x.Tag.ToString() == tabControl.Tag.ToString() && Convert.ToInt32(x.AccessibleName) == Convert.ToInt32(applicationId));

                    PictureBox pictureBox = new PictureBox()
                    {
                        Margin = new Padding(20, 200, 20, 20),
                        Name = taskmenu,
                        Image = Image.FromFile(imageURL.Replace("file:///", "")),
                        Dock = DockStyle.Left,

                        Tag = this.Form,
                        SizeMode = PictureBoxSizeMode.Zoom,
                        BackColor = Color.Red
                    };
                    TabControl? parentTabcontrol = null;
                    // When a page tagged "Fullscreen" already exists, its nested control named
                    // "TabControl" is reused as the inner container.
                    if (parent.TabPages.Find(x => x.Tag != null && x.Tag.ToString() == "Fullscreen") != null)
                    {
                        var tabPage2 = parent.TabPages.Find(x => x.Tag != null && x.Tag.ToString() == "Fullscreen");
                        TabControl newTabControl = tabPage2.Controls.Find("TabControl", true).SingleOrDefault(x => x is TabControl) as TabControl;
                        parentTabcontrol = newTabControl;
                    }

                    if (parentTabcontrol == null)
                    {
                        // A fixed tab size with an ItemSize height of 1 shrinks the inner
                        // control's header strip to a single pixel, so its pages switch without
                        // visible tabs.
                        TabControl newTabControl = new TabControl
                        {

                            Visible = true,
                            Name = "TabControl",
                            Location = new Point(0, 0),
                            Size = new Size(tabControl.Size.Width, tabControl.Size.Height),
                            ItemSize = new Size(0, 1),
                            SizeMode = TabSizeMode.Fixed,

                            TabIndex = parent.TabPages.Count,
                        };
                        TabPage tabPage2 = new TabPage()
                        {

                            Visible = true,
                            Tag = "Fullscreen",
                            Name = "fullscreen",
                            Margin = new Padding(0),
                            ForeColor = Color.Black,
                            Padding = new Padding(0),
                            Size = new Size(tabControl.Size.Width, tabControl.Size.Height),
                            Dock = DockStyle.Fill,
                            AutoSize = true,
                            BackColor = tabControl.BackColor,
                        };
                        // A WinForms control has one parent, so adding the page to the outer tab
                        // control moves it out of newTabControl. The inner control is then placed
                        // inside that page, leaving outer control > "Fullscreen" page > inner
                        // TabControl.
                        newTabControl.TabPages.Add(tabPage2);
                        parent.TabPages.Add(tabPage2);
                        tabPage2.Controls.Add(newTabControl);

                        parentTabcontrol = newTabControl;
                    }

                    // With taskmenu "Menu" and a counter of 2, the page is named "Menu.cs.2" and
                    // tagged "Menu.Tag.cs.2". It copies the outer control's background.
                    TabPage tabPage = new TabPage()
                    {

                        Visible = true,
                        Tag = taskmenu + ".Tag.cs." + SharedDataStructures.addedTaskMenuCount,
                        Name = taskmenu + ".cs." + SharedDataStructures.addedTaskMenuCount,
                        Margin = new Padding(0),
                        ForeColor = Color.Black,
                        Padding = new Padding(0),


                        Size = new Size(tabControl.Size.Width, tabControl.Size.Height),
                        Dock = DockStyle.Fill,
                        AutoSize = true,

                        BackColor = parent.BackColor,
                    };
                    tabPage.Controls.Add(pictureBox);

                    // The image page goes into the inner header-less tab control.
                    parentTabcontrol.TabPages.Add(tabPage);

                    // This overload creates a separate empty page on the outer control with the
                    // image page's name as key and its tag text as caption.
                    parent.TabPages.Add(tabPage.Name, tabPage.Tag.ToString());
                    // Unless the outer control's Text is "Form1", the page tagged "Form1.Tag.cs.0"
                    // is removed from it.
                    if (parent.Text != "Form1")
                        parent.TabPages.Remove(parent.TabPages.Find(x => x.Tag != null && x.Tag.ToString() == "Form1.Tag.cs.0"));

                }
                catch (Exception ex)
                {
                    // Failures in the file branch are reported through the host Form's handleDebug
                    // with message and stack trace, and are dropped when no Form is set.
                    if (this.Form != null)
                    {
                        this.Form.handleDebug(ex.Message + ": " + ex.StackTrace);
                    }
                }
            }
            else
            {
                // Each listed extension that occurs anywhere in the URL adds its own picture page.
                // A URL containing both "png" and "jpg", say in a folder name and the file name,
                // therefore adds two pages, and one with none of them adds nothing. This branch
                // has no exception handler.
                var extensions = "jpg,jpeg,png,bmp,gif";

                var split = extensions.Split(',');
                foreach (var extension in split)
                {
                    if (imageURL.ToString().Contains(extension))
                    {
                        var parent = (MetroFramework.Controls.MetroTabControl)SharedDataStructures.Panelcontrols
                                     .SingleOrDefault(x => x.Tag.ToString() == tabControl.Tag.ToString() && Convert.ToInt32(x.AccessibleName) == Convert.ToInt32(applicationId));


                        // The picture box loads the image from the URL through ImageLocation
                        // rather than reading it here. It uses a 20-pixel margin on every side,
                        // where the file branch uses a top margin of 200.
                        PictureBox pictureBox = new PictureBox()
                        {
                            Margin = new Padding(20, 20, 20, 20),
                            Name = taskmenu,
                            ImageLocation = imageURL,

                            Dock = DockStyle.Left,

                            Tag = this.Form,
                            SizeMode = PictureBoxSizeMode.Zoom,
                            BackColor = Color.Red
                        };

                        TabControl? parentTabcontrol = null;
                        // The inner container is found or created exactly as in the file branch,
                        // through the "Fullscreen" page and its nested "TabControl".
                        if (parent.TabPages.Find(x => x.Tag != null && x.Tag.ToString() == "Fullscreen") != null)
                        {
                            var tabPage2 = parent.TabPages.Find(x => x.Tag != null && x.Tag.ToString() == "Fullscreen");
                            TabControl newTabControl = tabPage2.Controls.Find("TabControl", true).SingleOrDefault(x => x is TabControl) as TabControl;
                            parentTabcontrol = newTabControl;

                        }
                        if (parentTabcontrol == null)
                        {
                            TabControl newTabControl = new TabControl
                            {
                                Visible = true,
                                Name = "TabControl",
                                Location = new Point(0, 0),
                                Size = new Size(tabControl.Size.Width, tabControl.Size.Height),
                                ItemSize = new Size(0, 1),
                                SizeMode = TabSizeMode.Fixed,
                                 
                                TabIndex = parent.TabPages.Count,
                            };
                            TabPage tabPage2 = new TabPage()
                            {

                                Visible = true,
                                Tag = "Fullscreen",
                                Name = "fullscreen",
                                Margin = new Padding(0),
                                ForeColor = Color.Black,
                                Padding = new Padding(0),
                                Size = new Size(tabControl.Size.Width, tabControl.Size.Height),
                                Dock = DockStyle.Fill,
                                AutoSize = true,
                                BackColor = tabControl.BackColor,
                            };
                            // As in the file branch, this moves the "Fullscreen" page into the
                            // outer control and then nests the inner tab control inside it.
                            newTabControl.TabPages.Add(tabPage2);
                            parent.TabPages.Add(tabPage2);
                            tabPage2.Controls.Add(newTabControl);

                            parentTabcontrol = newTabControl;
                        }

                        // The page name and tag use the same counter value, so each matching
                        // extension in a single call produces pages with identical names.
                        TabPage tabPage = new TabPage()
                        {

                            Visible = true,
                            Tag = taskmenu + ".Tag.cs." + SharedDataStructures.addedTaskMenuCount,
                            Name = taskmenu + ".cs." + SharedDataStructures.addedTaskMenuCount,
                            Margin = new Padding(0),
                            ForeColor = Color.Black,
                            Padding = new Padding(0),


                            Size = new Size(tabControl.Size.Width, tabControl.Size.Height),
                            Dock = DockStyle.Fill,
                            AutoSize = true,

                            BackColor = parent.BackColor,
                        };
                        tabPage.Controls.Add(pictureBox);
                        parentTabcontrol.TabPages.Add(tabPage);
                        parent.TabPages.Add(tabPage.Name, tabPage.Tag.ToString());
                         
                        // As in the file branch, the "Form1.Tag.cs.0" page is removed whenever the
                        // outer control's Text is not "Form1".
                        if (parent.Text != "Form1")
                            parent.TabPages.Remove(parent.TabPages.Find(x => x.Tag != null && x.Tag.ToString() == "Form1.Tag.cs.0"));

                    }
                }
            }
        }
    }
}
