/*
 * Holds one equipment slot's language content (from BaseLanguageData) plus flags for how equipment
 * in the slot is handled. The TextCode attribute links it to EquipmentSlotAsset and lists the text
 * code prefixes for name, short name, description, icon and custom content, in the same order as
 * their labels. By default a slot is shown, allows unequipping, contributes to the wearer and does
 * not count toward inventory space. Its empty and unavailable contents start with the texts
 * "Empty" and "Locked".
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Custom equipment slot setting.
	/// </summary>
	[TextCode(
		typeof(EquipmentSlotAsset),
		"Equipment Slot",
		"<equipmentslot.",
		new string[] {
			"<equipmentslot.name=",
			"<equipmentslot.shortname=",
			"<equipmentslot.description=",
			"<equipmentslot.icon=",
			"<equipmentslot.custom guid=\""
		},
		new string[] {
		"Name",
		"Short Name",
		"Description",
		"Icon",
		"Custom Content"
		}
		)]
	[EditorLanguageExport("EquipmentSlot")]
	public class EquipmentSlotSetting : BaseLanguageData
	{
		[EditorHelp("Hidden", "This equipment slot is hidden from the player.\nIt won't be displayed in any listing (e.g. in menus), only if printed directly using text codes.", "")]
		[EditorFoldout("Base Settings", "The base settings of the equipment slot.", "")]
		public bool
			hidden = false;

		// Defaults to true; when false, per its help text, equipment can be swapped but the slot
		// can't be emptied directly.
		[EditorHelp("Allow Unequip", "Equipment equipped on this equipment slot can be unequipped.\nIf disabled, you can only change the equipment but not unequip it (i.e. the equipment slot can't be empty once it was equipped with something).\nThe equipment slot can only become empty when changing a multi-slot equipment or blocking-slot equipment.", "")]
		public bool
			allowUnequip = true;

		[EditorHelp("Contribute", "Equipment equipped on this equipment slot will contribute to the combatant's status.\nI.e. bonuses, status effects or equipment abilities will be available to the wearer.\nDisable this setting to e.g. create a 2nd set of equipment that can be swapped using schematics.", "")]
		public bool
			contribute = true;
	
		// The only flag here that defaults to false.
		[EditorHelp("Add Inventory Space", "Equipment equipped on this equipment slot will be added to the combatant's inventory space.\nIf disabled, the equipment isn't counted as inventory space.")]
		[EditorEndFoldout]
		public bool
			addInventorySpace = false;
		
		[EditorFoldout("Empty Slot Content", "Define the content information that will be used when displaying an empty equipment slot.\nThis content information will be used instead of an equipped equipment's content information (e.g. in menu screens).")]
		[EditorEndFoldout]
		public LanguageContentInformation
			emptyContent = new LanguageContentInformation("Empty");

		// Per its help text, this replaces the empty content and equipment content when the slot
		// is unavailable.
		[EditorFoldout("Unavailable Slot Content", "Define the content information that will be used to when displaying an unavailable equipment slot.\nThis content information will be used instead of the empty slot content or an equipped equipment's content information (e.g. in menu screens).")]
		[EditorEndFoldout]
		public LanguageContentInformation
			unavailableContent = new LanguageContentInformation("Locked");

		public EquipmentSlotSetting()
			: base()
		{
		}
		
		// Passes the name to BaseLanguageData.
		public EquipmentSlotSetting(string name)
			: base(name)
		{
		}
	}
}
