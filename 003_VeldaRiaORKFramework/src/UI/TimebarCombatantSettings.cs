using UnityEngine;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// The timebar combatant script is used to display combatants on the timebar.
	/// </summary>
	[EditorHelp("Timebar Combatant Settings", "The timebar combatant settings define how combatants are displayed on the timebar.", "")]
	public class TimebarCombatantSettings : BaseData
	{
		/// <summary>
		/// Displays the combatants on the timebar.
		/// </summary>
		[EditorHelp("Enabled", "Shows the combatants on the timebar.", "")]
		public bool enabled = true;
		
		/// <summary>
		/// A <see cref="CombatantHUDSetting">combatant HUD</see> that will be used to display the combatant on the timebar.
		/// </summary>
		[EditorHelp("HUD", "Select the HUD that will be used to display the combatant on the timebar.\nOnly 'Combatant' type HUDs are allowed. Using any other HUD or a 'Combatant' type HUD without status elements results in an empty box.", "")]
		[EditorAssetSelectionCondition("type", "VeldaRia.ORKFramework.UI.CombatantHUDSetting", true)]
		[EditorCondition("enabled", true)]
		public AssetSelection<HUDAsset> hud = new AssetSelection<HUDAsset>();
		
		/// <summary>
		/// The offset added to the position of the combatant on the timebar.
		/// </summary>
		[EditorHelp("Offset", "The offset added to the position of the combatant on the timebar.", "")]
		[EditorEndCondition()]
		public Vector2 offset = Vector2.zero;
	}
}
