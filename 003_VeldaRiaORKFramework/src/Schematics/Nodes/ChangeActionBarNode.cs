/*
 * Adjusts the action bar, or the used action bar, of each combatant picked by the user selection
 * as one step of a schematic. Execute reads the chosen bar and lets the configured FloatOperator
 * combine it with the evaluated value. It then rounds the result by the chosen rounding mode and
 * writes it back. GetNodeDetails builds the short summary text from the same selection, operator
 * and value.
 */
using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// ChangeActionBar schematic node.
	/// </summary>
	[NodeInfo("Battle/Combatant",
			  "Combatant/Battle")]
	[EditorHelp("Change Action Bar",
				"Changes the action bar of a combatant.\n" +
				"In 'Turn Based Battles' and 'Phase Battles', this will change the actions per " +
				"turn of the combatant.\n" +
				"In 'Active Time Battles', this will change the timebar of the combatant.", 
				"")]
	public class ChangeActionBarNode : BaseSchematicNode
	{
		/// <summary>
		/// The user.
		/// </summary>
		[EditorTitleLabel("User Object")]
		public SchematicObjectSelection user = new SchematicObjectSelection();

		/// <summary>
		/// Whether to use the used action bar.
		/// </summary>
		[EditorHelp("Used Action Bar", 
		            "Change the 'Used Action Bar' instead of the 'Action Bar'.\n" +
		            "The 'Used Action Bar' defines how much of the action bar is already used by actions.\n" +
		            "In 'Turn Based Battles' and 'Phase Battles', the used action bar will be increased by " +
		            "the actions the combatant selected.\n" +
		            "In 'Active Time Battles', the used action bar defines how much of the timebar has already been used.\n" +
		            "E.g. use this to reset the used action bar to 0, to allow using actions from the start.", "")]
		public bool usedActionBar = false;
		
		/// <summary>
		/// The action bar change.
		/// </summary>
		[EditorSeparator, EditorTitleLabel("Action Bar Change")]
		public FloatOperator op = new FloatOperator(new SetFloatOperator());

		/// <summary>
		/// The used value.
		/// </summary>
		[EditorHelp("Value", "Define the value that will be used.")]
		public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();
		
		/// <summary>
		/// The rounding.
		/// </summary>
		[EditorHelp("Result Rounding", "Rounds the result of the action bar change.\n" + 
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
			// The selection may resolve to no combatants; the loop then does nothing and the
			// schematic still moves on to the next node.
			var users = this.user.GetCombatants(schematic);
			for (int i = 0; i < users.Count; ++i)
			{
				// Null entries in the returned list are skipped rather than treated as an error.
				if (users[i] != null)
				{
					// The flag picks which of the two bar properties is read and written; both
					// branches follow the same read, operate, round and write sequence.
					if (this.usedActionBar)
					{
						var value = users[i].Battle.UsedActionBar;
						// The value is evaluated again for each combatant instead of once before
						// the loop, and the operator changes the local copy through the ref
						// argument. For example, with an operator that adds, a bar of 3 and a
						// value of 1.5 give 4.5.
						this.op.Use(ref value, this.value.GetValue(schematic));
						// Rounding is applied only to the combined result, so with Ceil the 4.5
						// from the example becomes 5 before it is stored.
						users[i].Battle.UsedActionBar = ValueHelper.GetRounded(value, this.rounding);
					}
					else
					{
						var value = users[i].Battle.ActionBar;
						this.op.Use(ref value, this.value.GetValue(schematic));
						users[i].Battle.ActionBar = ValueHelper.GetRounded(value, this.rounding);
					}
				}
			}
			// Called after every combatant has been changed, so the next node sees the updated
			// bars.
			schematic.NodeFinished(this.next);
		}
		
		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			// The summary shows selection, operator and value only; the used-bar flag and the
			// rounding mode are not part of it.
			return this.user.ToString() + ": " + this.op.ToString() + " " + this.value.ToString();
		}
	}
}
