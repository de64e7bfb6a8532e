/*
 * On Init, sets the label to the current background's name.
 */
using UnityEngine;
using UI;

public class LocationBar : MonoBehaviour, IUIObject
{
	public void Init(BaseGameManager _manager)
	{
		label.text = _manager.GetBgObj.GetBgName;
	}

	[SerializeField]
	UILabel label;
}
