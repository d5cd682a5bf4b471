/*
 * Branches on whether the shop stored under the shop ID holds the given goods. The goods come
 * either from selected data or from the configured item list. Every good that is checked must be
 * contained. A single missing one ends the search and takes the failed output, and so does a shop
 * with no stored data.
 */
namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using System.Text;
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;

	[EditorHelp("Is In Shop", "Checks if a stored shop (using the shop's 'Shop ID') contains defined items, equipment, etc.\nThe individual item's check will only be made if the item's chance check is valid.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("UI/Shop", "Check/UI")]
	public class IsInShopNode : BaseSchematicCheckNode
	{
		#region Fields

		[EditorHelp("Shop ID", "The shop ID of the shop.\nA shop ID is used to optionally store contents of a shop in a running game.", "")]
		public StringValue<SchematicObjectSelection> sceneID = new StringValue<SchematicObjectSelection>();

		[EditorSeparator]
		[EditorTitleLabel("Check Items")]
		[EditorHelp("Use Selected Data", "Use items stored in selected data.", "")]
		public bool useSelectedData = false;
		[EditorCondition("useSelectedData", true)]
		[EditorAutoInit]
		public SelectedData<SchematicObjectSelection> selectedData;
		/// <summary>
		/// The item array starts with one entry. Each entry is tested against the shop only if its
		/// chance check succeeds.
		/// </summary>
		[EditorArray("Add Item", "Adds an item to the list.", "",
			"Remove", "Removes this item from the list.", "",
			noRemoveCount = 1, isCopy = true, isMove = true, foldout = true,
			foldoutText = new[] {"Item", "Define the item.", ""})]
		[EditorElseCondition]
		[EditorEndCondition]
		public ItemGain<SchematicObjectSelection>[] item = new[] {new ItemGain<SchematicObjectSelection>()};

		#endregion



		#region Execute

		public override void Execute(Schematic schematic)
		{
			var data = ORK.Game.Scene.GetShop(this.sceneID.GetValue(schematic));
			bool isValid = true;
			// found means shop data exists under the ID. Both found and isValid must be true for
			// 'Success'.
			bool found = false;
			if (data != null)
			{
				found = true;
				if (this.useSelectedData)
				{
					var shortcuts = this.selectedData.GetSelectedData<IShortcut>(schematic, ORKSelectedDataHelper.GetShortcuts);
					// A null or empty selection checks nothing. It passes as long as the shop
					// exists.
					if (shortcuts != null && shortcuts.Count > 0)
					{
						for (int i = 0; i < shortcuts.Count; i++)
						{
							// Null shortcuts in the selection are ignored rather than treated as
							// missing.
							if (shortcuts[i] != null && !data.Contains(shortcuts[i]))
							{
								isValid = false;
								break;
							}
						}
					}
				}
				else
				{
					for (int i = 0; i < this.item.Length; i++)
					{
						// If an entry's chance check fails, the entry is skipped, so it cannot
						// cause failure. A new shortcut is created from the entry only when the
						// chance passes.
						if (this.item[i].CheckChance(schematic)
							&& !data.Contains(this.item[i].CreateShortcut(schematic)))
						{
							isValid = false;
							break;
						}
					}
				}
			}

			if (found && isValid)
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		#endregion



		#region GetNodeDetails
		#pragma warning disable 0108

		/// <summary>
		/// With selected data, the summary shows the selection. Otherwise it shows the ID followed
		/// by the items, separated by commas.
		/// </summary>
		public override string GetNodeDetails()
		{
			if (this.useSelectedData)
			{
				return (this.sceneID + ": " + this.selectedData);
			}
			else
			{
				var strBuilder = new StringBuilder(
					this.sceneID.ToString());

				strBuilder.Append(": ");

				for (int i = 0; i < this.item.Length; i++)
				{
					if (i > 0)
					{
						strBuilder.Append(", ");
					}

					strBuilder.Append(this.item[i].ToString());
				}

				return (strBuilder.ToString());
			}
		}

		#endregion
	}
}
