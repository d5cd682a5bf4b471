/*
 * Builds the text that lists the several costs of a price by appending one formatted entry per
 * cost to a shared StringBuilder. Callers hand each cost either to Add, for shortcut-based costs,
 * or to the public AddItem, for item selections. Both pick the language text that matches the
 * cost's kind and work out the inventory quantities from the combatant. They then pass the work to
 * the protected AddItem or to AddStatusValue. Those two skip empty texts; otherwise they put a
 * separator before every entry except the first, fill the text's placeholders and append the
 * result. Callers pass the same builder across calls, because its length decides whether a
 * separator is needed.
 */
using VeldaRia.Makinom;
using System.Text;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Holds one configurable language text per cost kind, plus the separator settings; the
    /// attributes drive how each field is shown and exported in the editor.
    /// </summary>
    public class AdvancedPriceText : BaseData
    {
        /// <summary>
        /// When true, entries are joined by a newline and separation is ignored; the editor only
        /// shows separation while this is false.
        /// </summary>
        [EditorHelp("Line Separation", "Each price cost will be in its own line.\nIf disabled, a separation text will be used.", "")]
        public bool lineSeparation = false;
        /// <summary>
        /// Inserted between entries, so with the default single space and default texts the entries
        /// "Potion 2" and "Gold 100" become "Potion 2 Gold 100".
        /// </summary>
        [EditorHelp("Separation", "The text used to separate price costs.", "")]
        [EditorCondition("lineSeparation", false), EditorEndCondition]
        public string separation = " ";

        /// <summary>
        /// Used by AddStatusValue when isAdd is false, which includes every status value cost that
        /// passes through Add.
        /// </summary>
        [EditorHelp("Negative Change", "The text used to display negative changes.", "")]
        [EditorFoldout("Status Value Cost Texts", "The texts used to display status value costs.", "",
            "Negative Change Text", "The text used to display negative changes.", "")]
        [EditorEndFoldout]
        [EditorLabel("Status Value:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<change> = value change, <value> = current value, <valuemax> = max value")]
        [EditorLanguageExport("NegativeChange")]
        public LanguageData<TextContent> negativeChange = new LanguageData<TextContent>("<name> <change>");
        /// <summary>
        /// Used only when AddStatusValue is called with isAdd true; the default puts a plus sign
        /// before the formatted change, while the negative default adds no sign of its own.
        /// </summary>
        [EditorHelp("Positive Change", "The text used to display positive changes.", "")]
        [EditorFoldout("Positive Change Text", "The text used to display positive changes.", "")]
        [EditorEndFoldout(2)]
        [EditorLabel("Status Value:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<change> = value change, <value> = current value, <valuemax> = max value")]
        [EditorLanguageExport("PositiveChange")]
        public LanguageData<TextContent> positiveChange = new LanguageData<TextContent>("<name> +<change>");

        /// <summary>
        /// Chosen for ItemShortcut costs in Add and for ItemItemSelection costs in AddItem; the
        /// equipment, currency, AI behaviour, AI ruleset and crafting recipe texts below are paired
        /// with their kinds in the same way.
        /// </summary>
        [EditorHelp("Item Costs", "The text used to display item costs.", "")]
        [EditorFoldout("Item Cost Text", "The text used to display item costs.", "")]
        [EditorEndFoldout]
        [EditorLabel("Item:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<quantity> = quantity, <quantityinventory> = quantity in inventory\n<quantityinventorysub> = inventory - quantity, <quantityinventoryadd> = inventory + quantity")]
        [EditorLanguageExport("ItemCost")]
        public LanguageData<TextContent> itemCost = new LanguageData<TextContent>("<name> <quantity>");

        [EditorHelp("Equipment Costs", "The text used to display equipment costs.", "")]
        [EditorFoldout("Equipment Cost Text", "The text used to display equipment costs.", "")]
        [EditorEndFoldout]
        [EditorLabel("Item:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<quantity> = quantity, <quantityinventory> = quantity in inventory\n<quantityinventorysub> = inventory - quantity, <quantityinventoryadd> = inventory + quantity")]
        [EditorLanguageExport("EquipmentCost")]
        public LanguageData<TextContent> equipmentCost = new LanguageData<TextContent>("<name> <quantity>");

        [EditorHelp("Currency Costs", "The text used to display currency costs.", "")]
        [EditorFoldout("Currency Cost Text", "The text used to display currency costs.", "")]
        [EditorEndFoldout]
        [EditorLabel("Item:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<quantity> = quantity, <quantityinventory> = quantity in inventory\n<quantityinventorysub> = inventory - quantity, <quantityinventoryadd> = inventory + quantity")]
        [EditorLanguageExport("CurrencyCost")]
        public LanguageData<TextContent> currencyCost = new LanguageData<TextContent>("<name> <quantity>");

        [EditorHelp("AI Behaviour Costs", "The text used to display AI behaviour costs.", "")]
        [EditorFoldout("AI Behaviour Cost Text", "The text used to display AI behaviour costs.", "")]
        [EditorEndFoldout]
        [EditorLabel("Item:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<quantity> = quantity, <quantityinventory> = quantity in inventory\n<quantityinventorysub> = inventory - quantity, <quantityinventoryadd> = inventory + quantity")]
        [EditorLanguageExport("AIBehaviourCost")]
        public LanguageData<TextContent> aiBehaviourCost = new LanguageData<TextContent>("<name> <quantity>");

        [EditorHelp("AI Ruleset Costs", "The text used to display AI ruleset costs.", "")]
        [EditorFoldout("AI Ruleset Cost Text", "The text used to display AI ruleset costs.", "")]
        [EditorEndFoldout]
        [EditorLabel("Item:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<quantity> = quantity, <quantityinventory> = quantity in inventory\n<quantityinventorysub> = inventory - quantity, <quantityinventoryadd> = inventory + quantity")]
        [EditorLanguageExport("AIRulesetCost")]
        public LanguageData<TextContent> aiRulesetCost = new LanguageData<TextContent>("<name> <quantity>");

        [EditorHelp("Crafting Recipe Costs", "The text used to display crafting recipe costs.", "")]
        [EditorFoldout("Crafting Recipe Cost Text", "The text used to display crafting recipe costs.", "")]
        [EditorEndFoldout]
        [EditorLabel("Item:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<quantity> = quantity, <quantityinventory> = quantity in inventory\n<quantityinventorysub> = inventory - quantity, <quantityinventoryadd> = inventory + quantity")]
        [EditorLanguageExport("CraftingRecipeCost")]
        public LanguageData<TextContent> craftingRecipeCost = new LanguageData<TextContent>("<name> <quantity>");

        /// <summary>
        /// Reached only through AddItem with an ItemTypeItemSelection; Add has no shortcut branch
        /// that uses it.
        /// </summary>
        [EditorHelp("Item Type Costs", "The text used to display item type costs (from 'Item Type' item selections).", "")]
        [EditorFoldout("Item Type Cost Text", "The text used to display item type costs (from 'Item Type' item selections).", "")]
        [EditorEndFoldout]
        [EditorLabel("Item Type:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<quantity> = quantity, <quantityinventory> = quantity in inventory\n<quantityinventorysub> = inventory - quantity, <quantityinventoryadd> = inventory + quantity")]
        [EditorLanguageExport("CraftingRecipeCost")]
        public LanguageData<TextContent> itemTypeCost = new LanguageData<TextContent>("<name> <quantity>");

        public AdvancedPriceText()
        {

        }

        /// <summary>
        /// Appends the newline or the separation text only when the builder already holds
        /// something, so the first entry gets no leading separator; any text the caller put into
        /// the builder beforehand also counts as a prior entry.
        /// </summary>
        public void AddSeparator(ref StringBuilder builder)
        {
            if (builder.Length > 0)
            {
                builder.Append(this.lineSeparation ? "\n" : this.separation);
            }
        }

        /// <summary>
        /// Turns one shortcut-based cost into text by testing its runtime type in a fixed order,
        /// and a shortcut matching none of the listed types appends nothing. Status value costs
        /// read the combatant's current status value, and every other kind reads the count of that
        /// shortcut in the combatant's inventory.
        /// </summary>
        public void Add(ref StringBuilder builder, Combatant combatant, IShortcut item, int quantity)
        {
            if (item is StatusValueCostShortcut)
            {
                // Status value costs always use the negative change text, and quantity is passed
                // unchanged as the change.
                this.AddStatusValue(ref builder, combatant.Status.Get(((StatusValueCostShortcut)item).Settings),
                    quantity, false);
            }
            else if (item is ItemShortcut)
            {
                // The text can show what is held, what would remain and what the sum would be:
                // with 5 held and a cost of 2, <quantityinventory> is 5, <quantityinventorysub> is
                // 3 and <quantityinventoryadd> is 7. The subtraction is not clamped, so holding 1
                // against a cost of 2 passes -1 to FormatQuantity.
                int inventoryQuantity = combatant.Inventory.GetCount(item);
                // Every number is formatted by the shortcut itself before it reaches the shared
                // text filler, which only deals with strings.
                this.AddItem(ref builder, this.itemCost.Current, item, item.FormatQuantity(quantity),
                    item.FormatQuantity(combatant.Inventory.GetCount(item)),
                    item.FormatQuantity(inventoryQuantity - quantity),
                    item.FormatQuantity(inventoryQuantity + quantity));
            }
            else if (item is EquipShortcut)
            {
                // Same steps as the item branch but with the equipment text; the remaining
                // branches differ from it only in the text they pick.
                int inventoryQuantity = combatant.Inventory.GetCount(item);
                this.AddItem(ref builder, this.equipmentCost.Current, item, item.FormatQuantity(quantity),
                    item.FormatQuantity(inventoryQuantity),
                    item.FormatQuantity(inventoryQuantity - quantity),
                    item.FormatQuantity(inventoryQuantity + quantity));
            }
            else if (item is CurrencyShortcut)
            {
                int inventoryQuantity = combatant.Inventory.GetCount(item);
                this.AddItem(ref builder, this.currencyCost.Current, item, item.FormatQuantity(quantity),
                    item.FormatQuantity(inventoryQuantity),
                    item.FormatQuantity(inventoryQuantity - quantity),
                    item.FormatQuantity(inventoryQuantity + quantity));
            }
            else if (item is AIBehaviourShortcut)
            {
                int inventoryQuantity = combatant.Inventory.GetCount(item);
                this.AddItem(ref builder, this.aiBehaviourCost.Current, item, item.FormatQuantity(quantity),
                    item.FormatQuantity(inventoryQuantity),
                    item.FormatQuantity(inventoryQuantity - quantity),
                    item.FormatQuantity(inventoryQuantity + quantity));
            }
            else if (item is AIRulesetShortcut)
            {
                int inventoryQuantity = combatant.Inventory.GetCount(item);
                this.AddItem(ref builder, this.aiRulesetCost.Current, item, item.FormatQuantity(quantity),
                    item.FormatQuantity(inventoryQuantity),
                    item.FormatQuantity(inventoryQuantity - quantity),
                    item.FormatQuantity(inventoryQuantity + quantity));
            }
            else if (item is CraftingRecipeShortcut)
            {
                int inventoryQuantity = combatant.Inventory.GetCount(item);
                this.AddItem(ref builder, this.craftingRecipeCost.Current, item, item.FormatQuantity(quantity),
                    item.FormatQuantity(inventoryQuantity),
                    item.FormatQuantity(inventoryQuantity - quantity),
                    item.FormatQuantity(inventoryQuantity + quantity));
            }
        }

        /// <summary>
        /// Fills one status value entry, formatting the change and the status value's current and
        /// maximum values through the status value's own setting.
        /// </summary>
        public void AddStatusValue(ref StringBuilder builder, StatusValue statusValue, int change, bool isAdd)
        {
            // isAdd only selects which text is used; it does not alter the sign of change.
            UIText text = isAdd ? this.positiveChange.Current : this.negativeChange.Current;

            // An empty text adds neither an entry nor a separator, so a cost kind whose text is
            // left empty is hidden without leaving a doubled separator behind.
            if (!text.IsEmpty)
            {
                this.AddSeparator(ref builder);

                // Content tags such as <name> and <icon> are filled from the status value setting
                // first. The closing bracket keeps <value> from matching inside <valuemax>, so the
                // order of the replacements below does not matter.
                text.ReplaceContent(statusValue.Setting);
                text.Replace("<change>", statusValue.Setting.FormatValue(change));
                text.Replace("<value>", statusValue.Setting.FormatValue(statusValue.GetValue()));
                text.Replace("<valuemax>", statusValue.Setting.FormatValue(statusValue.GetMaxValue()));

                // The builder is only appended to and never replaced, even though it is passed by
                // reference.
                builder.Append(text.Text);
            }
        }

        /// <summary>
        /// Counterpart of Add for item selections: the selection itself reports its count in the
        /// combatant's inventory and formats every quantity. A selection that is none of the seven
        /// listed types appends nothing.
        /// </summary>
        public void AddItem(ref StringBuilder builder, Combatant combatant, BaseItemSelection item, int quantity)
        {
            if (item is ItemItemSelection)
            {
                // Same derived quantities as in Add: the amount held, held minus cost, and held
                // plus cost, e.g. 5 held and a cost of 2 give 5, 3 and 7.
                int inventoryQuantity = item.GetInventoryCount(combatant.Inventory);
                this.AddItem(ref builder, this.itemCost.Current, item, item.FormatQuantity(quantity),
                    item.FormatQuantity(inventoryQuantity),
                    item.FormatQuantity(inventoryQuantity - quantity),
                    item.FormatQuantity(inventoryQuantity + quantity));
            }
            else if (item is EquipmentItemSelection)
            {
                int inventoryQuantity = item.GetInventoryCount(combatant.Inventory);
                this.AddItem(ref builder, this.equipmentCost.Current, item, item.FormatQuantity(quantity),
                    item.FormatQuantity(inventoryQuantity),
                    item.FormatQuantity(inventoryQuantity - quantity),
                    item.FormatQuantity(inventoryQuantity + quantity));
            }
            else if (item is CurrencyItemSelection)
            {
                int inventoryQuantity = item.GetInventoryCount(combatant.Inventory);
                this.AddItem(ref builder, this.currencyCost.Current, item, item.FormatQuantity(quantity),
                    item.FormatQuantity(inventoryQuantity),
                    item.FormatQuantity(inventoryQuantity - quantity),
                    item.FormatQuantity(inventoryQuantity + quantity));
            }
            else if (item is AIBehaviourItemSelection)
            {
                int inventoryQuantity = item.GetInventoryCount(combatant.Inventory);
                this.AddItem(ref builder, this.aiBehaviourCost.Current, item, item.FormatQuantity(quantity),
                    item.FormatQuantity(inventoryQuantity),
                    item.FormatQuantity(inventoryQuantity - quantity),
                    item.FormatQuantity(inventoryQuantity + quantity));
            }
            else if (item is AIRulesetItemSelection)
            {
                int inventoryQuantity = item.GetInventoryCount(combatant.Inventory);
                this.AddItem(ref builder, this.aiRulesetCost.Current, item, item.FormatQuantity(quantity),
                    item.FormatQuantity(inventoryQuantity),
                    item.FormatQuantity(inventoryQuantity - quantity),
                    item.FormatQuantity(inventoryQuantity + quantity));
            }
            else if (item is CraftingRecipeItemSelection)
            {
                int inventoryQuantity = item.GetInventoryCount(combatant.Inventory);
                this.AddItem(ref builder, this.craftingRecipeCost.Current, item, item.FormatQuantity(quantity),
                    item.FormatQuantity(inventoryQuantity),
                    item.FormatQuantity(inventoryQuantity - quantity),
                    item.FormatQuantity(inventoryQuantity + quantity));
            }
            else if (item is ItemTypeItemSelection)
            {
                // The only path that uses the item type text.
                int inventoryQuantity = item.GetInventoryCount(combatant.Inventory);
                this.AddItem(ref builder, this.itemTypeCost.Current, item, item.FormatQuantity(quantity),
                    item.FormatQuantity(inventoryQuantity),
                    item.FormatQuantity(inventoryQuantity - quantity),
                    item.FormatQuantity(inventoryQuantity + quantity));
            }
        }

        /// <summary>
        /// Shared filler for all costs that are not status values. It takes already formatted
        /// strings, so it does not depend on which kind of cost or selection produced them; content
        /// supplies the name, icon and other content tags.
        /// </summary>
        protected void AddItem(ref StringBuilder builder, UIText text, IContent content,
            string quantity, string inventoryQuantity, string inventoryQuantitySub, 
            string inventoryQuantityAdd)
        {
            // Same empty-text rule as in AddStatusValue: a disabled text leaves no separator.
            if (!text.IsEmpty)
            {
                this.AddSeparator(ref builder);

                // Content tags are filled before the quantity tags. Each quantity tag ends in its
                // own closing bracket, so <quantity> does not match inside <quantityinventory> and
                // the four replacements are independent of each other.
                text.ReplaceContent(content);
                text.Replace("<quantity>", quantity);
                text.Replace("<quantityinventory>", inventoryQuantity);
                text.Replace("<quantityinventorysub>", inventoryQuantitySub);
                text.Replace("<quantityinventoryadd>", inventoryQuantityAdd);

                builder.Append(text.Text);
            }
        }
    }
}
