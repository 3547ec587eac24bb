// Stand-in for Google's Mobile Ads SDK (GoogleMobileAds.Api), written from AdMobManager's calls.
// No ad network: a load succeeds; what is created, shown, hidden, closed and destroyed is printed as "ad: ...".
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize("Banner");
		public static readonly AdSize Leaderboard = new AdSize("Leaderboard");
		readonly string _name;
		AdSize(string name) { _name = name; }
		public override string ToString() { return _name; }
	}

	public enum AdPosition { Bottom }

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView
	{
		readonly string _adUnitId;
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<EventArgs> OnAdFailedToLoad;

		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
			_adUnitId = adUnitId;
			Engine.Print(string.Format("ad: banner {0} {1} {2}", adUnitId, size, position));
		}

		/// <summary>
		/// OnAdLoaded is raised at once inside the call and OnAdFailedToLoad never, while the real
		/// SDK loads over the network and reports later.
		/// </summary>
		public void LoadAd(AdRequest request)
		{
			Engine.Print("ad: banner loaded " + _adUnitId);
			if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
		}

		public void Show() { Engine.Print("ad: banner shown " + _adUnitId); }
		public void Hide() { Engine.Print("ad: banner hidden " + _adUnitId); }
		public void Destroy() { Engine.Print("ad: banner destroyed " + _adUnitId); }
	}

	public class InterstitialAd
	{
		readonly string _adUnitId;
		bool _loaded;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId) { _adUnitId = adUnitId; }

		public void LoadAd(AdRequest request) { _loaded = true; }
		public bool IsLoaded() { return _loaded; }

		/// <summary>The player closes a shown interstitial at once.</summary>
		public void Show()
		{
			Engine.Print("ad: interstitial shown " + _adUnitId);
			_loaded = false;
			Engine.Print("ad: interstitial closed " + _adUnitId);
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}

		public void Destroy() { _loaded = false; }
	}
}
