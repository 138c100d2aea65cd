using System;

namespace ViralPicsDorronor
{
    /// <summary>
    /// A Twitter account: the consumer key pair of its app and the account's access pair.
    /// </summary>
    public class TwitOAuthInfo
    {
        public string ConsumerKey { get; set; }
        public string ConsumerSecret { get; set; }
        public string AccessToken { get; set; }
        public string AccessSecret { get; set; }
        public DateTime CreateDate { get; set; }
        public bool IsActive { get; set; }
        public string UserID { get; set; }
        public string ScreenName { get; set; }

        public static bool IsExistsinDB(string userID)
        {
            return ViralDB.IsTwitOAuthExists(userID);
        }

        public bool InsertIntoDB()
        {
            return ViralDB.InsertTwitOathAPI(this);
        }
    }
}
