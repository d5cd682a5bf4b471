namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using System.Collections.Generic;
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;


    /// <summary>
    /// Adds items, equipment, currency or other loot to the battle's loot.<br/>
    /// Can use content from selected data, defined in loot tables or individual defined items.
    /// </summary>
    [EditorHelp("Add Loot", "Adds items, equipment, currency or other loot to the battle's loot.\n" +
@"Can use content from selected data, defined in loot tables or individual defined items.", ""), NodeInfo("Battle/Gains")]
	public class AddLootNode : BaseSchematicNode
	{
		/// <summary>
		/// Use items stored in selected data.
		/// </summary>
		[EditorCondition("useSelectedData", true), EditorAutoInit()]
        public SelectedData<SchematicObjectSelection> selectedData;
        /// <summary>
		/// Use items stored in selected data.
		/// </summary>
		[EditorHelp("Use Selected Data", "Use items stored in selected data.", "")]
		public bool useSelectedData = false;
		
		/// <summary>
		/// One of the defined loot settings will be selected randomly.<br/>
		/// If disabled, all loot settings are used.
		/// </summary>
		[EditorHelp("Get Random Loot", "One of the defined loot settings will be selected randomly.\n" +
@"If disabled, all loot settings are used.", ""), EditorSeparator(), EditorElseCondition()]
		public bool lootRandom = false;
		/// <summary>
		/// Select the loot setting that will be used.<br/>
		/// The player's level will be used to select the loot table.
		/// </summary>
		[EditorHelp("Loot", "Select the loot setting that will be used.\n" +
@"The player's level will be used to select the loot table.", ""), EditorArray("Add Loot", "Adds a loot setting that will be used.\n" +
        @"The player's level will be used to select the loot table.", "", "Remove", "Removes this loot setting.", "",
        isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Loot", "Select the loot setting that will be used.", "" })]
		public AssetSelection<LootAsset>[] loot =	// must be after lootRandom
			new AssetSelection<LootAsset>[0];
		
		/// <summary>
		/// Adds an item to the list.
		/// </summary>
		[EditorSeparator(), EditorEndCondition(), EditorArray("Add Item", "Adds an item to the list.", "", "Remove", "Removes this item from the list.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Item", "Define the item.", "" })]
		public ItemGain<SchematicObjectSelection>[] item =
			new ItemGain<SchematicObjectSelection>[0];
		
		#region Execute
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic to execute the node with.</param>
		public override void Execute(Schematic schematic)
		{
			// Selected data replaces the loot tables and the individual items; both are skipped in
			// this branch.
			if (this.useSelectedData)
			{
				// add loot that is inside the selected data
				List<IShortcut> list = 
					this.selectedData.GetSelectedData<IShortcut>(schematic,
						ORKSelectedDataHelper.GetShortcuts);
				
				// Empty or missing selected data adds nothing; null shortcuts are skipped.
				if (list != null && list.Count > 0)
				{
					for (int i = 0; i < list.Count; i++)
					{
						if (list[i] != null)
						{
							ORK.Access.Battle.AddLoot(list[i]);
						}
					}
				}
			}
			else
			{
				// custom loot
				List<IShortcut> list = new List<IShortcut>();
				
				// Picks one entry with Range(0, Length), which excludes the upper bound, e.g. with
				// 3 entries the index is 0, 1 or 2.
				if (this.lootRandom)
				{
					// random loot from the loot settings
					LootAsset asset = this.loot[UnityWrapper.
						Range(0, this.loot.Length)].StoredAsset;
					// An unset asset adds no loot for this pick.
					if (asset != null)
					{
						// The active group's leader is passed for both combatant parameters, so
						// loot tables are chosen by the player's level, as the help text states.
						asset.Settings.Get(ref list,
							ORK.Game.ActiveGroup.Leader,
							ORK.Game.ActiveGroup.Leader, true);
					}
				}
				else
				{
					// all loot from the loot settings
					for (int i = 0; i < this.loot.Length; i++)
					{
						// Entries without a stored asset are skipped.
						if (this.loot[i].StoredAsset != null)
						{
							// Results from all tables build up in the same list before any of them
							// is added.
							this.loot[i].StoredAsset.Settings.Get(ref list,
								ORK.Game.ActiveGroup.Leader,
								ORK.Game.ActiveGroup.Leader, true);
						}
					}
				}
				
				// Table loot is added before the individual items.
				for (int i = 0; i < list.Count; i++)
				{
					// add loot
					ORK.Access.Battle.AddLoot(list[i]);
				}
				
				// add individual defined items
				for (int i = 0; i < this.item.Length; i++)
				{
					// Each item rolls its own chance, so any number of them, including none, may
					// be added.
					if (this.item[i].CheckChance(schematic))
					{
						ORK.Access.Battle.AddLoot(this.item[i].
							CreateShortcut(schematic));
					}
				}
			}
			
			schematic.NodeFinished(this.next);
		}
		#endregion
	}
}
