using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Passive ability toggle settings.
	/// </summary>
	public class PassiveAbilityToggleSettings : BaseData
	{
		/// <summary>
		/// The user is the combatant checked against these conditions.
		/// </summary>
		[EditorFoldout("Toggle Conditions", "Toggling this passive ability can depend on valid conditions, e.g. combatant status or variable conditions.\nThe ability's user is used for the checks.", "")]
		[EditorEndFoldout]
		public CombatantGeneralConditionSettings conditions = new CombatantGeneralConditionSettings();
		[EditorFoldout("Toggle Cost", "These settings define how the user's status is affected when the ability is toggled.", "")]
		[EditorEndFoldout]
		public StatusChange useCost = new StatusChange();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.PassiveAbilityToggleSettings"/> class.
		/// </summary>
		public PassiveAbilityToggleSettings()
		{
		}

		/// <summary>
		/// Checks the conditions.
		/// </summary>
		/// <returns><c>true</c> if conditions are valid; otherwise, <c>false</c>.</returns>
		/// <param name="user">User.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Additional data.</param>
		public virtual bool CanToggle(Combatant user, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			// Conditions are checked before costs; both must pass to toggle.
			return this.conditions.Check(user) && this.useCost.CanUse(user, localVariables, selectedData);
		}

		/// <summary>
		/// Toggles this ability.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="ability">Ability.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Additional data.</param>
		public virtual bool Toggle(Combatant user, AbilityShortcut ability, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			if (this.CanToggle(user, localVariables, selectedData))
			{
				// The user pays the cost as both user and target, with factor 1 and the ability as
				// source.
				this.useCost.Use(user, user, null, 1, 1, ability, null, false, null, localVariables, selectedData);
				return true;
			}
			// Nothing is consumed when the conditions or costs fail.
			return false;
		}
	}
}
