using System.Linq;

using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Custom type for a <see cref="ButtonListMenuPart.ButtonListItem">button list item</see>.
	/// </summary>
	public abstract class BaseButtonListItem : BaseTypeData
	{
		/// <summary>
		/// Checks if this entry will call a single menu screen.
		/// <br />A menu screen is considered to be a single screen, if it is
		/// defined as one or the screen to call from.
		/// </summary>
		/// <param name="origin">The origin menu screen.</param>
		public virtual bool IsCallSingleScreen(MenuScreen origin)
		{
			// By default an entry does not count as calling a single screen; only entries that
			// open a screen override this.
			return false;
		}
		
		/// <summary>
		/// The button list entry has been selected.
		/// </summary>
		/// <param name="origin">The origin menu screen.</param>
		public virtual void Selected(MenuScreen origin)
		{
		}

		/// <summary>
		/// Gets a value indicating whether the list item calls/starts a combatant selection.
		/// </summary>
		public virtual bool IsCombatantSelection
		{
			get
			{
				// No combatant selection by default, so CallCombatantSelection is not expected to
				// run for base entries.
				return false;
			}
		}
		/// <summary>
		/// Call/Start the combatant selection.
		/// </summary>
		/// <param name="parent">The parent menu part.</param>
		public virtual void CallCombatantSelection(BaseMenuPart parent)
		{
		}

		/// <summary>
		/// Gets a value indicating whether the list entry resumes playing the menu screen's music.
		/// </summary>
		public virtual bool ResumeMusic
		{
			get
			{
				// The base entry resumes the screen's music; entries that open a screen with its
				// own music return false instead.
				return true;
			}
		}
	}
}
