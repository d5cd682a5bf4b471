/*
 * Holds the editor settings for one custom loot entry and turns them into a shortcut that can be
 * shown. Check decides whether the entry may be shown. It reads an optional quantity from a global
 * int variable and an optional variable condition, and resolves both against the active group's
 * leader. Create then captures the current quantity in a new CustomLootShortcut, which reads its
 * name, icon and portraits back from these settings.
 */
using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	public class CustomLootSettings : BaseLanguageData
	{
		[EditorHelp("Quantity Variable Key", "Define the variable key for the global int variable containing the custom loot's quantity.")]
		[EditorEndFoldout]
		[EditorSeparator]
		[EditorEndCondition]
		[EditorAutoInit]
		public StringValue<GameObjectSelection> quantityKey;
		
		[EditorHelp("Use Quantity", "This custom loot has a quantity that can be displayed.\nThe quantity uses a global int variable.", "")]
		[EditorFoldout("Quantity Settings", "Custom loot can optionally have a quantity using global int variables.", "")]
		public bool useQuantity = false;
		
		[EditorCondition("useQuantity", true)]
		[EditorHelp("Require Quantity", "A quantity of at least 1 is required to display this custom loot.\nI.e. if the used global int variable is below 1, this custom loot will not be displayed.", "")]
		public bool requireQuantity = true;
		
		[EditorHelp("Use Variable Condition", "Use a variable condition to determine if this custom loot will be displayed.", "")]
		[EditorFoldout("Variable Condition", "Optionally use variable conditions to check if this custom loot will be displayed.", "")]
		public bool useVariableCondition = false;
		
		[EditorEndFoldout]
		[EditorCondition("useVariableCondition", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public VariableCondition<GameObjectSelection> variableCondition = null;
		
		[EditorFoldout("Portraits", "The custom loot can display a portrait.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Portrait", "Adds a portrait.", "", "Remove", "Removes this portrait.", "", isMove = true, isCopy = true, foldout = true, foldoutText = new string[] { "Portrait", "Define the portrait that will be used.", "" })]
		public PortraitWithType[] portrait = new PortraitWithType[0];
		
		public bool Check()
		{
			// This fails only when quantity is both used and required and the variable is below 1.
			// For example, a value of 0 hides the entry, while 1 or more passes on to the variable
			// condition.
			if (this.useQuantity && this.requireQuantity && !Maki.Game.Variables.CheckInt(this.quantityKey.GetValue(ORK.Game.ActiveGroup.Leader.Call), 1, 0, ValueCheckType.IsGreaterEqual)) {
				return false;
			}
			// Without a variable condition the entry is shown; otherwise the condition's result
			// decides.
			return !this.useVariableCondition || this.variableCondition.CheckVariables(ORK.Game.ActiveGroup.Leader.Call);
		}
		
		public CustomLootShortcut Create()
		{
			// -1 marks the no-quantity case. The shortcut's GetInfo only shows text for quantities
			// above 0, so both -1 and 0 display nothing.
			return new CustomLootShortcut(this, this.useQuantity ? Maki.Game.Variables.GetInt(this.quantityKey.GetValue(ORK.Game.ActiveGroup.Leader.Call)) : -1);
		}
	}
}
