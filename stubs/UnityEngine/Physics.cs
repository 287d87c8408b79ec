// Stand-in for the engine's physics: colliders are boxes (their bounds), rays and line casts test the enabled
// colliders' bounds with layer masks; bodies keep their velocity and forces, and a moving body flies (Step) until it
// meets a collider.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Host;

namespace UnityEngine
{
	/// <summary>
	/// Raycast, RaycastAll and Linecast narrow the enabled colliders by layer mask and pass them to
	/// Cast, which keeps the nearest box hit within range; Step moves bodies and hands each new
	/// overlap to Contact, which sends the enter messages to both objects.
	/// </summary>
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		// User layers (8 and up) are numbered in the order the game first names them.
		static readonly List<string> userLayers = new List<string>();

		public int value;

		public static implicit operator int(LayerMask mask)
		{
			return mask.value;
		}

		public static implicit operator LayerMask(int value)
		{
			return new LayerMask { value = value };
		}

		public static int NameToLayer(string layerName)
		{
			int builtIn = Array.IndexOf(names, layerName);
			if (builtIn >= 0 && layerName != "")
				return builtIn;
			// A name that is not a built-in layer gets the next free number from 8 up and keeps it
			// for later calls, unlike Unity, which returns -1 for a layer that is not defined.
			if (!userLayers.Contains(layerName))
				userLayers.Add(layerName);
			return 8 + userLayers.IndexOf(layerName);
		}
	}

	public partial class Collider : Component
	{
		internal bool enabledFlag = true;

		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		protected virtual Vector3 LocalSize { get { return Vector3.one; } }
		protected virtual Vector3 LocalCenter { get { return Vector3.zero; } }

		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 size = Vector3.Scale(LocalSize, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
				return new Bounds(transform.TransformPoint(LocalCenter), size);
			}
		}
	}

	public partial class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		protected override Vector3 LocalSize { get { return size; } }
		protected override Vector3 LocalCenter { get { return center; } }
	}

	public partial class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		protected override Vector3 LocalSize { get { return Vector3.one * radius * 2f; } }
		protected override Vector3 LocalCenter { get { return center; } }
	}

	public partial class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		protected override Vector3 LocalSize { get { return new Vector3(radius * 2f, radius * 2f, radius * 2f) + (direction == 0 ? Vector3.right : direction == 1 ? Vector3.up : Vector3.forward) * Mathf.Max(0f, height - radius * 2f); } }
		protected override Vector3 LocalCenter { get { return center; } }
	}

	public partial class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		public Vector3 center;

		protected override Vector3 LocalSize { get { return new Vector3(radius * 2f, height, radius * 2f); } }
		protected override Vector3 LocalCenter { get { return center; } }
	}

	public partial class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool useGravity = true;
		public bool isKinematic;
		public Vector3 centerOfMass;
		/// <summary>
		/// Only stored: nothing in this stub reads these flags, whereas Unity holds the frozen axes
		/// still.
		/// </summary>
		public RigidbodyConstraints constraints;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic)
				return;
			if (mode == ForceMode.Impulse)
				velocity += force / mass;
			else if (mode == ForceMode.VelocityChange)
				velocity += force;
			else if (mode == ForceMode.Acceleration)
				velocity += force * Time.fixedDeltaTime;
			else
				velocity += force * Time.fixedDeltaTime / mass;
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			// The position is ignored, so no spin results, unlike Unity, which also adds torque
			// when the point lies off the centre of mass.
			AddForce(force, mode);
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 away = transform.position - explosionPosition;
			float distance = away.magnitude;
			if (explosionRadius > 0f && distance > explosionRadius)
				return;
			float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
			AddForce((away.normalized + Vector3.up * upwardsModifier).normalized * explosionForce * falloff, mode);
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	// A contact: the other object and the impulse of the meeting.
	public partial class Collision
	{
		public Collision(GameObject other)
		{
			gameObject = other;
		}

		public GameObject gameObject { get; private set; }
		/// <summary>
		/// Set to the moving body's velocity times mass before the step and given the same to both
		/// sides, whereas Unity gives the impulse that resolved the contact.
		/// </summary>
		public Vector3 impulse;
		public Vector3 impactForceSum { get { return impulse; } }
	}

	public static partial class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0);
		}

		internal static bool Cast(IEnumerable<Collider> colliders, Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float best = float.MaxValue;
			foreach (Collider c in colliders)
			{
				float d;
				if (c.bounds.IntersectRay(ray, out d) && d <= maxDistance && d < best)
				{
					best = d;
					// The normal points back along the ray, not out of the face that was hit as in
					// Unity.
					hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d), normal = -ray.direction };
				}
			}
			return hit.collider != null;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{
			// The QueryTriggerInteraction argument is ignored and triggers are always skipped,
			// here and in RaycastAll and Linecast; Unity, with its default settings, lets ray
			// casts hit triggers.
			return Cast(Colliders(layerMask).Where(c => !c.isTrigger), new Ray(origin, direction), maxDistance, out hitInfo);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, maxDistance, layerMask);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			Ray ray = new Ray(origin, direction);
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(layerMask).Where(c => !c.isTrigger))
			{
				RaycastHit hit;
				if (Cast(new[] { c }, ray, maxDistance, out hit))
					hits.Add(hit);
			}
			return hits.ToArray();
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Linecast(start, end, out hit, layerMask);
		}

		// One physics step: each body that moves and isn't kinematic (nor driven by its wheels) falls under gravity and moves
		// by its velocity. A collider it comes to overlap gets the contact, and so does the body: OnTriggerEnter where
		// either is a trigger, else OnCollisionEnter, and the body stops before it. It stops too where it would sink
		// deeper into a solid collider it overlaps already; a body at rest sleeps until a force or a velocity moves it.
		internal static void Step(float dt)
		{
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
			{
				if (body.destroyed || body.isKinematic || body.velocity == Vector3.zero || body.GetComponentInChildren<WheelCollider>() != null)
					continue;
				Collider[] own = body.GetComponentsInChildren<Collider>().Where(c => c.enabled && c.attachedRigidbody == body).ToArray();
				Collider[] others = Object.FindObjectsOfType<Collider>().Where(c => c.enabled && c.attachedRigidbody != body).ToArray();
				Bounds[] before = own.Select(c => c.bounds).ToArray();
				Vector3 from = body.transform.position;
				Vector3 impulse = body.velocity * body.mass;
				if (body.useGravity)
					body.velocity += gravity * dt;
				body.transform.position += body.velocity * dt;
				foreach (Collider other in others)
					for (int i = 0; i < own.Length && body.velocity != Vector3.zero; i++)
					{
						// A body meets what lies anywhere along its way this step (the box that holds where it was and is).
						Bounds now = own[i].bounds, way = new Bounds(Vector3.zero, Vector3.zero);
						way.SetMinMax(new Vector3(Mathf.Min(now.min.x, before[i].min.x), Mathf.Min(now.min.y, before[i].min.y), Mathf.Min(now.min.z, before[i].min.z)),
							new Vector3(Mathf.Max(now.max.x, before[i].max.x), Mathf.Max(now.max.y, before[i].max.y), Mathf.Max(now.max.z, before[i].max.z)));
						float was = Depth(before[i], other.bounds);
						bool solid = !own[i].isTrigger && !other.isTrigger;
						if (own[i].destroyed || other.destroyed || (was <= 0f ? Depth(way, other.bounds) <= 0f : !solid || Depth(now, other.bounds) <= was))
							continue;
						if (solid)
						{
							body.transform.position = from;
							body.velocity = Vector3.zero;
						}
						if (was <= 0f)
							Contact(own[i], other, solid, impulse);
						break;
					}
			}
		}

		// How deep two boxes overlap (along their shallowest axis; 0 or less where they don't).
		static float Depth(Bounds a, Bounds b)
		{
			float x = Mathf.Min(a.max.x, b.max.x) - Mathf.Max(a.min.x, b.min.x);
			float y = Mathf.Min(a.max.y, b.max.y) - Mathf.Max(a.min.y, b.min.y);
			return Mathf.Min(x, Mathf.Min(y, Mathf.Min(a.max.z, b.max.z) - Mathf.Max(a.min.z, b.min.z)));
		}

		static void Contact(Collider a, Collider b, bool solid, Vector3 impulse)
		{
			if (solid)
			{
				// Only the enter messages are ever sent; Unity also sends OnCollisionStay and
				// OnCollisionExit and their trigger counterparts.
				a.gameObject.SendMessage("OnCollisionEnter", new Collision(b.gameObject) { impulse = impulse }, SendMessageOptions.DontRequireReceiver);
				b.gameObject.SendMessage("OnCollisionEnter", new Collision(a.gameObject) { impulse = impulse }, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
				b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
			}
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{
			return Colliders(layerMask).Where(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();
		}
	}
}
