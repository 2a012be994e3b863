/*
 * Builds three kinds of runtime controls from the arguments of a draw command: a PDF viewer, a
 * rich text box and a scroll bar. Each draw method reads position and size from double1–double4
 * and resolves a parent name, looking it up among the published app's draw lines when ParentID is
 * positive. For "Main Form" or an empty name it places the control on a panel chosen by ifCoding
 * and appName; otherwise it uses the tagged panel from DrawPanelAppProcedureListBox for the
 * application. integer6 sets Enabled, integer7 overrides the visibility text, and the control is
 * added to a collection. The rich text box and scroll bar handlers restore publishedApID from the
 * control's AccessibleName before they act.
 */
using Folio.SharedDataStructure;
using System;
using System.Data.SQLite;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


namespace Folio.Win
{
    public partial class DrawControls
    {

        /// <summary>
        /// Creates a PdfiumViewer.PdfViewer with its toolbar hidden and a light gray background,
        /// places it like the other drawn controls, and adds it to
        /// DrawPdfControlAppProcedureListBox. No document is loaded here.
        /// </summary>
        public void drawPDF2(int CommandID, int ApplicationID, int ProcedureID, int Id, SQLiteConnection localConnection, string objectName, int integer1, int integer2, int integer3, int integer4, int integer5, int integer6, int integer7, string string1, string string2, string string4, double double1, double double2, double double3, double double4, string parent, int ParentID)
        {
            double drawButtonLeft = 0;
            string drawImageParent = "";
            double drawButtonTop = 0;
            double drawButtonWidth = 0;
            double drawButtonHeight = 0;
            string drawButtonName = "";


            // Here double3 is taken as the height and double4 as the width, the reverse of how
            // drawRichTextbox2 and drawScrollBar read them.
            drawButtonLeft = double1;
            drawButtonTop = double2;
            drawButtonHeight = double3;
            drawButtonWidth = double4;
            drawButtonName = objectName;
            // Visibility goes through the shared field drawimageVisibility, not a local, so the
            // value decided below stays in that field after the call returns.
            SharedDataStructures.drawimageVisibility = string4;
            drawImageParent = parent;

            if (ParentID > 0)
            {
                // A draw line with ProcedureID -1 and ObjectID equal to ParentID must exist for
                // the published app; otherwise FirstOrDefault returns null and reading
                // objectNameResolved throws.
                drawImageParent = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == (int)CommandTypes.Draw && x.ObjectID == ParentID).objectNameResolved;

            }


            PdfiumViewer.PdfViewer d = new PdfiumViewer.PdfViewer();

            if (drawImageParent.Equals("Main Form") || drawImageParent.Equals(""))
            {

                if (SharedDataStructures.ifCoding == 1)
                {
                    // The loop does not break, so if several inner panels are described "App Apps"
                    // the last one becomes the parent; if none is, the viewer is left without a
                    // parent.
                    foreach (var p in NewPanel.Controls.OfType<Panel>())
                    {
                        if (p.AccessibleDescription == "App Apps")
                        {
                            d.Parent = p;
                        }
                    }
                }
                else
                {

                    if (SharedDataStructures.appName == "Desktop")
                    {
                        d.Parent = LoginPanel;
                    }
                    else
                    {
                        // The canvas is the NewPanel2 entry whose Tag matches publishedApID; if
                        // none matches, FirstOrDefault returns null and reading its Controls
                        // throws.
                        foreach (var p in NewPanel2.FirstOrDefault(x => x.Tag.ToString() == SharedDataStructures.publishedApID.ToString()).Controls.OfType<Panel>())
                        {
                            if (p.AccessibleDescription == "App Apps")
                            {
                                d.Parent = p;
                            }
                        }


                    }
                }

            }
            else
            {
                // If the application has no panel list, or no panel's Tag equals the parent name,
                // the viewer gets no parent but is still added to the collection below.
                if (DrawPanelAppProcedureListBox.TryGetValue(ApplicationID, out var lists))
                {
                    var foundImage = lists.FirstOrDefault(x => x.Tag.ToString() == drawImageParent);

                    if (foundImage != null)
                    {
                        d.Parent = foundImage;
                    }
                }
            }


            // Any integer6 value other than Disabled or Enabled leaves Enabled at the control's
            // default.
            if (integer6 == (int)ControlState.Disabled)
            {
                d.Enabled = false;
            }
            else if (integer6 == (int)ControlState.Enabled)
            {
                d.Enabled = true;
            }
            d.Visible = true;
            d.Size = new Size((int)drawButtonWidth, (int)drawButtonHeight);
            d.Location = new Point((int)drawButtonLeft, (int)drawButtonTop);
            d.ShowToolbar = false;
            // integer7 overrides string4 only when it equals Disabled or Enabled; any other value
            // keeps the visibility text passed in.
            if (integer7 == (int)ControlState.Disabled)
            {
                SharedDataStructures.drawimageVisibility = "false";
            }
            else if (integer7 == (int)ControlState.Enabled)
            {
                SharedDataStructures.drawimageVisibility = "true";

            }
            // The check ignores case, and any text other than "false", including an empty string,
            // makes the control visible.
            if (SharedDataStructures.drawimageVisibility.ToLower().Equals("false"))
            {
                d.Visible = false;
            }
            else
            {
                d.Visible = true;

            }

            d.Tag = drawButtonName;
            d.AccessibleName = SharedDataStructures.publishedApID.ToString();
            d.BringToFront();
            d.BackColor = System.Drawing.Color.LightGray;
            DrawPdfControlAppProcedureListBox.Add(d);



        }


        /// <summary>
        /// Creates a borderless RichTextBox whose font and colour come from a "Font" component
        /// named by string2, wires its KeyDown handler and adds it to DrawRichTextboxAppProcedure.
        /// Geometry, name and parent are written to shared drawTextbox fields rather than locals.
        /// </summary>
        public void drawRichTextbox2(int CommandID, int ApplicationID, int ProcedureID,
            int Id, SQLiteConnection localConnection, string objectName, int integer1,
            int integer2, int integer3, int integer4, int integer5, int integer6, int integer7,
            string string1, string string2, string string4, double double1, double double2,
            double double3, double double4, double double6, double double7, string parent, int ParentID)
        {
            int fontRow = 0;
            int tf = 0;
            FontStyle fontTheme = (FontStyle)0;
            int fff = 0;
            string name3 = "";
            SharedDataStructures.drawTextboxLeft = double1;
            SharedDataStructures.drawTextboxTop = double2;
            SharedDataStructures.drawTextboxWidth = double3;
            SharedDataStructures.drawTextboxHeight = double4;
            SharedDataStructures.drawTextboxFontStyle = string2;
            SharedDataStructures.drawTextboxParent = parent;
            SharedDataStructures.drawTextboxName = objectName;
            name3 = string4;
            // Convert.ToInt32 rounds to the nearest integer with ties going to the even one, so
            // 2.5 becomes 2 and 3.5 becomes 4.
            int TextBoxVisibility = Convert.ToInt32(double7);
            // fff holds the text box type; a StaticText type sends the control to the main-form
            // branch whatever its parent name.
            fff = integer5;
            int TextBoxBorderStyle = Convert.ToInt32(double6);
            int nn = fontRow + 1;
            if (ParentID > 0)
            {
                // The resolved parent name is written to the shared field, and the fallback lookup
                // further down matches on that field.
                SharedDataStructures.drawTextboxParent = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == (int)CommandTypes.Draw && x.ObjectID == ParentID).objectNameResolved;
                Console.WriteLine(SharedDataStructures.drawTextboxParent);
            }


            float tff = 0f;
            string font2 = SharedDataStructures.drawTextboxFontStyle;
            string font1 = "";
            string standardstyle = "";
            string language = "";
            // The font component supplies colour (Integer2–Integer4), size (Double1), family
            // (String1), style letters (String2) and String3; tf marks that one was found.
            var candidates = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == font2 && x.AppID == ApplicationID && x.ComponentType == "Font");
            if (candidates != null)
            {
                // When no component matches, the shared drawTextboxRed, Green and Blue fields keep
                // whatever an earlier call left, and the ForeColor below uses those values.
                SharedDataStructures.drawTextboxRed = candidates.Integer2;
                SharedDataStructures.drawTextboxGreen = candidates.Integer3;
                SharedDataStructures.drawTextboxBlue = candidates.Integer4;
                tff = Convert.ToSingle(candidates.Double1);
                font1 = candidates.String1;
                standardstyle = candidates.String2;


                language = candidates.String3;

                tf++;
            }






            // The letters map to FontStyle flags Bold 1, Italic 2 and Underline 4, combined by
            // adding, so "BU" gives 1 + 4 = 5; only these exact orders match, and any other text
            // such as "UB" leaves the style Regular.
            if (standardstyle == "")
            {
                fontTheme = (FontStyle)0;
            }
            else if (standardstyle == "BIU")
            {
                fontTheme = (FontStyle)7;
            }
            else if (standardstyle == "BI")
            {
                fontTheme = (FontStyle)3;
            }
            else if (standardstyle == "BU")
            {
                fontTheme = (FontStyle)5;
            }
            else if (standardstyle == "IU")
            {
                fontTheme = (FontStyle)6;
            }
            else if (standardstyle == "B")
            {
                fontTheme = (FontStyle)1;
            }
            else if (standardstyle == "I")
            {
                fontTheme = (FontStyle)2;
            }
            else if (standardstyle == "U")
            {
                fontTheme = (FontStyle)4;
            }



            RichTextBox RTB = new RichTextBox();
            // Unlike the other two methods, the main-form branch places the box on NewPanel or the
            // canvas panel itself rather than on an inner "App Apps" panel.
            if (SharedDataStructures.drawTextboxParent.Equals("Main Form") || SharedDataStructures.drawTextboxParent.Equals("") || fff == (int)TextBoxTypes.StaticText)
            {
                if (SharedDataStructures.ifCoding == 1)
                {
                    RTB.Parent = NewPanel;
                }
                else
                {

                    if (SharedDataStructures.appName == "Desktop")
                    {
                        RTB.Parent = LoginPanel;
                    }
                    else
                    {
                        var CanvasPanel = NewPanel2.FirstOrDefault(x => x.Tag.ToString() == SharedDataStructures.publishedApID.ToString());
                        // If no canvas has the published app's Tag, CanvasPanel is null and the
                        // box ends up with no parent.
                        RTB.Parent = CanvasPanel;
                    }

                }
            }
            else
            {
                if (DrawPanelAppProcedureListBox.TryGetValue(ApplicationID, out var lists))
                {
                    var foundImage = lists.FirstOrDefault(x => x.Tag.ToString() == SharedDataStructures.drawTextboxParent);

                    if (foundImage != null)
                    {
                        RTB.Parent = foundImage;
                    }
                }

            }

            {
                RTB.Size = new Size((int)(SharedDataStructures.drawTextboxWidth), (int)SharedDataStructures.drawTextboxHeight);
                RTB.Location = new Point((int)SharedDataStructures.drawTextboxLeft, (int)SharedDataStructures.drawTextboxTop);
                // The font is replaced only when a component was found; its size must be greater
                // than zero or the Font constructor throws ArgumentException.
                if (tf != 0)
                {
                    RTB.Font = new Font(font1, tff, fontTheme);
                }
                // Color.FromArgb throws ArgumentException if any of the three components lies
                // outside 0–255.
                RTB.ForeColor = Color.FromArgb(SharedDataStructures.drawTextboxRed, SharedDataStructures.drawTextboxGreen, SharedDataStructures.drawTextboxBlue);
                if (integer6 == (int)ControlState.Disabled)
                {
                    RTB.Enabled = false;
                }
                else if (integer6 == (int)ControlState.Enabled)
                {
                    RTB.Enabled = true;
                }
                // The same integer7 override as in drawPDF2, applied to the local name3 that holds
                // string4 rather than to a shared field.
                if (integer7 == (int)ControlState.Disabled)
                {
                    name3 = "false";
                }
                else if (integer7 == (int)ControlState.Enabled)
                {
                    name3 = "true";

                }

                if (name3.ToLower().Equals("false"))
                {
                    RTB.Visible = false;
                }
                else
                {
                    RTB.Visible = true;

                }
                RTB.BringToFront();
                RTB.BorderStyle = BorderStyle.None;
                RTB.Tag = SharedDataStructures.drawTextboxName;
                RTB.KeyDown += new KeyEventHandler(RichtextBoxKeyDown2);
                // AccessibleName takes ApplicationID here, not publishedApID as in the other two
                // methods; RichtextBoxKeyDown2 reads it back into publishedApID.
                RTB.AccessibleName = ApplicationID.ToString();
                DrawRichTextboxAppProcedure.Add(RTB);

            }
        }

        /// <summary>
        /// On each key press, finds the component named by the box's Tag in its app; if that
        /// component has an OnKeyDown procedure, stores the key value in the variable named by the
        /// component's String2 and queues the procedure.
        /// </summary>
        private void RichtextBoxKeyDown2(object sender, KeyEventArgs e)
        {


            string textboxTag = "";
            var textbox = (RichTextBox)sender;
            textboxTag = textbox.Tag.ToString();

            // publishedApID is switched to the box's app before the lookup, so the lookup and the
            // variable writes below use that app.
            SharedDataStructures.publishedApID = Convert.ToInt32(textbox.AccessibleName);
            int procedureID = 0;
            var item = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == textboxTag && x.AppID == SharedDataStructures.publishedApID);
            if (item != null)
            {

                if (item.OnKeyDown != 0)
                {
                    procedureID = item.OnKeyDown;

                    SharedDataStructures.AppID = item.AppID;
                    SharedDataStructures.publishedApID = item.AppID;


                    // KeyValue is the key code, not the typed character: the A key gives 65 with
                    // or without Shift, which is stored as 65.0.
                    var asAnsiChar = Convert.ToInt32((int)e.KeyValue);
                    var asAnsiCharStr = asAnsiChar.ToString();

                    // insert or update existing variable on a textbox handler
                    var variableName = item.String2;

                    // Whether to insert or update is decided from the in-memory AppVariablesList
                    // for this app.
                    if (SharedDataStructures.AppVariablesList.Where(x => x.VariableName == variableName && x.AppID == SharedDataStructures.publishedApID).Count() == 0)
                    {

                        FolioSql.AddToAppVariables(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion,
                            variableName, "double", Convert.ToDouble(asAnsiCharStr), SharedDataStructures.user_id);


                    }
                    else
                    {
                        FolioSql.UpdateToAppVariable(variableName, Convert.ToDouble(asAnsiCharStr), SharedDataStructures.publishedApID, 1);

                    }





                }





            }

            // procedureID stays 0 when no component matched or it has no OnKeyDown procedure, so
            // nothing is queued.
            if (procedureID != 0)
            {
                // For Return the wait cursor is shown while the procedure is queued, and the key
                // press is suppressed so the box does not insert a new line; other keys queue the
                // procedure and still reach the box.
                if (e.KeyCode == Keys.Return)
                {
                    Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;



                    BaseCoreCtlr.CoreCtrl.queueProcedureLines2(procedureID, 0);

                    Cursor.Current = System.Windows.Forms.Cursors.Default;


                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    return;
                }
                else
                {
                    BaseCoreCtlr.CoreCtrl.queueProcedureLines2(procedureID, 0);
                }


            }




        }


        /// <summary>
        /// Creates a vertical or horizontal scroll bar, places it like drawPDF2 does, wires its
        /// Scroll event and adds it to DrawScrollBar.
        /// </summary>
        public void drawScrollBar(int CommandID, int ApplicationID, int ProcedureID, int Id, SQLiteConnection localConnection, string objectName, int integer1,
            int integer2, int integer3, int integer4, int integer5, int integer6, int integer7,
            string string1, string string2, string string4, double double1, double double2,
            double double3, double double4, double double5, double double6, double double7, string parent, int ParentID)
        {
            double scrollbarLeft = 0;
            double scrollbarTop = 0;
            double scrollbarWidth = 0;
            double scrollbarHeight = 0;

            string scrollbarParent = "";
            string scrollbarName = "";
            string scrollbarVisibility = "";

            scrollbarLeft = double1;
            scrollbarTop = double2;
            scrollbarWidth = double3;
            scrollbarHeight = double4;
            scrollbarParent = parent;
            scrollbarName = objectName;
            scrollbarVisibility = string4;



            if (ParentID > 0)
            {
                scrollbarParent = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == (int)CommandTypes.Draw && x.ObjectID == ParentID).objectNameResolved;
                Console.WriteLine(scrollbarParent);
            }
            ScrollBar s;
            // Only a double7 of exactly 1 gives a VScrollBar; 0, 2 or any other value gives an
            // HScrollBar.
            if (double7 == 1)
            {
                s = new VScrollBar();

            }
            else
            {
                s = new HScrollBar();


            }
            if (scrollbarParent.Equals("Main Form") || scrollbarParent.Equals(""))
            {

                if (SharedDataStructures.ifCoding == 1)
                {
                    foreach (var p in NewPanel.Controls.OfType<Panel>())
                    {
                        if (p.AccessibleDescription == "App Apps")
                        {
                            s.Parent = p;
                        }
                    }
                }
                else
                {

                    if (SharedDataStructures.appName == "Desktop")
                    {
                        s.Parent = LoginPanel;
                    }
                    else
                    {
                        foreach (var p in NewPanel2.FirstOrDefault(x => x.Tag.ToString() == SharedDataStructures.publishedApID.ToString()).Controls.OfType<Panel>())
                        {
                            if (p.AccessibleDescription == "App Apps")
                            {
                                s.Parent = p;
                            }
                        }

                    }
                }
            }
            else
            {
                if (DrawPanelAppProcedureListBox.TryGetValue(ApplicationID, out var lists))
                {
                    var foundImage = lists.FirstOrDefault(x => x.Tag.ToString() == scrollbarParent);

                    if (foundImage != null)
                    {
                        s.Parent = foundImage;
                    }
                }
            }
            {

                // The casts drop the fraction, so a width of 120.9 becomes 120 pixels.
                s.Width = (int)scrollbarWidth;
                s.Height = (int)scrollbarHeight;

                s.Location = new Point((int)scrollbarLeft, (int)scrollbarTop);

                if (integer6 == (int)ControlState.Disabled)
                {
                    s.Enabled = false;
                }
                else if (integer6 == (int)ControlState.Enabled)
                {
                    s.Enabled = true;
                }

                if (integer7 == (int)ControlState.Disabled)
                {
                    scrollbarVisibility = "false";
                }
                else if (integer7 == (int)ControlState.Enabled)
                {
                    scrollbarVisibility = "true";

                }

                if (scrollbarVisibility.ToLower().Equals("false"))
                {
                    s.Visible = false;
                }
                else
                {
                    s.Visible = true;

                }
                s.BringToFront();
                s.Tag = scrollbarName;
                // AccessibleName carries the published app ID, which vScrollBar_ValueChanged reads
                // back into publishedApID.
                s.AccessibleName = SharedDataStructures.publishedApID.ToString();
                // The handler is attached to Scroll, which is raised while the user moves the bar.
                s.Scroll += new ScrollEventHandler(vScrollBar_ValueChanged);
                DrawScrollBar.Add(s);

            }
        }

        /// <summary>
        /// Sets publishedApID to the scroll bar's app and records its current Value in
        /// previousValue, a single field shared by every scroll bar, so it holds the value from
        /// whichever bar was scrolled last.
        /// </summary>
        private void vScrollBar_ValueChanged(object sender, EventArgs e)
        {
            var scrollbar = (ScrollBar)sender;
            SharedDataStructures.publishedApID = Convert.ToInt32(scrollbar.AccessibleName);
            int newValue = scrollbar.Value;

            previousValue = newValue;


        }




    }

}
