/*
 * A HUD condition that tests whether the HUD user resolves to an ability shortcut whose ability
 * belongs to the selected ability type. isValid chooses between requiring a match and excluding
 * one.
 */
using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Shortcut Ability Type", "Checks if the HUD user is an ability shortcut of a specific ability type.")]
	public class ShortcutAbilityTypeHUDCondition : Makinom.UI.BaseHUDCondition
	{
		[EditorHelp("Ability Type", "Select the ability type that will be checked for.")]
		public Makinom.AssetSelection<AbilityTypeAsset> abilityType
            = new Makinom.AssetSelection<AbilityTypeAsset>();
		[EditorHelp("Use Sub-Types", "The sub-types of the defined ability type will also be checked.")]
		public bool useSubTypes = false;
		[EditorHelp("Is Valid", "The shortcut must be of the defined ability type.\n" +
		                       "If disabled, the shortcut mustn't be of the defined ability type.")]
		[EditorSeparator]
		public bool isValid = true;

		public ShortcutAbilityTypeHUDCondition()
			: base()
		{ }

		public override string ToString()
		{
			return "Shortcut (" + this.abilityType.ToString() + ")";
		}

		public override bool Check(Makinom.DataCall call)
		{
			if (this.abilityType.StoredAsset != null)
			{
				// When GetAbilityShortcut finds nothing, or when no asset is set, the method drops
				// to !isValid, so non-ability users pass only when isValid is false.
				var abilityShortcut = AbilityShortcut.GetAbilityShortcut(call.User);
				if (abilityShortcut != null)
				{
					return (abilityShortcut.Setting.IsType(this.abilityType.StoredAsset.Settings,
					                                       this.useSubTypes)
					        == this.isValid);
				}
			}

			return !this.isValid;
		}
	}
}
