using System;
using System.Collections.Generic;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Interface of UI displaying research trees (e.g. a UI box extension of a research tree view).
	/// </summary>
	public interface IUIResearchTree
	{
		/// <summary>
		/// Sets the source creating the buttons of the research items.
		/// </summary>
		/// <param name="source">The source.</param>
		void SetSource(IUIResearchTreeSource source);

		/// <summary>
		/// Displays a research tree.
		/// </summary>
		/// <param name="tree">The research tree.</param>
		void SetResearchTree(ResearchTree tree);

		/// <summary>
		/// Displays research trees.
		/// </summary>
		/// <param name="trees">The research trees.</param>
		void SetResearchTrees(List<ResearchTree> trees);
	}

	/// <summary>
	/// Interface of the source of a research tree UI, creating the buttons of research items.
	/// </summary>
	public interface IUIResearchTreeSource
	{
		/// <summary>
		/// Gets the button content of a research item.
		/// </summary>
		/// <param name="item">The research item.</param>
		/// <returns>The button content, or <c>null</c> if the item isn't displayed.</returns>
		UIButtonInputContent GetItemButtonContent(ResearchItem item);
	}
}
