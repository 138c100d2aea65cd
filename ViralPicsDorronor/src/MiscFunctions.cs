using System;
using System.IO;
using System.Net;
using ViralPicsDorronor.FBJeetLib;

namespace ViralPicsDorronor
{
    public static class MiscFunctions
    {
        public static void LoadApp()
        {
            Globals.dictApps = ViralDB.GetApps();
        }

        /// <summary>
        /// Reloads the apps and the Facebook and Twitter accounts from the database; false when
        /// that fails.
        /// </summary>
        public static bool LoadoAuths()
        {
            try
            {
                LoadApp();
                Globals.dictOAuth = ViralDB.GetOAuth();
                Globals.dictTwitOAuth = ViralDB.GetTwitOAuth();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the photo's URL for the page's PhotoQuality: 1 small, 2 medium, 3 medium 640,
        /// 4 large. Photos imported from files keep their file:// URL.
        /// </summary>
        public static void SetUrl(VPhoto vphoto, Page page)
        {
            var p = vphoto.photo;
            if (p.SquareThumbnailUrl != null && p.SquareThumbnailUrl.StartsWith("file://"))
            {
                vphoto.Url = p.SquareThumbnailUrl;
                return;
            }

            switch (page.PhotoQuality)
            {
                case 1: vphoto.Url = p.SmallUrl; break;
                case 2: vphoto.Url = p.MediumUrl; break;
                case 3: vphoto.Url = p.Medium640Url; break;
                default: vphoto.Url = p.LargeUrl; break;
            }
        }

        /// <summary>The bytes at the URL (http or file), or null when they cannot be had.</summary>
        public static byte[] GetImageFromURL(string url)
        {
            try
            {
                using (var client = new WebClient())
                {
                    return client.DownloadData(url);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static void CreatePageFolders(Page page)
        {
            Directory.CreateDirectory(page.GetPageFolderPath());
        }
    }
}
