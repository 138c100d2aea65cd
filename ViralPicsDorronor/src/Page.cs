/*
 * Holds one posting target, a Facebook page or a Twitter account. It carries its identity, the
 * Client_ID that posting uses to find the app's login, schedule dates, search options, and the
 * drawing settings with their quotes. Saving goes through ViralDB. DeepClone copies the page by
 * binary serialization, which needs Page and PhotoSettings to be [Serializable].
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace ViralPicsDorronor.FBJeetLib
{
    /// <summary>
    /// A Facebook page or Twitter account that photos are searched for and posted to.
    /// </summary>
    [Serializable]
    public class Page
    {
        /// <summary>
        /// Default for the schedule dates, so a new page starts with every date in the past.
        /// </summary>
        public static readonly DateTime BEGIN_DATE = new DateTime(2000, 1, 1);

        public string PageID { get; set; }
        public string FBScreenName { get; set; }
        public string Client_ID { get; set; }
        /// <summary>
        /// Empty for pages read from the database; FBPhotoPoster.GetPageToken fills it the first
        /// time it posts.
        /// </summary>
        public string access_token { get; set; }
        public AppTypes appType { get; set; }
        public DateTime LastUpdatedOn { get; set; } = BEGIN_DATE;
        public DateTime NextUpdateOn { get; set; } = BEGIN_DATE;
        public DateTime LastSearchOn { get; set; } = BEGIN_DATE;
        public DateTime NextSearchOn { get; set; } = BEGIN_DATE;
        public DateTime Createdate { get; set; } = DateTime.Now;
        public int MaxPostCountDaily { get; set; } = 15;
        public int PostGap = 45;
        public bool AutoUpdate { get; set; }
        public bool AutoQueued { get; set; }
        public bool PostPhotoDesc { get; set; }
        public bool IsPrivate { get; set; }
        public bool FacebookError { get; set; }
        public bool IsActive { get; set; } = true;
        public bool DontAutoSearch { get; set; }
        public bool Disqualify { get; set; }
        public string Note { get; set; } = "";
        /// <summary>
        /// 3 picks Medium640Url in MiscFunctions.SetUrl.
        /// </summary>
        public int PhotoQuality { get; set; } = 3;
        public string Keywords { get; set; } = "";
        public string SearchText { get; set; } = "";
        public string LicenseList { get; set; } = "99";
        public string SortOrder { get; set; } = "DatePostedDescending";
        public int SearchLast { get; set; } = 360;
        public string ExcludeUserID { get; set; } = "";
        public List<string> flickrUserIDs { get; set; } = new List<string>();
        public PhotoSettings phSettings { get; set; } = new PhotoSettings();

        /// <summary>
        /// Replacing phSettings also replaces the quotes, because the list lives inside
        /// PhotoSettings.
        /// </summary>
        public List<string> arrQuotes
        {
            get { return phSettings.Quotes; }
            set { phSettings.Quotes = value; }
        }

        public bool UpdatePage(bool lockit)
        {
            return ViralDB.UpdatePage(this, lockit);
        }

        public void DeletePage()
        {
            ViralDB.DeletePage(PageID);
        }

        /// <summary>
        /// The clone shares no objects with this page, so edits to its phSettings or lists leave
        /// the original as it was.
        /// </summary>
        public Page DeepClone()
        {
            using (var ms = new MemoryStream())
            {
                var bf = new BinaryFormatter();
                bf.Serialize(ms, this);
                ms.Position = 0;
                return (Page)bf.Deserialize(ms);
            }
        }

        /// <summary>Where the page's own files (imported photos) are kept.</summary>
        public string GetPageFolderPath()
        {
            return Path.Combine(Globals.GetAppDataPath(), "pages", PageID);
        }
    }
}
