using Folio.SharedDataStructure;
using Folio.Win;

namespace Core.Tests
{
    internal static class AppRun
    {
        /// <summary>Empties what a run of the app fills, whatever ran before.</summary>
        public static void Reset(int app)
        {
            if (BaseCore.MidnightNotifierDictionary.TryGetValue(app, out MidnightNotifier notifier))
            {
                notifier.Dispose();
                BaseCore.MidnightNotifierDictionary.Remove(app);
            }
            SharedDataStructures.ProcedurelinesDictionary.Remove(app);
            SharedDataStructures.AppRegistryList.RemoveAll(x => x.RunningID == app);
            SharedDataStructures.AppVariablesList.RemoveAll(x => x.AppID == app);
            SharedDataStructures.AppComponentsList.RemoveAll(x => x.AppID == app);
            SharedDataStructures.SQLConstructionList.RemoveAll(x => x.AppID == app);
            DrawControls.NewPanel2.Clear();
            DrawControls.DrawPanelAppProcedureListBox.Remove(app);
            DrawControls.DrawLabelAppProcedureListBox.Clear();
            DrawControls.DrawTextboxAppProcedureListBox.Clear();
        }
    }
}
