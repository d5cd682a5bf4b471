using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using System.Text;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Has inventory container node.
	/// </summary>
	[EditorHelp("Has Inventory Containers", "Checks if a combatant has inventory containers.\n" +
		"If the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo(new string[]{"Inventory/Container", "Check/Inventory"})]
	public class HasInventoryContainersNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// The used combatant object.
		/// </summary>
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// Success starts true and only a combatant without containers clears it; valid records
			// whether any non-null combatant was checked at all.
			var success = true;
			var valid = false;
			var combatants = usedObject.GetCombatants(schematic);
			for (int n = 0; n < combatants.Count; n++)
			{
				if (combatants[n] != null)
				{
					valid = true;
					if (!combatants[n].Inventory.HasContainers)
					{
						// One combatant without containers fails the whole check, so later
						// combatants need not be looked at.
						success = false;
						break;
					}
				}
			}
			// With no combatants, or only null ones, valid stays false and the node takes
			// 'Failed'.
			if (valid && success)
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return usedObject.ToString();
		}
	}

	/// <summary>
	/// Has in inventory container node.
	/// </summary>
	[EditorHelp("Has In Inventory Container", 
		"Checks if a combatant's inventory container has defined items, equipment, etc.\n" +
		"Can also check for being in a defined slot of the container.\n" +
		"If group inventory is used, the inventory of the group will be checked.\n" +
		"The individual item's inventory check will only be made if the item's chance check is valid.\n" +
		"If the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo(new string[]{"Inventory/Container", "Check/Inventory"})]
	public class HasInInventoryContainerNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// The slot index to check.
		/// </summary>
		[EditorHelp("Slot Index", "Define the slot index that will be checked.\n" +
			"Container slots begin at index 0.")]
		[EditorCondition("checkSlot", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<SchematicObjectSelection> slotIndex;

		/// <summary>
		/// The used selected data.
		/// </summary>
		[EditorCondition("useSelectedData", true)]
		[EditorAutoInit]
		public SelectedData<SchematicObjectSelection> selectedData;

		/// <summary>
		/// The used inventory container.
		/// </summary>
		[EditorHelp("Inventory Container", "Select the inventory container that will be checked.")]
		public AssetSelection<InventoryContainerAsset> inventoryContainer = new AssetSelection<InventoryContainerAsset>();
		/// <summary>
		/// Check a slot of the inventory container instead of generally containing the item.
		/// </summary>
		[EditorHelp("Check Slot", "Check a defined slot of the inventory container instead of generally containing the item.")]
		public bool checkSlot = false;
		/// <summary>
		/// The used combatant object.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		/// <summary>
		/// Use selected data to define the item.
		/// </summary>
		[EditorHelp("Use Selected Data", "Use items stored in selected data.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Check Items")]
		public bool useSelectedData = false;
		/// <summary>
		/// The items to check.
		/// </summary>
		[EditorArray("Add Item", "Adds an item to the list.", "",
			"Remove", "Removes this item from the list.", "",
			noRemoveCount = 1, isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[] {"Item", "Define the item.", ""})]
		[EditorElseCondition, EditorEndCondition]
		public ItemGain<SchematicObjectSelection>[] item = new ItemGain<SchematicObjectSelection>[]{new ItemGain<SchematicObjectSelection>()};

		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			var success = true;
			var valid = false;
			if (inventoryContainer.StoredAsset != null)
			{
				// -1 marks 'no slot', so every check below tests the whole container; a slot value
				// of 2.7 is truncated to slot 2.
				var slot = checkSlot ? (int)slotIndex.GetValue(schematic) : -1;
				var combatants = usedObject.GetCombatants(schematic);
				if (useSelectedData)
				{
					var shortcuts = selectedData.GetSelectedData<IInventoryShortcut>(schematic, ORKSelectedDataHelper.GetInventoryShortcuts);
					if (shortcuts != null && shortcuts.Count > 0)
					{
						for (int n = 0; n < combatants.Count; n++)
						{
							if (combatants[n] != null)
							{
								valid = true;
								var container = combatants[n].Inventory.GetContainer(inventoryContainer.StoredAsset);
								// A combatant without the selected container is skipped and does
								// not cause a fail; with only such combatants, valid is true and
								// the node succeeds.
								if (container != null)
								{
									for (int i = 0; i < shortcuts.Count; i++)
									{
										if ((slot >= 0 && !container.SlotContainsEqual(slot, shortcuts[i])) || 
											(slot < 0 && !container.ContainsEqual(shortcuts[i])))
										{
											success = false;
											// Only leaves the shortcut loop; the remaining
											// combatants are still checked, but success can no
											// longer return to true.
											break;
										}
									}
								}
							}
						}
					}
				}
				else
				{
					for (int n = 0; n < combatants.Count; n++)
					{
						if (combatants[n] != null)
						{
							valid = true;
							var container = combatants[n].Inventory.GetContainer(inventoryContainer.StoredAsset);
							if (container != null)
							{
								for (int i = 0; i < item.Length; i++)
								{
									// An item that fails its chance check is skipped and counts as
									// present, so it cannot fail the node.
									if (item[i].CheckChance(schematic))
									{
										var shortcut = item[i].CreateShortcut(schematic) as IInventoryShortcut;
										// A shortcut that cannot be created is skipped the same
										// way as a failed chance check.
										if (shortcut != null && ((slot >= 0 && !container.SlotContainsEqual(slot, shortcut)) ||
											(slot < 0 && !container.ContainsEqual(shortcut))))
										{
											success = false;
											// Setting n past the end also ends the combatant loop
											// after this break, as the first missing item already
											// decides the result.
											n = combatants.Count;
											break;
										}
									}
								}
							}
						}
					}
				}
			}
			// A missing container asset leaves valid false, so it always leads to 'Failed'.
			if (valid && success)
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			if (useSelectedData)
			{
				return usedObject + ": " + inventoryContainer +
					(selectedData != null ? ": " + selectedData : "");
			}
			var details = new StringBuilder(usedObject.ToString());
			details.Append(": ").Append(inventoryContainer).Append(": ");
			for (int n = 0; n < item.Length; n++)
			{
				if (n > 0)
				{
					details.Append(", ");
				}
				details.Append(item[n]);
			}
			return details.ToString();
		}
	}

	/// <summary>
	/// Has in inventory container fork node.
	/// </summary>
	[EditorHelp("Has In Inventory Container Fork", 
		"Checks if a combatant's inventory container has defined items, equipment, etc.\n" +
		"Can also check for being in a defined slot of the container.\n" +
		"If group inventory is used, the inventory of the group will be checked.\n" +
		"The individual item's inventory container check will only be made if the item's chance check is valid.\n" +
		"If an item is in the inventory container, it's next node will be executed.\n" +
		"If no item is found, 'Failed' will be executed.", "")]
	[NodeInfo(new string[]{"Inventory/Container", "Check/Inventory"})]
	public class HasInInventoryContainerForkNode : BaseSchematicNode
	{
		/// <summary>
		/// The slot index to check.
		/// </summary>
		[EditorHelp("Slot Index", "Define the slot index that will be checked.\n" +
			"Container slots begin at index 0.")]
		[EditorCondition("checkSlot", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<SchematicObjectSelection> slotIndex;

		/// <summary>
		/// The used inventory container.
		/// </summary>
		[EditorHelp("Inventory Container", "Select the inventory container that will be checked.")]
		public AssetSelection<InventoryContainerAsset> inventoryContainer = new AssetSelection<InventoryContainerAsset>();
		/// <summary>
		/// Check a slot of the inventory container instead of generally containing the item.
		/// </summary>
		[EditorHelp("Check Slot", "Check a defined slot of the inventory container instead of generally containing the item.")]
		public bool checkSlot = false;
		/// <summary>
		/// The used combatant object.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		/// <summary>
		/// The items to check.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Check Items")]
		[EditorArray("Add Item", "Adds an item to the list.", "",
			"Remove", "Removes this item from the list.", "",
			noRemoveCount = 1, isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[] {"Item", "Define the item.", ""})]
		public ItemGainNextNode<SchematicObjectSelection>[] item = new ItemGainNextNode<SchematicObjectSelection>[]{new ItemGainNextNode<SchematicObjectSelection>()};

		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// Starts on the 'Failed' slot, which is slot 0 and only replaced when an item is
			// found.
			var next = this.next;
			if (inventoryContainer.StoredAsset != null)
			{
				var slot = checkSlot ? (int)slotIndex.GetValue(schematic) : -1;
				var combatants = usedObject.GetCombatants(schematic);
				for (int n = 0; n < combatants.Count; n++)
				{
					if (combatants[n] != null)
					{
						var container = combatants[n].Inventory.GetContainer(inventoryContainer.StoredAsset);
						if (container == null)
						{
							continue;
						}
						// Items are checked in list order, so the first item found wins even when
						// later items are also present.
						for (int i = 0; i < item.Length; i++)
						{
							if (item[i].CheckChance(schematic))
							{
								var shortcut = item[i].CreateShortcut(schematic) as IInventoryShortcut;
								if (shortcut != null && (slot >= 0 ?
									container.SlotContainsEqual(slot, shortcut) : container.ContainsEqual(shortcut)))
								{
									next = item[i].next;
									// Ends the combatant loop after the break, so the first match
									// across all combatants decides the slot.
									n = combatants.Count;
									break;
								}
							}
						}
					}
				}
			}
			schematic.NodeFinished(next);
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return usedObject + ": " + inventoryContainer;
		}

		/// <summary>
		/// Gets the name of the next node.
		/// </summary>
		/// <returns>The next.</returns>
		/// <param name="index">Index.</param>
		public override string GetNextName(int index)
		{
			if (index == 0)
			{
				return "Failed";
			}
			else if (index > 0)
			{
				// Slot 0 is 'Failed', so item n is shown as slot n + 1, e.g. slot 3 shows item 2.
				return (index - 1) + ": " + item[index - 1];
			}
			return "";
		}

		/// <summary>
		/// Gets the count of next nodes.
		/// </summary>
		/// <returns>The next count.</returns>
		public override int GetNextCount()
		{
			// One slot per item plus the 'Failed' slot.
			return item.Length + 1;
		}

		/// <summary>
		/// Gets the next node.
		/// </summary>
		/// <returns>The next.</returns>
		/// <param name="index">Index.</param>
		public override int GetNext(int index)
		{
			if (index == 0)
			{
				return next;
			}
			else if (index > 0)
			{
				// Shifts the slot index down by one, matching the 'Failed' slot at index 0.
				return item[index - 1].next;
			}
			return -1;
		}

		/// <summary>
		/// Sets the name of the next.
		/// </summary>
		/// <param name="index">Index.</param>
		/// <param name="next">Next.</param>
		public override void SetNext(int index, int next)
		{
			if (index == 0)
			{
				this.next = next;
			}
			else if (index > 0)
			{
				item[index - 1].next = next;
			}
		}
	}
}
