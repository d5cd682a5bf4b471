using VeldaRia.Makinom;
using UnityEngine;
namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Conditional bonus settings.
	/// </summary>
	public class ConditionalBonus : BaseData, IFoldoutInfo
	{
        #region fields
	    #region bonus
		/// <summary>
		/// The bonus.
		/// </summary>
	    [EditorHelp("Status Bonus", "Select the status bonus that will be used.", "")]
	    public AssetSelection<StatusBonusAsset> bonus = new AssetSelection<StatusBonusAsset>();
		#endregion
	    /// <summary>
	    /// The condition set is checked against the combatant each time a bonus is requested, so
	    /// the result can change from call to call.
	    /// </summary>
	    [EditorSeparator]
		/// <summary>
		/// The conditions.
		/// </summary>
		public CombatantGeneralConditionSettings conditions = new CombatantGeneralConditionSettings();
		#endregion

		#region constructors
		#endregion

		#region methods
		/// <summary>
		/// Gets the foldout info.
		/// </summary>
		/// <returns>The foldout info.</returns>
		public virtual string GetFoldoutInfo()
		{
			// Concatenating with an empty string gives the selection's own text and also yields an
			// empty string rather than null.
			return this.bonus + "";
		}
		/// <summary>
		/// Gets the status bonus.
		/// </summary>
		/// <returns>The status bonus.</returns>
		/// <param name="combatant">Combatant.</param>
		public StatusBonus GetStatusBonus(Combatant combatant)
		{
			// A missing asset counts like failed conditions, and the conditions are not evaluated
			// at all in that case.
			if (this.bonus.StoredAsset != null 
				&& this.conditions.Check(combatant) == true)
			{
				return this.bonus.StoredAsset.Settings;
			}
			return null;
		}
		#endregion
	}
}
