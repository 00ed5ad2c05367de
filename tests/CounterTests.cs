/*
 * Unit tests for three UI components built by hand: the piece counter's stars, the clear
 * countdown's digits and beeps, and a scroll list filled from a prefab. Each test wires the
 * component's fields directly rather than loading a scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CounterTests : GameTest
{
	[Fact]
	public void ColoCounterTakesAStarPastEachBorder()
	{
		var counter = new GameObject("ColoCounter").AddComponent<ColoCounter>();
		counter.countLabel = Scenes.Add<Text>("Count", null);
		counter.star2 = new GameObject("Star2");
		counter.star3 = new GameObject("Star3");
		// The borders are counts: more than 3 pieces hides star3 and more than 5 hides star2, and
		// Initialize shows both again with the label at "0".
		counter.star2Border = 5;
		counter.star3Border = 3;
		counter.UpdateCount(3);
		Assert.True(counter.star3.activeSelf);
		counter.UpdateCount(4);
		Assert.Equal((false, true), (counter.star3.activeSelf, counter.star2.activeSelf));
		counter.UpdateCount(6);
		Assert.Equal(("6", false), (counter.countLabel.text, counter.star2.activeSelf));
		counter.Initialize();
		Assert.Equal(("0", true, true), (counter.countLabel.text, counter.star2.activeSelf, counter.star3.activeSelf));
	}

	[Fact]
	public void ClearTimeCounterShowsEachDigitAndBeepsOnceForIt()
	{
		AudioManagerTests.Create("UIBeepDoubleQuickDeepMuffled");
		var counter = Scenes.Add<ClearTimeCounter>("ClearTimeCounter", null);
		counter.count1 = Scenes.Obj("1", counter.gameObject);
		counter.count2 = Scenes.Obj("2", counter.gameObject);
		counter.count3 = Scenes.Obj("3", counter.gameObject);
		counter.Hide();
		// Each tuple gives the time left, the digit expected to show and the expected beeps. A
		// beep comes once per change of digit, so 2.2 still shows "3" with no beep, while 3.5 and
		// 0 show nothing and still beep once.
		foreach (var (left, shown, beeps) in new[] { (3.5f, "", 1), (2.5f, "3", 1), (2.2f, "3", 0), (1.5f, "2", 1), (0.5f, "1", 1), (0f, "", 1) })
		{
			AudioSource.played.Clear();
			counter.UpdateCountView(left);
			Assert.Equal(shown, string.Concat(GameHost.Active().Where(g => g.transform.parent == counter.transform).Select(g => g.name)));
			Assert.Equal(beeps, AudioSource.played.Count);
			Engine.Run(0.3f);
		}
	}

	[Fact]
	public void ScrollControllerFillsFifteenItems()
	{
		// The prefab is a RectTransform with a Text child, and Set assigns it to the controller's
		// prefab field by name.
		var item = Engine.Prefab("Item", go => {
			go.AddComponent<RectTransform>();
			Scenes.Add<Text>("Text", go);
		});
		var scroll = new GameObject("Scroll").AddComponent<ScrollController>();
		Scenes.Set(scroll, "prefab", item.GetComponent<RectTransform>());
		Engine.Step(0.1f);
		// After one step, fifteen items labelled "item:0" to "item:14".
		Assert.Equal(Enumerable.Range(0, 15).Select(i => "item:" + i), scroll.GetComponentsInChildren<Text>().Select(t => t.text));
	}
}
