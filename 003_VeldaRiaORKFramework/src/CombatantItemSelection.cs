using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Combatant item selection.
	/// </summary>
	[EditorSettingInfo("Combatant", "A combatant is used.\nWhen collected, the combatant will join the collecter's group instead of being added to the inventory.\nItem boxes using 'Inventory Exchange' menu screens will list them as items.\nPlease note that the combatant doesn't use level zones.")]
	public class CombatantItemSelection : BaseItemSelection
	{
		/// <summary>
		/// The combatant initialization.
		/// </summary>
		public CombatantInit combatant = new CombatantInit();

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="VeldaRia.ORKFramework.CombatantItemSelection"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="VeldaRia.ORKFramework.CombatantItemSelection"/>.</returns>
		public override string ToString()
		{
			return (this.combatant.ToString());
		}
		
		/// <summary>
		/// Gets the base data.
		/// </summary>
		/// <returns>The base data.</returns>
		public override BaseLanguageData GetSettings()
		{
			// The item selection can point to a combatant type or a single combatant; each getter
			// reads whichever is active.
			if(this.combatant.useType)
			{
				if(this.combatant.combatantType.StoredAsset != null)
				{
					return this.combatant.combatantType.StoredAsset.Settings;
				}
			}
			else if(this.combatant.combatant.StoredAsset != null)
			{
				return this.combatant.combatant.StoredAsset.Settings;
			}
			return null;
		}
		
		/// <summary>
		/// Gets the item type content.
		/// </summary>
		/// <returns>The item type content.</returns>
		public override IContent GetTypeContent()
		{
			if(this.combatant.useType)
			{
				if(this.combatant.combatantType.StoredAsset != null)
				{
					// Assumes the type's settings object is present once the asset is loaded.
					return this.combatant.combatantType.StoredAsset.Settings.ItemType;
				}
			}
			else if(this.combatant.combatant.StoredAsset != null)
			{
				return this.combatant.combatant.StoredAsset.Settings.ItemType;
			}
			return null;
		}
		
		/// <summary>
		/// Gets the portrait.
		/// </summary>
		/// <returns>The portrait.</returns>
		/// <param name="portraitType">Portrait type.</param>
		public override IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			// Only a single combatant has a portrait; a type selection always returns none.
			if(!this.combatant.useType && this.combatant.combatant.StoredAsset != null)
			{
				return this.combatant.combatant.StoredAsset.Settings.GetPortrait(0, portraitType);
			}
			return null;
		}
		
		/// <summary>
		/// Formats the quantity.
		/// </summary>
		/// <returns>The quantity.</returns>
		/// <param name="quantity">Quantity.</param>
		public override string FormatQuantity(int quantity)
		{
			return ORK.TextDisplaySettings.numberFormatting.itemQuantityFormat.FormatInt(quantity);
		}
		
		//shortcuts
		/// <summary>
		/// Creates the shortcut.
		/// </summary>
		/// <returns>The shortcut.</returns>
		/// <param name="quantity">Quantity.</param>
		public override IShortcut CreateShortcut(int quantity)
		{
			if(this.combatant.HasAsset)
			{
				// A new combatant is created with no group and at the origin, so creating a
				// shortcut always builds a fresh instance.
				var combatant = this.combatant.Create(null, false, Vector3.zero);
				if(combatant != null)
				{
					return new CombatantShortcut(combatant, quantity);
				}
			}
			return null;
		}
		
		/// <summary>
		/// Is the shortcut the current selected one?
		/// </summary>
		/// <returns><c>true</c>, if shortcut was ised, <c>false</c> otherwise.</returns>
		/// <param name="shortcut">Shortcut.</param>
		public override bool IsShortcut(IShortcut shortcut)
		{
			// Matches by the combatant's setting, so any instance of the selected combatant or
			// type matches.
			return (shortcut is CombatantShortcut
			        && this.combatant.IsCombatant(((CombatantShortcut)shortcut).Combatant.Setting));
		}
		
		/// <summary>
		/// Check if this shortcut is available in the specific inventory.
		/// </summary>
		/// <returns><c>true</c> if the specified item has a shortcut, <c>false</c> otherwise.</returns>
		/// <param name="inventory">Inventory.</param>
		/// <param name="quantity">Quantity, will check if the required quantity is available.</param>
		public override bool HasInInventory(Inventory inventory, int quantity)
		{
			if(this.combatant.HasAsset)
			{
				// Combatants are counted as members of the owner's group, not as entries in the
				// inventory itself; an inventory without an owner never has them.
				var combatant = inventory.GetOwner();
				if(combatant != null)
				{
					if(this.combatant.useType)
					{
						// With a type selection, sub types count only when useSubTypes is set.
						return (quantity <= combatant.Group.GetMemberCount(this.combatant.combatantType.StoredAsset.Settings, this.combatant.useSubTypes));
					}
					return (quantity <= combatant.Group.GetMemberCount(this.combatant.combatant.StoredAsset.Settings));
				}
			}
			return false;
		}
		
		/// <summary>
		/// Gets the shortcut from an inventory.
		/// </summary>
		/// <returns>The shortcut.</returns>
		/// <param name="inventory">Inventory.</param>
		public override IShortcut GetFromInventory(Inventory inventory)
		{
			if(this.combatant.HasAsset)
			{
				var combatant = inventory.GetOwner();
				if(combatant != null)
				{
					var member = (this.combatant.useType
				        ? combatant.Group.GetMember(this.combatant.combatantType.StoredAsset.Settings, this.combatant.useSubTypes)
				        : combatant.Group.GetMember(this.combatant.combatant.StoredAsset.Settings));
					if(member != null)
					{
						// Each member is offered as its own shortcut with a quantity of 1.
						return new CombatantShortcut(member, 1);
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// Gets all shortcuts of this selection from an inventory.
		/// </summary>
		/// <param name="inventory">Inventory.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="list">Result list.</param>
		public override void GetFromInventory(Inventory inventory, int quantity, ref List<IShortcut> list)
		{
			if(this.combatant.HasAsset)
			{
				var combatant = inventory.GetOwner();
				if(combatant != null)
				{
					var members = (this.combatant.useType
				        ? combatant.Group.GetMembers(this.combatant.combatantType.StoredAsset.Settings, this.combatant.useSubTypes)
				        : combatant.Group.GetMembers(this.combatant.combatant.StoredAsset.Settings));
					// Stops at whichever comes first, the number of members or the requested
					// quantity; for example, 5 members with a quantity of 2 adds 2 shortcuts.
					for(int n = 0; n < members.Count && n < quantity; n++)
					{
						list.Add(new CombatantShortcut(members[n], 1));
					}
				}
			}
		}

		/// <summary>
		/// Gets the shortcut from an inventory container.
		/// </summary>
		/// <returns>The shortcuts.</returns>
		/// <param name="container">Container.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="list">List.</param>
		public override void GetFromInventoryContainer(InventoryContainer container, int quantity, ref List<IShortcut> list)
		{
			//not possible
		}

		/// <summary>
		/// Gets the count from an inventory.
		/// </summary>
		/// <returns>The count.</returns>
		/// <param name="inventory">Inventory.</param>
		public override int GetInventoryCount(Inventory inventory)
		{
			if(this.combatant.HasAsset)
			{
				var combatant = inventory.GetOwner();
				if(combatant != null)
				{
					// The count is the number of matching group members; a missing owner gives 0.
					return (this.combatant.useType
					        ? combatant.Group.GetMemberCount(this.combatant.combatantType.StoredAsset.Settings, this.combatant.useSubTypes)
					        : combatant.Group.GetMemberCount(this.combatant.combatant.StoredAsset.Settings));
				}
			}
			return 0;
		}
	}
}
