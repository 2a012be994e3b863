/*
 * Builds text boxes and timers for a running app from command parameters, places them in the app's
 * panels, and turns their events into procedure calls queued through
 * BaseCoreCtlr.CoreCtrl.queueProcedureLines2. Much of the state is static and shared in
 * SharedDataStructures. drawBitmapTextbox stages its box's settings there before reading them
 * back. The event handlers set publishedApID from the control's AccessibleName, then use it with
 * the control's Tag to find the matching component in AppComponentsList. Text changes either queue
 * their procedure at once or start a delay that uses textboxTextChange_StopWatch and the timer t,
 * and T_Elapsed ends that delay.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Timers;
using System.Windows.Forms;
using System.Data.SQLite;
using Folio.SharedDataStructure;
using Folio.Win.CustomControls;
using static Folio.Win.CustomControls.CustomDrawComponents;
using Font = System.Drawing.Font;

namespace Folio.Win
{
    public partial class DrawControls
    {
        /// <summary>
        /// Builds one CustomBitmapTextbox and adds it to DrawTextboxAppProcedureListBox. double1 to
        /// double4 give the left, top, width and height; string2 names a font component and string1
        /// is the starting text. integer5 picks the kind of parent container, and integer6 and
        /// integer7 are the enabled and visible codes, 20 for off and 21 for on. Positive double5,
        /// double6 and double7 override the font, the border code from integer1 and the mask flag
        /// from integer2.
        /// </summary>
        public void drawBitmapTextbox(int CommandID, int ApplicationID, int ProcedureID, int Id, SQLiteConnection localConnection, string objectName,
        int integer1, int integer2, int integer3, int integer4, int integer5, int integer6, int integer7, string string1,
        string string2, string string4, double double1, double double2, double double3, double double4, double double5, double double6, double double7, string parent, int ParentID)
        {
            var i = 0;
            var fontCount = 0;
            int drawTextboxMasked = 0;
            var drawTextboxSize2 = (float)0;
            FontStyle fontStyle = FontStyle.Regular;
            string drawTextboxTextAlignment = "";
            string fontName = "";
            string fontStyleRes = "";
            var drawTextboxTabStop = 0;
            string drawTextboxTabStopVar = "";

            // The geometry, font name, parent and name go into shared static fields, and the later
            // steps read them back from there. A font or parent lookup by ID below overwrites
            // these staged values before they are used.
            SharedDataStructure.SharedDataStructures.drawTextboxLeft = double1;
            SharedDataStructure.SharedDataStructures.drawTextboxTop = double2;
            SharedDataStructure.SharedDataStructures.drawTextboxWidth = double3;
            SharedDataStructure.SharedDataStructures.drawTextboxHeight = double4;
            SharedDataStructure.SharedDataStructures.drawTextboxFontStyle = string2;
            SharedDataStructure.SharedDataStructures.drawTextboxParent = parent;
            SharedDataStructure.SharedDataStructures.drawTextboxName = objectName;
            drawTextboxTabStopVar = string4;
            drawTextboxTabStop = integer5;
            drawTextboxTextAlignment = integer1.ToString();
            drawTextboxMasked = integer2;

            i += 1;
            // Each override applies only when positive. For example, integer1 = 0 with double6 =
            // 1.0 gives the code "1", while double6 = 0 keeps "0".
            if (double6 > 0)
            {
                drawTextboxTextAlignment = Convert.ToInt32(double6).ToString();
            }

            if (double7 > 0)
            {
                drawTextboxMasked = Convert.ToInt32(double7);
            }

            Console.WriteLine(drawTextboxTabStop);

            // A positive ParentID replaces the parent name with the resolved name of the published
            // app's line that has ProcedureID -1, CommandID 6003 and ObjectID equal to ParentID.
            if (ParentID > 0)
            {
                SharedDataStructure.SharedDataStructures.drawTextboxParent = SharedDataStructure.SharedDataStructures.ProcedurelinesDictionary[SharedDataStructure.SharedDataStructures.publishedApID]
                                                                            .FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 6003 && x.ObjectID == ParentID).objectNameResolved;
                Console.WriteLine(SharedDataStructure.SharedDataStructures.drawTextboxParent);
            }

            // Convert.ToInt32 rounds to the nearest integer, so 2.6 becomes font ID 3. A positive
            // ID swaps the font name for the resolved name of the CommandID 8001 line with that
            // ObjectID.
            int fontID = Convert.ToInt32(double5);
            if (fontID > 0)
            {
                SharedDataStructure.SharedDataStructures.drawTextboxFontStyle = SharedDataStructure.SharedDataStructures.ProcedurelinesDictionary[SharedDataStructure.SharedDataStructures.publishedApID]
                                                                            .FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 8001 && x.ObjectID == fontID).objectNameResolved;
                Console.WriteLine(SharedDataStructure.SharedDataStructures.drawTextboxFontStyle);
            }

            int fontIndex = 0;
            drawTextboxSize2 = 0;
            string fontVal = SharedDataStructure.SharedDataStructures.drawTextboxFontStyle;
            fontName = "";
            fontStyleRes = "";
            // The Font component supplies Integer1 as a font index, Integer2 to Integer4 as the
            // red, green and blue values, Double1 as the size, String1 as the face name and
            // String2 as a style code. If no component matches, fontCount stays 0 and the box
            // keeps its default font and colour.
            var appComponent = SharedDataStructure.SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == fontVal && x.AppID == ApplicationID && x.ComponentType == "Font");
            if (appComponent != null)
            {
                fontIndex = appComponent.Integer1;
                SharedDataStructure.SharedDataStructures.drawTextboxRed = appComponent.Integer2;
                SharedDataStructure.SharedDataStructures.drawTextboxGreen = appComponent.Integer3;
                SharedDataStructure.SharedDataStructures.drawTextboxBlue = appComponent.Integer4;
                drawTextboxSize2 = Convert.ToSingle(appComponent.Double1);
                fontName = appComponent.String1;
                fontStyleRes = appComponent.String2;
                var fontUrl = appComponent.String3;
                fontCount += 1;

                // Once fontNameDictionary has any entries, the face name comes from it by index
                // instead of from String1, so the index must be present there.
                if (SharedDataStructure.SharedDataStructures.fontNameDictionary.Count > 0)
                {
                    fontName = SharedDataStructure.SharedDataStructures.fontNameDictionary[fontIndex];
                }
            }

            // Only these exact letter orders are recognised. A code such as "UB" or "BUI" matches
            // no branch and leaves the style Regular, as set where it was declared.
            if (fontStyleRes == "")
            {
                fontStyle = FontStyle.Regular;
            }
            else if (fontStyleRes == "BIU")
            {
                fontStyle = FontStyle.Bold | FontStyle.Italic | FontStyle.Underline;
            }
            else if (fontStyleRes == "BI")
            {
                fontStyle = FontStyle.Bold | FontStyle.Italic;
            }
            else if (fontStyleRes == "BU")
            {
                fontStyle = FontStyle.Bold | FontStyle.Underline;
            }
            else if (fontStyleRes == "IU")
            {
                fontStyle = FontStyle.Italic | FontStyle.Underline;
            }
            else if (fontStyleRes == "B")
            {
                fontStyle = FontStyle.Bold;
            }
            else if (fontStyleRes == "I")
            {
                fontStyle = FontStyle.Italic;
            }
            else if (fontStyleRes == "U")
            {
                fontStyle = FontStyle.Underline;
            }

            CustomBitmapTextbox customtextbox = new CustomBitmapTextbox();
            // A parent of "Main Form", an empty parent name or integer5 = 2 places the box in an
            // app panel whose AccessibleDescription is "App Apps". That panel is taken from
            // NewPanel in coding mode, from LoginPanel for the "Desktop" app, or otherwise from
            // the NewPanel2 entry tagged with publishedApID. When several panels match, the last
            // one assigned wins.
            if (SharedDataStructure.SharedDataStructures.drawTextboxParent.Equals("Main Form") || SharedDataStructure.SharedDataStructures.drawTextboxParent.Equals("") || drawTextboxTabStop == 2)
            {
                if (SharedDataStructure.SharedDataStructures.ifCoding == 1)
                {
                    foreach (Panel activePanel in NewPanel.Controls.OfType<Panel>())
                    {
                        if (activePanel.AccessibleDescription == "App Apps")
                        {
                            customtextbox.Parent = activePanel;
                        }
                    }
                }
                else
                {
                    if (SharedDataStructure.SharedDataStructures.appName == "Desktop")
                    {
                        customtextbox.Parent = LoginPanel;
                        Console.WriteLine("loginPanel");
                    }
                    else
                    {
                        foreach (Panel activePanel in NewPanel2.FirstOrDefault(x => x.Tag.ToString() == SharedDataStructure.SharedDataStructures.publishedApID.ToString()).Controls.OfType<Panel>())
                        {
                            if (activePanel.AccessibleDescription == "App Apps")
                            {
                                customtextbox.Parent = activePanel;
                            }
                        }
                    }
                }
            }
            else if (drawTextboxTabStop == 0)
            {
                // For integer5 = 0 the parent is the PictureBox of this application whose Tag
                // equals the parent name. If there is no list or no match, the box gets no parent.
                List<PictureBox> pList;
                if (DrawPanelAppProcedureListBox.TryGetValue(ApplicationID, out pList))
                {
                    var p = pList.FirstOrDefault(x => x.Tag.ToString() == SharedDataStructure.SharedDataStructures.drawTextboxParent);
                    if (p != null)
                    {
                        customtextbox.Parent = p;
                    }
                }
            }
            else if (drawTextboxTabStop == 1)
            {
                // For integer5 = 1 the parent is looked up by application and name through both
                // indexers. Any other integer5 value leaves the box without a parent.
                customtextbox.Parent = DrawImageAppProcedure2[ApplicationID][SharedDataStructure.SharedDataStructures.drawTextboxParent];
                Console.WriteLine(DrawImageAppProcedure2[ApplicationID][SharedDataStructure.SharedDataStructures.drawTextboxParent].Tag.ToString());
            }

            customtextbox.transparentTextBox1.ImeMode = ImeMode.On;
            customtextbox.transparentTextBox1.Multiline = false;
            // Casting a double to int truncates toward zero, so a width of 120.7 becomes 120
            // pixels.
            customtextbox.Size = new System.Drawing.Size(
             (int)SharedDataStructure.SharedDataStructures.drawTextboxWidth,
             (int)SharedDataStructure.SharedDataStructures.drawTextboxHeight);
            customtextbox.Location = new System.Drawing.Point((int)SharedDataStructure.SharedDataStructures.drawTextboxLeft,
                   (int)SharedDataStructure.SharedDataStructures.drawTextboxTop);
            if (fontCount != 0)
            {
                customtextbox.transparentTextBox1.ForeColor = Color.FromArgb(SharedDataStructure.SharedDataStructures.drawTextboxRed, SharedDataStructure.SharedDataStructures.drawTextboxGreen, SharedDataStructure.SharedDataStructures.drawTextboxBlue);
                customtextbox.DrawFont = new Font(fontName, drawTextboxSize2, fontStyle);
            }

            // Only a mask value of exactly 1 turns on password display; any other value leaves the
            // text box's default.
            if (drawTextboxMasked == 1)
            {
                customtextbox.transparentTextBox1.Password = true;
            }

            // The codes 20 and 21 in integer7 replace the string4 text. Without them, string4
            // decides visibility directly.
            if (integer7 == 20)
            {
                drawTextboxTabStopVar = "false";
            }
            else if (integer7 == 21)
            {
                drawTextboxTabStopVar = "true";
            }

            // Both branches make the inner box transparent and borderless. Code "1" differs only
            // in turning off the rounded outer border.
            if (drawTextboxTextAlignment == "1")
            {
                customtextbox.transparentTextBox1.m_transparent = true;
                customtextbox.transparentTextBox1.BorderStyle = BorderStyle.None;
                customtextbox.RoundedBorder = false;
            }
            else
            {
                customtextbox.transparentTextBox1.m_transparent = true;
                customtextbox.transparentTextBox1.BorderStyle = BorderStyle.None;
                customtextbox.RoundedBorder = true;
            }

            // Only "false", compared case-insensitively, hides the box; any other text, including
            // an empty string, shows it.
            if (drawTextboxTabStopVar.ToLower().Equals("false"))
            {
                customtextbox.Visible = false;
            }
            else
            {
                customtextbox.Visible = true;
            }

            // The text is assigned before the TextChanged handler is attached, so the starting
            // text does not run TextboxTextChange. The Tag and AccessibleName values set below are
            // what every handler in this class uses to find the component and the app.
            customtextbox.transparentTextBox1.Text = string1;
            customtextbox.transparentTextBox1.AcceptsTab = false;
            customtextbox.BringToFront();
            customtextbox.transparentTextBox1.TextChanged += new EventHandler(TextboxTextChange);
            customtextbox.Tag = SharedDataStructure.SharedDataStructures.drawTextboxName;
            customtextbox.transparentTextBox1.Tag = SharedDataStructure.SharedDataStructures.drawTextboxName;
            customtextbox.transparentTextBox1.KeyDown += new KeyEventHandler(textBoxKeyDown2);
            customtextbox.transparentTextBox1.Click += new EventHandler(textBoxOnclick);
            customtextbox.AccessibleName = ApplicationID.ToString();
            customtextbox.transparentTextBox1.AccessibleName = ApplicationID.ToString();

            // Codes other than 20 and 21 leave Enabled at its default.
            if (integer6 == 20)
            {
                customtextbox.Enabled = false;
            }
            else if (integer6 == 21)
            {
                customtextbox.Enabled = true;
            }
            i -= 1;
            DrawTextboxAppProcedureListBox.Add(customtextbox);
        }
        /// <summary>
        /// Makes the clicked box's app the current and global published app. It then calls
        /// TabstopTab with false for every visible, non-null NewPanel2 entry whose Tag names a
        /// different app.
        /// </summary>
        private void textBoxOnclick(object sender, EventArgs e)
        {
            SharedDataStructure.SharedDataStructures.publishedApID = Convert.ToInt32(((TransparentTextBox)sender).AccessibleName);
            SharedDataStructure.SharedDataStructures.GlobalPublishedApID = SharedDataStructure.SharedDataStructures.publishedApID;
            for (int i = 0; i < NewPanel2.Count; i++)
            {
                if (NewPanel2[i] != null)
                {
                    if (NewPanel2[i].Visible == true)
                    {
                        if (NewPanel2[i].Tag.ToString() != SharedDataStructure.SharedDataStructures.publishedApID.ToString())
                        {
                            TabstopTab(NewPanel2[i], false);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Selects all text of the sender, which must be a RichTextBox for the call to succeed.
        /// </summary>
        private void textBoxEnter(object sender, EventArgs e)
        {
            (sender as RichTextBox).SelectAll();
        }
        /// <summary>
        /// Handles key presses in a drawn text box. When the box's Textbox component has a key map,
        /// the key value is stored in the integer app variable named by String2, and a mapped key
        /// queues its procedure. OnSpecialKey says which modifier must be held: 1 for Alt, 2 for
        /// Control, 3 for Shift. Afterwards, edge-of-text caret keys and Backspace on empty text
        /// are swallowed.
        /// </summary>
        void textBoxKeyDown2(object sender, KeyEventArgs e)
        {
            string textboxTag = "";
            TransparentTextBox tb = (TransparentTextBox)sender;
            textboxTag = tb.Tag.ToString();
            SharedDataStructure.SharedDataStructures.publishedApID = Convert.ToInt32(tb.AccessibleName);

            int keyDownEvent = 0;
            int keyDownKeyVal = 0;
            int keyPressed = 0;

            var appComponent = SharedDataStructure.SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == textboxTag && x.ComponentType == "Textbox" && x.AppID == SharedDataStructure.SharedDataStructures.publishedApID);
            if (appComponent != null)
            {
                if (appComponent.OnKeyDownKeyValuePair != null)
                {
                    SharedDataStructure.SharedDataStructures.AppID = appComponent.AppID;
                    SharedDataStructure.SharedDataStructures.publishedApID = appComponent.AppID;
                    // keyDownEvent, keyDownKeyVal and keyPressed stay 0 unless this exact key
                    // value is in the map. That keeps unmapped keys out of the branches below.
                    if (appComponent.OnKeyDownKeyValuePair.ContainsKey(e.KeyValue))
                    {
                        keyDownEvent = appComponent.OnKeyDownKeyValuePair[e.KeyValue];
                        keyDownKeyVal = e.KeyValue;
                        keyPressed = appComponent.OnSpecialKey;
                    }

                    // The round trip through ToString leaves the number unchanged, so res is the
                    // raw key value, for example 65 for the A key.
                    var x = e.KeyValue;
                    var res = Convert.ToInt32(x.ToString());

                    var variableName = appComponent.String2;
                    int variableTypeNumber = 1;
                    // The variable is created for the current user when no integer variable (type
                    // 1) with this name exists for the app; otherwise its value is overwritten.
                    if (SharedDataStructure.SharedDataStructures.AppVariablesList.Count(x => x.VariableName == variableName && x.VariableTypeInteger == variableTypeNumber && x.AppID == SharedDataStructure.SharedDataStructures.publishedApID) == 0)
                    {
                        FolioSql.AddToAppVariables<int>(SharedDataStructure.SharedDataStructures.publishedApID, SharedDataStructure.SharedDataStructures.appType, SharedDataStructure.SharedDataStructures.appVersion,
                        variableName, "Integer", res, SharedDataStructure.SharedDataStructures.user_id, false);
                    }
                    else
                    {
                        FolioSql.UpdateToAppVariable<int>(variableName, res, SharedDataStructure.SharedDataStructures.publishedApID, 1);
                    }
                }
            }

            // This branch is reached only for a mapped key with a positive OnSpecialKey. The key
            // is swallowed whether or not the required modifier is held, and the procedure is
            // queued only when it is held. The key comparisons inside always hold, because
            // keyDownKeyVal was copied from e.KeyValue.
            if (keyPressed > 0)
            {
                if (keyPressed == 1)
                {
                    if (e.Alt)
                    {
                        if (e.KeyValue == keyDownKeyVal)
                        {
                            lock (SharedDataStructure.SharedDataStructures.__lockObj)
                            {
                                BaseCoreCtlr.CoreCtrl.queueProcedureLines2(keyDownEvent);
                            }
                        }
                    }
                }
                else if (keyPressed == 2)
                {
                    if (e.Control)
                    {
                        if (e.KeyValue == keyDownKeyVal)
                        {
                            lock (SharedDataStructure.SharedDataStructures.__lockObj)
                            {
                                BaseCoreCtlr.CoreCtrl.queueProcedureLines2(keyDownEvent);
                            }
                        }
                    }
                }
                else if (keyPressed == 3)
                {
                    if (e.Shift)
                    {
                        if (e.KeyValue == keyDownKeyVal)
                        {
                            lock (SharedDataStructure.SharedDataStructures.__lockObj)
                            {
                                BaseCoreCtlr.CoreCtrl.queueProcedureLines2(keyDownEvent);
                            }
                        }
                    }
                }
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            else
            {
                // Without a modifier setting, a mapped key queues its procedure and is swallowed.
                // For an unmapped key keyDownKeyVal is still 0, so this test matches only a key
                // value of 0.
                if (e.KeyValue == keyDownKeyVal)
                {
                    lock (SharedDataStructure.SharedDataStructures.__lockObj)
                    {
                        BaseCoreCtlr.CoreCtrl.queueProcedureLines2(keyDownEvent);
                    }
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                }
            }

            // Backspace on an empty box is swallowed so that nothing further reaches the control.
            if (tb.Text == "")
            {
                if (e.KeyCode == Keys.Back)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                }
            }

            // suppress move caret - Up, Down, Left, Right
            try
            {
                // 1 << 17 equals Keys.Control, so the last four cases cover Ctrl+arrow with the
                // caret at position 0. Only Handled is set here, not SuppressKeyPress, and any
                // exception from the line checks is swallowed.
                if ((tb.GetLineFromCharIndex(tb.SelectionStart) == 0 && e.KeyData == Keys.Up) ||
                    (tb.GetLineFromCharIndex(tb.SelectionStart) == tb.GetLineFromCharIndex(tb.TextLength) && e.KeyData == Keys.Down) ||
                    (tb.SelectionStart == tb.TextLength && e.KeyData == Keys.Right) ||
                    (tb.SelectionStart == 0 && e.KeyData == Keys.Left) ||
                    (tb.SelectionStart == 0 && e.KeyCode == Keys.Left && (int)e.Modifiers == 1 << 17) ||
                    (tb.SelectionStart == 0 && e.KeyCode == Keys.Right && (int)e.Modifiers == 1 << 17) ||
                    (tb.SelectionStart == 0 && e.KeyCode == Keys.Up && (int)e.Modifiers == 1 << 17) ||
                    (tb.SelectionStart == 0 && e.KeyCode == Keys.Down && (int)e.Modifiers == 1 << 17))
                {
                    e.Handled = true;
                }
            }
            catch { }
        }
        /// <summary>
        /// Runs on every text change. It stamps timeStamp, makes the box's app current, applies the
        /// digit-only rule, and copies the text into String3 of every matching Textbox component.
        /// It then either queues the OnKeyDown procedure at once or starts the delayed path that
        /// T_Elapsed finishes.
        /// </summary>
        private void TextboxTextChange(object sender, EventArgs e)
        {
            string textboxTag = "";
            SharedDataStructure.SharedDataStructures.timeStamp = SharedLogics.GetTimestamp(DateTime.Now);
            TransparentTextBox tb = (TransparentTextBox)sender;
            SharedDataStructure.SharedDataStructures.publishedApID = Convert.ToInt32(tb.AccessibleName);
            SharedDataStructure.SharedDataStructures.GlobalPublishedApID = SharedDataStructure.SharedDataStructures.publishedApID;
            textboxTag = tb.Tag.ToString();
            var textBoxVal1 = tb.Text;
            Console.WriteLine(textBoxVal1);
            int propertyID = SharedDataStructure.SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentType == "Textbox" && x.AppID == SharedDataStructure.SharedDataStructures.publishedApID && x.ComponentName == textboxTag).propotyID;
            // For components with propotyID 2, any non-digit clears the whole box. Clearing raises
            // TextChanged again with an empty string. String3 below reads the box's current text,
            // so the rejected text is not kept.
            if (propertyID == 2 && Regex.IsMatch(tb.Text, "[^0-9]"))
            {
                tb.Text = string.Empty;
            }
            // Every component that matches the app, type and name gets the text, so duplicate
            // entries stay in step.
            SharedDataStructure.SharedDataStructures.AppComponentsList.Where(x => x.ComponentType == "Textbox" && x.AppID == SharedDataStructure.SharedDataStructures.publishedApID && x.ComponentName == textboxTag).ToList().ForEach(c => c.String3 = tb.Text);

            int onKeyDownRes = 0;
            int onKeyDownIntervalRes = 0;


            if (tb != null)
            {
                var appComponent = SharedDataStructure.SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == textboxTag && x.ComponentType == "Textbox" && x.AppID == SharedDataStructure.SharedDataStructures.publishedApID);
                if (appComponent != null)
                {
                    // timer_keyDownEvent and timer_interval are fields shared by all boxes. They
                    // hold the settings of the box edited most recently, and those are what
                    // T_Elapsed uses.
                    if (appComponent.OnKeyDown != 0)
                    {
                        timer_keyDownEvent = appComponent.OnKeyDown;
                        timer_interval = appComponent.OnKeyDownInterval;
                        onKeyDownRes = appComponent.OnKeyDown;
                        onKeyDownIntervalRes = appComponent.OnKeyDownInterval;
                    }
                    // With an interval set and non-empty text, the call is delayed. With empty
                    // text, for example after the digit rule clears the box, OnKeyDown is queued
                    // at once even if an interval is set.
                    if (onKeyDownIntervalRes > 0 && !String.IsNullOrEmpty(tb.Text))
                    {
                        // A stopwatch that is still running is not restarted, so the delay counts
                        // from the first change of a burst, not the last. A stopwatch that has run
                        // past 3000 ms is reset, which also stops it, so the next change starts a
                        // new delay.
                        if (textboxTextChange_StopWatch.ElapsedMilliseconds > 3000)
                        {
                            textboxTextChange_StopWatch.Reset();
                        }
                        if (!textboxTextChange_StopWatch.IsRunning)
                        {
                            textboxTextChange_StopWatch.Start();
                            // T_Elapsed is detached and attached again every time a delay starts,
                            // so the timer t holds a single handler.
                            t.Start();
                            t.Elapsed -= T_Elapsed;
                            t.Elapsed += T_Elapsed;
                        }
                    }
                    else
                    {
                        if (onKeyDownRes != 0)
                        {
                            BaseCoreCtlr.CoreCtrl.queueProcedureLines2(onKeyDownRes);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Runs on each tick of t. With timer_interval 500, a tick at 320 ms does nothing, and the
        /// first tick after 500 ms resets the stopwatch, stops t and posts the queued call. The
        /// lock covers only the posting. The posted delegate runs later through Form.BeginInvoke
        /// and reads timer_keyDownEvent and publishedApID at that moment, so a change in between
        /// alters what is queued.
        /// </summary>
        void T_Elapsed(object? sender, System.Timers.ElapsedEventArgs e)
        {
            if (textboxTextChange_StopWatch.ElapsedMilliseconds > timer_interval)
            {
                textboxTextChange_StopWatch.Reset();
                t.Stop();
                if (timer_keyDownEvent != 0)
                {
                    lock (SharedDataStructure.SharedDataStructures.__lockObj)
                    {
                        Form.BeginInvoke(new Action(() =>
                        {
                            BaseCoreCtlr.CoreCtrl.queueProcedureLines2(timer_keyDownEvent, 0, SharedDataStructure.SharedDataStructures.publishedApID);
                        }));
                    }
                }
            }
        }
        /// <summary>
        /// Creates a CustomTimer and adds it to DrawTimerAppProcedureListBox. integer2 becomes the
        /// interval only when integer1 is 51, and the timer starts enabled only when integer6 is
        /// 21. AccessibleName records the current publishedApID, not the ApplicationID argument, so
        /// the elapsed handler looks up the component under that app.
        /// </summary>
        public void drawTimer2(int CommandID, int ApplicationID, int ProcedureID, string objectName, int integer1, int integer2, int integer3,
        int integer4, int integer5, int integer6, string string1, string string2)
        {
            var drawTimerTabStop1 = integer6;
            string drawTimerName2 = objectName;

            CustomTimer drawTimer = new CustomTimer();
            drawTimer.Elapsed += new ElapsedEventHandler(drawTimerAppProcedureElapsed);
            if (integer1 == 51)
                drawTimer.Interval = (double)integer2;
            if (drawTimerTabStop1 == 21)
                drawTimer.Enabled = true;
            else
                drawTimer.Enabled = false;

            drawTimer.Tag = drawTimerName2;
            drawTimer.AccessibleName = SharedDataStructure.SharedDataStructures.publishedApID.ToString();

            DrawTimerAppProcedureListBox.Add(drawTimer);
        }
        /// <summary>
        /// On each tick, finds the Timer component by the timer's Tag and recorded app and takes
        /// its onClick procedure. A non-zero procedure is posted through Form.BeginInvoke, so it is
        /// queued again on every tick for as long as the timer stays enabled.
        /// </summary>
        public void drawTimerAppProcedureElapsed(System.Object sender, EventArgs e)
        {
            CustomTimer timer = (CustomTimer)sender;
            var thisAppID = Convert.ToInt32(timer.AccessibleName);
            int calledProcedureID = 0;
            var appComponent = SharedDataStructure.SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == timer.Tag.ToString() && x.ComponentType == "Timer" && x.AppID == thisAppID);
            if (appComponent != null)
            {
                calledProcedureID = appComponent.onClick;
            }
            if (calledProcedureID != 0)
            {
                Form.BeginInvoke(new Action(() =>
                {
                    BaseCoreCtlr.CoreCtrl.queueProcedureLines2(calledProcedureID);
                }));
            }
        }
    }
}
