/*
 * Checks PlayData's ad counters and date storage, and PersonalData's login streak, user hash and
 * starting characters. The saved date is read back through SaveLoad and Forget, so it comes from
 * the file.
 */
using System;
using System.Linq;
using Xunit;

public class PlayDataTests : GameTest
{
	[Fact]
	public void StartupInterstitialEveryThirdStart()
	{
		var data = new PlayData();
		// Of six calls, only the third and the sixth return true.
		Assert.Equal(new[] { false, false, true, false, false, true }, Enumerable.Range(0, 6).Select(_ => data.ShowStartupInterstitial()));
	}

	[Theory]
	[InlineData(3, false, 3)]
	[InlineData(4, true, 0)]
	public void RetryOrNextInterstitialAtFour(int count, bool shown, int after)
	{
		var data = new PlayData { untilRetryOrNextInterstitialShow = count };
		// At 3 the call shows nothing and leaves the count at 3; at 4 it shows and resets the
		// count to 0.
		Assert.Equal(shown, data.ShowRetryOrNextInterstitial());
		Assert.Equal(after, data.untilRetryOrNextInterstitialShow);
	}

	[Fact]
	public void LoginBonusDateSavedAndReadBack()
	{
		var date = new DateTime(2026, 3, 4, 5, 6, 7);
		PersonalData.playData.SetLastLoginBonusUpdate(date);
		SaveLoad.Save(PersonalData.playData);
		// Forget drops the loaded data, so the next read of playData comes from the saved file.
		Forget();
		Assert.Equal(date, PersonalData.playData.GetLastLoginBonusUpdate());
	}
}

public class PersonalDataTests : GameTest
{
	[Theory]
	[InlineData(-1, true, 4)]
	[InlineData(-2, false, 1)]
	public void LoginDayCountCountsAStreakAcrossYesterdayAndRestartsItAfterAGap(int lastDays, bool streak, int count)
	{
		var extra = PersonalData.playData.extraCount;
		extra.successiveLoginDayCount = 3;
		extra.lastLoginAt = DateTime.Now.AddDays(lastDays);
		// Starting from 3, a last login yesterday continues the streak to 4, while a last login
		// two days ago restarts it at 1. Either way the last login becomes today.
		Assert.Equal(streak, PersonalData.Instance.UpdateLoginDayCount());
		Assert.Equal(count, extra.successiveLoginDayCount);
		Assert.Equal(DateTime.Today, extra.lastLoginAt.Date);
	}

	[Fact]
	public void UserHashIsTheMd5OfTheUuidAndTheSalt()
	{
		Assert.Equal(ApiServer.Md5(PersonalData.UUID + ApiServer.Salt), PersonalData.UserHash);
	}

	[Fact]
	public void StartingCharactersAreOwnedAndUsed()
	{
		Assert.Equal(new[] { 1 }, PersonalData.playData.myOwnCharacterList);
		Assert.Equal(new[] { 1 }, PersonalData.playData.myOwnUsedCaharacterList);
		Assert.False(PersonalData.ExistsNonUsedCharacter());
	}
}
