// Stand-in for NGUI (third-party UI asset): the widgets, grid, tween and drag-drop item the scripts use,
// holding their state and doing their layout and motion; nothing is drawn. UIEventTrigger takes the
// click a host hands it (in NGUI, UICamera sends OnClick to the collider under the finger) and sends
// its message to the target.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1f;
	public Color color = Color.white;
}

public class UI2DSprite : UIWidget
{
	public GameObject cachedGameObject { get { return gameObject; } }
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
	public int spacingX, spacingY;
	public float floatSpacingX, floatSpacingY;
}

/// <summary>Lays its active children out in a row or a column of fixed cell size.</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 1f;
	public float cellHeight = 1f;
	public bool repositionNow;

	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform) {
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(i * cellWidth, 0f, 0f) : new Vector3(0f, -i * cellHeight, 0f);
			i++;
		}
	}

	public void AddChild(Transform trans)
	{
		trans.parent = transform;
		Reposition();
	}

	void Update()
	{
		if (repositionNow) {
			repositionNow = false;
			Reposition();
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	/// <summary>Scroll bars are not drawn here, so there is nothing to move.</summary>
	public void UpdatePosition() { }
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;
	void OnClick() { (target != null ? target : gameObject).SendMessage(functionName); }
}

/// <summary>An item dragged by the finger: OnDragStart, OnDrag and OnDragEnd are the input; a drag that
/// never started neither moves nor drops.</summary>
public class UIDragDropItem : MonoBehaviour
{
	protected Transform mTrans;
	bool dragging;

	protected virtual void Awake() { mTrans = transform; }

	protected virtual void OnDragDropStart() { dragging = true; }
	protected virtual void OnDragDropMove(Vector2 delta) { mTrans.localPosition += (Vector3)delta; }
	/// <summary>Back in the grid it came from, laid out on the next frame.</summary>
	protected virtual void OnDragDropRelease(GameObject surface)
	{
		dragging = false;
		UIGrid grid = GetComponentInParent<UIGrid>();
		if (grid != null) grid.repositionNow = true;
	}

	public void OnDragStart() { OnDragDropStart(); }
	public void OnDrag(Vector2 delta) { if (dragging) OnDragDropMove(delta); }
	public void OnDragEnd(GameObject surface) { if (dragging) OnDragDropRelease(surface); }
}

/// <summary>Moves its transform from `from` to `to` over `duration` while enabled.</summary>
public class TweenPosition : MonoBehaviour
{
	public Vector3 from, to;
	public float duration = 1f;
	float factor;
	float direction = 1f;

	public Transform cachedTransform { get { return transform; } }

	public void Play(bool forward)
	{
		direction = forward ? 1f : -1f;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		factor = direction > 0f ? 0f : 1f;
		cachedTransform.localPosition = Vector3.Lerp(from, to, factor);
	}

	void Update()
	{
		factor = Mathf.Clamp01(factor + direction * Time.deltaTime / duration);
		cachedTransform.localPosition = Vector3.Lerp(from, to, factor);
		if (factor == (direction > 0f ? 1f : 0f)) enabled = false;
	}
}

public static class NGUITools
{
	/// <summary>A copy of prefab under parent.</summary>
	public static GameObject AddChild(this GameObject parent, GameObject prefab)
	{
		return Object.Instantiate(prefab, parent.transform);
	}
}
