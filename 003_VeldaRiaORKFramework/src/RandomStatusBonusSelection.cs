/*
 * Pairs a bonus type name with a settings object of that type, so the editor can switch the kind
 * of random bonus by name.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Random status bonus selection.
	/// </summary>
	public class RandomStatusBonusSelection : BaseData, IFoldoutInfo
	{
		#pragma warning disable 1591
		[EditorHelp("Random Bonus",
			"Select which type of random status bonus will be used:")]
		[EditorInfo(settingBaseType = typeof(BaseRandomBonusType), 
			settingAutoSetup = "settings")]
		public string type = typeof(StatusValueRandomBonusType).ToString();
		
		[EditorSeparator]
		public BaseRandomBonusType settings = new StatusValueRandomBonusType();
		#pragma warning restore 1591

		/// <summary>
		/// Auto setup the settings.
		/// </summary>
		public override void EditorAutoSetup(string fieldName)
		{
			// A rebuild only happens when the name and the settings object disagree. The old
			// object's data is copied into the new one, so shared fields such as the chance
			// survive a type switch.
			if (this.settings == null || !this.settings.IsType(this.type))
			{
				var data = this.settings != null ? this.settings.GetData() : null;
				object temp = ReflectionTypeHandler.Instance.CreateInstance(this.type,
					typeof(BaseRandomBonusType));
				// If the name does not produce a random bonus type, the code falls back to a
				// status value bonus.
				if (temp is BaseRandomBonusType)
				{
					this.settings = (BaseRandomBonusType)temp;
					this.settings.SetData(data);
				}
				else
				{
					this.settings = new StatusValueRandomBonusType();
					this.settings.SetData(data);
					// The name is rewritten to match the fallback, so the next check finds the two
					// in step.
					this.type = this.settings.GetType().ToString();
				}
			}
		}
		
		///
		public virtual string GetFoldoutInfo()
		{
			// The foldout label is the settings' own description.
			return this.ToString();
		}

		///
		public override string ToString()
		{
			return this.settings.ToString();
		}
	}
}
