/*
 * Creates tab-control hosts for web pages, applies later property changes to them, and replaces
 * the WebView2 right-click menu with save commands. drawWebBrowser picks a parent container from
 * shared application state, places and styles a MetroTabControl, and adds it to
 * DrawWebBrowserTabControlListBox. Clicking a tab control makes its application the published one,
 * and a right-click removes the tab under the pointer. The context-menu items write the chosen URL
 * and its detected type into shared fields, then either queue the file-manager procedure or store
 * the file directly. GetFileTypeFromUrlAsync and its blocking twin find a file type by reading
 * Content-Type headers, and GetSubType reduces that header to its subtype.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Folio.SharedDataStructure;
using System.IO;
using Folio.Win.CustomControls;
using System.Drawing;
using System.Data.SQLite;
using System.Threading;
using System.Threading.Tasks;
using Svg;
using System.Drawing.Drawing2D;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using MetroFramework.Controls;
using System.Net.Http;
using QRCoder;
using Microsoft.Web.WebView2.WinForms;
using Microsoft.Web.WebView2.Core;

namespace Folio.Win
{
    public partial class DrawControls
    {

        /// <summary>
        /// Because this is async void, callers cannot await it, and the control is parented and
        /// registered only after the WebView2 environment step finishes. double1 to double4 give
        /// left, top, width and height. integer5 selects the parent kind, integer6 the enabled
        /// state and integer7 the visibility.
        /// </summary>
        public async void drawWebBrowser(int CommandID, int ApplicationID, int ProcedureID, int Id, SQLiteConnection localConnection, string objectName, int integer1, int integer2, int integer3, int integer4, int integer5, int integer6, int integer7, string string1, string string2, string string4, double double1, double double2, double double3, double double4, string parent, int ParentID)
        {

            var drawLeft = 0;
            var drawTop = 0;
            var drawHeight = 0;
            var drawWidth = 0;
            var drawParent = "";
            var drawVisibility = "";
            var pType = 0;

            string MapName = ""; 

            // Convert.ToInt32 on a double rounds halves to the nearest even number, so 12.5
            // becomes 12 and 13.5 becomes 14.
            drawLeft = Convert.ToInt32(double1);
            drawTop = Convert.ToInt32(double2);
            drawWidth = Convert.ToInt32(double3);
            drawHeight = Convert.ToInt32(double4);
            drawParent = parent;
            MapName = objectName;
            SharedDataStructures.drawimageVisibility = string4;
            pType = integer5;

            if (ParentID > 0)
            {
                // For a positive ParentID, the parent name is looked up among the published
                // application's procedure lines: the entry with ProcedureID -1, CommandID 6003 and
                // a matching ObjectID. If no entry matches, FirstOrDefault gives null and reading
                // objectNameResolved throws.
                drawParent = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 6003
                                 && x.ObjectID == ParentID).objectNameResolved;

                Console.WriteLine(drawParent);
            }

            MetroTabControl tabControl1 = new MetroTabControl();
            // The Selected handler is attached before the control has a parent, so it is in place
            // whichever branch below supplies one.
            tabControl1.Selected += TabControl1_SelectedIndexChanged;

            //base folder for the user data folder
            if (!Directory.Exists(cacheFolderPath))
            {
                Directory.CreateDirectory(cacheFolderPath);
            }

            // All three constructor arguments are null: browser arguments, language and target
            // browser version. The environment therefore uses WebView2 defaults, with
            // cacheFolderPath as its user data folder.
            var options = new CoreWebView2EnvironmentOptions(null, null, null);
            // Without WebView2's engine (its WebView2Loader.dll; none under Mono) the tab control is drawn all the same.
            try { var environment = await CoreWebView2Environment.CreateAsync(null, cacheFolderPath, options); } catch (DllNotFoundException) { }

            // A parent of "Main Form", an empty parent or pType 2 places the control at the top
            // level of the coding or app panel. pType 1 uses a registered image container. Any
            // other value looks for a panel whose Tag equals the parent name.
            if (drawParent.Equals("Main Form") || drawParent.Equals("") || pType == 2)
            {
                //this is for Coding Panel

                if (SharedDataStructures.ifCoding == 1)
                {

                    // NewPanel is the fallback parent. Any child Panel described as "App Apps"
                    // replaces it, and since the loop does not break, the last such panel wins.
                    tabControl1.Parent = NewPanel;

                    foreach (var p in NewPanel.Controls.OfType<System.Windows.Forms.Panel>())
                    {
                        if (p.AccessibleDescription == "App Apps")
                        {
                            tabControl1.Parent = p;
                        }
                    }

                }
                else
                {
                    if (SharedDataStructures.appName == "Desktop")
                    {

                        // In the "Desktop" app, the control sits directly on LoginPanel.
                        tabControl1.Parent = LoginPanel;

                    }
                    else
                    {

                        // NewPanel2 is searched for the panel whose Tag text equals the published
                        // application ID. A null result would throw when the next line reads
                        // AccessibleName.
                        var result = NewPanel2.FirstOrDefault(x => x.Tag.ToString() == SharedDataStructures.publishedApID.ToString());

                        // A panel named "DesktopAppPanel" hosts the control itself. Otherwise the
                        // control goes on a nested "App Apps" panel, and if there is none the
                        // control is left with no parent.
                        if (result.AccessibleName == "DesktopAppPanel")
                        {
                            tabControl1.Parent = result;
                        }
                        else
                        {

                            foreach (var p in result.Controls.OfType<System.Windows.Forms.Panel>())
                            {

                                if (p.AccessibleDescription == "App Apps")
                                {
                                    tabControl1.Parent = p;
                                }

                            }

                        }

                    }

                }

            }
            else if (pType == 1)
            {

                // This indexer throws KeyNotFoundException if the application ID or the parent
                // name has not been registered in DrawImageAppProcedure2.
                tabControl1.Parent = DrawImageAppProcedure2[ApplicationID][drawParent];

            }
            else
            {
                // TryGetValue and the null check below mean an unknown application or parent name
                // leaves the control unparented instead of throwing.
                if (DrawPanelAppProcedureListBox.TryGetValue(SharedDataStructures.publishedApID, out var curControlList))
                {
                    var result = curControlList.FirstOrDefault(x => x.Tag.ToString() == drawParent);

                    if (result != null)
                    {
                        tabControl1.Parent = result;
                    }
                }
            }

            // 20 and 21 are the disable and enable codes. Any other value leaves Enabled at its
            // default of true.
            if (integer6 == 20) //Disabled
            {
                tabControl1.Enabled = false;
            }
            else if (integer6 == 21) //Enabled
            {
                tabControl1.Enabled = true;
            }

            
            tabControl1.Size = new System.Drawing.Size(drawWidth, drawHeight);
            tabControl1.Location = new Point(drawLeft, drawTop);
            Console.WriteLine(integer1 + " " + integer2 + " " + integer3);
            tabControl1.Tag = MapName;

            // The same 20 and 21 codes control visibility. Any other value leaves drawVisibility
            // empty, and the test below treats that as visible.
            if (integer7 == 20) //Hidden
            {
                drawVisibility = "false";
            }
            else if (integer7 == 21) //Visible
            {
                drawVisibility = "true";
            }

            // Only "false", in any letter case, hides the control, so every other value shows it.
            if (drawVisibility.ToLower().Equals("false"))
            {
                tabControl1.Visible = false;
            }
            else
            {
                tabControl1.Visible = true;
            }

            tabControl1.BringToFront();
            // The published application ID is stored as text here, and tabControl_MouseClick
            // parses it back with Convert.ToInt32 to restore publishedApID.
            tabControl1.AccessibleName = SharedDataStructures.publishedApID.ToString();
            tabControl1.MouseClick += tabControl_MouseClick;

            // Fixed size mode makes all tab headers the same size whatever their text.
            tabControl1.SizeMode = TabSizeMode.Fixed;
            tabControl1.Style = MetroFramework.MetroColorStyle.Blue;
            
            // The list keeps the control reachable after this method returns, even when no parent
            // was found. No tab pages are added here.
            DrawWebBrowserTabControlListBox.Add(tabControl1);

        }

        /// <summary>
        /// Every click, with any button, makes the clicked control's application the published one.
        /// A right-click then removes the first tab whose header rectangle contains the pointer. A
        /// click outside every header removes nothing.
        /// </summary>
        private void tabControl_MouseClick(Object sender, MouseEventArgs e)
        {

            MetroTabControl tabControl = (MetroTabControl)sender;
            SharedDataStructures.publishedApID = Convert.ToInt32(tabControl.AccessibleName);

            if (e.Button == MouseButtons.Right)
            {
                for (int i = 0; i < tabControl.TabCount; i++)
                {
                    if (tabControl.GetTabRect(i).Contains(e.Location))
                    {
                        tabControl.TabPages.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        //WebBrowser
        public async void DrawModifyWebBrowserAsync(int commandId, int applicationId, int procedureId, int id, 
            string componentName, string BrowserName, string property, string Type, string value, int integer1, int integer2, 
            int integer3, int integer4, int integer5, int calledProcedureId, int objectId, double double1,
		    double double2, double double3, double double4, double double5, int parentId, int exceptionId)
        {

            // The property name decides which argument is forwarded. Top, Left, Visibility and
            // Enable pass integer1, Height passes double3 rounded, Width passes double4 rounded,
            // and Parent passes a resolved object name. Any other property does nothing. The
            // method never awaits, so it runs synchronously.
            switch (property)
            {

                case ModifyVariables.Top:
                    ComponentPropManager.DrawModifyVisual(parentId, commandId, Type, objectId, property, integer1);
                    break;

                case ModifyVariables.Left:
                    ComponentPropManager.DrawModifyVisual(parentId, commandId, Type, objectId, property, integer1);
                    break; 

                case ModifyVariables.Height:
                    // The rounding rounds halves to even, so a double3 of 240.6 becomes 241 and
                    // 240.5 becomes 240.
                    ComponentPropManager.DrawModifyVisual(parentId, commandId, Type, objectId, property, Convert.ToInt32(double3));
                    break;                           

                case ModifyVariables.Width:
                    ComponentPropManager.DrawModifyVisual(parentId, commandId, Type, objectId, property, Convert.ToInt32(double4));
                    break;					

                case ModifyVariables.Visibility:
                    ComponentPropManager.DrawModifyVisual(parentId, commandId, Type, objectId, property, integer1);
                    break;

                case ModifyVariables.Enable:
                    ComponentPropManager.DrawModifyVisual(parentId, commandId, Type, objectId, property, integer1);
                    break;

                case ModifyVariables.Parent:
                    string curValue = "";
                    
                    // A parentId of zero or less passes an empty name. A positive one uses the
                    // same CommandID 6003 lookup as drawWebBrowser, which throws if nothing
                    // matches.
                    if (parentId > 0)
                    {
                        curValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 6003
                             && x.ObjectID == parentId).objectNameResolved;
                        
                    }

                    ComponentPropManager.DrawModifyVisual(parentId, commandId, Type, objectId, property, curValue);
                    break;

			}

        }

        /// <summary>
        /// Copies the loaded page's title into the text of the control hosting the WebView2. Any
        /// exception from the script call is swallowed, so the text just stays unchanged.
        /// </summary>
        private async void WebView21_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
 
            WebView2 webView = sender as WebView2;
            Control tab = webView.Parent;

            try
            {
                string title = await webView.CoreWebView2.ExecuteScriptAsync("document.title");
                // ExecuteScriptAsync returns JSON, so a title of Home arrives as "Home" with
                // quotes, which Trim strips. Escapes inside the string, such as \", are not
                // decoded.
                tab.Text = title.Trim('"');  // Remove surrounding quotes
                
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Rebuilds the context menu with up to three commands. "Save to File Manager" and "Quick
        /// Save" appear when the target has a SourceUri, and "Save PDF to File Manager" appears
        /// when the link's type probes as pdf. The items are created from the webView21 field's
        /// environment, not from the sender's.
        /// </summary>
        private async void CoreWebView2_ContextMenuRequested(object? sender, CoreWebView2ContextMenuRequestedEventArgs args)
        {

            CoreWebView2 webView2 = (CoreWebView2?)sender;

            // Maps the WebView2 browser process back to its application ID, so the procedure
            // lookups in the handlers below use that application.
            if (BrowswerProcessIDDictionary.Count > 0 && BrowswerProcessIDDictionary.ContainsKey(webView2.BrowserProcessId))
            {
                SharedDataStructures.publishedApID = BrowswerProcessIDDictionary[webView2.BrowserProcessId];
            }

            IList<CoreWebView2ContextMenuItem> menuList = args.MenuItems;

            // Clearing the list removes all built-in entries, so only the custom commands inserted
            // below are shown.
            menuList.Clear();

            CoreWebView2ContextMenuItem newMenu = webView21.CoreWebView2.Environment.CreateContextMenuItem("Save to File Manager", null,
                CoreWebView2ContextMenuItemKind.Command);
            // The handler reads SourceUri from the captured args when the item is clicked. It
            // posts the async work to the current synchronization context, so the shared fields
            // are set there before the file-manager procedure is queued.
            newMenu.CustomItemSelected += delegate (object send, Object ex)
            {

                string tempSourceURL = args.ContextMenuTarget.SourceUri;

                SynchronizationContext.Current.Post(async _ =>
                {

                    tempFileURLFromWebView = tempSourceURL;

                    // A well-formed absolute URI is typed by an HTTP header probe. Any other
                    // source string is treated as inline content, typed by getSubTypeFromData.
                    IsValidUrl = Uri.IsWellFormedUriString(tempSourceURL, UriKind.Absolute);

                    if (IsValidUrl)
                    {

                        tempFileTypeFromWebView = await GetFileTypeFromUrlAsync(tempFileURLFromWebView);

                    }
                    else
                    {

                        tempFileTypeFromWebView = getSubTypeFromData(tempFileURLFromWebView);

                    }

                    // The file-manager procedure ID comes from the application's line with
                    // ProcedureID 0 and ProcedureLine 0. It is queued with zero arguments after
                    // the URL and type have been left in the shared fields.
                    var procedureId = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == 0 &&
                            x.ProcedureLine == 0).lanuchFileManager;

                    BaseCoreCtlr.CoreCtrl.queueProcedureLines2(procedureId, 0, 0);

                    return;

                }, null);

                return;

            };

            try
            {
                if (!String.IsNullOrEmpty(args.ContextMenuTarget.SourceUri)) //save even the non-image files
                {
                    menuList.Insert(menuList.Count, newMenu);
                }
            }
            catch
            {

            }

            CoreWebView2ContextMenuItem newMenu1 = webView21.CoreWebView2.Environment.CreateContextMenuItem("Save PDF to File Manager", null,
                CoreWebView2ContextMenuItemKind.Command);
            // Unlike the other two commands, this one uses the link target (LinkUri) rather than
            // the element source. It always probes the type over HTTP without checking the URI
            // first.
            newMenu1.CustomItemSelected += async delegate (object send, Object ex)
            {

                string tempLinkUri = args.ContextMenuTarget.LinkUri;

                SynchronizationContext.Current.Post(async _ =>
                {

                    tempFileURLFromWebView = tempLinkUri;

                    tempFileTypeFromWebView = await GetFileTypeFromUrlAsync(tempFileURLFromWebView);

                    var procedureId = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == 0 &&
                            x.ProcedureLine == 0).lanuchFileManager;

                    BaseCoreCtlr.CoreCtrl.queueProcedureLines2(procedureId, 0, 0);

                    return;

                }, null);

                return;

            };

            // This sends an HTTP request before the menu is shown, so the menu waits
            // for the server's response. The PDF item appears only when the link's Content-Type
            // subtype is exactly "pdf".
            CoreWebView2Deferral deferral = args.GetDeferral();
            try
            {
                // HasLinkUri short-circuits, so the header request is made only for links. The
                // surrounding try keeps a failed probe from skipping deferral.Complete further
                // down.
                if (args.ContextMenuTarget.HasLinkUri && await GetFileTypeFromUrlAsync(args.ContextMenuTarget.LinkUri) == "pdf")
                {
                    menuList.Insert(menuList.Count, newMenu1);
                }
            }
            catch
            {

            }

            CoreWebView2ContextMenuItem newMenu2 = webView21.CoreWebView2.Environment.CreateContextMenuItem("Quick Save", null,
                CoreWebView2ContextMenuItemKind.Command);
            newMenu2.CustomItemSelected += delegate (object send, Object ex)
            {

                string tempSourceURL = args.ContextMenuTarget.SourceUri;
                // The name "file_" followed by the local time as yyyyMMdd_HHmmss is used only for
                // inline sources. URL sources replace it with the last path segment, so a path
                // /a/b/photo.jpg gives photo.jpg, and a path ending in a slash gives an empty
                // name.
                string timestamp = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                string fileName = "file_" + timestamp;


                SynchronizationContext.Current.Post(async _ =>
                {

                    tempFileURLFromWebView = tempSourceURL;

                    IsValidUrl = Uri.IsWellFormedUriString(tempSourceURL, UriKind.Absolute);

                    if (IsValidUrl)
                    {

                        tempFileTypeFromWebView = await GetFileTypeFromUrlAsync(tempFileURLFromWebView);

                    }
                    else
                    {

                        tempFileTypeFromWebView = getSubTypeFromData(tempFileURLFromWebView);

                    }

                    byte[] responseBytes = null;
                    // Inline content is decoded from base64 in memory, while URL content is
                    // downloaded over HTTP before saving.
                    if (!IsValidUrl)
                    {

                        responseBytes = getByteFromBase64(tempFileURLFromWebView);

                    }
                    else
                    {

                        Uri myUri = new Uri(tempFileURLFromWebView);

                        fileName = Path.GetFileName(myUri.LocalPath);

                        responseBytes = await DownloadFileFromUrl(tempFileURLFromWebView);

                    }


                    // The stored length is the byte count of the decoded or downloaded content,
                    // not any size the server reported.
                    long length = responseBytes.Length;

                    var uID = Guid.NewGuid();

                    //check if it's audio or video file

                    var audioVideoCheck = new[] { "WAV", "MID", "MIDI", "WMA", "MP3", "OGG", "RMA", "AVI", "MP4", "DIVX", "WMV" };

                    // The subtype is upper-cased before the lookup, so "mp4" matches MP4. A
                    // subtype such as "mpeg" matches none of the entries and counts as not audio
                    // or video.
                    var isAudioVideoFile = audioVideoCheck.Contains(tempFileTypeFromWebView.ToUpper());

                    var input = new MemoryStream(responseBytes);

                    // Each Quick Save gets a new GUID as its identifier. The source URL is stored
                    // along with the name, type, length, the audio/video flag and a stream over
                    // the bytes.
                    BaseCoreCtlr.CoreCtrl.insertUserFilesnew(fileName, uID.ToString(), tempFileTypeFromWebView, 0, length, tempFileURLFromWebView, isAudioVideoFile, input);

                    return;

                }, null);

                return;

            };


            try
            {
                if (!String.IsNullOrEmpty(args.ContextMenuTarget.SourceUri)) //save even the non-image files
                {
                    menuList.Insert(menuList.Count, newMenu2);
                }
            }
            catch
            {

            }

            // Completing the deferral lets WebView2 show the menu. This happens only after both
            // the probe and the insertions have finished.
            deferral.Complete();


        }

        /// <summary>
        /// Returns the text after the first '/', so "application/pdf" gives "pdf" and "a/b/c" gives
        /// "b". Null, empty or slash-free input gives "Unknown", which differs from the empty
        /// string the URL methods return when no header exists.
        /// </summary>
        public static string GetSubType(string mediaType)
        {
            if (string.IsNullOrEmpty(mediaType))
            {
                return "Unknown";
            }

            // Split by '/' and extract the relevant parts
            var parts = mediaType.Split('/');

            if (parts.Length > 1)
            {
                return parts[1]; // Returns the subtype (e.g., "pdf" from "application/pdf")
            }

            return "Unknown";

        }

        //for URI, need to be async
        public static async Task<string> GetFileTypeFromUrlAsync(string url)
        {
            // A HEAD request is tried first, and its status code is not checked, so an error
            // response that carries a Content-Type still yields that subtype. The GET fallback
            // stops after the headers and must succeed, or EnsureSuccessStatusCode throws.
            try
            {
                // Create a HEAD request to get the headers without downloading the file
                var headRequest = new HttpRequestMessage(HttpMethod.Head, url);

                // client is a shared HttpClient field, and its timeout applies here.
                HttpResponseMessage response = await client.SendAsync(headRequest);

                // Get the Content-Type from the response headers
                if (response.Content.Headers.ContentType != null)
                {
                    return GetSubType(response.Content.Headers.ContentType.MediaType);
                }
                else
                {

                    // Send a GET request with ResponseHeadersRead to prevent downloading the entire file
                    var request = new HttpRequestMessage(HttpMethod.Get, url);

                    HttpResponseMessage response2 = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);

                    response2.EnsureSuccessStatusCode();

                    //getting Content-Type
                    if (response2.Content.Headers.ContentType != null)
                    {
                        return GetSubType(response2.Content.Headers.ContentType.MediaType);
                    }
                    else
                    {
                        // A successful response with no Content-Type gives an empty string,
                        // matching the result for a request failure.
                        return "";
                    }

                }



            }
            catch (HttpRequestException e)
            {
                // Only HttpRequestException is caught. Timeouts, cancellations and invalid request
                // URIs surface as other exception types and reach the caller.
                Console.WriteLine("\nException Caught!");
                Console.WriteLine("Message :{0} ", e.Message);
                return "";
            }
        }

        /// <summary>
        /// Same two-step HEAD-then-GET logic as GetFileTypeFromUrlAsync, but
        /// GetAwaiter().GetResult() blocks the calling thread until each response's headers arrive.
        /// </summary>
        public static string GetFileTypeFromUrl(string url)
        {
            try
            {
                // Create a HEAD request to get the headers without downloading the file
                var headRequest = new HttpRequestMessage(HttpMethod.Head, url);

                HttpResponseMessage response = client.SendAsync(headRequest).GetAwaiter().GetResult();

                // Get the Content-Type from the response headers
                if (response.Content.Headers.ContentType != null)
                {
                    return GetSubType(response.Content.Headers.ContentType.MediaType);
                }
                else
                {

                    // Send a GET request with ResponseHeadersRead to prevent downloading the entire file
                    var request = new HttpRequestMessage(HttpMethod.Get, url);

                    HttpResponseMessage response2 = client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead).GetAwaiter().GetResult();

                    response2.EnsureSuccessStatusCode();

                    //getting Content-Type
                    if (response2.Content.Headers.ContentType != null)
                    {
                        return GetSubType(response2.Content.Headers.ContentType.MediaType);
                    }
                    else
                    {
                        return "";
                    }

                }



            }
            catch (HttpRequestException e)
            {
                Console.WriteLine("\nException Caught!");
                Console.WriteLine("Message :{0} ", e.Message);
                return "";
            }
        }

        /// <summary>
        /// Exposes the core controller's View as a WinForms Form. The cast throws
        /// InvalidCastException if View is some other type.
        /// </summary>
        public System.Windows.Forms.Form Form
        {
            get
            {
                return (Form)BaseCoreCtlr.CoreCtrl.View;
            }
        }

    }

}
