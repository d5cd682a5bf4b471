/*
 * Pairs a chosen input search type name with its settings object, forming one entry of the
 * rebinding search list. The editor changes the type string, and EditorAutoSetup rebuilds the
 * settings to match it.
 */
namespace VeldaRia.ORKFramework
{
	using Makinom;
    using System;

    public class InputSearch: BaseData, IFoldoutInfo
	{
		[EditorHelpAttribute("Source Type", "Select the source for the inputs that will be searched:", "")]
		[EditorInfo(settingBaseType = typeof(BaseInputSearchType), settingAutoSetup = "settings")]
		public string type = typeof(KeyCodeInputSearchType).ToString();

		[EditorSeparator]
		public BaseInputSearchType settings = new KeyCodeInputSearchType();
        

		public virtual string GetFoldoutInfo()
		{
			return this.settings.ToString();
		}
		
		
		public override void EditorAutoSetup(string fieldName)
		{
			if ("settings" == fieldName)
			{
				if (!this.settings.IsType(this.type))
				{
					// The old settings' data is handed to whichever new instance replaces them.
					DataObject data = this.settings.GetData();
					object inputSearch = ReflectionTypeHandler.Instance.CreateInstance(this.type, typeof(BaseInputSearchType));
					if (inputSearch is BaseInputSearchType)
					{
						this.settings = (BaseInputSearchType)inputSearch;
						this.settings.SetData(data);
					}
                    else
					{
						// If the type name can't be created as a search type, Key Code is used
						// instead and the type string is reset to match.
						this.settings = new KeyCodeInputSearchType();
						this.settings.SetData(data);
						this.type = this.settings.GetType().ToString();
					}
				}
			}
		}
	}
}
