/*
 * Wraps one start menu option so the editor can switch its concrete type: type holds the class
 * name as a string and settings holds the instance. Both default to NewGameStartMenuOption, and
 * the constructor that takes an instance sets type from that instance's class.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// The base start menu option.
	/// </summary>
	public class StartMenuOption : BaseData, IFoldoutInfo
	{
		[EditorHelp("Option Type", "Select the option that will be used:", "")]
		[EditorInfo(settingBaseType = typeof(BaseStartMenuOption), 
			settingAutoSetup = "settings")]
		public string type = typeof(NewGameStartMenuOption).ToString();
		public BaseStartMenuOption settings = new NewGameStartMenuOption();
		
		public StartMenuOption()
		{
		}
		
		public StartMenuOption(BaseStartMenuOption type)
		{
			this.settings = type;
			this.type = this.settings.GetType().ToString();
		}
		
		public virtual string GetFoldoutInfo()
		{
			return (this.settings.ToString());
		}
		
		#region EditorAutoSetup

		public override void EditorAutoSetup(string fieldName)
		{
			// When settings no longer matches the type string, its data is saved and copied into a
			// new instance of the named type. If that instance is not a BaseStartMenuOption, a
			// NewGameStartMenuOption gets the data instead and the type string is reset to match
			// it.
			if ("settings" == fieldName)
			{
				if (!this.settings.IsType(this.type))
				{
					DataObject data = this.settings.GetData();
					object obj = ReflectionTypeHandler.Instance.CreateInstance(this.type, 
					                                                      typeof(BaseStartMenuOption));
					if (obj is BaseStartMenuOption)
					{
						this.settings = (BaseStartMenuOption)obj;
						this.settings.SetData(data);
					}
					else
					{
						this.settings = new NewGameStartMenuOption();
						this.settings.SetData(data);
						this.type = this.settings.GetType().ToString();
					}
				}
			}
		}
		
		#endregion
	}
}
