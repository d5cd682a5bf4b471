/*
 * Holds one serializable set of steal settings: a level range, item-stealing options and
 * currency-stealing options. The editor attributes pair each toggle with the fields that depend on
 * it. Code outside this class reads the public fields directly. CheckLevel decides whether the
 * setup applies to a combatant, and GetFoldoutInfo gives a short label of the range.
 */
using VeldaRia.Makinom;
using System;

namespace VeldaRia.ORKFramework
{

	/// <summary>
	/// Steal action setup.
	/// </summary>
	[Serializable]
	public class StealContent : BaseData, IFoldoutInfo
	{
		/// <summary>
		/// Declared without an initializer, so it holds null until something assigns it.
		/// </summary>
		[EditorHelp("Currency Quantity", "The amount of currency that can be stolen.", "")]
		[EditorLimit(0, false)]
		[EditorAutoInit()]
		public FloatValue<GameObjectSelection> stealCurrencyQuantity;

		[EditorHelp("Minimum Level", "The minimum level a combatant must have to enable this steal setup.", "")]
		[EditorTitleLabel("Level Range Settings")]
		[EditorLimit(1, false)]
		public int minLevel = 1;
		
		/// <summary>
		/// Nothing here enforces maxLevel &gt;= minLevel. If the values are inverted, CheckLevel
		/// returns false for every level.
		/// </summary>
		[EditorHelp("Maximum Level", "The maximum level a combatant must have to enable this steal setup.", "")]
		[EditorLimit("minLevel", false)]
		public int maxLevel = 99;

		/// <summary>
		/// Picks which of the combatant's two levels CheckLevel compares against the range.
		/// </summary>
		[EditorHelp("Use Class Level", "The combatant's class level is used to check the level range.\nIf disabled, the combatant's base level is used.", "")]
		public bool isClassLevel = false;
		
		[EditorHelp("Steal Item", "Items can be stolen from the combatant.", "")]
		[EditorTitleLabel("Steal Item Settings")]
		[EditorSeparator]
		public bool stealItem = false;
		[EditorHelp("Steal Factor", "The steal chance is multiplied by this number.\nE.g. if an ability has a steal chance of 50 % (including bonuses) and the steal factor is 0.5, the steal chance will be reduced to 25 %.", "")]
		[EditorCondition("stealItem", true)]
		public float stealItemFactor = 1.0f;
		
		[EditorHelp("Fix Item", "A defined item will be stolen.\nIf not set, a random item from the inventory will be stolen.\nThis setting won't be used if the abilities steal settings use a fix item.", "")]
		public bool stealFixItem = true;
		[EditorHelp("From Inventory", "The stolen item will be removed from the combatant's inventory (requires the item to be in the inventory).\nIf disabled, the item will not be removed and doesn't need to be in the combatant's inventory.", "")]
		[EditorCondition("stealFixItem", true)]
		public bool itemFromInventory = true;
		[EditorEndCondition]
		public ItemSelection stealSelection = new ItemSelection();
		
		/// <summary>
		/// Stays inside the stealItem condition, because only one end marker has closed a group so
		/// far.
		/// </summary>
		[EditorHelp("Steal Once", "If enabled, the item can be stolen only once.\nIf not set, the item can be stolen multiple times.", "")]
		[EditorEndCondition]
		public bool stealItemOnce = false;
		
		[EditorHelp("Steal Currency", "Currency can be stolen from the combatant.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Steal Currency Settings")]
		public bool stealCurrency = false;
		[EditorHelp("Steal Factor", "The steal chance is multiplied by this number.\nE.g. if an ability has a steal chance of 50 % (including bonuses) and the steal factor is 0.5, the steal chance will be reduced to 25 %.", "")]
		[EditorCondition("stealCurrency", true)]
		public float stealCurrencyFactor = 1.0f;
		
		[EditorHelp("Steal Once", "If enabled, the currency can be stolen only once.\nIf not set, the currency can be stolen multiple times.", "")]
		[EditorEndCondition]
		public bool stealCurrencyOnce = false;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="StealContent"/> class.
		/// </summary>
		public StealContent()
		{
		}

		/// <summary>
		/// Gets the foldout info.
		/// </summary>
		/// <returns>The foldout info.</returns>
		public virtual string GetFoldoutInfo()
		{
			// Builds the label from the range bounds, so minLevel 5 and maxLevel 20 give "Level 5
			// - 20".
			return string.Concat("Level ", this.minLevel, " - ", this.maxLevel);
		}

		/// <summary>
		/// Checks the level.
		/// </summary>
		/// <returns><c>true</c>, if the combatant's level is within the level range, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>
		public virtual bool CheckLevel(Combatant combatant)
		{
			// Both bounds are inclusive. With the defaults 1 and 99, levels 1 and 99 pass and
			// level 100 fails.
			if(this.isClassLevel)
			{
				// Reads the class level twice, once for each bound.
				return (combatant.Class.Level >= this.minLevel &&
				        combatant.Class.Level <= this.maxLevel);
			}
			else
			{
				// Uses the base status level when isClassLevel is false.
				return (combatant.Status.Level >= this.minLevel &&
				        combatant.Status.Level <= this.maxLevel);
			}
		}
	}

}
