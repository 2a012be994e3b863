using System;
using System.Collections.Generic;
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
    /// Two video players drawn by their 6006 lines on the desktop's panel, moved by 6014 lines and played or paused with Space.
    /// </summary>
    [Collection("Program")]
    public class VideoLineTests
    {
        private const int App = AppRun.Desktop;

        private static ProcedurelinesClass Video(int line, int objectID, string name) => new ProcedurelinesClass
        {
            ProcedureID = -1, ProcedureLine = line, CommandID = 6006, ObjectID = objectID, objectNameResolved = name,
            Double1 = 10, Double2 = 20, Double3 = 160, Double4 = 90, String4 = "true",
        };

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
            try
            {
                using (var form = new CoreForm())
                {
                    var core = AppRun.ShownDesktop(form, lines);
                    var players = DrawControls.DrawVideoAppProcedureListBox.Where(x => x.AccessibleName == App.ToString()).ToList();
                    Assert.Equal(new[] { "video1", "video2" }, players.Select(x => x.Tag));
                    Assert.All(players, x => Assert.True(x.Visible));

                    // The player's position as its Parent record keeps it (Double1 left, Double2 top).
                    SharedDataStructures.AppComponentsList.Add(new AppComponents { AppID = App, ComponentType = "Parent", ComponentName = "video1", Double1 = 10, Double2 = 20 });
                    core.queueProcedureLines2(5);
                    Assert.Equal(new Point(40, 25), players[0].Location);

                    players[0].URL = "first.mp4";
                    players[1].URL = "second.mp4";
                    typeof(Control).GetMethod("OnPreviewKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(players[0], new object[] { new PreviewKeyDownEventArgs(Keys.Space) });
                    Assert.Equal((WMPLib.WMPPlayState.wmppsPaused, WMPLib.WMPPlayState.wmppsPlaying), (players[0].playState, players[1].playState));
                }
            }
            finally
            {
                DrawControls.DrawVideoAppProcedureListBox.RemoveAll(x => x.AccessibleName == App.ToString());
                AppRun.Reset(App);
            }
        }
    }
}
