using System;
using System.IO;
using System.Windows.Forms;
using ViralPicsDorronor;

namespace ViralPics
{
    static class Program
    {
        /// <summary>
        /// Makes the app data folder and, on first start, the database from the schema; loads the
        /// apps, accounts and pages into Globals behind the splash form, then runs the main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            frmSplash splash = new frmSplash();
            Globals.Splash = splash;
            splash.Show();
            Application.DoEvents();

            Globals.CreateAppDataPath();
            DBManager.CreateDatabase(Path.Combine(Globals.GetAppDir(), "data", "schema.sql"));
            MiscFunctions.LoadoAuths();
            Globals.dictPages = ViralDB.GetAllPagesFromDB();

            splash.Hide();
            Application.Run(new frmMain());
        }
    }
}
