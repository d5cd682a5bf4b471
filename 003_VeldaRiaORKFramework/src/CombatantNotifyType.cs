using VeldaRia.Makinom;
using System;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Abstract class to notify for combatant changes.
	/// </summary>
	public abstract class BaseCombatantNotifyType : BaseTypeData
	{
		/// <summary>
		/// Registers the defined function with the target combatant.
		/// </summary>
		/// <param name="combatant">The combatant that has changes.</param>
		/// <param name="notify">The notify method to call on changes.</param>
		public abstract void Register(Combatant combatant, Notify notify);
		
		/// <summary>
		/// Unregisters the defined function with the target combatant.
		/// </summary>
		/// <param name="combatant">The combatant that has changes.</param>
		/// <param name="notify">The notify method to call on changes.</param>
		public abstract void Unregister(Combatant combatant, Notify notify);
	}

	/// <summary>
	/// Statistic that notifies for combatant changes.
	/// </summary>
	[Serializable]
	public class CombatantNotifyType : BaseData
	{
		[EditorHelp("Notify By", "Select what to get notified by:")]
		[EditorInfo(
			settingBaseType = typeof(BaseCombatantNotifyType),
			settingAutoSetup = "settings")]
		public string type = typeof(CombatantNotifyType_StatusValueChange).ToString();

		public BaseCombatantNotifyType settings = new CombatantNotifyType_StatusValueChange();

		/// <summary>
		/// Creates a new combatant notify type.
		/// </summary>
		public CombatantNotifyType() {}

		/// <summary>
		/// Called on EditorAutoSetup.
		/// </summary>
		/// <param name="fieldName">The field's name.</param>
		public override void EditorAutoSetup(string fieldName)
		{
			if ("settings" == fieldName)
			{
				// The settings are rebuilt only when the selected type no longer matches the
				// stored instance.
				if (this.settings.IsType(this.type) == false)
				{
					// The current data is copied over so matching fields stay the same when the
					// type changes.
					DataObject data = this.settings.GetData();
					Object obj = ReflectionTypeHandler.Instance.CreateInstance(this.type, typeof(BaseCombatantNotifyType));
					if (obj is BaseCombatantNotifyType)
					{
						this.settings = (BaseCombatantNotifyType)obj;
						this.settings.SetData(data);
					}
					else
					{
						// An unknown or unsuitable type falls back to the status value change type
						// and the type string is set to match it.
						this.settings = new CombatantNotifyType_StatusValueChange();
						this.settings.SetData(data);
						this.type = this.settings.GetType().ToString();
					}
				}
			}
		}
	}
}
