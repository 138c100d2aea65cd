/*
 * Starts the real program, opens the main window and checks for updates. StartProgramUntil runs
 * the program in its own process with a fresh config folder and stops it once a condition on its
 * database holds; the other tests use the in-process database and test server from TestEnv.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using ViralPicsDorronor;
using Xunit;
using static ViralPics.Tests.TestEnv;

namespace ViralPics.Tests
{
    public class StartTests
    {
        static int Count(string db, string sql)
        {
            // Opens the given database file directly rather than the tests' shared one.
            using (var cnn = DBManager.GetConnection("Data Source=" + db))
                return Convert.ToInt32(new System.Data.SQLite.SQLiteCommand(sql, cnn).ExecuteScalar());
        }

        static void StartProgramUntil(string home, Func<bool> done)
        {
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(Here, "ViralPics.exe") + "\"") { UseShellExecute = false };
            // The program keeps its data under this folder; the child also gets a copy of this
            // process's environment as it is now, including the server and catalog settings.
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = home;
            using (var program = Process.Start(start))
            {
                // The program is killed whether the wait succeeds or times out after 60 seconds.
                try { WaitFor(done, 60); }
                finally { program.Kill(); program.WaitForExit(); }
            }
        }

        [Fact]
        public void Start_CreatesTheDatabaseOnANewDataFolderAndSearchesADuePage()
        {
            string home = Path.Combine(Dir, NewID("home"));
            string db = Path.Combine(home, "valtevia", "ViralPics", "data", "database_pics.db");
            // The first start creates the database; five tables besides SQLite's own
            // sqlite_sequence mean the schema is in place.
            StartProgramUntil(home, () => File.Exists(db) && Count(db, "SELECT COUNT(*) FROM sqlite_master WHERE type='table' AND name<>'sqlite_sequence'") == 5);

            Catalog(Row("6001", "ann", "start"), Row("6002", "bob", "start"));
            using (var cnn = DBManager.GetConnection("Data Source=" + db))
                new System.Data.SQLite.SQLiteCommand("INSERT INTO page (PageID, FBScreenName, keywords, LicenseList, SortOrder, SearchLast, NextSearchOn, DontAutoSearch, AppType) VALUES ('s1', 'Start', 'start', '99', 'Relevance', 600, '2000-01-01 00:00:00', 0, 'Facebook')", cnn).ExecuteNonQuery();

            // The second start searches the due page and stores both catalog photos.
            StartProgramUntil(home, () => Count(db, "SELECT COUNT(ID) FROM Photos") == 2);
        }

        [Fact]
        public void MainWindow_OpensAndRemembersItsSize()
        {
            DBManager.ExecuteNonQuery("UPDATE page SET DontAutoSearch = 1", null);
            using (var main = new frmMain())
            {
                main.Show();
                Assert.Equal("ViralPics by Valtevia", main.Text);
                // The size is set in the normal window state, and the next window must come up
                // with it.
                main.WindowState = FormWindowState.Normal;
                main.Size = new Size(900, 600);
                main.Close();
                // The tray icon is hidden through the private field so it goes away with the
                // closed window.
                var tray = (NotifyIcon)typeof(frmMain).GetField("notify", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(main);
                tray.Visible = false;
            }
            using (var again = new frmMain())
            {
                again.Show();
                Assert.Equal(new Size(900, 600), again.Size);
            }
        }

        [Fact]
        public void CheckUpdate_OffersOnlyANewerVersion()
        {
            string url = Environment.GetEnvironmentVariable("VIRALPICS_UPDATE_URL");
            try
            {
                // A newer version must be offered and an older one must not.
                foreach (string version in new[] { "99.0.0.0", "0.1.0.0" })
                {
                    var data = JObject.Parse(File.ReadAllText(Path.Combine(Here, "webservices.json")));
                    data["update"]["version"] = version;
                    string file = Path.Combine(Dir, NewID("update") + ".json");
                    File.WriteAllText(file, data.ToString());
                    // Each pass serves its own update file on a random port.
                    int port = new Random().Next(20000, 40000);
                    using (var server = new WebServices.Server(file, Dir, port))
                    {
                        server.Start();
                        Environment.SetEnvironmentVariable("VIRALPICS_UPDATE_URL", server.BaseUrl + "/update");
                        // No answers the offer's Yes/No box.
                        Ui.Run(new Updater("/ViralPics.exe").CheckUpdate, yesNo: DialogResult.No);
                    }
                    if (version == "99.0.0.0")
                        Assert.StartsWith("A new version 99.0.0.0 of ViralPics is available", Ui.Messages[0]);
                    else
                        Assert.Empty(Ui.Messages);
                }
            }
            finally
            {
                // Restores the shared server's update URL for later tests.
                Environment.SetEnvironmentVariable("VIRALPICS_UPDATE_URL", url);
            }
        }
    }
}
