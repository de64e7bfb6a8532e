/*
 * Runs the inventory. ItemGet sets the tag's Session flag, calls Restore on the up screen, and
 * clones the template slot into the grid; the slot is named after the tag and its tap shows that
 * close-up. ItemUsed clears flags and destroys matching slots, and ItemTexChange changes a slot's
 * path. Init must come first, because ItemGet and ItemUsedToFrame go through the manager's up
 * screen.
 */
using UnityEngine;
using System.Collections.Generic;
using UI.Button.Panel;

namespace EscapeSystem
{
	public class ItemInfo
	{
		public string path;
		public string tag;

		public ItemInfo (string path, string tag)
		{
			this.path = path;
			this.tag = tag;
		}
	}

	/// <summary>
	/// The inventory: one slot per item owned, cloned from the template slot into the grid. Owning an
	/// item is Session.GetBool(tag).
	/// </summary>
	public class ItemManager : MonoBehaviour, UI.IUIObject
	{
		[SerializeField]
		private UIGrid grid;
		[SerializeField]
		private UIItemPanel baseslot;

		private List<UIItemPanel> slots = new List<UIItemPanel> ();
		private BaseGameManager manager;

		public List<UIItemPanel> Slots {
			get {
				return slots;
			}
		}

		public void Init (BaseGameManager _manager)
		{
			manager = _manager;
		}

		public void ItemGet (string path, string tag)
		{
			ItemGet (new ItemInfo (path, tag), true);
		}

		public void ItemGet (string path, string tag, bool issound)
		{
			ItemGet (new ItemInfo (path, tag), issound);
		}

		/// <summary>
		/// A tag already owned gets a second slot. ItemUsed later clears the flag but removes only
		/// the first slot it finds, leaving the other one in place.
		/// </summary>
		public void ItemGet (ItemInfo info, bool issound)
		{
			Session.SetBool (info.tag, true);
			manager.GetUpScreen.Restore (info.tag);
			UIItemPanel slot = grid.gameObject.AddChild (baseslot.gameObject).GetComponent<UIItemPanel> ();
			slot.name = info.tag;
			slot.Info = info;
			slot.IsActive = true;
			slot.OnEvent += () => manager.GetUpScreen.Show (info.tag);
			slots.Add (slot);
			grid.Reposition ();
			if (issound) {
				AudioController.Play ("item_get");
			}
		}

		public void ItemUsed (params string[] tags)
		{
			for (int i = 0; i < tags.Length; i++) {
				Session.SetBool (tags[i], false);
				// Find runs at once, so the lambda reads i while i still names this tag.
				UIItemPanel slot = slots.Find (s => s.Info.tag == tags[i]);
				if (slot != null) {
					slots.Remove (slot);
					Destroy (slot.gameObject);
				}
			}
			grid.Reposition ();
		}

		/// <summary>
		/// The items are kept: their close-up closes and they stay in their slots.
		/// </summary>
		public void ItemUsedToFrame (string[] tags)
		{
			// Closes the open close-up only when its tag is among those given; a null array throws
			// from Array.IndexOf.
			if (System.Array.IndexOf (tags, manager.GetUpScreen.GetUpObjTag) >= 0) {
				manager.GetUpScreen.AllClose (false);
			}
			grid.Reposition ();
		}

		public void ItemTexChange (string path, string tag)
		{
			UIItemPanel slot = slots.Find (s => s.Info.tag == tag);
			if (slot != null) {
				slot.Info.path = path;
			}
		}
	}
}
