using System;
using VeldaRia.Makinom;
namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings for inventory notifications and default notification settings.
	/// </summary>
	[Serializable]
    public class InventoryNotificationSettings : Makinom.BaseData
    {
		/// <summary>
		/// Settings for the queue to display the notifications.
		/// </summary>
		public NotificationQueueSettings queue = new NotificationQueueSettings();
		
        #region Inventory

        /// <summary>
		/// When using the game's inventory and the inventory is full, this notification will be displayed.
		/// </summary>
		[Makinom.EditorFoldout("Inventory Notifications", 
			"Changes in the player's inventory can display notifications.", "",
			new string[] { "Inventory Full",
				"This notification will be displayed when an item or equipment can't be added to the player's inventory due to inventory limits.", "" })]
		[Makinom.EditorEndFoldout]
		[Makinom.EditorLabel(
			 "Item:\n" +
			 "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			 "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			 "<quantity> = quantity\n" +
			 "User:\n" +
			 "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			 "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		public InventoryNotification full = new InventoryNotification("Inventory full");

		/// <summary>
		/// This notification will be displayed when an item is added to the player's inventory.
		/// </summary>
		[Makinom.EditorFoldout("Item Added",
			"This notification will be displayed when an item is added to the player's inventory.", "")]
		[Makinom.EditorEndFoldout]
		[Makinom.EditorLabel(
			 "Item:\n" +
			 "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			 "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			 "<quantity> = quantity\n" +
			 "User:\n" +
			 "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			 "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		public InventoryNotification itemAdded = new InventoryNotification("<name> (<quantity>) added");

		/// <summary>
		/// This notification will be displayed when an item is removed from the player's inventory.
		/// </summary>
		[Makinom.EditorFoldout("Item Removed",
			"This notification will be displayed when an item is removed from the player's inventory.", "")]
		[Makinom.EditorEndFoldout]
		[Makinom.EditorLabel(
			  "Item:\n" +
			  "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			  "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			  "<quantity> = quantity\n" +
			  "User:\n" +
			  "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			  "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		public InventoryNotification itemRemoved = new InventoryNotification("<name> (<quantity>) removed");

		/// <summary>
		/// This notification will be displayed when an equipment is added to the player's inventory.
		/// </summary>
		[Makinom.EditorFoldout("Equipment Added",
			"This notification will be displayed when an equipment is added to the player's inventory.", "")]
		[Makinom.EditorEndFoldout]
		[Makinom.EditorLabel(
			 "Equipment:\n" +
			 "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			 "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			 "<quantity> = quantity\n" +
			 "User:\n" +
			 "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			 "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		public InventoryNotification equipmentAdded = new InventoryNotification("<name> (<quantity>) added");

		/// <summary>
		/// This notification will be displayed when an equipment is removed from the player's inventory.
		/// </summary>
		[Makinom.EditorFoldout("Equipment Removed",
			"This notification will be displayed when an equipment is removed from the player's inventory.", "")]
		[Makinom.EditorEndFoldout]
		[Makinom.EditorLabel(
			  "Equipment:\n" +
			  "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			  "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			  "<quantity> = quantity\n" +
			  "User:\n" +
			  "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			  "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		public InventoryNotification equipmentRemoved = new InventoryNotification("<name> (<quantity>) removed");

		/// <summary>
		/// This notification will be displayed when a currency is added to the player's inventory.
		/// </summary>
		[Makinom.EditorFoldout("Currency Added",
			"This notification will be displayed when a currency is added to the player's inventory.", "")]
		[Makinom.EditorEndFoldout]
		[Makinom.EditorLabel(
			 "Currency:\n" +
			 "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			 "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			 "<quantity> = quantity\n" +
			 "User:\n" +
			 "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			 "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		public InventoryNotification currencyAdded = new InventoryNotification("<name> (<quantity>) added");

		/// <summary>
		/// This notification will be displayed when a currency is removed from the player's inventory.
		/// </summary>
		[Makinom.EditorFoldout("Currency Removed",
			"This notification will be displayed when a currency is removed from the player's inventory.", "")]
		[Makinom.EditorEndFoldout]
		[Makinom.EditorLabel(
			  "Currency:\n" +
			  "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			  "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			  "<quantity> = quantity\n" +
			  "User:\n" +
			  "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			  "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		public InventoryNotification currencyRemoved = new InventoryNotification("<name> (<quantity>) removed");

		/// <summary>
		/// When using the AI inventory and the AI behaviour was added, this notification will be displayed.
		/// </summary>
		[Makinom.EditorFoldout("AI Behaviour Added",
			"This notification will be displayed when an AI behaviour is added to the player.", "")]
		[Makinom.EditorEndFoldout]
		[Makinom.EditorLabel(
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<quantity> = quantity")]
		public AINotification aiBehaviourAdded = new AINotification("<name> (<quantity>) added");

		/// <summary>
		/// When using the AI inventory and the AI behaviour was removed, this notification will be displayed.
		/// </summary>
		[Makinom.EditorFoldout("AI Behaviour Removed",
			"This notification will be displayed when a AI behaviour is removed from the player.", "")]
		[Makinom.EditorEndFoldout]
		[Makinom.EditorLabel(
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<quantity> = quantity")]
		public AINotification aiBehaviourRemoved = new AINotification("<name> (<quantity>) removed");

		/// <summary>
		/// When using the AI inventory and the AI ruleset was added, this notification will be displayed.
		/// </summary>
		[Makinom.EditorFoldout("AI Ruleset Added",
			"This notification will be displayed when an AI ruleset is added to the player.", "")]
		[Makinom.EditorEndFoldout]
		[Makinom.EditorLabel(
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<quantity> = quantity")]
		public AINotification aiRulesetAdded = new AINotification("<name> (<quantity>) added");

		/// <summary>
		/// When using the AI inventory and the AI ruleset was removed, this notification will be displayed.
		/// </summary>
		[Makinom.EditorFoldout("AI Ruleset Removed",
			"This notification will be displayed when a AI ruleset is removed from the player.", "")]
		[Makinom.EditorEndFoldout(2)]
		[Makinom.EditorLabel(
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<quantity> = quantity")]
		public AINotification aiRulesetRemoved = new AINotification("<name> (<quantity>) removed");

		#endregion
		#region Equip

		/// <summary>
		/// When equip is enabled, changes in the player's equipment can display this equipment notification.
		/// </summary>
		[Makinom.EditorFoldout("Equipment Notifications",
			"Equipping or unequipping and durability changes of the player's equipment can display notifications.", "",
			new string[] { "Equipment Equipped",
				"This notification will be displayed when an equipment has been equipped.", "" })]
		[Makinom.EditorEndFoldout]
		[Makinom.EditorLabel(
			"Equipment:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<durability> = durability (0), <durability1> = durability (0.0), <durability2> = durability (0.00)\n" +
			"<durabilitymax> = max durability (0), <durabilitymax1> = max durability (0.0), <durabilitymax2> = max durability (0.00)\n" +
			"User:\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		public DurabilityNotification equipmentEquipped = new DurabilityNotification("<username> equipped <name>.");

		/// <summary>
		/// When equip is enabled, changes in the player's equipment can display this equipment notification.
		/// </summary>
		[Makinom.EditorFoldout("Equipment Unequipped",
			"This notification will be displayed when an equipment has been unequipped.", "")]
		[Makinom.EditorEndFoldout]
		[Makinom.EditorLabel(
			"Equipment:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<durability> = durability (0), <durability1> = durability (0.0), <durability2> = durability (0.00)\n" +
			"<durabilitymax> = max durability (0), <durabilitymax1> = max durability (0.0), <durabilitymax2> = max durability (0.00)\n" +
			"User:\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		public DurabilityNotification equipmentUnequipped = new DurabilityNotification("<username> unequipped <name>.");

		/// <summary>
		/// When durability is enabled, and the equipment's durability was increased, this notification will be displayed.
		/// </summary>
		[Makinom.EditorFoldout("Durability Increased",
			"This notification will be displayed when an equipment's durability increased.", "")]
		[Makinom.EditorEndFoldout]
		[Makinom.EditorLabel(
			"Equipment:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<durability> = durability (0), <durability1> = durability (0.0), <durability2> = durability (0.00)\n" +
			"<durabilitymax> = max durability (0), <durabilitymax1> = max durability (0.0), <durabilitymax2> = max durability (0.00)\n" +
			"<durabilitychange> = change (0), <durabilitychange1> = change (0.0), <durabilitychange2> = change (0.00)\n" +
			"User:\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		public DurabilityNotification equipmentIncreaseDurability = new DurabilityNotification("<username>'s <name> durability increased to <durability>.");

		/// <summary>
		/// When durability is enabled, and the equipment's durability was decreased, this notification will be displayed.
		/// </summary>
		[Makinom.EditorFoldout("Durability Decreased",
			"This notification will be displayed when an equipment's durability decreased.", "")]
		[Makinom.EditorEndFoldout]
		[Makinom.EditorLabel(
			"Equipment:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<durability> = durability (0), <durability1> = durability (0.0), <durability2> = durability (0.00)\n" +
			"<durabilitymax> = max durability (0), <durabilitymax1> = max durability (0.0), <durabilitymax2> = max durability (0.00)\n" +
			"<durabilitychange> = change (0), <durabilitychange1> = change (0.0), <durabilitychange2> = change (0.00)\n" +
			"User:\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		public DurabilityNotification equipmentDecreaseDurability = new DurabilityNotification("<username>'s <name> durability dropped to <durability>.");

		/// <summary>
		/// When durability is enabled, and the equipment's durability was 0 (outworn), this notification will be displayed.
		/// </summary>
		[Makinom.EditorFoldout("Equipment Outworn",
			"This notification will be displayed when an equipment is outworn (i.e. durability dropped to 0).", "")]
		[Makinom.EditorEndFoldout(2)]
		[Makinom.EditorLabel(
			"Equipment:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<durability> = durability (0), <durability1> = durability (0.0), <durability2> = durability (0.00)\n" +
			"<durabilitymax> = max durability (0), <durabilitymax1> = max durability (0.0), <durabilitymax2> = max durability (0.00)\n" +
			"<durabilitychange> = change (0), <durabilitychange1> = change (0.0), <durabilitychange2> = change (0.00)\n" +
			"User:\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		public DurabilityNotification equipmentOutwornDurability = new DurabilityNotification("<username>'s <name> is outworn.");
		#endregion
		#region Research
        /// <summary>
        /// When using research, a change in research can be displayed.
        /// </summary>
        [Makinom.EditorFoldout("Research Notifications",
            "Research changes can display notifications.", "",
            new string[] { "Research Tree Added",
                "This notification will be displayed when a research tree was added to the player combatants.", "" })]
        [Makinom.EditorEndFoldout]
        [Makinom.EditorLabel(
            "Research Tree:\n" +
            "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
            "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
            "User:\n" +
            "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
            "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
        public ResearchTreeNotification researchTreeAdded = new ResearchTreeNotification(
            "<username> learned <name>.");

        /// <summary>
        /// When using research, a change in research can be displayed.
        /// </summary>
        [Makinom.EditorFoldout("Research Tree Removed",
            "This notification will be displayed when a research tree was removed from the player combatants.", "")]
        [Makinom.EditorEndFoldout]
        [Makinom.EditorLabel(
            "Research Tree:\n" +
            "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
            "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
            "User:\n" +
            "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
            "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
        public ResearchTreeNotification researchTreeRemoved = new ResearchTreeNotification(
            "<username> forgot <name>.");

        /// <summary>
        /// When using research, a change in research can be displayed.
        /// </summary>
        [Makinom.EditorFoldout("Research Started",
            "This notification will be displayed when a player combatant started research of a research item.", "")]
        [Makinom.EditorEndFoldout]
        [Makinom.EditorLabel(
            "Research Item:\n" +
            "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
            "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
            "<progress> = progress (0), <progress1> = progress (0.0), <progress2> = progress (0.00)\n" +
            "<progressmax> = max progress (0), <progressmax1> = max progress (0.0), <progressmax2> = max progress (0.00)\n" +
            "<researchcount> = research count, <researchcountmax> = max research count (limit)\n" +
            "Research Tree:\n" +
            "<treename> = name, <treeshortname> = short name, <treedescription> = description, <treeicon> = icon, <treecustomcontent=KEY> = custom content 'KEY'\n" +
            "<treetypename> = type name, <treetypeshortname> = type short name, <treetypedescription> = type description, <treetypeicon> = type icon, <treetypecustomcontent=KEY> = type custom content 'KEY'\n" +
            "User:\n" +
            "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
            "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
        public ResearchItemNotification researchStarted = new ResearchItemNotification(
            "<username> started researching <name>.");

        /// <summary>
        /// When using research, a change in research can be displayed.
        /// </summary>
        [Makinom.EditorFoldout("Research Canceled",
            "This notification will be displayed when a player combatant canceled research of a research item.", "")]
        [Makinom.EditorEndFoldout]
        [Makinom.EditorLabel(
            "Research Item:\n" +
            "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
            "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
            "<progress> = progress (0), <progress1> = progress (0.0), <progress2> = progress (0.00)\n" +
            "<progressmax> = max progress (0), <progressmax1> = max progress (0.0), <progressmax2> = max progress (0.00)\n" +
            "<researchcount> = research count, <researchcountmax> = max research count (limit)\n" +
            "Research Tree:\n" +
            "<treename> = name, <treeshortname> = short name, <treedescription> = description, <treeicon> = icon, <treecustomcontent=KEY> = custom content 'KEY'\n" +
            "<treetypename> = type name, <treetypeshortname> = type short name, <treetypedescription> = type description, <treetypeicon> = type icon, <treetypecustomcontent=KEY> = type custom content 'KEY'\n" +
            "User:\n" +
            "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
            "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
        public ResearchItemNotification researchCanceled = new ResearchItemNotification(
            "<username> canceled researching <name>.");

        /// <summary>
        /// When using research, a change in research can be displayed.
        /// </summary>
        [Makinom.EditorFoldout("Research Finished",
            "This notification will be displayed when a player combatant finished research of a research item.", "")]
        [Makinom.EditorEndFoldout(2)]
        [Makinom.EditorLabel(
            "Research Item:\n" +
            "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
            "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
            "<progress> = progress (0), <progress1> = progress (0.0), <progress2> = progress (0.00)\n" +
            "<progressmax> = max progress (0), <progressmax1> = max progress (0.0), <progressmax2> = max progress (0.00)\n" +
            "<researchcount> = research count, <researchcountmax> = max research count (limit)\n" +
            "Research Tree:\n" +
            "<treename> = name, <treeshortname> = short name, <treedescription> = description, <treeicon> = icon, <treecustomcontent=KEY> = custom content 'KEY'\n" +
            "<treetypename> = type name, <treetypeshortname> = type short name, <treetypedescription> = type description, <treetypeicon> = type icon, <treetypecustomcontent=KEY> = type custom content 'KEY'\n" +
            "User:\n" +
            "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
            "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
        public ResearchItemNotification researchFinished = new ResearchItemNotification(
            "<username> finished researching <name>.");
        #endregion
    }
}
