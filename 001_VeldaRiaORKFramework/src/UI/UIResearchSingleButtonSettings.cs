using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// The UI Research Single Button settings.
	/// </summary>
	[Serializable]
	public class UIResearchSingleButtonSettings : BaseData
	{
		/// <summary>
		/// The research item index.
		/// </summary>
		[EditorHelp("Research Item Index", "The index of the research item this button belongs to." +
			"\nThe first research item has index 0, 2nd has index 1, etc.")]
		[EditorLimit(0)]
		public int index = 0;
		/// <summary>
		/// The research button.
		/// </summary>
		[EditorHelp("Research Item Button", "Select the 'UI Research Item Button Input' component " +
			"that will be used for this research item index.")]
		[EditorInfo(allowSceneObjects = true)]
		public UIResearchItemButtonInput button = null;
	}
}
