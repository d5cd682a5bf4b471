using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Lists the combatant's classes and allows changing the current single-class.
	/// </summary>
	[EditorSettingInfo("Class (Single)",
		"Lists the combatant's classes and allows changing the current single-class.")]
	public class ClassSingleBattleMenuItem : BaseBattleMenuItem
	{
		/// <summary>
		/// The color of the current selected class.
		/// </summary>
		[EditorHelp("Current Highlight Color", "Select the color used to highlight " +
			"the current single-class of the combatant.")]
		[EditorSeparator]
		public Color currentHighlightColor = Color.white;

		/// <summary>
		/// content sorter.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("List Sorting")]
		public AdvancedContentSorter contentSorter = new AdvancedContentSorter();

		/// <summary>
		/// (Optional) Can the class be removed.
		/// </summary>
		[EditorHelp("Can Remove Class", "The current class can be removed (i.e. no class is used).\n" +
			"The class can be removed by selecting the current single-class (highlighted input).")]
		[EditorFoldout("Class Change", "Define what happens when changing classes.")]
		public Boolean canRemoveClass = false;
		/// <summary>
		/// The class change options.
		/// </summary>
		[EditorSeparator]
		[EditorEndFoldout]
		public ClassChangeOptions classChange = new ClassChangeOptions();

		/// <summary>
		/// The button content
		/// </summary>
		[EditorFoldout("Button Content", "Define the button that will be used.", "")]
		[EditorEndFoldout]
		[EditorLanguageExport("ClassButton")]
		public ContentInput button = new ContentInput("Class");

		/// <summary>
		/// The use own class layout.
		/// </summary>
		[EditorHelp("Own Class Layout", "Use a custom content layout for class buttons.")]
		[EditorSeparator]
		public Boolean ownClassLayout = false;
		/// <summary>
		/// The class layout.
		/// </summary>
		[EditorFoldout("Class Content Layout", "Define the layout of the class buttons.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownClassLayout", true)]
		[EditorEndCondition]
		public ORKButtonContentLayout classLayout =
			new ORKButtonContentLayout();

		/// <summary>
		/// Returns the display name for this item
		/// </summary>
		/// <returns>The name of this class</returns>
		public override string ToString()
		{
			// A fixed name is used for this item because it has no per-instance data to describe
			// it.
			return "Class (Single)";
		}

		/// <summary>
		/// adds the items to the menu list.
		/// </summary>
		/// <param name="list">List of elements.</param>
		/// <param name="owner">Combatant for that the battle menu is created.</param>
		/// <param name="bm">The battle menu.</param>
		/// <param name="parent">The parent menu item in the hierarchy.</param>
		public override void AddToMenu(ref List<BMItem> list, Combatant owner, BattleMenu bm,
			BattleMenuItem parent)
		{
			// The button content is always built from the battle menu's layout; the own class
			// layout is not used for this top button.
			var content = bm.contentLayout.GetContent(this.button.GetContent());
			// The custom input settings are applied to the content before it is added, so they
			// also affect this button.
			this.customInput.Use(content);

			// A single button is added, with null for the first argument; it receives this item so
			// it can read the class list, sorting and change settings when the class list opens.
			list.Add(new ClassSingleBMItem(null, content, this,
				parent));
		}
	}
}
