/*
 * Shared setup for all tests, plus a helper that answers dialogs. TestEnv's static constructor
 * makes a temporary folder, creates the database, starts the web services server on a free port
 * and points the program's endpoints at it; Init triggers that constructor when the module loads.
 * Tests build catalogs, pages and IDs from TestEnv and wrap each action that opens forms in
 * Ui.Run, which answers them from a timer while the action blocks. Tests run one at a time because
 * they share this database, server and Ui.Messages.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ViralPicsDorronor;
using ViralPicsDorronor.FBJeetLib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Declaring this attribute in System.Runtime.CompilerServices lets the compiler treat Init as
    /// a module initializer when the framework lacks the type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    sealed class ModuleInitializerAttribute : Attribute { }
}

namespace ViralPics.Tests
{
    /// <summary>
    /// One database (under XDG_CONFIG_HOME), the web services stand-in on a free port, and the
    /// settings pointing the program at it.
    /// </summary>
    public static class TestEnv
    {
        public static readonly string Dir = Path.Combine(Path.GetTempPath(), "viralpics-tests-" + Guid.NewGuid().ToString("N"));
        public static readonly string Here = Path.GetDirectoryName(typeof(TestEnv).Assembly.Location);
        public static readonly WebServices.Server Server;

        static TestEnv()
        {
            Directory.CreateDirectory(Dir);
            Globals.CreateAppDataPath();
            DBManager.CreateDatabase(Path.Combine(Here, "data", "schema.sql"));
            // Binding to port 0 lets the system choose a free port; it is released at once so the
            // server can take it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Server = new WebServices.Server(Path.Combine(Here, "webservices.json"), Path.Combine(Dir, "posted"), port);
            Server.Start();
            // Graph, Twitter, update and Flickr photo requests all go to this one server.
            Environment.SetEnvironmentVariable("VIRALPICS_GRAPH_URL", Server.BaseUrl);
            Environment.SetEnvironmentVariable("VIRALPICS_TWITTER_URL", Server.BaseUrl);
            Environment.SetEnvironmentVariable("VIRALPICS_UPDATE_URL", Server.BaseUrl + "/update");
            Environment.SetEnvironmentVariable("VIRALPICS_FLICKR_PHOTOS_URL", Server.BaseUrl);
            Globals.Splash = new Form { Icon = SystemIcons.Application };
        }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            // Reading Server runs the static constructor, so setup happens when the module loads,
            // before any test.
            Environment.SetEnvironmentVariable("VIRALPICS_GRAPH_URL", Server.BaseUrl);
        }

        static int counter;

        public static string NewID(string prefix)
        {
            // The counter keeps IDs unique within this run and the tick count varies them across
            // runs: NewID("p") gives p, the count, x and the tick count, as in p3x81234.
            return prefix + System.Threading.Interlocked.Increment(ref counter) + "x" + Environment.TickCount;
        }

        /// <summary>A Flickr catalog of the given rows, made the one searched.</summary>
        public static void Catalog(params string[] rows)
        {
            string path = Path.Combine(Dir, NewID("catalog") + ".tsv");
            // Rows default to the file img.png, refreshed here from blank1.png in Dir.
            File.Copy(Path.Combine(Here, "catalog", "blank1.png"), Path.Combine(Dir, "img.png"), true);
            File.WriteAllLines(path, new[] { "id\towner\ttitle\tdescription\ttags\tlicense\ttaken\tposted\tviews\tfile" }.Concat(rows));
            Environment.SetEnvironmentVariable("VIRALPICS_FLICKR_CATALOG", path);
        }

        public static string Row(string id, string owner, string tags, int license = 4, string description = "a photo", int minutesAgo = 30, int views = 10, string file = "img.png")
        {
            string taken = DateTime.Now.AddMinutes(-minutesAgo).ToString("s");
            return string.Join("\t", id, owner, "Title " + id, description, tags, license, taken, taken, views, file);
        }

        public static Page NewPage(string keywords = "", AppTypes type = AppTypes.Facebook)
        {
            var page = new Page { PageID = NewID("p"), FBScreenName = "Test page", Keywords = keywords, appType = type, SearchLast = 600 };
            Assert.True(page.UpdatePage(false));
            Globals.AddPage(page);
            return page;
        }

        public static List<string> StoredPhotoIDs(string pageID)
        {
            var ids = new List<string>();
            // Rows come back ordered by ID, so IDs are in the order the photos were saved.
            using (var cnn = DBManager.GetConnection())
            using (var reader = new System.Data.SQLite.SQLiteCommand("SELECT PhotoID FROM Photos WHERE PageID='" + pageID + "' ORDER BY ID", cnn).ExecuteReader())
                while (reader.Read())
                    ids.Add(reader[0].ToString());
            return ids;
        }

        public static void WaitFor(Func<bool> done, int seconds = 20)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            // Application.DoEvents keeps this thread's timers and BeginInvoke calls running while
            // it polls every 50 ms.
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            // done is asked once more so a condition met at the deadline still passes; otherwise
            // the test fails as timed out.
            Assert.True(done(), "timed out");
        }

        public static string Fetch(string url)
        {
            using (var client = new WebClient())
                return client.DownloadString(url);
        }

        /// <summary>The code (or PIN) that the stand-in's login page shows the user.</summary>
        public static string CodeOnPage(string url)
        {
            return Regex.Match(Fetch(url), "id='(?:code|pin)'>([^<]+)<").Groups[1].Value;
        }
    }

    /// <summary>
    /// Answers the dialogs an action opens, as a user would: each form shown goes to the handler
    /// until it returns true; message boxes are recorded and answered.
    /// </summary>
    public static class Ui
    {
        /// <summary>
        /// Cleared at the start of each Run, so it holds only the message box texts of the last
        /// run.
        /// </summary>
        public static List<string> Messages = new List<string>();

        public static void Run(Action action, Func<Form, bool> onForm = null, DialogResult yesNo = DialogResult.Yes)
        {
            // Forms open before the action count as handled, so the handler only sees forms the
            // action opens.
            var done = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            Exception failure = null;
            // A Windows Forms timer ticks on this thread even while the action waits in a modal
            // dialog's loop, which is how the dialogs get answered.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                try
                {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!form.Visible || done.Contains(form))
                        continue;
                    Type type = form.GetType();
                    if (type.Name == "MessageBoxForm")
                    {
                        done.Add(form);
                        // The text and buttons of the message box are read from its private
                        // fields.
                        Messages.Add((string)type.GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                        var buttons = (MessageBoxButtons)type.GetField("msgbox_buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                        // Setting DialogResult closes the modal box: Yes/No boxes get yesNo, all
                        // others OK.
                        form.DialogResult = buttons == MessageBoxButtons.YesNo ? yesNo : DialogResult.OK;
                    }
                    else if (onForm == null || onForm(form))
                    {
                        // A handler that returns false sees the same form again on the next tick;
                        // without a handler every new form is just marked handled.
                        done.Add(form);
                    }
                }
                }
                catch (Exception ex)
                {
                    // The first failure is kept and every modal form is cancelled so the action's
                    // ShowDialog calls return instead of hanging.
                    failure = failure ?? ex;
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                        form.DialogResult = DialogResult.Cancel;
                }
            };
            Messages.Clear();
            timer.Start();
            // The timer is stopped even if the action throws, so it cannot answer forms of a later
            // run.
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            if (failure != null)
                throw new Exception("A dialog could not be answered", failure);
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            // Searches nested controls too; Single throws if the name is missing or used twice.
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>Clicks the button once the current event has returned.</summary>
        public static void Click(Form form, string name)
        {
            var button = Find<Button>(form, name);
            // BeginInvoke queues the click, so the handler returns first and any dialog the click
            // opens is handled on a later tick.
            form.BeginInvoke((Action)button.PerformClick);
        }
    }
}
