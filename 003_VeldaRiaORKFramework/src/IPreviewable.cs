using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Content whose use can be previewed on a combatant's status (e.g. an item, equipment or ability),
	/// a preview selection holds it while it's selected in a menu.
	/// </summary>
	public interface IPreviewable : IContent
	{
		/// <summary>
		/// Gets the preview of the content's use on a combatant.
		/// </summary>
		/// <param name="combatant">The combatant whose status is previewed.</param>
		/// <param name="selectedPreview">The preview selection (user, targets and content).</param>
		/// <returns>The status preview, or <c>null</c> if the combatant isn't affected.</returns>
		StatusPreview GetPreview(Combatant combatant, PreviewSelection selectedPreview);
	}
}
