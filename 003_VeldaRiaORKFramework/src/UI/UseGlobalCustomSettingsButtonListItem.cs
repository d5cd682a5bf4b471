using System;

using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Uses the defined global custom settings.
	/// <br />The menus screen's user is forwarded as user and target to the 'Use' function
	/// (no variables or selected data are forwarded).
	/// </summary>
	[EditorSettingInfo("Use Global Custom Settings", "Uses defined global custom settings.\nForwards the menus screen's user as user and target to the 'Use' function (no variables or selected data are forwarded).")]
	public class UseGlobalCustomSettingsButtonListItem : BaseButtonListItem
	{
		/// <summary>
		/// Select the global custom settings that will be used.
		/// </summary>
		[EditorHelp("Global Custom Settings", "Select the global custom settings that will be used.")]
		public AssetSelection<GlobalCustomSettingsAsset> customSettings = new AssetSelection<GlobalCustomSettingsAsset>();
		/// <summary>
		/// Define the info text that will be passed to the custom setting's
		/// 'Use' function.
		/// <br />This can e.g. be used to perform different tasks in the function based on
		/// the passed on value.
		/// </summary>
		[EditorHelp("Info", "Define the info text that will be passed to the custom setting's 'Use' function.\nThis can e.g. be used to perform different tasks in the function based on the passed on value.")]
		public StringValue<GameObjectSelection> info = new StringValue<GameObjectSelection>();

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			return "Global Custom Settings (" + this.customSettings.ToString() + ")";
		}
			
		/// <summary>
		/// The button list entry has been selected.
		/// </summary>
		/// <param name="origin">The origin menu screen.</param>
		public override void Selected(MenuScreen origin)
		{
			if (this.customSettings.StoredAsset != null)
			{
				// The combatant is both user and target, and the info text is resolved through the
				// combatant's call. No variables or selected data are passed.
				this.customSettings.StoredAsset.Settings.Instance
					.Use(origin.Combatant, origin.Combatant,
					 	 this.info.GetValue(origin.Combatant.Call), null, null);
			}
		}
	}
}
