/*
 * Opens the save game load menu from the start menu and shapes this option's button according to
 * whether a save file exists.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Load game start menu option.
	/// </summary>
	[EditorSettingInfo("Load Game", "Loads a new game.")]
	public class LoadGameStartMenuOption : BaseStartMenuOption
	{
		[EditorHelp("Hide Inactive", "The load button won't be displayed" +
			" if load game is not available.\nIf disabled, the button will be" +
			" inactive if not available.")]
		public bool hideInactive = false;
		[EditorHelp("Auto Select", "The load option is automatically" +
			" marked as selected if a save game exists.")]
		public bool autoSelect = true;
		
		public LoadGameStartMenuOption()
		{
		}
		
		public LoadGameStartMenuOption(string name) : base(name)
		{
		}
		
		public override string ToString()
		{
			return "Load Game";
		}
		
		public override bool AutoSelect
		{
			get
			{
				return (this.autoSelect);
			}
		}
		
		public override UIButtonInputContent GetButton()
		{
			// With a save file, the button is returned active. Without one, it is returned
			// inactive, or null when hideInactive is set; for example, hideInactive true and no
			// file gives null.
			bool exists = Maki.SaveGame.FileExists();
			if (exists || !this.hideInactive)
			{
				UIButtonInputContent button = base.GetButton();
				button.IsActive = exists;
				return (button);
			}
			return (null);
		}
		
		public override void Use()
		{
			// The start menu's Show is passed as the first callback and null as the second.
			Maki.SaveGameSettings.loadMenu.Show(new Notify(ORK.StartMenu.menu.Show), null, 
			                               Maki.Control.InputID);
		}
	}
}
