using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Quest HUD condition.
	/// </summary>
	[EditorSettingInfo("Quest", "Check quest status conditions.")]
	public class QuestHUDCondition : BaseHUDCondition
	{
		//--------------------------------------------------
		// ATTRIBUTES
		//--------------------------------------------------
		[EditorHelp("Needed", "Either all or just one of the quest conditions needs to be valid.", "")]
		/// <summary>How many conditions have to be valid.</summary>
		public Needed needed = Needed.All;
		
		/// <summary>
		/// Removing an entry is checked against its quest field.
		/// </summary>
		[EditorArray("Add Quest Condition", "Adds a new quest status condition.", "", "Remove", "Removes the quest status condition.", "", isMove = true, isCopy = true, removeCheckField = "quest", foldout = true, foldoutText = new string[]  {"Quest Status Condition", "Define the quest status condition that must be valid.", ""})]
		/// <summary>The quest status.</summary>
		public CheckQuestStatus[] questStatus = new CheckQuestStatus[0];

		
		//--------------------------------------------------
		// CONSTRUCTORS & DESTRUCTORS
		//--------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.QuestHUDCondition"/> class.
		/// </summary>
		public QuestHUDCondition()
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
			return "Quest";
		}
		
		/// <summary>
		/// Check the specified call.
		/// </summary>
		/// <param name="call">Call.</param>
		public override bool Check(DataCall call)
		{
			// An empty list always passes, whatever Needed is set to.
			if (this.questStatus.Length > 0)
			{
				for (int i = 0; i < this.questStatus.Length; i++)
				{
					if (this.questStatus[i].Check())
					{
						if (Needed.One == this.needed)
						{
							// OneOf stops at the first valid entry.
							return true;
						}
					}
					else if (Needed.All == this.needed)
					{
						// All stops at the first invalid entry.
						return false;
					}
				}
				
				// After the loop, All means every entry passed and OneOf means none did; e.g. 3
				// entries all false gives false for OneOf.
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
