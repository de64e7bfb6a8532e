using UnityEngine;
using UnityEngine.SceneManagement;
using System.Text.RegularExpressions;

/// <summary>
/// Scene loading: a stage is loaded with the shared scene "OtherUI" merged in additively.
/// </summary>
public static class SceneMerge
{
	private const string otherui = "OtherUI";

	/// <summary>
	/// The number in the active scene's name: 2 for "Stage02", 0 for a scene without one.
	/// </summary>
	public static int GetActiveSceneID ()
	{
		Match match = Regex.Match (SceneManager.GetActiveScene ().name, "[0-9]+");
		return match.Success ? int.Parse (match.Value) : 0;
	}

	/// <summary>
	/// The stage's text label, e.g. "stage_02" for prefix "stage_" in "Stage02".
	/// </summary>
	public static string GetActiveSceneID (string prefix)
	{
		return PublicMethod.StringBuild (prefix, GetActiveSceneID ().ToString ("d2"));
	}

	public static bool IsStage (string scenename)
	{
		return Regex.IsMatch (scenename, "^Stage[0-9]+$") && Application.CanStreamedLevelBeLoaded (scenename);
	}

	public static void LoadLevel (string scenename)
	{
		SceneManager.LoadScene (scenename);
		if (IsStage (scenename) && Application.CanStreamedLevelBeLoaded (otherui)) {
			SceneManager.LoadScene (otherui, LoadSceneMode.Additive);
		}
	}

	/// <summary>
	/// The first T under the root objects of a loaded scene, inactive ones included; null if none.
	/// </summary>
	public static T GetSceneRootObject<T> (string scenename) where T : Component
	{
		Scene scene = SceneManager.GetSceneByName (scenename);
		if (!scene.isLoaded) {
			return null;
		}
		foreach (GameObject root in scene.GetRootGameObjects ()) {
			T component = root.GetComponentInChildren<T> (true);
			if (component != null) {
				return component;
			}
		}
		return null;
	}
}
