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

		public Rigidbody attachedRigidbody
		{
			get { return this.GetComponentInParent<Rigidbody>(); }
		}

		/// <summary>The world box of the collider.</summary>
		public virtual Bounds bounds
		{
			get { return new Bounds(this.transform.position, this.transform.lossyScale); }
		}

		public Vector3 ClosestPoint(Vector3 position)
		{
			return this.bounds.ClosestPoint(position);
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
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
				hitInfo = new RaycastHit { point = ray.GetPoint(distance), distance = distance, collider = this, normal = -ray.direction };
				return true;
			}
			return false;
		}
	}

	/// <summary>A physics material, kept.</summary>
	public class PhysicMaterial : Object
	{
		public float bounciness { get; set; }

		public float dynamicFriction { get; set; } = 0.6f;

		public float staticFriction { get; set; } = 0.6f;
	}

	/// <summary>A box collider.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }

		public Vector3 size { get; set; } = Vector3.one;

		public override Bounds bounds
		{
			get { return new Bounds(this.transform.TransformPoint(this.center), Vector3.Scale(this.size, this.transform.lossyScale)); }
		}
	}

	/// <summary>A sphere collider (its box is used for queries).</summary>
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }

		public float radius { get; set; } = 0.5f;

		public override Bounds bounds
		{
			get { return new Bounds(this.transform.TransformPoint(this.center), this.transform.lossyScale * (this.radius * 2)); }
		}
	}

	/// <summary>A capsule collider (its box is used for queries).</summary>
	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }

		public float radius { get; set; } = 0.5f;

		public float height { get; set; } = 2;

		public int direction { get; set; } = 1;

		public override Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(this.radius * 2, this.radius * 2, this.radius * 2);
				size[this.direction] = Math.Max(this.height, this.radius * 2);
				return new Bounds(this.transform.TransformPoint(this.center), Vector3.Scale(size, this.transform.lossyScale));
			}
		}
	}

	/// <summary>A mesh collider (its transform's box is used for queries).</summary>
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }

		public bool convex { get; set; }
	}

	/// <summary>Moves a transform without physics: Move adds the motion to the position.</summary>
	public class CharacterController : Collider
	{
		private Vector3 lastVelocity;

		public float height { get; set; } = 2;

		public float radius { get; set; } = 0.5f;

		public Vector3 center { get; set; }

		public float slopeLimit { get; set; } = 45;

		public float stepOffset { get; set; } = 0.3f;

		public float skinWidth { get; set; } = 0.08f;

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
			this.transform.position += motion;
			this.lastVelocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
			this.isGrounded = motion.y <= 0;
			this.collisionFlags = this.isGrounded ? CollisionFlags.Below : CollisionFlags.None;
			return this.collisionFlags;
		}

		/// <summary>Moves by speed times deltaTime on the ground plane.</summary>
		public bool SimpleMove(Vector3 speed)
		{
			this.Move(new Vector3(speed.x, 0, speed.z) * Time.deltaTime);
			return true;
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
		public Vector3 velocity { get; set; }

		public Vector3 angularVelocity { get; set; }

		public float mass { get; set; } = 1;

		public float drag { get; set; }

		public float angularDrag { get; set; } = 0.05f;

		public bool isKinematic { get; set; }

		public bool useGravity { get; set; } = true;

		public bool detectCollisions { get; set; } = true;

		public RigidbodyConstraints constraints { get; set; }

		public RigidbodyInterpolation interpolation { get; set; }

		public CollisionDetectionMode collisionDetectionMode { get; set; }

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

		public void MovePosition(Vector3 position)
		{
			this.transform.position = position;
		}

		public void MoveRotation(Quaternion rot)
		{
			this.transform.rotation = rot;
		}

		/// <summary>Changes the velocity by force / mass (as an impulse).</summary>
		public void AddForce(Vector3 force)
		{
			this.AddForce(force, ForceMode.Force);
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if(mode == ForceMode.VelocityChange)
			{
				this.velocity += force;
			}
			else
			{
				this.velocity += mode == ForceMode.Impulse || mode == ForceMode.Force ? force / this.mass : force;
			}
		}

		public void AddTorque(Vector3 torque)
		{
			this.angularVelocity += torque / this.mass;
		}

		public bool IsSleeping()
		{
			return this.velocity == Vector3.zero && this.angularVelocity == Vector3.zero;
		}

		public void Sleep()
		{
			this.velocity = Vector3.zero;
			this.angularVelocity = Vector3.zero;
		}

		public void WakeUp()
		{
		}
	}

	/// <summary>Force modes.</summary>
	public enum ForceMode
	{
		Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5
	}

	/// <summary>Rigid body constraints.</summary>
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
	}

	/// <summary>Interpolation modes.</summary>
	public enum RigidbodyInterpolation
	{
		None = 0, Interpolate = 1, Extrapolate = 2
	}

	/// <summary>Collision detection modes.</summary>
	public enum CollisionDetectionMode
	{
		Discrete = 0, Continuous = 1, ContinuousDynamic = 2, ContinuousSpeculative = 3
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

		public Rigidbody rigidbody
		{
			get { return this.collider != null ? this.collider.attachedRigidbody : null; }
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

		public const int AllLayers = -1;

		public const int IgnoreRaycastLayer = 4;

		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

		public static bool queriesHitTriggers { get; set; } = true;

		internal static bool RayBox(Ray ray, Bounds box, out float distance)
		{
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

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Linecast(start, end, out hit, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(start, end - start), out hitInfo, (end - start).magnitude, layerMask);
		}

		/// <summary>The colliders whose boxes are within radius of the position.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Colliders(layerMask, queryTriggerInteraction).FindAll(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();
		}

		/// <summary>The colliders whose boxes meet the box.</summary>
		public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation = default(Quaternion), int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			Bounds box = new Bounds(center, halfExtents * 2);
			return Colliders(layerMask, queryTriggerInteraction).FindAll(c => c.bounds.Intersects(box)).ToArray();
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return OverlapSphere(position, radius, layerMask, queryTriggerInteraction).Length > 0;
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

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
		}

		public static void SyncTransforms()
		{
		}
	}

	/// <summary>A 2D collider: its box is tested by Physics2D.</summary>
	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }

		public Vector2 offset { get; set; }

		public Rigidbody2D attachedRigidbody
		{
			get { return this.GetComponentInParent<Rigidbody2D>(); }
		}

		public virtual Bounds bounds
		{
			get { return new Bounds(this.transform.TransformPoint(this.offset), this.transform.lossyScale); }
		}

		public bool OverlapPoint(Vector2 point)
		{
			Bounds b = this.bounds;
			return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
		}
	}

	/// <summary>A 2D box collider.</summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		public override Bounds bounds
		{
			get { return new Bounds(this.transform.TransformPoint(this.offset), Vector3.Scale(new Vector3(this.size.x, this.size.y, 0), this.transform.lossyScale)); }
		}
	}

	/// <summary>A 2D circle collider.</summary>
	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		public override Bounds bounds
		{
			get { return new Bounds(this.transform.TransformPoint(this.offset), this.transform.lossyScale * (this.radius * 2)); }
		}
	}

	/// <summary>A 2D rigid body: keeps its state; no simulation.</summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }

		public float angularVelocity { get; set; }

		public float mass { get; set; } = 1;

		public float gravityScale { get; set; } = 1;

		public bool isKinematic
		{
			get { return this.bodyType == RigidbodyType2D.Kinematic; }
			set { this.bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		}

		public RigidbodyType2D bodyType { get; set; }

		public bool simulated { get; set; } = true;

		public bool freezeRotation { get; set; }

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

		public void MovePosition(Vector2 position)
		{
			this.position = position;
		}

		public void MoveRotation(float angle)
		{
			this.rotation = angle;
		}

		public void AddForce(Vector2 force)
		{
			this.velocity += force / this.mass;
		}

		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			this.velocity += force / this.mass;
		}
	}

	/// <summary>2D body types.</summary>
	public enum RigidbodyType2D
	{
		Dynamic = 0, Kinematic = 1, Static = 2
	}

	/// <summary>2D force modes.</summary>
	public enum ForceMode2D
	{
		Force = 0, Impulse = 1
	}

	/// <summary>What a 2D ray hit.</summary>
	public struct RaycastHit2D
	{
		public Vector2 point { get; set; }

		public Vector2 normal { get; set; }

		public float distance { get; set; }

		public Collider2D collider { get; set; }

		public Transform transform
		{
			get { return this.collider != null ? this.collider.transform : null; }
		}

		public Rigidbody2D rigidbody
		{
			get { return this.collider != null ? this.collider.attachedRigidbody : null; }
		}

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.collider != null;
		}
	}

	/// <summary>2D queries against the boxes of the enabled 2D colliders.</summary>
	public static class Physics2D
	{
		public const int DefaultRaycastLayers = -5;

		public const int AllLayers = -1;

		public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

		private static List<Collider2D> Colliders(int layerMask)
		{
			List<Collider2D> list = new List<Collider2D>();
			foreach(Collider2D c in Object.FindObjectsOfType<Collider2D>())
			{
				if(c.isActiveAndEnabled && (layerMask & (1 << c.gameObject.layer)) != 0)
				{
					list.Add(c);
				}
			}
			return list;
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			Ray ray = new Ray(new Vector3(origin.x, origin.y, 0), new Vector3(direction.x, direction.y, 0));
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach(Collider2D c in Colliders(layerMask))
			{
				Bounds b = c.bounds;
				b.center = new Vector3(b.center.x, b.center.y, 0);
				float d;
				if(Physics.RayBox(ray, b, out d) && d <= distance)
				{
					hits.Add(new RaycastHit2D { point = ray.GetPoint(d), distance = d, collider = c, normal = -direction.normalized });
				}
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
			return hits.Length > 0 ? hits[0] : new RaycastHit2D();
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
		{
			return Colliders(layerMask).Find(c => c.OverlapPoint(point));
		}

		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
		{
			return Colliders(layerMask).FindAll(c => c.OverlapPoint(point)).ToArray();
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
		{
			return Colliders(layerMask).FindAll(c =>
			{
				Vector3 p = c.bounds.ClosestPoint(new Vector3(point.x, point.y, c.bounds.center.z));
				return ((Vector2)p - point).sqrMagnitude <= radius * radius;
			}).ToArray();
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
		{
			Collider2D[] all = OverlapCircleAll(point, radius, layerMask);
			return all.Length > 0 ? all[0] : null;
		}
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

	/// <summary>A 2D collision (no collisions are simulated here).</summary>
	public class Collision2D
	{
		public Collider2D collider { get; internal set; }

		public GameObject gameObject
		{
			get { return this.collider != null ? this.collider.gameObject : null; }
		}
	}
}
