using UnityEngine;
using System.Collections;

/// <summary>
/// A cover over the whole screen. Fades run on CoroutineCommon, so a transition outlives the scene that
/// started it. Alpha 1 is fully covered.
/// </summary>
public static class CameraFade
{
	/// <summary>
	/// In: the cover comes in. Out: the cover goes, revealing the scene.
	/// </summary>
	public enum Mode
	{
		In,
		Out
	}

	private static int running;

	/// <summary>
	/// True while any fade runs.
	/// </summary>
	public static bool IsActive {
		get {
			return running > 0;
		}
	}

	/// <summary>
	/// Set by a scene before Trans, so the next scene skips its own fade.
	/// </summary>
	public static bool IsFadeLock { get; set; }

	public static float Alpha { get; private set; }

	public static Color FadeColor { get; private set; }

	public static void SetCameraActive (bool isactive)
	{
		Alpha = isactive ? 1f : 0f;
	}

	public static Coroutine Start (Mode mode, float time)
	{
		return CoroutineCommon.Start (IRun (IFade (mode == Mode.In ? 1f : 0f, time)));
	}

	/// <summary>
	/// Covers the screen over time, loads the scene, then reveals it over time.
	/// </summary>
	public static Coroutine Trans (float time, string scenename)
	{
		return CoroutineCommon.Start (IRun (ITrans (time, 0f, Color.black, () => SceneMerge.LoadLevel (scenename))));
	}

	/// <summary>
	/// Covers the screen with color over time, runs action, waits, then reveals over time.
	/// </summary>
	public static Coroutine Trans (float time, float wait, Color color, System.Action action)
	{
		return CoroutineCommon.Start (IRun (ITrans (time, wait, color, action)));
	}

	private static IEnumerator IRun (IEnumerator fade)
	{
		running++;
		yield return fade;
		running--;
	}

	private static IEnumerator ITrans (float time, float wait, Color color, System.Action action)
	{
		FadeColor = color;
		yield return IFade (1f, time);
		if (action != null) {
			action ();
		}
		yield return null;
		yield return CoroutineCommon.Wait (wait);
		yield return IFade (0f, time);
	}

	private static IEnumerator IFade (float to, float time)
	{
		float from = Alpha;
		for (float t = 0f; t < time; t += Time.deltaTime) {
			Alpha = Mathf.Lerp (from, to, t / time);
			yield return null;
		}
		Alpha = to;
	}
}
