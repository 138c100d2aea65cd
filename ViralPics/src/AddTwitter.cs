/*
 * Links a Twitter account to the program through a PIN-based authorization flow. When the dialog
 * is shown it builds a TwitImpl from the credentials in Globals.lastApp and calls Authorize,
 * closing with Cancel if that fails. Submitting the PIN exchanges it for an access token, asks
 * before overwriting a known account, verifies the credentials, stores the account and registers
 * it in Globals, then creates and saves a Page record with default posting settings.
 * Globals.lastApp must be set before the dialog is shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ViralPicsDorronor;
using ViralPicsDorronor.FBJeetLib;

namespace ViralPics
{
    partial class AddTwitter : Form
    {
        /// <summary>
        /// Created in the Shown handler and used by the Submit handler, so Submit depends on Shown
        /// having run.
        /// </summary>
        TwitImpl twit;
        public AddTwitter()
        {
            InitializeComponent();
            // Shows the first image of imgList, keyed "twitter.png" in the designer.
            pictureBox1.Image = imgList.Images[0];
        }

        void AddTwitter_Shown(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            // Reads Globals.lastApp, so the caller must set it before showing this dialog.
            twit = new TwitImpl(
                Globals.lastApp.AppID,
                Globals.lastApp.AppSecret
                );

            // The wait cursor covers only this call, which runs on the UI thread.
            bool result = twit.Authorize();
            this.Cursor = Cursors.Default;

            // On failure the dialog closes with Cancel before a PIN can be entered.
            if (!result)
            {
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.Close();
            }
        }

        private void btnSubmit_Click(object sender, EventArgs e)
        {
            // Rejects empty text or fewer than 4 characters: "123" fails and "1234" passes. The
            // length is measured before trimming, so spaces count.
            if (string.IsNullOrEmpty(txtPin.Text) || txtPin.Text.Length < 4)
            {
                MessageBox.Show("Please Enter Valid PIN for Twitter.", "Invalid Pin", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                txtPin.Focus();
                return;
            }
            // If no access token is obtained, nothing is shown and the dialog stays open.
            if (twit.AccessToken(txtPin.Text.Trim()))
            {
                TwitOAuthInfo oAuth = twit.GetTwithOAuth();
                // Answering No closes with OK and changes nothing. Answering Yes continues and
                // stores the account again.
                if (TwitOAuthInfo.IsExistsinDB(oAuth.UserID))
                {
                    var ans = MessageBox.Show("This twitter account already exists. Do you still want to update the existing?", "Already Exists", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                    if (ans == DialogResult.No)
                    {
                        this.DialogResult = DialogResult.OK;
                        this.Close();
                        return;
                    }
                }

                // The account is stored and registered in Globals only once its credentials are
                // verified. If verification fails, the method returns and the dialog stays open.
                if (TwitImpl.Verify_Credentials(oAuth))
                {
                    MessageBox.Show("Your Twitter Account: " + oAuth.ScreenName + " Added successully.", "Success", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    MessageBox.Show("Problem occured while adding your twitter account. You may try again later.", "Failure", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                oAuth.InsertIntoDB();
                Globals.lastTwitAuth = oAuth;

                Globals.AddTwitOAuth(oAuth);

                Page twitPage = new Page();
                twitPage.PageID = oAuth.UserID;
                twitPage.FBScreenName = oAuth.ScreenName;
                twitPage.PostGap = 45;
                twitPage.AutoUpdate = false;
                twitPage.MaxPostCountDaily = 15;
                twitPage.IsPrivate = false;
                twitPage.Createdate = DateTime.Now;
                twitPage.IsActive = true;
                twitPage.Note = "";
                twitPage.NextSearchOn = DateTime.Now;
                twitPage.Client_ID = oAuth.UserID;
                twitPage.access_token = oAuth.AccessToken;
                twitPage.appType = AppTypes.Twitter;

                // If the page cannot be saved, the dialog closes with Cancel, although the account
                // itself has already been stored and registered.
                if (twitPage.UpdatePage(false))
                {
                    MiscFunctions.CreatePageFolders(twitPage);
                    Globals.AddPage(twitPage);                    
                    DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    DialogResult = DialogResult.Cancel;
                    this.Close();
                }
            }
        }

        private void AddTwitter_Load(object sender, EventArgs e)
        {
            this.Icon = Globals.Splash.Icon;
        }
    }
}
