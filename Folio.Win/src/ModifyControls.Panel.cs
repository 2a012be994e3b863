using System;
using System.Linq;
using System.Windows.Forms;
using Folio.SharedDataStructure;
using QRCoder;

namespace Folio.Win
{
    /// <summary>
    /// The event handlers that the panel modify lines (ModifyControls.PanelProperties.cs) attach to a drawn panel.
    /// A panel is a PictureBox whose Tag holds its component name and whose AccessibleName holds
    /// the running app id; each handler queues the procedure the component stores for its event.
    /// </summary>
    public partial class ModifyControls
    {
        /// <summary>The component of the panel that raised an event; the panel's app becomes the published one.</summary>
        static AppComponents PanelComponent(object sender)
        {
            Control panel = (Control)sender;
            SharedDataStructures.publishedApID = Convert.ToInt32(panel.AccessibleName);
            string name = panel.Tag.ToString();
            return SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == name && x.AppID == SharedDataStructures.publishedApID);
        }

        static void QueuePanelProcedure(int procedureId)
        {
            if (procedureId != 0)
            {
                BaseCoreCtlr.CoreCtrl.queueProcedureLines2(procedureId, 0, 0);
            }
        }

        // The panel handlers that BaseCore holds run there.
        public void PanelMouseEnter(object sender, EventArgs e) => BaseCoreCtlr.CoreCtrl.PanelMouseEnter(sender, e);

        public void PanelMouseLeave(object sender, EventArgs e) => BaseCoreCtlr.CoreCtrl.PanelMouseLeave(sender, e);

        public void PanelMouseHover(object sender, EventArgs e)
        {
            QueuePanelProcedure(PanelComponent(sender)?.onMouseHover ?? 0);
        }

        public void PanelMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                QueuePanelProcedure(PanelComponent(sender)?.onMouseleftDown ?? 0);
            }
        }

        public void PanelMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                QueuePanelProcedure(PanelComponent(sender)?.onMouseleftUp ?? 0);
            }
        }

        public void PanelMouseWheel(object sender, MouseEventArgs e) => BaseCoreCtlr.CoreCtrl.PanelMouseWheel(sender, e);

        /// <summary>A panel double click runs like an image double click (OnDoubleClick, with the pointer stored).</summary>
        private void panel_DoubleClick(object sender, EventArgs e)
        {
            image_DoubleClick(sender, e);
        }

        private void Panel_DragEnter(object sender, DragEventArgs e) => BaseCoreCtlr.CoreCtrl.Panel_DragEnter(sender, e);

        private void Panel_DragDrop(object sender, DragEventArgs e) => BaseCoreCtlr.CoreCtrl.Panel_DragDrop(sender, e);

        /// <summary>Text dragged from another control (an image's drag) is accepted as a copy.</summary>
        private void Panel_DragIconEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.Text))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// The dragged text is stored in the panel's drop data variable (a string variable,
        /// created when missing), then OnDropCall runs.
        /// </summary>
        private void Panel_IconDrop(object sender, DragEventArgs e)
        {
            AppComponents component = PanelComponent(sender);
            if (component == null)
                return;
            string variableName = component.OnDropDataInfoVariable;
            if (!string.IsNullOrEmpty(variableName))
            {
                string droppedText = (string)e.Data.GetData(DataFormats.Text);
                if (!SharedDataStructures.AppVariablesList.Any(x => x.VariableName == variableName && x.AppID == SharedDataStructures.publishedApID))
                {
                    FolioSql.AddToAppVariables(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion, variableName, "string", droppedText, SharedDataStructures.user_id, false);
                }
                else
                {
                    FolioSql.UpdateToAppVariable(variableName, droppedText, SharedDataStructures.publishedApID, 2, false);
                }
            }
            QueuePanelProcedure(component.OnDropCall);
        }

        /// <summary>A QR code picture of the text (20 pixels per module).</summary>
        public static Bitmap GenerateQRCode(string text)
        {
            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(text, QRCodeGenerator.ECCLevel.Q))
            using (QRCode code = new QRCode(data))
            {
                return code.GetGraphic(20);
            }
        }
    }
}
