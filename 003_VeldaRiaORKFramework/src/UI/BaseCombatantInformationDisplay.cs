/*
 * Holds the page-change key settings and the content pages used to show a combatant's information,
 * and fills a UI box by handing the combatant to the page chosen by index.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	public class BaseCombatantInformationDisplay : BaseData
	{
		[EditorEndFoldout]
		[EditorFoldout("Page Change Keys", "Optionally use input keys to change between pages.")]
		public PageKeys pageKeys = new PageKeys();
		
		[EditorArray(
			"Add Page", "Adds an entry page.", "",
			"Remove", "Removes this entry page.", "", isMove = true, isCopy = true, noRemoveCount = 1,
			foldout = true, foldoutText = new string[] {
			"Entry Page", "Set the title and content of this entry page.", ""} )]
		public CombatantPage[] page = new CombatantPage[] {new CombatantPage()};
		
		/// <summary>
		/// pageIndex is used directly as an array index, so it must lie within page; this overload
		/// passes no portrait to the page.
		/// </summary>
		public virtual void SetContent(IUIBox box, Combatant combatant, int pageIndex)
		{
			this.page[pageIndex].SetContent(
				       box, combatant, null);
		}
		
		public virtual void SetContent(IUIBox box, Combatant combatant,
			UIPortrait portrait, int pageIndex)
		{
			this.page[pageIndex].SetContent(
				       box, combatant, portrait);
		}
	}
}
