using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// End battle menu item.
    /// </summary>
	[EditorSettingInfo("End", "Ends the combatant's turn.")]
	public class EndBattleMenuItem : BaseBattleMenuItem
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
		[EditorLanguageExport("EndButton")]
		public ContentInput button;

		[EditorHelpAttribute("Use Action Info", "Use the 'None Command' content information defined in the 'Battle Texts' settings.", "")]
        /// <summary>
        /// Determines whether to use the action information for the button.
        /// </summary>
        public bool useActionInfo = false;

        #endregion
        #endregion

        #endregion

        /// <summary>
        /// Returns the <see cref="EndBattleMenuItem"/> as string.
        /// </summary>
        /// <returns>The string.</returns>
        public override string ToString()
		{
			return "End";
		}

		/// <summary>
		/// Adds the end item.
		/// </summary>
		/// <param name="list">The <see cref="BMItem"/> list.</param>
		/// <param name="owner">The owner.</param>
		/// <param name="bm">Battle Menu.</param>
		/// <param name="parent">Parent.</param>
		public override void AddToMenu(ref List<BMItem> list, Combatant owner, BattleMenu bm, BattleMenuItem parent)
		{
			// Action info uses the placeholder 'none' action from the battle texts. The custom
			// branch throws if the menu layout isn't a ButtonContentLayout<ORKContentLayout>.
			var content = (this.useActionInfo)
				? bm.contentLayout.GetContent(ORK.BattleTexts.DummyNoneAction, owner)
				: ((ButtonContentLayout<ORKContentLayout>)bm.contentLayout).GetContent(this.button.GetContent());

			// Applied before the entry is created, so the added item carries it.
			this.customInput.Use(content);

			// Always adds exactly one entry, whatever the combatant's state.
			list.Add(new EndBMItem(content, parent));
		}
	}
}
