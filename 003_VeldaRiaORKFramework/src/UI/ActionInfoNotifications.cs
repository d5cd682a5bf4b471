/*
 * Holds the settings for on-screen texts that announce what a combatant does in combat: the UI box
 * and how long it stays visible, whether the text is placed at the combatant (child object,
 * offset, update or reopen) or uses a layout, where texts may appear (field or selected battle
 * systems), and one ActionInfo text template per kind of action, each with a default such as
 * "<username> attacks". SetData loads stored settings, hands the child object settings the data
 * under a key name, and clears the cached layout. DisplayInfoTexts decides whether texts are shown
 * at the current moment, and GetLayout resolves the layout from infoLayout on first use and keeps
 * it until the next SetData call.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Action info notifications ORK data
    /// </summary>
	public class ActionInfoNotifications : BaseData
    {
		/// <summary>
        /// Used layout
        /// </summary>
		protected UIBaseLayout usedLayout;

        /// <summary>
        /// Queue infos
        /// </summary>
		public NotificationQueueSettings queueInfos =
			new NotificationQueueSettings();

        /// <summary>
        /// UI box
        /// </summary>
		[EditorHelp("UI Box", "Select the UI box used to display the " +
			"notification.", "")]
		[EditorSeparator]
		public UIBoxSelection infoBox = new UIBoxSelection();
        /// <summary>
        /// Visibility time
        /// </summary>
		[EditorHelp("Visibility Time (s)", "The time in seconds the " +
			"notification will be displayed.", "")]
		[EditorLimit(0.0f)]
		public float infoTime = 3.0f;
        /// <summary>
        /// Display at a combatant
        /// </summary>
		[EditorHelp("Display At Combatant", "The notification will be " +
			"displayed at the position of the combatant.\n" +
			"If disabled, the UI box position is used.", "")]
		[EditorSeparator]
		public bool infoAtCom = false;
        /// <summary>
        /// Update the info at the combatant
        /// </summary>
		[EditorHelp("Update Info", "If a combatant already shows an info " +
			"text, the text will be updated.\nIf disabled, " +
			"the old notification will be closed and the new notification " +
			"opened (i.e. the UI box).", "")]
		[EditorCondition("infoAtCom", true)]
		public bool infoComUpdate = true;
        /// <summary>
        /// Child object
        /// </summary>
		[EditorHelp("Child Object", "Use a child object of the combatant " +
			"to position the notification", "")]
        public ChildObjectSettings childObject = new ChildObjectSettings();
        /// <summary>
        /// Position offset
        /// </summary>
		[EditorHelp("Offset", "Offset added to the game object's position.", "")]
		public Vector2 infoPosOff = Vector2.zero;
        /// <summary>
        /// Info layout
        /// </summary>
		[EditorElseCondition]
		[EditorEndCondition]
        public UILayoutSelection infoLayout = new UILayoutSelection();
        /// <summary>
        /// Info in field
        /// </summary>
		[EditorHelp("Field", "The notifications will be displayed " +
			"in the field (i.e. outside of battles).", "")]
        [EditorSeparator]
		[EditorTitleLabel("Show In")]
		public bool infoInField = false;
        /// <summary>
        /// Info battle Systems
        /// </summary>
		public BattleSystemCheck infoBattleSystem = new BattleSystemCheck();
        /// <summary>
        /// Attack info
        /// </summary>
		[EditorFoldout("Attack Info", "Define the text used for base attacks.", "")]
		[EditorEndFoldout]
		[EditorLabel("User Content:\n" +
            "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
            "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'\n" +
            "Action Content:\n" +
            "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
            "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
            "Target:\n" +
            "<targetname> = name, <targetshortname> = short name, <targetdescription> = description, <targeticon> = icon, <targetcustomcontent=KEY> = custom content 'KEY'\n" +
            "<targettypename> = type name, <targettypeshortname> = type short name, <targettypedescription> = type description, <targettypeicon> = type icon, <targettypecustomcontent=KEY> = type custom content 'KEY'\n" +
            "<targetnames> = names of multiple targets (as defined in 'UI > Text Display Settings')")]
        [EditorLanguageExport("AttackInfo")]
		public ActionInfo attackInfo = new ActionInfo(
			"<username> attacks");
        /// <summary>
        /// Ability info
        /// </summary>
        [EditorFoldout("Ability Info", "Define the text used for abilities.", "")]
        [EditorEndFoldout]
		[EditorLabel("User Content:\n" +
            "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
            "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'\n" +
            "Action Content:\n" +
            "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
            "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
            "Target:\n" +
            "<targetname> = name, <targetshortname> = short name, <targetdescription> = description, <targeticon> = icon, <targetcustomcontent=KEY> = custom content 'KEY'\n" +
            "<targettypename> = type name, <targettypeshortname> = type short name, <targettypedescription> = type description, <targettypeicon> = type icon, <targettypecustomcontent=KEY> = type custom content 'KEY'\n" +
            "<targetnames> = names of multiple targets (as defined in 'UI > Text Display Settings')")]
        [EditorLanguageExport("AbilityInfo")]
        public ActionInfo abilityInfo = new ActionInfo(
			"<username> uses <name>");
        /// <summary>
        /// Item info
        /// </summary>
        [EditorFoldout("Item Info", "Define the text used for items.", "")]
        [EditorEndFoldout]
		[EditorLabel("User Content:\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'\n" +
			"Action Content:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"Target:\n" +
			"<targetname> = name, <targetshortname> = short name, <targetdescription> = description, <targeticon> = icon, <targetcustomcontent=KEY> = custom content 'KEY'\n" +
			"<targettypename> = type name, <targettypeshortname> = type short name, <targettypedescription> = type description, <targettypeicon> = type icon, <targettypecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<targetnames> = names of multiple targets (as defined in 'UI > Text Display Settings')")]
		[EditorLanguageExport("ItemInfo")]
        public ActionInfo itemInfo = new ActionInfo(
			"<username> uses <name>");
        /// <summary>
        /// Defend info
        /// </summary>
        [EditorFoldout("Defend Info", "Define the text used for defending.", "")]
        [EditorEndFoldout]
        [EditorLabel("User Content:\n" +
            "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
            "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'\n" +
            "Action Content:\n" +
            "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'")]
        [EditorLanguageExport("DefendInfo")]
        public ActionInfo defendInfo = new ActionInfo(
			"<username> defends");
        /// <summary>
        /// Escape info
        /// </summary>
        [EditorFoldout("Escape Info", "Define the text used for escaping.", "")]
        [EditorEndFoldout]
        [EditorLabel("User Content:\n" +
            "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
            "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'\n" +
            "Action Content:\n" +
            "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'")]
        [EditorLanguageExport("EscapeInfo")]
        public ActionInfo escapeInfo = new ActionInfo(
			"<username> tries to escape");
        /// <summary>
        /// Counter info
        /// </summary>
        [EditorFoldout("Counter Info", "Define the text used for counter attacks.", "")]
        [EditorEndFoldout]
		[EditorLabel("User Content:\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'\n" +
			"Action Content:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
            "Target:\n" +
            "<targetname> = name, <targetshortname> = short name, <targetdescription> = description, <targeticon> = icon, <targetcustomcontent=KEY> = custom content 'KEY'\n" +
            "<targettypename> = type name, <targettypeshortname> = type short name, <targettypedescription> = type description, <targettypeicon> = type icon, <targettypecustomcontent=KEY> = type custom content 'KEY'\n" +
            "<targetnames> = names of multiple targets (as defined in 'UI > Text Display Settings')")]
		[EditorLanguageExport("CounterInfo")]
        public ActionInfo counterInfo = new ActionInfo(
			"<username> counters");
        /// <summary>
        /// Death info
        /// </summary>
        [EditorFoldout("Death Info", "Define the text used for dying.", "")]
        [EditorEndFoldout]
		[EditorLabel("User Content:\n" +
            "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
            "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'\n" +
			"Action Content:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'")]
		[EditorLanguageExport("DeathInfo")]
        public ActionInfo deathInfo = new ActionInfo(
			"<username> dies");
        /// <summary>
        /// None info
        /// </summary>
        [EditorFoldout("Do Nothing Info", "Define the text used for doing nothing " +
			"(none action).", "")]
        [EditorEndFoldout]
		[EditorLabel("User Content:\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'\n" +
			"Action Content:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'")]
		[EditorLanguageExport("NoneInfo")]
        public ActionInfo noneInfo = new ActionInfo(
			"<username> does nothing");
        /// <summary>
        /// Change member info
        /// </summary>
        [EditorFoldout("Change Member Info", "Define the text used for changing " +
			"group members.", "")]
        [EditorEndFoldout]
		[EditorLabel("User Content:\n" +
            "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
            "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'\n" +
			"Change Member Content:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorLanguageExport("ChangeMemberInfo")]
        public ActionInfo changeMemberInfo = new ActionInfo(
			"<username> is exchanged for <name>");
        /// <summary>
        /// Join battle info
        /// </summary>
        [EditorFoldout("Join Battle Info", "Define the text used for joining a battle.", "")]
        [EditorEndFoldout]
		[EditorLabel("User Content:\n" +
            "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
            "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'\n" +
            "\nAction Content:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'")]
		[EditorLanguageExport("JoinBattleInfo")]
        public ActionInfo joinBattleInfo = new ActionInfo(
			"<username> joins the battle");

		/// <summary>
		/// Grid move info
		/// </summary>
		[EditorFoldout("Grid Move Info", "Define the text used for grid movement.", "")]
		[EditorEndFoldout]
		[EditorLabel("User Content:\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'\n" +
			"Target Content:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'")]
		[EditorLanguageExport("GridMoveInfo")]
		public ActionInfo gridMoveInfo = new ActionInfo(
			"<username> moves");

        /// <summary>
        /// Steal item info
        /// </summary>
        [EditorFoldout("Steal Item Info", "Define the text used for stealing an item.", "")]
        [EditorEndFoldout]
        [EditorLabel("User Content:\n" +
            "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
            "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'\n" +
            "Item Content:\n" +
            "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
            "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
            "Target:\n" +
            "<targetname> = name, <targetshortname> = short name, <targetdescription> = description, <targeticon> = icon, <targetcustomcontent=KEY> = custom content 'KEY'\n" +
            "<targettypename> = type name, <targettypeshortname> = type short name, <targettypedescription> = type description, <targettypeicon> = type icon, <targettypecustomcontent=KEY> = type custom content 'KEY'")]
        [EditorLanguageExport("StealItemInfo")]
        public ActionInfo stealItemInfo = new ActionInfo(
			"<username> steals <name>");
        /// <summary>
        /// Fail to steal item info
        /// </summary>
        [EditorFoldout("Steal Item Fail Info", "Define the text used for failing to steal " +
			"an item.", "")]
        [EditorEndFoldout]
		[EditorLabel("User Content:\n" +
            "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
            "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'\n" +
            "Target:\n" +
            "<targetname> = name, <targetshortname> = short name, <targetdescription> = description, <targeticon> = icon, <targetcustomcontent=KEY> = custom content 'KEY'\n" +
            "<targettypename> = type name, <targettypeshortname> = type short name, <targettypedescription> = type description, <targettypeicon> = type icon, <targettypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorLanguageExport("StealItemFailInfo")]
        public ActionInfo stealItemFailInfo = new ActionInfo(
			"<username> fails to steal");
        /// <summary>
        /// Steal item nothing info
        /// </summary>
        [EditorFoldout("Steal Item Nothing Info", "Define the text used when there is no " +
			"item to steal (i.e. target doesn't allow stealing an item).", "")]
        [EditorEndFoldout]
		[EditorLabel("User Content:\n" +
            "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
            "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'\n" +
            "Target:\n" +
            "<targetname> = name, <targetshortname> = short name, <targetdescription> = description, <targeticon> = icon, <targetcustomcontent=KEY> = custom content 'KEY'\n" +
            "<targettypename> = type name, <targettypeshortname> = type short name, <targettypedescription> = type description, <targettypeicon> = type icon, <targettypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorLanguageExport("StealItemNothingInfo")]
        public ActionInfo stealItemNothingInfo = new ActionInfo(
			"<username> fails to steal");
        /// <summary>
        /// Steal currency info
        /// </summary>
        [EditorFoldout("Steal Currency Info", "Define the text used for stealing " +
			"currency.", "")]
        [EditorEndFoldout]
		[EditorLabel("User Content:\n" +
            "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
            "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'\n" +
            "Currency Content:\n" +
			"<quantity> = quantity\n" +
            "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
            "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
            "Target:\n" +
            "<targetname> = name, <targetshortname> = short name, <targetdescription> = description, <targeticon> = icon, <targetcustomcontent=KEY> = custom content 'KEY'\n" +
            "<targettypename> = type name, <targettypeshortname> = type short name, <targettypedescription> = type description, <targettypeicon> = type icon, <targettypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorLanguageExport("StealCurrencyInfo")]
        public ActionInfo stealCurrencyInfo = new ActionInfo(
			"<username> steals <quantity> <name>");
        /// <summary>
        /// Fail to steal currency info
        /// </summary>
        [EditorFoldout("Steal Currency Fail Info", "Define the text used for failing to steal " +
			"currency.", "")]
        [EditorEndFoldout]
		[EditorLabel("User Content:\n" +
            "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
            "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'\n" +
			"Currency Content:\n" +
            "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
            "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"Target:\n" +
            "<targetname> = name, <targetshortname> = short name, <targetdescription> = description, <targeticon> = icon, <targetcustomcontent=KEY> = custom content 'KEY'\n" +
            "<targettypename> = type name, <targettypeshortname> = type short name, <targettypedescription> = type description, <targettypeicon> = type icon, <targettypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorLanguageExport("StealCurrencyFailInfo")]
        public ActionInfo stealCurrencyFailInfo = new ActionInfo(
			"<username> fails to steal <name>");
        /// <summary>
        /// Steal currency nothing info
        /// </summary>
        [EditorFoldout("Steal Currency Nothing Info",
            "Define the text used when there is no currency to steal " +
            "(i.e. target doesn't allow stealing currency).", "")]
        [EditorEndFoldout]
		[EditorLabel("User Content:\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'\n" +
			"Currency Content:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"Target:\n" +
			"<targetname> = name, <targetshortname> = short name, <targetdescription> = description, <targeticon> = icon, <targetcustomcontent=KEY> = custom content 'KEY'\n" +
			"<targettypename> = type name, <targettypeshortname> = type short name, <targettypedescription> = type description, <targettypeicon> = type icon, <targettypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorLanguageExport("StealCurrencyNothingInfo")]
        public ActionInfo stealCurrenyNothingInfo = new ActionInfo(
			"<username> fails to steal <name>");

        /// <summary>
        /// Sets the used data
        /// </summary>
        /// <param name="data">ORK data</param>
        public override void SetData(DataObject data)
        {
            // Lets the base class apply the stored data first, so the steps below work on the
            // settings as they were just loaded rather than on the defaults set in the field
            // initializers.
            base.SetData(data);

            // Gives the child object settings the same data together with the key "infoChildName",
            // so they can pick up a value stored under that key; this runs after the base call
            // because it reads from the data that was just applied.
            childObject.Upgrade(data, "infoChildName");

			// Drops the cached layout because infoLayout may have changed with the new data;
			// without this, GetLayout would keep returning the layout resolved from the previous
			// settings.
			usedLayout = null;
        }
        /// <summary>
        /// Returns if to display action information texts right now
        /// </summary>
        /// <returns>The result</returns>
        public bool DisplayInfoTexts()
        {
            // A non-null battle system is taken to mean a battle is running, which selects the
            // battle rules below; otherwise the field flag is used.
            if (ORK.Battle.System != null)
            {
                // During a battle only the battle system check decides and infoInField is ignored,
                // so with infoInField set to true a battle whose system fails the check still
                // shows no texts.
                return infoBattleSystem.Check();
            }

            // Outside a battle the field flag alone decides; it defaults to false, so without
            // changing it no action texts appear outside battles.
            return this.infoInField;
        }

		/// <summary>
		/// Returns the used layout to show the notification
		/// </summary>
		/// <returns>The used layout</returns>
		public virtual UIBaseLayout GetLayout()
		{
			// Resolves the layout lazily on the first call after construction or SetData; if the
			// lookup yields null, the cache stays empty and every later call repeats the lookup.
			if (usedLayout == null)
			{
				// Stores the layout taken from infoLayout so later calls reuse the same instance
				// instead of looking it up again.
				usedLayout = this.infoLayout.GetScreen();
			}

			// Returns the cached instance, so all callers share one layout object until SetData
			// clears it; subclasses may override this method to supply a different layout.
			return usedLayout;
		}
    }
}
