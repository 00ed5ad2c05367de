/*
 * Character select tests: the grid order and arrows, selecting a character, leaving the screen,
 * and the lottery. The lottery costs 30 pantama, taken from the free balance first, with only the
 * paid remainder sent to the server. The tests also cover its error paths, and check that a
 * refused or unaffordable draw changes no balance. ToCharacterSelect prepares the play data before
 * booting and sets the server balance afterwards. Draw taps through the confirmation modal.
 */
using System;
using System.Linq;
using MadLevelManager;
using UnityEngine;
using Xunit;

public class CharacterSelectTests : GameTest
{
	// from stage select (no bonus today) through the character button, with these owned, this
	// one selected and these pantama; the server's balance is set once the user is there
	static void ToCharacterSelect(int free, int serverPaid = 0, int selected = 1, params int[] owned)
	{
		// The owned ids are added to the existing list, which already holds character 1.
		var data = PersonalData.playData;
		data.myOwnCharacterList.AddRange(owned);
		data.selectedCharacter = selected;
		data.freePantama = free;
		BootToStageSelect();
		lock (Server.Users) Server.Users[PersonalData.UUID].ChargePoint = serverPaid;
		Assert.True(GameHost.Tap("CharacterButton"));
		// Waits until the selected character's tween runs, which means the grid is centred on it.
		Assert.True(RunUntil(() => Engine.CurrentScene == "CharacterSelect" && Zoomed(PersonalData.characterData.characterNamekey)));
	}

	static bool Zoomed(string name)
	{
		// True only if the object exists, has an iTween and that tween is enabled.
		var tween = GameHost.Find(name)?.GetComponent<iTween>();
		return tween != null && tween.enabled;
	}

	static string Text(string label) { return Find<UILabel>(label).text; }

	static bool Active(string name) { return GameHost.Find(name) != null; }

	// the gacha button, then the confirmation's submit
	static void Draw()
	{
		Assert.True(GameHost.Tap("GachaButton"));
		Assert.True(RunUntil(() => Active("CheckDrawGachaModal") && Active("ScreenCover")));
		Assert.True(GameHost.Tap("SubmitButton"));
	}

	static string Error()
	{
		Assert.True(RunUntil(() => Active("ErrorModal")));
		return Text("ErrorMessage");
	}

	[Fact]
	public void ListsReleasedBySortIdCentredOnTheSelectedStepsAndSubmitsOnlyOwned()
	{
		// Nothing is free or paid, character 43 is selected, and characters 2 and 43 are owned.
		ToCharacterSelect(0, 0, 43, 2, 43);
		// Sorting the grid children by x gives their left-to-right order.
		var grid = GameHost.Find("ScrollView").transform.Cast<Transform>().OrderBy(t => t.localPosition.x).Select(t => t.name);
		Assert.Equal(PersonalData.commonResources.characterList.Where(c => c.releasedFlag).OrderBy(c => c.sortId).Select(c => c.characterNamekey), grid);
		Assert.Equal(new[] { "キャラ43", "キャラ43の説明" }, new[] { Text("CharacterNameLabel"), Text("DescriptionLabel") });
		// Character 43 is last, so only the previous arrow shows.
		Assert.False(Active("NextArrowSet"));
		Assert.True(Active("PrevArrowSet"));

		Assert.True(GameHost.Tap("PrevButton"));
		Assert.True(Zoomed("chara_41") && !Zoomed("chara_43"));
		// Character 41 is not owned, so the placeholder name and the condition text show, and the
		// Select tap is refused.
		Assert.Equal(new[] { "？？？", "キャラ41の獲得条件" }, new[] { Text("CharacterNameLabel"), Text("DescriptionLabel") });
		Assert.True(Active("NextArrowSet"));
		Assert.False(GameHost.Tap("SelectButton"));

		// Five more steps back reach character 1, the first of the seven released characters.
		for (int i = 0; i < 5; i++) Assert.True(GameHost.Tap("PrevButton"));
		Assert.Equal("キャラ1", Text("CharacterNameLabel"));
		Assert.False(Active("PrevArrowSet"));
		Assert.True(GameHost.Tap("NextButton"));
		Assert.Equal("キャラ2", Text("CharacterNameLabel"));
		// Character 2 is owned but has never been used, so it carries the new flag; selecting it
		// adds it to the used list.
		Assert.True(GameHost.Find("chara_02").transform.Find("NewFlag").gameObject.activeSelf);
		Assert.True(GameHost.Tap("SelectButton"));
		Assert.Equal(2, PersonalData.playData.selectedCharacter);
		Assert.Contains(2, PersonalData.playData.myOwnUsedCaharacterList);
		Assert.True(RunUntil(() => Engine.CurrentScene == "StageSelect"));
	}

	[Theory]
	[InlineData("BackButton", "StageSelect")]
	[InlineData("ShopButton", "Shop")]
	public void BackAndShopLeave(string button, string level)
	{
		ToCharacterSelect(0);
		Assert.True(GameHost.Tap(button));
		Assert.True(RunUntil(() => Engine.CurrentScene != "CharacterSelect"));
		Assert.Equal(level, MadLevel.currentLevelName);
	}

	[Fact]
	public void LotteryReadsThePaidBalanceConfirmsDrawsSavesAndShowsTheCharacter()
	{
		ToCharacterSelect(45, 7);
		Assert.Equal("45", Text("TotalCoinLabel"));
		Draw();
		// The paid balance of 7 is read from the server during the draw.
		Assert.Equal(7, PersonalData.playData.paidPantama);
		Assert.True(RunUntil(() => Active("GachaModal")));
		int id = UnityEngine.Object.FindObjectOfType<GachaController>().drawCharacterID;
		var drawn = PersonalData.Instance.GetCharaDataFromId(id);
		Assert.Contains(id, PersonalData.playData.myOwnCharacterList);
		// The free 45 cover the cost, leaving 15 (45 - 30); paid stays 7 and the server is not
		// charged.
		Assert.Equal(new[] { 15, 7 }, new[] { PersonalData.playData.freePantama, PersonalData.playData.paidPantama });
		Assert.Equal(15, SaveLoad.Load().freePantama);
		Assert.Equal(7, Server.Users[PersonalData.UUID].ChargePoint);
		var modal = GameHost.Find("GachaModal").transform;
		Assert.Equal(drawn.characterName, modal.Find("CharacterNameLabel").GetComponent<UILabel>().text);
		Assert.Equal(drawn.spriteName, modal.Find("Character/Sprite").GetComponent<UISprite>().spriteName);
		// The new flag shows unless character 1 is drawn, which is always owned.
		Assert.Equal(id != 1, modal.Find("Character/NewFlag").gameObject.activeSelf);
		Assert.Equal("22", Text("TotalCoinLabel"));
		Assert.Equal(drawn.spriteName, Find<UISprite>(drawn.characterNamekey).spriteName);
		Assert.Equal(7, GameHost.Find("ScrollView").transform.childCount);
		Engine.Run(0.3f); // the modal opens and the confirmation closes
		Assert.True(GameHost.Tap("SubmitButton"));
		Assert.True(RunUntil(() => !Active("GachaModal")));
	}

	[Fact]
	public void FreePantamaArePaidFirstAndOnlyThePaidRestGoesToTheServer()
	{
		// 20 free plus 15 paid: the free 20 go first and 10 paid are consumed, leaving 0 free and
		// 5 paid locally and on the server.
		ToCharacterSelect(20, 15);
		Draw();
		Assert.True(RunUntil(() => Active("GachaModal")));
		Assert.Contains("sendParam: {\"number_of_times\":1,\"consume_paid_pantama\":10}", Engine.Log);
		Assert.Equal(new[] { 0, 5, 5 }, new[] { PersonalData.playData.freePantama, PersonalData.playData.paidPantama, Server.Users[PersonalData.UUID].ChargePoint });
	}

	[Fact]
	public void FewerThanThirtyPantamaInAllOpenTheLackErrorAndDrawNothing()
	{
		ToCharacterSelect(29);
		// 29 pantama is one short of 30, so no request is sent and nothing is spent.
		Assert.Equal("あと1こで\nころぱんGET!", Text("NeedCoinLabel"));
		Draw();
		Assert.Equal("パン玉の合計数が足りません。", Error());
		Assert.DoesNotContain("request Api: DrawGacha", Engine.Log);
		Assert.Equal(29, PersonalData.myOwnPantamaNums);
	}

	[Fact]
	public void ARefusedDrawShowsTypeAndCodeAndCostsNothing()
	{
		ToCharacterSelect(20, 15);
		Assert.True(GameHost.Tap("GachaButton"));
		// Waits until the confirmation has read the paid 15, then lowers the server's balance to 5
		// so the server refuses to consume 10.
		Assert.True(RunUntil(() => Active("ScreenCover") && PersonalData.playData.paidPantama == 15));
		lock (Server.Users) Server.Users[PersonalData.UUID].ChargePoint = 5;
		Assert.True(GameHost.Tap("SubmitButton"));
		Assert.Equal("ErrorType: ApiFailed\nFailed: GachaUserItem\n", Error());
		Assert.Equal("30201", Text("ErrorCode"));
		// Neither the local balances nor the server's change.
		Assert.Equal(new[] { 20, 15, 5 }, new[] { PersonalData.playData.freePantama, PersonalData.playData.paidPantama, Server.Users[PersonalData.UUID].ChargePoint });
		Assert.Equal(new[] { 1 }, PersonalData.playData.myOwnCharacterList);
	}

	[Fact]
	public void ACharacterDrawnAgainIsNotNew()
	{
		// All seven released characters are owned, so any draw repeats one: the count stays 7 and
		// the 30 free pantama are spent.
		ToCharacterSelect(30, 0, 1, 2, 10, 20, 22, 41, 43);
		Draw();
		Assert.True(RunUntil(() => Active("GachaModal")));
		Assert.False(GameHost.Find("GachaModal").transform.Find("Character/NewFlag").gameObject.activeSelf);
		Assert.Equal(7, PersonalData.playData.myOwnCharacterList.Count);
		Assert.Equal(0, PersonalData.playData.freePantama);
	}
}
