using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace EscapeSystem
{
	/// <summary>
	/// A lock button showing one character of chars; each tap steps to the next.
	/// </summary>
	public class ButtonTextMesh : BgObjEvent
	{
		[SerializeField]
		private string chars;

		private int index;

		public Color color = Color.white;

		public event System.Action<ButtonTextMesh> OnChange;

		public string Value {
			get {
				return chars[index].ToString ();
			}
		}

		public override void Tap ()
		{
			index = (index + 1) % chars.Length;
			AudioController.Play ("btn");
			if (OnChange != null) {
				OnChange (this);
			}
			base.Tap ();
		}
	}

	/// <summary>
	/// Character lock: its ButtonTextMesh children spell the string; each change reports the button
	/// and the whole string.
	/// </summary>
	public class Text3DLock : MonoBehaviour
	{
		private ButtonTextMesh[] buttons;

		public event System.Action<string> OnCheck;
		public event System.Action<ButtonTextMesh> OnStringChange;

		public bool IsAnswer { get; set; }

		private void Awake ()
		{
			buttons = GetComponentsInChildren<ButtonTextMesh> (true);
			for (int i = 0; i < buttons.Length; i++) {
				buttons[i].OnChange += Change;
			}
		}

		private void Change (ButtonTextMesh button)
		{
			if (OnStringChange != null) {
				OnStringChange (button);
			}
			if (OnCheck != null) {
				OnCheck (string.Concat (buttons.Select (b => b.Value)));
			}
		}
	}

	/// <summary>
	/// Digit dial lock: its ButtonTextMesh children are the dials; each change reports every dial.
	/// </summary>
	public class RotationLock : MonoBehaviour
	{
		private ButtonTextMesh[] dials;

		public event System.Action<List<int>> OnCheck;

		public bool IsAnswer { get; set; }

		private void Awake ()
		{
			dials = GetComponentsInChildren<ButtonTextMesh> (true);
			for (int i = 0; i < dials.Length; i++) {
				dials[i].OnChange += Change;
			}
		}

		private void Change (ButtonTextMesh dial)
		{
			if (OnCheck != null) {
				OnCheck (dials.Select (d => int.Parse (d.Value)).ToList ());
			}
		}
	}
}
