using System;
using System.IO;
using System.Windows.Forms;
using FlickrNet;



namespace ViralPicsDorronor
{
	public class Globals
	{
		#region Flickr Globals
		public const string DATA_PATH = @"\data\\database_pics.db";

		public const string DB_NAME = "videojeet.mdb";
		public const int SEARCH_GAP = 3;

		public const string BITLY_USERNAME = "YOUR_BITLY_USERNAME";
		public const string BITLY_API_KEY = "YOUR_BITLY_API_KEY";

		public const string COMPANY_NAME = "valtevia";
		public const string APP_NAME ="ViralPics";
		public const string APP_CODE = "ViralPics";
		public const int DATABASE_VERSION = 4;
		#endregion Flickr Globals

		public static readonly string DB_CONNSTRING;
		
		#region Constructors
		/// <summary>
		/// This connection string points at a Jet OLE DB file in a different application data
		/// subfolder, not at the SQLite file DBManager opens.
		/// </summary>
		static Globals()
		{
			string DB_PATH = Environment.GetFolderPath(
				Environment.SpecialFolder.ApplicationData) + @"\teknikforce\ViralPics\videojeet.mdb";
			

			DB_CONNSTRING = 
				@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DB_PATH;
		
		}
		#endregion Constructors

	
		private const string ApiKey = "YOUR_FLICKR_API_KEY";
		private const string SharedSecret = "YOUR_FLICKR_SHARED_SECRET";

		/// <summary>
		/// Builds a new client on every call, so searches share no client state.
		/// </summary>
		public static Flickr GetFlickerInstance()
		{
			return new Flickr(ApiKey, SharedSecret);
		}

		public static string GetAppDataPath()
		{
			return System.Environment.GetFolderPath(
				Environment.SpecialFolder.ApplicationData) + @"\" + COMPANY_NAME + @"\" + APP_NAME;

		}
	
		public static string GetAppDir()
		{
			return Path.GetDirectoryName(Application.ExecutablePath);
		}

		/// <summary>
		/// Creates the folders where GetConnection expects data\database_pics.db. The data
		/// subfolder itself is not created here.
		/// </summary>
		public static void CreateAppDataPath()
		{
			string appDataPath = System.Environment.GetFolderPath(
						Environment.SpecialFolder.ApplicationData);
				
			if (!Directory.Exists(appDataPath + @"\" + COMPANY_NAME))
			{
				Directory.CreateDirectory(appDataPath + @"\" + COMPANY_NAME);
			}

			if (!Directory.Exists(appDataPath + @"\" + COMPANY_NAME + @"\" + APP_NAME))
			{
				Directory.CreateDirectory(appDataPath + @"\" + COMPANY_NAME + @"\" + APP_NAME);
			}

		}
	}
}
