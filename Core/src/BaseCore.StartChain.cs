using System.Linq;
using System.Threading;
using Folio.Win;
using Folio.Win.CustomControls;
using Folio.SharedDataStructure;

namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {
        /// <summary>
        /// The constructor's start-up work: the window stays hidden behind the splash until loadDeskTopLoginScreen has drawn
        /// the sign-in app.
        /// </summary>
        private void startDesktop()
        {
            InitializeComponent();
            Form.Opacity = 0;

            DesktopEvent.DesktopBackgroundEvent += Desktop_UserBackground;
            DesktopEvent.DesktopUserIconsEvent += Desktop_UserIcons;
            DesktopEvent.DesktopSearchPanelEvent += Desktop_SearchPanel;
            DesktopEvent.UpdateCurrentFolderEvent += FileManage_UpdateCurrentFolder;
            DesktopEvent.UpdateDesktopAppListEvent += Desktop_UpdateDesktopAppList;
            DesktopEvent.UpdateUserBalanceEvent += Desktop_UserBalance;
            DesktopEvent.UpdateFileSyncCompleteEvent += FileSyncCompletion;
            CodinglinesEvent.UpdateProcedureNamesEvent += Codinglines_UpdateProcedureNames;
            CodinglinesEvent.UpdateProcedureLinesEvent += Codinglines_UpdateProcedureLines;
            CodinglinesEvent.UpdateProcedureLinesEvent2 += Codinglines_UpdateProcedureLines2;
            CodinglinesEvent.UpdateAppNameEvent += Codinglines_UpdateAppNames;
            CodinglinesEvent.UpdateDesignObjectsEvent += Codinglines_UpdateDesignObjects;
            CodinglinesEvent.UpdateDesignEventsEvent += Codinglines_UpdateDesignEvents;
            VariablesEvent.UpdateVariablesEvent += Variable_UpdateVariables;
            SharedLogics.VariablesUpdated += (sender, e) => VariablesEvent.FireVariableEvents(0);
            // The window's shortcuts (Ctrl+W/Q/E, the layouts) go through the form first.
            Form.KeyPreview = true;
            Form.KeyDown += Form_KeyDownAsync;

            Form.Shown += (sender, e) =>
            {
                // The splash has its own UI thread: loadDeskTopLoginScreen disposes it through Invoke.
                var splash = new Thread(() => Application.Run(new SplashScreen())) { IsBackground = true };
                splash.SetApartmentState(ApartmentState.STA);
                splash.Start();
                SharedDataStructures.macAddress = FirstSocketConnetion.GetMacAddress();
                buildClientDatabase();
                // The sign-in app runs first, as running app 1.
                SharedDataStructures.RunningAppNumber = 1;
                // As launchApp does: the running app's lines are found under AppID (a modify line's On Click).
                SharedDataStructures.AppID = SharedDataStructures.RunningAppNumber;
                SharedDataStructures.AppRegistryList.Add(new AppRegistry { AppID = SharedDataStructures.PredesktopAppID, RunningID = 1 });
                displayLoginBackground();
                loadDeskTopLoginScreen();
            };
        }

        /// <summary>
        /// After a sign-in: the desktop app (desktopAppID) is registered as the next running app and fetched and run as
        /// 3010 runs an app, on a panel marked "DesktopAppPanel" (commandID3010Run2): apps that 3010 opens are placed on
        /// it, and the desktop's size is read from it. The panel then fills the window in place of the sign-in panel.
        /// </summary>
        public void openDesktop()
        {
            int signInApp = SharedDataStructures.publishedApID;
            SharedDataStructures.RunningAppNumber = SharedDataStructures.AppRegistryList.Max(x => x.RunningID) + 1;
            SharedDataStructures.AppRegistryList.Add(new AppRegistry { AppID = SharedDataStructures.desktopAppID, RunningID = SharedDataStructures.RunningAppNumber, IfAppPublished = true });
            launchAppIDGlobal = SharedDataStructures.desktopAppID;
            webAppType = 0;
            SharedDataStructures.publishedApID = SharedDataStructures.AppID = SharedDataStructures.appDomainID = SharedDataStructures.RunningAppNumber;
            commandID3010Run2(SharedDataStructures.desktopAppID, null, 0).Wait();
            CustomPanel desktop = DrawControls.NewPanel2.Last(x => x != null && x.AccessibleName == "DesktopAppPanel");
            desktop.Parent = Form;
            DrawControls.LoginPanel.Visible = false;
            // As 3010 does, the lines after the one that opened it run in the sign-in app.
            SharedDataStructures.publishedApID = SharedDataStructures.AppID = signInApp;
        }
    }
}
