using System;

namespace ViralPicsDorronor.FBJeetLib
{
    /// <summary>
    /// A Facebook account logged in through an app: FacebookAccessToken is the token the login
    /// gave, Success_Code the long-lived token made from it.
    /// </summary>
    public class Authentication
    {
        public string FBAppID { get; set; }
        public string FBAppSecret { get; set; }
        public string FacebookAccessToken { get; set; }
        public string Success_Code { get; set; }
        public DateTime CreateDate { get; set; }
        public bool IsActive { get; set; }
        public string FBAccountID { get; set; }
        public string FBAccountName { get; set; }

        public bool InsertIntoDB()
        {
            return ViralDB.InsertOathAPI(this);
        }

        public bool UpdatDB()
        {
            return ViralDB.UpadateOauth(this);
        }

        public void DeleteFromDB()
        {
            ViralDB.DeleteOAuth(FBAccountID);
        }
    }
}
