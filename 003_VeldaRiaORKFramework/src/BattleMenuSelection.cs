/*
 * Selects which battle menu asset is used: an optional own default menu, an optional own menu for
 * the field outside battles, and a list of per-battle-system overrides.
 */
using UnityEngine;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class BattleMenuSelection : BaseData
	{
		/// <summary>
		/// Declared before its toggle but shown only when ownDefaultMenu is true; the field menu
		/// below uses the same layout with ownFieldMenu.
		/// </summary>
		[EditorHelp("Default Battle Menu", "Select the battle menu that will be used.", "")]
		[EditorIndent]
		[EditorCondition("ownDefaultMenu", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSelection<BattleMenuAsset> defaultBattleMenu;
		[EditorHelp("Own Default Menu", "Use a custom default battle menu.")]
		public bool ownDefaultMenu = false;

		[EditorHelp("Field Battle Menu", "Select the battle menu that will be used in the field.", "")]
		[EditorIndent]
		[EditorCondition("ownFieldMenu", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSelection<BattleMenuAsset> fieldBattleMenu;
		[EditorHelp("Own Field Menu", "Use a custom battle menu in the field (i.e. not in battles).")]
		public bool ownFieldMenu = false;

		/// <summary>
		/// Starts as an empty array rather than null, so code can loop over it without a null
		/// check.
		/// </summary>
		[EditorArray("Add Battle Menu", "Adds a battle menu that will be used in a defined battle system.", "",
				"Remove", "Remove this battle menu.", "", isCopy = true, isMove = true,
				foldout = true, foldoutText = new string[] { "Battle Menu", "Define the battle system and battle menu.\nThe battle menu will be used when the selected battle system is in use.", "" })]
		public BattleSystemMenuOverride[] battleSystem = new BattleSystemMenuOverride[0];

		public BattleMenuSelection()
		{
		}
	}
}
