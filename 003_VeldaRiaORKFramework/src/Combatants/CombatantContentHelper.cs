namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Gets the information a content gives about a combatant (e.g. the '&lt;info&gt;' text code of shortcuts in HUDs and questions).
	/// </summary>
	public static class CombatantContentHelper
	{
		/// <summary>
		/// Gets the information of a content for a combatant, an empty text if the content gives none.
		/// </summary>
		/// <param name="content">The content (e.g. a shortcut).</param>
		/// <param name="combatant">The combatant.</param>
		/// <returns>The information.</returns>
		public static string Get(object content, Combatant combatant)
		{
			IContentCombatantInfo info = content as IContentCombatantInfo;
			if (info != null)
			{
				string text = info.GetInfo(combatant);
				return text != null ? text : "";
			}
			return "";
		}
	}
}
