/*
 * Checks AudioManager: unknown names throw, the same effect is not replayed within 0.2 s, the
 * effect pool stops at MaxSE and logs it, BGM keeps one track until stopped, and the sound setting
 * sets BGM volume on each scene load. Results are read from AudioSource.played, the Engine clock
 * and Engine.Log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AudioManagerTests : GameTest
{
	readonly AudioManager audio;

	public AudioManagerTests() { audio = Create("A", "B", "C"); }

	// the singleton as the scene holds it, with silent clips of these names
	public static AudioManager Create(params string[] se)
	{
		var go = new GameObject("AudioManager");
		// The object stays inactive while the component is added, so its activation callbacks run
		// at SetActive(true), after both clip lists are filled.
		go.SetActive(false);
		var audio = go.AddComponent<AudioManager>();
		audio.BGMList = new List<AudioClip> { new AudioClip("BGM", 60) };
		audio.SEList = se.Select(n => new AudioClip(n, 1)).ToList();
		go.SetActive(true);
		return audio;
	}

	[Fact]
	public void UnknownNameThrows()
	{
		Assert.Throws<ArgumentException>(() => audio.PlaySE("X"));
		Assert.Throws<ArgumentException>(() => audio.PlayBGM("X"));
	}

	[Fact]
	public void SameSoundEffectDoesNotRestartWithinAFifthOfASecond()
	{
		audio.PlaySE("A");
		Engine.Run(0.1f);
		audio.PlaySE("A");
		Assert.Single(AudioSource.played);
		// The clock is now at 0.3 s, more than 0.2 s after the first play, so the next call plays
		// A again.
		Engine.Run(0.2f);
		audio.PlaySE("A");
		Assert.Equal(new[] { "A", "A" }, AudioSource.played);
	}

	[Fact]
	public void PoolStopsAtMaxSE()
	{
		audio.MaxSE = 2;
		audio.PlaySE("A");
		audio.PlaySE("B");
		// Both sources are in use once MaxSE is 2, so C is not played and the full pool is logged.
		audio.PlayOneShotSE("C");
		Assert.Equal(new[] { "A", "B" }, AudioSource.played);
		Assert.Contains("SE AudioSource is full", Engine.Log);
	}

	[Fact]
	public void BgmDoesNotRestartTheSameTrackUntilStopped()
	{
		audio.PlayBGM("BGM");
		audio.PlayBGM("BGM");
		Assert.Single(AudioSource.played);
		audio.StopBGM();
		Assert.False(audio.IsPlayingBGM("BGM"));
		audio.PlayBGM("BGM");
		Assert.Equal(new[] { "BGM", "BGM" }, AudioSource.played);
		Assert.True(audio.IsPlayingBGM("BGM"));
	}

	[Fact]
	public void WithTheSoundOffTheBgmAScreenStartsIsAtVolumeZeroWithItOnItPlays()
	{
		PersonalData.playData.configSoundIsEnable = false;
		BootToStageSelect();
		var bgm = Find<AudioSource>("AudioManager");
		Assert.Equal(0, bgm.volume);
		// Each pass flips the setting, off to on and then back to off. StopBGM lets the reload
		// start the track again. The track must be playing either way, with volume above zero only
		// when sound is on.
		foreach (bool on in new[] { true, false }) {
			PersonalData.Instance.SwitchConfigSoundIsEnable();
			SingletonMonoBehaviour<AudioManager>.Instance.StopBGM();
			MadLevelManager.MadLevel.LoadLevelByName("StageSelect");
			Engine.Step(0.01f);
			Assert.True(bgm.isPlaying);
			Assert.Equal(on, bgm.volume > 0);
		}
	}
}
