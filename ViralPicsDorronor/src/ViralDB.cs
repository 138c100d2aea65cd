/*
 * Stores and reads the program's records in a SQLite database through DBManager: app credentials
 * (Apps), Facebook logins (Authentication), Twitter logins (TwitAuth), page settings (page) and
 * collected photos (Photos). Writes and scalar queries pass named-parameter dictionaries to
 * DBManager.ExecuteNonQuery or ExecuteScalar. List reads open a connection from
 * DBManager.GetConnection and map each row through the private mappers GetOAuth, GetTwitOAuth,
 * GetPage and GetPhoto. Photo data and page PhotoSettings are stored as Base64 text of
 * BinaryFormatter output, so the Serialize and DeSerialize pairs must stay matched. A photo's
 * place in the workflow is given by its Posted, IsQueued, IsError, IsHide and Downloaded flags,
 * and the photo queries select rows by combinations of these flags.
 */
namespace ViralPicsDorronor
{
    #region Using....
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SQLite;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization.Formatters.Binary;

    using FBJeetLib; 
    #endregion

    /// <summary>
    /// Every member is static. The read methods dispose their connection and reader through using
    /// blocks, so no open reader outlives the call that made it.
    /// </summary>
    public static class ViralDB
    {
        /// <summary>
        /// GetPage uses this value when a page row has NULL MaxPostCountDaily, and also when it has
        /// NULL PostGap, so both fields read back as 15 in that case.
        /// </summary>
        private const int POST_COUNT_DEFAULT = 15;

        public const int PAGE_SIZE = 20;

        public const int ErrorPAGE_SIZE = 40;

        #region Methods

        /// <summary>
        /// Counts the Apps rows that match both the id and the app type, which is stored as the
        /// enum member name from ToString. The result is true only for a count above zero. A null
        /// or DBNull scalar, a count that doesn't parse, or any exception from the query all return
        /// false, so false does not tell a missing app apart from a failed query.
        /// </summary>
        public static bool IsAppExists(string AppID, AppTypes appType)
        {
            var selectSQL = ""; 
            var returnValue = false;
            selectSQL = "Select count(*) from Apps Where AppType = @AppType and AppID = @AppID";
            try
            {
                var dbResult = DBManager.ExecuteScalar(
                     selectSQL,
                    new Dictionary<string, object>
                        {
                            { "AppID", AppID }, {"AppType", appType.ToString()}
                        });
                // The scalar is parsed from its string form, and the null and DBNull checks come
                // first so that int.Parse never sees those values.
                if (dbResult != null && !(dbResult is DBNull) && (int.Parse(dbResult.ToString()) > 0))
                {
                    returnValue = true;
                }
            }
            catch (Exception ex)
            {
            }

            return returnValue;
        }
     

        /// <summary>
        /// Deletes every Apps row with this AppID, whatever its AppType, and then inserts the new
        /// row with CreateDate set to the current local time. An id that was stored under two app
        /// types therefore ends up with only the new row. Returns true when the insert affects a
        /// row. Any exception gives false, and because the delete runs as its own earlier call, the
        /// old row is already gone when the insert throws.
        /// </summary>
        public static bool InsertApp(AppDetails appDetails)
        {
            var result = false;
            try
            {
                DBManager.ExecuteNonQuery("DELETE FROM Apps Where AppID = @AppID", new Dictionary<string, object>() { { "AppID", appDetails.AppID } });

                const string insertSQL = @"INSERT INTO Apps (AppID, AppSecret, CreateDate, AppType) 
                    VALUES(@AppID, @AppSecret, @CreateDate, @AppType)";

                var dbResult =
                    DBManager.ExecuteNonQuery(
                        insertSQL,
                        new Dictionary<string, object>
                            {
                                { "AppID", appDetails.AppID }, 
                                { "AppSecret", appDetails.AppSecret }, 
                                { "CreateDate", DateTime.Now }, 
                                {"AppType", appDetails.AppType.ToString() }
                            });
                if (dbResult > 0)
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
            }

            return result;
        }

        /// <summary>
        /// Returns every app, newest CreateDate first, keyed by AppID. Dictionary.Add throws if two
        /// rows share an AppID, or if a row's AppID is NULL and the key stays null. For rows
        /// written by InsertApp the delete-before-insert keeps one row per AppID. Nothing here
        /// catches exceptions, so a read failure reaches the caller.
        /// </summary>
        public static Dictionary<string, AppDetails> GetApps()
        {
            var selectSQL = "SELECT * FROM Apps ORDER BY CreateDate DESC";

            var appFullDictonary = new Dictionary<string, AppDetails>();
            var appDetails = new AppDetails();

            using (var connection = DBManager.GetConnection())
            {
                using (var dbReader = new SQLiteCommand(selectSQL, connection).ExecuteReader())
                {
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            appDetails = new AppDetails();
                            if (dbReader["AppID"] != DBNull.Value)
                            {
                                appDetails.AppID = dbReader["AppID"].ToString();
                            }

                            if (dbReader["AppSecret"] != DBNull.Value)
                            {
                                appDetails.AppSecret = dbReader["AppSecret"].ToString();
                            }

                            if (dbReader["CreateDate"] != DBNull.Value)
                            {
                                // The stored date is converted from its text form, so it has to be
                                // text that Convert.ToDateTime can parse under the current
                                // culture.
                                appDetails.CreateDate = Convert.ToDateTime(dbReader["CreateDate"].ToString());
                            }

                            if(dbReader["AppType"] != DBNull.Value )
                            {
                                // Enum.Parse throws when the stored name is not an AppTypes
                                // member, and that exception ends the whole listing.
                                appDetails.AppType = (AppTypes)Enum.Parse(typeof(AppTypes), dbReader["AppType"].ToString());
                            }
                            appFullDictonary.Add(appDetails.AppID, appDetails);
                            appDetails = null;
                        }
                    }
                }
            }

            return appFullDictonary;
        }

        /// <summary>
        /// Unlike InsertApp, this delete needs both the type and the id to match, so rows stored
        /// under other types with the same id are kept.
        /// </summary>
        public static void DeleteApp(string AppID, AppTypes appType)
        {
            string deleteSQL = "DELETE FROM Apps WHERE AppType=@AppType and AppID=@AppID";
            DBManager.ExecuteNonQuery(deleteSQL, new Dictionary<string, object>() { { "AppType", appType.ToString() }, { "AppID", AppID } });
        }

        /// <summary>
        /// Removes the Authentication rows for this Facebook app id, then blanks ClientID on every
        /// page that pointed at it. After this call, no page row names the removed id as its
        /// client.
        /// </summary>
        public static void DeleteAPIANDPageAppID(string appid)
        {
            string deleteSQL = "DELETE FROM Authentication WHERE FBAppID=@appid";
            DBManager.ExecuteNonQuery(deleteSQL, new Dictionary<string, object>() { { "appid", appid } });
            UpdateAppIDINPage(appid);
        }
        /// <summary>
        /// Matches on the AppID column, which for TwitAuth holds the consumer key. Page rows are
        /// not touched here.
        /// </summary>
        public static void DeleteAPIANDPageAppIDTwit(string appid)
        {
            string deleteSQL = "DELETE FROM TwitAuth WHERE AppID=@appid";
            DBManager.ExecuteNonQuery(deleteSQL, new Dictionary<string, object>() { { "appid", appid } });
        }

        /// <summary>
        /// Sets ClientID to an empty string rather than NULL, so GetPage reads it back as an empty
        /// Client_ID and not as a missing value.
        /// </summary>
        public static void UpdateAppIDINPage(string appid)
        {
            string updateSQL = "UPDATE page set ClientID = '' WHERE ClientID =@appid";
            DBManager.ExecuteNonQuery(updateSQL, new Dictionary<string, object>() { { "appid", appid } });

        }
        #region Twitter Methods
        /// <summary>
        /// Follows the same pattern as IsAppExists, keyed by UserID: true only for a count above
        /// zero, and false on DBNull, on a parse failure or on any exception.
        /// </summary>
        public static bool IsTwitOAuthExists(string UserID)
        {
            var selectSQL = "";

            var returnValue = false;
            selectSQL = "Select count(*) from TwitAuth Where UserID=@UserID";
            try
            {
                var dbResult = DBManager.ExecuteScalar(
                    selectSQL,
                    new Dictionary<string, object>
                        {
                            { "UserID", UserID }
                        });
                if (dbResult != null && !(dbResult is DBNull) && (int.Parse(dbResult.ToString()) > 0))
                {
                    returnValue = true;
                }
            }
            catch (Exception ex)
            {
            }

            return returnValue;

        }
        /// <summary>
        /// Keeps one row per UserID by deleting any existing row first. ConsumerKey is written to
        /// the AppID column and ConsumerSecret to AppSecret, and the private GetTwitOAuth mapper
        /// reverses this. CreateDate comes from the object, not from the clock. Returns true when
        /// the insert affects a row, and false on any exception.
        /// </summary>
        public static bool InsertTwitOathAPI(TwitOAuthInfo Oauth)
        {
            bool result = false;
            try
            {
                DBManager.ExecuteNonQuery("DELETE FROM TwitAuth Where UserID = @UserID", new Dictionary<string, object>() { { "UserID", Oauth.UserID } });
                const string insertSQL = @"INSERT INTO TwitAuth (AppID, AppSecret, AccessToken, AccessSecret, CreateDate, IsActive, UserID, ScreenName) 
                    VALUES(@AppID, @AppSecret, @AccessToken, @AccessSecret, @Createdate, @IsActive, @UserID, @ScreenName)";

                var dbResult =
                    DBManager.ExecuteNonQuery(
                        insertSQL,
                        new Dictionary<string, object>
                            {
                                { "AppID", Oauth.ConsumerKey }, 
                                { "AppSecret", Oauth.ConsumerSecret }, 
                                { "AccessToken", Oauth.AccessToken }, 
                                { "AccessSecret", Oauth.AccessSecret }, 
                                { "Createdate", Oauth.CreateDate },
                                {"IsActive", Oauth.IsActive },
                                {"UserID", Oauth.UserID },
                                {"ScreenName",Oauth.ScreenName }
                            });
                if (dbResult > 0)
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
            }

            return result;
        }
        /// <summary>
        /// Returns active Twitter logins, newest CreateDate first, keyed by UserID. Add throws when
        /// two active rows share a UserID; InsertTwitOathAPI's delete-before-insert keeps one row
        /// per UserID for the rows it writes.
        /// </summary>
        public static Dictionary<string, TwitOAuthInfo> GetTwitOAuth()
        {
            var selectSQL = "SELECT * FROM TwitAuth where IsActive = 1 ORDER BY CreateDate DESC";

            var AuthDictionary = new Dictionary<string, TwitOAuthInfo>();

            TwitOAuthInfo Auth = new TwitOAuthInfo();
            using (var connection = DBManager.GetConnection())
            {
                using (var reader = new SQLiteCommand(selectSQL, connection).ExecuteReader())
                {
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            Auth = GetTwitOAuth(reader);
                            AuthDictionary.Add(Auth.UserID, Auth);
                            Auth = null;


                        }
                    }
                }

            }

            return AuthDictionary;
        }
        /// <summary>
        /// The count runs over joined rows, so it multiplies: with 2 Authentication rows for app id
        /// X and 3 pages whose ClientID is X, the result is 6, and it is 0 when either side has no
        /// match. No exception is caught here.
        /// </summary>
        public static int GetApiUseCount(string appid)
        {
            return Convert.ToInt32(DBManager.ExecuteScalar("SELECT COUNT(Authentication.FBAppID) FROM Authentication INNER JOIN page ON page.ClientID = Authentication.FBAppID where Authentication.FBAppID = @appid", new Dictionary<string, object>() { { "appid", appid } }));
        }
        /// <summary>
        /// Maps one TwitAuth row. The AppID and AppSecret columns become ConsumerKey and
        /// ConsumerSecret. Any column that is NULL leaves its property as TwitOAuthInfo's
        /// constructor set it.
        /// </summary>
        private static TwitOAuthInfo GetTwitOAuth(SQLiteDataReader reader)
        {
            var Auth = new TwitOAuthInfo();

            if (reader["AppID"] != DBNull.Value)
            {
                Auth.ConsumerKey = reader["AppID"].ToString();
            }

            if (reader["AppSecret"] != DBNull.Value)
            {
                Auth.ConsumerSecret = reader["AppSecret"].ToString();
            }

            if (reader["AccessToken"] != DBNull.Value)
            {
                Auth.AccessToken = reader["AccessToken"].ToString();
            }

            if (reader["AccessSecret"] != DBNull.Value)
            {
                Auth.AccessSecret = reader["AccessSecret"].ToString();
            }

            if (reader["CreateDate"] != DBNull.Value)
            {
                Auth.CreateDate = Convert.ToDateTime(reader["CreateDate"].ToString());
            }

            if (reader["IsActive"] != DBNull.Value)
            {
                // Convert.ToBoolean is applied to the stored value itself, so IsActive has to hold
                // something convertible, such as an integer 0 or 1 or a boolean.
                Auth.IsActive = Convert.ToBoolean(reader["IsActive"]);
            }

            if (reader["UserID"] != DBNull.Value)
            {
                Auth.UserID = reader["UserID"].ToString();
            }

            if (reader["ScreenName"] != DBNull.Value)
            {
                Auth.ScreenName = reader["ScreenName"].ToString();
            }

            return Auth;
        }

        /// <summary>
        /// Removes every TwitAuth row for the user, active or not.
        /// </summary>
        public static void DeleteTwitOAuth(string UserID)
        {
            string deleteSQL = "DELETE FROM TwitAuth WHERE UserID=@UserID";
            DBManager.ExecuteNonQuery(deleteSQL, new Dictionary<string, object>() { { "UserID", UserID } });
        }
        /// <summary>
        /// Changes only the access token, the access secret and the screen name. The consumer key
        /// and secret, IsActive and CreateDate keep their stored values. The UPDATE text is set
        /// only when IsTwitOAuthExists finds the user. The result is true only when ExecuteNonQuery
        /// reports affected rows, and any exception gives false.
        /// </summary>
        public static bool UpadateTwitOauth(TwitOAuthInfo Oauth)
        {
            bool result = false;
            string updateSQL = "";
            if (IsTwitOAuthExists(Oauth.UserID))
            {
                updateSQL = "UPDATE TwitAuth SET AccessToken=@AccessToken, AccessSecret=@AccessSecret, ScreenName=@ScreenName WHERE UserID=@UserID";
            }

            try
            {
                var dbResult = DBManager.ExecuteNonQuery(
                    updateSQL,
                    new Dictionary<string, object> 
                        {
                            { "AccessToken", Oauth.AccessToken }, 
                            { "AccessSecret", Oauth.AccessSecret },
                            { "ScreenName", Oauth.ScreenName },
                            { "UserID", Oauth.UserID }
                        });
                // This clears only the local parameter; the caller's object and its reference are
                // not affected.
                Oauth = null;
                if (dbResult > 0)
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
            }
            return result;
        }
        #endregion  Twitter Methods
        #region Authentication Methods
        /// <summary>
        /// Counts Authentication rows for the Facebook account. Like the other checks, it returns
        /// false both when no row exists and when the query fails.
        /// </summary>
        public static bool IsOAuthExists(string FBAccountID)
        {
            var selectSQL = "";

            var returnValue = false;
            selectSQL = "Select count(*) from Authentication Where FBAccountID=@FBAccountID";
            try
            {
                var dbResult = DBManager.ExecuteScalar(
                    selectSQL,
                    new Dictionary<string, object>
                        {
                            { "FBAccountID", FBAccountID }
                        });
                if (dbResult != null && !(dbResult is DBNull) && (int.Parse(dbResult.ToString()) > 0))
                {
                    returnValue = true;
                }
            }
            catch (Exception ex)
            {
            }

            return returnValue;

        }

        /// <summary>
        /// Keeps one Authentication row per FBAccountID by deleting before inserting. Several
        /// accounts can still share one FBAppID, which GetApiUseCount and GetOAuth have to deal
        /// with. Returns true when the insert affects a row, and false on any exception.
        /// </summary>
        public static bool InsertOathAPI(Authentication Oauth)
        {
            bool result = false;
            try
            {
                DBManager.ExecuteNonQuery("DELETE FROM Authentication Where FBAccountID = @FBAccountID", new Dictionary<string, object>() { { "FBAccountID", Oauth.FBAccountID } });
                const string insertSQL = @"INSERT INTO Authentication (FBAppID, FBAppSecret, FacebookAccessToken, Success_Code, CreateDate, IsActive, FBAccountID, FBAccountName) 
                    VALUES(@FBAppID, @FBAppSecret, @FacebookAccessToken, @Success_Code, @Createdate, @IsActive, @FBAccountID, @FBAccountName)";

                var dbResult =
                    DBManager.ExecuteNonQuery(
                        insertSQL,
                        new Dictionary<string, object>
                            {
                                { "FBAppID", Oauth.FBAppID }, 
                                { "FBAppSecret", Oauth.FBAppSecret }, 
                                { "FacebookAccessToken", Oauth.FacebookAccessToken }, 
                                { "Success_Code", Oauth.Success_Code }, 
                                { "Createdate", Oauth.CreateDate },
                                {"IsActive", Oauth.IsActive },
                                {"FBAccountID", Oauth.FBAccountID },
                                {"FBAccountName",Oauth.FBAccountName }
                            });
                if (dbResult > 0)
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
            }

            return result;
        }

        /// <summary>
        /// Answers the same question as IsOAuthExists with a different query. Convert.ToInt32 turns
        /// a null scalar into 0, so a missing result also reads as false.
        /// </summary>
        public static bool IsAPIExisting(string FBAccountID)
        {
            var selectSQL = "SELECT COUNT(FBAccountID) FROM Authentication WHERE FBAccountID=@id";
            try
            {
                int count = Convert.ToInt32(DBManager.ExecuteScalar(selectSQL, new Dictionary<string, object>() { { "id", FBAccountID } }));
                return (count > 0);
            }
            catch (Exception ex)
            {
            }
            return false;

        }

        /// <summary>
        /// Updates only FacebookAccessToken and Success_Code for the account. The app id, secret,
        /// IsActive and name stay as stored. The UPDATE text is set only when IsAPIExisting finds
        /// the account. Any exception gives false.
        /// </summary>
        public static bool UpadateOauth(Authentication Oauth)
        {
            bool result = false;
            string updateSQL = "";
            if (IsAPIExisting(Oauth.FBAccountID))
            {
                updateSQL = "UPDATE Authentication SET FacebookAccessToken=@FacebookAccessToken, Success_Code=@Success_Code WHERE Authentication.FBAccountID=@FBAccountID";
            }

            try
            {
                var dbResult = DBManager.ExecuteNonQuery(
                    updateSQL,
                    new Dictionary<string, object> 
                        {
                            { "FacebookAccessToken", Oauth.FacebookAccessToken }, 
                            { "Success_Code", Oauth.Success_Code },
                            { "FBAccountID", Oauth.FBAccountID }
                        });
                Oauth = null;
                if (dbResult > 0)
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
            }
            return result;
        }

        /// <summary>
        /// Reads only active Facebook logins, and the newest CreateDate rows come first. This
        /// ordering is what decides which row the ContainsKey check below keeps.
        /// </summary>
        public static Dictionary<string, Authentication> GetOAuth()
        {
            var selectSQL = "SELECT * FROM Authentication where IsActive = 1 ORDER BY CreateDate DESC";

            var AuthDictionary = new Dictionary<string, Authentication>();

            Authentication Auth = new Authentication();
            using (var connection = DBManager.GetConnection())
            {
                using (var reader = new SQLiteCommand(selectSQL, connection).ExecuteReader())
                {
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            Auth = GetOAuth(reader);
                            // Keyed by FBAppID, not by account. Of two active accounts sharing an
                            // app id, the newest login is kept.
                            if (!AuthDictionary.ContainsKey(Auth.FBAppID))
                                AuthDictionary.Add(Auth.FBAppID, Auth);
                            Auth = null;


                        }
                    }
                }

            }

            return AuthDictionary;
        }

        /// <summary>
        /// Maps one Authentication row. Here the column names match the property names, and any
        /// NULL column leaves its property at the Authentication default.
        /// </summary>
        private static Authentication GetOAuth(SQLiteDataReader reader)
        {
            var Auth = new Authentication();

            if (reader["FBAppID"] != DBNull.Value)
            {
                Auth.FBAppID = reader["FBAppID"].ToString();
            }

            if (reader["FBAppSecret"] != DBNull.Value)
            {
                Auth.FBAppSecret = reader["FBAppSecret"].ToString();
            }

            if (reader["FacebookAccessToken"] != DBNull.Value)
            {
                Auth.FacebookAccessToken = reader["FacebookAccessToken"].ToString();
            }

            if (reader["Success_Code"] != DBNull.Value)
            {
                Auth.Success_Code = reader["Success_Code"].ToString();
            }

            if (reader["CreateDate"] != DBNull.Value)
            {
                Auth.CreateDate = Convert.ToDateTime(reader["CreateDate"].ToString());
            }

            if (reader["IsActive"] != DBNull.Value)
            {
                Auth.IsActive = Convert.ToBoolean(reader["IsActive"]);
            }

            if (reader["FBAccountID"] != DBNull.Value)
            {
                Auth.FBAccountID = reader["FBAccountID"].ToString();
            }

            if (reader["FBAccountName"] != DBNull.Value)
            {
                Auth.FBAccountName = reader["FBAccountName"].ToString();
            }

            return Auth;
        }

        /// <summary>
        /// Removes the account's rows but leaves page ClientID values alone, unlike
        /// DeleteAPIANDPageAppID.
        /// </summary>
        public static void DeleteOAuth(string FBAccountID)
        {
            string deleteSQL = "DELETE FROM Authentication WHERE FBAccountID=@FBAccountID";
            DBManager.ExecuteNonQuery(deleteSQL, new Dictionary<string, object>() { { "FBAccountID", FBAccountID } });
        }
        #endregion

        /// <summary>
        /// This will check if the page is existing in the database
        /// </summary>
        /// <param name="argPageID"></param>
        /// <returns></returns>
        public static bool IsExistingPage(string argPageID)
        {
            const string selectSQL = "SELECT COUNT(PageID) FROM page WHERE PageID=@pageid";
            // There is no try block here, so a failing query throws to the caller instead of
            // reading as false.
            return Convert.ToInt32(DBManager.ExecuteScalar(selectSQL, new Dictionary<string, object>() { { "pageid", argPageID } })) > 0;
        }

        /// <summary>
        /// This will update page and return true if successful
        /// </summary>
        /// <param name="page"></param>
        /// <returns></returns>
        public static bool UpdatePage(Page page, bool lockit)
        {
            // Works as an upsert: it inserts when no row has the PageID and otherwise updates that
            // row. Returns true when one or more rows are affected. Any exception, including one
            // from building the parameters, gives false.
            string sql;
            var result = false;

            // The existence check and the write are two separate calls against the database.
            if (!IsExistingPage(page.PageID))
            {
                sql = @"INSERT INTO page (PageID, LastUpdatedOn, NextUpdateOn, MaxPostCountDaily, AutoUpdate, AutoQueue, PostDesc, IsPrivate, PostGap, FacebookError, FBScreenName, Createdate, IsActive, DontAutoSearch, Note, PhotoQuality, Disqualify, NextSearchOn, ClientID, SortOrder, SearchText, keywords, LicenseList, SearchLast, ExcludeUserID, PHSettings, AppType, FlickrUserIDs) 
                               VALUES(@PageID, @LastUpdatedOn, @NextUpdateOn, @MaxPostCountDaily, @AutoUpdate, @AutoQueue, @PostDesc, @IsPrivate, @PostGap, @FacebookError, @FBScreenName, @Createdate, @IsActive, @DontAutoSearch, @Note, @PhotoQuality, @Disqualify, @NextSearchOn, @ClientID, @SortOrder, @SearchText, @keywords, @LicenseList, @SearchLast, @ExcludeUserID, @PHSettings, @AppType, @FlickrUserIDs)";
            }
            else
            {
                // The UPDATE writes the same columns as the INSERT, keyed on PageID, and
                // Createdate is overwritten from the page object too. Neither statement writes
                // LastSearchOn; in this class only ChangePageLastSearchDate sets it.
                sql = @"UPDATE page SET LastUpdatedOn=@LastUpdatedOn, DontAutoSearch=@DontAutoSearch, PhotoQuality=@PhotoQuality, Note=@Note, NextUpdateOn=@NextUpdateOn, MaxPostCountDaily=@MaxPostCountDaily, AutoUpdate=@AutoUpdate, AutoQueue=@AutoQueue, PostDesc=@PostDesc, IsPrivate=@IsPrivate 
               , PostGap=@PostGap, FacebookError=@FacebookError, FBScreenName=@FBScreenName, IsActive=@IsActive, Createdate=@Createdate, Disqualify=@Disqualify, NextSearchOn=@NextSearchOn, ClientID=@ClientID, SortOrder=@SortOrder, SearchText=@SearchText, keywords=@keywords, LicenseList=@LicenseList, SearchLast=@SearchLast, ExcludeUserID=@ExcludeUserID, PHSettings=@PHSettings, AppType=@AppType, FlickrUserIDs=@FlickrUserIDs WHERE page.PageID=@PageID";
            }

            try
            {
                // If serialization throws, SerializePhotoSettings returns its initial text, and
                // that is what gets stored. GetPage's DeSerializePhotoSettings then returns null
                // for that text, and GetPage replaces it with a new PhotoSettings.
                string serializedPageSettings = ViralDB.SerializePhotoSettings(page.phSettings);

                // Several properties have different column names: AutoQueued goes to AutoQueue,
                // PostPhotoDesc to PostDesc and Client_ID to ClientID. appType is stored by enum
                // name. flickrUserIDs is joined with a pipe: ["a","b"] becomes "a|b", and GetPage
                // splits it back. A null flickrUserIDs throws inside the try, so the method
                // returns false.
                var dbResult = DBManager.ExecuteNonQuery(
                     sql,
                    new Dictionary<string, object>
                        {
                            { "PageID", page.PageID }, 
                            { "LastUpdatedOn", page.LastUpdatedOn }, 
                            { "NextUpdateOn", page.NextUpdateOn }, 
                            { "MaxPostCountDaily", page.MaxPostCountDaily },
                            { "AutoUpdate", page.AutoUpdate }, 
                            { "AutoQueue", page.AutoQueued },
                            { "PostDesc", page.PostPhotoDesc }, 
                            { "IsPrivate", page.IsPrivate }, 
                            { "PostGap", page.PostGap },
                            { "FacebookError", page.FacebookError }, 
                            { "Createdate", page.Createdate }, 
                            { "IsActive", page.IsActive }, 
                            { "FBScreenName", page.FBScreenName }, 
                            { "DontAutoSearch", page.DontAutoSearch },
                            { "Note", page.Note }, 
                            { "PhotoQuality", page.PhotoQuality }, 
                            { "Disqualify", page.Disqualify },
                            { "NextSearchOn", page.NextSearchOn }, 
                            { "ClientID", page.Client_ID }, 
                            { "SortOrder", page.SortOrder },
                            { "SearchText", page.SearchText }, 
                            { "keywords", page.Keywords },
                            { "LicenseList", page.LicenseList }, 
                            { "SearchLast", page.SearchLast }, 
                            { "ExcludeUserID", page.ExcludeUserID },
                            { "PHSettings", serializedPageSettings },
                            { "AppType", page.appType.ToString() },
                            { "FlickrUserIDs" , string.Join("|", page.flickrUserIDs.ToArray())}
                        });

                if (dbResult > 0)
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
            }

            return result;
        }

        /// <summary>
        /// This will delete the page and its photos
        /// </summary>
        /// <param name="pageid"></param>
        public static void DeletePage(string pageid)
        {
            // Runs two separate statements: first the page row, then every Photos row for the
            // page, whatever state each photo is in.
            DBManager.ExecuteNonQuery("DELETE FROM page WHERE PageID=@pageid", new Dictionary<string, object>() { { "pageid", pageid } });
            DBManager.ExecuteNonQuery("DELETE FROM Photos WHERE PageID=@pageid", new Dictionary<string, object>() { { "pageid", pageid } });
        }

        /// <summary>
        /// This will update the last search date of the page
        /// </summary>
        /// <param name="pageid"></param>
        /// <param name="lastsearchdate"></param>
        public static void ChangePageLastSearchDate(string pageid, DateTime lastsearchdate)
        {
            // LastSearchOn is written only here, because UpdatePage's statements leave that column
            // out.
            const string sql = "UPDATE page SET LastSearchOn=@lastsearchdate WHERE PageID=@pageid";
            DBManager.ExecuteNonQuery(sql, new Dictionary<string, object>() { { "lastsearchdate", lastsearchdate }, { "pageid", pageid } });
        }

        public static void ChangePageNextSearchDate(string pageid, DateTime nextSearchOn)
        {
            // SQLite matches table names without regard to case, so Page here and page elsewhere
            // name the same table.
            const string sql = "UPDATE Page SET NextSearchOn=@nextSearchOn WHERE PageID=@pageid";
            DBManager.ExecuteNonQuery(sql, new Dictionary<string, object>() { { "nextSearchOn", nextSearchOn }, { "pageid", pageid } });

        }

        public static int GetPageCount()
        {
            var dbResult = DBManager.ExecuteScalar("SELECT COUNT(PageID) FROM page");


            return Convert.ToInt32(dbResult);
        }
        /// <summary>
        /// Returns every page keyed by PageID, in no set order. UpdatePage inserts only when no row
        /// has the PageID yet, which keeps the keys unique for the rows it writes. A duplicate key
        /// would make Add throw.
        /// </summary>
        public static Dictionary<string, Page> GetAllPagesFromDB()
        {
            const string selectSQL = "SELECT * FROM page";
            var pages = new Dictionary<string, Page>();
            using (var connection = DBManager.GetConnection())
            {
                using (var reader = new SQLiteCommand(selectSQL, connection).ExecuteReader())
                {
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            var page = GetPage(reader);
                            pages.Add(page.PageID, page);
                            page = null;
                        }
                    }
                }

            }

            return pages;
        }

        /// <summary>
        /// Builds a Page from the current row and fills gaps with defaults. A NULL LastUpdatedOn,
        /// NextUpdateOn, LastSearchOn or NextSearchOn becomes Page.BEGIN_DATE. A NULL
        /// MaxPostCountDaily or PostGap becomes POST_COUNT_DEFAULT. Missing or unreadable settings
        /// become a new PhotoSettings, and missing Flickr user ids become an empty list. All other
        /// NULL columns keep the values from Page's constructor.
        /// </summary>
        private static Page GetPage(SQLiteDataReader reader)
        {
            var page = new Page();

            if (reader["PageID"] != DBNull.Value)
            {
                page.PageID = reader["PageID"].ToString();
            }

            if (reader["AutoUpdate"] != DBNull.Value)
            {
                page.AutoUpdate = Convert.ToBoolean(reader["AutoUpdate"]);
            }

            if (reader["AutoQueue"] != DBNull.Value)
            {
                page.AutoQueued = Convert.ToBoolean(reader["AutoQueue"]);
            }

            if (reader["PostDesc"] != DBNull.Value)
            {
                page.PostPhotoDesc = Convert.ToBoolean(reader["PostDesc"]);
            }
            // Unlike the date columns read in other mappers, these convert the stored value
            // directly and do not go through its string form.
            page.LastUpdatedOn = reader["LastUpdatedOn"] != DBNull.Value ?
                                 Convert.ToDateTime(reader["LastUpdatedOn"]) : Page.BEGIN_DATE;
            page.MaxPostCountDaily = reader["MaxPostCountDaily"] != DBNull.Value ?
                                                 Convert.ToInt32(reader["MaxPostCountDaily"]) : POST_COUNT_DEFAULT;
            page.NextUpdateOn = reader["NextUpdateOn"] != DBNull.Value ?
                                Convert.ToDateTime(reader["NextUpdateOn"]) : Page.BEGIN_DATE;
            page.PostGap = reader["PostGap"] != DBNull.Value ?
                                                 Convert.ToInt32(reader["PostGap"]) : POST_COUNT_DEFAULT;
            if (reader["IsPrivate"] != DBNull.Value)
            {
                page.IsPrivate = Convert.ToBoolean(reader["IsPrivate"]);
            }

            page.LastSearchOn = reader["LastSearchOn"] != DBNull.Value ?
                                Convert.ToDateTime(reader["lastSearchOn"]) : Page.BEGIN_DATE;
            page.NextSearchOn = reader["NextSearchOn"] != DBNull.Value ?
                                Convert.ToDateTime(reader["nextSearchOn"]) : Page.BEGIN_DATE;

            if (reader["CreateDate"] != DBNull.Value)
            {
                page.Createdate = Convert.ToDateTime(reader["CreateDate"]);
            }

            if (reader["FacebookError"] != DBNull.Value)
            {
                page.FacebookError = Convert.ToBoolean(reader["FacebookError"]);
            }

            if (reader["FBScreenName"] != DBNull.Value)
            {
                page.FBScreenName = reader["FBScreenName"].ToString();
            }

            if (reader["IsActive"] != DBNull.Value)
            {
                page.IsActive = Convert.ToBoolean(reader["IsActive"]);
            }

            if (reader["Note"] != DBNull.Value)
            {
                page.Note = reader["Note"].ToString();
            }

            if (reader["PhotoQuality"] != DBNull.Value)
            {
                page.PhotoQuality = Convert.ToInt32(reader["PhotoQuality"]);
            }

            if (reader["DontAutoSearch"] != DBNull.Value)
            {
                page.DontAutoSearch = Convert.ToBoolean(reader["DontAutoSearch"]);
            }

            if (reader["Disqualify"] != DBNull.Value)
            {
                page.Disqualify = Convert.ToBoolean(reader["Disqualify"]);
            }

            if (reader["LicenseList"] != DBNull.Value)
            {
                page.LicenseList =reader["LicenseList"].ToString();
            }

            if (reader["ClientID"] != DBNull.Value)
            {
                page.Client_ID = reader["ClientID"].ToString();
            }

            if (reader["SortOrder"] != DBNull.Value)
            {
                page.SortOrder = reader["SortOrder"].ToString();
            }

            if (reader["SearchText"] != DBNull.Value)
            {
                page.SearchText = reader["SearchText"].ToString();
            }

            if (reader["keywords"] != DBNull.Value)
            {
                page.Keywords = reader["keywords"].ToString();
            }

            if (reader["SearchLast"] != DBNull.Value)
            {
                // A SearchLast that is not numeric text throws a FormatException here. Nothing in
                // this method catches it, so it ends the whole listing that called GetPage.
                page.SearchLast = Convert.ToInt32(reader["SearchLast"].ToString());
            }

            if (reader["ExcludeUserID"] != DBNull.Value)
            {
                page.ExcludeUserID = reader["ExcludeUserID"].ToString();
            }


            if (reader["AppType"] != DBNull.Value)
            {
                // An AppType name that is not in AppTypes makes Enum.Parse throw, which also ends
                // the listing that called GetPage.
                page.appType = (AppTypes)Enum.Parse(typeof(AppTypes), reader["AppType"].ToString());
            }
            if (reader["PHSettings"] != DBNull.Value)
            {
                string phSettings = reader["PHSettings"].ToString();
                page.phSettings = ViralDB.DeSerializePhotoSettings(phSettings);

            }

            if (page.phSettings == null)
            {
                page.phSettings = new PhotoSettings();
            }

            if (reader["FlickrUserIDs"] != DBNull.Value)
            {
                // Empty pieces are dropped, so "a||b|" reads back as ["a","b"], and an empty
                // stored string reads back as an empty list.
                string[] userIDs =
                    reader["FlickrUserIDs"].ToString().Split(new string[] {"|"}, StringSplitOptions.RemoveEmptyEntries);
                page.flickrUserIDs = new List<string>(userIDs);
            }
            else
            {
                page.flickrUserIDs = new List<string>();
            }
            return page;
        }

        /// <summary>
        /// This will return all the pages that is set to automatic search
        /// where NextSearchOn is before the current datetime plus three hours therefore 
        /// page to search
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, Page> GetFlickrSchedularPagesFromDB()
        {
            // The look-ahead is three hours. When this runs at 09:00, a page whose NextSearchOn is
            // 11:30 is returned and one at 12:30 is not. Pages with DontAutoSearch set are always
            // left out. Results are keyed by PageID.
            const string sql = @"SELECT * FROM page WHERE NextSearchOn < @datenow AND DontAutoSearch = 0";
            var pages = new Dictionary<string, Page>();
            using (var connection = DBManager.GetConnection())
            {
                var cmd = new SQLiteCommand(sql, connection);
                cmd.Parameters.Add("datenow", DbType.Date);
                cmd.Parameters["datenow"].Value = DateTime.Now.AddHours(3);
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            var page = GetPage(reader);
                            pages.Add(page.PageID, page);
                            page = null;
                        }
                    }
                }

            }

            return pages;
        }

        public static Dictionary<string, Page> GetFBSchedularPagesFromDB()
        {
            // Returns pages whose NextUpdateOn is already earlier than the current time and whose
            // AutoUpdate flag is set. Unlike the search query above, there is no look-ahead.
            // SQLite column names ignore case, so Autoupdate matches AutoUpdate.
            const string sql = @"SELECT * FROM page WHERE NextUpdateOn < @datenow AND Autoupdate = 1";
            var pages = new Dictionary<string, Page>();
            using (var connection = DBManager.GetConnection())
            {
                var cmd = new SQLiteCommand(sql, connection);
                cmd.Parameters.Add("datenow", DbType.Date);
                cmd.Parameters["datenow"].Value = DateTime.Now;
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            var page = GetPage(reader);
                            pages.Add(page.PageID, page);
                            page = null;
                        }
                    }
                }

            }

            return pages;
        }

        /// <summary>
        /// This will change the next update date, usually this will happen after the photo has been
        /// update to the page
        /// </summary>
        /// <param name="id"></param>
        /// <param name="nextupdatedate"></param>
        public static void ChangePageNextUpdateDate(string id, DateTime nextupdatedate)
        {
            // Only NextUpdateOn changes, and the page's other columns are not touched.
            const string sql = @"UPDATE page SET NextUpdateOn=@NextUpdateOn WHERE PageID= @id";
            DBManager.ExecuteNonQuery(sql, new Dictionary<string, object>() { { "NextUpdateOn", nextupdatedate }, { "id", id } });
        }

        /// <summary>
        /// This will change the page last update date, usually this will 
        /// be the same as the day when it the last post was made
        /// </summary>
        /// <param name="id"></param>
        /// <param name="lasteupdatedate"></param>
        public static void ChangePageLastUpdateDate(int id, DateTime lasteupdatedate)
        {
            const string sql = @"UPDATE page SET LastUpdatedOn=@LastUpdatedOn WHERE PageID=@id";
            DBManager.ExecuteNonQuery(sql, new Dictionary<string, object>() { { "LastUpdatedOn", lasteupdatedate }, { "id", id } });
        }

        /// <summary>
        /// This will return the total number of photos that are not posted in the page
        /// </summary>
        /// <param name="pageid"></param>
        /// <returns></returns>
        public static int GetUnpostedPhotoCount(string pageid)
        {
            // Counts the pending collected photos: not posted, not queued, not in error and not
            // hidden. This is the same filter that GetUnpostedPhotos and GetPhotoMaxID use, so
            // this count matches the rows that paging over those methods can return.
            const string sql = @"SELECT COUNT(ID) FROM Photos WHERE PageID=@pageid AND Posted=0 AND IsError = 0 AND IsHide = 0 and IsQueued=0";
            var dbResult = DBManager.ExecuteScalar(
                    sql,
                    new Dictionary<string, object>() { { "pageid", pageid } });
            return Convert.ToInt32(dbResult);
        }

        /// <summary>
        /// Returns the number of photos posted to the page since the given time
        /// </summary>
        public static int GetPostedPhotoCount(string pageid, DateTime since)
        {
            // The lower bound is inclusive. With since set to today's midnight, the result counts
            // every photo posted today. Postedon is the column that UpdatePhoto writes.
            const string sql = @"SELECT COUNT(ID) FROM Photos WHERE PageID=@pageid AND Posted=1 AND Postedon >= @since";
            var dbResult = DBManager.ExecuteScalar(
                    sql,
                    new Dictionary<string, object>() { { "pageid", pageid }, { "since", since } });
            return Convert.ToInt32(dbResult);
        }

        public static int GetQueuedPhotoCount(string pageid)
        {
            // Does not require Downloaded, unlike GetUnpostedFilePhotos, so this count can be
            // larger than that list.
            const string sql = @"SELECT COUNT(ID) FROM Photos WHERE PageID=@pageid AND Posted=0 and IsQueued=1 AND IsError = 0 AND IsHide = 0";
            var dbResult = DBManager.ExecuteScalar(
                    sql,
                    new Dictionary<string, object>() { { "pageid", pageid } });

            return Convert.ToInt32(dbResult);
        }
        /// <summary>
        /// This will check if the photo is existing in the photos table, returns
        /// true if it is existing, otherwise false
        /// </summary>
        /// <param name="photoID"></param>
        /// <param name="pageid"></param>
        /// <returns></returns>
        public static bool IsPhotoExisting(string photoID, string pageid)
        {
            // The check is per page, so the same service photo can be stored once for each page
            // that collects it.
            const string sql = @"SELECT COUNT(ID) FROM Photos WHERE PhotoID=@PhotoID AND PageID=@pageid";
            return Convert.ToInt32(
                DBManager.ExecuteScalar(
                    sql,
                    new Dictionary<string, object>() { { "PhotoID", photoID }, { "pageid", pageid } })) > 0;
        }

        /// <summary>
        /// This will save the photo that was searched to the database
        /// </summary>
        /// <param name="ph"></param>
        /// <param name="pageID"></param>
        /// <returns></returns>
        public static int SavePhoto(FlickrNet.Photo ph, string pageID, bool IsQueued)
        {
            // Adds a new row that is not posted, not downloaded, not in error and not hidden, and
            // queued only if the caller asks. QueuedOn is set to now even when the row is not
            // queued. PhotoData holds the whole FlickrNet.Photo as Base64. The method returns the
            // affected-row count, 1 on success, and not the new row ID. Exceptions reach the
            // caller.
            const string insertSQL = @"INSERT INTO Photos (PageID, Thumbnail, CollectedOn, Posted, Downloaded, IsError, Reason, IsHide, PhotoData, PhotoID, IsQueued, QueuedOn) 
                                       VALUES(@PageID,@Thumbnail, @CollectedOn, @Posted, @Downloaded, @IsError, @Reason, @IsHide, @PhotoData, @PhotoID, @IsQueued, @QueuedOn)";
            var result = 0;
            result = DBManager.ExecuteNonQuery(insertSQL,
                                             new Dictionary<string, object>()
                                                 {
                                                     { "PageID", pageID }, 
                                                     { "Thumbnail", ph.SquareThumbnailUrl }, 
                                                     { "CollectedOn", DateTime.Now }, 
                                                     { "Posted", false }, 
                                                     { "Downloaded", false }, 
                                                     { "Reason", "" }, 
                                                     { "IsError", false }, 
                                                     { "IsHide", false }, 
                                                     { "PhotoData", Serialize(ph) }, 
                                                     { "PhotoID", ph.PhotoId }, 
                                                     { "IsQueued", IsQueued }, 
                                                     { "QueuedOn", DateTime.Now }
                                                 });


            return result;
        }

        /// <summary>
        /// Deletes by thumbnail URL across all pages, so every page's row with that URL is removed.
        /// </summary>
        public static void DeleteFilePhoto(string thumbUrl)
        {
            var deleteSQL = "DELETE FROM Photos WHERE Thumbnail=@thumbUrl";
            DBManager.ExecuteNonQuery(deleteSQL, new Dictionary<string, object>() { { "thumbUrl", thumbUrl } });
        }
        /// <summary>
        /// This will return all the photos that are from Queue
        /// </summary>
        /// <param name="fbPageId"></param>
        /// <returns></returns>
        public static List<VPhoto> GetUnpostedFilePhotos(string fbPageId)
        {
            // Returns all queued, downloaded, pending rows for the page, oldest QueuedOn first,
            // with no paging limit. The result is an empty list, not null, when there are none.
            const string sql =
                @"SELECT * FROM Photos WHERE PageID=@pageid AND Posted = 0 and IsQueued=1 AND IsError = 0 AND IsHide = 0 AND Downloaded = 1 ORDER BY QueuedOn ASC";

            VPhoto vPhoto = null;
            var result = new List<VPhoto>();

            using (var connection = DBManager.GetConnection())
            {
                var cmd = new SQLiteCommand(sql, connection);
                cmd.Parameters.AddWithValue("pageid", fbPageId);
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            vPhoto = GetPhoto(reader);
                            result.Add(vPhoto);
                            vPhoto = null;
                        }
                    }
                }

            }


            return result;
        }
        /// <summary>
        /// Unlike SavePhoto, the row starts as downloaded and queued, and PhotoID comes from the
        /// caller's integer rather than from the service photo. These Downloaded rows are the ones
        /// that GetFilePhotoID's filter looks at.
        /// </summary>
        public static int SavePhotoFromFile(FlickrNet.Photo ph, string pageID, int photoID)
        {
            const string insertSQL = @"INSERT INTO Photos (PageID, Thumbnail, CollectedOn, Posted, Downloaded, IsError, Reason, IsHide, PhotoData, PhotoID, IsQueued, QueuedOn) 
                                       VALUES(@PageID,@Thumbnail, @CollectedOn, @Posted, @Downloaded, @IsError, @Reason, @IsHide, @PhotoData, @PhotoID, @IsQueued, @QueuedOn)";
            var result = DBManager.ExecuteNonQuery(insertSQL,
                                             new Dictionary<string, object>()
                                                 {
                                                     { "PageID", pageID }, 
                                                     { "Thumbnail", ph.SquareThumbnailUrl }, 
                                                     { "CollectedOn", DateTime.Now }, 
                                                     { "Posted", false }, 
                                                     { "Downloaded", true }, 
                                                     { "Reason", "" }, 
                                                     { "IsError", false }, 
                                                     { "IsHide", false }, 
                                                     { "PhotoData", Serialize(ph) }, 
                                                     { "PhotoID", photoID }, 
                                                     { "IsQueued", true },
                                                     { "QueuedOn", DateTime.Now }
                                                 });

            return result;
        }

        /// <summary>
        /// This will return the maximum file photo id
        /// </summary>
        /// <returns></returns>
        public static int GetFilePhotoID()
        {
            // Takes the maximum over every page's downloaded rows, not just one page's. With
            // stored PhotoIDs 3 and 7 it returns 7. With no such row, MAX gives NULL, which the
            // check below turns into 0.
            const string sql = "SELECT MAX(PhotoID) FROM Photos WHERE Downloaded=1";

            var dbResult = DBManager.ExecuteScalar(sql);

            return Convert.ToInt32(dbResult == null || dbResult is DBNull ? 0 : dbResult);
        }

        /// <summary>
        /// This will update the photo, usually this will happen when the photo is posted to the page
        /// </summary>
        /// <param name="ph"></param>
        /// <returns></returns>
        public static int UpdatePhoto(VPhoto ph)
        {
            // Only the photo's own row is updated, so the same service photo collected for another
            // page keeps its state. QueuedOn is reset to now on each call. So a queued photo that
            // passes through here moves to the end of any QueuedOn-ordered list.
            const string sql =
                @"UPDATE Photos SET IsError=@IsError, Reason=@Reason, Posted=@Posted, Postedon=@Postedon, Downloaded=@Downloaded, PostedID=@PostedID, IsHide=@IsHide, PhotoData=@PhotoData, IsQueued=@IsQueued, QueuedOn=@QueuedOn WHERE ID=@ID";
            // Every state column is set from ph, so the caller has to pass the photo's full
            // current state; any field left at its default overwrites the stored value. PhotoData
            // is serialized again from ph.photo. Returns the affected-row count, which is 0 when
            // no row has ph.ID.
            var result = 0;
            result = DBManager.ExecuteNonQuery(sql,
                                             new Dictionary<string, object>()
                                                 {
                                                     { "IsError", ph.IsError }, 
                                                     { "Reason", ph.Reason }, 
                                                     { "Posted", ph.Posted }, 
                                                     { "Postedon", ph.PostedOn }, 
                                                     { "Downloaded", ph.Downloaded }, 
                                                     { "PostedID", ph.PostedID }, 
                                                     { "IsHide", ph.IsHide }, 
                                                     { "PhotoData", Serialize(ph.photo) }, 
                                                     { "ID", ph.ID }, 
                                                     { "IsQueued", ph.IsQueued }, 
                                                     { "QueuedOn", DateTime.Now }
                                                 });

            return result;
        }

        /// <summary>
        /// Produces Base64 text so the binary BinaryFormatter output fits a text column. The photo
        /// object has to be serializable by BinaryFormatter. On any exception the method returns
        /// its initial value and not partial data.
        /// </summary>
        public static string Serialize(FlickrNet.Photo ph)
        {
            var serializedMemberObject = "";
            try
            {
                // Create an instance of the MemoryStream class
                MemoryStream memoryStream = new MemoryStream();

                // Create an instance of the BinaryFormatter class
                BinaryFormatter binaryFormatter = new BinaryFormatter();

                // Serialize the object to the memory stream
                binaryFormatter.Serialize(memoryStream, ph);

                // Convert the stream to a Base 64 string
                serializedMemberObject = Convert.ToBase64String(memoryStream.ToArray());
                memoryStream.Close();
                memoryStream.Dispose();

            }
            catch
            {
                // Error in serializing object
            }
            // Return the string containing the serialized data
            return serializedMemberObject;
        }

        /// <summary>
        /// Works the same way as Serialize, but for a page's PhotoSettings. UpdatePage stores its
        /// output in the PHSettings column.
        /// </summary>
        public static string SerializePhotoSettings(PhotoSettings phSettings)
        {
            var serializedMemberObject = "";
            try
            {
                // Create an instance of the MemoryStream class
                MemoryStream memoryStream = new MemoryStream();

                // Create an instance of the BinaryFormatter class
                BinaryFormatter binaryFormatter = new BinaryFormatter();

                // Serialize the object to the memory stream
                binaryFormatter.Serialize(memoryStream, phSettings);

                // Convert the stream to a Base 64 string
                serializedMemberObject = Convert.ToBase64String(memoryStream.ToArray());
                memoryStream.Close();
                memoryStream.Dispose();

            }
            catch
            {
                // Error in serializing object
            }
            // Return the string containing the serialized data
            return serializedMemberObject;
        }

        /// <summary>
        /// Reverses Serialize. Text that is not valid Base64, a failed deserialization, or data
        /// holding another type (the as cast) all return null, and GetPhoto replaces a null with an
        /// empty photo.
        /// </summary>
        public static FlickrNet.Photo DeSerialize(string phData)
        {
            FlickrNet.Photo ph = null;

            try
            {
                MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(phData));

                BinaryFormatter binaryFormatter = new BinaryFormatter();

                ph = binaryFormatter.Deserialize(memoryStream) as FlickrNet.Photo;
                memoryStream.Close();
                memoryStream.Dispose();
            }
            catch
            {
                // Error in deserializing object
            }

            return ph;
        }

        /// <summary>
        /// Reverses SerializePhotoSettings and returns null in the same failure cases. GetPage
        /// replaces a null with a new PhotoSettings.
        /// </summary>
        public static PhotoSettings DeSerializePhotoSettings(string phSettings)
        {
            PhotoSettings ph = null;

            try
            {
                MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(phSettings));

                BinaryFormatter binaryFormatter = new BinaryFormatter();

                ph = binaryFormatter.Deserialize(memoryStream) as PhotoSettings;
                memoryStream.Close();
                memoryStream.Dispose();
            }
            catch
            {
                // Error in deserializing object
            }

            return ph;
        }

        /// <summary>
        /// This will create a new photo
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        private static VPhoto GetPhoto(SQLiteDataReader reader)
        {
            // Maps one Photos row. Flag and date columns that are NULL keep VPhoto's defaults. ID
            // is read as an Int32, which is the key that UpdatePhoto, HidePhotoFromID and
            // QueuePhoto use.
            var photo = new VPhoto();

            if (reader["PageID"] != DBNull.Value)
            {
                photo.PageID = reader["PageID"].ToString();
            }

            if (reader["CollectedOn"] != DBNull.Value)
            {
                photo.CollectedOn = Convert.ToDateTime(reader["CollectedOn"]);
            }

            if (reader["ID"] != DBNull.Value)
            {
                photo.ID = Convert.ToInt32(reader["ID"]);
            }

            if (reader["Posted"] != DBNull.Value)
            {
                photo.Posted = Convert.ToBoolean(reader["Posted"]);
            }

            if (reader["Postedon"] != DBNull.Value)
            {
                photo.PostedOn = Convert.ToDateTime(reader["Postedon"]);
            }

            if (reader["Downloaded"] != DBNull.Value)
            {
                photo.Downloaded = Convert.ToBoolean(reader["Downloaded"]);
            }

            if (reader["PostedID"] != DBNull.Value)
            {
                photo.PostedID = reader["PostedID"].ToString();
            }

            if (reader["IsError"] != DBNull.Value)
            {
                photo.IsError = Convert.ToBoolean(reader["IsError"]);
            }

            if (reader["IsHide"] != DBNull.Value)
            {
                photo.IsHide = Convert.ToBoolean(reader["IsHide"]);
            }

            if (reader["Reason"] != DBNull.Value)
            {
                photo.Reason = reader["Reason"].ToString();
            }

            if (reader["IsQueued"] != DBNull.Value)
            {
                photo.IsQueued = Convert.ToBoolean(reader["IsQueued"]);
            }

            var serializedInfo = reader["PhotoData"].ToString();
            // DeSerialize returns null when the stored data can't be read back; such a row gets an
            // empty photo, as GetPage gives a default PhotoSettings.
            photo.photo = DeSerialize(serializedInfo) ?? new FlickrNet.Photo();
            // After this step, callers always get a non-null Description, even for photos rebuilt
            // from stored data that had none.
            if (photo.photo.Description == null)
            {
                photo.photo.Description = "";
            }


            return photo;
        }
        /// <summary>
        /// This will return photo based on the id 
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static VPhoto GetPhotoFromID(int id)
        {
            // Returns null when no row has the id, and otherwise the first row the reader returns.
            const string sql = @"SELECT * FROM Photos WHERE ID=@photoid";
            VPhoto vPhoto = null;

            using (var connection = DBManager.GetConnection())
            {
                var cmd = new SQLiteCommand(sql, connection);
                cmd.Parameters.AddWithValue("photoid", id);

                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.HasRows)
                    {
                        reader.Read();
                        vPhoto = GetPhoto(reader);
                    }
                }

            }

            return vPhoto;
        }

        /// <summary>
        /// This will hide the photo, this is usually the result of deleting the photo from the page
        /// </summary>
        /// <param name="id"></param>
        public static void HidePhotoFromID(int id)
        {
            // Only IsHide changes. Every unposted, queued and error list and count in this class
            // requires IsHide = 0, so the photo drops out of all of them. ClearHistory can later
            // delete hidden rows.
            const string sql = @"UPDATE Photos SET IsHide=@IsHide WHERE ID=@id";
            DBManager.ExecuteNonQuery(sql, new Dictionary<string, object>() { { "IsHide", true }, { "id", id } });
        }

        public static void QueuePhoto(int id)
        {
            // Sets IsQueued and restamps QueuedOn with the current time, leaving Posted and
            // IsError as they are. A pending photo therefore moves from the unposted lists to the
            // end of the QueuedOn-ordered queue lists.
            const string sql = @"UPDATE Photos SET IsQueued=@IsQueued, QueuedOn=@QueuedOn WHERE ID=@id";
            DBManager.ExecuteNonQuery(sql, new Dictionary<string, object>() { { "IsQueued", true }, { "id", id }, { "QueuedOn", DateTime.Now } });
        }

        /// <summary>
        /// This will return the unposted photos for the page
        /// </summary>
        /// <param name="fbPageId"></param>
        /// <param name="curPage"></param>
        /// <param name="pagesize"></param>
        /// <param name="lastID"></param>
        /// <returns></returns>
        public static List<VPhoto> GetUnpostedPhotos(string fbPageId, int curPage, int pagesize, int lastID)
        {
            // Pages by ID, from newest to oldest. Take unposted IDs 50, 48, 45 and 40 with
            // pagesize 2. Page 1 uses ID <= 50 and returns 50 and 48. The caller then passes
            // lastID 48, and ID < 48 returns 45 and 40. When curPage is above 1 but lastID is 0,
            // the listing starts again at the top. The method returns null, not an empty list,
            // when the page has no matching rows.
            var photosMaxID = GetPhotoMaxID(fbPageId);
            // pagesize is an int, so only digits are joined into the SQL text.
            var sql = @"SELECT * FROM Photos WHERE PageID=@pageid AND Posted = 0 and IsQueued=0 AND IsError = 0 AND IsHide = 0 AND ID <= @startid ORDER BY ID DESC LIMIT " + pagesize;
            if (photosMaxID > 0)
            {

                if (curPage > 1 && lastID > 0)
                {
                    photosMaxID = lastID;
                    sql = @"SELECT * FROM Photos WHERE PageID=@pageid AND Posted = 0 AND IsQueued=0 and IsError = 0 AND IsHide = 0 AND ID < @startid ORDER BY ID DESC LIMIT " + pagesize;
                }

                VPhoto vPhoto = null;
                var result = new List<VPhoto>();

                using (var connection = DBManager.GetConnection())
                {
                    var cmd = new SQLiteCommand(sql, connection);
                    cmd.Parameters.AddWithValue("pageid", fbPageId);
                    cmd.Parameters.AddWithValue("startid", photosMaxID);

                    using (var reader = cmd.ExecuteReader())
                    {
                        if (reader.HasRows)
                        {
                            while (reader.Read())
                            {
                                vPhoto = GetPhoto(reader);
                                result.Add(vPhoto);
                                vPhoto = null;
                            }
                        }
                    }

                }


                return result;
            }

            return null;
        }

        /// <summary>
        /// Returns null, not an empty list, when the page has no pending queued rows. Take rows
        /// with QueuedOn and ID of (t1,5), (t1,9) and (t2,3), and pagesize 2. The first page
        /// returns 5 and 9. With lastID 9, the next page takes the rows after (t1,9) and returns 3.
        /// If the lastID row no longer exists, the subquery gives NULL, no row compares greater,
        /// and the page comes back empty.
        /// </summary>
        public static List<VPhoto> GetUnpostedQueuedPhotos(string fbPageId, int curPage, int pagesize, int lastID)
        {
            var photosMaxID = GetQueuedPhotoMaxID(fbPageId);
            // Rows come back in QueuedOn order (ID breaks ties), oldest queue time first. The first
            // page's bound is the highest queued ID, so it takes in every queued row.
            var sql = @"SELECT * FROM Photos WHERE PageID=@pageid AND Posted = 0 and IsQueued=1 AND IsError = 0 AND IsHide = 0 AND ID <= @startid ORDER BY QueuedOn ASC, ID ASC LIMIT " + pagesize;
            if (photosMaxID > 0)
            {

                if (curPage > 1 && lastID > 0)
                {
                    photosMaxID = lastID;
                    // A later page continues after lastID, the last row shown, in the same order.
                    sql = @"SELECT * FROM Photos WHERE PageID=@pageid AND Posted = 0 AND IsQueued=1 and IsError = 0 AND IsHide = 0 AND (QueuedOn, ID) > (SELECT QueuedOn, ID FROM Photos WHERE ID=@startid) ORDER BY QueuedOn ASC, ID ASC LIMIT " + pagesize;
                }

                VPhoto vPhoto = null;
                var result = new List<VPhoto>();

                using (var connection = DBManager.GetConnection())
                {
                    var cmd = new SQLiteCommand(sql, connection);
                    cmd.Parameters.AddWithValue("pageid", fbPageId);
                    cmd.Parameters.AddWithValue("startid", photosMaxID);

                    using (var reader = cmd.ExecuteReader())
                    {
                        if (reader.HasRows)
                        {
                            while (reader.Read())
                            {
                                vPhoto = GetPhoto(reader);
                                result.Add(vPhoto);
                                vPhoto = null;
                            }
                        }
                    }

                }


                return result;
            }

            return null;
        }
        /// <summary>
        /// Returns the maximum id of unposted photos
        /// </summary>
        /// <param name="pageid"></param>
        /// <returns></returns>
        public static int GetPhotoMaxID(string pageid)
        {
            // When no row matches, MAX gives DBNull and the method returns 0. A null scalar would
            // also convert to 0.
            const string sql = @"SELECT MAX(ID) FROM Photos WHERE PageID=@pageid AND IsError = 0 And IsHide = 0 And Posted = 0 and IsQueued=0";
            var dbResult = DBManager.ExecuteScalar(
                    sql,
                    new Dictionary<string, object>() { { "pageid", pageid } });
            if (dbResult != DBNull.Value)
            {
                return Convert.ToInt32(dbResult);
            }

            return 0;
        }

        /// <summary>
        /// Returns the maximum id of the unposted error photos
        /// </summary>
        /// <param name="pageid"></param>
        /// <returns></returns>
        public static int GetPhotoMaxIDError(string pageid)
        {
            // Unlike GetPhotoMaxID, this query ignores IsQueued, so error rows that are queued
            // count toward the maximum.
            const string sql = @"SELECT MAX(ID) FROM Photos WHERE PageID=@pageid AND IsError = 1 And IsHide = 0 And Posted = 0";
            var dbResult = DBManager.ExecuteScalar(
                    sql,
                    new Dictionary<string, object>() { { "pageid", pageid } });
            if (dbResult != DBNull.Value)
            {
                return Convert.ToInt32(dbResult);
            }

            return 0;
        }

        public static int GetQueuedPhotoMaxID(string pageid)
        {
            // Uses the same filter as GetQueuedPhotoCount. GetUnpostedQueuedPhotos uses the result
            // to decide whether any queued rows exist and as the first page's bound.
            const string sql = @"SELECT MAX(ID) FROM Photos WHERE PageID=@pageid AND IsError = 0 And IsHide = 0 And Posted = 0 and IsQueued=1";
            var dbResult = DBManager.ExecuteScalar(
                    sql,
                    new Dictionary<string, object>() { { "pageid", pageid } });
            if (dbResult != DBNull.Value)
            {
                return Convert.ToInt32(dbResult);
            }

            return 0;
        }


        /// <summary>
        /// This will return posted photos and unposted photos
        /// </summary>
        /// <param name="IsError"></param>
        /// <param name="IsPosted"></param>
        /// <param name="IsHide"></param>
        /// <param name="fbPageId"></param>
        /// <param name="curPage"></param>
        /// <param name="pagesize"></param>
        /// <param name="lastID"></param>
        /// <returns></returns>
        public static List<VPhoto> GetPhotos(bool IsError, bool IsPosted, bool IsHide, string fbPageId, int curPage, int pagesize, int lastID)
        {
            // Pages over any combination of the three flags, newest ID first, with the same lastID
            // scheme as GetUnpostedPhotos. IsQueued is not filtered. So IsPosted=false,
            // IsError=false, IsHide=false returns both pending and queued rows, unlike
            // GetUnpostedPhotos. The result is null when no row is in the requested states.
            int isError = 0;
            int isPosted = 0;
            int isHide = 0;
            if (IsError)
            {
                isError = 1;
            }

            if (IsHide)
            {
                isHide = 1;
            }

            if (IsPosted)
            {
                isPosted = 1;
            }

            // The three flags are turned into 0 or 1 above, so only those digits are joined into
            // the SQL text. pagesize is an int, so it is always joined as digits. The starting
            // bound is the highest ID of the rows in the requested states, 0 when there are none.
            var photosMaxID = Convert.ToInt32(DBManager.ExecuteScalar("SELECT IFNULL(MAX(ID), 0) FROM Photos WHERE PageID=@pageid AND Posted = @posted AND IsError = @error AND IsHide = @hide",
                new Dictionary<string, object>() { { "pageid", fbPageId }, { "posted", isPosted }, { "error", isError }, { "hide", isHide } }));
            var sql = @"SELECT * FROM Photos WHERE PageID=@pageid AND Posted = " + isPosted + " AND IsError = " + isError + " AND IsHide = " + isHide + " AND ID <= @startid ORDER BY ID DESC LIMIT " + pagesize;
            if (photosMaxID > 0)
            {
                if (curPage > 1 && lastID > 0)
                {
                    photosMaxID = lastID;
                    sql = @"SELECT * FROM Photos WHERE PageID=@pageid AND Posted = " + isPosted + " AND IsError = " + isError + " AND IsHide = " + isHide + " AND ID < @startid ORDER BY ID DESC LIMIT " + pagesize;
                }

                VPhoto vPhoto = null;
                var result = new List<VPhoto>();

                using (var connection = DBManager.GetConnection())
                {
                    var cmd = new SQLiteCommand(sql, connection);
                    cmd.Parameters.AddWithValue("pageid", fbPageId);
                    cmd.Parameters.AddWithValue("startid", photosMaxID);

                    using (var reader = cmd.ExecuteReader())
                    {
                        if (reader.HasRows)
                        {
                            while (reader.Read())
                            {
                                vPhoto = GetPhoto(reader);
                                result.Add(vPhoto);
                                vPhoto = null;
                            }
                        }
                    }

                }


                return result;
            }

            return null;
        }

        /// <summary>
        /// Returns the number of error photos
        /// </summary>
        /// <param name="pageid"></param>
        /// <returns></returns>
        public static int GetErrorPhotoCount(string pageid)
        {
            // SQLite ignores case in table names, so photos is the same Photos table. Queued error
            // rows are counted too.
            const string sql = @"SELECT COUNT(ID) FROM photos WHERE PageID=@pageid AND Posted=0 AND IsError=1 AND IsHide = 0";
            var dbResult = DBManager.ExecuteScalar(
                    sql,
                    new Dictionary<string, object>() { { "pageid", pageid } });
            return Convert.ToInt32(dbResult);
        }


        public static void DeletePhotoError(string pageid)
        {
            // Despite the name, this hides error rows rather than deleting them. It does not
            // filter on Posted, so posted rows marked as errors are hidden as well. ClearHistory
            // can later delete these rows once they are older than its cutoff.
            const string sql = @"UPDATE photos set IsHide = 1 WHERE IsError = 1 AND PageID=@pageid";
            DBManager.ExecuteNonQuery(
                    sql,
                    new Dictionary<string, object>() { { "pageid", pageid } });
        }
        public static void ClearHistory(string pageID)
        {
            // Deletes rows collected more than ten days ago that are posted, in error or hidden.
            // Pending and queued rows are kept however old they are. If it runs on day 20, a
            // posted row collected on day 5 is removed, and one collected on day 12 is kept.
            const string sql = @"DELETE FROM Photos where PageID = @pageID and CollectedOn < @CollectedOn and (Posted = 1 or IsError = 1 or IsHide = 1)";
            DBManager.ExecuteNonQuery(
                    sql, new Dictionary<string, object>() { { "pageID", pageID }, { "CollectedOn", DateTime.Now.AddDays(-10) } });
        }

        private static object lockobj = new object();
        public static VPhoto GetPhotoForSchedular(string pageid)
        {
            // Picks the lowest ID among the page's pending queued rows and ignores QueuedOn,
            // unlike GetUnpostedFilePhotos and GetUnpostedQueuedPhotos. Downloaded is not
            // required. The method returns null when nothing is queued.
            const string sql = @"SELECT * FROM Photos WHERE PageID=@pageid AND IsError = 0 And IsHide = 0 And Posted = 0 and IsQueued = 1 ORDER BY ID LIMIT 1";

            VPhoto vPhoto = null;

            using (var connection = DBManager.GetConnection())
            {
                var cmd = new SQLiteCommand(sql, connection);
                cmd.Parameters.AddWithValue("pageid", pageid);

                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.HasRows)
                    {
                        reader.Read();
                        vPhoto = GetPhoto(reader);
                    }
                }

            }

            return vPhoto;
        }
        #endregion
    }
}
