/*
 * Builds runtime controls, an image list box and a label, from the positional arguments of a
 * stored procedure line, attaches each to a parent container chosen by its parent name and mode
 * flags, and registers it in a shared list. Each control's Tag holds its object name and its
 * AccessibleName holds the published app ID as text. The list box's key and mouse handlers read
 * both back to restore the shared app IDs, locate the matching AppComponents entries, record the
 * selected index and queue the configured procedure through BaseCoreCtlr. SharedDataStructures
 * carries state between steps: publishedApID selects which procedure lines are searched, and
 * DrawLabel2 stages its geometry, text and font values in shared fields before building the label.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Folio.SharedDataStructure;
using Folio.Win.CustomControls;

namespace Folio.Win
{
    public partial class DrawControls
    {
        #region DrawCustomImageListbox

        /// <summary>
        /// Argument mapping: double1..double4 are left, top, width and height; string4 is the
        /// initial visibility text; integer4 and integer5 switch on the vertical bar and blue line;
        /// double7 picks orientation with double5 as the image size; double6 names a colour record;
        /// integer6 and integer7 override enabled state and visibility.
        /// </summary>
        public void drawCustomImageListbox(int CommandID, int ApplicationID, int ProcedureID, int Id, SQLiteConnection localConnection, string objectName, int integer1, int integer2, int integer3, int integer4, int integer5, int integer6, int integer7, string string1, string string2, string string4, double double1, double double2, double double3, double double4, double double5, double double6, double double7, string parent, int ParentID)
        {
            double left = 0;
            double drawImageTop = 0;
            double drawImageWidth = 0;
            double drawImageHeight = 0;
            string drawImageParent = "";
            string drawImageName = "";
            int backgroundRed = 0;
            int backgroundGreen = 0;
            int backgroundBlue = 0;
            int backgroundTransparent = 0;
            string visible = "";


            left = (double)double1;
            drawImageTop = (double)double2;
            drawImageWidth = (double)double3;
            drawImageHeight = (double)double4;
            drawImageParent = parent;
            drawImageName = objectName;
            visible = string4;

            // A positive ParentID replaces the passed parent name with objectNameResolved from the
            // first procedure line of the published app that has ProcedureID -1, CommandID 6003
            // and ObjectID equal to ParentID.
            if (ParentID > 0)
            {
                drawImageParent = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 6003 && x.ObjectID == ParentID).objectNameResolved;
                Console.WriteLine(drawImageParent);
            }

            CustomImageListBox listbox = new CustomImageListBox();

            // A parent name of "Main Form" or an empty string attaches the list box to the app's
            // top-level area. Any other name is matched against the Tag of the PictureBoxes
            // registered for ApplicationID, and if nothing matches, the list box gets no parent.
            if (drawImageParent.Equals("Main Form") || drawImageParent.Equals(""))
            {
                // In coding mode the container is NewPanel, for the "Desktop" app name it is
                // LoginPanel, and otherwise it is the NewPanel2 entry whose Tag equals the
                // published app ID. Every child panel described as "App Apps" is assigned in turn,
                // so the last one found becomes the parent.
                if (SharedDataStructures.ifCoding == 1)
                {
                    foreach (Panel panel in NewPanel.Controls.OfType<Panel>())
                    {
                        if (panel.AccessibleDescription == "App Apps")
                        {
                            listbox.Parent = panel;
                        }
                    }
                }
                else if(SharedDataStructures.appName == "Desktop")
                {
                    listbox.Parent = LoginPanel;
                }
                else
                {
                    foreach (Panel panel in NewPanel2.FirstOrDefault(x => x.Tag.ToString() == SharedDataStructures.publishedApID.ToString()).Controls.OfType<Panel>())
                    {
                        if (panel.AccessibleDescription == "App Apps")
                        {
                            listbox.Parent = panel;
                        }
                    }
                }
            }
            else
            {
                if (DrawPanelAppProcedureListBox.TryGetValue(ApplicationID, out List<PictureBox> pictureboxList))
                {
                    PictureBox foundPicturebox = pictureboxList.FirstOrDefault(x => x.Tag.ToString() == drawImageParent);
                    if (foundPicturebox != null)
                    {
                        listbox.Parent = foundPicturebox;
                    }
                }
            }

            if (integer5 == 1)
            {
                listbox.BlueLineFlag = true;
            }

            // double7 of 1 gives a horizontal strip where double5 sets each image's height, and 2
            // gives a vertical list where double5 sets each image's width. Any other value leaves
            // both at the control's defaults. For example, double7 = 2 with double5 = 64.7 sets
            // ImageWidth to 64, because the cast truncates.
            if (double7 == 1)
            {
                listbox.ImageHeight = (int)double5;
                listbox.IsVertical = false;

            }
            else if (double7 == 2)
            {
                listbox.ImageWidth = (int)double5;
                listbox.IsVertical = true;

            }

            if (integer4 == 1)
            {
                listbox.VerticalBar = true;
            }

          

            // The casts truncate, so a width of 120.9 becomes 120 and a left of 10.5 becomes 10.
            listbox.ControlWidth = (int)drawImageWidth;
            listbox.ControlHeight = (int)drawImageHeight;
            listbox.DrawHighlightRectRadius = 0;
            listbox.Location = new System.Drawing.Point((int)left, (int)drawImageTop);

            // For both overrides, 20 turns the property off and 21 turns it on. Any other integer6
            // leaves Enabled at its default, and any other integer7 leaves visibility to the
            // string4 text.
            if (integer6 == 20)
            {
                listbox.Enabled = false;
            }
            else if (integer6 == 21)
            {
                listbox.Enabled = true;

            }

            if (integer7 == 20)
            {
                visible = "false";
            }
            else if (integer7 == 21)
            {
                visible = "true";
            }

            // The comparison ignores case, and any text other than "false", including an empty
            // string, makes the control visible.
            if (visible.ToLower().Equals("false"))
            {
                listbox.Visible = false;
            }
            else
            {
                listbox.Visible = true;

            }

            if (backgroundTransparent != 0)
            {
                listbox.DrawBrush = new SolidBrush(System.Drawing.Color.FromArgb(backgroundRed, backgroundGreen, backgroundBlue));
            }

            // A positive double6 selects the first procedure line with ProcedureID -1, CommandID
            // 9050 and ObjectID equal to double6. That line's Double2 supplies alpha and
            // Double3..Double5 supply red, green and blue. Each channel is truncated to int, and
            // Color.FromArgb throws ArgumentException if any channel falls outside 0..255.
            if (double6 > 0)
            {
                double highlightColorAlpha = Convert.ToDouble(SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == double6).Double2);
                double highlightColorR = Convert.ToDouble(SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == double6).Double3);
                double highlightColorG = Convert.ToDouble(SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == double6).Double4);
                double highlightColorB = Convert.ToDouble(SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == double6).Double5);
                listbox.BackgroundBrush = new SolidBrush(System.Drawing.Color.FromArgb((int)highlightColorAlpha, (int)highlightColorR, (int)highlightColorG, (int)highlightColorB));
            }

            listbox.BringToFront();
            // The handlers read this Tag and AccessibleName to find the AppComponents entries for
            // this list box and to restore the app context before queueing a procedure.
            listbox.Tag = drawImageName;
            listbox.AccessibleName = SharedDataStructures.publishedApID.ToString();
            listbox.MouseClick += ImagelistboxOnChange;
            listbox.PreviewKeyDown += ImagelistboxOnKeyDown;
            DrawImageListboxAppProcedureListBox.Add(listbox);
        }

        /// <summary>
        /// Reacts only to the Up and Down keys and uses the index the list box currently
        /// highlights. It compares that index with the Integer1 value stored on the first matching
        /// component. The index is recorded and OnChange is queued only when the two differ. For
        /// example, a stored value of 2 with a highlight now on 3 records 3 and queues OnChange,
        /// while a highlight still on 2 changes nothing.
        /// </summary>
        private void ImagelistboxOnKeyDown(object sender, PreviewKeyDownEventArgs e)
        {

            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {

                int goOnChange = 0;
                int itemChanged = 0;
                CustomImageListBox list = (CustomImageListBox)sender;
                string selectedText = "";


                // Resets all three shared app IDs from this control, so the component lookup and
                // any queued procedure run in this control's app and not in whichever app was last
                // active.
                SharedDataStructures.publishedApID = Convert.ToInt32(list.AccessibleName);
                SharedDataStructures.AppID = SharedDataStructures.publishedApID;
                SharedDataStructures.GlobalPublishedApID = SharedDataStructures.publishedApID;
                list.FindForm().ActiveControl = list;

                int selectedIndex = list.HighlightItemIndex;
                // A negative highlight index means no item is highlighted. In that case the
                // handler skips the updates and only refocuses the list.
                if (selectedIndex >= 0)
                {
                    itemChanged = 1;
                }



                if (itemChanged != 0)
                {
                    // The value stays -1 when no component matches or its OnChange is 0, so in
                    // that case any non-negative index counts as a change.
                    int selectedIndexBefore = -1;

                    AppComponents comp = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == list.Tag.ToString() && x.ComponentType == "ImageListbox" && x.AppID == SharedDataStructures.publishedApID);
                    if (comp != null)
                    {
                        SharedDataStructures.AppID = comp.AppID;
                        if (comp.OnChange != 0)
                        {
                            goOnChange = comp.OnChange;

                            selectedIndexBefore = comp.Integer1;

                        }
                    }

                    if (selectedIndex != selectedIndexBefore)
                    {
                        // Every matching component entry is updated, not only the first one, so
                        // duplicate entries carry the same String3 and Integer1.
                        SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == list.Tag.ToString() && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "ImageListbox").ToList().ForEach(c =>
                        {
                            c.String3 = selectedText;
                            c.Integer1 = selectedIndex;
                        });

                        if (goOnChange != 0)
                        {
                            // AppID holds the matched component's AppID, or the control's own app
                            // ID when no component matched. It is copied back to publishedApID
                            // just before queueing so the procedure runs in that app.
                            SharedDataStructures.publishedApID = SharedDataStructures.AppID;

                            BaseCoreCtlr.CoreCtrl.queueProcedureLines2(goOnChange);
                        }
                    }

                }

                list.Focus();
            }
        }

        /// <summary>
        /// Handles single clicks. Left clicks use HighlightItemIndex and right clicks use
        /// RightClickItemIndex. While isDoubleClick is set, the click is skipped, and the flag is
        /// cleared after every left or right click, so exactly one click is swallowed. Other
        /// buttons are ignored. Unlike the key handler, a click records the index and queues its
        /// procedure even when the index has not changed.
        /// </summary>
        private void ImagelistboxOnChange(object sender, MouseEventArgs e)
        {
            if (e.Button.ToString() == "Left")
            {
                if (!isDoubleClick)
                {
                    int goOnChange = 0;
                    int itemChanged = 0;
                    CustomImageListBox list = (CustomImageListBox)sender;
                    MouseEventArgs mouse = (MouseEventArgs)e;
                    string selectedText = "";

                    SharedDataStructures.publishedApID = Convert.ToInt32(list.AccessibleName);
                    SharedDataStructures.AppID = SharedDataStructures.publishedApID;
                    SharedDataStructures.GlobalPublishedApID = SharedDataStructures.publishedApID;
                    list.FindForm().ActiveControl = list;


                    int selectedIndex = list.HighlightItemIndex;
                    if (selectedIndex >= 0)
                    {
                        itemChanged = 1;
                    }



                    if (itemChanged != 0)
                    {

                        AppComponents comp = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == list.Tag.ToString() && x.ComponentType == "ImageListbox" && x.AppID == SharedDataStructures.publishedApID);
                        if (comp != null)
                        {
                            SharedDataStructures.AppID = comp.AppID;
                            // onClickBasedOnMouseLocation takes priority over OnChange. When it is
                            // set, the click position, relative to the list box, is stored on the
                            // component and written to the app variables named by String1 (X) and
                            // String2 (Y) before the procedure is queued, so the procedure can
                            // read them. For example, a click at (40, 12) writes 40 to String1's
                            // variable and 12 to String2's.
                            if (comp.onClickBasedOnMouseLocation != 0)
                            {
                                goOnChange = comp.onClickBasedOnMouseLocation;

                                comp.MouseCursorPointX = mouse.X;
                                comp.MouseCursorPointY = mouse.Y;
                                Console.WriteLine(String.Format("X: {0} Y: {1}", mouse.X, mouse.Y));

                                FolioSql.UpdateToAppVariable(comp.String1,mouse.X, SharedDataStructures.publishedApID, 1);
                                FolioSql.UpdateToAppVariable(comp.String2, mouse.Y, SharedDataStructures.publishedApID, 1);
                            }
                            else if (comp.OnChange != 0)
                            {
                                goOnChange = comp.OnChange;

                            }
                        }

                        // Uses the same match as the lookup above, but updates all duplicates. It
                        // runs whether or not a component supplied a procedure.
                        SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == list.Tag.ToString() && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "ImageListbox").ToList().ForEach(c =>
                        {
                            c.String3 = selectedText;
                            c.Integer1 = selectedIndex;
                        });

                        if (goOnChange != 0)
                        {
                            SharedDataStructures.publishedApID = SharedDataStructures.AppID;

                            BaseCoreCtlr.CoreCtrl.queueProcedureLines2(goOnChange);
                        }
                    }

                    list.Focus();
                }

                isDoubleClick = false;
            }
            else if (e.Button.ToString() == "Right")
            {
                if (!isDoubleClick)
                {
                    int goOnChange = 0;
                    int itemChanged = 0;
                    CustomImageListBox list = (CustomImageListBox)sender;
                    string selectedText = "";

                    SharedDataStructures.publishedApID = Convert.ToInt32(list.AccessibleName);
                    SharedDataStructures.AppID = SharedDataStructures.publishedApID;
                    SharedDataStructures.GlobalPublishedApID = SharedDataStructures.publishedApID;
                    list.FindForm().ActiveControl = list;

                    // The right-clicked item can differ from the highlighted one. Only
                    // onRightClick is queued, and no mouse coordinates are stored.
                    int selectedIndex = list.RightClickItemIndex;
                    if (selectedIndex >= 0)
                    {
                        itemChanged = 1;
                    }



                    if (itemChanged != 0)
                    {

                        AppComponents comp = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == list.Tag.ToString() && x.ComponentType == "ImageListbox" && x.AppID == SharedDataStructures.publishedApID);
                        if (comp != null)
                        {
                            SharedDataStructures.AppID = comp.AppID;
                            if (comp.onRightClick != 0)
                            {
                                goOnChange = comp.onRightClick;

                            }
                        }

                        SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == list.Tag.ToString() && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "ImageListbox").ToList().ForEach(c =>
                        {
                            c.String3 = selectedText;
                            c.Integer1 = selectedIndex;
                        });

                        if (goOnChange != 0)
                        {
                            SharedDataStructures.publishedApID = SharedDataStructures.AppID;

                            BaseCoreCtlr.CoreCtrl.queueProcedureLines2(goOnChange);
                        }
                    }

                    list.Focus();
                }

                isDoubleClick = false;
            }
        }
        #endregion

        #region DrawLabel

        /// <summary>
        /// Argument mapping: double1..double4 give geometry, string1 the text, string2 the font
        /// record name, string4 the visibility, integer5 the link flag that selects the parent,
        /// double5 an optional font ID, and excptionID the procedure queued if font setup throws.
        /// The staged drawLabel fields remain in SharedDataStructures after the call returns and
        /// are overwritten by the next call.
        /// </summary>
        public void DrawLabel2(int CommandID, int ApplicationID, int ProcedureID, int Id, SQLiteConnection localConnection, string objectName, int integer1, int integer2, int integer3, int integer4, int integer5, int integer6, int integer7, string string1, string string2, string string4, double double1, double double2, double double3, double double4, double double5, string parent, int ParentID, int excptionID)
        {
            int font = 0;
            string text = "";
            string visible = "";
            int linkFlag = 0;


            SharedDataStructures.drawLabelLeft = (double)double1;
            SharedDataStructures.drawLabelTop = (double)double2;
            SharedDataStructures.drawLabelWidth = (double)double3;
            SharedDataStructures.drawLabelHeight = (double)double4;
            SharedDataStructures.drawLabelText = string1;
            SharedDataStructures.drawLabelFontStyle = string2;
            SharedDataStructures.drawLabelParent = parent;
            SharedDataStructures.drawLabelName = objectName;
            visible = string4;
            linkFlag = integer5;

            if (ParentID > 0)
            {
                SharedDataStructures.drawLabelParent = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 6003 && x.ObjectID == ParentID).objectNameResolved;
                Console.WriteLine(SharedDataStructures.drawLabelParent);
            }

            // Convert.ToInt32 rounds half to even, so a double5 of 2.5 gives 2 and 3.5 gives 4. A
            // positive ID replaces the font name with objectNameResolved from the procedure line
            // with CommandID 8001 and that ObjectID.
            int fontID = Convert.ToInt32(double5);
            if (fontID > 0)
            {
                SharedDataStructures.drawLabelFontStyle = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 8001 && x.ObjectID == fontID).objectNameResolved;
                Console.WriteLine(SharedDataStructures.drawLabelFontStyle);
            }

            string fontVal = SharedDataStructures.drawLabelFontStyle;
            string fontname = "";
            string fontstyle = "";
            int fontNumbers = 0;

            // The Font component provides: Integer1, an index into fontNameDictionary;
            // Integer2..Integer4, the text colour; Double1, the size; String1, the family;
            // String2, the style letters; and String3, the alignment word. A non-empty
            // fontNameDictionary overrides String1 with the entry for Integer1, and a missing key
            // throws KeyNotFoundException here, outside the try below.
            AppComponents comp = SharedDataStructures.AppComponentsList.ToList().FirstOrDefault(x => x.ComponentName == fontVal && x.AppID == ApplicationID && x.ComponentType == "Font");
            if (comp != null)
            {
                fontNumbers = comp.Integer1;
                SharedDataStructures.drawLabelRed = comp.Integer2;
                SharedDataStructures.drawLabelGreen = comp.Integer3;
                SharedDataStructures.drawLabelBlue = comp.Integer4;

                SharedDataStructures.drawLabelFontSize = Convert.ToSingle(comp.Double1);

                fontname = comp.String1;
                fontstyle = comp.String2;
                text = comp.String3;
                font++;

                if (SharedDataStructures.fontNameDictionary.Count > 0)
                {
                    fontname = SharedDataStructures.fontNameDictionary[fontNumbers];
                }
            }

            Console.WriteLine($"{fontname}!{fontstyle}!{text}");
            // Style letters are recognised only in the order B, I, U. An empty string gives
            // Regular. An unlisted combination such as "UB" keeps default(FontStyle), which is
            // Regular.
            System.Drawing.FontStyle fonstyle = new FontStyle();
            if (fontstyle == "")
            {
                fonstyle = FontStyle.Regular;
            }
            else if (fontstyle == "BIU")
            {
                fonstyle = FontStyle.Bold | FontStyle.Italic | FontStyle.Underline;
            }
            else if (fontstyle == "BI")
            {
                fonstyle = FontStyle.Bold | FontStyle.Italic;
            }
            else if (fontstyle == "BU")
            {
                fonstyle = FontStyle.Bold | FontStyle.Underline;
            }
            else if (fontstyle == "IU")
            {
                fonstyle = FontStyle.Italic | FontStyle.Underline;
            }
            else if (fontstyle == "B")
            {
                fonstyle = FontStyle.Bold;
            }
            else if (fontstyle == "I")
            {
                fonstyle = FontStyle.Italic;
            }
            else if (fontstyle == "U")
            {
                fonstyle = FontStyle.Underline;
            }


            // The alignment word comes from the font record. "Left", "Center" and "Right" map to
            // the top row. Anything else, including the empty text left when no font record was
            // found, gives TopCenter.
            System.Drawing.ContentAlignment veralginment = new System.Drawing.ContentAlignment();
            if (text == "Left")
            {
                veralginment = System.Drawing.ContentAlignment.TopLeft;
            }
            else if (text == "Center")
            {
                veralginment = System.Drawing.ContentAlignment.TopCenter;
            }

            else if (text == "Right")
            {
                veralginment = System.Drawing.ContentAlignment.TopRight;
            }
            else
            {
                veralginment = System.Drawing.ContentAlignment.TopCenter;
            }


            Label lbl = new Label();

            // A linkFlag of 2 forces the top-level area whatever the parent name is. With a named
            // parent, 0 looks up a PictureBox registered for ApplicationID by Tag, and 1 takes the
            // control that DrawImageAppProcedure2 holds for the app ID and parent name. Any other
            // flag leaves the label without a parent.
            if (SharedDataStructures.drawLabelParent.Equals("Main Form") || SharedDataStructures.drawLabelParent.Equals("") || linkFlag == 2)
            {
                if (SharedDataStructures.ifCoding == 1)
                {
                    foreach (Panel panel in NewPanel.Controls.OfType<Panel>())
                    {
                        if (panel.AccessibleDescription == "App Apps")
                        {
                            lbl.Parent = panel;
                        }
                    }
                }
                else if (SharedDataStructures.appName == "Desktop")
                {
                    lbl.Parent = LoginPanel;
                }
                else
                {
                    foreach (Panel panel in NewPanel2.FirstOrDefault(x => x.Tag.ToString() == SharedDataStructures.publishedApID.ToString()).Controls.OfType<Panel>())
                    {
                        if (panel.AccessibleDescription == "App Apps")
                        {
                            lbl.Parent = panel;
                        }
                    }
                }
            }
            else if (linkFlag == 0)
            {
                if (DrawPanelAppProcedureListBox.TryGetValue(ApplicationID, out List<PictureBox> pictureboxList))
                {
                    PictureBox foundPicturebox = pictureboxList.FirstOrDefault(x => x.Tag.ToString() == SharedDataStructures.drawLabelParent);
                    if (foundPicturebox != null)
                    {
                        lbl.Parent = foundPicturebox;
                    }
                }
            }
            else if (linkFlag == 1)
            {
                lbl.Parent = DrawImageAppProcedure2[ApplicationID][SharedDataStructures.drawLabelParent];
                Console.WriteLine(DrawImageAppProcedure2[ApplicationID][SharedDataStructures.drawLabelParent].Tag.ToString());
            }


            lbl.Size = new System.Drawing.Size((int)SharedDataStructures.drawLabelWidth, (int)SharedDataStructures.drawLabelHeight);
            lbl.Location = new System.Drawing.Point((int)SharedDataStructures.drawLabelLeft, (int)SharedDataStructures.drawLabelTop);
            // Both the colour and the font are built inside the try, so an out-of-range colour
            // channel or a font failure queues the excptionID procedure instead of propagating.
            // Building then continues with whatever properties were set before the throw.
            try
            {
                if (font != 0)
                {
                    lbl.ForeColor = System.Drawing.Color.FromArgb(SharedDataStructures.drawLabelRed, SharedDataStructures.drawLabelGreen, SharedDataStructures.drawLabelBlue);
                    lbl.TextAlign = veralginment;

                    lbl.Font = new System.Drawing.Font(fontname, SharedDataStructures.drawLabelFontSize, fonstyle);
                }
                else
                {
                    lbl.ForeColor = System.Drawing.Color.FromArgb(0,0,0);
                    lbl.TextAlign = veralginment;
                    // Without a font record, the label gets black text in an 8.25-point regular
                    // default font.
                    lbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                }
            }
            catch
            {
                BaseCoreCtlr.CoreCtrl.queueProcedureLines2(excptionID);
            }
            
            // The same 20/21 codes as the list box: 20 turns the property off and 21 turns it on.
            if (integer6 == 20)
            {
                lbl.Enabled = false;
            }
            else if (integer6 == 21)
            {
                lbl.Enabled = true;

            }

            if (integer7 == 20)
            {
                visible = "false";
            }
            else if (integer7 == 21)
            {
                visible = "true";
            }

            // A transparent background lets the parent's picture show through behind the text.
            lbl.BackColor = System.Drawing.Color.Transparent;

            if (visible.ToLower().Equals("false"))
            {
                lbl.Visible = false;

            }
            else
            {
                lbl.Visible = true;

            }



            lbl.BringToFront();
            // With UseMnemonic off, an '&' in the text is shown literally and does not mark an
            // access key.
            lbl.UseMnemonic = false;
            lbl.Tag = SharedDataStructures.drawLabelName;
            lbl.AccessibleName = SharedDataStructures.publishedApID.ToString();
            lbl.Text = SharedDataStructures.drawLabelText;
            // Clicks go to labelClickProcedure2, and the label joins DrawLabelAppProcedureListBox
            // alongside the other drawn labels.
            lbl.Click += labelClickProcedure2;
            DrawLabelAppProcedureListBox.Add(lbl);
        }
        #endregion
    }
}
