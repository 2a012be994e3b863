using Azure;
using System;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Folio.SharedDataStructure;
using static Folio.SharedDataStructure.SharedDataStructures;


namespace Folio.Win
{
    public partial class ModifyControls
    {
        public void TextBoxMouseEnter(object sender, EventArgs e)
        {
            TransparentTextBox Sender = (TransparentTextBox)sender;
            string mouseEnterTextBoxName = null;
            int mouseEnterProcedureId = 0;


            publishedApID = Convert.ToInt32(Sender.AccessibleName);

            if (mouseEnterTextBoxName != Sender.Tag.ToString())
            {
                mouseEnterTextBoxName = Sender.Tag.ToString();

                AppComponents appComponent = AppComponentsList.FirstOrDefault(x => (x.ComponentName == mouseEnterTextBoxName) && x.ComponentType == "                           " && x.AppID == publishedApID);

                if (appComponent != null)
                {
                    mouseEnterProcedureId = appComponent.onMouseEnter;
                }
            }

            Console.WriteLine(mouseEnterProcedureId);

            if (mouseEnterProcedureId != 0)
            {
                if (BaseCoreCtlr.CoreCtrl != null)
                {
                    (BaseCoreCtlr.CoreCtrl).queueProcedureLines2(mouseEnterProcedureId, 0, 0);
                }
            }
        }

        public void TextBoxOnEnter(object sender, EventArgs e)
        {
            TransparentTextBox Sender = (TransparentTextBox)sender;
            string OnEnterTextBoxName = null;
            int OnEnterTextBoxProcedureId = 0;

            publishedApID = Convert.ToInt32(Sender.AccessibleName);

            if (OnEnterTextBoxName != Sender.Tag.ToString())
            {
                OnEnterTextBoxName = Sender.Tag.ToString();

                AppComponents appComponent = AppComponentsList.FirstOrDefault(x => (x.ComponentName == OnEnterTextBoxName) && x.ComponentType == "Textbox" && x.AppID == publishedApID);

                if (appComponent != null)
                {
                    OnEnterTextBoxProcedureId = appComponent.onEnter;
                }

            }

            Console.WriteLine(OnEnterTextBoxProcedureId);

            if (OnEnterTextBoxProcedureId != 0)
            {
                if (BaseCoreCtlr.CoreCtrl != null)
                {
                    (BaseCoreCtlr.CoreCtrl).queueProcedureLines2(OnEnterTextBoxProcedureId, 0, 0);
                }
            }
        }

        private void TextBox_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.Text))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }

        private void TextBox_DragDrop(object sender, DragEventArgs e)
        {
            TransparentTextBox Sender = (TransparentTextBox)sender;

            string textToAppend = e.Data.GetData(DataFormats.Text) as string;
            if (!string.IsNullOrEmpty(textToAppend))
                Sender.AppendText(textToAppend);
        }


        public void DrawModifyTimer(int commandId, int applicationId, string objectName, int calledProcedureId, int integer1, int integer2, int integer3, int integer4, int integer5, int objectId, int exceptionId)
        {
            string timerName = null;

            if (objectId > 0)
            {
                int lookupCommandId = commandId;
                if (commandId == 9202 || commandId == 9203 || commandId == 9204)
                {
                    lookupCommandId = 9201;
                }
                ProcedurelinesClass ProcedureLinesItem2 = SharedDataStructures.ProcedurelinesDictionary[publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == lookupCommandId && x.ObjectID == objectId);
                timerName = ProcedureLinesItem2?.objectNameResolved;

                Console.WriteLine(timerName);
            }
            else
            {
                timerName = objectName;
            }

            CustomTimer timerItem = DrawControls.DrawTimerAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == timerName && Convert.ToInt32(x.AccessibleName) == applicationId);

            if (timerItem != null)
            {
                if (commandId == 9202)
                {
                    if (integer1 == 51)
                    {
                        timerItem.Interval = integer2;
                        return;
                    }
                }
                else if (commandId == 9203)
                {
                    AppComponentsList.Where(x => x.ComponentName == (timerItem.Tag.ToString()) && x.ComponentType == ("Timer") && x.AppID == thisAppID).ToList().ForEach(c =>
                    {
                        c.onClick = calledProcedureId;
                    });

                    return;
                }

                else if (commandId == 9204)
                {
                    if (integer1 == 51)
                    {
                        if (integer2 == 21)
                        {
                            timerItem.Enabled = true;
                            return;
                        }
                        else
                        {
                            timerItem.Enabled = false;
                            return;
                        }

                    }
                }
            }
        }
    }
}
