using System.Collections.Generic;
using System.Text;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// How a list of combatant names is written, e.g. the target names of an action text.
	/// </summary>
	public class CombatantNameListSettings : BaseData
	{
		[EditorHelp("Separator", "The text placed between two names.", "")]
		public string separator = ", ";

		[EditorHelp("Last Separator", "The text placed between the last two names.", "")]
		public string lastSeparator = " and ";

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.CombatantNameListSettings"/> class.
		/// </summary>
		public CombatantNameListSettings()
		{

		}

		/// <summary>
		/// Gets the name of a combatant.
		/// </summary>
		/// <returns>The combatant's name, or an empty text for no combatant.</returns>
		/// <param name="combatant">The combatant.</param>
		public string GetName(Combatant combatant)
		{
			return combatant != null ? combatant.GetName() : "";
		}

		/// <summary>
		/// Gets the names of the combatants as one text, separated by the separators.
		/// </summary>
		/// <returns>The names.</returns>
		/// <param name="combatants">The combatants.</param>
		public string GetNames(List<Combatant> combatants)
		{
			StringBuilder builder = new StringBuilder();
			if (combatants != null)
			{
				for (int i = 0; i < combatants.Count; i++)
				{
					if (i > 0)
					{
						builder.Append(i == combatants.Count - 1 ? this.lastSeparator : this.separator);
					}
					builder.Append(this.GetName(combatants[i]));
				}
			}
			return builder.ToString();
		}
	}
}
