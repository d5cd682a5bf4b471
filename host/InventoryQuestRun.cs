using System;

namespace Elsewhere.Host
{
	/// <summary>
	/// After the core's start: the player (the active group's leader, the project's first combatant
	/// joined as leader when the group has none) takes the project's first item into its inventory,
	/// and the project's first quest is added to the player's quests. The core is reached by name,
	/// like the host's start.
	/// </summary>
	public static class InventoryQuestRun
	{
		/// <summary>
		/// Adds the item and the quest and prints the results.
		/// </summary>
		/// <returns><c>true</c> if the inventory took the item and the quest was added.</returns>
		public static bool Run()
		{
			dynamic game = Core.Get("Game");
			dynamic group = game.ActiveGroup;
			dynamic player = group.Leader;
			if (player == null)
			{
				dynamic access = Core.Get("Access");
				dynamic combatants = Core.Get("Combatants");
				player = access.Combatant.CreateInstance(combatants.Get(0), group, false, false);
				group.Join(player, false, false);
				group.SetLeader(player, false);
			}

			dynamic items = Core.Get("Items");
			dynamic item = items.Get(0);
			dynamic shortcut = Activator.CreateInstance(Core.GetType("ItemShortcut"), item, 1);
			bool added = player.Inventory.Add(shortcut, false, false, false);
			Console.WriteLine("Inventory: " + player.GetName() + " takes " + item.GetName() + ": " + added +
				" (count " + player.Inventory.GetCount(shortcut) + ")");

			dynamic quests = Core.Get("Quests");
			dynamic quest = quests.Get(0);
			bool questAdded = game.Quests.AddQuest(quest, false, false, false);
			Console.WriteLine("Quests: " + quest.GetName() + " added: " + questAdded +
				" (has quest " + game.Quests.HasQuest(quest) + ")");
			return added && questAdded;
		}
	}
}
