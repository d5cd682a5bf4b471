/*
 * Writes the combatants currently inside combatant triggers into selected data, or clears that
 * selected data. With a Clear change type, Execute only clears. Otherwise it gathers the
 * CombatantTriggerComponents on the trigger objects or their parents. It then collects combatants
 * from every active, tag-matching trigger into one shared list, optionally limited by time in the
 * trigger. The list is handed to dataChange.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Schematic node: Select combatant trigger.
	/// </summary>
	[EditorHelp("Select Combatant Trigger", 
	            "Uses combatants that are currently within a combatant trigger as selected data.", "")]
	[NodeInfo(new string[] { "Combatant/Trigger", "Value/Selected Data" })]
	public class SelectCombatantTriggerNode : BaseSchematicNode
	{
		#region Variables
		// Its change type decides whether Execute clears or fills the selected data.
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
		[EditorEndFoldout]
		/// <summary>
		/// Selected data change settings.
		/// </summary>
		public SelectedDataChange<SchematicObjectSelection> dataChange = new SelectedDataChange<SchematicObjectSelection>();

		// Ignored by Execute when the change type is Clear, as are the fields below.
		[EditorSeparator]
		/// <summary>
		/// The object with a combatant trigger component.
		/// </summary>
		[EditorTitleLabel("Trigger Object")]
		[EditorCondition("dataChange.changeType", ListChangeType.Clear)]
		[EditorElseCondition]
		public SchematicObjectSelection triggerObject = new SchematicObjectSelection();

		// When enabled, the time check is resolved once and handed to each trigger, so triggers do
		// the filtering.
		[EditorHelp("Check Time", 
		            "Check the time the combatant is within the combatant trigger.", "")]
		[EditorSeparator]
		public bool checkTime = false;

		[EditorCondition("checkTime", true)]
		[EditorEndCondition]
		/// <summary>
		/// The check of the time.
		/// </summary>
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();

		// Only consulted when tags has entries.
		[EditorHelp("Needed", "Either all or only one tag must be added to the combatant trigger component.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Tags")]
		public Needed neededTags = Needed.All;
		
		// An empty array lets every active trigger contribute combatants.
		[EditorWidth(hideName=true)]
		[EditorSeparator]
		[EditorArray("Add Tag", "Adds a tag that will be checked.", "", "Remove", "Removes this tag.", "",
			isHorizontal = true)]
		[EditorEndCondition]
		/// <summary>
		/// Names of the tags.
		/// </summary>
		public string[] tags = new string[0];
		#endregion
		#region Methods
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">Schematic calling the node.</param>
		public override void Execute(Schematic schematic)
		{
			if(ListChangeType.Clear == dataChange.changeType)
			{
				// Clearing needs no combatants, so null is passed and no trigger is looked up.
				dataChange.Change(null, schematic, true);
			}
			else
			{
				var triggers = ComponentHelper.Get<CombatantTriggerComponent>(triggerObject.GetObjects(schematic), ComponentScope.ObjectAndParents);
				
				// If no trigger components are found, dataChange is not called and the selected
				// data stays as it was; this differs from an empty list.
				if(triggers.Count > 0)
				{
					// Shared by all triggers; each call appends to it, so the result holds
					// combatants from every qualifying trigger.
					var list = new List<Combatant>();

					if(checkTime)
					{
						// Evaluated once before the loop, so every trigger is filtered with the
						// same bounds.
						float value = check.value.GetValue(schematic);
						// A missing second value becomes 0, for check types that use only one
						// value.
						float value2 = (check.value2 != null) ? check.value2.GetValue(schematic) : 0.0f;

						for(int i = 0; i < triggers.Count; ++i)
						{
							if(triggers[i] != null &&
								triggers[i].IsActive &&
								(tags.Length == 0 || triggers[i].CheckTags(tags, neededTags)))
							{
								// The trigger applies the check type with the resolved values
								// itself; the ValueCheck object is not used per combatant.
								triggers[i].GetInTrigger(ref list, value, value2, check.type);
							}
						}
					}
					else
					{
						for(int i = 0; i < triggers.Count; ++i)
						{
							if(triggers[i] != null &&
								triggers[i].IsActive &&
								(tags.Length == 0 || triggers[i].CheckTags(tags, neededTags)))
							{
								triggers[i].GetInTrigger(ref list);
							}
						}
					}

					// Called even when no trigger qualified, in which case an empty list is
					// passed.
					dataChange.Change(list, schematic, true);
				}
			}
			
			schematic.NodeFinished(next);
		}
		
		/// <summary>
		/// Help for the editor.
		/// </summary>
		/// <returns>Details about the node.</returns>
		public override string GetNodeDetails()
		{
			// Omits the trigger object and time check from the label when the change is a clear,
			// matching what Execute uses.
			return dataChange.ToString() +
				(dataChange.IsClear ? "" : ": " + triggerObject.ToString() + 
				(checkTime ? ", " + check.ToString() : ""));
		}
		#endregion
	}
}
