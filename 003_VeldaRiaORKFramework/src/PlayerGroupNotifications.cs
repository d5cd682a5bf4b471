/*
 * Holds the two notifications shown when a combatant joins or leaves the player group. Each one is
 * a CombatantNotification that starts with a default message. That message names the combatant
 * through the <name> placeholder. The editor label above each field lists the placeholders a
 * custom message may use, for the combatant, its type, its class and its faction texts.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Notification settings for player group events.
	/// </summary>
	public class PlayerGroupNotifications : BaseData
	{
		#region variables

		/// <summary>
		/// The default join message uses only &lt;name&gt;, but any listed placeholder can be put
		/// in a custom text.
		/// </summary>
		[EditorFoldout("Join Group", "This notification will be displayed when a combatant joins the player group.")]
		[EditorEndFoldout()]
		[EditorLabel("Combatant:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<level> = level\n" +
			"Class:\n" +
			"<classname> = name, <classshortname> = short name, <classdescription> = description, <classicon> = icon, <classcustomcontent=KEY> = custom content 'KEY'\n" +
			"<classlevel> = class level\n" +
			"Faction:\n" +
			"<factiontext0> = faction text 0, <factiontext1> = faction text 1, ...")]
		public CombatantNotification joinGroup = new CombatantNotification("<name> joines the group.");


		/// <summary>
		/// Takes the same placeholder set as joinGroup; only its default message differs.
		/// </summary>
		[EditorFoldout("Leave Group", "This notification will be displayed when a combatant leaves the player group.")]
		[EditorEndFoldout()]
		[EditorLabel("Combatant:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<level> = level\n" +
			"Class:\n" +
			"<classname> = name, <classshortname> = short name, <classdescription> = description, <classicon> = icon, <classcustomcontent=KEY> = custom content 'KEY'\n" +
			"<classlevel> = class level\n" +
			"Faction:\n" +
			"<factiontext0> = faction text 0, <factiontext1> = faction text 1, ...")]
		public CombatantNotification leaveGroup = new CombatantNotification("<name> leaves the group.");
		#endregion
	}
}
