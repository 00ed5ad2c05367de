/*
 * Tests for ClearReward. One checks the pantama paid for a clear, given the stars, the previous
 * record and the time of the last payment; the other two check argument checks and the area-clear
 * character grant.
 */
using System;
using UnityEngine;
using Xunit;

public class ClearRewardTests : GameTest
{
	// stage 1, last paid minutesAgo
	[Theory]
	[InlineData(3, 0, 0, 10)]
	[InlineData(2, 0, 0, 5)]
	[InlineData(1, 0, 0, 1)]
	[InlineData(3, 1, 0, 9)]
	[InlineData(3, 2, 0, 5)]
	[InlineData(2, 1, 0, 4)]
	[InlineData(2, 2, 59, 0)]
	[InlineData(1, 3, 61, 1)]
	public void PantamaForFirstClearImprovementAndHourlyReplay(int stars, int record, int minutesAgo, int pantama)
	{
		MadLevelHelper.UpdateLastReceiveUpdated(1, DateTime.Now.AddMinutes(-minutesAgo));
		Assert.Equal(pantama, ClearReward.GetPantamaCount(1, stars, record));
	}

	[Theory]
	[InlineData(-1, 1, 0)]
	[InlineData(1, -1, 0)]
	[InlineData(1, 1, -1)]
	[InlineData(1, 4, 0)]
	public void PantamaCountRejectsBadArguments(int stage, int stars, int record)
	{
		// A negative stage, stars or record, and 4 stars, all throw.
		Assert.Throws<UnityException>(() => ClearReward.GetPantamaCount(stage, stars, record));
	}

	// area 1 rewards character 2; area 7 has no reward
	[Theory]
	[InlineData(1, false, 2)]
	[InlineData(1, true, 0)]
	[InlineData(7, false, 0)]
	public void AreaRewardOnlyForAnAreaWithOneAndACharacterNotOwned(int area, bool owned, int got)
	{
		// In the owned case character 2 is put in the list first, so the grant must add nothing.
		if (owned) PersonalData.myOwnCharacterListUpdate(2);
		int count = PersonalData.playData.myOwnCharacterList.Count;
		ClearReward.GrantAreaClearedReward(area);
		Assert.Equal(got, ClearData.instance.NewGotCharacterId);
		Assert.Equal(count + (got > 0 ? 1 : 0), PersonalData.playData.myOwnCharacterList.Count);
		// Character 2 ends up owned exactly in the area 1 cases.
		Assert.True(PersonalData.HasCharacter(2) == (area == 1));
	}
}
