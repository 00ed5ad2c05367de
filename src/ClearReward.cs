/*
 * Decides clear rewards: a character for clearing certain areas, and a pantama count from the new
 * and previous star counts. GrantAreaClearedReward writes the character into ClearData and the
 * player's owned list. GetPantamaCount only computes a number and leaves granting to the caller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ClearReward
{
	public const int CHARACTER_NONE = -1;
    public const int RECEIVE_CONDITION_HOURY = 1;

	private static Dictionary<int, int> areaClearedReward;

	static ClearReward ()
	{
		// Maps a cleared area to the character ID it gives; areas not listed give CHARACTER_NONE.
		areaClearedReward = new Dictionary<int, int> () {
			{ 1, 2 },
			{ 2, 22 },
			{ 3, 43 },
			{ 4, 10 },
			{ 5, 20 },
			{ 6, 41 }
		};
	}

	public static int GetCharacterId (int clearedArea)
	{
		return areaClearedReward.ContainsKey (clearedArea) ?
			areaClearedReward [clearedArea] : CHARACTER_NONE;
	}

	//エリアクリア報酬付与
	public static void GrantAreaClearedReward (int clearedArea)
	{
		int rewardCharacter = GetCharacterId (clearedArea);

		//報酬あり && 入手済みでない場合セット
		if (rewardCharacter != CHARACTER_NONE && !PersonalData.playData.myOwnCharacterList.Contains (rewardCharacter)) {
			ClearData.instance.NewGotCharacterId = rewardCharacter;
			PersonalData.myOwnCharacterListUpdate (ClearData.instance.NewGotCharacterId);
		}
	}

	public static int GetPantamaCount (int stage, int starCount, int recordStarCount)
	{
		if ((stage < 0) || starCount < 0 || recordStarCount < 0 || starCount > MadLevelHelper.MAX_STAR_COUNT) {
            throw new UnityException(string.Format("Invalid argments!! stage: {0} starCount: {1} recordStarCount: {2}",
				                                          stage, starCount, recordStarCount));
		}
        
		// Examples: a first clear (record 0) with 3 stars gives 10, with 2 gives 5, and with 0 or
		// 1 gives 1. Raising 1 to 3 gives 9, 2 to 3 gives 5, and 1 to 2 gives 4. No improvement
		// gives 1 only once RECEIVE_CONDITION_HOURY hours have passed since the stage's last
		// receive, and 0 otherwise.
		int rewardPantamaCount = 0;

		if (recordStarCount == 0) {
			switch (starCount) {
			case 3:
				rewardPantamaCount = 10;
				break;
			case 2:
				rewardPantamaCount = 5;
				break;
			default:
				rewardPantamaCount = 1;
				break;
			}
		} else if (recordStarCount >= starCount) {
            if (havePassedLastReceiveUpdated(stage, RECEIVE_CONDITION_HOURY))
            {
                rewardPantamaCount = 1;
            }
		} else {
			if (starCount - recordStarCount == 2) {
				rewardPantamaCount = 9;
			} else if (starCount == 3) {
				rewardPantamaCount = 5;
			} else {
				rewardPantamaCount = 4;
			}
		}
       
		return rewardPantamaCount;
	}

    private static bool havePassedLastReceiveUpdated(int stage,int hour)
    {
        DateTime lastReceiveUpdated = MadLevelHelper.GetLastReceiveUpdated(stage);
        return (DateTime.Now - lastReceiveUpdated).TotalHours >= hour;
    }
}
