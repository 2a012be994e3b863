using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Folio.SharedDataStructure;
using MySql.Data.MySqlClient;
using QRCoder;

namespace Folio.Win
{
    /// <summary>
    /// The event handlers that the panel modify lines (ModifyControls.13) attach to a drawn panel.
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

        public void PanelMouseEnter(object sender, EventArgs e)
        {
            QueuePanelProcedure(PanelComponent(sender)?.onMouseEnter ?? 0);
        }

        public void PanelMouseLeave(object sender, EventArgs e)
        {
            QueuePanelProcedure(PanelComponent(sender)?.onMouseLeave ?? 0);
        }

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

        /// <summary>
        /// Wheel up runs onMouseWheelUp, wheel down onMouseWheelDown; the panel becomes the form's
        /// active control so the following wheel events reach the same app.
        /// </summary>
        public void PanelMouseWheel(object sender, MouseEventArgs e)
        {
            Control panel = (Control)sender;
            AppComponents component = PanelComponent(sender);
            SharedDataStructures.GlobalPublishedApID = SharedDataStructures.publishedApID;
            panel.FindForm().ActiveControl = panel;
            QueuePanelProcedure(e.Delta > 0 ? component?.onMouseWheelUp ?? 0 : component?.onMouseWheelDown ?? 0);
        }

        /// <summary>A panel double click runs like an image double click (OnDoubleClick, with the pointer stored).</summary>
        private void panel_DoubleClick(object sender, EventArgs e)
        {
            image_DoubleClick(sender, e);
        }

        /// <summary>Files dragged from the desktop are accepted as a copy.</summary>
        private void Panel_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Files dropped from the desktop go into the folder held by the panel's folder variable:
        /// a file is uploaded there, a folder becomes a new sub-folder with its top-level files.
        /// OnDropCall then runs once.
        /// </summary>
        private void Panel_DragDrop(object sender, DragEventArgs e)
        {
            AppComponents component = PanelComponent(sender);
            int dropCallProcedureID = component.OnDropCall;
            int folderParentID = Convert.ToInt32(SharedDataStructures.AppVariablesList
                .FirstOrDefault(x => x.VariableName == component.parentFolderVariable && x.AppID == SharedDataStructures.publishedApID).IntegerValue);

            foreach (string item in (string[])e.Data.GetData(DataFormats.FileDrop))
            {
                if (File.GetAttributes(item).HasFlag(FileAttributes.Directory))
                {
                    int newFolderID;
                    con.Open();
                    try
                    {
                        cmd = new MySqlCommand("history.new_FolderName", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("UserIDIn", SharedDataStructures.user_id);
                        cmd.Parameters.AddWithValue("NewFolderNameIn", NewAES.Instance.EncryptString_AES(Path.GetFileNameWithoutExtension(item)));
                        cmd.Parameters.AddWithValue("ClientTimeIN", SharedLogics.GetNistTime1());
                        cmd.Parameters.AddWithValue("FolderParentIDIn", folderParentID);
                        cmd.Parameters.Add(new MySqlParameter("@NewFolderIDOut", MySqlDbType.Int32)).Direction = ParameterDirection.Output;
                        cmd.ExecuteNonQuery();
                        newFolderID = (int)cmd.Parameters["@NewFolderIDOut"].Value;
                        SignalR.UserDesktopAsyncPostApi();
                    }
                    finally
                    {
                        con.Close();
                    }
                    foreach (string file in Directory.GetFiles(item))
                    {
                        UploadDroppedFile(file, newFolderID);
                    }
                }
                else
                {
                    UploadDroppedFile(item, folderParentID);
                }
            }
            QueuePanelProcedure(dropCallProcedureID);
        }

        /// <summary>Stores one dropped file under a new GUID name in the given folder.</summary>
        static void UploadDroppedFile(string path, int folderID)
        {
            string extension = Path.GetExtension(path).Replace(".", "").ToLower();
            string[] mediaFiles = { "WAV", "MID", "MIDI", "WMA", "MP3", "OGG", "RMA", "AVI", "MP4", "DIVX", "WMV" };
            BaseCoreCtlr.CoreCtrl.insertUserFilesnew(Path.GetFileNameWithoutExtension(path), Guid.NewGuid().ToString(), extension, folderID,
                Convert.ToInt32(new FileInfo(path).Length), path, mediaFiles.Contains(extension.ToUpper()), null);
        }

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
