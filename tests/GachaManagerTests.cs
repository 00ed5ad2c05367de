/*
 * Checks the gacha draw's cost and effects. With enough pantama the draw spends them, grants a
 * character and opens the gacha modal, whose close fires the result callback. Below the price
 * nothing changes and no modal opens.
 */
using UnityEngine;
using Xunit;

public class GachaManagerTests : GameTest
{
	public GachaManagerTests() { Scenes.UIRoot(); }

	[Fact]
	public void WithThirtyItSpendsTheFreeOnesFirstAddsCharacter2AndOpensTheLotteryModal()
	{
		PersonalData.playData.freePantama = 10;
		PersonalData.playData.paidPantama = 25;
		int started = 0, got = 0;
		GachaManager.Instance.Execute(() => started++, id => got = id);
		Engine.Run(0.3f);
		// The price of 30 is taken from free pantama first: free goes from 10 to 0, and the other
		// 20 come from paid, which goes from 25 to 5.
		Assert.Equal((0, 5), (PersonalData.playData.freePantama, PersonalData.playData.paidPantama));
		Assert.True(PersonalData.HasCharacter(2));
		Assert.Equal(1, started);
		Assert.NotNull(GameHost.Find("GachaModal"));
		SingletonMonoBehaviour<ModalManager>.Instance.Close(Modal.ModalType.Gacha);
		Assert.True(RunUntil(() => got == 2));
		Assert.Null(GameHost.Find("GachaModal"));
	}

	[Fact]
	public void WithLessItDoesNothing()
	{
		PersonalData.playData.freePantama = 29;
		GachaManager.Instance.Execute();
		Engine.Run(0.3f);
		Assert.Equal(29, PersonalData.playData.freePantama);
		Assert.False(PersonalData.HasCharacter(2));
		Assert.Empty(SingletonMonoBehaviour<ModalManager>.Instance.modals);
	}
}
