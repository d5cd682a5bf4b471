namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// The state a HUD shortcut slot shows: blank (not set up yet), empty, useable, active or inactive.
	/// </summary>
	public enum ShortcutHUDSlotState
	{
		Blank,
		Empty,
		Useable,
		Active,
		Inactive
	}

	/// <summary>
	/// The state a HUD equipment slot shows: none (not set up yet), empty, equipped or unavailable.
	/// </summary>
	public enum EquipmentHUDSlotState
	{
		None,
		Empty,
		Equipped,
		Unavailable
	}
}
