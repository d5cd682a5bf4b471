// Stand-in for the base framework (VeldaRia.Makinom): values of settings. A value is its plain value,
// or comes from a value type (FloatValue_BaseType etc.) that computes it from the call.
using System.Globalization;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Source of a float value computed from a call.
	/// </summary>
	public abstract class FloatValue_BaseType<T> : BaseData
	{
		/// <summary>
		/// Returns the value for the call.
		/// </summary>
		public abstract float GetValue(IDataCall call);

		/// <summary>
		/// Returns the preview value for the call (the value itself unless a type overrides it).
		/// </summary>
		public virtual float GetValuePreview(IDataCall call)
		{
			return this.GetValue(call);
		}

		/// <summary>
		/// True if the value needs a call to be computed.
		/// </summary>
		public virtual bool NeedsCall
		{
			get { return true; }
		}
	}

	/// <summary>
	/// A float value: the defined value, or the value of its value type.
	/// </summary>
	public class FloatValue<T> : BaseData
	{
		[EditorHelp("Value", "The value that will be used.", "")]
		public float value = 0;

		[EditorHelp("Value Type", "Optionally select a value type that computes the value.", "")]
		public FloatValue_BaseType<T> settings;

		public FloatValue()
		{
		}

		public FloatValue(float value)
		{
			this.value = value;
		}

		/// <summary>
		/// True if the value needs a call to be computed.
		/// </summary>
		public virtual bool NeedsCall
		{
			get { return this.settings != null && this.settings.NeedsCall; }
		}

		/// <summary>
		/// Returns the value.
		/// </summary>
		public virtual float GetValue(IDataCall call)
		{
			return this.settings != null ? this.settings.GetValue(call) : this.value;
		}

		/// <summary>
		/// Returns the preview value.
		/// </summary>
		public virtual float GetValuePreview(IDataCall call)
		{
			return this.settings != null ? this.settings.GetValuePreview(call) : this.value;
		}

		/// <summary>
		/// Sets a plain value (removes the value type).
		/// </summary>
		public virtual void SetValue(float value)
		{
			this.settings = null;
			this.value = value;
		}

		public override string ToString()
		{
			return this.settings != null ? this.settings.ToString() : this.value.ToString(CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// Source of a string value computed from a call.
	/// </summary>
	public abstract class StringValue_BaseType<T> : BaseData
	{
		/// <summary>
		/// Returns the value for the call.
		/// </summary>
		public abstract string GetValue(IDataCall call);

		/// <summary>
		/// True if the value needs a call to be computed.
		/// </summary>
		public virtual bool NeedsCall
		{
			get { return true; }
		}
	}

	/// <summary>
	/// A string value: the defined text, or the value of its value type.
	/// </summary>
	public class StringValue<T> : BaseData
	{
		[EditorHelp("Value", "The value that will be used.", "")]
		public string value = "";

		[EditorHelp("Value Type", "Optionally select a value type that computes the value.", "")]
		public StringValue_BaseType<T> settings;

		public StringValue()
		{
		}

		public StringValue(string value)
		{
			this.value = value;
		}

		public virtual bool NeedsCall
		{
			get { return this.settings != null && this.settings.NeedsCall; }
		}

		/// <summary>
		/// Returns the value.
		/// </summary>
		public virtual string GetValue(IDataCall call)
		{
			return this.settings != null ? this.settings.GetValue(call) : this.value;
		}

		public override string ToString()
		{
			return this.settings != null ? this.settings.ToString() : this.value;
		}
	}

	/// <summary>
	/// Source of a bool value computed from a call.
	/// </summary>
	public abstract class BoolValue_BaseType<T> : BaseData
	{
		/// <summary>
		/// Returns the value for the call.
		/// </summary>
		public abstract bool GetValue(IDataCall call);

		public virtual bool NeedsCall
		{
			get { return true; }
		}
	}

	/// <summary>
	/// A bool value: the defined value, or the value of its value type.
	/// </summary>
	public class BoolValue<T> : BaseData
	{
		[EditorHelp("Value", "The value that will be used.", "")]
		public bool value = false;

		[EditorHelp("Value Type", "Optionally select a value type that computes the value.", "")]
		public BoolValue_BaseType<T> settings;

		public BoolValue()
		{
		}

		public BoolValue(bool value)
		{
			this.value = value;
		}

		public virtual bool NeedsCall
		{
			get { return this.settings != null && this.settings.NeedsCall; }
		}

		/// <summary>
		/// Returns the value.
		/// </summary>
		public virtual bool GetValue(IDataCall call)
		{
			return this.settings != null ? this.settings.GetValue(call) : this.value;
		}

		public override string ToString()
		{
			return this.settings != null ? this.settings.ToString() : this.value.ToString();
		}
	}
}
