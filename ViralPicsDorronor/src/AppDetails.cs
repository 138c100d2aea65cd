using System;

namespace ViralPicsDorronor.FBJeetLib
{
    /// <summary>
    /// A Facebook or Twitter app (ID and secret) as kept in the Apps table.
    /// </summary>
    public class AppDetails
    {
        public string AppID { get; set; }
        public string AppSecret { get; set; }
        public DateTime CreateDate { get; set; }
        public AppTypes AppType { get; set; }

        public bool InsertIntoDB()
        {
            return ViralDB.InsertApp(this);
        }

        public static bool IsExistsinDB(string appID, AppTypes appType)
        {
            return ViralDB.IsAppExists(appID, appType);
        }
    }
}
