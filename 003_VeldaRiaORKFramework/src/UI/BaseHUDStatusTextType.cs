namespace VeldaRia.ORKFramework.UI
{
	using VeldaRia.Makinom;
	using VeldaRia.ORKFramework;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Custom status type.
	/// </summary>
	public abstract class BaseHUDStatusTextType : BaseTypeData, IHUDTextSettings
	{
		#region - Variables -
		
		/// <summary>
		/// Use Time Update.
		/// Automatically update the content in regular intervals.
		/// E.g. enable this to update displayed game time via text code.
		/// </summary>
		[EditorHelp("Use Time Update", "Automatically update the content in regular intervals.\nE.g. enable this to update displayed game time via text code.")]
		[EditorSeparator]
		public bool useTimeUpdate = false;
		
		/// <summary>
		/// Update Every (s).
		/// The time in seconds between updates to the text.
		/// </summary>
		[EditorHelp("Update Every (s)", "The time in seconds between updates to the text.")]
		[EditorLimit(0f)]
		[EditorIndent, EditorCondition("useTimeUpdate", true), EditorEndCondition]
		public float updateEvery = 0.1f;
		
		/// <summary>
		/// Variable Origin.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Variable Origin")]
		[EditorCondition("ShowVariableOrigin", true), EditorEndCondition]
		public VariableOrigin<GameObjectSelection> variableOrigin = new VariableOrigin<GameObjectSelection>();
		#endregion
		
		#region - Get -
		/// <summary>
		/// Gets the text to display.
		/// The dynamically generated string or the text variable.
		/// </summary>
		protected virtual string Text
		{
			get
			{
				return "";
			}
		}

		/// <summary>
		/// Gets a value indicating whether the variable origin is shown.
		/// </summary>
		/// <value>
		///   <c>true</c> if the variable origin is shown; otherwise, <c>false</c>.
		/// </value>
		public virtual bool ShowVariableOrigin
		{
			get
			{
				return true;
			}
		}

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
				return this.useTimeUpdate;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the status type uses the display area.
		/// </summary>
		/// <value>
		///   <c>true</c> if has area, otherwise, <c>false</c>.
		/// </value>
		public virtual bool HasArea
		{
			get
			{
				// HasArea decides whether the area changed event is subscribed, so Text must give
				// the same result at register and unregister time.
				return this.Text.Contains(ORKTextCode.AreaCurrent);
			}
		}

		/// <summary>
		/// Gets the time of when to update the text.
		/// </summary>
		public virtual float UpdateEvery
		{
			get
			{
				return this.updateEvery;
			}
		}
		#endregion
		
		#region - Functions - Get -
		/// <summary>
		/// Gets the content object calculated by this status type.
		/// </summary>
		/// <param name="call">The data call, containing the objects.</param>
		/// <returns>The calculated content object.</returns>
		public virtual UIText GetContent(DataCall call)
		{
			return null;
		}
		#endregion

		#region - Functions - Handling -

		/// <summary>
		/// Gets the handlers used.
		/// </summary>
		/// <param name="call">The data call, containing the objects.</param>
		/// <returns>The used handlers.</returns>
		public virtual List<VariableHandler> GetUsedHandlers(DataCall call)
		{
			// Only text that contains the variable text code subscribes to variable handlers;
			// otherwise null is returned and nothing is registered.
			if (this.Text.Contains(TextCode.Variable))
			{
				return this.variableOrigin.GetHandlers(call);
			}
			return null;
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
			// The list returned here is handed back to the pool below, so callers must not keep it
			// after this method returns.
			List<VariableHandler> handlers = GetUsedHandlers(call);
			if (handlers != null)
			{
				if (handlers.Count > 0)
				{
					// The caller's list is created lazily from the pool, so a status with no
					// variable handlers leaves it null.
					if (unregisterHandlers == null)
					{
						unregisterHandlers = Maki.Pooling.VariableHandlerLists.Get();
					}
					for (int i = 0; i < handlers.Count; i++)
					{
						// Each handler is subscribed only once per list, even when several
						// handlers or repeated registrations share it.
						if (!unregisterHandlers.Contains(handlers[i]))
						{
							handlers[i].Changed += notify;
							unregisterHandlers.Add(handlers[i]);
						}
					}
				}
				// The list is returned to the pool even when it is empty; the handlers it held
				// stay recorded in unregisterHandlers.
				Maki.Pooling.VariableHandlerLists.Add(handlers);
			}
			// This only ever sets the flag, never clears it, so several statuses sharing one flag
			// combine as a logical OR.
			if (this.HasTimeUpdate == true)
			{
				isTimeUpdate = true;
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
			// Every handler in the list is unsubscribed, including ones that other statuses added
			// to a shared list.
			if (unregisterHandlers != null)
			{
				for (int i = 0; i < unregisterHandlers.Count; i++)
				{
					unregisterHandlers[i].Changed -= notify;
				}
				Maki.Pooling.VariableHandlerLists.Add(unregisterHandlers);
				unregisterHandlers = null;
			}
		}
		#endregion
	}
}
