// Stand-in for the base framework (VeldaRia.Makinom): float operators, math functions and interpolations
// used when values are changed.
using System;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Base of the operations a float operator can use.
	/// </summary>
	public abstract class BaseFloatOperator : BaseData
	{
		/// <summary>
		/// Returns the value changed by the change value.
		/// </summary>
		public abstract float Use(float value, float change);
	}

	/// <summary>
	/// Adds the change to the value.
	/// </summary>
	public class AddFloatOperator : BaseFloatOperator
	{
		public override float Use(float value, float change)
		{
			return value + change;
		}

		public override string ToString()
		{
			return "Add";
		}
	}

	/// <summary>
	/// Subtracts the change from the value.
	/// </summary>
	public class SubFloatOperator : BaseFloatOperator
	{
		public override float Use(float value, float change)
		{
			return value - change;
		}

		public override string ToString()
		{
			return "Sub";
		}
	}

	/// <summary>
	/// Multiplies the value with the change.
	/// </summary>
	public class MultiplyFloatOperator : BaseFloatOperator
	{
		public override float Use(float value, float change)
		{
			return value * change;
		}

		public override string ToString()
		{
			return "Multiply";
		}
	}

	/// <summary>
	/// Divides the value by the change (a change of 0 keeps the value).
	/// </summary>
	public class DivideFloatOperator : BaseFloatOperator
	{
		public override float Use(float value, float change)
		{
			return change != 0 ? value / change : value;
		}

		public override string ToString()
		{
			return "Divide";
		}
	}

	/// <summary>
	/// Sets the value to the change.
	/// </summary>
	public class SetFloatOperator : BaseFloatOperator
	{
		public override float Use(float value, float change)
		{
			return change;
		}

		public override string ToString()
		{
			return "Set";
		}
	}

	/// <summary>
	/// Changes a float value with the selected operation (default: add).
	/// </summary>
	public class FloatOperator : BaseData
	{
		[EditorHelp("Operator", "Select the operator used to change the value.", "")]
		public BaseFloatOperator settings = new AddFloatOperator();

		public FloatOperator()
		{
		}

		public FloatOperator(BaseFloatOperator settings)
		{
			this.settings = settings;
		}

		/// <summary>
		/// An operator that sets the value.
		/// </summary>
		public static FloatOperator Set
		{
			get { return new FloatOperator(new SetFloatOperator()); }
		}

		/// <summary>
		/// Returns the value changed by the change value.
		/// </summary>
		public virtual float Use(float value, float change)
		{
			return this.settings != null ? this.settings.Use(value, change) : value + change;
		}

		/// <summary>
		/// Returns the int value changed by the int change value (the result is cut to an int).
		/// </summary>
		public virtual int Use(int value, int change)
		{
			return (int)this.Use((float)value, (float)change);
		}

		/// <summary>
		/// Changes the value by the change value.
		/// </summary>
		public virtual void Use(ref float value, float change)
		{
			value = this.Use(value, change);
		}

		/// <summary>
		/// Changes the int value by the change value (the result is cut to an int).
		/// </summary>
		public virtual void Use(ref int value, float change)
		{
			value = (int)this.Use((float)value, change);
		}

		public override string ToString()
		{
			return this.settings != null ? this.settings.ToString() : "Add";
		}
	}

	/// <summary>
	/// A math function used on a value (e.g. absolute, rounding, square root).
	/// </summary>
	public class MathFunction : BaseData
	{
		/// <summary>
		/// The available functions.
		/// </summary>
		public enum Function
		{
			None,
			Absolute,
			Ceil,
			Floor,
			Round,
			Sqrt,
			Sign
		}

		[EditorHelp("Math Function", "Select the math function used on the value.", "")]
		public Function function = Function.None;

		public MathFunction()
		{
		}

		/// <summary>
		/// Returns the value with the function used on it.
		/// </summary>
		public virtual float Use(float value)
		{
			switch(this.function)
			{
				case Function.Absolute: return Math.Abs(value);
				case Function.Ceil: return (float)Math.Ceiling(value);
				case Function.Floor: return (float)Math.Floor(value);
				case Function.Round: return (float)Math.Round(value);
				case Function.Sqrt: return (float)Math.Sqrt(value);
				case Function.Sign: return Math.Sign(value);
			}
			return value;
		}

		public override string ToString()
		{
			return this.function.ToString();
		}
	}

	/// <summary>
	/// Interpolates a value from start to target over a duration.
	/// The settings keep the type; Init/Tick run an interpolation.
	/// </summary>
	public class Interpolation : BaseData
	{
		/// <summary>
		/// Easing of the interpolation.
		/// </summary>
		public enum Ease
		{
			Linear,
			EaseIn,
			EaseOut,
			EaseInOut
		}

		[EditorHelp("Interpolation", "Select the easing of the interpolation.", "")]
		public Ease ease = Ease.Linear;

		private float start;

		private float target;

		private float duration;

		private float elapsedTime;

		public Interpolation()
		{
		}

		/// <summary>
		/// Returns a new interpolation with the same settings.
		/// </summary>
		public virtual Interpolation GetCopy()
		{
			Interpolation copy = new Interpolation();
			copy.ease = this.ease;
			return copy;
		}

		public float Start
		{
			get { return this.start; }
			set { this.start = value; }
		}

		public float Target
		{
			get { return this.target; }
			set { this.target = value; }
		}

		public float Duration
		{
			get { return this.duration; }
			set { this.duration = value; }
		}

		public float ElapsedTime
		{
			get { return this.elapsedTime; }
			set { this.elapsedTime = value; }
		}

		/// <summary>
		/// True while the elapsed time is below the duration.
		/// </summary>
		public bool IsRunning
		{
			get { return this.elapsedTime < this.duration; }
		}

		/// <summary>
		/// Starts an interpolation from start to target.
		/// </summary>
		public virtual void Init(float start, float target, float duration)
		{
			this.start = start;
			this.target = target;
			this.duration = duration;
			this.elapsedTime = 0;
		}

		/// <summary>
		/// Advances the interpolation by the time and returns the current value.
		/// </summary>
		public virtual float Tick(float time)
		{
			this.elapsedTime += time;
			if(this.elapsedTime >= this.duration)
			{
				this.elapsedTime = this.duration;
				return this.target;
			}
			return this.Interpolate(this.start, this.target, this.elapsedTime / this.duration);
		}

		/// <summary>
		/// Interpolates between two values at t (0-1) with the easing.
		/// </summary>
		public virtual float Interpolate(float from, float to, float t)
		{
			if(t < 0)
			{
				t = 0;
			}
			else if(t > 1)
			{
				t = 1;
			}
			if(this.ease == Ease.EaseIn)
			{
				t = t * t;
			}
			else if(this.ease == Ease.EaseOut)
			{
				t = t * (2 - t);
			}
			else if(this.ease == Ease.EaseInOut)
			{
				t = t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
			}
			return from + (to - from) * t;
		}

		public override string ToString()
		{
			return this.ease.ToString();
		}
	}
}
