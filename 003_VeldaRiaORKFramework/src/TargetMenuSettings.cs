using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Target menu settings: targets are selected through a menu listing the possible targets.
	/// </summary>
	public class TargetMenuSettings : BaseData
	{
		[EditorHelp("Use Target Menu", "Targets are selected through a menu listing the possible targets.", "")]
		public bool useTargetMenu = false;

		[EditorHelp("Content Layout", "The layout of the target buttons.", "")]
		[EditorCondition("useTargetMenu", true)]
		public ORKButtonContentLayout contentLayout = new ORKButtonContentLayout();

		/// <summary>
		/// The back button of the target menu.
		/// </summary>
		[EditorEndCondition]
		public AddBackButton backButton = new AddBackButton();

		/// <summary>
		/// Creates new target menu settings.
		/// </summary>
		public TargetMenuSettings()
		{
		}
	}
}
