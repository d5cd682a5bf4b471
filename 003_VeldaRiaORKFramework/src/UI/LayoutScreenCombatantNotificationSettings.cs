/*
 * Holds the editor-set options for one combatant notification on a layout screen. It adds display
 * order, waiting, delay timing, a UI layout and a list of UI backgrounds to the combatant gains
 * text it extends.
 */
using UnityEngine;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.UI;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;




namespace VeldaRia.ORKFramework.UI
{
///##############################################################################
// Layout Screen Combatant Notification
///##############################################################################

// Notification settings for each Layout Screen Combatant Settings.
public class LayoutScreenCombatantNotificationSettings : CombatantGainsText
{
	/// <summary>
	/// The editor keeps this between 1 and 3, matching the three positions named in the help text.
	/// </summary>
	[EditorHelp("Display Index", "Defines in which order the different notifications will be dispalyed:\n" +
		"1: First\n" +
		"2: Second\n" +
		"3: Third", "")]
	[EditorLimit(1.0f, 3.0f)]
	public int displayIndex = 2;

	[EditorHelp("Wait", "Wait for this notification to close before displaying the next notification.", "")]
	public bool wait = false;

	[EditorHelp("Delay (s)", "The time in seconds showing the first combatant UI box will be delayed.", "")]
	[EditorSeparator()]
	public float delay = 0.0f;

	[EditorHelp("Add Delay", "The delay will be counted after the previous notification.\n" +
		"If disabled, the delay is counted after showing the layout screen.", "")]
	[EditorIndent()]
	public bool addDelay = true;

	[EditorHelp("Time Between (s)", "The time in seconds between displaying two combatant UI boxes.", "")]
	public float timeBetween = 0.0f;

	/// <summary>
	/// Created with the instance, so a new notification has a layout selection object rather than
	/// null.
	/// </summary>
	[EditorSeparator()]
	public UILayoutSelection layout = new UILayoutSelection();

	/// <summary>
	/// Starts as an empty array, so no background is shown until one is added in the editor, where
	/// entries can also be copied and moved.
	/// </summary>
	[EditorSeparator()]
	[EditorArray("Add UI Background", "Adds a UI background.", "",
		"Remove", "Removes this UI background.", "",
		isCopy = true, isMove = true, foldout = true, foldoutText = new string[]{"UI Background", "Select the background and UI layer it'll be displayed on.", ""})]
	public UIBackgroundSettings[] background = new UIBackgroundSettings[0];
}

}
