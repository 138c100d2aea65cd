/*
 * Runs a thread-pool timer that, at start and then every 20 minutes, starts a Flickr search for
 * each scheduled page that holds fewer than 10 unposted photos. Dispose stops both timers.
 */
using System;
using System.Threading;
using ViralPicsDorronor.FBJeetLib;

namespace ViralPicsDorronor
{
	public class FlickrSchedular : IDisposable
	{
		#region Declaration
			private Timer pageTimer;
			private Timer twitTimer;
		#endregion Declaration

		#region Properties
			private const int INTERVAL_CHECK_MINS = 20;
		#endregion Properties

		#region Implenetation of IDisposable
			public void Dispose()
			{
				if (pageTimer != null){pageTimer.Dispose();}
				if (twitTimer != null){twitTimer.Dispose();}
			}
		#endregion Implenetation of IDisposable
		
		#region Event Handlers
		public void StartPageSearch()
		{
			// A due time of 0 runs the first check at once; the period is 20 × 60000 = 1,200,000
			// ms.
			this.pageTimer = new Timer(new TimerCallback(this.PageTimer_Callback), null, 0, INTERVAL_CHECK_MINS * 60000);
		}

		public void StartTwitSearch()
		{
			this.twitTimer = new Timer(new TimerCallback(this.TwitTimer_Callback), null, 0, INTERVAL_CHECK_MINS * 60000);
		}

		private void PageTimer_Callback(Object obj)
		{

			foreach (Page curPage in ViralDB.GetFlickrSchedularPagesFromDB().Values)
			{
				// Pages with 10 or more unposted photos are skipped until their queue drains.
				if (ViralDB.GetUnpostedPhotoCount(curPage.PageID) < 10)
				{
					
					WorkerSearcher.SearchFlickr(curPage);
				}
			}

		}

		private void TwitTimer_Callback(Object obj)
		{
			
		}
		#endregion Event Handlers

	}
}
