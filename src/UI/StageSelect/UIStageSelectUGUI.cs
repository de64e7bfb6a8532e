/*
 * Follows the same flow as UIStageSelect, but with prebuilt buttons. Init reads each stage's
 * release and clear flags and subscribes OnStage. OnStage ignores taps while a fade runs, after an
 * earlier tap, or on locked stages. OnStage and OnHome both clear AdInterstitial.IsExclusion
 * before leaving.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AdExtension;

namespace UI.StageSelect
{
	public class UIStageSelectUGUI : MonoBehaviour
	{
		private bool istap;

		[SerializeField, Malee.Reorderable]
		private UIStageLevelUGUIList buttons;

		private void Awake()
		{
			if (!PlayerPrefs.HasKey ("stage1_release")) {
				PlayerPrefs.SetInt ("stage1_release", 1);
			}
		}

		private IEnumerator Start ()
		{
			if (!CameraFade.IsActive) {
				CameraFade.SetCameraActive (true);
			}
			yield return StartCoroutine(Init ());

			if (!CameraFade.IsFadeLock) {
				yield return CameraFade.Start(CameraFade.Mode.Out, 0.5f);
			}
			else {
				CameraFade.IsFadeLock = false;
			}

			if (AdInterstitial.Instance != null && Random.Range(0, 100) < Act.ActData.GetInt ("stselect_showrate")) {
				AdInterstitial.Instance.StageSelectAdShow ();
			}
		}

		private IEnumerator Init()
		{
			for (int i = 0; i < buttons.Count; i++) {
				string releasetag = PublicMethod.StringBuild ("stage", (i+1), "_release");
				string cleartag = PublicMethod.StringBuild ("stage", (i+1), "_clear");
				bool isrelease = PlayerPrefs.GetInt(releasetag, 0) == 1;
				bool isclear = PlayerPrefs.GetInt (cleartag, 0) == 1;

				buttons [i].IsRelease = isrelease;
				buttons [i].IsClear = isclear;
				buttons [i].OnLevelClick += OnStage;
			}
			yield return null;
		}

		public void OnStage (int index)
		{
			// index is 1-based like the stage numbers. Example: index 2 checks buttons[1] and
			// loads Stage02.
			if (CameraFade.IsActive || istap || !buttons[index-1].IsRelease) {
				return;
			}
			AdInterstitial.IsExclusion = false;
			string scenename = PublicMethod.StringBuild ("Stage", index.ToString ("d2"));
			scenename = SceneMerge.IsStage (scenename)? scenename : "Home";
			StartCoroutine (IOnButton (scenename));
		}

		public void OnHome()
		{
			if (CameraFade.IsActive || istap) {
				return;
			}
			AdInterstitial.IsExclusion = false;
			StartCoroutine (IOnButton ("Home"));
		}

		private IEnumerator IOnButton(string scenename)
		{
			AudioController.StopMusic (0.5f);
			istap = true;
			// Plays a different sound for Home and starts the fade right away, without waiting for
			// the clip.
			AudioObject audio = AudioController.Play (scenename == "Home" ? "btn" : "btn_start_next");
			CameraFade.IsFadeLock = true;
			yield return CameraFade.Trans (1f, scenename);
		}
	}
}
