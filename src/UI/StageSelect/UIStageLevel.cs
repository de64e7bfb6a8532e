/*
 * Represents one stage-select entry. Setting Index also sets the number label. SetRelease shows
 * either the unlocked sprite with the stage name, or the locked sprite with a placeholder and
 * tinted labels, and it switches the collider to match. A tap raises OnButtonClick with Index.
 * UIStageLevelList is a reorderable list of these entries.
 */
using UnityEngine;
using Malee;

namespace UI.StageSelect
{
	[System.Serializable]
	public class UIStageLevelList : ReorderableArray<UIStageLevel>
	{

	}

	public class UIStageLevel : MonoBehaviour
	{
		[SerializeField]
		private UI2DSprite release;
		[SerializeField]
		private UI2DSprite disable;
		[SerializeField]
		private UI2DSprite clear;
		[SerializeField]
		private UILabel number;
		[SerializeField]
		private UILabel selection;
		[SerializeField]
		private Collider2D coll;

		private int index;
		private Transform cache;

		public event ButtonTap OnButtonClick;

		public int Index
		{
			get {
				return index;
			}
			set {
				index = value;
				this.Number = index.ToString();
			}
		}

		/// <summary>
		/// The transform is looked up on first access and reused afterwards.
		/// </summary>
		public Transform Cache {
			get {
				if (cache == null) {
					cache = transform;
				}
				return cache;
			}
		}

		public GameObject Parent {
			get {
				return Cache.parent.gameObject;
			}
		}

		public bool IsClear {
			get {
				return clear.enabled;
			}
			set {
				clear.enabled = value;
			}
		}

		public void SetRelease (bool isrelease, string value)
		{
			IsRelease = isrelease;
			release.enabled = isrelease;
			// disable always shows the opposite of release, and the collider follows release, so
			// locked entries receive no taps.
			disable.enabled = !release.enabled;
			coll.enabled = isrelease;

			if (isrelease) {
				Selection = value;
			}
			else {
				Color col = Color.white;
				// For locked entries, the label spacing is zeroed and both labels are tinted with
				// the parsed color.
				ColorUtility.TryParseHtmlString ("#CEBDB8", out col);
				selection.text = "？？？？？？";

				selection.spacingX = 0;
				selection.spacingY = 0;
				selection.floatSpacingX = 0;
				selection.floatSpacingY = 0;

				selection.color = col;
				number.color = col;
			}
		}

		public bool IsRelease {
			get;
			private set;
		}

		public string Number {
			get {
				return number.text;
			}
			set {
				number.text = value;
			}
		}

		public string Selection {
			get {
				return selection.text;
			}
			set {
				selection.text = value;
			}
		}

		public void OnButtonTap ()
		{
			if (OnButtonClick != null) {
				OnButtonClick(Index);
			}
		}
	}
}
