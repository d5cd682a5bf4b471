/*
 * A battle menu entry for one piece of equipment, or an unequip button when equip is null.
 * ActiveCheck decides if the owner may use it, and accepting it equips or unequips right away,
 * then ends the battle menu if another combatant commands it or shows the menu again otherwise.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	public class EquipmentBMItem : BMItem
	{
		/// <summary>
		/// Left null by the first constructor, so an entry made that way acts on no specific slot.
		/// </summary>
		EquipmentSlotSetting equipmentSlot;
		EquipShortcut equip;
	
		public EquipmentBMItem(EquipShortcut equip, UIButtonInputContent content,
			BattleMenuItem settings)
		{
			this.equip = equip;
			this.content = content;
			this.settings = settings;
		}

		public EquipmentBMItem(EquipmentSlotSetting equipmentSlot, EquipShortcut equip,
			UIButtonInputContent content, BattleMenuItem settings)
		{
			this.equipmentSlot = equipmentSlot;
			this.equip = equip;
			this.content = content;
			this.settings = settings;
		}
		
		public override IContent DescriptionContent
		{
			get
			{
				return equip;
			}
		}

		public override void InitContent(Combatant owner)
		{
			if (equip != null && content.Portrait == null &&
				owner.Battle.BattleMenu.Settings.showEquipPortraits)
			{
				IPortrait portrait = equip.GetPortrait(owner.Battle.BattleMenu.Settings.equipPortraitType);
				if (portrait != null)
				{
					content.Portrait = new UIPortrait(portrait);
				}
			}
		}
		
		public override bool ActiveCheck(Combatant owner)
		{
			bool oldActive = content.IsActive;
			// Three cases: no equip and no slot only needs equipment changes unblocked; no equip
			// with a slot needs that slot to allow unequipping; an equip needs the owner to be
			// able to equip it.
			if (equip == null)
			{
				if (equipmentSlot == null)
				{
					content.IsActive = CheckUseConditions(owner) &&
						!owner.Status.Effects.BlockEquipmentChange;
				}
				else
				{
					EquipmentSlot equipSlot = owner.Equipment.GetSlot(equipmentSlot);
					content.IsActive = CheckUseConditions(owner) && equipSlot.CanUnequip();
				}
			}
			else
			{
				content.IsActive = CheckUseConditions(owner) && equip.CanEquip(owner);
			}
			return oldActive != content.IsActive;
		}
		
		public override bool Accepted(Combatant owner)
		{
			if (owner.Battle.BattleMenu != null)
			{
				if (equip == null)
				{
					// A null equip marks this entry as the unequip button for equipmentSlot.
					owner.Equipment.UnequipAccess(equipmentSlot, owner, true, false);
				}
				else
				{
					owner.Equipment.EquipAccess(equipmentSlot, equip, owner, owner, true);
				}
				// A menu commanded by another combatant ends after the change; the owner's own
				// menu is shown again.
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
}
