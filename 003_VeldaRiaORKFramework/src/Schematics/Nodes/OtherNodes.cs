/*
 * Schematic nodes that work on equipment taken from a schematic's selected data. They check
 * durability, status values and item types, change or store status values, add level points or
 * level-ups, and tell equipment viewers on game objects to look for their combatant. Each node
 * turns its selected data into EquipShortcut entries through ORKSelectedDataHelper (GetEquipment,
 * or GetFirstEquipment for one item), acts on the non-null entries and ends with
 * schematic.NodeFinished. Check nodes go to next on success and nextFail otherwise, combining
 * per-item results by their Needed setting. Two of the check nodes can also copy the matching
 * equipment into other selected data through a SelectedDataChange.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	//--------------------------------------------------
	#region CheckSelectedDurabilityNode
	//--------------------------------------------------
	[EditorHelp("Check Selected Durability", "Checks the durability of an equipment stored in selected data.\n" +
		"Only equipment that uses durability will be checked.\n" +
		"If the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo(new string[]{"Inventory/Equipment", "Check/Inventory"})]
	public class CheckSelectedDurabilityNode : BaseSchematicCheckNode
	{
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();
		
		[EditorHelp("Needed", "Either all or only one equipment's check must be valid.")]
		public Needed needed = Needed.One;
		
		[EditorSeparator()]
		[EditorTitleLabel("Check Settings")]
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();
		
		// Only two links are possible, so an empty or fully skipped selection still ends in one of
		// them; CheckDurability decides which.
		public override void Execute(Schematic schematic)
		{
			List<EquipShortcut> list = selectedData.GetSelectedData<EquipShortcut>(schematic,
				ORKSelectedDataHelper.GetEquipment);
			
			if(this.CheckDurability(list, schematic) == true)
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		// Combines the per-item results by Needed and exits early where it can. In One mode it
		// returns true at the first passing item, and in All mode it returns false at the first
		// failing item. Null entries and items whose durability equals -1 are skipped, so they
		// neither pass nor fail. Example with durabilities -1, 30 and 80 and a 'greater than 50'
		// check: in One mode the first is skipped, 30 fails without exiting and 80 returns true.
		// In All mode, 30 returns false at once.
		private bool CheckDurability(List<EquipShortcut> list, Schematic schematic)
		{
			for(int i = 0; i < list.Count; ++i)
			{
				if(list[i] != null &&
					list[i].Durability.Equals(-1f) == false)
				{
					if(this.check.Check(list[i].Durability, schematic) == true)
					{
						if(Needed.One == this.needed)
						{
							return true;
						}
					}
					else if(this.needed == Needed.All)
					{
						return false;
					}
				}
			}
			
			// Reached only without an early exit. In All mode nothing failed, so the result is
			// true; in One mode nothing passed, so it is false. An empty list, or one where every
			// item is skipped, gives true for All and false for One.
			return this.needed == Needed.All;
		}
		
		public override string GetNodeDetails()
		{
			return this.selectedData.ToString() + ": " + this.check.ToString();
		}
	}
	#endregion
	
	
	//--------------------------------------------------
	#region ChangeEquipStatusValueNode
	//--------------------------------------------------
	[EditorHelp("Change Equip Status Value", "Changes a status value bonus of equipment currently stored in selected data.\n" +
		"Please note that this doesn't trigger status recalculations on combatants " +
		"wearing the equipment, use a 'Recalculate Combatant Status' node on those combatants to take " +
		"the changed status value bonuses of the equipment into account.", "")]
	[NodeInfo(new string[]{"Value/Selected Data", "Inventory/Equipment"})]
	public class ChangeEquipStatusValueNode : BaseSchematicNode
	{
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();
		
		[EditorHelp("Status Value", "Select the 'Normal' type status value that will be changed.")]
		[EditorSeparator()]
		[EditorTitleLabel("Status Value Changes")]
		[EditorAssetSelectionCondition("type", StatusValueType.Normal, true)]
		public AssetSelection<StatusValueAsset> statusValue = new AssetSelection<StatusValueAsset>();
		
		public FloatOperator changeOP = new FloatOperator();
		
		[EditorHelp("Value", "Define the value that will be used.")]
		public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();
		
		// Without a status value asset nothing changes, but the node still finishes to next. For
		// each equipment, the instance value is read by status ID, changeOP applies the node value
		// to it, and the result is written back under the same ID.
		public override void Execute(Schematic schematic)
		{
			if(this.statusValue.StoredAsset != null)
			{
				List<EquipShortcut> list = this.selectedData.GetSelectedData<EquipShortcut>(schematic,
					ORKSelectedDataHelper.GetEquipment);
				if(list != null)
				{
					for(int i = 0; i < list.Count; ++i)
					{
						// This local int shadows the value field, so the field is reached through
						// this.value.
						int value = list[i].GetStatusValue(
							this.statusValue.StoredAsset.Settings.ID);
						// The float value is evaluated again for every item and truncated toward
						// zero by the int cast before changeOP uses it. For example, 2.7 becomes 2
						// and -2.7 becomes -2.
						this.changeOP.Use(ref value, (int)this.value.GetValue(schematic));
						
						list[i].SetStatusValue(this.statusValue.StoredAsset.Settings.ID, value);
					}
				}
			}
			
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails()
		{
			return this.selectedData.ToString() +
				": " + this.statusValue.ToString() +
				" " + this.changeOP + " " +
				this.value.ToString();
		}
	}
	#endregion
	
	
	//--------------------------------------------------
	#region CheckEquipStatusValueNode
	//--------------------------------------------------
	[EditorHelp("Check Equip Status Value", "Checks status values of equipment currently stored in selected data.\n" +
		"If the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo(new string[]{"Value/Selected Data", "Inventory/Equipment"})]
	public class CheckEquipStatusValueNode : BaseSchematicCheckNode
	{
		// Combatant whose bonuses are used. It is read only when includeBonuses is true, which is
		// also the only case in which the editor shows it.
		[EditorTitleLabel("Combatant (Bonus User)")]
		[EditorCondition("includeBonuses", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicObjectSelection usedObject;
		
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();
		
		[EditorHelp("Needed", "Either all or only one equipment's check must be valid.")]
		public Needed needed = Needed.One;
		
		[EditorHelp("Status Value", "Select the 'Normal' type status value that will be checked.")]
		[EditorSeparator()]
		[EditorTitleLabel("Status Value Check")]
		[EditorAssetSelectionCondition("type", StatusValueType.Normal, true)]
		public AssetSelection<StatusValueAsset> statusValue = new AssetSelection<StatusValueAsset>();
		
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();
		
		[EditorHelp("Include Bonuses", "Include bonuses from custom bonus and status bonus templates of the equipment.\n" +
			"If disabled, only uses the status values directly added to the equipment instance " +
			"(e.g. from random bonuses or changed via schematics).")]
		[EditorSeparator()]
		public bool includeBonuses = false;
		
		[EditorHelp("Store Matching", "Store the matching equipment into different selected data.")]
		[EditorSeparator()]
		public bool storeMatching = false;
		
		[EditorFoldout("Store Selected Data", "The selected data the content will be stored into.")]
		[EditorEndFoldout]
		[EditorCondition("storeMatching", true)]
		[EditorEndCondition]
		public SelectedDataChange<SchematicObjectSelection> dataChange = new SelectedDataChange<SchematicObjectSelection>();
		
		// A missing status value asset goes to nextFail before Check runs, so Check can read
		// StoredAsset.Settings without testing it.
		public override void Execute(Schematic schematic)
		{
			if(this.statusValue.StoredAsset != null &&
				this.Check(schematic) == true)
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		private bool Check(Schematic schematic)
		{
			List<EquipShortcut> list = this.selectedData.GetSelectedData<EquipShortcut>(schematic,
				ORKSelectedDataHelper.GetEquipment);
			// Stays null when bonuses are off. If bonuses are on but no combatant is found, it is
			// also null, and the raw instance value is checked instead of the bonus value.
			Combatant combatant = this.includeBonuses == true ? this.usedObject.GetCombatant(schematic) : null;
			
			// Storing the matches needs every item evaluated, so this branch records outcomes in
			// flags instead of returning at the first deciding item.
			if(this.storeMatching == true)
			{
				bool needOne = false;
				// needOne is set only in One mode when an item passes, and needAll only in All
				// mode when an item fails; neither is reset once set.
				bool needAll = false;
				
				List<EquipShortcut> matchingList = new List<EquipShortcut>();
				for(int i = 0; i < list.Count; ++i)
				{
					if(list[i] != null)
					{
						bool isValid;
						if(combatant != null)
						{
							isValid = this.check.Check(list[i].GetStatusValueBonus(combatant, this.statusValue.StoredAsset.Settings), schematic);
						}
						else
						{
							isValid = this.check.Check(list[i].GetStatusValue(this.statusValue.StoredAsset.Settings.ID), schematic);
						}
						if(isValid == true)
						{
							// Matches are collected in list order, and only non-null passing items
							// are added.
							matchingList.Add(list[i]);
							
							if(Needed.One == this.needed)
							{
								needOne = true;
							}
						}
						else if(this.needed == Needed.All)
						{
							needAll = true;
						}
					}
				}
				
				// found matching
				if(matchingList.Count > 0)
				{
					// Selected data is changed only when at least one item matched, so no match
					// leaves it untouched. With Clear as the change type, null is passed instead
					// of the matching list.
					if(ListChangeType.Clear == this.dataChange.changeType)
					{
						this.dataChange.Change(null, schematic, preventChange: true);
					}
					else
					{
						this.dataChange.Change(matchingList, schematic, preventChange: true);
					}
				}
				
				// Gives the same result as the early-exit branch: All passes unless some item
				// failed, and One passes if some item passed. Example in All mode with items that
				// pass, fail and pass: matchingList holds two items and is stored, needAll is
				// true, so false is returned.
				return this.needed == Needed.All ? !needAll : needOne;
			}
			else
			{
				// Without storing, the same early-exit rules as the durability check apply, with
				// the value taken from bonus or instance status as chosen above.
				for(int i = 0; i < list.Count; ++i)
				{
					if(list[i] != null)
					{
						bool isValid;
						if(combatant != null)
						{
							isValid = this.check.Check(list[i].GetStatusValueBonus(combatant, this.statusValue.StoredAsset.Settings), schematic);
						}
						else
						{
							isValid = this.check.Check(list[i].GetStatusValue(this.statusValue.StoredAsset.Settings.ID), schematic);
						}
						if(isValid == true)
						{
							if(Needed.One == this.needed)
							{
								return true;
							}
						}
						else if(this.needed == Needed.All)
						{
							return false;
						}
					}
				}
				
				return this.needed == Needed.All;
			}
		}
		
		public override string GetNodeDetails()
		{
			return this.selectedData.ToString() +
				": " + this.statusValue.ToString() +
				" " + this.check.ToString();
		}
	}
	#endregion
	
	
	//--------------------------------------------------
	#region StoreEquipStatusValueNode
	//--------------------------------------------------
	[EditorHelp("Store Equip Status Value", "Stores a status value bonus of equipment currently stored in " +
		"selected data into an int variable.", "")]
	[NodeInfo(new string[]{"Value/Selected Data", "Inventory/Equipment", "Value/Variable"})]
	public class StoreEquipStatusValueNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant (Bonus User)")]
		[EditorCondition("includeBonuses", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicObjectSelection usedObject;
		
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();
		
		[EditorHelp("Status Value", "Select the 'Normal' type status value that will be stored.")]
		[EditorSeparator()]
		[EditorTitleLabel("Status Value")]
		[EditorAssetSelectionCondition("type", StatusValueType.Normal, true)]
		public AssetSelection<StatusValueAsset> statusValue = new AssetSelection<StatusValueAsset>();
		
		[EditorHelp("Include Bonuses", "Include bonuses from custom bonus and status bonus templates of the equipment.\n" +
			"If disabled, only uses the status values directly added to the equipment instance " +
			"(e.g. from random bonuses or changed via schematics).")]
		[EditorSeparator()]
		public bool includeBonuses = false;
		
		[EditorSeparator()]
		[EditorTitleLabel("Variable Settings")]
		public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();
		// Defaults to the set operator, so the variable is overwritten with the status value
		// unless another operator is chosen.
		public FloatOperator floatOperator = new FloatOperator(
			new SetFloatOperator());
		
		public override void Execute(Schematic schematic)
		{
			// Without a status value asset or equipment, no variable changes, but the node still
			// continues to next.
			if(this.statusValue.StoredAsset != null)
			{
				// Bonus values need a combatant; without one, the value stored on the equipment
				// instance is used.
				Combatant combatant = this.includeBonuses == true ? this.usedObject.GetCombatant(schematic) : null;
				
				// Only the first equipment of the selected data is read; any other entries are
				// ignored.
				EquipShortcut equip = this.selectedData.GetSelectedDataSingle<EquipShortcut>(schematic,
					ORKSelectedDataHelper.GetFirstEquipment);
				if(equip != null)
				{
					// The key is evaluated once and reused for every variable handler.
					string key = this.variable.key.GetValue(schematic);
					int value = combatant != null ? equip.GetStatusValueBonus(combatant, this.statusValue.StoredAsset.Settings) :
						equip.GetStatusValue(this.statusValue.StoredAsset.Settings.ID);
					
					// The same int value is written into each handler returned for the variable
					// origin, combined by floatOperator.
					List<VariableHandler> list = this.variable.GetHandlers(schematic);
					for(int i = 0; i < list.Count; ++i)
					{
						this.variable.ChangeInt(schematic, list[i], key, value, this.floatOperator);
					}
					// The handler list is handed to the pooling list after the loop and is not
					// used again here.
					Maki.Pooling.VariableHandlerLists.Add(list);
				}
			}
			
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails()
		{
			return this.variable.ToString() + " " + this.floatOperator + " " +
				this.selectedData.ToString() +
				" " + this.statusValue.ToString();
		}
	}
	#endregion
	
	
	//--------------------------------------------------
	#region CheckEquipItemTypeNode
	//--------------------------------------------------
	[EditorHelp("Check Equip Item Type", "Checks the item types of equipment currently stored in selected data.\n" +
		"If the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo(new string[]{"Value/Selected Data", "Inventory/Equipment"})]
	public class CheckEquipItemTypeNode : BaseSchematicCheckNode
	{
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();
		
		[EditorHelp("Needed", "Either all or only one equipment's check must be valid.")]
		public Needed needed = Needed.One;
		
		[EditorHelp("Item Type", "Select the item type that will be used.")]
		public AssetSelection<ItemTypeAsset> itemType = new AssetSelection<ItemTypeAsset>();
		// Passed to IsItemType, so when it is enabled, sub-types of the chosen type also count as
		// a match.
		[EditorHelp("Use Sub-Types", "The sub-types of the defined item type will also be checked.")]
		[EditorIndent()]
		public bool useSubTypes = false;
		
		[EditorHelp("Store Matching", "Store the matching equipment into different selected data.")]
		[EditorSeparator()]
		public bool storeMatching = false;
		
		[EditorFoldout("Store Selected Data", "The selected data the content will be stored into.")]
		[EditorEndFoldout]
		[EditorCondition("storeMatching", true)]
		[EditorEndCondition]
		public SelectedDataChange<SchematicObjectSelection> dataChange = new SelectedDataChange<SchematicObjectSelection>();
		
		public override void Execute(Schematic schematic)
		{
			// A missing item type fails before Check, which reads itemType.StoredAsset.Settings
			// for each item.
			if(this.itemType.StoredAsset != null &&
				this.Check(schematic) == true)
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		private bool Check(Schematic schematic)
		{
			List<EquipShortcut> list = this.selectedData.GetSelectedData<EquipShortcut>(schematic,
				ORKSelectedDataHelper.GetEquipment);
			
			// Follows the status value check node: the storing branch evaluates every item and
			// combines flags, while the other branch returns at the first deciding item. Example
			// in One mode with sword, shield, sword and 'sword' chosen: storing collects two items
			// and returns true, and not storing returns true at the first item.
			if(this.storeMatching == true)
			{
				bool needOne = false;
				bool needAll = false;
				
				List<EquipShortcut> matchingList = new List<EquipShortcut>();
				for(int i = 0; i < list.Count; ++i)
				{
					if(list[i] != null)
					{
						if(list[i].IsItemType(this.itemType.StoredAsset.Settings, this.useSubTypes) == true)
						{
							matchingList.Add(list[i]);
							
							if(Needed.One == this.needed)
							{
								needOne = true;
							}
						}
						else if(this.needed == Needed.All)
						{
							needAll = true;
						}
					}
				}
				
				// found matching
				if(matchingList.Count > 0)
				{
					if(ListChangeType.Clear == this.dataChange.changeType)
					{
						this.dataChange.Change(null, schematic, preventChange: true);
					}
					else
					{
						this.dataChange.Change(matchingList, schematic, preventChange: true);
					}
				}
				
				return this.needed == Needed.All ? !needAll : needOne;
			}
			else
			{
				for(int i = 0; i < list.Count; ++i)
				{
					if(list[i] != null)
					{
						if(list[i].IsItemType(this.itemType.StoredAsset.Settings, this.useSubTypes) == true)
						{
							if(Needed.One == this.needed)
							{
								return true;
							}
						}
						else if(this.needed == Needed.All)
						{
							return false;
						}
					}
				}
				
				// Without an early exit, All means no item failed and One means no item passed; an
				// empty list gives true for All and false for One.
				return this.needed == Needed.All;
			}
		}
		
		public override string GetNodeDetails()
		{
			return this.selectedData.ToString() +
				": " + this.itemType.ToString();
		}
	}
	#endregion
	
	
	//--------------------------------------------------
	#region EquipmentLevelUpNode
	//--------------------------------------------------
	[EditorHelp("Equipment Level Up", "Increases the level of equipment currently stored in selected data by one.\n" +
		"Can also use 'Spend' level up type or upgrade settings of the equipment.", "")]
	[NodeInfo(new string[]{"Value/Selected Data", "Inventory/Equipment"})]
	public class EquipmentLevelUpNode : BaseSchematicNode
	{
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();
		
		[EditorHelp("Use Spend", "Use 'Spend' level up, consuming a combatant's experience.\n" +
			"Will only level up if the equipment uses 'Spend' level up and the combatant has enough experience.", "")]
		[EditorSeparator]
		public bool useSpend = false;
		// Shown in the editor only while useSpend is off. Execute also tests useSpend first, so
		// when both are set only the spend path runs.
		[EditorHelp("Use Upgrade", "Use the 'Upgrade Settings' of the equipment level, consuming status value and item costs.\n" +
			"Will only level up if the equipment level uses upgrades.")]
		[EditorCondition("useSpend", false)]
		[EditorEndCondition]
		public bool useUpgrade = false;
		
		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		public override void Execute(Schematic schematic)
		{
			List<EquipShortcut> list = this.selectedData.GetSelectedData<EquipShortcut>(schematic,
				ORKSelectedDataHelper.GetEquipment);
			
			// An empty selection skips the combatant lookup, and a missing combatant changes no
			// equipment; in both cases the node still continues to next.
			if(list.Count > 0)
			{
				Combatant combatant = this.usedObject.GetCombatant(schematic);
				if(combatant != null)
				{
					if(this.useSpend == true)
					{
						for(int i = 0; i < list.Count; ++i)
						{
							if(list[i] != null)
							{
								// Items are processed in list order against the same combatant.
								list[i].SpendExperience(combatant);
							}
						}
					}
					else if(this.useUpgrade == true)
					{
						for(int i = 0; i < list.Count; ++i)
						{
							if(list[i] != null)
							{
								// Runs the upgrade settings of each equipment for this combatant,
								// passing the same two true flags for every item.
								ORK.Access.Action.LevelUpgrade(combatant, list[i], true, true);
							}
						}
					}
					else
					{
						for(int i = 0; i < list.Count; ++i)
						{
							if(list[i] != null)
							{
								// Adds exactly the points still missing for the level. For
								// example, 60 of 100 points gives 40, so the equipment reaches its
								// maximum level points.
								list[i].CheckLevelUp(combatant,
									list[i].MaxLevelPoints - list[i].LevelPoints);
							}
						}
					}
				}
			}
			
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails()
		{
			return this.selectedData.ToString();
		}
	}
	#endregion
	
	
	//--------------------------------------------------
	#region EquipmentLevelPointsNode
	//--------------------------------------------------
	[EditorHelp("Equipment Level Points", "Increases the level points of equipment currently stored in selected data.\n" +
		"Level points are the experience or uses needed to level up an equipment.\n" +
		"Used for all level up types except 'None'.", "")]
	[NodeInfo(new string[]{"Value/Selected Data", "Inventory/Equipment"})]
	public class EquipmentLevelPointsNode : BaseSchematicNode
	{
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();
		
		[EditorHelp("Level Points", "Define the level points that will be added.\nMust be a positive value.")]
		[EditorSeparator]
		public FloatValue<SchematicObjectSelection> levelPoints = new FloatValue<SchematicObjectSelection>();
		
		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		public override void Execute(Schematic schematic)
		{
			// The float is truncated toward zero, so 2.9 gives 2 and 0.5 gives 0. Zero or negative
			// results skip all work, which keeps the node's 'must be positive' rule.
			int value = (int)this.levelPoints.GetValue(schematic);
			if(value > 0)
			{
				List<EquipShortcut> list = this.selectedData.GetSelectedData<EquipShortcut>(schematic,
					ORKSelectedDataHelper.GetEquipment);
				if(list.Count > 0)
				{
					Combatant combatant = this.usedObject.GetCombatant(schematic);
					if(combatant != null)
					{
						for(int i = 0; i < list.Count; ++i)
						{
							if(list[i] != null)
							{
								// The same point amount is passed to CheckLevelUp with the
								// combatant for each equipment, in list order.
								list[i].CheckLevelUp(combatant, value);
							}
						}
					}
				}
			}
			
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails()
		{
			return this.selectedData.ToString() + ": " + this.levelPoints.ToString();
		}
	}
	#endregion
	
	
	//--------------------------------------------------
	#region EquipmentViewerCombatantNode
	//--------------------------------------------------
	[EditorHelp("Equipment Viewer Combatant", "All 'Equipment Viewer' components attached on a game object will check for the combatant.\n" +
		"The combatant is found through a 'Combatant Component' component attached to the game object.\n" +
		"This only happens on equipment viewers that haven't yet found the combatant.", "")]
	[NodeInfo("Inventory/Equipment")]
	public class EquipmentViewerCombatantNode : BaseSchematicNode
	{
		[EditorTitleLabel("Game Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		public override void Execute(Schematic schematic)
		{
			// Every object of the selection is searched together with its children.
			List<GameObject> objects = this.usedObject.GetObjects(schematic);
			for(int i = 0; i < objects.Count; ++i)
			{
				if(objects[i] != null)
				{
					// Unity's GetComponentsInChildren without includeInactive includes the object
					// itself but leaves out components on inactive game objects.
					Components.EquipmentViewer[] eqViewer = objects[i].GetComponentsInChildren<Components.EquipmentViewer>();
					for(int j = 0; j < eqViewer.Length; ++j)
					{
						// Disabled viewers are skipped. Whether a viewer that already has its
						// combatant searches again is decided inside FindCombatant, not here.
						if(eqViewer[j] != null &&
							eqViewer[j].enabled == true)
						{
							eqViewer[j].FindCombatant();
						}
					}
				}
			}
			
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails()
		{
			return this.usedObject.ToString();
		}
	}
	#endregion
}
