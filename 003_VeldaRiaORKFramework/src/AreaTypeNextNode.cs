using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Area next node.
	/// </summary>
	public class AreaTypeNextNode : BaseData
    {
        /// <summary>
        /// The area type.
        /// </summary>
        [EditorHelp("Area Type", "Select the area type that will be checked for.", "")]
        public AssetSelection<AreaTypeAsset> areaType = new AssetSelection<AreaTypeAsset>();

        /// <summary>
        /// Use sub types of the defined area type.
        /// </summary>
        [EditorHelp("Use Sub-Types", "The sub-types of the defined area type will also be checked.", "")]
        public bool useSubTypes = true;

		/// <summary>
		/// The next node.
		/// </summary>
		[EditorHide]
		public int next = -1;
	}
}
