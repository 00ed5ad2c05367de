/*
 * Boot tests: one follows the normal path from Title to StageSelect and checks that the stored
 * user id matches the server's record and still does after Forget. The other stops the server and
 * follows the timeout error modal back to Title.
 */
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void BootsThroughTitleToStageSelectWithTheServersUserId()
	{
		GameHost.Boot();
		Assert.Equal("Title", Engine.CurrentScene);
		Assert.True(RunUntil(() => Engine.CurrentScene == "StageSelect"));
		string uuid = PersonalData.playData.UUID;
		// The server keys its users by the UUID held in play data.
		Assert.Equal(Server.Users[uuid].UserId, PersonalData.UserID);
		Forget();
		Assert.Equal(Server.Users[uuid].UserId, PersonalData.UserID);
		Assert.Contains("BGM001", AudioSource.played);
	}

	[Fact]
	public void WithoutTheServerTheErrorModalShowsCode500AndTheTitleReloads()
	{
		StopServer();
		GameHost.Boot();
		Assert.True(RunUntil(() => Find<ErrorModal>("ErrorModal") != null));
		Assert.Equal("500", Find<UILabel>("ErrorCode").text);
		Assert.StartsWith("ErrorType: TimeOut", Find<UILabel>("ErrorMessage").text);
		Assert.True(GameHost.Tap("CloseButton"));
		// Clearing the log means the screen-view check only matches entries written after the
		// close tap.
		Engine.Log.Clear();
		Assert.True(RunUntil(() => Engine.Log.Contains("GA screen: Title")));
		Assert.Equal("Title", Engine.CurrentScene);
	}
}
