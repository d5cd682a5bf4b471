/*
 * Defines one button in a menu screen's manager part. The button's behaviour is a settings object
 * chosen by type name, and a menu requirement can optionally gate it. When selected, the item
 * clears overrides on every part of the screen. It can then narrow parts that list item or ability
 * types to a chosen set of type IDs before handing the selection on to its settings. CreateButton
 * builds the button through the settings and marks it active or inactive from the requirement.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;


namespace VeldaRia.ORKFramework.UI
{
	public class ManagerMenuItem : BaseData, IFoldoutInfo
	{
        /// <summary>
        /// Only read by Selected when changeItemTypes is set; entries without a stored asset are
        /// skipped there.
        /// </summary>
        [EditorHelp("Item Type", "Select the item type that will be available.")]
		[EditorArray(
            "Add Item Type", "Adds an item type that will be available.",
            "Remove", "Removes this item type.",
            isCopy = true, isMove = true, noRemoveCount = 1,
            foldout = true,
            foldoutText = new string[] {
                "Item Type",
                "Select the item type that will be used.",
                ""
            })]
        [EditorCondition("changeItemTypes", true)]
        [EditorEndCondition]
		[EditorAutoInit(1)]
        public AssetSelection<ItemTypeAsset>[] itemType;
        /// <summary>
        /// Only read by Selected when changeAbilityTypes is set and item types are not.
        /// </summary>
        [EditorHelp("Ability Type", "Select the ability type that will be available.")]
		[EditorArray(
            "Add Ability Type", "Adds an ability type that will be available.",
            "Remove", "Removes this ability type.",
            isCopy = true, isMove = true, noRemoveCount = 1,
            foldout = true,
            foldoutText = new string[] {
                "Ability Type",
                "Select the ability type that will be used.",
                ""
            })]
        [EditorCondition("changeAbilityTypes", true)]
        [EditorEndCondition]
		[EditorAutoInit(1)]
        public AssetSelection<AbilityTypeAsset>[] abilityType;
        [EditorHelp("Menu Requirement", "Select the menu requirement that must be valid.")]
        [EditorCondition("useRequirement", true)]
		[EditorAutoInit]
        public AssetSelection<MenuRequirementAsset> requirement;
        [EditorHelp("Button Type", "Select the type of the button:")]
		[EditorInfo(settingBaseType = typeof(BaseManagerMenuItem),
            settingAutoSetup = "settings")]
		public string type = typeof(DefaultActionManagerMenuItem).ToString();
		[EditorHelp("Change Item Types", "Change the available item types of other menu parts in this menu screen.\n" +
			"Same as 'Item Types' type.")]
		[EditorSeparator]
		public bool changeItemTypes = false;
		[EditorHelp("Change Ability Types", "Change the available ability types of other menu parts in this menu screen.\n" +
			"Same as 'Ability Types' type.")]
		[EditorSeparator]
		public bool changeAbilityTypes = false;
		[EditorHelp("Use Menu Requirement", "A defined menu requirement must be valid to display this manager item.")]
        [EditorSeparator]
        public bool useRequirement = false;
        [EditorHelp("Hide", "The button won't be displayed if the requirement is invalid.\n" +
            "If disabled, the button will only be deactivated.")]
        [EditorEndCondition]
        public bool requirementHide = false;
        public BaseManagerMenuItem settings = new DefaultActionManagerMenuItem();


		public ManagerMenuItem()
		{
		}


		public virtual string GetFoldoutInfo()
		{
			return this.settings.ToString();
		}

        /// <summary>
        /// Reacts only to the settings field. When settings is not of the type named in type, a new
        /// instance is created by reflection and the old data is copied into it. If the name cannot
        /// be resolved to a BaseManagerMenuItem, the default action item is used instead and type
        /// is rewritten to match it.
        /// </summary>
        public override void EditorAutoSetup(string fieldName)
        {
			if ("settings" == fieldName)
			{
				if (!this.settings.IsType(this.type))
				{
					DataObject oldData = this.settings.GetData();
					object type = ReflectionTypeHandler.Instance.CreateInstance(this.type, typeof(BaseManagerMenuItem));
					if (type is BaseManagerMenuItem)
					{
						this.settings = (BaseManagerMenuItem)type;
						this.settings.SetData(oldData);
					}
					else
					{
						this.settings = new DefaultActionManagerMenuItem();
						this.settings.SetData(oldData);
						this.type = this.settings.GetType().ToString();
					}
				}
			}
		}


        /// <summary>
        /// The settings build the content, and the requirement only toggles IsActive. With
        /// useRequirement off the button is always active; with it on, a missing requirement asset
        /// counts as failing.
        /// </summary>
        public virtual UIButtonInputContent CreateButton(Parts.BaseMenuPart origin, ORKButtonContentLayout assignedLayout)
        {
            UIButtonInputContent content = this.settings.CreateButton(origin, assignedLayout);
            content.IsActive = (!this.useRequirement ||
                (null != this.requirement.StoredAsset && this.requirement.StoredAsset.Settings.Check())
            );
            return content;
        }


		/// <summary>
		/// Clears the overrides of every part on the origin's screen and passes refresh through to
		/// each of them.
		/// </summary>
		public static void Clear(Parts.BaseMenuPart origin, bool refresh)
		{
			for (int i = 0; i < origin.Screen.part.Length; ++i)
			{
				origin.Screen.part[i].ClearOverrides(refresh);
			}
		}

		/// <summary>
		/// Overrides are always cleared first, so a type filter from an earlier selection does not
		/// remain. Item types take precedence: if both change flags are set, only item types are
		/// applied. For example, three item type entries with one empty asset give a two-ID list,
		/// which is passed to each part whose IsType matches ItemTypeAsset. The settings' own
		/// Selected runs last, after the overrides are in place.
		/// </summary>
		public virtual void Selected(Parts.BaseMenuPart origin, bool isAccepted)
		{
			ManagerMenuItem.Clear(origin, true);
			if (this.changeItemTypes)
			{
				List<int> list = new List<int>();
				for (int i = 0; i < this.itemType.Length; ++i)
				{
                    if (null != this.itemType[i].StoredAsset)
                    {
					    list.Add(this.itemType[i].StoredAsset.Settings.ID);
                    }
				}
				for (int i = 0; i < origin.Screen.part.Length; ++i)
				{
					if (origin.Screen.part[i].IsType(typeof(ItemTypeAsset)))
					{
						origin.Screen.part[i].SetOverrideType(origin, list, isAccepted);
					}
				}
			}
			else if (this.changeAbilityTypes)
			{
				List<int> list = new List<int>();
				for (int i = 0; i < this.abilityType.Length; ++i)
				{
                    if (null != this.abilityType[i].StoredAsset)
                    {
					    list.Add(this.abilityType[i].StoredAsset.Settings.ID);
                    }
				}
				for (int i = 0; i < origin.Screen.part.Length; ++i)
				{
					if (origin.Screen.part[i].IsType(typeof(AbilityTypeAsset)))
					{
						origin.Screen.part[i].SetOverrideType(origin, list, isAccepted);
					}
				}
			}
			this.settings.Selected(origin, isAccepted);
		}
	}
}
