/*
 * Turns desktop, variable, timer and label events into queued procedure calls, publishes a coding
 * app as a new version, and writes exceptions to a history table. The desktop and variable
 * handlers search the procedure lines of the app in SharedDataStructures.publishedApID for a line
 * with CommandID 6041 whose Integer1 marks the event kind. They then post queueProcedureLines2 for
 * that line's CalledProcedureID to the UI thread through Form.BeginInvoke. The timer and label
 * handlers instead take the procedure from a matching AppComponents entry and call
 * queueProcedureLines2 directly. Several handlers write the static AppID and publishedApID before
 * queueing, and both database methods open and close the shared con field.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using Folio.SharedDataStructure;
namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {
        /// <summary>
        /// Uses the same lookup as the other desktop handlers with Integer1 707, but without a
        /// separate count: the null-conditional and ?? 0 make a missing line come out as 0. The
        /// event arguments are not read.
        /// </summary>
        public void Desktop_UserBalance(object sender, DesktopEventsArgs e)
        {
            // The first procedure line with CommandID 6041 and Integer1 707 decides which
            // procedure runs. No such line, or a CalledProcedureID of 0, means nothing is queued.
            int CalledProcedureID = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
               .FirstOrDefault(x => x.CommandID == 6041 && x.Integer1 == 707)?.CalledProcedureID ?? 0;

            if (CalledProcedureID > 0)
            {
                // The lock is held only while the delegate is posted. BeginInvoke returns at once,
                // so queueProcedureLines2 runs later on the UI thread after the lock is released.
                // The lock therefore orders the posting, not the procedure runs.
                lock (SharedDataStructures.__lockObj)
                {
                    // The lambda captures the local CalledProcedureID, so the procedure chosen
                    // here is fixed even if the shared dictionary or publishedApID change before
                    // the UI thread runs it.
                    Form.BeginInvoke(new Action(() =>
                    {
                        queueProcedureLines2(CalledProcedureID, 0, 0);
                    }));
                }
            }
        }
        /// <summary>
        /// Works like Desktop_UserBalance for Integer1 702. Here the lines are counted first, and
        /// only a count above 0 leads to the second search. That guard is what lets the
        /// FirstOrDefault result be dereferenced without a null-conditional.
        /// </summary>
        public void Desktop_UserIcons(object sender, DesktopEventsArgs e)
        {
           int CountLines = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Count(x => x.CommandID == 6041 && x.Integer1 ==702);
            if (CountLines>0)
            {
                int CalledProcedureID = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
              .FirstOrDefault(x => x.CommandID == 6041 && x.Integer1 == 702).CalledProcedureID;

                // A CalledProcedureID of 0 on a matching line is treated as "no procedure", so
                // nothing is posted.
                if (CalledProcedureID > 0)
                {
                    lock (SharedDataStructures.__lockObj)
                    {
                        Form.BeginInvoke(new Action(() =>
                        {
                            queueProcedureLines2(CalledProcedureID, 0, 0);
                        }));
                    }
                }
            }

        }
        /// <summary>
        /// Same count-then-fetch pattern as Desktop_UserIcons, keyed on Integer1 541. This marks
        /// the variable-update event rather than a desktop one.
        /// </summary>
        public void Variable_UpdateVariables(object sender, DesktopEventsArgs e)
        {
            int CountLines = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Count(x => x.CommandID == 6041 && x.Integer1 == 541);
            if (CountLines > 0)
            {
                int CalledProcedureID = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
              .FirstOrDefault(x => x.CommandID == 6041 && x.Integer1 == 541).CalledProcedureID;

                // Zero means the matching line names no procedure, and the event is ignored.
                if (CalledProcedureID > 0)
                {
                    lock (SharedDataStructures.__lockObj)
                    {
                        Form.BeginInvoke(new Action(() =>
                        {
                            queueProcedureLines2(CalledProcedureID, 0, 0);
                        }));
                    }
                }
            }
        }

        /// <summary>
        /// Selects Integer1 704 but skips any line whose Integer2 is 19. A 6041/704 line with
        /// Integer2 19 is passed over, and the next qualifying line is used instead.
        /// </summary>
        public void Desktop_SearchPanel(object sender, DesktopEventsArgs e)
        {
            int CalledProcedureID = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
               .FirstOrDefault(x => (x.CommandID == 6041 && x.Integer2 != 19) && x.Integer1 == 704)?.CalledProcedureID ?? 0;

            if (CalledProcedureID > 0)
            {
                // The empty catch swallows anything thrown while taking the lock or posting, such
                // as BeginInvoke failing. Exceptions raised later inside the queued delegate are
                // not caught here, because it runs after this method returns.
                try
                {

                    lock (SharedDataStructures.__lockObj)
                    {
                        // The debug lines bracket the post with the current threadLockCount, so
                        // paired start/end output can be matched in the debug log.
                        System.Diagnostics.Debug.WriteLine(threadLockCount.ToString() + "!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!start");
                        Form.BeginInvoke(new Action(() =>
                    {
                        // Unlike the other desktop handlers, this passes publishedApID as the
                        // third argument. It is read inside the lambda, so it is the value at the
                        // moment the UI thread runs the call, not at posting time.
                        queueProcedureLines2(CalledProcedureID, 0, SharedDataStructures.publishedApID);
                    }));
                        System.Diagnostics.Debug.WriteLine(threadLockCount.ToString() + "!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!end");
                        // Incremented while the lock is held, so concurrent calls of this handler
                        // get distinct numbers in their trace lines.
                        threadLockCount++;
                    }
                }
                catch
                {

                }

            }
        }
        /// <summary>
        /// Only writes a console line when the form closes; no state is changed.
        /// </summary>
        private void app_FormClosed(object sender, FormClosedEventArgs e)
        {
            Console.WriteLine("Test!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
        }



        /// <summary>
        /// Copies the user's coding app named selectedCodingApp into publishedapps under the name
        /// renameAppAs. An existing active published set with that name makes this a new version;
        /// otherwise it is version 1. The DomainID leased for the normalized name is stored as the
        /// published AppID. Header rows (ProcedureID 0, ProcedureLine 0) also yield an appaliases
        /// row, and all statements are sent in one batch to publishAppQuery. The shared con must
        /// exist and be closed on entry, since it is opened here.
        /// </summary>
        public void addToPublishAppFromProcedureLine2(string selectedCodingApp, string renameAppAs)
        {
            bool publish = false;
            // Set before any database work, so the shared timestamp changes even if a later step
            // throws.
            SharedDataStructures.timeStamp = SharedLogics.GetTimestamp(DateTime.Now);
            string publishSetName = "";
            int checkStatus = 0;
            int newDomain = 0;
            string insertNewRows = "";
            string connectionString = SharedDataStructures.connectionString;
            // Opened outside the try: if Open itself throws, the finally block does not run, and
            // there is nothing to close.
            con.Open();
            // The connection is closed on every path, so a failed step leaves it free for the next call.
            try
            {
            publishSetName = renameAppAs;
            string query = "select count(*) from centraldbset.publishedapps where String1=@publishSetName and ProcedureID=0 and ProcedureLine=0 and Active=1;";
            var cmd = new MySql.Data.MySqlClient.MySqlCommand(query, con);
            cmd.Parameters.AddWithValue("@publishSetName", publishSetName);
            cmd.ExecuteNonQuery();
            // checkStatus counts active header rows already published under publishSetName. Any
            // count above 0 sets publish, which makes the version step below take max + 1.
            checkStatus = Convert.ToInt32(cmd.ExecuteScalar());
            if (checkStatus == 0)
            {
                publish = false;
            }
            else
            {
                publish = true;
            }
            // To check if he domain name already exists
            query = "select DomainID from centraldbset.domainleases where DomainNameResolved=@domainName;";
            cmd = new MySql.Data.MySqlClient.MySqlCommand(query, con);
            // The lookup key is the new name lowercased, trimmed and stripped of spaces. For
            // example, " My App " becomes "my app" and then "myapp".
            cmd.Parameters.AddWithValue("@domainName", publishSetName.ToLower().Trim().Replace(" ", ""));
            cmd.ExecuteNonQuery();
            MySql.Data.MySqlClient.MySqlDataReader rdr = cmd.ExecuteReader();
            // If several leases match, the last row read wins. If none match, newDomain stays 0,
            // and 0 is then written as every published row's AppID and the alias appnumber.
            while (rdr.Read())
            {
                newDomain = Convert.ToInt32(rdr["DomainID"]);

            }
            rdr.Close();
            // To get the appid from the coding lines
            int appid = 0;

            query = "Select AppID from valuesdb.codinglines where UserID=" + SharedDataStructures.user_id.ToString() + " and ProcedureID = 0 and ProcedureLine = 0 and String1=@selectedCodingApp and Active=1 and IsActive=1;";
            cmd = new MySql.Data.MySqlClient.MySqlCommand(query, con);
            cmd.Parameters.AddWithValue("@selectedCodingApp", selectedCodingApp);
            cmd.ExecuteNonQuery();
            rdr = cmd.ExecuteReader();
            // appid keeps the last matching coding line's AppID, or 0 when the user has no active
            // app named selectedCodingApp.
            while (rdr.Read())
            {
                appid = Convert.ToInt32(rdr["AppID"]);
            }
            rdr.Close();

            // Example: with published versions 1 and 2, max returns 2 and appVersion becomes 3.
            // The publish check guarantees at least one matching row, so max never returns NULL
            // when this branch runs.
            int appVersion = 1;
            if (publish)
            {
                query = "select max(AppVersion) from centraldbset.publishedapps where String1=@publishSetName and ProcedureID=0 and ProcedureLine=0 and Active=1;";
                cmd = new MySql.Data.MySqlClient.MySqlCommand(query, con);
                cmd.Parameters.AddWithValue("@publishSetName", publishSetName);
                cmd.ExecuteNonQuery();
                appVersion = Convert.ToInt32(cmd.ExecuteScalar());
                appVersion++;
            }
            insertNewRows = "";
            // Header rows only, filtered on Active=1. The loop assigns insertNewRows rather than
            // appending, so if several header rows match, only the statements built from the last
            // one are kept.
            query = "Select * from  centraldbset.appprocedurelines where UserID=" + SharedDataStructures.user_id.ToString() + " and AppID =" + appid.ToString() + " and ProcedureID= 0 and ProcedureLine= 0 and Active=1;";
            cmd = new MySql.Data.MySqlClient.MySqlCommand(query, con);
            cmd.ExecuteNonQuery();
            rdr = cmd.ExecuteReader();
            while (rdr.Read())
            {
                // The resolved alias is lowercased and trimmed, and spaces, apostrophes,
                // ampersands, hyphens and dots are removed. For example, "My Shop-2.0 & Co's"
                // becomes "myshop20cos". The alias stores newDomain as appnumber, appVersion as
                // currentversion and 1 as activereference.
                insertNewRows = "insert into centraldbset.appaliases(aliasname,aliasnameresolved,appnumber,currentversion,activereference) values (\"" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(renameAppAs) + "\",\"" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(renameAppAs.ToLower().Trim().Replace(" ", "").Replace("'", "").Replace("&", "").Replace("-", "").Replace(".", "")) + "\"," + newDomain.ToString() + "," + appVersion.ToString() + ",1);";
                // Here String1 is replaced by renameAppAs, which is what the count and max queries
                // above match on for later versions. Doubles are formatted with InvariantCulture
                // so a value like 1.5 is always written with a dot. Text values are escaped and
                // wrapped in double quotes. This statement also carries OnResize, which the body
                // rows below omit.
                insertNewRows = insertNewRows + "insert into centraldbset.publishedapps( UserID, AppID, AppVersion, ProcedureID, ProcedureLine, CommandID, ObjectNameResolved,Double1,Double2, Double3,Double4,Double5,Integer1,Integer2,Integer3, Integer4, Integer5, String1, String2, String3, String4, String5, Enabled,Visible, OnOpen, OnClose, OnClick,OnDoubleClick, OnGesture, OnDrag, OnDragDrop, OnEnter, OnExit, OnKeyDown, OnKeyUp, OnMouseDown, OnMouseEnter, OnMouseLeave, OnMouseMove, OnMouseUp, OnMouseWheel, OnTap, OnTouch, Parent,Active,OnResize) values (" + SharedDataStructures.user_id.ToString() + "," + newDomain.ToString() + "," + appVersion.ToString() + ", " + Convert.ToInt32(rdr["ProcedureID"]).ToString() + "," + Convert.ToInt32(rdr["ProcedureLine"]).ToString() + "," + Convert.ToInt32(rdr["CommandID"]).ToString() + ",\"" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(Convert.ToString(rdr["ObjectNameResolved"])) + "\"," + Convert.ToDouble(rdr["Double1"]).ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + Convert.ToDouble(rdr["Double2"]).ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + Convert.ToDouble(rdr["Double3"]).ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + Convert.ToDouble(rdr["Double4"]).ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + Convert.ToDouble(rdr["Double5"]).ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + Convert.ToInt32(rdr["Integer1"]).ToString() + "," + Convert.ToInt32(rdr["Integer2"]).ToString() + "," + Convert.ToInt32(rdr["Integer3"]).ToString() + "," + Convert.ToInt32(rdr["Integer4"]).ToString() + "," + Convert.ToInt32(rdr["Integer5"]).ToString() + ",\"" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(renameAppAs) + "\",\"" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(Convert.ToString(rdr["String2"])) + "\",\"" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(Convert.ToString(rdr["String3"])) + "\",\"" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(Convert.ToString(rdr["String4"])) + "\",\"" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(Convert.ToString(rdr["String5"])) + "\"," + Convert.ToInt32(rdr["Enabled"]).ToString() + "," + Convert.ToInt32(rdr["Visible"]).ToString() + "," + Convert.ToInt32(rdr["OnOpen"]).ToString() + "," + Convert.ToInt32(rdr["OnClose"]).ToString() + "," + Convert.ToInt32(rdr["OnClick"]).ToString() + "," + Convert.ToInt32(rdr["OnDoubleClick"]).ToString() + "," + Convert.ToInt32(rdr["OnGesture"]).ToString() + "," + Convert.ToInt32(rdr["OnDrag"]).ToString() + "," + Convert.ToInt32(rdr["OnDragDrop"]).ToString() + "," + Convert.ToInt32(rdr["OnEnter"]).ToString() + "," + Convert.ToInt32(rdr["OnExit"]).ToString() + "," + Convert.ToInt32(rdr["OnKeyDown"]).ToString() + "," + Convert.ToInt32(rdr["OnKeyUp"]).ToString() + "," + Convert.ToInt32(rdr["OnMouseDown"]).ToString() + "," + Convert.ToInt32(rdr["OnMouseEnter"]).ToString() + "," + Convert.ToInt32(rdr["OnMouseLeave"]).ToString() + "," + Convert.ToInt32(rdr["OnMouseMove"]).ToString() + "," + Convert.ToInt32(rdr["OnMouseUp"]).ToString() + "," + Convert.ToInt32(rdr["OnMouseWheel"]).ToString() + "," + Convert.ToInt32(rdr["OnTap"]).ToString() + "," + Convert.ToInt32(rdr["OnTouch"]).ToString() + ",\"" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(Convert.ToString(rdr["Parent"])) + "\"," + Convert.ToInt32(rdr["Active"]).ToString() + "," + Convert.ToInt32(rdr["OnResize"]).ToString() + "); ";
            }
            rdr.Close();
            // Every row that is not a header, meaning either ID is nonzero. Unlike the header
            // query, there is no Active filter, so inactive lines are copied too with their own
            // Active value.
            query = "Select * from  centraldbset.appprocedurelines where UserID=" + SharedDataStructures.user_id.ToString() + " and AppID =" + appid.ToString() + " and (ProcedureID!= 0 or ProcedureLine!= 0);";
            cmd = new MySql.Data.MySqlClient.MySqlCommand(query, con);
            cmd.ExecuteNonQuery();
            rdr = cmd.ExecuteReader();
            while (rdr.Read())
            {

                // Appended after the header statements, so the batch starts with the alias and
                // header insert, followed by one insert per body line. Body lines keep their own
                // String1.
                insertNewRows = insertNewRows + "insert into centraldbset.publishedapps( UserID, AppID, AppVersion, ProcedureID, ProcedureLine, CommandID, ObjectNameResolved,Double1,Double2, Double3,Double4,Double5,Integer1,Integer2,Integer3, Integer4, Integer5, String1, String2, String3, String4, String5, Enabled,Visible, OnOpen, OnClose, OnClick,OnDoubleClick, OnGesture, OnDrag, OnDragDrop, OnEnter, OnExit, OnKeyDown, OnKeyUp, OnMouseDown, OnMouseEnter, OnMouseLeave, OnMouseMove, OnMouseUp, OnMouseWheel, OnTap, OnTouch, Parent,Active) values (" + SharedDataStructures.user_id.ToString() + "," + newDomain.ToString() + "," + appVersion.ToString() + ", " + Convert.ToInt32(rdr["ProcedureID"]).ToString() + "," + Convert.ToInt32(rdr["ProcedureLine"]).ToString() + "," + Convert.ToInt32(rdr["CommandID"]).ToString() + ",\"" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(Convert.ToString(rdr["ObjectNameResolved"])) + "\"," + Convert.ToDouble(rdr["Double1"]).ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + Convert.ToDouble(rdr["Double2"]).ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + Convert.ToDouble(rdr["Double3"]).ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + Convert.ToDouble(rdr["Double4"]).ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + Convert.ToDouble(rdr["Double5"]).ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + Convert.ToInt32(rdr["Integer1"]).ToString() + "," + Convert.ToInt32(rdr["Integer2"]).ToString() + "," + Convert.ToInt32(rdr["Integer3"]).ToString() + "," + Convert.ToInt32(rdr["Integer4"]).ToString() + "," + Convert.ToInt32(rdr["Integer5"]).ToString() + ",\"" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(Convert.ToString(rdr["String1"])) + "\",\"" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(Convert.ToString(rdr["String2"])) + "\",\"" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(Convert.ToString(rdr["String3"])) + "\",\"" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(Convert.ToString(rdr["String4"])) + "\",\"" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(Convert.ToString(rdr["String5"])) + "\"," + Convert.ToInt32(rdr["Enabled"]).ToString() + "," + Convert.ToInt32(rdr["Visible"]).ToString() + "," + Convert.ToInt32(rdr["OnOpen"]).ToString() + "," + Convert.ToInt32(rdr["OnClose"]).ToString() + "," + Convert.ToInt32(rdr["OnClick"]).ToString() + "," + Convert.ToInt32(rdr["OnDoubleClick"]).ToString() + "," + Convert.ToInt32(rdr["OnGesture"]).ToString() + "," + Convert.ToInt32(rdr["OnDrag"]).ToString() + "," + Convert.ToInt32(rdr["OnDragDrop"]).ToString() + "," + Convert.ToInt32(rdr["OnEnter"]).ToString() + "," + Convert.ToInt32(rdr["OnExit"]).ToString() + "," + Convert.ToInt32(rdr["OnKeyDown"]).ToString() + "," + Convert.ToInt32(rdr["OnKeyUp"]).ToString() + "," + Convert.ToInt32(rdr["OnMouseDown"]).ToString() + "," + Convert.ToInt32(rdr["OnMouseEnter"]).ToString() + "," + Convert.ToInt32(rdr["OnMouseLeave"]).ToString() + "," + Convert.ToInt32(rdr["OnMouseMove"]).ToString() + "," + Convert.ToInt32(rdr["OnMouseUp"]).ToString() + "," + Convert.ToInt32(rdr["OnMouseWheel"]).ToString() + "," + Convert.ToInt32(rdr["OnTap"]).ToString() + "," + Convert.ToInt32(rdr["OnTouch"]).ToString() + ",\"" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(Convert.ToString(rdr["Parent"])) + "\"," + Convert.ToInt32(rdr["Active"]).ToString() + "); ";

            }
            rdr.Close();
            // Runs while con is still open. If neither query returned rows, an empty string is
            // passed.
            publishAppQuery(insertNewRows);
            }
            finally
            {
                con.Close();
            }
        }


        /// <summary>
        /// The timer's Tag names an AppComponents entry of the current published app, and that
        /// component's onClick gives the procedure to run. When no component matches or onClick is
        /// 0, nothing is queued. Unlike the desktop handlers, queueProcedureLines2 is called
        /// directly on whatever thread raises Elapsed.
        /// </summary>
        private void drawTimerAppProcedureElapsed(object sender, ElapsedEventArgs e)
        {
            var thisTimer = (CustomTimer)sender;
            int ProcedureToCall = 0;
            AppComponents Timer = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == thisTimer.Tag.ToString()
                                                                               && x.AppID == SharedDataStructures.publishedApID);
            if (Timer != null)
            {
                // The component was matched on AppID == publishedApID, so these two lines set
                // AppID to publishedApID and leave publishedApID at its current value.
                SharedDataStructures.AppID = Timer.AppID;
                SharedDataStructures.publishedApID = SharedDataStructures.AppID;

                if (Timer.onClick != 0)
                {

                    ProcedureToCall = Timer.onClick;
                }


            }
            System.Console.WriteLine("publishedApID from Timer: " + SharedDataStructures.publishedApID.ToString());

            System.Console.WriteLine("callProcedureID: " + ProcedureToCall.ToString());
            if (ProcedureToCall != 0)
            {
                queueProcedureLines2(ProcedureToCall, 0, 0);
            }


        }

        /// <summary>
        /// Writes one row to history.loggingtablehistory for ex. The row holds the process uptime
        /// in seconds, the file line of the first frame of the exception's stack trace (0 without
        /// symbol info), and the exception type, message and stack trace. It also stores a client
        /// time from GetNistTime1 and a text naming the coding app and the current global procedure
        /// line.
        /// </summary>
        public void ErrorLogging(Exception ex)
        {
            TimeSpan upTime = DateTime.Now - Process.GetCurrentProcess().StartTime;
            StackTrace stackTrace = new StackTrace(ex, true);
            StackFrame frame = stackTrace.GetFrame(0);
            int line = frame.GetFileLineNumber();
            int appid = 0;
            try
            {
                // Finds the coding app whose RunningID is the current AppID. If none exists,
                // FirstOrDefault gives null, the dereference throws, the empty catch absorbs it,
                // and appid stays 0.
                appid = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.AppType == SharedDataStructures.ifCoding &&
                 x.RunningID == SharedDataStructures.AppID).AppID;
            }
            catch
            {
            }
            // Example result: "AppID: 12@@ProcedureID: 3@@ProcedureLine: 7", with "@@" separating
            // the parts.
            string errorAtProcedureLine = "AppID: " + appid.ToString() + "@@ProcedureID: " +
                 SharedDataStructures.globalProcedureID.ToString() + "@@ProcedureLine: " +
               SharedDataStructures.globalProcedureLine.ToString();
            Console.WriteLine(line);
            // Replaces the shared con with a fresh connection. Later users of con, such as
            // addToPublishAppFromProcedureLine2, work with this new object.
            con = new MySql.Data.MySqlClient.MySqlConnection(SharedDataStructures.connectionString);
            con.Open();
            // The uptime is formatted invariantly, so 90.5 seconds is written as 90.5 in any
            // culture. The text fields go in as parameters.
            string loggingQuery = "insert into history.loggingtablehistory(UserID,exception_linenumber, exception_classes, message, stack_traces,application_up_time,ClientTime,errorProcedureLine_Info) values (" + SharedDataStructures.user_id.ToString() + "," + line.ToString() + ", @exceptionClass,@message,@stackTrace," + upTime.TotalSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",@clientTime,@errorProcedureLine);";
            var cmd = new MySql.Data.MySqlClient.MySqlCommand(loggingQuery, con);
            cmd.Parameters.AddWithValue("@exceptionClass", ex.GetType().ToString());
            cmd.Parameters.AddWithValue("@message", ex.Message ?? "");
            cmd.Parameters.AddWithValue("@stackTrace", ex.StackTrace ?? "");
            cmd.Parameters.AddWithValue("@clientTime", SharedLogics.GetNistTime1() + "");
            cmd.Parameters.AddWithValue("@errorProcedureLine", errorAtProcedureLine);
            cmd.ExecuteNonQuery();
            con.Close();
        }
        /// <summary>
        /// The first NextValue primes the counter, which can read 0 on its first sample. The second
        /// call returns the system uptime in seconds, turned here into a TimeSpan.
        /// </summary>
        private static TimeSpan GetSystemUpTime()
        {
            var upTime = new PerformanceCounter("System", "System Up Time");
            upTime.NextValue();
            return TimeSpan.FromSeconds(upTime.NextValue());
        }

        /// <summary>
        /// The label's AccessibleName holds the app ID and becomes publishedApID before any lookup.
        /// Convert.ToInt32 throws if it is not numeric. Only the right button does anything
        /// further: first a possible drag cursor, then the dragging timer and the onRightClick
        /// procedure.
        /// </summary>
        private void LabelMouseDown(object sender, MouseEventArgs e)
        {
            bool performCursorChange = false;
            bool performOnDrag = false;
            int newWidth = 0;
            int newHeight = 0;
            Label image = (Label)sender;
            SharedDataStructures.publishedApID = Convert.ToInt32(image.AccessibleName);
            MouseEventArgs mouse = e;

            if (mouse.Button == MouseButtons.Right)
            {
                AppComponents ThisParent = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == image.Parent.Tag.ToString()
                                                                                       && x.AppID == SharedDataStructures.publishedApID);
                // The cursor size comes from the label's parent component, matched by the parent's
                // Tag, and is used only when that component enables MouseCursorChange.
                if (ThisParent != null && ThisParent.MouseCursorChange == true)
                {
                    newWidth = ThisParent.MouseCursorWidth;
                    newHeight = ThisParent.MouseCursorHeight;
                    performCursorChange = ThisParent.MouseCursorChange;
                }

                performOnDrag = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == image.Tag.ToString()
                                                                                       && x.AppID == SharedDataStructures.publishedApID)?.OnDrag ?? false;
                // Dragging starts only when the parent allows a cursor change and the label's own
                // component has OnDrag. A missing label component counts as no drag.
                if (performCursorChange & performOnDrag)
                {
                    Helper.isDragging = true;
                    Helper.currentX = e.X;
                    Helper.currentY = e.Y;
                    // The label's image is resized to the parent's cursor width and height and
                    // becomes the parent's cursor. The press position is stored in Helper for the
                    // drag code.
                    Bitmap imageBitmap = (Bitmap)image.Image;
                    imageBitmap = Folio.Win.DrawControls.ResizeBitmap(imageBitmap, newWidth, newHeight);
                    image.Parent.Cursor = CoreHelper.CursorFromBitmap(imageBitmap);


                }
            }
            // Same condition as the block above, so a right press runs both: the drag setup first,
            // then this timer and procedure handling.
            if (mouse.Button == MouseButtons.Right)
            {
                int mouseRightClickCallProcedure = 0;
                // The press event, control and a zero timeout are stored before DraggingTimer
                // starts, so its handler sees this press rather than a previous one.
                DraggingTimerMouseDown = e;
                DraggingTimerTimeout = 0;
                DraggingTimer.Control = sender;
                DraggingTimer.Start();
                Console.WriteLine(String.Format("X: {0} Y: {1}", mouse.X, mouse.Y));

                AppComponents ThisLabel = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == image.Tag.ToString()
                                                                                         && x.AppID == SharedDataStructures.publishedApID);
                if (ThisLabel != null)
                {
                    // Matched on publishedApID, so this sets AppID to the same value that is later
                    // copied back before queueing.
                    SharedDataStructures.AppID = ThisLabel.AppID;
                    // The call requires a nonzero onRightClick, the procedure queued.
                    if (ThisLabel.onRightClick != 0)
                    {

                        // The mouse pointer X and Y are stored in the app level variables named in
                        // the label's String3 and String4.
                        mouseRightClickCallProcedure = ThisLabel.onRightClick;
                        // The position is stored both on the component object and in the app
                        // variables, the latter through FolioSql.UpdateToAppVariable.
                        ThisLabel.MouseCursorPointX = mouse.X;
                        ThisLabel.MouseCursorPointY = mouse.Y;
                        Console.WriteLine(String.Format("X: {0} Y: {1}", mouse.X, mouse.Y));
                        FolioSql.UpdateToAppVariable<int>(ThisLabel.String3, mouse.X, SharedDataStructures.publishedApID, 1, false);
                        FolioSql.UpdateToAppVariable<int>(ThisLabel.String4, mouse.Y, SharedDataStructures.publishedApID, 1, false);

                    }
                }

                if (mouseRightClickCallProcedure != 0)
                {
                    // publishedApID is set from AppID so both hold the label's app when the
                    // procedure is queued. The call is made directly on the thread running this
                    // mouse handler.
                    SharedDataStructures.publishedApID = SharedDataStructures.AppID;
                    queueProcedureLines2(mouseRightClickCallProcedure, 0, 0);
                }
            }

        }
    }
}
