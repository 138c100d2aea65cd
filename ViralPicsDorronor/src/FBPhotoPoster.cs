using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using ViralPicsDorronor.FBJeetLib;

namespace ViralPicsDorronor
{
    public delegate void PostPhotoDelegate(Page page, VPhoto vphoto);

    /// <summary>
    /// Posts a photo to a Facebook page or a Twitter account and records the outcome on the photo.
    /// </summary>
    public static class FBPhotoPoster
    {
        static readonly Random random = new Random();

        /// <summary>
        /// Posts the photo's bytes (PhotoData, else downloaded from its Url) with one of the page's
        /// quotes drawn on it, captioned by vphoto.caption and the page's Note. Success saves
        /// Posted, PostedOn and PostedID; failure saves IsError and the Reason, and a refused
        /// Facebook token also marks the page with FacebookError.
        /// </summary>
        public static void PostPhoto(Page page, VPhoto vphoto)
        {
            try
            {
                byte[] data = vphoto.PhotoData ?? MiscFunctions.GetImageFromURL(vphoto.Url);
                if (data == null)
                    throw new Exception("The photo could not be downloaded from " + vphoto.Url);

                if (page.arrQuotes.Count > 0)
                {
                    string quote;
                    lock (random) { quote = page.arrQuotes[random.Next(page.arrQuotes.Count)]; }
                    data = DrawQuote(data, quote, page.phSettings);
                }

                string caption = (vphoto.caption ?? "").Trim();
                if (!string.IsNullOrEmpty(page.Note))
                    caption = (caption + "\r\n\r\n" + page.Note).Trim();

                if (page.appType == AppTypes.Twitter)
                    vphoto.PostedID = TwitImpl.PostPhoto(Globals.dictTwitOAuth[page.Client_ID], data, caption);
                else
                    vphoto.PostedID = FBImpl.PostPhoto(page.PageID, GetPageToken(page), data, caption, page.IsPrivate);

                vphoto.Posted = true;
                vphoto.PostedOn = DateTime.Now;
                vphoto.IsError = false;
                vphoto.Reason = "";
            }
            catch (Exception ex)
            {
                vphoto.IsError = true;
                vphoto.Reason = ex.Message;
                if (ex is FBImpl.GraphException && ((FBImpl.GraphException)ex).IsTokenError)
                {
                    page.FacebookError = true;
                    page.UpdatePage(false);
                }
            }

            ViralDB.UpdatePhoto(vphoto);
        }

        /// <summary>
        /// The page's token: the one it was added with, else asked of Facebook with the long-lived
        /// token of its app's login (pages read from the database carry none).
        /// </summary>
        static string GetPageToken(Page page)
        {
            if (!string.IsNullOrEmpty(page.access_token))
                return page.access_token;

            Authentication auth;
            if (!Globals.dictOAuth.TryGetValue(page.Client_ID ?? "", out auth))
                throw new Exception("No Facebook login for the page's App ID " + page.Client_ID);
            foreach (var fbPage in FBImpl.GetPages(auth.Success_Code))
            {
                if ((string)fbPage["id"] == page.PageID)
                    return page.access_token = (string)fbPage["access_token"];
            }
            throw new FBImpl.GraphException("The Facebook login cannot post to page " + page.PageID, true);
        }

        /// <summary>Draws the quote on the image per the settings and returns it as a JPEG.</summary>
        public static byte[] DrawQuote(byte[] image, string quote, PhotoSettings settings)
        {
            using (var source = Image.FromStream(new MemoryStream(image)))
            using (var bitmap = new Bitmap(source))
            using (var g = Graphics.FromImage(bitmap))
            using (var font = new Font(settings.FontName, settings.FontSize, FontStyle.Bold, GraphicsUnit.Pixel))
            {
                SizeF size = g.MeasureString(quote, font, bitmap.Width - 20);
                float height = size.Height + 20;
                float top = settings.Position == 0 ? 0 : settings.Position == 1 ? (bitmap.Height - height) / 2 : bitmap.Height - height;

                using (var back = new SolidBrush(Color.FromArgb(settings.BackColor)))
                using (var fore = new SolidBrush(Color.FromArgb(settings.FontColor)))
                {
                    g.FillRectangle(back, 0, top, bitmap.Width, height);
                    g.DrawString(quote, font, fore, new RectangleF(10, top + 10, bitmap.Width - 20, size.Height),
                        new StringFormat { Alignment = StringAlignment.Center });
                }

                var output = new MemoryStream();
                bitmap.Save(output, ImageFormat.Jpeg);
                return output.ToArray();
            }
        }
    }
}
