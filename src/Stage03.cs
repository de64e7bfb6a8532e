/*
 * Runs the third stage. Both St03_Syouji and Stage03's own drag methods move a sprite with the tap
 * point, and Stage03 drives the rest of the flow. IInit grants three ningu up front, hooks the
 * clear screen and background events, and wires the password field from the "OtherUI" scene root.
 * The 忍者刀 cuts either the sliding door or the ivy through UseBlade. Once the clothes are taken,
 * OnEnemy opens the password field, and DoorPasswordCheck ends the stage on a match. Each event
 * locks input with EventLock and unlocks when its coroutine or animation-finish callback ends;
 * Session flags make the first-time dialogs play only once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EscapeSystem;

/// <summary>
/// Drags dragobj with the tap point while pressed: Down and Release bracket the drag, and Update
/// moves the object each frame.
/// </summary>
public class St03_Syouji : MonoBehaviour
{
    [SerializeField]
    private BgObjEvent dragobj;
    [SerializeField]
    private Collider2D dragrange;

    /// <summary>
    /// istap is true between Down and Release. offset keeps the grab point relative to the object,
    /// so the object doesn't jump to the tap point.
    /// </summary>
    bool istap;
    Vector3 offset;

    /*
     * down
     */
    public void Down()
    {
        // A repeated Down during a drag is ignored, so the offset from the first press is kept.
        if (istap) return;
        istap = true;
        // For example, with the object at (2,0) and the tap at (1,0), the offset is (1,0); moving
        // the tap to (3,0) puts the object at (4,0).
        offset = dragobj.Position - InputEventTrigger.BgTapPoint;
    }

    /*
     * release
     */
    public void Release()
    {
        istap = false;
    }

    void Update()
    {
        if (!istap) return;

        Vector3 pos = InputEventTrigger.BgTapPoint + offset;
        // Only x and y follow the tap; the object's own z is kept.
        pos.z = dragobj.Position.z;
        dragobj.Position = pos;

        // Half of the sprite's width and height, tested against the collider range's bounds.
        float width = dragobj.GetSpriteRenderer.bounds.size.x / 2.0f;
        float height = dragobj.GetSpriteRenderer.bounds.size.y / 2.0f;

        Vector3 min = dragrange.bounds.min;
        Vector3 max = dragrange.bounds.max;

        if (dragobj.Position.x - width >= min.x) pos.x = min.x + width;
        else if (dragobj.Position.x + width <= max.x) pos.x = max.x - width;

        if (dragobj.Position.y - height >= min.y) pos.y = min.y + height;
        else if (dragobj.Position.y + height <= max.y) pos.y = max.y - height;

        dragobj.Position = pos;

    }
}

/*
 * ステージ03
 */
public class Stage03 : BaseGameManager {

    [SerializeField]
    private Item item;

    /// <summary>
    /// wood plays "move" and shelf_ivy plays "slash"; WoodAnimaFinish and IvyAnimaFinish release
    /// the input lock at their ends.
    /// </summary>
    [SerializeField] //アニメーションレイヤー
    private Animator wood, shelf_ivy;
    /// <summary>
    /// Sliding door object, hidden once the sword cuts it.
    /// </summary>
    [SerializeField]
    private BgObjEvent syouji;

    /// <summary>
    /// Looked up in IInit; its end-edit event goes to DoorPasswordCheck.
    /// </summary>
    private UIInputUGUI input;
    private StageBehavior stagebehavior;

    /// <summary>
    /// The same drag state as St03_Syouji, driven by OnPrivateRoomDown and OnPrivateRoomRelease and
    /// moved from Update.
    /// </summary>
    bool istap;
    Vector3 pr_offset;
    [SerializeField]
    private BgObjEvent dragobj;
    [SerializeField]
    private Collider2D dragrange;

    [System.Serializable]
    public class Item
    {
        public BgObjEvent clothes, blade, bladegrip, upbg_grip;
    }

    /*
     * 初期化
     */

    protected override IEnumerator IInit()
    {
        // The base init must finish before the stage wiring below.
        yield return base.IInit(); //BaseGameManager共通の初期化呼び出し

        //背景変更
        BgMove("1Fの廊下", "1Fの廊下");

        GetToolBar.SetLocation();

        //ステージ動作変更コードのアクセス権取得
        stagebehavior = gameObject.GetComponentInChildren<StageBehavior>();
        stagebehavior.Init(this);

        if (fadetime > 0.0f && clearanima)
        {
            // With a positive fade time and the clear animation enabled, EventStart runs after the
            // fade; IClear chooses the same branch.
            GetClear.FadeInit(fadetime, GetClear.EventStart);
        }
        GetClear.OnShow += IClean;

        OnBgShowEvent += (string bgtag) => { OnBgShow(bgtag); };
        OnBgCloseEvent += (string bgtag) => { OnBgClose(bgtag); };

        // These three are held from the start, because this stage does not hand them out.
        Ningu.GetItems((int)UINingu.Index.口寄せ,
                        (int)UINingu.Index.木遁,
                        (int)UINingu.Index.手裏剣);

        // The handler is hooked and Init is called only if the field is found.
        input = SceneMerge.GetSceneRootObject<UIInputUGUI>("OtherUI");
        if (input != null)
        {
            input.OnEndEdit += DoorPasswordCheck;
            input.Init();
        }

    }

    /*
     * フェードイン終わり
     */

    protected override IEnumerator IFadeEnd()
    {
        // The toolbar stays locked until the opening text has been shown.
        EventLock(UI.ToolBarType.All, true); //フェード中にツールボックスへの操作を行わせない

        yield return base.IFadeEnd();

        //フェードイン終わった時のタイミングで会話イベント
        yield return CoroutineCommon.Wait(2.0f);
        yield return TextWindowEventShow(st_leveltag, "ステージ開始時");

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
        // The callback runs after cleanup and one frame; a null callback is skipped.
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

        EventLock(UI.ToolBarType.All, true);
        yield return TextWindowEventShow_Stage("見張りに正解を言う");
        // The lock is applied again after the text, so the toolbar stays locked into the clear
        // screen.
        EventLock(UI.ToolBarType.All, true);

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


    protected override void OnMenu()
    {
        // Hides the password field before the menu opens.
        input.IsActive = false;
        base.OnMenu();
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
        // Closing any close-up hides the password field.
        if (input.IsActive) input.IsActive = false;
    }


    /*
     * アイテムの台詞設定
     */
    void SetItemUpSerif()
    {
    }

    protected override void ItemUpEvent(string itemuptag)
    {
        // Showing an item close-up hides the password field as well.
        if (input.IsActive) input.IsActive = false;
    }

    protected override void MoveButtonSwitch()
    {
        stagebehavior.ArrowButtonCheck();
    }

    protected override void Update()
    {
        base.Update();

        // Nothing is dragged until initialisation has finished.
        if (!IsInit) return;

        PrivateRoomDragUpdate();
    }
    protected override void OnNinguPress(DragDropNingu item)
    {
        base.OnNinguPress(item);
    }

    protected override void OnNinguMove(GameObject hitobj, DragDropNingu item)
    {
        base.OnNinguMove(hitobj, item);
        // Scroll drags are handed to the stage behaviour before the sword check.
        stagebehavior.ScrollMove(hitobj, item);

        if (item.IsIndexCheck(UINingu.Index.忍者刀))
        {
            // The sword is usable only over the sliding door object or the ivy.
            item.IsUse = (hitobj.name == "up_common_c_sliding_door_02" || hitobj.name == "up_3_ivy");
        }
    }

    protected override void OnNinguRelease(GameObject hitobj, DragDropNingu item)
    {
        base.OnNinguRelease(hitobj, item);

        if (hitobj == null) return;

        stagebehavior.ScrollRelease(hitobj, item);

        // The sliding door leads to UseBlade(0) and the ivy to UseBlade(1); any other target has
        // no effect here.
        if (item.IsIndexCheck(UINingu.Index.忍者刀))
        {
            if (hitobj.name == "up_common_c_sliding_door_02")
            {
                hitobj.tag = UINingu.DefaultTag;
                UseBlade(0);
            }
            else if (hitobj.name == "up_3_ivy")
            {
                hitobj.tag = UINingu.DefaultTag;
                UseBlade(1);
            }
        }
    }

    public void OnWood()
    {
        // Input stays locked until WoodAnimaFinish.
        EventLock(true, true);
        wood.Play("move"); //アニメ開始
    }

    //アニメーション終わった時呼び出し
    public void WoodAnimaFinish()
    {
        StartCoroutine(IWoodAnimaFinish());
    }

    IEnumerator IWoodAnimaFinish()
    {
        yield return null;
        // Unlocks one frame after the animation ends.
        EventLock(false, true); //やっと操作ロック解除
    }

    public void OnGetBlade()
    {
        EventLock(true, true);

        // Hidden at once, so the sword can't be taken twice while IGetNingu runs.
        item.blade.IsActive = false;
        StartCoroutine(Ningu.IGetNingu(UINingu.Index.忍者刀, "忍者刀ゲット"));
    }

    public void OnGetBladeGrip()
    {
        // Input isn't locked here; the text window is shown without waiting.
        item.bladegrip.IsActive = false;
        GetItem.ItemGet("item_3_pipe_02", "忍者刀の柄");
        GetUpScreen.Show("忍者刀の柄");
        TextWindowShow_Stage("刀を分解する");
    }

    public void OnUseBladeGrip()
    {
        if (GetTextWindow.IsActive) GetTextWindow.OnClose_NoSound();

        // When the grip flag is set, the grip is shown and the dialog depends on st3_gripevent:
        // index 0 the first time and 1 after that. Without the flag, the private room close-up
        // opens instead.
        if (Session.GetBool("忍者刀の柄"))
        {
            item.upbg_grip.IsRender = true;
            EventLock(true, true);
            if (!Session.GetBool("st3_gripevent"))
            {
                Session.SetBool("st3_gripevent", true);
                StartCoroutine(ISetBladeGrip(0));
            }
            else StartCoroutine(ISetBladeGrip(1));
        }
        else stagebehavior.OnBgUpShow("1F廊下の個室アップ");
        
    }

    IEnumerator ISetBladeGrip(int index)
    {
        // Index 0 selects the first-time tag; any other index selects the repeat tag.
        string calltag = index == 0 ? "襖に筒_最初" : "襖に筒2回目以降";

        yield return TextWindowEventShow_Stage(calltag);
        EventLock(true, true);

        item.upbg_grip.IsRender = false;

        // The grip is consumed into the frame and hidden before unlocking.
        GetItem.ItemUsedToFrame(new string[] { "忍者刀の柄" });

        yield return null;
        EventLock(false, true);
    }

    public void UseBlade(int index)
    {
        EventLock(true, true);
        // Index 0 cuts the sliding door through ISyoujiEvent; any other index plays the ivy slash
        // animation, and IvyAnimaFinish unlocks.
        if (index == 0)
        {
            StartCoroutine(ISyoujiEvent());
        }
        else
        {
            AudioController.Play("slash");
            shelf_ivy.Play("slash"); //アニメ開始
        }
    }

    IEnumerator ISyoujiEvent()
    {
        AudioObject audio = AudioController.Play("slash");
        // The sliding door is hidden only after the whole slash clip has played.
        yield return CoroutineCommon.Wait(audio.clipLength);
        syouji.IsActive = false;

        yield return null;
        EventLock(false, true); //やっと操作ロック解除
    }

    public void IvyAnimaFinish()
    {
        StartCoroutine(IIvyAnimaFinish());
    }

    IEnumerator IIvyAnimaFinish()
    {
        yield return null;
        EventLock(false, true); //やっと操作ロック解除
    }

    public void OnGetClothes()
    {
        EventLock(true, true);
        StartCoroutine(IGetClothes());
    }

    IEnumerator IGetClothes()
    {
        yield return TextWindowEventShow_Stage("服ゲット");
        // The clothes disappear only after the dialog closes.
        item.clothes.IsActive = false;
        yield return null;
        EventLock(false, true); //やっと操作ロック解除
    }

    public void OnPrivateRoomDown()
    {
        if (istap) return;
        istap = true;
        // Works like St03_Syouji.Down, but stores the offset in pr_offset.
        pr_offset = dragobj.Position - InputEventTrigger.BgTapPoint;
    }

    public void OnPrivateRoomRelease()
    {
        istap = false;
    }

    /// <summary>
    /// Uses the same steps as St03_Syouji.Update; for example, an offset of (1,0) and a tap at
    /// (3,0) place the object at (4,0) before the range checks.
    /// </summary>
    public void PrivateRoomDragUpdate()
    {
        if (!istap) return;

        Vector3 pos = InputEventTrigger.BgTapPoint + pr_offset;
        pos.z = dragobj.Position.z;
        dragobj.Position = pos;

        float width = dragobj.GetSpriteRenderer.bounds.size.x / 2.0f;
        float height = dragobj.GetSpriteRenderer.bounds.size.y / 2.0f;

        Vector3 min = dragrange.bounds.min;
        Vector3 max = dragrange.bounds.max;

        if (dragobj.Position.x - width >= min.x) pos.x = min.x + width;
        else if (dragobj.Position.x + width <= max.x) pos.x = max.x - width;

        if (dragobj.Position.y - height >= min.y) pos.y = min.y + height;
        else if (dragobj.Position.y + height <= max.y) pos.y = max.y - height;

        dragobj.Position = pos;
    }

    IEnumerator IOnEnemy()
    {
        yield return TextWindowEventShow_Stage("見張り");
        EventLock(true, true);

        yield return null;
        EventLock(false, true);

        // The password field opens after the dialog and the unlock.
        input.IsActive = true;
    }

    IEnumerator INonGetClothsEvent()
    {
        // Shows the stairs close-up, then closes it between two dialogs, keeping input locked
        // until the end.
        stagebehavior.OnBgUpShow("1Fの階段");
        EventLock(true, true);

        yield return CoroutineCommon.Wait(0.2f);
        yield return TextWindowEventShow_Stage("服ゲットせず扉");

        AllBgUpClose();
        EventLock(true, true);

        yield return CoroutineCommon.Wait(0.5f);

        yield return TextWindowEventShow_Stage("服ゲットせず扉閉じる");
        EventLock(true, true);

        yield return null;
        EventLock(false, true);
    }

    public void OnEnemy()
    {
        if (GetTextWindow.IsActive) GetTextWindow.OnClose_NoSound();

        // The guard reacts only once the clothes object is inactive. The first time, it plays the
        // dialog and then opens the field; after that, it opens the field directly.
        if (!item.clothes.IsActive)
        {
            if (!Session.GetBool("st3_enemy"))
            {
                Session.SetBool("st3_enemy", true);
                EventLock(true, true);
                StartCoroutine(IOnEnemy());
            }
            else
            {
                input.IsActive = true;
            }
        }
    }

    public void OnStaris()
    {
        // While the clothes are still in the scene, the first tap plays the event and sets its
        // flag, and later taps only show text; once the clothes are taken, the stairs close-up
        // opens.
        if (item.clothes.IsActive)
        {
            if (!Session.GetBool("st3_nongetcloths"))
            {
                Session.SetBool("st3_nongetcloths", true);
                StartCoroutine(INonGetClothsEvent());
            }
            else
            {
                TextWindowShow_Stage("服ゲットせず扉2");
            }

        }
        else stagebehavior.OnBgUpShow("1Fの階段");
    }
    

    private void DoorPasswordCheck(string changed, string endedit)
    {
        // Only the end-edit string is compared. An exact match starts the clear; any other value,
        // empty included, plays the failure dialog and then unlocks.
        if(endedit == "かわせみ")
        {
            EventLock(true, true);
            StartCoroutine(IClear());
        }
        else
        {
            EventLock(true, true);
            StartCoroutine(IPasswordFaild());
        }
    }

    IEnumerator IPasswordFaild()
    {
        yield return TextWindowEventShow_Stage("見張りに間違いを言う");
        EventLock(true, true);

        yield return null;
        EventLock(false, true);
    }
}
