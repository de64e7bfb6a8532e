// Stand-ins for the plug-ins the scripts call that can't be had here: Malee's reorderable list (a
// list), the audio toolkit (sound is a device: this tracks what plays for how long, nothing sounds),
// the ad service (AdManager, AdExtension.AdInterstitial: an instance exists only where a scene holds
// one; a show is only counted) and the remote settings (Act.ActData: values the host sets, 0 else).
using System.Collections.Generic;
using UnityEngine;

namespace Malee
{
	public class ReorderableArray<T> : List<T>
	{
		public int Length { get { return Count; } }
	}

	public class ReorderableAttribute : PropertyAttribute { }
}

public class AudioObject
{
	public float clipLength;
	public float volume = 1f;
	internal float start;
	internal bool stopped;
	public bool IsPlaying { get { return !stopped && Time.time < start + clipLength; } }
	public void Stop(float fadeOut) { stopped = true; }
}

public static class AudioController
{
	/// <summary>Every clip plays this long, in seconds.</summary>
	public const float ClipLength = 0.5f;
	static readonly Dictionary<string, AudioObject> playing = new Dictionary<string, AudioObject>();
	public static readonly List<string> Played = new List<string>();
	public static string Music { get; private set; }

	public static AudioObject Play(string audioID)
	{
		var audio = new AudioObject { clipLength = ClipLength, start = Time.time };
		playing[audioID] = audio;
		Played.Add(audioID);
		return audio;
	}
	public static bool IsPlaying(string audioID)
	{
		AudioObject audio;
		return playing.TryGetValue(audioID, out audio) && audio.IsPlaying;
	}
	public static void Stop(string audioID) { Stop(audioID, 0f); }
	public static void Stop(string audioID, float fadeOut)
	{
		AudioObject audio;
		if (playing.TryGetValue(audioID, out audio)) audio.Stop(fadeOut);
	}
	public static void PlayMusic(string audioID) { Music = audioID; }
	public static void StopMusic(float fadeOut) { Music = null; }
}

public class AdManager : MonoBehaviour
{
	public static AdManager Instance { get; private set; }
	public bool IsBannerShown = true;
	void Awake() { Instance = this; }
	void OnDestroy() { if (Instance == this) Instance = null; }
	public void BannerHide() { IsBannerShown = false; }
}

namespace AdExtension
{
	public class AdInterstitial : MonoBehaviour
	{
		public static AdInterstitial Instance { get; private set; }
		public static bool IsExclusion;
		public int ShowCount;
		void Awake() { Instance = this; }
		void OnDestroy() { if (Instance == this) Instance = null; }
		public void StageSelectAdShow()
		{
			ShowCount++;
			Debug.Log("[ad] interstitial shown");
		}
	}
}

namespace Act
{
	public static class ActData
	{
		public static readonly Dictionary<string, int> Values = new Dictionary<string, int>();
		public static int GetInt(string key)
		{
			int v;
			return Values.TryGetValue(key, out v) ? v : 0;
		}
	}
}
