/*
 * Gameplay tests for the drawing stages. Taps, holds and drags make small, big and stretched
 * pieces, and the tests check the piece count, the stars and the pantama paid on a clear. Other
 * tests cover the gear, fan, spring, leaf and thorn, the clear and exclude zones, and the
 * countdown. Positions go from canvas to screen pixels through S, and between canvas and world
 * through W and Px. Play and Clear load a stage once the game has reached stage select, and wait
 * for the clear item to spawn.
 */
using System;
using System.Linq;
using MadLevelManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Positions are in canvas units (a screen pixel, 0,0 the screen's centre); the main camera shows
// 64 of them a world unit.
public class ColoGameTests : GameTest
{
	/// <summary>
	/// World units per canvas unit (1/64).
	/// </summary>
	const float PX = 10f / 640;

	/// <summary>
	/// Shifts by half the screen, so the centre (0,0) becomes pixel (568,320).
	/// </summary>
	static Vector3 S(float x, float y) { return new Vector3(x + 568, y + 320, 0); }
	static Vector3 W(float x, float y) { return new Vector3(x, y, 0) * PX; }
	/// <summary>
	/// The inverse of W, then S: world (0,0) gives pixel (568,320).
	/// </summary>
	static Vector3 Px(Vector3 world) { return world / PX + new Vector3(568, 320, 0); }

	// to the stage select, whose title hands on there by itself (no login bonus today)
	static ColoGame Play(int level, bool boot = true)
	{
		// Passing boot as false reuses a game that is already at stage select.
		if (boot) BootToStageSelect();
		MadLevel.LoadLevelByName("Level_" + level);
		Engine.Step(0.01f);
		// The clear item spawning marks the stage as ready.
		Assert.True(RunUntil(() => GameHost.Find("Oko(Clone)") != null));
		Engine.Run(0.1f);
		return UnityEngine.Object.FindObjectOfType<ColoGame>();
	}

	static GameObject[] Pieces()
	{
		return GameHost.Find("ColopanArea").transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
	}

	static string Count { get { return Find<Text>("CountLabel").text; } }

	static void Tap(float x, float y) { GameHost.Drag(S(x, y)); }

	// n small pieces, then the clear item into the goal until the stage clears
	static void Clear(int level, int pieces, bool boot = true)
	{
		Play(level, boot);
		// Small pieces are tapped in a row 56 canvas units apart, starting at x -540.
		for (int i = 0; i < pieces; i++) Tap(-540 + 56 * i, 0);
		Assert.Equal(pieces.ToString(), Count);
		// Moves the clear item into the goal at canvas (470,-180).
		Assert.True(GameHost.Move("Oko(Clone)", 470 * PX, -180 * PX));
		Assert.True(RunUntil(() => GameHost.Find("StageClearLabel") != null));
	}

	[Fact]
	public void ATapAHoldAndADragMakeASmallABigAndAStretchedPieceCountedThreeAndEscapeResets()
	{
		var game = Play(1);
		Tap(-300, 0);
		// Holding longer than MIN_MARUPAN_TIME makes a big piece instead of a small one.
		GameHost.Hold(S(-100, 0), game.MIN_MARUPAN_TIME + 0.3f);
		var trail = GameHost.Find("TrailArea").transform;
		for (int x = 0; x <= 250; x += 50) {
			Engine.SetPointer(S(x, 100), true);
			GameHost.Frame();
		}
		// Six pointer positions have left four trail marks while the finger is still down;
		// releasing clears them.
		Assert.Equal(4, trail.childCount);
		Engine.SetPointer(S(250, 100), false);
		GameHost.Frame();
		Assert.Equal(0, trail.childCount);

		var pieces = Pieces();
		Assert.Equal(3, pieces.Length);
		Assert.NotNull(pieces[0].GetComponent<PetitPan>());
		Assert.NotNull(pieces[1].GetComponent<MaruPan>());
		Assert.NotNull(pieces[2].GetComponent<NobiPan>());
		var parts = pieces[2].transform.Cast<Transform>().ToArray();
		Assert.Equal(5, parts.Length);
		Assert.All(parts, p => Assert.NotNull(p.GetComponent<NobiPanSub>()));
		// Six points make five parts, one at each segment's midpoint: x 25, 75 and so on up to
		// 225.
		Assert.Equal(W(25, 100).x, parts[0].position.x, 2);
		Assert.Equal(W(225, 100).x, parts[4].position.x, 2);
		Assert.Equal("3", Count);

		// Escape removes all pieces and resets the count.
		Engine.PressKey(KeyCode.Escape);
		Engine.Run(0.1f);
		Assert.Empty(Pieces());
		Assert.Equal("0", Count);
	}

	[Fact]
	public void EnteringAStageSendsItsScreenViewAndStartEventAndAClearSendsTheClearEvent()
	{
		Clear(1, 2);
		Assert.Contains("GA screen: ColoGame", Engine.Log);
		Assert.Contains("GA event: GameStart / Stage001 / Start / 1", Engine.Log);
		Assert.Contains("GA event: GameClear_ColoPanCount / Count_002 / Stage001 / 2", Engine.Log);
	}

	[Fact]
	public void AHeldFingerShowsTheCursorAndABigPieceHeldNextToAnotherIsRefused()
	{
		var game = Play(1);
		Tap(-300, 0);
		Engine.Run(2);
		Engine.SetPointer(S(-240, 0), true);
		// Holds for the maximum time 60 canvas units from the existing piece; the cursor shows,
		// but on release no piece is made.
		GameHost.Wait(game.MAX_MARUPAN_TIME);
		var cursor = GameHost.Find("MaruPanCursorArea").transform.GetChild(0);
		Assert.True(cursor.gameObject.activeSelf && cursor.localScale.x > 0);
		Engine.SetPointer(S(-240, 0), false);
		GameHost.Frame();
		Assert.Single(Pieces());
		Assert.False(cursor.gameObject.activeSelf);
	}

	[Fact]
	public void ADrawnPieceCarriesTheCharacterChosenInCharacterSelect()
	{
		PersonalData.playData.selectedCharacter = 2;
		Play(1);
		Tap(0, 0);
		var pan = Pieces()[0].GetComponent<PetitPan>();
		Assert.Equal(2, pan.characterId);
		// The piece uses the sprite named for character 2's first frame.
		Assert.Same(Resources.Load<Sprite>(ResourceUtils.CHARACTER_SPRITE_DIR + "chara_02_1"), pan.viewObj.GetComponent<SpriteRenderer>().sprite);
	}

	[Fact]
	public void TheGearPullsAPieceInsideItsCircleAboveItsCentreTowardItAndLetsOneBelowPass()
	{
		Play(2);
		Tap(-540, 0);
		var body = Pieces()[0].GetComponent<Rigidbody2D>();
		var centre = GameHost.Find("Gear(Clone)").transform.position;
		// Puts the piece one unit right of the centre, 0.9 above and then 0.9 below it; only the
		// one above gains a leftward speed of more than 1.
		foreach (var y in new[] { 0.9f, -0.9f }) {
			body.transform.position = centre + new Vector3(1, y, 0);
			body.velocity = Vector2.zero;
			Engine.Step(1 / 60f);
			Engine.Step(1 / 60f);
			Assert.Equal(y > 0, body.velocity.x < -1);
		}
	}

	[Fact]
	public void AClearOfThePaintStageKeepsItsStarsUnderLevel0AndHandsOnToTheResults()
	{
		Clear(0, 1);
		// Stage 0 is recorded with 3 stars and 10 pantama.
		Assert.Equal(new[] { 0, 3, 10 }, new[] { ClearData.instance.Stage, MadLevelHelper.GetStar(), ClearData.instance.Pantama });
		Assert.True(GameHost.Tap("OkButton"));
		Assert.True(RunUntil(() => Engine.CurrentScene == "GameClear"));
	}

	[Fact]
	public void SpawnersPlaceTheItemsALeafShakesThenFallsAndAThornDestroysAStretchedPieceWithTheDeathEffect()
	{
		Play(3);
		foreach (var item in new[] { "Fan(Clone)", "Spring(Clone)", "MaruPan(Clone)", "UnDrawableZone(Clone)", "ColoPanZone(Clone)", "ExcludeZone(Clone)" })
			Assert.NotNull(GameHost.Find(item));
		var leaf = Find<Rigidbody2D>("Leaf");
		// A piece tapped on the leaf makes it kinematic, disables its fall trigger and starts a
		// shake tween on its image; later it turns dynamic and falls.
		Tap(250, 40);
		Engine.Run(0.3f);
		Assert.True(leaf.isKinematic);
		Assert.False(Find<Collider2D>("FallTrigger").enabled);
		Assert.NotNull(GameHost.Find("Leaf").transform.Find("Image").GetComponent<iTween>());
		Assert.True(RunUntil(() => !leaf.isKinematic));

		GameHost.Drag(Enumerable.Range(0, 5).Select(i => S(-500 + 50 * i, 50)).ToArray());
		// Index 1 because the piece from the leaf tap is first.
		var piece = Pieces()[1];
		Assert.NotNull(piece.GetComponent<NobiPan>());
		// Moved onto the thorn, the stretched piece is destroyed and its death effect appears,
		// then goes away.
		piece.transform.position = W(100, -250);
		Assert.True(RunUntil(() => piece == null && GameHost.Find("pandaDeathAnimation(Clone)") != null));
		Assert.True(RunUntil(() => GameHost.Find("pandaDeathAnimation(Clone)") == null));
	}

	[Fact]
	public void AClearStoresTheStarsCompletesTheLevelFillsClearDataPaysOnceAndOkShowsTheResults()
	{
		int before = PersonalData.playData.freePantama;
		Clear(1, 1);
		Assert.Null(GameHost.Find("ClearTimeCounter"));
		var data = ClearData.instance;
		Assert.Equal(new[] { 1, 0, 3, 10 }, new[] { data.Stage, data.OldStarCount, data.StarCount, data.Pantama });
		Assert.Equal(3, MadLevelHelper.GetStar());
		Assert.True(MadLevelHelper.IsCompleted());
		Assert.Equal(before + 10, PersonalData.playData.freePantama);
		Assert.Equal(before + 10, SaveLoad.Load().freePantama);
		// The payment time is set to now, which is what makes a replay within the hour pay
		// nothing.
		Assert.True((DateTime.Now - MadLevelHelper.GetLastReceiveUpdated(1)).TotalMinutes < 1);

		// the item stays in the goal: the clear is not paid or recorded again
		Engine.Run(0.5f);
		Assert.Equal(new[] { 0, 10 }, new[] { data.OldStarCount, data.Pantama });
		Assert.Equal(before + 10, PersonalData.playData.freePantama);
		Assert.True(GameHost.Tap("OkButton"));
		Assert.True(RunUntil(() => Engine.CurrentScene == "GameClear"));
	}

	[Theory]
	[InlineData(5, 3, 10)]
	[InlineData(6, 2, 5)]
	[InlineData(19, 2, 5)]
	[InlineData(20, 1, 1)]
	public void StarsAndTheFirstClearsPantamaFollowTheCountOfPieces(int pieces, int stars, int pantama)
	{
		Clear(1, pieces);
		Assert.Equal(new[] { stars, pantama }, new[] { ClearData.instance.StarCount, ClearData.instance.Pantama });
		Assert.Equal(stars, MadLevelHelper.GetStar());
	}

	[Fact]
	public void TheAreasEighthClearedStageGrantsItsCharacterAndAReplayWithinTheHourPaysNothing()
	{
		BootToStageSelect();
		// Marking levels 2 to 8 as completed makes level 1 the area's eighth cleared stage.
		for (int i = 2; i <= 8; i++) MadLevelProfile.SetLevelBoolean("Level_" + i, "__orgCompleted__", true);
		Clear(1, 7, false);
		Assert.Equal(2, ClearData.instance.NewGotCharacterId);
		Assert.Contains(2, PersonalData.playData.myOwnCharacterList);
		Assert.Contains(2, SaveLoad.Load().myOwnCharacterList);
		int paid = PersonalData.playData.freePantama;

		Clear(1, 7, false);
		// The replay repeats 2 stars within the hour: no improvement, so it pays 0.
		Assert.Equal(new[] { 2, 2, 0 }, new[] { ClearData.instance.OldStarCount, ClearData.instance.StarCount, ClearData.instance.Pantama });
		Assert.Equal(paid, PersonalData.playData.freePantama);
	}

	[Theory]
	[InlineData(1, 0, -280)]
	[InlineData(3, 0, 200)]
	public void AStrokeStartingOnASolidColliderOrAnUnDrawableZoneShowsTheMarkerAndMakesNothing(int level, float x, float y)
	{
		Play(level);
		Tap(x, y);
		Assert.NotNull(GameHost.Find("UndrawableMarker"));
		Assert.Empty(Pieces());
		Assert.Equal("0", Count);
	}

	[Fact]
	public void ZonesCountTheClearItemAStretchedPieceOnceAndTheExcludedItemInverted()
	{
		Play(3);
		var home = Find<BaseClearZone>("ClearZone(Clone)");
		var bridge = Find<BaseClearZone>("ColoPanZone(Clone)");
		var thorn = Find<BaseClearZone>("ExcludeZone(Clone)");
		// The exclude zone switches while the clear item is outside it, the reverse of the other
		// zones.
		Assert.False(home.isSwitching);
		Assert.False(bridge.isSwitching);
		Assert.True(thorn.isSwitching);

		// Nine points make one stretched piece of more than two parts, which the bridge zone still
		// counts as one: raising requiredCount to 2 turns it off.
		GameHost.Drag(Enumerable.Range(0, 9).Select(i => S(-200 + 50 * i, -170)).ToArray());
		Engine.Run(0.1f);
		Assert.True(Pieces()[0].transform.childCount > 2);
		Assert.True(bridge.isSwitching);
		bridge.requiredCount = 2;
		Assert.False(bridge.isSwitching);

		// A small piece in the goal does not turn it on; only the clear item does.
		Tap(-450, 50);
		Pieces()[1].transform.position = W(470, -180);
		Engine.Run(0.1f);
		Assert.False(home.isSwitching);
		GameHost.Move("Oko(Clone)", 470 * PX, -180 * PX);
		Engine.Run(0.1f);
		Assert.True(home.isSwitching);
		Assert.True(thorn.isSwitching);
		// At (-110,-200) the item is inside the exclude zone, so that zone turns off as well.
		GameHost.Move("Oko(Clone)", -110 * PX, -200 * PX);
		Engine.Run(0.1f);
		Assert.False(home.isSwitching);
		Assert.False(thorn.isSwitching);
	}

	[Fact]
	public void TheCountdownShowsForAClearCountOfASecondOrMoreAndLeavingTheZoneCancelsIt()
	{
		Play(2);
		// In the goal, the countdown starts at 3; leaving removes it, and 3.5 seconds outside does
		// not clear the stage.
		GameHost.Move("Oko(Clone)", 450 * PX, -200 * PX);
		Assert.True(RunUntil(() => GameHost.Find("Count3") != null));
		GameHost.Move("Oko(Clone)", -450 * PX, -235 * PX);
		Engine.Run(0.1f);
		Assert.Null(GameHost.Find("ClearTimeCounter"));
		Engine.Run(3.5f);
		Assert.Null(GameHost.Find("StageClearLabel"));
		GameHost.Move("Oko(Clone)", 450 * PX, -200 * PX);
		Assert.True(RunUntil(() => GameHost.Find("Count1") != null));
		Assert.True(RunUntil(() => GameHost.Find("StageClearLabel") != null));
	}

	// stage 2 has a fan and a spring with inertia, stage 3 a mirrored fan and a spring without
	[Theory]
	[InlineData(2, -1, 3f)]
	[InlineData(3, 1, 0f)]
	public void SpawnersHandOnTheFansDirectionAndTheSpringsInertia(int level, int wind, float keptX)
	{
		Play(level);
		// Draws at the fan's position so the new piece is blown; the force's sign gives the fan's
		// direction.
		GameHost.Drag(Px(GameHost.Find("Wind").transform.position));
		var blown = Pieces()[0].GetComponent<Rigidbody2D>();
		Assert.True(RunUntil(() => blown.force.x != 0));
		Assert.Equal(wind, Math.Sign(blown.force.x));

		GameHost.Drag(Px(GameHost.Find("Hop").transform.position) + new Vector3(0, 55, 0));
		var hopped = Pieces()[1].GetComponent<Rigidbody2D>();
		// After the bounce, x keeps 3 when the spring has inertia and drops to 0 without it; y
		// becomes 18 minus 0.8 times the mass, so a mass of 1 would give 17.2.
		hopped.velocity = new Vector2(3, -1);
		Assert.True(RunUntil(() => hopped.velocity.y > 0));
		Assert.Equal(keptX, hopped.velocity.x, 3);
		Assert.Equal(18 - hopped.mass * 0.8f, hopped.velocity.y, 3);

		// a spring turned a quarter left keeps the velocity across its own up
		GameHost.Find("Hop").transform.rotation = Quaternion.Euler(0, 0, 90);
		hopped.velocity = new Vector2(-5, 3);
		Assert.True(RunUntil(() => hopped.velocity.x != -5));
		Assert.Equal(keptX, hopped.velocity.y, 3);
		// A quarter turn left points the spring's up along -x, so the bounce goes into x: 0.8
		// times the mass minus 18.
		Assert.Equal(hopped.mass * 0.8f - 18, hopped.velocity.x, 3);
	}

	[Fact]
	public void ABigPiecePushesAPieceItMeetsWhileFallingAndItsFirstLandingSquashesItSendsShockWavesAndTheDeadLineDestroysIt()
	{
		var game = Play(1);
		Tap(200, -230);
		// A big piece made above the small one at (200,-230).
		GameHost.Hold(S(0, 100), game.MIN_MARUPAN_TIME + 0.3f);
		var petit = Pieces()[0].GetComponent<Rigidbody2D>();
		var maru = Pieces()[1].GetComponent<MaruPan>();
		Engine.Run(0.1f);
		// The down force is active while the big piece falls.
		Assert.True(maru.downForce.gameObject.activeSelf);
		// A piece placed 100 canvas units below the falling one is pushed within a step.
		petit.transform.position = maru.transform.position + W(0, -100);
		Engine.Step(1 / 30f);
		Assert.NotEqual(Vector2.zero, petit.force);
		// The first landing turns off the down force and sends shock waves outward, left with
		// negative force and right with positive.
		maru.transform.position = W(0, -195);
		Engine.Step(1 / 30f);
		Assert.True(maru.firstBounded);
		Assert.False(maru.downForce.gameObject.activeSelf);
		Assert.True(maru.shockWaveLeft.gameObject.activeSelf);
		Assert.True(maru.shockWaveLeft.GetComponent<Rigidbody2D>().force.x < 0);
		Assert.True(maru.shockWaveRight.GetComponent<Rigidbody2D>().force.x > 0);
		var view = maru.viewObj.transform;
		Assert.True(RunUntil(() => view.localScale.x > 1 && view.localScale.y < 1));
		Assert.True(RunUntil(() => maru.shockWaveLeft == null));

		// Far below the dead line, the piece is destroyed.
		maru.transform.localPosition = new Vector3(0, -4000, 0);
		Assert.True(RunUntil(() => maru == null));
	}
}
