using System;
using System.Diagnostics;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using ViralPicsDorronor;
using ViralPicsDorronor.FBJeetLib;

namespace ViralPics
{
    /// <summary>
    /// Logs in to Facebook through an app and, unless only the login is wanted, adds the pages the
    /// user ticks. The app is Globals.lastFBAuth when it waits for a login (no account yet, as
    /// UpdateFBApp leaves it), else Globals.lastApp.
    /// </summary>
    partial class AddPage : Form
    {
        readonly bool onlyOAuth;
        string appID;
        string appSecret;
        /// <summary>The Authentication saved without an account, which this login replaces.</summary>
        Authentication waiting;

        public AddPage(bool onlyOAuth)
        {
            InitializeComponent();
            this.onlyOAuth = onlyOAuth;
        }

        private void AddPage_Load(object sender, EventArgs e)
        {
            this.Icon = Globals.Splash.Icon;
        }

        /// <summary>
        /// Opens Facebook's login for the app in the default browser; the page it ends on shows
        /// the code the user enters here.
        /// </summary>
        void AddPage_Shown(object sender, EventArgs e)
        {
            if (Globals.lastFBAuth != null && string.IsNullOrEmpty(Globals.lastFBAuth.FBAccountID))
            {
                waiting = Globals.lastFBAuth;
                appID = Globals.lastFBAuth.FBAppID;
                appSecret = Globals.lastFBAuth.FBAppSecret;
            }
            else
            {
                appID = Globals.lastApp.AppID;
                appSecret = Globals.lastApp.AppSecret;
            }

            try
            {
                Process.Start(FBImpl.GetLoginUrl(appID));
            }
            catch (Exception)
            {
                // No browser here: the user opens the login page by hand.
            }
        }

        private void btnSubmit_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtCode.Text.Trim()))
            {
                MessageBox.Show("Please Enter the Code Facebook gave you.", "Invalid Code", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                txtCode.Focus();
                return;
            }

            this.Cursor = Cursors.WaitCursor;
            string token = FBImpl.GetAccessToken(appID, appSecret, txtCode.Text.Trim());
            string longToken = token == null ? null : FBImpl.GetLongLivedToken(appID, appSecret, token);
            this.Cursor = Cursors.Default;
            if (longToken == null)
            {
                MessageBox.Show("Facebook did not accept this Code. Please log in again and enter the new Code.", "Invalid Code", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            JObject account = FBImpl.GetAccount(longToken);
            Authentication auth = new Authentication();
            auth.FBAppID = appID;
            auth.FBAppSecret = appSecret;
            auth.FacebookAccessToken = token;
            auth.Success_Code = longToken;
            auth.CreateDate = DateTime.Now;
            auth.IsActive = true;
            auth.FBAccountID = (string)account["id"];
            auth.FBAccountName = (string)account["name"];
            if (waiting != null)
                waiting.DeleteFromDB();
            auth.InsertIntoDB();
            Globals.lastFBAuth = auth;
            Globals.dictOAuth[appID] = auth;

            if (onlyOAuth)
            {
                DialogResult = DialogResult.OK;
                this.Close();
                return;
            }

            lstPages.Items.Clear();
            foreach (JObject page in FBImpl.GetPages(longToken))
            {
                lstPages.Items.Add(new PageItem { ID = (string)page["id"], Name = (string)page["name"], Token = (string)page["access_token"] });
            }
            btnAddPages.Enabled = lstPages.Items.Count > 0;
            txtCode.Enabled = btnSubmit.Enabled = false;
        }

        /// <summary>
        /// Each ticked page is saved with a new Page's defaults (those AddTwitter gives a page), its
        /// folders made, and added to Globals.
        /// </summary>
        private void btnAddPages_Click(object sender, EventArgs e)
        {
            if (lstPages.CheckedItems.Count == 0)
            {
                MessageBox.Show("Please tick the pages to add.", "No Page", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            foreach (PageItem item in lstPages.CheckedItems)
            {
                Page fbPage = new Page();
                fbPage.PageID = item.ID;
                fbPage.FBScreenName = item.Name;
                fbPage.NextSearchOn = DateTime.Now;
                fbPage.Client_ID = appID;
                fbPage.access_token = item.Token;
                fbPage.appType = AppTypes.Facebook;

                if (fbPage.UpdatePage(false))
                {
                    MiscFunctions.CreatePageFolders(fbPage);
                    Globals.AddPage(fbPage);
                }
            }
            DialogResult = DialogResult.OK;
            this.Close();
        }

        class PageItem
        {
            public string ID;
            public string Name;
            public string Token;

            public override string ToString()
            {
                return Name;
            }
        }
    }
}
