using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Defines the use of an item.
	/// <para>How this is used by a system is defined the settings of the system.</para>
	/// </summary>
	public class ItemSelection : BaseData, IContent, ITypeContent, IPortraitContent, IFoldoutInfo
	{
		/// <summary>
		/// Selected type.
		/// </summary>
		[EditorHelp("Type", "Select the type of item that will be used:", "")]
		[EditorInfo(settingBaseType=typeof(BaseItemSelection), settingAutoSetup="settings")]
		public string type = typeof(ItemItemSelection).ToString();
		/// <summary>
		/// The settings, partly defined by the type.
		/// </summary>
		public BaseItemSelection settings = new ItemItemSelection();
		
		/// <summary>
		/// Initializes a new <see cref="ItemSelection" /> object.
		/// </summary>
		public ItemSelection()
		{
		}
		
		/// <summary>
		/// Initializes a new <see cref="ItemSelection" /> object.
		/// </summary>
		/// <param name="type">Type</param>
		public ItemSelection(BaseItemSelection type)
		{
			// The type string is derived from the instance, so the editor's type field always
			// matches the settings object passed in.
			this.settings = type;
			// Stored as the full type name, which is the form EditorAutoSetup hands to
			// ReflectionTypeHandler when the type is changed.
			this.type = settings.GetType().ToString();
		}
	
		// BaseData
		/// \cond hide_monobehavior_messages
		public override void EditorAutoSetup(string fieldName)
		{
			// Only the "settings" field is rebuilt here; the editor calls this after the type
			// selection changes.
			if("settings" == fieldName)
			{
				// Leaves the settings untouched when they already match the selected type, so
				// values are not reset on every call.
				if(false == this.settings.IsType(this.type))
				{
					// The old values are captured before replacement so that fields shared between
					// selection types carry over to the new instance.
					var data = this.settings.GetData();
					// Creates the selection from the stored type name; the result may not be a
					// BaseItemSelection if the name cannot be resolved.
					object instance = ReflectionTypeHandler.Instance.CreateInstance(this.type, typeof(BaseItemSelection));
					if(instance is BaseItemSelection)
					{
						this.settings = (BaseItemSelection)instance;
						this.settings.SetData(data);
					}
					else
					{
						// Falls back to a regular item selection and rewrites the type string, so
						// type and settings stay consistent.
						this.settings = new ItemItemSelection();
						this.settings.SetData(data);
						this.type = this.settings.GetType().ToString();
					}
				}
			}
		}
		/// \endcond
		
		/// \cond hide_monobehavior_messages
		public override string ToString()
		{
			// Foldout info and ToString both show the selected asset, not the selection type.
			return this.settings.ToString();
		}
		/// \endcond
		
		// IFoldoutInfo
		/// \cond hide_monobehavior_messages
		public virtual string GetFoldoutInfo()
		{
			return this.ToString();
		}
		/// \endcond

		/// <summary>
		/// ID.
		/// </summary>
		public virtual int ID
		{
			get
			{
				// Gives -1 when no asset is selected, because the base implementation returns -1
				// for null settings.
				return this.settings.ID;
			}
		}

		/// <summary>
		/// Returns the name.
		/// </summary>
		/// <returns>Name</returns>
		public virtual string GetName()
		{
			return this.settings.GetName();
		}
		
		/// <summary>
		/// Returns the short name.
		/// </summary>
		/// <returns>Short name</returns>
		public virtual string GetShortName()
		{
			return this.settings.GetShortName();
		}
		
		/// <summary>
		/// Returns the description text.
		/// </summary>
		/// <returns>Description text</returns>
		public virtual string GetDescription()
		{
			return this.settings.GetDescription();
		}
		
		/// <summary>
		/// Returns the icon text code.
		/// </summary>
		/// <returns>Icon text code</returns>
		public virtual string GetIconTextCode()
		{
			return this.settings.GetIconTextCode();
		}
		
		/// <summary>
		/// Returns the icon texture.
		/// </summary>
		/// <returns>Icon texture</returns>
		public virtual Texture GetIconTexture()
		{
			return this.settings.GetIconTexture();
        }

        public virtual Sprite GetIconSprite()
        {
            return this.settings.GetIconSprite();
        }

		/// <summary>
		/// Returns the the custom content text.
		/// </summary>
		/// <param name="contentKey">Content key</param>
		/// <returns>Custom content text</returns>
		public virtual string GetCustomContent(string contentKey)
		{
			return this.settings.GetCustomContent(contentKey);
		}

		/// <summary>
		/// Returns the type's content.
		/// <para>If nothing is selected as type, <c>null</c> is returned.</para>
		/// </summary>
		/// <returns>Type content</returns>
		public virtual IContent GetTypeContent()
		{
			// Null when no asset is selected.
			return this.settings.GetTypeContent();
		}

		/// <summary>
		/// Returns the portrait.
		/// </summary>
		/// <param name="portraitType">Portrait type</param>
		/// <returns>Portrait</returns>
		public virtual IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			return this.settings.GetPortrait(portraitType);
		}

		/// <summary>
		/// Formats a quantity value with the settings format.
		/// </summary>
		/// <param name="quantity">Quantity</param>
		/// <returns>Formatted quantity</returns>
		public virtual string FormatQuantity(int quantity)
		{
			// Even with no asset selected, each selection type falls back to its own global
			// quantity format.
			return this.settings.FormatQuantity(quantity);
		}

		/// <summary>
		/// Creates an item shortcut object.
		/// </summary>
		/// <param name="quantity">Quantity</param>
		/// <returns>Item shortcut</returns>
		public virtual IShortcut CreateShortcut(int quantity)
		{
			// Null when no asset is selected; callers must check before using the shortcut.
			return this.settings.CreateShortcut(quantity);
		}

		/// <summary>
		/// Returns <c>true</c>, if shortcut is used.
		/// </summary>
		/// <param name="shortcut">Item shortcut</param>
		/// <returns>True, if used</returns>
		public virtual bool IsShortcut(IShortcut shortcut)
		{
			return this.settings.IsShortcut(shortcut);
		}

		/// <summary>
		/// Returns <c>true</c>, if amount exists in an inventory.
		/// </summary>
		/// <param name="inventory">Inventory to check</param>
		/// <param name="quantity">Amount of items</param>
		/// <returns>True, if in inventory</returns>
		public virtual bool HasInInventory(Inventory inventory, int quantity)
		{
			return this.settings.HasInInventory(inventory, quantity);
		}

		/// <summary>
		/// Returns a <see cref="IShortcut"/> from the inventory.
		/// <para>If not exists, <c>null</c> is returned.</para>
		/// </summary>
		/// <param name="inventory">Inventory</param>
		/// <returns>Item shortcut or <c>null</c></returns>
		public virtual IShortcut GetFromInventory(Inventory inventory)
		{
			return this.settings.GetFromInventory(inventory);
        }

		/// <summary>
		/// Returns item shortcuts from the inventory.
		/// <para>List is emptied, if not quantity is available.</para>
		/// </summary>
		/// <param name="inventory">Inventory</param>
		/// <param name="quantity">Amount of items</param>
		/// <param name="list">Item list</param>
		public virtual void GetFromInventory(Inventory inventory, int quantity, ref List<IShortcut> list)
		{
			// The list is passed by ref and filled by the inventory, not by this class.
			this.settings.GetFromInventory(inventory, quantity, ref list);
		}

		/// <summary>
		/// Returns item shortcuts from an inventory.
		/// </summary>
		/// <param name="container">Inventory container</param>
		/// <param name="quantity">Amount of items</param>
		/// <param name="list">Item list</param>
		public virtual void GetFromInventoryContainer(InventoryContainer container, int quantity, ref List<IShortcut> list)
		{
			this.settings.GetFromInventoryContainer(container, quantity, ref list);
		}

		/// <summary>
		/// Returns the amount of items in the inventory.
		/// </summary>
		/// <param name="inventory">Inventory</param>
		/// <returns>Amount of items</returns>
		public virtual int GetInventoryCount(Inventory inventory)
		{
			return this.settings.GetInventoryCount(inventory);
		}

		/// <summary>
		/// Does nothing when no asset is selected, because no shortcut can be created.
		/// </summary>
		public virtual void RemoveFromInventory(Inventory inventory, int quantity, bool showNotification, bool showConsole)
		{
			this.settings.RemoveFromInventory(inventory, quantity, showNotification, showConsole);
		}
	}
}
