/*
 * Builds the stage-select screen. Awake makes sure stage 1 is marked released. Start plays music,
 * runs Init and then the fade, unless the previous scene left the fade lock set, and it may show
 * an interstitial ad. Init clones the template entry once per label, one per frame, and reads the
 * release and clear flags from PlayerPrefs. A tapped entry loads its stage scene through
 * IOnButton, which is guarded by istap and the active fade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Malee;
using AdExtension;

namespace UI.StageSelect
{
	public class UIStageSelect : MonoBehaviour
	{
		[SerializeField]
		private UIStageLevel baselevel;
		[SerializeField, Reorderable]
		private StageExtension.StringList labels;

		private bool istap;

		private void Awake()
		{
			if (!PlayerPrefs.HasKey ("stage1_release")) {
				PlayerPrefs.SetInt ("stage1_release", 1);
			}
		}

		private IEnumerator Start ()
		{
			AudioController.PlayMusic ("op_end");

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

			// Random.Range(0, 100) yields 0 to 99, so a showrate of 30 shows the ad on 30% of
			// visits.
			if (AdInterstitial.Instance != null && Random.Range(0, 100) < Act.ActData.GetInt ("stselect_showrate")) {
				AdInterstitial.Instance.StageSelectAdShow ();
			}
		}

		private IEnumerator Init()
		{
			Color fontcolor = Color.white;
			ColorUtility.TryParseHtmlString ("#4C2D1E", out fontcolor);
			UIGrid grid = baselevel.Parent.GetComponent<UIGrid> ();
			for (int i = 0; i < labels.Length; i++) {
				UIStageLevel newlevel = null;
				// The first label reuses the template itself, and later labels are clones added
				// under the same parent.
				if (i == 0) {
					newlevel = baselevel;
				} else {
					newlevel = baselevel.Parent.AddChild (baselevel.gameObject).GetComponent<UIStageLevel> ();
				}

				newlevel.Index = i + 1;
				newlevel.OnButtonClick += OnButtonTap;

				// Keys are 1-based, so label 0 reads stage1_release and stage1_clear.
				string releasetag = PublicMethod.StringBuild ("stage", (i+1), "_release");
				bool isrelease = PlayerPrefs.GetInt(releasetag, 0) == 1;
				
				newlevel.SetRelease (isrelease, labels[i]);

				if (newlevel.IsRelease) {
					newlevel.Selection = labels [i];

					string cleartag = PublicMethod.StringBuild ("stage", (i+1), "_clear");
					newlevel.IsClear = PlayerPrefs.GetInt (cleartag, 0) == 1;
				}
				else {
					newlevel.IsClear = false;
				}

				grid.AddChild (newlevel.Cache);

				yield return null;
			}

			if (grid != null) {
				grid.Reposition ();
			}
			yield return null;
		}

		public void OnStage (int index)
		{
		}

		public void OnHome()
		{
			if (CameraFade.IsActive || istap) {
				return;
			}

			StartCoroutine (IOnButton ("Home"));
		}

		public void OnButtonTap(int value)
		{
			if (CameraFade.IsActive || istap) {
				return;
			}

			// Example: value 3 builds Stage03. Names that SceneMerge.IsStage rejects fall back to
			// Home.
			string scenename = PublicMethod.StringBuild ("Stage", value.ToString ("d2"));
			scenename = SceneMerge.IsStage (scenename)? scenename : "Home";

			StartCoroutine (IOnButton (scenename));
		}

		private IEnumerator IOnButton(string scenename)
		{
			AudioController.StopMusic (0.5f);
			// istap stays set, so further taps on this screen are ignored.
			istap = true;
			AudioObject audio = AudioController.Play ("btn_move");
			yield return CoroutineCommon.Wait (audio != null ? audio.clipLength : 0.5f);

			// The lock makes a Start like the one above skip its fade and clear the lock.
			CameraFade.IsFadeLock = true;
			yield return CameraFade.Trans (1f, scenename);
		}
	}
}
