/*
 * Wraps one concrete status change. The type string names the class to use, and settings holds an
 * instance of it. The editor keeps the two in step through EditorAutoSetup, and both default to a
 * status value change.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Simple status change type.
	/// </summary>
	public class SimpleStatusChangeType : BaseData
	{
		[EditorHelpAttribute("Change Type", "Select the type of this status change:")]
		[EditorInfoAttribute(settingBaseType = typeof(BaseSimpleStatusChangeType),
			settingAutoSetup = "settings")]
		public string type = typeof(StatusValueSimpleStatusChangeType).ToString();
		
		public BaseSimpleStatusChangeType settings = new StatusValueSimpleStatusChangeType();
		
		//constructor
		public SimpleStatusChangeType()
		{}
		
		//------------------------------------------------------------------------------------------------------------------------------
		// IEditorAutoSetup
		//------------------------------------------------------------------------------------------------------------------------------
		
		/// <summary>
		/// Auto Setup.
		/// </summary>
		/// <param name="fieldName">Field name.</param>
		public override void EditorAutoSetup(string fieldName)
		{
			if("settings" == fieldName)
			{
				// The instance is rebuilt only when it no longer matches the type name. The old
				// data is read first so it can be applied to the replacement.
				if(!this.settings.IsType(this.type))
				{
					DataObject data = this.settings.GetData();
					object obj = ReflectionTypeHandler.Instance.CreateInstance(this.type,
						typeof(BaseSimpleStatusChangeType));
					
					if(obj is BaseSimpleStatusChangeType)
					{
						this.settings = (BaseSimpleStatusChangeType)obj;
						this.settings.SetData(data);
					}
					else
					{
						// If the type name does not produce a status change type, this falls back
						// to a status value change. It also rewrites type so both fields agree
						// again.
						this.settings = new StatusValueSimpleStatusChangeType();
						this.settings.SetData(data);
						this.type = this.settings.GetType().ToString();
					}
				}
			}
		}
	}
}
