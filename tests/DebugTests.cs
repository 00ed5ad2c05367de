/*
 * Checks that the debug command, the clear shortcut and the console buffer behave as this build
 * expects: the first two leave play data and the clear label unchanged, and the console keeps only
 * the newest 30 lines.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DebugTests : GameTest
{
	[Fact]
	public void DebugCommandChangesNothingInRelease()
	{
		PersonalData.playData.freePantama = 5;
		DebugCommand.Instance.Execute(DebugCommand.DebugCommandKey.GET_PANDAMA, "");
		DebugCommand.Instance.Execute(DebugCommand.DebugCommandKey.GET_ALL_CHARACTERS, "");
		Assert.Equal(5, PersonalData.playData.freePantama);
		Assert.Equal(new[] { 1 }, PersonalData.playData.myOwnCharacterList);
	}

	[Fact]
	public void ClearDebugChangesNothingInRelease()
	{
		var game = new GameObject("ColoGame").AddComponent<ColoGame>();
		game.stageClearLabel = new GameObject("StageClearLabel");
		game.stageClearLabel.SetActive(false);
		game.ClearDebug();
		Assert.False(game.stageClearLabel.activeSelf);
	}

	[Fact]
	public void DebugConsoleKeepsTheLast30Lines()
	{
		var console = new GameObject("DebugConsole").AddComponent<DebugConsole>();
		for (int i = 0; i < 35; i++) console.log(i);
		// The line buffer is a private static field read by reflection, so it is shared by every
		// console.
		var lines = (List<string>)typeof(DebugConsole).GetField("logMsg", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
		Assert.Equal(30, lines.Count);
		// Of 35 lines logged, the oldest five are dropped, leaving 5 to 34.
		Assert.Equal(("5", "34"), (lines[0], lines[29]));
	}
}
