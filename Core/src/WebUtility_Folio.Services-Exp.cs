/*
 * Event handlers for runtime-built WinForms controls (picture-box panels, labels, combo boxes and
 * rich or transparent text boxes) that turn mouse, key and selection events into queued
 * procedures. Most handlers read the app ID from the control's AccessibleName into
 * SharedDataStructures.publishedApID. They then find the AppComponents record whose ComponentName
 * equals the control's Tag within that app, and pass any nonzero procedure ID from it to
 * queueProcedureLines2 after setting AppID. Dragging is split across calls: LabelOnMouseLongDown
 * records the press point and sets Helper.isDragging, and the MouseUp handlers use that state to
 * move the control. Single panel clicks run through timer_panelClick, which a double-click
 * cancels.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Folio.SharedDataStructure;
using Folio.Win;

namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {
        /// <summary>
        /// Acts only on a right-button press over a PictureBox. Cursor size and the cursor-change
        /// flag come from the parent control's component record. The OnDrag flag comes from the
        /// image's own record. Dragging starts only when both are set. Convert.ToInt32 returns 0
        /// for a null AccessibleName and throws on non-numeric text.
        /// </summary>
        public static void LabelOnMouseLongDown(object sender, MouseEventArgs e)
        {
            bool cursorChange = false;
            bool onDrag = false;
            int cursorWidth = 0;
            int cursorHeight = 0;
            PictureBox image = (PictureBox)sender;
            SharedDataStructures.publishedApID = Convert.ToInt32(image.AccessibleName);
            if (e.Button == MouseButtons.Right)
            {
                AppComponents parentComponent = SharedDataStructures.AppComponentsList.FirstOrDefault(component =>
                    component.ComponentName == image.Parent.Tag.ToString() && component.AppID == SharedDataStructures.publishedApID);
                if (parentComponent != null && parentComponent.MouseCursorChange)
                {
                    cursorWidth = parentComponent.MouseCursorWidth;
                    cursorHeight = parentComponent.MouseCursorHeight;
                    cursorChange = parentComponent.MouseCursorChange;
                }
                // A missing record gives null through ?., and null == true is false, so onDrag
                // stays false.
                onDrag = SharedDataStructures.AppComponentsList.FirstOrDefault(component =>
                    component.ComponentName == image.Tag.ToString() && component.AppID == SharedDataStructures.publishedApID)?.OnDrag == true;
                if (cursorChange && onDrag)
                {
                    Helper.isDragging = true;
                    // The press point is in the image's client coordinates; the MouseUp handlers
                    // subtract it from the release point to get the distance moved.
                    Helper.currentX = e.X;
                    Helper.currentY = e.Y;
                    // The drag cursor is the image scaled to the parent's configured cursor size
                    // and shown on the parent control.
                    Bitmap cursorImage = ResizeBitmap((Bitmap)image.Image, cursorWidth, cursorHeight);
                    image.Parent.Cursor = CoreHelper.CursorFromBitmap(cursorImage);
                }
            }
        }

        /// <summary>
        /// Returns a new bitmap of exactly width by height with the whole source stretched into it.
        /// The caller owns the result. A zero or negative size makes the Bitmap constructor throw
        /// ArgumentException.
        /// </summary>
        public static Bitmap ResizeBitmap(Bitmap bmp, int width, int height)
        {
            Bitmap result = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(result))
            {
                graphics.DrawImage(bmp, 0, 0, width, height);
            }
            return result;
        }

        public void image_MouseUp(object sender, MouseEventArgs e)
        {
            int procedureId = 0;
            PictureBox image = (PictureBox)sender;
            SharedDataStructures.publishedApID = Convert.ToInt32(image.AccessibleName);
            // Completes a drag started by LabelOnMouseLongDown. Press and release are both
            // relative to the image, which has not moved yet, so the difference is the pointer's
            // travel. For example, pressed at (10,5) and released at (30,12), Left grows by 20 and
            // Top by 7.
            if (Helper.isDragging)
            {
                image.Top = image.Top + (e.Y - Helper.currentY);
                image.Left = image.Left + (e.X - Helper.currentX);
                image.Parent.Cursor = Cursors.Default;
                Helper.isDragging = false;
            }
            // DraggingTimer is stopped on every release, whether or not a drag was active.
            DraggingTimer.Stop();
            if (e.Button == MouseButtons.Left)
            {
                AppComponents component = SharedDataStructures.AppComponentsList.FirstOrDefault(item =>
                    item.ComponentName == image.Tag.ToString() && item.AppID == SharedDataStructures.publishedApID);
                if (component != null)
                {
                    SharedDataStructures.AppID = component.AppID;
                    // The procedure taken is onMouseleftUp, and it is read only when the record's
                    // onClick is nonzero.
                    if (component.onClick != 0)
                    {
                        procedureId = component.onMouseleftUp;
                    }
                }
                if (procedureId != 0)
                {
                    SharedDataStructures.publishedApID = SharedDataStructures.AppID;
                    queueProcedureLines2(procedureId, 0, 0);
                }
            }
        }

        /// <summary>
        /// Same drag completion as image_MouseUp for labels, but a release never queues a
        /// procedure.
        /// </summary>
        public static void Label_MouseUp(object sender, MouseEventArgs e)
        {
            Label label = (Label)sender;
            SharedDataStructures.publishedApID = Convert.ToInt32(label.AccessibleName);
            if (Helper.isDragging)
            {
                label.Top = label.Top + (e.Y - Helper.currentY);
                label.Left = label.Left + (e.X - Helper.currentX);
                label.Parent.Cursor = Cursors.Default;
                Helper.isDragging = false;
            }
            DraggingTimer.Stop();
        }

        /// <summary>
        /// The lookup uses the current publishedApID rather than this combo's AccessibleName. If no
        /// record matches, parentName is null and the tooltip ends with an empty parent.
        /// </summary>
        private void comboboxMouseEnter(object sender, EventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            string comboBoxTag = comboBox.Tag.ToString();
            string parentName = SharedDataStructures.AppComponentsList.FirstOrDefault(component =>
                component.ComponentName == comboBoxTag && component.AppID == SharedDataStructures.publishedApID)?.ParentNameResolved;
            tip.Show(comboBoxTag + ", Parent: " + parentName, comboBox);
        }

        /// <summary>
        /// Two records are checked in order: the app's "AppPanel2" record, then the panel's own
        /// record. A key mapping in the second overrides procedureId and matchedKey from the first.
        /// specialKey comes only from AppPanel2. For example, if AppPanel2 maps 83 to procedure 7
        /// with OnSpecialKey 2, Ctrl+S queues 7 and a plain S queues nothing. If the panel also
        /// maps 83 to 9, Ctrl+S queues 9.
        /// </summary>
        private void panelOnKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            PictureBox panel = (PictureBox)sender;
            string panelTag = panel.Tag.ToString();
            SharedDataStructures.publishedApID = Convert.ToInt32(panel.AccessibleName);
            SharedDataStructures.AppID = SharedDataStructures.publishedApID;
            int procedureId = 0;
            int matchedKey = 0;
            int specialKey = 0;
            AppComponents component = SharedDataStructures.AppComponentsList.FirstOrDefault(item =>
                item.ComponentName == "AppPanel2" && item.AppID == SharedDataStructures.publishedApID);
            if (component != null && component.OnKeyDownKeyValuePair != null)
            {
                SharedDataStructures.AppID = component.AppID;
                SharedDataStructures.publishedApID = component.AppID;
                if (component.OnKeyDownKeyValuePair.ContainsKey(e.KeyValue))
                {
                    procedureId = component.OnKeyDownKeyValuePair[e.KeyValue];
                    matchedKey = e.KeyValue;
                    specialKey = component.OnSpecialKey;
                }
            }
            component = SharedDataStructures.AppComponentsList.FirstOrDefault(item =>
                item.ComponentName == panelTag && item.AppID == SharedDataStructures.publishedApID);
            if (component != null && component.OnKeyDownKeyValuePair != null)
            {
                SharedDataStructures.AppID = component.AppID;
                SharedDataStructures.publishedApID = component.AppID;
                if (component.OnKeyDownKeyValuePair.ContainsKey(e.KeyValue))
                {
                    procedureId = component.OnKeyDownKeyValuePair[e.KeyValue];
                    matchedKey = e.KeyValue;
                }
            }
            // A positive specialKey other than 2 blocks queuing entirely. Only the value 2 is
            // handled, and it requires Ctrl.
            if (specialKey > 0)
            {
                if (specialKey == 2 && e.Control && e.KeyValue == matchedKey)
                {
                    queueProcedureLines2(procedureId, 0, 0);
                }
            }
            else if (e.KeyValue == matchedKey)
            {
                queueProcedureLines2(procedureId, 0, 0);
            }
        }

        private void comboboxOnChange2(object sender, EventArgs e)
        {
            int procedureId = 0;
            ComboBox combo = (ComboBox)sender;
            string selectedText = "";
            SharedDataStructures.publishedApID = Convert.ToInt32(combo.AccessibleName);
            SharedDataStructures.AppID = SharedDataStructures.publishedApID;
            int selectedIndex = combo.SelectedIndex;
            // SelectedIndex -1 means nothing is selected. selectedText then stays empty, and -1 is
            // stored as the index.
            if (selectedIndex != -1)
            {
                selectedText = combo.SelectedItem.ToString();
            }
            // Every matching record of type "Combobox" gets the selection; ToList is needed
            // because ForEach is a List method. The OnChange lookup below matches by name and app
            // only, so it can pick a record of another type.
            SharedDataStructures.AppComponentsList
                .Where(item => item.ComponentName == combo.Tag.ToString() && item.AppID == SharedDataStructures.publishedApID && item.ComponentType == "Combobox")
                .ToList()
                .ForEach(item =>
                {
                    item.String3 = selectedText;
                    item.Integer1 = selectedIndex;
                });
            Console.WriteLine(combo.Tag.ToString());
            AppComponents component = SharedDataStructures.AppComponentsList.FirstOrDefault(item =>
                item.ComponentName == combo.Tag.ToString() && item.AppID == SharedDataStructures.publishedApID);
            int matchCount = SharedDataStructures.AppComponentsList.ToList().Count(item =>
                item.ComponentName == combo.Tag.ToString() && item.AppID == SharedDataStructures.publishedApID);
            Console.WriteLine(matchCount);
            if (component != null)
            {
                SharedDataStructures.AppID = component.AppID;
                if (component.OnChange != 0)
                {
                    procedureId = component.OnChange;
                }
            }
            if (procedureId != 0)
            {
                SharedDataStructures.publishedApID = SharedDataStructures.AppID;
                queueProcedureLines2(procedureId, 0, 0);
            }
        }

        /// <summary>
        /// Disabling the click timer keeps a pending single click from also firing through
        /// timer_panelClick_Tick when a double-click arrives.
        /// </summary>
        private void panel_DoubleClick(object sender, EventArgs e)
        {
            timer_panelClick.Enabled = false;
            modifyControls.image_DoubleClick(sender, e);
        }

        private void timer_panelClick_Tick(object sender, EventArgs e)
        {
            // The single click fires when the counter reaches 5. Resetting it to 1 means reaching
            // 5 again from there takes four ticks.
            panelClick_Counter++;
            if (panelClick_Counter == 5)
            {
                panelClick_Counter = 1;
                timer_panelClick.Enabled = false;
                panelClick2(panelclickSender, e);
            }
        }

        /// <summary>
        /// Runs the panel's click procedure after recording the click point. The app ID is stored
        /// in thisAppID and GlobalPublishedApID as well as publishedApID.
        /// </summary>
        private void panelClick2(object sender, EventArgs e)
        {
            PictureBox panel = (PictureBox)sender;
            int appId = 0;
            int procedureId = 0;
            SharedDataStructures.publishedApID = Convert.ToInt32(panel.AccessibleName);
            SharedDataStructures.thisAppID = SharedDataStructures.publishedApID;
            SharedDataStructures.GlobalPublishedApID = SharedDataStructures.publishedApID;
            // Every visible panel in NewPanel2 whose Tag differs from this app's ID text is passed
            // to TabstopTab with false. Null entries are skipped.
            for (int index = 0; index < DrawControls.NewPanel2.Count; index++)
            {
                if (DrawControls.NewPanel2[index] != null && DrawControls.NewPanel2[index].Visible && DrawControls.NewPanel2[index].Tag.ToString() != SharedDataStructures.publishedApID.ToString())
                {
                    TabstopTab(DrawControls.NewPanel2[index], false);
                }
            }
            AppComponents component = SharedDataStructures.AppComponentsList.FirstOrDefault(item =>
                item.ComponentName == panel.Tag.ToString() && item.AppID == SharedDataStructures.thisAppID);
            if (component != null)
            {
                Console.WriteLine(component.onClick);
                Console.WriteLine(component.Integer5);
                appId = component.AppID;
                if (component.onClick != 0)
                {
                    procedureId = component.onClick;
                }
                // The position is read when this method runs. Through the timer, that is after the
                // tick delay rather than at the moment of the click. X goes into the app variable
                // named by String1, and Y into the one named by String2.
                int clickY = panel.PointToClient(Cursor.Position).Y;
                int clickX = panel.PointToClient(Cursor.Position).X;
                FolioSql.UpdateToAppVariable<int>(component.String1, clickX, SharedDataStructures.publishedApID, 1, false);
                FolioSql.UpdateToAppVariable<int>(component.String2, clickY, SharedDataStructures.publishedApID, 1, false);
            }
            if (procedureId != 0)
            {
                SharedDataStructures.publishedApID = appId;
                SharedDataStructures.AppID = appId;
                queueProcedureLines2(procedureId, 0, 0);
            }
        }

        /// <summary>
        /// Acts only when VisiblePanel is 1 and the running app's panel is not already at the
        /// origin. The panel is moved to (0,0) and sized to the primary screen. A second
        /// double-click once the panel is at the origin does nothing.
        /// </summary>
        private void panelDoubleClick2(object sender, EventArgs e)
        {
            PictureBox panel = (PictureBox)sender;
            int appId = 0;
            int procedureId = 0;
            SharedDataStructures.publishedApID = Convert.ToInt32(panel.AccessibleName);
            SharedDataStructures.thisAppID = SharedDataStructures.publishedApID;
            if (SharedDataStructures.VisiblePanel == 1 && DrawControls.NewPanel2[runningApp].Location != new Point(0, 0))
            {
                DrawControls.NewPanel2[runningApp].Location = new Point(0, 0);
                DrawControls.NewPanel2[runningApp].Size = new Size(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height);
                // As in the other handlers, this lookup matches the component name within the
                // clicked panel's app.
                AppComponents component = SharedDataStructures.AppComponentsList.FirstOrDefault(item =>
                    item.ComponentName == panel.Tag.ToString() && item.AppID == SharedDataStructures.thisAppID);
                if (component != null)
                {
                    appId = component.AppID;
                    // The procedure queued is OnResize, and it is read only when onClick is
                    // nonzero.
                    if (component.onClick != 0)
                    {
                        procedureId = component.OnResize;
                    }
                }
                if (procedureId != 0)
                {
                    SharedDataStructures.publishedApID = appId;
                    SharedDataStructures.AppID = appId;
                    queueProcedureLines2(procedureId, 0, 0);
                }
            }
        }

        private void RichtextBoxKeyDown2(object sender, KeyEventArgs e)
        {
            RichTextBox richTextBox = (RichTextBox)sender;
            string textboxTag = richTextBox.Tag.ToString();
            SharedDataStructures.publishedApID = Convert.ToInt32(richTextBox.AccessibleName);
            int procedureId = 0;
            AppComponents component = SharedDataStructures.AppComponentsList.FirstOrDefault(item =>
                item.ComponentName == textboxTag && item.AppID == SharedDataStructures.publishedApID);
            // With a nonzero OnKeyDown, every key press is stored as a double in the app variable
            // named by String2. The variable is added when the app has none of that name;
            // otherwise it is updated. Pressing A, for example, stores 65.
            if (component != null && component.OnKeyDown != 0)
            {
                procedureId = component.OnKeyDown;
                SharedDataStructures.AppID = component.AppID;
                SharedDataStructures.publishedApID = component.AppID;
                double keyValue = e.KeyValue;
                string variableName = component.String2;
                int variableCount = SharedDataStructures.AppVariablesList.Count(variable =>
                    variable.VariableName == variableName && variable.AppID == SharedDataStructures.publishedApID);
                if (variableCount == 0)
                {
                    FolioSql.AddToAppVariables<double>(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion, variableName, "double", keyValue, SharedDataStructures.user_id, false);
                }
                else
                {
                    FolioSql.UpdateToAppVariable<double>(variableName, keyValue, SharedDataStructures.publishedApID, 1, false);
                }
            }
            if (procedureId != 0)
            {
                // On Enter the procedure runs under a wait cursor and is timed. SuppressKeyPress
                // keeps the Enter from reaching the text box, and the early return avoids queuing
                // the procedure twice.
                if (e.KeyCode == Keys.Enter)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    Stopwatch stopwatch = Stopwatch.StartNew();
                    queueProcedureLines2(procedureId, 0, 0);
                    stopwatch.Stop();
                    Console.WriteLine("Total " + stopwatch.ElapsedMilliseconds.ToString());
                    Cursor.Current = Cursors.Default;
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    return;
                }
                queueProcedureLines2(procedureId, 0, 0);
            }
        }

        /// <summary>
        /// The extra parameters mean this is attached through a wrapper that supplies the procedure
        /// ID and interval. Each tick checks how long textboxTextChange_StopWatch has run. With
        /// interval 500, a tick at 320 ms does nothing and a tick at 610 ms resets the watch, stops
        /// t and queues the procedure. A keyDownEvent of 0 only stops the timer.
        /// </summary>
        private void T_Elapsed(object sender, System.Timers.ElapsedEventArgs e, int keyDownEvent, int interval)
        {
            if (textboxTextChange_StopWatch.ElapsedMilliseconds > interval)
            {
                textboxTextChange_StopWatch.Reset();
                t.Stop();
                if (keyDownEvent != 0)
                {
                    queueProcedureLines2(keyDownEvent, 0, 0);
                }
            }
        }

        private void textBoxEnter(object sender, EventArgs e)
        {
            // With as, a sender that is not a RichTextBox becomes null and SelectAll throws
            // NullReferenceException.
            RichTextBox richTextBox = sender as RichTextBox;
            richTextBox.SelectAll();
        }

        /// <summary>
        /// Classifies text by the first parse that succeeds, so order matters. "42" gives "int",
        /// "3.5" gives "double" through the float check, "true" gives "boolean" and a date gives
        /// "datetime". Parsing uses the current culture, so decimal and date formats depend on it.
        /// </summary>
        public string GetType(string value)
        {
            if (int.TryParse(value, out _))
            {
                return "int";
            }
            if (float.TryParse(value, out _))
            {
                return "double";
            }
            if (bool.TryParse(value, out _))
            {
                return "boolean";
            }
            if (double.TryParse(value, out _))
            {
                return "double";
            }
            if (DateTime.TryParse(value, out _))
            {
                return "datetime";
            }
            return "string";
        }

        /// <summary>
        /// Same tooltip as comboboxMouseEnter, for TransparentTextBox controls. It also looks up
        /// the parent under the current publishedApID.
        /// </summary>
        private void textBoxMouseEnter(object sender, EventArgs e)
        {
            TransparentTextBox textBox = (TransparentTextBox)sender;
            string textboxTag = textBox.Tag.ToString();
            string parentName = SharedDataStructures.AppComponentsList.FirstOrDefault(component =>
                component.ComponentName == textboxTag && component.AppID == SharedDataStructures.publishedApID)?.ParentNameResolved;
            tip.Show(textboxTag + ", Parent: " + parentName, textBox);
        }
    }
}
