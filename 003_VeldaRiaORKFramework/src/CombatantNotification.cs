using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Combatant notification.
	/// </summary>
	public class CombatantNotification : BaseNotification
	{
		[EditorHelp("Display At Combatant", "The notification will be displayed at the position of the combatant.\n" +
			"If disabled, the UI box position is used.", "")]
		[EditorSeparator]
		[EditorCondition("show", true)]
		public bool atCombatant = false;
		[EditorHelp("Child Object", "Use a child object of the combatant to position the notification.", "")]
		[EditorCondition("atCombatant", true)]
		public ChildObjectSettings childObject = new ChildObjectSettings();
		[EditorHelp("Offset", "Offset added to the combatant's position.", "")]
		[EditorEndCondition(2)]
		public Vector2 offset = Vector2.zero;

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.CombatantNotification"/> class.
		/// </summary>
		public CombatantNotification()
		{ }
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.CombatantNotification"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public CombatantNotification(string message)
		{
			this.message = new VeldaRia.Makinom.UI.Content(message);
		}

		/// <summary>
		/// Init data based on a data object type reference.
		/// </summary>
		/// <param name="data">Source data object.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			// Carries a child name from older data into the child object settings, after the base
			// data is loaded.
			this.childObject.Upgrade(data, "childName");
		}

		/// <summary>
		/// Update a content with the specified combatant.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="content">The content.</param>
		protected virtual void UpdateContent(Combatant combatant, UIContent content)
		{
			// Class placeholders use a class prefix so they do not clash with the combatant's own
			// <name> placeholders.
			content.ReplaceContent(combatant);
			content.ReplaceContent(combatant.Class.Current, "<classname>", "<classshortname>", "<classdescription>",
				"<classicon>", "<classcustomcontent=");
			content.Replace("<level>", combatant.Status.LevelFormatted);
			content.Replace("<classlevel>", combatant.Class.LevelFormatted);

			// Combatants without a faction still get their faction placeholders replaced, using
			// the empty replacement.
			if (combatant.Faction != null)
			{
				combatant.Faction.ReplaceFactionTexts(content);
			}
			else
			{
				FactionSetting.ReplaceFactionTextsEmpty(content);
			}
		}

		/// <summary>
		/// Shows the notification.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public void Show(Combatant combatant)
		{
            // Audio plays even when show is off; nothing happens while notifications are blocked
            // or without a combatant.
            if (!Maki.UI.NotificationsBlocked && combatant != null)
            {
                this.PlayAudio();

                if (this.show && combatant != null)
                {
                    UIContent content = this.message.GetContent();
                    this.UpdateContent(combatant, content);

                    UIContent title = null;
                    if (this.useTitle)
                    {
                        title = this.title.GetContent();
                        this.UpdateContent(combatant, title);
                    }

					this.UseContentIcon(combatant, content, title);

                    // Goes to the player group notification queue; the child object and offset are
                    // only passed when displaying at the combatant.
                    ORK.GameSettings.playerGroup.queueNotifications.AddNotification(NotificationKeys.PlayerGroup,
                        this.CreateBox(content, title, this.showPortrait ? combatant.UI.GetPortrait(this.portraitType) :
						null, this.atCombatant ? this.childObject.GetChild(combatant.GameObject) :
						null, this.atCombatant ? this.offset : Vector2.zero));
                }
            }
		}
	}
}
