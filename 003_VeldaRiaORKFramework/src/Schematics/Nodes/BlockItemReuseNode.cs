/*
 * Sets or lifts item reuse blocks on the battle state of selected combatants. Execute gets the
 * combatants, then takes item IDs either from selected data or from the single item asset. For
 * every combatant and every ID it either removes the Item use block or hands the ID to the reuse
 * settings, depending on remove. If selected data yields nothing, or no item asset is set, no
 * combatant is changed, and the node always finishes to next.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Block Item Reuse", "Blocks a defined item's reuse for a defined amount of turns or time, or removes the reuse block from a combatant.")]
	[NodeInfo("Inventory/Inventory")]
	public class BlockItemReuseNode : BaseSchematicNode
	{
		[EditorCondition("useSelectedData", true)]
		[EditorAutoInit]
		public SelectedData<SchematicObjectSelection> selectedData;

		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection useObject = new SchematicObjectSelection(0);

		[EditorHelp("Use Selected Data",
			"Use items stored in selected data.")]
		[EditorSeparator]
		[EditorTitleLabel("Item Settings")]
		public bool useSelectedData = false;
		[EditorHelp("Item",
			"Select the item that will be used.")]
		[EditorSeparator]
		[EditorTitleLabel("Item Settings")]
		[EditorElseCondition]
		[EditorEndCondition]
		public AssetSelection<ItemAsset> item = new AssetSelection<ItemAsset>();
		[EditorHelp("Remove", "Remove the current reuse block.")]
		[EditorSeparator]
		public bool remove = false;
		/// <summary>
		/// Only consulted when remove is false; SetItem receives the combatant, the item ID and the
		/// schematic.
		/// </summary>
		[EditorCondition("remove", false)]
		[EditorEndCondition]
		public ReuseSettings<SchematicObjectSelection> reuse = new ReuseSettings<SchematicObjectSelection>();
		public BlockItemReuseNode()
		{
		}

		public override void Execute(Schematic schematic)
		{
			var results = this.useObject.GetCombatants(schematic);
			if (this.useSelectedData == true)
			{
				var dataContentList = this.selectedData.GetSelectedData<ItemShortcut>(
					schematic, ORKSelectedDataHelper.GetItems);
				// A null or empty selected-data list skips all work. Otherwise every item is
				// applied to every non-null combatant, so duplicate entries are applied more than
				// once.
				if (dataContentList != null && dataContentList.Count > 0)
				{
					for (int i = 0; i < results.Count; i++)
					{
						if (results[i] != null)
						{
							for (int n = 0; n < dataContentList.Count; n++)
							{
								if (this.remove == true)
								{
									results[i].Battle.RemoveUseBlock(UseBlockType.Item, dataContentList[n].ID);
								}
								else
								{
									this.reuse.SetItem(results[i], dataContentList[n].ID, schematic);
								}
							}
						}
					}
				}
			}
			else if (this.item.StoredAsset != null)
			{
				for (int i = 0; i < results.Count; i++)
				{
					if (results[i] != null)
					{
						if (this.remove == true)
						{
							results[i].Battle.RemoveUseBlock(UseBlockType.Item, this.item.StoredAsset.Settings.ID);
						}
						else
						{
							this.reuse.SetItem(results[i], this.item.StoredAsset.Settings.ID, schematic);
						}
					}
				}
			}
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			return this.useObject.ToString() + ": " + (this.useSelectedData == true ?
				this.selectedData.ToString() : this.item.ToString());
		}
	}
}
