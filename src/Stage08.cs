/*
 * Runs one escape stage: setup after the base init, the scripted intro after the fade, and the
 * item puzzles that lead to the clear. Ninja-tool drags arrive through the OnNinguMove and
 * OnNinguRelease overrides, which pass them to StageBehavior and apply the 風遁 rule for the object
 * named "st8_door". The public handlers read Session booleans under item names such as "鉤爪" and
 * flags such as "st8_futon" and "st8_kite_get". Rope and hook make 鉤爪ロープ, which takes down the 天幕.
 * Rope and 木材 make 木枠, and 木枠 plus 天幕 make 凧. OnWindow clears the stage only while 凧 is held and
 * "st8_futon" is set.
 */
using System.Collections;
using System.Collections.Generic;
using System;

using UnityEngine;

using Malee;

using EscapeSystem;
using StageExtension;

public class Stage08 : BaseGameManager
{
    #region ItemClass

    [Serializable]
    public class Item
    {
        public BgObjEvent rope;
        [Reorderable]
        public BgObjEventList curtains;
        public BgObjEvent wood;
    }

    #endregion

    #region InspectorField

    [SerializeField]
    Item item;
    [SerializeField]
    RotationLock box_lock;
    [SerializeField]
    BgObjEvent box_open;
    #endregion
    #region Field
    /// <summary>
    /// These are the expected RotationLock values, and BoxLockCheck compares each reported set
    /// against them.
    /// </summary>
    List<int> boxlock_answer = new List<int> { 4, 6, 2, 5 };
    /// <summary>
    /// This is found among the children during IInit, and almost every gimmick method below calls
    /// it, so IInit must have run first.
    /// </summary>
    StageBehavior stagebehavior;
    #endregion

    #region Unity
    /// <summary>
    /// Runs after the base init finishes. It switches to the "隠し部屋" background, wires up
    /// StageBehavior and the clear and background events, grants the seven starting tools and
    /// subscribes to the box lock.
    /// </summary>
    protected override IEnumerator IInit()
    {
        yield return base.IInit();
        //背景切り替え
        BgMove("隠し部屋", "隠し部屋");
        //ツールバーの位置設定
        GetToolBar.SetLocation();

        //変数取り出し
        stagebehavior = gameObject.GetComponentInChildren<StageBehavior>();

        //引数初期化
        stagebehavior.Init(this);

        //背景の見え方遷移
        if (fadetime > 0 && clearanima)
        {
            // When a fade and a clear animation are both enabled, the fade is prepared here with
            // EventStart as its callback, and IClear later calls FadeStart.
            GetClear.FadeInit(fadetime, () => GetClear.EventStart());
        }

        //クリア後処理
        GetClear.OnShow += IClean;

        //背景変更開始・終了イベント
        OnBgShowEvent += (bgtag) => OnBgShow(bgtag);
        OnBgCloseEvent += (bgtag) => OnBgClose(bgtag);

        //あるアイテムのみ最初から取得状態にしておく
        Ningu.GetItems((int)UINingu.Index.口寄せ,
                        (int)UINingu.Index.木遁,
                        (int)UINingu.Index.手裏剣,
                        (int)UINingu.Index.忍者刀,
                        (int)UINingu.Index.火遁,
                        (int)UINingu.Index.風遁,
                        (int)UINingu.Index.水遁);

        //defaultギミックイベント用
        box_lock.OnCheck += BoxLockCheck;
    }

    /// <summary>
    /// 背景切り替え後判定
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator IFadeEnd()
    {
        //入力不能
        EventLock(UI.ToolBarType.All, true);

        // Input stays locked through the base fade, a 2 second wait and the opening text, and is
        // released only after one more frame.
        yield return base.IFadeEnd();

        yield return CoroutineCommon.Wait(2);

        //序文
        yield return TextWindowEventShow(st_leveltag, "ステージ開始時");

        yield return null;

        //入力可能
        EventLock(UI.ToolBarType.All, false);
    }

    /// <summary>
    /// シーンが切り替わる前の最終処理
    /// </summary>
    /// <returns></returns>
    IEnumerator IClean(Action action)
    {
        // Runs the base cleanup, waits one frame, and then calls the supplied continuation if one
        // was given.
        yield return base.IDustClean();

        yield return null;

        if (action != null)
        {
            action();
        }
    }

    /// <summary>
    /// ステージクリア時の処理
    /// </summary>
    /// <returns></returns>
    IEnumerator IClear()
    {
        // Input is locked before and again after the clear text. Then the banner is hidden, the
        // BGM is stopped, and the code starts either the prepared fade or the clear event
        // directly, matching the choice made in IInit.
        yield return CoroutineCommon.Wait(0.5f);

        //全背景削除
        AllBgUpClose();

        //忍具を使う事を禁止
        GetUpScreen.AllClose(false);

        //入力不可
        EventLock(UI.ToolBarType.All, true);

        //クリア用文章
        yield return TextWindowEventShow_Stage("クリア");

        //入力不可
        EventLock(UI.ToolBarType.All, true);

        //バナー広告非表示
        if (AdManager.Instance != null)
        {
            AdManager.Instance.BannerHide();
        }

        //サウンドを鳴らすのを防ぐ
        stagebehavior.BGMStop();

        yield return null;

        //クリアアニメーション処理 + 上層処理
        if (fadetime > 0 && clearanima)
        {
            GetClear.FadeStart();
        }
        else
        {
            GetClear.EventStart();
        }
    }

    /// <summary>
    /// 背景切り替え開始
    /// </summary>
    /// <param name="bgtag"></param>
    void OnBgShow(string bgtag)
    {
    }

    /// <summary>
    /// 背景切り替え終了
    /// </summary>
    /// <param name="bgtag"></param>
    void OnBgClose(string bgtag)
    {
    }

    /// <summary>
    /// アイテムから話す内容
    /// </summary>
    void SetItemUpSerif()
    {
    }
    #endregion

    #region ButtonEvent
    /// <summary>
    /// 移動ボタンへの処理
    /// </summary>
    protected override void MoveButtonSwitch()
    {
        //矢印ボタンの表示確認
        stagebehavior.ArrowButtonCheck();
    }
    #endregion

    #region Ningu

    protected override void OnNinguPress(DragDropNingu item)
    {
        base.OnNinguPress(item);
    }

    protected override void OnNinguMove(GameObject hitobj, DragDropNingu item)
    {
        base.OnNinguMove(hitobj, item);


        // Every move goes to StageBehavior first, and the 風遁 rule below comes after it.
        stagebehavior.ScrollMove(hitobj, item);


        // For 風遁, IsUse is true only over "st8_door" and only before "st8_futon" is set. Any other
        // target, or a second use, greys the tool out, and UINingu then ignores the release.
        if (item.IsIndexCheck(UINingu.Index.風遁))
        {
            //ドア
            item.IsUse = (hitobj.name == "st8_door" && !Session.GetBool("st8_futon"));
        }
    }

    protected override void OnNinguRelease(GameObject hitobj, DragDropNingu item)
    {
        base.OnNinguRelease(hitobj, item);

        stagebehavior.ScrollRelease(hitobj, item);

        if (item.IsIndexCheck(UINingu.Index.風遁))
        {
            //ドア
            if (hitobj.name == "st8_door")
            {
                // IUseFuton sets "st8_futon", which the move check above then uses to grey out
                // later door drags.
                StartCoroutine(IUseFuton());
            }
        }
    }
    #endregion

    #region SceneLogic
    IEnumerator IUseFuton()
    {
        AudioController.Play("wind");

        // IBoxOpen and IGetNingu follow the same pattern: lock, lock again after the text, wait
        // one frame, then unlock.
        EventLock(true, true);

        // The flag is set before the text plays, so OnWindow and later door drags already see it.
        Session.SetBool("st8_futon", true);

        yield return CoroutineCommon.Wait(0.5f);

        yield return TextWindowEventShow_Stage("風が吹く");

        EventLock(true, true);

        yield return null;

        EventLock(false, true);
    }
    public void OnGetRope()
    {
        //所持だけしていて、見えなくする
        item.rope.IsActive = false;

        // One pickup registers two rope tags, so one piece can be combined with the hook and the
        // other with the wood.
        GetItem.ItemGet("item_8_rope", "ロープ0", true);
        GetItem.ItemGet("item_8_rope", "ロープ1", true);

        GetUpScreen.Show(false, "ロープ");
    }

    void BoxLockCheck(List<int> values)
    {
        // A matching combination turns off IsAnswer and locks input before the box-opening
        // sequence starts. Any other list is ignored, and the lock stays live.
        if (MyExtention.ListEqual(values, boxlock_answer))
        {
            //ギミック解除
            box_lock.IsAnswer = false;

            EventLock(true, true);

            StartCoroutine(IBoxOpen());
        }
    }
    IEnumerator IBoxOpen()
    {
        yield return CoroutineCommon.Wait(0.5f);

        // StageBehavior's input text plays before the close-up is closed and the box opens.
        yield return stagebehavior.IInputSerif();

        EventLock(true, true);

        yield return CoroutineCommon.Wait(0.5f);

        OnBgUpClose();

        EventLock(true, true);

        yield return CoroutineCommon.Wait(0.5f);

        //開く音
        AudioController.Play("shelf_box_open");

        //中身を読み込み
        box_open.IsRender = true;
        // The opened box is rendered with IsColl cleared before the 鉤爪 item is granted.
        box_open.IsColl = false;

        yield return CoroutineCommon.Wait(0.5f);

        //アイテム獲得
        GetItem.ItemGet("item_8_hook", "鉤爪", true);
        GetUpScreen.Show("鉤爪");

        EventLock(true, true);

        yield return null;

        EventLock(false, true);
    }

    public void OnHookRopeConect()
    {
        // Either order counts: holding 鉤爪 while ロープ0 is the current up-screen tag, or holding ロープ0
        // while 鉤爪 is shown. ロープ0 is tried first, so only one rope piece is consumed and the other
        // remains for OnRopeWoodConect.
        bool hook_rope0 = (Session.GetBool("鉤爪") && GetUpScreen.GetUpObjTag == "ロープ0");
        bool rope0_hook = (Session.GetBool("ロープ0") && GetUpScreen.GetUpObjTag == "鉤爪");

        bool hook_rope1 = (Session.GetBool("鉤爪") && GetUpScreen.GetUpObjTag == "ロープ1");
        bool rope1_hook = (Session.GetBool("ロープ1") && GetUpScreen.GetUpObjTag == "鉤爪");

        if (hook_rope0 || rope0_hook)
        {
            //ロープと鉤爪を消す
            GetItem.ItemUsed("鉤爪", "ロープ0");

            //鉤付きロープを付ける
            GetItem.ItemGet("item_8_rope_hook", "鉤爪ロープ", true);
            GetUpScreen.Show("鉤爪ロープ");

            //表示を消す
            GetUpScreen.RemoveUpObj("鉤爪", "ロープ0");

            TextWindowShow_Stage("かぎ爪に紐");
        }
        else if (hook_rope1 || rope1_hook)
        {
            //ロープと鉤爪を消す
            GetItem.ItemUsed("鉤爪", "ロープ1");

            //鉤付きロープを付ける
            GetItem.ItemGet("item_8_rope_hook", "鉤爪ロープ", true);
            GetUpScreen.Show("鉤爪ロープ");

            //表示を消す
            GetUpScreen.RemoveUpObj("鉤爪", "ロープ1");

            TextWindowShow_Stage("かぎ爪に紐");
        }
    }

    public void OnUseHookRope()
    {
        //ギミック
        if (Session.GetBool("鉤爪ロープ"))
        {
            //汚れている天井を見せる
            stagebehavior.OnBgUpShow("2F廊下の天井");
        }
        else
        {
            TextWindowShow_Stage("天幕");
        }
    }

    public void OnGetCurtain()
    {
        OnBgUpClose();

        // Every curtain in the inspector list is hidden, and an empty list goes straight to the
        // item swap.
        for(int index = 0;index < item.curtains.Count; index++)
        {
            //非表示にして、アイテムだけもっている状態
            item.curtains[index].IsActive = false;
        }

        //カーテンを外す
        GetItem.ItemUsed("鉤爪ロープ");
        //アイテムを獲得
        GetItem.ItemGet("item_8_curtain", "天幕", true);
        GetUpScreen.Show("天幕");

        //表示を消す
        GetUpScreen.RemoveUpObj("鉤爪ロープ");

        TextWindowShow_Stage("幕を取る");
    }

    IEnumerator IGetCurtain()
    {
        yield return null;
    }

    public void OnGetWood()
    {
        //所持だけしていて、見えなくする
        item.wood.IsActive = false;

        //アイテムを獲得
        GetItem.ItemGet("item_8_wood", "木材", true);
        GetUpScreen.Show("木材");
    }

    public void OnRopeWoodConect()
    {
        // This uses the same two-way rule as OnHookRopeConect and again tries ロープ0 first, so
        // whichever rope piece is left after the hook combination is the one matched.
        bool wood_rope0 = (Session.GetBool("木材") && GetUpScreen.GetUpObjTag == "ロープ0");
        bool rope0_wood = (Session.GetBool("ロープ0") && GetUpScreen.GetUpObjTag == "木材");

        bool wood_rope1 = (Session.GetBool("木材") && GetUpScreen.GetUpObjTag == "ロープ1");
        bool rope1_wood = (Session.GetBool("ロープ1") && GetUpScreen.GetUpObjTag == "木材");

        if (wood_rope0 || rope0_wood)
        {
            //ロープと木材を消す
            GetItem.ItemUsed("木材", "ロープ0");

            //木枠を付ける
            GetItem.ItemGet("item_8_wood_rope", "木枠", true);
            GetUpScreen.Show("木枠");

            //表示を消す
            GetUpScreen.RemoveUpObj("木材", "ロープ0");

            TextWindowShow_Stage("木と紐を合わせる");
        }
        else if (wood_rope1 || rope1_wood)
        {
            //ロープと木材を消す
            GetItem.ItemUsed("木材", "ロープ1");

            //木枠を付ける
            GetItem.ItemGet("item_8_wood_rope", "木枠", true);
            GetUpScreen.Show("木枠");

            //表示を消す
            GetUpScreen.RemoveUpObj("木材", "ロープ1");

            TextWindowShow_Stage("木と紐を合わせる");
        }
    }

    public void OnWoodframeCurtainConect()
    {
        // Setting "st8_kite_get" records that the kite was built, and OnWindow uses that flag to
        // choose its text when 凧 is not held.
        bool frame_curtain = (Session.GetBool("木枠") && GetUpScreen.GetUpObjTag == "天幕");
        bool curtain_frame = (Session.GetBool("天幕") && GetUpScreen.GetUpObjTag == "木枠");

        if (frame_curtain || curtain_frame)
        {
            //検索用
            Session.SetBool("st8_kite_get", true);

            //木枠と天幕を消す
            GetItem.ItemUsed("木枠", "天幕");

            //凧を付ける
            GetItem.ItemGet("item_8_kite", "凧", true);
            GetUpScreen.Show("凧");

            //表示を消す
            GetUpScreen.RemoveUpObj("木枠", "天幕");

            TextWindowShow_Stage("凧を組み立てる");
        }
    }

    public void OnWindow()
    {
        // With 凧 held and "st8_futon" set, the clear data is saved and "Result" loads. With 凧 but
        // no "st8_futon", the text is "飛べない". Without 凧, a kite never built gives "凧で脱出", and a
        // kite already built gives "飛べない" until "st8_futon" is set and "凧で脱出" after.
        if (Session.GetBool("凧"))
        {
            //風娘が取れるか

            if (!Session.GetBool("st8_futon"))
            {
                //凧飛べない
                TextWindowShow_Stage("飛べない");
            }
            else
            {
                //ステージ クリア

                //バナー広告非表示
                if (AdManager.Instance != null)
                {
                    AdManager.Instance.BannerHide();
                }

                //取得音がならなくなる
                EventLock(UI.ToolBarType.All, true);

                //クリア情報保存処理
                GetClear.SetData();

                // Input stays locked from here, since no unlock follows the scene load.
                SceneMerge.LoadLevel("Result");
            }
        }
        else
        {
            if (!Session.GetBool("st8_kite_get"))
            {
                //凧はまだどこかにあると思う
                TextWindowShow_Stage("凧で脱出");
            }
            else if (!Session.GetBool("st8_futon"))
            {
                TextWindowShow_Stage("飛べない");
            }
            else
            {
                TextWindowShow_Stage("凧で脱出");
            }
            
        }
        
    }
    #endregion
}
