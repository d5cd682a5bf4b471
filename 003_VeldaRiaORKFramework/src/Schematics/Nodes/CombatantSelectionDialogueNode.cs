/*
 * Shows a combatant selection dialogue built from the combatants of a chosen object, or from their
 * groups, and stores the picked combatant in selected data. Execute gathers the candidates and
 * opens the dialogue with Callback as its handler, then returns without finishing the node. The
 * schematic is kept in a field so that Callback, run later by the dialogue, can apply the data
 * change and continue the flow. A pick leads to next; a cancel, an empty candidate list or a
 * missing selection asset leads to nextFail.
 */
namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using System.Collections.Generic;
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;
	using VeldaRia.ORKFramework.UI;

	/// <summary>
	/// Combatant selection dialogue node.
	/// </summary>
	[EditorHelp("Combatant Selection Dialogue", "Displays a combatant selection with a defined group of combatants.\n" +
		"The selected combatant will be stored in a selected data list.\n" +
		"If the a combatant was selected, 'Next' will be executed, otherwise 'Cancel'.")]
	[NodeInfo(new string[2] { "UI/Dialogue", "Combatant/Combatant" })]
	public class CombatantSelectionDialogueNode : BaseSchematicCheckNode
	{

		/// <summary>
		/// Schematic reference.
		/// </summary>
		private Schematic schematic;

		/// <summary>
		/// The combatant selection used.
		/// </summary>
		[EditorHelp("Combatant Selection", "Select the combatant selection that will be used.")]
		public AssetSelection<CombatantSelectionAsset> selection = new AssetSelection<CombatantSelectionAsset>();

		/// <summary>
		/// The combatants can be canceled.
		/// </summary>
		[EditorHelp("Can Cancel", "The combatant selection can be canceled.")]
		public bool canCancel = false;

		/// <summary>
		/// Which group will be used.
		/// </summary>
		[EditorHelp("Group", "Select which group will be used:\n" +
			"- Defined: The defined combatants.\n" +
			"- Battle Group: All battle group members of the defined combatants.\n" +
			"- Non Battle Group: All non-battle group members of the defined combatants.\n" +
			"- Locked Battle Group: All locked battle group members of the defined combatants.\n" +
			"- Members: All members of the defined combatants.\n" +
			"- Inactive Members: All inactive members of the defined combatants.\n" +
			"- Hidden Members: All hidden members of the defined combatants.\n" +
			"- Battle Reserve: All members in the group's battle reserve (same as 'Non Battle' for non-player groups).")]
		public CombatantSelectionDialogueType type = CombatantSelectionDialogueType.Defined;

		/// <summary>
		/// The change type of the selected data.
		/// </summary>
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.")]
		[EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> dataChange =
			new SelectedDataChange<SchematicObjectSelection>();

		/// <summary>
		/// Select the used object.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();


		/// <summary>
		/// Initializes a new instance of the <see cref="CombatantSelectionDialogueNode"/> class.
		/// </summary>
		public CombatantSelectionDialogueNode()
			: base()
		{

		}

		/// <summary>
		/// Execute the specified schematic.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// Stored for Callback, which receives only the combatant and needs the schematic to
			// finish the node.
			this.schematic = schematic;
			var list = this.usedObject.GetCombatants(schematic);
			// Without source combatants or a selection asset there is nothing to show, so the node
			// fails at once.
			if (list.Count > 0 && this.selection.StoredAsset != null)
			{
				var comblist = new List<Combatant>();
				// Null entries are skipped; every other entry contributes its candidates to
				// comblist, so with several source combatants their results are appended one after
				// another.
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null)
					{
						// Defined adds the source combatant itself, while every other type asks
						// that combatant's group to append the matching members through the ref
						// list. A type matching none of these branches adds nothing.
						if (this.type == CombatantSelectionDialogueType.Defined)
						{
							comblist.Add(list[i]);
						}
						else if (CombatantSelectionDialogueType.BattleGroup == this.type)
						{
							list[i].Group.GetBattle(ref comblist);
						}
						else if (CombatantSelectionDialogueType.NonBattleGroup == this.type)
						{
							list[i].Group.GetNonBattle(ref comblist);
						}
						else if (CombatantSelectionDialogueType.BattleReserve == this.type)
						{
							list[i].Group.GetBattleReserve(ref comblist);
						}
						else if (CombatantSelectionDialogueType.LockedBattleGroup == this.type)
						{
							list[i].Group.GetLockedBattle(ref comblist);
						}
						else if (CombatantSelectionDialogueType.Members == this.type)
						{
							list[i].Group.GetGroup(ref comblist);
						}
						else if (CombatantSelectionDialogueType.InactiveMembers == this.type)
						{
							list[i].Group.GetInactiveGroup(ref comblist);
						}
						else if (CombatantSelectionDialogueType.HiddenMembers == this.type)
						{
							list[i].Group.GetHiddenGroup(ref comblist);
						}
					}
				}

				// An empty result, for example a Hidden Members search on groups with no hidden
				// members, takes the fail exit instead of opening an empty dialogue.
				if (comblist.Count > 0)
				{
					// The node finishes later, from Callback, once the dialogue closes.
					this.selection.StoredAsset.Settings.ShowSelect(comblist, this.Callback, this.canCancel);
				}
				else
				{
					schematic.NodeFinished(this.nextFail);
				}
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		/// <summary>
		/// Callback the specified combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public void Callback(Combatant combatant)
		{
			// The schematic field is only set by Execute, so Callback does nothing unless Execute
			// ran first.
			if (this.schematic != null)
			{
				// A null combatant means the selection was canceled, so selected data stays
				// unchanged.
				if (combatant != null)
				{
					// With the Clear change type null is passed, so the list is cleared instead of
					// receiving the combatant.
					if (ListChangeType.Clear == this.dataChange.changeType)
					{
						this.dataChange.Change(null, this.schematic, true);
					}
					else
					{
						this.dataChange.Change(combatant, this.schematic, true);
					}
				}

				// Index 0 of GetNextName is this next exit and index 1 is nextFail, labelled
				// Cancel although it also covers the failures in Execute.
				this.schematic.NodeFinished(combatant != null ? this.next : this.nextFail);
			}
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			// The object selection text followed by the group type name, such as the selection's
			// text plus ": BattleGroup".
			return this.usedObject.ToString() + ": " + this.type;
		}

		/// <summary>
		/// Gets the name of the next.
		/// </summary>
		/// <returns>The next name.</returns>
		/// <param name="index">Index.</param>
		public override string GetNextName(int index)
		{
			if (index == 0)
			{
				return "Next";
			}

			if (index == 1)
			{
				return "Cancel";
			}

			// Any index above 1 has no exit and gets an empty name.
			return "";
		}
	}
}
