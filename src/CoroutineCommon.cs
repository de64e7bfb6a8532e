using UnityEngine;
using System.Collections;

/// <summary>
/// Runs coroutines on one object that outlives scene loads.
/// </summary>
public class CoroutineCommon : MonoBehaviour
{
	private static CoroutineCommon runner;

	public static Coroutine Start (IEnumerator routine)
	{
		if (runner == null) {
			GameObject obj = new GameObject ("CoroutineCommon");
			DontDestroyOnLoad (obj);
			runner = obj.AddComponent<CoroutineCommon> ();
		}
		return runner.StartCoroutine (routine);
	}

	public static WaitForSeconds Wait (float seconds)
	{
		return new WaitForSeconds (seconds);
	}
}
