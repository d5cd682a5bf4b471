using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	[EditorSettingInfo("Quest Type", "Check quest type status conditions.")]
	public class QuestTypeGeneralCondition<T>: BaseGeneralCondition<T> where T: IObjectSelection, new()
	{
		[EditorHelp("Needed", "Either all or just one of the quest type conditions needs to be valid.", "")]
		public Needed needed = Needed.All;

		[
		EditorArray("Add Quest Type Condition", "Adds a new quest type status condition.", "",
			"Remove", "Removes the quest type status condition.", "",
			isMove=true, isCopy=true, removeCheckField="questType",
			foldout=true, foldoutText=new [] {
				"Quest Type Status Condition", "Define the quest type status condition that must be valid.", ""
		})]
		public CheckQuestTypeStatus[] questTypeStatus = new CheckQuestTypeStatus[0];
		
			/// <summary>
		/// Create an instance of <see cref="QuestTypeGeneralCondition"/>.
		/// </summary>
		public QuestTypeGeneralCondition()
		{
		}

		/// <summary>
		/// Returns the condition name to display on the editor.
		/// </summary>
		/// <returns>Name of the condition.</returns>
		public override string ToString()
		{
			return "Quest Type";
		}

		/// <summary>
		/// Checks if the condition is valid.
		/// </summary>
		/// <param name="call">Data call data.</param>
		/// <returns>True, if the condition is valid, otherwise false.</returns>
		public override bool Check(IDataCall call)
		{
			// An empty condition list always passes, whatever Needed is set to.
			if(this.questTypeStatus.Length != 0)
			{
				// The first passing entry settles Needed.One and the first failing entry settles
				// Needed.All. For example, [pass, fail] with Needed.All returns false at index 1.
				for(int index=0; index<this.questTypeStatus.Length; index++)
				{
					if(this.questTypeStatus[index].Check())
					{
						if(Needed.One == this.needed)
						{
							return true;
						}
					}
					else if(this.needed == Needed.All)
					{
						return false;
					}
				}
				// Getting here means nothing returned early. With Needed.All every entry passed,
				// and with Needed.One none did.
				if(this.needed == Needed.All)
					return true;
				else
					return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Register the notification method to variable changes.
		/// </summary>
		/// <param name="call">Data call data.</param>
		/// <param name="notify">The notification method pointing to the Switch method.</param>
		/// <param name="unregisterHandlers">List of <see cref="VariableHandler"/>, that need unregistering when unregistering the condition.</param>
		public override void Register(IDataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
			// Any quest change triggers a re-check. The unregister list is not used, because
			// Unregister removes the same notify from Quests.Changed.
			ORK.Game.Quests.Changed += notify;
		}

		/// <summary>
		/// Unregister the notification method from variable changes.
		/// </summary>
		/// <param name="call">Data call data.</param>
		/// <param name="notify">The notification method pointing to the Switch method.</param>
		public override void Unregister(IDataCall call, Notify notify)
		{
			ORK.Game.Quests.Changed -= notify;
		}
	}
}
