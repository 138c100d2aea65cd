using System;

namespace ViralPicsDorronor.FBJeetLib
{
    /// <summary>
    /// A row of the Photos table with the Flickr photo it holds.
    /// </summary>
    public class VPhoto
    {
        public int ID { get; set; }
        public string PageID { get; set; }
        public DateTime CollectedOn { get; set; }
        public bool Posted { get; set; }
        public DateTime PostedOn { get; set; }
        public bool Downloaded { get; set; }
        public string PostedID { get; set; }
        public bool IsError { get; set; }
        public bool IsHide { get; set; }
        public string Reason { get; set; }
        public bool IsQueued { get; set; }
        public FlickrNet.Photo photo { get; set; }

        /// <summary>The URL shown and posted, chosen by MiscFunctions.SetUrl.</summary>
        public string Url { get; set; }
        /// <summary>The photo's bytes when they are already at hand.</summary>
        public byte[] PhotoData { get; set; }
        public string caption { get; set; }
        public bool isScheduled { get; set; }
    }
}
