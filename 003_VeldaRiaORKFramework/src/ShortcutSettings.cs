/*
 * Holds the shortcut configuration: slot behaviour flags, how slot indices are displayed, the text
 * content of slots, listing and instance rules and the UI settings of each shortcut kind.
 * GetSlotContent looks up a slot's text content, trying the entries for single slots first and the
 * per-list defaults second. ReplaceSlotContent puts that content into a UI text's slot codes,
 * along with the slot index formatted by GetFormattedSlotIndex.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Shortcut settings: how shortcuts are listed and kept, the shortcut slot contents and the
	/// default UI of shortcuts.
	/// </summary>
	public class ShortcutSettings : BaseData
	{
		/// <summary>
		/// showUnavailableShortcuts below is only shown in the editor while this is enabled.
		/// </summary>
		[EditorHelp("Keep Unavailable Shortcuts", "Shortcuts that aren't available (e.g. used up items) stay in their slots.", "")]
		[EditorFoldout("Shortcut Slots", "Settings of shortcut slots.", "")]
		public bool keepUnavailableShortcuts = true;

		[EditorHelp("Show Unavailable Shortcuts", "Kept shortcuts that aren't available are shown in their slots.", "")]
		[EditorCondition("keepUnavailableShortcuts", true)]
		[EditorEndCondition]
		public bool showUnavailableShortcuts = true;

		[EditorHelp("Deactivate On 2nd Call", "Calling the active shortcut again deactivates it.", "")]
		public bool deactivateOn2ndCall = true;

		/// <summary>
		/// The editor keeps this at 0 or above; the default 0.5 keeps a use check for half a
		/// second.
		/// </summary>
		[EditorHelp("HUD Check Timeout (s)", "The time in seconds a shortcut's use check is kept for HUDs.", "")]
		[EditorLimit(0.0f)]
		public float hudCheckTimeout = 0.5f;

		[EditorFoldout("Slot Index Format", "The format of slot indices (<slotindex>).", "")]
		[EditorEndFoldout]
		public AdvancedNumberFormat slotIndexFormat = new AdvancedNumberFormat();

		/// <summary>
		/// Slot index 0 with the default offset 1 is displayed as 1; an offset of 0 shows the index
		/// unchanged.
		/// </summary>
		[EditorHelp("Slot Index Offset", "The value added to a slot index when it is displayed, e.g. 1 shows the first slot as 1.", "")]
		public int slotIndexOffset = 1;

		/// <summary>
		/// Starts with one entry. GetSlotContent falls back to these, comparing each entry's
		/// listIndex exactly with the list index and using the first match.
		/// </summary>
		[EditorArray("Add List Content", "Adds the default slot content of a shortcut list, used by its slots without own content.", "",
			"Remove", "Removes the default slot content of this list.", "")]
		[EditorFoldout("Default Slot Content", "The content of slots without own content.", "")]
		[EditorEndFoldout]
		public ShortcutListContentInformation[] defaultSlotContent = new ShortcutListContentInformation[] { new ShortcutListContentInformation() };

		/// <summary>
		/// Checked before defaultSlotContent; an entry with listIndex -1 applies to its slot index
		/// in every list.
		/// </summary>
		[EditorArray("Add Slot Content", "Adds the own content of a shortcut slot.", "",
			"Remove", "Removes this slot content.", "")]
		[EditorEndFoldout]
		public ShortcutSlotContentInformation[] listSlotContent = new ShortcutSlotContentInformation[0];

		[EditorHelp("Once Per List (items)", "Each of the items is only listed once in a shortcut list.", "")]
		public bool oncePerListItems = false;

		[EditorHelp("Once Per List (equipment)", "Each of the equipment is only listed once in a shortcut list.", "")]
		public bool oncePerListEquipment = false;

		[EditorHelp("Once Per List (currencies)", "Each of the currencies is only listed once in a shortcut list.", "")]
		public bool oncePerListCurrencies = false;

		[EditorHelp("Once Per List (abilities)", "Each of the abilities is only listed once in a shortcut list.", "")]
		public bool oncePerListAbilities = false;

		[EditorHelp("Once Per List (special actions)", "Each of the special actions is only listed once in a shortcut list.", "")]
		public bool oncePerListSpecialActions = false;

		[EditorHelp("Only Same Instance (items)", "Only the same instance of items is found in the inventory, not other instances of the same kind.", "")]
		public bool onlySameItemInstance = false;

		[EditorHelp("Only Same Instance (equipment)", "Only the same instance of equipment is found in the inventory, not other instances of the same kind.", "")]
		public bool onlySameEquipmentInstance = false;

		[EditorHelp("Only Same Instance (currencies)", "Only the same instance of currencies is found in the inventory, not other instances of the same kind.", "")]
		public bool onlySameCurrencyInstance = false;

		[EditorFoldout("Default UI", "The default UI of shortcuts.", "")]
		[EditorEndFoldout]
		public UIShortcutSettings defaultUI = new UIShortcutSettings();

		/// <summary>
		/// Kept apart from defaultUI; per its editor help it is the UI of empty shortcut slots.
		/// </summary>
		[EditorFoldout("Default Empty UI", "The default UI of empty shortcut slots.", "")]
		[EditorEndFoldout]
		public UIShortcutSettings defaultEmptyUI = new UIShortcutSettings();

		/// <summary>
		/// Each own UI flag shows its paired UI field in the editor only while enabled. The same
		/// pattern repeats for items, equipment, currencies, abilities, classes, crafting recipes,
		/// AI behaviours and AI rulesets.
		/// </summary>
		[EditorHelp("Own Item UI", "Items use their own default UI.", "")]
		public bool ownItemUI = false;

		[EditorCondition("ownItemUI", true)]
		[EditorEndCondition]
		public UIShortcutSettings itemUI = new UIShortcutSettings();

		[EditorHelp("Own Equipment UI", "Equipment use their own default UI.", "")]
		public bool ownEquipmentUI = false;

		[EditorCondition("ownEquipmentUI", true)]
		[EditorEndCondition]
		public UIShortcutSettings equipmentUI = new UIShortcutSettings();

		[EditorHelp("Own Currency UI", "Currencies use their own default UI.", "")]
		public bool ownCurrencyUI = false;

		[EditorCondition("ownCurrencyUI", true)]
		[EditorEndCondition]
		public UIShortcutSettings currencyUI = new UIShortcutSettings();

		[EditorHelp("Own Ability UI", "Abilities use their own default UI.", "")]
		public bool ownAbilityUI = false;

		[EditorCondition("ownAbilityUI", true)]
		[EditorEndCondition]
		public UIShortcutSettings abilityUI = new UIShortcutSettings();

		[EditorHelp("Own Class UI", "Classes use their own default UI.", "")]
		public bool ownClassUI = false;

		[EditorCondition("ownClassUI", true)]
		[EditorEndCondition]
		public UIShortcutSettings classUI = new UIShortcutSettings();

		[EditorHelp("Own CraftingRecipe UI", "Crafting recipes use their own default UI.", "")]
		public bool ownCraftingRecipeUI = false;

		[EditorCondition("ownCraftingRecipeUI", true)]
		[EditorEndCondition]
		public UIShortcutSettings craftingRecipeUI = new UIShortcutSettings();

		[EditorHelp("Own AIBehaviour UI", "AI behaviours use their own default UI.", "")]
		public bool ownAIBehaviourUI = false;

		[EditorCondition("ownAIBehaviourUI", true)]
		[EditorEndCondition]
		public UIShortcutSettings aiBehaviourUI = new UIShortcutSettings();

		[EditorHelp("Own AIRuleset UI", "AI rulesets use their own default UI.", "")]
		public bool ownAIRulesetUI = false;

		[EditorCondition("ownAIRulesetUI", true)]
		[EditorEndCondition]
		public UIShortcutSettings aiRulesetUI = new UIShortcutSettings();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ShortcutSettings"/> class.
		/// </summary>
		public ShortcutSettings()
		{

		}

		/// <summary>
		/// Gets the displayed slot index.
		/// </summary>
		/// <returns>The formatted slot index.</returns>
		/// <param name="slotIndex">The slot index.</param>
		public string GetFormattedSlotIndex(int slotIndex)
		{
			// The offset is added before formatting, so slotIndex 2 with offset 1 passes 3 to
			// FormatInt.
			return this.slotIndexFormat.FormatInt(slotIndex + this.slotIndexOffset);
		}

		/// <summary>
		/// Gets the content of a slot of a shortcut list.
		/// </summary>
		/// <returns>The slot's own content (of its list or all lists), the list's default slot content, or null.</returns>
		/// <param name="listIndex">The shortcut list's index, -1 (the current list) uses the first list.</param>
		/// <param name="slotIndex">The slot's index.</param>
		public LanguageContentInformation GetSlotContent(int listIndex, int slotIndex)
		{
			// Any negative list index, such as -1 for the current list, is mapped to the first
			// list, index 0.
			if (listIndex < 0)
			{
				listIndex = 0;
			}
			// Entries are scanned in array order, and the first one that matches the slot index
			// and has list index -1 or the same list index wins. An all-lists entry placed earlier
			// therefore hides a list-specific entry for the same slot.
			for (int i = 0; i < this.listSlotContent.Length; i++)
			{
				if ((this.listSlotContent[i].listIndex == -1 || this.listSlotContent[i].listIndex == listIndex) &&
					this.listSlotContent[i].index == slotIndex)
				{
					return this.listSlotContent[i].content;
				}
			}
			// As a fallback, the default content of the list whose listIndex is exactly equal is
			// used; -1 entries are not wildcards here.
			for (int i = 0; i < this.defaultSlotContent.Length; i++)
			{
				if (this.defaultSlotContent[i].listIndex == listIndex)
				{
					return this.defaultSlotContent[i].content;
				}
			}
			// Returns null when neither array matches, e.g. list 3 with no matching slot entry and
			// no default for list 3.
			return null;
		}

		/// <summary>
		/// Replaces the slot text codes with the content and index of a slot;
		/// without a slot the codes are cleared.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="slot">The slot, or null.</param>
		public void ReplaceSlotContent(UIText text, ShortcutSlotOrigin slot)
		{
			// With a slot, its current list index and slot index pick the content; without one,
			// null content is passed for the five slot codes, paired with five empty strings.
			text.ReplaceContent(slot != null ? this.GetSlotContent(slot.CurrentListIndex, slot.SlotIndex) : null,
				"<slotname>", "<slotshortname>", "<slotdescription>", "<sloticon>", "<slotcustomcontent=",
				"", "", "", "", "");
			// The index code is replaced separately because it comes from the formatted index
			// rather than the content; without a slot it becomes an empty string.
			text.Replace("<slotindex>", slot != null ? this.GetFormattedSlotIndex(slot.SlotIndex) : "");
		}
	}
}
