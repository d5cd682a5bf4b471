using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes {
	/// <summary>
	/// ChangeSelectedTarget schematic node.
	/// </summary>
	[NodeInfo("Battle/Combatant",
			  "Combatant/Battle")]
	[EditorHelp("Change Selected Target",
				"Changes the group/individual target of a combatant.",
				"")]
	public class ChangeSelectedTargetNode : BaseSchematicNode
	{
		/// <summary>
		/// The used index.
		/// </summary>
		[EditorHelp("Index", "The index of the group/individual target that will be changed.\n" +
		            "No target will be changed if this exceeds the defined group/individual target settings.")]
		public FloatValue<SchematicObjectSelection> index = new FloatValue<SchematicObjectSelection>();

		/// <summary>
		/// Whether to change the group target or individual target.
		/// </summary>
		[EditorHelp("Group/Individual Target",
		            "If enabled, the combatant's group target will be changed.\n" +
		            "If disabled, the combatant's individual target will be changed.", "")]
		[EditorSeparator]
		public bool changeGroupTarget = true;

		/// <summary>
		/// Whether to use the target requirements.
		/// </summary>
		[EditorHelp("Use Requirements", "Use the target requirements of the group/individual target settings.", "")]
		public bool useRequirements = true;

		/// <summary>
		/// The user.
		/// </summary>
		[EditorSeparator, EditorTitleLabel("User Combatant")]
		[EditorLabel("This combatant who's target will be changed.")]
		public SchematicObjectSelection user = new SchematicObjectSelection();

		/// <summary>
		/// Whether to remove the target.
		/// </summary>
		[EditorHelp("Remove Target", "Removes the currently set target combatant.\n" +
		            "There'll be no target currently set on this target index.", "")]
		[EditorSeparator, EditorTitleLabel("Target Combatant")]
		[EditorLabel("The combatant used as new target.")]
		public bool remove = false;

		/// <summary>
		/// The target.
		/// </summary>
		[EditorCondition("remove", false), EditorEndCondition]
		public SchematicObjectSelection target = new SchematicObjectSelection();

		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The parent schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// The float index is cast to int, which truncates toward zero, so 1.9 becomes 1 and
			// -0.5 becomes 0.
			var index = (int)this.index.GetValue(schematic);
			var selection = this.changeGroupTarget ? ORK.TargetSettings.groupTargetSelection
						                          : ORK.TargetSettings.individualTargetSelection;
			// An index outside the configured group or individual selections changes nothing, but
			// the node still continues.
			if (index >= 0 && index < selection.Length)
			{
				var users = this.user.GetCombatants(schematic);
				// The target selection is read even when remove is set, but it is not used then.
				var newTargets = this.target.GetCombatants(schematic);
				for (int i = 0; i < users.Count; ++i)
				{
					if (users[i] != null)
					{
						if (this.remove)
						{
							if (this.changeGroupTarget)
							{
								users[i].Group.SelectedTargets[index] = null;
							}
							else
							{
								users[i].SelectedTargets[index] = null;
							}
							continue;
						}
						// Only the first valid target is used per user: the first non-null
						// combatant that passes the requirements, when those are enabled.
						for (int k = 0; k < newTargets.Count; ++k)
						{
							if (newTargets[k] != null &&
								(!this.useRequirements ||
							 	selection[index].CheckTargetConditions(newTargets[k])))
							{
								if (this.changeGroupTarget)
								{
									// The group target is stored on the user's group, so every
									// member of that group shares it.
									users[i].Group.SelectedTargets[index] = newTargets[k];
								}
								else
								{
									users[i].SelectedTargets[index] = newTargets[k];
								}
								// Stop once a target is set, so later candidates cannot overwrite
								// it.
								break;
							}
						}
					}
				}
			}
			schematic.NodeFinished(this.next);
		}
		
		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return this.user.ToString() + " " + this.index.ToString() + 
				(this.remove ? ": Remove" : ": " + this.target.ToString());
		}
	}
}
