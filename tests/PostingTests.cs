/*
 * Posts photos to Facebook and Twitter pages through the main window, the photo dialog and the
 * automatic posting tasks, then checks what the test web server kept. Photos come from the shipped
 * catalog via SavePhoto and pages are saved with SavedPage; the server writes each post's image
 * and text under Dir/posted, where Kept finds them by posted ID. PostFromList and WaitFor poll the
 * database until a photo is posted or marked as failed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ViralPicsDorronor;
using ViralPicsDorronor.FBJeetLib;
using Xunit;
using static ViralPics.Tests.Accounts;
using static ViralPics.Tests.TestEnv;

namespace ViralPics.Tests
{
    public class PostingTests
    {
        public static string Png(int n)
        {
            return Path.Combine(Here, "catalog", "blank" + n + ".png");
        }

        /// <summary>
        /// set runs before UpdatePage, so the page is stored with its changes and added to Globals
        /// in that state.
        /// </summary>
        public static Page SavedPage(string id, AppTypes type, string client, Action<Page> set = null)
        {
            var page = new Page { PageID = id, FBScreenName = id, Keywords = "lake", appType = type, Client_ID = client, PostPhotoDesc = true };
            set?.Invoke(page);
            Assert.True(page.UpdatePage(false));
            Globals.AddPage(page);
            return page;
        }

        /// <summary>Saves the photo of the shipped catalog whose image is blank{n}.png, as a search would.</summary>
        static VPhoto SavePhoto(Page page, int n, bool queued = true, string description = "A quiet lake")
        {
            // Points the Flickr search at the shipped catalog for this call, replacing any catalog
            // a Catalog call set; Single throws unless exactly one entry has the ID built from n.
            Environment.SetEnvironmentVariable("VIRALPICS_FLICKR_CATALOG", Path.Combine(Here, "catalog", "catalog.tsv"));
            var photo = new FlickrNet.Flickr("", "").PhotosSearch(new FlickrNet.PhotoSearchOptions { PerPage = 500 }).Single(p => p.PhotoId == "520000000" + n);
            photo.Description = description;
            ViralDB.SavePhoto(photo, page.PageID, queued);
            // The highest ID is the row SavePhoto just inserted, which holds while tests run one
            // at a time.
            return ViralDB.GetPhotoFromID(Convert.ToInt32(DBManager.ExecuteScalar("SELECT MAX(ID) FROM Photos")));
        }

        /// <summary>Opens the page in the main window with its photos listed, and posts one.</summary>
        static void PostFromList(Page page, VPhoto photo)
        {
            using (var main = new frmMain())
            {
                main.ShowPage(page.PageID, 1);
                var listed = ViralDB.GetUnpostedPhotos(page.PageID, 1, 20, 0);
                listed.ForEach(p => MiscFunctions.SetUrl(p, page));
                // The form's private lstPhotos is set by reflection to these photos, with URLs
                // filled in by SetUrl for this page, before PostPhoto is called.
                typeof(frmMain).GetField("lstPhotos", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(main, listed);
                main.PostPhoto(photo.ID);
                // Waiting for either Posted or IsError lets the success tests and the
                // refused-token test share this helper; WaitFor fails the test after 20 seconds.
                WaitFor(() => ViralDB.GetPhotoFromID(photo.ID).Posted || ViralDB.GetPhotoFromID(photo.ID).IsError);
            }
        }

        /// <summary>
        /// Kept files live in the folder TestEnv gave the server, split by network and page, as in
        /// facebook/7001.
        /// </summary>
        static string Kept(string folder, string id)
        {
            return Path.Combine(Dir, "posted", folder, id);
        }

        [Fact]
        public void PostPhoto_PostsToTheFacebookPageWithTheDescriptionAndNote()
        {
            FacebookLogin();
            var page = SavedPage("7001", AppTypes.Facebook, App, p => p.Note = "Follow us");
            var photo = SavePhoto(page, 1, queued: false);

            PostFromList(page, photo);

            var posted = ViralDB.GetPhotoFromID(photo.ID);
            Assert.True(posted.Posted);
            Assert.Equal(File.ReadAllBytes(Png(1)), File.ReadAllBytes(Kept("facebook/7001", posted.PostedID + ".jpg")));
            // The caption is the description, a blank line, then the page note.
            Assert.Equal("A quiet lake\r\n\r\nFollow us", File.ReadAllText(Kept("facebook/7001", posted.PostedID + ".txt")));
        }

        [Fact]
        public void PostPhoto_TweetsThePhotoWithItsText()
        {
            var account = TwitterLogin();
            var page = SavedPage(account.UserID, AppTypes.Twitter, account.UserID);
            var photo = SavePhoto(page, 2, queued: false, description: "Sun & sea! 100% ☀ (really)");

            PostFromList(page, photo);

            var posted = ViralDB.GetPhotoFromID(photo.ID);
            Assert.True(posted.Posted);
            // The ampersand, percent sign, sun symbol and brackets must reach the kept text
            // unchanged.
            Assert.Equal("Sun & sea! 100% ☀ (really)", File.ReadAllText(Kept("twitter/" + account.UserID, posted.PostedID + ".txt")));
        }

        [Fact]
        public void PostPhoto_WithARefusedTokenListsTheErrorAndMarksThePage()
        {
            // No login is made here; the page's own token is one the server refuses.
            var page = SavedPage("7001", AppTypes.Facebook, App, p => p.access_token = "refused");
            var photo = SavePhoto(page, 1, queued: false);

            PostFromList(page, photo);

            var error = ViralDB.GetPhotos(true, false, false, page.PageID, 1, 40, 0).Single(p => p.ID == photo.ID);
            Assert.Equal("Invalid OAuth access token.", error.Reason);
            // Besides the photo's error reason, the page itself is saved with FacebookError set.
            Assert.True(ViralDB.GetAllPagesFromDB()["7001"].FacebookError);
        }

        [Fact]
        public void AutoPosting_PostsOneQueuedPhotoOfADuePage_ButNonePastTheDailyCount()
        {
            FacebookLogin();
            // This page fell due a minute ago, has a 30-minute gap, and gets two queued photos.
            var page = SavedPage("7002", AppTypes.Facebook, App, p => { p.AutoUpdate = true; p.NextUpdateOn = DateTime.Now.AddMinutes(-1); p.PostGap = 30; });
            var first = SavePhoto(page, 2);
            var second = SavePhoto(page, 3);
            // The second page allows one post a day and already has one posted now, so its queued
            // photo must stay unposted.
            var full = SavedPage(NewID("p"), AppTypes.Facebook, App, p => { p.AutoUpdate = true; p.NextUpdateOn = DateTime.Now.AddMinutes(-1); p.MaxPostCountDaily = 1; });
            var today = SavePhoto(full, 1);
            today.Posted = true;
            today.PostedOn = DateTime.Now;
            ViralDB.UpdatePhoto(today);
            var waiting = SavePhoto(full, 1);

            Globals.StartAutoFBPostingTasks();
            // NextUpdateOn moving into the future shows the task has handled page 7002.
            WaitFor(() => ViralDB.GetAllPagesFromDB()["7002"].NextUpdateOn > DateTime.Now);

            Assert.Equal(File.ReadAllBytes(Png(2)), File.ReadAllBytes(Kept("facebook/7002", ViralDB.GetPhotoFromID(first.ID).PostedID + ".jpg")));
            // Only one queued photo is posted per due run; the second one waits.
            Assert.False(ViralDB.GetPhotoFromID(second.ID).Posted);
            Assert.False(ViralDB.GetPhotoFromID(waiting.ID).Posted);
            // The next run is now plus PostGap, 30 minutes, with a minute's slack either side for
            // test timing.
            Assert.InRange(ViralDB.GetAllPagesFromDB()["7002"].NextUpdateOn, DateTime.Now.AddMinutes(29), DateTime.Now.AddMinutes(31));
        }

        [Fact]
        public void PostbyURL_PostsThePhotoFromThePhotoDialogWithAQuoteDrawnOnIt()
        {
            FacebookLogin();
            var page = SavedPage("7001", AppTypes.Facebook, App, p => p.arrQuotes = new List<string> { "Carpe diem" });
            bool shown = false;

            using (var main = new frmMain())
            {
                main.ShowPage("7001", 1);
                // The handler clicks btnPost on the first form shown, posting the file URL with
                // the caption.
                Ui.Run(() => shown = main.PostbyURL(new Uri(Png(4)).AbsoluteUri, "From the web"), f => { Ui.Click(f, "btnPost"); return true; });
            }

            Assert.True(shown);
            // The posted ID is not returned here, so the newest text file in the page's folder is
            // taken as this post, with its image beside it.
            string caption = new DirectoryInfo(Kept("facebook", "7001")).GetFiles("*.txt").OrderBy(f => f.LastWriteTimeUtc).Last().FullName;
            Assert.Equal("From the web", File.ReadAllText(caption));
            byte[] image = File.ReadAllBytes(Path.ChangeExtension(caption, ".jpg"));
            // The image must differ from the source because the quote is drawn on it, yet still
            // decode at 320 by 240.
            Assert.NotEqual(File.ReadAllBytes(Png(4)), image);
            using (var drawn = Image.FromStream(new MemoryStream(image)))
                Assert.Equal(new Size(320, 240), drawn.Size);
        }

        [Fact]
        public void PhotoSetting_QuotesAndTheirLookAreSavedWithThePage()
        {
            var page = NewPage();
            // The dialog edits a deep copy; only phSettings and arrQuotes are copied back to the
            // page and saved.
            using (var form = new frmPhotoSetting(page.DeepClone()))
            {
                DialogResult result = DialogResult.None;
                Ui.Run(() => result = form.ShowDialog(), f =>
                {
                    // Each line of the box becomes one quote, so two lines give two.
                    Ui.Find<TextBox>(f, "txtQuotes").Text = "Stay curious\r\nLook up";
                    Ui.Find<ComboBox>(f, "cmbPosition").SelectedIndex = 0;
                    Ui.Click(f, "btnOK");
                    return true;
                });
                Assert.Equal(DialogResult.OK, result);
                page.phSettings = form.GetPage().phSettings;
                page.arrQuotes = form.GetPage().arrQuotes;
            }
            page.UpdatePage(false);

            var saved = ViralDB.GetAllPagesFromDB()[page.PageID];
            Assert.Equal(new[] { "Stay curious", "Look up" }, saved.arrQuotes);
            Assert.Equal(0, saved.phSettings.Position);
        }

        [Fact]
        public void BulkImport_QueuesTheFilesAndAutoPostingPostsTheFirst()
        {
            var account = TwitterLogin();
            var page = SavedPage(account.UserID, AppTypes.Twitter, account.UserID, p => { p.AutoUpdate = true; p.NextUpdateOn = DateTime.Now.AddMinutes(-1); });

            using (var main = new frmMain())
            {
                main.ShowPage(page.PageID, 1);
                // The import form is given two file paths and btnImport is clicked; both files are
                // queued for the page.
                Ui.Run(main.BulkImport, f =>
                {
                    Ui.Find<ListBox>(f, "lstFiles").Items.AddRange(new object[] { Png(5), Png(6) });
                    Ui.Click(f, "btnImport");
                    return true;
                });
            }

            var queued = ViralDB.GetUnpostedQueuedPhotos(page.PageID, 1, 20, 0);
            // Titles come from the file names without extension, and each LargeUrl is a file URL
            // to an existing copy.
            Assert.Equal(new[] { "blank5", "blank6" }, queued.Select(p => p.photo.Title));
            Assert.All(queued, p => Assert.True(File.Exists(new Uri(p.photo.LargeUrl).LocalPath)));
            Assert.Equal("2 photos imported to the Queue.", Ui.Messages.Single());

            // The Twitter page fell due a minute ago, so automatic posting takes the first queued
            // photo, blank5.
            Globals.StartAutoFBPostingTasks();
            WaitFor(() => ViralDB.GetPhotoFromID(queued[0].ID).Posted);

            var posted = ViralDB.GetPhotoFromID(queued[0].ID);
            Assert.Equal(File.ReadAllBytes(Png(5)), File.ReadAllBytes(Kept("twitter/" + account.UserID, posted.PostedID + ".jpg")));
        }
    }
}
