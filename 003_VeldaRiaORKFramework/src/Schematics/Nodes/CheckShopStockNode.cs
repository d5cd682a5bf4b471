/*
 * Counts the stored goods of the shop named by the shop ID, limited to the enabled categories, and
 * branches on a value check of that count. A missing shop is not treated as a failure by itself.
 * Its count stays 0, and that 0 is still passed to the check.
 */
namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;

	[EditorHelp("Check Shop Stock", "Checks the number of different goods of a stored shop (using the shop's 'Shop ID').\nOnly available for shops having 'Save Shop' enabled in the shop's settings.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("UI/Shop", "Check/UI")]
	public class CheckShopStockNode : BaseSchematicCheckNode
	{
		#region Fields

		[EditorHelp("Shop ID", "The shop ID of the shop.\nA shop ID is used to optionally store contents of a shop in a running game.", "")]
		public StringValue<SchematicObjectSelection> sceneID = new StringValue<SchematicObjectSelection>();

		/// <summary>
		/// The category flags are all enabled by default. Each one controls whether stored entries
		/// of that type add to the count.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Stock")]
		[EditorHelp("Items", "The items of the shop will be checked.", "")]
		public bool useItems = true;
		[EditorHelp("Equipment", "The equipment of the shop will be checked.", "")]
		public bool useEquipment = true;
		[EditorHelp("Abilities", "The abilities of the shop will be checked.", "")]
		public bool useAbilities = true;
		[EditorHelp("Combatants", "The combatants of the shop will be checked.", "")]
		public bool useCombatants = true;
		[EditorHelp("AI Behaviours", "The AI behaviours of the shop will be checked.", "")]
		public bool useAIBehaviours = true;
		[EditorHelp("AI Rulesets", "The AI rulesets of the shop will be checked.", "")]
		public bool useAIRulesets = true;
		[EditorHelp("Crafting Recipes", "The crafting recipes of the shop will be checked.", "")]
		public bool useCraftingRecipes = true;

		[EditorSeparator]
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();

		#endregion



		#region Execute

		public override void Execute(Schematic schematic)
		{
			var data = ORK.Game.Scene.GetShop(
				this.sceneID.GetValue(schematic));
			// Stays 0 when no shop is stored. A check such as 'equal to 0' can then succeed for a
			// shop that does not exist.
			int count = 0;
			if (data != null)
			{
				for (int i = 0; i < data.Items.Count; i++)
				{
					// Null entries in the stored list are skipped and never counted.
					if (data.Items[i] != null)
					{
						// The else-if chain counts each entry at most once. Example: 3 items, 2
						// equipment and 1 ability with equipment disabled gives a count of 4.
						if (this.useItems && data.Items[i].IsItem)
						{
							count++;
						}
						else if (this.useEquipment && data.Items[i].IsEquipment)
						{
							count++;
						}
						else if (this.useAbilities && data.Items[i].IsAbility)
						{
							count++;
						}
						else if (this.useCombatants && data.Items[i].IsCombatant)
						{
							count++;
						}
						else if (this.useAIBehaviours && data.Items[i].IsAIBehaviour)
						{
							count++;
						}
						else if (this.useAIRulesets && data.Items[i].IsAIRuleset)
						{
							count++;
						}
						else if (this.useCraftingRecipes && data.Items[i].IsCraftingRecipe)
						{
							count++;
						}
					}
				}
			}

			// The count is the number of stored entries, not a sum of quantities.
			if (this.check.Check(count, schematic))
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

		public override string GetNodeDetails()
		{
			// The summary shows only the shop ID; the categories and the check are not included.
			return (this.sceneID.ToString());
		}

		#endregion
	}
}
