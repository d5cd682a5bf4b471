using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Base simple status change type.
	/// </summary>
	public abstract class BaseSimpleStatusChangeType : BaseTypeData
	{
		//constructor
		protected BaseSimpleStatusChangeType()
		{}
		
		/// <summary>
		/// Use the specified combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public abstract void Use(Combatant combatant);
	}
}
