using System;
using System.Collections.Generic;
using System.Text;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Layout used to generate the crafting recipe layout.
	/// </summary>
	public class CraftingRecipeLayout : BaseData
	{
		#region Fields (Public)

		/// <summary>
		/// Title content of the box.
		/// Shown if 'Use Title' is enabled.
		/// </summary>
		/// <value>The title.</value>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("Title")]
		public Content title;

		/// <summary>
		/// The text that will be used to display a ingredient
		/// in the list.
		/// </summary>
		/// <value>The ingredient text.</value>
		[EditorHelp("Not Available Text", "The text that will be used to display an ingredient that isn't available in a combatant's inventory.\nThis text will be added for each ingredient of a recipe.", "")]
		[EditorFoldout("Not Available Text", "The text that will be used to display an ingredient that isn't available in a combatant's inventory.\nThis text will be added for each ingredient of a recipe.", "")]
		[EditorEndFoldout(2)]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<quantity> = needed quantity, <quantityavailable> = available quantity\n<chance> = consume chance (0), <chance1> = consume chance (0.0), <chance2> = consume chance (0.00)")]
		[EditorCondition("useIngNotAvail", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public LanguageData<TextContent> ingNotAvailText;

		/// <summary>
		/// The text that will be used to display a outcome
		/// in the list.
		/// </summary>
		/// <value>The not outcome text.</value>
		[EditorHelp("Not Available Text", "The text that will be used to display an outcome that isn't available in a combatant's inventory.\nThis text will be added for each outcome of a recipe.", "")]
		[EditorFoldout("Not Available Text", "The text that will be used to display an outcome that isn't available in a combatant's inventory.\nThis text will be added for each outcome of a recipe.", "")]
		[EditorEndFoldout(2)]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<quantity> = outcome quantity, <quantityavailable> = available quantity\n<chance> = create chance (0), <chance1> = create chance (0.0), <chance2> = create chance (0.00)")]
		[EditorCondition("useOutNotAvail", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public LanguageData<TextContent> outNotAvailText;

		/// <summary>
		/// The text that will be used to display a critical outcome
		/// in the list.
		/// </summary>
		/// <value>The critical not outcome text.</value>
		[EditorHelp("Not Available Text", "The text that will be used to display an outcome that isn't available in a combatant's inventory.\nThis text will be added for each outcome of a recipe.", "")]
		[EditorFoldout("Not Available Text", "The text that will be used to display an outcome that isn't available in a combatant's inventory.\nThis text will be added for each outcome of a recipe.", "")]
		[EditorEndFoldout(2)]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<quantity> = outcome quantity, <quantityavailable> = available quantity\n<chance> = create chance (0), <chance1> = create chance (0.0), <chance2> = create chance (0.00)")]
		[EditorCondition("useCritOutNotAvail", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public LanguageData<TextContent> critOutNotAvailText;

		/// <summary>
		/// Should a title be displayed in the name box?
		/// </summary>
		/// <c>true</c> if the title should be displayed; otherwise, <c>false</c>.
		[EditorHelp("Show Title", "Display a title in the name box of the used UI box.", "")]
		public bool useTitle = false;

		/// <summary>
		/// The text displayed in the text box of the
		/// UI.
		/// </summary>
		/// <value>The content.</value>
		[EditorHelp("Text", "The text that will be displayed.", "")]
		[EditorFoldout("Content", "Define the text that will be used to display a recipe.\nYou can add the list of ingredients (<ingredients>), outcome (<outcome>) and critical outcome (<criticaloutcome>) using text codes. The text codes will be replaced with the defined ingredients/outcome texts.", "")]
		[EditorEndFoldout]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<ingredients> = ingredients, <outcome> = outcome, <criticaloutcome> = critical outcome (if available)")]
		public ContentWithUIKeyHUD textHUD = new ContentWithUIKeyHUD("<name>\n<description>\n\nIngredient\n<ingredients>\n\nOutcome\n<outcome>");

		/// <summary>
		/// Should ingredients with a quantity of 0 be skipped?
		/// </summary>
		/// <value><c>true</c> if 'ing skip zero quantity'; otherwise, <c>false</c>.</value>
		[EditorHelp("Skip 0 Quantity", "Ingredients with a quantity of 0 will not be shown.", "")]
		[EditorFoldout("Ingredient Text", "The text that will be used to display an ingredient.\nThis text will be added for each ingredient of a recipe.", "")]
		public bool ingSkipZeroQuantity = false;

		/// <summary>
		/// Use a separate line or a separator between two ingredients?
		/// </summary>
		/// <value><c>true</c> if 'ing sep line'; otherwise, <c>false</c>.</value>
		[EditorHelp("Line Separation", "Ingredients will be in separate lines.\nIf disabled, you can define a separator.", "")]
		public bool ingSepLine = true;

		/// <summary>
		/// The separator between two ingredients.
		/// </summary>
		/// <value>The ing separator.</value>
		[EditorHelp("Separator", "Define the separator between two ingredients.", "")]
		[EditorWidth(true)]
		[EditorCondition("ingSepLine", false)]
		[EditorEndCondition]
		public string ingSeparator = ", ";

		/// <summary>
		/// The text that will be used to display a ingredient
		/// in the list.
		/// </summary>
		/// <value>The ingredient text.</value>
		[EditorHelp("Ingredient Text", "The text that will be used to display an ingredient.\nThis text will be added for each ingredient of a recipe.", "")]
		[EditorFoldout("Ingredient Text", "The text that will be used to display an ingredient.\nThis text will be added for each ingredient of a recipe.", "")]
		[EditorEndFoldout]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<quantity> = needed quantity, <quantityavailable> = available quantity\n<chance> = consume chance (0), <chance1> = consume chance (0.0), <chance2> = consume chance (0.00)")]
		public LanguageData<TextContent> ingredientText = new LanguageData<TextContent>("<name> (<quantity>)");

		/// <summary>
		/// Use a seperate text if an ingredient isn't available?
		/// </summary>
		/// <value><c>true</c> if 'ing use not available text, 'ing not available text'; otherwise, <c>false</c>.</value>
		[EditorHelp("Use Not Available Text", "Use a different text to display not available ingredients (i.e. ingredients not in the combatant's inventory).\nIf disabled, available and not available ingredients will be displayed using the same text.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Not Available Ingredient Text")]
		public bool useIngNotAvail = false;

		/// <summary>
		/// Should outcomes with a quantity of 0 be skipped?
		/// </summary>
		/// <value><c>true</c> if 'out skip zero quantity'; otherwise, <c>false</c>.</value>
		[EditorHelp("Skip 0 Quantity", "Outcomes with a quantity of 0 will not be shown.", "")]
		[EditorFoldout("Outcome", "The text that will be used to display an outcome.\nThis text will be added for each outcome of a recipe.", "")]
		public bool outSkipZeroQuantity = false;

		/// <summary>
		/// Use a separate line or a separator between two outcomes?
		/// </summary>
		/// <value><c>true</c> if 'out sep line'; otherwise, <c>false</c>.</value>
		[EditorHelp("Line Separation", "Outcomes will be in separate lines.\nIf disabled, you can define a separator.", "")]
		public bool outSepLine = true;

		/// <summary>
		/// The separator between two outcomes.
		/// </summary>
		/// <value>The out separator.</value>
		[EditorHelp("Separator", "Define the separator between two outcomes.", "")]
		[EditorWidth(true)]
		[EditorCondition("outSepLine", false)]
		[EditorEndCondition]
		public string outSeparator = ", ";

		/// <summary>
		/// The text that will be used to display a outcome
		/// in the list.
		/// </summary>
		/// <value>The outcome text.</value>
		[EditorHelp("Outcome", "The text that will be used to display an outcome.\nThis text will be added for each outcome of a recipe.", "")]
		[EditorFoldout("Outcome", "The text that will be used to display an outcome.\nThis text will be added for each outcome of a recipe.", "")]
		[EditorEndFoldout]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<quantity> = outcome quantity, <quantityavailable> = available quantity\n<chance> = create chance (0), <chance1> = create chance (0.0), <chance2> = create chance (0.00)")]
		public LanguageData<TextContent> outcomeText = new LanguageData<TextContent>("<name> (<quantity>)");

		/// <summary>
		/// Use a seperate text if an outcome isn't available?
		/// </summary>
		/// <value><c>true</c> if 'out use not available text', 'out not available text'; otherwise, <c>false</c>.</value>
		[EditorHelp("Use Not Available Text", "Use a different text to display not available outcomes (i.e. outcomes not in the combatant's inventory).\nIf disabled, available and not available outcomes will be displayed using the same text.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Not Available Outcome Text")]
		public bool useOutNotAvail = false;


		/// <summary>
		/// Should outcomes with a quantity of 0 be skipped?
		/// </summary>
		/// <value><c>true</c> if 'critout skip zero quantity'; otherwise, <c>false</c>.</value>
		[EditorHelp("Skip 0 Quantity", "Outcomes with a quantity of 0 will not be shown.", "")]
		[EditorFoldout("Critical Outcome", "The text that will be used to display an outcome.\nThis text will be added for each outcome of a recipe.", "")]
		public bool critOutSkipZeroQuantity = false;

		/// <summary>
		/// Use a separate line or a separator between two outcomes?
		/// </summary>
		/// <value><c>true</c> if 'critout sep line'; otherwise, <c>false</c>.</value>
		[EditorHelp("Line Separation", "Outcomes will be in separate lines.\nIf disabled, you can define a separator.", "")]
		public bool critOutSepLine = true;

		/// <summary>
		/// The separator between two outcomes.
		/// </summary>
		/// <value>The out separator.</value>
		[EditorHelp("Separator", "Define the separator between two outcomes.", "")]
		[EditorWidth(true)]
		[EditorCondition("critOutSepLine", false)]
		[EditorEndCondition]
		public string critOutSeparator = ", ";

		/// <summary>
		/// The text that will be used to display a outcome
		/// in the list.
		/// </summary>
		/// <value>The outcome text.</value>
		[EditorHelp("Outcome", "The text that will be used to display an outcome.\nThis text will be added for each outcome of a recipe.", "")]
		[EditorFoldout("Outcome", "The text that will be used to display an outcome.\nThis text will be added for each outcome of a recipe.", "")]
		[EditorEndFoldout]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<quantity> = outcome quantity, <quantityavailable> = available quantity\n<chance> = create chance (0), <chance1> = create chance (0.0), <chance2> = create chance (0.00)")]
		public LanguageData<TextContent> critOutcomeText = new LanguageData<TextContent>("<name> (<quantity>)");

		/// <summary>
		/// Use a seperate text if an outcome isn't available?
		/// </summary>
		/// <value><c>true</c> if 'critout use not available text', 'critout not available text'; otherwise, <c>false</c>.</value>
		[EditorHelp("Use Not Available Text", "Use a different text to display not available outcomes (i.e. outcomes not in the combatant's inventory).\nIf disabled, available and not available outcomes will be displayed using the same text.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Not Available Outcome Text")]
		public bool useCritOutNotAvail = false;
		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new isntance of <see cref="CraftingRecipeLayout"/>.
		/// </summary>
		public CraftingRecipeLayout()
		{
		}
		#endregion

		#region Functions (public)

		/// <summary>
		/// Sets the data.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void SetData(DataObject data)
		{
			// The base data is loaded first so the conversion below overwrites whatever the base
			// step left in textHUD, not the other way round.
			base.SetData(data);
#pragma warning disable 618
			// Saved data that still holds a "text" entry comes from the older plain content
			// layout; it is converted into a new HUD content so existing recipes keep their text.
			// Without this check the default text set in the field declaration would silently
			// replace the stored one.
			if (data.Contains<DataObject>("text"))
			{
				// A fresh instance is created before upgrading so no values from the field's
				// default text leak into the converted content.
				textHUD = new ContentWithUIKeyHUD();
				textHUD.UpgradeFromContent(data.GetFile("text"));
			}
#pragma warning restore 618
		}

		/// <summary>
		/// Gets the content.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="recipe">Recipe.</param>
		/// <param name="tmpTitle">Tmp title.</param>
		/// <param name="tmpContent">Tmp content.</param>
		public virtual void GetContent(Combatant combatant, CraftingRecipeShortcut recipe, out UIContent tmpTitle, out UIContent tmpContent)
		{
			// Both outputs stay null when the combatant or recipe is missing; callers must check
			// for null before using them.
			tmpTitle = null;
			tmpContent = null;

			if (combatant != null && recipe != null)
			{
				// The title is only built when enabled, so tmpTitle is still null when useTitle is
				// false even with a valid recipe.
				if (useTitle == true)
				{
					tmpTitle = title.GetContent();
					tmpTitle.ReplaceContent(recipe);
				}

				// The recipe is passed twice because it serves as both the content source and the
				// replacement source for the HUD text.
				tmpContent = textHUD.GetContent(recipe, recipe);
				tmpContent.ReplaceContent(recipe);

				// Each list is built from its own set of settings, so ingredients, outcomes and
				// critical outcomes can use different texts, separators and zero-quantity rules.
				// The not available text is only passed when its toggle is on, otherwise null.
				tmpContent.Replace("<ingredients>", GetItemListText(combatant, recipe.Setting.ingredient, this.ingredientText, this.useIngNotAvail, this.useIngNotAvail ? this.ingNotAvailText : null, this.ingSkipZeroQuantity, this.ingSepLine, this.ingSeparator));
				// Outcomes come from the possible gains for this combatant, so the shown list can
				// differ between combatants for the same recipe.
				tmpContent.Replace("<outcome>", GetItemListText(combatant, recipe.Setting.outcomeSettings.GetPossibleGains(combatant), this.outcomeText, this.useOutNotAvail, this.useOutNotAvail ? this.outNotAvailText : null, this.outSkipZeroQuantity, this.outSepLine, this.outSeparator));
				// The critical outcome code is always replaced, with an empty string when critical
				// chance is off, so the raw "<criticaloutcome>" tag never reaches the UI.
				if (recipe.Setting.useCriticalChance == true)
				{
					tmpContent.Replace("<criticaloutcome>", GetItemListText(combatant, recipe.Setting.criticalOutcomeSettings.GetPossibleGains(combatant), this.critOutcomeText, this.useCritOutNotAvail, this.useCritOutNotAvail ? this.critOutNotAvailText : null, this.critOutSkipZeroQuantity, this.critOutSepLine, this.critOutSeparator));
				}
				else
				{
					// Replacing with an empty string removes the tag but keeps any surrounding
					// text in the layout, such as a heading before it.
					tmpContent.Replace("<criticaloutcome>", "");
				}
			}
		}
		#endregion

		#region Functions (protected)

		/// <summary>
		/// Gets the item list text.
		/// </summary>
		/// <returns>The item list text.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="items">Items.</param>
		/// <param name="availText">Avail text.</param>
		/// <param name="useNotAvail">If set to <c>true</c> use not avail.</param>
		/// <param name="notAvailText">Not avail text.</param>
		/// <param name="skipZeroQuantity">If set to <c>true</c> skip zero quantity.</param>
		/// <param name="sepLine">If set to <c>true</c> sep line.</param>
		/// <param name="sep">Sep.</param>
		protected virtual string GetItemListText(Combatant combatant, ItemGain<GameObjectSelection>[] items, LanguageData<TextContent> availText, bool useNotAvail, LanguageData<TextContent> notAvailText, bool skipZeroQuantity, bool sepLine, string sep)
		{
			// An empty item array returns an empty string, which removes the text code from the
			// content.
			string result = "";
			if (items.Length > 0)
			{
				StringBuilder effectsText = new StringBuilder();
				// hasText tracks whether anything was written yet, so a separator only goes
				// between two shown entries. Skipped entries never leave a leading or doubled
				// separator; for three items with the middle one skipped, the result is "A, C".
				bool hasText = false;
				for (int i = 0; i < items.Length; i++)
				{
					// Quantity and chance are worked out before the skip check because the skip
					// rule needs the quantity.
					int quantity = items[i].GetQuantity(combatant.Call);
					float chance = items[i].GetChance(combatant, combatant);
					// With skipping off, a zero-quantity item is still shown; with it on, only
					// quantities above 0 are listed.
					if (skipZeroQuantity == false || quantity > 0)
					{
						UIText currentText = null;
						// The not available text is only used when it is enabled, set, and the
						// combatant lacks the item. Every other case falls back to the normal
						// text, and if that is null too the item is left out.
						if (useNotAvail == true && notAvailText != null && items[i].HasInInventory(combatant.Call, combatant.Inventory) == false)
						{
							currentText = notAvailText.Current;
						}
						else if (availText != null)
						{
							currentText = availText.Current;
						}
						if (currentText != null)
						{
							if (hasText == true)
							{
								// Line separation ignores the custom separator and always uses a
								// newline.
								effectsText.Append(sepLine == true ? "\n" : sep);
							}

							// Item content codes are replaced before the quantity codes so the
							// item's own name and type codes are filled in first.
							currentText.ReplaceContent(items[i].item);

							// "<quantityavailable>" must be replaced before "<quantity>", because
							// the shorter code is a prefix of the longer one and would otherwise
							// break it.
							currentText.Replace("<quantityavailable>", items[i].item.FormatQuantity(items[i].item.GetInventoryCount(combatant.Inventory)));
							currentText.Replace("<quantity>", items[i].item.FormatQuantity(quantity));
							// The chance is formatted with 0, 1 and 2 decimals; for example 12.345
							// gives "12", "12.3" and "12.35".
							currentText.Replace("<chance>", chance.ToString("0"));
							currentText.Replace("<chance1>", chance.ToString("0.0"));
							currentText.Replace("<chance2>", chance.ToString("0.00"));

							effectsText.Append(currentText.Text);
							hasText = true;
						}
					}
				}
				result = effectsText.ToString();
			}
			return result;
		}

		/// <summary>
		/// Gets the item list text.
		/// </summary>
		/// <returns>The item list text.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="items">Items.</param>
		/// <param name="availText">Avail text.</param>
		/// <param name="useNotAvail">If set to <c>true</c> use not avail.</param>
		/// <param name="notAvailText">Not avail text.</param>
		/// <param name="skipZeroQuantity">If set to <c>true</c> skip zero quantity.</param>
		/// <param name="sepLine">If set to <c>true</c> sep line.</param>
		/// <param name="sep">Sep.</param>
		protected virtual string GetItemListText(Combatant combatant, List<ItemGain<GameObjectSelection>> items, LanguageData<TextContent> availText, bool useNotAvail, LanguageData<TextContent> notAvailText, bool skipZeroQuantity, bool sepLine, string sep)
		{
			// This is the List version of the array overload above, with the same rules for
			// skipping, separators and replacement order.
			string result = "";
			if (items.Count > 0)
			{
				StringBuilder effectsText = new StringBuilder();
				bool hasText = false;
				for (int i = 0; i < items.Count; i++)
				{
					// Quantity and chance are again read before the skip check, since skipping
					// depends on the quantity.
					int quantity = items[i].GetQuantity(combatant.Call);
					float chance = items[i].GetChance(combatant, combatant);
					if (skipZeroQuantity == false || quantity > 0)
					{
						UIText currentText = null;
						// The not available text is chosen only when it is enabled, set, and the
						// item is missing from the inventory; otherwise the normal text is used.
						if (useNotAvail == true && notAvailText != null && items[i].HasInInventory(combatant.Call, combatant.Inventory) == false)
						{
							currentText = notAvailText.Current;
						}
						else if (availText != null)
						{
							currentText = availText.Current;
						}
						if (currentText != null)
						{
							if (hasText == true)
							{
								// The separator is written before each entry after the first, so
								// the list never ends with a trailing separator.
								effectsText.Append(sepLine == true ? "\n" : sep);
							}

							currentText.ReplaceContent(items[i].item);

							// "<quantityavailable>" is replaced before "<quantity>" so the shorter
							// code can't corrupt the longer one.
							currentText.Replace("<quantityavailable>", items[i].item.FormatQuantity(items[i].item.GetInventoryCount(combatant.Inventory)));
							currentText.Replace("<quantity>", items[i].item.FormatQuantity(quantity));
							currentText.Replace("<chance>", chance.ToString("0"));
							currentText.Replace("<chance1>", chance.ToString("0.0"));
							currentText.Replace("<chance2>", chance.ToString("0.00"));

							effectsText.Append(currentText.Text);
							hasText = true;
						}
					}
				}
				result = effectsText.ToString();
			}
			return result;
		}
		#endregion
	}
}
