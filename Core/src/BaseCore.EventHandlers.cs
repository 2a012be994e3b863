/*
 * Turns desktop, clock, folder and file-sync events into procedure runs. Each handler looks in a
 * shared dictionary of procedure lines, keyed by app ID, for a line with CommandID 6041 whose
 * Integer1 equals that handler's own code (603–606, 525–527, 701, 703, 706 or 708). If that line
 * has a positive CalledProcedureID, the handler posts queueProcedureLines2 to the form's thread
 * with Form.BeginInvoke. Some handlers first write an event value into an app variable through
 * FolioSql. The clock handlers detach themselves from the notifier once no matching line exists.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Folio.SharedDataStructure;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using Types;
using Timer = System.Windows.Forms.Timer;

namespace Core;

/// <summary>
/// Defines the <see cref="BaseCore" />
/// </summary>
public partial class BaseCore : BaseCoreCtlr
{
    /// <summary>
    /// The Codinglines_UpdateDesignObjects
    /// </summary>
    /// <param name="sender">The sender<see cref="object"/></param>
    /// <param name="e">The e<see cref="DesktopEventsArgs"/></param>
    public void Codinglines_UpdateDesignObjects(object sender, DesktopEventsArgs e)
    {
        // These four fields are stored before any other check, so they change even when the
        // event's app is not in the registry and nothing is queued.
        newDesignObject_CommandID = e.CommandID;
        newDesignObject_ObjectID = e.ObjectID;
        newDesignObject_ObjectName = e.ObjectName;
        newDesignCodingAppID = e.codingAppID;

        // The Count guard ensures FirstOrDefault below finds an entry, so reading RunningID cannot
        // hit a null registry record.
        var app_ID_Local_var = e.AppID;
        if (SharedDataStructures.AppRegistryList.Count(x => x.AppID == app_ID_Local_var) > 0)
        {
            app_ID_Local_var =
                SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.AppID == app_ID_Local_var).RunningID;
            // The lines are looked up under the coding app ID from the event, not under the
            // resolved running ID, and the queued call uses the same key.
            ProcedurelinesClass targetLine = SharedDataStructures
                .ProcedurelinesDictionary[newDesignCodingAppID]
                .FirstOrDefault(x => x.CommandID == 6041 && x.Integer1 == 604);
            // FirstOrDefault gives null when no line has CommandID 6041 and Integer1 604, and
            // that case is skipped; only a positive ID means a procedure is
            // bound.
            if (targetLine != null && targetLine.CalledProcedureID > 0)
                lock (SharedDataStructures.__lockObj)
                {
                    // BeginInvoke only posts the delegate, so the lock is held just while posting;
                    // queueProcedureLines2 runs later on the form's thread, outside the lock.
                    Form.BeginInvoke(
                        new Action(() => queueProcedureLines2(targetLine.CalledProcedureID, 0,
                            newDesignCodingAppID)));
                }
        }
    }

    /// <summary>
    /// The Codinglines_UpdateDesignEvents
    /// </summary>
    /// <param name="sender">The sender<see cref="object"/></param>
    /// <param name="e">The e<see cref="DesktopEventsArgs"/></param>
    public void Codinglines_UpdateDesignEvents(object sender, DesktopEventsArgs e)
    {
        int calledProcedureID = e.CalledProcedureID;
        var app_ID_Local_var = e.AppID;
        // A registry match is needed before RunningID can be read; an unregistered AppID ends the
        // handler without doing anything.
        if (SharedDataStructures.AppRegistryList.Count(x => x.AppID == app_ID_Local_var) > 0)
        {
            app_ID_Local_var =
                SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.AppID == app_ID_Local_var).RunningID;
            // The procedure lines here are keyed by the app's running ID, which means the
            // dictionary must already hold an entry for that ID.
            ProcedurelinesClass targetLine = SharedDataStructures.ProcedurelinesDictionary[app_ID_Local_var]
                .FirstOrDefault(x => x.CommandID == 6041 && x.Integer1 == 605);
            // The procedure is queued only when the event's app resolves to the currently
            // published app. Example: a running ID of 5 with publishedApID 5 queues the run; with
            // publishedApID 8 it does nothing.
            if (app_ID_Local_var == SharedDataStructures.publishedApID && targetLine != null && targetLine.CalledProcedureID > 0)
                lock (SharedDataStructures.__lockObj)
                {
                    // The run is queued under the resolved running ID, which this check has just
                    // shown equals publishedApID.
                    Form.BeginInvoke(
                        new Action(() => queueProcedureLines2(targetLine.CalledProcedureID, 0, app_ID_Local_var)));
                }
        }
    }

    /// <summary>
    /// The MinuteChangedEvent
    /// </summary>
    /// <param name="sender">The sender<see cref="object"/></param>
    /// <param name="e">The e<see cref="ClockEventsArgs"/></param>
    public void MinuteChangedEvent(object sender, ClockEventsArgs e)
    {
        // The sender is cast so the handler can detach itself below; the cast gives null if the
        // sender is not a MidnightNotifier.
        MidnightNotifier mn = sender as MidnightNotifier;
        var this_Appid = e.AppID;
        // The lines are counted first and fetched afterwards, so targetLine below is never null
        // once count is positive.
        var count = SharedDataStructures
            .ProcedurelinesDictionary[this_Appid]
            .Where(x => x.CommandID == 6041 && x.Integer1 == 525).Count();

        if (count > 0)
        {
            ProcedurelinesClass targetLine = SharedDataStructures
                .ProcedurelinesDictionary[this_Appid]
                .FirstOrDefault(x => x.CommandID == 6041 && x.Integer1 == 525);
            if (targetLine.CalledProcedureID > 0)
                lock (SharedDataStructures.__lockObj)
                {
                    // The shared publishedApID and ifCoding values are captured inside the queued
                    // delegate, at the moment it runs on the form's thread, rather than when the
                    // event fires.
                    Form.BeginInvoke(new Action(() =>
                    {
                        var storePublishedApID = SharedDataStructures.publishedApID;
                        var storeIfCoding = SharedDataStructures.ifCoding;
                        queueProcedureLines2(targetLine.CalledProcedureID, 0, this_Appid);
                        // Putting both saved values back undoes any change the timer-started run
                        // made to them, so the context that was active before the minute tick sees
                        // the same published app and coding flag afterwards.
                        SharedDataStructures.publishedApID = storePublishedApID;
                        SharedDataStructures.ifCoding = storeIfCoding;
                    }));
                }
        }
        else
        {
            // With no minute-event line left for this app, the handler unsubscribes, so later
            // minute ticks from this notifier no longer reach it.
            mn.MinuteChanged -= MinuteChangedEvent;
        }
    }

    /// <summary>
    /// The HourChangedEvent
    /// </summary>
    /// <param name="sender">The sender<see cref="object"/></param>
    /// <param name="e">The e<see cref="ClockEventsArgs"/></param>
    public void HourChangedEvent(object sender, ClockEventsArgs e)
    {
        MidnightNotifier mn = sender as MidnightNotifier;

        var this_Appid = e.AppID;
        // This follows the minute handler, but matches on code 526 and the notifier's hour tick.
        var count = SharedDataStructures
            .ProcedurelinesDictionary[this_Appid]
            .Where(x => x.CommandID == 6041 && x.Integer1 == 526).Count();

        if (count > 0)
        {
            ProcedurelinesClass targetLine = SharedDataStructures
                .ProcedurelinesDictionary[this_Appid]
                .FirstOrDefault(x => x.CommandID == 6041 && x.Integer1 == 526);
            if (targetLine.CalledProcedureID > 0)
                lock (SharedDataStructures.__lockObj)
                {
                    Form.BeginInvoke(new Action(() =>
                    {
                        // As in the minute handler, the shared values are saved before the run and
                        // restored after it, within the same queued delegate.
                        var storePublishedApID = SharedDataStructures.publishedApID;
                        var storeIfCoding = SharedDataStructures.ifCoding;


                        queueProcedureLines2(targetLine.CalledProcedureID, 0, this_Appid);

                        SharedDataStructures.publishedApID = storePublishedApID;
                        SharedDataStructures.ifCoding = storeIfCoding;
                    }));
                }
        }
        else
        {
            // When no hour-event line exists, the handler is removed from HourChanged, so it is
            // not called again until something subscribes it again.
            mn.HourChanged -= HourChangedEvent;
        }
    }

    /// <summary>
    /// Appends the text as a line to the file
    /// </summary>
    /// <param name="text">The text<see cref="string"/></param>
    /// <param name="filePath">The filePath<see cref="string"/></param>
    public static void SaveStringToFile(string text, string filePath)
    {
        // The second argument makes StreamWriter append, creating the file if it does not exist.
        // Disposing the writer flushes and closes the file on each call, so every call opens the
        // file once.
        using (StreamWriter sw = new StreamWriter(filePath, true))
        {
            sw.WriteLine(text);
        }
    }

    /// <summary>
    /// The DayChangedEvent
    /// </summary>
    /// <param name="sender">The sender<see cref="object"/></param>
    /// <param name="e">The e<see cref="ClockEventsArgs"/></param>
    public void DayChangedEvent(object sender, ClockEventsArgs e)
    {
        MidnightNotifier mn = sender as MidnightNotifier;
        var this_Appid = e.AppID;
        // This matches code 527 and follows the same count, fetch, queue and restore steps as the
        // minute and hour handlers.
        var count = SharedDataStructures
            .ProcedurelinesDictionary[this_Appid]
            .Where(x => x.CommandID == 6041 && x.Integer1 == 527).Count();

        if (count > 0)
        {
            ProcedurelinesClass targetLine = SharedDataStructures
                .ProcedurelinesDictionary[this_Appid]
                .FirstOrDefault(x => x.CommandID == 6041 && x.Integer1 == 527);
            if (targetLine.CalledProcedureID > 0)
                lock (SharedDataStructures.__lockObj)
                {
                    Form.BeginInvoke(new Action(() =>
                    {
                        var storePublishedApID = SharedDataStructures.publishedApID;
                        var storeIfCoding = SharedDataStructures.ifCoding;

                        queueProcedureLines2(targetLine.CalledProcedureID, 0, this_Appid);

                        SharedDataStructures.publishedApID = storePublishedApID;
                        SharedDataStructures.ifCoding = storeIfCoding;
                    }));
                }
        }
        else
        {
            // If no day-event line exists, the handler unsubscribes from DayChanged.
            mn.DayChanged -= DayChangedEvent;
        }
    }

    /// <summary>
    /// The Codinglines_UpdateProcedureLines
    /// </summary>
    /// <param name="sender">The sender<see cref="object"/></param>
    /// <param name="e">The e<see cref="DesktopEventsArgs"/></param>
    public void Codinglines_UpdateProcedureLines(object sender, DesktopEventsArgs e)
    {
        int procedureID = e.ProcedureID;
        var app_ID_Local_var = e.AppID;
        // Only a registered AppID continues. Although the running ID is resolved, the lookups
        // below are keyed by publishedApID.
        if (SharedDataStructures.AppRegistryList.Count(x => x.AppID == app_ID_Local_var) > 0)
        {
            app_ID_Local_var =
                SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.AppID == app_ID_Local_var).RunningID;
            // If publishedApID has no dictionary entry, the indexer throws instead of returning an
            // empty result.
            ProcedurelinesClass targetLine = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                .FirstOrDefault(x => x.CommandID == 6041 && x.Integer1 == 603);
            if (targetLine != null && targetLine.CalledProcedureID > 0)
            {
                var tempInt = 0;
                var tempInt1 = 0;
                // tempInt becomes the procedure ID that the event line points to. For an
                // app-variable target it is the IntegerValue of the variable named String2. If no
                // such variable exists, the null-conditional gives null and Convert.ToInt32 turns
                // that into 0.
                if (targetLine.Integer2 == (int)Definition.mlCommandTarget.mlTargetAppVariable)
                    tempInt = Convert.ToInt32(SharedDataStructures.AppVariablesList
                        .FirstOrDefault(x => x.VariableName == targetLine.String2 && x.AppID == SharedDataStructures.publishedApID)?.IntegerValue);
                else if (targetLine.Integer2 == (int)Definition.mlCommandTarget.mlTargetObject)
                {
                    // For an object target, the variable name comes from the object's definition
                    // line. That line has ProcedureID -1 and CommandID 7004, and its ObjectID
                    // equals Integer3. Only integer-typed variables (VariableTypeInteger 1) are
                    // considered.
                    var aobj = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == targetLine.Integer3);
                    string variableName = aobj.objectNameResolved;
                    tempInt = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x =>
                        x.VariableName == variableName && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID)
                        ?.IntegerValue);
                }

                if (targetLine.Integer3 ==
                    (int)Definition.mlCommandTarget.mlTargetAppVariable)
                    tempInt1 = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x =>
                        x.VariableName == targetLine.String4 && x.AppID == SharedDataStructures.publishedApID)?.IntegerValue);
                // The procedure is queued only if the stored value equals the event's ProcedureID.
                // Example: a stored 12 with e.ProcedureID 12 queues it, while a stored 7 does not.
                // A missing variable yields 0 and matches only ProcedureID 0.
                if (targetLine.CalledProcedureID > 0 && tempInt == procedureID)
                    lock (SharedDataStructures.__lockObj)
                    {
                        Form.BeginInvoke(new Action(() =>
                        {
                            queueProcedureLines2(targetLine.CalledProcedureID, 0, SharedDataStructures.publishedApID);
                        }));
                    }
            }
        }
    }

    /// <summary>
    /// The Codinglines_UpdateProcedureLines2
    /// </summary>
    /// <param name="sender">The sender<see cref="object"/></param>
    /// <param name="e">The e<see cref="DesktopEventsArgs"/></param>
    public void Codinglines_UpdateProcedureLines2(object sender, DesktopEventsArgs e)
    {
        // This is the same matching as Codinglines_UpdateProcedureLines, except that it uses code
        // 606 and queues the run under the event's coding app ID.
        int procedureID = e.ProcedureID;
        var tapApid = e.AppID;
        var codingAppID = e.codingAppID;

        var app_ID_Local_var = tapApid;
        if (SharedDataStructures.AppRegistryList.Count(x => x.AppID == app_ID_Local_var) > 0)
        {
            app_ID_Local_var =
                SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.AppID == app_ID_Local_var).RunningID;
            // The event line and the variables are still read from the published app, even though
            // the procedure runs under codingAppID.
            ProcedurelinesClass targetLine = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                .FirstOrDefault(x => x.CommandID == 6041 && x.Integer1 == 606);
            if (targetLine != null && targetLine.CalledProcedureID > 0)
            {
                var tempInt = 0;
                var tempInt1 = 0;
                if (targetLine.Integer2 == (int)Definition.mlCommandTarget.mlTargetAppVariable)
                    tempInt = Convert.ToInt32(SharedDataStructures.AppVariablesList
                        .FirstOrDefault(x => x.VariableName == targetLine.String2 && x.AppID == SharedDataStructures.publishedApID)?.IntegerValue);
                else if (targetLine.Integer2 == (int)Definition.mlCommandTarget.mlTargetObject)
                {
                    var aobj = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == targetLine.Integer3);
                    string variableName = aobj.objectNameResolved;
                    tempInt = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x =>
                        x.VariableName == variableName && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID)
                        ?.IntegerValue);
                }

                if (targetLine.Integer3 ==
                    (int)Definition.mlCommandTarget.mlTargetAppVariable)
                    tempInt1 = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x =>
                        x.VariableName == targetLine.String4 && x.AppID == SharedDataStructures.publishedApID)?.IntegerValue);
                if (targetLine.CalledProcedureID > 0 && tempInt == procedureID)
                    lock (SharedDataStructures.__lockObj)
                    {
                        Form.BeginInvoke(new Action(() =>
                        {
                            // codingAppID is read from the event before BeginInvoke, so the
                            // delegate captures that value and not any later state.
                            queueProcedureLines2(targetLine.CalledProcedureID, 0, codingAppID);
                        }));
                    }
            }
        }
    }

    /// <summary>
    /// The Desktop_UserBackground
    /// </summary>
    /// <param name="sender">The sender<see cref="object"/></param>
    /// <param name="e">The e<see cref="DesktopEventsArgs"/></param>
    public void Desktop_UserBackground(object sender, DesktopEventsArgs e)
    {
        // This assignment changes the shared publishedApID for all later handlers, setting it to
        // the desktop app's running ID. If the desktop app is not registered, FirstOrDefault
        // returns null and reading RunningID throws.
        SharedDataStructures.publishedApID =
            SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.AppID == SharedDataStructures.desktopAppID).RunningID;
        // If no line has code 701, the null-conditional and the ?? 0 make the ID 0, and nothing is
        // queued.
        int CalledProcedureID = SharedDataStructures
            .ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x =>
                x.CommandID == 6041 && x.Integer1 == 701)?.CalledProcedureID ?? 0;
        if (CalledProcedureID > 0)
            lock (SharedDataStructures.__lockObj)
            {
                Form.BeginInvoke(new Action(() =>
                {
                    // The app ID passed here is 0, the same value the folder, app-list and
                    // file-sync handlers pass.
                    queueProcedureLines2(CalledProcedureID, 0, 0);
                }));
            }
    }

    /// <summary>
    /// The FileManage_UpdateCurrentFolder
    /// </summary>
    /// <param name="sender">The sender<see cref="object"/></param>
    /// <param name="e">The e<see cref="DesktopEventsArgs"/></param>
    public void FileManage_UpdateCurrentFolder(object sender, DesktopEventsArgs e)
    {
        // Unlike the Codinglines handlers, this one skips the registry check and reads straight
        // from the published app's lines.
        ProcedurelinesClass targetLine = SharedDataStructures
            .ProcedurelinesDictionary[SharedDataStructures.publishedApID]
            .FirstOrDefault(x => x.CommandID == 6041 && x.Integer1 == 703);
        // A FolderID of -1 skips the variable write. The procedure below is still queued if the
        // line names one.
        if (targetLine != null && e.FolderID != -1)
        {
            if (targetLine.Integer2 == (int)Definition.mlCommandTarget.mlTargetAppVariable)
            {
                // This is an upsert: when no variable named String2 exists for the published app,
                // one is added as an Integer holding the folder ID; otherwise the existing one is
                // updated.
                var tempcount = SharedDataStructures.AppVariablesList.Where(x =>
                        x.VariableName == targetLine.String2 && (x.AppID == SharedDataStructures.publishedApID)).Count();

                if (tempcount == 0)
                {
                    FolioSql.AddToAppVariables<int>(SharedDataStructures.publishedApID, SharedDataStructures.appType,
                        SharedDataStructures.appVersion,
                        targetLine.String2, "Integer", e.FolderID,
                        SharedDataStructures.user_id);
                }
                else
                {
                    var response2 = FolioSql.UpdateToAppVariable<int>(targetLine.String2, e.FolderID, SharedDataStructures.publishedApID);
                }
            }

            // For an object target, the variable name is resolved through the object's 7004
            // definition line, in the same way as in the procedure-line handlers.
            if (targetLine.Integer2 == (int)Definition.mlCommandTarget.mlTargetObject)
            {
                var procedureObject = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x =>
                    x.ProcedureID == -1 && x.CommandID == 7004 &&
                    x.ObjectID == targetLine.Integer3);
                string folderIDVariableValue = procedureObject.objectNameResolved;

                // Only integer-typed variables count here. An existing variable with the same name
                // but another type leads to an add rather than an update.
                var tempcount = SharedDataStructures.AppVariablesList.Where(x =>
                        x.VariableName == folderIDVariableValue && x.VariableTypeInteger == 1 &&
                        (x.AppID == SharedDataStructures.publishedApID))
                    .Count();

                if (tempcount == 0)
                {
                    FolioSql.AddToAppVariables<int>(SharedDataStructures.publishedApID, SharedDataStructures.appType,
                        SharedDataStructures.appVersion,
                        folderIDVariableValue, "Integer", e.FolderID,
                        SharedDataStructures.user_id);
                }
                else
                {
                    var response2 = FolioSql.UpdateToAppVariable<int>(folderIDVariableValue, e.FolderID, SharedDataStructures.publishedApID);
                }
            }
        }

        // The procedure is queued after the variable has been written, whatever FolderID was.
        if (targetLine != null && targetLine.CalledProcedureID > 0)
            lock (SharedDataStructures.__lockObj)
            {
                Form.BeginInvoke(new Action(() =>
                {
                    queueProcedureLines2(targetLine.CalledProcedureID, 0, 0);
                }));
            }
    }

    /// <summary>
    /// The Desktop_UpdateDesktopAppList
    /// </summary>
    /// <param name="sender">The sender<see cref="object"/></param>
    /// <param name="e">The e<see cref="DesktopEventsArgs"/></param>
    public void Desktop_UpdateDesktopAppList(object sender, DesktopEventsArgs e)
    {
        ProcedurelinesClass targetLine;
        // Counting before FirstOrDefault means targetLine is never null inside the block.
        var count = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
            .Count(x => x.CommandID == 6041 && x.Integer1 == 706);
        if (count > 0)
        {
            targetLine = SharedDataStructures
                .ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                .FirstOrDefault(x => x.CommandID == 6041 && x.Integer1 == 706);
            // Only an app-variable target is written here; a line aimed at an object stores
            // nothing but can still queue its procedure.
            if (targetLine.Integer2 == (int)Definition.mlCommandTarget.mlTargetAppVariable)
            {
                var tempcount = SharedDataStructures.AppVariablesList.Where(x =>
                        x.VariableName == targetLine.String2 && (x.AppID == SharedDataStructures.publishedApID))
                    .Count();

                if (tempcount == 0)
                {
                    // A new variable is given e.ProcedureID, and an existing one is updated with it.
                    FolioSql.AddToAppVariables<int>(SharedDataStructures.publishedApID, SharedDataStructures.appType,
                        SharedDataStructures.appVersion,
                        targetLine.String2, "Integer", e.ProcedureID,
                        SharedDataStructures.user_id);
                }
                else
                {
                    var response2 = FolioSql.UpdateToAppVariable<int>(targetLine.String2, e.ProcedureID, SharedDataStructures.publishedApID);
                }
            }

            // The procedure is queued only after the variable has been added or updated with
            // e.ProcedureID.
            if (targetLine.CalledProcedureID > 0)
                lock (SharedDataStructures.__lockObj)
                {
                    Form.BeginInvoke(new Action(() =>
                    {
                        queueProcedureLines2(targetLine.CalledProcedureID, 0, 0);
                    }));
                }
        }
    }

    /// <summary>
    /// The FileSyncCompletion
    /// </summary>
    /// <param name="sender">The sender<see cref="object"/></param>
    /// <param name="e">The e<see cref="DesktopEventsArgs"/></param>
    public void FileSyncCompletion(object sender, DesktopEventsArgs e)
    {
        // The lookup uses publishedApID as it stands when the event fires, so a handler such as
        // Desktop_UserBackground that changed it earlier decides which app's line is found.
        ProcedurelinesClass targetLine = SharedDataStructures
            .ProcedurelinesDictionary[SharedDataStructures.publishedApID]
            .FirstOrDefault(x => x.CommandID == 6041 && x.Integer1 == 708);
        // A missing event line for file sync just does nothing.
        if (targetLine != null && targetLine.CalledProcedureID > 0)
            lock (SharedDataStructures.__lockObj)
            {
                Form.BeginInvoke(new Action(() =>
                {
                    queueProcedureLines2(targetLine.CalledProcedureID, 0, 0);
                }));
            }
    }
}
