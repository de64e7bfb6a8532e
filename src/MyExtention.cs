/*
 * Two kinds of helper: an ordered, element-by-element list comparison using T's default equality
 * (null lists throw), and extensions that switch a component's whole GameObject on or off or
 * change only a sprite's alpha.
 */
using UnityEngine;
using System.Collections.Generic;

public static class MyExtention
{
	/// <summary>
	/// Same length and the same values in the same order.
	/// </summary>
	public static bool ListEqual<T> (List<T> a, List<T> b)
	{
		if (a.Count != b.Count) {
			return false;
		}
		for (int i = 0; i < a.Count; i++) {
			if (!EqualityComparer<T>.Default.Equals (a[i], b[i])) {
				return false;
			}
		}
		return true;
	}

	public static void SetActive (this Component component, bool value)
	{
		component.gameObject.SetActive (value);
	}

	public static void SetColor (this SpriteRenderer sprite, float alpha)
	{
		Color color = sprite.color;
		color.a = alpha;
		sprite.color = color;
	}
}
