using UnityEngine;

namespace EscapeSystem
{
	/// <summary>
	/// Room input: a press, moves and a release at viewport points of the room camera reach the
	/// BgObjEvent under the finger. A press is ignored before init, while input is locked, during a fade
	/// and while the text window is open.
	/// </summary>
	public class InputEventTrigger : MonoBehaviour, StageExtension.IStageObject
	{
		private BaseGameManager manager;
		private BgObjEvent pressed;

		/// <summary>
		/// World point of the current tap on the room camera.
		/// </summary>
		public static Vector3 BgTapPoint { get; private set; }

		public void Init (BaseGameManager _manager)
		{
			manager = _manager;
		}

		public void Press (Vector3 viewport)
		{
			if (manager == null || !manager.IsInit || manager.IsEventLock || CameraFade.IsActive || manager.GetTextWindow.IsActive) {
				return;
			}
			Move (viewport);
			pressed = Hit ();
			if (pressed != null) {
				pressed.Down ();
			}
		}

		public void Move (Vector3 viewport)
		{
			Vector3 point = manager.GetCameraCon.GetBgCamera.GetCamera.ViewportToWorldPoint (viewport);
			point.z = 0f;
			BgTapPoint = point;
		}

		/// <summary>
		/// A release over the pressed object is a tap on it.
		/// </summary>
		public void Release ()
		{
			BgObjEvent target = pressed;
			pressed = null;
			if (target == null) {
				return;
			}
			target.Release ();
			if (Hit () == target) {
				target.Tap ();
			}
		}

		private BgObjEvent Hit ()
		{
			Collider2D hit = Physics2D.OverlapPoint (BgTapPoint);
			return hit != null ? hit.GetComponent<BgObjEvent> () : null;
		}
	}
}
