/*
 * Edits the last-target list of each selected user combatant according to the change type. Clear
 * empties the lists and never touches the target selection. Set empties them first and then adds
 * every target. Add and Remove pass every combatant from the target selection to each user's list.
 * GetNodeDetails shows the target selection only when the type is not Clear.
 */
using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes {
	/// <summary>
	/// ChangeLastTarget schematic node.
	/// </summary>
	[NodeInfo("Battle/Combatant",
			  "Combatant/Battle")]
	[EditorHelp("Change Last Target", 
				"Changes the last targets of a combatant.\n" +
				"This can influence various things, e.g. AI target selection, etc.",
				"")]
	public class ChangeLastTargetNode : BaseSchematicNode
	{
		/// <summary>
		/// The target.
		/// </summary>
		[EditorSeparator, EditorTitleLabel("Target Combatant")]
		[EditorLabel("This combatant will be used to change the last targets of the user combatant.")]
		[EditorElseCondition, EditorEndCondition, EditorAutoInit]
		public SchematicObjectSelection target;

		/// <summary>
		/// How will the targets be changed.
		/// </summary>
		[EditorHelp("Change Type", "Select how the last targets will be changed:\n" + 
					"- Add: A combatants will be added to the last targets.\n" + 
					"- Remove: The combatants will be removed from the last targets.\n" + 
					"- Clear: The last targets will be cleared (i.e. all will be removed).\n" +
					"- Set: A combatant will be set as the last target, removing previous targets.", "")]
		public ListChangeType changeType = ListChangeType.Clear;

		/// <summary>
		/// The user.
		/// </summary>
		[EditorSeparator, EditorTitleLabel("User Combatant")]
		[EditorLabel("This combatant will change it's last targets.")]
		public SchematicObjectSelection user = new SchematicObjectSelection();

		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The parent schematic.</param>
		public override void Execute(Schematic schematic)
		{
			var users = this.user.GetCombatants(schematic);
			// Clear never resolves the target selection, so for this type the target field is not
			// read at all.
			if (ListChangeType.Clear == this.changeType)
			{
				for (int i = 0; i < users.Count; ++i)
				{
					if (users[i] != null)
					{
						users[i].Battle.ClearLastTargets();
					}
				}
			}
			else
			{
				// For Set, every user's list is emptied before any target is added, so Set behaves
				// as Clear followed by Add.
				if (ListChangeType.Set == this.changeType)
				{
					for (int i = 0; i < users.Count; ++i)
					{
						if (users[i] != null)
						{
							users[i].Battle.ClearLastTargets();
						}
					}
				}
				// Targets are resolved once, and the same list is applied to every user.
				var targets = this.target.GetCombatants(schematic);
				for (int i = 0; i < users.Count; ++i)
				{
					if (users[i] != null)
					{
						// Set shares the add loop with Add because its clearing was already done
						// above. For example, with two users and three targets under Set, each
						// user's previous last targets are cleared before the three targets are
						// passed to AddToLastTargets.
						if (this.changeType == ListChangeType.Add ||
						    ListChangeType.Set == this.changeType)
						{
							for (int k = 0; k < targets.Count; ++k)
							{
								users[i].Battle.AddToLastTargets(targets[k]);
							}
						}
						else if (ListChangeType.Remove == this.changeType)
						{
							for (int k = 0; k < targets.Count; ++k)
							{
								users[i].Battle.RemoveFromLastTargets(targets[k]);
							}
						}
					}
				}
			}
			// Flow continues the same way for every change type.
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return user.ToString() + ": " 
				+ this.changeType + (ListChangeType.Clear == this.changeType ? "" : " " + this.target.ToString());
		}
	}
}
