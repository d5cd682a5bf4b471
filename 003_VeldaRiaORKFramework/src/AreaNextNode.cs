using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Area next node.
	/// </summary>
	public class AreaNextNode : BaseData
	{
		/// <summary>
		/// The area.
		/// </summary>
		[EditorHelp ("Area", "Select the area that will be checked for.", "")]
		public AssetSelection<AreaAsset> area = new AssetSelection<AreaAsset>();

		/// <summary>
		/// The next node.
		/// </summary>
		[EditorHide]
		public int next = -1;
	}
}
