namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Callback used when the player (the active group's leader) changed.
	/// </summary>
	/// <param name="newPlayer">The new player combatant.</param>
	/// <param name="oldPlayer">The old player combatant.</param>
	public delegate void PlayerChanged(Combatant newPlayer, Combatant oldPlayer);
}
