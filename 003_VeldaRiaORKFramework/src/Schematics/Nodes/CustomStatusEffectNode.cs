/*
 * Calls a custom-key check on status effects and then always continues to 'next'. The effects come
 * either from selected data or from the chosen combatants, and the combatant set can be widened to
 * group members by scope. The key is evaluated once per execution and shared by every effect
 * checked.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Status effect custom node.
	/// </summary>
	[EditorHelp("Custom Status Effect", 
		"Reduces duration and uses status changes of status effects using custom duration/use on settings with a matching key.\n" +
		"Uses the status effects of a combatant or stored in selected data.", "")]
	[NodeInfo("Combatant/Status")]
	public class CustomStatusEffectNode : BaseSchematicNode
	{
		/// <summary>
		/// The status effects used by the node.
		/// </summary>
		[EditorConditionBool("useSelectedData", true)]
		[EditorAutoInit]
		public SelectedData<SchematicObjectSelection> selectedData;

		/// <summary>
		/// The key to check.
		/// </summary>
		[EditorHelp("Custom Key", "The key used by the status effect's duration or status changes.")]
		public StringValue<SchematicObjectSelection> key = new StringValue<SchematicObjectSelection>();

		/// <summary>
		/// Use selected data to define where the status effects are from.
		/// </summary>
		[EditorHelp("Use Selected Data", "Use status effects stored in selected data.", "")]
		[EditorSeparator]
		public bool useSelectedData = false;
		
		/// <summary>
		/// The schematic object for the combatants.
		/// </summary>
		[EditorTitleLabel("Combatant")]
		[EditorSeparator]
		[EditorElseCondition]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		/// <summary>
		/// The combatant scope.
		/// </summary>
		[EditorHelp("Combatant Scope", "Select the scope that will be used:\n" +
			"- Current: The combatant itself.\n- Battle: The members of the combatant's battle group.\n"+
			"- Group: All members of the combatant's group (in the order they joined).\n" +
			"- Non Battle: The members not in the combatant's battle group.\n" +
			"- Battle Reserve: The members in the combatant group's battle reserve (same as 'Non Battle' for non-player groups).\n" +
			"- Non Battle Reserve: The members not in the combatant's battle group or battle reserve (same as 'Non Battle' for non-player groups).\n" +
			"- Group Battle Sorted: All members of the combatant's group, but first listing battle members, followed by battle reserve and finally the rest of the members.",
			"")]
		[EditorSeparator]
		[EditorEndCondition]
		public MenuCombatantScope combatantScope = MenuCombatantScope.Current;

		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			var key = this.key.GetValue(schematic);
			if (useSelectedData)
			{
				var effects = selectedData.GetSelectedData<StatusEffect>(schematic, SelectedDataHelper.Get<StatusEffect>);
				if (effects.Count > 0)
				{
					var targets = new List<Combatant>();
					for (int n = 0; n < effects.Count; n++)
					{
						if (effects[n] != null)
						{
							var reduced = false;
							// CustomCheck reports through ref whether the effect was reduced, and
							// only then is its Target queued for a bounds check.
							effects[n].CustomCheck(key, ref reduced);
							if (reduced)
							{
								targets.Add(effects[n].Target);
							}
						}
					}
					// Bounds are checked only after every effect has been processed. The list is
					// not deduplicated, so a combatant with two reduced effects is checked twice.
					for (int n = 0; n < targets.Count; n++)
					{
						targets[n].Status.CheckStatusBounds();
					}
				}
			}
			else
			{
				var combatants = usedObject.GetCombatants(schematic);
				for (int n = 0; n < combatants.Count; n++)
				{
					if (combatants[n] != null)
					{
						// Current checks only the selected combatant; any other scope replaces it
						// with the group members returned for that scope.
						if (combatantScope == MenuCombatantScope.Current)
						{
							combatants[n].Status.Effects.CheckCustom(key);
						}
						else
						{
							// A fresh list is made for each combatant and filled through ref. A
							// member found in the groups of two selected combatants gets
							// CheckCustom once per combatant.
							var members = new List<Combatant>();
							combatants[n].Group.GetMembers(combatantScope, ref members);
							for (int i = 0; i < members.Count; i++)
							{
								members[i].Status.Effects.CheckCustom(key);
							}
						}
					}
				}
			}
			// Reached on every path, including an empty selection, so the node never branches.
			schematic.NodeFinished(next);
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			// Shows the effect source, either the selected data or the combatant selection,
			// followed by ': ' and the key.
			return (
				useSelectedData ?
				selectedData.ToString() :
				usedObject.ToString()) + ": " + key.ToString();
		}
	}
}
