/*
 * Provides a reorderable list type and a stage button. IsRelease shows buttons[0] when locked and
 * buttons[1] when released, so the list needs at least two entries. IsClear toggles a mark, and
 * OnLevel forwards the index to OnLevelClick.
 */
using UnityEngine;
using Malee;

namespace UI.StageSelect
{
	[System.Serializable]
	public class UIStageLevelUGUIList : ReorderableArray<UIStageLevelUGUI>
	{

	}
}

public class UIStageLevelUGUI : MonoBehaviour
{
	[SerializeField, Reorderable]
	private StageExtension.GameObjectList buttons;
	[SerializeField]
	private GameObject clear;

	public event System.Action<int> OnLevelClick;

	public bool IsRelease
	{
		get {
			return buttons[1].activeSelf;
		}
		set {
			buttons[0].SetActive (!value);
			buttons[1].SetActive (value);
		}
	}

	public bool IsClear
	{
		get {
			return clear.activeSelf;
		}
		set {
			clear.SetActive (value);
		}
	}

	public void OnLevel(int index)
	{
		if (OnLevelClick != null) {
			OnLevelClick(index);
		}
	}
}
