using System;
using VeldaRia.ORKFramework;

namespace Elsewhere.Host
{
	/// <summary>
	/// After the core's start: the player (the active group's leader, the project's first combatant
	/// joined as leader when the group has none) takes the project's first item into its inventory,
	/// and the project's first quest is added to the player's quests.
	/// </summary>
	public static class InventoryQuestRun
	{
		/// <summary>
		/// Adds the item and the quest and prints the results.
		/// </summary>
		/// <returns><c>true</c> if the inventory took the item and the quest was added.</returns>
		public static bool Run()
		{
			Group group = ORK.Game.ActiveGroup;
			Combatant player = group.Leader;
			if (player == null)
			{
				player = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), group, false, false);
				group.Join(player, false, false);
				group.SetLeader(player, false);
			}
			Console.WriteLine("Combatants: " + player.GetName() + " is in the player group: " +
				group.IsMember(player) + " (leader " + group.Leader.GetName() + ")");

			Item item = ORK.Items.Get(0);
			ItemShortcut shortcut = new ItemShortcut(item, 1);
			bool added = player.Inventory.Add(shortcut, false, false, false);
			Console.WriteLine("Inventory: " + player.GetName() + " takes " + item.GetName() + ": " + added +
				" (count " + player.Inventory.GetCount(shortcut) + ")");

			QuestSetting quest = ORK.Quests.Get(0);
			bool questAdded = ORK.Game.Quests.AddQuest(quest, false, false, false);
			Console.WriteLine("Quests: " + quest.GetName() + " added: " + questAdded +
				" (has quest " + ORK.Game.Quests.HasQuest(quest) + ")");
			return added && questAdded;
		}
	}
}
