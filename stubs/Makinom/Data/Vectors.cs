// Stand-in for the base framework (VeldaRia.Makinom): Vector3 values, random vectors, Vector3 operators
// and ranges (distance between game objects or positions).
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A Vector3 value: the defined vector (x, y, z can come from float values).
	/// </summary>
	public class Vector3Value<T> : BaseData
	{
		public FloatValue<T> x = new FloatValue<T>();

		public FloatValue<T> y = new FloatValue<T>();

		public FloatValue<T> z = new FloatValue<T>();

		public Vector3Value()
		{
		}

		public Vector3Value(Vector3 value)
		{
			this.x = new FloatValue<T>(value.x);
			this.y = new FloatValue<T>(value.y);
			this.z = new FloatValue<T>(value.z);
		}

		public virtual bool NeedsCall
		{
			get { return this.x.NeedsCall || this.y.NeedsCall || this.z.NeedsCall; }
		}

		/// <summary>
		/// Returns the vector.
		/// </summary>
		public virtual Vector3 GetValue(IDataCall call)
		{
			return new Vector3(this.x.GetValue(call), this.y.GetValue(call), this.z.GetValue(call));
		}

		public override string ToString()
		{
			return "(" + this.x + ", " + this.y + ", " + this.z + ")";
		}
	}

	/// <summary>
	/// A random vector between a minimum and maximum vector.
	/// </summary>
	public class RandomVector3 : BaseData
	{
		[EditorHelp("Minimum", "The minimum of the random vector.", "")]
		public Vector3 minimum = Vector3.zero;

		[EditorHelp("Maximum", "The maximum of the random vector.", "")]
		public Vector3 maximum = Vector3.zero;

		public RandomVector3()
		{
		}

		/// <summary>
		/// A random vector, each axis between minimum and maximum.
		/// </summary>
		public virtual Vector3 GetValue()
		{
			return new Vector3(
				Random.Range(this.minimum.x, this.maximum.x),
				Random.Range(this.minimum.y, this.maximum.y),
				Random.Range(this.minimum.z, this.maximum.z));
		}
	}

	/// <summary>
	/// Changes a Vector3 value: add, sub or set.
	/// </summary>
	public class Vector3Operator : BaseData
	{
		[EditorHelp("Operator", "Select how the vector will be changed.", "")]
		public SimpleOperator simpleOperator = SimpleOperator.Add;

		public Vector3Operator()
		{
		}

		public Vector3Operator(SimpleOperator simpleOperator)
		{
			this.simpleOperator = simpleOperator;
		}

		/// <summary>
		/// An operator that sets the vector.
		/// </summary>
		public static Vector3Operator Set
		{
			get { return new Vector3Operator(SimpleOperator.Set); }
		}

		/// <summary>
		/// Returns the value changed by the change.
		/// </summary>
		public virtual Vector3 Use(Vector3 value, Vector3 change)
		{
			if(this.simpleOperator == SimpleOperator.Add)
			{
				return value + change;
			}
			else if(this.simpleOperator == SimpleOperator.Sub)
			{
				return value - change;
			}
			return change;
		}

		public override string ToString()
		{
			return this.simpleOperator.ToString();
		}
	}

	/// <summary>
	/// A range: a game object or position is in range of another game object.
	/// </summary>
	public interface IRange
	{
		/// <summary>
		/// True if everything is in range.
		/// </summary>
		bool IsInfinity { get; }

		bool InRange(GameObject origin, GameObject target);

		bool InRange(Vector3 position, GameObject target);
	}

	/// <summary>
	/// A range of a distance (or infinite).
	/// </summary>
	public class RangeValue : BaseData, IRange
	{
		[EditorHelp("Infinite", "The range is infinite.", "")]
		public bool infinite = false;

		[EditorHelp("Range", "The range distance.", "")]
		[EditorCondition("infinite", false)]
		[EditorEndCondition]
		public float range = 0;

		public RangeValue()
		{
		}

		[EditorHelp("Check Interval", "The time in seconds between range checks.", "")]
		public float interval = 0;

		public RangeValue(float range)
		{
			this.range = range;
		}

		public RangeValue(float range, float interval)
		{
			this.range = range;
			this.interval = interval;
		}

		public virtual bool IsInfinity
		{
			get { return this.infinite; }
		}

		/// <summary>
		/// The range distance (infinity if the range is infinite).
		/// </summary>
		public virtual float GetValue()
		{
			return this.infinite ? float.PositiveInfinity : this.range;
		}

		public virtual bool InRange(GameObject origin, GameObject target)
		{
			return origin != null && target != null &&
				this.InRange(origin.transform.position, target);
		}

		public virtual bool InRange(Vector3 position, GameObject target)
		{
			return this.infinite || (target != null &&
				Vector3.Distance(position, target.transform.position) <= this.range);
		}

		/// <summary>
		/// True if the position is in range of the other position.
		/// </summary>
		public virtual bool InRange(Vector3 position, Vector3 other)
		{
			return this.infinite || Vector3.Distance(position, other) <= this.range;
		}

		/// <summary>
		/// Checks the range: no check, in range or out of range of the target.
		/// </summary>
		public virtual bool Check(RangeCheckType type, Vector3 position, GameObject target, IDataCall call)
		{
			if(type == RangeCheckType.InRange)
			{
				return this.InRange(position, target);
			}
			else if(type == RangeCheckType.OutOfRange)
			{
				return target != null && !this.InRange(position, target);
			}
			return true;
		}

		/// <summary>
		/// Sets result to the in range state (out of range with invert).
		/// </summary>
		public virtual void CheckInRangeStatus(Vector3 position, Vector3 other, bool invert, ref bool result)
		{
			result = this.InRange(position, other) != invert;
		}

		/// <summary>
		/// Sets result to the in range state of the game object (out of range with invert).
		/// </summary>
		public virtual void CheckInRangeStatus(Vector3 position, GameObject other, bool invert, ref bool result)
		{
			result = other != null && this.InRange(position, other) != invert;
		}

		public override string ToString()
		{
			return this.infinite ? "Infinity" : this.range.ToString();
		}
	}

	public class Vector3VariableSorter : BaseVariableSorter
	{
		public Vector3VariableSorter(string key, bool inverse) : base(key, inverse)
		{
		}

		protected override int Compare(VariableHandler x, VariableHandler y)
		{
			return x.GetVector3(this.key).magnitude.CompareTo(y.GetVector3(this.key).magnitude);
		}
	}

	/// <summary>
	/// Sorts by one axis of a Vector3 variable.
	/// </summary>
	public class AxisVector3VariableSorter : BaseVariableSorter
	{
		protected AxisType axis;

		public AxisVector3VariableSorter(string key, AxisType axis, bool inverse) : base(key, inverse)
		{
			this.axis = axis;
		}

		protected override int Compare(VariableHandler x, VariableHandler y)
		{
			Vector3 a = x.GetVector3(this.key);
			Vector3 b = y.GetVector3(this.key);
			if(this.axis == AxisType.X)
			{
				return a.x.CompareTo(b.x);
			}
			else if(this.axis == AxisType.Y)
			{
				return a.y.CompareTo(b.y);
			}
			return a.z.CompareTo(b.z);
		}
	}

	public partial class VariableSet<T>
	{
		/// <summary>
		/// Changes a Vector3 variable (optionally normalized).
		/// </summary>
		public virtual void ChangeVector3(IDataCall call, VariableHandler handler, string key, Vector3 value, Vector3Operator op, bool normalize)
		{
			if(handler != null)
			{
				Vector3 result = op.Use(handler.GetVector3(key), value);
				handler.Set(key, normalize ? result.normalized : result);
			}
		}
	}
}
