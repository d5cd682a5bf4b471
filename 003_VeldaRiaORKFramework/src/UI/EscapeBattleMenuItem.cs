using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Escape battle menu item.
    /// </summary>
	[EditorSettingInfo("Escape", "Uses the combatant's escape command.")]
	public class EscapeBattleMenuItem : BaseBattleMenuItem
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

		[EditorHelpAttribute("Use Action Info", "Use the 'Escape Command' content information defined in the 'Battle Texts' settings.", "")]
        /// <summary>
        /// Determines whether to use the action information for the button.
        /// </summary>
        public bool useActionInfo = false;

        #endregion
        #endregion

        #endregion

        /// <summary>
        /// Returns the <see cref="EscapeBattleMenuItem"/> as string.
        /// </summary>
        /// <returns>The string.</returns>
        public override string ToString()
		{
			return "Escape";
		}

		/// <summary>
		/// Adds the escape item.
		/// </summary>
		/// <param name="list">The <see cref="BMItem"/> list.</param>
		/// <param name="owner">The owner.</param>
		/// <param name="bm">Battle Menu.</param>
		/// <param name="parent">Parent.</param>
		public override void AddToMenu(ref List<BMItem> list, Combatant owner, BattleMenu bm, BattleMenuItem parent)
		{
			// Action info uses the placeholder escape action from the battle texts, resolved for
			// this owner. The custom branch throws if the menu layout isn't a
			// ButtonContentLayout<ORKContentLayout>.
			var content = (this.useActionInfo)
				? bm.contentLayout.GetContent(ORK.BattleTexts.DummyEscapeAction, owner)
				: ((ButtonContentLayout<ORKContentLayout>)bm.contentLayout).GetContent(this.button.GetContent());

			// Applied before the entry is created, so the added item carries it.
			this.customInput.Use(content);

			// Always adds one entry. Whether escaping is possible isn't checked here.
			list.Add(new EscapeBMItem(content, parent));
		}
	}
}
