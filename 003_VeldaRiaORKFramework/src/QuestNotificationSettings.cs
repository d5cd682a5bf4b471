/*
 * Holds the notification setup for each quest, task and finish-requirement change, one field per
 * event, each pre-filled with a default message template. Quest events use QuestNotification,
 * whose Show passes the quest to ReplaceContent and replaces <text>. Task events use
 * QuestTaskNotification, which fills the plain placeholders from the task and the quest-prefixed
 * ones from the quest. Requirement events use QuestTaskChangeNotification, whose labels add
 * quantity and task-prefixed placeholders. The EditorLabel on each field lists the placeholders
 * documented for that template, and the fields fall into three editor foldout groups, each closed
 * by EditorEndFoldout(2) on its last field.
 */
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
    /// <summary>
    /// Quest notification settings.
    /// </summary>
    public class QuestNotificationSettings : BaseData
    {
        #region Fields
        /// <summary>
        /// The default "&lt;name&gt; added" becomes the quest's name followed by added; this first
        /// entry opens both the quest group and its own foldout, and the group closes only at
        /// questFailed.
        /// </summary>
        [EditorFoldout("Quest Notifications", "Quest notifications can be displayed when the status of a quest changes.", "",
            "Quest Added", "This notification will be displayed when a new quest is added to the player's quest list.", ""
        )]
        [EditorEndFoldout()]
        [EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
            "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
            "<text> = quest text")]
        public QuestNotification questAdded = new QuestNotification("<name> added");

        /// <summary>
        /// The default template reads "&lt;name&gt; inactivated"; like each quest entry it is a
        /// QuestNotification, so &lt;text&gt; is replaced with the quest's text from GetText while
        /// the other placeholders come from the quest's content.
        /// </summary>
        [EditorFoldout("Quest Inactivated", "This notification will be displayed when a quest is inactivated.", "")]
        [EditorEndFoldout()]
        [EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
            "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
            "<text> = quest text")]
        public QuestNotification questInactive = new QuestNotification("<name> inactivated");

        /// <summary>
        /// The default template reads "&lt;name&gt; activated"; editing it changes only this event,
        /// as each quest event keeps its own template, title, portrait and audio settings.
        /// </summary>
        [EditorFoldout("Quest Activated", "This notification will be displayed when a quest is activated.", "")]
        [EditorEndFoldout()]
        [EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
            "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
            "<text> = quest text")]
        public QuestNotification questActive = new QuestNotification("<name> activated");

        /// <summary>
        /// The default is "&lt;name&gt; finished"; if show is turned off for this entry,
        /// QuestNotification.Show still plays its audio but queues no box.
        /// </summary>
        [EditorFoldout("Quest Finished", "This notification will be displayed when a quest is finished.", "")]
        [EditorEndFoldout()]
        [EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
            "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
            "<text> = quest text")]
        public QuestNotification questFinished = new QuestNotification("<name> finished");

        /// <summary>
        /// The default is "&lt;name&gt; failed"; EditorEndFoldout(2) here closes both this entry's
        /// foldout and the quest group opened on questAdded.
        /// </summary>
        [EditorFoldout("Quest Failed", "This notification will be displayed when a quest failed.", "")]
        [EditorEndFoldout(2)]
        [EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
            "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
            "<text> = quest text")]
        public QuestNotification questFailed = new QuestNotification("<name> failed");

        /// <summary>
        /// First task entry, opening the task group; QuestTaskNotification fills the plain
        /// placeholders from the task and quest-prefixed ones such as &lt;questname&gt; and
        /// &lt;questtext&gt; from the quest.
        /// </summary>
        [EditorFoldout("Task Notifications", "Task notifications can be displayed when the status of a task changes.", "",
            "Task Inactivated", "This notification will be displayed when a task is inactivated.", ""
        )]
        [EditorEndFoldout()]
        [EditorLabel("Quest Task:\n" +
            "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
            "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
            "Quest:\n" +
            "<questname> = name, <questshortname> = short name, <questdescription> = description, <questicon> = icon, <questcustomcontent=KEY> = custom content 'KEY'\n" +
            "<questtypename> = type name, <questtypeshortname> = type short name, <questtypedescription> = type description, <questtypeicon> = type icon, <questtypecustomcontent=KEY> = type custom content 'KEY'\n" +
            "<questtext> = quest text")]
        public QuestTaskNotification taskInactive = new QuestTaskNotification("<name> inactivated");

        /// <summary>
        /// The default "&lt;name&gt; activated" names the task, not the quest, because in
        /// QuestTaskNotification the plain placeholders are filled from the task.
        /// </summary>
        [EditorFoldout("Task Activated", "This notification will be displayed when a task is activated.", "")]
        [EditorEndFoldout()]
        [EditorLabel("Quest Task:\n" +
            "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
            "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
            "Quest:\n" +
            "<questname> = name, <questshortname> = short name, <questdescription> = description, <questicon> = icon, <questcustomcontent=KEY> = custom content 'KEY'\n" +
            "<questtypename> = type name, <questtypeshortname> = type short name, <questtypedescription> = type description, <questtypeicon> = type icon, <questtypecustomcontent=KEY> = type custom content 'KEY'\n" +
            "<questtext> = quest text")]
        public QuestTaskNotification taskActive = new QuestTaskNotification("<name> activated");

        /// <summary>
        /// The default is "&lt;name&gt; finished"; when Show gets no quest, a display-only Quest is
        /// built from the task's quest settings, so the quest-prefixed placeholders still fill.
        /// </summary>
        [EditorFoldout("Task Finished", "This notification will be displayed when a task is finished.", "")]
        [EditorEndFoldout()]
        [EditorLabel("Quest Task:\n" +
            "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
            "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
            "Quest:\n" +
            "<questname> = name, <questshortname> = short name, <questdescription> = description, <questicon> = icon, <questcustomcontent=KEY> = custom content 'KEY'\n" +
            "<questtypename> = type name, <questtypeshortname> = type short name, <questtypedescription> = type description, <questtypeicon> = type icon, <questtypecustomcontent=KEY> = type custom content 'KEY'\n" +
            "<questtext> = quest text")]
        public QuestTaskNotification taskFinished = new QuestTaskNotification("<name> finished");

        /// <summary>
        /// The default is "&lt;name&gt; failed"; the portrait for task entries comes from the
        /// quest's settings, and EditorEndFoldout(2) closes this entry and the task group.
        /// </summary>
        [EditorFoldout("Task Failed", "This notification will be displayed when a task failed.", "")]
        [EditorEndFoldout(2)]
        [EditorLabel("Quest Task:\n" +
            "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
            "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
            "Quest:\n" +
            "<questname> = name, <questshortname> = short name, <questdescription> = description, <questicon> = icon, <questcustomcontent=KEY> = custom content 'KEY'\n" +
            "<questtypename> = type name, <questtypeshortname> = type short name, <questtypedescription> = type description, <questtypeicon> = type icon, <questtypecustomcontent=KEY> = type custom content 'KEY'\n" +
            "<questtext> = quest text")]
        public QuestTaskNotification taskFailed = new QuestTaskNotification("<name> failed");

        /// <summary>
        /// Opens the requirement group; with the default "&lt;name&gt;
        /// &lt;quantity&gt;/&lt;quantitymax&gt;", a requirement of 5 items of which 3 are collected
        /// reads as the item name followed by 3/5.
        /// </summary>
        [EditorFoldout("Finish Requirement Notifications", "Finish requirement notifications can be displayed when task's finish requirement count is changed.\nE.g. when a required item is collected or a required enemy is killed.", "",
            "Item Requirement", "This notification will be displayed when a task's item requirement count changed.", ""
        )]
        [EditorEndFoldout()]
        [EditorLabel("Requirement:\n" +
            "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
            "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
            "<quantity> = quantity, <quantitymax> = needed quantity\n" +
            "Quest Task:\n" +
            "<taskname> = name, <taskshortname> = short name, <taskdescription> = description, <taskicon> = icon, <taskcustomcontent=KEY> = custom content 'KEY'\n" +
            "<tasktypename> = type name, <tasktypeshortname> = type short name, <tasktypedescription> = type description, <tasktypeicon> = type icon, <tasktypecustomcontent=KEY> = type custom content 'KEY'\n" +
            "Quest:\n" +
            "<questname> = name, <questshortname> = short name, <questdescription> = description, <questicon> = icon, <questcustomcontent=KEY> = custom content 'KEY'\n" +
            "<questtypename> = type name, <questtypeshortname> = type short name, <questtypedescription> = type description, <questtypeicon> = type icon, <questtypecustomcontent=KEY> = type custom content 'KEY'\n" +
            "<questtext> = quest text")]
        public QuestTaskChangeNotification itemRequirement = new QuestTaskChangeNotification("<name> <quantity>/<quantitymax>");

        /// <summary>
        /// Same default as itemRequirement but documented for kill counts: killing the second of
        /// four required enemies gives the enemy name followed by 2/4.
        /// </summary>
        [EditorFoldout("Enemy Requirement", "This notification will be displayed when a task's enemy killed requirement count changed.", "")]
        [EditorEndFoldout()]
        [EditorLabel("Requirement:\n" +
            "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
            "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
            "<quantity> = quantity, <quantitymax> = needed quantity\n" +
            "Quest Task:\n" +
            "<taskname> = name, <taskshortname> = short name, <taskdescription> = description, <taskicon> = icon, <taskcustomcontent=KEY> = custom content 'KEY'\n" +
            "<tasktypename> = type name, <tasktypeshortname> = type short name, <tasktypedescription> = type description, <tasktypeicon> = type icon, <tasktypecustomcontent=KEY> = type custom content 'KEY'\n" +
            "Quest:\n" +
            "<questname> = name, <questshortname> = short name, <questdescription> = description, <questicon> = icon, <questcustomcontent=KEY> = custom content 'KEY'\n" +
            "<questtypename> = type name, <questtypeshortname> = type short name, <questtypedescription> = type description, <questtypeicon> = type icon, <questtypecustomcontent=KEY> = type custom content 'KEY'\n" +
            "<questtext> = quest text")]
        public QuestTaskChangeNotification enemyRequirement = new QuestTaskChangeNotification("<name> <quantity>/<quantitymax>");

        /// <summary>
        /// Same template for count requirements, and EditorEndFoldout(2) closes this entry and the
        /// requirement group; task placeholders carry the task prefix, such as &lt;taskname&gt;,
        /// because the plain ones belong to the requirement.
        /// </summary>
        [EditorFoldout("Count Requirement", "This notification will be displayed when a task's count requirement count changed.", "")]
        [EditorEndFoldout(2)]
        [EditorLabel("Requirement:\n" +
            "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
            "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
            "<quantity> = quantity, <quantitymax> = needed quantity\n" +
            "Quest Task:\n" +
            "<taskname> = name, <taskshortname> = short name, <taskdescription> = description, <taskicon> = icon, <taskcustomcontent=KEY> = custom content 'KEY'\n" +
            "<tasktypename> = type name, <tasktypeshortname> = type short name, <tasktypedescription> = type description, <tasktypeicon> = type icon, <tasktypecustomcontent=KEY> = type custom content 'KEY'\n" +
            "Quest:\n" +
            "<questname> = name, <questshortname> = short name, <questdescription> = description, <questicon> = icon, <questcustomcontent=KEY> = custom content 'KEY'\n" +
            "<questtypename> = type name, <questtypeshortname> = type short name, <questtypedescription> = type description, <questtypeicon> = type icon, <questtypecustomcontent=KEY> = type custom content 'KEY'\n" +
            "<questtext> = quest text")]
        public QuestTaskChangeNotification countRequirement = new QuestTaskChangeNotification("<name> <quantity>/<quantitymax>");

        #endregion
    }
}
