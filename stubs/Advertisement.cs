// Stand-in for Unity Ads: there is no ad network here, so no ad is ever ready.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool IsReady()
		{
			return false;
		}

		public static void Show()
		{
			Engine.log.Add("Advertisement.Show");
		}
	}
}
