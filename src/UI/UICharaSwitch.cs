/*
 * CharaSwitch holds a static toggle that is loaded from PlayerPrefs before the first scene loads
 * and saved on each Change. The button mirrors the toggle with a slide tween. When the toggle is
 * off, Init swaps the tween's ends and snaps to the original end without playing. Each tap plays
 * the tween in the flipped direction, calls Change, then raises buttonevent.
 */
using UnityEngine;

namespace UI
{
	public class CharaSwitch
	{
		[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
		static void Init()
		{
			IsChara = PlayerPrefs.GetInt ("ischara", 0) == 1;
		}

		public static bool IsChara
		{
			get;
			private set;
		}

		public static void Change()
		{
			IsChara = !IsChara;
			PlayerPrefs.SetInt ("ischara", IsChara ? 1 : 0);
		}
	}

	public class UICharaSwitchButton : MonoBehaviour, IUIObject
	{
		[SerializeField]
		private TweenPosition sliderbutton;

		private bool isswitch;

		public event System.Action buttonevent;

		private BaseGameManager manager;

		private Vector3 from_point;
		private Vector3 to_point;
		private float duration;

		public void Init(BaseGameManager _manager)
		{
			manager = _manager;
			from_point = sliderbutton.from;
			to_point = sliderbutton.to;
			duration = sliderbutton.duration;
			if (!CharaSwitch.IsChara) {
				sliderbutton.ResetToBeginning ();
				sliderbutton.from = to_point;
				sliderbutton.to = from_point;
				sliderbutton.duration = duration;
				sliderbutton.enabled = false;
				sliderbutton.cachedTransform.localPosition = to_point;
			}
		}

		public void OnHintSlider()
		{
			isswitch = !isswitch;
			sliderbutton.Play (isswitch);
			CharaSwitch.Change ();
			if (buttonevent != null) {
				buttonevent ();
			}
		}

		public void SliderTweenFinish ()
		{

		}
	}
}
