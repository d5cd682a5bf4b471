/*
 * Builds the display text for what it costs to use an ability or item. This covers status value
 * changes, level-up use counts, use counts, action costs, and costs paid in items, equipment,
 * currency, AI behaviours, AI rulesets, crafting recipes or item types. Each kind of cost has an
 * editor-set template with text codes such as <change>, <quantity> or <value>, which the matching
 * Add method fills in and appends to a caller's StringBuilder. Every Add method checks that its
 * template is not empty before calling AddSeparator, so several Add calls can share one builder
 * with separators only between real entries. GetStatusChangeText and GetActionCost return a string
 * instead of appending.
 */
using System;
using System.Text;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Holds one template per cost kind plus the formatting options the Add methods read; the
	/// methods keep no state between calls beyond these settings.
	/// </summary>
	public class UseCostDisplay : BaseData
	{
		#region Editor
		#region Status Values Common
		/// <summary>
		/// When true, AddSeparator writes a newline between entries and the separation text is
		/// ignored.
		/// </summary>
		[EditorHelp("Line Separation", "Each use cost will be in its own line.\n" +
			"If disabled, a separation text will be used.", "")]
		public bool lineSeparation = false;

		/// <summary>
		/// Written between entries only while lineSeparation is false; with the default single
		/// space, entries "A" and "B" join as "A B".
		/// </summary>
		[EditorCondition("lineSeparation", false)]
		[EditorEndCondition]
		[EditorHelp("Separation", "The text used to separate use costs.", "")]
		public string separation = " ";

		/// <summary>
		/// AddStatusValueChange computes a separate minimum and maximum only when this and the
		/// change's own useMinMaxPreview are both true; otherwise one change value is shown.
		/// </summary>
		[EditorHelp("Use Min/Max Text", "Use a text to replace the '<change>' text code in the change texts for use costs with a minimum " +
			"and maximum value.\n" +
			"This is e.g. used for abilities with random values or using min/max formula display.", "")]
		[EditorFoldout("Status Value Cost Texts", "The texts used to display status value costs.", "",
			new string[] {
				"Min/Max Range Text", "The text used for displaying a change with a minimum and maximum value.\n" +
				"This will replace the '<change>' text code in negative change, positive change and set change texts.\n" +
				"This is e.g. used for abilities with random values or using min/max formula display.", ""
			})]
		public bool useMinMaxRangeText = true;

		/// <summary>
		/// Used by GetStatusChangeText only when the minimum and maximum differ; the default gives
		/// "A ~ B", with A and B being the status value's formatted minimum and maximum.
		/// </summary>
		[EditorCondition("useMinMaxRangeText", true)]
		[EditorEndCondition]
		[EditorLabel("<changemin> = minimum value, <changemax> = maximum value")]
		[EditorHelp("Min/Max Range Text", "The text used for displaying a change with a minimum and maximum value.\n" +
			"This will replace the '<change>' text code in negative change, positive change and set change texts.\n" +
			"This is e.g. used for abilities and items that use a 'Min/Max Preview'.", "")]
		[EditorEndFoldout]
		[EditorLanguageExportAttribute("MinMaxRange")]
		public LanguageData<TextContent> minMaxRangeText = new LanguageData<TextContent>("<changemin> ~ <changemax>");
		#endregion
		#region Negative - Positive - Set Change
		/// <summary>
		/// Fallback template in AddStatusValueChange when neither the positive nor the set case
		/// applies, and the template AddStatusValue uses when isAdd is false.
		/// </summary>
		[EditorHelp("Negative Change", "The text used to display negative changes.", "")]
		[EditorFoldout("Negative Change Text", "The text used to display negative changes.", "")]
		[EditorEndFoldout]
		[EditorLanguageExportAttribute("NegativeChange")]
		[EditorLabel("Status Value:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, " +
				"<typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<change> = value change, <value> = current value, <valuemax> = max value")]
		public LanguageData<TextContent> negativeChange = new LanguageData<TextContent>("<name> <change>");

		/// <summary>
		/// Chosen in AddStatusValueChange for an add with a change above 0 or a subtract with a
		/// change below 0, and in AddStatusValue when isAdd is true.
		/// </summary>
		[EditorHelp("Positive Change", "The text used to display positive changes.", "")]
		[EditorFoldout("Positive Change Text", "The text used to display positive changes.", "")]
		[EditorEndFoldout]
		[EditorLanguageExportAttribute("PositiveChange")]
		[EditorLabel("Status Value:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, " +
				"<typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<change> = value change, <value> = current value, <valuemax> = max value")]
		public LanguageData<TextContent> positiveChange = new LanguageData<TextContent>("<name> +<change>");

		/// <summary>
		/// Chosen in AddStatusValueChange for set changes, but only after the positive test has
		/// failed.
		/// </summary>
		[EditorHelp("Set Change", "The text used to display setting a status value.", "")]
		[EditorFoldout("Set Change Text", "The text used to display setting a status value.", "")]
		[EditorEndFoldout(2)]
		[EditorLanguageExportAttribute("SetChange")]
		[EditorLabel("Status Value:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, " +
				"<typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<change> = value change, <value> = current value, <valuemax> = max value")]
		public LanguageData<TextContent> setChange = new LanguageData<TextContent>("<name> =<change>");
		#endregion
		#region Uses (Level Up)
		/// <summary>
		/// Filled by AddUses with integers formatted by the global number formatting; the empty
		/// default makes AddUses append nothing until a text is set.
		/// </summary>
		[EditorHelp("Uses Text (Level Up)", "The text used to display an ability, equipment's or equipment ability's level up use count.", "")]
		[EditorFoldout("Uses Text (Level Up)", "The text used to display an ability, equipment's or equipment ability's level up use count.", "")]
		[EditorSeparator]
		[EditorEndFoldout]
		[EditorLabel("<change> = value change, <uses> = current uses, <usesmax> = max uses")]
		[EditorLanguageExportAttribute("UseCount")]
		public LanguageData<TextContent> usesLevelUp = new LanguageData<TextContent>("");
		#endregion
		#region Use Count
		/// <summary>
		/// Editor option for placing the use count before or after other costs; AddUseCount itself
		/// always appends at the builder's end whenever it is called.
		/// </summary>
		[EditorHelp("Use Count First", "The use count will be added first, before all other use costs (e.g. status values).\n" +
			"If disabled, the use count will be added last, after all other use costs.", "")]
		[EditorFoldout("Use Count Text", "The text used to display the use count of abilities/items.\n" +
			"The use count costs represents how often an ability/item can be used - each use reduces the count by 1.\n" +
			"This is an optional feature and can be set up per ability/item, abilities/items " +
			"that don't use the use count feature will not display a use count.", "")]
		public bool useCountFirst = false;
		
		/// <summary>
		/// Shared by both AddUseCount overloads; with the empty default neither appends anything,
		/// even for shortcuts that have a use count.
		/// </summary>
		[EditorHelp("Use Count", "The text used to display an ability/item's use count.\n" +
			"The use count costs represents how often an ability/item can be used - each use reduces the count by 1.\n" +
			"This is an optional feature and can be set up per ability/item, abilities/items " +
			"that don't use the use count feature will not display a use count.", "")]
		[EditorSeparator]
		[EditorEndFoldout]
		[EditorLabel("Use Count Content:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<count> = use count, <countmax> = maximum use count")]
		[EditorLanguageExportAttribute("UseCount")]
		public LanguageData<TextContent> useCount = new LanguageData<TextContent>("");
		#endregion
		#region Action Cost
		/// <summary>
		/// When false, AddActionCost and GetActionCost skip any cost that Mathf.Approximately
		/// treats as equal to 0.
		/// </summary>
		[EditorHelp("Show 0 Cost", "Show action costs of 0.\n" +
			"If disabled, 0 action cost will not be added to the use cost text.", "")]
		[EditorFoldout("Action Cost Text", "The text used to display action costs.\n" +
			"Action costs represent the actions per turn in 'Turn Based' and 'Phase' type battles, " +
			"and the timebar cost in 'Active Time' battles.", "")]
		public bool showZeroActionCost = false;

		/// <summary>
		/// Editor option for ordering; AddActionCost appends at the builder's end whenever it is
		/// called.
		/// </summary>
		[EditorHelp("Action Cost First", "Action costs will be added first, before all other use costs (e.g. status values).\n" +
			"If disabled, the action costs will be added last, after all other use costs.", "")]
		public bool actionCostFirst = false;

		/// <summary>
		/// Passed to float.ToString as a numeric format string, using the current culture's decimal
		/// separator; with "0" a cost of 0.75 shows as "1", with "0.0" as "0.8".
		/// </summary>
		[EditorHelp("Format", "Define the format that will be used for the action costs (float value).\n" +
			"E.g.: 0.0 will display one decimal.", "")]
		public string actionCostFormat = "0";

		/// <summary>
		/// Battle system selection edited alongside the action cost texts; the methods here receive
		/// an action cost that has already been calculated.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Out Of Battle Calculation")]
		[EditorLabel("Select the battle system that will be used to calculate action costs outside of battles.")]
		public BattleSystemSelection actionCostBattleSystem = new BattleSystemSelection();

		/// <summary>
		/// Gets its name codes from ORK.BattleTexts.actionCostContent and its &lt;value&gt; from
		/// actionCostFormat; the empty default hides action costs entirely.
		/// </summary>
		[EditorHelp("Action Costs", "The text used to display action costs.\n" +
			"Action costs represent the actions per turn in 'Turn Based' and 'Phase' type battles, " +
			"and the timebar cost in 'Active Time' battles.", "")]
		[EditorSeparator]
		[EditorEndFoldout]
		[EditorLabel("Action Cost Content:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<value> = value")]
		[EditorLanguageExportAttribute("ActionCost")]
		public LanguageData<TextContent> actionCost = new LanguageData<TextContent>("");
		#endregion
		#region Item
		/// <summary>
		/// Picked by the public AddItem when the selection is an ItemItemSelection.
		/// </summary>
		[EditorHelp("Item Costs", "The text used to display item costs.", "")]
		[EditorFoldout("Item Cost Text", "The text used to display item costs.", "")]
		[EditorEndFoldout]
		[EditorLabel("Item:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, " +
				"<typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<quantity> = quantity, <quantityinventory> = quantity in inventory")]
		[EditorLanguageExportAttribute("ItemCost")]
		public LanguageData<TextContent> itemCost = new LanguageData<TextContent>("<name> <quantity>");
		#endregion
		#region Equipment
		/// <summary>
		/// Picked by the public AddItem when the selection is an EquipmentItemSelection.
		/// </summary>
		[EditorHelp("Equipment Costs", "The text used to display equipment costs.", "")]
		[EditorFoldout("Equipment Cost Text", "The text used to display equipment costs.", "")]
		[EditorEndFoldout]
		[EditorLabel("Item:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, " +
				"<typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<quantity> = quantity, <quantityinventory> = quantity in inventory")]
		[EditorLanguageExportAttribute("EquipmentCost")]
		public LanguageData<TextContent> equipmentCost = new LanguageData<TextContent>("<name> <quantity>");
		#endregion
		#region Currency
		/// <summary>
		/// Picked by the public AddItem when the selection is a CurrencyItemSelection.
		/// </summary>
		[EditorHelp("Currency Costs", "The text used to display currency costs.", "")]
		[EditorFoldout("Currency Cost Text", "The text used to display currency costs.", "")]
		[EditorEndFoldout]
		[EditorLabel("Item:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, " +
				"<typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<quantity> = quantity, <quantityinventory> = quantity in inventory")]
		[EditorLanguageExportAttribute("CurrencyCost")]
		public LanguageData<TextContent> currencyCost = new LanguageData<TextContent>("<name> <quantity>");
		#endregion
		#region AI Behaviour
		/// <summary>
		/// Picked by the public AddItem when the selection is an AIBehaviourItemSelection.
		/// </summary>
		[EditorHelp("AI Behaviour Costs", "The text used to display AI behaviour costs.", "")]
		[EditorFoldout("AI Behaviour Cost Text", "The text used to display AI behaviour costs.", "")]
		[EditorEndFoldout]
		[EditorLabel("Item:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, " +
				"<typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<quantity> = quantity, <quantityinventory> = quantity in inventory")]
		[EditorLanguageExportAttribute("AIBehaviourCost")]
		public LanguageData<TextContent> aiBehaviourCost = new LanguageData<TextContent>("<name> <quantity>");
		#endregion
		#region AI Ruleset
		/// <summary>
		/// Picked by the public AddItem when the selection is an AIRulesetItemSelection.
		/// </summary>
		[EditorHelp("AI Ruleset Costs", "The text used to display AI ruleset costs.", "")]
		[EditorFoldout("AI Ruleset Cost Text", "The text used to display AI ruleset costs.", "")]
		[EditorEndFoldout]
		[EditorLabel("Item:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, " +
				"<typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<quantity> = quantity, <quantityinventory> = quantity in inventory")]
		[EditorLanguageExportAttribute("AIRulesetCost")]
		public LanguageData<TextContent> aiRulesetCost = new LanguageData<TextContent>("<name> <quantity>");
		#endregion
		#region Crafting Recipe
		/// <summary>
		/// Picked by the public AddItem when the selection is a CraftingRecipeItemSelection.
		/// </summary>
		[EditorHelp("Crafting Recipe Costs", "The text used to display crafting recipe costs.", "")]
		[EditorFoldout("Crafting Recipe Cost Text", "The text used to display crafting recipe costs.", "")]
		[EditorEndFoldout]
		[EditorLabel("Item:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, " +
				"<typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<quantity> = quantity, <quantityinventory> = quantity in inventory")]
		[EditorLanguageExportAttribute("CraftingRecipeCost")]
		public LanguageData<TextContent> craftingRecipeCost = new LanguageData<TextContent>("<name> <quantity>");
		#endregion
		#region Item Type
		/// <summary>
		/// Picked by the public AddItem when the selection is an ItemTypeItemSelection.
		/// </summary>
		[EditorHelp("Item Type Costs", "The text used to display item type costs (from 'Item Type' item selections).", "")]
		[EditorFoldout("Item Type Cost Text", "The text used to display item type costs (from 'Item Type' item selections).", "")]
		[EditorEndFoldout]
		[EditorLabel("Item Type:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<quantity> = quantity, <quantityinventory> = quantity in inventory")]
		[EditorLanguageExportAttribute("CraftingRecipeCost")]
		public LanguageData<TextContent> itemTypeCost = new LanguageData<TextContent>("<name> <quantity>");
		#endregion
		#endregion
		#region Functions
		/// <summary>
		/// The builder is passed by ref but never reassigned; it is changed only through Append. An
		/// empty builder gets nothing, so the first entry has no leading separator: after "A", a
		/// second entry "B" becomes "A B" or "A\nB".
		/// </summary>
		public void AddSeparator(ref StringBuilder builder)
		{
			if (builder.Length > 0)
			{
				if (this.lineSeparation)
				{
					builder.Append("\n");
				}
				else
				{
					builder.Append(this.separation);
				}
			}
		}

		/// <summary>
		/// With min 3 and max 3 this returns just the formatted 3; with min 3 and max 7 it returns
		/// the range template filled with both formatted values.
		/// </summary>
		public string GetStatusChangeText(StatusValueSetting statusValue, int min, int max)
		{
			if (min != max)
			{
				// Both values go through the status value's own FormatValue, so range and
				// single-value output are formatted the same way.
				UIText text = this.minMaxRangeText.Current;

				text.Replace("<changemin>", statusValue.FormatValue(min));
				text.Replace("<changemax>", statusValue.FormatValue(max));

				return text.Text;
			}
			else
			{
				return statusValue.FormatValue(min);
			}
		}

		public void AddStatusValueChange(ref StringBuilder builder, Combatant user,
			StatusValueStatusChangeType valueChange, VariableHandler localVariables,
			SelectedDataHandler selectedData)
		{
			// A change with no stored status asset adds nothing, not even a separator.
			if (valueChange.status.StoredAsset != null)
			{
				// The status value is looked up on the user, which also supplies the current and
				// maximum values shown below.
				StatusValue statusValue = user.Status.Get(valueChange.status.StoredAsset.Settings);
				int change = 0;
				int changeMax = 0;
				// The user is passed in both combatant positions with factors of 1.0, so the
				// preview shows the cost to the user itself.
				if (this.useMinMaxRangeText == true && valueChange.useMinMaxPreview == true)
				{
					change = valueChange.GetDisplayChangeMin(user, user, statusValue, 1.0f, 1.0f, localVariables, selectedData);
					changeMax = valueChange.GetDisplayChangeMax(user, user, statusValue, 1.0f, 1.0f, localVariables, selectedData);
				}
				else
				{
					// Without a range both ends are the same number, so GetStatusChangeText later
					// falls through to a single formatted value.
					change = valueChange.GetChange(user, user, statusValue, 1.0f, 1.0f, localVariables, selectedData, null, false);
					changeMax = change;
				}
				// Because && binds tighter than ||, this reads (add and change > 0) or (subtract
				// and change < 0). A subtract of -5 shows as positive, while an add of -5 stays
				// negative unless it is a set. In range mode only the minimum decides.
				UIText content = this.negativeChange.Current;
				if (valueChange.IsAdd == true && change > 0 || valueChange.IsSub == true && change < 0)
				{
					content = this.positiveChange.Current;
				}
				else if (valueChange.IsSet == true)
				{
					// Reached only when the positive test failed, so a set type that also matches
					// the positive test keeps the positive text.
					content = this.setChange.Current;
				}

				// Checking for an empty template before adding a separator stops empty templates
				// from leaving stray separators in the builder.
				if (content.IsEmpty == false)
				{
					this.AddSeparator(ref builder);

					// Name, icon and type codes are filled from the status value setting first;
					// the value codes below are filled afterwards.
					content.ReplaceContent(statusValue.Setting);
					content.Replace("<change>", this.GetStatusChangeText(statusValue.Setting, change, changeMax));
					// <value> and <valuemax> show the user's current and maximum status value, not
					// the values after the change.
					content.Replace("<value>", statusValue.Setting.FormatValue(statusValue.GetValue()));
					content.Replace("<valuemax>", statusValue.Setting.FormatValue(statusValue.GetMaxValue()));

					builder.Append(content.Text);
				}
			}
		}

		/// <summary>
		/// Fills the level-up uses template with the change, current and maximum use counts given
		/// by the caller. Nothing is read from any ability or equipment here, so the caller must
		/// supply consistent numbers.
		/// </summary>
		public void AddUses(ref StringBuilder builder, int change, int value, int max)
		{
			UIText content = this.usesLevelUp.Current;
			if (content.IsEmpty == false)
			{
				this.AddSeparator(ref builder);

				// Passes no content object, so only <change>, <uses> and <usesmax> receive values
				// from this method.
				content.ReplaceContent(null);
				content.Replace("<change>", ORK.TextDisplaySettings.numberFormatting.FormatInt(change));
				content.Replace("<uses>", ORK.TextDisplaySettings.numberFormatting.FormatInt(value));
				content.Replace("<usesmax>", ORK.TextDisplaySettings.numberFormatting.FormatInt(max));

				builder.Append(content.Text);
			}
		}

		/// <summary>
		/// Unlike AddStatusValueChange, the change here is already computed. Only positive or
		/// negative text is chosen by isAdd, with no set case and no min/max range, and the change
		/// is formatted as given.
		/// </summary>
		public void AddStatusValue(ref StringBuilder builder, StatusValue statusValue, int change, bool isAdd)
		{
			UIText content = isAdd == true ? this.positiveChange.Current : this.negativeChange.Current;
			if (content.IsEmpty == false)
			{
				this.AddSeparator(ref builder);

				content.ReplaceContent(statusValue.Setting);
				content.Replace("<change>", statusValue.Setting.FormatValue(change));
				content.Replace("<value>", statusValue.Setting.FormatValue(statusValue.GetValue()));
				content.Replace("<valuemax>", statusValue.Setting.FormatValue(statusValue.GetMaxValue()));

				builder.Append(content.Text);
			}
		}

		/// <summary>
		/// Picks the template by the selection's runtime type, with the first matching check
		/// winning. A selection of none of these types appends nothing. Both the cost quantity and
		/// the combatant's inventory count go through the selection's own FormatQuantity.
		/// </summary>
		public void AddItem(ref StringBuilder builder, Combatant combatant, BaseItemSelection item, int quantity)
		{
			if (item is ItemItemSelection)
			{
				this.AddItem(ref builder, this.itemCost.Current, item, item.FormatQuantity(quantity),
					item.FormatQuantity(item.GetInventoryCount(combatant.Inventory)));
			}
			else if (item is EquipmentItemSelection)
			{
				this.AddItem(ref builder, this.equipmentCost.Current, item, item.FormatQuantity(quantity),
					item.FormatQuantity(item.GetInventoryCount(combatant.Inventory)));
			}
			else if (item is CurrencyItemSelection)
			{
				this.AddItem(ref builder, this.currencyCost.Current, item, item.FormatQuantity(quantity),
					item.FormatQuantity(item.GetInventoryCount(combatant.Inventory)));
			}
			else if (item is AIBehaviourItemSelection)
			{
				this.AddItem(ref builder, this.aiBehaviourCost.Current, item, item.FormatQuantity(quantity),
					item.FormatQuantity(item.GetInventoryCount(combatant.Inventory)));
			}
			else if (item is AIRulesetItemSelection)
			{
				this.AddItem(ref builder, this.aiRulesetCost.Current, item, item.FormatQuantity(quantity),
					item.FormatQuantity(item.GetInventoryCount(combatant.Inventory)));
			}
			else if (item is CraftingRecipeItemSelection)
			{
				this.AddItem(ref builder, this.craftingRecipeCost.Current, item, item.FormatQuantity(quantity),
					item.FormatQuantity(item.GetInventoryCount(combatant.Inventory)));
			}
			else if (item is ItemTypeItemSelection)
			{
				this.AddItem(ref builder, this.itemTypeCost.Current, item, item.FormatQuantity(quantity),
					item.FormatQuantity(item.GetInventoryCount(combatant.Inventory)));
			}
		}

		/// <summary>
		/// Shared tail for every item-like cost. An empty template appends nothing and adds no
		/// separator; otherwise the selection's content codes are filled before the two quantity
		/// codes.
		/// </summary>
		private void AddItem(ref StringBuilder builder, UIText text,
			IContent item, string quantity, string inventoryQuantity)
		{
			if (text.IsEmpty == false)
			{
				this.AddSeparator(ref builder);

				text.ReplaceContent(item);
				text.Replace("<quantity>", quantity);
				text.Replace("<quantityinventory>", inventoryQuantity);

				builder.Append(text.Text);
			}
		}

		/// <summary>
		/// Shortcuts without a use count are skipped before the template is read, so they never add
		/// a separator.
		/// </summary>
		public void AddUseCount(ref StringBuilder builder, AbilityShortcut ability)
		{
			if (ability.HasUseCount == true)
			{
				UIText content = this.useCount.Current;
				if (content.IsEmpty == false)
				{
					this.AddSeparator(ref builder);

					// Name and icon codes come from the global use count content in
					// ORK.BattleTexts, not from the ability.
					content.ReplaceContent(ORK.BattleTexts.useCountContent);
					content.Replace("<countmax>", ORK.TextDisplaySettings.numberFormatting.FormatInt(ability.MaxUseCount));
					content.Replace("<count>", ORK.TextDisplaySettings.numberFormatting.FormatInt(ability.UseCount));

					builder.Append(content.Text);
				}
			}
		}

		/// <summary>
		/// Same steps as the ability overload, reading the use count and maximum from the item
		/// shortcut instead.
		/// </summary>
		public void AddUseCount(ref StringBuilder builder, ItemShortcut item)
		{
			if (item.HasUseCount == true)
			{
				UIText content = this.useCount.Current;
				if (content.IsEmpty == false)
				{
					this.AddSeparator(ref builder);

					content.ReplaceContent(ORK.BattleTexts.useCountContent);
					content.Replace("<countmax>", ORK.TextDisplaySettings.numberFormatting.FormatInt(item.MaxUseCount));
					content.Replace("<count>", ORK.TextDisplaySettings.numberFormatting.FormatInt(item.UseCount));

					builder.Append(content.Text);
				}
			}
		}

		/// <summary>
		/// The zero check happens before the template check. A hidden cost of 0 and an empty
		/// template both leave the builder unchanged, with no separator.
		/// </summary>
		public void AddActionCost(ref StringBuilder builder, float actionCost)
		{
			if (this.showZeroActionCost == true || Mathf.Approximately(0.0f, actionCost) == false)
			{
				UIText content = this.actionCost.Current;
				if (content.IsEmpty == false)
				{
					this.AddSeparator(ref builder);

					content.ReplaceContent(ORK.BattleTexts.actionCostContent);
					// The raw float is formatted with actionCostFormat rather than the global
					// number formatting used for use counts.
					content.Replace("<value>", actionCost.ToString(this.actionCostFormat));

					builder.Append(content.Text);
				}
			}
		}

		/// <summary>
		/// Same rules as AddActionCost but adds no separator, so the result can be placed on its
		/// own.
		/// </summary>
		public string GetActionCost(float actionCost)
		{
			if (this.showZeroActionCost == true || Mathf.Approximately(0.0f, actionCost) == false)
			{
				UIText content = this.actionCost.Current;
				if (content.IsEmpty == false)
				{
					content.ReplaceContent(ORK.BattleTexts.actionCostContent);
					content.Replace("<value>", actionCost.ToString(this.actionCostFormat));

					return content.Text;
				}
			}

			// An empty string means the cost is hidden as zero or no action cost template is set;
			// callers cannot tell these two cases apart.
			return "";
		}
		#endregion
	}
}
