using UnityEngine;
using UnityEngine.Events;

namespace EscapeSystem
{
	/// <summary>
	/// A tappable object in a room or a view: drawn by its sprite, hit by its collider, and firing the
	/// events the scene wires when InputEventTrigger presses, releases or taps it.
	/// </summary>
	public class BgObjEvent : MonoBehaviour
	{
		public UnityEvent ontap = new UnityEvent ();
		public UnityEvent ondown = new UnityEvent ();
		public UnityEvent onrelease = new UnityEvent ();

		public bool IsActive {
			get {
				return gameObject.activeSelf;
			}
			set {
				gameObject.SetActive (value);
			}
		}

		public bool IsRender {
			get {
				return GetSpriteRenderer.enabled;
			}
			set {
				GetSpriteRenderer.enabled = value;
			}
		}

		public bool IsColl {
			get {
				return GetComponent<Collider2D> ().enabled;
			}
			set {
				GetComponent<Collider2D> ().enabled = value;
			}
		}

		public Vector3 Position {
			get {
				return transform.position;
			}
			set {
				transform.position = value;
			}
		}

		public SpriteRenderer GetSpriteRenderer {
			get {
				return GetComponent<SpriteRenderer> ();
			}
		}

		public virtual void Tap ()
		{
			ontap.Invoke ();
		}

		public void Down ()
		{
			ondown.Invoke ();
		}

		public void Release ()
		{
			onrelease.Invoke ();
		}
	}

	/// <summary>
	/// A tappable object inside an item close-up or an examine view.
	/// </summary>
	public class UpObjEvent : BgObjEvent
	{
	}
}
