/*
 * Turns a page's stored search settings into a Flickr photo search, saves new results for that
 * page, then records when it was searched and when it is due again. Listed Flickr user IDs each
 * get their own search on one shared options object. Other failures show a message box and leave
 * the dates unchanged.
 */
using System;
using System.Windows.Forms;

using System.Data.SQLite;

using FlickrNet;
using ViralPicsDorronor.FBJeetLib;


namespace ViralPicsDorronor
{
	public class WorkerSearcher
	{
		private static object lockobj1 = new object();

		public static void SearchFlickr(object datain)
		{
			Page pg = (Page)datain;
			Flickr f = Globals.GetFlickerInstance();

			try
			{
				PhotoSearchOptions SO = new PhotoSearchOptions();
				SO.Page = 1;
				SO.PerPage = 200;
				
				SO.Extras = (PhotoSearchExtras)1033879695L;

				SO.Tags = pg.Keywords;

				if (!string.IsNullOrEmpty(pg.SearchText) && pg.SearchText.Length > 0)
				{
					SO.Text = pg.SearchText;
				}

				if (!string.IsNullOrEmpty(pg.ExcludeUserID) && pg.ExcludeUserID.Length > 0)
				{
					SO.ExcludeUserID = pg.ExcludeUserID;
				}

				// The value "99" skips the license filter; otherwise "4,5" adds two licenses, each
				// parsed by enum name or number.
				if (pg.LicenseList != "99")
				{
					foreach (string licenseid in pg.LicenseList.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries))
					{
						SO.Licenses.Add((LicenseType)Enum.Parse(typeof(LicenseType), licenseid));
					}
				}

				// SearchLast is in minutes: a value of 1440 limits results to photos taken in the
				// past day.
				SO.MinTakenDate = DateTime.Now.AddMinutes(pg.SearchLast * -1);
				SO.SortOrder = (PhotoSearchSortOrder)Enum.Parse(typeof(PhotoSearchSortOrder), pg.SortOrder);

				if (pg.flickrUserIDs != null && pg.flickrUserIDs.Count > 0)
				{
					SO.PerPage = 400;
					foreach (string s in pg.flickrUserIDs)
					{
						SO.Username = s;
						try
						{
							PhotoCollection col2 = f.PhotosSearch(SO);

							if (col2 != null && col2.Count > 0)
							{
								AddPhotosToDB(col2, pg);
								col2 = null;
							}
						}
						catch (Exception ex)
						{
							if (ex.Message.IndexOf("Unknown user", StringComparison.CurrentCultureIgnoreCase) >= 0)
							{
								MessageBox.Show("Unknown User Name - " + s, "Unknown User", MessageBoxButtons.OK, MessageBoxIcon.Information);
							}
						}
					}
				}
				else
				{
					PhotoCollection col = f.PhotosSearch(SO);
					if (col != null && col.Count > 0)
					{
						AddPhotosToDB(col, pg);
						col = null;
					}
				}

				pg.LastSearchOn = DateTime.Now;
				ViralDB.ChangePageLastSearchDate(pg.PageID, pg.LastSearchOn);

				// With SEARCH_GAP at 3, a search at 10:00 sets the next search for 13:00.
				pg.NextSearchOn = DateTime.Now.AddHours(Globals.SEARCH_GAP);
				ViralDB.ChangePageNextSearchDate(pg.PageID, pg.NextSearchOn);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private static void AddPhotosToDB(PhotoCollection col, Page page)
		{
			int counter = 0;
			// Exclusion needs an ID of at least two characters, and it matches the owner name
			// ignoring case.
			bool doExclusion = (page.ExcludeUserID == null || page.ExcludeUserID.Length <= 1) ? false : true;
			foreach (Photo photo in col)
			{
				// The static lock keeps the existence check and the save together, so concurrent
				// searches for one page do not save a photo twice.
				lock (lockobj1)
				{
					if (doExclusion && photo.OwnerName.ToUpper() == page.ExcludeUserID.ToUpper())
					{
						continue;
					}
					if (ViralDB.IsPhotoExisting(photo.PhotoId, page.PageID) == false)
					{
						if (photo.Description == null) { photo.Description = ""; }
						if (page.Disqualify && photo.Description.Contains("http"))
						{
							continue;
						}
						
						ViralDB.SavePhoto(photo, page.PageID, page.AutoQueued);

					}
				}
				// Excluded and disqualified photos skip this count, but already-saved ones add to
				// it; the loop stops after 150 counted photos.
				counter += 1;
				if (counter >= 150)
				{
					break;
				}
			}
		}





	}


}
