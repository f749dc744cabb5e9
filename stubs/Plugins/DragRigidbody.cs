// Stand-in for the Standard Assets' DragRigidbody (UnityStandardAssets.Utility), in the touch form
// the lottery uses: a finger put down on a free rigidbody grabs it, and the body follows the finger
// at the depth it was grabbed until the finger lifts or DisableDrag lets it go.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
	/// <summary>
	/// Drags the rigidbody under a touch after that touch.
	/// </summary>
	public class DragRigidbody : MonoBehaviour
	{
		/// <summary>How far from the camera a body can be grabbed.</summary>
		private const float MaxDistance = 100f;

		/// <summary>How fast the body closes the gap to the finger (velocity per unit of gap).</summary>
		private const float DragSpeed = 10f;

		private int _fingerId;
		private float _grabDistance;
		private Vector3 _grabOffset;
		private Vector3 _target;

		/// <summary>Whether a body is being dragged.</summary>
		public bool IsDrag { get; private set; }

		/// <summary>The body being dragged, null when none is.</summary>
		public Rigidbody Body { get; private set; }

		/// <summary>Lets the dragged body go.</summary>
		public void DisableDrag()
		{
			IsDrag = false;
			Body = null;
		}

		private void Update()
		{
			Camera camera = Camera.main;
			if (camera == null)
			{
				DisableDrag();
				return;
			}

			if (IsDrag)
			{
				Follow(camera);
				return;
			}

			foreach (Touch touch in Input.touches)
			{
				if (touch.phase == TouchPhase.Began && Grab(camera, touch))
				{
					return;
				}
			}
		}

		private bool Grab(Camera camera, Touch touch)
		{
			RaycastHit hit;
			if (!Physics.Raycast(camera.ScreenPointToRay(touch.position), out hit, MaxDistance)
			    || hit.rigidbody == null || hit.rigidbody.isKinematic)
			{
				return false;
			}

			Body = hit.rigidbody;
			IsDrag = true;
			_fingerId = touch.fingerId;
			_grabDistance = hit.distance;
			_grabOffset = hit.point - Body.position;
			_target = hit.point;
			return true;
		}

		private void Follow(Camera camera)
		{
			foreach (Touch touch in Input.touches)
			{
				if (touch.fingerId != _fingerId)
				{
					continue;
				}

				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
					break;
				}

				_target = camera.ScreenPointToRay(touch.position).GetPoint(_grabDistance);
				return;
			}

			DisableDrag();
		}

		private void FixedUpdate()
		{
			if (!IsDrag)
			{
				return;
			}

			if (Body == null || Body.isKinematic)
			{
				DisableDrag();
				return;
			}

			Body.velocity = (_target - (Body.position + _grabOffset)) * DragSpeed;
		}

		private void OnDisable()
		{
			DisableDrag();
		}
	}
}
