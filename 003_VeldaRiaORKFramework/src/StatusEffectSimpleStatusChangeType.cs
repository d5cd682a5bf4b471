using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Status effect simple status change type.
	/// </summary>
	[EditorSettingInfoAttribute("Status Effect", "Changes status effects.")]
	public class StatusEffectSimpleStatusChangeType : BaseSimpleStatusChangeType
	{
		public StatusEffectChange effect = new StatusEffectChange();
		
		//constructor
		public StatusEffectSimpleStatusChangeType()
		{}
		
		/// <summary>
		/// Use the specified combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public override void Use(Combatant combatant)
		{
			// The combatant is passed as both the user and the target of the effect change.
			this.effect.ChangeEffect(combatant, combatant, false, null, null, null);
		}
	}
}
