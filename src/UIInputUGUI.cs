using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A Unity UI input field; OnEndEdit passes the text as last changed and the text the edit ended with.
/// </summary>
public class UIInputUGUI : MonoBehaviour
{
	[SerializeField]
	private InputField field;

	private string changed = string.Empty;

	public event System.Action<string, string> OnEndEdit;

	public bool IsActive
	{
		get {
			return gameObject.activeSelf;
		}
		set {
			gameObject.SetActive (value);
		}
	}

	/// <summary>
	/// The field starts hidden.
	/// </summary>
	public void Init ()
	{
		field.onValueChanged.AddListener (value => changed = value);
		field.onEndEdit.AddListener (EndEdit);
		IsActive = false;
	}

	private void EndEdit (string value)
	{
		if (OnEndEdit != null) {
			OnEndEdit (changed, value);
		}
	}
}
