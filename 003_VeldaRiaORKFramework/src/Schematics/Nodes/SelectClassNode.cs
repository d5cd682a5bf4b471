/*
 * Schematic node that stores class shortcuts of combatants as selected data, or clears that data,
 * then continues with the next node. A clear change type skips all lookups. Otherwise the node
 * gathers all classes, the current single-class or one chosen class, optionally filtered by item
 * type. With all combatants enabled, classes from every selected combatant, or from their group
 * members for a non-current scope, go into one list that CheckClass keeps free of repeats.
 * Otherwise only the combatant from GetCombatant is read, and a single found class is stored as
 * one value.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Schematic node: Select Class.
	/// </summary>
	[NodeInfo(@"Value/Selected Data", @"Combatant/Class")]
	[EditorHelp(@"Select Class", @"Uses classes of a combatant as selected data.", @"")]
	public class SelectClassNode : BaseSchematicNode
	{
		/// <summary>
		/// Its changeType decides whether Execute clears the data or stores the classes it finds.
		/// </summary>
		[EditorFoldout(@"Selected Data Settings", @"Define which selected data will be changed.", @"")]
		[EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> dataChange = new SelectedDataChange<SchematicObjectSelection>();
		
		[EditorHelp(@"All Classes", @"Use all classes of the combatant.
If disabled, only the defined class will be used.", @"")]
		[EditorSeparator]
		[EditorTitleLabel(@"Class Settings")]
		[EditorCondition(@"dataChange.changeType", ListChangeType.Clear)]
		[EditorElseCondition]
		public bool allClasses = false;
		
		[EditorHelp(@"Use Current Class", @"Use the current single-class of the combatant.")]
		[EditorCondition("allClasses", false)]
		public bool useCurrentClass = false;
		
		[EditorHelp(@"Class", @"Select the class that will be used.", @"")]
		[EditorCondition("useCurrentClass", false)]
		[EditorEndCondition(2)]
		public AssetSelection<ClassAsset> useClass = new AssetSelection<ClassAsset>();
		
		[EditorHelp(@"Limit Item Type", @"Limit the class to a defined item type and its sub-types.", @"")]
		public bool limitItemType = false;
		
		[EditorHelp(@"Item Type", @"Select the item type that will be used to limit the class.", @"")]
		[EditorCondition("limitItemType", true)]
		[EditorAutoInit]
		public AssetSelection<ItemTypeAsset> itemType;
		
		[EditorHelp(@"Use Sub-Types", @"The sub-types of the defined item type will also be used.", @"")]
		[EditorEndCondition]
		public bool useSubTypes = true;
		
		[EditorHelp(@"Use All Combatants", @"The classes of all combatants will be set as selected data.
If disabled, only the first available class will be set as selected data.", @"")]
		[EditorSeparator]
		[EditorTitleLabel(@"Combatant Settings")]
		public bool allCombatants = false;
		
		[EditorHelp(@"Combatant Scope", @"Select the scope that will be used:
- Current: The combatant itself.
- Battle: The members of the combatant's battle group.
- Group: All members of the combatant's group (in the order they joined).
- Non Battle: The members not in the combatant's battle group.
- Battle Reserve: The members in the combatant group's battle reserve (same as 'Non Battle' for non-player groups).
- Non Battle Reserve: The members not in the combatant's battle group or battle reserve (same as 'Non Battle' for non-player groups).
- Group Battle Sorted: All members of the combatant's group, but first listing battle members, followed by battle reserve and finally the rest of the members.", @"")]
		[EditorCondition("allCombatants", true)]
		[EditorEndCondition]
		public MenuCombatantScope combatantScope = MenuCombatantScope.Current;
		
		[EditorEndCondition]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		public override void Execute(Schematic schematic)
		{
			if (ListChangeType.Clear == this.dataChange.changeType)
			{
				// In clear mode no combatant is read and null is handed over as the data.
				this.dataChange.Change(null, schematic, true);
			}
			else
			{
				// The filter type is set only when limiting is on and an item type asset is
				// chosen; otherwise tmpType is null.
				ItemType tmpType = (limitItemType == true && this.itemType.StoredAsset != null) == true ? this.itemType.StoredAsset.Settings : null;
				
				if (this.allCombatants == true)
				{
					List<Combatant> combatantList = this.usedObject.GetCombatants(schematic as IDataCall);
					List<ClassShortcut> classList = new List<ClassShortcut>();
					
					// For any scope other than Current, the selected combatants are replaced by
					// the list that GetMembers fills, by reference, for each of them.
					if (this.combatantScope != MenuCombatantScope.Current)
					{
						List<Combatant> tmpCombatantList = new List<Combatant>();
						for (int i = 0; i < combatantList.Count; i++)
						{
							combatantList[i].Group.GetMembers(combatantScope, ref tmpCombatantList);
						}
						combatantList = tmpCombatantList;
					}
					
					for (int i = 0; i < combatantList.Count; i++)
					{
						if (combatantList[i] != null)
						{
							// The class sources are checked in priority order: all classes, then
							// the current class, then the chosen class asset. If none applies,
							// this combatant adds nothing.
							if (this.allClasses == true)
							{
								List<ClassShortcut> list = combatantList[i].Class.GetClasses();
								for (int j = 0; j < list.Count; j++)
								{
									CheckClass(classList, list[j], tmpType);
								}
							}
							else if (this.useCurrentClass == true)
							{
								CheckClass(classList, combatantList[i].Class.Current, tmpType);
							}
							else if (this.useClass.StoredAsset != null)
							{
								CheckClass(classList, combatantList[i].Class.GetClass(this.useClass.StoredAsset.Settings), tmpType);
							}
						}
					}
					// The combined list is stored even when it is empty, for example when no
					// combatant had a matching class.
					this.dataChange.Change(classList, schematic, true);
				}
				else
				{
					Combatant combatant = this.usedObject.GetCombatant(schematic as IDataCall);
					if (combatant != null)
					{
						if (this.allClasses == true)
						{
							List<ClassShortcut> classList = new List<ClassShortcut>();
							List<ClassShortcut> list = combatant.Class.GetClasses();
							for (int j = 0; j < list.Count; j++)
							{
								CheckClass(classList, list[j], tmpType);
							}
							// This single-combatant branch still stores a list, filtered and
							// de-duplicated through CheckClass like the multi-combatant path.
							this.dataChange.Change(classList, schematic, true);
						}
						else if (this.useCurrentClass == true)
						{
							ClassShortcut tmp = combatant.Class.Current;
							// The single class is stored as one value rather than a list. Nothing
							// is stored when the class is missing or fails the same item type test
							// that CheckClass uses.
							if (tmp != null && (limitItemType == false || tmp.ItemType != null && tmp.ItemType.IsType(tmpType, useSubTypes)))
							{
								this.dataChange.Change(tmp, schematic, true);
							}
						}
						else if (this.useClass.StoredAsset != null)
						{
							// GetClass looks up the combatant's own shortcut for the chosen class
							// settings; if it returns null, nothing is stored.
							ClassShortcut tmp = combatant.Class.GetClass(this.useClass.StoredAsset.Settings);
							if (tmp != null && (limitItemType == false || tmp.ItemType != null && tmp.ItemType.IsType(tmpType, useSubTypes) == true))
							{
								this.dataChange.Change(tmp, schematic, true);
							}
						}
					}
				}
			}
			schematic.NodeFinished(next);
		}
		
		/// <summary>
		/// Adds instance only if it is non-null and not already in classes. When limitItemType is
		/// on, its item type must also be set and accepted by IsType against tmpType and
		/// useSubTypes. For example, the same shortcut reached through two combatants is added
		/// once.
		/// </summary>
		protected virtual void CheckClass(List<ClassShortcut> classes, ClassShortcut instance, ItemType tmpType)
		{
			if (instance != null && classes.Contains(instance) == false
				&& (limitItemType == false || (instance.ItemType != null && instance.ItemType.IsType(tmpType, useSubTypes) == true)))
			{
				classes.Add(instance);
			}
		}
		
		public override string GetNodeDetails()
		{
			// Shows the change text; unless it is a clear, it adds the object, " (all) " when
			// allCombatants is on, and "all classes" or the chosen class text.
			return this.dataChange + (this.dataChange.IsClear ? "" : " " + this.usedObject + (this.allCombatants == true ? " (all) " : " ")
				+ (this.allClasses == true ? "all classes" : this.useClass.ToString()));
		}
		
		/// <summary>
		/// Gives the node the editor color used for value nodes.
		/// </summary>
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}
}
