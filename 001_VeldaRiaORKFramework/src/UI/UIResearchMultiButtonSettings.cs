using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// The UI Research Multi Button settings.
	/// </summary>
	[Serializable]
	public class UIResearchMultiButtonSettings : BaseData
	{
		/// <summary>
		/// The research tree.
		/// </summary>
		[EditorHelp("Research Tree", "Select the research tree this button belongs to.")]
		public AssetSelection<ResearchTreeAsset> researchTree =
			new AssetSelection<ResearchTreeAsset>();
		/// <summary>
		/// The research item.
		/// </summary>
		[EditorHelp("Research Item", "Select the research item this button belongs to.")]
		[EditorInfo("researchTree")]
		public int researchItem = 0;
		/// <summary>
		/// The research button.
		/// </summary>
		[EditorHelp("Research Item Button", "Select the 'UI Research Item Button Input' component " +
			"that will be used for the defined research item.")]
		[EditorInfo(allowSceneObjects = true)]
		public UIResearchItemButtonInput button = null;
	}
}
