/*
 * Event handlers for picture boxes and image list boxes turn mouse, wheel and drag-and-drop input
 * into queued procedures. Each handler reads the app id from the control's AccessibleName and the
 * component name from its Tag. It finds the matching AppComponents entry and passes that entry's
 * procedure id to BaseCoreCtlr.CoreCtrl.queueProcedureLines2. The handlers share state through
 * SharedDataStructures.publishedApID and AppID, which each handler overwrites. Dragging runs in
 * this order: MouseMove starts DoDragDrop, GiveFeedback sets a custom cursor once per drag, and
 * MouseMove clears cursorAssigned when the drag ends. Helpers convert SVG to a bitmap, shrink
 * images to fit a container, and fire long-press handling from a timer.
 */
using Folio.Win.CustomControls;
using Folio.SharedDataStructure;
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using System.Media;
using System.Drawing;
using Svg;
using Image = System.Drawing.Image;
using Azure.Storage.Blobs;
using System.Security.Cryptography;
using Google.Protobuf.WellKnownTypes;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using System.Drawing.Drawing2D;
using Cursor = System.Windows.Forms.Cursor;
using Keys = System.Windows.Forms.Keys;


namespace Folio.Win
{
    public partial class ModifyControls
    {
        /// <summary>
        /// Runs the wheel-up or wheel-down procedure set for the image component under the wheel.
        /// </summary>
        public void ImageMouseWheel(object sender, MouseEventArgs e)
        {

            PictureBox c = (PictureBox)sender;
            // Convert.ToInt32 returns 0 for a null AccessibleName and throws FormatException for
            // non-numeric text.
            SharedDataStructures.publishedApID = Convert.ToInt32(c.AccessibleName);
            SharedDataStructures.GlobalPublishedApID = SharedDataStructures.publishedApID;
            // Makes the picture box the active control, because WinForms sends wheel messages to
            // the focused control.
            c.FindForm().ActiveControl = c;
            MouseWheelPanelName = c.Tag.ToString();
            // If the tag is empty or no component matches, mouseWhellUpEvent and
            // mouseWhellDownEvent keep the values from the previous wheel event.
            if (!string.IsNullOrEmpty(MouseWheelPanelName))
            {
                AppComponents appList = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == MouseWheelPanelName && x.ComponentType == "Image" && x.AppID == SharedDataStructures.publishedApID);
                if (appList != null)
                {
                    SharedDataStructures.AppID = appList.AppID;
                    // Both if/else pairs amount to copying the component's value, with 0 meaning
                    // no procedure.
                    if (appList.onMouseWheelDown != 0)
                    {
                        mouseWhellDownEvent = appList.onMouseWheelDown;
                    }
                    else
                    {
                        mouseWhellDownEvent = 0;
                    }

                    if (appList.onMouseWheelUp != 0)
                    {
                        mouseWhellUpEvent = appList.onMouseWheelUp;
                    }
                    else
                    {
                        mouseWhellUpEvent = 0;
                    }
                }
            }

            // A positive Delta means the wheel turned up. Any other Delta, including zero, goes to
            // the down procedure.
            if (e.Delta > 0)
            {
                if (mouseWhellUpEvent != 0)
                {
                    BaseCoreCtlr.CoreCtrl.queueProcedureLines2(mouseWhellUpEvent, 0, 0);
                }
            }
            else if (mouseWhellDownEvent != 0)
            {
                BaseCoreCtlr.CoreCtrl.queueProcedureLines2(mouseWhellDownEvent, 0, 0);
            }
        }

        /// <summary>
        /// Queues the component's OnDragCall procedure and then starts a text drag from the form.
        /// The lookup uses whatever publishedApID an earlier handler left, and it does not filter
        /// by ComponentType.
        /// </summary>
        public void Image_MouseDown(object sender, MouseEventArgs e)
        {
            PictureBox picbox = (PictureBox)sender;
            String ImageTag = picbox.Tag.ToString();
            int procToRun = 0;
            
            // procToRun only becomes positive when imageItm was found, so the use of imageItm
            // below cannot see null.
            AppComponents imageItm = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == ImageTag && x.AppID == SharedDataStructures.publishedApID);  
            if (imageItm != null )
            {
                if (imageItm.OnDragCall > 0)
                {
                    procToRun = imageItm.OnDragCall;
                }
            }
            
            if (procToRun > 0) {
                // The procedure is queued under the app id of the component matched here.
                SharedDataStructures.AppID = imageItm.AppID;
                SharedDataStructures.publishedApID = SharedDataStructures.AppID;
                BaseCoreCtlr.CoreCtrl.queueProcedureLines2(procToRun, 0, 0);
            }
            // DoDragDrop blocks until the drop completes or is cancelled, so nothing after it runs
            // during the drag.
            this.Form.DoDragDrop(picbox.Text, DragDropEffects.Copy);
        }
        /// <summary>
        /// Accepts only text data as a copy. Any other data leaves Effect unchanged, and WinForms
        /// raises DragDrop only when the effect permits a drop.
        /// </summary>
        private void Image_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.Text))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }
        /// <summary>
        /// Runs the OnDropCall procedure of the image component that received the drop.
        /// </summary>
        private void Image_DragDrop(object sender, DragEventArgs e)
        {
            PictureBox picbox = (PictureBox)sender;
            String ImageTag = picbox.Tag.ToString();
            int procToRun = 0;

            // This lookup uses the current publishedApID; the handler itself does not read it from
            // the control.
            AppComponents imageItm = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == ImageTag && x.ComponentType == "Image" && x.AppID == SharedDataStructures.publishedApID);  
            if (imageItm != null)
            {
                if (imageItm.OnDropCall > 0)
                {
                    procToRun = imageItm.OnDropCall;
                }
            }
            if (procToRun > 0)
            {
                SharedDataStructures.AppID = imageItm.AppID;
                SharedDataStructures.publishedApID = SharedDataStructures.AppID;
                BaseCoreCtlr.CoreCtrl.queueProcedureLines2(procToRun, 0, 0);
            }
        }

        /// <summary>
        /// Renders an SVG stream to a bitmap by encoding it as PNG and decoding it again.
        /// </summary>
        public Image ConvertSVGtoPNG(MemoryStream svgFile)
        {
            Image pngimgage = null;
            // The using block disposes the caller's MemoryStream, so the caller must not use
            // svgFile after this call.
            using (var svgStream = svgFile)
            {
                // Load SVG document from stream
                SvgDocument svg = SvgDocument.Open<SvgDocument>(svgStream);
                // Draw renders at the document's own size; no resizing happens here.
                Bitmap bitmap_ = svg.Draw();

                // Create a memory stream to save PNG
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    bitmap_.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);

                    // Convert memory stream to Bitmap
                    using (Image streamImage = Image.FromStream(memoryStream))
                    {
                        // Copying into a new Bitmap lets the result outlive memoryStream. An image
                        // from Image.FromStream needs its stream to stay open for as long as the
                        // image is used.
                        pngimgage = new Bitmap(streamImage);
                    }
                }
            }
            return pngimgage;
        }

        /// <summary>
        /// Left-click handler for image components: it stores the click point, writes it into app
        /// variables, and queues onClickBasedOnMouseLocation.
        /// </summary>
        private void imageOnClick(object sender, EventArgs e)
        {
            int procToRun = 0;
            // This cast throws if the event does not supply MouseEventArgs, so the handler must be
            // wired to a mouse event such as MouseClick.
            MouseEventArgs me = (MouseEventArgs)e;
            var image = (PictureBox)sender;
            SharedDataStructures.publishedApID = Convert.ToInt32(image.AccessibleName);
            Console.WriteLine($"X: {me.X} Y: {me.Y}");
            if (me.Button == MouseButtons.Left)
            {
                AppComponents imageItm = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == image.Tag.ToString() && x.ComponentType == "Image" && x.AppID == SharedDataStructures.publishedApID);
                if (imageItm != null)
                {
                    SharedDataStructures.AppID = imageItm.AppID;
                    if (imageItm.onClickBasedOnMouseLocation != 0)
                    {
                        procToRun = imageItm.onClickBasedOnMouseLocation;
                        imageItm.MouseCursorPointX = me.X;
                        imageItm.MouseCursorPointY = me.Y;
                        Console.WriteLine($"X: {me.X} Y: {me.Y}");
                        // The X and Y values are written to the variables named by String1 and
                        // String2 before the procedure is queued, so the procedure can read the
                        // click point.
                        FolioSql.UpdateToAppVariable(imageItm.String1,me.X, SharedDataStructures.publishedApID,1);
                        FolioSql.UpdateToAppVariable(imageItm.String2,me.Y, SharedDataStructures.publishedApID,1);
                    }
                }
                // The procedure runs under the AppID of the matched component, which can differ
                // from the AccessibleName value read above.
                if (procToRun != 0)
                {
                    SharedDataStructures.publishedApID = SharedDataStructures.AppID;
                    BaseCoreCtlr.CoreCtrl.queueProcedureLines2(procToRun, 0, 0);
                }

            }
        }
        
        /// <summary>
        /// Scales an image down to fit the container while keeping its aspect ratio; an image
        /// already fitting both dimensions is returned unchanged.
        /// </summary>
        public Image resizeImage(Image image, Control container)
        {
            if (image.Width > container.Width || image.Height > container.Height)
            {
                // Example: an 800x400 image in a 200x300 container gives ratio 2.0, width 200 and
                // height 100, which fits. A 400x800 image in a 300x200 container gives height 600,
                // which is over 200, so height is clamped to 200 and width becomes 100.
                double aspectRatio = (double)image.Width / image.Height;
                int newWidth = container.Width;
                int newHeight = (int)(newWidth /aspectRatio); 
                if (newHeight > container.Height)
                {
                    newHeight = container.Height;
                    newWidth = (int)(newHeight * aspectRatio);
                }

                return new Bitmap(image, newWidth, newHeight);
            }

            // The same instance is returned here, so a caller disposing both the input and the
            // result would dispose one object twice.
            return image;
        }

        /// <summary>
        /// Left double-click queues OnDoubleClick and records the point in the String1 and String2
        /// variables; right double-click queues OnRightDoubleClick without recording the point.
        /// </summary>
        public void image_DoubleClick(object sender, EventArgs e)
        {
            int procToRun = 0;
            MouseEventArgs me = (MouseEventArgs)e;
            var image = (PictureBox)sender;
            SharedDataStructures.publishedApID = Convert.ToInt32(image.AccessibleName);
            // The lookups in this method do not filter by ComponentType, so any component type
            // with the matching name and app id can match.
            if (me.Button == MouseButtons.Left)
            {
                AppComponents imageItm =  SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == image.Tag.ToString() && x.AppID == SharedDataStructures.publishedApID); 
                if (imageItm != null)
                { 
                    SharedDataStructures.AppID = imageItm.AppID; 
                    if (imageItm.OnDoubleClick != 0)
                    {
                        procToRun = imageItm.OnDoubleClick;
                        imageItm.MouseCursorPointX = me.X;
                        imageItm.MouseCursorPointY = me.Y;
                        Console.WriteLine($"X: {me.X} Y: {me.Y}");
                        FolioSql.UpdateToAppVariable(imageItm.String1,me.X, SharedDataStructures.publishedApID,1);
                        FolioSql.UpdateToAppVariable(imageItm.String2,me.Y, SharedDataStructures.publishedApID,1);
                    }
                }
                if (procToRun != 0)
                {
                   SharedDataStructures.publishedApID = SharedDataStructures.AppID;
                   BaseCoreCtlr.CoreCtrl.queueProcedureLines2(procToRun, 0, 0);
                }
                
            }
            if (me.Button == MouseButtons.Right)
            {
                // Writes to the console how many components share this name and app id; only the
                // first match is used below.
                Console.WriteLine(SharedDataStructures.AppComponentsList.Count(x => x.ComponentName == image.Tag.ToString() && x.AppID == SharedDataStructures.publishedApID));
                AppComponents imageItm =  SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == image.Tag.ToString() && x.AppID == SharedDataStructures.publishedApID); 
                if (imageItm != null)
                { 
                    SharedDataStructures.AppID = imageItm.AppID; 
                    if (imageItm.OnRightDoubleClick != 0)
                    {
                        procToRun = imageItm.OnRightDoubleClick;
                    }
                }
                if (procToRun != 0)
                {
                   SharedDataStructures.publishedApID = SharedDataStructures.AppID;
                   BaseCoreCtlr.CoreCtrl.queueProcedureLines2(procToRun, 0, 0);
                }
                
            }
        }
        
        /// <summary>
        /// Finishes a manual move of the picture box, stops the drag timer, and queues the
        /// component's onMouseleftUp procedure.
        /// </summary>
        public void image_MouseUp(object sender, MouseEventArgs e)
        {
            int procToRun = 0;
            var image = (PictureBox)sender;
            MouseEventArgs me = e;
            SharedDataStructures.publishedApID = Convert.ToInt32(image.AccessibleName);
            if (Helper.isDragging)
            {
                // Shifts the control by the pointer's travel from Helper.currentX and
                // Helper.currentY. For example, Top 50, currentY 10 and e.Y 30 give a new Top of
                // 70.
                image.Top = image.Top + (e.Y - Helper.currentY);
                image.Left = image.Left + (e.X - Helper.currentX);
                image.Parent.Cursor = System.Windows.Forms.Cursors.Default;
                Helper.isDragging = false;
            }
            // The timer is stopped on every release, so timer_Tick stops running for this press; a
            // tick that already ran its long-press handlers is not undone.
            DraggingTimer.Stop();
            if (me.Button == MouseButtons.Left)
            {
                AppComponents imageItm =  SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == image.Tag.ToString() && x.ComponentType == "Image" && x.AppID == SharedDataStructures.publishedApID); 
                if (imageItm != null)
                {
                    SharedDataStructures.AppID = imageItm.AppID; 
                    if (imageItm.onMouseleftUp != 0)
                    {
                        procToRun = imageItm.onMouseleftUp;
                    }
                }
                if (procToRun != 0)
                {
                    // Unlike the other handlers, this one passes AppID as the third argument and
                    // leaves publishedApID unchanged.
                    BaseCoreCtlr.CoreCtrl.queueProcedureLines2(procToRun, 0, SharedDataStructures.AppID);
                }
                
            }
        }

        /// <summary>
        /// Chooses the cursor shown while an image drag is in progress.
        /// </summary>
        private void DragSource_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            PictureBox picbox = (PictureBox)sender;
            // For a Copy effect, default cursors are turned off and the method returns, so
            // whichever cursor is current stays.
            if (e.Effect == DragDropEffects.Copy)
            {
                e.UseDefaultCursors = false;
                return;
            }

            if (e.Effect == DragDropEffects.None)
            {
                e.UseDefaultCursors = false;
                // cursorAssigned limits cursor creation to once per drag; Image_MouseMove clears
                // it after DoDragDrop returns.
                if (cursorAssigned == false)
                {
                    try {
                        AppComponents appList = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == picbox.Tag.ToString() && x.ComponentType == "Image" && x.AppID == SharedDataStructures.publishedApID);

                        if (appList != null)
                        {
                            if (appList.CursorBitmap != null)
                            {
                                Cursor.Current = DrawControls.CreateCursor((Bitmap)appList.CursorBitmap, appList.MouseCursorWidth,
                                    appList.MouseCursorHeight);
                            }
                        }
                    }
                    catch
                    {
                        // If the lookup or cursor creation throws, the handler looks for the first
                        // procedure line with these command and integer values and runs its
                        // ExceptionProcedureID. The indexer requires publishedApID to be a key in
                        // ProcedurelinesDictionary.
                        if (SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Count(x =>x.CommandID == 6009 && x.Integer1 == 515) >0) 
                        {
                            int procedure = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.CommandID == 6009 && x.Integer1 == 515).ExceptionProcedureID; 
                            if (procedure > 0) {
                                 // BeginInvoke posts the queueing to the form's message loop, so
                                 // it runs after this feedback event returns.
                                 this.Form.BeginInvoke(new Action(() =>
                                 {
                                     BaseCoreCtlr.CoreCtrl.queueProcedureLines2(procedure, 0, 0);
                                 }));
                            }
                
                    }
                    }
                    // This is set even when no cursor was created or an exception occurred, so
                    // there is no retry within the same drag.
                    cursorAssigned = true;
                }
            }
        }
        
        /// <summary>
        /// While the left button is held, each mouse move stores the point, writes it to the
        /// MouseDragClickXName and MouseDragClickYName variables, queues OnDragCall, and starts a
        /// drag.
        /// </summary>
        public void Image_MouseMove(object sender, MouseEventArgs e)
        {
            PictureBox picbox = (PictureBox)sender; 
            String ImageTag =  picbox.Tag.ToString();
            SharedDataStructures.publishedApID = Convert.ToInt32(picbox.AccessibleName);

            MouseEventArgs me = e;
            // Control.MouseButtons reads the current button state instead of e.Button.
            if (Control.MouseButtons == MouseButtons.Left)
            {
                int procToRun = 0;
                AppComponents imageItm =  SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == ImageTag && x.AppID == SharedDataStructures.publishedApID); 
                if (imageItm != null)
                {
                    
                    if (imageItm.OnDragCall > 0)
                    {
                        procToRun = imageItm.OnDragCall;
                        imageItm.MouseCursorPointX = me.X;
                        imageItm.MouseCursorPointY = me.Y;
                        Console.WriteLine($"X: {me.X} Y: {me.Y}");
                        FolioSql.UpdateToAppVariable(imageItm.MouseDragClickXName,me.X, SharedDataStructures.publishedApID,1);
                        FolioSql.UpdateToAppVariable(imageItm.MouseDragClickYName,me.Y, SharedDataStructures.publishedApID,1);
                    }
                }

                if (procToRun > 0) {
                    SharedDataStructures.AppID = imageItm.AppID;
                    SharedDataStructures.publishedApID = SharedDataStructures.AppID;
                    BaseCoreCtlr.CoreCtrl.queueProcedureLines2(procToRun, 0, 0);
                }

                // DoDragDrop runs a modal loop until the drop or cancel, so the next line runs
                // only after the drag is over.
                picbox.DoDragDrop(picbox.Text, DragDropEffects.Copy);
                // Clears the flag so the next drag can set its custom cursor again in
                // DragSource_GiveFeedback.
                cursorAssigned = false;
            }
           
        }

        /// <summary>
        /// Does the same as DragSource_GiveFeedback for image list boxes. It matches ComponentType
        /// "ImageListbox" and uses a different command value for the exception procedure lookup.
        /// </summary>
        private void ImageListDragSource_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            CustomImageListBox picbox = (CustomImageListBox)sender;
            if (e.Effect == DragDropEffects.Copy)
            {
                e.UseDefaultCursors = false;
                return;
            }
            
            if (e.Effect == DragDropEffects.None)
            {
                e.UseDefaultCursors = false;
                if (cursorAssigned == false)
                {
                    try {
                        AppComponents appList =
                            SharedDataStructures.AppComponentsList.FirstOrDefault(x =>
                                x.ComponentName == picbox.Tag.ToString() && x.ComponentType == "ImageListbox" && x.AppID == SharedDataStructures.publishedApID);

                        if (appList != null)
                        {
                            if (appList.CursorBitmap != null)
                            {
                                Cursor.Current = DrawControls.CreateCursor((Bitmap)appList.CursorBitmap, appList.MouseCursorWidth,
                                    appList.MouseCursorHeight);
                            }
                        }
                    }
                    catch
                    {
                        if (SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Count(x =>x.CommandID == 6020 && x.Integer1 == 515) >0) 
                        {
                            int procedure = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.CommandID == 6020 && x.Integer1 == 515).ExceptionProcedureID; 
                            if (procedure > 0) {
                                 this.Form.BeginInvoke(new Action(() =>
                                 {
                                     BaseCoreCtlr.CoreCtrl.queueProcedureLines2(procedure, 0, 0);
                                 }));
                            }
                
                    }
                    }
                    cursorAssigned = true;
                }
            }
        }

        /// <summary>
        /// Does the same drag start as Image_MouseMove, for image list boxes.
        /// </summary>
        public void ImageList_MouseMove(object sender, MouseEventArgs e)
        {
            CustomImageListBox picbox = (CustomImageListBox)sender; 
            String ImageTag =  picbox.Tag.ToString();
            SharedDataStructures.publishedApID = Convert.ToInt32(picbox.AccessibleName);

            MouseEventArgs me = e;
            if (Control.MouseButtons == MouseButtons.Left)
            {
                int procToRun = 0;
                AppComponents imageItm =  SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == ImageTag  && x.AppID == SharedDataStructures.publishedApID); 
                if (imageItm != null)
                {
                    
                    if (imageItm.OnDragCall > 0)
                    {
                        procToRun = imageItm.OnDragCall;
                        imageItm.MouseCursorPointX = me.X;
                        imageItm.MouseCursorPointY = me.Y;
                        Console.WriteLine($"X: {me.X} Y: {me.Y}");
                        FolioSql.UpdateToAppVariable(imageItm.MouseDragClickXName,me.X, SharedDataStructures.publishedApID,1);
                        FolioSql.UpdateToAppVariable(imageItm.MouseDragClickYName,me.Y, SharedDataStructures.publishedApID,1);
                    }
                }

                // Unlike Image_MouseMove, this branch does not reassign AppID or publishedApID
                // before queueing.
                if (procToRun > 0) {
                    BaseCoreCtlr.CoreCtrl.queueProcedureLines2(procToRun, 0, 0);
                }

                picbox.DoDragDrop(picbox.Text, DragDropEffects.Copy);
                cursorAssigned = false;
            }
        }
        
        /// <summary>
        /// Left-click handler that queues the image component's onClick procedure after recording a
        /// timestamp and the app type.
        /// </summary>
        public void imageClickProcedure2(object sender, EventArgs e)
        {
            int procToRun = 0;
            // The timestamp is stored globally before any lookup, so every click updates it, even
            // one that queues no procedure.
            SharedDataStructures.timeStamp = SharedLogics.GetTimestamp(DateTime.Now);
            MouseEventArgs me = (MouseEventArgs)e;
            var image = (PictureBox)sender;
            SharedDataStructures.publishedApID = Convert.ToInt32(image.AccessibleName);
            image.FindForm().ActiveControl = image;
            // FirstOrDefault followed by .AppType throws if no registry entry has this RunningID,
            // so the registry must hold the running app id.
            SharedDataStructures.ifCoding = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == SharedDataStructures.publishedApID).AppType;
            if (me.Button == MouseButtons.Left)
            { 
                AppComponents imageItm = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == image.Tag.ToString() && x.ComponentType == "Image" && x.AppID == SharedDataStructures.publishedApID);
                if(imageItm != null)
                {
                    SharedDataStructures.AppID = imageItm.AppID;
                    if (imageItm.onClick != 0)
                    { 
                        procToRun = imageItm.onClick;
                    }  
                }
                if (procToRun != 0) {
                    // Holds the shared lock so the publishedApID write and the queue call are not
                    // interleaved with other code that takes __lockObj.
                    lock (SharedDataStructures.__lockObj) {
                        SharedDataStructures.publishedApID = SharedDataStructures.AppID;
                        BaseCoreCtlr.CoreCtrl.queueProcedureLines2(procToRun, 0, 0);
                    }
                   
                }
            }
        }

        /// <summary>
        /// Long-press detector: the static counter goes up on each tick, and both long-down
        /// handlers run only on the tick where it reaches exactly 2.
        /// </summary>
        public static void timer_Tick(object sender, EventArgs e)
        {

            // Ticks after the second one pass over this block unless other code resets
            // DraggingTimerTimeout.
            if (++DraggingTimerTimeout == 2)
            {

                // The sender must be a MouseDraggingTimer; its Control is passed on together with
                // the stored mouse-down arguments.
                var theForm = ((MouseDraggingTimer)sender).Control;
                OnMouseLongDown(theForm, DraggingTimerMouseDown);
                ModifyControls.LabelOnMouseLongDown(theForm, DraggingTimerMouseDown);

            }
        }
    }
}
