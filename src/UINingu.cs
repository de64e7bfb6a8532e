/*
 * Manages the ninja-tool scroll. A UIWidget's alpha serves as the scroll's visibility, an Animator
 * opens and closes it, and DragDropNingu icons sit in a list ordered by the Index enum. Icons
 * report press, move and release here. Moves and releases are hit-tested by mapping the icon from
 * UI-camera viewport space into background-camera world space and querying Physics2D, and the
 * results are raised again as events for the stage. Init must run before any drag, because it
 * supplies the manager and the background camera.
 */
using System;
using System.Collections;

using UnityEngine;

using Malee;

public class UINingu : MonoBehaviour, UI.IUIObject
{
    #region ItemClass

    [Serializable]
    public class DragDropNinguList : ReorderableArray<DragDropNingu>
    {

    }

    #endregion

    #region コマンドイベントEnum

    /// <summary>
    /// The values 0 to 6 in this order are used as positions in items, so the inspector list must
    /// follow the same order; for example, 風遁 is 3.
    /// </summary>
    public enum Index
    {
        口寄せ,
        木遁,
        火遁,
        風遁,
        水遁,
        手裏剣,
        忍者刀
    }

    #endregion

    #region イベント

    public delegate void ItemEvent(GameObject hitobj, DragDropNingu item);

    public event Action<DragDropNingu> OnPress;

    public event ItemEvent OnDragDropMove;

    public event ItemEvent OnDragDropRelease;

    #endregion

    #region プロパティ

    //アクティブ
    public bool IsActive
    {
        get
        {
            // Visible means an alpha of at least 1. Setting writes exactly 1 or 0, so no partial
            // state is produced.
            return (body.alpha >= 1);
        }
        set
        {
            body.alpha = (value ? 1 : 0);
        }
    }

    public bool this[int index]
    {
        get
        {
            var ans = false;
            // An index at or past the item count reads as false and is ignored on set, though a
            // set still refreshes the scroll view.
            if (items.Count > index)
            {
                ans = items[index].IsActive;
            }
            return ans;
        }
        set
        {
            if (items.Count > index)
            {
                items[index].IsActive = value;
            }
            ScrollUpdate();
        }
    }

    //開いているか
    public bool IsOpen { get; set; }

    //スクロール再生中か
    public bool IsPlaying { get; private set; }

    //入力不可状態
    public bool IsLock { get; set; }

    #endregion

    #region デフォルト用
    public const string DefaultTag = "Untagged";
    #endregion

    #region InspectorField
    [SerializeField]
    UIWidget body;
    [SerializeField]
    Animator scroll_anima;
    [SerializeField]
    UIScrollView scroll;
    [SerializeField]
    UIGrid grid;
    [SerializeField]
    [Reorderable]
    DragDropNinguList items;

    [SerializeField]
    Camera uicamera;
    #endregion
    #region Field
    Camera bgcamera;
    BaseGameManager manager;
    #endregion

    #region メソッド
    public void Init(BaseGameManager _manager)
    {
        //スクロールをしまった状態に
        IsOpen = false;

        manager = _manager;

        // This is cached for IsItemHit, which needs the background camera to map an icon into
        // game-world coordinates.
        bgcamera = manager.GetCameraCon.GetBgCamera.GetCamera;

        //アイテム獲得イベントのみ、全体背景では無効にする
        if (SceneMerge.GetActiveSceneID() == 1)
        {
            // When the scene ID is 1, the whole scroll starts transparent until IGetNingu makes it
            // visible again.
            IsActive = false;
        }
    }


    /// <summary>
    /// スクロールの開け閉め
    /// </summary>
    public void OnScroll()
    {
        if (IsPlaying || IsLock)
        {
            return;
        }

        ScrollSwitch();
    }
    /// <summary>
    /// スクロールの開け閉めの処理
    /// </summary>
    public void ScrollSwitch()
    {
        IsPlaying = true;

        // The state is chosen before IsOpen flips, so an open scroll plays "close" and a closed
        // one plays "open". IsPlaying stays true until OpenFinish or CloseFinish clears it, and
        // OnScroll ignores input until then.
        string anima_state = (IsOpen ? "close" : "open");

        IsOpen = !IsOpen;

        // A running "scroll" sound is stopped before it is played, so a quick toggle restarts it.
        if (AudioController.IsPlaying("scroll"))
        {
            AudioController.Stop("scroll");
        }

        AudioController.Play("scroll");

        scroll_anima.Play(anima_state);
    }

    /// <summary>
    /// スクロールビューの情報を更新する
    /// リポジションだと、アイテム追加後にスクロールバーがおかしくなるバグが残ってしまう
    /// </summary>
    void ScrollUpdate()
    {
        scroll.UpdatePosition();
        grid.Reposition();
    }

    void OpenFinish()
    {
        IsPlaying = false;
        ScrollUpdate();
    }

    void CloseFinish()
    {
        IsPlaying = false;
    }
    #endregion

    #region コルーチン
    /// <summary>
    /// 不定期で取得できるアイテム用
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public IEnumerator IGetNingu(Index index, string calltag)
    {
        manager.EventLock(true, true);

        if (!string.IsNullOrEmpty(calltag))
        {
            yield return manager.TextWindowEventShow_Stage(calltag);
        }
        else
        {
            yield return CoroutineCommon.Wait(0.5f);
        }

        manager.EventLock(true, true);
        //朝の庭だけは表示しておく 1F・2F・3F・隠し部屋は非表示にしておく
        if (SceneMerge.GetActiveSceneID() == 1)
        {
            IsActive = true;
        }

        yield return CoroutineCommon.Wait(0.5f);
        //文言 WWWWW(忍具)の入手
        //表示名
        string upname = String.Empty;

        // Each of the seven Index members maps to its own display name with the suffix "(忍具)".
        if (index == Index.口寄せ)
        {
            upname = "口寄せ(忍具)";
        }
        else if (index == Index.忍者刀)
        {
            upname = "忍者刀(忍具)";
        }
        else if (index == Index.手裏剣)
        {
            upname = "手裏剣(忍具)";
        }
        else if (index == Index.木遁)
        {
            upname = "木遁(忍具)";
        }
        else if (index == Index.水遁)
        {
            upname = "水遁(忍具)";
        }
        else if (index == Index.火遁)
        {
            upname = "火遁(忍具)";
        }
        else if (index == Index.風遁)
        {
            upname = "風遁(忍具)";
        }

        //表示
        manager.GetUpScreen.Show(false, upname);

        manager.EventLock(true, true);

        //Index.であったため、要素目が異なっていた
        items[(int)index].IsActive = true;

        //スクロールを表示していなかったら
        if (!IsOpen)
        {
            // Opening the scroll sets IsPlaying, and the wait below lasts until OpenFinish clears
            // it.
            ScrollSwitch();

            //開き終わるまで待つ
            yield return new WaitWhile(() => IsPlaying);
        }

        grid.Reposition();

        yield return null;

        manager.EventLock(false, true);
    }
    #endregion

    #region その他メソッド
    //アイテムがバーに当たっているかどうか

    Collider2D IsItemHit(DragDropNingu item)
    {
        //忍具のあるポジション
        Vector3 point = uicamera.WorldToViewportPoint(item.transform.position);
        //忍具があるポジションに相当するゲーム側の位置を」指定
        point = bgcamera.ViewportToWorldPoint(point);

        point.z = 0;

        // Returns one collider that overlaps the mapped point, or null when nothing is there.
        return Physics2D.OverlapPoint(point);
    }
    /// <summary>
    /// 初期所持アイテム取得用
    /// </summary>
    /// <param name="indexs"></param>
    public void GetItems(params int[] indexs)
    {
        for (int i = 0; i < indexs.Length; i++)
        {
            // Entries are raw list positions, normally Index values cast to int; a value outside
            // the list throws.
            items[indexs[i]].IsActive = true;
        }
        grid.Reposition();
    }
    #endregion 

    #region イベント
    void OnEvent(ItemEvent onevent, GameObject hitobj, DragDropNingu item)
    {
        if (onevent != null)
        {
            onevent(hitobj, item);
        }
    }
    #endregion

    #region DragDropスクリプトからの呼び出し

    //アイテム押した
    public void OnItemPress(DragDropNingu item)
    {
        if (OnPress != null)
        {
            OnPress(item);
        }
    }
    //押しながら移動
    public void OnItemDragDropMove(DragDropNingu item)
    {
        // A move over nothing, or over a collider not tagged "ningu", marks the item unusable. A
        // tagged hit forwards the event and leaves IsUse alone, so the stage handler decides.
        Collider2D hit = IsItemHit(item);

        if (hit)
        {
            GameObject hitobj = hit.gameObject;
            //setactiveしていればOn
            if (hitobj != null && hitobj.tag == "ningu")
            {
                OnEvent(OnDragDropMove, hitobj, item);

                return;
            }
        }
        //無効 あたってないバグチェック用
        item.IsUse = false;
    }

    //離した
    public void OnItemDragDropRelease(GameObject surface, DragDropNingu item)
    {
        // An item marked unusable during the move stops here, which skips both the stage event and
        // the scroll refresh; DragDropNingu resets IsUse afterwards.
        if (!item.IsUse)
        {
            return;
        }

        Collider2D hit = IsItemHit(item);

        if (hit)
        {
            GameObject hitobj = hit.gameObject;
            if (item.IsUse)
            {
                OnEvent(OnDragDropRelease, hitobj, item);
            }
        }

        // The scroll is refreshed after every usable drop, including one that hit nothing.
        ScrollUpdate();
    }
    #endregion
}
