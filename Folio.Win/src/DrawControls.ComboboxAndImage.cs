/*
 * Pixel-level image helpers (multiply and screen blending, grayscale, rotation, resizing,
 * icon-to-PNG conversion) sit beside two builders that create runtime controls from procedure-line
 * parameters. drawCustomBitmapCombobox resolves a parent container, font and style, builds one
 * CustomCombobox1, tags it with its component name and the current published app ID, and records
 * it in DrawCustomComboboxAppProcedureListBox. drawImage2 creates or reuses a PictureBox in
 * DrawImageAppProcedure2, keyed by application ID and object name, and configures it the same way.
 * The combobox event handlers read the app ID back from AccessibleName into the
 * SharedDataStructures globals before looking up component records and queueing the procedure
 * bound to OnChange or to a key.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Data.SQLite;
using Folio.SharedDataStructure;
using CustomCombobox;

namespace Folio.Win
{
    public partial class DrawControls
    {
        #region data conversion
        /// <summary>
        /// Stretches topImage to the base size first, so every base pixel has a partner, and
        /// multiplies each channel as base*top/255, which can only darken. For example, base red
        /// 200 and top red 128 give 200*128/255 = 100.39, truncated to 100. The result is opaque
        /// because alpha is not carried over.
        /// </summary>
        public Bitmap MultiplyBlend(Bitmap baseImage, Bitmap topImage)
        {
            // Make a new bitmap for result.
            Bitmap result =
                new Bitmap(baseImage.Width, baseImage.Height);

            // Make a topImage with the same size with the
            // baseImage.
            using (Bitmap resizedImage =
                new Bitmap(topImage, baseImage.Width, baseImage.Height))
            {
                // The outer variable y walks the horizontal axis and x the vertical one, so
                // GetPixel(y, x) still reads (column, row) inside the bounds.
                for (int y = 0; y < baseImage.Width; y++)
                {
                    for (int x = 0; x < baseImage.Height; x++)
                    {
                        // Get pixel colors.
                        Color baseColor = baseImage.GetPixel(y, x);
                        Color topColor = resizedImage.GetPixel(y, x);

                        // Multiply algorithm
                        int red = (int)Math.Min(255,
                            baseColor.R * topColor.R / 255.0);
                        int green = (int)Math.Min(255,
                            baseColor.G * topColor.G / 255.0);
                        int blue = (int)Math.Min(255,
                            baseColor.B * topColor.B / 255.0);

                        // Set new color to the resulting image.
                        result.SetPixel(y, x,
                            Color.FromArgb(red, green, blue));
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Unlike MultiplyBlend, the top image is not resized: the output is cropped to the
        /// overlapping width and height of the two inputs. Each channel uses the screen formula,
        /// which can only lighten, with integer division. For example, 100 and 100 give 255 -
        /// 155*155/255 = 255 - 94 = 161. Output pixels are opaque.
        /// </summary>
        public Bitmap ScreenBlend(Bitmap baseImage, Bitmap topImage)
        {
            // Making sure that both images will not
            // exceed its bound.
            int width = Math.Min(baseImage.Width, topImage.Width);
            int height = Math.Min(baseImage.Height, topImage.Height);

            Bitmap result = new Bitmap(width, height);

            for (int y = 0; y < width; y++)
            {
                for (int x = 0; x < height; x++)
                {
                    // Get pixel colors
                    Color baseColor = baseImage.GetPixel(y, x);
                    Color topColor = topImage.GetPixel(y, x);

                    // Screen Algorithm.
                    int red = 255 - (255 - baseColor.R) * (255 - topColor.R) / 255;
                    int green = 255 - (255 - baseColor.G) * (255 - topColor.G) / 255;
                    int blue = 255 - (255 - baseColor.B) * (255 - topColor.B) / 255;

                    // Set new color to the resulting image.
                    result.SetPixel(y, x, Color.FromArgb(red, green, blue));
                }
            }
            return result;
        }
        /// <summary>
        /// Each pixel becomes the weighted sum 0.3R + 0.59G + 0.11B, truncated to an int. The
        /// weights add up to 1.0, so the value stays within 0..255. For example, (200, 100, 50)
        /// gives 60 + 59 + 5.5 = 124.5, which becomes gray 124. Alpha is dropped, so the output is
        /// opaque.
        /// </summary>
        public Bitmap GrayScaleFilter(Bitmap image)
        {
            // Make a result image with the same dimension.
            Bitmap result = new Bitmap(image.Width, image.Height);

            for (int row = 0; row < result.Height; row++)
            {
                for (int col = 0; col < result.Width; col++)
                {
                    // Get the color intensity.
                    Color color = image.GetPixel(col, row);

                    // Calculate the luminance based on NTSC standard.
                    int luminance = (int)((color.R * 0.3) + (color.G * 0.59) + (color.B * 0.11));

                    // Set result pixel with with the computed luminance.
                    result.SetPixel(col, row, Color.FromArgb(luminance, luminance, luminance));
                }
            }
            return result;
        }
        /// <summary>
        /// Rotates about the image centre onto a canvas the same size as the source, so any corners
        /// that swing outside the original rectangle are clipped. Rotating a 100x50 image by 90
        /// degrees, for example, leaves only the middle 50x50 band visible. The centre uses integer
        /// division, so for a width of 101 the pivot is at 50.
        /// </summary>
        public Bitmap RotateImage(Bitmap bmp, float angle)
        {
            // Create a new empty bitmap to hold rotated image.
            Bitmap rotatedImage = new Bitmap(bmp.Width, bmp.Height);

            // Make sure the resolution is the same. (Optional)
            rotatedImage.SetResolution(bmp.HorizontalResolution, bmp.VerticalResolution);

            // Graphics class lets us manipulate the new bitmap 
            //  just like a form.
            using (Graphics g = Graphics.FromImage(rotatedImage))
            {
                // Set the rotation point to the center in the matrix.
                g.TranslateTransform(bmp.Width / 2, bmp.Height / 2);
                // Rotate.
                g.RotateTransform(angle);
                // Restore rotation point.
                g.TranslateTransform(-bmp.Width / 2, -bmp.Height / 2);
                // Draw the image onto the new bitmap.
                g.DrawImage(bmp, new Point(0, 0));
            }
            return rotatedImage;
        }

        // Convert icon into PNG image file
        public byte[] ConvertIconToPngByteArray(byte[] iconByteArray)
        {
            // Any failure, such as bytes that are not a valid icon, is written to the console and
            // reported to the caller as null rather than thrown.
            try
            {
                using (MemoryStream ms = new MemoryStream(iconByteArray))
                using (Icon icon = new Icon(ms))
                {
                    // Convert the icon to an image
                    Bitmap bmp = icon.ToBitmap();

                    // Save the image to a memory stream as PNG
                    using (MemoryStream pngStream = new MemoryStream())
                    {
                        bmp.Save(pngStream, System.Drawing.Imaging.ImageFormat.Png);
                        return pngStream.ToArray(); // Return the PNG byte array
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error converting the icon to an image: " + ex.Message);
                return null; // Handle the exception or return null if saving fails
            }
        }

        #endregion


        #region draw basic controls
        /// <summary>
        /// Builds one custom combobox from generic procedure-line slots. double1..double4 are
        /// location and size, double5 is a font component object ID, double7 is the searchable
        /// flag, string2 is the default font component name, string4 is the visibility text,
        /// integer5 selects the parent kind, integer6 selects the enabled state and integer7
        /// overrides visibility.
        /// </summary>
        public void drawCustomBitmapCombobox(int CommandID, int ApplicationID, int ProcedureID, int Id, SQLiteConnection localConnection, string objectName, int integer1, int integer2, int integer3, int integer4, int integer5, int integer6, int integer7, string string1, string string2, string string4, double double1, double double2, double double3, double double4, double double5, double double6, double double7, string parent, int ParentID)
        {
            // Convert.ToInt32 rounds to the nearest integer, with halves going to the even value,
            // so 0.5 becomes 0 and 1.5 becomes 2. Only a result of exactly 1 enables the search
            // box.
            int ifSearchable = Convert.ToInt32(double7);
            double x = 0;
            double y = 0;
            double width = 0;
            double height = 0;
            string drawComboboxParent = "";
            string cbName = "";
            string fontVal = string2;
            float fontSize = 0;
            int fontColorR = 0;
            int fontColorG = 0;
            int fontColorB = 0;
            string visibility = "";
            int fontSet = 0;
            int cblist = 0;

            x = double1;
            y = double2;
            width = double3;
            height = double4;
            drawComboboxParent = parent;
            cbName = objectName;
            visibility = string4;
            int FontID = 0;
            // cblist is 1 at this point, so the loop below runs exactly once and builds a single
            // combobox.
            cblist++;

            if (ParentID > 0)
            {
                // A positive ParentID replaces the parent name with the resolved name of the
                // procedure line whose ObjectID matches, taken from the current published app's
                // lines.
                drawComboboxParent = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ObjectID == ParentID).objectNameResolved;
                Console.WriteLine(drawComboboxParent);
            }

            FontID = Convert.ToInt32(double5);
            if (FontID > 0)
            {
                // A positive font ID likewise replaces string2 with a resolved object name. That
                // name is then used to find a Combobox component record that holds the font
                // settings.
                fontVal = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ObjectID == FontID).objectNameResolved;
                Console.WriteLine(fontVal);
            }

            string font = "";
            string styleName = "";
            int newFontId = 0;

            // The font record is matched on name, ApplicationID and type. Its Integer1 is read as
            // a font ID and Integer2..Integer4 as RGB. comboboxOnChange2 writes the selected index
            // into Integer1 of records with the same name, type and app.
            var selectedCombobox = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == fontVal && x.AppID == ApplicationID && x.ComponentType == "Combobox");

            if (selectedCombobox != null)
            {
                newFontId = selectedCombobox.Integer1;
                fontColorR = selectedCombobox.Integer2;
                fontColorG = selectedCombobox.Integer3;
                fontColorB = selectedCombobox.Integer4;
                fontSize = Convert.ToSingle(selectedCombobox.Double1);
                font = selectedCombobox.String1;
                styleName = selectedCombobox.String2;
                fontSet++;

                // When the font-name table has any entries, the font family comes from it by ID
                // and replaces String1. A missing key would throw here.
                if (SharedDataStructures.fontNameDictionary.Count > 0)
                {
                    font = SharedDataStructures.fontNameDictionary[newFontId];
                }
            }

            // fontStyle is a class field, not a local. A style code outside the listed letters
            // leaves whatever value an earlier call set.
            if (styleName == "")
            {
                fontStyle = FontStyle.Regular;
            }
            else if (styleName == "BIU")
            {
                fontStyle = FontStyle.Bold | FontStyle.Italic | FontStyle.Underline;
            }
            else if (styleName == "BI")
            {
                fontStyle = FontStyle.Bold | FontStyle.Italic;
            }
            else if (styleName == "BU")
            {
                fontStyle = FontStyle.Bold | FontStyle.Underline;
            }
            else if (styleName == "IU")
            {
                fontStyle = FontStyle.Italic | FontStyle.Underline;
            }
            else if (styleName == "B")
            {
                fontStyle = FontStyle.Bold;
            }
            else if (styleName == "I")
            {
                fontStyle = FontStyle.Italic;
            }
            else if (styleName == "U")
            {
                fontStyle = FontStyle.Underline;
            }

            while (cblist > 0)
            {
                CustomCombobox1 cb = new CustomCombobox1();

                // The parent is the app's root panel when the name is "Main Form" or empty, or
                // when integer5 is 2. Otherwise integer5 0 picks a drawn panel PictureBox by tag,
                // and 1 picks a drawn image by name.
                if (drawComboboxParent.Equals("Main Form") || drawComboboxParent.Equals("") || integer5 == 2)
                {
                    // In coding mode the root is the child panel described "App Apps" inside
                    // NewPanel. If several panels match, the last one wins.
                    if (SharedDataStructures.ifCoding == 1)
                    {
                        foreach (var panel in NewPanel.Controls.OfType<Panel>())
                        {
                            if (panel.AccessibleDescription == "App Apps")
                            {
                                cb.Parent = panel;
                            }
                        }
                    }
                    else if (SharedDataStructures.appName == "Desktop")
                    {
                        cb.Parent = LoginPanel;
                    }
                    else
                    {
                        // Outside coding and Desktop mode, the app panel is found in NewPanel2 by
                        // matching its Tag to GlobalAppID, and then the "App Apps" child is used.
                        foreach (var panel in NewPanel2.FirstOrDefault(x => x.Tag.ToString() == (SharedDataStructures.GlobalAppID).ToString()).Controls.OfType<Panel>())
                        {
                            if (panel.AccessibleDescription == "App Apps")
                            {
                                cb.Parent = panel;
                            }
                        }
                    }
                }
                else if (integer5 == 0)
                {
                    if (DrawPanelAppProcedureListBox.TryGetValue(ApplicationID, out List<PictureBox> list))
                    {
                        var drawPanelComboboxParent = list.FirstOrDefault(x => x.Tag.ToString() == (drawComboboxParent));
                        if (drawPanelComboboxParent != null)
                        {
                            cb.Parent = drawPanelComboboxParent;
                        }
                    }
                }
                else if (integer5 == 1)
                {
                    // The indexer throws if no image with that name has been drawn for this
                    // application.
                    cb.Parent = DrawImageAppProcedure2[ApplicationID][drawComboboxParent];
                }

                // Codes 20 and 21 set the enabled state explicitly. Any other value keeps the
                // control's default.
                if (integer6 == 20)
                {
                    cb.Enabled = false;
                }
                else if (integer6 == 21)
                {
                    cb.Enabled = true;
                }

                cb.BackColor = System.Drawing.Color.White;
                cb.Location = new System.Drawing.Point((int)x, (int)y);
                cb.ControlWidth = (int)width;
                cb.ControlHeight = (int)height;
                Console.WriteLine(width);
                Console.WriteLine(width);
                // integer7 20 or 21 overrides the string4 visibility text. Otherwise the text
                // decides, and anything but "false" in any letter case makes the control visible.
                if (integer7 == 20)
                {
                    visibility = "false";
                }
                else if (integer7 == 21)
                {
                    visibility = "true";
                }

                if (visibility.ToLower().Equals("false"))
                {
                    cb.Visible = false;
                }
                else
                {
                    cb.Visible = true;

                }

                // The font and brush are applied only when a matching font record was found.
                // Otherwise the combobox keeps its own defaults.
                if (fontSet != 0)
                {
                    cb.DrawBrush = new SolidBrush(Color.FromArgb(fontColorR, fontColorG, fontColorB));
                    cb.DrawFont = new Font(font, fontSize, fontStyle);
                }

                if (ifSearchable == 1)
                {
                    cb.enableSearchBox = true;
                }

                cb.BringToFront();
                // Tag holds the component name and AccessibleName the published app ID, on the
                // control and on its inner panel and list. Handlers use these to find the
                // component record and to restore the global app ID.
                cb.Tag = cbName;
                cb.AccessibleName = SharedDataStructures.publishedApID.ToString();

                cb.panel1.Tag = cbName;
                cb.panel1.AccessibleName = SharedDataStructures.publishedApID.ToString();

                cb.customComboboxItemList.Tag = cbName;
                cb.customComboboxItemList.AccessibleName = SharedDataStructures.publishedApID.ToString();

                cb.TextChanged += new EventHandler<TextChangedEventArgs>(comboboxOnChange2);
                cb.KeyDown += new KeyEventHandler(comboboxKeyDown2);
                cb.panel1.MouseClick += new MouseEventHandler(combobox_MouseClick);
                cb.MouseEnter += combobox_MouseEnter;
                cb.TabIndexChanged += DrawComboboxAppProcedure_TabIndexChanged;

                cblist--;

                // Controls are grouped by publishedApID, not ApplicationID. ParentForm_Click reads
                // the group for the current published app.
                if (!DrawCustomComboboxAppProcedureListBox.ContainsKey(SharedDataStructures.publishedApID))
                {
                    DrawCustomComboboxAppProcedureListBox[SharedDataStructures.publishedApID] = new List<CustomCombobox1>();
                }

                DrawCustomComboboxAppProcedureListBox[SharedDataStructures.publishedApID].Add(cb);
            }
        }

        /// <summary>
        /// Makes the app that owns this combobox the current app in all three globals, then gives
        /// it focus on its form.
        /// </summary>
        private void DrawComboboxAppProcedure_TabIndexChanged(object sender, EventArgs e)
        {
            CustomCombobox1 cb = (CustomCombobox1)sender;
            var comboboxTag = cb.Tag.ToString();

            SharedDataStructures.publishedApID = Convert.ToInt32(cb.AccessibleName);
            SharedDataStructures.AppID = SharedDataStructures.publishedApID;
            SharedDataStructures.GlobalPublishedApID = SharedDataStructures.publishedApID;

            cb.FindForm().ActiveControl = cb;
        }


        /// <summary>
        /// Hides the open drop-down list of every visible combobox registered for the current
        /// published app. The indexer throws if no combobox has been registered for that app.
        /// </summary>
        public void ParentForm_Click(object sender, EventArgs e)
        {
            foreach (var item in DrawCustomComboboxAppProcedureListBox[SharedDataStructures.publishedApID].Where(x => Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID).ToList())
            {
                if (item.Visible)
                {
                    item.DropDownListPanel.Visible = false;
                }
            }

        }

        private void combobox_MouseEnter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Draws the whole source scaled into a new bitmap of the requested size, which can change
        /// the aspect ratio. The caller owns the returned bitmap.
        /// </summary>
        public static Bitmap ResizeBitmap(Bitmap bmp, int width, int height)
        {
            Bitmap result = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(result))
                g.DrawImage(bmp, 0, 0, width, height);
            return result;
        }


        /// <summary>
        /// On text change, this restores the owning app from AccessibleName and stores the selected
        /// text and index on every matching Combobox component record. It then runs the OnChange
        /// procedure of the first matching record, if one is set.
        /// </summary>
        private void comboboxOnChange2(object sender, EventArgs e)
        {
            int onChangeID = 0;
            CustomCombobox1 combo = (CustomCombobox1)sender;
            string comboboxTag = "";
            string selectedText = "";

            SharedDataStructures.publishedApID = Convert.ToInt32(combo.AccessibleName);
            SharedDataStructures.AppID = SharedDataStructures.publishedApID;

            int selectedIndex = combo.ComboboxSelectIndex;

            // With no selection (index -1), the stored text stays empty while the index -1 is
            // still written.
            if (selectedIndex != -1)
            {
                selectedText = combo.ComboboxText.ToString();
            }

            SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == combo.Tag.ToString() && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Combobox").ToList().ForEach(c => { c.String3 = selectedText; c.Integer1 = selectedIndex;});

            comboboxTag = combo.Tag.ToString();
            Console.WriteLine(comboboxTag);
            var item = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == comboboxTag && x.ComponentType == "Combobox" && x.AppID == SharedDataStructures.publishedApID);
            Console.WriteLine(SharedDataStructures.AppComponentsList.Count(x => x.ComponentName == comboboxTag && x.ComponentType == "Combobox" && x.AppID == SharedDataStructures.publishedApID));
            if (item != null)
            {
                SharedDataStructures.AppID = item.AppID;

                if (item.OnChange != 0)
                {
                    onChangeID = item.OnChange;
                }
            }

            // An OnChange value of 0 means no procedure is bound, so nothing is queued.
            if (onChangeID != 0)
            {
                SharedDataStructures.publishedApID = SharedDataStructures.AppID;
                BaseCoreCtlr.CoreCtrl.queueProcedureLines2(onChangeID, 0, 0);
            }
        }
        /// <summary>
        /// Maps the pressed key to a procedure through the component's OnKeyDownKeyValuePair, then
        /// queues that procedure under the shared lock. This record lookup filters by name and app
        /// but not by component type.
        /// </summary>
        private void comboboxKeyDown2(object sender, KeyEventArgs e)
        {
            string comboboxTag = "";
            CustomCombobox1 cb = (CustomCombobox1)sender;
            comboboxTag = cb.Tag.ToString();

            SharedDataStructures.publishedApID = Convert.ToInt32(cb.AccessibleName);
            SharedDataStructures.AppID = SharedDataStructures.publishedApID;
            SharedDataStructures.GlobalPublishedApID = SharedDataStructures.publishedApID;
            cb.FindForm().ActiveControl = cb;

            int CommandID = 0;
            int keyCode = 0;

            // Get the selected project based on the tag
            var item = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == comboboxTag && x.AppID == SharedDataStructures.publishedApID);


            if (item != null && item.OnKeyDownKeyValuePair != null)
            {
                SharedDataStructures.AppID = item.AppID;
                SharedDataStructures.publishedApID = item.AppID;
                // Search if the key pressed is in the dictionary of all procedures with the OnKeyDown on project
                if (item.OnKeyDownKeyValuePair.ContainsKey(e.KeyValue))
                {

                    CommandID = item.OnKeyDownKeyValuePair[e.KeyValue];
                    keyCode = e.KeyValue;
                }
            }

            // Run the procedure of OnKeyDown
            if ((e.KeyValue == keyCode) && CommandID > 0)
            {
                lock (SharedDataStructures.__lockObj)
                {
                    BaseCoreCtlr.CoreCtrl.queueProcedureLines2(Convert.ToInt32(CommandID), 0, 0);
                }
            }
        }
        private void combobox_MouseClick(object sender, MouseEventArgs e)
        {
        }

        #region new draw image
        /// <summary>
        /// Creates or reuses a PictureBox for objectName under ApplicationID and sets its parent,
        /// size mode, bounds, visibility, enabled state and click handlers. integer2 1 docks it to
        /// fill its parent, integer4 picks the size mode and integer5 picks the parent kind, as in
        /// the combobox builder.
        /// </summary>
        public void drawImage2(int CommandID, int ApplicationID, int ProcedureID, int Id, SQLiteConnection localConnection, string objectName, int integer1, int integer2, int integer3, int integer4, int integer5, int integer6, int integer7, string string1, string string2, string string4, double double1, double double2, double double3, double double4, string parent, int ParentID)
        {
            double x = 0;
            string drawImageParent = "";
            double y = 0;
            double width = 0;
            double height = 0;
            int click = 0;
            string imageName = "";
            int integerVal = 1;
            int sizeMode = 1;

            // These calls also write the global app type and the global image visibility text, so
            // later readers of those globals see this image's values.
            SharedDataStructures.appType = "Coding";

            x = double1;
            y = double2;
            width = double3;
            height = double4;
            drawImageParent = parent;
            imageName = objectName;
            SharedDataStructures.drawimageVisibility = string4;
            click = integer5;
            integerVal = integer2;
            sizeMode = integer4;  

            if (ParentID > 0)
            {
                // The parent is resolved only among procedure lines with ProcedureID -1 and
                // CommandID 6003 whose ObjectID equals ParentID.
                drawImageParent = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 6003 && x.ObjectID == ParentID).objectNameResolved;
                Console.WriteLine(drawImageParent);
            }

            if (DrawImageAppProcedure2.ContainsKey(ApplicationID))
            {
                // If the name already exists, Add throws, the exception is swallowed, and the
                // existing PictureBox is reconfigured below. Its Click and DoubleClick handlers
                // are attached only once.
                try
                {
                    DrawImageAppProcedure2[ApplicationID].Add(objectName, new PictureBox());
                }
                catch
                {

                }
            }
            else
            {
                DrawImageAppProcedure2.Add(ApplicationID, new Dictionary<string, PictureBox>());
                DrawImageAppProcedure2[ApplicationID].Add(objectName, new PictureBox());
            }

            // Clearing the image means a reused PictureBox does not keep a picture left by an
            // earlier draw.
            DrawImageAppProcedure2[ApplicationID][objectName].Image = null;

            if (drawImageParent.Equals("Main Form") || drawImageParent.Equals("") || click == 2)
            {
                if (SharedDataStructures.ifCoding == 1)
                {
                    foreach (var panel in NewPanel.Controls.OfType<Panel>())
                    {
                        if (panel.AccessibleDescription == "App Apps")
                        {
                            DrawImageAppProcedure2[ApplicationID][objectName].Parent = panel;
                        }
                    }
                }
                else if (SharedDataStructures.appName == "Desktop")
                {
                    DrawImageAppProcedure2[ApplicationID][objectName].Parent = LoginPanel;
                }
                else if (!(SharedDataStructures.appName == "Desktop: New"))
                {

                    // Unlike the combobox builder, this looks up the panel by publishedApID. A
                    // panel named "DesktopAppPanel" hosts the image directly, without an "App
                    // Apps" child.
                    var newPanel = NewPanel2.FirstOrDefault(x => x.Tag.ToString() == (SharedDataStructures.publishedApID).ToString());

                    if (newPanel.AccessibleName == "DesktopAppPanel")
                    {
                        DrawImageAppProcedure2[ApplicationID][objectName].Parent = newPanel;
                    }
                    else
                    {
                        foreach (var panel in newPanel.Controls.OfType<Panel>())
                        {
                            if (panel.AccessibleDescription == "App Apps")
                            {
                                DrawImageAppProcedure2[ApplicationID][objectName].Parent = panel;
                            }
                        }
                    }
                }
            }
            else if (click == 0)
            {
                if (DrawPanelAppProcedureListBox.TryGetValue(ApplicationID, out List<PictureBox> list))
                {

                    var drawPanelImageParent = list.FirstOrDefault(x => x.Tag.ToString() == (drawImageParent));

                    if (drawPanelImageParent != null)
                    {
                        DrawImageAppProcedure2[ApplicationID][objectName].Parent = drawPanelImageParent;
                    }
                }
            }
            else if (click == 1)
            {
                DrawImageAppProcedure2[ApplicationID][objectName].Parent = DrawImageAppProcedure2[ApplicationID][drawImageParent];
            }

            // Values 1 to 5 map to Zoom, CenterImage, StretchImage, AutoSize and Normal. Any other
            // value falls back to Zoom.
            switch (sizeMode)
            {
                case 1:
                    DrawImageAppProcedure2[ApplicationID][objectName].SizeMode = PictureBoxSizeMode.Zoom;
                    break;
                case 2:
                    DrawImageAppProcedure2[ApplicationID][objectName].SizeMode = PictureBoxSizeMode.CenterImage;
                    break;
                case 3:
                    DrawImageAppProcedure2[ApplicationID][objectName].SizeMode = PictureBoxSizeMode.StretchImage;
                    break;
                case 4:
                    DrawImageAppProcedure2[ApplicationID][objectName].SizeMode = PictureBoxSizeMode.AutoSize;
                    break;
                case 5:
                    DrawImageAppProcedure2[ApplicationID][objectName].SizeMode = PictureBoxSizeMode.Normal;
                    break;
                default:
                    DrawImageAppProcedure2[ApplicationID][objectName].SizeMode = PictureBoxSizeMode.Zoom;
                    break;
            }

            DrawImageAppProcedure2[ApplicationID][objectName].Size = new System.Drawing.Size((int)width, (int)height);
            DrawImageAppProcedure2[ApplicationID][objectName].Location = new Point((int)x, (int)y);

            if (integer7 == 20)
            {
                SharedDataStructures.drawimageVisibility = "false";
            }
            else if (integer7 == 21)
            {
                SharedDataStructures.drawimageVisibility = "true";
            }

            if (SharedDataStructures.drawimageVisibility.ToLower().Equals("false"))
            {
                DrawImageAppProcedure2[ApplicationID][objectName].Visible = false;
            }
            else
            {
                DrawImageAppProcedure2[ApplicationID][objectName].Visible = true;
            }

            DrawImageAppProcedure2[ApplicationID][objectName].Tag = imageName.ToString();
            DrawImageAppProcedure2[ApplicationID][objectName].BringToFront();

            DrawImageAppProcedure2[ApplicationID][objectName].AccessibleName = SharedDataStructures.publishedApID.ToString();

            DrawImageAppProcedure2[ApplicationID][objectName].BackColor = System.Drawing.Color.Transparent;
            // Dock Fill makes the control take its parent's client area, so the size and location
            // set above no longer decide its bounds.
            if (integerVal == 1)
            {
                DrawImageAppProcedure2[ApplicationID][objectName].Dock = DockStyle.Fill;
            }

            if (integer6 == 20)
            {
                DrawImageAppProcedure2[ApplicationID][objectName].Enabled = false;
            }
            else if (integer6 == 21)
            {
                DrawImageAppProcedure2[ApplicationID][objectName].Enabled = true;
            }

            DrawImageAppProcedure2[ApplicationID][objectName].Click -= new EventHandler(modifyControls.imageClickProcedure2);
            DrawImageAppProcedure2[ApplicationID][objectName].Click += new EventHandler(modifyControls.imageClickProcedure2);

            DrawImageAppProcedure2[ApplicationID][objectName].BackgroundImageLayout = ImageLayout.Stretch;
            DrawImageAppProcedure2[ApplicationID][objectName].DoubleClick -= new EventHandler(modifyControls.image_DoubleClick);
            DrawImageAppProcedure2[ApplicationID][objectName].DoubleClick += new EventHandler(modifyControls.image_DoubleClick);
        }
        #endregion

        #endregion
    }
}
