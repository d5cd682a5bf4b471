using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Defend battle menu item.
    /// </summary>
	[EditorSettingInfo("Defend", "Uses the combatant's defend command.")]
	public class DefendBattleMenuItem : BaseBattleMenuItem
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
		[EditorLanguageExport("DefendButton")]
		public ContentInput button;

		[EditorHelpAttribute("Use Action Info", "Use the 'Defend Command' content information defined in the 'Battle Texts' settings.", "")]
        /// <summary>
        /// Determines whether to use the action information for the button.
        /// </summary>
        public bool useActionInfo = false;

        #endregion
        #endregion

        #endregion

        /// <summary>
        /// Returns the <see cref="DefendBattleMenuItem"/> as string.
        /// </summary>
        /// <returns>The string.</returns>
        public override string ToString()
		{
			return "Defend";
		}

		/// <summary>
		/// Adds the defend item.
		/// </summary>
		/// <param name="list">The <see cref="BMItem"/> list.</param>
		/// <param name="owner">The owner.</param>
		/// <param name="bm">Battle Menu.</param>
		/// <param name="parent">Parent.</param>
		public override void AddToMenu(ref List<BMItem> list, Combatant owner, BattleMenu bm, BattleMenuItem parent)
		{
			// Action info comes from the shared placeholder defend action in the battle texts,
			// resolved for this owner. The custom branch throws if the menu layout isn't a
			// ButtonContentLayout<ORKContentLayout>.
			var content = (this.useActionInfo)
				? bm.contentLayout.GetContent(ORK.BattleTexts.DummyDefendAction, owner)
				: ((ButtonContentLayout<ORKContentLayout>)bm.contentLayout).GetContent(this.button.GetContent());

			// Applied before the entry is created, so the added item carries it.
			this.customInput.Use(content);

			// Always adds exactly one entry. No availability check happens here.
			list.Add(new DefendBMItem(content, parent));
		}
    }
}
