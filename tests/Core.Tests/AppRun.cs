using System.Collections.Generic;
using System.Data.SQLite;
using System.Reflection;
using System.Windows.Forms;
using Folio.SharedDataStructure;
using Folio.Win;

namespace Core.Tests
{
    internal static class AppRun
    {
        /// <summary>
        /// A window made on one of xunit's threads would leave the window's synchronization context there. A later test's
        /// own context hands its continuations on to it, where they wait for a message loop that no test runs, and xunit
        /// waits for them for ever. A test that pumps the window's messages sets the window's context itself (ShownDesktop).
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void NoWindowContext() => WindowsFormsSynchronizationContext.AutoInstall = false;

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
        /// fetched lines.
        /// </summary>
        public static void OpenDesktop(BaseCore core, List<ProcedurelinesClass> lines)
        {
            ClientDatabase(core);
            SharedDataStructures.AppRegistryList.Clear();
            SharedDataStructures.AppRegistryList.Add(new AppRegistry { AppID = SharedDataStructures.PredesktopAppID, RunningID = 1 });
            // As lines read from the client database hold it (LoadDatafromClientDBToDataStructure): a null column reads "".
            lines.ForEach(x => x.ResolvedDomain ??= "");
            SharedDataStructures.ProcedurelinesDictionary[Desktop] = lines;
            core.openDesktop();
            // The desktop's own lines run next, as when its control is clicked (DrawControls.labelClickProcedure2).
            SharedDataStructures.publishedApID = SharedDataStructures.AppID = Desktop;
        }

        /// <summary>
        /// The runtime of a window that is shown before it is made, so that the program's own start (BaseCore.startDesktop) is
        /// not run, with the desktop opened.
        /// </summary>
        public static BaseCore ShownDesktop(CoreForm form, List<ProcedurelinesClass> lines)
        {
            form.Show();
            // The window's thread as the program's message loop makes it: what the drawing awaits comes back to it (DoEvents).
            System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            var core = new BaseCore(form);
            BaseCoreCtlr.Init(core);
            OpenDesktop(core, lines);
            return core;
        }

        /// <summary>A new client database with the tables that the program makes (createClientTable), and the sign-in panel.</summary>
        public static void ClientDatabase(BaseCore core)
        {
            BaseCoreCtlr.localConnection = new SQLiteConnection("Data Source=:memory:;Version=3;");
            BaseCoreCtlr.localConnection.Open();
            typeof(BaseCore).GetMethod("createClientTable", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(core, new object[] { 1 });
            DrawControls.LoginPanel = new Panel();
        }
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>The attribute of C# module initializers, which net48 does not hold.</summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}
