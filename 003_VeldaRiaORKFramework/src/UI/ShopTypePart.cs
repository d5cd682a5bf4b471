using System;
using System.Linq;
#if UNITY_5_3_OR_NEWER
using UnityEngine;
#endif
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Shop type part of the shop behaviour.
	/// </summary>
	public class ShopTypePart : BaseData
	{
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.")]
		[EditorEndFoldout]
		[EditorLabel("<name> = buy/sell choice name\n" +
						"Shop:\n<shopname> = name, <shopshortname> = short name, <shopdescription> = description, <shopicon> = icon, <shopcustomcontent=KEY> = custom content 'KEY'")]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		[EditorLanguageExport("Title")]
		public Content title;

		/// <summary>
		/// Creates an instance of <see cref="ShopTypePart"/>.
		/// </summary>
		public ShopTypePart()
		{
			this.typeDisplay = ShopTypeDisplay.Merged;
			this.mergeSubTypes = false;
			this.enableTooltip = false;

			this.useTitle = false;

			this.useNewContentLayout = false;
			this.contentLayout = new ORKButtonContentLayout();
			this.newContentLayout = new ORKButtonContentLayout();

			this.headers = new Headers();

			this.backButton = new AddBackButton();
			this.autoSelectType = false;

			this.typeSorter = new TypeSorter();
		}

		[EditorHelp("Type Display", "Select how the item types will be displayed:\n" +
									"- UI Box: The types are displayed in their own UI box.\n" +
									"- Merged: The types are merged together, i.e. no type separation.\n" +
									"- Tabs: The types are displayed as tabs in the item/list box.", "")]
		public ShopTypeDisplay typeDisplay;
		[EditorHelp("Merge Sub Types", "Display items from sub types of a selected item type." +
						"\nOnly the root parent types (or lowest available types) will be displayed.", "")]
		[EditorCondition("typeDisplay", ShopTypeDisplay.Merged)]
		[EditorElseCondition]
		public bool mergeSubTypes;
		[EditorHelp("Enable Tooltip", "A tooltip HUD can be displayed when the mouse position is over a type menu item.", "")]
		public bool enableTooltip;

		[EditorHelp("Show Title", "Display a title in the name box of the used UI box.", "")]
		[EditorSeparator]
		[EditorCondition("typeDisplay", ShopTypeDisplay.UIBox)]
		public bool useTitle;

		[EditorHelp("Mark New Types", "Use a different content layout for types that have new content.", "")]
		[EditorSeparator]
		public bool useNewContentLayout;
		[EditorFoldout("Content Layout", "Define the layout of the type buttons.")]
		[EditorEndFoldout]
		public ORKButtonContentLayout contentLayout;
		[EditorFoldout("New Content Layout", "Define the layout of the type buttons with new content.")]
		[EditorEndFoldout]
		[EditorCondition("useNewContentLayout", true)]
		[EditorEndCondition]
		public ORKButtonContentLayout newContentLayout;

		[EditorFoldout("Header Texts", "The header texts displayed above the choices.", "", initialState = false)]
		[EditorEndFoldout]
		[EditorCondition("typeDisplay", ShopTypeDisplay.UIBox)]
		public Headers headers;

		[EditorSeparator]
		public AddBackButton backButton;
		[EditorHelp("Auto Select Type", "Automatically select a type when opening the type box.\nOnly used if a back button is shown and selected when opening the type box.", "")]
		[EditorElseCondition]
		[EditorEndCondition(2)]
		public bool autoSelectType;

		[EditorSeparator]
		[EditorTitleLabel("Sorting")]
		public TypeSorter typeSorter;

		public UIContent GetTitle(string name, ShopSetting shop)
		{
			if(this.useTitle)
			{
				var content = this.title.GetContent();
				content.Replace("<name>", name);
				content.ReplaceContent(shop, "<shopname>", "<shopshortname>",
										"<shopdescription>", "<shopicon>", "<shopcustomcontent=",
										"", "", "", "", "");
				return content;
			}
			return null;
		}
	}
}
