using UnityEngine;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework
{
    using Makinom;
    /// <summary>
    /// Equip slot wrapper shortcut.
    /// </summary>
    public class EquipSlotWrapperShortcut : IShortcut, IContentCombatantInfo, ILevelUpCostText
    {
        /// <summary>
        /// The setting.
        /// </summary>
        private EquipmentSlotSetting equipSlot;
        /// <summary>
        /// The equip.
        /// </summary>
        private EquipShortcut equip;

        /// <summary>
        /// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.EquipSlotWrapperShortcut"/> class.
        /// </summary>
        public EquipSlotWrapperShortcut() : this(null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.EquipSlotWrapperShortcut"/> class.
        /// </summary>
        /// <param name="equipSlot">Equip slot.</param>
        /// <param name="equip">Equip.</param>
        public EquipSlotWrapperShortcut(EquipmentSlotSetting equipSlot, EquipShortcut equip)
        {
            // The parameterless constructor passes nulls, and most members then dereference equip,
            // so calling them on such an instance throws NullReferenceException.
            this.equipSlot = equipSlot;
            this.equip = equip;
        }

        /// <summary>
        /// The quantity argument is ignored. The copy shares the same slot and equip references, so
        /// setting Quantity on either one changes the same equip.
        /// </summary>
        public IShortcut GetCopy(int quantity)
        {
            return new EquipSlotWrapperShortcut(this.equipSlot, this.equip);
        }

        /// <summary>
        /// Gets the equip.
        /// </summary>
        /// <value>The equip.</value>
        public EquipShortcut Equip
        {
            get
            {
                return this.equip;
            }
        }

        /// <summary>
        /// The slot and the equip are compared with ==, not by content.
        /// </summary>
        public bool IsEqual(IShortcut shortcut)
        {
            return (shortcut is EquipSlotWrapperShortcut)
                && ((EquipSlotWrapperShortcut)shortcut).equipSlot == this.equipSlot
                && ((EquipSlotWrapperShortcut)shortcut).equip == this.equip;
        }

        /// <summary>
        /// Gets the ID.
        /// </summary>
        /// <value>The ID.</value>
        public int ID
        {
            get
            {
                return equip.ID;
            }
        }

        /// <summary>
        /// Gets the type content.
        /// </summary>
        /// <returns>The type content.</returns>
        public IContent GetTypeContent()
        {
            return this.equip.GetTypeContent();
        }

        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        /// <value>The quantity.</value>
        public int Quantity
        {
            get
            {
                return equip.Quantity;
            }
            set
            {
                // The quantity is written through to the wrapped equip; the wrapper holds no count
                // of its own.
                equip.Quantity = value;
            }
        }

        /// <summary>
        /// Gets the quantity formatted.
        /// </summary>
        /// <value>The quantity formatted.</value>
        public string QuantityFormatted
        {
            get
            {
                return FormatQuantity(Quantity);
            }
        }

        /// <summary>
        /// Formats the quantity.
        /// </summary>
        /// <returns>The quantity.</returns>
        /// <param name="quantity">Quantity.</param>
        public string FormatQuantity(int quantity)
        {
            return equip.FormatQuantity(quantity);
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <returns>The name.</returns>
        public string GetName()
        {
            return this.equip.GetName();
        }

        /// <summary>
        /// Gets the shortname.
        /// </summary>
        /// <returns>The shortname.</returns>
        public string GetShortName()
        {
            return this.equip.GetShortName();
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <returns>The description.</returns>
        public string GetDescription()
        {
            return this.equip.GetDescription();
        }

        /// <summary>
        /// Gets the icon text code.
        /// </summary>
        /// <returns>The icon text code.</returns>
        public string GetIconTextCode()
        {
            return this.equip.GetIconTextCode();
        }

        /// <summary>
        /// Gets the icon texture.
        /// </summary>
        /// <returns>The icon texture.</returns>
        public Texture GetIconTexture()
        {
            return this.equip.GetIconTexture();
        }

        /// <summary>
        /// Gets the icon sprite.
        /// </summary>
        /// <returns>The icon sprite.</returns>
        public virtual Sprite GetIconSprite()
        {
            return this.equip.GetIconSprite();
        }

        /// <summary>
        /// Gets the custom content.
        /// </summary>
        /// <returns>The custom content.</returns>
        /// <param name="contentKey">Content key.</param>
        public virtual string GetCustomContent(string contentKey)
        {
            return this.equip.GetCustomContent(contentKey);
        }

        /// <summary>
        /// Gets the info.
        /// </summary>
        /// <returns>The info.</returns>
        public string GetInfo(Combatant combatant)
        {
            return this.equip.GetInfo(combatant);
        }

        /// <summary>
        /// Gets the drag.
        /// </summary>
        /// <returns>The drag.</returns>
        /// <param name="user">User.</param>
        public DragShortcutWrapper GetDrag(Combatant user)
        {
            return this.equip.GetDrag(user);
        }

        /// <summary>
        /// The levelup cost string.
        /// </summary>
        /// <returns>The levelup cost string.</returns>
        public string GetLevelUpCostString(Combatant combatant)
        {
            return equip.GetLevelUpCostString(combatant);
        }

        /// <summary>
        /// Determines whether this instance is used in the specified useIn.
        /// </summary>
        /// <returns><c>true</c> if this instance is useable; otherwise, <c>false</c>.</returns>
        /// <param name="useIn">Use in.</param>
        public bool IsUseable(UseableIn useIn)
        {
            // The wrapper is only for display and previews: it can never be used, dropped or
            // targeted, and it has no possible targets.
            return false;
        }

        /// <summary>
        /// Determines whether this instance can be used by the specified c.
        /// </summary>
        /// <returns><c>true</c> if this instance can use the specified c; otherwise, <c>false</c>.</returns>
        /// <param name="c">C.</param>
        /// <param name="checkTime">Check time.</param>
        /// <param name="checkUseCosts">Check use costs.</param>
        public bool CanUse(Combatant c, bool checkTime, bool checkUseCosts)
        {
            return false;
        }

        /// <summary>
        /// Determines whether this instance is dropable.
        /// </summary>
        /// <returns><c>true</c> if this instance is dropable; otherwise, <c>false</c>.</returns>
        public bool IsDropable()
        {
            return false;
        }

        /// <summary>
        /// Use the specified item.
        /// </summary>
        /// <param name="user">User.</param>
        /// <param name="targets">Targets.</param>
        /// <param name="useAction">Use action.</param>
        public bool Use(Combatant user, List<Combatant> targets, bool useAction)
        {
            return false;
        }

        /// <summary>
        /// Gets the possible targets.
        /// </summary>
        /// <returns>The possible targets.</returns>
        /// <param name="user">User.</param>
        /// <param name="available">Available.</param>
        public List<Combatant> GetPossibleTargets(Combatant user, List<Combatant> available)
        {
            return new List<Combatant>();
        }

        /// <summary>
        /// Determines whether this instance can target the specified user target.
        /// </summary>
        /// <returns><c>true</c> if this instance can target the specified user target; otherwise, <c>false</c>.</returns>
        /// <param name="user">User.</param>
        /// <param name="target">Target.</param>
        public bool CanTarget(Combatant user, Combatant target)
        {
            return false;
        }

        /// <summary>
        /// Gets the portrait.
        /// </summary>
        /// <returns>The portrait.</returns>
        public IPortrait GetPortrait(PortraitTypeAsset portraitType)
        {
            return this.equip.GetPortrait(portraitType);
        }

        /// <summary>
        /// Gets the preview.
        /// </summary>
        /// <returns>The preview.</returns>
        /// <param name="combatant">Combatant.</param>
        /// <param name="selectedPreview">Selected preview.</param>
        public StatusPreview GetPreview(Combatant combatant, PreviewSelection selectedPreview)
        {
            // The wrapped equip is put into the slot as a fake equip on the given combatant, and
            // the resulting status changes are shown. The combatant must not be null, and
            // selectedPreview is not used.
            return combatant.Status.GetPreviewChanges(combatant.Status.GetStatusChanges(combatant.Equipment.GetFakeEquip(this.equipSlot, this.equip)));
        }

        /// <summary>
        /// Save the data of the object.
        /// </summary>
        public DataObject SaveGame()
        {
            // The wrapper stores nothing in the save: its slot and equip are not written here and
            // are not restored by LoadGame.
            return new DataObject();
        }

        /// <summary>
        /// Loads the data to instance.
        /// </summary>
        /// <param name="data">Data.</param>
        public void LoadGame(DataObject data)
        {
        }
    }
}
