using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Grid move battle menu item.
    /// </summary>
	[EditorSettingInfo("Grid Move", "Uses the combatant's move command after selecting a grid cell as target. Only available in grid battles.")]
	public class GridMoveBattleMenuItem : BaseBattleMenuItem
    {
        #region Variables

        #region Inspector
        #region Contents

		/// <summary>
		/// Only shown and used while useActionInfo is false.
		/// </summary>
		[EditorFoldout("Button Content", "Define the button that will be used.", "")]
		[EditorEndFoldout]
		/// <summary>
		/// The button.
		/// </summary>
		[EditorCondition("useActionInfo", false)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("GridMoveButton")]
		public ContentInput button;

		[EditorHelpAttribute("Use Action Info", "Use the 'Grid Move Command' content information defined in the 'Battle Texts' settings.", "")]
        /// <summary>
        /// Determines whether to use the action information for the button.
        /// </summary>
        public bool useActionInfo = false;

        #endregion
        #endregion

        #endregion

        /// <summary>
        /// Returns the <see cref="GridMoveBattleMenuItem"/> as string.
        /// </summary>
        /// <returns>The string.</returns>
        public override string ToString()
		{
			return "Grid Move";
		}

		/// <summary>
		/// Adds the item if <see cref="ORK.Battle.Grid"/> is set.
		/// </summary>
		/// <param name="list">The <see cref="BMItem"/> list.</param>
		/// <param name="owner">The owner.</param>
		/// <param name="bm">Battle Menu.</param>
		/// <param name="parent">Parent.</param>
		public override void AddToMenu(ref List<BMItem> list, Combatant owner, BattleMenu bm, BattleMenuItem parent)
		{
			// Grid is null outside grid battles. The move entry is then omitted rather than shown
			// inactive. This is re-checked every time the menu is built.
			if (ORK.Battle.Grid != null)
			{
				// Action info uses the placeholder grid move action from the battle texts. The
				// custom branch throws unless the menu layout is a
				// ButtonContentLayout<ORKContentLayout>.
				var content = (this.useActionInfo)
					? bm.contentLayout.GetContent(ORK.BattleTexts.DummyGridMoveAction, owner)
					: ((ButtonContentLayout<ORKContentLayout>)bm.contentLayout).GetContent(this.button.GetContent());

				// Applied before the entry is created, so the added item carries it.
				this.customInput.Use(content);

				list.Add(new GridMoveBMItem(content, parent));
			}
		}
	}
}
