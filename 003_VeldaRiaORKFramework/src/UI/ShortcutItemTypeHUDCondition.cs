using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Shortcut Item Type", "Checks if the HUD user is a shortcut of a specific item type.")]
	public class ShortcutItemTypeHUDCondition : BaseHUDCondition
	{
		/// <summary>
		/// The item type used for the check.
		/// </summary>
		[EditorHelp("Item Type", "Select the item type that will be checked for.")]
		public AssetSelection<ItemTypeAsset> itemType = new AssetSelection<ItemTypeAsset>();
		/// <summary>
		/// Check sub item types.
		/// </summary>
		[EditorHelp("Use Sub-Types", "The sub-types of the defined item type will also be checked.")]
		public bool useSubTypes = false;
		/// <summary>
		/// Select if this check is valid or invalid.
		/// </summary>
		[EditorHelp("Is Valid", "The shortcut must be of the defined item type.\n" +
		                        "If disabled, the shortcut mustn't be of the defined item type.")]
		[EditorSeparator]
		public bool isValid = true;

		/// <summary>
		/// ToString function.
		/// </summary>
		public override string ToString()
		{
			// The label includes the selected item type so several of these can be told apart in
			// the editor.
			return "Shortcut (" + this.itemType.ToString() + ")";
		}
		/// <summary>
		/// Checks the HUD condition.
		/// Called at the time required for a check on the HUD condition.
		/// Might not be called if <see cref="BaseHUDCondition.Register"/> was used to call another function.
		/// </summary>
		/// <param name="call">
		/// The call making the check.
		/// It can be changed later on to send the HUD item to be checked to the action as an item.
		/// </param>
		/// <returns>Returns if this HUD condition is valid.</returns>
		public override bool Check(DataCall call)
		{
			// With no item type selected, the result depends only on the Is Valid setting.
			if (this.itemType.StoredAsset != null)
			{
				IInventoryShortcut inventoryShortcut = call.User.ToInventoryShortcut();
				
				if (inventoryShortcut != null)
				{
					// Is Valid inverts the match, so disabling it passes only shortcuts not of the
					// type.
					return inventoryShortcut.IsItemType(this.itemType.StoredAsset.Settings, this.useSubTypes) == this.isValid;
				}
			}
			// Reached with no type or no inventory shortcut, so those count as not of the type:
			// fail when Is Valid is on, pass when it is off.
			return !this.isValid;
		}
	}
}
