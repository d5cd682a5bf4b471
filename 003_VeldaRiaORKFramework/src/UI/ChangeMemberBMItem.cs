/*
 * A battle menu button for changing party members, with two roles set by the constructor used.
 * Without a combatant it is the top-level change command, and accepting it opens a submenu of
 * reserve members. With a combatant it is one entry in that submenu, and accepting it queues a
 * ChangeMemberAction that swaps that member in for the owner. Both roles share the parent's choice
 * settings and the same menu settings.
 */
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	public class ChangeMemberBMItem : BMItem
	{
		/// <summary>
		/// Null for the top-level command; set for a submenu entry naming the reserve member to
		/// swap in.
		/// </summary>
		Combatant combatant;
		/// <summary>
		/// Supplies the combatant choice settings used when building the submenu entries.
		/// </summary>
		ChangeMemberBattleMenuItem parent;
		
		public ChangeMemberBMItem(UIButtonInputContent content, ChangeMemberBattleMenuItem parent,
			BattleMenuItem settings)
		{
			this.content = content;
			this.parent = parent;
			this.settings = settings;
		}

		public ChangeMemberBMItem(UIButtonInputContent content, Combatant combatant,
			ChangeMemberBattleMenuItem parent, BattleMenuItem settings)
		{
			this.content = content;
			this.combatant = combatant;
			this.parent = parent;
			this.settings = settings;
		}

		public override IContent DescriptionContent
		{
			get
			{
				return combatant;
			}
		}

		public override void InitContent(Combatant owner)
		{
			// A portrait is added only to submenu entries, only when none is set yet and the menu
			// settings ask for change portraits; if no portrait is found, content stays as it was.
			if (content.Portrait == null && combatant != null && owner.Battle.BattleMenu.Settings.showChangePortraits)
			{
				IPortrait portrait = combatant.UI.GetPortrait(owner.Battle.BattleMenu.Settings.changePortraitType);
				if (portrait != null)
				{
					content.Portrait = new UIPortrait(portrait);
				}
			}
		}

		public override bool ActiveCheck(Combatant owner)
		{
			bool oldActive = content.IsActive;
			if (combatant == null)
			{
				// The top-level command needs a battle reserve and an affordable change cost, and
				// either no before-action target, the owner as target, or before-action settings
				// that always allow changing.
				Combatant target = owner.Battle.BattleMenu.TargetHighlight.BeforeActionTarget;
				content.IsActive = CheckUseConditions(owner) &&
					owner.Group.HasBattleReserve() &&
					owner.Battle.CanUse(ORK.Battle.GetChangeMemberActionCost(owner)) &&
					(target == null || target == owner ||
					(owner.Battle.BattleMenu.BeforeActionSettings != null &&
					owner.Battle.BattleMenu.BeforeActionSettings.alwaysChangeMember));
			}
			else
			{
				content.IsActive = CheckUseConditions(owner) &&
					!combatant.Status.IsDead && owner.Group.CanChangeBattle(owner, combatant);
			}
			// True only when the active state flipped, e.g. inactive before and active now.
			return oldActive != content.IsActive;
		}

		public override void Selected(Combatant owner)
		{
			// Shows the change cost as a forced action bar preview when enabled; otherwise it
			// clears any forced preview left by an earlier selection.
			if (ORK.TextDisplaySettings.preview.changeMemberActionCost)
			{
				PreviewValues values = new PreviewValues();
				values.usedActionBarChange += ORK.Battle.GetChangeMemberActionCost(owner);
				ORK.Game.Previews.ForcedPreview = new PreviewSelection(owner, values);
			}
			else
			{
				ORK.Game.Previews.ForcedPreview = null;
			}
		}

		public override bool Accepted(Combatant owner)
		{
			if (owner.Battle.BattleMenu != null)
			{
				if (combatant == null)
				{
					// Builds one entry per reserve member other than the owner, using the parent's
					// own choice content if set, then appends a back button and shows the list
					// from index 0.
					List<BMItem> items = new List<BMItem>();
					List<Combatant> reserve = owner.Group.GetBattleReserve();
					for (int i = 0; i < reserve.Count; i++)
					{
						if (reserve[i] != owner)
						{
							items.Add(new ChangeMemberBMItem(
								(parent.ownCombatantChoice ? parent.combatantChoice.GetContent(reserve[i]) :
								 owner.Battle.BattleMenu.GetCombatantContent(reserve[i], settings)),
								reserve[i], parent, settings));
						}
					}
					owner.Battle.BattleMenu.Settings.AddBack(items);
					owner.Battle.BattleMenu.Show(items, 0, BattleMenuMode.ChangeMember);
				}
				else
				{
					owner.Battle.BattleMenu.AddAction(new ChangeMemberAction(owner, combatant));
				}
				return true;
			}
			// Without an open battle menu nothing happens and false is returned.
			return false;
		}
	}
}
