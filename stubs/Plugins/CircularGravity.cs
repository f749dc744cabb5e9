// Stand-in for the Circular Gravity Force asset: a force field that, while enabled, pushes every
// rigidbody within its radius away from its centre each physics step.
using System.Collections.Generic;
using UnityEngine;

namespace CircularGravityForce
{
	/// <summary>
	/// Pushes rigidbodies within Size of this object away from it with ForcePower (a negative power
	/// pulls them in).
	/// </summary>
	public class CircularGravity : MonoBehaviour
	{
		/// <summary>The radius of the field.</summary>
		public float Size = 5f;

		/// <summary>The force each body gets per physics step.</summary>
		public float ForcePower = 10f;

		private readonly HashSet<Rigidbody> _pushed = new HashSet<Rigidbody>();

		private void FixedUpdate()
		{
			Vector3 centre = transform.position;
			_pushed.Clear();

			foreach (Collider collider in Physics.OverlapSphere(centre, Size))
			{
				Rigidbody body = collider.attachedRigidbody;
				if (body == null || body.isKinematic || !_pushed.Add(body))
				{
					continue;
				}

				Vector3 away = body.position - centre;
				if (away.sqrMagnitude > 0f)
				{
					body.AddForce(away.normalized * ForcePower);
				}
			}
		}
	}
}
