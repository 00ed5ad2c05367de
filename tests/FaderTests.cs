/*
 * Fader tests that read the private fadeAlpha by reflection. They check the alpha at the delay,
 * halfway through and at the end of a fade, and that the component disables itself afterwards.
 * They also check how the one-shot callback passed to Fade runs alongside the lasting callback set
 * by SetOnFinished.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class FaderTests : GameTest
{
	readonly Fader fader;

	public FaderTests() { fader = new GameObject("Fader").AddComponent<Fader>(); }

	float Alpha => (float)typeof(Fader).GetField("fadeAlpha", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fader);

	[Theory]
	[InlineData(false, 0f, 1f)]
	[InlineData(true, 1f, 0f)]
	public void FadeReachesItsEndAlphaOverItsDurationAfterItsDelay(bool fadeIn, float from, float to)
	{
		// A fade of 1 second after a 0.5 second delay: a fade-out goes from alpha 0 to 1, a
		// fade-in from 1 to 0.
		fader.Fade(fadeIn, Color.black, 1f, 0.5f, () => { });
		Engine.Run(0.5f, 0.1f);
		Assert.Equal(from, Alpha);
		Engine.Run(0.5f, 0.1f);
		// Halfway through, the alpha is near 0.5 and the fader is still enabled; at the end it
		// stops.
		Assert.Equal(0.5f, Alpha, 0.15f);
		Assert.True(fader.enabled);
		Engine.Run(0.6f, 0.1f);
		Assert.Equal(to, Alpha);
		Assert.False(fader.enabled);
	}

	[Fact]
	public void CallbacksRunOnceAndTheOnesThatAreNotOneShotStay()
	{
		int once = 0, kept = 0;
		// The callback set here stays for later fades, while the one passed to Fade runs once.
		fader.SetOnFinished(() => kept++);
		fader.Fade(false, Color.black, 0.2f, 0, () => once++);
		Engine.Run(0.5f);
		Assert.Equal((1, 1), (once, kept));
		// A null callback is allowed; only the lasting callback runs again.
		fader.Fade(true, Color.black, 0.2f, 0, (EventDelegate.Callback)null);
		Engine.Run(0.5f);
		Assert.Equal((1, 2), (once, kept));
	}
}
