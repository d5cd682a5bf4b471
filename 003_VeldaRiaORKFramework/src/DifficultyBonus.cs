using VeldaRia.Makinom;

using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>Difficulty bonus.</summary>
	public class DifficultyBonus : BaseData, IFoldoutInfo
	{
		[EditorHelp("Status Bonus", "Select the status bonus that will be used.", "")]
		public AssetSelection<StatusBonusAsset> bonus = new AssetSelection<StatusBonusAsset>();

		[EditorSeparator]
		public CombatantGeneralConditionSettings conditions = new CombatantGeneralConditionSettings();

		#region --- --- ---

		public virtual string GetFoldoutInfo()
		{
			return this.bonus.ToString();
		}

		/// <summary>
		/// Checks the conditions and returns the status bonus if successful.
		/// </summary>
		/// <returns>The status bonus setting or <c>null</c> on failure.</returns>
		/// <param name="combatant">The combatant.</param>
		public StatusBonus GetStatusBonus(Combatant combatant)
		{
			// Both an assigned status bonus and passing conditions are required; otherwise null is
			// returned.
			if (this.bonus.StoredAsset != null && this.conditions.Check(combatant) == true)
			{
				return this.bonus.StoredAsset.Settings;
			}
			return null;
		}

		#endregion --- --- ---
	}
}
