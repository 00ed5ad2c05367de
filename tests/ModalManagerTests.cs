/*
 * Opens and closes the settings modal by hand under a bare UI root and a canvas group. It checks
 * that there is one modal per type, that callbacks belong to the opening that passed them, and
 * that input comes back on close.
 */
using UnityEngine;
using Xunit;

public class ModalManagerTests : GameTest
{
	[Fact]
	public void OneModalPerNameCallbacksOnceAndClosingRemovesTheCoverAndTurnsTouchOn()
	{
		Scenes.UIRoot();
		var group = new GameObject("Canvas", typeof(Canvas)).AddComponent<CanvasGroup>();
		var manager = SingletonMonoBehaviour<ModalManager>.Instance;
		int opened = 0, closed = 0;
		Assert.NotNull(manager.Open(Modal.ModalType.Settings, () => opened++, () => closed++));
		Assert.Null(manager.Open(Modal.ModalType.Settings));
		Engine.Run(0.3f);
		Assert.Equal((1, 0), (opened, closed));
		Assert.NotNull(GameHost.Find("ScreenCover"));
		Assert.False(group.interactable || TouchController.Instance.isTouchEnable);

		manager.Close(Modal.ModalType.Settings);
		Engine.Run(0.3f);
		Assert.Equal((1, 1), (opened, closed));
		Assert.Null(GameHost.Find("SettingsModal"));
		Assert.Null(GameHost.Find("ScreenCover"));
		Assert.True(group.interactable);
		Assert.Empty(manager.modals);

		manager.Open(Modal.ModalType.Settings);
		Engine.Run(0.3f);
		manager.Close(Modal.ModalType.Settings);
		Engine.Run(0.3f);
		// Reopening without callbacks leaves both counts at 1.
		Assert.Equal((1, 1), (opened, closed));
	}
}
