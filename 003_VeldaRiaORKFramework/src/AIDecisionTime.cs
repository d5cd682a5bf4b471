namespace VeldaRia.ORKFramework
{
	using System;
	using VeldaRia.Makinom;
	
	/// <summary>
	/// AI decision time.
	/// </summary>
	[Serializable]
	public class AIDecisionTime : VeldaRia.Makinom.BaseData
	{
		[EditorHelp("Min AI Decision Time", "The minimum time an AI controlled combatant needs to decide an action.")]
		public VeldaRia.Makinom.FloatValue<VeldaRia.Makinom.GameObjectSelection> minTime = new VeldaRia.Makinom.FloatValue<VeldaRia.Makinom.GameObjectSelection>(0.0f);
		[EditorHelp("Max AI Decision Time", "The maximum time an AI controlled combatant needs to decide an action.")]
		public VeldaRia.Makinom.FloatValue<VeldaRia.Makinom.GameObjectSelection> maxTime = new VeldaRia.Makinom.FloatValue<VeldaRia.Makinom.GameObjectSelection>(0.0f);

		/// <summary>
		/// Initializes a new instance of the <see cref="AIDecisionTime"/> class.
		/// </summary>
		public AIDecisionTime()
			: base()
		{
		}

		/// <summary>
		/// Gets the time.
		/// </summary>
		/// <returns>The time.</returns>
		/// <param name="combatant">Combatant.</param>
		public float GetTime(Combatant combatant)
		{
			// Both bounds are read through the combatant's Call, so they can differ per fighter.
			// With both at their default 0, the range collapses to 0.
			return VeldaRia.Makinom.UnityWrapper.Range(this.minTime.GetValue(combatant.Call), 
			                                               this.maxTime.GetValue(combatant.Call));
		}
	}
}
