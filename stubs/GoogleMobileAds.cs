// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): an ad loads at once; an interstitial
// shown opens and closes and must be loaded again; a banner is only shown or hidden.
using System;

namespace GoogleMobileAds.Api {
	public enum Gender { Unknown, Male, Female }
	public enum AdPosition { Top, Bottom }

	public class AdSize {
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdFailedToLoadEventArgs : EventArgs {
		public string Message;
	}

	public class AdRequest {
		public class Builder {
			public Builder AddTestDevice(string deviceId) { return this; }
			public Builder AddKeyword(string keyword) { return this; }
			public Builder SetGender(Gender gender) { return this; }
			public Builder SetBirthday(DateTime birthday) { return this; }
			public Builder TagForChildDirectedTreatment(bool tag) { return this; }
			public Builder AddExtra(string key, string value) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class Ad {
		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		protected bool loaded;

		/// <summary>
		/// Loads at once, always raises AdLoaded and never AdFailedToLoad, and ignores the request;
		/// the real SDK fetches ads over the network and can fail.
		/// </summary>
		public void LoadAd(AdRequest request) {
			loaded = true;
			if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
		}

		protected void Open() {
			if (AdOpened != null) AdOpened(this, EventArgs.Empty);
			if (AdClosed != null) AdClosed(this, EventArgs.Empty);
		}
	}

	public class InterstitialAd : Ad {
		public InterstitialAd(string adUnitId) { }
		public bool IsLoaded() { return loaded; }
		public void Show() { if (loaded) { loaded = false; Open(); } }
	}

	public class BannerView : Ad {
		public BannerView(string adUnitId, AdSize size, AdPosition position) { }
		public void Show() { }
		public void Hide() { }
	}
}
