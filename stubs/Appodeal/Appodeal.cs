// Stand-in for the Appodeal ad SDK: no ad network is reachable here, so show() prints that no ad
// could be shown and tells every registered listener that its video failed to load.
using System;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common {
	public interface ISkippableVideoAdListener {
		void onSkippableVideoLoaded ();
		void onSkippableVideoFailedToLoad ();
		void onSkippableVideoShown ();
		void onSkippableVideoFinished ();
		void onSkippableVideoClosed ();
	}

	public interface INonSkippableVideoAdListener {
		void onNonSkippableVideoLoaded ();
		void onNonSkippableVideoFailedToLoad ();
		void onNonSkippableVideoShown ();
		void onNonSkippableVideoFinished ();
		void onNonSkippableVideoClosed ();
	}

	public interface IRewardedVideoAdListener {
		void onRewardedVideoLoaded ();
		void onRewardedVideoFailedToLoad ();
		void onRewardedVideoShown ();
		void onRewardedVideoFinished (int amount, string name);
		void onRewardedVideoClosed ();
	}
}

namespace AppodealAds.Unity.Api {
	public static class Appodeal {
		static ISkippableVideoAdListener skippable;
		static INonSkippableVideoAdListener nonSkippable;
		static IRewardedVideoAdListener rewarded;

		public static void setSkippableVideoCallbacks (ISkippableVideoAdListener listener) { skippable = listener; }
		public static void setNonSkippableVideoCallbacks (INonSkippableVideoAdListener listener) { nonSkippable = listener; }
		public static void setRewardedVideoCallbacks (IRewardedVideoAdListener listener) { rewarded = listener; }

		/// <summary>
		/// Here every call fails: adTypes is only printed, and no listener gets a loaded, shown,
		/// finished or closed call, whereas the SDK displays a loaded ad of those types.
		/// </summary>
		public static void show (int adTypes) {
			Console.WriteLine ("Appodeal: no ad could be shown for types " + adTypes);
			if (skippable != null) {
				skippable.onSkippableVideoFailedToLoad ();
			}
			if (nonSkippable != null) {
				nonSkippable.onNonSkippableVideoFailedToLoad ();
			}
			if (rewarded != null) {
				rewarded.onRewardedVideoFailedToLoad ();
			}
		}
	}
}
