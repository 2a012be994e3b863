/*
 * Routes list box mouse enter, mouse leave and double-click events to procedures configured for
 * that component. Each handler parses the application ID from the control's AccessibleName into
 * the shared publishedApID. It then finds the first AppComponentsList entry matching the control's
 * Tag and that ID, and queues the entry's procedure through the core controller when that
 * procedure is non-zero. DrawModifyMap dispatches on a command ID, and Form exposes the core
 * controller's View as a Form.
 */
using Folio.SharedDataStructure;
using Folio.Win.CustomControls;
using System;
using System.Linq;

namespace Folio.Win
{
    public partial class ModifyControls
    {
        public void ListBoxMouseEnter(object sender, EventArgs e)
        {
            System.Windows.Forms.ListBox sen = (System.Windows.Forms.ListBox)sender;
            string mouseEnter = null;
            int procedureId = 0;
            // Overwrites the shared publishedApID on every event, so other readers see the
            // application of the last list box touched. A non-numeric AccessibleName throws
            // FormatException.
            SharedDataStructures.publishedApID = Convert.ToInt32(sen.AccessibleName);

            if (mouseEnter != sen.Tag.ToString())
            {
                mouseEnter = sen.Tag.ToString();
                // Both the component name and the application ID must match; with no match
                // procedureId stays 0 and nothing is queued.
                var item = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == mouseEnter && x.AppID == SharedDataStructures.publishedApID);
                if (item != null) { procedureId = item.onMouseEnter; }

            }
            Console.WriteLine(procedureId);

            if (procedureId != 0)
            {

                // Queues the configured procedure with both trailing arguments passed as 0.
                BaseCoreCtlr.CoreCtrl.queueProcedureLines2(procedureId, 0, 0);
            }

        }

        public void listBoxMouseLeave(object sender, EventArgs e)
        {
            System.Windows.Forms.ListBox sen = (System.Windows.Forms.ListBox)sender;
            string mouseLeavePanelName = null;
            int procedure = 0;
            SharedDataStructures.publishedApID = Convert.ToInt32(sen.AccessibleName);

            if (mouseLeavePanelName != sen.Tag.ToString())
            {
                mouseLeavePanelName = sen.Tag.ToString();

                var item = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == mouseLeavePanelName && x.AppID == SharedDataStructures.publishedApID);
                // Reads onMouseLeave, where the enter handler reads onMouseEnter.
                if (item != null) { procedure = item.onMouseLeave; }
            }
            Console.WriteLine(procedure);
            if (procedure != 0)
            {
                BaseCoreCtlr.CoreCtrl.queueProcedureLines2(procedure, 0, 0);
            }
        }

        public void ListBoxDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Set before the lookup, so the flag is raised even when no double-click procedure is
            // configured.
            DrawControls.isDoubleClick = true;
            // Unlike the other two handlers, this one requires a CustomBitmapListbox; a plain
            // ListBox sender throws InvalidCastException.
            CustomBitmapListbox sen = (CustomBitmapListbox)sender;
            string mouseEnter = null;
            int procedureId = 0;
            SharedDataStructures.publishedApID = Convert.ToInt32(sen.AccessibleName);

            if (mouseEnter != sen.Tag.ToString())
            {
                mouseEnter = sen.Tag.ToString();
                var item = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == mouseEnter && x.AppID == SharedDataStructures.publishedApID);
                if (item != null) { procedureId = item.OnDoubleClick; }

            }
            Console.WriteLine(procedureId);

            if (procedureId != 0)
            {
                BaseCoreCtlr.CoreCtrl.queueProcedureLines2(procedureId, 0, 0);
            }

        }
        public async void DrawModifyMap(int commandId, int applicationId, int procedureId, int id, string componentName, string MapName, string property,
            string Type, string value, int integer1, int integer2, int integer3, int integer4, int integer5, int calledProcedureId, int objectId, double double1,
            double double2, double double3, double double4, double double5, int parentId, int exceptionId)
        {
            // Any commandId other than 121 matches no case, and the call returns without effect.
            switch (commandId)
            {

                case 121:
                    break;

            }
        }
        /// <summary>
        /// The cast throws InvalidCastException if View is not a Form.
        /// </summary>
        public System.Windows.Forms.Form Form => (System.Windows.Forms.Form)Folio.SharedDataStructure.BaseCoreCtlr.CoreCtrl.View;

    }
}
