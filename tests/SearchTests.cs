/*
 * Checks Flickr searches for a page against catalogs written by Catalog: which photos are stored
 * for the page, how many at most, and which pages the scheduler searches at all. StoredPhotoIDs
 * reads back what was saved.
 */
using System;
using System.Linq;
using ViralPicsDorronor;
using Xunit;
using static ViralPics.Tests.TestEnv;

namespace ViralPics.Tests
{
    public class SearchTests
    {
        [Fact]
        public void SearchFlickr_StoresThePhotosThatMatchThePageOnceAndSavesTheSearchDates()
        {
            // Only 1001 and 1007 should pass: 1002 has a link in its description and Disqualify is
            // on, 1003 lacks the tags, 1004's owner is excluded despite the case difference,
            // 1005's licence is outside 4,9, and 1006 differs from 1001 only by age.
            Catalog(
                Row("1001", "ann", "sea,boat"),
                Row("1002", "bob", "sea", description: "more at http://example.com"),
                Row("1003", "cat", "mountain"),
                Row("1004", "spammer", "sea"),
                Row("1005", "dan", "sea", license: 0),
                Row("1006", "eve", "sea", minutesAgo: 2000),
                Row("1007", "fay", "boat", license: 9));
            var page = NewPage("sea,boat");
            page.LicenseList = "4,9";
            page.ExcludeUserID = "SPAMMER";
            page.Disqualify = true;

            WorkerSearcher.SearchFlickr(page);
            // Searching twice must not store any photo twice.
            WorkerSearcher.SearchFlickr(page);

            Assert.Equal(new[] { "1001", "1007" }, StoredPhotoIDs(page.PageID).OrderBy(x => x));
            var saved = ViralDB.GetAllPagesFromDB()[page.PageID];
            Assert.True(saved.LastSearchOn > DateTime.Now.AddMinutes(-1));
            // The next search is set about three hours after this one.
            Assert.InRange(saved.NextSearchOn, DateTime.Now.AddHours(2.9), DateTime.Now.AddHours(3.1));
        }

        [Fact]
        public void SearchFlickr_AnyLicenceText_AndTheFlickrUserList()
        {
            Catalog(
                Row("2001", "ann", "sea", license: 0, description: "red sunset"),
                Row("2002", "bob", "sea", license: 10, description: "red dawn"),
                Row("2003", "cat", "sea", description: "red sunset"),
                Row("2004", "ann", "sea", description: "blue sky"));
            var page = NewPage("sea");
            page.SearchText = "red";
            // NewPage sets no licence list, so licences 0 and 10 both pass; only the two listed
            // owners and descriptions containing red are kept, leaving 2001 and 2002.
            page.flickrUserIDs.AddRange(new[] { "ann", "bob" });

            WorkerSearcher.SearchFlickr(page);

            Assert.Equal(new[] { "2001", "2002" }, StoredPhotoIDs(page.PageID).OrderBy(x => x));
            page.DeletePage();
        }

        [Fact]
        public void SearchFlickr_StoresAtMost150PhotosASearch()
        {
            Catalog(Enumerable.Range(1, 200).Select(i => Row((30000 + i).ToString(), "ann", "many")).ToArray());
            var page = NewPage("many");

            WorkerSearcher.SearchFlickr(page);

            // 200 rows match, but one search stores only 150.
            Assert.Equal(150, StoredPhotoIDs(page.PageID).Count);
        }

        [Fact]
        public void StartPageSearch_SearchesOnlyDuePagesWithFewerThanTenUnpostedPhotos()
        {
            Catalog(Enumerable.Range(1, 12).Select(i => Row((4000 + i).ToString(), "ann", "due")).ToArray());
            // Pages left by earlier tests stop auto-searching, so only the three pages below are
            // candidates.
            DBManager.ExecuteNonQuery("UPDATE page SET DontAutoSearch = 1", null);
            var due = NewPage("due");
            var full = NewPage("due");
            // full already holds ten unposted photos, so the scheduler skips it.
            foreach (var photo in new FlickrNet.Flickr("", "").PhotosSearch(new FlickrNet.PhotoSearchOptions { Tags = "due" }).Take(10))
                ViralDB.SavePhoto(photo, full.PageID, false);
            var later = NewPage("due");
            later.NextSearchOn = DateTime.Now.AddHours(5);
            later.UpdatePage(false);

            using (var schedular = new FlickrSchedular())
            {
                schedular.StartPageSearch();
                // The due page's NextSearchOn moving ahead marks its search as done.
                WaitFor(() => ViralDB.GetAllPagesFromDB()[due.PageID].NextSearchOn > DateTime.Now);
            }

            Assert.Equal(12, StoredPhotoIDs(due.PageID).Count);
            Assert.Equal(10, StoredPhotoIDs(full.PageID).Count);
            // later is not due for five hours, so nothing is stored for it.
            Assert.Empty(StoredPhotoIDs(later.PageID));
        }
    }
}
