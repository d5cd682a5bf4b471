/*
 * Turns a numeric ID, read from a float value, into one object and stores it as selected data. The
 * ID is first optionally looked up among all registered combatants. If no combatant is found, each
 * combatant of the object selection is searched through the enabled content kinds in a fixed
 * order: ability, item, equipment, equipped, AI behaviour, AI ruleset, crafting recipe. The first
 * non-null hit ends the search and runs the success branch; no hit runs the failed branch, while
 * clear mode always succeeds.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Select ID node.
	/// </summary>
	[EditorHelp("Select ID", 
		"Selects content based on a defined ID (e.g. from a float variable) and use it as selected data.\n" +
		"This can be used to select a combatant, ability, item, equipment or other shortcut.", "")]
	[NodeInfo("Value/Selected Data")]
	public class SelectIDNode : BaseSchematicCheckNode
	{
		#region Fields
		/// <summary>
		/// The used object.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		[EditorCondition("searchAbility", true)]
		[EditorCondition("searchItem", true)]
		[EditorCondition("searchEquipment", true)]
		[EditorCondition("searchEquipped", true)]
		[EditorCondition("searchAIBehaviour", true)]
		[EditorCondition("searchAIRuleset", true)]
		[EditorCondition("searchCraftingRecipe", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public SchematicObjectSelection usedObject;
		
		/// <summary>
		/// The data change.
		/// </summary>
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
		[EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> dataChange =
			new SelectedDataChange<SchematicObjectSelection>();
		
		/// <summary>
		/// The ID.
		/// </summary>
		[EditorHelp("ID", "Define the ID that will be used.")]
		[EditorSeparator]
		[EditorTitleLabel("ID Settings")]
		[EditorCondition("dataChange.changeType", ListChangeType.Clear)]
		[EditorElseCondition]
		public FloatValue<SchematicObjectSelection> id =
			new FloatValue<SchematicObjectSelection>();
		
		/// <summary>
		/// The search combatant flag.
		/// </summary>
		[EditorHelp("Search Combatant", 
			"Searches for a combatant in all currently registered combatants " +
			"(e.g. player group, spawned enemy, etc.).", "")]
		[EditorSeparator]
		public bool searchCombatant = false;

		/// <summary>
		/// The search ability flag.
		/// </summary>
		[EditorHelp("Search Ability", "Searches for an ability of a combatant.", "")]
		public bool searchAbility = false;

		/// <summary>
		/// The search item flag.
		/// </summary>
		[EditorHelp("Search Item", "Searches for an item in a combatant's inventory.", "")]
		public bool searchItem = false;

		/// <summary>
		/// The search equipment flag.
		/// </summary>
		[EditorHelp("Search Equipment", "Searches for an equipment in a combatant's inventory.", "")]
		public bool searchEquipment = false;

		/// <summary>
		/// The search equipped flag.
		/// </summary>
		[EditorHelp("Search Equipped", "Searches for an equipped equipment on a combatant.", "")]
		public bool searchEquipped = false;

		/// <summary>
		/// The search AI behaviour flag.
		/// </summary>
		[EditorHelp("Search AI Behaviour", "Searches for an AI behaviour in a combatant's inventory.", "")]
		public bool searchAIBehaviour = false;

		/// <summary>
		/// The search ai ruleset flag.
		/// </summary>
		[EditorHelp("Search AI Ruleset", "Searches for an AI ruleset in a combatant's inventory.", "")]
		public bool searchAIRuleset = false;

		/// <summary>
		/// The search crafting recipe flag.
		/// </summary>
		[EditorHelp("Search Crafting Recipe", "Searches for a crafting recipe in a combatant's inventory.", "")]
		public bool searchCraftingRecipe = false;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="T:VeldaRia.ORKFramework.Schematics.Nodes.SelectIDNode"/> class.
		/// </summary>
		public SelectIDNode()
		{
		}

		/// <summary>
		/// Execute the schematic node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// Set to true only by clear mode or a found object, and it picks the next or failed
			// branch at the end.
			bool success = false;
			// setting nothing
			if (ListChangeType.Clear == this.dataChange.changeType)
			{
				success = true;
				this.dataChange.Change(null, schematic, true);
			}
			else
			{
				// The cast truncates toward zero, so a value of 3.9 gives ID 3 and -1.5 gives -1.
				int tmpID = (int)this.id.GetValue(schematic);
				object obj = null;
				
				// search all combatants
				if (this.searchCombatant)
				{
					// Runs before the content search, so a combatant with this ID is chosen over
					// any content with the same ID.
					obj = ORK.Game.Combatants.Get(tmpID);
				}
				// The per-combatant search only runs when the combatant search is off or found
				// nothing, and it is skipped if the selection is null.
				if (null == obj && null != this.usedObject)
				{
					List<Combatant> combatants = ObjectSelectionExtensions.GetCombatants(this.usedObject, schematic);
					// Combatants are tried in selection order; the first one that yields a match
					// ends the loop, so later combatants are never searched.
					for (var i = 0; i < combatants.Count; i++)
					{
						if (null != combatants[i])
						{
							// Example: with Search Item and Search Equipment on and ID 5, the
							// first combatant is checked for item 5, then equipment 5, before the
							// second combatant is tried.
							obj = Get(combatants[i], tmpID);
							if (null != obj) break;
						}
					}
				}
				// With no match the selected data is left as it was and the failed branch runs.
				if (null != obj)
				{
					success = true;
					this.dataChange.Change(obj, schematic, true);
				}
			}
			// execute next node
			if (success)
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		/// <summary>
		/// Returns the first match among the enabled content kinds, or null. Most kinds map the ID
		/// to a definition through ORK's data lookup and then ask the combatant's own collection
		/// for its instance of that definition.
		/// </summary>
		private object Get(Combatant combatant, int tmpID)
		{
			if (this.searchAbility)
			{
				object obj = combatant.Abilities.Get(ORK.Abilities.Get(tmpID), 
					true);
				if (null != obj)
				{
					return obj;
				}
			}
			if (this.searchItem)
			{
				object obj = combatant.Inventory.Items.Get(ORK.Items.Get(tmpID));
				if (null != obj)
				{
					return obj;
				}
			}
			if (this.searchEquipment)
			{
				object obj = combatant.Inventory.Equipment.Get(ORK.Equipment.Get(tmpID)); 
				if (null != obj)
				{
					return obj;
				}
			}
			if (this.searchEquipped)
			{
				// Slots are scanned by index up to the configured slot count; only equipped slots
				// whose equipment ID equals the ID match.
				for (var i = 0; i < ORK.EquipmentSlots.Count; i++)
				{
					if (combatant.Equipment[i].Equipped && 
						combatant.Equipment[i].Equipment.ID == tmpID)
					{
						// This search compares IDs directly on the equipped instance instead of
						// going through a data lookup, and it returns the slot's equipment object.
						return combatant.Equipment[i].Equipment;
					}
				}
			}
			if (this.searchAIBehaviour)
			{
				object obj = combatant.Inventory.AIBehaviours.Get(ORK.AIBehaviours.Get(tmpID));
				if (null != obj)
				{
					return obj;
				}
			}
			if (this.searchAIRuleset)
			{
				object obj = combatant.Inventory.AIRulesets.Get(ORK.AIRulesets.Get(tmpID));
				if (null != obj)
				{
					return obj;
				}
			}
			if (this.searchCraftingRecipe)
			{
				object obj = combatant.Inventory.Crafting.Get(ORK.CraftingRecipes.Get(tmpID));
				if (null != obj)
				{
					return obj;
				}
			}
			// Reached when no enabled search found anything, including when every search flag is
			// off.
			return null;
		}
		
		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			// In clear mode the ID is not used, so only the data change is shown.
			return this.dataChange + 
				(this.dataChange.IsClear ? "" : " " + this.id);
		}
		
		#region Internal
		/// <summary>
		/// Gets the color of the editor.
		/// </summary>
		/// <value>The color of the editor.</value>
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}
		#endregion
	}
}
