// The ColoGame scene: the canvas (a unit a screen pixel) with the stage and piece areas, the title,
// count and clear labels and the clear countdown; ColoGame with its piece prefabs; the generator
// with its checkers, markers, gauge and trail area. The stages (ColoGame/Stages/Stage1-3) with
// their clear zones, clear item and items, and the prefabs these load.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// the main camera shows 5 world units over half the screen's 320 pixels
	const float PX = 10f / 640;

	static void ColoGameScene()
	{
		UIRoot();
		var canvas = Obj("Canvas", null, typeof(RectTransform), typeof(Canvas), typeof(CanvasGroup));
		// PX is 10/640, so one canvas unit is 1/64 of a world unit and 320 canvas units span 5
		// world units, which matches the camera note on PX.
		canvas.transform.localScale = Vector3.one * PX;
		var game = Obj("ColoGame").AddComponent<ColoGame>();
		game.canvas = canvas.GetComponent<Canvas>();
		game.stageArea = Obj("StageArea", canvas, typeof(RectTransform));
		game.colopanArea = Obj("ColopanArea", canvas, typeof(RectTransform));
		game.stageTitleLabel = Add<Text>("TitleLabel", canvas);
		game.ColoCountText = Add<Text>("CountLabel", canvas);
		game.stageClearLabel = Obj("StageClearLabel", canvas);
		game.stageClearLabel.AddComponent<Text>().text = "STAGE CLEAR";
		Add<Button>("OkButton", game.stageClearLabel).onClick.AddListener(game.OnClickOk);
		// The label is hidden only after its text and OK button are attached, so the button starts
		// hidden along with it.
		game.stageClearLabel.SetActive(false);
		var counter = game.clearTimeCounter = Add<ClearTimeCounter>("ClearTimeCounter", canvas);
		counter.count1 = Obj("Count1", counter.gameObject);
		counter.count2 = Obj("Count2", counter.gameObject);
		counter.count3 = Obj("Count3", counter.gameObject);
		// The three count children are made under the counter, and then the whole counter is
		// switched off.
		counter.gameObject.SetActive(false);
		// These five Resources paths are the names that ColoGamePrefabs registers: PetitPan,
		// MaruPan and longKoropan1 to 3.
		game.smallKoropan = Resources.Load<GameObject>("ColoGame/Pieces/PetitPan");
		game.bigKoropan = Resources.Load<GameObject>("ColoGame/Pieces/MaruPan");
		game.longKoropan1 = Resources.Load<GameObject>("ColoGame/Pieces/longKoropan1");
		game.longKoropan2 = Resources.Load<GameObject>("ColoGame/Pieces/longKoropan2");
		game.longKoropan3 = Resources.Load<GameObject>("ColoGame/Pieces/longKoropan3");

		var gen = game.generator = Add<ColoPanGenerator>("ColoPanGenerator", canvas);
		gen.game = game;
		var checker = gen.DrawableChecker = Add<DrawableChecker>("DrawableChecker", gen.gameObject);
		checker.gameObject.tag = "Game_DrawCenterPoint";
		Circle(checker.gameObject, 10, true);
		// The drawable radius point sits on the edge of the checker's 10-unit trigger circle. The
		// creatable point lies farther out, 25 units from the centre.
		checker.drawableRadiusPoint = Obj("DrawableRadiusPoint", checker.gameObject).transform;
		checker.drawableRadiusPoint.localPosition = new Vector3(10, 0, 0);
		checker.creatableRadiusPoint = Obj("CreatableRadiusPoint", checker.gameObject).transform;
		checker.creatableRadiusPoint.localPosition = new Vector3(25, 0, 0);
		gen.nobiPanChecker = Add<NobiPanChecker>("NobiPanChecker", gen.gameObject);
		Circle(gen.nobiPanChecker.gameObject, 50, true);
		// Unity reports trigger contacts only when one of the pair has a Rigidbody2D. Making that
		// body kinematic keeps gravity from moving the checker.
		gen.nobiPanChecker.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
		gen.UndrawableMarker = Obj("UndrawableMarker", gen.gameObject);
		gen.NobiPanGageParent = Obj("NobiPanGageParent", gen.gameObject);
		gen.NobiPanGage = Add<Image>("NobiPanGage", gen.NobiPanGageParent);
		gen.maruPanEffect = Obj("MaruPanEffect", gen.gameObject);
		// The marker, the gauge parent and the effect all start inactive, and each keeps its
		// children.
		foreach (var off in new[] { gen.UndrawableMarker, gen.NobiPanGageParent, gen.maruPanEffect }) off.SetActive(false);
		// Both areas are made under the canvas, not under the generator, so moving the generator
		// does not carry them.
		gen.TrailArea = Obj("TrailArea", canvas, typeof(RectTransform));
		gen.maruPanCursorArea = Obj("MaruPanCursorArea", canvas, typeof(RectTransform)).transform;
	}

	/// <summary>
	/// The collider is solid unless trigger is passed. It is returned so callers can go on to set a
	/// material or an offset.
	/// </summary>
	static CircleCollider2D Circle(GameObject go, float radius, bool trigger = false)
	{
		var c = go.AddComponent<CircleCollider2D>();
		c.radius = radius;
		c.isTrigger = trigger;
		return c;
	}

	/// <summary>
	/// Like Circle, the box is solid by default and is returned for further settings such as an
	/// offset.
	/// </summary>
	static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = false)
	{
		var c = go.AddComponent<BoxCollider2D>();
		c.size = new Vector2(w, h);
		c.isTrigger = trigger;
		return c;
	}

	// a stage object at a point of the stage (canvas units); a spawner's rect is its size
	static T At<T>(string name, GameObject stage, GameObject prefab, float x, float y, float w = 100, float h = 100) where T : Component
	{
		var go = Obj(name, stage, typeof(RectTransform));
		go.transform.localPosition = new Vector3(x, y, 0);
		((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
		var t = go.AddComponent<T>();
		// The prefab is stored only on spawners. Items built directly, such as the thorn and the
		// leaf, are passed null.
		if (t is BaseObjectSpawner s) s.prefab = prefab;
		return t;
	}

	static void ColoGamePrefabs()
	{
		// The UI layer index is looked up once and given to every piece, item and floor below.
		int ui = LayerMask.NameToLayer("UI");
		foreach (var c in PersonalData.commonResources.characterList)
			for (int i = 1; i <= 2; i++) Engine.RegisterResource(ResourceUtils.CHARACTER_SPRITE_DIR + string.Format("chara_{0:D2}_{1}", c.id, i), new Sprite());
		Engine.Prefab(ResourceUtils.CHARACTER_PREFAB_DIR + "Aura/AuraEffect", null);
		Engine.Prefab("ColoGame/Effect/pandaDeathAnimation", null);
		Engine.Prefab("ColoGame/Items/Base/ClearItem", go => {
			go.AddComponent<Rigidbody2D>().mass = 2;
			// The clear item is a solid 25-radius circle with mass 2 and a PhysicsMaterial2D of
			// its own.
			Circle(go, 25).sharedMaterial = new PhysicsMaterial2D();
		});

		// the pieces: a body, a circle and the view a piece squashes
		GameObject Pan<T>(string name, float radius, System.Action<T> fill = null) where T : BaseParentColoPan
		{
			// Each piece is on the UI layer with a dynamic Rigidbody2D, a solid circle, the T
			// component and a Sprite child as viewObj. fill runs last, so it can use viewObj.
			return Engine.Prefab("ColoGame/Pieces/" + name, go => {
				go.layer = ui;
				go.AddComponent<Rigidbody2D>();
				Circle(go, radius);
				var pan = go.AddComponent<T>();
				pan.viewObj = Obj("Sprite", go, typeof(SpriteRenderer));
				fill?.Invoke(pan);
			});
		}
		Pan<PetitPan>("PetitPan", 25);
		// Oko has the same setup as PetitPan, and it is the prefab every stage places as its clear
		// item.
		var oko = Pan<PetitPan>("Oko", 25);
		var maru = Pan<MaruPan>("MaruPan", MaruPan.COLLIDER_RADIUS, pan => {
			var go = pan.gameObject;
			pan.shockWaveCenter = Obj("ShockWaveCenter", go);
			// Each wave is a trigger child with its own Rigidbody2D and the piece's collider
			// radius. Its parent field points back to the piece, and it starts inactive.
			ShockWave Wave(string name)
			{
				var wave = Add<ShockWave>(name, go);
				wave.gameObject.AddComponent<Rigidbody2D>();
				Circle(wave.gameObject, MaruPan.COLLIDER_RADIUS, true);
				wave.parent = go;
				wave.gameObject.SetActive(false);
				return wave;
			}
			pan.shockWaveLeft = Wave("ShockWaveLeft");
			pan.shockWaveRight = Wave("ShockWaveRight");
			pan.downForceCenter = Obj("DownForceCenter", go);
			pan.downForce = Add<DownForce>("DownForce", go);
			Circle(pan.downForce.gameObject, 90, true);
			pan.downForce.parent = go;
			pan.downForce.gameObject.SetActive(false); // MaruPan.spawn switches it on
			// center is the DownForceCenter child made above, so the DownForce trigger and its
			// centre both belong to the same piece.
			pan.downForce.center = pan.downForceCenter.transform;
		});
		// The setup never reads i, so the three prefabs differ only in name. Each is twice as wide
		// as tall: a COLLIDER_WIDTH of w gives a 2w by w rect and solid box.
		for (int i = 1; i <= 3; i++)
			Engine.Prefab("ColoGame/Pieces/longKoropan" + i, go => {
				go.layer = ui;
				go.AddComponent<RectTransform>().sizeDelta = new Vector2(NobiPan.COLLIDER_WIDTH * 2, NobiPan.COLLIDER_WIDTH);
				Box(go, NobiPan.COLLIDER_WIDTH * 2, NobiPan.COLLIDER_WIDTH);
				go.AddComponent<Rigidbody2D>();
				go.AddComponent<NobiPanSub>();
			});

		// the zones: a rect and a trigger box, sized by their spawner
		GameObject Zone<T>(string name, string tag = "Untagged") where T : MonoBehaviour
		{
			// Each zone starts as a 100 by 100 trigger box on the UI layer and gets the named tag,
			// which is "Untagged" unless one is given.
			return Engine.Prefab("ColoGame/Items/" + name, go => {
				go.AddComponent<RectTransform>();
				Box(go, 100, 100, true);
				go.AddComponent<T>();
				go.tag = tag;
				go.layer = ui;
			});
		}
		var clearZone = Zone<ClearZoneByClearItem>("ClearZone");
		var panZone = Zone<ClearZoneByColopan>("ColoPanZone");
		var excludeZone = Zone<ClearZoneByExcludeItem>("ExcludeZone");
		// The UnDrawableZone prefab is the only zone that gets a tag of its own.
		var noDraw = Zone<UnDrawableZone>("UnDrawableZone", "UnDrawableZone");

		var gear = Engine.Prefab("ColoGame/Items/Gear", go => {
			go.layer = ui;
			go.AddComponent<GearItem>();
			Circle(go, 60);
			// the pull at world scale 1, its radius in world units (GearAbsorbActopm counts in them)
			var absorb = Obj("Absorb", go, typeof(GearAbsorbActopm));
			absorb.transform.localScale = Vector3.one / PX;
			// The radius 90 * PX is 1.40625 world units. With the child's scale of 64 cancelling
			// the canvas's PX, this is the same reach a 90-unit circle has in canvas units.
			Circle(absorb, 90 * PX, true);
		});
		var spring = Engine.Prefab("ColoGame/Items/Spring", go => {
			go.layer = ui;
			var item = go.AddComponent<SpringItem>();
			Box(go, 34, 30);
			item.readyImage = Add<Image>("Ready", go);
			item.zoomImage = Add<Image>("Zoom", go);
			var hop = Add<SpringHopAction>("Hop", go);
			hop.parentItem = item;
			// The hop trigger is 50 tall with its centre 20 up, so it spans -5 to 45. It overlaps
			// the top 20 units of the 30-tall body, which spans -15 to 15, and reaches 30 above
			// it.
			Box(hop.gameObject, 34, 50, true).offset = new Vector2(0, 20);
		});
		var fan = Engine.Prefab("ColoGame/Items/Fan", go => {
			go.layer = ui;
			var item = go.AddComponent<FanItem>();
			Box(go, 40, 40);
			var wind = Add<FanWindBrowAction>("Wind", go);
			wind.parentItem = item;
			// Rotating the wind 90 degrees about z turns its 92 by 140 box into a region 140 wide
			// and 92 tall in the fan's frame, centred on the fan.
			wind.transform.localRotation = Quaternion.Euler(0, 0, 90);
			Box(wind.gameObject, 92, 140, true);
		});

		// a stage: the floor and the clear item on its left, then its goal and items
		GameObject Stage(int n, float clearCount, System.Action<GameObject> fill)
		{
			// Each stage gets a ColoStage with its required clear count, a solid floor and the Oko
			// clear item; fill then adds the goal and items.
			return Engine.Prefab("ColoGame/Stages/Stage" + n, go => {
				go.AddComponent<ColoStage>().requiredClearCount = clearCount;
				var floor = Obj("Floor", go, typeof(RectTransform));
				floor.layer = ui;
				floor.transform.localPosition = new Vector3(0, -290, 0);
				// The floor box is 60 tall with its centre at -290, so its top is at -260. Oko at
				// -235 with a radius of 25 rests exactly on it.
				Box(floor, 1136, 60);
				At<PetitPanSpawner>("Oko", go, oko, -450, -235).isClearItem = true;
				fill(go);
			});
		}
		// Stage 1: the clear item to the right
		Stage(1, 0.1f, go => At<ClearZoneSpawner>("Goal", go, clearZone, 470, -180, 160, 160));
		// Stage 2: into the bath, past a fan, a spring and a gear
		Stage(2, 3, go => {
			At<ClearZoneSpawner>("Bath", go, clearZone, 450, -200, 200, 120);
			At<FanWindSpawner>("FanSpawner", go, fan, -150, -220);
			At<SpringSpawner>("SpringSpawner", go, spring, 0, -245);
			// Only the gear spawner gets a rotate direction, which here is RIGHT.
			At<GearSpawner>("GearSpawner", go, gear, 150, 50).rotate = GearItem.GearRotate.RIGHT;
		});
		// Stage 3: home, over a thorn on a stretched piece; a leaf, a cloud not to draw in, a still
		// big piece, a fan the other way and a spring without inertia
		Stage(3, 1, go => {
			At<ClearZoneSpawner>("Home", go, clearZone, 470, -180, 160, 160);
			// The thorn zone is built from the exclude-zone prefab, not the clear-zone one, with
			// its requiredCount set to 0.
			At<ClearZoneSpawner>("ThornZone", go, excludeZone, 0, -220, 300, 100).requiredCount = 0;
			var bridge = At<ClearZoneByColoPanSpawner>("BridgeZone", go, panZone, 0, -180, 200, 80);
			bridge.PetitPan = bridge.MaruPan = false;
			var thorn = Add<IbaraExitAction>("Exit", At<IbaraItem>("Thorn", go, null, 0, -250).gameObject);
			// At put the IbaraItem on the Exit child's parent, so GetComponent on that parent
			// finds it.
			thorn.parentItem = thorn.transform.parent.GetComponent<IbaraItem>();
			Box(thorn.gameObject, 120, 20, true);
			var leaf = At<LeafItem>("Leaf", go, null, 250, 0);
			// A kinematic body is not moved by gravity, so the leaf stays where it is placed.
			leaf.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
			Box(leaf.gameObject, 120, 20);
			leaf.image = Obj("Image", leaf.gameObject);
			var fall = Add<LeafFallAction>("FallTrigger", leaf.gameObject);
			fall.parentItem = leaf;
			// The fall trigger is 30 tall with its centre 20 up, so it spans 5 to 35. It overlaps
			// the top 5 units of the leaf's box, which spans -10 to 10.
			Box(fall.gameObject, 120, 30, true).offset = new Vector2(0, 20);
			At<ZoneSpawner>("CloudSpawner", go, noDraw, 0, 200, 300, 100);
			var still = At<MaruPanSpawner>("StillMaruSpawner", go, maru, -300, 150);
			// The still MaruPan spawner sets both isObject and isKinematic and uses character id
			// 2.
			still.isObject = still.isKinematic = true;
			still.characterId = 2;
			At<FanWindSpawner>("FanSpawner", go, fan, 300, -220).transform.localScale = new Vector3(-1, 1, 1);
			At<SpringSpawner>("SpringSpawner", go, spring, -150, -245).isInertiaEnable = false;
		});
	}
}
