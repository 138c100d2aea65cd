/*
 * Runs the Twitter account flow through the UI helper. Each test sets Globals.lastApp to the app
 * whose key the flow should use, calls frmMain code, and answers or closes the forms it opens from
 * a callback. The assertions then read the shown messages, the stored OAuth rows and the page
 * records.
 */
using System;
using System.Windows.Forms;
using ViralPicsDorronor;
using ViralPicsDorronor.FBJeetLib;
using Xunit;
using static ViralPics.Tests.Accounts;
using static ViralPics.Tests.TestEnv;

namespace ViralPics.Tests
{
    public class TwitterTests
    {
        /// <summary>
        /// Builds a Twitter app from the given consumer key and the shared test secret, so a test
        /// can use either a known or an unknown key.
        /// </summary>
        static AppDetails TwitterApp(string key)
        {
            return new AppDetails { AppID = key, AppSecret = TwSecret, AppType = AppTypes.Twitter };
        }

        [Fact]
        public void AddTwitter_RefusesAShortPinAndSavesTheAccountAndItsPageForTheRightOne()
        {
            Globals.lastApp = TwitterApp(TwKey);
            // Removes any OAuth row left over for user 9001, so the IsExistsinDB check below only
            // passes if this run stored it.
            ViralDB.DeleteTwitOAuth("9001");
            bool added = false;

            // The callback keeps state across calls. While the PIN box is empty, it submits a
            // two-character PIN. Once that PIN is refused and one message is shown, it submits the
            // real code and returns true.
            Ui.Run(() => added = frmMain.AddTwitter(null), form =>
            {
                var pin = Ui.Find<TextBox>(form, "txtPin");
                if (pin.Text == "")
                {
                    pin.Text = "12";
                    Ui.Click(form, "btnSubmit");
                }
                else if (pin.Text == "12" && Ui.Messages.Count == 1)
                {
                    // The valid code is read from the test server's authorize page for the request
                    // token the flow just obtained.
                    pin.Text = CodeOnPage(Server.BaseUrl + "/oauth/authorize?oauth_token=" + Server.LastRequestToken);
                    Ui.Click(form, "btnSubmit");
                    return true;
                }
                return false;
            });

            Assert.True(added);
            Assert.Equal("Please Enter Valid PIN for Twitter.", Ui.Messages[0]);
            Assert.Equal("Your Twitter Account: viralpics_demo Added successully.", Ui.Messages[1]);
            Assert.True(TwitOAuthInfo.IsExistsinDB("9001"));
            var page = ViralDB.GetAllPagesFromDB()["9001"];
            Assert.Equal(AppTypes.Twitter, page.appType);
            Assert.Equal("viralpics_demo", Globals.dictPages["9001"].FBScreenName);
            Assert.True(System.IO.Directory.Exists(page.GetPageFolderPath()));
        }

        [Fact]
        public void AddTwitter_WithAnUnknownConsumerKeyEndsWithCancel()
        {
            Globals.lastApp = TwitterApp("unknownkey");
            // Starts as true, so the assertion only passes if AddTwitter really returned false.
            bool added = true;

            Ui.Run(() => added = frmMain.AddTwitter(null));

            Assert.False(added);
        }

        [Fact]
        public void PopulateTwitOAuth_LeavesValidCredentialsAndAsksAgainForRevokedOnes()
        {
            var valid = TwitterLogin();
            var revoked = new TwitOAuthInfo { ConsumerKey = TwKey, ConsumerSecret = TwSecret, AccessToken = "revoked", AccessSecret = "x", UserID = "8888", IsActive = true, CreateDate = DateTime.Now };
            revoked.InsertIntoDB();
            string asked = null;

            using (var main = new frmMain())
            {
                // This callback runs only if a form appears, so asked staying null shows that
                // valid credentials open no dialog.
                Ui.Run(() => main.PopulateTwitOAuth(valid.UserID), f => { asked = "valid"; return true; });
                Assert.Null(asked);

                Ui.Run(() => main.PopulateTwitOAuth("8888"), f => { asked = f.Name + " " + Globals.lastApp.AppID; f.Close(); return true; });
            }
            Assert.Equal("AddTwitter " + TwKey, asked);
            Assert.StartsWith("Authorization failed with Twitter UserID : 8888", Ui.Messages[0]);
            ViralDB.DeleteTwitOAuth("8888");

            asked = null;
            using (var main = new frmMain())
                Ui.Run(() => main.PopulateTwitOAuth("7777"), f => { asked = f.Name + " " + Globals.lastApp.AppID; f.Close(); return true; });
            Assert.Equal("AddTwitter " + TwKey, asked);
        }
    }
}
