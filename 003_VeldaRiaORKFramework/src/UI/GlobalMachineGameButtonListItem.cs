using System;

using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Calls a global machine.
	/// </summary>
	[EditorSettingInfo("Global Machine", "Calls a global machine.")]
	public class GlobalMachineGameButtonListItem : BaseButtonListItem
	{
		/// <summary>
		/// Select the global machine that will be called.
		/// <br />Uses the user as 'Machine Object' and 'Starting Object'.
		/// </summary>
		[EditorHelp("Global Machine", "Select the global machine that will be called.\nUses the user as 'Machine Object' and 'Starting Object'.", "")]
		public AssetSelection<GlobalMachineAsset> globalMachine = new AssetSelection<GlobalMachineAsset>();

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			return "Global Machine";
		}
			
		/// <summary>
		/// The button list entry has been selected.
		/// </summary>
		/// <param name="origin">The origin menu screen.</param>
		public override void Selected(MenuScreen origin)
		{
			GlobalMachineAsset asset = this.globalMachine.StoredAsset;
			// When no machine is selected, selecting this entry does nothing.
			if (asset != null)
			{
				// The screen's combatant is passed as both the machine object and the starting
				// object.
				asset.Settings.Call(origin.Combatant, origin.Combatant, null);
			}
		}
	}
}
