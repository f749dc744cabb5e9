// Stand-in for the Unity engine's physics: rigidbodies (kinematic moves, velocity, gravity and forces),
// box and sphere colliders, trigger enter/stay/exit and collision enter messages at each fixed step,
// a layer collision matrix the host sets, raycasts and overlap queries. Contacts are not resolved.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Acceleration = 5,
		Impulse = 1,
		VelocityChange = 2
	}

	/// <summary>
	/// A body the physics step moves: to MovePosition's target, or by its velocity when not kinematic.
	/// </summary>
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool detectCollisions = true;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		internal Vector3? _targetPosition;
		internal Quaternion? _targetRotation;
		private Vector3 _force;
		private bool _sleeping;

		public Vector3 position
		{
			get => transform.position;
			set => transform.position = value;
		}

		public Quaternion rotation
		{
			get => transform.rotation;
			set => transform.rotation = value;
		}

		public void MovePosition(Vector3 position) => _targetPosition = position;
		public void MoveRotation(Quaternion rotation) => _targetRotation = rotation;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			_sleeping = false;
			switch (mode)
			{
				case ForceMode.Force:
					_force += force / mass;
					break;
				case ForceMode.Acceleration:
					_force += force;
					break;
				case ForceMode.Impulse:
					velocity += force / mass;
					break;
				default:
					velocity += force;
					break;
			}
		}

		/// <summary>
		/// The mode argument is ignored in this stub, unlike Unity, which treats each ForceMode
		/// differently; here torque is always divided by mass and scaled by one fixed step.
		/// </summary>
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => angularVelocity += torque / mass * Time.fixedDeltaTime;

		public void Sleep()
		{
			_sleeping = true;
			velocity = Vector3.zero;
			angularVelocity = Vector3.zero;
		}

		internal void Integrate(float dt)
		{
			if (_targetPosition.HasValue)
				transform.position = _targetPosition.Value;
			if (_targetRotation.HasValue)
				transform.rotation = _targetRotation.Value;
			_targetPosition = null;
			_targetRotation = null;
			if (isKinematic || _sleeping)
			{
				_force = Vector3.zero;
				return;
			}
			if (useGravity)
				_force += Physics.gravity;
			velocity = (velocity + _force * dt) * Math.Max(0f, 1f - drag * dt);
			_force = Vector3.zero;
			transform.position += velocity * dt;
			if (angularVelocity.sqrMagnitude > 0f)
				transform.rotation = Quaternion.Euler(angularVelocity * Mathf.Rad2Deg * dt) * transform.rotation;
			angularVelocity *= Math.Max(0f, 1f - angularDrag * dt);
		}
	}

	/// <summary>
	/// A shape for the physics step; its box in world space gives overlaps.
	/// </summary>
	public class Collider : Component
	{
		public bool isTrigger;
		[SerializeField] private bool _enabled = true;

		public bool enabled
		{
			get => _enabled;
			set => _enabled = value;
		}

		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

		internal virtual Bounds WorldBounds => new Bounds(transform.position, transform.lossyScale);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Bounds WorldBounds =>
			new Bounds(transform.TransformPoint(center), Abs(Vector3.Scale(transform.lossyScale, size)));

		internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		/// <summary>
		/// A sphere is stood in for by its axis-aligned bounding cube, so its corners count as
		/// overlap, unlike Unity, which tests the true sphere.
		/// </summary>
		internal override Bounds WorldBounds
		{
			get
			{
				Vector3 scale = BoxCollider.Abs(transform.lossyScale);
				float diameter = 2f * radius * Math.Max(scale.x, Math.Max(scale.y, scale.z));
				return new Bounds(transform.TransformPoint(center), new Vector3(diameter, diameter, diameter));
			}
		}
	}

	/// <summary>
	/// What OnCollisionEnter is given.
	/// </summary>
	public class Collision
	{
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody => collider?.attachedRigidbody;
		public GameObject gameObject => collider?.gameObject;
		public Transform transform => collider?.transform;
		public Vector3 relativeVelocity { get; internal set; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform => collider?.transform;
		public Rigidbody rigidbody => collider?.attachedRigidbody;
	}

	/// <summary>
	/// The physics step: moves bodies, then sends trigger and collision messages for overlapping pairs whose
	/// layers collide and of which at least one has a rigidbody.
	/// </summary>
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;

		private static readonly bool[,] _ignore = new bool[32, 32];
		private static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			_ignore[layer1, layer2] = ignore;
			_ignore[layer2, layer1] = ignore;
		}

		private static Collider[] LiveColliders() =>
			Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();

		private static bool Overlap(Bounds a, Bounds b) =>
			Math.Abs(a.center.x - b.center.x) * 2f <= a.size.x + b.size.x &&
			Math.Abs(a.center.y - b.center.y) * 2f <= a.size.y + b.size.y &&
			Math.Abs(a.center.z - b.center.z) * 2f <= a.size.z + b.size.z;

		/// <summary>
		/// For solid contacts this stub sends only OnCollisionEnter, unlike Unity, which also sends
		/// OnCollisionStay and OnCollisionExit; pairs overlap by axis-aligned boxes rather than by
		/// their true shapes.
		/// </summary>
		internal static void Step()
		{
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
				body.Integrate(Time.fixedDeltaTime);
			Collider[] colliders = LiveColliders();
			Bounds[] bounds = colliders.Select(c => c.WorldBounds).ToArray();
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
					if (bodyA == null && bodyB == null || bodyA != null && bodyA == bodyB)
						continue;
					if (bodyA != null && !bodyA.detectCollisions || bodyB != null && !bodyB.detectCollisions)
						continue;
					if (_ignore[a.gameObject.layer, b.gameObject.layer] || !Overlap(bounds[i], bounds[j]))
						continue;
					touching.Add((a, b));
					bool trigger = a.isTrigger || b.isTrigger;
					bool stays = _touching.Contains((a, b));
					if (trigger)
					{
						Send(a, b, stays ? "OnTriggerStay" : "OnTriggerEnter", b);
						Send(b, a, stays ? "OnTriggerStay" : "OnTriggerEnter", a);
					}
					else if (!stays)
					{
						Vector3 relative = (bodyA != null ? bodyA.velocity : Vector3.zero) - (bodyB != null ? bodyB.velocity : Vector3.zero);
						Send(a, b, "OnCollisionEnter", new Collision { collider = b, relativeVelocity = relative });
						Send(b, a, "OnCollisionEnter", new Collision { collider = a, relativeVelocity = relative });
					}
				}
			foreach ((Collider a, Collider b) in _touching.Where(p => !touching.Contains(p)).ToArray())
				if (a && b && (a.isTrigger || b.isTrigger))
				{
					Send(a, b, "OnTriggerExit", b);
					Send(b, a, "OnTriggerExit", a);
				}
			_touching = touching;
		}

		/// <summary>
		/// To the collider's object, and to its rigidbody's object when that is another one.
		/// </summary>
		private static void Send(Collider to, Collider other, string message, object argument)
		{
			if (!to || !other)
				return;
			to.gameObject.SendMessage(message, argument);
			Rigidbody body = to.attachedRigidbody;
			if (body != null && body.gameObject != to.gameObject)
				body.gameObject.SendMessage(message, argument);
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hit = default;
			float best = maxDistance;
			foreach (Collider c in LiveColliders())
			{
				if ((layerMask & 1 << c.gameObject.layer) == 0 || !Intersect(ray, c.WorldBounds, out float distance) || distance > best)
					continue;
				best = distance;
				hit = new RaycastHit { collider = c, distance = distance, point = ray.GetPoint(distance) };
			}
			return hit.collider != null;
		}

		/// <summary>
		/// A ray that starts inside a box hits it at distance zero in this stub, unlike Unity,
		/// whose raycasts miss colliders that contain the ray's origin.
		/// </summary>
		private static bool Intersect(Ray ray, Bounds box, out float distance)
		{
			float near = 0f, far = float.PositiveInfinity;
			distance = 0f;
			for (int axis = 0; axis < 3; axis++)
			{
				float origin = ray.origin[axis], direction = ray.direction[axis];
				float min = box.min[axis], max = box.max[axis];
				if (Math.Abs(direction) < 1e-8f)
				{
					if (origin < min || origin > max)
						return false;
					continue;
				}
				float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far)
					return false;
			}
			distance = near;
			return true;
		}

		/// <summary>
		/// Tests a cube with sides twice the radius against each collider's box, unlike Unity,
		/// which tests the true sphere against the true shape.
		/// </summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) =>
			LiveColliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 &&
				Overlap(c.WorldBounds, new Bounds(position, new Vector3(radius, radius, radius) * 2f))).ToArray();
	}
}
