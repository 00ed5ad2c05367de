/*
 * Drives the clear results scene after a faked stage clear: the result animation with input held
 * off, then the reward or the wait until the next payout. It also covers the once-only free
 * pantama button on each ad path, the character draw, retry and next, and sharing a screenshot.
 * Tests fill ClearData and load the scene through ToClear, then wait for Interactable before
 * tapping.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameClearTests : GameTest
{
	// the clear as the stage hands it on: ClearData filled, then the GameClear scene
	static void ToClear(int stars = 2, int pantama = 5)
	{
		BootToStageSelect();
		ClearData.instance.Stage = 3;
		ClearData.instance.StarCount = stars;
		ClearData.instance.Pantama = pantama;
		SingletonMonoBehaviour<LoadLevelManager>.Instance.LoadGameClearScene();
		// The short run only starts the scene; each test then waits on Interactable or the
		// animation itself.
		Engine.Run(0.02f, 0.01f);
	}

	/// <summary>
	/// Stays false while the results animate and turns true once they end; buttons are tapped only
	/// after that.
	/// </summary>
	static bool Interactable { get { return Find<CanvasGroup>("Canvas").interactable; } }
	static string Text(string name) { return Find<UnityEngine.UI.Text>(name).text; }

	[Fact]
	public void ResultsShowStarsThenPantamaGetAndTheReward()
	{
		PersonalData.playData.freePantama = 7;
		ToClear();
		Assert.Contains("BGM_GameClear001", AudioSource.played);
		Assert.False(Interactable);
		Assert.True(RunUntil(() => GameHost.Find("PantamaGetAnimation") != null));
		Assert.NotNull(GameHost.Find("star2Box"));
		// Two stars show the second star's box but neither the third star's box nor its effect
		// box.
		Assert.Null(GameHost.Find("star3Box"));
		Assert.Null(GameHost.Find("ef3Box"));
		Assert.Equal("5", Text("PantamaCountText"));
		Assert.True(Interactable);
		Assert.Equal("★★クリア報酬\nぱん玉5こGET!", Text("ClearRewardGotLabel"));
		Assert.Equal("3", Text("StageLabel"));
		// The pantama label still reads the 7 set before the clear, not 7 plus the reward of 5.
		Assert.Equal("7", Text("PantamaLabel"));
	}

	[Fact]
	public void ReplayWithinTheHourShowsTimeToTheNextPayout()
	{
		// The last payout was 20.5 minutes ago, which leaves about 39.5 minutes of the hour. The
		// extra half minute keeps the shown 0:39 away from a minute boundary while the test runs.
		MadLevelHelper.UpdateLastReceiveUpdated(3, DateTime.Now.AddMinutes(-20.5));
		PlayerPrefs.Save();
		ToClear(3, 0);
		Assert.True(RunUntil(() => Interactable));
		Engine.Run(0.5f);
		Assert.Null(GameHost.Find("PantamaGetAnimation"));
		Assert.Equal("クリア2周目\nぱん玉獲得まで", Text("ClearRewardNoticeLabel"));
		Assert.Equal("0:39", Text("ClearRewardLimitLabel"));
	}

	// 0: a player without ads, 1: Unity Ads ready, 2: Unity Ads not ready, so the interstitial
	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	public void FreePantamaPaysFiveOnce(int path)
	{
		ToClear();
		PersonalData.playData.IsAdvertisement = path != 0;
		// A show percentage of 0 on the ads manager sends the tap down the interstitial path.
		if (path == 2) Scenes.Set(Find<UnityAdsManager>("UnityAdsManager"), "showPercentage", 0);
		Assert.True(RunUntil(() => Interactable));
		Engine.Log.Clear();
		Assert.True(GameHost.Tap("PantamaFreeButton"));
		Assert.Equal(new[] { path == 1, path == 2 }, new[] { "Advertisement shown", "ZucksAdInterstitialShow get pantama" }.Select(Engine.Log.Contains));
		Assert.Equal(5, PersonalData.playData.freePantama);
		Assert.Equal("5こ獲得!", Text("PantamaGotLabel"));
		Assert.Equal("5", Text("PantamaLabel"));
		// A second tap finds the button no longer tappable, and the count stays at 5.
		Assert.False(GameHost.Tap("PantamaFreeButton"));
		Engine.Run(0.2f);
		Assert.Equal(5, PersonalData.playData.freePantama);
	}

	[Fact]
	public void CharacterGetDrawsAtThirtyPantamaThenShowsWhatIsMissing()
	{
		PersonalData.playData.freePantama = 30;
		ToClear();
		Assert.True(RunUntil(() => Interactable));
		Assert.Null(GameHost.Find("UnAvailableDrawGachaSet"));
		Assert.Equal("ころぱんGET!", Text("ColopanGetLabel"));
		Assert.True(GameHost.Tap("ColopanGetButton"));
		Assert.True(RunUntil(() => GameHost.Find("GachaModal") != null));
		// The draw takes all 30, so the rest label asks for 30 more.
		Assert.Equal(0, PersonalData.playData.freePantama);
		Assert.Null(GameHost.Find("AvailableDrawGachaSet"));
		Assert.Equal("あと30こで\nころぱんGET!!", Text("ColopanGetRestLabel"));
		Assert.Equal("0", Text("PantamaLabel"));
	}

	[Theory]
	[InlineData("RetryButton", "Level_1", "GA event: GameStart / Stage001 / Retry / 1")]
	[InlineData("NextButton", "Level_2", "GA event: GameStart / Stage002 / Start / 1")]
	public void RetryReplaysTheStageAndNextPlaysTheNextBothCountingAndTheStagesMusicIsBack(string button, string level, string logged)
	{
		ToClear();
		// This is set after the scene has loaded but before the tap, so both buttons use stage 1:
		// retry loads Level_1 and next loads Level_2.
		ClearData.instance.Stage = 1;
		Assert.True(RunUntil(() => Interactable));
		Assert.True(GameHost.Tap(button));
		Assert.True(RunUntil(() => GameHost.Find("Oko(Clone)") != null));
		Assert.Equal(level, MadLevelManager.MadLevel.currentLevelName);
		Assert.StartsWith(level == "Level_1" ? "ステージ１" : "ステージ２", Find<UnityEngine.UI.Text>("TitleLabel").text);
		Assert.Equal(1, PersonalData.playData.untilRetryOrNextInterstitialShow);
		Assert.Contains(logged, Engine.Log);
		Assert.True(SingletonMonoBehaviour<AudioManager>.Instance.IsPlayingBGM("BGM001"));
	}

	[Fact]
	public void ShareWritesTheScreenshotThenSharesTheClearText()
	{
		ToClear();
		Assert.True(RunUntil(() => Interactable));
		// The file is deleted first, so its presence afterwards shows that the tap wrote it.
		File.Delete(Config.captureImagefilePath);
		Assert.True(GameHost.Tap("ShareButton"));
		string shared = "SocialConnector share: " + new ShareText(ShareText.TextType.GameClear).Create() + " |  | " + Config.captureImagefilePath;
		Assert.True(RunUntil(() => Engine.Log.Contains(shared)));
		Assert.True(File.Exists(Config.captureImagefilePath));
	}
}
