namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Notifies about a change of a combatant.
	/// </summary>
	public delegate void NotifyCombatant(Combatant combatant);

	/// <summary>
	/// Notifies about a change of a combatant's value of two IDs (e.g. a modifier ID and its current attribute ID).
	/// </summary>
	public delegate void NotifyCombatantInt2(Combatant combatant, int id, int id2);

	/// <summary>
	/// Notifies about a change of a combatant's value of two IDs by a float change.
	/// </summary>
	public delegate void NotifyCombatantInt2Float(Combatant combatant, int id, int id2, float change);

	/// <summary>
	/// Notifies about a change of a combatant's status value.
	/// </summary>
	public delegate void NotifyStatusValueChanged(Combatant combatant, StatusValue statusValue, int change);

	/// <summary>
	/// Notifies about an added or removed status effect of a combatant.
	/// </summary>
	public delegate void NotifyCombatantStatusEffect(Combatant combatant, StatusEffect effect);

	/// <summary>
	/// Notifies about an added or removed ability of a combatant.
	/// </summary>
	public delegate void NotifyCombatantAbilityShortcut(Combatant combatant, AbilityShortcut ability);

	/// <summary>
	/// Notifies about a changed class of a combatant.
	/// </summary>
	public delegate void NotifyCombatantClassShortcut(Combatant combatant, ClassShortcut classShortcut);

	/// <summary>
	/// Notifies about something between two factions.
	/// </summary>
	public delegate void NotifyFaction2(FactionSetting faction, FactionSetting faction2);

	/// <summary>
	/// Notifies about a change of a group.
	/// </summary>
	public delegate void NotifyGroup(Group group);
}
