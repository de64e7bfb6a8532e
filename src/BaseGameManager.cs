using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using EscapeSystem;
using UI;

/// <summary>
/// Base of every stage's manager. Its parts sit under it. Start runs IInit, the fade-in, then IFadeEnd.
/// Rooms, examine views, close-ups, the inventory, the text window, input locks and the clear go
/// through it.
/// </summary>
public class BaseGameManager : MonoBehaviour
{
	[SerializeField]
	protected float fadetime;
	[SerializeField]
	protected bool clearanima;
	/// <summary>
	/// Rooms where back, the left arrow and the right arrow show.
	/// </summary>
	[SerializeField]
	private StageExtension.StringList backrooms, leftrooms, rightrooms;

	protected string st_leveltag;

	public event Action<string> OnBgShowEvent;
	public event Action<string> OnBgCloseEvent;

	public BgObjManager GetBgObj { get; private set; }
	public UpScreenManager GetUpScreen { get; private set; }
	public ItemManager GetItem { get; private set; }
	public UIManager GetUIManager { get; private set; }
	public TextWindow GetTextWindow { get; private set; }
	public StageClear GetClear { get; private set; }
	public CameraController GetCameraCon { get; private set; }
	public UINingu Ningu { get; private set; }

	public UIToolBar GetToolBar {
		get {
			return GetUIManager.ToolBar;
		}
	}

	public bool IsInit { get; private set; }

	/// <summary>
	/// While true, taps on rooms and the scroll do nothing.
	/// </summary>
	public bool IsEventLock { get; private set; }

	public bool IsBgUp {
		get {
			return GetBgObj.IsUp;
		}
	}

	private void Awake ()
	{
		GetBgObj = GetComponentInChildren<BgObjManager> (true);
		GetUpScreen = GetComponentInChildren<UpScreenManager> (true);
		GetItem = GetComponentInChildren<ItemManager> (true);
		GetUIManager = GetComponentInChildren<UIManager> (true);
		GetTextWindow = GetComponentInChildren<TextWindow> (true);
		GetClear = GetComponentInChildren<StageClear> (true);
		GetCameraCon = GetComponentInChildren<CameraController> (true);
		Ningu = GetComponentInChildren<UINingu> (true);
	}

	private IEnumerator Start ()
	{
		if (!CameraFade.IsActive) {
			CameraFade.SetCameraActive (true);
		}
		yield return StartCoroutine (IInit ());
		IsInit = true;

		if (!CameraFade.IsFadeLock) {
			yield return CameraFade.Start (CameraFade.Mode.Out, 0.5f);
		}
		else {
			CameraFade.IsFadeLock = false;
		}
		yield return StartCoroutine (IFadeEnd ());
	}

	/// <summary>
	/// A new play session; every UI part in the scene gets this manager; the scroll's events reach the
	/// OnNingu methods.
	/// </summary>
	protected virtual IEnumerator IInit ()
	{
		Session.AllDelete ();
		st_leveltag = SceneMerge.GetActiveSceneID ("stage_");

		foreach (GameObject root in SceneManager.GetActiveScene ().GetRootGameObjects ()) {
			foreach (IUIObject uiobject in root.GetComponentsInChildren<IUIObject> (true)) {
				uiobject.Init (this);
			}
		}

		Ningu.OnPress += OnNinguPress;
		Ningu.OnDragDropMove += (hitobj, item) => OnNinguMove (hitobj, item);
		Ningu.OnDragDropRelease += (hitobj, item) => OnNinguRelease (hitobj, item);
		GetUpScreen.OnShow += ItemUpEvent;
		GetToolBar.Menu.OnEvent += OnMenu;
		GetToolBar.Close.OnEvent += OnClose;
		yield return null;
	}

	protected virtual IEnumerator IFadeEnd ()
	{
		yield return null;
	}

	/// <summary>
	/// The close button shows while an examine view or a close-up is open.
	/// </summary>
	protected virtual void Update ()
	{
		if (!IsInit) {
			return;
		}
		GetToolBar.Close.IsActive = IsBgUp || GetUpScreen.IsShow;
	}

	private void OnClose ()
	{
		if (GetUpScreen.IsShow) {
			GetUpScreen.AllClose ();
		}
		else {
			AudioController.Play ("btn_close");
			OnBgUpClose ();
		}
	}

	protected virtual void OnMenu ()
	{
		GetToolBar.MenuSwitch ();
	}

	//---------------------------------------- rooms

	public void BgMove (string leveltag, string stagetag)
	{
		GetBgObj.Move (leveltag, stagetag);
	}

	public virtual void BgMovedEvent (string bgtag)
	{
		MoveButtonSwitch ();
	}

	/// <summary>
	/// Opens an examine view over the room; the bottom bar takes no taps while one is open.
	/// </summary>
	public void BgUp (string bgtag)
	{
		GetBgObj.Up (bgtag);
		GetToolBar.IsToolBarActive (ToolBarType.Bottom, false);
		if (OnBgShowEvent != null) {
			OnBgShowEvent (bgtag);
		}
		MoveButtonSwitch ();
	}

	/// <summary>
	/// Closes the examine view on top.
	/// </summary>
	public void OnBgUpClose ()
	{
		if (!IsBgUp) {
			return;
		}
		string bgtag = GetBgObj.Close ();
		if (OnBgCloseEvent != null) {
			OnBgCloseEvent (bgtag);
		}
		if (!IsBgUp) {
			UpAllCloseEvent ();
		}
		MoveButtonSwitch ();
	}

	public void AllBgUpClose ()
	{
		while (IsBgUp) {
			OnBgUpClose ();
		}
	}

	protected virtual void UpAllCloseEvent ()
	{
		GetToolBar.IsToolBarActive (ToolBarType.Bottom, true);
	}

	protected virtual void MoveButtonSwitch ()
	{
		UIBottombar bar = GetToolBar.Bottombar;
		bar.back.IsActive = !IsBackHide (GetBgObj.GetBgTag);
		bar.LeftArrow.IsActive = !IsLeftArrowHide (GetBgObj.GetBgTag);
		bar.RightArrow.IsActive = !IsRightArrowHide (GetBgObj.GetBgTag);
	}

	public bool IsBackHide (string bgtag)
	{
		return !backrooms.Contains (bgtag);
	}

	public bool IsLeftArrowHide (string bgtag)
	{
		return !leftrooms.Contains (bgtag);
	}

	public bool IsRightArrowHide (string bgtag)
	{
		return !rightrooms.Contains (bgtag);
	}

	/// <summary>
	/// Called when an item close-up opens.
	/// </summary>
	protected virtual void ItemUpEvent (string itemuptag)
	{
	}

	//---------------------------------------- input

	/// <summary>
	/// Locks or frees the rooms and the scroll, and with istoolbar the whole toolbar too.
	/// </summary>
	public void EventLock (bool islock, bool istoolbar)
	{
		IsEventLock = islock;
		Ningu.IsLock = islock;
		if (istoolbar) {
			GetToolBar.IsToolBarActive (ToolBarType.All, !islock);
		}
	}

	/// <summary>
	/// Locks or frees a part of the toolbar; All takes the scroll with it.
	/// </summary>
	public void EventLock (ToolBarType type, bool islock)
	{
		GetToolBar.IsToolBarActive (type, !islock);
		if (type == ToolBarType.All) {
			Ningu.IsLock = islock;
		}
	}

	protected virtual void OnNinguPress (DragDropNingu item)
	{
	}

	protected virtual void OnNinguMove (GameObject hitobj, DragDropNingu item)
	{
	}

	protected virtual void OnNinguRelease (GameObject hitobj, DragDropNingu item)
	{
	}

	//---------------------------------------- text

	public void TextWindowShow (string label, string calltag)
	{
		GetTextWindow.Show (label, calltag);
	}

	public void TextWindowShow_Stage (string calltag)
	{
		TextWindowShow (st_leveltag, calltag);
	}

	public void TextWindowShow_Common (string calltag)
	{
		TextWindowShow ("共通", calltag);
	}

	/// <summary>
	/// Ends when the player closes the window.
	/// </summary>
	public IEnumerator TextWindowEventShow (string label, string calltag)
	{
		TextWindowShow (label, calltag);
		yield return new WaitWhile (() => GetTextWindow.IsActive);
	}

	public IEnumerator TextWindowEventShow_Stage (string calltag)
	{
		yield return TextWindowEventShow (st_leveltag, calltag);
	}

	/// <summary>
	/// Clears what is left on screen (text, close-up, examine views, the open scroll) before the clear
	/// screen.
	/// </summary>
	protected IEnumerator IDustClean ()
	{
		if (GetTextWindow.IsActive) {
			GetTextWindow.OnClose_NoSound ();
		}
		GetUpScreen.AllClose (false);
		AllBgUpClose ();
		if (Ningu.IsOpen) {
			Ningu.ScrollSwitch ();
		}
		yield return new WaitWhile (() => Ningu.IsPlaying);
	}
}
