using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Settings used in battle menu items for the target selection.
	/// </summary>
	public class BattleMenuTargetMenuSettings : BaseData
	{
		/// <summary>
		/// Target menu settings.
		/// </summary>
		[EditorFoldout("Target Menu", "Optionally override the 'Target Menu' settings defined in 'Battles > Target Settings'.\nUse a menu to select targets.")]
		[EditorHelp("Own Target Menu Settings", "Override the 'Target Menu' settings defined in 'Battles > Target Settings'.")]
		public bool
			ownTargetMenu = false;

		/// <summary>
		/// The target menu.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownTargetMenu", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public TargetMenuSettings
			targetMenu;

		/// <summary>
		/// Use a different UI box.
		/// </summary>
		[EditorFoldout("Target UI Box", "Optionally use a different UI box for the target menu.")]
		[EditorHelp("Own Target UI Box", "Use a different UI box for the target menu.")]
		public bool
			ownTargetBox = false;

		/// <summary>
		/// The target box.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownTargetBox", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorHelp("Target Box", "Select the UI box used to display the target menu.", "")]
		public UIBoxSelection
			targetBox;

		/// <summary>
		/// Use own combatant choice layout.
		/// </summary>
		[EditorFoldout("Combatant Choice Layout", "Optionally use a different combatant choice layout for the target menu.")]
		[EditorHelp("Own Layout", "Use a different combatant choice layout for the target menu.", "")]
		public bool
			ownCombatantChoice = false;

		/// <summary>
		/// The combatant choice.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownCombatantChoice", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public CombatantChoiceLayout combatantChoice;

		/// <summary>
		/// Creates an instance of 'BattleMenuTargetMenuSettings'.
		/// </summary>
		public BattleMenuTargetMenuSettings()
			: base()
		{
		}
	}
}
