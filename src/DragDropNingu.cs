/*
 * Makes one ninja-tool icon in the scroll draggable, and forwards each click, drag move and
 * release to the UINingu set in the inspector. That manager hit-tests the icon against the
 * background and raises the stage events. While dragging, the static sprite is hidden, move_sprite
 * is shown and the icon is scaled to 2x. On release the scale and sprites are restored, the
 * manager handles the drop, and IsUse is then reset to true. IsUse drives the grey tint and the
 * notuse marker, so the manager can flag a bad target in the middle of a drag.
 */
using UnityEngine;

/// <summary>
/// UINingu用ドラッグ＆ドロップスクリプト
/// </summary>
public class DragDropNingu : UIDragDropItem
{

    /// <summary>
    /// 忍具が出ているかどうかを判定
    /// </summary>
    public bool IsActive
    {
        get
        {
            if (self != null)
            {
                return self.cachedGameObject.activeSelf;
            }
            return false;
        }
        set
        {
            if (self != null)
            {
                self.SetActive(value);
            }
        }
    }

    #region 使用可、不可

    bool isuse = true;
    /// <summary>
    /// アイテムが使えるかどうか
    /// このクラスは前フレームの矩形がずれたりやバグったりしているのでないと困る
    /// </summary>
    public bool IsUse
    {
        get
        {
            return isuse;
        }
        set
        {
            // An unchanged value returns early, so repeated sets during a drag leave the colours
            // untouched.
            if (isuse == value)
            {
                return;
            }

            isuse = value;

            if (notuse != null)
            {
                notuse.enabled = !isuse;
            }
            if (move_sprite != null)
            {
                // Unusable shows Color.gray; usable restores init_color, the tint set in the
                // inspector.
                move_sprite.color = (!isuse ? Color.gray : init_color);
            }
        }
    }

    #endregion

    /// <summary>
    /// self.transformのアクセス高速化用
    /// なのかもしれない
    /// </summary>
    public Vector3 LocalScale
    {
        get { return mTrans.localScale; }
        set { mTrans.localScale = value; }
    }

    #region InspectorField

    [SerializeField]
    UINingu manager;

    [SerializeField]
    UI2DSprite self;
    [SerializeField]
    Sprite init_sprite;
    [SerializeField]
    Color init_color;

    /// <summary>
    /// 移動時に表示する
    /// </summary>
    [SerializeField]
    UI2DSprite move_sprite;

    /// <summary>
    /// 矩形が重複すると標識。ラベル。アイテム取得時に赤色表示
    /// </summary>
    [SerializeField]
    UI2DSprite notuse;

    [SerializeField]
    int index;

    public int Index
    {
        get { return index; }
    }

    public bool IsIndexCheck(UINingu.Index value)
    {
        return (index == (int)value);
    }
    #endregion

    #region UIのメソッドをオーバーライド

    void OnItemClick()
    {
        if (manager.IsLock)
        {
            return;
        }

        manager.OnItemPress(this);
    }

    protected override void OnDragDropStart()
    {
        if (manager.IsLock)
        {
            return;
        }

        move_sprite.enabled = true;
        self.enabled = false;
        base.OnDragDropStart();
    }

    protected override void OnDragDropMove(Vector2 delta)
    {
        // The scale is reapplied on every move callback, and release puts it back to one.
        LocalScale = Vector3.one * 2;
        base.OnDragDropMove(delta);

        manager.OnItemDragDropMove(this);
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        LocalScale = Vector3.one;
        move_sprite.enabled = false;
        self.enabled = true;

        base.OnDragDropRelease(surface);

        manager.OnItemDragDropRelease(surface, this);

        // This is reset only after the manager has read IsUse, so the next drag starts usable
        // whatever this drop decided.
        IsUse = true;
    }
    #endregion
}
