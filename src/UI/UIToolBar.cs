using UnityEngine;
using System;

namespace UI
{
	/// <summary>
	/// A UI part that needs the stage manager; BaseGameManager hands itself to every one in the scene.
	/// </summary>
	public interface IUIObject
	{
		void Init (BaseGameManager manager);
	}

	public enum ToolBarType
	{
		All,
		Bottom
	}

	public class UIManager : MonoBehaviour
	{
		public UIToolBar ToolBar {
			get {
				return GetComponentInChildren<UIToolBar> (true);
			}
		}
	}

	/// <summary>
	/// A tappable NGUI button; taps reach it only while its collider is on.
	/// </summary>
	public class UIButtonObj : MonoBehaviour, IUIObject
	{
		public event Action OnEvent;

		protected BaseGameManager manager;

		public bool IsActive {
			get {
				return gameObject.activeSelf;
			}
			set {
				gameObject.SetActive (value);
			}
		}

		public void Init (BaseGameManager _manager)
		{
			manager = _manager;
		}

		private void OnClick ()
		{
			if (OnEvent != null) {
				OnEvent ();
			}
		}
	}

	/// <summary>
	/// Back and the two arrows, under the room.
	/// </summary>
	public class UIBottombar : MonoBehaviour
	{
		/// <summary>
		/// A move arrow; its event gets the tag of the room it is tapped in.
		/// </summary>
		public class ArrowObj : UIButtonObj
		{
			public void SetEvent (Action<string> action)
			{
				OnEvent += () => action (manager.GetBgObj.GetBgTag);
			}
		}

		[SerializeField]
		private UIButtonObj backbutton;
		[SerializeField]
		private ArrowObj left, right;

		public UIButtonObj back {
			get {
				return backbutton;
			}
		}

		public ArrowObj LeftArrow {
			get {
				return left;
			}
		}

		public ArrowObj RightArrow {
			get {
				return right;
			}
		}
	}

	/// <summary>
	/// Location, menu, the close button of examine views and close-ups, and the bottom bar. A part that
	/// is not active takes no taps.
	/// </summary>
	public class UIToolBar : MonoBehaviour, IUIObject
	{
		[SerializeField]
		private UIBottombar bottombar;
		[SerializeField]
		private UILabel location;
		[SerializeField]
		private UIButtonObj menu, close;
		[SerializeField]
		private GameObject menupanel;

		private BaseGameManager manager;

		public UIBottombar Bottombar {
			get {
				return bottombar;
			}
		}

		public UIButtonObj Menu {
			get {
				return menu;
			}
		}

		public UIButtonObj Close {
			get {
				return close;
			}
		}

		public void Init (BaseGameManager _manager)
		{
			manager = _manager;
		}

		public void SetLocation (string value)
		{
			location.text = value;
		}

		/// <summary>
		/// Shows the current room's name.
		/// </summary>
		public void SetLocation ()
		{
			SetLocation (manager.GetBgObj.GetBgName);
		}

		public void MenuSwitch ()
		{
			AudioController.Play ("btn");
			menupanel.SetActive (!menupanel.activeSelf);
		}

		/// <summary>
		/// Turns the colliders of the whole toolbar, or of the bottom bar, on or off.
		/// </summary>
		public void IsToolBarActive (ToolBarType type, bool isactive)
		{
			GameObject target = type == ToolBarType.All ? gameObject : bottombar.gameObject;
			foreach (Collider2D coll in target.GetComponentsInChildren<Collider2D> (true)) {
				coll.enabled = isactive;
			}
		}
	}
}
