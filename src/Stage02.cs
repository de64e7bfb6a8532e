/*
 * Runs the second stage's puzzle flow. After the base init it sets the background, hooks the clear
 * screen, the background show and close events and the stairs text lock, and marks one ningu as
 * owned. Player taps and ningu drags come in through public handlers and the OnNinguMove and
 * OnNinguRelease overrides. Each handler locks input with EventLock, runs a coroutine of sounds,
 * animations and text windows, and then unlocks. The shuriken drops the rope, which leads through
 * GlassDownFinish to the glass and then the memo. The correct lock string opens the door, and
 * DoorOpenFinish then starts IClear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Malee;
using EscapeSystem;

/*
 * ステージ02
 */
public class Stage02 : BaseGameManager {

    /// <summary>
    /// Pickup objects; each one's IsActive or IsColl flag is switched off as it is collected or
    /// used, so it can't be taken twice.
    /// </summary>
    [SerializeField]
    private Item item;

    /// <summary>
    /// Front and back faces of the memo; OnMemo indexes entries 0 and 1, so the list needs at least
    /// two.
    /// </summary>
    [SerializeField]
    [Reorderable]
    private StageExtension.UpObjEventList memos;

    /// <summary>
    /// Stairs door lock; IInit wires its OnCheck and OnStringChange events.
    /// </summary>
    [SerializeField]
    private Text3DLock stairs_lock;
    [SerializeField]
    [Reorderable]
    private StageExtension.ColorList lock_colors;

    /// <summary>
    /// door_anima plays "open" and rope_anima plays "down"; the methods noted as called at
    /// animation end (DoorOpenFinish, GlassDownFinish) continue each chain.
    /// </summary>
    [SerializeField] //アニメーションレイヤー
    private Animator door_anima, rope_anima;

    /// <summary>
    /// Found among the child components in IInit; almost every event goes through it, so no handler
    /// may run before IInit.
    /// </summary>
    private StageBehavior stagebehavior;
    /// <summary>
    /// Compared with the whole string from the lock's OnCheck; only an exact match opens the door.
    /// </summary>
    private string stairs_answer = "さすけ";

    [System.Serializable]
    public class Item
    {
        public BgObjEvent scroll, glass, shuriken;
    }

    /*
     * 初期化
     */

    protected override IEnumerator IInit()
    {
        // The base init must finish first, because the toolbar, clear screen and Ningu used below
        // are reached through it.
        yield return base.IInit(); //BaseGameManager共通の初期化呼び出し

        //背景変更
        BgMove("地下の廊下", "地下の廊下");

        GetToolBar.SetLocation();

        //ステージ動作変更コードのアクセス権取得
        stagebehavior = gameObject.GetComponentInChildren<StageBehavior>();
        stagebehavior.Init(this);

        // With a positive fade time and the clear animation enabled, the clear screen is primed to
        // call EventStart once its fade ends; IClear takes the same branch.
        if (fadetime > 0.0f && clearanima)
        {
            GetClear.FadeInit(fadetime, GetClear.EventStart);
        }
        // IClean runs when the clear screen shows; it hands control back through the callback it
        // receives.
        GetClear.OnShow += IClean;

        OnBgShowEvent += (string bgtag) => { OnBgShow(bgtag); };
        OnBgCloseEvent += (string bgtag) => { OnBgClose(bgtag); };

        // OnCheck delivers the entered string for comparison; OnStringChange delivers each changed
        // button so its colour can be reset.
        stairs_lock.OnCheck += StairsDoorLockCheck;
        stairs_lock.OnStringChange += StairsDoorLockChange;

        // 口寄せ is marked as already owned when this stage starts.
        Ningu[(int)UINingu.Index.口寄せ] = true;
    }

    /*
     * フェードイン終わり
     */

    protected override IEnumerator IFadeEnd()
    {
        // The toolbar stays locked until both opening text windows have been shown.
        EventLock(UI.ToolBarType.All, true); //フェード中にツールボックスへの操作を行わせない

        yield return base.IFadeEnd();

        //フェードイン終わった時のタイミングで会話イベント
        yield return CoroutineCommon.Wait(2.0f);
        yield return TextWindowEventShow(st_leveltag, "ステージ開始時");

        //会話待ち
        yield return CoroutineCommon.Wait(2.0f);
        yield return TextWindowEventShow(st_leveltag, "ステージ開始時1");

        yield return null;

        EventLock(UI.ToolBarType.All, false); //ロック解除
    }
    /*
     * 画面クリーニング処理
     */
    IEnumerator IClean(System.Action action)
    {
        yield return IDustClean();

        yield return null;
        // The callback runs only after the dust cleanup and one more frame; a null callback is
        // skipped.
        if (action != null) action();
    }
    /*
     * ステージクリアイベント
     */

    IEnumerator IClear()
    {
        yield return CoroutineCommon.Wait(0.5f);

        AllBgUpClose();
        GetUpScreen.AllClose(); //アップ表示してるのとじる

        // The lock is applied again once the text window returns, so the toolbar stays locked
        // until the clear screen takes over.
        EventLock(UI.ToolBarType.All, true);
        yield return TextWindowEventShow_Stage("扉開ける");
        EventLock(UI.ToolBarType.All, true);

        // The banner is hidden only when an ad manager instance exists.
        if (AdManager.Instance != null) AdManager.Instance.BannerHide();

        stagebehavior.BGMStop();

        yield return null;

        //フェードアウトからのクリアするかそのまま直接ゲームクリア
        if (fadetime > 0.0f && clearanima)
        {
            GetClear.FadeStart();
        }
        else
        {
            GetClear.EventStart();
        }
    }

    /*
     * 調べる用の背景が開くと呼び出し
     */
    void OnBgShow(string bgtag)
    {
    }
    /*
     * アップが消えたと呼び出し
     */
    void OnBgClose(string bgtag)
    {
    }

    /*
     * アイテムの台詞設定
     */
    void SetItemUpSerif()
    {
    }

    protected override void MoveButtonSwitch()
    {
        stagebehavior.ArrowButtonCheck();
    }

    protected override void UpAllCloseEvent()
    {
        base.UpAllCloseEvent();

        stagebehavior.ArrowButtonCheck();
    }

    protected override void OnNinguPress(DragDropNingu item)
    {
        base.OnNinguPress(item);
    }

    protected override void OnNinguMove(GameObject hitobj, DragDropNingu item)
    {
        base.OnNinguMove(hitobj, item);

        // Marks the dragged ningu usable only over its target: 木遁 needs up_2_scroll_03 and
        // IsMokutonOpen, and 手裏剣 needs obj_2_rope.
        if (item.IsIndexCheck(UINingu.Index.木遁))
        {
            item.IsUse = (hitobj.name == "up_2_scroll_03") && stagebehavior.IsMokutonOpen;
        }
        else if (item.IsIndexCheck(UINingu.Index.手裏剣))
        {
            item.IsUse = (hitobj.name == "obj_2_rope");
        }

    }

    protected override void OnNinguRelease(GameObject hitobj, DragDropNingu item)
    {
        base.OnNinguRelease(hitobj, item);

        // A release over no object does nothing beyond the base handling.
        if (hitobj == null) return;

        // These are the same conditions as in OnNinguMove; the target's tag is reset to
        // UINingu.DefaultTag before its effect starts.
        if (hitobj.name == "up_2_scroll_03" && item.IsIndexCheck(UINingu.Index.木遁) && stagebehavior.IsMokutonOpen)
        {
            //木遁使った時の処理
            hitobj.tag = UINingu.DefaultTag;
            StartCoroutine(IUseMokuton());
        }
        else if (hitobj.name == "obj_2_rope" && item.IsIndexCheck(UINingu.Index.手裏剣))
        {
            //手裏剣使った時の処理
            hitobj.tag = UINingu.DefaultTag;
            OnUseShuriken();
        }
    }

    public void OnStairsDoor()
    {
        // Once the lock has been answered, tapping the door no longer opens the lock close-up.
        if (!stairs_lock.IsAnswer) { stagebehavior.OnBgUpShow("地下の階段の鍵"); }
    }

    public void OnGetMokutonScroll()
    {
        // The scroll is hidden at once and input stays locked while IGetNingu runs.
        EventLock(true, true);
        item.scroll.IsActive = false;
        StartCoroutine(Ningu.IGetNingu(UINingu.Index.木遁, "巻物ゲット"));
    }

    IEnumerator IUseMokuton()
    {
        // Shows the wall effect, closes the close-ups and hides the wall, then waits for the full
        // btn_move clip between two text windows. It then sets the stealth flag and enables the
        // left arrow. EventLock is applied again after each step that closes views or shows text,
        // until the final unlock.
        EventLock(true, true);

        AudioController.Play("ningu");
        yield return CoroutineCommon.Wait(0.5f);

        stagebehavior.bg02.wallmokuton.IsRender = true;
        yield return CoroutineCommon.Wait(0.5f);

        AllBgUpClose();
        EventLock(true, true);

        stagebehavior.bg02.wallmokuton.IsActive = false;
        yield return CoroutineCommon.Wait(0.5f);

        yield return TextWindowEventShow_Stage("隠れる");
        EventLock(true, true);

        AudioObject audio = AudioController.Play("btn_move");
        yield return CoroutineCommon.Wait(audio.clipLength);

        yield return TextWindowEventShow_Stage("撒いた後");
        EventLock(true, true);

        Session.SetBool("st2_stealth_ok", true); //臭いイベントの判定
        stagebehavior.leftarrow.IsActive = true;

        yield return null;
        EventLock(false, true);
    }

    public void OnGetShuriken()
    {
        EventLock(true, true);
        item.shuriken.IsActive = false;
        StartCoroutine(Ningu.IGetNingu(UINingu.Index.手裏剣, "手裏剣ゲット"));
    }

    public void OnUseShuriken()
    {
        // The glass collider is turned off so it can't be tapped while the rope falls; input stays
        // locked until IGetGlass ends.
        item.glass.IsColl = false;
        EventLock(true, true);
        StartCoroutine(IUseShuriken());
    }

    IEnumerator IUseShuriken()
    {
        AudioObject audio = AudioController.Play("shuriken");
        yield return CoroutineCommon.Wait(audio.clipLength);
        // The rope drops only after the whole shuriken clip has played.
        rope_anima.Play("down"); //アニメ開始
    }

    //アニメーション終わった時呼び出し
    public void GlassDownFinish()
    {
        // Hides the glass in the scene before it is added to the inventory.
        item.glass.IsActive = false;
        StartCoroutine(IGetGlass());
    }

    IEnumerator IGetGlass()
    {
        yield return TextWindowEventShow_Stage("とっくりゲット");
        EventLock(true, true);
        yield return CoroutineCommon.Wait(0.5f);

        GetItem.ItemGet("item_2_glass", "とっくり");
        GetUpScreen.Show("とっくり");
        yield return null;
        // Unlocks one frame after the glass is shown in close-up.
        EventLock(false, true);
    }

    public void OnGetMemo()
    {
        // The glass is consumed and replaced by the memo, and its close-up is removed from the up
        // screen.
        GetItem.ItemUsed(new string[] { "とっくり" });
        GetItem.ItemGet("item_2_notes_01", "メモ");
        GetUpScreen.Show("メモ");
        GetUpScreen.RemoveUpObj(new string[] { "とっくり" });
    }

    public void OnMemo()
    {
        //表面背面の切り替え
        memos[0].IsActive = !memos[0].IsActive;
        // Memo 0 flips and memo 1 always takes the opposite value, so exactly one face is active.
        // For example, if memo 0 was active it hides, memo 1 shows, and the inventory texture
        // becomes item_2_notes_02.
        memos[1].IsActive = !memos[0].IsActive;

        string path = memos[1].IsActive ? "item_2_notes_02" : "item_2_notes_01";
        GetItem.ItemTexChange(path, "メモ");
    }

    private void StairsDoorLockCheck(string value)
    {
        // A wrong entry changes nothing here.
        if (value == stairs_answer)
        {          
            EventLock(true, true);
            StartCoroutine(IStairsDoorOpen());
        }
    }

    IEnumerator IStairsDoorOpen()
    {
        yield return CoroutineCommon.Wait(0.5f);

        OnBgUpClose();
        EventLock(true, true);

        AudioController.Play("lock_open");
        // Input is locked again after the spoken line, before the door sound and animation.
        yield return stagebehavior.IInputSerif();
        EventLock(true, true);

        yield return null;

        AudioController.Play("door1");
        door_anima.Play("open");
    }

    void StairsDoorLockChange(ButtonTextMesh button)
    {
        // Every changed lock button is reset to black.
        button.color = Color.black;
    }

    public void DoorOpenFinish()
    {
        StartCoroutine(IDoorOpenFinish());
    }

    IEnumerator IDoorOpenFinish()
    {
        yield return null;
        // Starts the clear sequence one frame after the door animation ends.
        StartCoroutine(IClear());
    }
}
