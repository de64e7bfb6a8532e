using UnityEngine;
using System;
using System.Collections;

namespace EscapeSystem
{
	/// <summary>
	/// Stage clear: saves the clear, runs the OnShow handlers one after another, then loads "Result".
	/// </summary>
	public class StageClear : MonoBehaviour
	{
		private float fadetime;
		private Action fadeend;

		public event Func<Action, IEnumerator> OnShow;

		/// <summary>
		/// FadeStart will cover the screen over time, then call onfadeend.
		/// </summary>
		public void FadeInit (float time, Action onfadeend)
		{
			fadetime = time;
			fadeend = onfadeend;
		}

		public void FadeStart ()
		{
			StartCoroutine (IFade ());
		}

		private IEnumerator IFade ()
		{
			yield return CameraFade.Start (CameraFade.Mode.In, fadetime);
			fadeend ();
		}

		public void EventStart ()
		{
			StartCoroutine (IEvent ());
		}

		private IEnumerator IEvent ()
		{
			SetData ();
			if (OnShow != null) {
				foreach (Func<Action, IEnumerator> show in OnShow.GetInvocationList ()) {
					bool isdone = false;
					yield return StartCoroutine (show (() => isdone = true));
					yield return new WaitWhile (() => !isdone);
				}
			}
			SceneMerge.LoadLevel ("Result");
		}

		/// <summary>
		/// Stage N cleared, stage N+1 released.
		/// </summary>
		public void SetData ()
		{
			int id = SceneMerge.GetActiveSceneID ();
			PlayerPrefs.SetInt (PublicMethod.StringBuild ("stage", id, "_clear"), 1);
			PlayerPrefs.SetInt (PublicMethod.StringBuild ("stage", id + 1, "_release"), 1);
			PlayerPrefs.Save ();
		}
	}
}
