using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Checks whether the selected combatants know the selected action combo and branches to
	/// 'Success' or 'Failed'.
	/// </summary>
	[NodeInfo("Combatant/Action Combo")]
	[EditorHelp("Has Action Combo", "Checks if a combatant has a defined action combo." +
		"\nIf the combatant has the action combo, 'Success' will be executed, otherwise 'Failed'.", "")]
	public class HasActionComboNode : BaseSchematicCheckNode
	{
		[EditorHelp("Action Combo", "Select the action combo that will be removed.", "")]
		public AssetSelection<ActionComboAsset> combo = new AssetSelection<ActionComboAsset>();

		[EditorTitleLabel("Combatant Settings")]
		[EditorHelp("Needed", "Either all or only one of the combatants must have on the action combo.", "")]
		[EditorSeparator]
		public Needed needed = Needed.All;
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public override void Execute(Schematic schematic)
		{
			var users = usedObject.GetCombatants(schematic);
			if(this.Check(users))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		/// <summary>
		/// Null entries are skipped and count neither way. An empty list, or one holding only
		/// nulls, returns false for both All and One. With no combo selected, the result is always
		/// false.
		/// </summary>
		private bool Check(List<Combatant> list)
		{
			var having = false;
			if(this.combo.StoredAsset != null)
			{
				for(var i = 0; i < list.Count; i++)
				{
					if(list[i] != null)
					{
						if(list[i].Actions.HasActionCombo(this.combo.StoredAsset.Settings))
						{
							// One stops at the first match. All keeps looping so that a later
							// combatant without the combo can still fail the check.
							if(Needed.One == this.needed)
							{
								return true;
							}
							having = true;
						}
						else if(this.needed == Needed.All)
						{
							return false;
						}
					}
				}
			}
			// For All, reaching this point means every non-null combatant had the combo, and at
			// least one did.
			return having;
		}

		public override string GetNodeDetails()
		{
			return this.usedObject + ": " + this.combo;
		}
	}

	//##############################

	[NodeInfo("Combatant/Action Combo")]
	[EditorHelp("Reset Action Combos", "Resets all action combos of a combatant to stage 0 (first stage).", "")]
	public class ResetActionCombosNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant Settings")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		/// <summary>
		/// Resets every combo of each selected combatant and always continues on 'next', even when
		/// the list is empty.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			var users = usedObject.GetCombatants(schematic);
			for(var i = 0; i < users.Count; i++)
			{
				if(users[i] != null)
				{
					users[i].Actions.ResetActionCombos();
				}
			}
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			return this.usedObject.ToString();
		}
	}
}
