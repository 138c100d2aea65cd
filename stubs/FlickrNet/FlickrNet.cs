// Stand-in for the FlickrNet library, which NuGet does not serve for this framework. It keeps the
// members ViralPics calls and answers PhotosSearch from a local catalog of photos: a tab-separated
// file named by the setting VIRALPICS_FLICKR_CATALOG (default: catalog/catalog.tsv beside this
// assembly). Columns: id, owner, title, description, tags (comma-separated), license id,
// date taken, date posted, views, image file (relative to the catalog). Photo URLs take Flickr's
// form, BASE/SERVER/ID_SECRET_SIZE.jpg (sizes s, t, m, w, z, b), with BASE the setting
// VIRALPICS_FLICKR_PHOTOS_URL (default: Flickr's photo host); the web services stand-in serves them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace FlickrNet
{
    public enum LicenseType
    {
        AllRightsReserved = 0,
        AttributionNoncommercialShareAlikeCC = 1,
        AttributionNoncommercialCC = 2,
        AttributionNoncommercialNoDerivativesCC = 3,
        AttributionCC = 4,
        AttributionShareAlikeCC = 5,
        AttributionNoDerivativesCC = 6,
        NoKnownCopyrightRestrictions = 7,
        UnitedStatesGovernmentWork = 8,
        PublicDomainDedicationCC0 = 9,
        PublicDomainMark = 10
    }

    [Flags]
    public enum PhotoSearchExtras : long
    {
        None = 0,
        /// <summary>
        /// This stub keeps only None and All, while FlickrNet's enum has one flag per extra.
        /// </summary>
        All = 0x7FFFFFFFFFFF
    }

    public enum PhotoSearchSortOrder
    {
        None,
        DatePostedAscending,
        DatePostedDescending,
        DateTakenAscending,
        DateTakenDescending,
        InterestingnessAscending,
        InterestingnessDescending,
        Relevance
    }

    [Serializable]
    public class Photo
    {
        public string PhotoId { get; set; }
        public string OwnerName { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public Collection<string> Tags { get; set; } = new Collection<string>();
        public LicenseType License { get; set; }
        public DateTime DateTaken { get; set; }
        public DateTime DateUploaded { get; set; }
        public int Views { get; set; }
        public string SquareThumbnailUrl { get; set; }
        public string ThumbnailUrl { get; set; }
        public string SmallUrl { get; set; }
        public string MediumUrl { get; set; }
        public string Medium640Url { get; set; }
        public string LargeUrl { get; set; }
    }

    public class PhotoCollection : Collection<Photo>
    {
    }

    public class PhotoSearchOptions
    {
        public int Page { get; set; } = 1;
        public int PerPage { get; set; } = 100;
        public PhotoSearchExtras Extras { get; set; }
        public string Tags { get; set; }
        public string Text { get; set; }
        public string Username { get; set; }
        public string ExcludeUserID { get; set; }
        public Collection<LicenseType> Licenses { get; } = new Collection<LicenseType>();
        public DateTime MinTakenDate { get; set; }
        public PhotoSearchSortOrder SortOrder { get; set; }
    }

    public class Flickr
    {
        /// <summary>
        /// Both arguments are ignored in this stub, while FlickrNet keeps the key to send with each
        /// call to the Flickr API.
        /// </summary>
        public Flickr(string apiKey, string sharedSecret)
        {
        }

        public static string CatalogPath
        {
            get
            {
                return Environment.GetEnvironmentVariable("VIRALPICS_FLICKR_CATALOG")
                    ?? Path.Combine(Path.GetDirectoryName(typeof(Flickr).Assembly.Location), "catalog", "catalog.tsv");
            }
        }

        public static string PhotosUrl
        {
            get { return Environment.GetEnvironmentVariable("VIRALPICS_FLICKR_PHOTOS_URL") ?? "https://live.staticflickr.com"; }
        }

        /// <summary>
        /// Every catalog field is returned whatever Extras holds, while Flickr returns tags,
        /// description, dates and views only when the matching extras are asked for.
        /// </summary>
        public PhotoCollection PhotosSearch(PhotoSearchOptions options)
        {
            IEnumerable<Photo> photos = ReadCatalog(CatalogPath);

            if (!string.IsNullOrEmpty(options.Username))
            {
                if (!photos.Any(p => Same(p.OwnerName, options.Username)))
                    throw new Exception("Unknown user: " + options.Username);
                photos = photos.Where(p => Same(p.OwnerName, options.Username));
            }
            if (!string.IsNullOrEmpty(options.ExcludeUserID))
                photos = photos.Where(p => !Same(p.OwnerName, options.ExcludeUserID));

            string[] tags = Words(options.Tags, ',');
            if (tags.Length > 0)
                photos = photos.Where(p => p.Tags.Any(t => tags.Any(w => Same(t, w))));

            string[] words = Words(options.Text, ' ');
            if (words.Length > 0)
                photos = photos.Where(p => words.All(w =>
                    (p.Title + " " + p.Description + " " + string.Join(" ", p.Tags)).IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0));

            if (options.Licenses.Count > 0)
                photos = photos.Where(p => options.Licenses.Contains(p.License));
            photos = photos.Where(p => p.DateTaken >= options.MinTakenDate);

            // Relevance and None keep the catalog's row order here, and the interestingness orders
            // sort by view count, whereas Flickr ranks these by its own scores.
            switch (options.SortOrder)
            {
                case PhotoSearchSortOrder.DatePostedAscending: photos = photos.OrderBy(p => p.DateUploaded); break;
                case PhotoSearchSortOrder.DatePostedDescending: photos = photos.OrderByDescending(p => p.DateUploaded); break;
                case PhotoSearchSortOrder.DateTakenAscending: photos = photos.OrderBy(p => p.DateTaken); break;
                case PhotoSearchSortOrder.DateTakenDescending: photos = photos.OrderByDescending(p => p.DateTaken); break;
                case PhotoSearchSortOrder.InterestingnessAscending: photos = photos.OrderBy(p => p.Views); break;
                case PhotoSearchSortOrder.InterestingnessDescending: photos = photos.OrderByDescending(p => p.Views); break;
            }

            int perPage = Math.Min(Math.Max(options.PerPage, 1), 500);
            var result = new PhotoCollection();
            foreach (Photo p in photos.Skip((Math.Max(options.Page, 1) - 1) * perPage).Take(perPage))
                result.Add(p);
            return result;
        }

        static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        static string[] Words(string text, char separator)
        {
            return (text ?? "").Split(separator).Select(w => w.Trim()).Where(w => w.Length > 0).ToArray();
        }

        static List<Photo> ReadCatalog(string path)
        {
            var photos = new List<Photo>();
            foreach (string line in File.ReadAllLines(path).Skip(1))
            {
                string[] c = line.Split('\t');
                if (c.Length < 10)
                    continue;
                // The secret is the first five MD5 bytes of the id as ten hex digits, so one id
                // always yields the same URLs, while Flickr gives each photo its own secret.
                string secret;
                using (var md5 = MD5.Create())
                    secret = string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(c[0])).Take(5).Select(b => b.ToString("x2")));
                Func<string, string> url = size => PhotosUrl + "/65535/" + c[0] + "_" + secret + "_" + size + ".jpg";
                var photo = new Photo
                {
                    PhotoId = c[0], OwnerName = c[1], Title = c[2], Description = c[3],
                    License = (LicenseType)int.Parse(c[5]),
                    DateTaken = DateTime.Parse(c[6], CultureInfo.InvariantCulture),
                    DateUploaded = DateTime.Parse(c[7], CultureInfo.InvariantCulture),
                    Views = int.Parse(c[8]),
                    SquareThumbnailUrl = url("s"), ThumbnailUrl = url("t"), SmallUrl = url("m"),
                    MediumUrl = url("w"), Medium640Url = url("z"), LargeUrl = url("b")
                };
                foreach (string tag in Words(c[4], ','))
                    photo.Tags.Add(tag);
                photos.Add(photo);
            }
            return photos;
        }
    }
}
