/*
 * Keeps one persistent audio object that plays looping background music through a single
 * AudioSource and sound effects through a pool of at most MaxSE AudioSources added on demand.
 * Awake must run before any play call: it reads the saved sound setting, makes sure an enabled
 * AudioListener exists, and builds name-keyed clip dictionaries from the inspector lists. PlaySE
 * records each name with its start time in playingSEs so the same effect cannot restart until
 * Update prunes entries older than 0.2 seconds; PlayOneShotSE skips that guard. SetUpSoundIsEnable
 * turns the two enable flags into volumes.
 */
#define RELEASE

using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class AudioManager : SingletonDontDestroyOnLoadMonoBehaviour<AudioManager>
{
	private const float DEFAULT_VOLUME = 0.8f;

	public List<AudioClip> BGMList;		// Note use List->Dict
	public List<AudioClip> SEList;
	public int MaxSE = 10;				// Set Max SE AudioSource

	public bool isSEEnable = true;
	public bool isBGMEnable = true;

	private AudioSource bgmSource;
	private List<AudioSource> seSources;

	private Dictionary<string, AudioClip> bgmDict;
	private Dictionary<string, AudioClip> seDict;

	/// <summary>
	/// Maps an effect name to the Time.time at which PlaySE last started it, so the same effect is
	/// blocked for roughly 0.2 seconds.
	/// </summary>
	private Dictionary<string, float> playingSEs = new Dictionary<string, float>();

	/// <summary>
	/// 1 when enabled and 0 otherwise; only SetUpSoundIsEnable reads these two volumes.
	/// </summary>
	public float SEVolume { get { return isSEEnable ? 1 : 0; } }
	public float BGMVolume { get { return isBGMEnable ? 1 : 0; } }

	void Update()
	{
		// この処理は結構重いので、毎フレームには実行しない
		if (Time.frameCount % 4 == 0)
		{
			// Keys are collected first because removing from a Dictionary while enumerating it
			// throws.
			var removes = new List<string>();

			foreach (var kvp in playingSEs)
			{
				// Example: an entry stamped at 5.0 goes on the first check with Time.time above
				// 5.2; since checks run every fourth frame, the block can last slightly longer.
				if (kvp.Value < Time.time - 0.2f)
				{
					removes.Add(kvp.Key);
				}
			}
			foreach (var item in removes)
			{
				playingSEs.Remove(item);
			}
		}
	}

	protected override void Awake()
	{
		base.Awake();
		// Both flags come from the one saved sound setting.
		isSEEnable = isBGMEnable = PersonalData.playData.configSoundIsEnable;
		// AudioListenerがシーンに存在しなければ強制的に設置する
		if (FindObjectsOfType(typeof(AudioListener)).All((o) => (o as AudioListener).enabled == false))
		{
			gameObject.AddComponent<AudioListener>();
		}

		bgmSource = gameObject.AddComponent<AudioSource>();
		seSources = new List<AudioSource>();

		// Initialize Map
		bgmDict = new Dictionary<string, AudioClip>();
		seDict = new Dictionary<string, AudioClip>();

		// When two clips share a name the first one listed wins and later ones are ignored.
		var addClipDict = new System.Action<Dictionary<string,AudioClip>,AudioClip>((dict, c) => {
            if (!dict.ContainsKey(c.name)) {
                dict.Add(c.name, c);
            }
        });

        BGMList.ForEach(bgm => {addClipDict(bgmDict,bgm);});
		SEList.ForEach(se => {addClipDict(seDict,se);});
	}

	public void PlaySE(string seName)
	{
		PlaySE(seName, DEFAULT_VOLUME);
	}

	public void PlaySE(string seName, float _volume)
	{
		// Disabled effects return before the name check, so an unknown name only throws while
		// effects are on.
		if (!isSEEnable) return;

		if (!seDict.ContainsKey(seName))
		{
			throw new System.ArgumentException(seName + " not found", "seName");
		}

		// 既に再生されたら次は再生できない
		if (playingSEs.ContainsKey(seName)) return;
		playingSEs.Add(seName, Time.time);

		// Reuses the first idle pooled source; a new one is added only while fewer than MaxSE
		// exist. When the pool is full the name stays recorded, so it remains blocked until Update
		// prunes it.
		var source = seSources.FirstOrDefault(s => !s.isPlaying);
		if (source == null)
		{
			if (seSources.Count >= MaxSE)
			{
				Debug.Log("SE AudioSource is full");
				return;
			}
			source = gameObject.AddComponent<AudioSource>();
			seSources.Add(source);
		}

		source.clip = seDict[seName];
		source.volume = _volume;
		source.Play();
	}

	public void PlayOneShotSE(string seName)
	{
		PlayOneShotSE(seName, DEFAULT_VOLUME);
	}

	public void PlayOneShotSE(string seName, float _volume)
	{
		if (!isSEEnable) return;

		if (!seDict.ContainsKey(seName))
		{
			throw new System.ArgumentException(seName + " not found", "seName");
		}

		// Search SE AudioSource
		var source = seSources.FirstOrDefault(s => !s.isPlaying);
		if (source == null)
		{
			if (seSources.Count >= MaxSE)
			{
				Debug.Log("SE AudioSource is full");
				return;
			}

			source = gameObject.AddComponent<AudioSource>();
			seSources.Add(source);
		}

		// The clip is assigned as well so IsPlayingSE and GetSEPlayingLength can find this source
		// by clip name.
		source.clip = seDict[seName];
		source.volume = _volume;
		source.PlayOneShot(seDict[seName]);
	}

	public void StopSE()
	{
		seSources.ForEach(s => s.Stop());
	}

	public void PlayBGM(string bgmName)
	{
		PlayBGM(bgmName, DEFAULT_VOLUME);
	}

	public void PlayBGM(string bgmName, float _volume)
	{
		if (!bgmDict.ContainsKey(bgmName))
		{
			throw new System.ArgumentException(bgmName + " not found", "bgmName");
		}

		// 既に再生していたら何もしない
		if (bgmSource.clip == bgmDict[bgmName]) return;

		bgmSource.loop = true;
		bgmSource.Stop();
		bgmSource.clip = bgmDict[bgmName];
		bgmSource.volume = _volume;
		bgmSource.Play();
	}

	public void StopBGM()
	{
		bgmSource.Stop();
		bgmSource.clip = null;
	}

	// Audioの再プレイ判定後に呼ぶ
	public void SetUpSoundIsEnable()
	{
		// If SE is turn off, And SE is playing. Force stop.
		seSources.ForEach(s => s.volume = SEVolume);
		// Volumes are set first, then effects are stopped outright when disabled.
		if (!isSEEnable) StopSE();
		bgmSource.volume = BGMVolume;
	}

	public bool IsPlayingBGM(string bgmName)
	{
		var b = false;

		// Indexing bgmDict throws KeyNotFoundException for a name that was never loaded.
		if (bgmSource.clip == bgmDict[bgmName] && bgmSource.audio.isPlaying)
		{
			b = true;
		}

		return b;
	}

	public bool IsPlayingSE(string seName)
	{
		var b = false;

		var targetSE = seSources.FirstOrDefault(s => s.clip.name == seName && s.isPlaying);
		if (targetSE != null && targetSE.isPlaying)
		{
			b = true;
		}

		return b;
	}

	/// <summary>
	/// Returns the clip length in seconds; when no pooled source has that clip yet, a new
	/// AudioSource is added to the object and to seSources.
	/// </summary>
	public float GetSEPlayingLength(string seName)
	{
		// Matches any pooled source whose clip has that name, playing or not, and adds a source
		// without checking MaxSE.
		var source = seSources.FirstOrDefault(s => s.clip.name == seName);
		if (source == null)
		{
			seSources.Add(source = gameObject.AddComponent<AudioSource>());
		}

		source.clip = seDict[seName];
		return source.clip.length;
	}
}
