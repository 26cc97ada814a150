public class UserPreferences
{
	#region Variables
	// This game's store page, and the maker's page of apps on the store.
	public static string rateUsLink = "https://play.google.com/store/apps/details?id=com.example.bus.driving";
	public static string moreAppsLink = "https://play.google.com/store/apps/developer?id=Example";
	#endregion
}
