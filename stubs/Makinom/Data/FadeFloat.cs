// Stand-in for the base framework (VeldaRia.Makinom): fades a float value from a start to an end value
// over time (e.g. counting a displayed value up to the real one).

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Fades a float value over a time using an interpolation.
	/// </summary>
	public class FadeFloat
	{
		protected FadeType type;

		protected float time;

		protected bool inPause;

		protected bool isFading = false;

		protected bool reverting = false;

		protected float currentValue = 0;

		protected Interpolation interpolation;

		public FadeFloat(FadeType type, float time, Interpolation interpolation) : this(type, time, interpolation, false)
		{
		}

		public FadeFloat(FadeType type, float time, Interpolation interpolation, bool inPause)
		{
			this.type = type;
			this.time = time;
			this.inPause = inPause;
			this.interpolation = interpolation != null ? interpolation.GetCopy() : new Interpolation();
		}

		/// <summary>
		/// True while the value is fading.
		/// </summary>
		public virtual bool IsFading
		{
			get { return this.isFading; }
		}

		/// <summary>
		/// Starts fading from the start to the end value.
		/// </summary>
		public virtual void Start(float startValue, float endValue)
		{
			this.interpolation.Init(startValue, endValue, this.time);
			this.currentValue = startValue;
			this.reverting = false;
			this.isFading = this.time > 0 && startValue != endValue;
			if(!this.isFading)
			{
				this.currentValue = endValue;
			}
		}

		/// <summary>
		/// Advances the fade by the time and writes the current value.
		/// </summary>
		public virtual void Tick(ref float value, float time)
		{
			if(this.isFading)
			{
				this.currentValue = this.interpolation.Tick(time);
				if(!this.interpolation.IsRunning)
				{
					this.currentValue = this.interpolation.Target;
					this.isFading = false;
				}
				value = this.currentValue;
			}
		}

		/// <summary>
		/// Stops fading at the current value.
		/// </summary>
		public virtual void Stop()
		{
			this.isFading = false;
		}
	}
}
