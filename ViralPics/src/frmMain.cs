/*
 * Runs the main window. A sidebar browser lists the configured Facebook and Twitter pages, and a
 * content browser shows HTML screens for one page: its pending, queued and failed photos, its
 * settings and its app details. The form is COM-visible and is set as the ObjectForScripting of
 * both browsers, so script in those screens can call its public methods to add apps and pages,
 * move between list pages, post, queue, delete or edit photos, and save settings. A screen change
 * takes two steps: a method stores state in shared fields (_page, CurPage, TotalPage, the
 * error-page counters, isQueuedPhotos, lastID) and navigates, then content_DocumentCompleted
 * switches on the loaded document's title and fills the DOM from that state. Closing the window
 * hides it to the notification area unless an explicit exit has set allowClose.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using FlickrNet;
using Newtonsoft.Json;
using ViralPicsDorronor;
using Page = ViralPicsDorronor.FBJeetLib.Page;
using VPhoto = ViralPicsDorronor.FBJeetLib.VPhoto;
using Authentication = ViralPicsDorronor.FBJeetLib.Authentication;
using AppDetails = ViralPicsDorronor.FBJeetLib.AppDetails;

namespace ViralPics
{
    [ComVisible(true)]
    public partial class frmMain : Form
    {       
        #region "OVERRIDED FUNCTIONS"

        /// <summary>
        /// Builds the designer controls. The designer suppresses script errors only for the content
        /// browser, so the sidebar needs the same setting here.
        /// </summary>
        public frmMain()
        {
            InitializeComponent();

            // Hide JS error in sidebox
            sidebox.ScriptErrorsSuppressed = true;           
        }

        #endregion

        #region "Facebook AddPage"
        /// <summary>
        /// Opens the app manager so the user can pick or create an app, then opens the page or
        /// account dialog for the chosen type. Returns true only when both steps report success.
        /// </summary>
        public bool AddNewApp()
        {
            bool retval = false;

            // Facebook is only the starting value. ShowAppDetailForm overwrites it through the ref
            // parameter whenever the manager returns OK or Abort.
            AppTypes type = AppTypes.Facebook;
            retval = this.ShowAppDetailForm(ref type);
            if (retval == false)
                return retval;

            // A type that is neither Facebook nor Twitter opens no page dialog and keeps the true
            // result from the app dialog.
            if (type == AppTypes.Facebook)
                retval = AddPage(this);
            else if (type == AppTypes.Twitter)
                retval = AddTwitter(this);

            if (retval == false)
                return retval;

            return true;
        }

        /// <summary>
        /// The type arrives as text and is compared with the enum name. Any value other than the
        /// Facebook name is treated as Twitter.
        /// </summary>
        public void AddNewFacebookApp(string pageid, string type)
        {
            AppTypes appType;
            if (type == AppTypes.Facebook.ToString())
                appType = AppTypes.Facebook;
            else
                appType = AppTypes.Twitter;

            // Cancelling the app details dialog only reloads the sidebar.
            if (this.ShowAppDetailForm(appType,pageid) == false)
            {
                // Navigating the sidebar raises sidebox_DocumentCompleted again, which rebuilds
                // the page list from Globals.dictPages.
                sidebox.Navigate(Globals.GetFilePath(@"main\sidebar.htm"));
                return;
            }
            if (appType == AppTypes.Facebook)
            {
                // With no page ID, the page dialog opens in its OAuth-only mode (second argument
                // true) and the sidebar is then reloaded to show any change.
                if (string.IsNullOrEmpty(pageid))
                {
                    AddPage(this,true);
                    sidebox.Navigate(Globals.GetFilePath(@"main\sidebar.htm"));
                }
                else
                {
                    // With a page ID, the stored token is checked and renewed. The sidebar is
                    // reloaded here only on failure; PopulateOAuth reloads it itself when it had
                    // to run the page dialog.
                    if (this.PopulateOAuth(pageid) == false)
                        sidebox.Navigate(Globals.GetFilePath(@"main\sidebar.htm"));

                }
            }
            else if (appType == AppTypes.Twitter)
            {
                // Same split for Twitter: no page ID opens the add-account dialog, otherwise the
                // stored credentials for that page are verified.
                if (string.IsNullOrEmpty(pageid))
                {
                    AddTwitter(this);
                    sidebox.Navigate(Globals.GetFilePath(@"main\sidebar.htm"));
                }
                else
                {
                    if (this.PopulateTwitOAuth(pageid) == false)
                        sidebox.Navigate(Globals.GetFilePath(@"main\sidebar.htm"));
                }
            }
        }

        /// <summary>
        /// Shows the app details dialog for a given type and page. On OK, MiscFunctions.LoadApp
        /// runs so the shared app data includes the saved app. A form opened with ShowDialog is not
        /// disposed when it closes, so it is disposed here on both paths.
        /// </summary>
        public bool ShowAppDetailForm(AppTypes type, string pageid)
        {
            bool retval = false;

            FBAppDetails frm = new FBAppDetails(type, pageid);
            if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                MiscFunctions.LoadApp();
                retval = true;
            }
            frm.Dispose();
            return retval;
        }

        /// <summary>
        /// The app manager can return OK, meaning an app was chosen and its type is reported back,
        /// or Abort, which opens the details dialog for a new app of the reported type. Any other
        /// result leaves the ref argument unchanged and returns false.
        /// </summary>
        public bool ShowAppDetailForm(ref AppTypes app)
        {
            bool retval = false;

            frmAppManager frmAppManager = new frmAppManager();
            DialogResult result = frmAppManager.ShowDialog(this);

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                retval = true;
                app = frmAppManager.appType;
            }
            else if (result == DialogResult.Abort)
            {
                // The type is copied back even if the details dialog is later cancelled, but the
                // method then returns false.
                app = frmAppManager.appType;
                FBAppDetails frm = new FBAppDetails(app);
                if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    retval = true;
                    MiscFunctions.LoadApp();
                }
                frm.Dispose();
            }

            frmAppManager.Dispose();

            return retval;
        }

        /// <summary>
        /// Shows the add-page dialog, passing argonlyouth to its constructor. Returns true only
        /// when the dialog returns OK. Any exception while creating or showing it is reported in a
        /// message box and gives false.
        /// </summary>
        public bool AddPage(Form caller, bool argonlyouth = false)
        {
            bool retval = false;

            // A null caller is replaced by a new Form so that ShowDialog always has an owner.
            if (caller == null)
                caller = new Form();

            try
            {
                AddPage frmAddPage = new AddPage(argonlyouth);
                if (frmAddPage.ShowDialog(caller) == System.Windows.Forms.DialogResult.OK)
                {
                    retval = true;
                }
            }
            catch 
            {
                MessageBox.Show("Unexpected Error occured while processing request. Please try again later.", "Add Page", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return retval;
        }
        
        // Twitter AddPage
        public static bool AddTwitter(Form caller)
        {
            // Same dialog pattern as AddPage, for Twitter accounts. Because the method is static,
            // callers such as PopulateTwitOAuth can pass null and get a fresh owner form.
            bool retval = false;
            if (caller == null)
                caller = new Form();

            try
            {
                AddTwitter frmAddTwitter = new AddTwitter();

                if (frmAddTwitter.ShowDialog(caller) == System.Windows.Forms.DialogResult.OK)
                {
                    retval = true;
                }
            }
            catch 
            {
                MessageBox.Show("Unexpected Error occured while processing request. Please try again later.", "Add Page", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return retval;
        }


        /// <summary>
        /// Makes the first entry of Globals.dictApps the current app and looks up its stored
        /// Facebook authentication. If there is no token, the page dialog runs in OAuth-only mode.
        /// If the token fails FBImpl.IsTokenValid, the method asks for a long-lived token; when
        /// that fails, it rebuilds the shared globals and reruns the page dialog.
        /// </summary>
        public bool  PopulateOAuth(string pageid)
        {
            // With no apps configured there is nothing to authorize, and the method returns false.
            if(Globals.dictApps.Count > 0)
                Globals.lastApp = Globals.dictApps.ElementAt(0).Value;
            else
                return false;

            // A blank Authentication stands in when the app has no stored entry, so the
            // empty-token branch below is taken.
            Authentication FBAuth = new Authentication();

            if(Globals.dictOAuth.ContainsKey(Globals.lastApp.AppID))
            {
                FBAuth = Globals.dictOAuth[Globals.lastApp.AppID];
            }

            if (string.IsNullOrEmpty(FBAuth.FacebookAccessToken))
            {
                // Only this cancelled-dialog path and the no-apps path return false. Every other
                // path ends by returning true.
                if (this.AddPage(this,true) == false)
                    return false;
                sidebox.Navigate(Globals.GetFilePath(@"main\sidebar.htm"));

                return true;
            }
            else
            {
                if (FBImpl.IsTokenValid(FBAuth.Success_Code) == false)
                {
                    string code = FBImpl.GetLongLivedToken(FBAuth.FBAppID, FBAuth.FBAppSecret, FBAuth.FacebookAccessToken);

                    // A null result, an empty result or one shorter than 20 characters counts as
                    // failure; a 19-character string, for example, is rejected.
                    if (string.IsNullOrEmpty(code) || code.Length < 20)
                    {
                        // Globals.lastApp is rebuilt as a Facebook app from the stored ID and
                        // secret, and Globals.lastFBAuth is set, so the shared state names this
                        // app when the page dialog opens.
                        Globals.lastApp = new AppDetails();

                        Globals.lastApp.AppID = FBAuth.FBAppID;
                        Globals.lastApp.AppSecret = FBAuth.FBAppSecret;
                        Globals.lastApp.AppType = AppTypes.Facebook;

                        Globals.lastApp.CreateDate = DateTime.Now;

                        Globals.lastFBAuth = FBAuth;

                        // If reauthorization is cancelled the user is warned, yet the method still
                        // returns true.
                        if(this.AddPage(this,true) == false)
                        {
                            MessageBox.Show("Authorization failed with FB App ID: " + FBAuth.FBAppID + "\r\n\r\nApplication may not work properly for pages associated with this App ID",
                             "Authorization Failed",
                             MessageBoxButtons.OK,
                             MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        // On success the new code replaces Success_Code and is written back
                        // through UpdatDB.
                        FBAuth.Success_Code = code;
                        FBAuth.UpdatDB();
                    }
                }
            }
            return true;
        }
        // Twitter Authentication Verification
        public bool PopulateTwitOAuth(string pageid)
        {
            // Twitter credentials are reloaded from the database on every call, replacing the
            // shared dictionary.
            Globals.dictTwitOAuth = ViralDB.GetTwitOAuth();

            // Globals.lastTwitAuth defaults to the first stored account before the page-specific
            // lookup.
            if (Globals.dictTwitOAuth.Count > 0)
                Globals.lastTwitAuth = Globals.dictTwitOAuth.ElementAt(0).Value;

            // A page with no stored account logs in through the app just saved (Globals.lastApp).
            if (!Globals.dictTwitOAuth.ContainsKey(pageid))
                return AddTwitter(null);
            // This dictionary is indexed here by page ID, while LoadSidebar looks it up by the
            // page's Client_ID.
            TwitOAuthInfo TwitAuth = Globals.dictTwitOAuth[pageid];
            
            // When stored credentials fail verification, lastApp is rebuilt as a Twitter app from
            // the consumer key and secret, lastTwitAuth is set, and the add-account dialog runs
            // again.
            if (TwitImpl.Verify_Credentials(TwitAuth) == false)
            {
                Globals.lastApp = new AppDetails();

                Globals.lastApp.AppID = TwitAuth.ConsumerKey;
                Globals.lastApp.AppSecret = TwitAuth.ConsumerSecret;
                Globals.lastApp.AppType = AppTypes.Twitter;
                
                Globals.lastTwitAuth = TwitAuth;

                if( AddTwitter(null)==false)
                {
                    MessageBox.Show("Authorization failed with Twitter UserID : " + TwitAuth.UserID + "\r\n\r\nApplication may not work properly for this User ID",
                    "Authorization Failed",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                }
            }
            // Returns true after any verification, whether or not the dialog succeeded. Only the
            // no-account branch above returns the dialog's own result.
            return true;
        }
        
        #endregion

        #region "Load Handlers"


        /// <summary>
        /// Takes the icon from the splash form and sets this form as both browsers'
        /// ObjectForScripting, so page script reaches its public methods through window.external.
        /// That needs the ComVisible attribute on the class. The window size is then restored
        /// before first display.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            Icon = Globals.Splash.Icon;
            sidebox.ObjectForScripting = this;
            content.ObjectForScripting = this;
            SetFormLastSize();
            DoInit();
        }

        /// <summary>
        /// Navigate is asynchronous, so both screens are filled later by their DocumentCompleted
        /// handlers. The same sequence runs again after a page is deleted, which also restarts the
        /// Globals background tasks and shows the hidden form.
        /// </summary>
        private void DoInit()
        {
            sidebox.Navigate(Globals.GetFilePath(@"main\sidebar.htm"));

            content.Navigate(Globals.GetFilePath(@"main\index.htm"));
            Globals.StartAutoSearchTasks();
            Globals.StartAutoFBPostingTasks();
            Show();
        }

        /// <summary>
        /// Builds one list item per page in Globals.dictPages and writes them into the sidebar's
        /// "pageslist" element. Runs only after a document titled "sidebar" has loaded. With no
        /// pages, the list keeps whatever the HTML file contains.
        /// </summary>
        private void LoadSidebar()
        {
            StringBuilder sb = new StringBuilder();
            string pagestr = "";
            if(Globals.dictPages.Values.Any())
            {
                foreach (Page p in  Globals.dictPages.Values)
                {
                    string warndmsg = "";
                    if(p.appType == AppTypes.Facebook)
                    {
                        Authentication fbauth = new Authentication();
                        // Facebook credentials are found by the page's Client_ID. A missing entry
                        // leaves an empty Authentication, so the warning test below sees blank
                        // values.
                        if (Globals.dictOAuth.ContainsKey(p.Client_ID))
                        {
                            fbauth = Globals.dictOAuth[p.Client_ID];
                        }   

                        // The warning icon appears only when the app ID, the app secret and the
                        // page's Client_ID are all empty.
                        if (string.IsNullOrEmpty(fbauth.FBAppID) && string.IsNullOrEmpty(fbauth.FBAppSecret) && string.IsNullOrEmpty(p.Client_ID))
                        {
                            warndmsg = "<span onclick=\"AddNewFBApp('"+p.PageID+"','"+ p.appType +"');\" class='glyphicon glyphicon-exclamation-sign danger' title='This page not associated with facebook Apps. Click here to add New facebook App'></span>";       
                        }
                        // The item's id and its click handlers carry the page ID. The hidden div
                        // holds a URL ending in that ID, and only the screen name is HTML-encoded.
                        pagestr = "<li class='treeview' id='" + p.PageID + "' onclick=\"ActivePage('" + p.PageID + "');\"><a href='#'><i class='fa fa-facebook link' onclick=\"OpenPageUrl('" + p.PageID + "');\"></i><div style='display:none;' class='url'>https://www.facebook.com/" + p.PageID + "</div><span class='showlink'>" + WebUtility.HtmlEncode(p.FBScreenName) + "\n</span>" + warndmsg + "</a>\n</li>";
                    }
                    else if (p.appType == AppTypes.Twitter)
                    {
                        TwitOAuthInfo twitauth = new TwitOAuthInfo();
                        if (Globals.dictTwitOAuth.ContainsKey(p.Client_ID))
                        {
                            twitauth = Globals.dictTwitOAuth[p.Client_ID];
                        }

                        // Same three-way emptiness test for Twitter, using the consumer key and
                        // secret.
                        if (string.IsNullOrEmpty(twitauth.ConsumerKey) && string.IsNullOrEmpty(twitauth.ConsumerSecret) && string.IsNullOrEmpty(p.Client_ID))
                        {
                            warndmsg = "<span onclick=\"AddNewFBApp('" + p.PageID + "','" + p.appType + "');\" class='glyphicon glyphicon-exclamation-sign danger' title='This page not associated with facebook Apps. Click here to add New facebook App'></span>";
                        }
                        pagestr = "<li class='treeview' id='" + p.PageID + "' onclick=\"ActivePage('" + p.PageID + "');\"><a href='#'><i class='fa fa-twitter link' onclick=\"OpenPageUrl('" + p.PageID + "');\"></i><div style='display:none;' class='url'>https://www.facebook.com/" + p.PageID + "</div><span class='showlink'>" + WebUtility.HtmlEncode(p.FBScreenName) + "\n</span>" + warndmsg + "</a>\n</li>";
                    }

                    sb.Append(pagestr);
                }

                // The element must exist in the loaded sidebar document, or GetElementById returns
                // null.
                sidebox.Document.GetElementById("pageslist").InnerHtml = sb.ToString();
                sb = null;
            }
        }
        #endregion

        #region "Photos Handlers"

        /// <summary>
        /// Timeout in milliseconds passed to ShowBalloonTip when the window goes to the
        /// notification area.
        /// </summary>
        private const int NOTIFY_BALLOON_TIME = 1500;

        /// <summary>
        /// The page currently opened. Most command methods dereference it without a null check, so
        /// ShowPage, OpenPage or AddNewPage must have set it first.
        /// </summary>
        Page _page;
        /// <summary>
        /// The photos currently rendered in the list. PostPhoto and ShowPhoto search it by ID, and
        /// MarkScheduled removes posted entries from it.
        /// </summary>
        List<VPhoto> lstPhotos;
        /// <summary>
        /// A deep copy edited by the photo settings dialog, so _page changes only when that dialog
        /// returns OK.
        /// </summary>
        Page tmpPage;
        /// <summary>
        /// CurPage is the 1-based list page on screen and TotalPage the number of pages, both set
        /// by ShowPage.
        /// </summary>
        int CurPage = 0;
        int TotalPage = 0;
        /// <summary>
        /// Page counters for the error list, set by ShowErrorList.
        /// </summary>
        int TotalPageError = 0;
        int CurPageError = 0;
        /// <summary>
        /// Cleared by default, so FormClosing hides the window instead of closing it. Only the two
        /// exit paths set it.
        /// </summary>
        bool allowClose = false;
        /// <summary>
        /// Chooses between the queued list and the pending list for counting, fetching and the
        /// heading text.
        /// </summary>
        bool isQueuedPhotos = false;

        /// <summary>
        /// Returns true only when the page has no keywords and the user chose to open settings;
        /// callers treat true as "stop here". If the user declines, it returns false and the caller
        /// carries on without keywords.
        /// </summary>
        private bool PromptNoKeyword()
        {
            if (string.IsNullOrEmpty(_page.Keywords) || _page.Keywords.Length <= 0)
            {
                if (MessageBox.Show("No keywords have been added to this Page yet. You'll need to add keywords before Application can find Photos. You can add the keywords in Settings.\r\n\r\nDo you want to add keywords now?",
                    "No keywords for Page",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    ShowSettings(this, null);
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Maps a FlickrNet license value to display text. Any value not listed gives an empty
        /// string.
        /// </summary>
        string GetLicenseString(LicenseType license)
        {
            string retval = "";

            switch (license)
            {
                case LicenseType.AllRightsReserved:
                    retval = "All Rights Reserved.";
                    break;
                case LicenseType.AttributionNoncommercialShareAlikeCC:
                    retval = "Creative Commons: Attribution Non-Commercial, Share-alike License.";
                    break;
                case LicenseType.AttributionNoncommercialCC:
                    retval = "Creative Commons: Attribution Non-Commercial License.";
                    break;
                case LicenseType.AttributionNoncommercialNoDerivativesCC:
                    retval = "Creative Commons: Attribution Non-Commercial, No Derivatives License.";
                    break;
                case LicenseType.AttributionCC:
                    retval = "Creative Commons: Attribution License.";
                    break;
                case LicenseType.AttributionShareAlikeCC:
                    retval = "Creative Commons: Attribution Share-alike License.";
                    break;
                case LicenseType.AttributionNoDerivativesCC:
                    retval = "Creative Commons: Attribution No Derivatives License.";
                    break;
                case LicenseType.NoKnownCopyrightRestrictions:
                    retval = "No Known Copyright Restrictions (Flickr Commons).";
                    break;
                case LicenseType.UnitedStatesGovernmentWork:
                    retval = "United States Government Work";
                    break;
                case LicenseType.PublicDomainDedicationCC0:
                    retval = "Public Domain Dedication, CC0";
                    break;
                case LicenseType.PublicDomainMark:
                    retval = "Public Domain Mark";
                    break;
            }

            return retval;
        }

        /// <summary>
        /// Opens the import dialog for the current page as a modal child of this form.
        /// </summary>
        public void BulkImport()
        {
            frmImportPhotos impPhoto = new frmImportPhotos(_page);
            impPhoto.ShowDialog(this);
        }

        /// <summary>
        /// Passed to the ViralDB page queries together with the page number. It is reset to 0 on
        /// page 1 and set to the last fetched row's ID after each fetch, so it only follows forward
        /// paging.
        /// </summary>
        int lastID=0;

        /// <summary>
        /// Fetches the current list page and fills the row template once per photo. It then writes
        /// the rows into "videolist", adjusts the paging links and runs the page's makeEditable
        /// script. Runs from content_DocumentCompleted after the list screen has loaded.
        /// </summary>
        void ShowUnpostedPhotos()
        {
            if (CurPage == 1)
            {
                lastID = 0;
            }
            // The previous page's list is dropped before the new fetch.
            if (lstPhotos != null)
            {
                lstPhotos.Clear();
                lstPhotos = null;
            }

            if (isQueuedPhotos)
                lstPhotos = ViralDB.GetUnpostedQueuedPhotos(_page.PageID, CurPage, ViralDB.PAGE_SIZE, lastID);
            else
                lstPhotos = ViralDB.GetUnpostedPhotos(_page.PageID, CurPage, ViralDB.PAGE_SIZE, lastID);

            StringBuilder sb = new StringBuilder();

            // Row template whose bracketed placeholders are replaced for each photo.
            string listtemp = Globals.GetScreenFileText(@"main\videolisttable.htm");
            if (lstPhotos != null)
            {
                // Records the last row's ID for the next fetch.
                lastID = lstPhotos[lstPhotos.Count - 1].ID;

                int i = 1;
                foreach (VPhoto p in lstPhotos)
                {
                    // Fills p.Url for this page before the URL is written into the row.
                    MiscFunctions.SetUrl(p, _page);

                    string show = "";
                    // Descriptions longer than 500 characters after trimming get the show-more and
                    // show-less links that the page script toggles by the photo's ID.
                    if (!string.IsNullOrEmpty(p.photo.Description.Trim()) && p.photo.Description.Trim().Length > 500)
                    {                
                        show = "<img src='../img/ReadMore.png' alt='' id=\"sh" + p.ID + "\" class=\"button\" style=\"float:right;\" onclick=\"showmore('" + p.ID + "')\" /><img src ='../img/Hide.png' alt = '' id =\"hd" + p.ID + "\" class=\"button\" style=\"display:none;float:right;\" onclick=\"hidemore('" + p.ID + "');\" />";
                        
                         show = "<a id=\"sh" + p.ID + "\" href='javascript:void(0)' onclick=\"showmore('" + p.ID + "')\" >Show more</a><a id=\"hd" + p.ID + "\" href='javascript:void(0)' style=\"display:none;\" onclick=\"hidemore('" + p.ID + "');\">Show Less</a>";
                    }

                    StringBuilder sbtemp = new StringBuilder(listtemp);
                    // Text values are HTML-encoded before substitution. The numeric ID and the
                    // license text from GetLicenseString go in as they are.
                    sbtemp = sbtemp.Replace("[vidtitle]", WebUtility.HtmlEncode(p.photo.Title)).Replace("[vidthumbnail]", WebUtility.HtmlEncode(p.photo.ThumbnailUrl)).Replace("[viddescription]", WebUtility.HtmlEncode(p.photo.Description)).Replace("[vidid]", p.ID.ToString()).Replace("[vidurl]", WebUtility.HtmlEncode(p.Url)).Replace("[autohide]", show).Replace("[owner]", WebUtility.HtmlEncode(p.photo.OwnerName)).Replace("[license]", GetLicenseString(p.photo.License));

                    // The counter starts at 1, so the first row is plain, the second is colored,
                    // and so on.
                    if (i % 2 == 0)
                        sbtemp = sbtemp.Replace("[vidCSS]", "row rows row-colored");
                    else
                        sbtemp = sbtemp.Replace("[vidCSS]", "row rows");

                    // Each tag becomes its own encoded span. A photo with no tags gets an empty
                    // keyword cell.
                    String keytag = "";
                    if (p.photo.Tags.Count > 0)
                    {
                        foreach (string tag in p.photo.Tags)
                        {

                            keytag += "<span>" + WebUtility.HtmlEncode(tag) + "</span>";
                        }
                    }
                    sbtemp = sbtemp.Replace("[vidkeywords]", keytag);

                    // Swaps the post button image to match the page's network.
                    if (_page.appType == AppTypes.Facebook)
                        sbtemp = sbtemp.Replace("postnow.png", "postnow1.png");
                    else if (_page.appType == AppTypes.Twitter)
                        sbtemp = sbtemp.Replace("postnow.png", "tweetnow.png");

                    i++;

                    // In the queued list the add-to-queue button is cut out of the row. The cut
                    // starts at the last '<' before "addqueue" and ends after the next
                    // "</button>", 9 characters long. For example, if that button's tag starts at
                    // offset 100 and its "</button>" at 130, the code removes 39 characters from
                    // 100. The template must contain both markers.
                    if (isQueuedPhotos)
                    {
                        int index;
                        int length;
                        string datatemp = sbtemp.ToString();
                        index = datatemp.LastIndexOf((@"<"), datatemp.IndexOf("addqueue"));
                        length = datatemp.IndexOf(@"</button>", index) + 9 - index;
                        sbtemp = sbtemp.Remove(index, length);
                    }

                    sb.Append(sbtemp);
                }
            }

            // Rows go in before the paging links are adjusted.
            content.Document.GetElementById("videolist").InnerHtml = sb.ToString();

            // Page 1 loses its previous link, the last page loses its next link, and zero pages
            // removes the whole paging block. With TotalPage 1 both links go and "1 of 1" is
            // shown. Each lookup assumes the element is still present.
            if (CurPage == 1)
            {
                var doc = content.Document.DomDocument as mshtml.HTMLDocument;

                mshtml.IHTMLDOMNode ele = doc.getElementById("prevpage") as mshtml.IHTMLDOMNode;
                ele.parentNode.removeChild(ele);
            }
            if (CurPage == TotalPage)
            {
                var doc = content.Document.DomDocument as mshtml.HTMLDocument;

                mshtml.IHTMLDOMNode ele = doc.getElementById("nextpage") as mshtml.IHTMLDOMNode;
                ele.parentNode.removeChild(ele);
            }

            if (TotalPage == 0)
            {
                var doc = content.Document.DomDocument as mshtml.HTMLDocument;

                mshtml.IHTMLDOMNode ele = doc.getElementById("paging") as mshtml.IHTMLDOMNode;
                ele.parentNode.removeChild(ele);
            }

            // Page numbers are written only when there is at least one page.
            if (TotalPage > 0)
            {
                content.Document.GetElementById("pagenum").InnerHtml = CurPage.ToString();
                content.Document.GetElementById("pagecount").InnerHtml = TotalPage.ToString();
            }
            // Runs only after the rows are in the DOM, so the script can reach them.
            content.Document.InvokeScript("makeEditable");


        }

        /// <summary>
        /// Toolbar handler: switches to the pending list and restarts at page 1.
        /// </summary>
        private void ShowPhotos(object sender, HtmlElementEventArgs args)
        {
            isQueuedPhotos = false;
            if (PromptNoKeyword())
                return;

            ShowPage(_page.PageID, 1);
        }

        /// <summary>
        /// Shows the photos queued for posting
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void QueuedPhotos(object sender, HtmlElementEventArgs args)
        {
            // Toolbar handler: switches to the queued list and restarts at page 1.
            isQueuedPhotos = true;
            if (PromptNoKeyword())
                return;

            ShowPage(_page.PageID, 1);
        }

        /// <summary>
        /// Attaches click handlers to the toolbar of the newly loaded document. Each navigation
        /// creates new elements, so every screen case in content_DocumentCompleted calls this
        /// again. "showsettings" must exist, the photos button may instead have the id
        /// "showvideos", and "queuedphotos" is optional.
        /// </summary>
        void ShowToolbar()
        {
            HtmlElement el = content.Document.GetElementById("showphotos");
            content.Document.GetElementById("showsettings").Click += new HtmlElementEventHandler(ShowSettings);

            if (el == null)
                el = content.Document.GetElementById("showvideos");

            el.Click += new HtmlElementEventHandler(ShowPhotos);

            HtmlElement queued = content.Document.GetElementById("queuedphotos");
            if (queued != null)
                queued.Click += new HtmlElementEventHandler(QueuedPhotos);
        }
        #endregion

        #region "Show Settings"
        /// <summary>
        /// Copies the current page's saved settings into the preferences form. It is the reverse of
        /// SaveSettings, and both use the same element IDs and encodings. The change-app button's
        /// markup also carries the page ID in a hidden span.
        /// </summary>
        void LoadPreferences()
        {
            content.Document.GetElementById("excludeuserid").SetAttribute("value", _page.ExcludeUserID);
            content.Document.GetElementById("pagename").InnerHtml = "for " + WebUtility.HtmlEncode(_page.FBScreenName);

            // Selects the option whose value matches the stored quality number.
            foreach (HtmlElement el in content.Document.GetElementById("photoquality").Children)
            {
                if (el.GetAttribute("value") == _page.PhotoQuality.ToString())
                    el.SetAttribute("selected", "True");
            }
            // LicenseList is comma-separated. When it is exactly "99", the value SaveSettings
            // collapses to, the loop stops after the first option, so at most that option is
            // selected.
            foreach (HtmlElement el in content.Document.GetElementById("PhotoLicense").Children)
            {
                if (_page.LicenseList.Split(',').Contains(el.GetAttribute("value")))
                    el.SetAttribute("selected", "True");
                if (_page.LicenseList == "99")
                    break;
            }
            foreach (HtmlElement el in content.Document.GetElementById("photoorder").Children)
            {
                if (el.GetAttribute("value") == _page.SortOrder.ToString())
                    el.SetAttribute("selected", "True");
            }
            content.Document.GetElementById("searchtext").SetAttribute("value", _page.SearchText);

            // Shows the stored minutes in the largest whole unit. For example, 2880 becomes 2 with
            // type 3 (days), 120 becomes 2 with type 2 (hours), and 90 stays 90 with type 1
            // (minutes).
            int minutes = _page.SearchLast;
            int mintype = 0;
            int mins=0;
            if (minutes >= 60 * 24 && minutes % (60 * 24) == 0)
            {
                mintype = 3;
                mins = minutes / (24 * 60);
            }
            else
            {
                if (minutes >= 60 && minutes % 60 == 0)
                {
                    mintype = 2;
                    mins = minutes / 60;
                }
                else
                {
                    mintype = 1;
                    mins = minutes;
                }
            }
            content.Document.GetElementById("searchlast").SetAttribute("value", mins.ToString());

            // Selects the option at position mintype by counting down. Type 3 skips two options
            // and selects the third. This matches SaveSettings' multipliers of 1, 60 and 1440 for
            // values 1, 2 and 3.
            foreach (HtmlElement el in content.Document.GetElementById("searchlastlist").Children)
            {
                if (mintype == 1)
                {
                    el.SetAttribute("selected", "True");
                    break;
                }
                mintype--;
            }
            content.Document.GetElementById("customcontent").SetAttribute("value", _page.Note);

            ((mshtml.HTMLInputElement)content.Document.GetElementById("autoupdate").DomElement).@checked = _page.AutoUpdate;
            ((mshtml.HTMLInputElement)content.Document.GetElementById("autoqueue").DomElement).@checked = _page.AutoQueued;
            ((mshtml.HTMLInputElement)content.Document.GetElementById("postdesc").DomElement).@checked = _page.PostPhotoDesc;
            ((mshtml.HTMLInputElement)content.Document.GetElementById("dontautosearch").DomElement).@checked = _page.DontAutoSearch;
            // The postdrafts box is read and written only for non-Twitter pages, here and in
            // SaveSettings.
            if (_page.appType != AppTypes.Twitter)
                ((mshtml.HTMLInputElement)content.Document.GetElementById("postdrafts").DomElement).@checked = _page.IsPrivate;
            ((mshtml.HTMLInputElement)content.Document.GetElementById("disqualify").DomElement).@checked = _page.Disqualify;
            content.Document.GetElementById("postgap").SetAttribute("value", _page.PostGap.ToString());
            // Keywords are split on commas with empty entries dropped, and each one is passed to
            // the page's AddKeywords script.
            if (_page.Keywords.Any())
            {
                string[] keywords = _page.Keywords.Split(new string[] { ",", }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string s in keywords)
                    content.Document.InvokeScript("AddKeywords", new string[] { s });
            }

            // Each stored Flickr user ID is passed to the AddChannels script.
            if (_page.flickrUserIDs.Any())
            {
                foreach (string s in _page.flickrUserIDs)
                    content.Document.InvokeScript("AddChannels", new string[] { s });
            }
            ((mshtml.HTMLInputElement)content.Document.GetElementById("changeapp").DomElement).innerHTML = "CHANGE APP SETTINGS <span style='display:none;' class='pageid'>" + _page.PageID + "</span>";
        }

        /// <summary>
        /// Picks the preferences screen for the page's network; any other type navigates nowhere.
        /// The fields are filled later, when content_DocumentCompleted sees a document titled
        /// "preferences".
        /// </summary>
        private void ShowSettings(object sender, HtmlElementEventArgs args)
        {
            if (_page.appType == AppTypes.Facebook)
                content.Navigate(Globals.GetFilePath(@"main\preferences.htm"));
            else if (_page.appType == AppTypes.Twitter)
                content.Navigate(Globals.GetFilePath(@"main\preferences_tw.htm"));
        }

        #endregion

        #region "Show Statistics"
        /// <summary>
        /// Only navigates; the switch in content_DocumentCompleted has no case for this screen.
        /// </summary>
        private void ShowStatistics(object sender, HtmlElementEventArgs args)
        {
            content.Navigate(Globals.GetFilePath(@"main\statistics.htm"));
        }
        #endregion

        #region "Sidebox Handlers"
        /// <summary>
        /// The title check limits the rebuild to the sidebar document itself. It runs again each
        /// time the sidebar is navigated.
        /// </summary>
        private void sidebox_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (sidebox.Document.Title == "sidebar")
            {
                LoadSidebar();
            }
        }

        #endregion

        #region "Form Close"
        /// <summary>
        /// Unless allowClose is set, the close is cancelled and the window is hidden to the
        /// notification area. The size is saved first because setSize ignores the minimized state.
        /// The Exit menu is attached to the tray icon only here, so it exists only after the first
        /// hide.
        /// </summary>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (allowClose == false)
            {
                setSize();
                e.Cancel = true;
                notify.Visible = true;
                notify.BalloonTipText = "ViralPics will be minimized to the system tray so that it can stay active and update your pages. You can exit the software by right clicking on the ViralPics icon and clicking 'Exit'.";
                notify.BalloonTipTitle = "Minimizing to tray";
                notify.BalloonTipIcon = ToolTipIcon.Info;
                notify.ShowBalloonTip(NOTIFY_BALLOON_TIME);
                notify.ContextMenuStrip = sysmenu;
                WindowState = FormWindowState.Minimized;
                ShowInTaskbar = false;
            }
        }
        /// <summary>
        /// Restores the window from the tray in normal state and brings it to the front.
        /// </summary>
        private void notify_DoubleClick(object sender, EventArgs e)
        {
            ShowInTaskbar = true;
            WindowState = FormWindowState.Normal;
            Show();
            Activate();
        }
        /// <summary>
        /// The window size was already saved when it went to the tray. Setting the flag lets the
        /// FormClosing raised by Application.Exit go ahead.
        /// </summary>
        private void cntxExit_Click(object sender, EventArgs e)
        {
            allowClose = true;
            Application.Exit();
        }
        /// <summary>
        /// Asks for confirmation, saves the window size and sets allowClose before closing, so
        /// FormClosing does not cancel.
        /// </summary>
        public void Exitall()
        {
            if (MessageBox.Show("Do you really want to exit?",
                 "Exit ViralPics",
                 MessageBoxButtons.YesNo,
                 MessageBoxIcon.Question) == DialogResult.Yes)
            {
                setSize();
                allowClose = true;
                Close();
                Application.Exit();
            }
        }
        #endregion

        #region "Content Loaded"
        /// <summary>
        /// Dispatches on the loaded document's title, because the DOM of a navigated screen exists
        /// only once loading completes. Every filling method reads state stored before the
        /// navigation, and titles with no case are ignored.
        /// </summary>
        private void content_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            string title = content.Document.Title;

            switch (title)
            {
                case "videolist":
                {
                    // Heading text depends on both the network and whether the queued list is
                    // shown.
                    string topText = "";
                    if (_page.appType == AppTypes.Twitter)
                    {
                        if (isQueuedPhotos)
                            topText = "This is a list of photos that are in the Queue for posting to the Twitter.";
                        else
                            topText = "This is a list of photos that are in the pending list for posting to the Twitter.";
                    }
                    else if (_page.appType == AppTypes.Facebook)
                    {
                        if (isQueuedPhotos)
                            topText = "This is a list of photos that are in the Queue for posting to the Facebook.";
                        else
                            topText = "This is a list of photos that are in the pending list for posting to the Facebook.";
                    }

                    ((WebBrowser)sender).Document.GetElementById("toppara").InnerHtml = topText;

                    // The toolbar is wired before the rows are filled.
                    ShowToolbar();
                    ShowUnpostedPhotos();

                    break;
                }
                case "preferences":
                {
                    ShowToolbar();
                    LoadPreferences();
                    break;
                }
                case "addurl":
                {
                    
                    ShowToolbar();
                    break;
                }
                // ShowList reads the CurPageError and TotalPageError values set by ShowErrorList
                // before it navigated.
                case "errorlist":
                {
                    
                    ShowToolbar();
                    ShowList();
                    break;
                }

                // Prefills the app ID and secret stored under the page's Client_ID. TryGetValue
                // leaves tmp null when there is none, so the fields stay empty.
                case "changefbappdetails":
                {
                    ShowToolbar();
                    
                        Globals.dictOAuth.TryGetValue(_page.Client_ID, out Authentication tmp);
                        if (tmp != null && !string.IsNullOrEmpty(tmp.FBAppID))
                        {
                            content.Document.GetElementById("fbappid").SetAttribute("value", tmp.FBAppID);
                            content.Document.GetElementById("fbsecret").SetAttribute("value", tmp.FBAppSecret);
                        }
                    break;
                }
            }
        }

        

        /// <summary>
        /// The Updater gets the executable's file name including the leading separator; for
        /// example, "C:\x\app.exe" gives "\app.exe". The check runs on a thread-pool task so the
        /// window stays responsive.
        /// </summary>
        private void frmMain_Shown(object sender, EventArgs e)
        {
            Updater update = new Updater(Application.ExecutablePath.Substring(Application.ExecutablePath.LastIndexOf(Path.DirectorySeparatorChar)));
            Task.Factory.StartNew(update.CheckUpdate);
        }
        #endregion

        #region "Command Functions Handlers"
        /// <summary>
        /// DoEvents lets pending window messages run between the dialogs and navigations. After a
        /// successful add, the last value of Globals.dictPages is taken as the new page, and the
        /// sidebar and its settings screen are opened.
        /// </summary>
        public void AddNewPage()
        {
            Application.DoEvents();
            if (AddNewApp())
            {
                Application.DoEvents();
                _page = Globals.dictPages.Values.ElementAt(Globals.dictPages.Count - 1);
               sidebox.Navigate(Globals.GetFilePath(@"main\sidebar.htm"));
               Application.DoEvents();
                ShowSettings(this, null);
            }
        }

        /// <summary>
        /// After confirmation, the page's own DeletePage runs, the page is removed from
        /// Globals.dictPages and _page is cleared. The form is hidden, and DoInit reloads both
        /// screens, restarts the background tasks and shows it again.
        /// </summary>
        public void DelPage()
        {
            if (MessageBox.Show("Do you really want to delete this page and associated Photos from Application?",
                    "Delete Page",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes)
            {
                _page.DeletePage();

                if (Globals.dictPages.ContainsKey(_page.PageID))
                {
                    Globals.dictPages.Remove(_page.PageID);
                }

                _page = null;
                Hide();
                DoInit();
            }
        }

        /// <summary>
        /// Hands the string to Process.Start, which opens it with the shell's default handler.
        /// </summary>
        public void OpenBrowser(string url)
        {

            Process.Start(url);
        }

        public void OpenPage(string url)
        {
            string pageid = url;

            //Currently - Only facebook supports url field
            pageid = pageid.Substring(pageid.LastIndexOf("/") + 1);

            if (Globals.dictPages.ContainsKey(pageid))
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    _page = Globals.dictPages[pageid];
                    if (_page.appType == AppTypes.Facebook)
                    {
                        url = "https://www.facebook.com/" + url;
                        Process.Start(url);
                    }
                    else if (_page.appType == AppTypes.Twitter)
                    {
                        url = "https://www.twitter.com/" + _page.FBScreenName;
                        Process.Start(url);
                    }
                }
                catch (Exception)
                { }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Resolves the page the same way as OpenPage, stores it and the requested page number, and
        /// computes TotalPage by rounding up. If PAGE_SIZE were 20, then 45 photos give 3 pages and
        /// 40 give 2. The list itself is filled after videolist.htm loads. An unknown ID changes
        /// nothing except resetting TotalPage to 0.
        /// </summary>
        public void ShowPage(string ID, int curPage)
        {
            TotalPage = 0;

            string pageid = ID;

            //Currently - Only facebook supports url field
            pageid = pageid.Substring(pageid.LastIndexOf("/") + 1);

            if (Globals.dictPages.ContainsKey(pageid))
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    CurPage = curPage;
                    _page = Globals.dictPages[pageid];

                    // Pages flagged with a Facebook error show the error screen instead of the
                    // list. The return still runs the finally block, which restores the cursor.
                    if (_page.FacebookError)
                    {
                        content.Navigate(Globals.GetFilePath(@"main\facebookerror.htm"));
                        return;
                    }

                    if (PromptNoKeyword())
                        return;

                    int nPhotoCount = 0;

                    if (isQueuedPhotos)
                        nPhotoCount = ViralDB.GetQueuedPhotoCount(_page.PageID);
                    else
                        nPhotoCount = ViralDB.GetUnpostedPhotoCount(_page.PageID);

                    if (nPhotoCount % ViralDB.PAGE_SIZE > 0)
                        TotalPage = nPhotoCount / ViralDB.PAGE_SIZE + 1;
                    else
                        TotalPage = nPhotoCount / ViralDB.PAGE_SIZE;

                    content.Navigate(Globals.GetFilePath(@"main\videolist.htm"));
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
        }


        /// <summary>
        /// Starts a search for the current page through Globals, then shows a notice through the
        /// sidebar's ShowNotific script.
        /// </summary>
        public void SearchFlickr()
        {
            if (PromptNoKeyword())
                return;

            Globals.SearchForPageUpdates(_page);
            string t = "Flickr will now be searched for fresh Photos as per page settings. This may take some time. Click on 'Refresh' to see if any new Photos appeared after some minutes";
            sidebox.Document.InvokeScript("ShowNotific", new string[] { t });
        }

        /// <summary>
        /// Same as SearchFlickr, but through the top-photo search.
        /// </summary>
        public void FindTop()
        {
            if (PromptNoKeyword())
                return;

            Globals.SearchForTopPageUpdates(_page);
            string t = "Flickr will now be searched for top Photos for this page. This will take some time. Click on 'Refresh' to see if any new Photos appeared after some minutes";
            sidebox.Document.InvokeScript("ShowNotific", new string[] { t });
        }

        /// <summary>
        /// Reloads page 1 of whichever list, pending or queued, is currently selected.
        /// </summary>
        public void DoRefresh()
        {
            if (PromptNoKeyword())
                return;
            ShowPage(_page.PageID, 1);
        }

        public void DeletePhoto(int photoID)
        {
            VPhoto vphoto = ViralDB.GetPhotoFromID(photoID);
            ViralDB.HidePhotoFromID(photoID);
            content.Document.InvokeScript("DelPhoto", new object[] { photoID });

            if (vphoto.photo.SquareThumbnailUrl.Contains("file://"))
            {
                Uri u = new Uri(vphoto.photo.SquareThumbnailUrl);
                try
                {
                    File.Delete(u.LocalPath);
                }
                catch (Exception)
                {
                }
            }
        }

        //===================Queue Photo===========
        /// <summary>
        /// Queues a photo for posting
        /// </summary>
        /// <param name="photoID"></param>
        public void QueuePhoto(int photoID)
        {
            // Marks the photo as queued in the database and removes its row from the list on
            // screen.
            ViralDB.QueuePhoto(photoID);
            content.Document.InvokeScript("DelPhoto", new object[] { photoID });
        }

       
       
        /// <summary>
        /// Passed as a callback to the photo settings dialog in ShowPhoto. It marks the row on
        /// screen and drops the photo from lstPhotos.
        /// </summary>
        public void MarkScheduled(VPhoto vphoto)
        {

            content.Document.InvokeScript("MarkScheduled", new object[] { vphoto.ID });
            lstPhotos.Remove(vphoto);
        }

        /// <summary>
        /// Posts the photo, independent of facebook/twitter
        /// </summary>
        /// <param name="photoID"></param>
        public void PostPhoto(int photoID)
        {
            // Only photos in the list on screen can be posted; an unknown ID does nothing. The
            // photo is marked scheduled, gets its trimmed description as caption when the page
            // asks for it, and is posted through a delegate BeginInvoke. That runs on a
            // thread-pool thread and returns immediately, with no callback.
            VPhoto vphoto = null;

            foreach (VPhoto phto in lstPhotos)
            {
                if (phto.ID == photoID)
                {
                    vphoto = phto;
                    break;
                }
            }

            if(vphoto !=null)
            {
                vphoto.isScheduled = true;

                if (_page.PostPhotoDesc)
                    vphoto.caption = vphoto.photo.Description.Trim();

                new PostPhotoDelegate(FBPhotoPoster.PostPhoto).BeginInvoke(_page, vphoto, null, null);
            }
        }

        /// <summary>
        /// Opens the photo settings dialog for one failed photo, with no scheduled callback.
        /// </summary>
        public void ShowErrorImage(int photoid)
        {
            VPhoto photo = ViralDB.GetPhotoFromID(photoid);
            MiscFunctions.SetUrl(photo, _page);
            List<VPhoto> phlist = new List<VPhoto>();
            phlist.Add(photo);
            frmPhotoSetting frm = new frmPhotoSetting(_page, phlist, null, photo.Url);
            frm.ShowDialog();
        }

        public void ShowErrorImageFlikr(int photoid)
        {
            VPhoto photo = ViralDB.GetPhotoFromID(photoid);
            MiscFunctions.SetUrl(photo, _page);

            string url = photo.Url;
            string furl = "http://flickr.com/photo.gne?id=";
            url = url.Substring(0, url.LastIndexOf(@"_")).Trim();
            url = url.Substring(url.LastIndexOf("/") + 1);

            Process.Start(furl + url);
        }

        /// <summary>
        /// The dialog edits a deep copy whose quality comes from the form's current value rather
        /// than the saved one. On OK only phSettings and arrQuotes are copied back to _page, and
        /// nothing is saved to the database here.
        /// </summary>
        public void PhotoSettings()
        {
            tmpPage = _page.DeepClone();
            string val = content.Document.GetElementById("photoquality").GetAttribute("value");
            tmpPage.PhotoQuality = Convert.ToInt32(val);
            frmPhotoSetting frm = new frmPhotoSetting(tmpPage);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                _page.phSettings = frm.GetPage().phSettings;
                _page.arrQuotes = frm.GetPage().arrQuotes;
            }
            frm.Dispose();
        }

        public void ShowPhoto(string phurl)
        {
            if (phurl.Length <= 0)
                return;

            if (phurl.Contains("1file://"))
            {
                phurl = phurl.Substring(1);
                Uri url = new Uri(phurl);
                string file = Path.Combine(_page.GetPageFolderPath(), "tmp");

                if (!Directory.Exists(file))
                    Directory.CreateDirectory(file);

                file = Path.Combine(file, Path.GetFileName(url.LocalPath));

                File.Copy(url.LocalPath, file, true);
                Process.Start(file);
            }
            else if (phurl[0] == '1')
            {
                string url = "http://flickr.com/photo.gne?id=";
                phurl = phurl.Substring(0, phurl.LastIndexOf(@"_")).Trim();
                phurl = phurl.Substring(phurl.LastIndexOf("/") + 1);

                Process.Start(url + phurl);
            }
            else
            {
                frmPhotoSetting frm = new frmPhotoSetting(_page, lstPhotos, new MarkScheduledDelegate(MarkScheduled), phurl);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Moves forward only while pages remain, so the last page stays in place.
        /// </summary>
        public void GoToNextPage()
        {
            if (CurPage < TotalPage)
                ShowPage(_page.PageID, CurPage + 1);
        }

        /// <summary>
        /// Page 1 is the lower bound.
        /// </summary>
        public void GoToPrevPage()
        {
            if (CurPage > 1)
                ShowPage(_page.PageID, CurPage - 1);
        }

        /// <summary>
        /// Only the toolbar is wired when this screen loads.
        /// </summary>
        public void ShowurlWin()
        {
            content.Navigate(Globals.GetFilePath(@"main\addurl.html"));
        }

        /// <summary>
        /// Opens the help video list in the default browser.
        /// </summary>
        public void ShowHelp()
        {
            Process.Start("https://www.youtube.com/playlist?list=EXAMPLE_PLAYLIST_ID");
        }

        /// <summary>
        /// After confirmation, ViralDB clears history for the current page only, then a
        /// confirmation message is shown.
        /// </summary>
        public void ClearHistory()
        {
            if (MessageBox.Show("This will Delete Photos older than 10 days from Database, However it will increase response time of Database.\r\n\r\nDo you want to Proceed?",
                   "Clear History",
                   MessageBoxButtons.YesNo,
                   MessageBoxIcon.Question) == DialogResult.Yes)
            {
                ViralDB.ClearHistory(_page.PageID);

                MessageBox.Show("Deletion performed successfully.",
                  "Success",
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Reads every preferences field back into _page and saves it with UpdatePage(false). It
        /// then calls the two Globals start methods again, as DoInit does, and confirms.
        /// Convert.ToInt32 throws on non-numeric quality or search values.
        /// </summary>
        public void SaveSettings()
        {
            string custom = content.Document.GetElementById("customcontent").GetAttribute("value");

            // Blank or whitespace-only text is stored as an empty note; otherwise it is stored
            // trimmed.
            if (string.IsNullOrEmpty(custom.Trim()))
            {
                _page.Note = "";
            }
            else
            {
                custom = custom.Trim();
                _page.Note = custom;
            }


            List<string> license = new List<string>();
            // Each option's "selected" attribute text is converted to a boolean. If the joined
            // list contains "99" anywhere, it collapses to "99" alone; for example, "4,99" becomes
            // "99".
            foreach (HtmlElement el in content.Document.GetElementById("PhotoLicense").Children)
            {
                if (Convert.ToBoolean(el.GetAttribute("selected")))
                    license.Add(el.GetAttribute("value"));
            }
            _page.LicenseList = String.Join(",", license.ToArray());
            if (_page.LicenseList.Contains("99"))
                _page.LicenseList = "99";

            string val = content.Document.GetElementById("photoquality").GetAttribute("value");
            _page.PhotoQuality = Convert.ToInt32(val);

            HtmlElement phorder = content.Document.GetElementById("photoorder");
            _page.SortOrder = phorder.GetAttribute("value");

            HtmlElement exid = content.Document.GetElementById("excludeuserid");
            _page.ExcludeUserID = exid.GetAttribute("value");

            HtmlElement seartext = content.Document.GetElementById("searchtext");
            _page.SearchText = seartext.GetAttribute("value");

            // The number is multiplied by the chosen unit. For example, 3 with type "2" gives 180
            // minutes, and 2 with type "3" gives 2880. An unknown type gives a multiplier of 0.
            string slast = content.Document.GetElementById("searchlast").GetAttribute("value");

            int multi = 0;
            int ssvalue = Convert.ToInt32(slast);
            string type = content.Document.GetElementById("searchlastlist").GetAttribute("value");

            switch (type)
            {
                case "1":
                    {
                        multi = 1;
                        break;
                    }
                case "2":
                    {
                        multi = 60;
                        break;
                    }
                case "3":
                    {
                        multi = 60 * 24;
                        break;
                    }
            }
            ssvalue = ssvalue * multi;

            // A zero or negative result is replaced by 360 minutes, and the user is told.
            if (ssvalue <= 0)
            {
                ssvalue = 360;
                MessageBox.Show("Search for Last was set for 0 minutes, Default value of 360 minutes set.",
                  "Less Time",
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Information);
            }
                            

            _page.SearchLast = ssvalue;

            mshtml.HTMLInputElement auto = (mshtml.HTMLInputElement)content.Document.GetElementById("autoupdate").DomElement;
		    _page.AutoUpdate=auto.@checked;

            mshtml.HTMLInputElement queue = (mshtml.HTMLInputElement)content.Document.GetElementById("autoqueue").DomElement;
            _page.AutoQueued = queue.@checked;

            mshtml.HTMLInputElement postdesc = (mshtml.HTMLInputElement)content.Document.GetElementById("postdesc").DomElement;
            _page.PostPhotoDesc = postdesc.@checked;

            mshtml.HTMLInputElement autosearch = (mshtml.HTMLInputElement)content.Document.GetElementById("dontautosearch").DomElement;
            _page.DontAutoSearch = autosearch.@checked;

            // Matches LoadPreferences: the drafts box is read only for non-Twitter pages.
            if (_page.appType != AppTypes.Twitter)
            {
                mshtml.HTMLInputElement drfile = (mshtml.HTMLInputElement)content.Document.GetElementById("postdrafts").DomElement;
                _page.IsPrivate = drfile.@checked;
            }

            mshtml.HTMLInputElement discal = (mshtml.HTMLInputElement)content.Document.GetElementById("disqualify").DomElement;
            _page.Disqualify = discal.@checked;

            // An empty gap field keeps the previous value. If the gap is then 0, the "gapother"
            // field is parsed instead, and a failed parse stores 0.
            string postgap = content.Document.GetElementById("postgap").GetAttribute("value");
            if (!string.IsNullOrEmpty(postgap))
                _page.PostGap = Convert.ToInt32(postgap);

            if (_page.PostGap == 0)
                Int32.TryParse(content.Document.GetElementById("gapother").GetAttribute("value"), out _page.PostGap);

            List<string> keywordlist = new List<string>();
            // Each keyword element's text has its removal glyph stripped. Empty results are
            // skipped, and the rest are stored comma-joined.
            foreach (HtmlElement el in content.Document.GetElementById("keywordlist").Children)
            {
                string keyword = el.InnerText.Replace("✖", "");

                if (!(string.IsNullOrEmpty(keyword)))
                    keywordlist.Add(keyword);
            }

            _page.Keywords = String.Join(",", keywordlist.ToArray());

            // The ID list is cleared and rebuilt from the screen, so removed entries are dropped.
            _page.flickrUserIDs.Clear();
            foreach (HtmlElement el in content.Document.GetElementById("userlist").Children)
            {
                string flickruserid = el.InnerText.Replace("✖", "");

                if (!(string.IsNullOrEmpty(flickruserid)))
                    _page.flickrUserIDs.Add(flickruserid);
            }

            _page.UpdatePage(false);

            Globals.StartAutoSearchTasks();
            Globals.StartAutoFBPostingTasks();

            MessageBox.Show("Your settings have been saved.",
               "Settings Saved",
               MessageBoxButtons.OK,
               MessageBoxIcon.Information);
        }

        /// <summary>
        /// Loads the photo by ID, replaces its description and writes the record back.
        /// </summary>
        public void ChangePhotoDescription(int id, string value)
        {
            VPhoto pho = ViralDB.GetPhotoFromID(id);
            pho.photo.Description = value;
            ViralDB.UpdatePhoto(pho);
        }

        /// <summary>
        /// Same as ChangePhotoDescription, for the title.
        /// </summary>
        public void ChangePhotoTitle(int id, string value)
        {
            VPhoto pho = ViralDB.GetPhotoFromID(id);
            pho.photo.Title = value;
            ViralDB.UpdatePhoto(pho);
        }

        /// <summary>
        /// Opens a fixed website in the default browser.
        /// </summary>
        public void ShowValteVia()
        {
            Process.Start(@"http://valtevia.example");
        }

        /// <summary>
        /// The app ID and secret are prefilled when content_DocumentCompleted handles the
        /// "changefbappdetails" screen.
        /// </summary>
        public void ChangeApp()
        {
            content.Navigate(Globals.GetFilePath(@"main\changefbappdetails.htm"));

        }

        /// <summary>
        /// Has three outcomes. A known ID with an unchanged secret is only re-stamped and saved. A
        /// new ID or changed secret must pass FBImpl.IsAppValid, is saved, and then needs a
        /// successful page dialog. If that dialog fails after a successful insert, the new record
        /// is deleted and the stored authentications are reloaded.
        /// </summary>
        public void UpdateFBApp(string appid, string appsecret)
        {
            Authentication FBAuth = null;

            bool secretchanged = false;
            bool appidexists = false;

            // For a known ID, FBAuth is the object held in Globals.dictOAuth, so the secret
            // assignment below changes that entry at once, before any validation.
            if (!Globals.dictOAuth.TryGetValue(appid, out FBAuth))
            {
                FBAuth = new Authentication();
                FBAuth.FBAppID = appid;
            }
            else
            {
                appidexists = true;
            }

            if (FBAuth.FBAppSecret != appsecret)
            {
                secretchanged = true;
                FBAuth.FBAppSecret = appsecret;
            }

            //If Appid exists in database and appsecret has not changed
            //then just update the database and move on
            if (appidexists == true && secretchanged == false)
            {
                // Known ID, same secret: no validation and no page dialog; the record is refreshed
                // and the preferences screen reopens.
                FBAuth.CreateDate = DateTime.Now;
                FBAuth.IsActive = true;
                FBAuth.InsertIntoDB();
                Globals.lastFBAuth = FBAuth;
                FBAuth = null;
                content.Navigate(Globals.GetFilePath(@"main\preferences.htm"));
                MessageBox.Show("Your App ID and App Secret has been Updated",
                        "Updated.",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);

                return;
            }

            // Reached only with a new ID or a changed secret. Invalid details stop here, but the
            // secret has already been changed in memory.
            if ((appidexists == false || secretchanged == true) && FBImpl.IsAppValid(FBAuth.FBAppID, FBAuth.FBAppSecret) == false)
            {
                MessageBox.Show("Facebook App details was incorrect or couldn't be verified at this time.",
                  "Invalid Details.",
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Warning);
                return;
            }

            FBAuth.CreateDate = DateTime.Now;
            FBAuth.IsActive = true;

            // If the insert succeeds and the page dialog is then cancelled, the insert is undone
            // below.
            if (FBAuth.InsertIntoDB())
            {
                Globals.lastFBAuth = FBAuth;
                FBAuth = null;
                if (AddPage(this))
                {
                    content.Navigate(Globals.GetFilePath(@"main\preferences.htm"));
                    MessageBox.Show("Your App ID and App Secret has been Updated",
                        "Updated.",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
                else
                {
                    // The just-inserted record is deleted and the shared reference cleared. Stored
                    // authentications are then reloaded, and the application exits if that reload
                    // fails.
                    Globals.lastFBAuth.DeleteFromDB();
                    Globals.lastFBAuth = null;
                    MessageBox.Show("Your AppID and App Secret Not Updated",
                        "Not Updated.",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);

                    if (!MiscFunctions.LoadoAuths())
                    {
                        MessageBox.Show("Non-Persistent stage! Please restart your application.",
                        "Restart App.",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);

                        Application.Exit();
                    }
                }
                return;
            }

            // When the insert returned false, the page dialog still runs with this auth object,
            // but nothing is rolled back if it fails.
            Globals.lastFBAuth = FBAuth;
            bool ret = AddPage(this);
            FBAuth = null;
            if (ret)
            {
                content.Navigate(Globals.GetFilePath(@"main\preferences.htm"));
                MessageBox.Show("Your App ID and App Secret has been Updated",
                        "Updated.",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                return;
            }

            MessageBox.Show("Your AppID and App Secret Not Updated",
                        "Not Updated.",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Opens the given link with the shell's default handler.
        /// </summary>
        public void OpenBlog(string url)
        {
            Process.Start(url);
        }

        /// <summary>
        /// Opens Facebook's app registration guide.
        /// </summary>
        public void goDeveloper(string url)
        {

            Process.Start(@"https://developers.facebook.com/docs/apps/register");
        }

        /// <summary>
        /// Runs the action on the UI thread. From another thread it queues a call back to this
        /// method with BeginInvoke and returns without waiting; on the UI thread it runs the action
        /// at once.
        /// </summary>
        public void OpenWindows(Action code)
        {
            if (InvokeRequired)
                this.BeginInvoke(new Action<Action>(OpenWindows), new object[] { code });
            else
                code();
        }



        /// <summary>
        /// Text without "://" is read as a local file, such as "C:\pics\a.jpg"; anything else is
        /// downloaded. Downloads of fewer than 100 bytes count as failed. The bytes and the
        /// description, used as both description and caption, go into a new photo for the current
        /// page. It is opened in the settings dialog with Delete hidden, and the method returns
        /// true once that dialog closes, whatever its result.
        /// </summary>
        public bool PostbyURL(string url, string description)
        {
            bool retval = false;
            url = url.Trim();

            byte[] photoData = null;

            if (string.IsNullOrEmpty(description))
                description = "";

            try
            {
                Cursor = Cursors.WaitCursor;

                if (!url.Contains("://"))
                {
                    if (File.Exists(url))
                    {
                        photoData = File.ReadAllBytes(url);
                    }
                    else
                    {
                        ShowStatus("You have enter Wrong File Path or Photo couldn't be accessible from given path.", 0);
                        return retval;
                    }
                }
                else
                {
                    photoData = MiscFunctions.GetImageFromURL(url);
                    if (photoData == null || photoData.Length < 100)
                    {
                        ShowStatus("You have enter Wrong URL or Photo couldn't be downloadable.", 0);
                        return retval;
                    }
                }


                VPhoto photo = new VPhoto();
                photo.Url = url;
                photo.PhotoData = photoData;
                photo.photo = new Photo();
                photo.photo.Description = description;
                photo.caption = description;
                photo.PageID = _page.PageID;
                List<VPhoto> lst = new List<VPhoto>();
                lst.Add(photo);

                // The wait cursor is cleared before the modal dialog opens. The finally block
                // resets it again on the error and early-return paths.
                Cursor = Cursors.Default;
                frmPhotoSetting frmPst = new frmPhotoSetting(_page, lst, null, photo.Url);

                frmPst.btnDelete.Visible = false;

                frmPst.ShowDialog();
                retval = true;

            }
            catch
            {
                ShowStatus("Error occured while processing your request..", 0);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
            return retval;
        }

        public static string GetVideoIdFromURL(string fullpath)
        {
            string videoID = "";
            MessageBox.Show("Not Implemented");
            return videoID;
        }

        /// <summary>
        /// It will show the status message on browser for photo processing
        /// </summary>
        /// <param name="status"></param>
        /// <param name="photoid"></param>
        public void ShowStatus(string status, int photoid)
        {
            // Can be called from any thread. Off the UI thread it re-queues itself with
            // BeginInvoke and returns. On the UI thread it shows the message through the page's
            // ShowStatus script and, when photoid is positive, removes that row; 0 means message
            // only.
            if (InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() => ShowStatus(status, photoid)));
                return;
            }

            content.Document.InvokeScript("ShowStatus", new object[] { status });

            if (photoid > 0)
            {
                content.Document.InvokeScript("DelPhoto", new object[] { photoid });
            }
        }

        /// <summary>
        /// Sends a request and returns the response's Content-Length, disposing the response. Any
        /// exception gives 0, and a response without the header gives -1.
        /// </summary>
        static long GetContentLength(string _URL)
        {
            long ContentLength = 0;

            try
            {
                HttpWebRequest hwr = (HttpWebRequest)WebRequest.Create(_URL);

                using (WebResponse wr = hwr.GetResponse())
                {
                    ContentLength = wr.ContentLength;
                }
            }
            catch (Exception)
            {
            }

            return ContentLength;
        }

       
        #endregion

        #region "ERROR PAGE HANDLERS"

        /// <summary>
        /// Fills the error list for CurPageError. Each row shows the photo's URL as thumbnail, its
        /// reason (defaulting to a fixed text) and a link to its medium-size image. With no errors,
        /// one placeholder row says so and loses its thumbnail styling. The paging adjustment
        /// repeats ShowUnpostedPhotos' rules using the error counters.
        /// </summary>
        void ShowList()
        {
            List<VPhoto> photoslist = ViralDB.GetPhotos(true, false, false,
                                                        _page.PageID, CurPageError, ViralDB.ErrorPAGE_SIZE, lastID);

            StringBuilder sb = new StringBuilder();

            string list = Globals.GetScreenFileText(@"main\errorlisttable.html");
            if (photoslist != null && photoslist.Count > 0)
            {               
                foreach (VPhoto p in photoslist)
                {
                    MiscFunctions.SetUrl(p, _page);
                    if (string.IsNullOrEmpty(p.Reason))
                        p.Reason = "No description available.";
                    StringBuilder sbtemp = new StringBuilder(list);
                    sbtemp = sbtemp.Replace("[vidtitle]", WebUtility.HtmlEncode(p.photo.Title)).Replace("[vider]", WebUtility.HtmlEncode(p.Reason)).Replace("[vidthumbnail]", WebUtility.HtmlEncode(p.Url)).Replace("[vidid]", p.ID.ToString()).Replace("[vidurl]", WebUtility.HtmlEncode(p.photo.Medium640Url)).Replace("[imglink]", "<img src='../img/link.png' title='Click to visit this Page'  class=\"button link1 videolink1\" vidurl=\"" + WebUtility.HtmlEncode(p.photo.Medium640Url) + "\" />");
                    sb.Append(sbtemp);
                }
                photoslist = null;
            }
            else
            {
                StringBuilder sbtemp = new StringBuilder(list);
                sbtemp = sbtemp.Replace("[vidtitle]","")
                               .Replace("[vider]","No error were found")
                               .Replace("[imglink]","")
                               .Replace("[vidthumbnail]","")
                               .Replace("width:50px;height:50px;padding:1px;border:1px solid #021a40;cursor:pointer;cursor:hand;","");
                sb.Append(sbtemp);
            }
            content.Document.GetElementById("videolist").InnerHtml = sb.ToString();

            if (CurPageError == 1)
            {
                var doc = content.Document.DomDocument as mshtml.HTMLDocument;

                mshtml.IHTMLDOMNode ele = doc.getElementById("prevpage") as mshtml.IHTMLDOMNode;
                ele.parentNode.removeChild(ele);
            }
            if (CurPageError == TotalPageError)
            {
                var doc = content.Document.DomDocument as mshtml.HTMLDocument;

                mshtml.IHTMLDOMNode ele = doc.getElementById("nextpage") as mshtml.IHTMLDOMNode;
                ele.parentNode.removeChild(ele);
            }

            if (TotalPageError == 0)
            {
                var doc = content.Document.DomDocument as mshtml.HTMLDocument;

                mshtml.IHTMLDOMNode ele = doc.getElementById("paging") as mshtml.IHTMLDOMNode;
                ele.parentNode.removeChild(ele);
            }

            if (TotalPageError > 0)
            {
                content.Document.GetElementById("pagenum").InnerHtml = CurPageError.ToString();
                content.Document.GetElementById("pagecount").InnerHtml = TotalPageError.ToString();
            }
        }

        /// <summary>
        /// Stores the requested error page and computes TotalPageError by rounding up, as ShowPage
        /// does with ErrorPAGE_SIZE, then navigates. The rows are filled when the "errorlist"
        /// document completes.
        /// </summary>
        public void ShowErrorList(int curPage)
        {
            try
            {
                CurPageError = curPage;

                int nPhotoCount = ViralDB.GetErrorPhotoCount(_page.PageID);

                if (nPhotoCount % ViralDB.ErrorPAGE_SIZE > 0)
                    TotalPageError = nPhotoCount / ViralDB.ErrorPAGE_SIZE + 1;
                else
                    TotalPageError = nPhotoCount / ViralDB.ErrorPAGE_SIZE;

                content.Navigate(Globals.GetFilePath(@"main\errorlist.html"));
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Moves forward only while error pages remain.
        /// </summary>
        public void GoToNextPage1()
        {
            if (CurPageError < TotalPageError)
                ShowErrorList(CurPageError + 1);
        }

        /// <summary>
        /// Error page 1 is the lower bound.
        /// </summary>
        public void GoToPrevPage1()
        {
            if (CurPageError > 1)
                ShowErrorList(CurPageError - 1);
        }

        /// <summary>
        /// Asks only when the page has error rows. After confirmation it deletes them and calls the
        /// page's DelPhoto script with no ID.
        /// </summary>
        public void ClearList()
        {
            if (ViralDB.GetErrorPhotoCount(_page.PageID) > 0 
                && MessageBox.Show("Do you really want to clear list?",
                                    "Clear List",
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question) == DialogResult.Yes)
            {
                ViralDB.DeletePhotoError(_page.PageID);
                content.Document.InvokeScript("DelPhoto");
            }
        }
        #endregion

        /// <summary>
        /// Restores the saved state. A saved maximized state maximizes the window, a normal state
        /// applies the saved width and height, and any other value keeps the designer size.
        /// </summary>
        private void SetFormLastSize()
        {
            if (Properties.Settings.Default.MainState == (int)FormWindowState.Maximized)
            {
                WindowState = FormWindowState.Maximized;
            }
            else if (Properties.Settings.Default.MainState == (int)FormWindowState.Normal)
            {
                Width = Properties.Settings.Default.MainWidth;
                Height = Properties.Settings.Default.MainHeight;
            }
        }

        /// <summary>
        /// A minimized state is never stored, so the next start does not open minimized. Width and
        /// height are stored only in the normal state, so the restored size is the non-maximized
        /// one. Save writes the user settings to disk.
        /// </summary>
        private void setSize()
        {
            if (WindowState != FormWindowState.Minimized)
                Properties.Settings.Default.MainState = (int)WindowState;

            if (WindowState == FormWindowState.Normal)
            {
                Properties.Settings.Default.MainHeight = Height;
                Properties.Settings.Default.MainWidth = Width;
            }
            Properties.Settings.Default.Save();
        }
    }
}
