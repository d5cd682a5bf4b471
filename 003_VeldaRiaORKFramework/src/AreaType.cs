/*
 * Defines an area type that can have a parent type. HasSubTypes scans every registered area type
 * in ORK.AreaTypes and returns true at the first one whose ParentType is this instance. If no
 * types are registered, or none of them points here, it returns false.
 */
using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	#region Text Codes
	
	[TextCode(typeof(AreaTypeAsset), "Area Type", "<areatype.",
	          new string[] { "<areatype.name=", "<areatype.shortname=", "<areatype.description=", "<areatype.icon=", "<areatype.custom guid=\"" },
	          new string[] { "Name", "Short Name", "Description", "Icon", "Custom Content" })]
	#endregion
	#region editor language export
	[EditorLanguageExportAttribute("AreaType")]
	#endregion
	public class AreaType : BaseSubTypeData<AreaTypeAsset, AreaType>
	{
		public AreaType() {}
		public AreaType(string name) : base(name) {}
		
		#region SubType

		public override bool HasSubTypes()
		{
			for (int i = 0; i < ORK.AreaTypes.Count; i++)
			{
				AreaType at = ORK.AreaTypes.Get(i).ParentType;
				if (at == this)
					return true;
			}
			return false;
		}
		
		#endregion
	}
}
