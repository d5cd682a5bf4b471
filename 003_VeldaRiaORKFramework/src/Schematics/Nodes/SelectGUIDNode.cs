/*
 * Finds a single object by a GUID text and writes it into selected data, or clears selected data,
 * then branches to the next or fail output. In the clear case Execute never reads the GUID.
 * Otherwise it reads the GUID and searches registered combatants first, then the combatants of the
 * used object, asking Get for each one in list order. Get tries the enabled content kinds in a
 * fixed order and returns the first match, so the first combatant and kind that know the GUID
 * decide the result. Only a found object or the clear case take the success output.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Select GUID", "Uses a GUID stored in a string variable to find content and use it as selected data.\n" +
							   "This can be used to select a combatant, ability, item, equipment or other shortcut.\n" +
							   "GUIDs are used to identify unique instances and available for all classes that implement the IGUID interface.",
							   "")]
	[NodeInfo("Value/Selected Data")]
	public class SelectGUIDNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// Hidden in the editor while the change type is Clear, matching Execute, which does not
		/// read it then.
		/// </summary>
		[EditorHelp("GUID", "Define the GUID that will be used.")]
		[EditorSeparator()]
		[EditorTitleLabel("GUID Settings")]
		[EditorCondition("dataChange.changeType", ListChangeType.Clear)]
		[EditorElseCondition()]
		public StringValue<SchematicObjectSelection> guid = new StringValue<SchematicObjectSelection>();

		[EditorHelp("Search Combatant", "Searches for a combatant in all currently registered combatants (e.g. player group, spawned enemy, etc.).", "")]
		[EditorSeparator()]
		public bool searchCombatant = false;

		[EditorHelp("Search Ability", "Searches for an ability of a combatant.", "")]
		public bool searchAbility = false;

		[EditorHelp("Search Item", "Searches for an item in a combatant's inventory.", "")]
		public bool searchItem = false;

		[EditorHelp("Search Equipment", "Searches for an equipment in a combatant's inventory.", "")]
		public bool searchEquipment = false;

		[EditorHelp("Search Equipped", "Searches for an equipped equipment on a combatant.", "")]
		public bool searchEquipped = false;

		[EditorHelp("Search AI Behaviour", "Searches for an AI behaviour in a combatant's inventory.", "")]
		public bool searchAIBehaviour = false;

		[EditorHelp("Search AI Ruleset", "Searches for an AI ruleset in a combatant's inventory.", "")]
		public bool searchAIRuleset = false;

		[EditorHelp("Search Crafting Recipe", "Searches for a crafting recipe in a combatant's inventory.", "")]
		public bool searchCraftingRecipe = false;

		/// <summary>
		/// Its change type decides between clearing and storing; Change receives the found object,
		/// or null when clearing.
		/// </summary>
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
		[EditorEndFoldout()]
		public SelectedDataChange<SchematicObjectSelection> dataChange = new SelectedDataChange<SchematicObjectSelection>();

		/// <summary>
		/// Supplies the combatants whose abilities, inventories and equipment Get searches; when
		/// null, only the global combatant search can run.
		/// </summary>
		[EditorSeparator()]
		[EditorTitleLabel("Combatant")]
		[EditorCondition("searchAbility", true)]
		[EditorCondition("searchItem", true)]
		[EditorCondition("searchEquipment", true)]
		[EditorCondition("searchEquipped", true)]
		[EditorCondition("searchAIBehaviour", true)]
		[EditorCondition("searchAIRuleset", true)]
		[EditorCondition("searchCraftingRecipe", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit()]
		public SchematicObjectSelection usedObject;

		public override void Execute(Schematic schematic)
		{
			bool success = false;
			// Clearing counts as success even though no GUID is looked up.
			if (ListChangeType.Clear == this.dataChange.changeType)
			{
				success = true;
				this.dataChange.Change(null, schematic, true);
			}
			else
			{
				string guid = this.guid.GetValue(schematic);
				// A null or empty GUID skips every search and leads to the fail output.
				if (!string.IsNullOrEmpty(guid))
				{
					object result = null;
					if (this.searchCombatant)
					{
						result = ORK.Game.Combatants.Get(guid);
					}
					// Runs when the global search is off or found nothing. For example, with
					// searchCombatant and searchItem both set and a registered combatant owning
					// the GUID, the combatant is selected and no inventory is searched.
					if (result == null && this.usedObject != null)
					{
						List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
						// The first combatant that yields a match stops the loop, so later
						// combatants are not searched even if they hold the same GUID.
						for (int i = 0; i < combatants.Count; i++)
						{
							if (combatants[i] != null)
							{
								result = this.Get(combatants[i], guid);
								if (result != null)
								{
									break;
								}
							}
						}
					}
					if (result != null)
					{
						success = true;
						this.dataChange.Change(result, schematic, true);
					}
				}
			}
			if (success)
			{
				schematic.NodeFinished(this.next);
				return;
			}
			schematic.NodeFinished(this.nextFail);
		}

		/// <summary>
		/// Checks the enabled sources in the order ability, item, equipment, equipped, AI
		/// behaviour, AI ruleset, crafting recipe. It returns the first non-null hit, or null when
		/// no source is enabled or none matches.
		/// </summary>
		private object Get(Combatant combatant, string guid)
		{
			if (this.searchAbility)
			{
				object ability = combatant.Abilities.Get(guid);
				if (ability != null)
				{
					return ability;
				}
			}
			if (this.searchItem)
			{
				object item = combatant.Inventory.Items.Get(guid);
				if (item != null)
				{
					return item;
				}
			}
			if (this.searchEquipment)
			{
				object equipment = combatant.Inventory.Equipment.Get(guid);
				if (equipment != null)
				{
					return equipment;
				}
			}
			if (this.searchEquipped)
			{
				object equipment2 = combatant.Equipment.Get(guid);
				if (equipment2 != null)
				{
					return equipment2;
				}
			}
			if (this.searchAIBehaviour)
			{
				object aibehaviour = combatant.Inventory.AIBehaviours.Get(guid);
				if (aibehaviour != null)
				{
					return aibehaviour;
				}
			}
			if (this.searchAIRuleset)
			{
				object airuleset = combatant.Inventory.AIRulesets.Get(guid);
				if (airuleset != null)
				{
					return airuleset;
				}
			}
			if (this.searchCraftingRecipe)
			{
				object craftingRecipe = combatant.Inventory.Crafting.Get(guid);
				if (craftingRecipe != null)
				{
					return craftingRecipe;
				}
			}
			return null;
		}

		public override string GetNodeDetails()
		{
			return this.dataChange.ToString()
				+ (this.dataChange.IsClear ? "" : " "
					+ this.guid.ToString());
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}

}
