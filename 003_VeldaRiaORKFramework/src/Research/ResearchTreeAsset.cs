using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Research type asset class.
	/// </summary>
	public class ResearchTypeAsset : MakinomGenericAsset<ResearchType>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ResearchTypeAsset"/> class.
		/// </summary>
		public ResearchTypeAsset()
		{
		}

		/// <summary>
		/// Gets the name of the data.
		/// </summary>
		/// <value>The name of the data.</value>
		public override string DataName
		{
			get
			{
				return "Research Type";
			}
		}
	}

	/// <summary>
	/// Research tree asset class.
	/// </summary>
	public class ResearchTreeAsset : MakinomGenericAsset<ResearchTreeSetting>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ResearchTreeAsset"/> class.
		/// </summary>
		public ResearchTreeAsset()
		{
		}

		/// <summary>
		/// Gets the name of the data.
		/// </summary>
		/// <value>The name of the data.</value>
		public override string DataName
		{
			get
			{
				return "Research Tree";
			}
		}
	}

	/// <summary>
	/// The settings of a research tree: its research items, their research limit and UI.
	/// </summary>
	[TextCode(typeof(ResearchTreeAsset), "Research Tree", "<researchtree.",
		new string[] { "<researchtree.name=", "<researchtree.shortname=", "<researchtree.description=", "<researchtree.icon=", "<researchtree.custom guid=\"" },
		new string[] { "Name", "Short Name", "Description", "Icon", "Custom Content" })]
	public class ResearchTreeSetting : BaseLanguageDataWithSubType<ResearchTypeAsset, ResearchType>, IPortraitContent
	{
		/// <summary>
		/// The research type of the tree.
		/// </summary>
		[EditorHelp("Research Type", "Select the research type of this research tree.", "")]
		[EditorFoldout("Research Tree Settings", "Base settings of the research tree.", "")]
		public AssetSelection<ResearchTypeAsset> researchType = new AssetSelection<ResearchTypeAsset>();

		/// <summary>
		/// Limit how many research items can be in research at the same time.
		/// </summary>
		[EditorHelp("Limit Research", "Limit how many research items of this tree can be in research at the same time.", "")]
		[EditorSeparator]
		public bool limitResearch = false;

		/// <summary>
		/// The maximum number of research items in research at the same time.
		/// </summary>
		[EditorHelp("Max Research", "The maximum number of research items of this tree that can be in research at the same time.", "")]
		[EditorLimit(1, false)]
		[EditorCondition("limitResearch", true)]
		[EditorEndCondition]
		[EditorEndFoldout]
		public int maxResearch = 1;

		/// <summary>
		/// The UI used to display the research tree.
		/// </summary>
		[EditorFoldout("Research Tree UI", "The UI used to display the research tree (e.g. in a research tree view menu part).", "")]
		[EditorEndFoldout]
		public UIResearchTreeSettings researchTreeUI = new UIResearchTreeSettings();

		/// <summary>
		/// The portraits of the research tree.
		/// </summary>
		[EditorArray("Add Portrait", "Adds a portrait.", "",
			"Remove", "Removes this portrait.", "", isMove = true, isCopy = true)]
		public PortraitWithType[] portrait = new PortraitWithType[0];

		/// <summary>
		/// The research items of the tree.
		/// </summary>
		[EditorArray("Add Research Item", "Adds a research item.", "",
			"Remove", "Removes this research item.", "", isMove = true, isCopy = true)]
		public ResearchItemSetting[] item = new ResearchItemSetting[0];

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public ResearchTreeSetting()
		{
		}

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="name">The name.</param>
		public ResearchTreeSetting(string name) : base(name)
		{
		}

		/// <summary>
		/// Gets the research type asset.
		/// </summary>
		public override ResearchTypeAsset TypeAsset
		{
			get
			{
				return this.researchType.StoredAsset;
			}
		}

		/// <summary>
		/// Gets a portrait of a portrait type.
		/// </summary>
		/// <param name="portraitType">The portrait type.</param>
		/// <returns>The portrait, or <c>null</c>.</returns>
		public virtual IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			return PortraitWithType.GetPortrait(portraitType, this.portrait);
		}
	}
}
