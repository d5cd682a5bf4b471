using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Active ability selection.
	/// </summary>
	public class ActiveAbilitySelection : BaseData, IFoldoutInfo
	{
		/// <summary>
		/// Only abilities useable somewhere can be chosen; passive abilities are filtered out in
		/// the editor.
		/// </summary>
		[EditorHelp("Ability", "Select the ability that will be used.", "")]
		[EditorAssetSelectionCondition("useableIn", UseableIn.None, false)]
		/// <summary>
		/// The ability.
		/// </summary>
		public AssetSelection<AbilityAsset> ability = new AssetSelection<AbilityAsset>();
		
		/// <summary>
		/// The editor keeps the level at 1 or above.
		/// </summary>
		[EditorHelp("Ability Level", "Define the level of the ability that will be used.", "")]
		[EditorLimit(1f, false)]
		/// <summary>
		/// The ability level.
		/// </summary>
		public int level = 1;

        #region IFoldoutInfo

        /// <summary>
        /// Gets the foldout information 
		/// (e.g. shows information about the selected abilities in the editor).
        /// </summary>
        /// <returns>The foldout info.</returns>
		public virtual string GetFoldoutInfo()
		{
	        // Shows the level-specific name once an ability is chosen, otherwise the selection's
	        // own text.
	        return this.ability.StoredAsset != null
	                    ? this.ability.StoredAsset.Settings.GetName(this.level)
	                    : this.ability.ToString();
		}

		#endregion

        /// <summary>
        /// Gets the ability.
        /// </summary>
        /// <returns>The ability.</returns>
        /// <param name="combatant">Combatant.</param>
		public AbilityShortcut GetAbility(Combatant combatant)
		{
	        if (this.ability.StoredAsset != null)
	        {
	            // Finds the combatant's ability at this level; the result may be null if the
	            // combatant does not have it.
	            return combatant.Abilities.Get(this.ability.StoredAsset.Settings, this.level, false);
	        }
	        return null;
		}
	
		public AbilityShortcut CreateShortcut(AbilityState state)
		{
	        if (this.ability.StoredAsset != null)
	        {
	            return new AbilityShortcut(this.ability.StoredAsset.Settings, this.level, state);
	        }
	        // With no ability chosen the first ability in the ORK list is used, so this never
	        // returns null.
	        return new AbilityShortcut(ORK.Abilities.Get(0), this.level, state);
		}
	}
}
