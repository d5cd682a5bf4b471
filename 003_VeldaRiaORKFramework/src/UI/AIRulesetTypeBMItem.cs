/*
 * Builds one battle menu button for an AI type in the AI ruleset menu; accepting it shows either
 * the type's visible child types or the owner's AI ruleset shortcuts of that type. Each child type
 * button keeps this button's parent menu item, settings and slot index, so the slot picked at the
 * top level reaches the AIRulesetBMItem buttons however deep the types nest. Sorting and the
 * unequip entry's position come from the parent menu item. Either list gets the back button and is
 * shown with the first entry selected.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework;

namespace VeldaRia.ORKFramework.UI
{
	public class AIRulesetTypeBMItem : BMItem
	{
		/// <summary>
		/// May be null, which skips the drag setup and makes the recorded parent type -1.
		/// </summary>
		private AI.AIType aiType;
		private AIRulesetBattleMenuItem parent;
		private bool isSubMenu = false;

		/// <summary>
		/// Chooses the branch taken on accept: another type level when true, the ruleset list when
		/// false.
		/// </summary>
		public bool hasSubTypes = false;
		/// <summary>
		/// Passed on unchanged to child type buttons and ruleset buttons so the selection lands in
		/// the same slot.
		/// </summary>
		public int slotIndex = 0;
		
		public AIRulesetTypeBMItem(AI.AIType aiType, UIButtonInputContent content, AIRulesetBattleMenuItem parent, BattleMenuItem settings, bool isSubMenu)
		{
			this.aiType = aiType;
			this.content = content;
			this.parent = parent;
			this.settings = settings;
			this.isSubMenu = isSubMenu;
		}
	
		/// <summary>
		/// The content for the description.
		/// </summary>
		public override IContent DescriptionContent
		{
			get
			{
				return this.aiType;
			}
		}
	
		/// <summary>
		/// Execute on create.
		/// </summary>
		/// <param name="owner">Owner.</param>
		public override void InitContent(Combatant owner)
		{
			if (this.aiType != null)
				owner.Battle.BattleMenu.Settings.dragSettings.Use(this.content, this.aiType);
		}

		/// <summary>
		/// Execute when accepting this element.
		/// </summary>
		/// <returns>If true, action was handled.</returns>
		/// <param name="owner">Owner.</param>
		public override bool Accepted(Combatant owner)
		{
			if (owner.Battle.BattleMenu != null)
			{
				BattleMenuMode mode = BattleMenuMode.List;
				List<BMItem> items = new List<BMItem>();

				if (this.hasSubTypes)
				{
					mode = BattleMenuMode.AIType;
					// Remembers the type whose children are being listed, with -1 standing for no
					// type.
					owner.Battle.BattleMenu.CurrentParentType = (this.aiType != null ? this.aiType.ID : -1);
					List<AI.AIType> types = owner.Inventory.AIRulesets.AITypes.GetTypes(this.aiType);
					this.parent.typeSorter.Sort(ref types);
					for (int i = 0; i < types.Count; i++)
					{
						// Only direct children of this type that aren't hidden are turned into
						// buttons.
						if (types[i].ParentType == this.aiType && !types[i].hidden)
						{
							AIRulesetTypeBMItem item = new AIRulesetTypeBMItem(
								types[i],
								owner.Battle.BattleMenu.Settings.contentLayout.GetContent(types[i]),
								this.parent, this.settings, true);
							item.slotIndex = this.slotIndex;
							item.hasSubTypes = types[i].HasSubTypes();
							items.Add(item);
						}
					}
				}
				else
				{
					mode = BattleMenuMode.AIRuleset;
					List<AIRulesetShortcut> shortcuts = owner.Inventory.AIRulesets.GetByAIType(this.aiType, true);
					this.parent.contentSorter.Sort(owner, ref shortcuts);
					for (int i = 0; i < shortcuts.Count; i++)
					{
						items.Add(new AIRulesetBMItem(this.slotIndex, shortcuts[i],
							owner.Battle.BattleMenu.Settings.contentLayout.GetContent(shortcuts[i]),
							this.settings));
					}

					// A null shortcut makes this ruleset button the unequip entry; if both flags
					// are set only the first position is used.
					if (this.parent.unequipButton.UnequipFirst)
					{
						items.Insert(0, new AIRulesetBMItem(this.slotIndex, null, this.parent.unequipButton.GetButton(), this.settings));
					}
					else if (this.parent.unequipButton.UnequipLast)
					{
						items.Add(new AIRulesetBMItem(this.slotIndex, null, this.parent.unequipButton.GetButton(), this.settings));
					}
				}

				// The back button is added once the list is complete, then the list is shown from
				// index 0.
				owner.Battle.BattleMenu.Settings.AddBack(items);
				owner.Battle.BattleMenu.Show(items, 0, mode);
				return true;
			}
			// No battle menu means nothing is shown and the accept counts as unhandled.
			return false;
		}
	}
}
