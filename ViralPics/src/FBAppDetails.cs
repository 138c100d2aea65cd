/*
 * Hosts a local HTML form for entering a Facebook or Twitter app ID and secret. The page calls
 * back into this form through ObjectForScripting, which needs the class to be ComVisible.
 * SaveFBApp checks Facebook credentials online, asks before overwriting a known ID, and stores an
 * AppDetails record. It then sets Globals.lastApp and closes with OK. The second constructor takes
 * a page from Globals.dictPages, so that a successful save also makes the new app that page's
 * Client_ID.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using ViralPicsDorronor;
using ViralPicsDorronor.FBJeetLib;
using System.Web;
using System.Windows.Forms;
using System.Diagnostics;

namespace ViralPics
{
    [ComVisible(true)]
    public partial class FBAppDetails : Form
    {
        /// <summary>
        /// Chooses both the HTML page that is loaded and the developer site that goDeveloper opens.
        /// </summary>
        AppTypes appType;
        /// <summary>
        /// The second constructor replaces this with the page that the saved app is linked to.
        /// </summary>
        Page _page = new Page();
        public FBAppDetails(AppTypes app)
        {
            InitializeComponent();
            this.appType = app;
        }
        public FBAppDetails(AppTypes app, String pageid)
        {
            InitializeComponent();
            this.appType = app;
            _page = Globals.dictPages[pageid];
        }

        private void FBAppDetails_Load(object sender, EventArgs e)
        {
            this.Icon = Globals.Splash.Icon;
            content.ScriptErrorsSuppressed = true;
            // Any other app type loads no page.
            if (appType == AppTypes.Facebook)
                content.Navigate(Globals.GetFilePath("FBAppDetails\\fbappdetails.htm"));
            else if (appType == AppTypes.Twitter)
                content.Navigate(Globals.GetFilePath("FBAppDetails\\twappdetails.htm"));

            // Lets scripts in the page call this form's public methods, such as goDeveloper and
            // SaveFBApp.
            content.ObjectForScripting = this;
        }

        public void goDeveloper()
        {
            if (appType == AppTypes.Facebook)
                Process.Start("https://developers.facebook.com/docs/apps/register");
            else if (appType == AppTypes.Twitter)
                Process.Start("https://apps.twitter.com");
        }
        /// <summary>
        /// Called from page script with the ID and secret that the user typed.
        /// </summary>
        public void SaveFBApp(String appid, String appsec)
        {
            Application.DoEvents();
            // Only Facebook credentials are checked. Twitter values are saved as entered.
            if (appType == AppTypes.Facebook && !FBImpl.IsAppValid(appid, appsec))
            {
                MessageBox.Show("Provided FB App ID or FB Secret is not valid.\r\n\r\nPlease Provide the Valid App ID and AppSecret", "Invalid App ID or App Secret", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // The overwrite prompt appears only when no page is attached. When editing a page's
            // app, an existing ID is saved again without asking.
            if (AppDetails.IsExistsinDB(appid, appType) && string.IsNullOrEmpty(_page.PageID))
            {
                var ans = MessageBox.Show("App ID already exists in Database. Would you like to Update?\r\n\r\nPlease Click 'YES' to update or Click 'NO' to enter New.", "Existing FB App ID", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (ans == DialogResult.No)
                    return;
            }

            Application.DoEvents();
            AppDetails app = new AppDetails();
            app.AppID = appid;
            app.AppSecret = appsec;
            app.CreateDate = DateTime.Now;
            app.AppType = appType;

            if (app.InsertIntoDB())
            {
                // Points the page at the saved app, saves the page again, and registers it in
                // Globals.
                if (_page != null && _page.PageID != null)
                {
                    _page.Client_ID = app.AppID;
                    _page.UpdatePage(false);
                    Globals.AddPage(_page);
                }
                // Other dialogs read this later; AddTwitter builds its TwitImpl from it.
                Globals.lastApp = app;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                MessageBox.Show("Provided FB App ID or FB Secret is not saved or Invalid App ID or App Secret.\r\n\r\nPlease Provide the Valid App ID and AppSecret", "App ID and FB Secret not saved.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
        }

        private void content_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
        }

        private void FBAppDetails_FormClosed(object sender, FormClosedEventArgs e)
        {
        }
    }
}
