using UnityEngine;
using System.Collections.Generic;

namespace EscapeSystem
{
	/// <summary>
	/// Item close-ups, its children named by tag; one shows at a time. A removed close-up (of a used
	/// item) does not show again until the item is got again.
	/// </summary>
	public class UpScreenManager : MonoBehaviour
	{
		private List<string> removed = new List<string> ();

		public event System.Action<string> OnShow;

		/// <summary>
		/// Tag of the close-up on screen, or null.
		/// </summary>
		public string GetUpObjTag { get; private set; }

		public bool IsShow {
			get {
				return GetUpObjTag != null;
			}
		}

		public void Show (string tag)
		{
			Show (true, tag);
		}

		public void Show (bool issound, string tag)
		{
			Transform up = transform.Find (tag);
			if (up == null || removed.Contains (tag)) {
				return;
			}
			AllClose (false);
			if (issound) {
				AudioController.Play ("up");
			}
			up.gameObject.SetActive (true);
			GetUpObjTag = tag;
			if (OnShow != null) {
				OnShow (tag);
			}
		}

		public void AllClose ()
		{
			AllClose (true);
		}

		public void AllClose (bool issound)
		{
			if (!IsShow) {
				return;
			}
			if (issound) {
				AudioController.Play ("btn_close");
			}
			transform.Find (GetUpObjTag).gameObject.SetActive (false);
			GetUpObjTag = null;
		}

		public void RemoveUpObj (params string[] tags)
		{
			for (int i = 0; i < tags.Length; i++) {
				removed.Add (tags[i]);
				if (GetUpObjTag == tags[i]) {
					AllClose (false);
				}
			}
		}

		public void Restore (string tag)
		{
			removed.Remove (tag);
		}
	}
}
