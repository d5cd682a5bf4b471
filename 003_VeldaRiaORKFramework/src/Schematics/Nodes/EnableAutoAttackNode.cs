namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using System.Collections.Generic;
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;

	
	/// <summary>
	/// Enables or disables auto attacks of a combatant.
	/// </summary>
	[EditorHelp("Enable Auto Attack", "Enables or disables auto attacks of a combatant.", ""), NodeInfo("Battle/Combatant", "Combatant/Battle")]
	public class EnableAutoAttackNode : BaseSchematicNode
	{
		/// <summary>
		/// Select the auto attack state:<br/>
		/// - Enable: Auto attacks will be enabled.<br/>
		/// - Disable: Auto attacks will be disabled.<br/>
		/// - Toggle: Toggles the state, i.e. enabled auto attacks will be disabled, disabled auto attacks will
		/// be enabled.
		/// </summary>
		[EditorHelp("Auto Attack", "Select the auto attack state:\n" +
"- Enable: Auto attacks will be enabled.\n" +
"- Disable: Auto attacks will be disabled.\n" +
"- Toggle: Toggles the state, i.e. enabled auto attacks will be disabled, disabled auto attacks will" +
"be enabled.", "")]
		public EnableSelection autoAttack = EnableSelection.Enable;
		
		/// <summary>
		/// The combatant to enable or disable auto attacks.
		/// </summary>
		[EditorSeparator(), EditorTitleLabel("Combatant")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        #region Execute
        /// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic to execute the node with.</param>
		public override void Execute(Schematic schematic)
		{
			List<Combatant> list = this.usedObject.GetCombatants(schematic);
			
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null)
				{
					// The current state is read first so that 'Toggle' can invert each combatant's
					// own value, e.g. one enabled and one disabled combatant swap to disabled and
					// enabled.
					bool enable = list[i].Battle.EnableAutoAttack;
					// Enable and Disable ignore the value that was read; Toggle flips it.
					ValueHelper.Enable(ref enable, this.autoAttack);
					list[i].Battle.EnableAutoAttack = enable;
				}
			}
			
			schematic.NodeFinished(this.next);
		}
		#endregion
		
		#region GetNodeDetails
		/// <summary>
		/// Gets the node's details for the visual schematic editor.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			// Shows the selected Enable, Disable or Toggle option next to the object.
			return this.usedObject.ToString() + ": " + this.autoAttack;
		}
		#endregion
	}
}
