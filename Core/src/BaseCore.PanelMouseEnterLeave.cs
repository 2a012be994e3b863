using System;
using System.Linq;
using System.Windows.Forms;
using Folio.SharedDataStructure;

namespace Core
{
    /// <summary>
    /// Members of BaseCore that queueProcedureLines2 and runClick2Method (BaseCore.RunAppAndQueueLines.cs) use and no
    /// file declared, written from their callers.
    /// </summary>
    public partial class BaseCore : BaseCoreCtlr
    {
        /// <summary>The runtime that ran procedure lines last (queueProcedureLines2 sets it before each run).</summary>
        private BaseCore that_class;

        /// <summary>
        /// The mouse entering a coding app's panel (Tag: its running ID) runs the app's enter
        /// procedure, which a 6041 line with Integer1 511 keeps on the app's header line.
        /// </summary>
        private void newPanel_MouseEnter(object sender, EventArgs e)
        {
            int app = Convert.ToInt32(((Control)sender).Tag);
            int procedure = SharedDataStructures.ProcedurelinesDictionary[app].FirstOrDefault(x => x.ProcedureID == 0 && x.ProcedureLine == 0)?.onEnter ?? 0;
            if (procedure > 0)
            {
                queueProcedureLines2(procedure, 0, app);
            }
        }

        /// <summary>The mouse leaving it runs the leave procedure (6041, Integer1 512) the same way.</summary>
        private void newPanel_MouseLeave(object sender, EventArgs e)
        {
            int app = Convert.ToInt32(((Control)sender).Tag);
            int procedure = SharedDataStructures.ProcedurelinesDictionary[app].FirstOrDefault(x => x.ProcedureID == 0 && x.ProcedureLine == 0)?.onLeave ?? 0;
            if (procedure > 0)
            {
                queueProcedureLines2(procedure, 0, app);
            }
        }
    }
}
