/*
 * Builds a client SQLite database in a new temporary folder for a test-only release name
 * registered in centraldbset.versions, then checks the database's stamp and the fetch of a
 * published app into it. The constructor saves the release name and the folder setting, replaces
 * both, inserts the versions row and calls the private buildClientDatabase. Dispose closes
 * localConnection, deletes the inserted MySQL rows, removes the fetched lines and the folder, and
 * restores the saved values, so each test gets its own database.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Folio.SharedDataStructure;
using MySql.Data.MySqlClient;
using Xunit;

namespace Core.Tests
{
    /// <summary>
    /// The start's database steps against the MariaDB that .ci/run starts (Core/Database/schema.sql, the
    /// connection of appsettings.json): the client database of buildClientDatabase and the sign-in app's fetch.
    /// </summary>
    [Collection("Program")]
    public class StartDatabaseTests : IDisposable
    {
        /// <summary>
        /// App is the AppID of the published rows, and Running is the ProcedurelinesDictionary key
        /// that the fetch fills; here the two are equal.
        /// </summary>
        private const int App = 987654, Running = 987654;
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly string release = BaseCore.VersionName, oldFolder = Program.AppSettings["ClientDatabase:Folder"];
        private readonly CoreForm form = new CoreForm();
        private readonly BaseCore core;

        private static void Sql(string sql, string name)
        {
            using (var connection = new MySqlConnection(SharedDataStructures.connectionString))
            {
                connection.Open();
                var command = new MySqlCommand(sql, connection);
                command.Parameters.AddWithValue("@name", name);
                command.ExecuteNonQuery();
            }
        }

        public StartDatabaseTests()
        {
            core = new BaseCore(form);
            // A random release name keeps this versions row apart from real releases and from
            // earlier runs.
            BaseCore.VersionName = "test-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Program.AppSettings["ClientDatabase:Folder"] = folder;
            // clientDB_VersionNumber 9 is the value the stamp test expects in the marker row.
            Sql("insert into centraldbset.versions(VersionName, versionActive, clientDB_VersionNumber) values (@name, 1, 9)", BaseCore.VersionName);
            typeof(BaseCore).GetMethod("buildClientDatabase", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(core, null);
        }

        public void Dispose()
        {
            // The connection is closed first, since the database file lies in the folder deleted
            // at the end.
            BaseCoreCtlr.localConnection.Close();
            Sql("delete from centraldbset.versions where VersionName = @name", BaseCore.VersionName);
            Sql("delete from centraldbset.publishedapps where AppID = " + App, null);
            SharedDataStructures.ProcedurelinesDictionary.Remove(Running);
            BaseCore.VersionName = release;
            Program.AppSettings["ClientDatabase:Folder"] = oldFolder;
            form.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void AFreshClientDatabaseIsStampedWithTheServersNumberForThisRelease()
        {
            Assert.Equal(Path.Combine(folder, "local.db"), SharedDataStructures.localDatabaseNameGlobal);
            var marker = new SQLiteCommand("select Integer2 from FileCache where FileName = 'PublishAppProcedures'", BaseCoreCtlr.localConnection).ExecuteScalar();
            Assert.Equal(9L, Convert.ToInt64(marker));
        }

        [Fact]
        public void TheNewestActivePublishedVersionIsFetchedFromTheBackendCachedAndLoaded()
        {
            // Versions 2 and 4 are active and 7 is not, so the newest active version is 4. Besides
            // its String1 row, only version 4 gets a procedure line.
            foreach (var (version, active) in new[] { (2, 1), (4, 1), (7, 0) })
                Sql("insert into centraldbset.publishedapps(AppID, AppVersion, String1, Active) values (" + App + ", " + version + ", @name, " + active + ")", "start test");
            Sql("insert into centraldbset.publishedapps(AppID, AppVersion, ProcedureID, ProcedureLine, CommandID, CalledProcedureID, String7) values (" + App + ", 4, -1, 1, 6012, 7, @name)", "seven");

            // The backend stand-in (Backend:BaseUrl) serves version 4's lines from publishedapps into the client table.
            core.clientBottomPublishedApps3(App, Running).Wait();

            var cached = new SQLiteCommand("select count(*) from PublishAppProcedures where AppID = " + App + " and AppVersion = 4", BaseCoreCtlr.localConnection).ExecuteScalar();
            // Two rows are cached for version 4: the String1 row from the loop and the 6012 line.
            Assert.Equal(2L, Convert.ToInt64(cached));
            // The loaded lines come back in this order, with the -1 line first. The version row
            // arrives with zeros and an empty String7.
            Assert.Equal(new[] { (4, -1, 6012, 7, "seven"), (4, 0, 0, 0, "") },
                SharedDataStructures.ProcedurelinesDictionary[Running].Select(x => (x.AppVersion, x.ProcedureID, x.CommandID, x.CalledProcedureID, x.String7)));
        }
    }
}
