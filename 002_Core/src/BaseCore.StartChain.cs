using System.Threading;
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
    }
}
