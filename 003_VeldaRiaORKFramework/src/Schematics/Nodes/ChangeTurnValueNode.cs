/*
 * Changes the turn value of each selected combatant by combining it with the evaluated value
 * through the configured FloatOperator and rounding the result. After all combatants are changed,
 * the settings of the active battle system are told once that turn values changed. The schematic
 * then moves on.
 */
using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// ChangeTurnValue schematic node.
	/// </summary>
	[NodeInfo("Battle/Combatant",
			  "Combatant/Battle")]
	[EditorHelp("Change Turn Value",
				"Changes the turn value of a combatant.\n" +
				"The turn value is used to generate the turn order in 'Turn Based Battles' " +
				"using 'Multi Turns'.\n" + 
				"If the used combatant is the user, use a 'No Time Consume' node to prevent " + 
				"the turn value from being reset after the action.", 
				"")]
	public class ChangeTurnValueNode : BaseSchematicNode
	{
		/// <summary>
		/// The user.
		/// </summary>
		[EditorTitleLabel("User Object")]
		public SchematicObjectSelection user = new SchematicObjectSelection();

		/// <summary>
		/// The turn value change.
		/// </summary>
		[EditorSeparator, EditorTitleLabel("Turn Value Change")]
		public FloatOperator op = new FloatOperator(new SetFloatOperator());

		/// <summary>
		/// The used value.
		/// </summary>
		[EditorHelp("Value", "Define the value that will be used.")]
		public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();

		/// <summary>
		/// The rounding type.
		/// </summary>
		[EditorHelp("Result Rounding", "Rounds the result of the turn value change.\n" + 
			"- Default: Uses the default rounding defined in 'Game > Game Settings'.\n" +
			"- None: No rounding.\n" + 
			"- Ceil: The value will be rounded up (e.g. 14.2 will become 15).\n" +
			"- Floor: The value will be rounded down (e.g. 14.8 will become 14).\n" +
			"- Round: The value will be rounded to the nearest integer (e.g. 14.2 will become 14, " + 
			"14.8 will become 15).", "")]
		public Rounding rounding = Rounding.Default;
		
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The parent schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// With no combatants nothing changes, but the update call below still runs if a battle
			// system exists.
			var users = this.user.GetCombatants(schematic);
			for (int i = 0; i < users.Count; ++i)
			{
				if (users[i] != null)
				{
					var value = users[i].Battle.TurnValue;
					// The value is evaluated again for each combatant inside the loop and applied
					// to a local copy through the ref argument.
					this.op.Use(ref value, this.value.GetValue(schematic));
					users[i].Battle.TurnValue = ValueHelper.GetRounded(value, this.rounding);
					// TurnValueDummy is set from the property after it was written, so it holds
					// the stored turn value rather than the local result.
					users[i].Battle.TurnValueDummy = users[i].Battle.TurnValue;
				}
			}
			// When ORK.Battle.System is null the call is skipped and only the combatant fields
			// change.
			if (null != ORK.Battle.System)
			{
				// Called once after the loop instead of per combatant, so all changed values are
				// in place before the settings react.
				ORK.Battle.System.settings.TurnValuesUpdated();
			}
			schematic.NodeFinished(this.next);
		}
		
		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return this.user.ToString() + ": " + this.op.ToString() + " " + this.value.ToString();
		}
	}
}
