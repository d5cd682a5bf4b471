using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Class for the layout screen loot notification settings.
	/// </summary>
	/// \ingroup ui-loot
	public class LayoutScreenLootNotificationSettings : BaseData
	{
		/// <summary>
		/// Optionally use different settings to display currency loot.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownCurrency", true)]
		[EditorEndCondition]
		[EditorAutoInit()]
		public LayoutScreenLootDisplaySettings currency;
		
		/// <summary>
		/// Defines in which order the different notifications will be dispalyed:
		/// <br /> <c>1:</c> First
		/// <br /> <c>2:</c> Second
		/// <br /> <c>3:</c> Third
		/// </summary>
		[EditorHelp("Display Index", "Defines in which order the different notifications "
			+"will be dispalyed:\n1: First\n2: Second\n3: Third", "")]
		[EditorLimit(1, 3)]
		public int displayIndex = 1;
		
		/// <summary>
		/// Wait for this notification to close before displaying the next notification.
		/// </summary>
		[EditorHelp("Wait", "Wait for this notification to close before displaying "
			+"the next notification.", "")]
		public bool wait = false;

		/// <summary>
		/// The time in seconds showing the first loot UI box will be delayed.
		/// </summary>
		[EditorHelp("Delay (s)", "The time in seconds showing the first loot UI box will be delayed.", "")]
		[EditorSeparator]
		public float delay = 0.0f;
		/// <summary>
		/// The delay will be counted after the previous notification.<br />
		/// If disabled, the delay is counted after showing the layout screen.
		/// </summary>
		[EditorHelp("Add Delay", "The delay will be counted after the previous notification.\n"
			+ "If disabled, the delay is counted after showing the layout screen.", "")]
		[EditorIndent]
		public bool addDelay = true;
		/// <summary>
		/// The time in seconds between displaying two loot UI boxes.
		/// </summary>
		[EditorHelp("Time Between (s)", "The time in seconds between displaying "
			+"two loot UI boxes.", "")]
		public float timeBetween = 0.0f;

		/// <summary>
		/// Define the item settings.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Item Settings")]
		public LayoutScreenLootDisplaySettings loot = new LayoutScreenLootDisplaySettings();

		/// <summary>
		/// Use different settings to display currency loot.
		/// </summary>
		[EditorHelp("Own Currency Settings",
			"Use different settings to display currency loot.", "")]
		[EditorFoldout("Currency Settings",
			"Optionally use different settings to display currency loot.")]
		public bool ownCurrency = false;

		/// <summary>
		/// The background of the loot notification.
		/// </summary>
		[EditorSeparator]
		[EditorArray("Add UI Background", "Adds a UI background.", "",
			"Remove", "Removes this UI background.", "",
			isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[]{
			"UI Background", "Select the background and UI layer it'll be displayed on.", ""})]
		public UIBackgroundSettings[] background = new UIBackgroundSettings[0];


		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.LayoutScreenLootNotificationSettings"/> class.
		/// </summary>
		public LayoutScreenLootNotificationSettings()
			: base()
		{
		}
	}
}
