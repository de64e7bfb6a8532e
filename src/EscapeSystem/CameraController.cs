using UnityEngine;

namespace EscapeSystem
{
	public class CameraController : MonoBehaviour
	{
		public BgCamera GetBgCamera {
			get {
				return GetComponentInChildren<BgCamera> (true);
			}
		}
	}

	/// <summary>
	/// The camera that shows the rooms.
	/// </summary>
	public class BgCamera : MonoBehaviour
	{
		public Camera GetCamera {
			get {
				return GetComponent<Camera> ();
			}
		}
	}
}
