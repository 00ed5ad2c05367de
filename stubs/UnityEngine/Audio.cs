// Stand-in for the Unity engine (UnityEngine): silent AudioClip, AudioSource (records what plays), AudioListener.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public AudioClip(string name, float length) { _name = name; this.length = length; }
		public float length { get; }
	}

	public sealed class AudioSource : Behaviour
	{
		public static List<string> played = new List<string>();   // every clip name played, for hosts and tests
		float until;
		int frame;
		bool playing;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public bool loop { get; set; }
		public bool isPlaying => playing && (loop || Time.time < until || Time.frameCount == frame);
		public void Play()
		{
			if (clip == null) return;
			playing = true;
			until = Time.time + clip.length;
			frame = Time.frameCount;
			played.Add(clip.name);
		}
		public void Stop() => playing = false;
		public void PlayOneShot(AudioClip clip)
		{
			if (clip != null) played.Add(clip.name);
		}
	}

	public sealed class AudioListener : Behaviour { }
}
