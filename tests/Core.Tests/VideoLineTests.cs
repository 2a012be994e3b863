/*
 * Builds a desktop app from two 6006 player lines and a procedure 5 of two 6014 moves, then checks
 * the drawn players, a move, a Space key press and playback from the client cache. Order matters:
 * the Parent record is added before procedure 5 runs, and both cache tables exist before procedure
 * 6 is queued. The test changes shared static state, so the finally block removes this app's
 * players, restores the connection string, deletes the temp database and resets the app for later
 * tests in the "Program" collection.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AxWMPLib;
using Folio.SharedDataStructure;
using Folio.Win;
using Xunit;

namespace Core.Tests
{
    /// <summary>
    /// Two video players drawn by their 6006 lines on the desktop's panel, moved by 6014 lines, played or paused with Space and
    /// played from the client cache.
    /// </summary>
    [Collection("Program")]
    public class VideoLineTests
    {
        /// <summary>
        /// The app id every line is shown under; it is also the AccessibleName that picks this
        /// test's players out of the shared list.
        /// </summary>
        private const int App = AppRun.Desktop;

        private static ProcedurelinesClass Video(int line, int objectID, string name) => new ProcedurelinesClass
        {
            ProcedureID = -1, ProcedureLine = line, CommandID = 6006, ObjectID = objectID, objectNameResolved = name,
            Double1 = 10, Double2 = 20, Double3 = 160, Double4 = 90, String4 = "true",
        };

        /// <summary>
        /// Every move targets video1 in procedure 5, with the new value in String3 taken as a
        /// literal.
        /// </summary>
        private static ProcedurelinesClass Move(int line, string property, string value) => new ProcedurelinesClass
        {
            ProcedureID = 5, ProcedureLine = line, CommandID = 6014, objectNameResolved = "video1", String1 = property, String2 = "Literal Value", String3 = value,
        };

        [Fact]
        public void PlayersShowWhereTheirLinesPutThemAndSpacePlaysOrPausesTheOneThatHasTheKey()
        {
            SharedDataStructures.ifCoding = 0;
            // Top-level players (no parent) that their String4 shows; procedure 5 sets video1's Left, then its Top.
            var lines = new List<ProcedurelinesClass>
            {
                new ProcedurelinesClass { ProcedureID = 0, ProcedureLine = 0, String1 = "Test" },
                Video(1, 20, "video1"),
                Video(2, 21, "video2"),
                Move(1, "Left", "40"),
                Move(2, "Top", "25"),
            };
            // The old connection string is kept for the finally block; GetTempFileName creates an
            // empty file that later serves as the cache names database.
            string oldNames = SharedDataStructures.SQLiteConnectionString, cacheNames = System.IO.Path.GetTempFileName();
            try
            {
                using (var form = new CoreForm())
                {
                    var core = AppRun.ShownDesktop(form, lines);
                    // The players come back in draw order, so players[0] is video1 and players[1]
                    // is video2.
                    var players = DrawControls.DrawVideoAppProcedureListBox.Where(x => x.AccessibleName == App.ToString()).ToList();
                    Assert.Equal(new[] { "video1", "video2" }, players.Select(x => x.Tag));
                    Assert.All(players, x => Assert.True(x.Visible));

                    // The player's position as its Parent record keeps it (Double1 left, Double2 top).
                    SharedDataStructures.AppComponentsList.Add(new AppComponents { AppID = App, ComponentType = "Parent", ComponentName = "video1", Double1 = 10, Double2 = 20 });
                    // The moves change the recorded 10, 20 to Left 40 and Top 25, which is where
                    // video1 is expected to end up.
                    core.queueProcedureLines2(5);
                    Assert.Equal(new Point(40, 25), players[0].Location);

                    players[0].URL = "first.mp4";
                    players[1].URL = "second.mp4";
                    // OnPreviewKeyDown is protected on Control, so reflection is needed to send
                    // Space to video1 alone; the assert expects only that player to be paused.
                    typeof(Control).GetMethod("OnPreviewKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(players[0], new object[] { new PreviewKeyDownEventArgs(Keys.Space) });
                    Assert.Equal((WMPLib.WMPPlayState.wmppsPaused, WMPLib.WMPPlayState.wmppsPlaying), (players[0].playState, players[1].playState));

                    // Procedure 6 plays video2 from the client cache (table 7, as FileCache names it); pausing it then
                    // sets "System Video Paused".
                    SharedDataStructures.SQLiteConnectionString = "Data Source=" + cacheNames;
                    // This database holds only the FileCache row that points the Cache entry at
                    // table 7.
                    using (var names = new SQLiteConnection(SharedDataStructures.SQLiteConnectionString).OpenAndReturn())
                        new SQLiteCommand("create table FileCache(AppID int, FileName text, FileType text, Integer1 int); insert into FileCache values (1001, 'Cache', 'table', 7)", names).ExecuteNonQuery();
                    // The clip row goes in the local connection instead, stored under the current
                    // user id with a one-byte blob.
                    new SQLiteCommand("create table table7(FileStorageKey text, File blob, UserID int); insert into table7 values ('clip', x'00', " + SharedDataStructures.user_id + ")", BaseCoreCtlr.localConnection).ExecuteNonQuery();
                    // The line is appended to the dictionary of the app already shown, so
                    // procedure 6 can be queued without a redraw.
                    SharedDataStructures.ProcedurelinesDictionary[App].Add(new ProcedurelinesClass { ProcedureID = 6, ProcedureLine = 1, CommandID = 6014, objectNameResolved = "video2", String1 = "Video", String2 = "cacheLocalVideo", String3 = "clip", Integer3 = 51 });
                    core.queueProcedureLines2(6);
                    players[1].Ctlcontrols.pause();
                    // Last is used because the variables list may already hold an earlier "System
                    // Video Paused" entry.
                    Assert.Equal("Yes", SharedDataStructures.AppVariablesList.Last(x => x.VariableName == "System Video Paused").StringValue);
                }
            }
            finally
            {
                DrawControls.DrawVideoAppProcedureListBox.RemoveAll(x => x.AccessibleName == App.ToString());
                SharedDataStructures.SQLiteConnectionString = oldNames;
                System.IO.File.Delete(cacheNames);
                AppRun.Reset(App);
            }
        }
    }
}
