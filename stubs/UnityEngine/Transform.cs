// Stand-in for the Unity engine: plain, draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Position, rotation and scale of a game object, with its parent and children (world = the parent chain).</summary>
	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();

		private Transform parentTransform;

		private Vector3 localPos = Vector3.zero;

		private Quaternion localRot = Quaternion.identity;

		private Vector3 localScl = Vector3.one;

		/// <summary>Set when the transform changes; cleared by the caller.</summary>
		public bool hasChanged { get; set; }

		internal void CopyLocal(Transform source)
		{
			this.localPos = source.localPos;
			this.localRot = source.localRot;
			this.localScl = source.localScl;
		}

		internal void TakeOver(Transform old)
		{
			this.CopyLocal(old);
			this.parentTransform = old.parentTransform;
			if(this.parentTransform != null)
			{
				int index = this.parentTransform.children.IndexOf(old);
				this.parentTransform.children[index] = this;
			}
			this.children = old.children;
			foreach(Transform child in this.children)
			{
				child.parentTransform = this;
			}
			old.children = new List<Transform>();
			old.parentTransform = null;
		}

		/// <summary>The parent (null at the root); setting it keeps the world position.</summary>
		public Transform parent
		{
			get { return this.parentTransform; }
			set { this.SetParent(value, true); }
		}

		/// <summary>The top of the hierarchy.</summary>
		public Transform root
		{
			get
			{
				Transform t = this;
				while(t.parentTransform != null)
				{
					t = t.parentTransform;
				}
				return t;
			}
		}

		public void SetParent(Transform parent)
		{
			this.SetParent(parent, true);
		}

		/// <summary>Moves under another parent, keeping the world position, rotation and scale if worldPositionStays.</summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if(parent == this.parentTransform)
			{
				return;
			}
			for(Transform p = parent; p != null; p = p.parentTransform)
			{
				if(p == this)
				{
					return;
				}
			}
			Vector3 pos = this.position;
			Quaternion rot = this.rotation;
			Vector3 scale = this.lossyScale;
			bool wasActive = this.gameObject.activeInHierarchy;
			if(this.parentTransform != null)
			{
				this.parentTransform.children.Remove(this);
			}
			this.parentTransform = parent;
			if(parent != null)
			{
				parent.children.Add(this);
			}
			if(worldPositionStays)
			{
				this.position = pos;
				this.rotation = rot;
				Vector3 ps = parent != null ? parent.lossyScale : Vector3.one;
				this.localScl = new Vector3(ps.x != 0 ? scale.x / ps.x : scale.x, ps.y != 0 ? scale.y / ps.y : scale.y, ps.z != 0 ? scale.z / ps.z : scale.z);
			}
			this.hasChanged = true;
			bool nowActive = this.gameObject.activeInHierarchy;
			if(wasActive != nowActive)
			{
				this.gameObject.ChangeHierarchyActive(nowActive);
			}
		}

		public Transform GetChild(int index)
		{
			if(index < 0 || index >= this.children.Count)
			{
				throw new UnityException("Transform child out of bounds");
			}
			return this.children[index];
		}

		public int GetSiblingIndex()
		{
			// A root transform gives 0 here, whereas Unity gives its place among the root objects
			// of its scene.
			return this.parentTransform != null ? this.parentTransform.children.IndexOf(this) : 0;
		}

		/// <summary>Finds a child by name or path ("a/b").</summary>
		public Transform Find(string n)
		{
			Transform current = this;
			foreach(string part in n.Split('/'))
			{
				if(part.Length == 0)
				{
					continue;
				}
				Transform next = null;
				if(part == "..")
				{
					next = current.parentTransform;
				}
				else
				{
					foreach(Transform child in current.children)
					{
						if(child.name == part)
						{
							next = child;
							break;
						}
					}
				}
				if(next == null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		public IEnumerator GetEnumerator()
		{
			return this.children.ToArray().GetEnumerator();
		}

		public Vector3 localPosition
		{
			get { return this.localPos; }
			set
			{
				this.localPos = value;
				this.hasChanged = true;
			}
		}

		public Quaternion localRotation
		{
			get { return this.localRot; }
			set
			{
				this.localRot = value.normalized;
				this.hasChanged = true;
			}
		}

		public Vector3 localScale
		{
			get { return this.localScl; }
			set
			{
				this.localScl = value;
				this.hasChanged = true;
			}
		}

		public Vector3 localEulerAngles
		{
			get { return this.localRot.eulerAngles; }
			set { this.localRotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return this.parentTransform != null ? this.parentTransform.TransformPoint(this.localPos) : this.localPos; }
			set { this.localPosition = this.parentTransform != null ? this.parentTransform.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return this.parentTransform != null ? this.parentTransform.rotation * this.localRot : this.localRot; }
			set { this.localRotation = this.parentTransform != null ? Quaternion.Inverse(this.parentTransform.rotation) * value : value; }
		}

		public Vector3 eulerAngles
		{
			get { return this.rotation.eulerAngles; }
			set { this.rotation = Quaternion.Euler(value); }
		}

		/// <summary>The world scale (product of the scales up the chain).</summary>
		public Vector3 lossyScale
		{
			// Scales are multiplied axis by axis, ignoring rotations. A child turned 90° about z
			// under a parent scaled (2,1,1) gives (2,1,1) here, while Unity, which reads the scale
			// off the world matrix, gives about (1,2,1).
			get { return this.parentTransform != null ? Vector3.Scale(this.parentTransform.lossyScale, this.localScl) : this.localScl; }
		}

		public Vector3 forward
		{
			get { return this.rotation * Vector3.forward; }
			set { this.rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right
		{
			get { return this.rotation * Vector3.right; }
			set { this.rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 up
		{
			get { return this.rotation * Vector3.up; }
			set { this.rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
		{
			this.position = position;
			this.rotation = rotation;
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = this.localRot * Vector3.Scale(this.localScl, position) + this.localPos;
			return this.parentTransform != null ? this.parentTransform.TransformPoint(p) : p;
		}

		public Vector3 TransformPoint(float x, float y, float z)
		{
			return this.TransformPoint(new Vector3(x, y, z));
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = this.parentTransform != null ? this.parentTransform.InverseTransformPoint(position) : position;
			p = Quaternion.Inverse(this.localRot) * (p - this.localPos);
			return new Vector3(this.localScl.x != 0 ? p.x / this.localScl.x : 0, this.localScl.y != 0 ? p.y / this.localScl.y : 0,
				this.localScl.z != 0 ? p.z / this.localScl.z : 0);
		}

		public Vector3 InverseTransformPoint(float x, float y, float z)
		{
			return this.InverseTransformPoint(new Vector3(x, y, z));
		}

		/// <summary>Rotates a direction from local to world space (no scale).</summary>
		public Vector3 TransformDirection(Vector3 direction)
		{
			return this.rotation * direction;
		}

		public Vector3 TransformDirection(float x, float y, float z)
		{
			return this.TransformDirection(new Vector3(x, y, z));
		}

		public void Rotate(Vector3 eulers)
		{
			this.Rotate(eulers, Space.Self);
		}

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if(relativeTo == Space.Self)
			{
				this.localRotation = this.localRot * q;
			}
			else
			{
				this.rotation = q * this.rotation;
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			this.Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
		{
			this.Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			this.Rotate(axis, angle, Space.Self);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if(relativeTo == Space.Self)
			{
				this.localRotation = this.localRot * Quaternion.AngleAxis(angle, axis);
			}
			else
			{
				this.rotation = Quaternion.AngleAxis(angle, axis) * this.rotation;
			}
		}

		public void LookAt(Transform target)
		{
			this.LookAt(target.position, Vector3.up);
		}

		public void LookAt(Transform target, Vector3 worldUp)
		{
			this.LookAt(target.position, worldUp);
		}

		public void LookAt(Vector3 worldPosition)
		{
			this.LookAt(worldPosition, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - this.position;
			if(dir.sqrMagnitude > 1E-10f)
			{
				this.rotation = Quaternion.LookRotation(dir, worldUp);
			}
		}
	}

	/// <summary>Local or world space.</summary>
	public enum Space
	{
		World = 0, Self = 1
	}

	/// <summary>An engine error.</summary>
	public class UnityException : Exception
	{
		public UnityException()
		{
		}

		public UnityException(string message) : base(message)
		{
		}

		public UnityException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}

	/// <summary>Thrown when a needed component is missing.</summary>
	public class MissingComponentException : Exception
	{
		public MissingComponentException()
		{
		}

		public MissingComponentException(string message) : base(message)
		{
		}
	}

	/// <summary>Thrown when a destroyed object is used.</summary>
	public class MissingReferenceException : Exception
	{
		public MissingReferenceException()
		{
		}

		public MissingReferenceException(string message) : base(message)
		{
		}
	}
}
