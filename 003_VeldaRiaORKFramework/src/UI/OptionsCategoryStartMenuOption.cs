/*
 * Opens an options menu from the start menu, either this option's own OptionsMenu or the shared
 * one under ORK.Options. In both cases the start menu's Show is passed as the callback.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Options category start menu option.
	/// </summary>
	[EditorSettingInfo("Options (Category)", "Displays an options menu" +
		" for option categories defined in 'UI > Option Categories'.")]
	public class OptionsCategoryStartMenuOption : BaseStartMenuOption
	{
		[EditorHelp("Use Custom Menu", "Use a custom options menu." +
			"\nIf disabled, the default options menu defined in " +
			"'UI > Option Categories > General Settings' will be used.")]
		public bool useCustomMenu = false;
		
		[EditorCondition("useCustomMenu", true), EditorEndCondition, 
			EditorAutoInit]
		public OptionsMenu optionsMenu;
		
		public OptionsCategoryStartMenuOption()
		{
		}
		
		public OptionsCategoryStartMenuOption(string name) : base(name)
		{
		}
		
		public override string ToString()
		{
			return "Options Category";
		}
		
		public override void Use()
		{
			// optionsMenu is only used when useCustomMenu is set; otherwise the shared
			// ORK.Options.optionsMenu is shown instead.
			if (this.useCustomMenu)
			{
				this.optionsMenu.Show(new Notify(ORK.StartMenu.menu.Show), 
				                      Maki.Control.InputID);
			}
			else
			{
				ORK.Options.optionsMenu.Show(new Notify(ORK.StartMenu.menu.Show), 
				                             Maki.Control.InputID);
			}
		}
	}
}
