/*
 * Fades the alpha of a list of sprite renderers from _from to _to over interval seconds of real
 * time, optionally after a delay, then raises OnFinish. Update drives everything: it stamps the
 * delay end on the first frame and the start time on the first frame after the delay, then lerps
 * each frame by elapsed/interval. Play re-enables the component, and ResetParam clears both stamps
 * so the next run waits and fades again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

[ExecuteInEditMode]
public class SpriteGroupTweenAlpha : MonoBehaviour
{
	[SerializeField, MyRange(0, 1f)]
	private float _from;
	[SerializeField, MyRange(0, 1f)]
	private float _to;
	public float delay;
	public float interval = 1f;
	[SerializeField]
	private List<SpriteRenderer> tween_groups = new List<SpriteRenderer>();
	[SerializeField]
	private Collider2D coll;

	public UnityEvent OnFinish;

	private float starttime;
	private float delaytime;
	private bool isdelay;
	private bool isstarted;

	public bool IsActive {
		get {
			return gameObject.activeSelf;
		}
		set {
			gameObject.SetActive (value);
		}
	}

	public bool IsColl {
		get {
			return coll.enabled;
		}
		set {
			coll.enabled = value;
		}
	}

	public bool IsPlaying {
		get {
			return this.enabled;
		}
		private set {
			this.enabled = value;
		}
	}

	public bool IsFinished {
		get;
		private set;
	}

	private void Update()
	{
		if (delay > 0f) {
			if (!isdelay) {
				isdelay = true;
				delaytime = Time.realtimeSinceStartup + delay;
			}
			// delaytime already includes delay, so the fade starts once it has passed.
			float diff = Time.realtimeSinceStartup - delaytime;
			
			if (diff <= 0f) {
				return;
			}
		}

		StartTimeInit ();
		float treal = Time.realtimeSinceStartup - starttime;
		
		// Example: with interval 1, 0.25 s after the start the alpha is a quarter of the way from
		// _from to _to.
		if (treal < interval) {
			SpriteColorTween(treal);
		}
		else {
			if (!IsFinished) {
				IsFinished = true;
				SetSpriteGroupColor (_to);
				OnFinish.Invoke();
			}
			// Disabling the component stops Update. IsFinished stays true until StartTimeInit runs
			// again, so OnFinish fires once per run.
			IsPlaying = false;
		}
	}

	private void StartTimeInit()
	{
		if (!isstarted) {
			IsFinished = false;
			isstarted = true;
			starttime = Time.realtimeSinceStartup;
		}
	}

	public void Play()
	{
		IsPlaying = true;
	}

	private void SpriteColorTween(float diff)
	{
		float grad = Mathf.Lerp (_from, _to, diff / interval);
		SetSpriteGroupColor (grad);
	}

	private void SetSpriteGroupColor(float alpha)
	{
		for (int i = 0; i < tween_groups.Count; i++) {
			tween_groups[i].SetColor (alpha);
		}
	}

	/// <summary>
	/// The next Play waits the delay and fades from the start again.
	/// </summary>
	public void ResetParam()
	{
		isdelay = false;
		isstarted = false;
	}
}
