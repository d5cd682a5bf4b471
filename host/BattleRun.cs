using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;

namespace Elsewhere.Host
{
	/// <summary>
	/// After the inventory and quest: a turn based battle of the project's data runs to its end. The
	/// player (the active group's leader, of the project's first faction) fights the project's
	/// monster (of the second faction); both choose their base attack (the project's ability) by
	/// their battle AI while the frames run. Each step is printed: the start, the turns, the actions,
	/// the HP changes, who died and the outcome. Start and Finish run a battle of another battle
	/// system, or one where the player chooses through its battle menu.
	/// </summary>
	public static class BattleRun
	{
		/// <summary>
		/// The frames the battle may take at most.
		/// </summary>
		public const int MaxFrames = 600;

		/// <summary>
		/// Runs the battle and returns its outcome (None if it didn't end).
		/// </summary>
		/// <returns>The battle's outcome.</returns>
		public static BattleOutcome Run()
		{
			BattleSystem battleSystem = new BattleSystem("Turn Based");
			battleSystem.settings = new TurnBasedBattleSystem();
			return BattleRun.Finish(BattleRun.Start(battleSystem, true));
		}

		/// <summary>
		/// Starts a battle of the battle system between the player and a new monster of the project's data.
		/// </summary>
		/// <returns>The monster.</returns>
		/// <param name="battleSystem">The battle system.</param>
		/// <param name="auto">The player's group battles automatically, otherwise the player chooses through its battle menu.</param>
		public static Combatant Start(BattleSystem battleSystem, bool auto)
		{
			// the project's two factions are enemies of each other from the start
			FactionSetting heroes = ORK.Factions.Get(0);
			FactionSetting monsters = ORK.Factions.Get(1);
			ORK.Factions.sympathy = new FactionSympathy[]
			{
				new FactionSympathy(ORK.Factions.GetAsset(0), ORK.Factions.GetAsset(1), -100),
				new FactionSympathy(ORK.Factions.GetAsset(1), ORK.Factions.GetAsset(0), -100)
			};
			ORK.Game.Faction.Init();
			// the combatants have no game objects: every combatant is in battle range
			ORK.BattleSettings.battleRange.infinite = true;

			// with auto the player's group battles automatically (its battle AI chooses), the monster is of the monsters
			ORK.Game.ActiveGroup.Faction = heroes;
			Combatant player = ORK.Game.ActiveGroup.Leader;
			ORK.Game.ActiveGroup.JoinBattle(player);
			Combatant monster = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(1), new Group(monsters), false, false);
			Combatant[] combatants = new Combatant[] { player, monster };
			for (int i = 0; i < combatants.Length; i++)
			{
				combatants[i].Status.Get(ORK.StatusValues.Get(0)).ValueChanged += BattleRun.HPChanged;
			}
			// the player is registered in the scene as a member of the player group; the monster, created
			// without spawning, is registered by hand, as its spawned game object would be
			ORK.Game.Combatants.Add(monster, false);

			List<BaseAction> seen = new List<BaseAction>();
			ORK.Battle.BattleStarted += () => Console.WriteLine("Battle: started");
			ORK.Battle.TurnChanged += () => Console.WriteLine("Battle: turn " + ORK.Battle.Turn);
			ORK.Battle.CombatantJoined += c => Console.WriteLine("Battle: " + c.GetName() + " joins (" + BattleRun.HP(c) + " HP)");
			ORK.Battle.Actions.Changed += () => BattleRun.NewActions(seen);
			ORK.Battle.CombatantRemoved += c => Console.WriteLine("Battle: " + c.GetName() + " leaves the battle" +
				(c.Status.IsDead ? " (dead)" : ""));
			ORK.Battle.EnemyKilled += c => Console.WriteLine("Battle: enemy " + c.GetName() + " killed");
			ORK.Battle.BattleEnded += () => Console.WriteLine("Battle: ended, outcome " + ORK.Battle.Outcome);

			ORK.Battle.StartBattle(null, battleSystem);
			if (auto)
			{
				ORK.Battle.SetGroupAuto(player);
			}
			ORK.Battle.Join(player);
			ORK.Battle.Join(monster);
			return monster;
		}

		/// <summary>
		/// Runs frames until the battle ended (at most MaxFrames) and returns its outcome (None if it didn't end).
		/// </summary>
		/// <returns>The battle's outcome.</returns>
		/// <param name="monster">The monster.</param>
		public static BattleOutcome Finish(Combatant monster)
		{
			Combatant player = ORK.Game.ActiveGroup.Leader;
			int frames = 0;
			while (ORK.Battle.IsBattleRunning() && frames < BattleRun.MaxFrames)
			{
				EngineHost.Frame(Program.FrameTime);
				frames++;
			}
			Console.WriteLine("Battle: " + (ORK.Battle.IsBattleRunning() ? "still running" : "over") +
				" after " + frames + " frames, outcome " + ORK.Battle.Outcome + "; " +
				player.GetName() + " " + BattleRun.HP(player) + " HP" + (player.Status.IsDead ? " (dead)" : "") + ", " +
				monster.GetName() + " " + BattleRun.HP(monster) + " HP" + (monster.Status.IsDead ? " (dead)" : ""));
			return ORK.Battle.Outcome;
		}

		/// <summary>
		/// Prints the actions the battle newly scheduled.
		/// </summary>
		/// <param name="seen">The actions printed before.</param>
		private static void NewActions(List<BaseAction> seen)
		{
			List<BaseAction> actions = new List<BaseAction>();
			ORK.Battle.Actions.GetActions(ref actions, true, true, false, false, -1, null, null);
			for (int i = 0; i < actions.Count; i++)
			{
				if (!seen.Contains(actions[i]))
				{
					seen.Add(actions[i]);
					Console.WriteLine("Battle: " + actions[i].User.GetName() +
						(actions[i].IsType(ActionType.Death) ? " dies" : " chooses " + actions[i].GetName()));
				}
			}
		}

		/// <summary>
		/// Prints a change of a combatant's HP.
		/// </summary>
		private static void HPChanged(Combatant combatant, StatusValue statusValue, int change)
		{
			Console.WriteLine("Battle: " + combatant.GetName() + " HP " + (change > 0 ? "+" : "") + change +
				" = " + statusValue.GetValue() + (combatant.Status.IsDead ? " (dead)" : ""));
		}

		/// <summary>
		/// The combatant's HP (the project's first status value).
		/// </summary>
		private static int HP(Combatant combatant)
		{
			return combatant.Status.Get(ORK.StatusValues.Get(0)).GetValue();
		}
	}
}
