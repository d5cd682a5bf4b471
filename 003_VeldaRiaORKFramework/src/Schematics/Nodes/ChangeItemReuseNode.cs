/*
 * Alters the running item reuse time or turns on selected combatants' battle state. The change
 * value is evaluated once, then each non-null combatant gets ChangeReuse calls. The calls are
 * either one per item taken from selected data, or a single call describing a block scope. The
 * float operator decides how the change combines with the running reuse and is passed unchanged in
 * both paths, and control always passes to the next node.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Change Item Reuse", "Changes the running reuse time/turns of a combatant's items matching defined block scope or items stored in selected data.")]
	[NodeInfo("Inventory/Inventory")]
	public class ChangeItemReuseNode : BaseSchematicNode
	{
		[EditorCondition("useSelectedData", true)]
		[EditorAutoInit]
		[EditorLabel("Ignores the item's reuse settings and changes reuse time in case the item is blocked.")]
		public SelectedData<SchematicObjectSelection> selectedData;

		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection useObject = new SchematicObjectSelection(0);

		[EditorHelp("Use Selected Data",
			"Use items stored in selected data.")]
		[EditorSeparator]
		[EditorTitleLabel("Item Settings")]
		public bool useSelectedData = false;
		/// <summary>
		/// Decides which of item, itemType or key is used in Execute; the other selectors are sent
		/// as -1, -1 or an empty string.
		/// </summary>
		[EditorHelp("Block Scope",
			"Select the scope that will be changed (must match the item's reuse block scope):\n" +
			"- " + nameof(UseBlockScope.Single) + ": A defined item.\n" +
			"- " + nameof(UseBlockScope.Type) + ": All abilities of a defined item type (only uses the main type, not secondary types).\n" +
			"- Root Type: All abilities of a defined item type and all it's sub-types.\n" +
			"- " + nameof(UseBlockScope.All) + ": All abilities.\n" +
			"- " + nameof(UseBlockScope.Custom) + ": All abilities using the '" + nameof(UseBlockScope.Custom) + "' scope with the same reuse key.")]
		[EditorElseCondition]
		[EditorLabel("The item's reuse settings must match the block scope defined here.")]
		public UseBlockScope scope = UseBlockScope.Single;
		[EditorHelp("Item",
			"Select the item that will be changed.")]
		[EditorCondition("scope", UseBlockScope.Single)]
		[EditorEndCondition]
		public AssetSelection<ItemAsset> item = new AssetSelection<ItemAsset>();
		[EditorHelp("Item Type",
			"Select the item type that will be changed.")]
		[EditorCondition("scope", UseBlockScope.Type)]
		[EditorCondition("scope", UseBlockScope.RootType)]
		[EditorEndCondition]
		public AssetSelection<ItemTypeAsset> itemType = new AssetSelection<ItemTypeAsset>();
		[EditorHelp("Reuse Key",
			"Define the custom reuse key.\n" +
			"All abilities/items with the same reuse key will be changed.")]
		[EditorCondition("scope", UseBlockScope.Custom)]
		[EditorEndCondition(2)]
		public StringValue<SchematicObjectSelection> key = new StringValue<SchematicObjectSelection>();

		[EditorHelp("Change Value", "The value used to change the reuse time/turns.")]
		[EditorSeparator]
		public FloatValue<SchematicObjectSelection> changeValue = new FloatValue<SchematicObjectSelection>();
		/// <summary>
		/// Defaults to a FloatOperator built around SetFloatOperator.
		/// </summary>
		public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());
		public ChangeItemReuseNode()
		{
		}

		public override void Execute(Schematic schematic)
		{
			// Evaluated before any combatant is read, so every combatant and item receives the
			// same value.
			float change = this.changeValue.GetValue(schematic);
			var results = this.useObject.GetCombatants(schematic);
			if (this.useSelectedData == true)
			{
				var dataContentList = this.selectedData.GetSelectedData<ItemShortcut>(
					schematic, ORKSelectedDataHelper.GetItems);
				if (dataContentList != null && dataContentList.Count > 0)
				{
					for (int i = 0; i < results.Count; i++)
					{
						if (results[i] != null)
						{
							// Uses the shortcut overload of ChangeReuse, so the scope field plays
							// no part in this path.
							for (int n = 0; n < dataContentList.Count; n++)
							{
								results[i].Battle.ChangeReuse(dataContentList[n], change, this.floatOperator);
							}
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < results.Count; i++)
				{
					if (results[i] != null)
					{
						// Example: with scope Type and an item type asset set, the call gets item
						// ID -1, that type's ID and key "". With scope All every selector is -1 or
						// "". An unset asset for the chosen scope also yields -1, and the custom
						// key is evaluated again for each combatant.
						results[i].Battle.ChangeReuse(UseBlockType.Item, this.scope,
							(this.scope == UseBlockScope.Single && this.item.StoredAsset != null ? this.item.StoredAsset.Settings.ID : -1),
							(this.scope == UseBlockScope.Type || this.scope == UseBlockScope.RootType) && this.itemType.StoredAsset != null ? this.itemType.StoredAsset.Settings.ID : -1,
							this.scope == UseBlockScope.Custom ? this.key.GetValue(schematic) : "",
							change, this.floatOperator);
					}
				}
			}
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Summary shows the combatant selection, followed by the selected data or, without it, the
		/// scope name.
		/// </summary>
		public override string GetNodeDetails()
		{
			return this.useObject + ": " + (this.useSelectedData == true ?
				this.selectedData.ToString() : this.scope.ToString());
		}
	}
}
