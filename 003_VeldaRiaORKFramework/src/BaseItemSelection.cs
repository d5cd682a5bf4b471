using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Base class for item/item-like selection.
	/// </summary>
	public abstract class BaseItemSelection : BaseTypeData, IContent, ITypeContent, IPortraitContent
	{
		/// <summary>
		/// Creates a settings for a shortcut.
		/// </summary>
		/// <param name="shortcut">Item shortcut</param>
		/// <returns>Item settings</returns>
		public static BaseItemSelection CreateFor(IShortcut shortcut)
		{
			// Maps a shortcut back to a selection of the matching kind using the shortcut's ID to
			// look up the asset.
			if(shortcut is ItemShortcut)
			{
				ItemItemSelection selection = new ItemItemSelection();
				selection.item.SetAsset(ORK.Items.GetAsset(shortcut.ID));
				return selection;
			}
			else if(shortcut is CurrencyShortcut)
			{
				CurrencyItemSelection selection = new CurrencyItemSelection();
				selection.currency.SetAsset(ORK.Currencies.GetAsset(shortcut.ID));
				return selection;
			}
			else if(shortcut is EquipShortcut)
			{
				// Equipment also keeps the shortcut's level, which the other kinds do not have.
				EquipmentItemSelection selection = new EquipmentItemSelection();
				selection.equipment.SetAsset(ORK.Equipment.GetAsset(shortcut.ID));
				selection.level = ((EquipShortcut)shortcut).Level;
				return selection;
			}
			else if(shortcut is AIBehaviourShortcut)
			{
				AIBehaviourItemSelection selection = new AIBehaviourItemSelection();
				selection.aiBehaviour.SetAsset(ORK.AIBehaviours.GetAsset(shortcut.ID));
				return selection;
			}
			else if(shortcut is AIRulesetShortcut)
			{
				AIRulesetItemSelection selection = new AIRulesetItemSelection();
				selection.aiRuleset.SetAsset(ORK.AIRulesets.GetAsset(shortcut.ID));
				return selection;
			}
			else if(shortcut is CombatantShortcut)
			{
				CombatantItemSelection selection = new CombatantItemSelection();
				// The combatant selection wraps a nested selection, so the asset is set one level
				// deeper.
				selection.combatant.combatant.SetAsset(ORK.Combatants.GetAsset(shortcut.ID));
				return selection;
			}
			else if(shortcut is CraftingRecipeShortcut)
			{
				CraftingRecipeItemSelection selection = new CraftingRecipeItemSelection();
				selection.recipe.SetAsset(ORK.CraftingRecipes.GetAsset(shortcut.ID));
				return selection;
			}
			// Null for any shortcut kind not listed above; callers must handle this.
			return null;
		}

		/// <summary>
		/// Returns the settings.
		/// </summary>
		/// <returns>Settings</returns>
		public abstract BaseLanguageData GetSettings();

		/// <summary>
		/// ID.
		/// </summary>
		public virtual int ID
		{
			get
			{
				var settings = this.GetSettings();
				// -1 marks that no asset is selected.
				return (settings != null ? settings.ID : -1);
			}
		}

		/// <summary>
		/// Returns the name.
		/// </summary>
		/// <returns>Name</returns>
		public virtual string GetName()
		{
			var settings = this.GetSettings();
			// Text getters return an empty string rather than null when nothing is selected, so
			// callers can display the result directly.
			return (settings != null ? settings.GetName() : "");
		}
		
		/// <summary>
		/// Returns the short name.
		/// </summary>
		/// <returns>Short name</returns>
		public virtual string GetShortName()
		{
			var settings = this.GetSettings();
			return (settings != null ? settings.GetShortName() : "");
		}
		
		/// <summary>
		/// Returns the description text.
		/// </summary>
		/// <returns>Description text</returns>
		public virtual string GetDescription()
		{
			var settings = this.GetSettings();
			return (settings != null ? settings.GetDescription() : "");
		}
		
		/// <summary>
		/// Returns the icon text code.
		/// </summary>
		/// <returns>Icon text code</returns>
		public virtual string GetIconTextCode()
		{
			var settings = this.GetSettings();
			return (settings != null ? settings.GetIconTextCode() : "");
		}
		
		/// <summary>
		/// Returns the icon texture.
		/// </summary>
		/// <returns>Icon texture</returns>		
		public virtual Texture GetIconTexture()
		{
			var settings = this.GetSettings();
			// Icons are null when nothing is selected.
			return (settings != null ? settings.GetIconTexture() : null);
		}

        public virtual Sprite GetIconSprite()
        {
            var settings = this.GetSettings();
            return (settings != null ? settings.GetIconSprite() : null);
        }

        /// <summary>
        /// Returns the the custom content text.
        /// </summary>
        /// <param name="contentKey">Content key</param>
        /// <returns>Custom content text</returns>
        public virtual string GetCustomContent(string contentKey)
		{
			var settings = this.GetSettings();
			return (settings != null ? settings.GetCustomContent(contentKey) : "");
		}

		/// <summary>
		/// Returns the type's content.
		/// <para>If nothing is selected as type, <c>null</c> is returned.</para>
		/// </summary>
		/// <returns>Type content</returns>		
		public abstract IContent GetTypeContent();

        /// <summary>
        /// Returns the portrait.
        /// </summary>
        /// <param name="portraitType">Portrait type</param>
        /// <returns>Portrait</returns>
        public abstract IPortrait GetPortrait(PortraitTypeAsset portraitType);

        /// <summary>
        /// Formats a quantity value with the settings format.
        /// </summary>
        /// <param name="quantity">Quantity</param>
        /// <returns>Formatted quantity</returns>
        public abstract string FormatQuantity(int quantity);

        /// <summary>
        /// Creates an item shortcut object.
        /// </summary>
        /// <param name="quantity">Quantity</param>
        /// <returns>Item shortcut</returns>
        public abstract IShortcut CreateShortcut(int quantity);

		/// <summary>
		/// Returns <c>true</c>, if shortcut is used.
		/// </summary>
		/// <param name="shortcut">Item shortcut</param>
		/// <returns>True, if used</returns>
		public abstract bool IsShortcut(IShortcut shortcut);

		/// <summary>
		/// Returns <c>true</c>, if amount exists in an inventory.
		/// </summary>
		/// <param name="inventory">Inventory to check</param>
		/// <param name="quantity">Amount of items</param>
		/// <returns>True, if in inventory</returns>
		public abstract bool HasInInventory(Inventory inventory, int quantity);

		/// <summary>
		/// Returns a <see cref="IShortcut"/> from the inventory.
		/// <para>If not exists, <c>null</c> is returned.</para>
		/// </summary>
		/// <param name="inventory">Inventory</param>
		/// <returns>Item shortcut or <c>null</c></returns>
		public abstract IShortcut GetFromInventory(Inventory inventory);

		/// <summary>
		/// Returns item shortcuts from the inventory.
		/// <para>List is emptied, if not quantity is available.</para>
		/// </summary>
		/// <param name="inventory">Inventory</param>
		/// <param name="quantity">Amount of items</param>
		/// <param name="list">Item list</param>
		public abstract void GetFromInventory(Inventory inventory, int quantity, ref List<IShortcut> list);

		/// <summary>
		/// Returns item shortcuts from an inventory.
		/// </summary>
		/// <param name="container">Inventory container</param>
		/// <param name="quantity">Amount of items</param>
		/// <param name="list">Item list</param>
		public abstract void GetFromInventoryContainer(InventoryContainer container, int quantity, ref List<IShortcut> list);

		/// <summary>
		/// Returns the amount of items in the inventory.
		/// </summary>
		/// <param name="inventory">Inventory</param>
		/// <returns>Amount</returns>
		public abstract int GetInventoryCount(Inventory inventory);

		public virtual void RemoveFromInventory(Inventory inventory, int quantity, bool showNotification, bool showConsole)
		{
			// The shortcut exists only to identify what to remove; the quantity is also passed
			// separately to RemoveAccess.
			var shortcut = this.CreateShortcut(quantity);
			// With no asset selected nothing is removed and no notification is shown.
			if(shortcut != null)
			{
				inventory.RemoveAccess(shortcut, quantity, showNotification, showConsole);
			}
		}
	}
}
