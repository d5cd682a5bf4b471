// Stand-in for the Unity engine: plain, draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A collider: its box is tested by the plain ray and overlap queries of Physics.</summary>
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		public bool isTrigger { get; set; }

		public PhysicMaterial sharedMaterial { get; set; }

		/// <summary>The world box of the collider.</summary>
		public virtual Bounds bounds
		{
			// This box is centred on the transform's position and sized by its lossy scale,
			// whatever the collider's shape or rotation, while Unity gives the bounds of the
			// actual shape.
			get { return new Bounds(this.transform.position, this.transform.lossyScale); }
		}

		public Vector3 ClosestPoint(Vector3 position)
		{
			return this.bounds.ClosestPoint(position);
		}

		/// <summary>Whether the ray meets the collider's box within maxDistance.</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float distance;
			if(this.enabled && Physics.RayBox(ray, this.bounds, out distance) && distance <= maxDistance)
			{
				// The normal here is the reversed ray direction, not the surface normal that Unity
				// reports.
				hitInfo = new RaycastHit { point = ray.GetPoint(distance), distance = distance, collider = this, normal = -ray.direction };
				return true;
			}
			return false;
		}
	}

	/// <summary>A physics material, kept.</summary>
	public class PhysicMaterial : Object
	{
	}

	/// <summary>Moves a transform without physics: Move adds the motion to the position.</summary>
	public class CharacterController : Collider
	{
		private Vector3 lastVelocity;

		public float height { get; set; } = 2;

		public float radius { get; set; } = 0.5f;

		public Vector3 center { get; set; }

		/// <summary>True after a move with a downward part (no ground test here).</summary>
		public bool isGrounded { get; private set; }

		public Vector3 velocity
		{
			get { return this.lastVelocity; }
		}

		public CollisionFlags collisionFlags { get; private set; }

		/// <summary>Adds the motion to the position.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			// Move only adds the motion: nothing blocks it, and height, radius and center go
			// unused, unlike Unity's controller, which collides.
			this.transform.position += motion;
			this.lastVelocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
			// Grounded here means only that the motion did not rise, while Unity needs contact
			// below.
			this.isGrounded = motion.y <= 0;
			this.collisionFlags = this.isGrounded ? CollisionFlags.Below : CollisionFlags.None;
			return this.collisionFlags;
		}
	}

	/// <summary>Where a character controller touched.</summary>
	[Flags]
	public enum CollisionFlags
	{
		None = 0, Sides = 1, Above = 2, Below = 4
	}

	/// <summary>A rigid body: keeps its state; position and rotation go to the transform; no simulation.</summary>
	public class Rigidbody : Component
	{
		/// <summary>
		/// Stored only: no simulation moves the body.
		/// </summary>
		public Vector3 velocity { get; set; }

		public float drag { get; set; }

		public bool isKinematic { get; set; }

		public RigidbodyInterpolation interpolation { get; set; }

		public Vector3 position
		{
			get { return this.transform.position; }
			set { this.transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return this.transform.rotation; }
			set { this.transform.rotation = value; }
		}
	}

	/// <summary>Interpolation modes.</summary>
	public enum RigidbodyInterpolation
	{
		None = 0, Interpolate = 1, Extrapolate = 2
	}

	/// <summary>What a ray hit.</summary>
	public struct RaycastHit
	{
		public Vector3 point { get; set; }

		public Vector3 normal { get; set; }

		public float distance { get; set; }

		public Collider collider { get; set; }

		public Transform transform
		{
			get { return this.collider != null ? this.collider.transform : null; }
		}
	}

	/// <summary>Whether queries hit triggers.</summary>
	public enum QueryTriggerInteraction
	{
		UseGlobal = 0, Ignore = 1, Collide = 2
	}

	/// <summary>Ray and overlap queries against the boxes of the enabled colliders of active game objects.</summary>
	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		public static bool queriesHitTriggers { get; set; } = true;

		internal static bool RayBox(Ray ray, Bounds box, out float distance)
		{
			// Starting tmin at 0 makes a ray whose origin is inside the box hit at distance 0,
			// while Unity's raycasts skip colliders that contain the origin.
			float tmin = 0, tmax = float.MaxValue;
			Vector3 lo = box.min, hi = box.max;
			for(int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i];
				if(Math.Abs(d) < 1E-8f)
				{
					if(o < lo[i] || o > hi[i])
					{
						distance = 0;
						return false;
					}
				}
				else
				{
					float t1 = (lo[i] - o) / d, t2 = (hi[i] - o) / d;
					tmin = Math.Max(tmin, Math.Min(t1, t2));
					tmax = Math.Min(tmax, Math.Max(t1, t2));
				}
			}
			distance = tmin;
			return tmin <= tmax;
		}

		private static List<Collider> Colliders(int layerMask, QueryTriggerInteraction triggers)
		{
			List<Collider> list = new List<Collider>();
			foreach(Collider c in Object.FindObjectsOfType<Collider>())
			{
				if(c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 &&
					(!c.isTrigger || triggers == QueryTriggerInteraction.Collide || (triggers == QueryTriggerInteraction.UseGlobal && queriesHitTriggers)))
				{
					list.Add(c);
				}
			}
			return list;
		}

		/// <summary>All hits of the ray, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach(Collider c in Colliders(layerMask, queryTriggerInteraction))
			{
				RaycastHit hit;
				if(c.Raycast(ray, out hit, maxDistance))
				{
					hits.Add(hit);
				}
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return RaycastAll(new Ray(origin, direction), maxDistance, layerMask, queryTriggerInteraction);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask, queryTriggerInteraction);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			RaycastHit hit;
			return Raycast(ray, out hit, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			RaycastHit hit;
			return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask, queryTriggerInteraction);
		}

		/// <summary>A ray with the sphere's radius added to the boxes.</summary>
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			Ray ray = new Ray(origin, direction);
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach(Collider c in Colliders(layerMask, queryTriggerInteraction))
			{
				Bounds b = c.bounds;
				// The hit is where the centre line enters the grown box, not a sphere's contact
				// point as in Unity.
				b.Expand(radius * 2);
				float d;
				if(RayBox(ray, b, out d) && d <= maxDistance && d < best)
				{
					best = d;
					hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c, normal = -ray.direction };
				}
			}
			return best < float.MaxValue;
		}
	}

	/// <summary>A 2D collider: its box is tested by Physics2D.</summary>
	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }

		public Vector2 offset { get; set; }

		public virtual Bounds bounds
		{
			// As in the 3D stub, the box is just the lossy scale around the offset point.
			get { return new Bounds(this.transform.TransformPoint(this.offset), this.transform.lossyScale); }
		}
	}

	/// <summary>A 2D rigid body: keeps its state; no simulation.</summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }

		public bool isKinematic
		{
			get { return this.bodyType == RigidbodyType2D.Kinematic; }
			set { this.bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		}

		public RigidbodyType2D bodyType { get; set; }

		public bool simulated { get; set; } = true;

		public Vector2 position
		{
			get { return this.transform.position; }
			set { this.transform.position = new Vector3(value.x, value.y, this.transform.position.z); }
		}

		public float rotation
		{
			get { return this.transform.eulerAngles.z; }
			set { this.transform.eulerAngles = new Vector3(0, 0, value); }
		}
	}

	/// <summary>2D body types.</summary>
	public enum RigidbodyType2D
	{
		Dynamic = 0, Kinematic = 1, Static = 2
	}

	/// <summary>A collision (no collisions are simulated here).</summary>
	public class Collision
	{
		public Collider collider { get; internal set; }

		public GameObject gameObject
		{
			get { return this.collider != null ? this.collider.gameObject : null; }
		}

		public Transform transform
		{
			get { return this.collider != null ? this.collider.transform : null; }
		}
	}
}
