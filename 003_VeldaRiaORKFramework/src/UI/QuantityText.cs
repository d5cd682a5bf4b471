/*
 * Builds the quantity text shown for a shortcut in info texts. QuantityText chooses one of three
 * language texts by quantity: an optional text for 0, an optional text for 1, or the general text.
 * It fills in the shortcut's content and formatted quantity, then returns the resulting string.
 * QuantityTextSettings sends a shortcut by its runtime type to a QuantityText of its own when that
 * type's flag is on, and otherwise to the default text. The type-specific QuantityText fields are
 * only read when their flag is set.
 */
using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Holds a text for displaying a quantity.
	/// </summary>
	public class QuantityText:Makinom.BaseData
	{
		/// <summary>
		/// Has no initializer here and is only read by GetText when useQuantityZeroText is on.
		/// </summary>
		[EditorHelp("Quantity Text (0)", "The quantity text used to display quantities of 0 in info texts.", "")]
		[EditorFoldout("Quantity Text (0)", "The quantity text used to display quantities of 0 in info texts.", "")]
		[EditorEndFoldout]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<quantity> = quantity")]
		[EditorCondition("useQuantityZeroText", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("QuantityZero")]
		public Makinom.LanguageData<Makinom.TextContent> quantityTextZero;
		/// <summary>
		/// Has no initializer here and is only read by GetText when useQuantityOneText is on.
		/// </summary>
		[EditorHelp("Quantity Text (1)", "The quantity text used to display quantities of 1 in info texts.", "")]
		[EditorFoldout("Quantity Text (1)", "The quantity text used to display quantities of 1 in info texts.", "")]
		[EditorEndFoldout]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<quantity> = quantity")]
		[EditorCondition("useQuantityOneText", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("QuantityOne")]
		public Makinom.LanguageData<Makinom.TextContent> quantityTextOne;

		/// <summary>
		/// When off, a quantity of 0 falls through to the general quantityText.
		/// </summary>
		[EditorHelp("Use Quantity 0 Text", "Use a different text when displaying quantities of 0.", "")]
		public bool useQuantityZeroText = false;
		[EditorHelp("Use Quantity 1 Text", "Use a different text when displaying quantities of 1.", "")]
		public bool useQuantityOneText = false;
		/// <summary>
		/// Fallback text, by default just the formatted quantity, used whenever neither special
		/// case is enabled and matches.
		/// </summary>
		[EditorHelp("Quantity Text", "The quantity text used to display quantities in info texts.", "")]
		[EditorFoldout("Quantity Text", "The quantity text used to display quantities in info texts.", "")]
		[EditorEndFoldout]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<quantity> = quantity")]
		[EditorLanguageExport("Quantity")]
		public Makinom.LanguageData<Makinom.TextContent> quantityText = new Makinom.LanguageData<Makinom.TextContent>("<quantity>");

		/// <summary>
		/// Gets the quantity text.
		/// </summary>
		/// <returns>The text.</returns>
		/// <param name="shortcut">Shortcut.</param>
		public string GetText(IShortcut shortcut)
		{
			Makinom.UIText text = null;
			// Negative quantities count as 1, both for choosing the text and for the number shown:
			// with useQuantityOneText on, a quantity of -5 selects quantityTextOne and shows the
			// formatting of 1.
			int q = shortcut.Quantity < 0?1:shortcut.Quantity;

			// The 1 check comes first, but the cases cannot overlap because q holds one value; a
			// disabled special text falls through, e.g. q = 0 with useQuantityZeroText off uses
			// quantityText.
			if(this.useQuantityOneText && q == 1)
			{
				text = this.quantityTextOne.Current;
			}
			else if(this.useQuantityZeroText && q == 0)
			{
				text = this.quantityTextZero.Current;
			}
			else
			{
				text = this.quantityText.Current;
			}

			if(text != null)
			{
				// The shortcut's content placeholders are replaced first, then <quantity>, both on
				// the UIText object from Current, whose Text is read once all replacements are
				// done.
				text.ReplaceContent(shortcut);
				// The adjusted q is formatted by the shortcut, not the raw Quantity, so a negative
				// quantity is shown as the formatting of 1.
				text.Replace("<quantity>", shortcut.FormatQuantity(q));
			}

			// If text is null here, an empty string is returned.
			return text != null ? text.Text : "";
		}
	}

	/// <summary>
	/// Quantity text settings for info texts.
	/// </summary>
	public class QuantityTextSettings:Makinom.BaseData 
	{
		/// <summary>
		/// Only read when ownAIBehaviourText is set; otherwise AI behaviour shortcuts use
		/// defaultText.
		/// </summary>
		[EditorFoldout("AI Behaviour Quantity Text", "Optionally use a different quantity text for AI behaviours.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownAIBehaviourText", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public QuantityText aiBehaviourText;
		/// <summary>
		/// Only read when ownAIRulesetText is set; otherwise AI ruleset shortcuts use defaultText.
		/// </summary>
		[EditorFoldout("AI Ruleset Quantity Text", "Optionally use a different quantity text for AI rulesets.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownAIRulesetText", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public QuantityText aiRulesetText;
		[EditorFoldout("Crafting Recipe Quantity Text", "Optionally use a different quantity text for crafting recipes.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownCraftingRecipeText", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public QuantityText craftingRecipeText;
		[EditorFoldout("Currency Quantity Text", "Optionally use a different quantity text for currencies.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownCurrencyText", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public QuantityText currencyText;
		[EditorFoldout("Equipment Quantity Text", "Optionally use a different quantity text for equipment.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownEquipmentText", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public QuantityText equipmentText;
		[EditorFoldout("Item Quantity Text", "Optionally use a different quantity text for items.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownItemText", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public QuantityText itemText;
		/// <summary>
		/// Always created; used for every shortcut whose type has no own text enabled, and for all
		/// shortcut types not tested in GetText.
		/// </summary>
		[EditorFoldout("Default Quantity Text", "The default quantity text used for all quantities.", "")]
		[EditorEndFoldout]
		public QuantityText defaultText = new QuantityText();

		/// <summary>
		/// Each of these flags is checked only in its matching Get...Text method, which picks the
		/// type's own text or defaultText.
		/// </summary>
		[EditorHelp("Own AI Behaviour Text", "Use a different quantity text for AI behaviours.", "")]
		public bool ownAIBehaviourText = false;
		[EditorHelp("Own AI Ruleset Text", "Use a different quantity text for AI rulesets.", "")]
		public bool ownAIRulesetText = false;
		[EditorHelp("Own Crafting Recipe Text", "Use a different quantity text for crafting recipes.", "")]
		public bool ownCraftingRecipeText = false;
		[EditorHelp("Own Currency Text", "Use a different quantity text for currencies.", "")]
		public bool ownCurrencyText = false;
		[EditorHelp("Own Equipment Text", "Use a different quantity text for equipment.", "")]
		public bool ownEquipmentText = false;
		[EditorHelp("Own Item Text", "Use a different quantity text for items.", "")]
		public bool ownItemText = false;

		/// <summary>
		/// Gets the text of the shortcut based on its actual type or the default setting.
		/// </summary>
		/// <returns>The text.</returns>
		/// <param name="shortcut">Shortcut.</param>
		public string GetText(IShortcut shortcut)
		{
			// The type tests run in this order and the first match wins; a shortcut of any other
			// type goes straight to defaultText.
			if(shortcut is ItemShortcut)
			{
				return this.GetItemText(shortcut);
			}
			else if(shortcut is EquipShortcut)
			{
				return this.GetEquipmentText(shortcut);
			}
			else if(shortcut is CurrencyShortcut)
			{
				return this.GetCurrencyText(shortcut);
			}
			else if(shortcut is CraftingRecipeShortcut)
			{
				return this.GetCraftingRecipeText(shortcut);
			}
			else if(shortcut is AIBehaviourShortcut)
			{
				return this.GetAIBehaviourText(shortcut);
			}
			else if(shortcut is AIRulesetShortcut)
			{
				return this.GetAIRulesetText(shortcut);
			}

			return this.defaultText.GetText(shortcut);
		}

		/// <summary>
		/// Gets the text of an item.
		/// </summary>
		/// <returns>The text.</returns>
		/// <param name="shortcut">Shortcut.</param>
		public string GetItemText(IShortcut shortcut)
		{
			// The per-type methods are public and do no type check themselves, so a caller can use
			// them directly; each falls back to defaultText when its flag is off.
			if(this.ownItemText)
			{
				return this.itemText.GetText(shortcut);
			}

			return this.defaultText.GetText(shortcut);
		}

		/// <summary>
		/// Gets the text of an equipment item.
		/// </summary>
		/// <returns>The text.</returns>
		/// <param name="shortcut">Shortcut.</param>
		public string GetEquipmentText(IShortcut shortcut)
		{
			// Equipment shortcuts use equipmentText only while ownEquipmentText is set.
			if(this.ownEquipmentText)
			{
				return this.equipmentText.GetText(shortcut);
			}

			return this.defaultText.GetText(shortcut);
		}

		/// <summary>
		/// Gets the text of a currency.
		/// </summary>
		/// <returns>The text.</returns>
		/// <param name="shortcut">Shortcut.</param>
		public string GetCurrencyText(IShortcut shortcut)
		{
			// Currency shortcuts use currencyText only while ownCurrencyText is set.
			if(this.ownCurrencyText)
			{
				return this.currencyText.GetText(shortcut);
			}

			return this.defaultText.GetText(shortcut);
		}

		/// <summary>
		/// Gets the text of a crafting recipe.
		/// </summary>
		/// <returns>The text.</returns>
		/// <param name="shortcut">Shortcut.</param>
		public string GetCraftingRecipeText(IShortcut shortcut)
		{
			// Crafting recipe shortcuts use craftingRecipeText only while ownCraftingRecipeText is
			// set.
			if(this.ownCraftingRecipeText)
			{
				return this.craftingRecipeText.GetText(shortcut);
			}

			return this.defaultText.GetText(shortcut);
		}

		/// <summary>
		/// Gets the text of an AI behaviour.
		/// </summary>
		/// <returns>The text.</returns>
		/// <param name="shortcut">Shortcut.</param>
		public string GetAIBehaviourText(IShortcut shortcut)
		{
			// AI behaviour shortcuts use aiBehaviourText only while ownAIBehaviourText is set.
			if(this.ownAIBehaviourText)
			{
				return this.aiBehaviourText.GetText(shortcut);
			}

			return this.defaultText.GetText(shortcut);
		}

		/// <summary>
		/// Gets the text of an AI ruleset.
		/// </summary>
		/// <returns>The text.</returns>
		/// <param name="shortcut">Shortcut.</param>
		public string GetAIRulesetText(IShortcut shortcut)
		{
			// Like the other per-type methods this does not check the type, so any shortcut passed
			// here is formatted with aiRulesetText when ownAIRulesetText is set.
			if(this.ownAIRulesetText)
			{
				return this.aiRulesetText.GetText(shortcut);
			}
			
			return this.defaultText.GetText(shortcut);
		}
	}
}
