/*
 * Handles moving between rooms and showing dialogue for one stage. Init takes subsystems from the
 * manager, hooks the toolbar's back and arrow buttons, and initializes every child IStageObject.
 * Handlers and scene-event methods then call BgMove, which starts IMoveBg unless a move is already
 * running. IMoveBg locks input and fades the camera around BgShow, which moves the background and
 * refreshes the location label, the buttons and the BGM volume. It then unlocks input and raises
 * OnBgMoveFinish. The remaining methods show once-only lines keyed by Session flags, play sounds
 * and set stored flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Malee;

public class StageBehavior : MonoBehaviour
{
	[SerializeField, MyRange(0f, 1f)]
	private float movetime;
	[SerializeField]
	private Color movecolor;

	/// <summary>
	/// Assigned only in Init. Nearly every method dereferences it, so Init must run first.
	/// </summary>
	private BaseGameManager manager;

	private EscapeSystem.BgObjManager GetBg;
	private EscapeSystem.UpScreenManager GetUpScreen;
	private EscapeSystem.ItemManager GetItem;
	private UI.UIManager GetUI;
	private UI.UIToolBar GetToolbar;
	private string st_leveltag;
	/// <summary>
	/// BgMove sets this and IMoveBg clears it when it ends, so BgMove calls made during a move are
	/// ignored.
	/// </summary>
	private bool ismove;
	private AudioObject bgm;


	[System.Serializable]
	public class Bg02
	{
		public EscapeSystem.BgObjEvent wallmokuton;
	}

	public Bg02 bg02;

	[SerializeField, Reorderable]
	private StageExtension.UpObjEventList mokuton_scrolls;
	
	public event System.Action<string> OnBgMoveFinish;

	public UI.UIButtonObj back
	{
		get;
		private set;
	}

	public UI.UIBottombar.ArrowObj leftarrow
	{
		get;
		private set;
	}

	public UI.UIBottombar.ArrowObj rightarrow
	{
		get;
		private set;
	}

	public bool IsMokutonOpen {
		get {
			return true;
		}
	}

	public bool IsKatonFind {
		get {
			return PlayerPrefs.GetInt ("st3_katon_find", 0) == 1;
		}
	}

	public void Init (BaseGameManager _manager)
	{
		manager = _manager;
		GetBg = manager.GetBgObj;
		GetUpScreen = manager.GetUpScreen;
		GetItem = manager.GetItem;
		GetUI = manager.GetUIManager;
		GetToolbar = GetUI.ToolBar;
		
		back = GetUI.ToolBar.Bottombar.back;
		back.OnEvent += MoveBgBack;
		back.IsActive = false;
		leftarrow = GetUI.ToolBar.Bottombar.LeftArrow;
		leftarrow.SetEvent(OnLeft);
		rightarrow = GetUI.ToolBar.Bottombar.RightArrow;
		rightarrow.SetEvent(OnRight);
		ArrowButtonCheck ();

		st_leveltag = SceneMerge.GetActiveSceneID ("stage_");

		manager.OnBgShowEvent += (bgtag) => {
			OnBgShow(bgtag);
		};

		manager.OnBgCloseEvent += (bgtag) => {
			OnBgClose(bgtag);
		};

		// The true argument includes inactive children, so stage objects that are disabled in the
		// hierarchy still receive the manager.
		StageExtension.IStageObject[] sts = transform.GetComponentsInChildren<StageExtension.IStageObject> (true);
		for (int i = 0; i < sts.Length; i++) {
			sts[i].Init(manager);
		}

		GetUI.ToolBar.SetLocation(GetLocationName (GetBg.GetBgTag));
	}

	public void ArrowButtonCheck()
	{
		back.IsActive = !manager.IsBackHide (GetBg.GetBgTag);
		// The left arrow is allowed only when the active scene ID is above 2 or the st2_stealth_ok
		// Session flag is set. Otherwise it stays hidden, whatever the manager's hide rule says.
		if (SceneMerge.GetActiveSceneID() > 2 || Session.GetBool("st2_stealth_ok")) {
			leftarrow.IsActive = !manager.IsLeftArrowHide (GetBg.GetBgTag);
		}
		else {
			leftarrow.IsActive = false;
		}
		rightarrow.IsActive = !manager.IsRightArrowHide (GetBg.GetBgTag);
	}

	/// <summary>
	/// Applies the same rules as ArrowButtonCheck, but each button is null-checked, so this can run
	/// before Init has assigned them.
	/// </summary>
	public void BgMovedEvent (string bgtag)
	{
		if (back != null) {
			back.IsActive = !manager.IsBackHide (GetBg.GetBgTag);
		}
		if (leftarrow != null) {
			if (SceneMerge.GetActiveSceneID() > 2 || Session.GetBool("st2_stealth_ok")) {
				leftarrow.IsActive = !manager.IsLeftArrowHide (GetBg.GetBgTag);
			}
			else {
				leftarrow.IsActive = false;
			}
		}
		if (rightarrow != null) {
			rightarrow.IsActive = !manager.IsRightArrowHide (GetBg.GetBgTag);
		}
	}

	private void OnLeft(string bgtag)
	{
		if (GetBg.GetBgTag == "地下の廊下") {
			BgMove ("地下牢", "地下牢");
		}
	}

	private void OnRight(string bgtag)
	{

	}

	/// <summary>
	/// Each listed background tag maps to one fixed target, and two of the tags share a target. Any
	/// other tag makes Back do nothing.
	/// </summary>
	private void MoveBgBack()
	{
		if (GetBg.GetBgTag == "1Fの廊下") {
			BgMove ("地下の廊下", "地下の廊下");
		}
		else if (GetBg.GetBgTag == "2Fの廊下" || GetBg.GetBgTag == "倉庫") {
			BgMove ("1Fの廊下", "1Fの廊下");
		}
		else if (GetBg.GetBgTag == "大広間") {
			BgMove ("2Fの廊下", "2Fの廊下");
		}
		else if (GetBg.GetBgTag == "隠し部屋") {
			BgMove ("大広間", "大広間");
		}
	}

	public void OnBgUpShow (string bgtag)
	{
		AudioController.Play ("up");
		manager.BgUp (bgtag);
	}

	private void OnBgShow (string bgtag)
	{
	}

	private void OnBgClose (string bgtag)
	{
		// From scene ID 3 on, closing a background hides the wall object that ScrollRelease shows.
		if (SceneMerge.GetActiveSceneID() >= 3 && bg02.wallmokuton.IsRender) {
			bg02.wallmokuton.IsRender = false;
		}
	}

	public void OnItemUpShow (string uptag)
	{
		GetUpScreen.Show (uptag);
	}

	public void OnNoneGetItem()
	{
		// Integer Random.Range excludes its maximum, so the suffix is 1 or 2.
		string calltag = PublicMethod.StringBuild ("入手不可_", Random.Range (1, 3));
		manager.TextWindowShow ("共通", calltag);
	}

	public IEnumerator IMoveBg(string leveltag, string stagetag)
	{
		yield return IMoveBg (leveltag, stagetag, null, null);
	}

	public IEnumerator IMoveBg(string leveltag, string stagetag, System.Action fadeevent)
	{
		yield return IMoveBg (leveltag, stagetag, fadeevent, null);
	}

	public IEnumerator IMoveBg(string leveltag, string stagetag, System.Action fadeevent, System.Action fadefinishevent)
	{
		// Closes any open text window silently and locks events before the fade, so no input lands
		// during the move.
		if (manager.GetTextWindow.IsActive) {
			manager.GetTextWindow.OnClose_NoSound();
		}
		manager.EventLock (true, true);
		if (AudioController.IsPlaying ("btn_move")) {
			AudioController.Stop ("btn_move");
		}
		AudioObject audioclip = AudioController.Play ("btn_move");
		// The fade lasts a quarter of the move sound's length. With no audio object, the 0.25 s
		// fallback gives 0.0625 s. BgShow and fadeevent are passed as the fade's callback.
		float cliplength = audioclip != null ? audioclip.clipLength : 0.25f;
		yield return CameraFade.Trans (cliplength/4f, 0f, movecolor, ()=>{
			BgShow(leveltag, stagetag);
			if (fadeevent != null) {
				fadeevent();
			}
		});
		// One frame after the fade, input unlocks and ismove clears. Then fadefinishevent runs and
		// OnBgMoveFinish receives stagetag.
		yield return null;
		manager.EventLock (false, true);
		ismove = false;
		if (fadefinishevent != null) {
			fadefinishevent();
		}
		if (OnBgMoveFinish != null) {
			OnBgMoveFinish(stagetag);
		}
	}

	private string GetLocationName(string stagetag)
	{
		string retvalue = stagetag;
		if (retvalue == "地下牢") {
			retvalue = "牢屋";
		}
		else if (retvalue == "地下の廊下") {
			retvalue = "地下";
		}
		else if(retvalue == "1Fの廊下") {
			retvalue = "一層";
		}
		else if(retvalue == "2Fの廊下") {
			retvalue = "二層";
		}
		else if(retvalue == "倉庫") {
			retvalue = "倉庫";
		}
		else if(retvalue == "大広間") {
			retvalue = "大広間";
		}
		else if(retvalue == "隠し部屋") {
			retvalue = "隠し部屋";
		}

		return retvalue;
	}

	/// <summary>
	/// The manager moves first, so the label, the button checks and BGMVolume all read the new tag.
	/// Open close-ups are closed and the bottom toolbar is hidden before the manager's post-move
	/// hook runs.
	/// </summary>
	public void BgShow(string leveltag, string stagetag)
	{
		manager.BgMove (leveltag, stagetag);
		
		GetUI.ToolBar.SetLocation(GetLocationName ( stagetag));
		BgMovedEvent (stagetag);

		if (manager.IsBgUp) {
			manager.AllBgUpClose ();
			GetUI.ToolBar.IsToolBarActive(UI.ToolBarType.Bottom, false);
		}
		// BG移動後処理
		manager.BgMovedEvent(stagetag);

		BGMVolume ();
	}

	private void BgMove(string leveltag, string bgtag)
	{
		if (ismove) {
			return;
		}
		ismove = true;
		CoroutineCommon.Start (IMoveBg (leveltag, bgtag));
	}

	/// <summary>
	/// Runs once per savetag, because the Session flag is set before anything is shown. It closes
	/// all up screens and close-ups, then shows calltag under the stage label. When calltag is
	/// empty, it shows a random common key ending in 1 or 2 instead.
	/// </summary>
	public void GetItemSeif (string savetag, string calltag)
	{
		if (!Session.GetBool (savetag))
		{
			Session.SetBool(savetag, true);
			GetUpScreen.AllClose (false);
			manager.AllBgUpClose ();
			string label = string.Empty;
			if (string.IsNullOrEmpty (calltag))
			{
				label = "共通";
				calltag = PublicMethod.StringBuild ("アイテム入手時_", Random.Range (1, 3));
			}
			else {
				label = st_leveltag;
			}
			manager.TextWindowShow (label, calltag);
		}
	}

	public void OnceStageSerif (string savetag, string calltag)
	{
		if (!Session.GetBool (savetag))
		{
			Session.SetBool(savetag, true);
			manager.TextWindowShow_Stage (calltag);
		}
	}

	/// <summary>
	/// Yields the manager's text-window event for a correct-input or wrong-input key with a random
	/// 1 or 2 suffix. The overload without arguments always uses the correct-input key.
	/// </summary>
	public IEnumerator IInputSerif (bool issuccess)
	{
		string calltag = issuccess? "入力_正解_" : "入力_間違う_";
		calltag = PublicMethod.StringBuild (calltag, Random.Range (1, 3));
		yield return manager.TextWindowEventShow ("共通", calltag);
	}
	public IEnumerator IInputSerif()
	{
		string calltag = "入力_正解_";
		calltag = PublicMethod.StringBuild (calltag, Random.Range (1, 3));
		yield return manager.TextWindowEventShow ("共通", calltag);
	}

	public void OnSerif_Stage (string calltag)
	{
		manager.TextWindowShow_Stage (calltag);
	}

	public void OnSerif_Common (string calltag)
	{
		manager.TextWindowShow_Common (calltag);
	}

	public void SoundPlay (string audioid)
	{
		AudioController.Play (audioid);
	}

	/// <summary>
	/// Two background tags lower the volume to 0.6 and 0.4, and every other tag gets 1. The volume
	/// is applied only when bgm is set.
	/// </summary>
	private void BGMVolume()
	{
		string bgtag = GetBg.GetBgTag;
		float volume = 1f;
		if (bgtag == "居間") {
			volume = 0.6f;
		}
		else if (bgtag == "トンネル") {
			volume = 0.4f;
		}

		if (bgm != null) {
			bgm.volume = volume;
		}
	}

	public void BGMStop()
	{
		if (bgm != null) {
			bgm.Stop(0.2f);
		}
		if (GetBg.GetBgTag == "居間") {
			AudioController.Stop ("bell", 0.2f);
		}
	}

	public IEnumerator IAudioLengthWait(string audiotag)
	{
		yield return IAudioLengthWait (audiotag, 0.5f);
	}
	/// <summary>
	/// Waits the clip length plus waittime, or just waittime when Play returns null. For example, a
	/// 1.2 s clip with the default 0.5 waits 1.7 s.
	/// </summary>
	public IEnumerator IAudioLengthWait(string audiotag, float waittime)
	{
		float cliplength = waittime;
		AudioObject audio = AudioController.Play (audiotag);
		if (audio != null) {
			cliplength = audio.clipLength + waittime;
		}
		yield return CoroutineCommon.Wait (cliplength);
	}

	//----------------------------------以下デバッグメソッド

	public void Clear()
	{
		Session.AllDelete ();
	}

	public void SetOnFlag(string flagtag)
	{
		Session.SetBool (flagtag, true);
	}

	public void SetOffFlag(string flagtag)
	{
		Session.SetBool (flagtag, false);
	}

	public void SetOnData(string flagtag)
	{
		PlayerPrefs.SetInt (flagtag, 1);
	}
	public void SetOffData(string flagtag)
	{
		PlayerPrefs.SetInt (flagtag, 0);
	}
	
	public void OnMokutonSwitch()
	{
		for (int i = 0; i < mokuton_scrolls.Count; i++) {
			mokuton_scrolls[i].IsActive = !mokuton_scrolls[i].IsActive;
		}
	}

	public void OnUnderPrisonDoor()
	{
		StartCoroutine (IMoveBg("地下の廊下", "地下の廊下"));
	}

	/// <summary>
	/// While an item is dragged, IsUse becomes true only for an item matching that enum index over
	/// the object named up_2_scroll_03. Other items are left as they are.
	/// </summary>
	public void ScrollMove (GameObject hitobj, DragDropNingu item)
	{
		if (item.IsIndexCheck (UINingu.Index.木遁)) {
			item.IsUse = hitobj.name == "up_2_scroll_03" && IsMokutonOpen;
		}
	}

	/// <summary>
	/// Dropping such an item on that object shows the wall object.
	/// </summary>
	public void ScrollRelease (GameObject hitobj, DragDropNingu item)
	{
		if (hitobj.name == "up_2_scroll_03") {
			if (item.IsIndexCheck (UINingu.Index.木遁) && IsMokutonOpen) {
				bg02.wallmokuton.IsRender = true;
			}
		}
	}

	public void OnBg2_Stairs()
	{
		BgMove ("1Fの廊下", "1Fの廊下");
	}

	public void OnBg3_Stairs()
	{
		BgMove ("2Fの廊下", "2Fの廊下");
	}

	public void OnBg4_Door()
	{
		BgMove ("大広間", "大広間");
	}

	public void OnBg3_Door()
	{
		BgMove ("倉庫", "倉庫");
	}

	public void OnBg6_Stairs()
	{
		BgMove ("隠し部屋", "隠し部屋");
	}
}
