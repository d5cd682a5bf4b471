using VeldaRia.Makinom;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A loot drop of an item.
	/// </summary>
	[Serializable]
	public class LootDrop : BaseData
	{
		[EditorHelp("Use Replacement", "Select if the item is replaced:\n" +
			"- None: No replacement is used.\n" +
			"- Auto: When the player's inventory already contains the item.\n" +
			"- Conditions: When defined conditions are valid.")]
		[EditorSeparator]
		public LootDropReplacement useReplacement = LootDropReplacement.None;
		[EditorHelp("Replacement Loot", "Select the loot that will be used to select a replacement.\n"
			+ "If multiple items are found in the loot, one is selected randomly.")]
		[EditorAutoInit]
		[EditorCondition("useReplacement", LootDropReplacement.None)]
		[EditorElseCondition]
		public AssetSelection<LootAsset> replacementLoot;
		[EditorAutoInit]
		[EditorCondition("useReplacement", LootDropReplacement.Conditions)]
		[EditorEndCondition(2)]
		public GeneralConditionSetting<GameObjectSelection> conditions;

		/// <summary>
		/// The item to add.
		/// </summary>
		public ItemGain<GameObjectSelection> item = new ItemGain<GameObjectSelection>();

		/// <summary>
		/// Creates a new loot drop.
		/// </summary>
		public LootDrop() {}
		
		/// <summary>
		/// Creates a new item shortcut and returns it.
		/// </summary>
		/// <param name="combatant">The combatant the setting will use.</param>
		/// <param name="looter">The combatant retrieving the itemn (optional).</param>
		/// <param name="useChance">True, if chance should be used.</param>
		/// <returns>The new item shortcut.</returns>
		public virtual IShortcut CreateShortcut(Combatant combatant, Combatant looter, bool useChance)
		{
			IShortcut result = (useChance == true ? this.item.CreateShortcutChance(combatant, looter) :
				this.item.CreateShortcut(combatant, looter));
			// Replacement only happens when the original drop exists, so a failed chance roll is
			// never replaced.
			if (result != null)
			{
				// Auto only checks the active group leader's inventory, not the looter's, and one
				// copy is enough to replace the item.
				if (LootDropReplacement.Auto == useReplacement &&
					this.item.item.HasInInventory(ORK.Game.ActiveGroup.Leader.Inventory, 1))
				{
					// A replacement can be null when there is no replacement loot or it yields
					// nothing, which drops the item completely.
					return this.GetReplacement(combatant, looter);
				}
				if (LootDropReplacement.Conditions == useReplacement &&
					this.conditions.Check(new DataCall(combatant, looter)))
				{
					return this.GetReplacement(combatant, looter);
				}
			}
			return result;
		}

		/// <summary>
		/// Returns a random replacement.
		/// </summary>
		/// <param name="combatant">The combatant the setting will use.</param>
		/// <param name="looter">The combatant retrieving the itemn (optional).</param>
		/// <returns>A randomly selected replacement or null.</returns>
		protected virtual IShortcut GetReplacement(Combatant combatant, Combatant looter)
		{
			if (this.replacementLoot.StoredAsset != null)
			{
				List<IShortcut> shortcuts = new List<IShortcut>();
				this.replacementLoot.StoredAsset.Settings.Get(ref shortcuts, combatant, looter, false);
				if (shortcuts.Count > 0)
				{
					// One of the found items is picked at random; the upper bound is exclusive for
					// integer Range.
					return shortcuts[UnityEngine.Random.Range(0, shortcuts.Count)];
				}
			}
			return null;
		}
	}
}
