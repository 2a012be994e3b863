/*
 * Raises UpdateVariablesEvent with a DesktopEventsArgs carrying only CalledProcedureID.
 * FireVariableEvents builds the args and hands the current delegate to
 * BackgroundOnThresholdReached, which does nothing when no handler is subscribed.
 */
using System;

namespace Core
{
    class VariablesEvents
    {
        public event EventHandler<DesktopEventsArgs> UpdateVariablesEvent;
        public void FireVariableEvents(int calledProcedureID)
        {
            DesktopEventsArgs args = new DesktopEventsArgs();
            args.CalledProcedureID = calledProcedureID;
            BackgroundOnThresholdReached(args, UpdateVariablesEvent);
        }

        protected virtual void BackgroundOnThresholdReached(DesktopEventsArgs e, EventHandler<DesktopEventsArgs> passedInEvent)
        {
            EventHandler<DesktopEventsArgs> handler = passedInEvent;
            handler?.Invoke(this, e);
        }
    }
}
