using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The base of a battle menu entry (a button in a combatant's battle menu).
	/// </summary>
	public abstract class BMItem
	{
		/// <summary>
		/// The content of the button.
		/// </summary>
		public UIButtonInputContent content;

		/// <summary>
		/// The battle menu item settings that added this entry.
		/// </summary>
		public BattleMenuItem settings;

		/// <summary>
		/// Creates a new battle menu entry.
		/// </summary>
		public BMItem()
		{
		}

		/// <summary>
		/// The content used to describe the entry (e.g. in a description HUD).
		/// </summary>
		public virtual IContent DescriptionContent
		{
			get { return this.content != null ? this.content.Content : null; }
		}

		/// <summary>
		/// Initializes the content for the owner (e.g. drag settings).
		/// </summary>
		/// <param name="owner">The owner of the battle menu.</param>
		public virtual void InitContent(Combatant owner)
		{
			this.content.IsActive = this.CheckUseConditions(owner);
		}

		/// <summary>
		/// Checks the use conditions of the battle menu item settings.
		/// </summary>
		/// <param name="owner">The owner of the battle menu.</param>
		/// <returns><c>true</c> if the entry can be used.</returns>
		public virtual bool CheckUseConditions(Combatant owner)
		{
			return this.settings == null || this.settings.CheckConditions(owner);
		}

		/// <summary>
		/// Updates the active state of the entry.
		/// </summary>
		/// <param name="owner">The owner of the battle menu.</param>
		/// <returns><c>true</c> if the active state changed.</returns>
		public virtual bool ActiveCheck(Combatant owner)
		{
			bool active = this.content.IsActive;
			this.content.IsActive = this.CheckUseConditions(owner);
			return active != this.content.IsActive;
		}

		/// <summary>
		/// Called when the entry is selected (highlighted): the preview is cleared.
		/// </summary>
		/// <param name="owner">The owner of the battle menu.</param>
		public virtual void Selected(Combatant owner)
		{
			ORK.Game.Previews.ForcedPreview = null;
		}

		/// <summary>
		/// Called when the entry is accepted.
		/// </summary>
		/// <param name="owner">The owner of the battle menu.</param>
		/// <returns><c>true</c> if the entry was handled.</returns>
		public abstract bool Accepted(Combatant owner);
	}
}
