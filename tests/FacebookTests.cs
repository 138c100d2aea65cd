/*
 * Drives the Facebook setup dialogs through Ui.Run: saving and checking an app, logging in and
 * adding pages, and renewing an expired page token or falling back to a login. LogIn supplies the
 * answers a user would give the AddPage form, and the asserts then read back the database and
 * Globals.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ViralPicsDorronor;
using ViralPicsDorronor.FBJeetLib;
using Xunit;
using static ViralPics.Tests.Accounts;
using static ViralPics.Tests.TestEnv;

namespace ViralPics.Tests
{
    public class FacebookTests
    {
        /// <summary>Answers AddPage as a user: the code from the login page, then ticks the pages.</summary>
        static Func<Form, bool> LogIn(string app, int pagesToTick, Action<Form> seen = null)
        {
            // Ui.Run calls the handler on each timer tick for every new form; returning false
            // keeps AddPage in play for the next tick, so the code step and the page step happen
            // on separate ticks.
            return form =>
            {
                if (form.GetType().Name != "AddPage")
                    return false;
                seen?.Invoke(form);
                var code = Ui.Find<TextBox>(form, "txtCode");
                var pages = Ui.Find<CheckedListBox>(form, "lstPages");
                // An empty code box means the login step; once the code is submitted the page list
                // fills, and the second branch ticks the first pagesToTick pages, which must not
                // exceed the listed count or SetItemChecked throws and Ui.Run reports the failure.
                if (code.Text == "")
                {
                    code.Text = CodeOnPage(FBImpl.GetLoginUrl(app));
                    Ui.Click(form, "btnSubmit");
                }
                else if (pages.Items.Count > 0 && pages.CheckedItems.Count == 0)
                {
                    for (int i = 0; i < pagesToTick; i++)
                        pages.SetItemChecked(i, true);
                    Ui.Click(form, "btnAddPages");
                    return true;
                }
                return false;
            };
        }

        [Fact]
        public void SaveFBApp_RefusesAWrongSecretAndSavesTheRightOne()
        {
            using (var form = new FBAppDetails(AppTypes.Facebook))
            {
                Globals.lastApp = null;
                Ui.Run(() => form.SaveFBApp(App, "wrong"));
                Assert.StartsWith("Provided FB App ID or FB Secret is not valid.", Ui.Messages.Single());
                Assert.Null(Globals.lastApp);

                Ui.Run(() => form.SaveFBApp(App, Secret));
                Assert.Equal(App, Globals.lastApp.AppID);
                Assert.True(AppDetails.IsExistsinDB(App, AppTypes.Facebook));
            }
        }

        [Fact]
        public void AppManager_OpenedForATypeShowsThatType()
        {
            using (var form = new frmAppManager(AppTypes.Twitter))
                Assert.Equal(AppTypes.Twitter, form.appType);
        }

        [Fact]
        public void AddPage_LogsInAndSavesTheTickedPages()
        {
            Globals.lastApp = FacebookApp();
            Globals.lastFBAuth = null;
            // Deleting both pages first means the asserts below can only pass on pages saved by
            // this run.
            ViralDB.DeletePage("7001");
            ViralDB.DeletePage("7002");
            bool added = false;

            using (var main = new frmMain())
                Ui.Run(() => added = main.AddPage(main), LogIn(App, 2));

            Assert.True(added);
            var pages = ViralDB.GetAllPagesFromDB();
            Assert.All(new[] { "7001", "7002" }, id => Assert.Equal(App, pages[id].Client_ID));
            Assert.Equal("City Lights", Globals.dictPages["7002"].FBScreenName);
            Assert.True(System.IO.Directory.Exists(pages["7001"].GetPageFolderPath()));
            Assert.True(FBImpl.IsTokenValid(ViralDB.GetOAuth()[App].Success_Code));
        }

        [Fact]
        public void PopulateOAuth_RenewsAnInvalidTokenOrAsksForALogin()
        {
            var auth = FacebookLogin();
            Globals.dictApps = new System.Collections.Generic.Dictionary<string, AppDetails> { { App, FacebookApp() } };
            // This is the same object FacebookLogin put in Globals.dictOAuth, so changing it
            // invalidates the login's token without a save.
            auth.Success_Code = "expired";
            bool loginAsked = false;

            using (var main = new frmMain())
            {
                // The assignment yields true, so any form at all sets loginAsked; its staying
                // false shows the renewal went through without opening a login.
                Ui.Run(() => main.PopulateOAuth("7001"), f => loginAsked = true);
                Assert.False(loginAsked);
                Assert.True(FBImpl.IsTokenValid(ViralDB.GetOAuth()[App].Success_Code));

                auth.Success_Code = "expired";
                auth.FacebookAccessToken = "revoked";
                // With the access token revoked as well, the test expects AddPage to open; the
                // handler records that and closes it at once, and the authorization failure
                // message follows.
                Ui.Run(() => main.PopulateOAuth("7001"), f => { loginAsked = f.GetType().Name == "AddPage"; f.Close(); return true; });
            }
            Assert.True(loginAsked);
            Assert.StartsWith("Authorization failed with FB App ID: " + App, Ui.Messages.Single());
        }

        [Fact]
        public void UpdateFBApp_SavesANewValidAppAndLogsInThroughIt_AndRefusesAWrongSecret()
        {
            Globals.dictOAuth.Clear();
            using (var main = new frmMain())
            {
                // A failing Assert inside the handler throws on the timer tick; Ui.Run keeps that
                // exception, cancels modal forms and rethrows it after the action returns.
                Ui.Run(() => main.UpdateFBApp(App, "wrong"), f => { Assert.True(false, "no login expected"); return true; });
                Assert.Equal(new[] { "Facebook App details was incorrect or couldn't be verified at this time." }, Ui.Messages);

                int logins = 0;
                // logins counts the ticks on which AddPage was seen, so any value above zero shows
                // the update went through a login.
                Ui.Run(() => main.UpdateFBApp(App, Secret), LogIn(App, 1, f => logins++));
                Assert.True(logins > 0);
                Assert.Equal("Your App ID and App Secret has been Updated", Ui.Messages.Single());
            }
            Assert.Equal(App, Globals.lastFBAuth.FBAppID);
            Assert.Equal("5001", ViralDB.GetOAuth()[App].FBAccountID);
        }
    }
}
