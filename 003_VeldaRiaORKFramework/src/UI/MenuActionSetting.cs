/*
 * Wraps one menu action chosen by type name, keeping the settings instance and its type string in
 * step.
 */
using VeldaRia.Makinom;


namespace VeldaRia.ORKFramework.UI
{
	public class MenuActionSetting : BaseData
	{
		[EditorHelp("Menu Action", "Select the menu action that will be used:")]
		[EditorInfo(settingBaseType = typeof(BaseMenuAction),
            settingAutoSetup = "settings")]
		public string type = typeof(UseMenuAction).ToString();
		public BaseMenuAction settings = new UseMenuAction();


		public MenuActionSetting()
		{
		}
		

		/// <summary>
		/// Takes an existing action and derives the type string from it, so both fields agree from
		/// the start.
		/// </summary>
		public MenuActionSetting(BaseMenuAction type)
		{
			this.settings = type;
			this.type = this.settings.GetType().ToString();
		}


        /// <summary>
        /// When settings changes type, its old data moves to a reflected instance. If the name
        /// cannot be resolved, it moves to a use action instead, and type is rewritten to match.
        /// </summary>
        public override void EditorAutoSetup(string fieldName)
        {
			if ("settings" == fieldName)
			{
				if (!this.settings.IsType(this.type))
				{
					DataObject oldData = this.settings.GetData();
					object type = ReflectionTypeHandler.Instance.CreateInstance(this.type, typeof(BaseMenuAction));
					if (type is BaseMenuAction)
					{
						this.settings = (BaseMenuAction)type;
						this.settings.SetData(oldData);
					}
					else
					{
						this.settings = new UseMenuAction();
						this.settings.SetData(oldData);
						this.type = this.settings.GetType().ToString();
					}
				}
			}
		}
	}
}
