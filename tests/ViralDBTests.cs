/*
 * Checks the database layer by saving pages and photos through ViralDB and changing their state:
 * queued, hidden, posted, failed or backdated. The tests then read the rows back through the paged
 * queries to see which list each row lands in. They also confirm that the deletes remove what
 * belongs to a page. Pages and photo IDs come fresh from TestEnv helpers, so tests do not share
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FlickrNet;
using ViralPicsDorronor;
using ViralPicsDorronor.FBJeetLib;
using Xunit;
using static ViralPics.Tests.TestEnv;

namespace ViralPics.Tests
{
    public class ViralDBTests
    {
        /// <summary>
        /// Saves count photos with fresh IDs and returns the page's unposted IDs in query order.
        /// The single 100-row read means a count above 100 would return only part of them.
        /// </summary>
        static List<int> SavePhotos(Page page, int count)
        {
            for (int i = 0; i < count; i++)
                ViralDB.SavePhoto(new Photo { PhotoId = NewID("9"), Title = "t" + i, Description = "d" }, page.PageID, false);
            return ViralDB.GetUnpostedPhotos(page.PageID, 1, 100, 0).Select(p => p.ID).ToList();
        }

        [Fact]
        public void UpdatePage_SavesThePageWholeAndReadsItBack()
        {
            var page = NewPage("a,b");
            page.SearchText = "text";
            page.LicenseList = "4,9";
            page.SortOrder = "InterestingnessDescending";
            page.PostGap = 30;
            page.MaxPostCountDaily = 5;
            page.AutoUpdate = page.AutoQueued = page.Disqualify = page.IsPrivate = true;
            page.Client_ID = "app1";
            page.flickrUserIDs.AddRange(new[] { "ann", "bob" });
            page.arrQuotes = new List<string> { "Carpe diem" };
            page.phSettings.Position = 0;
            page.appType = AppTypes.Twitter;
            page.UpdatePage(false);

            var saved = ViralDB.GetAllPagesFromDB()[page.PageID];

            Assert.Equal(new object[] { "a,b", "text", "4,9", "InterestingnessDescending", 30, 5, true, true, true, true, "app1", AppTypes.Twitter },
                new object[] { saved.Keywords, saved.SearchText, saved.LicenseList, saved.SortOrder, saved.PostGap, saved.MaxPostCountDaily, saved.AutoUpdate, saved.AutoQueued, saved.Disqualify, saved.IsPrivate, saved.Client_ID, saved.appType });
            Assert.Equal(new[] { "ann", "bob" }, saved.flickrUserIDs);
            Assert.Equal(new[] { "Carpe diem" }, saved.arrQuotes);
            Assert.Equal(0, saved.phSettings.Position);
            page.DeletePage();
        }

        [Fact]
        public void UnpostedAndQueuedPhotos_ArePagedAndKeptApart()
        {
            var page = NewPage();
            var ids = SavePhotos(page, 25);

            var first = ViralDB.GetUnpostedPhotos(page.PageID, 1, 20, 0);
            // Page two is fetched with page one's last ID as the cursor. With 25 photos at 20 per
            // page, page two holds the last 5.
            var second = ViralDB.GetUnpostedPhotos(page.PageID, 2, 20, first.Last().ID);
            Assert.Equal(ids.Take(20), first.Select(p => p.ID));
            Assert.Equal(ids.Skip(20), second.Select(p => p.ID));

            ViralDB.QueuePhoto(ids[3]);
            ViralDB.QueuePhoto(ids[1]);
            // Queued photos leave the unposted count, so 25 saved minus 2 queued gives 23.
            Assert.Equal(23, ViralDB.GetUnpostedPhotoCount(page.PageID));
            // The queued list follows queue order (ids[3] before ids[1]) rather than ID order, and
            // the scheduler takes its head.
            Assert.Equal(new[] { ids[3], ids[1] }, ViralDB.GetUnpostedQueuedPhotos(page.PageID, 1, 20, 0).Select(p => p.ID));
            Assert.Equal(ids[3], ViralDB.GetPhotoForSchedular(page.PageID).ID);
            var firstQueued = ViralDB.GetUnpostedQueuedPhotos(page.PageID, 1, 1, 0).Single();
            Assert.Equal(new[] { ids[1] }, ViralDB.GetUnpostedQueuedPhotos(page.PageID, 2, 1, firstQueued.ID).Select(p => p.ID));
            // A page with nothing queued yields null, not an empty list.
            Assert.Null(ViralDB.GetUnpostedQueuedPhotos(NewPage().PageID, 1, 20, 0));
        }

        [Fact]
        public void HideUpdateErrorsClearHistoryAndDeletePage()
        {
            var page = NewPage();
            var ids = SavePhotos(page, 4);

            ViralDB.HidePhotoFromID(ids[0]);
            var posted = ViralDB.GetPhotoFromID(ids[1]);
            var other = NewPage();
            // The same Flickr photo saved to a second page gets its own row, so posting it here
            // leaves the other page's copy unposted.
            ViralDB.SavePhoto(posted.photo, other.PageID, false);
            posted.Posted = true;
            posted.PostedOn = DateTime.Now;
            posted.PostedID = "post1";
            ViralDB.UpdatePhoto(posted);
            var failed = ViralDB.GetPhotoFromID(ids[2]);
            failed.IsError = true;
            failed.Reason = "refused";
            ViralDB.UpdatePhoto(failed);

            // ids[0] is hidden, ids[1] is posted and ids[2] has failed, so only ids[3] is still
            // unposted.
            Assert.Equal(new[] { ids[3] }, ViralDB.GetUnpostedPhotos(page.PageID, 1, 20, 0).Select(p => p.ID));
            Assert.Equal("post1", ViralDB.GetPhotoFromID(ids[1]).PostedID);
            Assert.Equal(1, ViralDB.GetErrorPhotoCount(page.PageID));
            // The leading flags pick the list: true in the first slot returns the failed photo,
            // and true in the second returns the posted one.
            Assert.Equal("refused", ViralDB.GetPhotos(true, false, false, page.PageID, 1, 40, 0).Single().Reason);
            Assert.Equal(new[] { ids[1] }, ViralDB.GetPhotos(false, true, false, page.PageID, 1, 40, 0).Select(p => p.ID));
            Assert.Single(ViralDB.GetUnpostedPhotos(other.PageID, 1, 20, 0));
            other.DeletePage();

            ViralDB.DeletePhotoError(page.PageID);
            Assert.Equal(0, ViralDB.GetErrorPhotoCount(page.PageID));

            // Backdates every photo of the page by 11 days, so ClearHistory has aged rows to act
            // on.
            DBManager.ExecuteNonQuery("UPDATE Photos SET CollectedOn=@old WHERE PageID=@pageid", new Dictionary<string, object> { { "old", DateTime.Now.AddDays(-11) }, { "pageid", page.PageID } });
            ViralDB.ClearHistory(page.PageID);
            // Exactly one stored row must remain, and it must be the unposted ids[3].
            Assert.Equal(new[] { ids[3] }, StoredPhotoIDs(page.PageID).Select(id => ViralDB.GetUnpostedPhotos(page.PageID, 1, 20, 0).Single().ID));

            // Even with its PhotoData blanked, the row is still returned by the unposted query.
            DBManager.ExecuteNonQuery("UPDATE Photos SET PhotoData='' WHERE ID=@id", new Dictionary<string, object> { { "id", ids[3] } });
            Assert.Equal(ids[3], ViralDB.GetUnpostedPhotos(page.PageID, 1, 20, 0).Single().ID);

            page.DeletePage();
            Assert.False(ViralDB.IsExistingPage(page.PageID));
            Assert.Empty(StoredPhotoIDs(page.PageID));
        }

        [Fact]
        public void GetOAuth_KeepsTheNewestLoginOfAnAppThatTwoAccountsUse()
        {
            string app = NewID("app");
            // Two accounts log in to the same app, with "older" inserted first.
            foreach (string token in new[] { "older", "newer" })
                new Authentication { FBAppID = app, FBAccountID = NewID(token), FacebookAccessToken = token, IsActive = true, CreateDate = DateTime.Now }.InsertIntoDB();

            // GetOAuth is keyed by app ID, so one login per app survives, and it is the one
            // inserted second.
            Assert.Equal("newer", ViralDB.GetOAuth()[app].FacebookAccessToken);
            ViralDB.DeleteAPIANDPageAppID(app);
        }
    }
}
