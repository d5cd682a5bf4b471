using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Quest type HUD condition.
	/// </summary>
	[EditorSettingInfo("Quest Type", "Check quest type status conditions.")]
	public class QuestTypeHUDCondition : BaseHUDCondition
	{
		//--------------------------------------------------
		// ATTRIBUTES
		//--------------------------------------------------
		[EditorHelp("Needed", "Either all or just one of the quest type conditions needs to be valid.", "")]
		/// <summary>How many conditions have to be valid.</summary>
		public Needed needed = Needed.All;

		/// <summary>
		/// Removing an entry is checked against its questType field.
		/// </summary>
		[EditorArray("Add Quest Type Condition", "Adds a new quest type status condition.", "", "Remove", "Removes the quest type status condition.", "", isMove = true, isCopy = true, removeCheckField = "questType", foldout = true, foldoutText = new string[]  {"Quest Type Status Condition", "Define the quest type status condition that must be valid.", ""})]
		/// <summary>The quest type status.</summary>
		public CheckQuestTypeStatus[] questTypeStatus = new CheckQuestTypeStatus[0];

		
		//--------------------------------------------------
		// CONSTRUCTORS & DESTRUCTORS
		//--------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.QuestTypeHUDCondition"/> class.
		/// </summary>
		public QuestTypeHUDCondition()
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
			return "Quest Type";
		}
		
		/// <summary>
		/// Check the specified call.
		/// </summary>
		/// <param name="call">Call.</param>
		public override bool Check(DataCall call)
		{
			// An empty list always passes, whatever Needed is set to.
			if (this.questTypeStatus.Length > 0)
			{
				for (int i = 0; i < this.questTypeStatus.Length; i++)
				{
					if (this.questTypeStatus[i].Check())
					{
						// OneOf stops at the first valid entry and All stops at the first invalid
						// one.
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
				
				// Reaching here under All means every entry passed; under OneOf none did, e.g. 2
				// false entries give false.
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
