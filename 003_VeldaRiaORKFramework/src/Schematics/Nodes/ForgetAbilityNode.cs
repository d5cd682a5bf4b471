/*
 * Makes each selected combatant forget abilities through ORK.Access.Combatant.ForgetAbility. The
 * abilities come from selected data or from one ability asset. The group flag and both display
 * flags are passed through unchanged on every call. Null combatants are skipped, and an empty
 * selection or missing asset leaves all combatants unchanged. The schematic continues with the
 * next node in every case.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Forget Ability", "A combatant will forget a defined ability.", "")]
	[NodeInfo("Combatant/Ability")]
	public class ForgetAbilityNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Use Selected Data", "Use abilities stored in selected data.", ""),
			EditorSeparator, EditorTitleLabel("Ability Settings")]
		public bool useSelectedData = false;
		[EditorAutoInit, EditorCondition("useSelectedData", true)]
		public SelectedData<SchematicObjectSelection> selectedData;
		[EditorHelp("Ability", "Select the ability the combatant will forget.", ""),
			EditorEndCondition, EditorElseCondition,
			EditorSeparator]
		public AssetSelection<AbilityAsset> ability = new AssetSelection<AbilityAsset>();

		/// <summary>
		/// Passed as-is to ForgetAbility. The node still makes one call per selected combatant, so
		/// selecting several members of one group leads to several calls.
		/// </summary>
		[EditorHelp("Group Ability", "The ability will be forgotten by the group of the actor, i.e. all group members that only had the ability through group abilities will not be able to use it any longer.\nIf disabled, only one combatant forgets the ability.", ""), 
			EditorSeparator]
		public bool isGroupAbility = false;
		[EditorHelp("Show Notification", "Forgetting this ability will display a notification.", "")]
		public bool showNotification = true;
		[EditorHelp("Show Console", "Forgetting this ability will be displayed in the console.", "")]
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
				// A null or empty selection skips every combatant without falling back to the
				// ability asset.
				if (abilities != null && abilities.Count > 0)
				{
					for (int index = 0; index < combatants.Count; index++)
					{
						if (combatants[index] != null)
						{
							for (int aI = 0; aI < abilities.Count; aI++)
							{
								// Each shortcut's Setting is passed, once per combatant and
								// ability. With two combatants and two abilities this makes four
								// calls.
								ORK.Access.Combatant.ForgetAbility(combatants[index], this.isGroupAbility, abilities[aI].Setting,
									this.showNotification, this.showConsole);
							}
						}
					}
				}
			}
			else
			{
				// Checked once before the loop; without a stored asset no combatant is visited.
				if (this.ability.StoredAsset != null)
				{
					for (int index = 0; index < combatants.Count; index++)
					{
						if (combatants[index] != null)
						{
							ORK.Access.Combatant.ForgetAbility(combatants[index], this.isGroupAbility, 
								this.ability.StoredAsset.Settings, this.showNotification, this.showConsole);
						}
					}
				}
			}

            // Reached on every path, so an empty result never stops the schematic.
            schematic.NodeFinished(this.next);
        }

		/// <summary>
		/// Gets the details of this node.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			// Shows the selected data in selected-data mode and the chosen ability otherwise.
			return  this.usedObject + ": " + (this.useSelectedData == true ? this.selectedData.ToString() : this.ability.ToString());
		}
	}
}
