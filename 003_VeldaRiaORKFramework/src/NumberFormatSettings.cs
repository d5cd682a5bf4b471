/*
 * Holds the number formats used to show values as text, one AdvancedNumberFormat for each kind of
 * value, each edited in its own editor foldout. Other code reads the fields directly; the quest
 * shortcut, for one, formats its quantity through itemQuantityFormat. Reset swaps each of the
 * nineteen fields for a fresh instance built just as its initializer builds it. The three Format
 * methods each hand a number to one chosen format: sympathy, general int or general float.
 */
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework{
	/// <summary>
	/// Each field holds its own format instance, so changing one format in the editor leaves the
	/// others as they were.
	/// </summary>
	public class NumberFormatSettings : BaseData{
		
		/// <summary>
		/// Each field carries both EditorFoldout and EditorEndFoldout, so its foldout opens and
		/// closes around that one field alone.
		/// </summary>
		[EditorFoldout("Status Value Format", "The format used to display the values of status values.\nEach status value can optionally override this setting with a custom format.")]
		[EditorEndFoldout]
		public AdvancedNumberFormat statusValueFormat=new AdvancedNumberFormat();
		
		/// <summary>
		/// Percent values have a format of their own, apart from the plain status value format
		/// above, so the two can be set up differently.
		/// </summary>
		[EditorFoldout("Status Value Percent Format", "The format used to display the percent values of status values.\nEach status value can optionally override this setting with a custom format.")]
		[EditorEndFoldout]
		public AdvancedNumberFormat statusValuePercentFormat=new AdvancedNumberFormat();
		
		/// <summary>
		/// The value of an attack modifier and a change to it use separate formats, the change
		/// format being the next field.
		/// </summary>
		[EditorFoldout("Attack Modifier Format", "The format used to display the values of attack modifier attributes.\nEach attack modifier can optionally override this setting with a custom format.")]
		[EditorEndFoldout]
		public AdvancedNumberFormat attackModifierFormat=new AdvancedNumberFormat();
		/// <summary>
		/// Kept apart from attackModifierFormat so that value changes can be shown in another style
		/// than the values themselves.
		/// </summary>
		[EditorFoldout("Attack Modifier Change Format", "The format used to display the value changes of attack modifier attributes.\nEach attack modifier can optionally override this setting with a custom format.")]
		[EditorEndFoldout]
		public AdvancedNumberFormat attackModifierChangeFormat=new AdvancedNumberFormat();
		
		/// <summary>
		/// Mirrors the attack modifier pair: one format for defence modifier values, one for
		/// changes to them.
		/// </summary>
		[EditorFoldout("Defence Modifier Format", "The format used to display the values of defence modifier attributes.\nEach defence modifier can optionally override this setting with a custom format.")]
		[EditorEndFoldout]
		public AdvancedNumberFormat defenceModifierFormat=new AdvancedNumberFormat();
		[EditorFoldout("Defence Modifier Change Format", "The format used to display the value changes of defence modifier attributes.\nEach defence modifier can optionally override this setting with a custom format.")]
		[EditorEndFoldout]
		public AdvancedNumberFormat defenceModifierChangeFormat=new AdvancedNumberFormat();
		
		/// <summary>
		/// Base level and class level use separate formats, so a combatant's two levels can be
		/// shown differently.
		/// </summary>
		[EditorFoldout("Level Format", "The format used to display the base level of combatants.\nCombatants can optionally override this setting with a custom format.")]
		[EditorEndFoldout]
		public AdvancedNumberFormat baseLevelFormat=new AdvancedNumberFormat();
		[EditorFoldout("Class Level Format", "The format used to display the class level of combatants.\nCombatants can optionally override this setting with a custom format.")]
		[EditorEndFoldout]
		public AdvancedNumberFormat classLevelFormat=new AdvancedNumberFormat();
		[EditorFoldout("Ability Level Format", "The format used to display the level of abilities.\nAbilities can optionally override this setting with a custom format.")]
		[EditorEndFoldout]
		public AdvancedNumberFormat abilityLevelFormat=new AdvancedNumberFormat();
		[EditorFoldout("Equipment Level Format", "The format used to display the level of equipment.\nEquipment can optionally override this setting with a custom format.")]
		[EditorEndFoldout]
		public AdvancedNumberFormat equipmentLevelFormat=new AdvancedNumberFormat();

		/// <summary>
		/// Quantity formats are split by content type; the quest shortcut has no quest-specific one
		/// and uses itemQuantityFormat.
		/// </summary>
		[EditorFoldout("Currency Quantity Format", "The format used to display the quantity of currencies.\nCurrencies can optionally override this setting with a custom format.")]
		[EditorEndFoldout]
		public AdvancedNumberFormat currencyQuantityFormat=new AdvancedNumberFormat();
		[EditorFoldout("Item Quantity Format", "The format used to display the quantity of items.\nItems can optionally override this setting with a custom format.")]
		[EditorEndFoldout]
		public AdvancedNumberFormat itemQuantityFormat=new AdvancedNumberFormat();
		[EditorFoldout("Equipment Quantity Format", "The format used to display the quantity of equipment.\nEquipment can optionally override this setting with a custom format.")]
		[EditorEndFoldout]
		public AdvancedNumberFormat equipmentQuantityFormat=new AdvancedNumberFormat();
		[EditorFoldout("AI Behaviour Quantity Format", "The format used to display the quantity of AI behaviours.\nAI behaviours can optionally override this setting with a custom format.")]
		[EditorEndFoldout]
		public AdvancedNumberFormat aiBehaviourQuantityFormat=new AdvancedNumberFormat();
		[EditorFoldout("AI Ruleset Quantity Format", "The format used to display the quantity of AI rulesets.\nAI rulesets can optionally override this setting with a custom format.")]
		[EditorEndFoldout]
		public AdvancedNumberFormat aiRulesetQuantityFormat=new AdvancedNumberFormat();
		[EditorFoldout("Crafting Recipe Quantity Format", "The format used to display the quantity of crafting recipes.\nCrafting recipes can optionally override this setting with a custom format.")]
		[EditorEndFoldout]
		public AdvancedNumberFormat craftingRecipeQuantityFormat=new AdvancedNumberFormat();
		
		/// <summary>
		/// FormatSympathy passes its float to this format's FormatFloat, not to floatNumberFormat,
		/// so sympathy keeps its own look.
		/// </summary>
		[EditorFoldout("Faction Sympathy Format", "The format used to display the sympathy value of factions.")]
		[EditorEndFoldout]
		public AdvancedNumberFormat factionSympathyFormat=new AdvancedNumberFormat();

		/// <summary>
		/// FormatInt sends every integer it is given through this format.
		/// </summary>
		[EditorFoldout("Int Number Format", "The general format used to display whole number values (integers).")]
		[EditorEndFoldout]
		public AdvancedNumberFormat intNumberFormat=new AdvancedNumberFormat();
		/// <summary>
		/// Unlike every other field, this one is built with NumberFormatType.Float instead of the
		/// parameterless constructor.
		/// </summary>
		[EditorFoldout("Float Number Format", "The general format used to display decimal number values (float).")]
		[EditorEndFoldout]
		public AdvancedNumberFormat floatNumberFormat=new AdvancedNumberFormat(NumberFormatType.Float);

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.NumberFormatSettings"/> class.
		/// </summary>
		public NumberFormatSettings(){
		}

		/// <summary>
		/// Reset this instance.
		/// </summary>
		public void Reset(){
			// Reset assigns new instances rather than changing the existing ones, so code still
			// holding a reference to an old format object keeps the old settings.
			statusValueFormat=new AdvancedNumberFormat();
			statusValuePercentFormat=new AdvancedNumberFormat();

			attackModifierFormat=new AdvancedNumberFormat();
			attackModifierChangeFormat=new AdvancedNumberFormat();
			defenceModifierFormat=new AdvancedNumberFormat();
			defenceModifierChangeFormat=new AdvancedNumberFormat();

			baseLevelFormat=new AdvancedNumberFormat();
			classLevelFormat=new AdvancedNumberFormat();
			abilityLevelFormat=new AdvancedNumberFormat();
			equipmentLevelFormat=new AdvancedNumberFormat();

			currencyQuantityFormat=new AdvancedNumberFormat();
			itemQuantityFormat=new AdvancedNumberFormat();
			equipmentQuantityFormat=new AdvancedNumberFormat();
			aiBehaviourQuantityFormat=new AdvancedNumberFormat();
			aiRulesetQuantityFormat=new AdvancedNumberFormat();
			craftingRecipeQuantityFormat=new AdvancedNumberFormat();

			factionSympathyFormat=new AdvancedNumberFormat();

			intNumberFormat=new AdvancedNumberFormat();
			// NumberFormatType.Float is passed again so that, after Reset, the float format
			// matches the one a newly constructed settings object gets.
			floatNumberFormat=new AdvancedNumberFormat(NumberFormatType.Float);
		}

		#region interface implementations

		/// <summary>
		/// Formats the sympathy value.
		/// </summary>
		/// <returns>The sympathy.</returns>
		/// <param name="value">The number to format.</param>
		public string FormatSympathy(float value){
			// Sympathy goes through its dedicated format; a value of 12.5, for example, is
			// formatted by factionSympathyFormat.FormatFloat(12.5f).
			return factionSympathyFormat.FormatFloat(value);
		}

		/// <summary>
		/// Formats the int value.
		/// </summary>
		/// <returns>The int.</returns>
		/// <param name="value">The number to format.</param>
		public string FormatInt(int value){
			// Routes the integer to the general int format, which no single content type owns.
			return intNumberFormat.FormatInt(value);
		}

		/// <summary>
		/// Formats the float value.
		/// </summary>
		/// <returns>The float.</returns>
		/// <param name="value">The number to format.</param>
		public string FormatFloat(float value){
			// Routes the value to the general float format built with NumberFormatType.Float.
			return floatNumberFormat.FormatFloat(value);
		}

		#endregion
	}
}
