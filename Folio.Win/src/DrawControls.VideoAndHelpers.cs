/*
 * Creates Windows Media Player controls for video objects, sizes and places each one, and attaches
 * it to a panel or image container chosen from its parent name and location code. It also hooks
 * the events that make a clicked player's app the current one and let Space play or pause it. The
 * other methods are standalone helpers: they build cursors from bitmaps, render SVG to a bitmap,
 * decode base64 data URIs, parse font-style codes, switch tab stops, and resolve variable values
 * from the shared variable list. Much of this code reads and writes static fields on
 * SharedDataStructures, so calls made here change the app ID and coding mode that later calls see.
 */
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using AxWMPLib;
using Folio.SharedDataStructure;
using QRCoder;
using Svg;
using Label = System.Windows.Forms.Label;
using Timer = System.Windows.Forms.Timer;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Windows.Forms;
using CustomCombobox;
using Color = System.Drawing.Color;
using static Folio.SharedDataStructure.BaseCoreCtlr;



namespace Folio.Win
{
    public partial class DrawControls
    {
        ModifyControls modifyControls = new ModifyControls();

        public string cacheFolderPath = @"C:\ProgramData\Core";

        private Stopwatch textboxTextChange_StopWatch = new Stopwatch();
        private System.Timers.Timer t = new System.Timers.Timer();


        public DrawControls()
        {
        }

        static SharedLogics sharedLogics = new SharedLogics();

        internal static bool isDoubleClick = false;

        static string? tempFileURLFromWebView = null;
        static string? tempFileTypeFromWebView = null;

        internal static bool IsValidUrl = true;

        /// <summary>
        /// A single static instance is shared by every DrawControls object, since HttpClient is
        /// meant to be reused across requests.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();




        /// <summary>
        /// Only some arguments drive the result: double1 to double4 give left, top, width and
        /// height (truncated to int), string4 and integer7 set visibility, integer5 picks the kind
        /// of parent, and parent, ParentID, ProcedureID and ApplicationID locate it. objectName
        /// becomes the player's Tag.
        /// </summary>
        public void drawVideo2(int CommandID, int ApplicationID, int ProcedureID, int Id, SQLiteConnection localConnection, string objectName, int integer1, int integer2, int integer3, int integer4, int integer5, int integer7, string string1, string string2, string string4, double double1, double double2, double double3, double double4, String? parent, int ParentID)
        {
            String? drawVideoParent = null;
            int isIdExist = 0;
            int existID = 0;

            String objectName2 = "";



            double point1 = double1;
            double point2 = double2;
            double width = double3;
            double height = double4;

            drawVideoParent = parent;
            objectName2 = objectName;
            // The visibility flag is a shared static field, so the value set here is left behind
            // for any later reader.
            SharedDataStructures.drawimageVisibility = string4;

            existID = integer5;


            isIdExist++;
            if (ParentID > 0)
            {
                // When ParentID is positive, the parent argument is replaced by the resolved name
                // of the published app's procedure line whose ProcedureID and ObjectID match. The
                // published app ID must be a key of the dictionary, or the indexer throws.
                drawVideoParent = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == ProcedureID && x.ObjectID == ParentID).objectNameResolved;
                Console.WriteLine(drawVideoParent);
            }


            // isIdExist is 1 when the loop starts and is decremented near the end of the body, so
            // the body runs once and each call creates exactly one player.
            while (isIdExist > 0)
            {
                // The static videoPlayer field is reassigned on every call, so it holds the most
                // recently drawn player.
                videoPlayer = new AxWindowsMediaPlayer();
                videoPlayer.CreateControl();
                videoPlayer.Size = new Size((int)width, (int)height);
                videoPlayer.Location = new Point((int)point1, (int)point2);


                // integer7 overrides string4: 20 forces the player hidden, 21 forces it visible,
                // and any other value keeps string4. For example, string4 "true" with integer7 20
                // gives a hidden player.
                if (integer7 == 20)
                {
                    SharedDataStructures.drawimageVisibility = "false";
                }
                else if (integer7 == 21)
                {
                    SharedDataStructures.drawimageVisibility = "true";
                }

                // The test ignores case and only "false" means hidden, so "False" hides the player
                // while "no" or "0" show it. string4 must not be null unless integer7 is 20 or 21.
                bool hidden = SharedDataStructures.drawimageVisibility.ToLower().Equals("false");
                if (hidden)
                { videoPlayer.Visible = false;
                Console.WriteLine("false");
            }
            else
            {
                videoPlayer.Visible = true;
                Console.WriteLine("true");
            }

                // Parent is chosen by where the object lives. Top-level objects (no parent name), or existID 2, go
                // on the coding panel, the login panel, or the published panel tagged with the
                // current app ID. existID 0 looks up a named panel. existID 1 looks up a named
                // image container. If nothing matches, the player is left without a parent.
                if (drawVideoParent == "Main Form" || string.IsNullOrEmpty(drawVideoParent) || existID == 2)
                {
                    // ifCoding is changed by VideoPlayer_ClickEvent, so clicking a player can
                    // change where players drawn later are placed.
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        videoPlayer.Parent = NewPanel;
                    }
                    else if (SharedDataStructures.appName == "Desktop")
                        videoPlayer.Parent = LoginPanel;
                    else
                    {

                        // The published panel is the first one whose Tag text equals the current
                        // published app ID.
                        var x = NewPanel2.FirstOrDefault(x => ((Control)x).Tag.ToString() == SharedDataStructures.publishedApID.ToString());
                        videoPlayer.Parent = x;

                    }
                }
                else if (existID == 0)
                {
                    // TryGetValue means an ApplicationID with no panel list does not throw here,
                    // unlike the existID 1 branch.
                    if (DrawPanelAppProcedureListBox.TryGetValue(ApplicationID, out var appPanel))
                    {
                        var targetPanel = appPanel.FirstOrDefault(x => x.Name == drawVideoParent);

                        if (targetPanel != null)
                        {
                            videoPlayer.Parent = targetPanel;
                        }
                    }
                }
                else if (existID == 1)
                {


                    // Both indexers throw KeyNotFoundException if the app ID or the parent name is
                    // missing from the image-container map.
                    videoPlayer.Parent = DrawImageAppProcedure2[ApplicationID][drawVideoParent];
                }



                // The app ID is stored as text so VideoPlayer_ClickEvent can parse it back and
                // make this player's app current.
                videoPlayer.AccessibleName = SharedDataStructures.publishedApID.ToString();
                videoPlayer.BringToFront();
                // The object name kept in Tag is what VideoPlayer_PreviewKeyDown prints.
                videoPlayer.Tag = objectName2;


                // Each call creates a new player, so each player gets exactly one subscription to
                // each handler.
                videoPlayer.PreviewKeyDown += VideoPlayer_PreviewKeyDown;
                videoPlayer.ClickEvent += VideoPlayer_ClickEvent;





                isIdExist--;
                videoPlayer.Visible = true;
                // uiMode hides the built-in transport controls. It is set while the player is
                // visible, and then the visibility worked out above is put back.
                videoPlayer.uiMode = "none";
                videoPlayer.Visible = !hidden;


                // Every player drawn is appended to this shared list, in drawing order.
                DrawVideoAppProcedureListBox.Add(videoPlayer);
            }


        }
        /// <summary>
        /// Clicking a player makes its app current: the app ID is parsed from AccessibleName and
        /// copied into the three app-ID fields, and ifCoding takes the AppType of the registry
        /// entry whose RunningID matches. drawVideo2 reads ifCoding to choose between the coding
        /// panel and the other panels.
        /// </summary>
        private void VideoPlayer_ClickEvent(object sender, _WMPOCXEvents_ClickEvent e)
        {
            SharedDataStructures.publishedApID = Convert.ToInt32(((AxWindowsMediaPlayer)sender).AccessibleName);
            SharedDataStructures.thisAppID = SharedDataStructures.publishedApID;

            SharedDataStructures.GlobalPublishedApID = SharedDataStructures.publishedApID;

            SharedDataStructures.ifCoding = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == SharedDataStructures.publishedApID).AppType;



        }

        /// <summary>
        /// The sender must be an AxWindowsMediaPlayer whose Tag is set, as drawVideo2 does, because
        /// the handler casts it and prints the Tag before passing the key on.
        /// </summary>
        public static void VideoPlayer_PreviewKeyDown(object? sender, PreviewKeyDownEventArgs e)
        {
            Console.WriteLine(((AxWindowsMediaPlayer)sender).Tag.ToString());

            startAndPause(sender, e);
        }

        /// <summary>
        /// Space pauses the player that has the key while it plays, and plays it otherwise. Keys
        /// other than Space are ignored.
        /// </summary>
        private static void startAndPause(object sender, PreviewKeyDownEventArgs e)
        {
            var player = (AxWindowsMediaPlayer)sender;
            if (e.KeyCode == Keys.Space)
            {
                // Any state other than playing, such as paused, stopped or ready, leads to play.
                if (player.playState != WMPLib.WMPPlayState.wmppsPlaying)
                {
                    player.Ctlcontrols.play();


                }
                else
                {
                    player.Ctlcontrols.pause();

                }


            }

        }

        public static AxWindowsMediaPlayer videoPlayer;
        public static AxWindowsMediaPlayer AudioPlayer = new AxWindowsMediaPlayer();


        /// <summary>
        /// The bitmap keeps its own size. The icon built from it is read back with GetIconInfo,
        /// given the requested hotspot, and marked as a cursor by clearing fIcon, and
        /// CreateIconIndirect builds a new handle from that. For example, a hotspot of (0, 0) makes
        /// the top-left pixel the click point.
        /// </summary>
        public static Cursor CreateCursorNoResize(Bitmap bmp, int xHotSpot, int yHotSpot)
        {
            var ptr = bmp.GetHicon();

            var tmp = new IconInfo();
            GetIconInfo(ptr, ref tmp);
            tmp.xHotspot = xHotSpot;
            tmp.yHotspot = yHotSpot;
            tmp.fIcon = false;

            return new Cursor(CreateIconIndirect(ref tmp));
        }
        private static Bitmap ConvertIcoBitmapToPngBitmap(Bitmap icoBitmap)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // Save the ico bitmap to a memory stream in PNG format
                icoBitmap.Save(memoryStream, ImageFormat.Png);

                // Create a new bitmap from the memory stream
                return new Bitmap(memoryStream);
            }
        }

        /// <summary>
        /// Icon-format bitmaps are converted to PNG before resizing. Both sizes must be positive to
        /// be used; otherwise the cursor is 32 by 32, so (0, 48) gives 32 by 32. Any exception
        /// while building it returns the default arrow cursor.
        /// </summary>
        public static Cursor CreateCursor(Bitmap bmp, int cursorWidth, int cursorHeight)
        {

            // Get the raw format of the bitmap
            string rawFormatString = bmp.RawFormat.ToString();

            // Check if the raw format is Icon (ico format)
            if (rawFormatString == "Icon")
            {
                // Convert the Bitmap from .ico to .png format
                bmp = ConvertIcoBitmapToPngBitmap(bmp);
            }


            Cursor cursor = Cursors.Default;

            try
            {

                if (cursorWidth > 0 && cursorHeight > 0)
                {

                    using (var resizedBitmap = ResizeBitmap(bmp, cursorWidth, cursorHeight))
                    {

                        cursor = new Cursor(resizedBitmap.GetHicon());
                    }

                }
                else
                {

                    using (var resizedBitmap = ResizeBitmap(bmp, 32, 32))
                    {
                        cursor = new Cursor(resizedBitmap.GetHicon());

                    }
                }

            }
            catch
            {
                cursor = Cursors.Default;
            }

            return cursor;
        }



        /// <summary>
        /// The using block disposes the caller's stream, so the caller cannot reuse it after this
        /// call. The SVG is drawn at the document's own size and then saved through PNG encoding
        /// into a new bitmap.
        /// </summary>
        public Image ConvertSVGtoPNG(MemoryStream svgFile)
        {

            Image myImage = null;
            using (MemoryStream ms = svgFile)
            {
                var svg = Svg.SvgDocument.Open<Svg.SvgDocument>(ms);
                var bitmap = svg.Draw();
                using (MemoryStream ms2 = new MemoryStream())
                {
                    bitmap.Save(ms2, System.Drawing.Imaging.ImageFormat.Png);
                    // GDI+ requires the stream behind an image to stay open for the image's
                    // lifetime, and ms2 is disposed before the image is returned, so the image
                    // returned is a copy that holds its own pixels.
                    using (Image png = Image.FromStream(ms2))
                        myImage = new Bitmap(png);
                }
            }

            return myImage;

        }




        /// <summary>
        /// Setting the private ownHandle field marks the icon handle as belonging to the Cursor, so
        /// disposing the Cursor frees the handle that GetHicon created.
        /// </summary>
        public static Cursor CursorFromBitmap(Bitmap bmp)
        {
            var ptr = bmp.GetHicon();
            var cursor = new Cursor(ptr);

            typeof(Cursor).GetField("ownHandle", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(cursor, true);

            return cursor;
        }

        /// <summary>
        /// ImageConverter decodes encoded image bytes, such as PNG or JPEG file contents, not raw
        /// pixel data. The cast assumes the result is a Bitmap.
        /// </summary>
        public static Image byteArrayToImage(byte[] byteArrayIn)
        {

            var ic = new ImageConverter();

            return (Bitmap)ic.ConvertFrom(byteArrayIn);
        }


        /// <summary>
        /// Only two levels are covered: TransparentTextBox controls placed directly on the page,
        /// and those placed directly inside a PictureBox on the page. Text boxes nested any deeper
        /// keep their TabStop value.
        /// </summary>
        public static void TabstopTab(Panel page, bool enable)
        {

            foreach (PictureBox picture in page.Controls.OfType<PictureBox>())
            {
                foreach (TransparentTextBox textbox1 in picture.Controls.OfType<TransparentTextBox>())
                {
                    Control textbox = (Control)textbox1;
                    Console.WriteLine(textbox.Tag);
                    Console.WriteLine(textbox.Name);

                    textbox.TabStop = enable;
                }
            }


            foreach (var item in page.Controls)
            {
                if (item is TransparentTextBox)
                {

                    Console.WriteLine(((Control)item).Tag);
                    Console.WriteLine(((Control)item).Name);
                    ((Control)item).TabStop = enable;
                }


            }



        }

        /// <summary>
        /// Codes must list their letters in the order B, I, U, so "BU" gives Bold and Underline
        /// (value 5). Any other string, such as "UB", "b" or null, matches no branch and keeps the
        /// default value 0, which is Regular.
        /// </summary>
        public static System.Drawing.FontStyle getFontStyle(string fontWeight)
        {

            System.Drawing.FontStyle result = new System.Drawing.FontStyle();

            if (fontWeight == "")
                result = System.Drawing.FontStyle.Regular;
            else if (fontWeight == "BIU")
                result = System.Drawing.FontStyle.Underline | System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Bold;
            else if (fontWeight == "BI")
                result = System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Bold;
            else if (fontWeight == "BU")
                result = System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline;
            else if (fontWeight == "IU")
                result = System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Underline;
            else if (fontWeight == "B")
                result = System.Drawing.FontStyle.Bold;
            else if (fontWeight == "I")
                result = System.Drawing.FontStyle.Italic;
            else if (fontWeight == "U")
                result = System.Drawing.FontStyle.Underline;

            return result;
        }

        /// <summary>
        /// The section is copied to the origin of a new bitmap of the section's size. For example,
        /// (10, 20, 100, 50) gives a 100 by 50 bitmap whose top-left pixel is source pixel (10,
        /// 20). GraphicsUnit.Pixel keeps the source resolution from scaling the copy, and the
        /// caller owns the returned bitmap.
        /// </summary>
        public static Bitmap CropImage(Bitmap source, Rectangle section)
        {
            var bitmap = new Bitmap(section.Width, section.Height);
            using (var g = Graphics.FromImage(bitmap))
            {
                g.DrawImage(source, 0, 0, section, GraphicsUnit.Pixel);
                return bitmap;
            }
        }

        internal static byte[] ConvertBase64ToByteArray(string base64String)
        {
            // A data URI prefix is removed by dropping everything up to and including the first
            // comma, so "data:image/png;base64,AAAA" decodes only "AAAA". Invalid base64 makes
            // FromBase64String throw FormatException.
            if (base64String.Contains(","))
            {
                base64String = base64String.Substring(base64String.IndexOf(",") + 1);
            }

            return Convert.FromBase64String(base64String);
        }

        internal static bool isValidURI(string input)
        {

            // Only absolute URIs with an http or https scheme pass. Relative paths and other
            // schemes, such as ftp or file, return false.
            return Uri.TryCreate(input, UriKind.Absolute, out Uri uriResult) &&
            (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);



        }

        /// <summary>
        /// The prefixes are compared with their case exactly as written. Plain base64 without a
        /// data URI prefix, or any other image type, returns null.
        /// </summary>
        internal static string GetImageFormatFromBase64(string base64String)
        {
            if (base64String.StartsWith("data:image/jpeg;base64,"))
                return "jpeg";
            if (base64String.StartsWith("data:image/png;base64,"))
                return "png";
            if (base64String.StartsWith("data:image/gif;base64,"))
                return "gif";
            if (base64String.StartsWith("data:image/bmp;base64,"))
                return "bmp";

            return null;
        }




        public string VariableTypeHelper(string variableValue, string variableType, int variableNumber, int VariableID, String string3, double double4 = 0, double double5 = 0, double double6 = 0)
        {

            string result = null;

            // The caller's variableType is overwritten by the dataType that
            // SharedLogics.ControlPropoties reports for variableNumber, so the argument passed in
            // never decides the branch.
            variableType = SharedLogics.ControlPropoties(0, variableNumber, 0).dataType;


            if (variableType == "Literal Value")
            {
                result = variableValue;
            }
            else if (variableType == "Variable Value")
            {
                // Here the lookups use null-conditional access, so a missing variable gives null
                // instead of throwing. A variable whose type is "string", in any case, returns its
                // StringValue, and any other type returns IntegerValue as text.
                if (variableNumber > 0)
                {
                    if (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableValue && x.AppID == SharedDataStructures.publishedApID)?.VariableType is string k)
                    {
                        if (k.ToLower() == "string")
                        {
                            result = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableValue && x.AppID == SharedDataStructures.publishedApID)?.StringValue;

                        }
                        else
                        {
                            result = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableValue && x.AppID == SharedDataStructures.publishedApID)?.IntegerValue.ToString();
                        }
                    }
                }

            }

            else if (variableType == "Integer Variable By ID")
            {
                // The "By ID" kinds first find the variable's name on a procedure line with
                // ProcedureID -1, a kind-specific CommandID (7004 for integer, 7005 string, 7006
                // double, 7007 boolean) and ObjectID equal to VariableID. They then look up that
                // name within the published app. For example, VariableID 12 uses the 7004 line
                // whose ObjectID is 12.
                string VariableName_7004 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == VariableID).objectNameResolved;
                result = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7004 && x.AppID == SharedDataStructures.publishedApID).IntegerValue.ToString();
            }
            else if (variableType == "String Variable By ID")
            {
                string VariableName_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == VariableID).objectNameResolved;
                result = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7005 && x.AppID == SharedDataStructures.publishedApID).StringValue;
            }
            else if (variableType == "Double Variable By ID")
            {
                string VariableName_7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == VariableID).objectNameResolved;
                // Double lookups also require VariableTypeInteger 3, and boolean lookups require
                // 5. ToString follows the current culture, so 1.5 may come out as "1,5", and
                // booleans come out as "True" or "False".
                result = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7006 && x.VariableTypeInteger == 3 && x.AppID == SharedDataStructures.publishedApID).DoubleValue.ToString();
            }
            else if (variableType == "Integer Variable Value")
            {
                result = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableValue && x.AppID == SharedDataStructures.publishedApID).IntegerValue.ToString();
            }
            else if (variableType == "Double Variable Value")
            {
                result = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableValue && x.VariableTypeInteger == 3 && x.AppID == SharedDataStructures.publishedApID).DoubleValue.ToString();
            }
            else if (variableType == "Boolean Variable By ID")
            {
                string VariableName_7007 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7007 && x.ObjectID == VariableID).objectNameResolved;
                result = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7007 && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID).BooleanValue.ToString();
            }
            else if (variableType == "Boolean Variable Value")
            {
                result = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableValue && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID).BooleanValue.ToString();
            }
            else if (variableType == "String Variable Value" || variableType == "Datetime Variable Value")
            {
                // Datetime values are read from StringValue, so they are returned exactly as
                // stored as text.
                result = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableValue && x.AppID == SharedDataStructures.publishedApID).StringValue;
            }
            else if (variableType == "Varchar")
            {
                result = CoreCtrl.functions_String(VariableID, 0, 0, null, 0, 0, 0, 0, null, null, null, null, null, 0);
            }
            // Null is returned when the data type matches none of the branches.
            return result;
        }
    }
}
