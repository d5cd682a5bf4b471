/*
 * Schematic nodes that change a combatant's AI behaviour slots and the AI behaviours held in its
 * inventory. Each node gets its target combatants from usedObject through GetCombatants, skips
 * null entries and applies its change to each one. Every node then calls NodeFinished with next,
 * so the schematic goes on whether or not anything changed. The slot-index nodes read the index as
 * a float and truncate it to an int. allSlots forces the index to -1, and an index below -1 makes
 * the node skip every combatant. GetNodeDetails builds the node's summary text from its settings.
 */
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

using VeldaRia.ORKFramework.AI;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Add AI Behaviour Slot", "Adds AI behaviour slots to a combatant.")]
	[NodeInfo("Inventory/AI Behaviour")]
	public class AddAIBehaviourSlotNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant Settings")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorArray("Add AI Behaviour Slot", "Adds a slot to equip an AI behaviour to this combatant.", "", "Remove", "Removes this AI behaviour slot.", "", isMove = true, isCopy = true, foldout = true, foldoutText = new string[] {"AI Behaviour Slot", "Define the AI behaviour that will be used.", ""})]
		public AIBehaviourSlotSetting[] aiBehaviourSlot = new AIBehaviourSlotSetting[0];

		public override void Execute(Schematic schematic)
		{
			// With no slot settings configured, the combatants are never fetched, but the node
			// still finishes normally.
			if(this.aiBehaviourSlot.Length != 0)
			{
				List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
				for(int i = 0; i < combatants.Count; i++)
				{
					if(combatants[i] != null)
					{
						// The whole settings array is handed over in one call, so how the slots
						// are appended is decided by AddAIBehaviourSlots.
						combatants[i].AI.AddAIBehaviourSlots(this.aiBehaviourSlot);
					}
				}
			}
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			// The summary names only the target selection, not how many slots are added.
			return this.usedObject.ToString();
		}
	}

	[EditorHelp("Change AI Behaviour Slot", "Changes the currently equipped AI behaviour of a combatant's AI behaviour slot.")]
	[NodeInfo("Inventory/AI Behaviour")]
	public class ChangeAIBehaviourSlotNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant Settings")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("All Slots", "Change all AI behaviour slots of the combatant.")]
		[EditorSeparator]
		[EditorTitleLabel("Slot Index")]
		public bool allSlots = false;

		[EditorHelp("Slot Index", "Define the index of the used AI behaviour slot.\nThe first slot is index 0.\nUnequipping: Use -1 to unequip the first equipped slot.\nEquipping: Use -1 to equip on the first free slot.")]
		[EditorCondition("allSlots", false)]
		[EditorEndCondition]
		public FloatValue<SchematicObjectSelection> slotIndex = new FloatValue<SchematicObjectSelection>();

		[EditorSeparator]
		[EditorTitleLabel("AI Behaviour Settings")]
		public AIBehaviourSlotSetting aiBehaviourSlot = new AIBehaviourSlotSetting();

		public override void Execute(Schematic schematic)
		{
			// The cast truncates toward zero, so 1.9 becomes 1 and -1.5 becomes -1. With allSlots
			// the -1 only lets the guard below pass, because the all-slots loop ignores the index.
			int slotIndex = (this.allSlots == true ? -1 : (int)this.slotIndex.GetValue(schematic));
			List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
			// Indices below -1, such as -2, skip all combatants, and the node simply continues.
			if(slotIndex >= -1)
			{
				for(int i = 0; i < combatants.Count; i++)
				{
					if(combatants[i] != null)
					{	
						if(this.allSlots == true)
						{
							// Every existing slot gets the setting, so a combatant with 3 slots
							// gets Use called for slots 0, 1 and 2.
							for(int s = 0; s < combatants[i].AI.AIBehaviourSlot.Length; s++)
							{
								this.aiBehaviourSlot.Use(combatants[i], s, true);
							}
						}
						else if(slotIndex < combatants[i].AI.AIBehaviourSlot.Length)
						{
							// -1 always passes the length check, even with zero slots, and is
							// handed to Use unchanged. An explicit index at or past the slot count
							// is skipped for that combatant.
							this.aiBehaviourSlot.Use(combatants[i], slotIndex, true);
						}
					}
				}
			}
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			// The summary adds either "All Slots" or the slot index to the target, followed by the
			// slot setting.
			return this.usedObject.ToString() + (this.allSlots == true ? ": All Slots" : ": Slot " + this.slotIndex.ToString()) + " " + this.aiBehaviourSlot.ToString();
		}
	}

	[EditorHelp("Remove AI Behaviour Slot", "Removes an AI behaviour slot from a combatant.")]
	[NodeInfo("Inventory/AI Behaviour")]
	public class RemoveAIBehaviourSlotNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant Settings")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("All Slots", "Remove all AI behaviour slots of the combatant.")]
		[EditorSeparator]
		[EditorTitleLabel("Slot Index")]
		public bool allSlots = false;

		[EditorHelp("Collect", "Collect the currently equipped AI behaviour.\nOnly used for combatants of the player group.")]
		public bool collect = false;

		[EditorHelp("Slot Index", "Define the index of the used AI behaviour slot.\nThe first slot is index 0.\nUse -1 to remove the last slot.")]
		[EditorCondition("allSlots", false)]
		[EditorEndCondition]
		public FloatValue<SchematicObjectSelection> slotIndex = new FloatValue<SchematicObjectSelection>();

		public override void Execute(Schematic schematic)
		{
			// Unlike the change node, no per-combatant length check is done here, so any index of
			// -1 or above is passed straight to RemoveAIBehaviourSlot.
			int slotIndex = (this.allSlots == true ? -1 : (int)this.slotIndex.GetValue(schematic));
			if(slotIndex >= -1)
			{
				List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
				for(int i = 0; i < combatants.Count; i++)
				{
					if(combatants[i] != null)
					{	
						if(this.allSlots == true)
						{
							// The collect flag is forwarded as is; which combatants it affects is
							// decided inside the AI methods.
							combatants[i].AI.RemoveAllAIBehaviourSlots(this.collect);
						}
						else
						{
							combatants[i].AI.RemoveAIBehaviourSlot(slotIndex, this.collect);
						}
					}
				}
			}
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			return this.usedObject.ToString() + (this.allSlots == true ? ": All Slots" : ": Slot " + this.slotIndex.ToString());
		}
	}

	[EditorHelp("Block AI Behaviour Slot", "Blocks an AI behaviour slot of a combatant.\nAI behaviours of blocked slots are not used.")]
	[NodeInfo("Inventory/AI Behaviour")]
	public class BlockAIBehaviourSlotNode : BaseSchematicNode
	{
		[EditorHelp("Block/Unblock", "If enabled, the AI behaviour slot will be blocked.\nIf disabled, the AI behaviour slot will be unblocked.")]
		public bool block = false;

		[EditorSeparator]
		[EditorTitleLabel("Combatant Settings")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("All Slots", "Block all AI behaviour slots of the combatant.")]
		[EditorSeparator]
		[EditorTitleLabel("Slot Index")]
		public bool allSlots = false;

		[EditorHelp("Slot Index", "Define the index of the used AI behaviour slot.\nThe first slot is index 0.\nUse -1 to block the last slot.")]
		[EditorCondition("allSlots", false)]
		[EditorEndCondition]
		public FloatValue<SchematicObjectSelection> slotIndex = new FloatValue<SchematicObjectSelection>();

		public override void Execute(Schematic schematic)
		{
			// The same index convention applies: allSlots maps to -1, and anything below -1
			// disables the node.
			int slotIndex = (this.allSlots == true ? -1 : (int)this.slotIndex.GetValue(schematic));
			List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
			if(slotIndex >= -1)
			{
				for(int i = 0; i < combatants.Count; i++)
				{		
					if(combatants[i] != null)
					{	
						if(this.allSlots == true)
						{
							for(int s = 0; s < combatants[i].AI.AIBehaviourSlot.Length; s++)
							{
								// Sets Blocked directly on every slot, so the same block value
								// overwrites each slot's previous state.
								combatants[i].AI.AIBehaviourSlot[s].Blocked = this.block;
							}
						}
						else if(slotIndex == -1 && combatants[i].AI.AIBehaviourSlot.Length > 0)
						{
							// -1 targets the last slot, so with 4 slots slot 3 is changed.
							// Combatants without slots are skipped by the length check.
							combatants[i].AI.AIBehaviourSlot[combatants[i].AI.AIBehaviourSlot.Length - 1].Blocked = this.block;
						}
						else if(slotIndex >= 0 && slotIndex < combatants[i].AI.AIBehaviourSlot.Length)
						{
							// An explicit index is used only when it lies within 0 to Length-1;
							// otherwise that combatant is left unchanged.
							combatants[i].AI.AIBehaviourSlot[slotIndex].Blocked = this.block;
						}
					}
				}
			}
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			// The summary shows whether the node blocks or unblocks, followed by the slot choice.
			return this.usedObject.ToString() + (this.block == true ? ": Block" : ": Unblock") + (this.allSlots == true ? " All Slots" : " Slot " + this.slotIndex.ToString());
		}
	}

	[EditorHelp("Add AI Behaviour", "Adds an AI behaviour to a combatant's inventory.")]
	[NodeInfo("Inventory/AI Behaviour")]
	public class AddAIBehaviourNode : BaseSchematicNode
	{
		[EditorHelp("AI Type", "Select the AI type that will be used.")]
		[EditorAutoInit]
		public AssetSelection<AITypeAsset> type;

		[EditorTitleLabel("Combatant Settings")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Use AI Type", "Add all AI behaviours of a defined AI type.")]
		[EditorSeparator]
		[EditorTitleLabel("AI Behaviour Settings")]
		public bool useType = false;

		[EditorHelp("Use Sub-Types", "The sub-types of the defined AI type will also be used.")]
		[EditorCondition("useType", true)]
		public bool useSubTypes = false;

		[EditorHelp("AI Behaviour", "Select the AI behaviour that will be added.")]
		[EditorElseCondition]
		[EditorEndCondition]
		public AssetSelection<AIBehaviourAsset> aiBehaviour = new AssetSelection<AIBehaviourAsset>();
		
		[EditorSeparator]
		[EditorHelp("Quantity", "The quantity of the AI behaviour that will be added.")]
		public FloatValue<SchematicObjectSelection> quantityValue = new FloatValue<SchematicObjectSelection>(1);

		[EditorHelp("Show Notification", "Adding an AI behaviour will display a notification.")]
		[EditorSeparator]
		public bool showNotification = true;

		[EditorHelp("Show Console", "Adding an AI behaviour will display a console text.")]
		public bool showConsole = true;

		public override void Execute(Schematic schematic)
		{
			List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
			List<Inventory> users = new List<Inventory>();
			// fromType stays null when useType is off or no type asset is selected. In that case
			// the single-behaviour branch below is used instead, even though useType is on.
			AIType fromType = (this.useType == true && this.type.StoredAsset != null ? this.type.StoredAsset.Settings : null);
			for(int i = 0; i < combatants.Count; i++)
			{
				// users records the inventories already handled, so combatants whose Inventory
				// references are equal receive the addition only once. For example, two combatants
				// sharing one inventory with a quantity of 3 add 3 in total, not 6.
				if(combatants[i] != null && users.Contains(combatants[i].Inventory) == false)
				{
					if(fromType != null)
					{
						// The quantity is evaluated again for each combatant and truncated, so 2.7
						// adds 2.
						combatants[i].Inventory.AIBehaviours.AddAIType(fromType, this.useSubTypes, (int)this.quantityValue.GetValue(schematic), this.showNotification, this.showConsole);
					}
					else if(this.aiBehaviour.StoredAsset != null)
					{
						// The selected behaviour's settings and the quantity are wrapped in a
						// shortcut, which is added through the inventory's general AddAccess path.
						combatants[i].Inventory.AddAccess(new AIBehaviourShortcut(this.aiBehaviour.StoredAsset.Settings, (int)this.quantityValue.GetValue(schematic)), this.showNotification, this.showConsole, true);
					}
					// The inventory is recorded even when neither a type nor a behaviour was
					// available to add.
					users.Add(combatants[i].Inventory);
				}
			}
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			// The summary shows the type or the behaviour, depending on useType, followed by the
			// quantity value.
			return this.usedObject.ToString() + ": " + (this.useType == true ? this.type.ToString() : this.aiBehaviour.ToString()) + ", " + this.quantityValue.ToString();
		}
	}
}
