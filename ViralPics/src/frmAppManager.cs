/*
 * Hosts a local HTML page for picking, adding or deleting stored apps, with page scripts calling
 * the public methods. After a page titled "appmanager" finishes loading, DocumentCompleted fills
 * the Apptype dropdown from the AppTypes names and the ExistsApp dropdown with app IDs from
 * Globals.dictApps that match appType. NextPage sets Globals.lastApp and closes with OK. Addnew
 * closes with Abort, and Delete removes an app and rebuilds the list. Changing the type fills the
 * list and then navigates to that type's page.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ViralPicsDorronor;
using ViralPicsDorronor.FBJeetLib;

namespace ViralPics
{
    [ComVisible(true)]
    public partial class frmAppManager : Form
    {
        /// <summary>
        /// Decides which stored apps are listed and which type option is preselected.
        /// </summary>
        public AppTypes appType;
        string SelectedApp;

        public frmAppManager()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Adds one option per AppTypes name, in enum order. It marks the option equal to appType
        /// when appType is Facebook or Twitter, and it also marks the first option whenever that
        /// option is not such a match.
        /// </summary>
        void PopulateTypes()
        {
            HtmlElement target = content.Document.GetElementById("Apptype");
            int c = 0;
            foreach (var x in Enum.GetNames(typeof(AppTypes)))
            {
                HtmlElement e = content.Document.CreateElement("option");
                e.SetAttribute("value", x);
                e.InnerHtml = x;
                target.AppendChild(e);
                if (appType == AppTypes.Facebook && x == appType.ToString())
                {
                    e.SetAttribute("selected", "True");
                }
                else if (appType == AppTypes.Twitter && x == appType.ToString())
                {
                    e.SetAttribute("selected", "True");
                }
                else if(c==0)
                {
                    e.SetAttribute("selected", "True");
                }
                c++;
            }
        }
        public frmAppManager(AppTypes AppType)
        {
            InitializeComponent();
            this.appType = AppType;
            // The page loads only after the form is shown; its DocumentCompleted then fills the
            // dropdowns for appType.
            if (content.Document == null)
                return;
            PopulateTypes();
            // Marks the option whose value equals the requested type.
            foreach (HtmlElement e in content.Document.GetElementById("Apptype").Children)
            {
                if (this.appType == AppType && e.GetAttribute("value") == AppType.ToString())
                {
                    e.SetAttribute("selected", "True");
                }            
            }
        }

        /// <summary>
        /// Only starts navigation; the dropdowns are filled later in DocumentCompleted.
        /// </summary>
        void frmAppManager_Load(object sender, EventArgs e)
        {
            this.Icon = Globals.Splash.Icon;
            content.ScriptErrorsSuppressed = true;
            content.Navigate(Globals.GetFilePath("FBAppDetails\\appmanager.htm"));
            content.ObjectForScripting = this;
        }

        /// <summary>
        /// Clears ExistsApp and adds one option for each app of the current type, using the AppID
        /// as both value and text.
        /// </summary>
        void PopulateList()
        {
            HtmlElement target = content.Document.GetElementById("ExistsApp");
            target.InnerHtml = "";

            if (appType == AppTypes.Facebook && Globals.dictApps != null)
            {
                foreach (var key in Globals.dictApps.Keys)
                {
                    if (Globals.dictApps[key].AppType == AppTypes.Facebook)
                    {
                        HtmlElement e = content.Document.CreateElement("option");
                        e.SetAttribute("value", Globals.dictApps[key].AppID);
                        e.InnerHtml = Globals.dictApps[key].AppID;
                        target.AppendChild(e);
                    }
                }
            }
            else if (appType == AppTypes.Twitter && Globals.dictApps != null)
            {
                foreach (var key in Globals.dictApps.Keys)
                {
                    if (Globals.dictApps[key].AppType == AppTypes.Twitter)
                    {
                        HtmlElement e = content.Document.CreateElement("option");
                        e.SetAttribute("value", Globals.dictApps[key].AppID);
                        e.InnerHtml = Globals.dictApps[key].AppID;
                        target.AppendChild(e);
                    }
                }
            }
            // An empty select value means no app matched, so a selected "None" placeholder is
            // added. NextPage and Delete treat that placeholder as no selection.
            if (string.IsNullOrEmpty(target.GetAttribute("value")?.Trim()))
            {
                HtmlElement e = content.Document.CreateElement("option");
                e.SetAttribute("value", "None");
                e.InnerHtml = "None";
                e.SetAttribute("selected", "True");
                target.AppendChild(e);
            }
        }
        public void NextPage()
        {
            string val = content.Document.GetElementById("ExistsApp").GetAttribute("value")?.Trim();
            if (val == null || val == "None")
            {
                MessageBox.Show("You can not proceed without valid App details. Please Add " + appType.ToString() + " App Details first.", "None", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            SelectedApp = val;
            // The selected value is an AppID, which is also the key into Globals.dictApps.
            Globals.lastApp = Globals.dictApps[SelectedApp];
            DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }
        public void Addnew()
        {
            // Abort, not Cancel, tells the caller that the user asked to add a new app rather than
            // dismissing the dialog.
            DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.Close();
        }
        public void Delete()
        {
            string appid = content.Document.GetElementById("ExistsApp").GetAttribute("value")?.Trim();
            if (appid == null || appid == "None")
            {
                MessageBox.Show("Nothing available to Delete.", "None", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            var ans = MessageBox.Show("Do you really want to Delete App ID: " + appid, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (ans == DialogResult.No)
                return;

            AppDetails app = Globals.dictApps[appid];

            // Facebook apps and all other types use different database cleanup calls before the
            // app row itself is removed.
            if (app.AppType == AppTypes.Facebook)
                ViralDB.DeleteAPIANDPageAppID(appid);
            else
                ViralDB.DeleteAPIANDPageAppIDTwit(appid);

            ViralDB.DeleteApp(appid, app.AppType);
            MiscFunctions.LoadoAuths();
            // Rebuilds the dropdown from Globals.dictApps after LoadoAuths has run.
            PopulateList();
            MessageBox.Show("App ID deleted successfully.", "Success", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

        }
        public void ApptypeSelectedIndexChanged()
        {
            string val = content.Document.GetElementById("Apptype").GetAttribute("value")?.Trim();
            if (val != null)
            {
                // The value comes from an option built by PopulateTypes, so it parses as an
                // AppTypes name.
                appType = (AppTypes)Enum.Parse(typeof(AppTypes), val);
                // Navigating afterwards replaces the document. The list is filled again only if
                // the new page's title is "appmanager".
                PopulateList();
                if (appType == AppTypes.Facebook)
                {
                    content.Navigate(Globals.GetFilePath("FBAppDetails\\appmanager.htm"));
                }
                else if (appType == AppTypes.Twitter)
                {
                    content.Navigate(Globals.GetFilePath("FBAppDetails\\appmanager_tw.htm"));
                }
            }
        }

        private void content_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Pages with any other title are left unfilled.
            if (content.DocumentTitle == "appmanager")
            {
                PopulateTypes();
                PopulateList();
            }
        }

        private void frmAppManager_QueryAccessibilityHelp(object sender, QueryAccessibilityHelpEventArgs e)
        {

        }
    }
}
