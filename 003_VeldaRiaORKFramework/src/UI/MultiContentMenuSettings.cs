/*
 * Holds the settings that decide which inventory content, combatant abilities and special commands
 * (defend, escape, none, grid move, grid orientation, grid examine) a multi-content menu shows,
 * and builds the menu's type list and content list from them. A menu part calls CreateTypeList to
 * get the item and ability types to offer, then GetContent to fill a shortcut list for one chosen
 * type or for all of them; AddSpecialActions appends the special command shortcuts on both paths.
 * MarkDataChanged and CheckDataChanged link the combatant's inventory and ability change flags to
 * the parent part's refresh. HasItemTypes and HasAbilityTypes gate every place where types or
 * content are added, so with no source enabled only the optional 'All' choice can appear. The
 * allTypeDummy field is created on first need and reused as the 'All' entry on later calls.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// The editor attributes on the public fields drive the settings layout; each special command's
	/// ability type selection is conditioned on its add flag and decides under which ability type
	/// that command is listed and counted.
	/// </summary>
	public class MultiContentMenuSettings : BaseData
	{
		/// <summary>
		/// Inventory content for multi menus.
		/// </summary>
		[EditorTitleLabelAttribute("Inventory Content")]
		public InventoryAccessSettings inventoryAccess = new InventoryAccessSettings();
		
		/// <summary>
		/// Add attacks to list.
		/// </summary>
		[EditorHelpAttribute("Add Attacks", "The combatant's base attacks will be added to the list.", "")]
		[EditorSeparatorAttribute]
		[EditorTitleLabelAttribute("Ability Content")]
		public bool				addAttacks			= false;
		/// <summary>
		/// Add counter to list.
		/// </summary>
		[EditorHelpAttribute("Add Counter", "The combatant's counter attack will be added to the list.", "")]
		public bool				addCounter			= false;
		/// <summary>
		/// Add class ability to list.
		/// </summary>
		[EditorHelpAttribute("Add Class Ability", "The combatant's class ability will be added to the list.", "")]
		public bool				addClass			= false;
		/// <summary>
		/// Add active abilities to list.
		/// </summary>
		[EditorHelpAttribute("Add Active Abilities", "The combatant's active abilities will be added to the list.", "")]
		public bool				addActive			= true;
		/// <summary>
		/// Add passive abilities to list.
		/// </summary>
		[EditorHelpAttribute("Add Passive Abilities", "The combatant's passive abilities will be added to the list.", "")]
		public bool				addPassive			= true;
		/// <summary>
		/// Add temporary abilities to list.
		/// </summary>
		[EditorHelpAttribute("Add Temporary Abilities", "Select if temporary abilities will be included:\n"
			+ "- Yes: Temporary abilities will be included.\n"
			+ "- No: Temporary abilities will not be included.\n"
			+ "- Only: Only temporary abilities will be displayed.", "")]
		public IncludeCheckType	addTemporary		= IncludeCheckType.Yes;
		/// <summary>
		/// Ignore availability in list.
		/// </summary>
		[EditorHelpAttribute("Ignore Availability",
			"Ignore ability availability settings and use all abilities added to the combatant.")]
		public bool				ignoreAvailability	= false;

		/// <summary>
		/// Ability type of defend command.
		/// </summary>
		[EditorHelpAttribute("Ability Type", "Select the ability type the defend command will be listed in.")]
		[EditorIndentAttribute]
		[EditorConditionAttribute("addDefend", true)]
		[EditorEndConditionAttribute]
		[EditorAutoInitAttribute]
		public AssetSelection<AbilityTypeAsset> defendAbilityType = null;
		/// <summary>
		/// Ability type of escape command.
		/// </summary>
		[EditorHelpAttribute("Ability Type", "Select the ability type the escape command will be listed in.")]
		[EditorIndentAttribute]
		[EditorConditionAttribute("addEscape", true)]
		[EditorEndConditionAttribute]
		[EditorAutoInitAttribute]
		public AssetSelection<AbilityTypeAsset> escapeAbilityType = null;
		/// <summary>
		/// Ability type of none command.
		/// </summary>
		[EditorHelpAttribute("Ability Type", "Select the ability type the none command will be listed in.")]
		[EditorIndentAttribute]
		[EditorConditionAttribute("addNone", true)]
		[EditorEndConditionAttribute]
		[EditorAutoInitAttribute]
		public AssetSelection<AbilityTypeAsset> noneAbilityType = null;
		/// <summary>
		/// Ability type of grid move command.
		/// </summary>
		[EditorHelpAttribute("Ability Type", "Select the ability type the grid move command will be listed in.")]
		[EditorIndentAttribute]
		[EditorConditionAttribute("addGridMove", true)]
		[EditorEndConditionAttribute]
		[EditorAutoInitAttribute]
		public AssetSelection<AbilityTypeAsset> gridMoveAbilityType = null;
		/// <summary>
		/// Ability type of grid orientation command.
		/// </summary>
		[EditorHelpAttribute("Ability Type", "Select the ability type the grid orientation command will be listed in.")]
		[EditorIndentAttribute]
		[EditorConditionAttribute("addGridOrientation", true)]
		[EditorEndConditionAttribute]
		[EditorAutoInitAttribute]
		public AssetSelection<AbilityTypeAsset> gridOrientationAbilityType = null;
		/// <summary>
		/// Ability type of grid examine command.
		/// </summary>
		[EditorHelpAttribute("Ability Type", "Select the ability type the grid examine command will be listed in.")]
		[EditorIndentAttribute]
		[EditorConditionAttribute("addGridExamine", true)]
		[EditorEndConditionAttribute]
		[EditorAutoInitAttribute]
		public AssetSelection<AbilityTypeAsset> gridExamineAbilityType = null;
		
		/// <summary>
		/// Add defend to list.
		/// </summary>
		[EditorHelpAttribute("Add Defend", "The defend command will be added to the list.", "")]
		[EditorSeparatorAttribute]
		[EditorTitleLabelAttribute("Special Action Content")]
		public bool addDefend = false;
		/// <summary>
		/// Add escape to list.
		/// </summary>
		[EditorHelpAttribute("Add Escape", "The escape command will be added to the list.", "")]
		public bool addEscape = false;
		/// <summary>
		/// Add none to list.
		/// </summary>
		[EditorHelpAttribute("Add None", "The none command will be added to the list (ending turn).", "")]
		public bool addNone = false;
		/// <summary>
		/// Add grid move to list.
		/// </summary>
		[EditorHelpAttribute("Add Grid Move", "The grid move command will be added to the list.", "")]
		public bool addGridMove = false;
		/// <summary>
		/// Add grid orientation to list.
		/// </summary>
		[EditorHelpAttribute("Add Grid Orientation", "The grid orientation command will be added to the list.", "")]
		public bool addGridOrientation = false;
		/// <summary>
		/// Add grid examine to list.
		/// </summary>
		[EditorHelpAttribute("Add Grid Examine", "The grid examine command will be added to the list.", "")]
		public bool				addGridExamine		= false;
		
		/// <summary>
		/// If all types will be displayed.
		/// </summary>
		[EditorHelpAttribute("All Types", "All types will be available."
			+ "\nIf disabled, you have to select the types that will be available.", "")]
		[EditorFoldoutAttribute("Available Types",
			"Define the item/ability types that will be displayed for this shortcut slot.", "")]
		public bool allTypes = true;
		/// <summary>
		/// If empty types without available items will be displayed.
		/// </summary>
		[EditorHelpAttribute("Show Empty Types", "Empty types (without any available data) will be displayed (with inactive buttons)."
			+ "\nIf disabled, only the types with available data will be displayed.", "")]
		public bool showEmptyTypes = false;
		/// <summary>
		/// If empty type buttons are active.
		/// </summary>
		[EditorHelpAttribute("Active Buttons", "Empty type buttons will be displayed using active buttons (i.e. can be used).", "")]
		[EditorIndentAttribute]
		[EditorConditionAttribute("showEmptyTypes", true)]
		[EditorEndConditionAttribute]
		public bool activeEmptyTypes = false;
		/// <summary>
		/// If all subtypes will be merged with each parent type.
		/// </summary>
		[EditorHelpAttribute("Merge Sub Types", "Display all data from sub types of a selected type."
			+ "\nOnly the root parent types (or lowest available types) will be displayed.", "")]
		public bool mergeSubTypes = false;
		/// <summary>
		/// If a tooltip will be enabled.
		/// </summary>
		[EditorHelpAttribute("Enable Tooltip", "A tooltip HUD can be displayed when the mouse position is over a type menu item.", "")]
		public bool enableTypeTooltip = false;
		/// <summary>
		/// The type sorting settings.
		/// </summary>
		public TypeSorter typeSorter = new TypeSorter();
		
		/// <summary>
		/// The button to display all content together.
		/// </summary>
		[EditorFoldoutAttribute("'All' Types Button", "Define the name, description and icon of the 'All' type button.", "")]
		[EditorEndFoldoutAttribute]
		[EditorEndConditionAttribute]
		[EditorAutoInitAttribute]
		public ContentInputCustom allTypeButton = null;
		/// <summary>
		/// Dummy for all type choice.
		/// </summary>
		protected CombatantType allTypeDummy;
		
		/// <summary>
		/// Available item types.
		/// </summary>
		[EditorHelpAttribute("Available Item Type", "Select the item type that will be available.\nAlso displays hidden types if added.", "")]
		[EditorLabelAttribute("When using 'Merge Sub Types' only " +
			"define the parent types you want to list.\n" +
			"Otherwise, define the parent types and their sub-types you want to display.")]
		[EditorArrayAttribute("Add Available Item Type", "Adds an item type that will be available.", "",
			"Remove", "Removes this item type.", "", isCopy = true, isMove = true, noRemoveCount = 1,
			foldout = true, foldoutText = new string[] {
				"Available Item Type", "Select the item type that will be used.", ""})]
		[EditorConditionAttribute(new string[] { "allTypes", "HasItemTypes" }, new object[] { false, true })]
		[EditorEndConditionAttribute]
		[EditorAutoInitAttribute(1)]
		public AssetSelection<ItemTypeAsset>[] availableItemType = null;
		/// <summary>
		/// Available ability types.
		/// </summary>
		[EditorHelpAttribute("Available Ability Type", "Select the ability type that will be available.\nAlso displays hidden types if added.", "")]
		[EditorLabelAttribute("When using 'Merge Sub Types' only " +
			"define the parent types you want to list.\n" +
			"Otherwise, define the parent types and their sub-types you want to display.")]
		[EditorEndFoldoutAttribute]
		[EditorArrayAttribute("Add Available Ability Type", "Adds an ability type that will be available.", "",
			"Remove", "Removes this ability type.", "", isCopy = true, isMove = true, noRemoveCount = 1,
			foldout = true, foldoutText = new string[] {
				"Available Ability Type", "Select the ability type that will be used.", ""})]
		[EditorConditionAttribute(new string[] { "allTypes", "HasAbilityTypes" }, new object[] { false, true })]
		[EditorEndConditionAttribute]
		[EditorAutoInitAttribute(1)]
		public AssetSelection<AbilityTypeAsset>[] availableAbilityType = null;
		
		/// <summary>
		/// Add a "All types" type choice.
		/// </summary>
		[EditorHelpAttribute("Add 'All' Type", "Add an 'All' type choice for all displayed types, showing all available data.", "")]
		[EditorSeparatorAttribute]
		public bool addAllTypeChoice = false;
		/// <summary>
		/// The "All type" will be first.
		/// </summary>
		[EditorHelpAttribute("'All' Type First", "The 'All' type choice will be the first choice in the list.", "")]
		[EditorConditionAttribute("addAllTypeChoice", true)]
		public bool allTypeChoiceFirst = true;
		/// <summary>
		/// True when the inventory access settings request any inventory content; the editor
		/// condition on availableItemType refers to this property by name.
		/// </summary>
		public virtual bool HasItemTypes
		{
			get
			{
				return this.inventoryAccess.Any;
			}
		}
		/// <summary>
		/// True when any ability source or special command flag is set. addTemporary and
		/// ignoreAvailability are not part of the test, so they alone never make ability types
		/// appear.
		/// </summary>
		public virtual bool HasAbilityTypes
		{
			get
			{
				return (this.addAttacks
					|| this.addCounter
					|| this.addClass
					|| this.addActive
					|| this.addPassive
					|| this.addDefend
					|| this.addEscape
					|| this.addNone
					|| this.addGridMove
					|| this.addGridOrientation
					|| this.addGridExamine);
			}
		}
		/// <summary>
		/// Expects parent.Screen.Combatant to be set. Each enabled inventory section gets
		/// fireChanged passed on, and fireChanged also decides whether the parent is marked for
		/// refresh.
		/// </summary>
		public virtual void MarkDataChanged(BaseMenuPart parent,
			bool fireChanged)
		{
			if (this.inventoryAccess.addCurrency)
			{
				parent.Screen.Combatant.Inventory.Currencies.MarkDataChanged(fireChanged);
			}
			if (this.inventoryAccess.addItems)
			{
				parent.Screen.Combatant.Inventory.Items.MarkDataChanged(fireChanged);
			}
			if (this.inventoryAccess.addEquipment)
			{
				parent.Screen.Combatant.Inventory.Equipment.MarkDataChanged(fireChanged);
			}
			if (this.inventoryAccess.addAIBehaviours)
			{
				parent.Screen.Combatant.Inventory.AIBehaviours.MarkDataChanged(fireChanged);
			}
			if (this.inventoryAccess.addAIRulesets)
			{
				parent.Screen.Combatant.Inventory.AIRulesets.MarkDataChanged(fireChanged);
			}
			if (this.inventoryAccess.addCraftingRecipes)
			{
				parent.Screen.Combatant.Inventory.Crafting.MarkDataChanged(fireChanged);
			}
			// The combatant's abilities are flagged in every call, even when no ability content is
			// enabled and whatever fireChanged is.
			parent.Screen.Combatant.Abilities.DataChanged = true;
			// Without fireChanged the flags are only set, and the refresh is left to a later
			// check.
			if (fireChanged)
			{
				parent.MarkRefresh();
			}
		}
		/// <summary>
		/// Polling counterpart of MarkDataChanged, and does nothing while the screen or its
		/// combatant is missing. The inventory check is left to inventoryAccess, so here only a
		/// detected ability change marks the parent for refresh.
		/// </summary>
		public virtual void CheckDataChanged(BaseMenuPart parent)
		{
			if (parent.Screen != null && parent.Screen.Combatant != null)
			{
				this.inventoryAccess.CheckDataChanged(parent.Screen.Combatant.Inventory);
				if (parent.Screen.Combatant.Abilities.CheckDataChanged())
				{
					parent.MarkRefresh();
				}
			}
		}
		/// <summary>
		/// Returns true at the first type with new content and false for an empty list. Item types
		/// go through inventoryAccess with parent checking on and the new-content flag set; ability
		/// types go through HasAbilityType with checkNewContent true. Entries that are neither item
		/// nor ability types are skipped.
		/// </summary>
		public virtual bool HasNewTypes(BaseMenuPart parent,
			List<BaseLanguageData> types)
		{
			for (int a = 0; a < types.Count; ++a)
			{
				if (types[a] is ItemType
					&& this.inventoryAccess.HasItemType(parent.Screen.Combatant.Inventory, true,
						(ItemType)types[a], false, true))
				{
					return true;
				}
				else if (types[a] is AbilityType
					&& this.HasAbilityType(parent, true, (AbilityType)types[a], true))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// The combatant's own abilities are asked first, using every configured source flag; only
		/// then are the special commands checked. checkNewContent reaches only that first query, so
		/// an enabled special command counts whether or not its content is new.
		/// </summary>
		public virtual bool HasAbilityType(BaseMenuPart parent, bool checkParent, AbilityType type,
			bool checkNewContent)
		{
			if (parent.Screen.Combatant.Abilities.HasType(checkParent, type,
					this.addAttacks, this.addCounter, this.addClass, this.addActive, this.addPassive,
					this.addTemporary, this.ignoreAvailability, checkNewContent))
			{
				return true;
			}
			else if (this.addDefend 
				&& this.defendAbilityType.StoredAsset != null
				&& this.defendAbilityType.StoredAsset.Settings.IsType(type, checkParent))
			{
				return true;
			}
			else if (this.addEscape
				&& this.escapeAbilityType.StoredAsset != null
				&& this.escapeAbilityType.StoredAsset.Settings.IsType(type, checkParent))
			{
				return true;
			}
			else if (this.addNone
				&& this.noneAbilityType.StoredAsset != null
				&& this.noneAbilityType.StoredAsset.Settings.IsType(type, checkParent))
			{
				return true;
			}
			else if (this.addGridMove
				&& this.gridMoveAbilityType.StoredAsset != null
				&& this.gridMoveAbilityType.StoredAsset.Settings.IsType(type, checkParent))
			{
				return true;
			}
			else if (this.addGridOrientation
				&& this.gridOrientationAbilityType.StoredAsset != null
				&& this.gridOrientationAbilityType.StoredAsset.Settings.IsType(type, checkParent))
			{
				return true;
			}
			else if (this.addGridExamine
				&& this.gridExamineAbilityType.StoredAsset != null
				&& this.gridExamineAbilityType.StoredAsset.Settings.IsType(type, checkParent))
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Works in three phases: collect candidate types, prune sub types according to display
		/// mode, then sort and optionally add the 'All' choice. currentParentType is read and may
		/// be reset to null when it is not among the fixed types. allTypeDummy is written only when
		/// the 'All' choice is added.
		/// </summary>
		public virtual List<BaseLanguageData> CreateTypeList(BaseMenuPart parent, bool isBoxDisplay,
			ref BaseLanguageData currentParentType, ref BaseLanguageData allTypeDummy)
		{
			List<BaseLanguageData> list = new List<BaseLanguageData>();
			// Marks that the list came from the configured availableItemType and
			// availableAbilityType arrays; the sub type pruning below takes this into account.
			bool fixedTypes = false;
			if (this.allTypes)
			{
				// With allTypes and showEmptyTypes, every registered non-hidden type is offered,
				// whether or not the combatant has anything of it.
				if (this.showEmptyTypes)
				{
					// A current parent restricts the list to its own family: an item parent skips
					// the ability loop, and an ability parent skips this one.
					if (this.HasItemTypes
						&& (currentParentType == null || currentParentType is ItemType))
					{
						for (int a = 0; a < ORK.ItemTypes.Count; ++a)
						{
							ItemType itemType = (ItemType)ORK.ItemTypes.Get(a);
							// Without merging, all non-hidden types are added, sub types included.
							// With merging and no parent, only root types pass. With a parent P,
							// only types whose ParentType is P pass.
							if (!itemType.hidden
								&& (!this.mergeSubTypes
									|| (currentParentType == null
										? !itemType.isSubType
										: currentParentType == itemType.ParentType)))
							{
								list.Add(itemType);
							}
						}
					}
					if (this.HasAbilityTypes
						&& (currentParentType == null || currentParentType is AbilityType))
					{
						for (int b = 0; b < ORK.AbilityTypes.Count; ++b)
						{
							AbilityType abilityType = (AbilityType)ORK.AbilityTypes.Get(b);
							if (!abilityType.hidden
								&& (!this.mergeSubTypes
									|| (currentParentType == null
										? !abilityType.isSubType
										: currentParentType == abilityType.ParentType)))
							{
								list.Add(abilityType);
							}
						}
					}
				}
				else
				{
					// Here the types come from what the combatant actually holds, not from the
					// global registries.
					if (this.HasItemTypes
						&& (currentParentType == null || currentParentType is ItemType))
					{
						// The cast is valid because the condition above admits only null or an
						// ItemType. Box display and merging ask for the types under the current
						// parent; otherwise a flat list is used.
						List<ItemType> itemTypes = (isBoxDisplay || this.mergeSubTypes
							? this.inventoryAccess.GetItemTypes(parent.Screen.Combatant.Inventory,
								(ItemType)currentParentType, false)
							: this.inventoryAccess.GetItemTypes(parent.Screen.Combatant.Inventory, false));
						for (int a = 0; a < itemTypes.Count; ++a)
						{
							if (itemTypes[a] != null && !itemTypes[a].hidden)
							{
								list.Add(itemTypes[a]);
							}
						}
					}
					if (this.HasAbilityTypes
						&& (currentParentType == null || currentParentType is AbilityType))
					{
						// this.showEmptyTypes is always false at this point, because this is the
						// else branch of the showEmptyTypes test.
						List<AbilityType> abilityTypes = (isBoxDisplay || this.mergeSubTypes
							? parent.Screen.Combatant.Abilities.GetTypes((AbilityType)currentParentType,
								this.showEmptyTypes, this.addAttacks, this.addCounter, this.addClass,
								this.addActive, this.addPassive, this.addTemporary, this.ignoreAvailability)
							: parent.Screen.Combatant.Abilities.GetTypes(this.showEmptyTypes,
								this.addAttacks, this.addCounter, this.addClass, this.addActive,
								this.addPassive, this.addTemporary, this.ignoreAvailability));
						// Each enabled special command's ability type is appended unless it is
						// already present, so a type shared by a command and real abilities
						// appears once.
						if (this.addDefend
							&& this.defendAbilityType.StoredAsset != null
							&& !abilityTypes.Contains(this.defendAbilityType.StoredAsset.Settings))
						{
							abilityTypes.Add(this.defendAbilityType.StoredAsset.Settings);
						}
						if (this.addEscape
							&& this.escapeAbilityType.StoredAsset != null
							&& !abilityTypes.Contains(this.escapeAbilityType.StoredAsset.Settings))
						{
							abilityTypes.Add(this.escapeAbilityType.StoredAsset.Settings);
						}
						if (this.addNone
							&& this.noneAbilityType.StoredAsset != null
							&& !abilityTypes.Contains(this.noneAbilityType.StoredAsset.Settings))
						{
							abilityTypes.Add(this.noneAbilityType.StoredAsset.Settings);
						}
						if (this.addGridMove
							&& this.gridMoveAbilityType.StoredAsset != null
							&& !abilityTypes.Contains(this.gridMoveAbilityType.StoredAsset.Settings))
						{
							abilityTypes.Add(this.gridMoveAbilityType.StoredAsset.Settings);
						}
						if (this.addGridOrientation
							&& this.gridOrientationAbilityType.StoredAsset != null
							&& !abilityTypes.Contains(this.gridOrientationAbilityType.StoredAsset.Settings))
						{
							abilityTypes.Add(this.gridOrientationAbilityType.StoredAsset.Settings);
						}
						if (this.addGridExamine
							&& this.gridExamineAbilityType.StoredAsset != null
							&& !abilityTypes.Contains(this.gridExamineAbilityType.StoredAsset.Settings))
						{
							abilityTypes.Add(this.gridExamineAbilityType.StoredAsset.Settings);
						}
						// Null and hidden types are dropped before they reach the result list.
						for (int a = 0; a < abilityTypes.Count; ++a)
						{
							if (abilityTypes[a] != null && !abilityTypes[a].hidden)
							{
								list.Add(abilityTypes[a]);
							}
						}
					}
				}
			}
			else
			{
				// found records whether the current parent is itself among the configured types
				// that were listed.
				bool found = false;
				fixedTypes = true;
				if (this.HasItemTypes
					&& (currentParentType == null || currentParentType is ItemType))
				{
					for (int a = 0; a < this.availableItemType.Length; ++a)
					{
						// Configured slots with no asset selected are skipped, and the Contains
						// check stops duplicates. Unless showEmptyTypes is set, a type is added
						// only if the inventory holds content of it; that check includes sub types
						// when in box display or merging.
						if (this.availableItemType[a].StoredAsset != null
							&& !list.Contains(this.availableItemType[a].StoredAsset.Settings)
							&& (this.showEmptyTypes || this.inventoryAccess.HasItemType(
								parent.Screen.Combatant.Inventory, (isBoxDisplay || this.mergeSubTypes),
								this.availableItemType[a].StoredAsset.Settings, false, false)))
						{
							if (currentParentType != null
								&& currentParentType == this.availableItemType[a].StoredAsset.Settings)
							{
								found = true;
							}
							list.Add(this.availableItemType[a].StoredAsset.Settings);
						}
					}
				}
				// Same rules as the item loop, with ability content tested through HasAbilityType.
				if (this.HasAbilityTypes
					&& (currentParentType == null || currentParentType is AbilityType))
				{
					for (int a = 0; a < this.availableAbilityType.Length; ++a)
					{
						if (this.availableAbilityType[a].StoredAsset != null
							&& !list.Contains(this.availableAbilityType[a].StoredAsset.Settings)
							&& (this.showEmptyTypes || this.HasAbilityType(
								parent, (isBoxDisplay || this.mergeSubTypes),
								this.availableAbilityType[a].StoredAsset.Settings, false)))
						{
							if (currentParentType != null
								&& currentParentType == this.availableAbilityType[a].StoredAsset.Settings)
							{
								found = true;
							}
							list.Add(this.availableAbilityType[a].StoredAsset.Settings);
						}
					}
				}
				// A parent that is not among the listed fixed types is cleared; since it is a ref
				// parameter, the caller falls back to the top level.
				if (!found && currentParentType != null)
				{
					currentParentType = null;
				}
			}
			// At the top level, box display without merging drops sub types so that only their
			// parents are offered.
			if (currentParentType == null)
			{
				if (isBoxDisplay && !this.mergeSubTypes)
				{
					for (int a = 0; a < list.Count; ++a)
					{
						if (list[a] is ItemType)
						{
							ItemType itemType = (ItemType)list[a];
							// Fixed lists drop any entry that is a sub type of some configured
							// type; if Swords is a sub type of a listed Weapons, Swords is removed
							// and reached through Weapons.
							if (fixedTypes)
							{
								for (int b = 0; b < this.availableItemType.Length; ++b)
								{
									if (this.availableItemType[b].StoredAsset != null
										&& itemType.IsSubTypeOf(this.availableItemType[b].StoredAsset.Settings))
									{
										// The inner loop stops after a removal, so a type under
										// several listed parents steps the index back only once.
										list.RemoveAt(a--);
										break;
									}
								}
							}
							else if (itemType.ParentType != null
								&& !this.inventoryAccess.HasItemType(
									parent.Screen.Combatant.Inventory, false,
									null, false, false))
							{
								list.RemoveAt(a--);
							}
						}
						else if (list[a] is AbilityType)
						{
							AbilityType abilityType = (AbilityType)list[a];
							if (fixedTypes)
							{
								for (int b = 0; b < this.availableAbilityType.Length; ++b)
								{
									if (this.availableAbilityType[b].StoredAsset != null
										&& abilityType.IsSubTypeOf(this.availableAbilityType[b].StoredAsset.Settings))
									{
										// Same as the item branch: the inner loop stops after a
										// removal, so a type matching several listed parents
										// steps the index back only once.
										list.RemoveAt(a--);
										break;
									}
								}
							}
							else if (abilityType.ParentType != null
								&& !this.HasAbilityType(parent, false, null, false))
							{
								list.RemoveAt(a--);
							}
						}
					}
				}
			}
			else if (this.mergeSubTypes
				? !fixedTypes
				: isBoxDisplay)
			{
				for (int a = 0; a < list.Count; ++a)
				{
					// Below an item parent, direct children stay, and the parent itself stays only
					// if it has content of its own, since parent checking is off. Types of the
					// other family are removed.
					if (list[a] is ItemType)
					{
						if (currentParentType is ItemType)
						{
							ItemType itemType = (ItemType)list[a];
							if (itemType.ParentType != currentParentType
								&& (itemType != currentParentType
									|| !this.inventoryAccess.HasItemType(
										parent.Screen.Combatant.Inventory, false,
										(ItemType)currentParentType, false, false)))
							{
								list.RemoveAt(a--);
							}
						}
						else
						{
							list.RemoveAt(a--);
						}
					}
					else if (list[a] is AbilityType)
					{
						// Mirrors the item branch for ability parents, testing the parent's own
						// content through HasAbilityType.
						if (currentParentType is AbilityType)
						{
							AbilityType abilityType = (AbilityType)list[a];
							if (abilityType.ParentType != currentParentType
								&& (abilityType != currentParentType
									|| !this.HasAbilityType(
										parent, false, (AbilityType)currentParentType, false)))
							{
								list.RemoveAt(a--);
							}
						}
						else
						{
							list.RemoveAt(a--);
						}
						
					}
				}
			}
			// Sorting comes before the 'All' choice is inserted, so the sorter can't move that
			// choice away from the first or last place.
			this.typeSorter.Sort(ref list);
			// The 'All' choice is offered only at the top level, never below a parent type.
			if (this.addAllTypeChoice && currentParentType == null)
			{
				// The dummy is created once and kept, so every call returns the same instance
				// through the ref parameter and callers can compare against it.
				if (this.allTypeDummy == null)
				{
					this.allTypeDummy = new CombatantType();
				}
				allTypeDummy = this.allTypeDummy;
				if (this.allTypeChoiceFirst)
				{
					list.Insert(0, this.allTypeDummy);
				}
				else
				{
					list.Add(this.allTypeDummy);
				}
			}
			return list;
		}
		/// <summary>
		/// Appends to items; this method never clears it. addAll collects content for every offered
		/// type; otherwise only currentType is used. With addAll false and currentType null,
		/// nothing is added.
		/// </summary>
		public virtual void GetContent(BaseMenuPart parent, bool addAll,
			List<BaseLanguageData> types, BaseLanguageData currentType,
			List<IShortcut> items)
		{
			if (addAll)
			{
				// With allTypes, content is fetched with a null type, meaning no type filter,
				// rather than walking the types list.
				if (this.allTypes)
				{
					if (this.HasItemTypes)
					{
						this.inventoryAccess.GetAll(parent.Screen.Combatant.Inventory, (ItemType)null,
							this.mergeSubTypes, ref items);
					}
					if (this.HasAbilityTypes)
					{
						parent.Screen.Combatant.Abilities.GetByType(this.mergeSubTypes, (AbilityType)null,
							this.addAttacks, this.addCounter, this.addClass, this.addActive, this.addPassive,
							this.addTemporary, this.ignoreAvailability, ref items);
						// Passing a null type adds every enabled special command, whatever ability
						// type is selected for it.
						this.AddSpecialActions(parent, null, items);
					}
				}
				else if (types != null)
				{
					// Entries outside both families, such as the 'All' dummy, match neither branch
					// and add nothing.
					for (int a = 0; a < types.Count; ++a)
					{
						if (types[a] is ItemType && this.HasItemTypes)
						{
							this.inventoryAccess.GetAll(parent.Screen.Combatant.Inventory,
								(ItemType)types[a], this.mergeSubTypes, ref items);
						}
						else if (types[a] is AbilityType && this.HasAbilityTypes)
						{
							parent.Screen.Combatant.Abilities.GetByType(this.mergeSubTypes,
								(AbilityType)types[a], this.addAttacks, this.addCounter, this.addClass,
								this.addActive, this.addPassive, this.addTemporary, this.ignoreAvailability,
								ref items);
							// Special commands are matched against each ability type in the list,
							// so each one appears under the types its selection matches.
							this.AddSpecialActions(parent, (AbilityType)types[a], items);
						}
					}
				}
			}
			else if (currentType != null)
			{
				// Item content is used only while inventory content is enabled, and ability
				// content only while an ability source is enabled.
				if (this.HasItemTypes && currentType is ItemType)
				{
					this.inventoryAccess.GetAll(parent.Screen.Combatant.Inventory, (ItemType)currentType,
						this.mergeSubTypes, ref items);
				}
				else if (this.HasAbilityTypes && currentType is AbilityType)
				{
					parent.Screen.Combatant.Abilities.GetByType(this.mergeSubTypes,
						(AbilityType)currentType, this.addAttacks, this.addCounter, this.addClass,
						this.addActive, this.addPassive, this.addTemporary, this.ignoreAvailability,
						ref items);
					this.AddSpecialActions(parent, (AbilityType)currentType, items);
				}
			}
		}
		/// <summary>
		/// With a null type, every enabled command is added. Otherwise a command is added only when
		/// its selected ability type matches, with mergeSubTypes as the parent check; with no
		/// ability type selected, it is never added under a specific type. The order is always
		/// defend, escape, none, grid move, grid orientation, grid examine.
		/// </summary>
		protected virtual void AddSpecialActions(BaseMenuPart parent, AbilityType type,
			List<IShortcut> items)
		{
			if (this.addDefend
				&& (type == null
					|| (this.defendAbilityType.StoredAsset != null
						&& this.defendAbilityType.StoredAsset.Settings.IsType(type, this.mergeSubTypes))))
			{
				items.Add(parent.Screen.Combatant.Shortcuts.DefendShortcut);
			}
			if (this.addEscape
				&& (type == null
					|| (this.escapeAbilityType.StoredAsset != null
						&& this.escapeAbilityType.StoredAsset.Settings.IsType(type, this.mergeSubTypes))))
			{
				items.Add(parent.Screen.Combatant.Shortcuts.EscapeShortcut);
			}
			if (this.addNone
				&& (type == null
					|| (this.noneAbilityType.StoredAsset != null
						&& this.noneAbilityType.StoredAsset.Settings.IsType(type, this.mergeSubTypes))))
			{
				items.Add(parent.Screen.Combatant.Shortcuts.NoneShortcut);
			}
			if (this.addGridMove
				&& (type == null
					|| (this.gridMoveAbilityType.StoredAsset != null
						&& this.gridMoveAbilityType.StoredAsset.Settings.IsType(type, this.mergeSubTypes))))
			{
				// The grid move shortcut is created the first time it is needed and stored on the
				// combatant's shortcuts, so later calls add the same instance.
				if (parent.Screen.Combatant.Shortcuts.GridMoveShortcut == null)
				{
					parent.Screen.Combatant.Shortcuts.GridMoveShortcut = new GridMoveShortcut();
				}
				items.Add(parent.Screen.Combatant.Shortcuts.GridMoveShortcut);
			}
			if (this.addGridOrientation
				&& (type == null
					|| (this.gridOrientationAbilityType.StoredAsset != null
						&& this.gridOrientationAbilityType.StoredAsset.Settings.IsType(type, this.mergeSubTypes))))
			{
				// Created on first need and stored on the combatant's shortcuts like the grid move
				// shortcut, so the same instance is reused.
				if (parent.Screen.Combatant.Shortcuts.GridOrientationShortcut == null)
				{
					parent.Screen.Combatant.Shortcuts.GridOrientationShortcut = new GridOrientationShortcut();
				}
				items.Add(parent.Screen.Combatant.Shortcuts.GridOrientationShortcut);
			}
			if (this.addGridExamine
				&& (type == null
					|| (this.gridExamineAbilityType.StoredAsset != null
						&& this.gridExamineAbilityType.StoredAsset.Settings.IsType(type, this.mergeSubTypes))))
			{
				// Unlike move and orientation, the examine shortcut is taken from the combatant's
				// shortcuts as it is, without creating one.
				items.Add(parent.Screen.Combatant.Shortcuts.GridExamineShortcut);
			}
		}
	}
}
