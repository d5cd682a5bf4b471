/*
 * Holds every console setting as one BaseData object: base switches and line limits, a display
 * flag per line category, combatant ranges for five categories, and a default text object for each
 * kind of console line. Every field gets its default from its initializer, so the empty
 * constructor already yields a complete, usable set of settings. The editor attributes group the
 * fields into foldouts and show dependent fields only while their switch is on. The default texts
 * use angle-bracket placeholders such as <username>, <name>, <targetnames> and <quantity> for the
 * values of each line.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Console settings: whether and where console lines are shown and the default texts of every
	/// console line the game adds.
	/// </summary>
	public class ConsoleSettings : BaseData
	{
		/// <summary>
		/// This opens the "Base Settings" foldout, which stays open through afterLineText, where
		/// EditorEndFoldout closes it.
		/// </summary>
		[EditorHelp("Use Console", "Console lines are added to the game's console.", "")]
		[EditorFoldout("Base Settings", "Base settings of the console.", "")]
		public bool useConsole = true;

		[EditorHelp("Unity Console", "Console lines are also logged to the Unity console while running in the editor.", "")]
		public bool unityConsole = false;

		/// <summary>
		/// Combatant consoles are a separate switch from useConsole, so combatant lines can still
		/// be collected with the game's console turned off.
		/// </summary>
		[EditorHelp("Use Combatant Consoles", "Console lines of combatants are added to the combatants' own consoles, " +
			"even if the game's console is disabled.", "")]
		public bool useCombatantConsoles = false;

		/// <summary>
		/// EditorLimit(1) sets a lower bound of 1 in the editor, so a console type always keeps at
		/// least one line.
		/// </summary>
		[EditorHelp("Max Lines", "The maximum number of lines a console type keeps.\n" +
			"The oldest line is removed when a new line exceeds the limit.", "")]
		[EditorSeparator]
		[EditorLimit(1)]
		public int maxLines = 100;

		/// <summary>
		/// This limit is separate from maxLines, so combatant consoles can stay much shorter than
		/// the game's console; the defaults are 20 and 100.
		/// </summary>
		[EditorHelp("Max Lines (Combatant)", "The maximum number of lines a console type of a combatant's console keeps.", "")]
		[EditorLimit(1)]
		public int maxLinesCombatant = 20;

		/// <summary>
		/// EditorSeparator only draws a divider in the inspector and does not change the value.
		/// </summary>
		[EditorHelp("Auto Remove Lines", "Lines are removed automatically after a time.", "")]
		[EditorSeparator]
		public bool autoRemoveLines = false;

		/// <summary>
		/// This field is shown only while autoRemoveLines is on. Its limit of 0.0 keeps the
		/// interval from going negative.
		/// </summary>
		[EditorHelp("Remove Every (s)", "The time in seconds after which the oldest line is removed.", "")]
		[EditorIndent]
		[EditorCondition("autoRemoveLines", true)]
		[EditorEndCondition]
		[EditorLimit(0.0f)]
		public float autoRemoveEvery = 5.0f;

		/// <summary>
		/// The text starts empty by default, so nothing is added before a line unless one is set.
		/// </summary>
		[EditorHelp("Before Line Text", "The text added before every console line.", "")]
		[EditorSeparator]
		public LanguageData<TextContent> beforeLineText = new LanguageData<TextContent>("");

		/// <summary>
		/// The text starts empty by default. EditorEndFoldout closes the base settings group here.
		/// </summary>
		[EditorHelp("After Line Text", "The text added after every console line.", "")]
		[EditorEndFoldout]
		public LanguageData<TextContent> afterLineText = new LanguageData<TextContent>("");

		// display
		[EditorHelp("Display Actions", "Console lines for actions are displayed.", "")]
		public bool displayActions = true;

		/// <summary>
		/// Each display flag switches one line category on its own. All of them default to true, so
		/// every category shows until one is turned off.
		/// </summary>
		[EditorHelp("Display Status Effects", "Console lines for status effects are displayed.", "")]
		public bool displayStatus = true;

		/// <summary>
		/// This one flag covers all six inventory texts below: items, equipment and currency, both
		/// added and removed.
		/// </summary>
		[EditorHelp("Display Inventory", "Console lines for inventory are displayed.", "")]
		public bool displayInventory = true;

		/// <summary>
		/// This flag sits next to levelUpRange, which limits the same level up lines to combatants
		/// within range.
		/// </summary>
		[EditorHelp("Display Level Ups", "Console lines for level ups are displayed.", "")]
		public bool displayLevelUp = true;

		/// <summary>
		/// This flag covers the class and class slot texts.
		/// </summary>
		[EditorHelp("Display Classes", "Console lines for classes are displayed.", "")]
		public bool displayClass = true;

		/// <summary>
		/// Learning lines are the crafting recipe learning and log learning texts; the learning
		/// range below applies to them too.
		/// </summary>
		[EditorHelp("Display Learning", "Console lines for learning are displayed.", "")]
		public bool displayLearning = true;

		/// <summary>
		/// Forgetting has its own flag and range, separate from learning, so forgotten recipes and
		/// removed logs can be hidden while learned ones stay shown.
		/// </summary>
		[EditorHelp("Display Forgetting", "Console lines for forgetting are displayed.", "")]
		public bool displayForgetting = true;

		/// <summary>
		/// The quest and quest task texts below use the ConsoleTextLearning type, like the log
		/// texts.
		/// </summary>
		[EditorHelp("Display Quests", "Console lines for quests are displayed.", "")]
		public bool displayQuests = true;

		/// <summary>
		/// Initial quest tasks are switched apart from other quest lines, so the tasks a new quest
		/// starts with can be hidden on their own.
		/// </summary>
		[EditorHelp("Display Initial Quest Tasks", "Console lines for initial quest tasks are displayed.", "")]
		public bool displayInitialTasks = true;

		// ranges
		[EditorFoldout("Action Range", "Action lines are only added for combatants within this range.", "")]
		[EditorEndFoldout]
		public ConsoleRange actionRange = new ConsoleRange();

		/// <summary>
		/// This class holds five ranges (action, status effect, level up, learning, forgetting).
		/// Inventory, class, AI and quest lines have no range field here.
		/// </summary>
		[EditorFoldout("Status Effect Range", "Status Effect lines are only added for combatants within this range.", "")]
		[EditorEndFoldout]
		public ConsoleRange statusRange = new ConsoleRange();

		[EditorFoldout("Level Up Range", "Level Up lines are only added for combatants within this range.", "")]
		[EditorEndFoldout]
		public ConsoleRange levelUpRange = new ConsoleRange();

		[EditorFoldout("Learning Range", "Learning lines are only added for combatants within this range.", "")]
		[EditorEndFoldout]
		public ConsoleRange learningRange = new ConsoleRange();

		[EditorFoldout("Forgetting Range", "Forgetting lines are only added for combatants within this range.", "")]
		[EditorEndFoldout]
		public ConsoleRange forgettingRange = new ConsoleRange();

		// actions
		[EditorFoldout("Add Action Text", "The text displayed when an item action is added.", "")]
		[EditorEndFoldout]
		public ConsoleTextActionPreview actionAddItem = new ConsoleTextActionPreview("<username> will use <name>.");

		/// <summary>
		/// Item use and casting use the preview text type, while defend, escape and death below use
		/// the simple type with only &lt;username&gt;.
		/// </summary>
		[EditorFoldout("Item Action Text", "The text displayed when an item is used.", "")]
		[EditorEndFoldout]
		public ConsoleTextActionPreview actionItem = new ConsoleTextActionPreview("<username> uses <name> on <targetnames>.");

		[EditorFoldout("Cast Text", "The text displayed when casting starts.", "")]
		[EditorEndFoldout]
		public ConsoleTextActionPreview actionCast = new ConsoleTextActionPreview("<username> casts <name>.");

		/// <summary>
		/// This text names the same &lt;username&gt; and &lt;name&gt; as the cast text, so a
		/// started and a canceled cast read as a pair.
		/// </summary>
		[EditorFoldout("Cast Cancel Text", "The text displayed when casting is canceled.", "")]
		[EditorEndFoldout]
		public ConsoleTextActionPreview actionCastCancel = new ConsoleTextActionPreview("<username> stops casting <name>.");

		[EditorFoldout("Defend Text", "The text displayed when a combatant defends.", "")]
		[EditorEndFoldout]
		public ConsoleTextActionSimple actionDefend = new ConsoleTextActionSimple("<username> defends.");

		[EditorFoldout("Escape Text", "The text displayed when a combatant tries to escape.", "")]
		[EditorEndFoldout]
		public ConsoleTextActionSimple actionEscape = new ConsoleTextActionSimple("<username> tries to escape.");

		[EditorFoldout("Death Text", "The text displayed when a combatant dies.", "")]
		[EditorEndFoldout]
		public ConsoleTextActionSimple actionDeath = new ConsoleTextActionSimple("<username> dies.");

		/// <summary>
		/// These settings shape what the &lt;targetchanges&gt; placeholder shows in action texts.
		/// No default action text here uses that placeholder.
		/// </summary>
		[EditorFoldout("Status Value Changes", "The display of status value changes in action texts (<targetchanges>).", "")]
		[EditorEndFoldout]
		public StatusValueChangeDisplay actionStatusValueChanges = new StatusValueChangeDisplay();

		/// <summary>
		/// This switch decides where &lt;targetnames&gt; gets its name list from: actionTargetNames
		/// when on, the text display settings when off.
		/// </summary>
		[EditorHelp("Own Target Names", "Use own settings for the target names (<targetnames>) of action texts.\n" +
			"If disabled, the combatant name list of the text display settings is used.", "")]
		public bool ownActionTargetNames = false;

		/// <summary>
		/// This field is shown only while ownActionTargetNames is on.
		/// </summary>
		[EditorCondition("ownActionTargetNames", true)]
		[EditorEndCondition]
		[EditorFoldout("Action Target Names", "The names of the targets of an action.", "")]
		[EditorEndFoldout]
		public CombatantNameListSettings actionTargetNames = new CombatantNameListSettings();

		// status effects
		[EditorFoldout("Apply Effect", "The text displayed for a status effect.", "")]
		[EditorEndFoldout]
		public ConsoleTextStatusEffect statusApplyEffect = new ConsoleTextStatusEffect("<username> is affected by <name>.");

		/// <summary>
		/// Reapply uses the same ConsoleTextStatusEffect type as apply but puts &lt;name&gt; first,
		/// so the effect name leads the line.
		/// </summary>
		[EditorFoldout("Reapply Effect", "The text displayed for a status effect.", "")]
		[EditorEndFoldout]
		public ConsoleTextStatusEffect statusReapplyEffect = new ConsoleTextStatusEffect("<name> is applied to <username> again.");

		[EditorFoldout("Remove Effect", "The text displayed for a status effect.", "")]
		[EditorEndFoldout]
		public ConsoleTextStatusEffect statusRemoveEffect = new ConsoleTextStatusEffect("<name> is removed from <username>.");

		[EditorFoldout("Miss Effect", "The text displayed for a status effect.", "")]
		[EditorEndFoldout]
		public ConsoleTextStatusEffect statusMissEffect = new ConsoleTextStatusEffect("<name> misses <username>.");

		/// <summary>
		/// All five status effect texts share one type and the &lt;username&gt; and &lt;name&gt;
		/// placeholders, differing only in wording.
		/// </summary>
		[EditorFoldout("Immune Effect", "The text displayed for a status effect.", "")]
		[EditorEndFoldout]
		public ConsoleTextStatusEffect statusImmuneEffect = new ConsoleTextStatusEffect("<username> is immune to <name>.");

		// inventory
		[EditorFoldout("Add Item", "The text displayed for an inventory change.", "")]
		[EditorEndFoldout]
		public ConsoleTextInventory inventoryAddItem = new ConsoleTextInventory("<usernames> obtained <quantity> <name>.");

		/// <summary>
		/// Each inventory change kind has its own field. The add texts all default to "obtained"
		/// and the remove texts all default to "lost".
		/// </summary>
		[EditorFoldout("Remove Item", "The text displayed for an inventory change.", "")]
		[EditorEndFoldout]
		public ConsoleTextInventory inventoryRemoveItem = new ConsoleTextInventory("<usernames> lost <quantity> <name>.");

		[EditorFoldout("Add Equipment", "The text displayed for an inventory change.", "")]
		[EditorEndFoldout]
		public ConsoleTextInventory inventoryAddEquipment = new ConsoleTextInventory("<usernames> obtained <quantity> <name>.");

		[EditorFoldout("Remove Equipment", "The text displayed for an inventory change.", "")]
		[EditorEndFoldout]
		public ConsoleTextInventory inventoryRemoveEquipment = new ConsoleTextInventory("<usernames> lost <quantity> <name>.");

		[EditorFoldout("Add Currency", "The text displayed for an inventory change.", "")]
		[EditorEndFoldout]
		public ConsoleTextInventory inventoryAddCurrency = new ConsoleTextInventory("<usernames> obtained <quantity> <name>.");

		[EditorFoldout("Remove Currency", "The text displayed for an inventory change.", "")]
		[EditorEndFoldout]
		public ConsoleTextInventory inventoryRemoveCurrency = new ConsoleTextInventory("<usernames> lost <quantity> <name>.");

		/// <summary>
		/// This works like ownActionTargetNames but for the &lt;usernames&gt; placeholder of the
		/// six inventory texts.
		/// </summary>
		[EditorHelp("Own Owner Names", "Use own settings for the owner names (<usernames>) of inventory texts.\n" +
			"If disabled, the combatant name list of the text display settings is used.", "")]
		public bool ownInventoryOwnerNames = false;

		/// <summary>
		/// This field is shown only while ownInventoryOwnerNames is on.
		/// </summary>
		[EditorCondition("ownInventoryOwnerNames", true)]
		[EditorEndCondition]
		[EditorFoldout("Inventory Owner Names", "The names of the owners of an inventory.", "")]
		[EditorEndFoldout]
		public CombatantNameListSettings inventoryOwnerNames = new CombatantNameListSettings();

		/// <summary>
		/// The durability texts use &lt;durabilitychange&gt; for the amount. The outworn text has
		/// no amount.
		/// </summary>
		[EditorFoldout("Durability Increase", "The text displayed for an equipment durability change.", "")]
		[EditorEndFoldout]
		public ConsoleTextDurability durabilityIncreaseEquipment = new ConsoleTextDurability("<name> of <username> gains <durabilitychange> durability.");

		[EditorFoldout("Durability Decrease", "The text displayed for an equipment durability change.", "")]
		[EditorEndFoldout]
		public ConsoleTextDurability durabilityDecreaseEquipment = new ConsoleTextDurability("<name> of <username> loses <durabilitychange> durability.");

		[EditorFoldout("Durability Outworn", "The text displayed for an equipment durability change.", "")]
		[EditorEndFoldout]
		public ConsoleTextDurability durabilityOutwornEquipment = new ConsoleTextDurability("<name> of <username> is outworn.");

		// AI
		[EditorFoldout("AI Behaviour Added", "The text displayed for an AI behaviour or AI ruleset change.", "")]
		[EditorEndFoldout]
		public ConsoleTextAI aiBehaviourAdd = new ConsoleTextAI("Obtained <quantity> <name>.");

		/// <summary>
		/// The four AI texts share two default strings; behaviours and rulesets differ only in
		/// which field is used.
		/// </summary>
		[EditorFoldout("AI Behaviour Removed", "The text displayed for an AI behaviour or AI ruleset change.", "")]
		[EditorEndFoldout]
		public ConsoleTextAI aiBehaviourRemove = new ConsoleTextAI("Lost <quantity> <name>.");

		[EditorFoldout("AI Ruleset Added", "The text displayed for an AI behaviour or AI ruleset change.", "")]
		[EditorEndFoldout]
		public ConsoleTextAI aiRulesetAdd = new ConsoleTextAI("Obtained <quantity> <name>.");

		[EditorFoldout("AI Ruleset Removed", "The text displayed for an AI behaviour or AI ruleset change.", "")]
		[EditorEndFoldout]
		public ConsoleTextAI aiRulesetRemove = new ConsoleTextAI("Lost <quantity> <name>.");

		// level up
		[EditorFoldout("Level Up Combatant", "The text displayed when a combatant reaches a new level (<level>).", "")]
		[EditorEndFoldout]
		public ConsoleTextCombatant levelUpCombatant = new ConsoleTextCombatant("<name> reached level <level>.");

		/// <summary>
		/// Level up combatant uses ConsoleTextCombatant with &lt;name&gt; as the combatant, while
		/// the ability, class and equipment texts add &lt;username&gt; for the owner.
		/// </summary>
		[EditorFoldout("Level Up Ability", "The text displayed when it reaches a new level (<level>).", "")]
		[EditorEndFoldout]
		public ConsoleTextLevelUp levelUpAbility = new ConsoleTextLevelUp("<name> of <username> reached level <level>.");

		[EditorFoldout("Level Up Class", "The text displayed when it reaches a new level (<level>).", "")]
		[EditorEndFoldout]
		public ConsoleTextLevelUp levelUpClass = new ConsoleTextLevelUp("<name> of <username> reached level <level>.");

		[EditorFoldout("Level Up Equipment", "The text displayed when it reaches a new level (<level>).", "")]
		[EditorEndFoldout]
		public ConsoleTextLevelUp levelUpEquipment = new ConsoleTextLevelUp("<name> of <username> reached level <level>.");

		// classes
		[EditorFoldout("Class Added", "The text displayed when a class is added.", "")]
		[EditorEndFoldout]
		public ConsoleTextClass classAdded = new ConsoleTextClass("<username> gained the class <classname>.");

		/// <summary>
		/// Class texts use &lt;classname&gt;, and the class slot texts below use &lt;slotname&gt;
		/// instead of &lt;name&gt;.
		/// </summary>
		[EditorFoldout("Class Removed", "The text displayed when a class is removed.", "")]
		[EditorEndFoldout]
		public ConsoleTextClass classRemoved = new ConsoleTextClass("<username> lost the class <classname>.");

		[EditorFoldout("Class Slot Added", "The text displayed when a class slot is added.", "")]
		[EditorEndFoldout]
		public ConsoleTextClassSlot classSlotAdded = new ConsoleTextClassSlot("<username> gained the class slot <slotname>.");

		[EditorFoldout("Class Slot Removed", "The text displayed when a class slot is removed.", "")]
		[EditorEndFoldout]
		public ConsoleTextClassSlot classSlotRemoved = new ConsoleTextClassSlot("<username> lost the class slot <slotname>.");

		// crafting
		[EditorFoldout("Learn Crafting Recipe", "The text displayed when a crafting recipe is learned.", "")]
		[EditorEndFoldout]
		public ConsoleTextCrafting learnCraftingRecipe = new ConsoleTextCrafting("<username> learned <name>.");

		/// <summary>
		/// The crafting texts use ConsoleTextCrafting, separate from the ConsoleTextLearning type
		/// of the log and quest texts below.
		/// </summary>
		[EditorFoldout("Forget Crafting Recipe", "The text displayed when a crafting recipe is forgotten.", "")]
		[EditorEndFoldout]
		public ConsoleTextCrafting forgetCraftingRecipe = new ConsoleTextCrafting("<username> forgot <name>.");

		// logs
		[EditorFoldout("Learn Log", "The text displayed for a log change.", "")]
		[EditorEndFoldout]
		public ConsoleTextLearning learnLog = new ConsoleTextLearning("New log: <name>.");

		[EditorFoldout("Learn Log Update", "The text displayed for a log change.", "")]
		[EditorEndFoldout]
		public ConsoleTextLearning learnLogUpdate = new ConsoleTextLearning("Log updated: <name>.");

		[EditorFoldout("Forget Log", "The text displayed for a log change.", "")]
		[EditorEndFoldout]
		public ConsoleTextLearning forgetLog = new ConsoleTextLearning("Log removed: <name>.");

		/// <summary>
		/// Log texts come in four variants: a new log, an update, a removed log and a removed
		/// update text.
		/// </summary>
		[EditorFoldout("Forget Log Update", "The text displayed for a log change.", "")]
		[EditorEndFoldout]
		public ConsoleTextLearning forgetLogUpdate = new ConsoleTextLearning("Log text removed: <name>.");

		// quests
		[EditorFoldout("Add Quest", "The text displayed for a quest or quest task change.", "")]
		[EditorEndFoldout]
		public ConsoleTextLearning addQuest = new ConsoleTextLearning("New quest: <name>.");

		/// <summary>
		/// The six quest texts and four task texts follow the same "Quest/Task state:
		/// &lt;name&gt;." pattern, one field per state change.
		/// </summary>
		[EditorFoldout("Remove Quest", "The text displayed for a quest or quest task change.", "")]
		[EditorEndFoldout]
		public ConsoleTextLearning removeQuest = new ConsoleTextLearning("Quest removed: <name>.");

		[EditorFoldout("Inactivate Quest", "The text displayed for a quest or quest task change.", "")]
		[EditorEndFoldout]
		public ConsoleTextLearning inactivateQuest = new ConsoleTextLearning("Quest inactive: <name>.");

		[EditorFoldout("Activate Quest", "The text displayed for a quest or quest task change.", "")]
		[EditorEndFoldout]
		public ConsoleTextLearning activateQuest = new ConsoleTextLearning("Quest active: <name>.");

		[EditorFoldout("Finish Quest", "The text displayed for a quest or quest task change.", "")]
		[EditorEndFoldout]
		public ConsoleTextLearning finishQuest = new ConsoleTextLearning("Quest finished: <name>.");

		[EditorFoldout("Fail Quest", "The text displayed for a quest or quest task change.", "")]
		[EditorEndFoldout]
		public ConsoleTextLearning failQuest = new ConsoleTextLearning("Quest failed: <name>.");

		[EditorFoldout("Inactivate Task", "The text displayed for a quest or quest task change.", "")]
		[EditorEndFoldout]
		public ConsoleTextLearning inactivateTask = new ConsoleTextLearning("Task inactive: <name>.");

		/// <summary>
		/// There is no text for a removed task, only for inactive, active, finished and failed
		/// ones.
		/// </summary>
		[EditorFoldout("Activate Task", "The text displayed for a quest or quest task change.", "")]
		[EditorEndFoldout]
		public ConsoleTextLearning activateTask = new ConsoleTextLearning("Task active: <name>.");

		[EditorFoldout("Finish Task", "The text displayed for a quest or quest task change.", "")]
		[EditorEndFoldout]
		public ConsoleTextLearning finishTask = new ConsoleTextLearning("Task finished: <name>.");

		[EditorFoldout("Fail Task", "The text displayed for a quest or quest task change.", "")]
		[EditorEndFoldout]
		public ConsoleTextLearning failTask = new ConsoleTextLearning("Task failed: <name>.");

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ConsoleSettings"/> class.
		/// </summary>
		public ConsoleSettings()
		{

		}
	}
}
