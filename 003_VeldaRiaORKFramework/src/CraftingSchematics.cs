namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;

	/// <summary>
	/// Schematic hooks around crafting. Going by the help texts, the order is: pre-crafting
	/// schematic (the recipe must already be useable, and nothing is consumed yet), then
	/// preSchematicConditions checked with the crafting user, then ingredient consumption and the
	/// ingredient schematic, then item creation and either the outcome or the critical outcome
	/// schematic. The fail schematic runs when crafting fails. In each schematic the crafting
	/// combatant is the 'Machine Object' and 'Starting Object', and the ingredients or created
	/// items are local selected data under the 'action' key. The Per Item flags start one schematic
	/// per ingredient or per created item instead of one for all of them. The Wait flags decide
	/// whether crafting continues or reports its outcome only after that schematic has finished. A
	/// Wait or Per Item option only shows in the editor when its asset is set.
	/// </summary>
	public class CraftingSchematics : BaseData
	{
		/// <summary>
		/// Conditions that must be valid after the pre-crafting schematic in order to do the crafting.
		/// uses the current crafting user.
		/// </summary>
		[EditorFoldout("After Schematic Conditions", "Define conditions that must be valid after the schematic in order to use the crafting recipe.", "")]
		[EditorAutoInit]
		[EditorEndFoldout]
		public CombatantGeneralConditionSettings preSchematicConditions;

		/// <summary>
		/// The fail schematic asset.
		/// The schematic that's used when crafting fails.
		/// </summary>
		/// <value>The fail schematic asset.</value>
		[EditorFoldout("Fail Schematic", "Optionally use a schematic when crafting fails.")]
		[EditorHelp("Fail Schematic Asset", "Select a schematic asset that will be started when crafting fails.\n" +
			"The combatant used to craft is available as 'Machine Object' and 'Starting Object'.", "")]
		public AssetSource<MakinomSchematicAsset> failSchematicAsset = new AssetSource<MakinomSchematicAsset>();

		/// <summary>
		/// true: combatant is locked
		/// false: finish after starting the schematic
		/// </summary>
		[EditorHelp("Wait", "Wait for the schematic to finish before reporting the failed crafting outcome.\n" +
			"The combatant used to craft is available as 'Machine Object' and 'Starting Object'.", "")]
		[EditorSeparator]
		[EditorCondition("failSchematicAsset.HasAsset", true)]
		[EditorEndFoldout]
		[EditorEndCondition]
		public bool failSchematicWait = false;

		/// <summary>
		/// The pre schematic asset.
		/// The schematic that'll be used before crafting.
		/// </summary>
		/// <value>The pre schematic asset.</value>
		[EditorFoldout("Pre-Crafting Schematic", "Optionally use a schematic before starting the actual crafting.\n" +
			"The schematic will be used before consuming the ingredients, but requires the recipe to be useable " +
			"(i.e. combatant having the ingredients and the 'Use Conditions' being valid).\n" +
			"You can optionally use additional conditions for checking if crafting should be used after the schematic, " +
			"otherwise crafting will start after the schematic finished.", "")]
		[EditorHelp("Schematic Asset", "Select a schematic asset that will be started before crafting and before the ingredients have been consumed.\n" +
			"The ingredient items are available as (local) selected data using the 'action' key.\n" +
			"The combatant used to craft is available as 'Machine Object' and 'Starting Object'.", "")]
		public AssetSource<MakinomSchematicAsset> preSchematicAsset = new AssetSource<MakinomSchematicAsset>();

		/// <summary>
		/// If enabled, the schematic will be performed per ingredient, using the (local) variable "action" as a reference to the material.
		/// </summary>
		/// <value><c>true</c> if per item; otherwise, <c>false</c>.</value>
		[EditorCondition("preSchematicAsset.HasAsset", true)]
		[EditorHelp("Per Item", "The schematic will be started per item (ingredient).\n" +
			"The item is available as (local) selected data using the 'action' key.", "")]
		[EditorSeparator]
		[EditorEndFoldout]
		[EditorEndCondition]
		public bool preSchematicPerItem = false;

		/// <summary>
		/// The ingredient schematic asset.
		/// The schematic that'll be used after consuming the ingredients.
		/// </summary>
		/// <value>The ingredient schematic asset.</value>
		[EditorFoldout("Ingredient Schematic", "Optionally use a schematic after consuming ingredients (but before crafting the new item).\n" +
			"The ingredient items are available as (local) selected data using the 'action' key.\n" +
			"The combatant used to craft is available as 'Machine Object' and 'Starting Object'.")]
		[EditorHelp("Schematic Asset", "Select a schematic asset that will be started before crafting, but after the ingredients have been consumed.\n" +
			"The ingredient items are available as (local) selected data using the 'action' key.\n" +
			"The combatant used to craft is available as 'Machine Object' and 'Starting Object'.", "")]
		public AssetSource<MakinomSchematicAsset> ingredientSchematicAsset = new AssetSource<MakinomSchematicAsset>();

		/// <summary>
		/// true: wait for the schematic to finish
		/// false: do actual crafting after starting the schematic
		/// </summary>
		[EditorCondition("ingredientSchematicAsset.HasAsset", true)]
		[EditorHelp("Wait", "Wait for the schematic to finish before doing the actual crafting.", "")]
		[EditorSeparator]
		public bool ingredientSchematicWait = false;

		/// <summary>
		/// If enabled, the schematic will be performed per ingredient, using the (local) variable "action" as a reference to the material.
		/// </summary>
		/// <value><c>true</c> if per item; otherwise, <c>false</c>.</value>
		[EditorEndFoldout]
		[EditorEndCondition]
		[EditorHelp("Per Item", "The schematic will be started per item (ingredient).\n" +
			"The item is available as (local) selected data using the 'action' key.", "")]
		public bool ingredientSchematicPerItem = false;

		/// <summary>
		/// The outcome schematic asset.
		/// The schematic that'll be used before returning crafting outcome.
		/// </summary>
		/// <value>The outcome schematic asset.</value>
		[EditorFoldout("Outcome Schematic", "Optionally use a schematic after crafting the items (regular outcome).\n" +
			"The created items are available as (local) selected data using the 'action' key.\n" +
			"The combatant used to craft is available as 'Machine Object' and 'Starting Object'.")]
		[EditorHelp("Schematic Asset", "Select a schematic asset that will be started after crafting the items.\n" +
			"The created items are available as (local) selected data using the 'action' key.\n" +
			"The combatant used to craft is available as 'Machine Object' and 'Starting Object'.", "")]
		public AssetSource<MakinomSchematicAsset> outcomeSchematicAsset = new AssetSource<MakinomSchematicAsset>();

		/// <summary>
		/// true: combatant is locked
		/// false: do actual crafting after starting the schematic
		/// </summary>
		[EditorHelp("Wait", "Wait for the schematic to finish before reporting the successful crafting outcome.", "")]
		[EditorSeparator]
		[EditorCondition("outcomeSchematicAsset.HasAsset", true)]
		public bool outcomeSchematicWait = false;

		/// <summary>
		/// If enabled, the schematic will be performed per item, using the (local) variable "action" as a reference to the item created.
		/// </summary>
		/// <value><c>true</c> if schematic per item; otherwise, <c>false</c>.</value>
		[EditorEndFoldout]
		[EditorEndCondition]
		[EditorHelp("Per Item", "The schematic will be started per item (outcome).\n" +
			"The created item is available as (local) selected data using the 'action' key.", "")]
		public bool outcomeSchematicPerItem = false;

		/// <summary>
		/// The critical outcome schematic asset.
		/// The schematic that'll be used before returning crafting outcome.
		/// </summary>
		/// <value>The critical outcome schematic asset.</value>
		[EditorFoldout("Critical Outcome Schematic", "Optionally use a schematic after crafting the items (critical outcome).\n" +
			"The created items are available as (local) selected data using the 'action' key.\n" +
			"The combatant used to craft is available as 'Machine Object' and 'Starting Object'.")]
		[EditorHelp("Schematic Asset", "Select a schematic asset that will be started after crafting the items.\n" +
			"The created items are available as (local) selected data using the 'action' key.\n" +
			"The combatant used to craft is available as 'Machine Object' and 'Starting Object'.", "")]
		public AssetSource<MakinomSchematicAsset> criticalOutcomeSchematicAsset = new AssetSource<MakinomSchematicAsset>();

		/// <summary>
		/// true: combatant is locked
		/// false: do actual crafting after starting the schematic
		/// </summary>
		[EditorHelp("Wait", "Wait for the schematic to finish before reporting the successful crafting outcome.", "")]
		[EditorSeparator]
		[EditorCondition("criticalOutcomeSchematicAsset.HasAsset", true)]
		public bool criticalOutcomeSchematicWait = false;

		/// <summary>
		/// If enabled, the schematic will be performed per item, using the (local) variable "action" as a reference to the item created.
		/// </summary>
		/// <value><c>true</c> if schematic per item; otherwise, <c>false</c>.</value>
		[EditorEndFoldout]
		[EditorEndCondition]
		[EditorHelp("Per Item", "The schematic will be started per item (outcome).\n" +
			"The created item is available as (local) selected data using the 'action' key.", "")]
		public bool criticalOutcomeSchematicPerItem = false;
	}
}
