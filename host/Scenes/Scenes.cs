// The scenes and prefabs that the game's scripts look up, in their plainest form: the objects,
// their components and inspector fields, and buttons wired to the scripts' handlers. Engine scenes
// are not data here; art and sound are blank placeholders.
using System;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Each scene is registered as a method under its name and is not called here, while the four
	/// prefab methods run at once and register every prefab. Scene names need not match the method
	/// names; for example, "ColoGame" maps to ColoGameScene.
	/// </summary>
	public static void RegisterAll()
	{
		Engine.RegisterScene("Title", Title);
		Engine.RegisterScene("StageSelect", StageSelect);
		Engine.RegisterScene("CharacterSelect", CharacterSelect);
		Engine.RegisterScene("ColoGame", ColoGameScene);
		Engine.RegisterScene("GameClear", GameClear);
		Engine.RegisterScene("Shop", Shop);
		CommonPrefabs();
		ModalPrefabs();
		GachaPrefabs();
		ColoGamePrefabs();
	}

	public static GameObject Obj(string name, GameObject parent = null, params Type[] components)
	{
		// The constructor adds the listed components. SetParent with false keeps the new object's
		// local transform rather than its world position.
		var go = new GameObject(name, components);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		return go;
	}

	public static T Add<T>(string name, GameObject parent) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// With no text given, the label starts empty.
	/// </summary>
	public static UILabel Label(string name, GameObject parent, string text = "")
	{
		var label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	// a scene button: the callback is the scene object's handler
	public static UIButton Button(string name, GameObject parent, EventDelegate.Callback onClick)
	{
		var button = Add<UIButton>(name, parent);
		button.onClick.Add(new EventDelegate(onClick));
		return button;
	}

	// a prefab button: wired by target and method name, so that a copy calls its own copy
	public static UIButton Button(string name, GameObject parent, MonoBehaviour target, string method)
	{
		var button = Add<UIButton>(name, parent);
		button.onClick.Add(new EventDelegate(target, method));
		return button;
	}

	// an inspector field, private or not
	public static void Set(object target, string field, object value)
	{
		// Walks up the base types, because GetField with NonPublic does not return private fields
		// declared on a base class; the first type that declares the name wins. A missing name
		// throws ArgumentException, so a renamed script field fails as soon as the scene is built.
		for (var t = target.GetType(); t != null; t = t.BaseType) {
			var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			// SetValue throws ArgumentException if the value does not fit the field's type.
			if (f != null) { f.SetValue(target, value); return; }
		}
		throw new ArgumentException(target.GetType() + " has no field " + field);
	}

	// what every screen has: the UI root with its camera, the modal manager and the touch switch
	public static GameObject UIRoot()
	{
		var root = Obj("UI Root", null, typeof(UIRoot), typeof(UIPanel));
		var camera = Obj("Camera", root, typeof(Camera));
		// The MainCamera tag is what Unity's Camera.main looks up, which MadRootNode.ScreenGlobal
		// relies on.
		camera.tag = "MainCamera";
		// The modal manager and the touch controller are root objects outside the UI root.
		Obj("ModalManager", null, typeof(ModalManager));
		Obj("TouchController", null, typeof(TouchController));
		return root;
	}

	// the objects that live across scenes, as their singletons expect
	static void Persistent()
	{
		// Only Title calls this, so building Title a second time would create a second copy of
		// each of these objects.
		Obj("GameStateManager", null, typeof(GameStateManager));
		var audio = Obj("AudioManager").AddComponent<AudioManager>();
		// One BGM clip and eleven sound-effect clips, each made by name.
		audio.BGMList = new System.Collections.Generic.List<AudioClip> { new AudioClip("BGM001", 60) };
		audio.SEList = new System.Collections.Generic.List<AudioClip>();
		foreach (var se in new[] { "SE_click", "SE_submit", "SE_cancel", "UIErrorDoubleNoteDownMuffledShort", "8BitRETROJumpGlideUpClassic", "UIBeepDoubleQuickDeepMuffled", "WHOOSHFast01", "UIClickDeep", "8BITRETROFireBlasterDirtyHighEnd", "8BITRETROPowerupSpawnReverseRepeatingFadingZaps", "BGM_GameClear001" })
			audio.SEList.Add(new AudioClip(se, 0.5f));
		Obj("Fader", null, typeof(Fader));
		Obj("LoadLevelManager", null, typeof(LoadLevelManager));
		Obj("GAManager", null, typeof(CGoogleAnalytics), typeof(GAManager));
		// Both push manager objects carry their own FelloPush component.
		Obj("FelloPushManager", null, typeof(FelloPush), typeof(FelloPushManager));
		Obj("LocalPushManager", null, typeof(FelloPush), typeof(LocalPushManager));
		Obj("PurchaseManager", null, typeof(PurchaseManager));
	}

	static void Title()
	{
		Persistent();
		var root = UIRoot();
		var layer = Obj("TitleViewLayer", root);
		// The interstitial is a root object whose component is handed to the title controller
		// through its private field.
		var zucks = Obj("ColopanZucksAdInterstitial", null, typeof(ColopanZucksAdInterstitial));
		var title = Obj("TitleSceneController").AddComponent<TitleSceneController>();
		title.TitleViewLayer = layer;
		Set(title, "zucksInterstitial", zucks.GetComponent<ColopanZucksAdInterstitial>());
	}

	static void CommonPrefabs()
	{
		Engine.Prefab("Prefabs/View/Title/TitleView", go => {
			go.AddComponent<TitleView>();
			Label("TitleLabel", go, "TAP TO START");
		});
		Engine.Prefab("Prefabs/View/Loading/LoadingView", go => {
			var label = Label("LoadingLabel", go, "Loading...");
			// The typewriter effect sits on the label's object, and the loading animation holds a
			// reference to it.
			Set(go.AddComponent<LoadingAnimation>(), "typeWriterEffect", label.gameObject.AddComponent<TypewriterEffect>());
		});
		Engine.Prefab("Prefabs/BGTexture/ScreenCover", go => go.AddComponent<UITexture>());
		// Makes one atlas prefab for each entry in the master atlas list and also registers its
		// UIAtlas as a resource under the same path. This reads PersonalData as soon as the
		// prefabs are registered.
		foreach (var atlas in PersonalData.commonResources.atlasList)
			Engine.RegisterResource("CharacterSelect/Atlases/" + atlas.atlasName, Engine.Prefab("CharacterSelect/Atlases/" + atlas.atlasName, go => go.AddComponent<UIAtlas>()).GetComponent<UIAtlas>());
	}

	// a character sprite as the modals and screens show it: the sprite and its new-flag object
	public static T Character<T>(string name, GameObject parent) where T : SelectingCharacter
	{
		// Every instance starts with its NewFlag hidden; T lets callers add a subclass of
		// SelectingCharacter.
		var go = Obj(name, parent, typeof(UISprite));
		var character = go.AddComponent<T>();
		character.newFlagObj = Obj("NewFlag", go);
		character.newFlagObj.SetActive(false);
		return character;
	}

	/// <summary>
	/// Every modal button is wired by method name on the modal component of the same copy.
	/// </summary>
	static void ModalPrefabs()
	{
		Engine.Prefab("Prefabs/Modal/ErrorModal", go => {
			var modal = go.AddComponent<ErrorModal>();
			modal.errorMessageLabelSet = Label("ErrorMessage", go).gameObject;
			modal.errorCodeLabelSet = Label("ErrorCode", go).gameObject;
			Button("CloseButton", go, modal, "OnClickClose");
		});
		Engine.Prefab("Prefabs/Modal/LoginBonusModal", go => {
			var modal = go.AddComponent<LoginBonusModal>();
			Set(modal, "pantamaLabel", Label("PantamaLabel", go));
			Button("SubmitButton", go, modal, "OnClickSubmit");
		});
		Engine.Prefab("Prefabs/Modal/NewAreaReleasedModal", go => {
			var modal = go.AddComponent<NewAreaReleasedModal>();
			Set(modal, "areaNameLabel", Label("AreaNameLabel", go));
			Button("SubmitButton", go, modal, "OnClickSubmit");
		});
		Engine.Prefab("Prefabs/Modal/NewCharacterGetModal", go => {
			var modal = go.AddComponent<NewCharacterGetModal>();
			// These field names start with capitals, and Set matches them exactly.
			Set(modal, "CharacterNameLabel", Label("CharacterNameLabel", go));
			Set(modal, "CharacterObjct", Character<SelectingCharacter>("Character", go).gameObject);
			Button("SubmitButton", go, modal, "OnClickSubmit");
		});
		Engine.Prefab("Prefabs/Modal/SettingsModal", go => {
			var modal = go.AddComponent<SettingsModal>();
			Set(modal, "paidCoinLabel", Label("PaidCoinLabel", go));
			Set(modal, "freeCoinLabel", Label("FreeCoinLabel", go));
			Set(modal, "versionLabel", Label("VersionLabel", go));
			Button("CloseButton", go, modal, "OnClickClose");
			Button("PolicyButton", go, modal, "OnClickUserPolicy");
			Button("InquiryButton", go, modal, "OnClickInquiry");
			// Each delegate is bound to whatever PersonalData.Instance exists when this builder
			// runs, not when the button is tapped.
			Button("SoundButton", go, PersonalData.Instance.SwitchConfigSoundIsEnable);
			Button("NotificationButton", go, PersonalData.Instance.SwitchConfigNotificationIsEnable);
		});
	}
}
