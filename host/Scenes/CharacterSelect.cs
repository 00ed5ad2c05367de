// The CharacterSelect scene: the scroll view of characters with its arrows, the sign board with the
// coin sets and labels, the buttons, and the lottery; the lottery's modals and the character entry.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds the scene under a new UI root. Fields on the scene object that the code can assign
	/// are set directly; the rest are set by name through Set, which throws if the name does not
	/// match a field.
	/// </summary>
	static void CharacterSelect()
	{
		var root = UIRoot();
		var scene = Obj("CharacterSelectScene").AddComponent<CharacterSelectScene>();
		// The scroll view, grid, center-on-child and panel components all sit on one object.
		scene.scrollView = Obj("ScrollView", root, typeof(UIScrollView), typeof(UIGrid), typeof(UICenterOnChild), typeof(UIPanel));
		scene.nextArrowSet = Obj("NextArrowSet", root);
		Button("NextButton", scene.nextArrowSet, scene.OnNext);
		scene.prevArrowSet = Obj("PrevArrowSet", root);
		Button("PrevButton", scene.prevArrowSet, scene.OnPrev);
		var board = Obj("SignBoard", root);
		scene.availableCoinSet = Obj("AvailableCoinSet", board);
		Label("GetLabel", scene.availableCoinSet, "ころぱんGET!");
		scene.unavailableCoinSet = Obj("UnavailableCoinSet", board);
		Set(scene, "needCoinLabel", Label("NeedCoinLabel", scene.unavailableCoinSet));
		Set(scene, "totalCoinLabel", Label("TotalCoinLabel", board));
		Set(scene, "characterNameLabel", Label("CharacterNameLabel", root));
		Set(scene, "descriptionLabel", Label("DescriptionLabel", root));
		Set(scene, "submitBtn", Button("SelectButton", root, scene.OnSubmit)); // apart from the modals' SubmitButton
		Set(scene, "backBtn", Button("BackButton", root, scene.OnBack));
		Set(scene, "gachaBtn", Button("GachaButton", board, scene.OnClickDrawGacha));
		Button("ShopButton", root, scene.OnClickShop);
		// A root object with no parent, so it sits outside the UI root; no field of the scene
		// object refers to it.
		Obj("GachaController", null, typeof(GachaController));
	}

	/// <summary>
	/// Registers the prefab for one character entry and the prefabs for the two gacha modals. The
	/// modal buttons are wired by method name on the modal component of the same copy.
	/// </summary>
	static void GachaPrefabs()
	{
		Engine.Prefab("CharacterSelect/Contents/CharacterObj", go => {
			var sprite = go.AddComponent<UISprite>();
			// The sprite and the collider share the same 180 by 180 square, so the area that takes
			// taps matches the area that is drawn.
			sprite.width = sprite.height = 180;
			var flag = Obj("NewFlag", go);
			// NewFlag starts hidden.
			flag.SetActive(false);
			go.AddComponent<SelectingCharacter>().newFlagObj = flag;
			go.AddComponent<BoxCollider>().size = new Vector3(180, 180, 1);
			go.tag = "SelectingCharacter";
		});
		Engine.Prefab("Prefabs/Modal/CheckDrawGachaModal", go => {
			var modal = go.AddComponent<CheckDrawGachaModal>();
			Button("SubmitButton", go, modal, "OnClickSubmit");
			Button("CloseButton", go, modal, "Close");
		});
		Engine.Prefab("Prefabs/Modal/GachaModal", go => {
			var modal = go.AddComponent<GachaModal>();
			Set(modal, "characterNameLabel", Label("CharacterNameLabel", go));
			// The character gets a sprite child and a shadow sprite child. The field name passed
			// to Set must match GachaModal's field exactly, or Set throws ArgumentException.
			var character = Character<GachaGetCharacter>("Character", go);
			character.characterObj = Obj("Sprite", character.gameObject, typeof(UISprite));
			character.characterObjShadow = Obj("Shadow", character.gameObject, typeof(UISprite));
			Set(modal, "characterObjct", character.gameObject);
			Button("SubmitButton", go, modal, "OnClickSubmit");
		});
	}
}
