/*
 * Handles mouse and key events on image picture boxes by matching each box to its component record
 * in the shared AppComponentsList. Every handler first parses the box's AccessibleName into the
 * shared publishedApID, then looks components up by that id and by a Tag name. The cursor settings
 * come from the box's own record or its parent's record, depending on the handler. A right or left
 * press can start a drag, which sets Helper.isDragging and the start point and replaces the cursor
 * with a bitmap cursor. Presses and keys with a nonzero procedure line can also write click
 * coordinates to app variables through FolioSql and queue the line with
 * CoreCtrl.queueProcedureLines2.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static Folio.SharedDataStructure.BaseCoreCtlr;

namespace Folio.Win
{
    public partial class ModifyControls
    {
        /// <summary>
        /// Only a right press does anything beyond updating publishedApID. The cursor size and
        /// MouseCursorChange flag are read from the component named by the parent's Tag, while
        /// OnDrag is read from the component named by the box's own Tag, so a drag starts only when
        /// both records allow it.
        /// </summary>
        public static void LabelOnMouseLongDown(object sender, MouseEventArgs e)
        {
            bool isSection = false;
            bool onDrag = false;

            int draggingCursorWidth = 0;
            int draggingCursorHeight = 0;

            PictureBox pictureBox = (PictureBox)sender;
            // Set before the lookups because every lookup filters on it, and AccessibleName must
            // parse as an integer or Convert.ToInt32 throws.
            SharedDataStructure.SharedDataStructures.publishedApID = Convert.ToInt32(pictureBox.AccessibleName);

            MouseEventArgs args = e;
            if (args.Button == MouseButtons.Right)
            {
                // This parent lookup has no ComponentType filter, so any component type with the
                // parent's name and app id can supply the cursor settings.
                var ac = SharedDataStructure.SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == pictureBox.Parent.Tag.ToString() && x.AppID == SharedDataStructure.SharedDataStructures.publishedApID);

                if (ac != null)
                    if (ac.MouseCursorChange == true)
                    {
                        draggingCursorWidth = ac.MouseCursorWidth;
                        draggingCursorHeight = ac.MouseCursorHeight;
                        // isSection stays false unless the parent record exists and has
                        // MouseCursorChange set, and in that case the drag block below is skipped
                        // even when onDrag is true.
                        isSection = ac.MouseCursorChange;
                    }


                // A missing matching component leaves onDrag false, so the drag is skipped.
                onDrag = SharedDataStructure.SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == pictureBox.Tag.ToString() && x.AppID == SharedDataStructure.SharedDataStructures.publishedApID)?.OnDrag ?? false;

                if (isSection && onDrag)
                {
                    // The press point is recorded in the picture box's client coordinates taken
                    // from e, not in the parent's coordinates.
                    SharedDataStructure.Helper.isDragging = true;
                    SharedDataStructure.Helper.currentX = e.X;
                    SharedDataStructure.Helper.currentY = e.Y;

                    Bitmap BM = (Bitmap)pictureBox.Image;
                    // The box's current image is scaled to the component's MouseCursorWidth by
                    // MouseCursorHeight before becoming a cursor, so 32 and 32 give a 32 by 32
                    // cursor image. The cursor is then set on the parent container, not on the
                    // box.
                    BM = DrawControls.ResizeBitmap(BM, draggingCursorWidth, draggingCursorHeight);
                    pictureBox.Parent.Cursor = DrawControls.CursorFromBitmap(BM);
                }
            }
        }
        /// <summary>
        /// Performs the same steps as LabelOnMouseLongDown: parent record for cursor size and flag,
        /// own record for OnDrag, and a resized image cursor set on the parent.
        /// </summary>
        public static void OnMouseLongDown(object sender, MouseEventArgs e)
        {
            bool isSection = false;
            bool onDrag = false;

            int draggingCursorWidth = 0;
            int draggingCursorHeight = 0;
            PictureBox pictureBox = (PictureBox)sender;
            SharedDataStructure.SharedDataStructures.publishedApID = Convert.ToInt32(pictureBox.AccessibleName);
            if (e.Button == MouseButtons.Right)
            {
                var ac = SharedDataStructure.SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == pictureBox.Parent.Tag.ToString() && x.AppID == SharedDataStructure.SharedDataStructures.publishedApID);

                    if (ac != null)
                        if (ac.MouseCursorChange == true)
                        {
                            draggingCursorWidth = ac.MouseCursorWidth;
                            draggingCursorHeight = ac.MouseCursorHeight;
                            isSection = ac.MouseCursorChange;
                        }

                    onDrag = SharedDataStructure.SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == pictureBox.Tag.ToString() && x.AppID == SharedDataStructure.SharedDataStructures.publishedApID)?.OnDrag ?? false;

                    if (isSection && onDrag)
                    {
                        SharedDataStructure.Helper.isDragging = true;
                        SharedDataStructure.Helper.currentX = e.X;
                        SharedDataStructure.Helper.currentY = e.Y;

                        Bitmap BM = (Bitmap)pictureBox.Image;
                        BM = DrawControls.ResizeBitmap(BM, draggingCursorWidth, draggingCursorHeight);
                        pictureBox.Parent.Cursor = DrawControls.CursorFromBitmap(BM);
                    }
                }
        }
        /// <summary>
        /// Both lookups here also require ComponentType "Image". A right press runs two independent
        /// blocks in order, first the drag start and then the long-press timer and right-click
        /// procedure, while a left press only queues onMouseleftDown.
        /// </summary>
        private void imageMouseDown(object sender, MouseEventArgs e)
        {
            bool isSection = false;
            int OnMouseLeftDown = 0;
            bool onDrag = false;
            int draggingCursorWidth = 0;
            int draggingCursorHeight = 0;

            PictureBox pictureBox = (PictureBox)sender;
            SharedDataStructure.SharedDataStructures.publishedApID = Convert.ToInt32(pictureBox.AccessibleName);

            MouseEventArgs args = e;
            if (args.Button == MouseButtons.Right)
            {
                // As in the static handlers, the cursor flag and size come from the parent's
                // record, here restricted to Image components.
                var ac = SharedDataStructure.SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == pictureBox.Parent.Tag.ToString() && x.ComponentType == "Image" && x.AppID == SharedDataStructure.SharedDataStructures.publishedApID);

                if (ac != null)
                    if (ac.MouseCursorChange == true)
                    {
                        draggingCursorWidth = ac.MouseCursorWidth;
                        draggingCursorHeight = ac.MouseCursorHeight;
                        isSection = ac.MouseCursorChange;
                    }

                onDrag = SharedDataStructure.SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == pictureBox.Tag.ToString() && x.ComponentType == "Image" && x.AppID == SharedDataStructure.SharedDataStructures.publishedApID)?.OnDrag ?? false;

                if (isSection && onDrag)
                {
                    SharedDataStructure.Helper.isDragging = true;
                    SharedDataStructure.Helper.currentX = e.X;
                    SharedDataStructure.Helper.currentY = e.Y;

                    Bitmap BM = (Bitmap)pictureBox.Image;
                    BM = DrawControls.ResizeBitmap(BM, draggingCursorWidth, draggingCursorHeight);
                    pictureBox.Parent.Cursor = DrawControls.CursorFromBitmap(BM);
                }
            }

            //HANDLER's RIGHT MOUSE DOWN
            if (args.Button == MouseButtons.Right)
            {
                int procedureLine = 0;

                // The press event is kept and the timeout counter is reset to 0, so each right
                // press starts its own count.
                DraggingTimerMouseDown = e;
                DraggingTimerTimeout = 0;
                DraggingTimer.Control = sender;
                // The long press is told by the timer's second tick (timer_Tick).
                DraggingTimer.Tick -= timer_Tick;
                // Removing the handler just before adding it keeps a single timer_Tick
                // subscription even though this block runs on every right press.
                DraggingTimer.Tick += timer_Tick;
                DraggingTimer.Start();
                Console.WriteLine($"X: {args.X} Y: {args.Y}");

                var ac = SharedDataStructure.SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == pictureBox.Tag.ToString() && x.ComponentType == "Image" && x.AppID == SharedDataStructure.SharedDataStructures.publishedApID);

                if (ac != null)
                {
                    // AppID is copied from the matched record and written back into publishedApID
                    // before queuing.
                    SharedDataStructure.SharedDataStructures.AppID = ac.AppID;
                    if (ac.onRightClick != 0)
                    { //MouseDown
                        // Zero means no right-click procedure, and any other value is the
                        // procedure line passed to queueProcedureLines2.
                        procedureLine = ac.onRightClick;

                        // The press point is kept on the component object and also written to the
                        // app variables named by MouseRightClickXName and MouseRightClickYName, so
                        // procedures can read where the click landed.
                        ac.MouseCursorPointX = args.X;
                        ac.MouseCursorPointY = args.Y;

                        Console.WriteLine($"X: {args.X} Y: {args.Y}");
                        SharedDataStructure.FolioSql.UpdateToAppVariable(ac.MouseRightClickXName.ToString(), args.X, SharedDataStructure.SharedDataStructures.publishedApID, 1,false);
                        SharedDataStructure.FolioSql.UpdateToAppVariable(ac.MouseRightClickYName.ToString(), args.Y, SharedDataStructure.SharedDataStructures.publishedApID, 1,false);
                    }
                }

                if (procedureLine != 0)
                {
                    // ac.AppID matched publishedApID in the lookup, so this sets the same id again
                    // just before the procedure is queued.
                    SharedDataStructure.SharedDataStructures.publishedApID = SharedDataStructure.SharedDataStructures.AppID;
                    CoreCtrl.queueProcedureLines2(procedureLine);
                }
            }

            //HANDLER's LEFT MOUSE DOWN
            if (args.Button == MouseButtons.Left)
            {
                // A left press writes no coordinates and starts no drag here; it only queues the
                // component's onMouseleftDown line when that line is nonzero.
                var ac = SharedDataStructure.SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == pictureBox.Tag.ToString() && x.ComponentType == "Image" && x.AppID == SharedDataStructure.SharedDataStructures.publishedApID);

                if (ac != null)
                {
                    SharedDataStructure.SharedDataStructures.AppID = ac.AppID;
                    if(ac.onMouseleftDown != 0)
                    {
                        OnMouseLeftDown = ac.onMouseleftDown;
                    }
                }

                if (OnMouseLeftDown != 0)
                {
                    SharedDataStructure.SharedDataStructures.publishedApID = SharedDataStructure.SharedDataStructures.AppID;
                    CoreCtrl.queueProcedureLines2(OnMouseLeftDown);
                }
            }
        }
        /// <summary>
        /// Responds only to the left button and reads only the box's own Image record. The onClick
        /// procedure is queued first, after the coordinates are written to the MouseDragClickXName
        /// and MouseDragClickYName variables. Only then is a drag started, using the record's
        /// stored CursorBitmap.
        /// </summary>
        private void imageOnMouseCursorChange(object sender, MouseEventArgs e)
        {
            bool isSection = false;
            bool onDrag = false;
            int draggingCursorWidth = 0;
            int draggingCursorHeight = 0;

            MouseEventArgs args = e;

            System.Drawing.Bitmap cursorBitmap = null;
            PictureBox pictureBox = (PictureBox)sender;
            SharedDataStructure.SharedDataStructures.publishedApID = Convert.ToInt32(pictureBox.AccessibleName);

            if (args.Button == MouseButtons.Left)
            {
                var ac = SharedDataStructure.SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == pictureBox.Tag.ToString() && x.ComponentType == "Image" && x.AppID == SharedDataStructure.SharedDataStructures.publishedApID);

                if (ac != null)
                {
                    if(ac.onClick != 0)
                    {
                        // AppID is updated only when an onClick procedure exists, and it stays
                        // unchanged otherwise.
                        SharedDataStructure.SharedDataStructures.AppID = ac.AppID;
                        int onProcedure = ac.onClick;
                        Console.WriteLine($"X: {args.X} Y: {args.Y}");
                        SharedDataStructure.FolioSql.UpdateToAppVariable(ac.MouseDragClickXName, args.X,
                                                        SharedDataStructure.SharedDataStructures.publishedApID, 1,false);
                        SharedDataStructure.FolioSql.UpdateToAppVariable(ac.MouseDragClickYName, args.Y,
                                SharedDataStructure.SharedDataStructures.publishedApID, 1,false);

                        // onProcedure was just read from a nonzero onClick, so this branch is
                        // always taken.
                        if (onProcedure != 0)
                        {
                            SharedDataStructure.SharedDataStructures.publishedApID = SharedDataStructure.SharedDataStructures.AppID;
                            CoreCtrl.queueProcedureLines2(onProcedure);
                        }
                    }
                    if (ac.MouseCursorChange == true)
                    {
                        draggingCursorWidth = ac.MouseCursorWidth;
                        draggingCursorHeight = ac.MouseCursorHeight;
                        isSection = ac.MouseCursorChange;
                        // The stored CursorBitmap is used at its own size, unlike the other
                        // handlers, which resize pictureBox.Image to MouseCursorWidth by
                        // MouseCursorHeight.
                        cursorBitmap = (Bitmap)ac.CursorBitmap;
                    }
                }

                // When no component matched above, this second lookup leaves onDrag false and
                // nothing further happens.
                onDrag = SharedDataStructure.SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == pictureBox.Tag.ToString() && x.ComponentType == "Image" && x.AppID == SharedDataStructure.SharedDataStructures.publishedApID)?.OnDrag ?? false;

                if (isSection && onDrag)
                {
                    SharedDataStructure.Helper.isDragging = true;
                    SharedDataStructure.Helper.currentX = args.X;
                    SharedDataStructure.Helper.currentY = args.Y;

                    Bitmap BM = cursorBitmap;
                    // The cursor is set on the picture box itself rather than on its parent.
                    pictureBox.Cursor = DrawControls.CursorFromBitmap(BM);
                }
            }
        }
        /// <summary>
        /// Turning off the default cursors keeps the Cursor already assigned to the control in
        /// place of the standard drag-and-drop cursors.
        /// </summary>
        public void image_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            //When dragging, this event controls the appreance of the mouse cursor.
            e.UseDefaultCursors = false;
        }


        /// <summary>
        /// Runs on PreviewKeyDown for any key, since the key code is never checked. A line greater
        /// than 0 is queued, and zero or negative does nothing. Unlike the mouse handlers, it
        /// neither sets AppID nor reassigns publishedApID before queuing.
        /// </summary>
        public void ImageKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            int onKeydown = 0;
            PictureBox pictureBox = (PictureBox)sender;
            SharedDataStructure.SharedDataStructures.publishedApID = Convert.ToInt32(pictureBox.AccessibleName);


            onKeydown = SharedDataStructure.SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == pictureBox.Tag.ToString() && x.ComponentType == "Image" && x.AppID == SharedDataStructure.SharedDataStructures.publishedApID).OnKeyDown;

            if (onKeydown > 0)
            {
                CoreCtrl.queueProcedureLines2(onKeydown);
            }
        }

    }
}
