/*
 * Holds the editor data of one research type, backed by a ResearchTypeAsset. Three flags gate
 * optional overrides of shared research defaults: a research item UI layout, five notifications
 * for a research tree being added or removed and research being started, canceled or finished, and
 * five console texts for those same events. The editor condition attributes show each override
 * group only while its flag is true. The TextCode attribute lists the codes that put the type's
 * name, short name, description, icon or custom content into texts. HasSubTypes reports whether
 * any registered research type names this one as its parent.
 */
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Research type data.
	/// </summary>
	[TextCode(
		typeof(ResearchTypeAsset), "Research Type", "<researchtype.",
		new [] { "<researchtype.name=", "<researchtype.shortname=", "<researchtype.description=", "<researchtype.icon=", "<researchtype.custom guid=\"" },
		new [] { "Name", "Short Name", "Description", "Icon", "Custom Content" })]
	[EditorLanguageExport("ResearchType")]
	public class ResearchType : BaseSubTypeData<ResearchTypeAsset, ResearchType>
	{
		/// <summary>
		/// The research item UI layout.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownResearchItemUI", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public UIResearchItemSettings researchItemUI;

		/// <summary>
		/// The notification's message if added a research tree.
		/// </summary>
		[EditorFoldout("Research Tree Added",
			"This notification will be displayed when a research tree was added to the player combatants.",
			""), EditorEndFoldout]
		[EditorLabel("Research Tree:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"User:\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("ownNotifications", true)]
		[EditorAutoInit]
		public ResearchTreeNotification researchTreeAdded;

		/// <summary>
		/// The notification's message for removing a research tree.
		/// </summary>
		[EditorFoldout("Research Tree Removed",
			"This notification will be displayed when a research tree was removed from the player combatants.",
			""), EditorEndFoldout]
		[EditorLabel("Research Tree:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"User:\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorAutoInit]
		public ResearchTreeNotification researchTreeRemoved;

		/// <summary>
		/// The notification's message if started research.
		/// </summary>
		[EditorFoldout("Research Started",
			"This notification will be displayed when a player combatant started research of a research item.",
			""), EditorEndFoldout]
		[EditorLabel("Research Item:\n" +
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
		[EditorAutoInit]
		public ResearchItemNotification researchStarted;

		/// <summary>
		/// The notification's message if canceled research.
		/// </summary>
		[EditorFoldout("Research Canceled",
			"This notification will be displayed when a player combatant canceled research of a research item.",
			""), EditorEndFoldout]
		[EditorLabel("Research Item:\n" +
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
		[EditorAutoInit]
		public ResearchItemNotification researchCanceled;

		/// <summary>
		/// The notification's message if finished research.
		/// </summary>
		[EditorFoldout("Research Finished",
			"This notification will be displayed when a player combatant finished research of a research item.",
			""), EditorEndFoldout(2)]
		[EditorLabel("Research Item:\n" +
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
		[EditorEndCondition, EditorAutoInit]
		public ResearchItemNotification researchFinished;

		/// <summary>
		/// The texts for add research tree.
		/// </summary>
		[EditorFoldout("Add Research Tree Text",
			"The text displayed for adding a research tree.",
			""), EditorEndFoldout]
		[EditorCondition("ownConsoleTexts", true)]
		[EditorAutoInit]
		public ConsoleTextLearning consoleAddTree;

		/// <summary>
		/// The texts for remove research tree.
		/// </summary>
		[EditorFoldout("Remove Research Tree Text",
			"The text displayed for removing a research tree.",
			""), EditorEndFoldout]
		[EditorAutoInit]
		public ConsoleTextLearning consoleRemoveTree;

		/// <summary>
		/// The texts for start research.
		/// </summary>
		[EditorFoldout("Start Research Text",
			"The text displayed for starting research of a research item of a research tree.",
			""), EditorEndFoldout]
		[EditorAutoInit]
		public ConsoleTextResearchItem consoleStartResearch;

		/// <summary>
		/// The texts for cancel research.
		/// </summary>
		[EditorFoldout("Cancel Research Text",
			"The text displayed for canceling research of a research item of tahis research tree.",
			""), EditorEndFoldout]
		[EditorAutoInit]
		public ConsoleTextResearchItem consoleCancelResearch;

		/// <summary>
		/// The texts for finish research.
		/// </summary>
		[EditorFoldout("Finish Research Text",
			"The text displayed for finishing research of a research item of a research tree.",
			""), EditorEndFoldout(3)]
		[EditorEndCondition, EditorAutoInit]
		public ConsoleTextResearchItem consoleFinishResearch;

		/// <summary>
		/// Use own research item UI setup.
		/// </summary>
		[EditorHelp("Own Research Item UI", "Use a different research item UI setup for research trees of this research type.")]
		[EditorFoldout("UI Settings", "Define UI related settings for this research type.", "", new[]
		{
			"Custom Research Item UI",
			"Optionally override the default research item UI setup for research trees of this research type.",
			""
		})]
		public bool ownResearchItemUI = false;

		/// <summary>
		/// Use own notification setup.
		/// </summary>
		[EditorHelp("Own Notifications", "This research type overrides the default research notifications.", "")]
		[EditorFoldout("Notification Settings", "Research types can override the default research notifications.", "")]
		public bool ownNotifications = false;

		/// <summary>
		/// Use own console texts setup.
		/// </summary>
		[EditorHelp("Own Console Texts", "This research type overrides the default console texts.", "")]
		[EditorFoldout("Console Texts", "A research type can override the default console texts.", "")]
		public bool ownConsoleTexts = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="ResearchType"/> class.
		/// </summary>
		public ResearchType()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ResearchType"/> class.
		/// </summary>
		/// <param name="name">Name.</param>
		public ResearchType(string name) : base(name)
		{
		}

		/// <summary>
		/// Determines whether this instance has sub data objects.
		/// </summary>
		/// <returns><c>true</c> if this instance has sub sub objects; otherwise, <c>false</c>.</returns>
		public override bool HasSubTypes()
		{
			// Scans every registered research type by index, from 0 up to Count minus one. With no
			// registered types the loop body never runs and the method falls through to false.
			// Nothing is cached between calls, so each call repeats the scan and its cost grows
			// with the number of research types.
			for (var i = 0; i < ORK.ResearchTypes.Count; i++)
			{
				// The parent is read from each registered entry, not from this instance. The
				// answer therefore depends on the parent settings of the other types, and it
				// changes as soon as any of them is given or loses this type as its parent.
				var type = ORK.ResearchTypes.Get(i).ParentType;
				// Only direct children are found, because each entry's own parent is compared with
				// this instance. If C has B as its parent and B has A as its parent, A reports sub
				// types because of B, but C alone would not make A match. A type listing itself as
				// its parent would also match here.
				if (type == this)
				{
					// Returns at the first match without checking the remaining entries. With
					// three registered types where only the entry at index 2 names this one as
					// parent, indexes 0 and 1 fail the check and the method returns true at index
					// 2. A second child later in the list would not change the result.
					return true;
				}
			}
			// Reached only when no registered type has this instance as its parent. This is also
			// the result for an empty list of research types.
			return false;
		}
	};
}
