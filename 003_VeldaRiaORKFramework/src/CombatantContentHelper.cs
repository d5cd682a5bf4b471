namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Gets the combatant related information of a content (e.g. the &lt;info&gt; text code of an item:
	/// how many a combatant holds, or an ability's level), for contents that give one.
	/// </summary>
	public static class CombatantContentHelper
	{
		/// <summary>
		/// Gets the information of a content for a combatant.
		/// </summary>
		/// <param name="content">The content.</param>
		/// <param name="combatant">The combatant.</param>
		/// <returns>The information, an empty text if the content gives none.</returns>
		public static string Get(object content, Combatant combatant)
		{
			if (content is IContentCombatantInfo)
			{
				string info = ((IContentCombatantInfo)content).GetInfo(combatant);
				return info != null ? info : "";
			}
			return "";
		}
	}
}
