using UnityEngine;
using System.Collections.Generic;

namespace EscapeSystem
{
	/// <summary>
	/// The rooms and examine views of a stage, its children named by tag. One room shows at a time;
	/// examine views open over it, the last opened on top.
	/// </summary>
	public class BgObjManager : MonoBehaviour
	{
		private List<string> ups = new List<string> ();

		/// <summary>
		/// Tag of the room shown.
		/// </summary>
		public string GetBgTag { get; private set; }

		/// <summary>
		/// Level name of the room shown.
		/// </summary>
		public string GetBgName { get; private set; }

		public bool IsUp {
			get {
				return ups.Count > 0;
			}
		}

		/// <summary>
		/// The room active at load is the one shown first.
		/// </summary>
		private void Awake ()
		{
			foreach (Transform child in transform) {
				if (child.gameObject.activeSelf) {
					GetBgTag = GetBgName = child.name;
					break;
				}
			}
		}

		public void Move (string leveltag, string stagetag)
		{
			transform.Find (GetBgTag).gameObject.SetActive (false);
			transform.Find (stagetag).gameObject.SetActive (true);
			GetBgName = leveltag;
			GetBgTag = stagetag;
		}

		public void Up (string bgtag)
		{
			transform.Find (bgtag).gameObject.SetActive (true);
			ups.Add (bgtag);
		}

		/// <summary>
		/// Closes the examine view on top and returns its tag.
		/// </summary>
		public string Close ()
		{
			string bgtag = ups[ups.Count - 1];
			ups.RemoveAt (ups.Count - 1);
			transform.Find (bgtag).gameObject.SetActive (false);
			return bgtag;
		}
	}
}
