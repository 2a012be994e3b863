/*
 * Defines the event-argument bag used by the desktop, coding and variable event classes, plus a
 * class that raises desktop-level notifications. DesktopEventsArgs holds every field any
 * notification may need, and each raiser sets only its own fields, leaving the others at 0 or
 * null. In DesktopEvents, each public Fire method builds the args and calls a protected virtual
 * raiser bound to one event, which invokes subscribers synchronously. A subclass can override a
 * raiser to intercept that event.
 */
using System;

namespace Core
{
    /// <summary>
    /// A plain mutable carrier with no validation, so which properties mean anything depends on the
    /// event it travels with. For example, FolderID is set only by UpdateCurrentFolderEventFire.
    /// </summary>
    public class DesktopEventsArgs : EventArgs
    {
        public int CalledProcedureID { get; set; }
        public int ProcedureID { get; set; }
        public string ProcedureName { get; set; }
        public int AppID { get; set; }
        public string AppName { get; set; }
        public int CommandID { get; set; }
        public string ObjectName { get; set; }
        public int ObjectID { get; set; }
        public int FolderID { get; set; }
        public int codingAppID { get; set; }
    }

    class DesktopEvents
    {
        public event EventHandler<DesktopEventsArgs> DesktopBackgroundEvent;
        public event EventHandler<DesktopEventsArgs> DesktopUserIconsEvent;

        public event EventHandler<DesktopEventsArgs> DesktopSearchPanelEvent;

        public event EventHandler<DesktopEventsArgs> UpdateCurrentFolderEvent;

        public event EventHandler<DesktopEventsArgs> UpdateDesktopAppListEvent;

        public event EventHandler<DesktopEventsArgs> UpdateUserBalanceEvent;

        public event EventHandler<DesktopEventsArgs> UpdateUserSearchAppIDEvent;

        public event EventHandler<DesktopEventsArgs> UpdateFileSyncCompleteEvent;

        /// <summary>
        /// Passes the procedure ID to DesktopBackgroundEvent subscribers as CalledProcedureID.
        /// </summary>
        public void Fire(int procedureID){
            DesktopEventsArgs args = new DesktopEventsArgs();
            args.CalledProcedureID = procedureID;
            BackgroundOnThresholdReached(args);
        }

        protected virtual void BackgroundOnThresholdReached(DesktopEventsArgs e)
        {
            // The event is copied into a local before the null check, so the delegate that is
            // tested is the same one that is invoked, even if subscribers change in between.
            EventHandler<DesktopEventsArgs> handler = DesktopBackgroundEvent;
            handler?.Invoke(this, e);
        }

        /// <summary>
        /// Raises DesktopUserIconsEvent with an args object whose fields are all at their defaults;
        /// only the fact of the call is signalled.
        /// </summary>
        public void UserIconChangeFire()
        {
            DesktopEventsArgs args = new DesktopEventsArgs();
            UserIconOnThresholdReached(args);
        }

        protected virtual void UserIconOnThresholdReached(DesktopEventsArgs e)
        {
            EventHandler<DesktopEventsArgs> handler = DesktopUserIconsEvent;
            handler?.Invoke(this, e);
        }

        public void UserBalanceChangeFire()
        {
            DesktopEventsArgs args = new DesktopEventsArgs();
            UserBalanceOnThresholdReached(args);
        }

        protected virtual void UserBalanceOnThresholdReached(DesktopEventsArgs e)
        {
            EventHandler<DesktopEventsArgs> handler = UpdateUserBalanceEvent;
            handler?.Invoke(this, e);
        }

        public void FileSyncCompleteChangeFire()
        {
            DesktopEventsArgs args = new DesktopEventsArgs();
            FileSyncCompleteOnThresholdReached(args);
        }

        protected virtual void FileSyncCompleteOnThresholdReached(DesktopEventsArgs e)
        {
            EventHandler<DesktopEventsArgs> handler = UpdateFileSyncCompleteEvent;
            handler?.Invoke(this, e);
        }

        /// <summary>
        /// Always sends CalledProcedureID 1. Unlike the other raisers in this class, it hands the
        /// event delegate in as a parameter.
        /// </summary>
        public  void SearchPanelChangeFire()
        {
            DesktopEventsArgs args = new DesktopEventsArgs();
            args.CalledProcedureID = 1;
            SearchPanelOnThresholdReached(args, DesktopSearchPanelEvent);
        }

        protected virtual void SearchPanelOnThresholdReached(DesktopEventsArgs e, EventHandler<DesktopEventsArgs> passedValue)
        {
            EventHandler<DesktopEventsArgs> handler = passedValue;
            handler(this, e);
        }

        public void  UpdateCurrentFolderEventFire(int folderID)
        {
            DesktopEventsArgs args = new DesktopEventsArgs();
            args.FolderID = folderID;
            UpdateCurrentFolderEventOnThresholdReached(args);
        }

        protected virtual void UpdateCurrentFolderEventOnThresholdReached(DesktopEventsArgs e)
        {
            EventHandler<DesktopEventsArgs> handler = UpdateCurrentFolderEvent;
            handler?.Invoke(this, e);
        }

        public void UpdateDesktopAppListEventFire()
        {
            DesktopEventsArgs args = new DesktopEventsArgs();
            UpdateDesktopAppListEventOnThresholdReached(args);
        }

        protected virtual void UpdateDesktopAppListEventOnThresholdReached(DesktopEventsArgs e)
        {
            EventHandler<DesktopEventsArgs> handler = UpdateDesktopAppListEvent;
            handler?.Invoke(this, e);
        }
    }
}
