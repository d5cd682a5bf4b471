namespace VeldaRia.ORKFramework.UI
{
	using VeldaRia.Makinom;
	using VeldaRia.ORKFramework;
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Status text settings.
	/// </summary>
	public class HUDStatusTextSettings : BaseData, IHUDTextSettings
	{
		#region - Variables -
		
		/// <summary>
		/// Status Type.
		/// Select which status will be displayed:
		/// </summary>
		[EditorHelp("Status Type", "Select which status will be displayed:", "")]
		[EditorInfo(settingBaseType=typeof(BaseHUDStatusTextType), settingAutoSetup="settings")]
		public string type = typeof(CombatantInformationHUDStatusTextType).ToString();

		/// <summary>
		/// The specific settings.
		/// </summary>
		public BaseHUDStatusTextType settings = new CombatantInformationHUDStatusTextType();
		#endregion
		
		#region - Functions -

		#region - Editor -
		/// <summary>
		/// Auto setup fields by name.
		/// </summary>
		/// <param name="fieldName">Name of the field.</param>
		public override void EditorAutoSetup(string fieldName)
		{
			if ("settings" == fieldName)
			{
				// The settings object is rebuilt only when the selected type name no longer
				// matches its class.
				if (!this.settings.IsType(this.type))
				{
					// The current data is saved first so that fields with matching names carry
					// over to the new instance.
					DataObject data = this.settings.GetData();
					object o = ReflectionTypeHandler.Instance.CreateInstance(this.type,
					                                                         typeof(BaseHUDStatusTextType));
					if (o is BaseHUDStatusTextType)
					{
						this.settings = (BaseHUDStatusTextType)o;
						this.settings.SetData(data);
					}
					else
					{
						// If the type name cannot be turned into a status type, the default type
						// is used and the name is reset to match it.
						this.settings = new CombatantInformationHUDStatusTextType();
						this.settings.SetData(data);
						this.type = this.settings.GetType().ToString();
					}
				}
			}
		}
		#endregion

		#region - Get -

		/// <summary>
		/// Gets a value indicating whether the status type has time updates.
		/// </summary>
		/// <value>
		///   <c>true</c> if the status type has time updates; otherwise, <c>false</c>.
		/// </value>
		public virtual bool HasTimeUpdate
		{
			get
			{
				return this.settings.HasTimeUpdate;
			}
		}

		/// <summary>
		/// Gets the time of when to update the text.
		/// </summary>
		public virtual float UpdateEvery
		{
			get
			{
				return this.settings.UpdateEvery;
			}
		}
		#endregion

		#region - Functions - DataCall -

		/// <summary>
		/// Gets the content object calculated by this status type.
		/// </summary>
		/// <param name="call">The data call, containing the objects.</param>
		/// <returns>The calculated content object.</returns>
		public virtual UIText GetContent(DataCall call)
		{
			return this.settings.GetContent(call);
		}

		/// <summary>
		/// Registers the handlers used by the used objects.
		/// </summary>
		/// <param name="call">The data call, containing the objects.</param>
		/// <param name="notify">The OnChanged function.</param>
		/// <param name="unregisterHandlers">The changed handler list the used
		/// VariableHandler will be added to.</param>
		/// <param name="isTimeUpdate">Flag whither the status inherits time updates.</param>
		public virtual void Register(DataCall call, Notify notify,
		                             ref List<VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
		{
			this.settings.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);
			// Area changes are subscribed only when the text uses the current area text code.
			if (settings.HasArea == true)
			{
				ORK.Game.AreaChanged += notify;
			}
		}

		/// <summary>
		/// Unregisters the handlers used, if given.
		/// </summary>
		/// <param name="call">The data call, containing the objects.</param>
		/// <param name="notify">The OnChanged function.</param>
		/// <param name="unregisterHandlers">The handler list used by VariableHandler.</param>
		public virtual void Unregister(DataCall call, Notify notify,
		                               ref List<VariableHandler> unregisterHandlers)
		{
			this.settings.Unregister(call, notify, ref unregisterHandlers);
			// This check must give the same result as the one in Register, or the area changed
			// subscription is left behind or never removed.
			if (settings.HasArea == true)
			{
				ORK.Game.AreaChanged -= notify;
			}
		}
		#endregion

		#endregion
	}
}
