/*
 * Writes a research item event as a line of text to the game console, the combatant's own console,
 * or both. Print fills the current language's text with the item's own placeholders, the tree's
 * placeholders under tree-prefixed tags and the combatant's under user-prefixed tags. It then lets
 * the item replace its progress and research-count tags before sending the finished text to each
 * enabled destination.
 */
using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Console text for a research item.
	/// </summary>
	public class ConsoleTextResearchItem : BaseData
	{
		/// <summary>
		/// When false, Print returns without building any text.
		/// </summary>
		[EditorHelp("Enabled", "Display this console text.", "")]
		public bool enabled = true;
		[EditorHelp("Console Type", "Select the console type this text will be displayed in.", "")]
		[EditorCondition("enabled", true)]
		public AssetSelection<ConsoleTypeAsset> type = new AssetSelection<ConsoleTypeAsset>();
		[EditorHelp("Text", "The text used to display an equipment's durability change.", "")]
		[EditorSeparator]
		[EditorLabel("Research Item:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<progress> = progress (0), <progress1> = progress (0.0), <progress2> = progress (0.00)\n<progressmax> = max progress (0), <progressmax1> = max progress (0.0), <progressmax2> = max progress (0.00)\n<researchcount> = research count, <researchcountmax> = max research count (limit)\nResearch Tree:\n<treename> = name, <treeshortname> = short name, <treedescription> = description, <treeicon> = icon, <treecustomcontent=KEY> = custom content 'KEY'\n<treetypename> = type name, <treetypeshortname> = type short name, <treetypedescription> = type description, <treetypeicon> = type icon, <treetypecustomcontent=KEY> = type custom content 'KEY'\nUser:\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndCondition]
		public LanguageData<TextContent> text = new LanguageData<TextContent>();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ConsoleTextResearchItem"/> class.
		/// </summary>
		public ConsoleTextResearchItem()
		{ }
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ConsoleTextResearchItem"/> class.
		/// </summary>
		/// <param name="text">The console text, without any language support.</param>
		public ConsoleTextResearchItem(string text)
		{
			this.text = new LanguageData<TextContent>(text);
		}

		/// <summary>
		/// Print the text to the console.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="item">The research item.</param>
		public void Print(Combatant combatant, ResearchItem item)
		{
			// The text is only built when at least one destination is on; each destination is
			// checked again separately below, so with both enabled the same line goes to both
			// consoles.
			if (this.enabled && (ORK.ConsoleSettings.useCombatantConsoles || ORK.Game.Console.Enabled))
			{
				IContent sourceType = item.GetTypeContent();
				IContent containingType = item.ResearchTree.GetTypeContent();

				UIText content = this.text.Current;
				// Unprefixed tags such as <name> and <typename> describe the item itself; the tree
				// and user calls below pass their own prefixed tag names, so the same kind of data
				// lands in separate tags.
				content.ReplaceContent(item);
				content.ReplaceContent(item.ResearchTree, "<treename>", "<treeshortname>", 
					"<treedescription>", "<treeicon>", "<treecustomcontent=", "<treetypename>", "<treetypeshortname>",
					"<treetypedescription>", "<treetypeicon>", "<treetypecustomcontent=");
				// The combatant appears as the user in the text and is also the one whose console
				// receives the line below.
				content.ReplaceContent(combatant, "<username>", "<usershortname>", "<userdescription>",
					"<usericon>", "<usercustomcontent=", "<usertypename>", "<usertypeshortname>",
					"<usertypedescription>", "<usertypeicon>", "<usertypecustomcontent=");

				// Progress tags, their max forms and the research counts are filled by the item
				// itself rather than here.
				item.ReplaceProgressCounts(content);

				if (ORK.Game.Console.Enabled)
				{
					ORK.Game.Console.AddLine(content.Text, this.type);
				}

				if (ORK.ConsoleSettings.useCombatantConsoles)
				{
					// Writes to the passed combatant's console, so a combatant is needed whenever
					// combatant consoles are in use.
					combatant.Console.AddLine(content.Text, this.type);
				}
			}
		}
	}
}
