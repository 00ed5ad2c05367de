// The GameClear scene: StageClearManager's canvas with its three animations (the clear, the star
// result, the pantama get), each ended by its Animator's clip event; StageClearController with its
// labels, the free pantama, clear reward and character get panels, SNS share and the retry, next
// and share buttons; the main camera with ScreenShot; UnityAdsManager.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Builds the scene: the UI root, then a separate uGUI canvas that holds the three animations,
	/// the controller with its three panels, and the buttons. The manager's and controller's fields
	/// are set by name at the end, once every object exists.
	/// </summary>
	static void GameClear()
	{
		var root = UIRoot();
		// Finds the camera that UIRoot created under the name "Camera"; if that name changed, Find
		// would give null and this line would throw.
		root.transform.Find("Camera").gameObject.AddComponent<ScreenShot>();
		Obj("UnityAdsManager", null, typeof(UnityAdsManager));

		// Makes a child object that holds a uGUI Text.
		Text T(string name, GameObject parent) { return Add<Text>(name, parent); }
		// Makes a uGUI Button child and adds the handler as its click listener.
		Button B(string name, GameObject parent, UnityEngine.Events.UnityAction onClick)
		{
			var b = Add<Button>(name, parent);
			b.onClick.AddListener(onClick);
			return b;
		}
		// Makes a child with an Animator and sets the Animator's clipEvent and clipLength fields.
		// When no event is given, as for ef_starIn and PantamaGetAnimation, these stay null and 0.
		GameObject Anim(string name, GameObject parent, string clipEvent = null, float clipLength = 0)
		{
			var go = Obj(name, parent);
			var animator = go.AddComponent<Animator>();
			animator.clipEvent = clipEvent;
			animator.clipLength = clipLength;
			return go;
		}

		// The canvas also gets a CanvasGroup; GameHost.Tap refuses taps on anything under a group
		// that is not interactable.
		var canvas = Obj("Canvas", null, typeof(Canvas), typeof(CanvasGroup));
		var manager = canvas.AddComponent<StageClearManager>();

		// The clear animation is given 1.5 s and the star result 2 s, each with OnEndAnimation as
		// its clip event.
		var clear = Anim("StageClearAnimation", canvas, "OnEndAnimation", 1.5f);
		var stars = Anim("ResultStarAnimation", canvas, "OnEndAnimation", 2f);
		Set(clear.AddComponent<StageClearAnimationController>(), "resultStarAnimation", stars);
		var view = stars.AddComponent<animeview>();
		// Builds star1Box to star3Box and ef1Box to ef3Box and sets each on the view by its
		// composed name; for example, i = 2 gives star2Box and ef2Box. Each ef box holds an
		// ef_starIn animator.
		for (int i = 1; i <= 3; i++) {
			Set(view, "star" + i + "Box", Obj("star" + i + "Box", stars));
			var ef = Obj("ef" + i + "Box", stars);
			Set(view, "ef" + i + "Box", ef);
			Anim("ef_starIn", ef);
		}
		var get = Anim("PantamaGetAnimation", canvas);
		Set(get.AddComponent<pantamaGetAnimation>(), "pantamaCountText", T("PantamaCountText", get));
		// All three animations start hidden.
		clear.SetActive(false);
		stars.SetActive(false);
		get.SetActive(false);

		var controller = Obj("StageClearController", canvas).AddComponent<StageClearController>();
		controller.stageLabel = T("StageLabel", controller.gameObject);
		controller.pantamaLabel = T("PantamaLabel", controller.gameObject);

		var free = Obj("PantamaFree", controller.gameObject);
		var freeController = free.AddComponent<PantamaFreeController>();
		Set(freeController, "pantamaNoticeLabel", T("PantamaNoticeLabel", free));
		Set(freeController, "pantamaGotLabel", T("PantamaGotLabel", free));
		Set(freeController, "pantamaImage", Add<Image>("PantamaImage", free));
		Set(freeController, "pantamaFreeButton", B("PantamaFreeButton", free, freeController.OnCoinFreeClicked));
		Set(freeController, "zucksInterstitial", Add<ColopanZucksAdInterstitial>("ColopanZucksAdInterstitial", free));

		var reward = Obj("ClearReward", controller.gameObject);
		var rewardController = reward.AddComponent<ClearRewardController>();
		Set(rewardController, "clearRewardNoticeLabel", T("ClearRewardNoticeLabel", reward));
		Set(rewardController, "clearRewardGotLabel", T("ClearRewardGotLabel", reward));
		Set(rewardController, "pantamaImage", Add<Image>("PantamaImage", reward));
		Set(rewardController, "clearRewardButton", B("ClearRewardButton", reward, rewardController.OnClearRewardClicked));
		var limit = Obj("ClearRewardLimit", reward);
		Set(rewardController, "clearRewardLimit", limit);
		Set(rewardController, "clearRewardLimitLabel", T("ClearRewardLimitLabel", limit));

		var colopan = Obj("ColopanGet", controller.gameObject);
		var colopanController = colopan.AddComponent<ColopanGetController>();
		// The GachaController sits on the ColopanGet object itself, not on a child.
		Set(colopanController, "gachaController", colopan.AddComponent<GachaController>());
		// One set is shown when a draw is available and the other when it is not; each holds its
		// own label.
		var available = Obj("AvailableDrawGachaSet", colopan);
		var unavailable = Obj("UnAvailableDrawGachaSet", colopan);
		Set(colopanController, "availableDrawGachaSet", available);
		Set(colopanController, "unAvailableDrawGachaSet", unavailable);
		Set(colopanController, "colopanGetLabel", T("ColopanGetLabel", available));
		Set(colopanController, "colopanGetButton", B("ColopanGetButton", available, colopanController.OnColopanGetClicked));
		Set(colopanController, "colopanGetRestLabel", T("ColopanGetRestLabel", unavailable));
		Set(colopanController, "pantamaImage", Add<Image>("PantamaImage", colopan));

		Set(controller, "pantamaFreeObject", free);
		Set(controller, "clearRewardObject", reward);
		Set(controller, "colopanGetObject", colopan);
		Set(controller, "sendMessageSNS", Add<SendMessageSNS>("SendMessageSNS", controller.gameObject));
		// These three buttons are kept in no field; only their listeners tie them to the
		// controller.
		B("RetryButton", controller.gameObject, controller.OnRetryClicked);
		B("NextButton", controller.gameObject, controller.OnNextStageClicked);
		B("ShareButton", controller.gameObject, controller.OnShareClicked);

		// The reward panel is set on the manager as well as on the controller, so both refer to
		// the same object.
		Set(manager, "stageClearAnimation", clear);
		Set(manager, "resultStarAnimation", stars);
		Set(manager, "pantamaGetAnimation", get);
		Set(manager, "clearRewardObject", reward);
		Set(manager, "mainCanvas", canvas);
	}
}
