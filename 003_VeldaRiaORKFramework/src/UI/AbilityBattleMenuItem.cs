/*
 * Defines a battle menu entry that lists a combatant's abilities, with editor options for a type
 * sub menu, temporary and toggleable passive abilities, availability and usability checks, sorting
 * and button content. AddToMenu adds one entry to the menu list. That entry is built from the
 * button content, run through the battle menu's content layout, with the custom input applied.
 * GetLayout then chooses the layout used for each ability button.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Ability battle menu item: lists the combatant's abilities (optionally separated by
	/// ability types).
	/// </summary>
	[EditorSettingInfo("Ability", "Lists the combatant's abilities usable in battle.")]
	public class AbilityBattleMenuItem : BaseBattleMenuItem
	{
		[EditorHelp("Use Sub Menu", "The ability types are shown first, the abilities after selecting a type.", "")]
		public bool subMenu = false;

		/// <summary>
		/// The condition on subMenu opens here and closes after onlyCombatantTypes, so it covers
		/// both of these fields.
		/// </summary>
		[EditorHelp("Show Empty Types", "Ability types without abilities are shown as well.", "")]
		[EditorCondition("subMenu", true)]
		public bool showEmptyTypes = false;

		[EditorHelp("Only Combatant Types", "Only the ability types of the combatant's abilities are shown.", "")]
		[EditorEndCondition]
		public bool onlyCombatantTypes = true;

		[EditorHelp("Add Temporary Abilities", "Temporary abilities are listed as well.", "")]
		public bool addTemporaryAbilities = true;

		[EditorHelp("Add Toggleable Passive Abilities", "Passive abilities that can be toggled are listed as well.", "")]
		public bool addPassiveToggleable = false;

		[EditorHelp("Ignore Availability", "Abilities are listed regardless of their availability.", "")]
		public bool ignoreAvailability = false;

		[EditorHelp("Check Useable", "An ability type is only active if one of its abilities can be used.", "")]
		public bool checkUseableAbility = false;

		[EditorSeparator]
		[EditorTitleLabel("Type Sorting")]
		public TypeSorter typeSorter = new TypeSorter();

		[EditorSeparator]
		[EditorTitleLabel("List Sorting")]
		public AdvancedContentSorter contentSorter = new AdvancedContentSorter();

		[EditorFoldout("Button Content", "Define the button that will be used.", "")]
		[EditorLanguageExport("AbilityButton")]
		[EditorEndFoldout]
		public ContentInput button = new ContentInput();

		[EditorHelp("Own Ability Layout", "The ability buttons use their own content layout instead of the battle menu's.", "")]
		public bool ownAbilityLayout = false;

		/// <summary>
		/// Only GetLayout reads this field, and only while ownAbilityLayout is true; it may still
		/// be null.
		/// </summary>
		[EditorCondition("ownAbilityLayout", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ORKButtonContentLayout abilityLayout;

		public AbilityBattleMenuItem()
		{
		}

		public override string ToString()
		{
			return "Ability";
		}

		/// <summary>
		/// The own target menu can be used.
		/// </summary>
		public override bool AllowOwnTargetMenu
		{
			// Always true, whatever the settings of this item.
			get { return true; }
		}

		/// <summary>
		/// Adds the ability entry, which opens the ability types or abilities.
		/// </summary>
		public override void AddToMenu(ref List<BMItem> list, Combatant owner, BattleMenu bm, BattleMenuItem parent)
		{
			// The button content goes through the calling battle menu's layout before customInput
			// is applied, so each menu's layout shapes this entry.
			var content = bm.contentLayout.GetContent(this.button.GetContent());
			this.customInput.Use(content);
			// One entry is added whatever the owner's abilities, with a null first argument, this
			// item and the parent.
			list.Add(new AbilityTypeBMItem(null, content, this, parent));
		}

		/// <summary>
		/// Gets the content layout of an ability's button.
		/// </summary>
		/// <param name="ability">The ability.</param>
		/// <param name="owner">The owner of the battle menu.</param>
		/// <returns>The content layout.</returns>
		public ORKButtonContentLayout GetLayout(AbilityShortcut ability, Combatant owner)
		{
			// Both checks are needed: with ownAbilityLayout true but abilityLayout null, the
			// battle menu's own layout is returned instead.
			if (this.ownAbilityLayout && this.abilityLayout != null)
			{
				return this.abilityLayout;
			}
			return owner.Battle.BattleMenu.Settings.contentLayout;
		}
	}
}
