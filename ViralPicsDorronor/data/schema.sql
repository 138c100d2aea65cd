CREATE TABLE Apps (AppID TEXT, AppSecret TEXT, CreateDate DATETIME, AppType TEXT);
CREATE TABLE Authentication (FBAppID TEXT, FBAppSecret TEXT, FacebookAccessToken TEXT, Success_Code TEXT,
    CreateDate DATETIME, IsActive BOOLEAN, FBAccountID TEXT, FBAccountName TEXT);
CREATE TABLE TwitAuth (AppID TEXT, AppSecret TEXT, AccessToken TEXT, AccessSecret TEXT, CreateDate DATETIME,
    IsActive BOOLEAN, UserID TEXT, ScreenName TEXT);
CREATE TABLE page (PageID TEXT PRIMARY KEY, LastUpdatedOn DATETIME, NextUpdateOn DATETIME, MaxPostCountDaily INTEGER,
    AutoUpdate BOOLEAN, AutoQueue BOOLEAN, PostDesc BOOLEAN, IsPrivate BOOLEAN, PostGap INTEGER, FacebookError BOOLEAN,
    FBScreenName TEXT, Createdate DATETIME, IsActive BOOLEAN, DontAutoSearch BOOLEAN, Note TEXT, PhotoQuality INTEGER,
    Disqualify BOOLEAN, LastSearchOn DATETIME, NextSearchOn DATETIME, ClientID TEXT, SortOrder TEXT, SearchText TEXT,
    keywords TEXT, LicenseList TEXT, SearchLast INTEGER, ExcludeUserID TEXT, PHSettings TEXT, AppType TEXT,
    FlickrUserIDs TEXT);
CREATE TABLE Photos (ID INTEGER PRIMARY KEY AUTOINCREMENT, PageID TEXT, Thumbnail TEXT, CollectedOn DATETIME,
    Posted BOOLEAN, Postedon DATETIME, Downloaded BOOLEAN, IsError BOOLEAN, Reason TEXT, IsHide BOOLEAN,
    PhotoData TEXT, PhotoID NUMERIC, PostedID TEXT, IsQueued BOOLEAN, QueuedOn DATETIME);
