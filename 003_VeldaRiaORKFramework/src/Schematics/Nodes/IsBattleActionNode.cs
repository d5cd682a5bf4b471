/*
 * Branches a schematic on whether it was started by a battle action, and optionally on whether
 * that action matches one of the configured action checks. Execute follows the success link when
 * CheckAction passes and the failed link otherwise.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Checks if the schematic was started by a battle action.
	/// </summary>
	[EditorHelp("Is Battle Action", "Checks if the schematic was started by a battle action (e.g. from an ability or item).\nEither check for being started by any action or by a defined action.\nIf it was started by a battle action, 'Success' will be executed, otherwise 'Failed'.", ""), NodeInfo("Battle/Action", "Check/Battle")]
	public class IsBattleActionNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// The editor label states that an empty array accepts any action, and the node details
		/// show "Any Action" in that case.
		/// </summary>
		[EditorLabel("Add no action check to check for any action.\nOtherwise, the schematic's battle action must be a defined action."), EditorArray("Add Action Check", "Add an action to check for.", "", "Remove", "Remove this action check.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Action Check", "Define the action that will be checked for.", "" })]
		public ActionCheck[] check = new ActionCheck[0];



		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic that called this node.</param>
		public override void Execute(Schematic schematic)
		{
			if (this.CheckAction(schematic) == true)
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		/// <summary>
		/// Virtual, so derived nodes can replace the test; here a schematic without a battle action
		/// fails before any action check runs.
		/// </summary>
		protected virtual bool CheckAction(Schematic schematic)
		{
			BaseAction action = schematic.GetBattleAction();
			if (action != null)
			{
				return ActionCheck.Check(this.check, action);
			}
			return false;
		}
		
		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			// Joins the checks with commas, so three checks read "A, B, C"; the first one is added
			// before the loop so the text never starts with a comma.
			if (this.check.Length > 0)
			{
				string text = this.check[0].ToString();
				for (int i = 1; i < this.check.Length; i++)
				{
					text += ", " + this.check[i].ToString();
				}
				return text;
			}
			return "Any Action";
		}
	}
}
