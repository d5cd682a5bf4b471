using UnityEngine;
using System;
using VeldaRia.ORKFramework.UI;
using VeldaRia.Makinom;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Crafting type asset.
	/// </summary>
	public class CraftingTypeAsset : MakinomGenericAsset<CraftingType>
	{
		#region Properties (public)

		/// <summary>
		/// The name of the data type.
		/// </summary>
		/// <value>The name of the data.</value>
		public override string DataName
		{
			get
			{
				return "Crafting Type";
			}
		}
		#endregion
	}

	/// <summary>
	/// Crafting type.
	/// </summary>
	[TextCode(typeof(CraftingTypeAsset), "Crafting Type", "<craftingtype.",
		new string[]{"<craftingtype.name=", "<craftingtype.shortname=", "<craftingtype.description=", "<craftingtype.icon=",
			"<craftingtype.custom guid=\""},
		new string[]{"Name", "Short Name", "Description", "Icon", "Custom Content"}
	)]
	[EditorLanguageExport("CraftingType")]
	public class CraftingType : BaseSubTypeData<CraftingTypeAsset, CraftingType>
	{
		#region Fields (Public)

		/// <summary>
		/// The item type of the crafting recipes of this crafting type.
		/// </summary>
		/// <value>The type of the item.</value>
		[EditorHelp("Item Type", "Select the primary item type of this crafting type.\nThe item type is used when listing crafting recipes in shops or inventory menus.\nThis is the item type the crafting recipes will belong to.\nAdd secondary item types to list the crafting recipes under multiple item types in menus/shops or other type checks.", "")]
		[EditorFoldout("Crafting Type Settings", "Additional settings for this crafting type.", "")]
		public AssetSelection<ItemTypeAsset> itemType = new AssetSelection<ItemTypeAsset>();

		/// <summary>
		/// The secondary item type of this item type.
		/// </summary>
		/// <value>The type of the item.</value>
		[EditorHelp("Item Type", "Select the item type that'll be used as a secondary item type.\nSecondary item types are used to list crafting recipes under multiple item types in menus/shops or other type checks.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Secondary Item Type", "Adds a secondary item type.\nSecondary item types are used to list crafting recipes under multiple item types in menus/shops or other type checks.", "", "Remove", "Removes the secondary item type.", "", isCopy=true, isMove=true, foldout=true, foldoutText=new string[]{"Secondary Item Type", "Select the item type that will be used as a secondary item type.\nSecondary item types are used to list crafting recipes under multiple item types in menus/shops or other type checks.", ""})]
		public AssetSelection<ItemTypeAsset>[] secondaryItemType = new AssetSelection<ItemTypeAsset>[0];

		/// <summary>
		/// Should crafting recipe of this crafting type have a different
		/// shortcut ui than others?
		/// </summary>
		/// <value><c>true</c> if own shortcut ui; otherwise, <c>false</c>.</value>
		[EditorHelp("Own Shortcut UI", "Use a different shortcut UI setup for crafting recipe of this crafting type.")]
		[EditorFoldout("UI Settings", "Define UI related settings for crafting recipe of this crafting type.", "", new string[]{"Custom Shortcut UI", "Optionally override the default shortcut UI setup for crafting recipe of this crafting type.", ""})]
		public bool ownShortcutUI = false;

		/// <summary>
		/// The shortcut ui.
		/// Shown if 'Own Shortcut UI' is enabled.
		/// </summary>
		/// <value>The shortcut ui.</value>
		[EditorEndFoldout]
		[EditorCondition("ownShortcutUI", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public UIShortcutSettings shortcutUI;

		/// <summary>
		/// Should crafting recipes of this crafting type use a different
		/// number format as specified by the text display settings?
		/// </summary>
		/// <value><c>true</c> if use custom number format; otherwise, <c>false</c>.</value>
		[EditorHelp("Own Number Format", "This crafting type overrides the default number formats defined in the text display settings.", "")]
		[EditorFoldout("Information Overrides", "Optionally override recipe layout, notifications or console texts for this crafting type.", "", new string[]{"Number Format", "This crafting type can optionally override the default number format defined in  'UI > Text Display Settings'.", ""}, initialState=false)]
		public bool ownNumberFormat = false;

		/// <summary>
		/// The custom quantity format of this crafting type.
		/// </summary>
		/// <value>The quantity format.</value>
		[EditorFoldout("Quantity Format", "The format used to display the quantity of an crafting recipe.", "")]
		[EditorEndFoldout(2)]
		[EditorCondition("ownNumberFormat", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AdvancedNumberFormat quantityFormat;

		/// <summary>
		/// Should a crafting recipe have a different layout than others?
		/// </summary>
		/// <value><c>true</c> if own layout; otherwise, <c>false</c>.</value>
		[EditorHelp("Own Layout", "This recipe overrides the default recipe layout setting (defined in the crafting settings).", "")]
		[EditorFoldout("Recipe Layout", "A recipe can override the default recipe layout setting (found in the crafting settings).", "")]
		public bool ownLayout = false;

		/// <summary>
		/// Recipe layout.
		/// Shown if 'Own Recipe Layout' is enabled.
		/// </summary>
		/// <value>The notification settings.</value>
		[EditorSeparator]
		[EditorEndFoldout]
		[EditorCondition("ownLayout", true)]
		[EditorEndCondition]
		[EditorTitleLabel("Recipe Layout")]
		[EditorAutoInit]
		public CraftingRecipeLayout layout;

		/// <summary>
		/// Should a crafting recipe have a different custom notification
		/// settings than the default?
		/// </summary>
		/// <value><c>true</c> if own notifications; otherwise, <c>false</c>.</value>
		[EditorHelp("Own Notifications", "This crafting type overrides the default crafting notifications.", "")]
		[EditorFoldout("Notification Settings", "Crafting recipes can override the default crafting notifications.", "")]
		public bool ownNotifications = false;

		/// <summary>
		/// Notification settings.
		/// Shown if 'Own Notifications' is enabled.
		/// </summary>
		/// <value>The notification settings.</value>
		[EditorEndFoldout]
		[EditorCondition("ownNotifications", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public CraftingNotificationSettings notifications;

		/// <summary>
		/// Should a crafting recipe have a different adding text
		/// for the console than the default?
		/// </summary>
		/// <value><c>true</c> if own console learning; otherwise, <c>false</c>.</value>
		[EditorHelp("Own Adding Text", "This crafting type overrides the default console adding text.", "")]
		[EditorFoldout("Console Texts", "A crafting recipe can override the default console texts.", "")]
		public bool ownConsoleLearning = false;

		/// <summary>
		/// Console text learning.
		/// Shown if 'Own Console Learning' is enabled.
		/// </summary>
		/// <value>The console learning.</value>
		[EditorFoldout("Adding Text", "The text displayed for adding an crafting recipe.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleLearning", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextCrafting consoleLearning;

		/// <summary>
		/// Should a crafting recipe have a different removing text
		/// for the console than the default?
		/// </summary>
		/// <value><c>true</c> if own console forgetting; otherwise, <c>false</c>.</value>
		[EditorHelp("Own Removing Text", "This crafting type overrides the default console removing text.", "")]
		[EditorSeparator]
		public bool ownConsoleForgetting = false;

		/// <summary>
		/// Console text forgetting.
		/// Shown if 'Own Console Forgetting' is enabled.
		/// </summary>
		/// <value>The console forgetting.</value>
		[EditorFoldout("Removing Text", "The text displayed for removing an crafting recipe.", "")]
		[EditorEndFoldout(4)]
		[EditorCondition("ownConsoleForgetting", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextCrafting consoleForgetting;
		#endregion

		#region Properties (public)

		/// <summary>
		/// Gets the type of the item.
		/// </summary>
		/// <value>The type of the item.</value>
		public ItemType ItemType
		{
			get
			{
				// Returns null when no asset is selected, so callers must handle a crafting type
				// without a primary item type.
				return this.itemType.StoredAsset != null ? this.itemType.StoredAsset.Settings : null;
			}
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new instance of <see cref="CraftingType"/>.
		/// </summary>
		public CraftingType() : base()
		{
		}

		/// <summary>
		/// Creates a new instance of <see cref="CraftingType"/>.
		/// </summary>
		/// <param name="name">Name.</param>
		public CraftingType(string name) : base(name)
		{
		}
		#endregion

		#region Functions (public)

		/// <summary>
		/// Determines whether this instance is a type of the specifiied
		/// item type.
		/// </summary>
		/// <returns><c>true</c> if this instance is type; otherwise, <c>false</c>.</returns>
		/// <param name="type">Type to check.</param>
		/// <param name="checkParent">If set to <c>true</c> also check the parent type.</param>
		public virtual bool IsItemType(ItemType type, bool checkParent)
		{
			// The primary type is checked first; the secondary types are only searched when it is
			// missing or doesn't match.
			ItemType check = this.ItemType;
			if (check != null && check.IsType(type, checkParent) == true)
			{
				return true;
			}
			else
			{
				for (int i = 0; i < this.secondaryItemType.Length; i++)
				{
					// Secondary entries with no selected asset are skipped instead of failing the
					// check.
					if (this.secondaryItemType[i].StoredAsset != null && this.secondaryItemType[i].StoredAsset.Settings.IsType(type, checkParent) == true)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Gets the item type.
		/// </summary>
		/// <param name="addToList">Add to list.</param>
		public virtual void GetItemType(List<ItemType> addToList)
		{
			// Types already in the list are not added again, so one list can gather types from
			// many crafting types without duplicates.
			ItemType check = this.ItemType;
			if (check != null && addToList.Contains(check) == false)
			{
				addToList.Add(check);
			}
			// The secondary types are added after the primary one, keeping the primary type first
			// in the list when it was not already there.
			for (int i = 0; i < this.secondaryItemType.Length; i++)
			{
				if (this.secondaryItemType[i].StoredAsset != null && addToList.Contains(this.secondaryItemType[i].StoredAsset.Settings) == false)
				{
					addToList.Add(this.secondaryItemType[i].StoredAsset.Settings);
				}
			}
		}

		/// <summary>
		/// Determines whether this instance has sub types.
		/// </summary>
		public override bool HasSubTypes()
		{
			// This scans every registered crafting type for one whose parent is this instance, so
			// the cost grows with the number of crafting types.
			for (int i = 0; i < ORK.CraftingTypes.Count; i++)
			{
				CraftingType type = ORK.CraftingTypes.Get(i).ParentType;
				// Only direct children are found, because the check compares the parent reference
				// to this instance.
				if (type == this)
				{
					return true;
				}
			}
			return false;
		}
		#endregion
	}
}
