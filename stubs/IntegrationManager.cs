// Stand-in for the ads, analytics and billing SDK: every banner, panel and button call prints its
// name, analytics print their event, and a purchase answers unpaid. Only a test may set paid.
using System;
using UnityEngine;

namespace Zalrotro
{
	public class IntegrationManager : MonoBehaviour
	{
		public static IntegrationManager Instance;

		public event Action<bool, string> OnItemPurchased;

		public bool paid;

		void Awake()
		{
			Instance = this;
		}

		void say(string what)
		{
			Engine.log.Add(what);
		}

		public void ShowBanner()
		{
			say("ShowBanner");
		}

		public void HideBanner()
		{
			say("HideBanner");
		}

		public void SettingsGamePanel()
		{
			say("SettingsGamePanel");
		}

		public void ExitGamePanel()
		{
			say("ExitGamePanel");
		}

		public void EveryLoadingScreen()
		{
			say("EveryLoadingScreen");
		}

		public void GamePausePanel()
		{
			say("GamePausePanel");
		}

		public void ReplayButton()
		{
			say("ReplayButton");
		}

		public void HomeButton()
		{
			say("HomeButton");
		}

		public void GameCompletePanel()
		{
			say("GameCompletePanel");
		}

		public void GameFailPanel()
		{
			say("GameFailPanel");
		}


		public void UpdateAnalytics(string event_name)
		{
			say("analytics " + event_name);
		}

		public void Purchase_NonConsumable(string id)
		{
			say("purchase " + id);
			OnItemPurchased?.Invoke(paid, id);
		}
	}
}
