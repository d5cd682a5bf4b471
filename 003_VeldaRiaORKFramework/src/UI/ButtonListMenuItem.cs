using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Button list style menu item.
	/// </summary>
	public class ButtonListMenuItem : BaseData, IFoldoutInfo, IMenuCallOnClose
	{
		/// <summary>
		/// Used menu requirement asset.
		/// </summary>
		[EditorHelp("Menu Requirement", "Select the menu requirement that must be valid.", "")]
		[EditorCondition("useRequirement", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSelection<MenuRequirementAsset> requirement;

		/// <summary>
		/// The item type.
		/// </summary>
		[EditorHelp("Type", "Select the type of this menu item:", "")]
		[EditorInfo(settingBaseType = typeof(BaseButtonListItem), settingAutoSetup = "settings")]
		public string type = typeof(MenuScreenButtonListItem).ToString();

		/// <summary>
		/// The menu item settings.
		/// </summary>
		public BaseButtonListItem settings = new MenuScreenButtonListItem();

		/// <summary>
		/// The button content that represents this item.
		/// </summary>
		[EditorFoldout("Button Content", "Define the button that will display this menu item.")]
		[EditorEndFoldout]
		public ContentInputCustom button = new ContentInputCustom();

		/// <summary>
		/// Hide the menu item if requirements are invalid.
		/// </summary>
		[EditorHelp("Hide", "The button won't be displayed if the requirement is invalid.\n"
			+ "If disabled, the button will only be deactivated.", "")]
		[EditorFoldout("Requirements", "Optionally only display this menu item when defined requirements are valid.\n"
			+ "Using status conditions or object variables will check the current user of the menu.", "")]
		public bool reqHide = false;

		/// <summary>
		/// Use the menu requirement.
		/// </summary>
		[EditorHelp("Use Menu Requirement", "A defined menu requirement must be valid to display this menu item.", "")]
		public bool useRequirement = false;

		/// <summary>
		/// Conditions that need to be valid, to use the item.
		/// </summary>
		[EditorSeparator]
		[EditorEndFoldout]
		public CombatantGeneralConditionSettings conditions = new CombatantGeneralConditionSettings();

		#region Editor

		/// <summary>
		/// Gets the information for the foldout header, in the editor.
		/// </summary>
		/// <returns>The foldout header information.</returns>
		public virtual string GetFoldoutInfo()
		{
			// The foldout header shows the settings' text, so it changes when the item type is
			// switched.
			return settings.ToString();
		}

		/// <summary>
		/// Automatically setting up the specified field.
		/// </summary>
		/// <param name="fieldName">The field's name.</param>
		public override void EditorAutoSetup(string fieldName)
		{
			if ("settings" == fieldName)
			{
				// setting type changed
				if (!settings.IsType(type))
				{
					// The old settings are read before the instance is replaced, so values shared
					// by both types carry over to the new type.
					DataObject backupData = settings.GetData();
					object instance = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BaseButtonListItem));
					if (instance is BaseButtonListItem)
					{
						settings = (BaseButtonListItem)instance;
						settings.SetData(backupData);
					}
					else
					{
						// When the type string can't be created as a BaseButtonListItem, this
						// falls back to the menu screen item and rewrites the type so field and
						// instance agree again.
						settings = new MenuScreenButtonListItem();
						settings.SetData(backupData);
						type = settings.GetType().ToString();
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Checks the requirements of the menu item.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <returns>True, if the item can be used.</returns>
		public virtual bool CheckRequirements(Combatant user)
		{
			// A missing requirement asset makes the item unusable only while useRequirement is
			// set; the combatant conditions are always checked.
			return (!this.useRequirement || (this.requirement.StoredAsset != null
				&& this.requirement.StoredAsset.Settings.Check()))
				&& this.conditions.Check(user);
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="ButtonListMenuItem"/> should use the music of the menu,
		/// if it will once again be set active.
		/// </summary>
		/// <value>For some item types, like sub menu or game over, this value is true,
		/// for all others false.</value>
		public virtual bool ResumeMusic { get { return this.settings.ResumeMusic; } }

		/// <summary>
		/// Use, the the specified item.
		/// </summary>
		/// <param name="origin">The origin of the call.</param>
		public virtual void Use(MenuScreen origin)
		{
			// The item delegates to its settings, so what happens on selection depends entirely on
			// the type chosen in the editor.
			this.settings.Selected(origin);
		}
	}
}
