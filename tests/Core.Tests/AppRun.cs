using System.Collections.Generic;
using System.Data.SQLite;
using System.Windows.Forms;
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

        /// <summary>The desktop's running ID: the next after the sign-in app's (1).</summary>
        public const int Desktop = 2;

        /// <summary>
        /// The desktop's start (BaseCore.openDesktop) after the sign-in app, with these lines as the desktop app's
        /// fetched lines, on a client database holding only the tables that the start reads.
        /// </summary>
        public static void OpenDesktop(BaseCore core, List<ProcedurelinesClass> lines)
        {
            BaseCoreCtlr.localConnection = new SQLiteConnection("Data Source=:memory:;Version=3;");
            BaseCoreCtlr.localConnection.Open();
            foreach (string sql in new[]
            {
                "create table PublishAppProcedures (AppID int, AppVersion int)",
                "create table FileCache (AppID int, FileName text, FileType text, Integer1 int)",
                "insert into FileCache values (1001, 'Users', 'table', 1)",
                "create table table1 (UserID int, FirstAppWindow int)",
            })
                new SQLiteCommand(sql, BaseCoreCtlr.localConnection).ExecuteNonQuery();
            SharedDataStructures.AppRegistryList.Clear();
            SharedDataStructures.AppRegistryList.Add(new AppRegistry { AppID = SharedDataStructures.PredesktopAppID, RunningID = 1 });
            SharedDataStructures.ProcedurelinesDictionary[Desktop] = lines;
            DrawControls.LoginPanel = new Panel();
            core.openDesktop();
        }
    }
}
