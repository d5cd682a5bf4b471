/*
 * Turns a configured shortcut choice into a shortcut for a given combatant, and tests or tracks
 * shortcuts against that choice. The type field picks one branch in every method, and only the
 * fields tied to that type are read; the editor attributes show just those fields. Create builds
 * new shortcut objects for the inventory and ability types, while Get fetches the matching entries
 * the combatant already has. Both methods handle attacks, counters, commands and grid entries the
 * same way. Check compares a passed shortcut with the choice. Register and Unregister attach or
 * detach a notify delegate on the combatant events tied to that choice, so they must be called in
 * matching pairs.
 */
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.AI;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Shortcut selection defines the behaviour and handling of a shortcut.
	/// Used by shortcut pools and shortcut slots, containers for shortcuts.
	/// </summary>
	public class ShortcutSelection : BaseData
	{
		/// <summary>
		/// The type of the shortcut.
		/// </summary>
		[EditorHelp("Shortcut Type", "Select the type of the shotcut:\n" +
			"- Empty: No shortcut.\n" +
			"- Item: An item.\n" +
			"- Equipment: An equipment.\n" +
			"- Currency: A currency.\n" +
			"- Crafting Recipe: A crafting recipe.\n" +
			"- AI Behaviour: An AI behaviour.\n" +
			"- AI Ruleset: An AI ruleset.\n" +
			"- Ability: An ability.\n" +
			"- Attack: The base attack of the combatant.\n" +
			"- Counter Attack: The counter attack of the combatant.\n" +
			"- Defend: The defend command.\n" +
			"- Escape: The escape command.\n" +
			"- None: The none command (end turn).\n" +
			"- Grid Move: The grid move command.\n" +
			"- Grid Orientation: The grid orientation command.\n" +
			"- Grid Examine: The grid examine command (player group members only).")]
		public ShortcutType type = ShortcutType.Empty;

		/// <summary>
		/// The item shortcut.
		/// </summary>
		[EditorCondition("type", ShortcutType.Item)]
		[EditorHelp("Item", "Select the item that will be used.")]
		[EditorEndCondition]
		public AssetSelection<ItemAsset> item = new AssetSelection<ItemAsset>();

		/// <summary>
		/// The equip shortcut.
		/// </summary>
		[EditorCondition("type", ShortcutType.Equipment)]
		[EditorHelp("Equipment", "Select the equipment that will be used.")]
		[EditorEndCondition]
		public AssetSelection<EquipmentAsset> equipment = new AssetSelection<EquipmentAsset>();

		/// <summary>
		/// The currency shortcut.
		/// </summary>
		[EditorCondition("type", ShortcutType.Currency)]
		[EditorHelp("Currency", "Select the currency that will be used.")]
		[EditorEndCondition]
		public AssetSelection<CurrencyAsset> currency = new AssetSelection<CurrencyAsset>();

		/// <summary>
		/// The crafting recipe shortcut.
		/// </summary>
		[EditorCondition("type", ShortcutType.CraftingRecipe)]
		[EditorHelp("Crafting Recipe", "Select the crafting recipe that will be used.")]
		[EditorEndCondition]
		public AssetSelection<CraftingRecipeAsset> craftingRecipe
			= new AssetSelection<CraftingRecipeAsset>();

		/// <summary>
		/// The AI behaviour shortcut.
		/// </summary>
		[EditorCondition("type", ShortcutType.AIBehaviour)]
		[EditorHelp("AI Behaviour", "Select the AI behaviour that will be used.")]
		[EditorEndCondition]
		public AssetSelection<AIBehaviourAsset> aiBehaviour = new AssetSelection<AIBehaviourAsset>();

		/// <summary>
		/// The AI ruleset shortcut.
		/// </summary>
		[EditorCondition("type", ShortcutType.AIRuleset)]
		[EditorHelp("AI Ruleset", "Select the AI ruleset that will be used.")]
		[EditorEndCondition]
		public AssetSelection<AIRulesetAsset> aiRuleset = new AssetSelection<AIRulesetAsset>();

		/// <summary>
		/// The ability shortcut.
		/// </summary>
		[EditorCondition("type", ShortcutType.Ability)]
		[EditorHelp("Ability", "Select the ability that will be used.")]
		[EditorEndCondition]
		public AssetSelection<AbilityAsset> ability = new AssetSelection<AbilityAsset>();

		/// <summary>
		/// The level.
		/// </summary>
		[EditorCondition("type", ShortcutType.Equipment)]
		[EditorCondition("type", ShortcutType.Ability)]
		[EditorLimit(1)]
		[EditorHelp("Level", "The level that will be used.")]
		[EditorEndCondition]
		public int level = 1;

		/// <summary>
		/// The index of the base attack.
		/// </summary>
		[EditorCondition("type", ShortcutType.Attack)]
		[EditorLimit(-1)]
		[EditorHelp("Attack Index", "Define the index of the base attack that will be used, e.g.:\n" +
			"- -1: The current base attack.\n" +
			"- 0: Index of the first base attack.\n" +
			"- 1: Index of the second base attack.")]
		public int attackIndex = 0;

		/// <summary>
		/// Use the ability of the attack.
		/// </summary>
		[EditorHelp("Use Attack Ability", "Use the ability of the base attack, i.e. a shortcut of the ability currently used for the attack.\n" +
			"If disabled, only a link to the base attack of the defined index is used, i.e. it'll change if the base attack of that index also changes (e.g. when equipping an equipment overriding the base attack).")]
		[EditorEndCondition]
		public bool attackUseAbility = true;

		/// <summary>
		/// Use the ability of the counter attack.
		/// </summary>
		[EditorCondition("type", ShortcutType.CounterAttack)]
		[EditorHelp("Use Counter Ability", "Use the ability of the counter attack, i.e. a shortcut of the ability currently used for the counter.\n" +
			"If disabled, only a link to the counter attack is used, i.e. it'll change if the counter attack also changes (e.g. when equipping an equipment overriding the counter attack).")]
		[EditorEndCondition]
		public bool counterUseAbility = true;

		/// <summary>
		/// The grid move shortcut.
		/// </summary>
		[EditorCondition("type", ShortcutType.GridMove)]
		[EditorTitleLabel("AI Grid Move")]
		[EditorAutoInit]
		[EditorEndCondition]
		[EditorSeparator]
		public GridMoveSettings gridMove;

		/// <summary>
		/// Use the center position.
		/// </summary>
		[EditorSeparator]
		[EditorCondition("type", ShortcutType.GridOrientation)]
		[EditorHelp("Use Center", "Use the center position when multiple targets are available.\n" +
			"If disabled, the first available target will be used.")]
		[EditorTitleLabel("AI Grid Orientation")]
		[EditorEndCondition]
		public bool useCenter = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="ShortcutSelection"/> class.
		/// </summary>
		public ShortcutSelection()
		{
		}

		/// <summary>
		/// Returns a <see cref="string"/> that represents this instance.
		/// </summary>
		public override string ToString()
		{
			// Takes the display text from the one field the current type uses; each asset branch
			// hands off to the selected asset's own ToString.
			if (ShortcutType.Item == this.type)
				return this.item.ToString();
			if (ShortcutType.Equipment == this.type)
				return this.equipment.ToString();
			if (ShortcutType.Currency == this.type)
				return this.currency.ToString();
			if (ShortcutType.CraftingRecipe == this.type)
				return this.craftingRecipe.ToString();
			if (ShortcutType.AIBehaviour == this.type)
				return this.aiBehaviour.ToString();
			if (ShortcutType.AIRuleset == this.type)
				return this.aiRuleset.ToString();
			if (ShortcutType.Ability == this.type)
				return this.ability.ToString();
			// Attack is the only command shown with extra detail: attackIndex -1 gives "Current
			// Attack", while an index of 2 gives "Attack 2".
			if (ShortcutType.Attack == this.type)
				return (this.attackIndex == -1 ? "Current Attack" : "Attack " + this.attackIndex);
			// Every other type falls back to its enum name, so this method never returns null.
			// That includes Empty, CounterAttack and the grid commands.
			return this.type.ToString();
		}

		/// <summary>
		/// Creates the shortcut defined by this selection.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public IShortcut Create(Combatant combatant)
		{
			// Starts as null, so any path that assigns nothing returns null, such as an asset type
			// with no stored asset.
			IShortcut shortcut = null;
			// Empty yields null, the same result a missing asset gives.
			if (this.type == ShortcutType.Empty)
			{
				shortcut = null;
			}
			else if (ShortcutType.Item == this.type)
			{
				// Asset types are built only when an asset is stored; otherwise the null from
				// above is returned and the combatant is never touched.
				if (this.item.StoredAsset != null)
				{
					// A new item shortcut is built from the asset's settings with a fixed 1 as its
					// second argument, apart from anything the combatant holds.
					shortcut = new ItemShortcut(this.item.StoredAsset.Settings, 1);
				}
			}
			else if (ShortcutType.Equipment == this.type)
			{
				if (this.equipment.StoredAsset != null)
				{
					// Equipment and abilities are the only created shortcuts that carry the
					// configured level, which the editor keeps at 1 or above.
					shortcut = new EquipShortcut(this.equipment.StoredAsset.Settings, this.level, 1);
				}
			}
			else if (ShortcutType.Currency == this.type)
			{
				if (this.currency.StoredAsset != null)
				{
					// Currency, crafting recipe, AI behaviour and AI ruleset follow the item
					// pattern: a new object from the stored settings and a fixed 1.
					shortcut = new CurrencyShortcut(this.currency.StoredAsset.Settings, 1);
				}
			}
			else if (ShortcutType.CraftingRecipe == this.type)
			{
				if (this.craftingRecipe.StoredAsset != null)
				{
					shortcut = new CraftingRecipeShortcut(this.craftingRecipe.StoredAsset.Settings, 1);
				}
			}
			else if (ShortcutType.AIBehaviour == this.type)
			{
				if (this.aiBehaviour.StoredAsset != null)
				{
					shortcut = new AIBehaviourShortcut(this.aiBehaviour.StoredAsset.Settings, 1);
				}
			}
			else if (ShortcutType.AIRuleset == this.type)
			{
				if (this.aiRuleset.StoredAsset != null)
				{
					shortcut = new AIRulesetShortcut(this.aiRuleset.StoredAsset.Settings, 1);
				}
			}
			else if (ShortcutType.Ability == this.type)
			{
				if (this.ability.StoredAsset != null)
				{
					// The ability is built at the configured level with AbilityState.None; Get
					// instead looks it up on the combatant.
					shortcut = new AbilityShortcut(this.ability.StoredAsset.Settings, this.level, AbilityState.None);
				}
			}
			else if (ShortcutType.Attack == this.type)
			{
				// With attackUseAbility set, the result is the combatant's base attack ability
				// itself. Index -1 picks the current one, and any other index picks that fixed
				// slot.
				if (this.attackUseAbility)
				{
					shortcut = (this.attackIndex == -1 ? combatant.Abilities.GetCurrentBaseAttack() : combatant.Abilities.GetBaseAttack(this.attackIndex));
				}
				else
				{
					// Otherwise a new link object holds the combatant and index, and the link is
					// not resolved to an ability here.
					shortcut = new AbilityLinkShortcut(combatant, ShortcutAbilityLinkType.BaseAttack, this.attackIndex);
				}
			}
			else if (ShortcutType.CounterAttack == this.type)
			{
				if (this.counterUseAbility)
				{
					// The counter attack has no index; its link form below passes -1 as the index
					// argument.
					shortcut = combatant.Abilities.GetCounterAttack();
				}
				else
				{
					shortcut = new AbilityLinkShortcut(combatant, ShortcutAbilityLinkType.CounterAttack, -1);
				}
			}
			else if (ShortcutType.Defend == this.type)
			{
				// Defend, escape and none return the combatant's own stored command objects as
				// they are, with no new instances.
				shortcut = combatant.Shortcuts.DefendShortcut;
			}
			else if (ShortcutType.Escape == this.type)
			{
				shortcut = combatant.Shortcuts.EscapeShortcut;
			}
			else if (ShortcutType.None == this.type)
			{
				shortcut = combatant.Shortcuts.NoneShortcut;
			}
			else if (ShortcutType.GridMove == this.type)
			{
				// Grid move is created lazily and cached on the combatant. The first selection
				// that runs here fixes its settings. Later calls return that same cached instance,
				// even if this selection's gridMove differs.
				if (combatant.Shortcuts.GridMoveShortcut == null)
				{
					combatant.Shortcuts.GridMoveShortcut = new GridMoveShortcut(this.gridMove);
				}
				shortcut = combatant.Shortcuts.GridMoveShortcut;
			}
			else if (ShortcutType.GridOrientation == this.type)
			{
				if (combatant.Shortcuts.GridOrientationShortcut == null)
				{
					// Uses the same caching as grid move: useCenter only takes effect when the
					// combatant has no grid orientation shortcut yet.
					combatant.Shortcuts.GridOrientationShortcut = new GridOrientationShortcut(this.useCenter);
				}
				shortcut = combatant.Shortcuts.GridOrientationShortcut;
			}
			else if (ShortcutType.GridExamine == this.type)
			{
				// Grid examine is returned as the combatant holds it; nothing is created here.
				shortcut = combatant.Shortcuts.GridExamineShortcut;
			}
			
			// The caller gets null for Empty, for a missing asset, or for a type with no branch
			// above.
			return shortcut;
		}

		/// <summary>
		/// Gets the shortcut defined by this selection.
		/// </summary>
		/// <returns>The shortcut, or <c>null</c> if not found.</returns>
		/// <param name="combatant">The combatant.</param>
		public IShortcut Get(Combatant combatant)
		{
			// Get differs from Create only in the asset branches, where it looks up the
			// combatant's entries instead of building new ones. The attack, counter, command and
			// grid branches match Create line for line, grid caching included.
			IShortcut shortcut = null;
			if (this.type == ShortcutType.Empty)
			{
				shortcut = null;
			}
			else if (ShortcutType.Item == this.type)
			{
				if (this.item.StoredAsset != null)
				{
					// Items are fetched from the combatant's inventory by asset settings.
					// Currency, recipe and AI entries below are looked up in their own inventory
					// lists the same way.
					shortcut = combatant.Inventory.Items.Get(this.item.StoredAsset.Settings);
				}
			}
			else if (ShortcutType.Equipment == this.type)
			{
				if (this.equipment.StoredAsset != null)
				{
					// The equipment lookup also passes the configured level, where Create passed
					// it to a new object.
					shortcut = combatant.Inventory.Equipment.Get(this.equipment.StoredAsset.Settings, this.level);
				}
			}
			else if (ShortcutType.Currency == this.type)
			{
				if (this.currency.StoredAsset != null)
				{
					shortcut = combatant.Inventory.Currencies.Get(this.currency.StoredAsset.Settings);
				}
			}
			else if (ShortcutType.CraftingRecipe == this.type)
			{
				if (this.craftingRecipe.StoredAsset != null)
				{
					shortcut = combatant.Inventory.Crafting.Get(this.craftingRecipe.StoredAsset.Settings);
				}
			}
			else if (ShortcutType.AIBehaviour == this.type)
			{
				if (this.aiBehaviour.StoredAsset != null)
				{
					shortcut = combatant.Inventory.AIBehaviours.Get(this.aiBehaviour.StoredAsset.Settings);
				}
			}
			else if (ShortcutType.AIRuleset == this.type)
			{
				if (this.aiRuleset.StoredAsset != null)
				{
					shortcut = combatant.Inventory.AIRulesets.Get(this.aiRuleset.StoredAsset.Settings);
				}
			}
			else if (ShortcutType.Ability == this.type)
			{
				if (this.ability.StoredAsset != null)
				{
					// Abilities come from the combatant's ability list at the configured level,
					// not from a fresh AbilityShortcut as in Create.
					shortcut = combatant.Abilities.Get(this.ability.StoredAsset.Settings, this.level, true);
				}
			}
			else if (ShortcutType.Attack == this.type)
			{
				if (this.attackUseAbility)
				{
					// Attack handling is the same as in Create: the base attack ability itself
					// when attackUseAbility is set, otherwise a new link object on every call.
					shortcut = (this.attackIndex == -1 ? combatant.Abilities.GetCurrentBaseAttack() : combatant.Abilities.GetBaseAttack(this.attackIndex));
				}
				else
				{
					shortcut = new AbilityLinkShortcut(combatant, ShortcutAbilityLinkType.BaseAttack, this.attackIndex);
				}
			}
			else if (ShortcutType.CounterAttack == this.type)
			{
				if (this.counterUseAbility)
				{
					shortcut = combatant.Abilities.GetCounterAttack();
				}
				else
				{
					shortcut = new AbilityLinkShortcut(combatant, ShortcutAbilityLinkType.CounterAttack, -1);
				}
			}
			else if (ShortcutType.Defend == this.type)
			{
				// Command objects come straight from the combatant, exactly as in Create.
				shortcut = combatant.Shortcuts.DefendShortcut;
			}
			else if (ShortcutType.Escape == this.type)
			{
				shortcut = combatant.Shortcuts.EscapeShortcut;
			}
			else if (ShortcutType.None == this.type)
			{
				shortcut = combatant.Shortcuts.NoneShortcut;
			}
			else if (ShortcutType.GridMove == this.type)
			{
				// Get also creates and caches the grid move shortcut on first use, so calling Get
				// before Create still leaves the combatant holding one.
				if (combatant.Shortcuts.GridMoveShortcut == null)
				{
					combatant.Shortcuts.GridMoveShortcut = new GridMoveShortcut(this.gridMove);
				}
				shortcut = combatant.Shortcuts.GridMoveShortcut;
			}
			else if (ShortcutType.GridOrientation == this.type)
			{
				if (combatant.Shortcuts.GridOrientationShortcut == null)
				{
					// Orientation is cached the same way; the useCenter of whichever selection ran
					// first stays in effect.
					combatant.Shortcuts.GridOrientationShortcut = new GridOrientationShortcut(this.useCenter);
				}
				shortcut = combatant.Shortcuts.GridOrientationShortcut;
			}
			else if (ShortcutType.GridExamine == this.type)
			{
				shortcut = combatant.Shortcuts.GridExamineShortcut;
			}
			// Null here means Empty, a missing asset, a lookup that returned null, or a type with
			// no branch.
			return shortcut;
		}

		/// <summary>
		/// Checks if the values of the defined shortcut are equal to the passed one.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="shortcut">The shortcut.</param>
		public bool Check(Combatant combatant, IShortcut shortcut)
		{
			// Empty matches only a null shortcut. Each other branch needs a non-null shortcut of
			// its own class, so a null shortcut never matches those.
			if (this.type == ShortcutType.Empty)
			{
				return (shortcut == null);
			}
			else if (ShortcutType.Item == this.type)
			{
				// The as cast yields null for a shortcut of another class, so the match fails
				// instead of throwing.
				var itemShortcut = shortcut as ItemShortcut;
				return (itemShortcut != null && this.item.Is(itemShortcut.Setting));
			}
			else if (ShortcutType.Equipment == this.type)
			{
				var equipShortcut = shortcut as EquipShortcut;
				// Equipment matches when the asset agrees and the shortcut's level is not below
				// the configured level. With level 2, a level 3 shortcut matches and a level 1
				// shortcut does not.
				return (equipShortcut != null 
					&& this.equipment.Is(equipShortcut.Setting)
					&& !(equipShortcut.Level < this.level));
			}
			else if (ShortcutType.Currency == this.type)
			{
				var currencyShortcut = shortcut as CurrencyShortcut;
				// Currency, recipe and AI branches compare the asset only; they have no level.
				return (currencyShortcut != null && this.currency.Is(currencyShortcut.Setting));
			}
			else if (ShortcutType.CraftingRecipe == this.type)
			{
				var craftingRecipeShortcut = shortcut as CraftingRecipeShortcut;
				return (craftingRecipeShortcut != null && this.craftingRecipe.Is(craftingRecipeShortcut.Setting));
			}
			else if (ShortcutType.AIBehaviour == this.type)
			{
				var aiBehaviourShortcut = shortcut as AIBehaviourShortcut;
				return (aiBehaviourShortcut != null && this.aiBehaviour.Is(aiBehaviourShortcut.Setting));
			}
			else if (ShortcutType.AIRuleset == this.type)
			{
				var aiRulesetShortcut = shortcut as AIRulesetShortcut;
				return (aiRulesetShortcut != null && this.aiRuleset.Is(aiRulesetShortcut.Setting));
			}
			else if (ShortcutType.Ability == this.type)
			{
				var abilityShortcut = shortcut as AbilityShortcut;
				// Abilities use the same at-least rule for level as equipment, so a higher-level
				// copy of the selected ability still matches.
				return (abilityShortcut != null 
					&& this.ability.Is(abilityShortcut.Setting)
					&& !(abilityShortcut.Level < this.level));
			}
			else if(ShortcutType.Attack == this.type)
			{
				if (this.attackUseAbility)
				{
					// The expected base attack is fetched from the combatant on each call, so the
					// result follows the attack in use now. The passed shortcut must also be
					// flagged as a base attack and share that attack's ID.
					var baseAttack = (this.attackIndex == -1 ? combatant.Abilities.GetCurrentBaseAttack() : combatant.Abilities.GetBaseAttack(this.attackIndex));
					var abilityShortcut = shortcut as AbilityShortcut;
					return (abilityShortcut != null && abilityShortcut.IsBaseAttack && shortcut.ID == baseAttack.ID);
				}
				else
				{
					var abilityLinkShortcut = shortcut as AbilityLinkShortcut;
					// Link shortcuts are compared through IsEqual against a new link built from
					// the same combatant, link type and index, the same link Create and Get
					// produce.
					return (abilityLinkShortcut != null && abilityLinkShortcut.IsEqual(new AbilityLinkShortcut(combatant, ShortcutAbilityLinkType.BaseAttack, this.attackIndex)));
				}
			}
			else if (ShortcutType.CounterAttack == this.type)
			{
				if (this.counterUseAbility)
				{
					// Counter attacks follow the attack pattern without an index: the shortcut
					// must be flagged as a counter attack and share the current counter attack's
					// ID.
					var counterAttack = combatant.Abilities.GetCounterAttack();
					var abilityShortcut = shortcut as AbilityShortcut;
					return (abilityShortcut != null && abilityShortcut.IsCounterAttack && shortcut.ID == counterAttack.ID);
				}
				else
				{
					var abilityLinkShortcut = shortcut as AbilityLinkShortcut;
					// The link form uses the same -1 index that Create and Get pass.
					return (abilityLinkShortcut != null && abilityLinkShortcut.IsEqual(new AbilityLinkShortcut(combatant, ShortcutAbilityLinkType.CounterAttack, -1)));
				}
			}
			else if (ShortcutType.Defend == this.type)
			{
				// Defend, escape, none and grid examine match by class alone, so any instance of
				// that class counts, not only the combatant's own.
				return (shortcut as DefendShortcut != null);
			}
			else if (ShortcutType.Escape == this.type)
			{
				return (shortcut as EscapeShortcut != null);
			}
			else if (ShortcutType.None == this.type)
			{
				return (shortcut as NoneShortcut != null);
			}
			else if (ShortcutType.GridMove == this.type)
			{
				// Grid move and grid orientation are compared by value against a fresh instance
				// built from these settings, not by type as the other commands are. Unlike the
				// other branches this calls a method on the passed shortcut, so a null shortcut is
				// checked first and never matches.
				return (shortcut != null && shortcut.Equals(new GridMoveShortcut(this.gridMove)));
			}
			else if (ShortcutType.GridOrientation == this.type)
			{
				// Orientation is compared against a fresh instance built from useCenter, and
				// GridOrientationShortcut.Equals decides the match.
				return (shortcut != null && shortcut.Equals(new GridOrientationShortcut(this.useCenter)));
			}
			else if (ShortcutType.GridExamine == this.type)
			{
				return (shortcut as GridExamineShortcut != null);
			}
			// Any type without a branch above never matches.
			return false;
		}

		/// <summary>
		/// Registers to the events for updates.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="notify">The notify delegate.</param>
		public void Register(Combatant combatant, Notify notify)
		{
			// Only inventory-backed types with a stored asset subscribe to Inventory.Changed.
			// Empty, Defend, Escape, None and the grid commands attach nothing.
			if (ShortcutType.Item == this.type)
			{
				if (this.item.StoredAsset != null)
					combatant.Inventory.Changed += notify;
			}
			else if (ShortcutType.Equipment == this.type)
			{
				if (this.equipment.StoredAsset != null)
					combatant.Inventory.Changed += notify;
			}
			else if (ShortcutType.Currency == this.type)
			{
				if (this.currency.StoredAsset != null)
					combatant.Inventory.Changed += notify;
			}
			else if (ShortcutType.CraftingRecipe == this.type)
			{
				if (this.craftingRecipe.StoredAsset != null)
					combatant.Inventory.Changed += notify;
			}
			else if (ShortcutType.AIBehaviour == this.type)
			{
				if (this.aiBehaviour.StoredAsset != null)
					combatant.Inventory.Changed += notify;
			}
			else if (ShortcutType.AIRuleset == this.type)
			{
				if (this.aiRuleset.StoredAsset != null)
					combatant.Inventory.Changed += notify;
			}
			else if (ShortcutType.Ability == this.type)
			{
				// Abilities subscribe to the combatant's AbilitiesChangedSimple event instead of
				// the inventory event.
				if (this.ability.StoredAsset != null)
					combatant.Events.AbilitiesChangedSimple += notify;
			}
			else if (ShortcutType.Attack == this.type)
			{
				// Only the direct-ability form of attack subscribes; the link form attaches
				// nothing.
				if (this.attackUseAbility)
				{
					combatant.Events.AttackChangedSimple += notify;
				}
			}
			else if (ShortcutType.CounterAttack == this.type)
			{
				if (this.counterUseAbility)
				{
					// Counter attack subscribes to the same AttackChangedSimple event as attack. A
					// selection of either type therefore adds the delegate to that one event.
					combatant.Events.AttackChangedSimple += notify;
				}
			}
		}

		/// <summary>
		/// Unregisters the events for updates.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="notify">The notify delegate.</param>
		public void Unregister(Combatant combatant, Notify notify)
		{
			// Unregister mirrors Register branch for branch and reads the type, the asset and the
			// use-ability flags again at call time. Those fields must be unchanged since Register
			// ran; otherwise the delegate stays on the event it was added to.
			if (ShortcutType.Item == this.type)
			{
				if (this.item.StoredAsset != null)
					combatant.Inventory.Changed -= notify;
			}
			else if (ShortcutType.Equipment == this.type)
			{
				if (this.equipment.StoredAsset != null)
					combatant.Inventory.Changed -= notify;
			}
			else if (ShortcutType.Currency == this.type)
			{
				if (this.currency.StoredAsset != null)
					combatant.Inventory.Changed -= notify;
			}
			else if (ShortcutType.CraftingRecipe == this.type)
			{
				if (this.craftingRecipe.StoredAsset != null)
					combatant.Inventory.Changed -= notify;
			}
			else if (ShortcutType.AIBehaviour == this.type)
			{
				if (this.aiBehaviour.StoredAsset != null)
					combatant.Inventory.Changed -= notify;
			}
			else if (ShortcutType.AIRuleset == this.type)
			{
				if (this.aiRuleset.StoredAsset != null)
					combatant.Inventory.Changed -= notify;
			}
			else if (ShortcutType.Ability == this.type)
			{
				if (this.ability.StoredAsset != null)
					combatant.Events.AbilitiesChangedSimple -= notify;
			}
			else if (ShortcutType.Attack == this.type)
			{
				if (this.attackUseAbility)
				{
					combatant.Events.AttackChangedSimple -= notify;
				}
			}
			else if (ShortcutType.CounterAttack == this.type)
			{
				// Mirrors the counter subscription, so the delegate leaves AttackChangedSimple
				// only if counterUseAbility is still set.
				if (this.counterUseAbility)
				{
					combatant.Events.AttackChangedSimple -= notify;
				}
			}
		}
	}
}
