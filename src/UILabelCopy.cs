/*
 * Copies copybase's text into label whenever the two differ. With runonce set, the component
 * disables itself after the first copy, so later changes are not followed.
 */
using UnityEngine;

public class UILabelCopy : MonoBehaviour
{
	[SerializeField]
	private UILabel label;
	[SerializeField]
	private UILabel copybase;
	[SerializeField]
	private bool runonce = true;

	private void Update()
	{
		if (label != null && copybase != null)
		{
			if (label.text != copybase.text)
			{
				label.text = copybase.text;
				if (runonce)
				{
					this.enabled = false;
				}
			}
		}
	}
}
