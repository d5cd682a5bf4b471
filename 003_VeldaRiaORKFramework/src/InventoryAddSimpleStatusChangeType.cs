/*
 * Adds items to a combatant's inventory when a simple status change runs, but only if the general
 * combatant conditions pass for that combatant. Two flags control whether a notification and
 * console output go with the addition.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Inventory add simple status change type.
	/// </summary>
	[EditorSettingInfoAttribute("Inventory Add", "Adds an item to the combatant's inventory.")]
	public class InventoryAddSimpleStatusChangeType : BaseSimpleStatusChangeType
	{
		[EditorHelpAttribute("Show Notification", "Adding the item to the inventory will display a notification.")]
		public bool showNotification = true;
		
		[EditorHelpAttribute("Show Console", "Adding the item to the inventory will be displayed in the console.")]
		public bool showConsole = true;
		
		[EditorSeparatorAttribute]
		public ItemGain<GameObjectSelection> item = new ItemGain<GameObjectSelection>();
		
		[EditorFoldoutAttribute("Conditions",
			"Define the conditions that must be valid to use this status change on the battle menu's user.\nThe user of the battle menu will be checked.")]
		[EditorEndFoldout]
		public CombatantGeneralConditionSettings conditions = new CombatantGeneralConditionSettings();
		
		//constructor
		public InventoryAddSimpleStatusChangeType()
		{}
		
		/// <summary>
		/// Use the specified combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public override void Use(Combatant combatant)
		{
			// Conditions are checked against the same combatant that receives the items. If they
			// fail, nothing is added.
			if(this.conditions.Check(combatant))
			{
				// The combatant's own data call evaluates the item gain settings, and the
				// combatant's inventory receives the result. The notification and console flags
				// are passed straight through.
				this.item.AddToInventory(combatant.Call,
					combatant.Inventory, true, this.showNotification, this.showConsole);
			}
		}
	}
}
