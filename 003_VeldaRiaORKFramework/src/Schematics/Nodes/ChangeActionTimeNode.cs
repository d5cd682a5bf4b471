/*
 * Adjusts either the action time or the maximum action time of each selected combatant from a
 * schematic. Execute reads the chosen property and combines it with the evaluated value through
 * the configured FloatOperator. It then rounds the result, stores it and hands control to the next
 * node.
 */
using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// ChangeActionTime schematic node.
	/// </summary>
	[NodeInfo("Battle/Combatant",
			  "Combatant/Battle")]
	[EditorHelp("Change Action Time",
				"Changes the action time of a combatant.", 
				"")]
	public class ChangeActionTimeNode : BaseSchematicNode
	{
		/// <summary>
		/// The user.
		/// </summary>
		[EditorTitleLabel("User Object")]
		public SchematicObjectSelection user = new SchematicObjectSelection();

		/// <summary>
		/// Whether to use the maximum.
		/// </summary>
		[EditorHelp("Use Maximum",
		            "Use the maximum action time of the combatant.", "")]
		[EditorSeparator, EditorTitleLabel("Action Time Change")]
		public bool useMax = false;

		/// <summary>
		/// The action time change.
		/// </summary>
		public FloatOperator op = new FloatOperator(new SetFloatOperator());

		/// <summary>
		/// The used value.
		/// </summary>
		[EditorHelp("Value", "Define the value that will be used.")]
		public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();
		
		/// <summary>
		/// The rounding.
		/// </summary>
		[EditorHelp("Result Rounding", "Rounds the result of the action time change.\n" +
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
			// An empty selection changes nothing but still continues the schematic.
			var users = this.user.GetCombatants(schematic);
			for (int i = 0; i < users.Count; ++i)
			{
				if (users[i] != null)
				{
					// useMax switches the target property to ActionTimeMax, and ActionTime is then
					// left as it is, so changing the maximum here does not adjust the current
					// action time.
					if (this.useMax)
					{
						var value = users[i].Battle.ActionTimeMax;
						// GetValue runs once per combatant, so a value that depends on the
						// schematic's state is read fresh for each one.
						this.op.Use(ref value, this.value.GetValue(schematic));
						// Rounding follows the operator: with an operator that adds, a maximum of
						// 10 and a value of 2.6 give 12.6, which Round stores as 13.
						users[i].Battle.ActionTimeMax = ValueHelper.GetRounded(value, this.rounding);
					}
					else
					{
						var value = users[i].Battle.ActionTime;
						this.op.Use(ref value, this.value.GetValue(schematic));
						users[i].Battle.ActionTime = ValueHelper.GetRounded(value, this.rounding);
					}
				}
			}
			// Reached regardless of how many combatants were changed.
			schematic.NodeFinished(this.next);
		}
		
		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			// The summary leaves out the maximum flag and the rounding mode.
			return this.user.ToString() + ": " + this.op.ToString() + " " + this.value.ToString();
		}
	}
}
