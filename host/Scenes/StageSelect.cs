// The StageSelect scene: the level grid, the area panels under the MadRootNode, the login bonus,
// the character shown, the pantama label and the buttons to the other screens.
using MadLevelManager;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds the stage select screen: the level grid and a hidden area template under the
	/// MadRootNode, the controller's labels and buttons, and the news views.
	/// </summary>
	static void StageSelect()
	{
		var root = UIRoot();
		Obj("LoginBonus", null, typeof(LoginBonus));
		var mad = Obj("MadRootNode", null, typeof(MadRootNode));
		var draggable = Obj("Draggable", mad);
		// The hidden BaseAreaPanel holds the released title and the unreleased title, and
		// MadRootNodeScale is given its sprite.
		var baseArea = Obj("BaseAreaPanel", draggable, typeof(MadSprite));
		var area = baseArea.AddComponent<Area>();
		area.title = Add<MadSprite>("Title", baseArea);
		area.unreleasedTitle = Add<MadSprite>("UnreleasedTitle", baseArea);
		baseArea.SetActive(false);
		mad.AddComponent<MadRootNodeScale>().baseAreaPanel = baseArea.GetComponent<MadSprite>();
		// Registers 1x1 textures for areas 1 and 2 only, one for the released look and one for the
		// unreleased look of each.
		for (int i = 1; i <= 2; i++) {
			Engine.RegisterResource("Textures/StageSelect/area_" + i, new Texture2D(1, 1, TextureFormat.RGB24, false));
			Engine.RegisterResource("Textures/StageSelect/area_unreleased_" + i, new Texture2D(1, 1, TextureFormat.RGB24, false));
		}

		var controller = Obj("StageSelectController").AddComponent<StageSelectController>();
		Set(controller, "pantamaLabel", Label("PantamaLabel", root));
		Set(controller, "gettingCharacter", Character<GettingCharacter>("Character", root));
		// The grid's Start later adds one icon per level under Draggable.
		Set(controller, "madGridLayout", Add<MadLevelGridLayout>("LevelGrid", draggable));
		// The ad banner starts hidden.
		var banner = Obj("ZucksAdBanner", root);
		banner.SetActive(false);
		Set(controller, "zucksAdBanner", banner);
		controller.reset = Add<MadText>("Reset", root);
		controller.unlock = Add<MadText>("Unlock", root);
		Button("ShopButton", root, controller.OnClickShop);
		Button("CharacterButton", root, controller.OnClickCharacter);
		Button("SettingsButton", root, controller.OnClickSettings);
		Button("PaintStageButton", root, controller.OnClickPaintStage);
		Messages(root);
	}
}
