using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Grid examine battle menu item.
    /// </summary>
	[EditorSettingInfo("Grid Examine", "Allows examining the battle's grid. Only available in grid battles.")]
	public class GridExamineBattleMenuItem : BaseBattleMenuItem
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
		[EditorLanguageExport("GridExamineButton")]
		public ContentInput button;

		[EditorHelpAttribute("Use Action Info", "Use the 'Grid Examine Command' content information defined in the 'Battle Texts' settings.", "")]
        /// <summary>
        /// Determines whether to use the action information for the button.
        /// </summary>
        public bool useActionInfo = false;

        #endregion
        #endregion

        #endregion

        /// <summary>
        /// Returns the <see cref="GridExamineBattleMenuItem"/> as string.
        /// </summary>
        /// <returns>The string.</returns>
        public override string ToString()
		{
			return "Grid Examine";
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
			// Grid is null outside grid battles. The entry is then left out of the menu entirely,
			// not shown inactive. Checked each time the menu is built.
			if (ORK.Battle.Grid != null)
			{
				// Action info uses the placeholder grid examine action from the battle texts. The
				// custom branch throws unless the menu layout is a
				// ButtonContentLayout<ORKContentLayout>.
				var content = (this.useActionInfo)
					? bm.contentLayout.GetContent(ORK.BattleTexts.DummyGridExamineAction, owner)
					: ((ButtonContentLayout<ORKContentLayout>)bm.contentLayout).GetContent(this.button.GetContent());

				// Applied before the entry is created, so the added item carries it.
				this.customInput.Use(content);

				list.Add(new GridExamineBMItem(content, parent));
			}
		}
	}
}
