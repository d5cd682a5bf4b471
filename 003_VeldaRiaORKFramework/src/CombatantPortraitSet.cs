using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Combatant portrait set for specific combatants.
	/// </summary>
	public class CombatantPortraitSet : BaseData
	{
		/// <summary>
		/// The portrait sets.
		/// </summary>
		[EditorArray("Add Portrait", "Adds a portrait to this portrait set.", "", "Remove", "Removes this portrait from the portrait set.", "",
			isMove = true, isCopy = true, foldout = true, foldoutText = new string[] { "Portrait", "Define the portrait that will be used.", "" })]
		public CombatantPrefabViewPortrait[] portrait = new CombatantPrefabViewPortrait[0];

		/// <summary>
		/// Status conditions.
		/// </summary>
		[EditorFoldout("Status Conditions (No Random)", "Optionally use status conditions to determine if a portrait set is used.\n" +
			"Conditions are only used when not using a random portrait set.", "")]
		[EditorEndFoldout]
		public StatusConditionSettings statusConditions = new StatusConditionSettings();

		/// <summary>
		/// The variable condition.
		/// </summary>
		[EditorFoldout("Variable Conditions (No Random)", "Optionally use variable conditions to determine if a portrait set is used.\n" +
			"Conditions are only used when not using a random portrait set.", "")]
		[EditorEndFoldout]
		[EditorTitleLabel("Variable Conditions")]
		[EditorLabel("The combatant's object variables/selected data are available as 'Local' origin.")]
		public VariableCondition<GameObjectSelection> condition = new VariableCondition<GameObjectSelection>();

		/// <summary>
		/// Initializes a new instance of the <see cref="CombatantPortraitSet"/> class.
		/// </summary>
		public CombatantPortraitSet()
		{
		}

		/// <summary>
		/// Check this portrait set for the specified combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual bool Check(Combatant combatant)
		{
			// A null combatant never matches. The status conditions are checked before the
			// variables, and the check stops at the first one that fails.
			return combatant != null
				&& this.statusConditions.Check(combatant)
				&& CheckVariables(combatant);
		}

		/// <summary>
		/// Checks the variables.
		/// </summary>
		/// <returns><c>true</c>, if variables was checked, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>
		public virtual bool CheckVariables(Combatant combatant)
		{
			// Check variables
			return (!this.condition.Has
				|| this.condition.CheckVariables(combatant.Call));
		}

		/// <summary>
		/// Registers to status changes for specific conditions.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="notify">Notify target.</param>
		public virtual void RegisterStatusChanges(Combatant combatant, IStatusChanged notify)
		{
			// Register condition
			this.statusConditions.RegisterStatusChanges(combatant, notify);
		}

		/// <summary>
		/// Unregisters to status changes.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="notify">Notify target.</param>
		public virtual void UnregisterStatusChanges(Combatant combatant, IStatusChanged notify)
		{
			// Unregister condition
			this.statusConditions.UnregisterStatusChanges(combatant, notify);
		}
	};
}
