/*
 * A combatant list display that hands content filling to one of its inherited pages, passing along
 * its own user selection flag and custom input settings.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;


namespace VeldaRia.ORKFramework.UI
{
	public class CombatantListInformationDisplay : BaseCombatantInformationDisplay
	{
		[EditorHelp("Select User", "The user's input will be selected.")]
		public bool selectUser = false;
		[EditorSeparator]
        public UICustomInputSettings customInput = new UICustomInputSettings();


        public CombatantListInformationDisplay()
		{
		}


		/// <summary>
		/// pageIndex indexes the inherited page collection directly, with no range check here.
		/// </summary>
		public virtual void SetContent(IUIBox box, Combatant combatant, List<Combatant> list, int pageIndex)
		{
			this.page[pageIndex].SetContent(box, combatant, list, this.selectUser, this.customInput);
        }
    }
}
