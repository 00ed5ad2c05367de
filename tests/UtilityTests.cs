/*
 * Checks small helpers on their own: time since the saved time, GUI letterboxing of a 640x960
 * layout, colour parsing, the prefs wrapper, sorting layers on instantiated renderers, and the
 * device id.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class UtilityTests : GameTest
{
	[Fact]
	public void TimeManagerGivesTheSecondsSinceTheSavedTimeAndSavesIt()
	{
		var time = new GameObject("TimeManager").AddComponent<TimeManager>();
		// A zero saved time makes the first read stamp the current time, so the elapsed time
		// starts near 0; moving the stamp back 600 seconds then reads 600.
		PersonalData.playData.saveTime = 0;
		Assert.InRange(time.startApplicationElapsedTime, 0, 1);
		Assert.True(PersonalData.playData.saveTime > 0);
		PersonalData.playData.saveTime -= 600;
		Assert.InRange(time.startApplicationElapsedTime, 600, 601);
		time.SaveTime();
		Assert.InRange(time.startApplicationElapsedTime, 0, 1);
	}

	/// <summary>
	/// 1080x1920 is taller than 2:3, so the scale is 1080/640 = 1.6875, which gives a height of
	/// 1620, centred with (1920-1620)/2 = 150 above. 1920x960 is wider, so a scale of 1 keeps the
	/// width at 640, centred at (1920-640)/2 = 640.
	/// </summary>
	[Theory]
	[InlineData(1080, 1920, 0, 150, 1080, 1620)]
	[InlineData(1920, 960, 640, 0, 640, 960)]
	public void GuiScalerLetterboxesATallerOrWiderScreen(int w, int h, float x, float y, float width, float height)
	{
		Engine.SetScreen(w, h);
		var r = new GuiScaler().GetRect(0, 0, 640, 960);
		Assert.Equal(new[] { x, y, width, height }, new[] { r.x, r.y, r.width, r.height }.Select(v => MathF.Round(v)));
	}

	[Fact]
	public void ColorFromString()
	{
		// Pipe-separated channels from 0 to 255 are divided by 255, and alpha is 1.
		Assert.Equal(new Color(1, 128 / 255f, 0, 1), ColorUtils.GetColorFromString("255|128|0"));
	}

	[Fact]
	public void PrefSysPutsGetsChecksAndDeletes()
	{
		var pref = new PrefSys();
		pref.putint(pref.lv, 5);
		pref.putstring(pref.userName, "pan");
		pref.putfloat(pref.volume, 0.5f);
		Static(typeof(PlayerPrefs), "data", null);
		Assert.Equal((5, "pan", 0.5f), (pref.getint(pref.lv, 0), pref.getstring(pref.userName, ""), pref.getfloat(pref.volume, 0)));
		Assert.True(pref.exists(pref.lv));
		pref.delete(pref.lv);
		Assert.False(pref.exists(pref.lv));
		// After the delete, the default passed in, -1, comes back.
		Assert.Equal(-1, pref.getint(pref.lv, -1));
	}

	[Fact]
	public void SortingLayerAppliesToEveryRenderer()
	{
		var prefab = Engine.Prefab("Sorted", go => {
			go.AddComponent<SpriteRenderer>();
			go.AddComponent<SpriteRenderer>();
			var layer = go.AddComponent<SortingLayer>();
			Scenes.Set(layer, "layerName", "Front");
			Scenes.Set(layer, "orderInLayer", 7);
		});
		var copy = (GameObject)UnityEngine.Object.Instantiate(prefab);
		Assert.All(copy.GetComponents<Renderer>(), r => Assert.Equal(("Front", 7), (r.sortingLayerName, r.sortingOrder)));
	}

	[Fact]
	public void UuidIsAStableDeviceId()
	{
		string id = UniqueIdintifierPlugin.Uuid();
		Assert.True(Guid.TryParse(id, out _));
		Assert.Equal(id, UniqueIdintifierPlugin.Uuid());
	}
}
