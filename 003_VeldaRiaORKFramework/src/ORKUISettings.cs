using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// UI settings: default buttons of menus, the default UI of status values and effects, HUD
	/// check times, the prefab view and tooltips.
	/// </summary>
	public class ORKUISettings : BaseData
	{
		[EditorFoldout("Default Buttons", "The default buttons of menu actions.", "")]
		[EditorEndFoldout]
		public DefaultButtonSettings defaultButtons = new DefaultButtonSettings();

		[EditorFoldout("Default Status Value UI", "The default UI of status values in HUDs.", "")]
		[EditorEndFoldout]
		public UIShortcutSettings defaultStatusValueUI = new UIShortcutSettings();

		[EditorFoldout("Default Status Effect UI", "The default UI of status effects in HUDs.", "")]
		[EditorEndFoldout]
		public UIShortcutSettings defaultStatusEffectUI = new UIShortcutSettings();

		[EditorHelp("HUD Check Time (s)", "The time in seconds between checks of combatant HUDs.", "")]
		[EditorLimit(0.0f)]
		public float hudCheckTime = 0.5f;

		[EditorHelp("HUD Status Effect Time (s)", "The time in seconds each status effect is shown in combatant HUDs " +
			"that show one effect at a time.", "")]
		[EditorLimit(0.0f)]
		public float hudSETime = 1.0f;

		[EditorFoldout("Prefab View", "Showing prefabs in the UI.", "")]
		[EditorEndFoldout]
		public PrefabViewSettings prefabView = new PrefabViewSettings();

		[EditorFoldout("Tooltip", "Tooltip settings.", "")]
		[EditorEndFoldout]
		public ORKTooltipSettings tooltip = new ORKTooltipSettings();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ORKUISettings"/> class.
		/// </summary>
		public ORKUISettings()
		{

		}

		/// <summary>
		/// Checks if a combatant can give items to another combatant: inventories are individual and
		/// the combatant's group has other members.
		/// </summary>
		/// <returns><c>true</c> if giving is possible.</returns>
		/// <param name="combatant">The combatant.</param>
		public bool CanGive(Combatant combatant)
		{
			return ORK.InventorySettings.IsIndividual() &&
				combatant != null && combatant.Group != null &&
				combatant.Group.GetGroup().Count > 1;
		}
	}

	/// <summary>
	/// Tooltip settings.
	/// </summary>
	public class ORKTooltipSettings : BaseData
	{
		[EditorHelp("Preview Tooltip", "The tooltip's content is previewed (e.g. status changes of equipment).", "")]
		public bool previewTooltip = true;
	}
}
