/*
 * Runs one escape stage: IInit sets up the hallway view, the StageBehavior child, the clear screen
 * and the background show and close handlers, and the public On… methods carry the player through
 * the puzzle chain. Taking the bow and arrow activates the mokuton. An arrow dropped into the left
 * vase and raised again gives the first go stone, three stones placed on the right board cells
 * reveal goboard_hole, and the key unlocks the door whose opening runs IClear. Most steps lock
 * input with EventLock before an animation, and a finish method or coroutine releases it. Progress
 * lives in Session flags keyed by item tags and "st4_…" names.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Malee;
using StageExtension;
using EscapeSystem;
using UI;
using UI.Button.Panel;

public class Stage04 : BaseGameManager
{
    [SerializeField] private Item item;
    [SerializeField] private BgObjEvent mokuton;
    [SerializeField] private Animator mouse_anima;
    [SerializeField] private Animator leftvase_anima;
    [SerializeField] private Transform leftvase_arrow;
    [SerializeField, Reorderable] private BgObjEventList stones;
    [SerializeField] private Animator door;
    [SerializeField] private BgObjEvent door_lock;
    [SerializeField] private BgObjEvent mouse;
    [SerializeField] private BgObjEvent goboard_hole;
    /// <summary>
    /// Stones placed on the board, in placement order; removing from any filled cell pops the most
    /// recently placed one.
    /// </summary>
    private Stack<ItemInfo> setstones = new Stack<ItemInfo>();
    /// <summary>
    /// Board cell indices that must hold stones; its Count (3) is also how many placed stones
    /// trigger StoneCheck.
    /// </summary>
    private List<int> gostone_answer = new List<int>() {11, 12, 13};
    /// <summary>
    /// Starting local position of the vase arrow, set in IInit and restored in IArrowMoveUpFinish.
    /// </summary>
    private Vector3 init_vasearrow;
    private StageBehavior stagebehavior;

    [System.Serializable]
    public class Item
    {
        public BgObjEvent bow_aroow;
        public BgObjEvent key;
        public UpObjEvent arrowstone;
        public BgObjEvent bg_stone;
    }

    protected override IEnumerator IInit()
    {
        yield return base.IInit();
        //プレートだけ点けとく
        BgMove("2Fの廊下", "2Fの廊下");
        GetToolBar.SetLocation();

        //StageBehavior初期化
        stagebehavior = gameObject.GetComponentInChildren<StageBehavior>();
        // Later calls such as MoveButtonSwitch, the ningu handlers and IInputSerif use
        // stagebehavior, so it must be found and initialised here first.
        stagebehavior.Init(this);

        //アイテムスコープの初期化
        if (fadetime > 0f && clearanima)
            GetClear.FadeInit(fadetime, GetClear.EventStart);
        //アイテムスコープ表示前演出
        GetClear.OnShow += IClean;

        //背景が上がった時の処理
        OnBgShowEvent += (string bgtag) =>
        {
            OnBgShow(bgtag);
        };
        //背景が閉じられた時の処理
        OnBgCloseEvent += (string bgtag) =>
        {
            OnBgClose(bgtag);
        };
        //テスト時使用アイテムをセットする。
        Ningu.GetItems((int)UINingu.Index.口寄せ,
                        (int)UINingu.Index.木遁,
                        (int)UINingu.Index.手裏剣,
                        (int)UINingu.Index.忍者刀);
        init_vasearrow = new Vector3(0.02f, -0.29f, 0f);
    }

    protected override IEnumerator IFadeEnd()
    {
        // Input stays locked through the base fade, a 2-second wait and the opening text, and is
        // released only after all three.
        EventLock(ToolBarType.All, true);
        yield return base.IFadeEnd();
        yield return CoroutineCommon.Wait(2f);
        yield return TextWindowEventShow(st_leveltag, "ステージ開始時");
        yield return null;
        EventLock(ToolBarType.All, false);
    }
    
    /// <summary>
    /// Hooked to GetClear.OnShow: runs IDustClean first, then calls the callback so the clear
    /// screen goes on only after cleaning; a null callback is skipped.
    /// </summary>
    private IEnumerator IClean(System.Action action)
    {
        yield return IDustClean();
        yield return null;
        if (action != null) action();
    }

    /// <summary>
    /// Started from DoorAnimaFinish once the door has opened; closes every open screen before the
    /// clear text.
    /// </summary>
    private IEnumerator IClear()
    {
        yield return CoroutineCommon.Wait(0.5f);

        AllBgUpClose();
        GetUpScreen.AllClose();
        EventLock(ToolBarType.All, true);
        //クリア演出
        yield return TextWindowEventShow_Stage("クリア");
        // Locked again after the clear text so input stays blocked for the rest of the sequence.
        EventLock(ToolBarType.All, true);

        //クリア時のアイテム欄表示前デリゲート
        if (AdManager.Instance != null) AdManager.Instance.BannerHide();
        stagebehavior.BGMStop();
        yield return null;
        // Same condition as in IInit: with a fade prepared there, FadeStart runs it, which was set
        // up with EventStart as its callback; otherwise EventStart is called directly.
        if (fadetime > 0f && clearanima)
            GetClear.FadeStart();
        else
            GetClear.EventStart();
    }

    private void OnBgShow(string bgtag)
    {
    }

    private void OnBgClose(string bgtag)
    {
        // Leaving the "2F廊下の壁" view hides a rendered mokuton.
        if (bgtag == "2F廊下の壁" && mokuton.IsRender)
            mokuton.IsRender = false;
    }

    private void SetItemUpSerif()
    {
    }

    protected override void MoveButtonSwitch()
    {
        stagebehavior.ArrowButtonCheck();
    }

    protected override void OnNinguPress(DragDropNingu item)
    {
        base.OnNinguPress(item);
    }

    /// <summary>
    /// Sets item.IsUse on every move, and OnNinguRelease reads it to decide whether the drop
    /// counts.
    /// </summary>
    protected override void OnNinguMove(GameObject hitobj, DragDropNingu item)
    {
        base.OnNinguMove(hitobj, item);
        stagebehavior.ScrollMove(hitobj, item);
        // 木遁 can only be used on the scroll once the mokuton is open and the bow and arrow has
        // been taken down. 口寄せ is only valid on the mouse.
        if (item.IsIndexCheck(UINingu.Index.木遁))
            item.IsUse = hitobj.name == "up_2_scroll_02" && stagebehavior.IsMokutonOpen
                         && !this.item.bow_aroow.IsActive;
        else if (item.IsIndexCheck(UINingu.Index.口寄せ))
            item.IsUse = hitobj.name == "up_1_mouse_2";
    }

    protected override void OnNinguRelease(GameObject hitobj, DragDropNingu item)
    {
        base.OnNinguRelease(hitobj, item);
        stagebehavior.ScrollRelease(hitobj, item);
        if (item.IsUse && item.IsIndexCheck(UINingu.Index.木遁))
        {
            if (hitobj.name == "up_2_scroll_02")
            {
                if (!this.item.bow_aroow.IsActive)
                    mokuton.IsRender = true;
                else
                    TextWindowShow_Stage("弓矢が邪魔");
            }
        }
        else if (item.IsUse && item.IsIndexCheck(UINingu.Index.口寄せ))
        {
            if (hitobj.name == "up_1_mouse_2")
            {
                // The mouse object is deactivated and the hit object's tag reset; input stays
                // locked until IMouseAnimaFinish releases it.
                mouse.IsActive = false;
                hitobj.tag = UINingu.DefaultTag;
                EventLock(true, true);
                StartCoroutine(IUseMouse());
            }
        }
    }

    public void OnMouse()
    {
        // The "st4_tall" flag, set by OnFlagSyoujiTalk, picks which mouse text is shown.
        string calltag = !Session.GetBool("st4_tall") ? "話を聞く前鼠" : "話を聞いた後鼠";
        TextWindowShow_Stage(calltag);
    }

    public void OnFlagSyoujiTalk()
    {
        if (!Session.GetBool("st4_tall"))
            Session.SetBool("st4_tall", true);
    }

    private IEnumerator IUseMokuton()
    {
        yield return CoroutineCommon.Wait(0.5f);
        mokuton.IsRender = true;
        yield return null;
        EventLock(false, true);
    }

    private IEnumerator IUseMouse()
    {
        mouse_anima.gameObject.SetActive(true);
        yield return CoroutineCommon.Wait(0.5f);
        AllBgUpClose();
        // IMouseAnimaFinish, started through MouseAnimaFinish, continues after this animation.
        mouse_anima.Play("move");
    }

    public void MouseAnimaFinish()
    {
        StartCoroutine(IMouseAnimaFinish());
    }

    private IEnumerator IMouseAnimaFinish()
    {
        yield return CoroutineCommon.Wait(0.5f);
        yield return TextWindowEventShow_Stage("アニメーション後鼠");
        // Locked again after the text and released one frame later, so the routine always ends
        // with input unlocked.
        EventLock(true, true);
        yield return null;
        EventLock(false, true);
    }

    public void OnGetBowArrow()
    {
        // Taking the bow and arrow makes the mokuton interactive and removes the bow from the
        // scene.
        mokuton.IsActive = true;
        item.bow_aroow.IsActive = false;
        GetItem.ItemGet("item_4_arrow2", "弓矢", true);
        GetUpScreen.Show("弓矢");
    }

    public void OnGetArrow()
    {
        item.bow_aroow.IsActive = false;
        GetItem.ItemGet("item_4_arrow", "矢", true);
        GetUpScreen.Show("矢");
    }

    /// <summary>
    /// A held arrow is dropped into the vase with "move_down". With no arrow in hand, "move_up"
    /// raises it back out while the arrow stone is active. Once the vase animator is off, the vase
    /// takes no more taps.
    /// </summary>
    public void OnUseArrow()
    {
        if (Session.GetBool("st4_arrowstone_get") || !leftvase_anima.enabled)
        {
            return;
        }
        // Whether an arrow is held is read from the Session flag under its item tag "矢".
        if (Session.GetBool("矢"))
        {
            GetItem.ItemUsed("矢");
            GetUpScreen.RemoveUpObj("矢");
            EventLock(true, true);
            leftvase_anima.Play("move_down");
        }
        else
        {
            if (!item.arrowstone.IsActive)
                TextWindowShow_Common("左壺取れない");
            else
            {
                EventLock(true, true);
                leftvase_anima.Play("move_up");
            }
        }
    }

    public void ArrowAnimaFinish(string finishtag)
    {
        // Tags other than "move_down" and "move_up" are ignored.
        if(finishtag == "move_down")
            StartCoroutine(IArrowMoveDownFinish());
        else if(finishtag == "move_up")
            StartCoroutine(IArrowMoveUpFinish());
    }

    private IEnumerator IArrowMoveDownFinish()
    {
        // Set before the wait, so the "move_up" branch of OnUseArrow becomes available as soon as
        // the arrow is in.
        item.arrowstone.IsActive = true;
        yield return CoroutineCommon.Wait(0.5f);
        yield return TextWindowEventShow_Stage("矢入れに矢");
        EventLock(true, true);
        yield return null;
        EventLock(false, true);
    }

    private IEnumerator IArrowMoveUpFinish()
    {
        // Turning off the animator here makes OnUseArrow return early from
        // now on. The arrow is reset to its starting local position and then hidden, so it can be
        // shown again in place.
        leftvase_anima.enabled = false;
        yield return CoroutineCommon.Wait(0.5f);
        leftvase_arrow.localPosition = init_vasearrow;
        leftvase_arrow.SetActive(false);
        GetItem.ItemGet("item_4_arrow", "矢", true);
        GetUpScreen.Show("矢");
        EventLock(true, true);
        yield return null;
        EventLock(false, true);
    }

    /// <summary>
    /// Index 0 is the stone from the vase: "矢" is marked used, the arrow is shown in the vase again
    /// and "st4_arrowstone_get" makes OnUseArrow return early from then on. Index 1 gives "碁石2" and
    /// hides bg_stone; index 2 gives "碁石3" and hides the mouse animation object.
    /// </summary>
    public void OnGetStone(int index)
    {
        if (index == 0)
        {
            GetItem.ItemUsed("矢");
        }
        string tag = "碁石" + (index + 1);
        GetItem.ItemGet("item_4_go", tag, true);
        GetUpScreen.Show(tag);
        if (index == 0)
        {
            leftvase_arrow.SetActive(true);
            Session.SetBool("st4_arrowstone_get", true);
            GetItem.ItemUsed("矢");
            GetUpScreen.RemoveUpObj("矢");
        }
        else if (index == 1)
            item.bg_stone.IsActive = false;
        else if (index == 2)
            mouse_anima.gameObject.SetActive(false);
    }

    /// <summary>
    /// For an empty cell, the lowest-numbered held stone is placed: holding "碁石2" and "碁石3" places
    /// "碁石2". If none is held, nothing happens. For a filled cell, the last placed stone goes back
    /// to the inventory and that cell is cleared, so the stone returned may not be the one shown
    /// there.
    /// </summary>
    public void OnSetStone(int index)
    {
        if (!stones[index].IsRender)
        {
            string tag = string.Empty;
            if (Session.GetBool("碁石1")) tag = "碁石1";
            else if (Session.GetBool("碁石2")) tag = "碁石2";
            else if (Session.GetBool("碁石3")) tag = "碁石3";
            if (!string.IsNullOrEmpty(tag))
            {
                setstones.Push(new ItemInfo("item_4_go", tag));
                stones[index].IsRender = true;
                GetItem.ItemUsed(tag);
                GetUpScreen.RemoveUpObj(tag);
                // The answer is checked only when the third stone is placed. A wrong layout stays
                // as it is until stones are taken back.
                if (setstones.Count == gostone_answer.Count)
                {
                    if (StoneCheck())
                    {
                        EventLock(true, true);
                        StartCoroutine(IGoBoardOpen());
                    }
                }
            }
        }
        else
        {
            if (setstones.Count > 0)
            {
                GetItem.ItemGet(setstones.Pop(), true);
                if(setstones.Count == 0)
                    setstones.Clear();
                stones[index].IsRender = false;
            }
        }
    }

    /// <summary>
    /// Collects the indices of rendered cells in ascending order, stopping at three, and compares
    /// them with gostone_answer: stones in cells 11, 12 and 13 give {11,12,13}, while stones in 3,
    /// 11 and 12 give {3,11,12}.
    /// </summary>
    private bool StoneCheck()
    {
        List<int> rendered = new List<int>();
        for (int i = 0; i < stones.Count; i++)
        {
            if (stones[i].IsRender)
                rendered.Add(i);
            if (rendered.Count == gostone_answer.Count)
                break;
        }
        return MyExtention.ListEqual(rendered, gostone_answer);
    }

    /// <summary>
    /// Turns IsColl off on every cell before revealing goboard_hole, then releases the lock taken
    /// in OnSetStone.
    /// </summary>
    private IEnumerator IGoBoardOpen()
    {
        for (int i = 0; i < stones.Count; i++)
            stones[i].IsColl = false;
        yield return CoroutineCommon.Wait(0.5f);
        goboard_hole.IsActive = true;
        yield return null;
        EventLock(false, true);
    }

    public void OnGetKey()
    {
        item.key.IsActive = false;
        GetItem.ItemGet("item_4_key", "鍵", true);
        GetUpScreen.Show("鍵");
    }

    public void OnUseKey()
    {
        // Without the "鍵" flag, the tap does nothing.
        if (!Session.GetBool("鍵")) return;
        GetItem.ItemUsed("鍵");
        GetUpScreen.RemoveUpObj("鍵");
        EventLock(true, true);
        StartCoroutine(IDoorLockAnimaStart());
    }

    private IEnumerator IDoorLockAnimaStart()
    {
        // Waits the full length of the "lock_open" sound and the stage text before playing
        // "lockopen"; DoorAnimaFinish with that tag clears door_lock and unlocks input.
        AudioObject audio = AudioController.Play("lock_open");
        yield return CoroutineCommon.Wait(audio.clipLength);
        yield return stagebehavior.IInputSerif();
        EventLock(true, true);
        door.Play("lockopen");
    }

    private IEnumerator IDoorLockAnimaFinish()
    {
        yield return null;
        EventLock(false, true);
    }

    public void OnDoor()
    {
        // While door_lock is active, the door only shows the "開かない" text.
        if (door_lock.IsActive)
        {
            TextWindowShow_Common("開かない");
            return;
        }
        AudioController.Play("door");
        EventLock(true, true);
        door.Play("open");
    }

    /// <summary>
    /// "lockopen" clears the lock and releases input; "open" starts the clear sequence, and other
    /// tags are ignored.
    /// </summary>
    public void DoorAnimaFinish(string finishtag)
    {
        if (finishtag == "lockopen")
        {
            door_lock.IsActive = false;
            StartCoroutine(IDoorLockAnimaFinish());
        }
        else if (finishtag == "open")
        {
            StartCoroutine(IClear());
        }
    }
}
