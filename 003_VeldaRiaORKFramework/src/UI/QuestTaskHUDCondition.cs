using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Quest task HUD condition.
	/// </summary>
	[EditorSettingInfo("Quest Task", "Check quest task status conditions.")]
	public class QuestTaskHUDCondition : BaseHUDCondition
	{
		//--------------------------------------------------
		// ATTRIBUTES
		//--------------------------------------------------
		[EditorHelp("Needed", "Either all or just one of the task conditions needs to be valid.", "")]
		/// <summary>How many conditions have to be valid.</summary>
		public Needed needed = Needed.All;

		/// <summary>
		/// Removing an entry is checked against its task field.
		/// </summary>
		[EditorArray("Add Task Condition", "Adds a new task status condition.", "", "Remove", "Removes the task status condition.", "", isMove = true, isCopy = true, removeCheckField = "task", foldout = true, foldoutText = new string[]  {"Task Status Condition", "Define the task status condition that must be valid.", ""})]
		/// <summary>The quest task status.</summary>
		public CheckQuestTaskStatus[] taskStatus = new CheckQuestTaskStatus[0];

		
		//--------------------------------------------------
		// CONSTRUCTORS & DESTRUCTORS
		//--------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.QuestTaskHUDCondition"/> class.
		/// </summary>
		public QuestTaskHUDCondition()
		{
		}
		
		
		//--------------------------------------------------
		// SET / GET
		//--------------------------------------------------
		
		
		//--------------------------------------------------
		// CLASS MEHTODS
		//--------------------------------------------------
		/// <summary>
		/// To string.
		/// </summary>
		/// <returns>The string.</returns>
		public override string ToString()
		{
			return "Quest Task";
		}
		
		/// <summary>
		/// Check the specified call.
		/// </summary>
		/// <param name="call">Call.</param>
		public override bool Check(DataCall call)
		{
			// A null or empty list always passes.
			if (this.taskStatus != null
			    && this.taskStatus.Length > 0)
			{
				for (int i = 0; i < this.taskStatus.Length; i++)
				{
					if (this.taskStatus[i].Check())
					{
						// OneOf stops at the first valid task condition and All stops at the first
						// invalid one.
						if (Needed.One == this.needed)
						{
							return true;
						}
					}
					else if (Needed.All == this.needed)
					{
						return false;
					}
				}
				
				// Reaching here under All means every entry passed; under OneOf none did.
				if (Needed.All == this.needed)
				{
					return true;
				}
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Register the specified call, notify and unregisterHandlers.
		/// </summary>
		/// <param name="call">Call.</param>
		/// <param name="notify">Notify.</param>
		/// <param name="unregisterHandlers">Unregister handlers.</param>
		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
			// notify for quest changes
			ORK.Game.Quests.Changed += notify;
		}
		/// <summary>
		/// Unregister the specified call and notify.
		/// </summary>
		/// <param name="call">Call.</param>
		/// <param name="notify">Notify.</param>
		public override void Unregister(DataCall call, Notify notify)
		{
			// notify for quest changes
			ORK.Game.Quests.Changed -= notify;
		}
	}
}
