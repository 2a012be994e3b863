/*
 * Checks Program's static helpers: the status list kept in notifyIcon.Tag, its mirror in the main
 * form's status menu item, the help-file messages and errors, and the log's first line. Each
 * status test assigns a new NotifyIcon first, because the messages live on that shared static.
 */
using System.Collections.Generic;
using System.Reflection;
using Xunit;

namespace Core.Tests
{
    [Collection("Program")]
    public class ProgramTests
    {
        /// <summary>
        /// Returns null once the list is cleared, because Tag is null and the as cast passes null
        /// through.
        /// </summary>
        private static List<string> Messages => Program.notifyIcon.Tag as List<string>;

        [Fact]
        public void StatusMessagesGoToTheFrontInOrderAndAnEmptyCallClears()
        {
            Program.notifyIcon = new NotifyIcon();
            Program.ShowStatusMessages("old");
            // The new messages go in front of "old" in the order given, each trimmed ("b " becomes
            // "b"). The blank message inside the call is kept, and the icon's Text shows the first
            // message.
            Program.ShowStatusMessages("a", "b ", "");

            Assert.Equal(new[] { "a", "b", "", "old" }, Messages);
            Assert.Equal("a", Program.notifyIcon.Text);
            Assert.True(Program.notifyIcon.Visible);

            Program.ShowStatusMessages();
            Assert.Null(Program.notifyIcon.Tag);
            Assert.False(Program.notifyIcon.Visible);
        }

        [Fact]
        public void LeadingBlankMessagesAreDropped()
        {
            Program.notifyIcon = new NotifyIcon();
            // When every message in a call is blank, no list is kept and the icon is hidden.
            Program.ShowStatusMessages(" ", "");
            Assert.Null(Program.notifyIcon.Tag);
            Assert.False(Program.notifyIcon.Visible);
        }

        [Fact]
        public void TheMainFormMirrorsTheNewestMessageIntoItsStatusItem()
        {
            Program.notifyIcon = new NotifyIcon();
            using (var form = new CoreForm())
            {
                Assert.Same(form, Program.MainForm);
                Program.ShowStatusMessages("first");
                Program.ShowStatusMessages("second");
                // mnuStatus is private, so it is read through reflection.
                var mnuStatus = (ToolStripMenuItem)typeof(CoreForm).GetField("mnuStatus", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                Assert.Equal("second", mnuStatus.Text);
            }
        }

        [Fact]
        public void HelpWithNothingNamedSaysSoOnTheStatusList()
        {
            Program.notifyIcon = new NotifyIcon();
            Program.ShowHelpFile(null);
            Assert.Equal("HelpGuideFile is not defined.", Messages[0]);
        }

        [Fact]
        public void AMissingHelpFileIsReportedByName()
        {
            var e = Assert.Throws<System.IO.FileNotFoundException>(() => Program.ViewHelpFile("Folio Help", "missing.html"));
            // FileName carries the full path of the missing page under HtmlPages.
            Assert.EndsWith(System.IO.Path.Combine("HtmlPages", "missing.html"), e.FileName);
        }

        [Fact]
        public void TheLogGetsTheStartLine()
        {
            Folio.Common.HLog.Init(Program.AppSettings);
            string line = Folio.Common.HLog.Info("Started: test");
            // CloseAndFlush writes out buffered events before the file is read.
            // FileShare.ReadWrite lets the reader open a file that the logger may still hold open.
            Serilog.Log.CloseAndFlush();

            Assert.Equal("Started: test", line);
            using (var reader = new System.IO.StreamReader(new System.IO.FileStream(Folio.Common.HLog.LogFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite)))
                Assert.Contains("Started: test", reader.ReadToEnd());
        }
    }
}
