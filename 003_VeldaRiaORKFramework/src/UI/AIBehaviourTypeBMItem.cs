/*
 * Builds one battle menu button for an AI type in the AI behaviour menu; accepting it replaces the
 * shown list either with the type's visible child types or with the owner's AI behaviour shortcuts
 * of that type. Child type buttons get the same parent menu item, settings and slot index, so the
 * slot chosen at the top level is carried through every level of type nesting down to the
 * AIBehaviourBMItem buttons. The parent menu item supplies the type sorter, the content sorter and
 * where the unequip entry goes. Both branches end by adding the back button and showing the list
 * from index 0.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework;

namespace VeldaRia.ORKFramework.UI
{
	public class AIBehaviourTypeBMItem : BMItem
	{
		/// <summary>
		/// May be null; then no drag content is set and the open parent type is recorded as -1.
		/// </summary>
		private AI.AIType aiType;
		private AIBehaviourBattleMenuItem parent;
		private bool isSubMenu = false;

		/// <summary>
		/// Set by whoever creates the button; decides whether accepting opens another type level or
		/// the behaviour list.
		/// </summary>
		public bool hasSubTypes = false;
		/// <summary>
		/// Slot the chosen behaviour goes into; copied unchanged into each child type button and
		/// each behaviour button.
		/// </summary>
		public int slotIndex = 0;
		
		public AIBehaviourTypeBMItem(AI.AIType aiType, UIButtonInputContent content, AIBehaviourBattleMenuItem parent, BattleMenuItem settings, bool isSubMenu)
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
					// Records which type level is open, using -1 when this button has no type.
					owner.Battle.BattleMenu.CurrentParentType = (this.aiType != null ? this.aiType.ID : -1);
					List<AI.AIType> types = owner.Inventory.AIBehaviours.AITypes.GetTypes(this.aiType);
					this.parent.typeSorter.Sort(ref types);
					for (int i = 0; i < types.Count; i++)
					{
						// Of the returned types, only direct, non-hidden children of this type get
						// buttons.
						if (types[i].ParentType == this.aiType && !types[i].hidden)
						{
							AIBehaviourTypeBMItem item = new AIBehaviourTypeBMItem(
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
					mode = BattleMenuMode.AIBehaviour;
					List<AIBehaviourShortcut> shortcuts = owner.Inventory.AIBehaviours.GetByAIType(this.aiType, true);
					this.parent.contentSorter.Sort(owner, ref shortcuts);
					for (int i = 0; i < shortcuts.Count; i++)
					{
						items.Add(new AIBehaviourBMItem(this.slotIndex, shortcuts[i],
							owner.Battle.BattleMenu.Settings.contentLayout.GetContent(shortcuts[i]),
							this.settings));
					}

					// The unequip entry is a behaviour button with a null shortcut; because of the
					// else-if, UnequipFirst wins when both flags are set, so at most one unequip
					// entry is added.
					if (this.parent.unequipButton.UnequipFirst)
					{
						items.Insert(0, new AIBehaviourBMItem(this.slotIndex, null, this.parent.unequipButton.GetButton(), this.settings));
					}
					else if (this.parent.unequipButton.UnequipLast)
					{
						items.Add(new AIBehaviourBMItem(this.slotIndex, null, this.parent.unequipButton.GetButton(), this.settings));
					}
				}

				// Runs after every entry, the unequip one included, is in the list; selection then
				// starts at index 0.
				owner.Battle.BattleMenu.Settings.AddBack(items);
				owner.Battle.BattleMenu.Show(items, 0, mode);
				return true;
			}
			// Without a battle menu nothing is built, and false reports that the accept wasn't
			// handled.
			return false;
		}
	}
}
