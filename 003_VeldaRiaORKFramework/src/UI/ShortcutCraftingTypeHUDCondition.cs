/*
 * A HUD condition that tests whether the HUD user's shortcut is a crafting recipe of the selected
 * crafting type, counting sub-types when useSubTypes is set.
 */
using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Shortcut Crafting Type", "Checks if the HUD user is an crafting recipe shortcut of a specific crafting type.")]
	public class ShortcutCraftingTypeHUDCondition : Makinom.UI.BaseHUDCondition
	{
		[EditorHelp("Crafting Type", "Select the crafting type that will be checked for.")]
		public Makinom.AssetSelection<CraftingTypeAsset> craftingType
            = new Makinom.AssetSelection<CraftingTypeAsset>();
		[EditorHelp("Use Sub-Types", "The sub-types of the defined crafting type will also be checked.")]
		public bool useSubTypes = false;
		[EditorHelp("Is Valid", "The shortcut must be of the defined crafting type.\n" +
		                       "If disabled, the shortcut mustn't be of the defined crafting type.")]
		[EditorSeparator]
		public bool isValid = true;

		public ShortcutCraftingTypeHUDCondition()
			: base()
		{ }

		public override string ToString()
		{
			return "Shortcut (" + this.craftingType.ToString() + ")";
		}

		public override bool Check(Makinom.DataCall call)
		{
			if (this.craftingType.StoredAsset != null)
			{
				if (ORKComponentHelper.ToShortcut(call.User) is CraftingRecipeShortcut shortcut)
				{
					// The match must equal isValid: a recipe of the type passes with isValid true
					// and fails with isValid false.
					return (shortcut.Setting.IsType(this.craftingType.StoredAsset.Settings,
					                                this.useSubTypes)
					        == this.isValid);
				}
			}

			// Reached when no type is selected or the user isn't a recipe; the result is the
			// opposite of isValid, so such users count as not of the type.
			return !this.isValid;
		}
	}
}
