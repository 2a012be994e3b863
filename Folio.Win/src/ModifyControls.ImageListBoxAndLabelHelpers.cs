/*
 * Handles user input on image list boxes and their scroll panels, and drives clock labels. Each
 * input handler reads the app number from the sender's AccessibleName into
 * SharedDataStructures.publishedApID. It then finds the component in AppComponentsList by the
 * sender's Tag, the type "ImageListbox" and that app number, and passes the procedure number
 * stored for the event to queueProcedureLines2, with zeros for the other two arguments. The clock
 * helpers attach tick handlers to WinForms timers that rewrite a label from
 * DrawLabelAppProcedureListBox. A shared flag records whether the 12- or 24-hour form was last
 * written.
 */
using System;
using System.Linq;
using Folio.SharedDataStructure;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using Form = System.Windows.Forms.Form;
using System.Data;

namespace Folio.Win
{
    public partial class ModifyControls
    {
        #region Helper Functions for ImageListbox and Panels

        private void WebView_DragEnter(object sender, DragEventArgs e)
        {
            // Text is offered as a copy; any other data gets None, so the cursor shows that
            // nothing can be dropped.
            if (e.Data.GetDataPresent(DataFormats.Text))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Turns a dropped absolute URL into a file entry: it asks DrawControls for the file type,
        /// downloads the bytes, stores both with the URL in FileManagerList and then queues the
        /// component's drop procedure. Non-text data, text that is not an absolute URI, or a null
        /// download adds nothing to the list and queues nothing.
        /// </summary>
        public async void WebView_DragDrop(object sender, DragEventArgs e)
        {
            Folio.Win.CustomControls.CustomImageListBox drop1 = (Folio.Win.CustomControls.CustomImageListBox)sender;

            string panelTag = drop1.Tag.ToString();
            SharedDataStructures.publishedApID = Convert.ToInt32(drop1.AccessibleName);

            // The match uses name, app number and type, so list boxes with the same Tag in
            // different apps are kept apart.
            int dropCallProcedureID = SharedDataStructures.AppComponentsList.FirstOrDefault(x =>
                x.ComponentName == panelTag && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "ImageListbox").OnDropCall;

            if (e.Data.GetDataPresent(DataFormats.Text))
            {
                string filePath = (string)e.Data.GetData(DataFormats.Text);

                Uri uriValue;
                // UriKind.Absolute accepts full addresses, and also rooted file paths, which parse
                // as file URIs; relative text fails here.
                if (Uri.TryCreate(filePath, UriKind.Absolute, out uriValue))
                {
                    if (!string.IsNullOrEmpty(filePath))
                    {
                        string dataType = await DrawControls.GetFileTypeFromUrlAsync(filePath);

                        byte[] result = null;
                        if (!string.IsNullOrEmpty(filePath))
                        {
                            result = await DrawControls.DownloadFileFromUrl(filePath);
                        }

                        if (result != null)
                        {
                            // The entry is added to the list before the procedure is queued, so it
                            // is already in FileManagerList when queueProcedureLines2 is called.
                            FileManager file = new FileManager();
                            file.VariableType = dataType;
                            file.SavedFile = result;
                            file.FileURL = filePath;
                            file.IsUrl = DrawControls.IsValidUrl;

                            SharedDataStructures.FileManagerList.Add(file);
                            BaseCoreCtlr.CoreCtrl.queueProcedureLines2(dropCallProcedureID, 0, 0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike WebView_DragEnter, non-text data leaves Effect at the value the drag arrived
        /// with.
        /// </summary>
        private void ImageList_DragIconEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.Text))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Records the row an item was dropped on and starts the drop procedure. If the component
        /// names an OnDropDataInfoVariable, the list box's DropRowNumber is written to that app
        /// variable before the procedure is queued. A missing component or an OnDropCall of zero or
        /// less queues nothing.
        /// </summary>
        private void ImageList_IconDrop(object sender, DragEventArgs e)
        {
            Folio.Win.CustomControls.CustomImageListBox loadButton1 = (Folio.Win.CustomControls.CustomImageListBox)sender;
            string CustomImageListBoxTag = loadButton1.Tag.ToString();
            SharedDataStructures.publishedApID = Convert.ToInt32(loadButton1.AccessibleName);
            int dropCallProcedureID = 0;
            AppComponents component = SharedDataStructures.AppComponentsList.FirstOrDefault(x =>
                x.ComponentName == CustomImageListBoxTag && x.ComponentType == "ImageListbox" && x.AppID == SharedDataStructures.publishedApID);

            // Set dropCallProcedureID value if the component is found
            if (component != null)
            {
                if (component.OnDropCall > 0)
                    dropCallProcedureID = component.OnDropCall;

                if (!string.IsNullOrEmpty(component.OnDropDataInfoVariable))
                {
                    // Get the drop row number from the ImageListBox
                    int dropRowNumber = loadButton1.DropRowNumber;

                    // Check if the variable exists
                    string variableName = component.OnDropDataInfoVariable;
                    // The same type number 1 is passed to UpdateToAppVariable below, so the lookup
                    // and the update address the same kind of variable.
                    int variableTypeNumber = 1;
                    int variableExists = SharedDataStructures.AppVariablesList.Count(x => x.VariableName == variableName && x.VariableTypeInteger == variableTypeNumber && x.AppID == SharedDataStructures.publishedApID);
                    Console.WriteLine(dropRowNumber.ToString());

                    // A count of zero adds a new variable; otherwise the existing one is updated,
                    // so repeat drops overwrite it, e.g. dropping on row 3 and then on row 5
                    // leaves 5.
                    if (variableExists == 0)
                    {
                        // Variable does not exist, so insert a new record
                        FolioSql.AddToAppVariables(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion, variableName, "Integer", dropRowNumber, SharedDataStructures.user_id, false);
                    }
                    else
                    {
                        // Variable already exists, so update the existing record
                        FolioSql.UpdateToAppVariable(variableName, dropRowNumber, SharedDataStructures.publishedApID, 1, false);
                    }
                }
            }

            // Call the queueProcedure method if dropCallProcedureID is greater than 0
            if (dropCallProcedureID > 0)
            {
                BaseCoreCtlr.CoreCtrl.queueProcedureLines2(dropCallProcedureID, 0, 0);
            }
        }

        private void ImageListBoxItem_DoubleClick(object sender, EventArgs e)
        {
            // The flag is set before the lookup, even when the component has no double-click
            // procedure.
            DrawControls.isDoubleClick = true;

            Folio.Win.CustomControls.CustomImageListBox dbclck1 = (Folio.Win.CustomControls.CustomImageListBox)sender;
            String str3 = null;
            int dblclck = 0;
            SharedDataStructures.publishedApID = Convert.ToInt32(dbclck1.AccessibleName);

            // str3 starts as null, so the lookup runs on each double-click.
            if (str3 != dbclck1.Tag.ToString())
            {
                str3 = dbclck1.Tag.ToString();

                AppComponents component = SharedDataStructures.AppComponentsList.FirstOrDefault(x =>
                    x.ComponentName == str3 && x.ComponentType == "ImageListbox" && x.AppID == SharedDataStructures.publishedApID);
                
                if(component != null)
                {
                    dblclck = component.OnDoubleClick;
                }
            }

            Console.WriteLine(dblclck);
            // An OnDoubleClick of zero, or no matching component, queues nothing.
            if (dblclck != 0)
                BaseCoreCtlr.CoreCtrl.queueProcedureLines2(dblclck, 0, 0);
        }

        /// <summary>
        /// Routes wheel movement on an image list box panel to the component's wheel-up or
        /// wheel-down procedure.
        /// </summary>
        public void ImageListboxMouseWheel(object sender, MouseEventArgs e)
        {
            Panel panel = (Panel)sender;
            SharedDataStructures.publishedApID = Convert.ToInt32(panel.AccessibleName);
            SharedDataStructures.GlobalPublishedApID = SharedDataStructures.publishedApID;
            panel.FindForm().ActiveControl = panel;

            MouseWheelPanelName = panel.Tag.ToString();

            if (!string.IsNullOrEmpty(MouseWheelPanelName))
            {
                AppComponents component = SharedDataStructures.AppComponentsList.FirstOrDefault(x =>
                    x.ComponentName == MouseWheelPanelName && x.ComponentType == "ImageListbox" && x.AppID == SharedDataStructures.publishedApID);
                if(component != null)
                {
                    SharedDataStructures.AppID = component.AppID;

                    // Both procedure numbers live in fields, so when the Tag is empty or no
                    // component matches, the numbers from the previous wheel event stay and are
                    // used below.
                    if (component.onMouseWheelDown != 0)
                    {
                        mouseWhellDownEvent = component.onMouseWheelDown;
                    }
                    else
                    {
                        mouseWhellDownEvent = 0;
                    }

                    if (component.onMouseWheelUp != 0)
                    {
                        mouseWhellUpEvent = component.onMouseWheelUp;
                    }
                    else
                    {
                        mouseWhellUpEvent = 0;
                    }
                }
            }

            // A positive Delta is a turn away from the user; zero or a negative value, e.g. -120
            // for one notch toward the user, takes the down branch.
            if (e.Delta > 0)
            {
                if (mouseWhellUpEvent != 0)
                {
                    BaseCoreCtlr.CoreCtrl.queueProcedureLines2(mouseWhellUpEvent, 0, 0);
                }
            }
            else
            {
                if (mouseWhellDownEvent != 0)
                {
                    BaseCoreCtlr.CoreCtrl.queueProcedureLines2(mouseWhellDownEvent, 0, 0);
                }
            }
        }

        #endregion

        #region Helper functions for Labels

        /// <summary>
        /// Each click adds the other form's tick handler to ClockTimer21 without removing earlier
        /// ones, and the handlers run in the order they were added. Starting from Hour12_Tick, one
        /// click gives Hour12_Tick then Hour24_Tick, so the 24-hour text is written last and flag
        /// becomes 24; the next click adds Hour12_Tick again, and the 12-hour form wins.
        /// </summary>
        protected void LocalTime_Click(object sender, EventArgs e)
        {
            if (flag == 12)
            {
                ClockTimer21.Tick += Hour24_Tick;
            }
            else
            {
                ClockTimer21.Tick += Hour12_Tick;
            }
        }

        /// <summary>
        /// Same toggling as LocalTime_Click, for ClockTimer2 and the label at selectedLabel2; flag
        /// is shared by both clocks, so a tick of either clock decides which handler the next click
        /// adds.
        /// </summary>
        protected static void LocalTime_Click2(object sender, EventArgs e)
        {
            if (flag == 12)
            {
                ClockTimer2.Tick += Hour24_Tick2;
            }
            else
            {
                ClockTimer2.Tick += Hour12_Tick2;
            }
        }

        /// <summary>
        /// Writes the 24-hour time, e.g. 14:05, then five spaces and the date, to the label stored
        /// under selectedLabel.
        /// </summary>
        protected static void Hour24_Tick(object sender, EventArgs e)
        {
            flag = 24; // Change the flag back to 24 hours if the hours mode is switched
            DateTime time = DateTime.Now;
            DrawControls.DrawLabelAppProcedureListBox[selectedLabel].Text = time.ToString("HH:mm") + "     " + time.ToString("M/d/yyyy");
        }

        protected static void Hour24_Tick2(object sender, EventArgs e)
        {
            flag = 24; // Change the flag back to 24 hours if the hours mode is switched
            DateTime time = DateTime.Now;
            DrawControls.DrawLabelAppProcedureListBox[selectedLabel2].Text = time.ToString("HH:mm") + "     " + time.ToString("M/d/yyyy");
        }

        /// <summary>
        /// Fills the label at once in 12-hour form, then ClockTimer2 refreshes the label stored
        /// under selectedLabel2 every 1000 ms through Hour12_Tick2.
        /// </summary>
        protected static void ClockClass2(Label labelHere)
        {
            DateTime time = DateTime.Now;
            ClockTimer2.Tick += Hour12_Tick2;
            ClockTimer2.Interval = 1000;
            ClockTimer2.Start();
            // A click on the clock switches between the 12- and 24-hour forms.
            labelHere.Click -= LocalTime_Click2;
            // Removing before adding leaves a single Click handler when ClockClass2 runs again on
            // the same label.
            labelHere.Click += LocalTime_Click2;
            flag = 12; // Set the flag to 12 hours 
            labelHere.Text = time.ToString("h:mm tt") + "   " + time.ToString("M/d/yyyy");
        }

        /// <summary>
        /// The first text shows only the hour and AM/PM, e.g. 2 PM, until the first tick writes the
        /// full time and date to the label stored under selectedLabel; flag is not set here and
        /// becomes 12 on that tick.
        /// </summary>
        protected void ClockClass(Label labelHere)
        {
            DateTime time = DateTime.Now;
            String hour = time.ToString("h tt");

            ClockTimer21.Tick += Hour12_Tick;
            ClockTimer21.Interval = 1000;
            ClockTimer21.Enabled = true;
            labelHere.Click -= LocalTime_Click;
            labelHere.Click += LocalTime_Click;
            labelHere.Text = hour;
        }

        /// <summary>
        /// An instance handler, unlike the others, but it writes the same static flag.
        /// </summary>
        public void Hour12_Tick(object sender, EventArgs e)
        {
            flag = 12; // Set the flag to 12 hours 
            DateTime time = DateTime.Now;
            DrawControls.DrawLabelAppProcedureListBox[selectedLabel].Text = time.ToString("h:mm tt") + "   " + time.ToString("M/d/yyyy");
        }

        protected static void Hour12_Tick2(object sender, EventArgs e)
        {
            // Once the label is disposed, the timer is turned off instead of writing to it, which
            // stops further ticks.
            if (!DrawControls.DrawLabelAppProcedureListBox[selectedLabel2].IsDisposed)
            {
                flag = 12; // Set the flag to 12 hours 
                DateTime time = DateTime.Now;
                DrawControls.DrawLabelAppProcedureListBox[selectedLabel2].Text = time.ToString("h:mm tt") + "   " + time.ToString("M/d/yyyy");
            }
            else
            {
                ClockTimer2.Enabled = false;
            }
        }

        #endregion

    }
}
