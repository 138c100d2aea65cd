using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FlickrNet;
using ViralPicsDorronor.FBJeetLib;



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

		public static Dictionary<string, Page> dictPages = new Dictionary<string, Page>();
		public static Dictionary<string, AppDetails> dictApps = new Dictionary<string, AppDetails>();
		/// <summary>Keyed by FBAppID.</summary>
		public static Dictionary<string, Authentication> dictOAuth = new Dictionary<string, Authentication>();
		/// <summary>Keyed by UserID.</summary>
		public static Dictionary<string, TwitOAuthInfo> dictTwitOAuth = new Dictionary<string, TwitOAuthInfo>();
		public static AppDetails lastApp;
		public static Authentication lastFBAuth;
		public static TwitOAuthInfo lastTwitAuth;
		/// <summary>The splash form; its Icon is the application's icon.</summary>
		public static Form Splash;

		private static FlickrSchedular searchSchedular;
		private static System.Threading.Timer postTimer;
		private static readonly object postLock = new object();

		/// <summary>
		/// A setting from the environment, else its default (the real service).
		/// </summary>
		public static string Setting(string name, string defaultValue)
		{
			return Environment.GetEnvironmentVariable(name) ?? defaultValue;
		}

		public static void AddPage(Page page)
		{
			dictPages[page.PageID] = page;
		}

		public static void AddTwitOAuth(TwitOAuthInfo info)
		{
			dictTwitOAuth[info.UserID] = info;
		}

		/// <summary>The path of a view (an HTML screen) shipped beside the exe.</summary>
		public static string GetFilePath(string view)
		{
			return Path.Combine(GetAppDir(), view);
		}

		public static string GetScreenFileText(string view)
		{
			return File.ReadAllText(GetFilePath(view));
		}

		/// <summary>(Re)starts the timed Flickr search of the pages that are due.</summary>
		public static void StartAutoSearchTasks()
		{
			if (searchSchedular != null) { searchSchedular.Dispose(); }
			searchSchedular = new FlickrSchedular();
			searchSchedular.StartPageSearch();
		}

		/// <summary>(Re)starts the timer that posts the queued photos of the pages that are due.</summary>
		public static void StartAutoFBPostingTasks()
		{
			if (postTimer != null) { postTimer.Dispose(); }
			postTimer = new System.Threading.Timer(PostScheduledPhotos, null, 0, 60000);
		}

		/// <summary>
		/// Posts the oldest queued photo of each page whose NextUpdateOn has passed, unless the page
		/// has had MaxPostCountDaily posts today, and moves its NextUpdateOn by PostGap minutes.
		/// </summary>
		private static void PostScheduledPhotos(object state)
		{
			if (!Monitor.TryEnter(postLock))
				return;
			try
			{
				foreach (Page page in ViralDB.GetFBSchedularPagesFromDB().Values)
				{
					if (ViralDB.GetPostedPhotoCount(page.PageID, DateTime.Today) >= page.MaxPostCountDaily)
						continue;

					VPhoto vphoto = ViralDB.GetPhotoForSchedular(page.PageID);
					if (vphoto == null)
						continue;

					MiscFunctions.SetUrl(vphoto, page);
					if (page.PostPhotoDesc)
						vphoto.caption = vphoto.photo.Description.Trim();
					FBPhotoPoster.PostPhoto(page, vphoto);

					page.NextUpdateOn = DateTime.Now.AddMinutes(page.PostGap);
					ViralDB.ChangePageNextUpdateDate(page.PageID, page.NextUpdateOn);
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				Monitor.Exit(postLock);
			}
		}

		/// <summary>Searches Flickr for the page now, in the background.</summary>
		public static void SearchForPageUpdates(Page page)
		{
			Task.Factory.StartNew(() => WorkerSearcher.SearchFlickr(page));
		}

		/// <summary>Searches Flickr for the page's most interesting photos now, in the background.</summary>
		public static void SearchForTopPageUpdates(Page page)
		{
			Page top = page.DeepClone();
			top.SortOrder = PhotoSearchSortOrder.InterestingnessDescending.ToString();
			Task.Factory.StartNew(() => WorkerSearcher.SearchFlickr(top));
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
