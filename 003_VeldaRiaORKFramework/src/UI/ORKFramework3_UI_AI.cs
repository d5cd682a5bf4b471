/*
 * Builds the battle menu steps for changing a combatant's AI behaviours and AI rulesets, with
 * parallel classes for each. A slot item with no slot is the top-level command; accepting it lists
 * one slot item per slot the combatant has. Accepting a slot item lists either AI type items or
 * the owned behaviours or rulesets, plus an optional unequip entry. Accepting one of those equips
 * it into, or empties, that slot, then ends or re-shows the battle menu. ActiveCheck on each item
 * recomputes its enabled state and reports whether it changed.
 */
using UnityEngine;
using System.Collections.Generic;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.AI;
using VeldaRia.ORKFramework.UI;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;




namespace VeldaRia.ORKFramework.UI
{
// AI Behaviour ################################################################

///##############################################################################
// AIBehaviourBMItem
///##############################################################################

// Battle Menu AIBehaviour Item.
public class AIBehaviourBMItem : BMItem
{
	/// <summary>
	/// A null behaviour makes this item the unequip entry for its slot.
	/// </summary>
	private AIBehaviourShortcut behaviour = null;
	/// <summary>
	/// Index into the owner's AI behaviour slots; the unequip entry reads the slot at this index,
	/// so it has to be a valid index there.
	/// </summary>
	private int slotIndex = -1;

	public AIBehaviourBMItem(
		int slotIndex, AIBehaviourShortcut behaviour, UIButtonInputContent content, BattleMenuItem settings)
	{
		this.slotIndex = slotIndex;
		this.behaviour = behaviour;
		this.content = content;
		this.settings = settings;
	}

	/// <summary>
	/// Returns null for the unequip entry, since it has no behaviour.
	/// </summary>
	public override IContent DescriptionContent
	{
		get
		{
			return this.behaviour;
		}
	}

	/// <summary>
	/// Sets drag data and a portrait only for a real behaviour; the unequip entry keeps its content
	/// as it was given.
	/// </summary>
	public override void InitContent(Combatant owner)
	{
		if (this.behaviour != null)
		{
			owner.Battle.BattleMenu.Settings.dragSettings.Use(this.content, this.behaviour.GetDrag(owner));

			// icon
			if (this.content.Portrait == null && owner.Battle.BattleMenu.Settings.showAIBehaviourPortraits)
			{
				// Only runs when the content has no portrait yet and the menu settings turn
				// behaviour portraits on; a null portrait from the behaviour leaves the content
				// unchanged.
				IPortrait portrait = this.behaviour.GetPortrait(owner.Battle.BattleMenu.Settings.aiBehaviourPortraitType);
				if (portrait != null)
				{
					this.content.Portrait = new UIPortrait(portrait);
				}
			}
		}
	}

	public override bool ActiveCheck(Combatant owner)
	{
		// The state from before this check, compared with the new one at the end.
		bool active = this.content.IsActive;

		if (this.behaviour == null)
		{
			// "Unequip"
			this.content.IsActive = this.CheckUseConditions(owner) && owner.AI.AIBehaviourSlot[this.slotIndex].Equipped;
		}
		else
		{
			this.content.IsActive = this.CheckUseConditions(owner) && this.behaviour.CanUse(owner, false, true);
		}

		// True only when the enabled state flipped, for example from enabled to disabled after the
		// behaviour can no longer be used.
		return active != this.content.IsActive;
	}

	public override bool Accepted(Combatant owner)
	{
		// Without a battle menu nothing is equipped and false is returned.
		if (owner.Battle.BattleMenu != null)
		{
			if (this.behaviour == null)
			{
				// The unequip entry empties the slot at slotIndex; any other entry equips its
				// behaviour's setting into that same slot.
				owner.AI.UnequipAIBehaviourSlotAccess(this.slotIndex, true, true);
			}
			else
			{
				owner.AI.EquipAIBehaviourAccess(
					this.behaviour.Setting, this.slotIndex, true, true, true
				);
			}

			// close or show menu list
			if (owner.Battle.BattleMenu.CommandedBy != null)
			{
				owner.Battle.EndBattleMenu(true);
			}
			else
			{
				owner.Battle.BattleMenu.Show(true);
			}

			return true;
		}

		return false;
	}
}

///##############################################################################
// AIBehaviourSlotBMItem
///##############################################################################

// Battle Menu AIBehaviourSlot Item.
public class AIBehaviourSlotBMItem : BMItem
{
	/// <summary>
	/// Null marks the top-level command item; a set slot marks one entry in the slot choice list.
	/// </summary>
	private AIBehaviourSlot slot = null;
	/// <summary>
	/// The menu item settings this item draws its content, sorters, type limits and unequip button
	/// from.
	/// </summary>
	private AIBehaviourBattleMenuItem parent = null;

	public AIBehaviourSlotBMItem(
		UIButtonInputContent content, AIBehaviourBattleMenuItem parent, BattleMenuItem settings)
	{
		this.content = content;
		this.parent = parent;
		this.settings = settings;
	}

	public AIBehaviourSlotBMItem(
		UIButtonInputContent content, AIBehaviourSlot slot, AIBehaviourBattleMenuItem parent, BattleMenuItem settings)
	{
		this.content = content;
		this.slot = slot;
		this.parent = parent;
		this.settings = settings;
	}

	public override IContent DescriptionContent
	{
		get
		{
			return this.slot;
		}
	}

	public override bool ActiveCheck(Combatant owner)
	{
		// active if owner has slots and not during before action or forced before action
		if (this.slot == null)
		{
			bool active = this.content.IsActive;

			Combatant before =
				owner.Battle.BattleMenu.TargetHighlight.BeforeActionTarget;

			this.content.IsActive =
				this.CheckUseConditions(owner) && owner.AI.AIBehaviourSlot.Length > 0 && (
					(before == null || before == owner) || (
						owner.Battle.BattleMenu.BeforeActionSettings != null &&
						owner.Battle.BattleMenu.BeforeActionSettings.alwaysAIBehaviours
				));

			return active != this.content.IsActive;
		}
		else
		{
			// A slot entry falls back to the base check.
			return base.ActiveCheck(owner);
		}
	}

	public override void InitContent(Combatant owner)
	{
		// Drag data is only set for a slot that holds a behaviour.
		if (this.slot != null && this.slot.Equipped)
		{
			owner.Battle.BattleMenu.Settings.dragSettings.Use(
				this.content, this.slot.AIBehaviour.GetDrag(owner)
				);
		}
	}

	public override bool Accepted(Combatant owner)
	{
		if (owner.Battle.BattleMenu != null)
		{
			// Replaced by one of the three modes below; the branch taken decides which list is
			// built.
			BattleMenuMode mode = BattleMenuMode.List;

			List<BMItem> items = new List<BMItem>();

			// slot choice
			if (this.slot == null)
			{
				mode = BattleMenuMode.AIBehaviourSlot;

				// One slot item per owner slot, each with content from the parent for that index;
				// with no slots the list holds only what AddBack adds.
				for (int i = 0; i < owner.AI.AIBehaviourSlot.Length; ++i)
				{
					AIBehaviourSlot s = owner.AI.AIBehaviourSlot[i];
					items.Add(new AIBehaviourSlotBMItem(
						this.parent.GetContent(owner, i), s,
						this.parent, this.settings
					));
				}
			}
			// type
			else if (this.parent.showTypes)
			{
				mode = BattleMenuMode.AIType;

				// Types are limited to the parent's configured type only when limitAIType is on
				// and a type asset is stored; otherwise null is passed.
				List<AIType> types = owner.Inventory.AIBehaviours.AITypes.GetTypes(
					this.parent.limitAIType && this.parent.type.StoredAsset != null ?
					this.parent.type.StoredAsset.Settings : null
				);

				this.parent.typeSorter.Sort(ref types);

				for (int i = 0; i < types.Count; ++i)
				{
					// Hidden types are skipped after sorting, so they take no place in the list.
					if (!types[i].hidden)
					{
						AIBehaviourTypeBMItem item = new AIBehaviourTypeBMItem(
							types[i],
							owner.Battle.BattleMenu.Settings.contentLayout.GetContent(types[i]),
							this.parent, this.settings, false
						);
						// The type item carries the slot index so a behaviour picked under it is
						// equipped into this slot.
						item.slotIndex = this.slot.Index;
						item.hasSubTypes = types[i].HasSubTypes();
						items.Add(item);
					}
				}
			}
			// behaviours
			else
			{
				mode = BattleMenuMode.AIBehaviour;

				// Calls GetByAIType with no type, then orders the result with the parent's sorter
				// before building items.
				List<AIBehaviourShortcut> behaviours =
					owner.Inventory.AIBehaviours.GetByAIType(null, true);

				this.parent.contentSorter.Sort(owner, ref behaviours);

				for (int i = 0; i < behaviours.Count; ++i)
				{
					items.Add(new AIBehaviourBMItem(
						this.slot.Index, behaviours[i],
						owner.Battle.BattleMenu.Settings.contentLayout.GetContent(behaviours[i]),
						this.settings
					));
				}

				// The unequip entry goes before or after the sorted behaviours, or is left out
				// when neither option is set; with behaviours A and B and unequip first, the list
				// is Unequip, A, B.
				if (this.parent.unequipButton.UnequipFirst)
				{
					items.Insert(0, new AIBehaviourBMItem(
						this.slot.Index, null,
						this.parent.unequipButton.GetButton(),
						this.settings
					));
				}
				else if (this.parent.unequipButton.UnequipLast)
				{
					items.Add(new AIBehaviourBMItem(
						this.slot.Index, null,
						this.parent.unequipButton.GetButton(),
						this.settings
					));
				}
			}

			// Runs after sorting and unequip placement, so it receives the list in its final
			// order.
			owner.Battle.BattleMenu.Settings.AddBack(items);

			owner.Battle.BattleMenu.Show(
				items, 0, mode
			);

			return true;
		}

		return false;
	}
}



// AI Ruleset ##################################################################

///##############################################################################
// AIRulesetBMItem
///##############################################################################

// Battle Menu AIRuleset Item.
public class AIRulesetBMItem : BMItem
{
	/// <summary>
	/// A null ruleset makes this item the unequip entry for its slot, as with the behaviour item.
	/// </summary>
	private AIRulesetShortcut ruleset = null;
	/// <summary>
	/// Index into the owner's AI ruleset slots; the unequip entry reads the slot at this index.
	/// </summary>
	private int slotIndex = -1;

	public AIRulesetBMItem(
		int slotIndex, AIRulesetShortcut ruleset, UIButtonInputContent content, BattleMenuItem settings)
	{
		this.slotIndex = slotIndex;
		this.ruleset = ruleset;
		this.content = content;
		this.settings = settings;
	}

	public override IContent DescriptionContent
	{
		get
		{
			return this.ruleset;
		}
	}

	public override void InitContent(Combatant owner)
	{
		if (this.ruleset != null)
		{
			// Same steps as the behaviour item, using the ruleset portrait settings instead.
			owner.Battle.BattleMenu.Settings.dragSettings.Use(this.content, this.ruleset.GetDrag(owner));

			// icon
			if (this.content.Portrait == null && owner.Battle.BattleMenu.Settings.showAIRulesetPortraits)
			{
				IPortrait portrait = this.ruleset.GetPortrait(owner.Battle.BattleMenu.Settings.aiRulesetPortraitType);
				if (portrait != null)
				{
					this.content.Portrait = new UIPortrait(portrait);
				}
			}
		}
	}

	public override bool ActiveCheck(Combatant owner)
	{
		bool active = this.content.IsActive;

		// The unequip entry is enabled only while the slot at slotIndex holds a ruleset; any other
		// entry needs use conditions and CanUse to pass.
		if (this.ruleset == null)
		{
			// "Unequip"
			this.content.IsActive = this.CheckUseConditions(owner) && owner.AI.AIRulesetSlot[this.slotIndex].Equipped;
		}
		else
		{
			this.content.IsActive = this.CheckUseConditions(owner) && this.ruleset.CanUse(owner, false, true);
		}

		// True only when the enabled state changed during this check.
		return active != this.content.IsActive;
	}

	public override bool Accepted(Combatant owner)
	{
		if (owner.Battle.BattleMenu != null)
		{
			// Empties the slot for the unequip entry, otherwise equips the ruleset's setting into
			// slotIndex, then ends or re-shows the menu.
			if (this.ruleset == null)
			{
				owner.AI.UnequipAIRulesetSlotAccess(this.slotIndex, true, true);
			}
			else
			{
				owner.AI.EquipAIRulesetAccess(
					this.ruleset.Setting, this.slotIndex, true, true, true
				);
			}

			// close or show menu list
			if (owner.Battle.BattleMenu.CommandedBy != null)
			{
				owner.Battle.EndBattleMenu(true);
			}
			else
			{
				owner.Battle.BattleMenu.Show(true);
			}

			return true;
		}

		return false;
	}
}

///##############################################################################
// AIRulesetSlotBMItem
///##############################################################################

// Battle Menu AIRulesetSlot Item.
public class AIRulesetSlotBMItem : BMItem
{
	/// <summary>
	/// Null marks the top-level ruleset command; a set slot marks one entry in the slot choice
	/// list.
	/// </summary>
	private AIRulesetSlot slot = null;
	private AIRulesetBattleMenuItem parent = null;

	public AIRulesetSlotBMItem(
		UIButtonInputContent content, AIRulesetBattleMenuItem parent, BattleMenuItem settings)
	{
		this.content = content;
		this.parent = parent;
		this.settings = settings;
	}

	public AIRulesetSlotBMItem(
		UIButtonInputContent content, AIRulesetSlot slot, AIRulesetBattleMenuItem parent, BattleMenuItem settings)
	{
		this.content = content;
		this.slot = slot;
		this.parent = parent;
		this.settings = settings;
	}

	public override IContent DescriptionContent
	{
		get
		{
			return this.slot;
		}
	}

	public override bool ActiveCheck(Combatant owner)
	{
		// active if owner has slots and not during before action or forced before action
		if (this.slot == null)
		{
			bool active = this.content.IsActive;

			Combatant before =
				owner.Battle.BattleMenu.TargetHighlight.BeforeActionTarget;

			this.content.IsActive =
				this.CheckUseConditions(owner) && owner.AI.AIRulesetSlot.Length > 0 && (
					(before == null || before == owner) || (
						owner.Battle.BattleMenu.BeforeActionSettings != null &&
						owner.Battle.BattleMenu.BeforeActionSettings.alwaysAIRulesets
				));

			return active != this.content.IsActive;
		}
		else
		{
			return base.ActiveCheck(owner);
		}
	}

	public override void InitContent(Combatant owner)
	{
		// Drag data is only set when the slot holds a ruleset.
		if (this.slot != null && this.slot.Equipped)
		{
			owner.Battle.BattleMenu.Settings.dragSettings.Use(
				this.content, this.slot.AIRuleset.GetDrag(owner)
				);
		}
	}

	public override bool Accepted(Combatant owner)
	{
		if (owner.Battle.BattleMenu != null)
		{
			BattleMenuMode mode = BattleMenuMode.List;

			List<BMItem> items = new List<BMItem>();

			// slot choice
			if (this.slot == null)
			{
				mode = BattleMenuMode.AIRulesetSlot;

				for (int i = 0; i < owner.AI.AIRulesetSlot.Length; ++i)
				{
					AIRulesetSlot s = owner.AI.AIRulesetSlot[i];
					// Slot content comes from the parent's GetChoiceContent, where the behaviour
					// version calls GetContent.
					items.Add(new AIRulesetSlotBMItem(
						this.parent.GetChoiceContent(owner, i), s,
						this.parent, this.settings
					));
				}
			}
			// type
			else if (this.parent.showTypes)
			{
				mode = BattleMenuMode.AIType;

				// Types are limited to the parent's type only when limitAIType is on and its asset
				// is stored.
				List<AIType> types = owner.Inventory.AIRulesets.AITypes.GetTypes(
					this.parent.limitAIType && this.parent.type.StoredAsset != null ?
					this.parent.type.StoredAsset.Settings : null
				);

				this.parent.typeSorter.Sort(ref types);

				for (int i = 0; i < types.Count; ++i)
				{
					if (!types[i].hidden)
					{
						AIRulesetTypeBMItem item = new AIRulesetTypeBMItem(
							types[i],
							owner.Battle.BattleMenu.Settings.contentLayout.GetContent(types[i]),
							this.parent, this.settings, false
						);
						// Passes this slot's index to the type item so the later choice equips
						// into the same slot.
						item.slotIndex = this.slot.Index;
						item.hasSubTypes = types[i].HasSubTypes();
						items.Add(item);
					}
				}
			}
			// rulesets
			else
			{
				mode = BattleMenuMode.AIRuleset;

				// Owned rulesets are fetched with no type and sorted by the parent's sorter before
				// items are built.
				List<AIRulesetShortcut> rulesets =
					owner.Inventory.AIRulesets.GetByAIType(null, true);

				this.parent.contentSorter.Sort(owner, ref rulesets);

				for (int i = 0; i < rulesets.Count; ++i)
				{
					items.Add(new AIRulesetBMItem(
						this.slot.Index, rulesets[i],
						owner.Battle.BattleMenu.Settings.contentLayout.GetContent(rulesets[i]),
						this.settings
					));
				}

				// The unequip entry goes first, last, or nowhere, depending on the parent's
				// unequip button settings.
				if (this.parent.unequipButton.UnequipFirst)
				{
					items.Insert(0, new AIRulesetBMItem(
						this.slot.Index, null,
						this.parent.unequipButton.GetButton(),
						this.settings
					));
				}
				else if (this.parent.unequipButton.UnequipLast)
				{
					items.Add(new AIRulesetBMItem(
						this.slot.Index, null,
						this.parent.unequipButton.GetButton(),
						this.settings
					));
				}
			}

			// The finished list goes to AddBack and is then shown in the mode chosen above.
			owner.Battle.BattleMenu.Settings.AddBack(items);

			owner.Battle.BattleMenu.Show(
				items, 0, mode
			);

			return true;
		}

		return false;
	}
}

}
