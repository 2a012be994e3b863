/*
 * Publishes six events that carry a DesktopEventsArgs to subscribers in the coding view. Each Fire
 * method builds a fresh args object and fills only the fields its event needs, leaving the rest at
 * 0 or null. It then passes that event's current delegate to BackgroundOnThresholdReached, which
 * calls the subscribers synchronously on the caller's thread. No state is kept between calls, so
 * the methods can be called in any order.
 */
using System;

namespace Core
{
    class CodinglinesEvents
    {
        public event EventHandler<DesktopEventsArgs> UpdateProcedureNamesEvent;

        public event EventHandler<DesktopEventsArgs> UpdateProcedureLinesEvent;
        public event EventHandler<DesktopEventsArgs> UpdateProcedureLinesEvent2;

        public event EventHandler<DesktopEventsArgs> UpdateAppNameEvent;

        public event EventHandler<DesktopEventsArgs> UpdateDesignObjectsEvent;

        public event EventHandler<DesktopEventsArgs> UpdateDesignEventsEvent;

        /// <summary>
        /// Only CalledProcedureID is set, so subscribers to UpdateDesignEventsEvent should not rely
        /// on the other fields, which stay at their defaults.
        /// </summary>
        public void FireDesignEventsList(int calledProcedureID)
        {
            DesktopEventsArgs args = new DesktopEventsArgs();
            args.CalledProcedureID = calledProcedureID;
            BackgroundOnThresholdReached(args, UpdateDesignEventsEvent);
        }

        public void FireDesignObjectsList(int commandID, int objectID, string objectName, int appID, int codingAppID)
        {
            DesktopEventsArgs args = new DesktopEventsArgs();
            args.CommandID = commandID;
            args.ObjectID = objectID;
            args.ObjectName = objectName;
            args.AppID = appID;
            args.codingAppID = codingAppID;
            BackgroundOnThresholdReached(args, UpdateDesignObjectsEvent);
        }

        public void FireProcedureNameList(int procedureID, string ProcedureName, int codingAppID)
        {
            DesktopEventsArgs args = new DesktopEventsArgs();
            args.ProcedureID = procedureID;
            args.ProcedureName = ProcedureName;
            args.codingAppID = codingAppID;
            BackgroundOnThresholdReached(args, UpdateProcedureNamesEvent);
        }

        public void FireAppNameList(int AppID, string AppName, int codingAppID)
        {
            DesktopEventsArgs args = new DesktopEventsArgs();
            args.AppID = AppID;
            args.AppName = AppName;
            args.codingAppID = codingAppID;
            BackgroundOnThresholdReached(args, UpdateAppNameEvent);
        }

        /// <summary>
        /// Fills the same three fields as FireProcedureLinesList2; the two differ only in which
        /// event they raise, so a subscriber picks the variant by the event it subscribes to.
        /// </summary>
        public void FireProcedureLinesList(int procedureID, int appID, int codingAppID)
        {
            DesktopEventsArgs args = new DesktopEventsArgs();
            args.ProcedureID = procedureID;
            args.AppID = appID;
            args.codingAppID = codingAppID;
            BackgroundOnThresholdReached(args, UpdateProcedureLinesEvent);
        }

        public void FireProcedureLinesList2(int procedureID, int appID, int codingAppID)
        {
            DesktopEventsArgs args = new DesktopEventsArgs();
            args.ProcedureID = procedureID;
            args.AppID = appID;
            args.codingAppID = codingAppID;
            BackgroundOnThresholdReached(args, UpdateProcedureLinesEvent2);
        }

        /// <summary>
        /// The delegate arrives as a value taken when the Fire method ran, so a handler added or
        /// removed during the call does not change who is notified. The null-conditional call turns
        /// an event with no subscribers into a no-op. Being virtual, it lets a subclass intercept
        /// every event raised here.
        /// </summary>
        protected virtual void BackgroundOnThresholdReached(DesktopEventsArgs e, EventHandler<DesktopEventsArgs> passedInEvent)
        {
            EventHandler<DesktopEventsArgs> handler = passedInEvent;
            handler?.Invoke(this, e);
        }
    }
}
