/*
 * Writes the classes equipped in combatants' class slots into the schematic's selected data, or
 * clears that data. Execute chooses among three paths: the clear mode, a list collected from many
 * combatants, or a single combatant's slot or slots. Each path that reads slots filters by
 * availability and equipment and, when enabled, by item type, then hands the result to the
 * selected data change. The schematic always continues to the next node, even when nothing was
 * selected.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Select Equipped Class", "Uses classes currently equipped on a combatant's class slots as selected data.", "")]
	[NodeInfo(new string[]
	{
		"Value/Selected Data",
		"Combatant/Class"
	})]
	public class SelectEquippedClassNode : BaseSchematicNode
	{
		[EditorHelp("Item Type", "Select the item type that will be used to limit the class.", "")]
		[EditorCondition("limitItemType", true)]
		[EditorAutoInit]
		public AssetSelection<ItemTypeAsset> itemType;
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
		[EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> dataChange = new SelectedDataChange<SchematicObjectSelection>();
		[EditorHelp("All Class Slots", "Use all currently equipped classes of the combatant.\nIf disabled, only the classes of a defined class slot will be used.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Class Slot Settings")]
		[EditorCondition("dataChange.changeType", ListChangeType.Clear)]
		[EditorElseCondition]
		public bool allSlots = false;
		[EditorHelp("Class Slot", "Select the class slot which's current class will be used.", "")]
		[EditorCondition("allSlots", false)]
		[EditorEndCondition]
		public AssetSelection<ClassSlotAsset> classSlot = new AssetSelection<ClassSlotAsset>();
		[EditorHelp("Limit Item Type", "Limit the class to a defined item type and its sub-types.", "")]
		public bool limitItemType = false;
		[EditorHelp("Use Sub-Types", "The sub-types of the defined item type will also be used.", "")]
		[EditorEndCondition]
		public bool useSubTypes = true;
		// This switches Execute to the list path, which gathers classes from every selected
		// combatant, optionally widened by the scope.
		[EditorHelp("Use All Combatants", "The classes of all combatants will be set as selected data.\nIf disabled, only the first available class will be set as selected data.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Combatant Settings")]
		public bool allCombatants = false;
		[EditorHelp("Combatant Scope", "Select the scope that will be used:\n- Current: The combatant itself.\n- Battle: The members of the combatant's battle group.\n- Group: All members of the combatant's group (in the order they joined).\n- Non Battle: The members not in the combatant's battle group.\n- Battle Reserve: The members in the combatant group's battle reserve (same as 'Non Battle' for non-player groups).\n- Non Battle Reserve: The members not in the combatant's battle group or battle reserve (same as 'Non Battle' for non-player groups).\n- Group Battle Sorted: All members of the combatant's group, but first listing battle members, followed by battle reserve and finally the rest of the members.", "")]
		[EditorCondition("allCombatants", true)]
		[EditorEndCondition]
		public MenuCombatantScope combatantScope = MenuCombatantScope.Current;
		[EditorEndCondition]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		public override void Execute(Schematic schematic)
		{
			// Clear mode returns before any combatant lookup, so the slot and combatant settings
			// don't matter there.
			if (ListChangeType.Clear == this.dataChange.changeType)
			{
				this.dataChange.Change(null, schematic, true);
				schematic.NodeFinished(this.next);
				return;
			}
			// The filter type is resolved once for all paths and stays null unless limiting is on
			// and an item type asset is set.
			ItemType type = (this.limitItemType && this.itemType.StoredAsset != null) ? this.itemType.StoredAsset.Settings : null;
			if (this.allCombatants)
			{
				List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
				List<ClassShortcut> classes = new List<ClassShortcut>();
				// For any scope but Current, the selection is replaced by the members that each
				// selected combatant's group returns for that scope, all appended to one list
				// through the ref parameter. Two selected combatants of the same group therefore
				// add that group's members twice, and the Contains checks below keep the class
				// list free of duplicates.
				if (MenuCombatantScope.Current != this.combatantScope)
				{
					List<Combatant> members = new List<Combatant>();
					for (int i = 0; i < combatants.Count; i++)
					{
						combatants[i].Group.GetMembers(this.combatantScope, ref members);
					}
					combatants = members;
				}
				for (int j = 0; j < combatants.Count; j++)
				{
					if (combatants[j] != null)
					{
						if (this.allSlots)
						{
							// Slot indices run over the global class slot count, so every
							// combatant is read at the same indices. A class is added only when
							// its slot is available and equipped, it isn't already listed and,
							// with limiting on, it has an item type matching the filter.
							for (int k = 0; k < ORK.ClassSlots.Count; k++)
							{
								if (combatants[j].Class[k].Available && combatants[j].Class[k].Equipped)
								{
									ClassShortcut equippedClass = combatants[j].Class[k].Class;
									if (equippedClass != null && !classes.Contains(equippedClass) && (!this.limitItemType || (equippedClass.ItemType != null && equippedClass.ItemType.IsType(type, this.useSubTypes))))
									{
										classes.Add(equippedClass);
									}
								}
							}
						}
						else if (this.classSlot.StoredAsset != null)
						{
							// Single-slot mode looks up the slot by its settings, and with no slot
							// asset set the combatant contributes nothing.
							ClassSlot slot = combatants[j].Class.GetSlot(this.classSlot.StoredAsset.Settings);
							if (slot.Available && slot.Equipped)
							{
								ClassShortcut slotClass = slot.Class;
								if (slotClass != null && !classes.Contains(slotClass) && (!this.limitItemType || (slotClass.ItemType != null && slotClass.ItemType.IsType(type, this.useSubTypes))))
								{
									classes.Add(slotClass);
								}
							}
						}
					}
				}
				// The collected list is passed even when it is empty.
				this.dataChange.Change(classes, schematic, true);
				schematic.NodeFinished(this.next);
				return;
			}
			// Without allCombatants only one combatant is read from the selection, and a null
			// combatant skips every change.
			Combatant combatant = this.usedObject.GetCombatant(schematic);
			if (combatant != null)
			{
				if (this.allSlots)
				{
					List<ClassShortcut> classes = new List<ClassShortcut>();
					for (int l = 0; l < ORK.ClassSlots.Count; l++)
					{
						if (combatant.Class[l].Available && combatant.Class[l].Equipped)
						{
							ClassShortcut equippedClass = combatant.Class[l].Class;
							if (equippedClass != null && !classes.Contains(equippedClass) && (!this.limitItemType || (equippedClass.ItemType != null && equippedClass.ItemType.IsType(type, this.useSubTypes))))
							{
								classes.Add(equippedClass);
							}
						}
					}
					this.dataChange.Change(classes, schematic, true);
					schematic.NodeFinished(this.next);
					return;
				}
				if (this.classSlot.StoredAsset != null)
				{
					// Unlike the other paths, this one passes a single class instead of a list.
					// When the slot is unavailable, unequipped or filtered out, Change is never
					// called, so the selected data keeps its previous content.
					ClassSlot slot = combatant.Class.GetSlot(this.classSlot.StoredAsset.Settings);
					if (slot.Available && slot.Equipped)
					{
						ClassShortcut slotClass = slot.Class;
						if (slotClass != null && (!this.limitItemType || (slotClass.ItemType != null && slotClass.ItemType.IsType(type, this.useSubTypes))))
						{
							this.dataChange.Change(slotClass, schematic, true);
						}
					}
				}
			}
			schematic.NodeFinished(this.next);
		}
		public override string GetNodeDetails()
		{
			// Clear mode shows only the data change text. Otherwise the selection, an '(all)'
			// marker and either 'all slots' or the slot text are appended.
			return this.dataChange.ToString() + (this.dataChange.IsClear ? "" : (" " + this.usedObject.ToString() + (this.allCombatants ? " (all) " : " ") + (this.allSlots ? "all slots" : this.classSlot.ToString())));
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
