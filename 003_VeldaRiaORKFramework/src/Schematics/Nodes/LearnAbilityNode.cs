/*
 * Makes each selected combatant learn abilities. In selected-data mode it passes every stored
 * shortcut to ORK.Access.Combatant.LearnAbility. Otherwise it calls the configured ability
 * selection's own Learn method. The group and display flags are forwarded in both branches. Null
 * combatants are skipped, and the schematic continues with the next node even when nothing was
 * learned.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Learn Ability", "A combatant will learn a defined ability.", "")]
	[NodeInfo("Combatant/Ability")]
	public class LearnAbilityNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Use Selected Data", "Use abilities stored in selected data.", ""),
			EditorSeparator, EditorTitleLabel("Ability Settings")]
		public bool useSelectedData = false;
		[EditorAutoInit, EditorCondition("useSelectedData", true)]
		public SelectedData<SchematicObjectSelection> selectedData;
		/// <summary>
		/// This is an AbilitySelection rather than a plain asset selection. The learn call is
		/// delegated to it, and this node does no stored-asset null check.
		/// </summary>
		[EditorEndCondition, EditorElseCondition, EditorSeparator]
		public AbilitySelection ability = new AbilitySelection();

		[EditorHelp("Group Ability", "The ability will be learned by the group of the actor, i.e. all group members will have access to it.\nIf disabled, only one combatant learns the ability.", ""), 
			EditorSeparator]
		public bool isGroupAbility = false;
		[EditorHelp("Show Notification", "Learning the ability will display a notification.", "")]
		public bool showNotification = true;
		[EditorHelp("Show Console", "Learning the ability will be displayed in the console.", "")]
		public bool showConsole = true;

		/// <summary>
		/// Executes this schematic node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			var combatants = this.usedObject.GetCombatants(schematic);

			if (this.useSelectedData == true)
			{
				var abilities = this.selectedData.GetSelectedData<AbilityShortcut>(schematic, ORKSelectedDataHelper.GetAbilities);
				// Missing or empty selected data leaves all combatants unchanged, without using
				// the ability selection instead.
				if (abilities != null && abilities.Count > 0)
				{
					for (int index = 0; index < combatants.Count; index++)
					{
						if (combatants[index] != null)
						{
							for (int aI = 0; aI < abilities.Count; aI++)
							{
								// The whole shortcut is handed over here, while the forget and
								// reset nodes pass only its Setting.
								ORK.Access.Combatant.LearnAbility(combatants[index], this.isGroupAbility, abilities[aI],
									this.showNotification, this.showConsole);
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
						// Called once per non-null combatant with the same flags. Only an empty
						// combatant list makes this branch do nothing.
						this.ability.Learn(combatants[index], this.isGroupAbility, this.showNotification, this.showConsole);
					}
				}
			}

			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Gets the details of this node.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			// Shows the selected data in selected-data mode and the ability selection otherwise.
			return this.usedObject + ": " + (this.useSelectedData == true ? this.selectedData.ToString() : this.ability.ToString());
		}
	}
}
