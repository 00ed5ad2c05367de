/*
 * Tests for what happens around the main game: saving play data on pause or quit, scheduling and
 * cancelling local notifications, the service message list and its detail view, the bounds that
 * OpenView accepts, and resetting the data. Each test boots the game, sometimes after setting play
 * data or an environment variable first. It then steps the engine a frame or more so that Start
 * methods and taps take effect before it asserts. The small static helpers find the notification
 * and message components by object name, so the tests depend on those scene names.
 */
using System;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BackgroundTests : GameTest
{
	const string Open = "お知らせ一覧を開く";

	/// <summary>
	/// Boots to stage select and returns the component named FelloPush, whose stored messages the
	/// message tests fill and read.
	/// </summary>
	static FelloPush AtStageSelect()
	{
		BootToStageSelect();
		return Find<FelloPush>("FelloPush");
	}

	/// <summary>
	/// Builds a message whose title and url come from the id, with a fixed delivery time; read is 0
	/// for unread, and opening the message sets it to 1.
	/// </summary>
	static Message News(string id, int read)
	{
		return new Message { message_id = id, title = "News " + id, url = "http://127.0.0.1/" + id, delivered_at = 1500000000, read = read };
	}

	/// <summary>
	/// The unread count is read from the launcher button's label, at Container/Button/Text under
	/// the launcher transform.
	/// </summary>
	static string LauncherText()
	{
		return Find<MessageController>("MessageController").MessageLauncherTransform.Find("Container/Button/Text").GetComponent<Text>().text;
	}

	/// <summary>
	/// Keeps the scheduling order, so the assertions that compare arrays also check that order.
	/// </summary>
	static string[] Tags(FelloPush push) { return push.notifications.Select(n => n.tag).ToArray(); }

	/// <summary>
	/// Uses Single, so it throws if the tag is missing or has been scheduled twice.
	/// </summary>
	static DateTime At(FelloPush push, string tag) { return push.notifications.Single(n => n.tag == tag).date; }

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void PauseOrQuitSavesThePlayDataThatTheNextStartLoads(bool pause)
	{
		GameHost.Boot();
		PersonalData.playData.freePantama = 42;
		PersonalData.myOwnCharacterListUpdate(22);
		PersonalData.Instance.CharacterSelect(22);
		if (pause) Engine.Pause(true); else Engine.Quit();
		// The assertions after Forget check that all three values survive, with character 1 still
		// owned beside 22.
		Forget();
		Assert.Equal(42, PersonalData.playData.freePantama);
		Assert.Equal(new[] { 1, 22 }, PersonalData.playData.myOwnCharacterList);
		Assert.Equal(22, PersonalData.playData.selectedCharacter);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void LoginRemindersAreScheduledAtStartOnlyWhileTheSettingIsOn(bool on)
	{
		// Set before Boot, because the reminders are scheduled when the game starts.
		PersonalData.playData.configNotificationIsEnable = on;
		GameHost.Boot();
		Engine.Step(0.1f);
		var push = Find<FelloPush>("FelloPushManager");
		Assert.Equal(on ? new[] { "remind_login_s", "remind_login_l" } : new string[0], Tags(push));
		if (!on) return;
		// The short reminder is due about 72 hours ahead and the long one 168 hours ahead; the
		// lower bounds allow for time passing between scheduling and the check.
		Assert.InRange((At(push, "remind_login_s") - DateTime.UtcNow).TotalHours, 71.9, 72);
		Assert.InRange((At(push, "remind_login_l") - DateTime.UtcNow).TotalHours, 167.9, 168);
	}

	[Fact]
	public void TurningNotificationsOffCancelsAllThreeTagsAndOnAgainSchedulesTheReminders()
	{
		GameHost.Boot();
		Engine.Step(0.1f);
		var push = Find<FelloPush>("FelloPushManager");
		// Adds a third tag, so switching off must cancel more than the two reminders.
		push.ScheduleLocalNotification("event", DateTime.UtcNow.AddDays(1), "eventpt_max");
		PersonalData.Instance.SwitchConfigNotificationIsEnable();
		Assert.False(PersonalData.playData.configNotificationIsEnable);
		Assert.False(push.notificationsEnabled);
		Assert.Empty(push.notifications);
		PersonalData.Instance.SwitchConfigNotificationIsEnable();
		// Switching on again brings back only the two reminders, not the event notification.
		Assert.Equal(new[] { "remind_login_s", "remind_login_l" }, Tags(push));
	}

	[Fact]
	public void StartCancelsTheLocalRemindersPauseSchedulesOneForEachLabelAndResumeCancelsThem()
	{
		GameHost.Boot();
		var push = Find<FelloPush>("LocalPushManager");
		Engine.Pause(true); // before the first frame, so Start comes after it
		Engine.Step(0.1f);
		// Start ran during the step and cancelled the notification scheduled by the earlier pause.
		Assert.Empty(push.notifications);
		Engine.Pause(true);
		// A second pause must not add duplicates; At would throw if it did.
		Engine.Pause(true);
		Assert.Equal(new[] { "nonAppLaunch_3", "nonAppLaunch_10" }, Tags(push));
		// The two labels are due 3 and 10 days ahead.
		Assert.InRange((At(push, "nonAppLaunch_3") - DateTime.UtcNow).TotalDays, 2.99, 3);
		Assert.InRange((At(push, "nonAppLaunch_10") - DateTime.UtcNow).TotalDays, 9.99, 10);
		Engine.Pause(false);
		Assert.Empty(push.notifications);
	}

	[Fact]
	public void TheServiceMessagesShowAsUnreadRowsAndOpeningOneMarksItRead()
	{
		// in the test's data folder, so the file is gone for the tests after it
		string file = Path.Combine(Directory.CreateDirectory(DataDir).FullName, "messages.json");
		// The JSON has an extra field and no read field; the environment variable tells the game
		// to load its messages from this file.
		File.WriteAllText(file, JsonMapper.ToJson(new[] { "m1", "m2" }.Select(id => new { message_id = id, title = "News " + id, url = "http://127.0.0.1/" + id, extra = "", delivered_at = 1500000000 }).ToArray()));
		Environment.SetEnvironmentVariable("GAME_PUSH_MESSAGES", file);
		var push = AtStageSelect();
		Assert.True(GameHost.Tap("Button"));
		Engine.Step(0.1f);
		// Rows are taken in child order under Content.
		var rows = GameHost.Find("Content").transform.Cast<Transform>().ToList();
		Assert.Equal(new[] { "News m1", "News m2" }, rows.Select(r => r.Find("Button/Title").GetComponent<Text>().text));
		// The date is the delivery time in Unix seconds, converted to local time and formatted as
		// "yyyy/M/d H:mm:ss".
		Assert.Equal(DateTimeOffset.FromUnixTimeSeconds(1500000000).LocalDateTime.ToString("yyyy/M/d H:mm:ss"), rows[1].Find("Button/Date").GetComponent<Text>().text);
		// An active Read marker means the message is unread.
		Assert.Equal(new[] { true, true }, rows.Select(r => r.Find("Button/Read").gameObject.activeSelf));
		Assert.Equal(Open + " (未読 2 件)", LauncherText());

		// With the list open, the first "Button" found is m1's row, so this tap opens its detail.
		Assert.True(GameHost.Tap("Button"));
		Engine.Step(0.1f);
		Assert.Null(GameHost.Find("MessageList"));
		Assert.Equal("http://127.0.0.1/m1", Find<WebViewObject>("WebView").url);
		Assert.Equal(1, push.GetMessage("m1").read);

		Assert.True(GameHost.Tap("MessageDetailCloseButton"));
		Engine.Step(0.1f);
		Assert.Null(GameHost.Find("MessageDetail"));
		// After the detail closes the list shows again, with only m1's marker turned off.
		Assert.Equal(new[] { false, true }, GameHost.Find("Content").transform.Cast<Transform>().Select(r => r.Find("Button/Read").gameObject.activeSelf));
		Assert.Equal(Open + " (未読 1 件)", LauncherText());
		Assert.True(GameHost.Tap("MessageListCloseButton"));
		Engine.Step(0.1f);
		Assert.NotNull(GameHost.Find("MessageLauncher"));
		Assert.Null(GameHost.Find("MessageList"));
	}

	[Fact]
	public void AMessageLaunchedFromANotificationOpensItsDetail()
	{
		var push = AtStageSelect();
		push.StoreMessages(new[] { News("m1", 0), News("m2", 0) });
		// The launch payload is JSON naming the message id, and the detail opens without the
		// launcher.
		GameHost.Find("MessageController").SendMessage("onLaunchFromMessage", "{\"id\": \"m2\"}");
		Engine.Step(0.1f);
		Assert.Null(GameHost.Find("MessageLauncher"));
		Assert.Equal("http://127.0.0.1/m2", Find<WebViewObject>("WebView").url);
		Assert.Equal(1, push.GetMessage("m2").read);
	}

	[Theory]
	[InlineData(0)]
	[InlineData(3)]
	public void OpenViewRefusesIndexZeroAndPastTheLastView(int index)
	{
		AtStageSelect();
		// Both 0 and 3 throw, and the step afterwards shows that nothing was opened.
		Assert.Throws<ArgumentException>(() => Find<MessageController>("MessageController").OpenView(index));
		Engine.Step(0.1f);
		Assert.NotNull(GameHost.Find("MessageLauncher"));
		Assert.Null(GameHost.Find("MessageList"));
		Assert.Null(GameHost.Find("MessageDetail"));
	}

	[Fact]
	public void ResetGivesNewDataWithCharacterOneAloneThenTheTitle()
	{
		AtStageSelect();
		PersonalData.playData.freePantama = 42;
		PersonalData.myOwnCharacterListUpdate(22);
		// Execute replaces the data: pantama go back to 0, only character 1 stays owned, and the
		// next step loads Title.
		Reset.Execute();
		Assert.Equal(0, PersonalData.playData.freePantama);
		Assert.Equal(new[] { 1 }, PersonalData.playData.myOwnCharacterList);
		Engine.Step(0.1f);
		Assert.Equal("Title", Engine.CurrentScene);
	}
}
