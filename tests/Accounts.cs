/*
 * Sets up the Facebook app record and signs in to Facebook and Twitter against the test web server
 * as a user would: fetch the login page, read the code it shows, and trade that code for tokens.
 * Each login is saved to the database and registered in Globals, so forms and posting code opened
 * afterwards find an active account.
 */
using ViralPicsDorronor;
using ViralPicsDorronor.FBJeetLib;
using Xunit;
using static ViralPics.Tests.TestEnv;

namespace ViralPics.Tests
{
    /// <summary>The stand-in's Facebook app and Twitter consumer, and logins made through them.</summary>
    public static class Accounts
    {
        public const string App = "100200300", Secret = "fbsecret123", TwKey = "twkey123", TwSecret = "twsecret456";

        public static AppDetails FacebookApp()
        {
            return new AppDetails { AppID = App, AppSecret = Secret, AppType = AppTypes.Facebook, CreateDate = System.DateTime.Now };
        }

        public static Authentication FacebookLogin()
        {
            // The short-lived token obtained with the code is swapped for a long-lived one, which
            // is stored as Success_Code.
            string token = FBImpl.GetAccessToken(App, Secret, CodeOnPage(FBImpl.GetLoginUrl(App)));
            var auth = new Authentication
            {
                FBAppID = App, FBAppSecret = Secret, FacebookAccessToken = token, Success_Code = FBImpl.GetLongLivedToken(App, Secret, token),
                FBAccountID = "5001", FBAccountName = "Pat Example", IsActive = true, CreateDate = System.DateTime.Now
            };
            auth.InsertIntoDB();
            // Keyed by app ID, so this replaces any earlier login for the same app.
            Globals.dictOAuth[App] = auth;
            return auth;
        }

        public static TwitOAuthInfo TwitterLogin()
        {
            var twit = new TwitImpl(TwKey, TwSecret);
            Assert.True(twit.Authorize());
            // The authorize URL uses the request token the server issued last, so this call must
            // follow Authorize.
            Assert.True(twit.AccessToken(CodeOnPage(Server.BaseUrl + "/oauth/authorize?oauth_token=" + Server.LastRequestToken)));
            var info = twit.GetTwithOAuth();
            info.InsertIntoDB();
            Globals.AddTwitOAuth(info);
            return info;
        }
    }
}
