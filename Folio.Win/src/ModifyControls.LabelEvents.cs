/*
 * Handles mouse and drag events on labels by looking up the component whose name matches the
 * label's Tag and whose AppID equals SharedDataStructures.publishedApID, then queuing that
 * component's action code with queueProcedureLines2. Double-click and mouse enter first set
 * publishedApID from the label's AccessibleName, and double-click also copies the match into
 * AppID. The drag handlers reuse whatever publishedApID is current. Mouse down starts a Move drag
 * carrying the label text, and DragEnter accepts only text.
 */
using Folio.SharedDataStructure;
using System;
using System.Linq;
using System.Windows.Forms;

namespace Folio.Win
{
    public partial class ModifyControls
    {
        public void Label_MouseDown(object sender, MouseEventArgs e)
        {
            Label lbl = (Label)sender;
            string LabelTag = lbl.Tag.ToString();
            int LabelMouseDownActionCode = 0;
            // The first match wins; with no match, or an OnDragCall of zero or less, no action is
            // queued.
            var foundItem = SharedDataStructures.AppComponentsList.FirstOrDefault(x => (x.ComponentName == LabelTag) &&
                                                                                        (x.AppID == SharedDataStructures.publishedApID));
            if (foundItem != null && foundItem.OnDragCall > 0)
            {
                LabelMouseDownActionCode = foundItem.OnDragCall;
            }
            if (LabelMouseDownActionCode > 0)
            {
                // Before queuing, publishedApID is reset to AppID, which the last matching
                // double-click set.
                SharedDataStructures.publishedApID = SharedDataStructures.AppID;
                BaseCoreCtlr.CoreCtrl.queueProcedureLines2(LabelMouseDownActionCode);
            }
            // The drag starts whether or not an action was queued, so labels without OnDragCall
            // can still be dropped on.
            Form.DoDragDrop(lbl.Text, DragDropEffects.Move);
        }

        private void Label_DragEnter(Object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.Text))
            {
                // Other payloads leave the effect unset, so WinForms raises no DragDrop for them.
                e.Effect = DragDropEffects.Move;
            }
        }

        private void Label_DragDrop(Object sender, DragEventArgs e)
        {
            Label lbl = (Label)sender;
            string LabelTag = lbl.Tag.ToString();
            int LabelDragDropActionCode = 0;
            var foundItem = SharedDataStructures.AppComponentsList.FirstOrDefault(x => (x.ComponentName == LabelTag) &&
                                                                                        (x.AppID == SharedDataStructures.publishedApID));
            // Like mouse down, only positive codes are queued.
            if (foundItem != null && foundItem.OnDropCall > 0)
            {
                LabelDragDropActionCode = foundItem.OnDropCall;
            }
            if (LabelDragDropActionCode > 0)
            {
                SharedDataStructures.publishedApID = SharedDataStructures.AppID;
                BaseCoreCtlr.CoreCtrl.queueProcedureLines2(LabelDragDropActionCode);
            }
        }
        private void LabelDoubleClick(object sender, EventArgs e)
        {
            Label lbl = (Label)sender;
            string LabelTag = lbl.Tag.ToString();
            // AccessibleName must hold an integer, or int.Parse throws before any lookup.
            SharedDataStructures.publishedApID = int.Parse(lbl.AccessibleName);
            Console.WriteLine(SharedDataStructures.publishedApID);
            ((ContainerControl)lbl.FindForm()).ActiveControl = lbl;
            int LabelDoubleClickActionCode = 0;
            var foundItem = SharedDataStructures.AppComponentsList.FirstOrDefault(x => (x.ComponentName == LabelTag) &&
                                                                                        (x.AppID == SharedDataStructures.publishedApID));
            if (foundItem != null)
            {
                // AppID is updated for any match, even one with no double-click action.
                SharedDataStructures.AppID = foundItem.AppID;
                // Any nonzero code counts here, so a negative OnRightDoubleClick is queued, unlike
                // the drag handlers.
                if (foundItem.OnRightDoubleClick != 0)
                {
                    LabelDoubleClickActionCode = foundItem.OnRightDoubleClick;
                }
            }
            if (LabelDoubleClickActionCode != 0)
            {
                SharedDataStructures.publishedApID = SharedDataStructures.AppID;
                BaseCoreCtlr.CoreCtrl.queueProcedureLines2(LabelDoubleClickActionCode);
            }
        }
        public void LabelMouseEnter(object sender, EventArgs e)
        {
            Label lbl = (Label)sender;
            string mouseEnterPanelName = null;
            int LabelEventActionCode = 0;
            // Convert.ToInt32 yields 0 for a null AccessibleName rather than throwing.
            SharedDataStructures.publishedApID = Convert.ToInt32(lbl.AccessibleName);
            // mouseEnterPanelName starts null on every call, so the lookup runs whenever the Tag's
            // text is not null.
            if (mouseEnterPanelName != lbl.Tag.ToString())
            {
                mouseEnterPanelName = lbl.Tag.ToString();
                var foundItem = SharedDataStructures.AppComponentsList.FirstOrDefault(x => (x.ComponentName == mouseEnterPanelName) &&
                                                                                            (x.AppID == SharedDataStructures.publishedApID));
                if (foundItem != null)
                {
                    LabelEventActionCode = foundItem.onMouseEnter;
                }
            }
            Console.WriteLine(LabelEventActionCode);
            if (LabelEventActionCode != 0)
            {
                // publishedApID is not reset to AppID here and stays the value read from
                // AccessibleName.
                BaseCoreCtlr.CoreCtrl.queueProcedureLines2(LabelEventActionCode);
            }
        }
    }
}
