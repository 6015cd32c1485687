// Stand-in for the ads, analytics, rating, leaderboard and social-links service: prints one line per call; videos are ready and watched, interstitials shown.
using System;

public class AdsManager {
	public const string START_GAME = "start_game";
	public const string DANGER_LOSE = "danger_lose";
	public const string LOSE_LAST_BLOCK = "lose_last_block";
	public const string GAME_Revive = "game_revive";
	public const string NEWBALL_COIN = "newball_coin";
	public const string NEWBALL_VIDEO = "newball_video";
	public const string PROMOTION_VIDEO = "promotion_video";
	public const string STORE_VIDEO_COIN = "store_video_coin";

	public static readonly AdsManager Instance = new AdsManager();

	static void Print(string line) {
		Console.WriteLine("[ads] " + line);
	}

	public void ShowBanner() {
		Print("banner shown");
	}

	public void HideBanner() {
		Print("banner hidden");
	}

	public bool IsReadyRewardedVideo() {
		Print("rewarded video ready");
		return true;
	}

	public void ShowRewardedVideo(Action<bool> action) {
		Print("rewarded video watched");
		action(true);
	}

	public void ShowInterstitial(Action<bool> action) {
		Print("interstitial shown");
		action?.Invoke(true);
	}

	public void ShowFailInterstitial(Action<bool> action) {
		Print("interstitial shown");
		action(true);
	}

	public void UmEvent(string name, string value) {
		Print("event " + name + " " + value);
	}

	public void Rate() {
		Print("rate page opened");
	}

	public void ShowAppRate() {
		Print("rate prompt shown");
	}

	public void ShowLeaderboard() {
		Print("leaderboard shown");
	}

	public void OpenFacebook() {
		Print("facebook page opened");
	}

	public void OpenApplication(string id, string bundle) {
		Print("application opened " + id + " " + bundle);
	}
}
