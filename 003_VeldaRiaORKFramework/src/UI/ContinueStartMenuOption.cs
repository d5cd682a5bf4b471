/*
 * Start menu button that continues from the last save: GetButton asks the save game system whether
 * continuing is possible and then hides the button or shows it inactive, and Use hands off to
 * Maki.SaveGame.Continue.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Continue", "Continues from the last save game.")]
	public class ContinueStartMenuOption : BaseStartMenuOption
	{
		[EditorHelp("Hide Inactive", "The continue button won't be displayed if continue is not available.\n"+
			"If disabled, the button will be inactive if not available.")]
		public bool hideInactive = false;
		[EditorHelp("Auto Select", "The continue option is automatically marked as selected if the game can be continued.", "")]
		public bool autoSelect = true;
		
	#region Constructors
		public ContinueStartMenuOption()
		{
		}

		public ContinueStartMenuOption(string name) : base(name)
		{
		}
		
		public override string ToString()
		{
			return "Continue";
		}
	#endregion

	#region Implemented methods
		public override bool AutoSelect
		{
			get
			{
				return this.autoSelect;
			}
		}
		
		public override UIButtonInputContent GetButton()
		{
			bool active = Maki.SaveGame.HasContinue();
			// With hideInactive on and nothing to continue, null is returned and no button is
			// added; otherwise the button is built and marked inactive when continue is
			// unavailable.
			if (active || !this.hideInactive)
			{
				UIButtonInputContent uibic = base.GetButton();
				uibic.IsActive = active;
				return uibic;
			}
			return null;
		}

		public override void Use()
		{
			Maki.SaveGame.Continue();
		}
	#endregion
	}
}
