using VeldaRia.Makinom;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework{
	/// <summary>
	/// Status value fader.
	/// </summary>
	public class StatusValueFader : FadeFloat{

		#region variables

		/// <summary>
		/// The status value.
		/// </summary>
		protected StatusValue statusValue;
		
		/// <summary>
		/// The list of min and max values.
		/// </summary>
		protected List<KeyValuePair<int, int>> minMaxValues;

		/// <summary>
		/// If set to true, this fade will continue the time.
		/// </summary>
		protected bool continueTime=false;

		#endregion
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.StatusValueFader"/> class.
		/// </summary>
		/// <param name="statusValue">Status value.</param>
		public StatusValueFader(StatusValue statusValue) : base(FadeType.Linear, statusValue.Setting.countTime, statusValue.Setting.interpolation){
			this.statusValue=statusValue;
			
			// Only experience values get the list; the min/max members expect it to exist for
			// experience values.
			if(this.statusValue.IsExperience()){
				this.minMaxValues=new List<KeyValuePair<int, int>>();
			}
		}
		
		/// <summary>
		/// Set the fader to given status value fader.
		/// </summary>
		/// <param name="other">Other status value fader.</param>
		public virtual void Set(StatusValueFader other){
			// Copies the other fader's ranges pair by pair, so later changes to either queue don't
			// affect the other. If the other has none, this keeps its own list.
			if(other.minMaxValues!=null){
				this.minMaxValues=new List<KeyValuePair<int, int>>();
				for(int i=0;i<other.minMaxValues.Count;i++){
					this.minMaxValues.Add(new KeyValuePair<int, int>(other.minMaxValues[i].Key, other.minMaxValues[i].Value));
				}
			}
			this.continueTime=other.continueTime;
			
			//set fade
			this.isFading=other.isFading;
			this.reverting=other.reverting;
			this.currentValue=other.currentValue;
			this.interpolation.Start=other.interpolation.Start;
			this.interpolation.Target=other.interpolation.Target;
			this.interpolation.Duration=other.interpolation.Duration;
			this.interpolation.ElapsedTime=other.interpolation.ElapsedTime;
		}
		
		/// <summary>
		/// Adds the minimum maximum value.
		/// </summary>
		/// <param name="min">Minimum.</param>
		/// <param name="max">Max.</param>
		public virtual void AddMinMax(int min, int max){
			// Adds a range only when it differs from the last queued one, so repeated calls for
			// the same level don't stack.
			if(this.statusValue.IsExperience()&&(this.minMaxValues.Count==0||this.minMaxValues[this.minMaxValues.Count-1].Key!=min||this.minMaxValues[this.minMaxValues.Count-1].Value!=max)){
				this.minMaxValues.Add(new KeyValuePair<int, int>(min, max));
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is an overtime fade.
		/// </summary>
		/// <value><c>true</c> if overtime; otherwise, <c>false</c>.</value>
		public virtual bool ContinueTime{
			get{
				return this.continueTime;
			}
			set{
				this.continueTime=value;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance has min max values.
		/// </summary>
		/// <value><c>true</c> if has min max values; otherwise, <c>false</c>.</value>
		public virtual bool HasMinMax{
			get{
				return this.statusValue.IsExperience()&&this.minMaxValues.Count>0;
			}
		}
		
		/// <summary>
		/// Gets the minimum value of the current MinMax.
		/// </summary>
		/// <value>The minimum value.</value>
		public virtual int MinValue{
			get{
				// Reads the oldest queued range; throws if an experience value has an empty queue,
				// so check HasMinMax first.
				return this.statusValue.IsExperience()?this.minMaxValues[0].Key:0;
			}
		}
		
		/// <summary>
		/// Gets the max value of the current MinMax.
		/// </summary>
		/// <value>The max value.</value>
		public virtual int MaxValue{
			get{
				return this.statusValue.IsExperience()?this.minMaxValues[0].Value:0;
			}
		}
		
		/// <summary>
		/// Start the fade with the given values.
		/// </summary>
		/// <param name="startValue">Start value.</param>
		/// <param name="endValue">End value.</param>
		/// <param name="min">Minimum.</param>
		/// <param name="max">Max.</param>
		public virtual void Start(float startValue, float endValue, int min, int max){
			// For experience counted from the level minimum while a fade runs and a level-up is
			// queued, the target is raised by the max of each finished level (what the level-up
			// subtracts) so the fade passes through them.
			if(this.statusValue.IsExperience()&&this.statusValue.Setting.expFromMinimum&&this.isFading&&this.minMaxValues.Count>0&&(this.minMaxValues.Count>1||this.minMaxValues[0].Value!=max)){
				// Queues the new level range unless it is already the last one.
				if(this.minMaxValues[this.minMaxValues.Count-1].Value!=max){
					this.minMaxValues.Add(new KeyValuePair<int, int>(min, max));
				}

				// Example: ranges (0,100) and (100,250) with endValue 30 give a target of 30 + 100
				// = 130 in the current level's terms.
				for(int i=0;i<this.minMaxValues.Count-1;i++){
					endValue+=this.minMaxValues[i].Value;
				}
				
				// With continueTime the running fade just retargets; otherwise the interpolation
				// restarts from startValue with the old duration.
				if(this.continueTime){
					this.interpolation.Target=endValue;
				}
				else{
					this.interpolation.Init(startValue, endValue, this.interpolation.Duration);
				}
			}
			else{
				this.AddMinMax(min, max);

				// Otherwise a running fade that continues time only gets a new target, and
				// anything else starts a fresh fade.
				if(this.isFading&&this.continueTime){
					this.interpolation.Target=endValue;
				}
				else{
					base.Start(startValue, endValue);
				}
			}
		}
		
		/// <summary>
		/// Checks the minimum maximum values.
		/// </summary>
		/// <param name="value">Value.</param>
		public virtual void CheckMinMax(ref float value){
			// Once the fade has ended, the queued ranges are cleared so the next fade starts
			// without old levels.
			if(!this.isFading){
				if(this.minMaxValues!=null){
					this.minMaxValues.Clear();
				}
			}
			else if(this.statusValue.IsExperience()&&this.minMaxValues.Count>0){
				// Passing the current level's max means that level is done: it is dropped from the
				// queue.
				if(value>this.minMaxValues[0].Value){
					if(this.statusValue.Setting.expFromMinimum){
						// For experience counted from minimum, the value and both interpolation
						// ends shift down by that max: a value of 130 after max 100 becomes 30 in
						// the new level.
						value=value-this.minMaxValues[0].Value;
						this.interpolation.Start=this.interpolation.Start-this.minMaxValues[0].Value;
						this.interpolation.Target=this.interpolation.Target-this.minMaxValues[0].Value;
					}
					this.minMaxValues.RemoveAt(0);
				}
			}
		}
	}
}
