/*
 * Resets abilities on each selected combatant by forgetting each one and then learning it again at
 * the configured level. The abilities come from selected data or from one ability asset. For one
 * ability, the forget and learn calls run back to back on the same combatant with the same group
 * and display flags, before the next ability starts. Null combatants are skipped, and an empty
 * selection or missing asset changes nothing. The schematic then continues with the next node.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Reset Ability", "A combatant will forget and relearn a defined ability.", "")]
	[NodeInfo("Combatant/Ability")]
	public class ResetAbilityNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Use Selected Data", "Use abilities stored in selected data.", ""),
			EditorSeparator, EditorTitleLabel("Ability Settings")]
		public bool useSelectedData = false;
		[EditorAutoInit, EditorCondition("useSelectedData", true)]
		public SelectedData<SchematicObjectSelection> selectedData;
		[EditorHelp("Ability", "Select the ability the combatant will forget and relearn.", ""),
			EditorEndCondition, EditorElseCondition,
			EditorSeparator]
		public AssetSelection<AbilityAsset> ability = new AssetSelection<AbilityAsset>();
		/// <summary>
		/// Starts at 1. The same level is used for every relearned ability in either branch,
		/// because only each shortcut's Setting is passed on.
		/// </summary>
		[EditorHelp("Ability Level", "Define the level of the ability that will be learned.", ""),
			EditorLimit(1f, false)]
		public int level = 1;

		[EditorHelp("Group Ability", "The ability will be forgotten and relearned by the group of the actor.\nIf disabled, only one combatant forgets and relearns the ability.", ""), 
			EditorSeparator]
		public bool isGroupAbility = false;
		[EditorHelp("Show Notification", "Forgetting/learning this ability will display a notification.", "")]
		public bool showNotification = true;
		[EditorHelp("Show Console", "Forgetting/learning this ability will be displayed in the console.", "")]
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
				// Missing or empty selected data skips all combatants and does not fall back to
				// the ability asset.
				if (abilities != null && abilities.Count > 0)
				{
					for (int index = 0; index < combatants.Count; index++)
					{
						if (combatants[index] != null)
						{
							for (int aI = 0; aI < abilities.Count; aI++)
							{
								// Forget comes before learn for each ability, and both calls
								// receive the same flags. Example: with level 3, each ability is
								// forgotten and then learned with level 3.
								ORK.Access.Combatant.ForgetAbility(combatants[index], this.isGroupAbility, abilities[aI].Setting,
									this.showNotification, this.showConsole);
								ORK.Access.Combatant.LearnAbility(combatants[index], this.isGroupAbility, 
									abilities[aI].Setting, this.level, this.showNotification, this.showConsole);
							}
						}
					}
				}
			}
			else
			{
				// Checked once; without a stored asset neither forget nor learn runs for any
				// combatant.
				if (this.ability.StoredAsset != null)
				{
					for (int index = 0; index < combatants.Count; index++)
					{
						if (combatants[index] != null)
						{
							ORK.Access.Combatant.ForgetAbility(combatants[index], this.isGroupAbility, 
								this.ability.StoredAsset.Settings, this.showNotification, this.showConsole);
							ORK.Access.Combatant.LearnAbility(combatants[index], this.isGroupAbility, 
								this.ability.StoredAsset.Settings, this.level, this.showNotification, this.showConsole);
						}
					}
				}
			}

			schematic.NodeFinished(this.next);
		}        

        public override string GetNodeDetails()
        {
            // In selected-data mode the level is appended, for example ", level 3". Otherwise the
            // asset's name for that level comes from GetName, or the selection text is shown when
            // no asset is stored.
            return this.usedObject + ": " + (this.useSelectedData == true ? this.selectedData.ToString() + ", level " + this.level :
				(this.ability.StoredAsset != null ? this.ability.StoredAsset.Settings.GetName(this.level) : this.ability.ToString()));
        }
    }
}
