/*
 * Most tests call MadLevelHelper straight after setting stage state with StageSelectTests.Complete
 * or profile flags. The login bonus test instead boots to stage select with the server's clock
 * fixed. The explicit Dispose clears that clock again, because the server is static and outlives
 * each test.
 */
using System;
using System.Globalization;
using MadLevelManager;
using Xunit;

// The rules stage select rests on: areas of stages, the 80 % clear, area release and notice, stars,
// and the login bonus's calendar days.
public class MadLevelHelperTests : GameTest, IDisposable
{
	void IDisposable.Dispose() { Server.Now = null; Dispose(); }

	[Theory]
	[InlineData(10, 1)]
	[InlineData(11, 2)]
	public void AreaOfAStageCountsTensFromOne(int stage, int area)
	{
		// Stages 10 and 11 straddle the boundary: stages 1 to 10 form area 1, and 11 begins area
		// 2.
		Assert.Equal(area, MadLevelHelper.GetArea(stage));
	}

	[Fact]
	public void SevenClearedStagesDoNotReleaseTheNextAreaEightDoAndItIsNewUntilNotifiedOnce()
	{
		StageSelectTests.Complete(1, 7);
		// Seven of area 1's ten stages is 70 %, under the threshold; the eighth stage makes 80 %.
		Assert.False(MadLevelHelper.IsClearedArea(1));
		Assert.False(MadLevelHelper.IsReleasedArea(2));
		StageSelectTests.Complete(8, 8);
		Assert.True(MadLevelHelper.IsClearedArea(1));
		Assert.True(MadLevelHelper.IsNewReleasedArea(2));
		Assert.Equal(2, MadLevelHelper.GetNewReleasedAreaOfNonNotified(1));
		MadLevelHelper.SetNotifiedArea(2);
		Assert.Equal(0, MadLevelHelper.GetNewReleasedAreaOfNonNotified(1));
		// Notifying clears only the pending notice. The area still counts as new until one of its
		// stages, here 11, is cleared.
		Assert.True(MadLevelHelper.IsNewReleasedArea(2));
		StageSelectTests.Complete(11, 11);
		Assert.False(MadLevelHelper.IsNewReleasedArea(2));
	}

	// saved under one region's date format, read under another's
	[Fact]
	public void TheRewardAndLoginBonusDatesReadBackAfterTheRegionChanges()
	{
		var date = new DateTime(2026, 3, 4, 5, 6, 7);
		var culture = CultureInfo.CurrentCulture;
		// Day and month are both below 13, so reading them in the wrong order would give a
		// different date rather than fail.
		CultureInfo.CurrentCulture = new CultureInfo("en-US");
		MadLevelHelper.UpdateLastReceiveUpdated(1, date);
		PersonalData.playData.SetLastLoginBonusUpdate(date);
		CultureInfo.CurrentCulture = new CultureInfo("en-GB");
		try {
			Assert.Equal(date, MadLevelHelper.GetLastReceiveUpdated(1));
			Assert.Equal(date, PersonalData.playData.GetLastLoginBonusUpdate());
		} finally { CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void TheLastAreaHasNoNextArea()
	{
		Assert.Equal(2, MadLevelHelper.GetMaxArea());
		Assert.Equal(2, MadLevelHelper.GetNextArea(1));
		// The next area after the last one is the last one itself.
		Assert.Equal(2, MadLevelHelper.GetNextArea(2));
	}

	[Fact]
	public void StarsCountFromTheHighestFlagSet()
	{
		StageSelectTests.Complete(1, 1);
		Assert.Equal(1, MadLevelHelper.GetStar());
		MadLevelProfile.SetLevelBoolean("Level_1", "star_3", true);
		Assert.Equal(3, MadLevelHelper.GetStar());
	}

	[Theory]
	[InlineData("2020-01-05 23:59", "2020-01-06 00:01", 10)]
	[InlineData("2020-01-05 00:01", "2020-01-05 23:59", 0)]
	public void LoginBonusCountsCalendarDaysNotHours(string last, string now, int bonus)
	{
		PersonalData.playData.SetLastLoginBonusUpdate(DateTime.Parse(last));
		Server.Now = DateTime.Parse(now);
		StageSelectTests.ToStageSelect(true);
		Assert.Equal(bonus, PersonalData.playData.freePantama);
		Assert.Equal(bonus > 0, GameHost.Find("LoginBonusModal") != null);
	}
}
