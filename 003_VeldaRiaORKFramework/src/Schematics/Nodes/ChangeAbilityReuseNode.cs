/*
 * Changes the running reuse time or turns of abilities on each selected combatant. It passes the
 * evaluated change value and the chosen float operator to the combatant's battle component. In
 * selected-data mode, every stored ability shortcut is handed over directly. Otherwise a block
 * scope decides which reuse blocks are affected, identified by ability ID, ability type ID or a
 * custom key. The schematic continues with the next node afterwards.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Change Ability Reuse", "Changes the running reuse time/turns of a combatant's abilities matching defined block scope or abilities stored in selected data.", "")]
	[NodeInfo("Combatant/Ability")]
	public class ChangeAbilityReuseNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection useObject = new SchematicObjectSelection();

		[EditorHelp("Use Selected Data", "Use abilities stored in selected data.", ""),
			EditorSeparator, EditorTitleLabel("Ability Settings")]
		public bool useSelectedData = false;
		[EditorAutoInit, EditorCondition("useSelectedData", true),
			EditorLabel("Ignores the ability's reuse settings and changes reuse time in case the ability is blocked.")]
		public SelectedData<SchematicObjectSelection> selectedData;
		[EditorHelp("Block Scope", "Select the scope that will be changed (must match the ability's reuse block scope):\n" +
			"- Single: A defined ability.\n" +
			"- Type: All abilities of a defined ability type (only uses the main type, not secondary types).\n" +
			"- Root Type: All abilities of a defined ability type and all it's sub-types.\n" +
			"- All: All abilities.\n" +
			"- Custom: All abilities using the 'Custom' scope with the same reuse key.", "")]
		[EditorElseCondition, EditorLabel("The ability's reuse settings must match the block scope defined here.")]
		public UseBlockScope scope = UseBlockScope.Single;
		[EditorCondition("scope", UseBlockScope.Single), EditorEndCondition,
			EditorHelp("Ability", "Select the ability that will be changed.", "")]
		public AssetSelection<AbilityAsset> ability = new AssetSelection<AbilityAsset>();
		[EditorCondition("scope", UseBlockScope.Type), 
			EditorCondition("scope", UseBlockScope.RootType), EditorEndCondition,
			EditorHelp("Ability Type", "Select the ability type that will be changed.", "")]
		public AssetSelection<AbilityTypeAsset> abilityType = new AssetSelection<AbilityTypeAsset>();
		[EditorCondition("scope", UseBlockScope.Custom), EditorEndCondition(2), 
			EditorHelp("Reuse Key", "Define the custom reuse key.\nAll abilities/items with the same reuse key will be changed.")]
		public StringValue<SchematicObjectSelection> key = new StringValue<SchematicObjectSelection>();

		[EditorHelp("Change Value", "The value used to change the reuse time/turns."), EditorSeparator]
		public FloatValue<SchematicObjectSelection> changeValue = new FloatValue<SchematicObjectSelection>();
		/// <summary>
		/// Starts as a SetFloatOperator. Changing the operator changes how the change value is
		/// combined with the running reuse value.
		/// </summary>
		public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());

        /// <summary>
        /// Executes this schematic node.
        /// </summary>
        /// <param name="schematic">Schematic.</param>
        public override void Execute(Schematic schematic)
        {
			// Evaluated once, outside both loops, so every combatant and every ability receives
			// the same change value.
			var value = this.changeValue.GetValue(schematic);
            var combatants = this.useObject.GetCombatants(schematic);

			if (this.useSelectedData == true)
			{
				var abilities = this.selectedData.GetSelectedData<AbilityShortcut>(schematic, ORKSelectedDataHelper.GetAbilities);
				// A null or empty selection leaves all combatants untouched; the block scope is
				// not used as a fallback.
				if (abilities != null && abilities.Count > 0)
				{
					for (int index = 0; index < combatants.Count; index++)
					{
						if (combatants[index] != null)
						{
							for (int aI = 0; aI < abilities.Count; aI++)
							{
								// Scope is not checked here. Each stored shortcut is passed as a
								// whole, once per combatant and ability.
								combatants[index].Battle.ChangeReuse(abilities[aI], value, this.floatOperator);
							}
						}
					}
				}
			}
			else
			{
				for (int index = 0; index < combatants.Count; index++)
				{
					if (combatants[index] != null)
					{
						// Only the argument matching the scope carries real data: the ability ID
						// for Single, the type ID for Type and RootType, and the evaluated key for
						// Custom. The other arguments get -1 or an empty string. Example: scope
						// Type with a stored type asset passes -1, that type's ID, and "". A
						// missing asset for the active scope also gives -1. For All the call
						// receives -1, -1 and "".
						combatants[index].Battle.ChangeReuse(UseBlockType.Ability, this.scope, 
							this.scope == UseBlockScope.Single && this.ability.StoredAsset != null ? 
							this.ability.StoredAsset.Settings.ID : -1, 
							(this.scope == UseBlockScope.Type || this.scope == UseBlockScope.RootType) &&
							this.abilityType.StoredAsset != null ? 
							this.abilityType.StoredAsset.Settings.ID : -1,
							this.scope == UseBlockScope.Custom ?
							this.key.GetValue(schematic) : "", value, this.floatOperator);
					}
				}
			}

            schematic.NodeFinished(this.next);
        }        

        public override string GetNodeDetails()
        {
			// Selected-data mode shows the selected data; otherwise only the scope is shown, not
			// the chosen ability, type or key.
			return this.useObject + ": " + (this.useSelectedData == true ? this.selectedData.ToString() : this.scope.ToString());
		}
    }
}
