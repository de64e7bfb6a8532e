using UnityEngine;
using System.Collections.Generic;

namespace EscapeSystem
{
	/// <summary>
	/// The dialogue window. Lines come from Resources/serif.txt, one per line as
	/// label, calltag and text separated by tabs. A tap closes the window.
	/// </summary>
	public class TextWindow : MonoBehaviour, UI.IUIObject
	{
		[SerializeField]
		private UILabel label;

		private static Dictionary<string, string> serif;
		private BaseGameManager manager;

		public bool IsActive {
			get {
				return gameObject.activeSelf;
			}
		}

		public string Text {
			get {
				return label.text;
			}
		}

		public void Init (BaseGameManager _manager)
		{
			manager = _manager;
			gameObject.SetActive (false);
		}

		/// <summary>
		/// A line missing from the data is logged and shown as its calltag.
		/// </summary>
		public void Show (string textlabel, string calltag)
		{
			if (serif == null) {
				serif = new Dictionary<string, string> ();
				foreach (string line in Resources.Load<TextAsset> ("serif").text.Split ('\n')) {
					string[] cols = line.TrimEnd ('\r').Split ('\t');
					if (cols.Length == 3) {
						serif[cols[0] + "/" + cols[1]] = cols[2];
					}
				}
			}
			string text;
			if (!serif.TryGetValue (textlabel + "/" + calltag, out text)) {
				Debug.LogWarning (PublicMethod.StringBuild ("no line ", textlabel, "/", calltag));
				text = calltag;
			}
			label.text = text;
			gameObject.SetActive (true);
		}

		private void OnClick ()
		{
			AudioController.Play ("btn_close");
			OnClose_NoSound ();
		}

		/// <summary>
		/// Closing hands the room input back.
		/// </summary>
		public void OnClose_NoSound ()
		{
			gameObject.SetActive (false);
			manager.EventLock (false, false);
		}
	}
}
