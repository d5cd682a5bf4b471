/*
 * A schematic node that stores a range in a float variable. It reads the affect range of the first
 * ability, item or action found in selected data, evaluated for a user combatant and a target
 * combatant. Execute calls GetRange and replaces negative results with positive infinity. It then
 * applies the value with the configured operator to each resolved variable handler. Finally, it
 * returns the handler list to the pool before finishing.
 */
using System;
using System.Collections.Generic;
using VeldaRia.ORKFramework.Components;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[NodeInfo(new string[]{"Battle/Action", "Value/Variable"})]
	[EditorHelp ("Store Affect Range", "Stores the affect range of an ability, item or action stored in selected data into a float variable.", "")]
	public class StoreAffectRangeNode: BaseSchematicNode
	{
		[EditorFoldout("Selected Data Settings", "Define the selected data that contains the ability, item or action.")]
		[EditorEndFoldout]
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();
		
		[EditorFoldout("Variable Settings", "Define the float variable that will be changed.")]
		public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();
		
		[EditorEndFoldout]
		public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());
		
		[EditorFoldout("User (Combatant)", "The user that'll be used to determine the affect range.")]
		[EditorEndFoldout]
		public SchematicObjectSelection userObject = new SchematicObjectSelection();
		
		[EditorFoldout("Target (Combatant)", "The target that'll be used to determine the affect range.")]
		[EditorEndFoldout]
		public SchematicObjectSelection targetObject = new SchematicObjectSelection();
		
		public StoreAffectRangeNode()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			// GetRange already returns positive infinity when no shortcut or action is found or no
			// conditional range applies.
			float range = this.GetRange (schematic);

			// A negative range is stored as positive infinity; -1 becomes infinity before any
			// handler sees it.
			if (range < 0.0f)
			{
				range = float.PositiveInfinity;
			}

			// The key is resolved once and reused for every handler.
			string key = this.variable.key.GetValue (schematic);
			List<VariableHandler> handlers = this.variable.GetHandlers(schematic);
			for (int i = 0; i < handlers.Count; ++i)
			{
				this.variable.ChangeFloat (schematic, handlers[i], key, range, this.floatOperator);
			}
			
			// The handler list goes back to Maki.Pooling after this point, so it must not be kept
			// or read afterwards.
			Maki.Pooling.VariableHandlerLists.Add(handlers);

			schematic.NodeFinished(this.next);
		}

		// Checks for an ability shortcut first, then an item shortcut, then a battle action. The
		// first type found decides the result, and a null conditional range gives infinity. The
		// method is virtual, so a derived node can replace the range lookup.
		protected virtual float GetRange(Schematic schematic)
		{
			Combatant user = this.userObject.GetCombatant (schematic);
			Combatant target = this.targetObject.GetCombatant (schematic);
			
			AbilityShortcut abilityShortcut = this.selectedData.GetSelectedDataSingle<AbilityShortcut>
				(schematic, SelectedDataHelper.GetFirst<AbilityShortcut>);
			if (abilityShortcut != null)
			{
				TargetSelectionSettings targetSettings = TargetSelectionSettings.Get (abilityShortcut);
				UseRange useRange = targetSettings.affectRange.GetConditionalRange (user, target, abilityShortcut);
				if (useRange != null)
				{
					return useRange.GetRangeValue (user);
				}
				
				return float.PositiveInfinity;
			}
			
			ItemShortcut itemShortcut = this.selectedData.GetSelectedDataSingle<ItemShortcut>
				(schematic, SelectedDataHelper.GetFirst<ItemShortcut>);
			if (itemShortcut != null)
			{
				TargetSelectionSettings targetSettings = TargetSelectionSettings.Get (itemShortcut);
				UseRange useRange = targetSettings.affectRange.GetConditionalRange (user, target, itemShortcut);
				if (useRange != null)
				{
					return useRange.GetRangeValue (user);
				}
				
				return float.PositiveInfinity;
			}
			
			BaseAction action = this.selectedData.GetSelectedDataSingle<BaseAction>
				(schematic, SelectedDataHelper.GetFirst<BaseAction>);
			if (action != null)
			{
				TargetSelectionSettings targetSettings = TargetSelectionSettings.Get (action);
				// The action's shortcut is cast with as, so it becomes null when the shortcut is
				// not an IVariableSource.
				UseRange useRange = targetSettings.affectRange.GetConditionalRange (user, target, action.Shortcut as IVariableSource);
				if (useRange != null)
				{
					return useRange.GetRangeValue (user);
				}
			}
			
			// Reached when none of the three types is in selected data, or when the action has no
			// conditional range.
			return float.PositiveInfinity;
		}

		public override string GetNodeDetails()
		{
			return this.userObject.ToString() + ": " + this.selectedData.ToString() + " "
				+ this.floatOperator.ToString() + " " + this.variable.ToString();
		}
	}
}
