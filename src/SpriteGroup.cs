/*
 * Every frame, in the editor as well as in play, this copies the serialized color onto each
 * non-null renderer in the list, so the renderers follow the inspector value.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class SpriteGroup : MonoBehaviour
{
	[SerializeField]
	private Color color = Color.white;
	[SerializeField]
	private List<SpriteRenderer> groups = new List<SpriteRenderer> ();

	private void Update()
	{
		SetSpriteGroupColor (color);
	}

	private void SetSpriteGroupColor(Color value)
	{
		for (int i = 0; i < groups.Count; i++) {
			if (groups[i] != null) {
				groups[i].color = value;
			}
		}
	}
}
