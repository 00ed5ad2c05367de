/*
 * Boots to stage select and follows the modals that can open on arrival (login bonus, new area,
 * new character) until the banner shows the chain has ended. Shown waits for a named modal, and
 * Close taps its button and waits for the banner. Complete and Visit move through levels by
 * MadLevel, so stars are recorded on real level loads. The server clock that some tests set is
 * cleared in the explicit Dispose, since the server is shared.
 */
using System;
using System.Linq;
using MadLevelManager;
using UnityEngine;
using Xunit;

public class StageSelectTests : GameTest, IDisposable
{
	void IDisposable.Dispose() { Server.Now = null; Dispose(); }

	// boots to stage select and waits for its first modal or the end of the chain;
	// without a bonus the last bonus day is today's
	internal static void ToStageSelect(bool bonus = false)
	{
		if (!bonus) PersonalData.playData.SetLastLoginBonusUpdate(DateTime.Now);
		GameHost.Boot();
		Settle();
	}

	static void Settle()
	{
		Assert.True(RunUntil(() => Engine.CurrentScene == "StageSelect" && (GameHost.Find("ZucksAdBanner") != null || GameHost.Find("ScreenCover") != null)));
	}

	static void Visit()
	{
		MadLevel.LoadLevelByName("StageSelect");
		// One step lets the load begin before Settle starts polling.
		Engine.Step(0.01f);
		Settle();
	}

	static bool Shown(string modal)
	{
		return RunUntil(() => GameHost.Find(modal) != null && GameHost.Find("ScreenCover") != null);
	}

	static void Close(string button = "SubmitButton")
	{
		Assert.True(GameHost.Tap(button));
		Assert.True(RunUntil(() => GameHost.Find("ZucksAdBanner") != null));
	}

	static UILabel In(string modal, string label)
	{
		return GameHost.Find(modal).transform.Find(label).GetComponent<UILabel>();
	}

	static bool Drag { get { return Find<MadLevelGridLayout>("LevelGrid").dragEnabled; } }

	static bool Released(int area)
	{
		var panel = GameHost.Find("Area_" + area).transform;
		// Asserts that exactly one of the two titles is shown; Title being the active one means
		// the area is released.
		Assert.NotEqual(panel.Find("Title").gameObject.activeSelf, panel.Find("UnreleasedTitle").gameObject.activeSelf);
		return panel.Find("Title").gameObject.activeSelf;
	}

	internal static void Complete(int from, int to)
	{
		for (int i = from; i <= to; i++) {
			MadLevel.LoadLevelByName("Level_" + i);
			Engine.Step(0.01f);
			// Each stage gets one star, which is enough to count it as cleared.
			MadLevelHelper.SetStar(1);
		}
	}

	[Fact]
	public void FirstVisitOfTheServersDayGivesTenPantamaWithTheModalTheSecondNothing()
	{
		Server.Now = new DateTime(2020, 1, 5, 9, 0, 0);
		ToStageSelect(true);
		Assert.True(Shown("LoginBonusModal"));
		Assert.Equal("10", In("LoginBonusModal", "PantamaLabel").text);
		// The modal shows 10, while the stage select label keeps 0 until the modal closes.
		Assert.Equal("0", Find<UILabel>("PantamaLabel").text);
		Assert.False(Drag);
		Close();
		Assert.Equal("10", Find<UILabel>("PantamaLabel").text);
		Assert.True(Drag);
		var bonus = LoginBonus.Instance;
		// A second LoginBonus object does not replace the existing instance.
		new GameObject("LoginBonus", typeof(LoginBonus));
		Assert.Same(bonus, LoginBonus.Instance);

		// Same server day at 23:59: the time is requested again but no bonus is given, so 10 stays
		// 10.
		Server.Now = new DateTime(2020, 1, 5, 23, 59, 0);
		Engine.Log.Clear();
		Visit();
		Assert.Contains("request Api: GetServerTime", Engine.Log);
		Assert.Null(GameHost.Find("LoginBonusModal"));
		Assert.Equal(10, PersonalData.playData.freePantama);
	}

	[Fact]
	public void ALoginTheDayAfterTheLastCountsUpAndTheCountIsSaved()
	{
		PersonalData.playData.extraCount.lastLoginAt = DateTime.Now.AddDays(-1);
		ToStageSelect(true);
		Assert.True(Shown("LoginBonusModal"));
		Engine.Quit();
		Forget();
		// A login on the day after the last one raises the count to 2, and the value survives
		// quitting and reloading.
		Assert.Equal(2, PersonalData.playData.extraCount.successiveLoginDayCount);
	}

	[Fact]
	public void WithTheServerTimeFailingANewDayGivesNoBonusAndTheChainEndsWithTheBanner()
	{
		PersonalData.playData.UserID = "1";
		PersonalData.playData.SetLastLoginBonusUpdate(DateTime.Now.AddDays(-1));
		string last = PersonalData.playData.lastLoinBonusUpdate;
		StopServer();
		GameHost.Boot();
		// With the server stopped, the error modal's close button ends the failed request. The
		// chain then reaches the banner with no bonus paid and the saved bonus date unchanged.
		Assert.True(RunUntil(() => GameHost.Tap("CloseButton")));
		Assert.True(RunUntil(() => GameHost.Find("ZucksAdBanner") != null));
		Assert.Contains("request Api: GetServerTime", Engine.Log);
		var bonus = LoginBonus.Instance;
		Assert.False(bonus.result || bonus.isLoginChecking || GameHost.Find("LoginBonusModal") != null);
		Assert.Equal(0, bonus.recentGotPantamaCount + PersonalData.playData.freePantama);
		Assert.Equal(last, PersonalData.playData.lastLoinBonusUpdate);
	}

	[Fact]
	public void GridLoadsOpenLevelsAndEightClearedStagesReleaseArea2WithItsModalOnce()
	{
		ToStageSelect();
		Assert.Equal(21, GameHost.Find("LevelGrid").transform.childCount);
		Assert.True(Released(1));
		Assert.False(Released(2));
		// Level 11 lies in area 2, which is not yet released, so the tap stays on stage select.
		// Level 3 opens the game with its number as the argument.
		Assert.True(GameHost.Tap("Level_11"));
		Assert.Equal("StageSelect", Engine.CurrentScene);
		Assert.True(GameHost.Tap("Level_3"));
		Assert.Equal("ColoGame", Engine.CurrentScene);
		Assert.Equal("3", MadLevel.arguments);

		Complete(1, 8);
		MadLevel.LoadLevelByName("StageSelect");
		// One star on each of stages 1 to 8 releases area 2, and its notice shows on the next
		// arrival.
		Assert.True(Shown("NewAreaReleasedModal"));
		Assert.Equal("エリア2", In("NewAreaReleasedModal", "AreaNameLabel").text);
		Assert.True(Released(2));
		Close();
		Visit();
		// The notice shows once: the revisit after closing brings no notice.
		Assert.Null(GameHost.Find("NewAreaReleasedModal"));
		Assert.True(GameHost.Tap("Level_11"));
		Assert.Equal("ColoGame", Engine.CurrentScene);
	}

	[Fact]
	public void AreaRewardCharacterShowsInItsModalThenClearDataResetsAndDragComesBack()
	{
		// Granting area 1's reward stores character 2 as newly got, and the next arrival shows it
		// with its sprite and NewFlag.
		ClearReward.GrantAreaClearedReward(1);
		ToStageSelect();
		Assert.True(Shown("NewCharacterGetModal"));
		Assert.Equal("キャラ2", In("NewCharacterGetModal", "CharacterNameLabel").text);
		var character = GameHost.Find("NewCharacterGetModal").transform.Find("Character");
		Assert.Equal("chara_02_1", character.GetComponent<UISprite>().spriteName);
		Assert.True(character.Find("NewFlag").gameObject.activeSelf);
		Assert.False(Drag);
		Close();
		Assert.True(Drag);
		Assert.Equal(0, ClearData.instance.NewGotCharacterId);
	}

	[Fact]
	public void SettingsShowPantamaAndVersionOpenUrlsSwitchSoundAndCloseBackToDrag()
	{
		ToStageSelect();
		PersonalData.playData.paidPantama = 7;
		PersonalData.playData.freePantama = 3;
		Assert.True(GameHost.Tap("SettingsButton"));
		Assert.True(Shown("SettingsModal"));
		Assert.Equal(new[] { "7", "3", BundleVersion.getBundleVersion }, new[] { "PaidCoinLabel", "FreeCoinLabel", "VersionLabel" }.Select(n => Find<UILabel>(n).text));
		Assert.False(Drag);
		Engine.Log.Clear();
		Assert.True(GameHost.Tap("PolicyButton"));
		Assert.True(GameHost.Tap("InquiryButton"));
		Assert.True(GameHost.Tap("NotificationButton"));
		Assert.Contains("OpenURL: " + Config.Get("Url", "Policy"), Engine.Log);
		// The inquiry link carries the user id and mode=init as query parameters.
		Assert.Contains("OpenURL: " + Config.Get("Url", "Inquiry") + "?user_id=" + PersonalData.UserID + "&mode=init", Engine.Log);
		Assert.Contains("FelloPush notifications enabled: False", Engine.Log);

		var audio = SingletonMonoBehaviour<AudioManager>.Instance;
		Assert.True(GameHost.Tap("SoundButton"));
		Assert.False(PersonalData.playData.configSoundIsEnable);
		Assert.False(audio.isSEEnable || audio.isBGMEnable);
		AudioSource.played.Clear();
		Close("CloseButton");
		// With sound off, closing the modal plays no sound.
		Assert.Empty(AudioSource.played);
		Assert.Null(GameHost.Find("SettingsModal"));
		Assert.True(Drag);
		Engine.Quit();
		Forget();
		GameHost.Boot();
		// Quit, Forget and a new boot read the setting back from saved data, so sound stays off.
		Assert.False(SingletonMonoBehaviour<AudioManager>.Instance.isSEEnable);
	}

	[Theory]
	[InlineData("ShopButton", "Shop")]
	[InlineData("CharacterButton", "CharacterSelect")]
	[InlineData("PaintStageButton", "Level_0")]
	public void ButtonsGoWhereTheirHandlersSay(string button, string level)
	{
		ToStageSelect();
		Assert.True(GameHost.Tap(button));
		Assert.True(RunUntil(() => Engine.CurrentScene != "StageSelect"));
		Assert.Equal(level, MadLevel.currentLevelName);
	}
}
