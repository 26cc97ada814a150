// Stand-in for StartApp's ad SDK: one back-button ad is readied by loadAd and used up when shown.
using System;

namespace StartApp
{
	public static class StartAppWrapper
	{
		private static bool ready;

		public static void loadAd ()
		{
			ready = true;
		}

		/// <summary>
		/// Shows the ready ad and takes the back press, or returns false when none is ready.
		/// </summary>
		public static bool onBackPressed (string gameObjectName)
		{
			if (!ready)
			{
				return false;
			}
			ready = false;
			Console.WriteLine ("StartApp ad");
			return true;
		}
	}
}
