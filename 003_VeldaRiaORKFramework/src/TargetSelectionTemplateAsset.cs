/*
 * Asset that wraps a TargetSelectionTemplate and reports "Target Selection Template" as its data
 * name.
 */
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class TargetSelectionTemplateAsset : MakinomGenericAsset<TargetSelectionTemplate>
	{
		public TargetSelectionTemplateAsset()
		{ }

		public override string DataName
		{
			get
			{
				return "Target Selection Template";
			}
		}
	}
}
