using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;

namespace Elsewhere.Host
{
	/// <summary>
	/// The host start program: it plays the base framework's part at the start of the game. It builds
	/// the project data that the core reads, sets Maki.Data.ProjectAsset, calls ORK.Initialize(), lets
	/// the player take an item and a quest, runs frames (each frame ticks Maki.Instance, and so the
	/// core's handlers) and then a QTE window of the game, printing what it did.
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// The number of frames run when no number is given.
		/// </summary>
		public const int DefaultFrames = 60;

		/// <summary>
		/// The time of a frame in seconds.
		/// </summary>
		public const float FrameTime = 1.0f / 60.0f;

		/// <summary>
		/// Starts the core and runs frames.
		/// </summary>
		/// <returns>0 if the core initialized, 1 if it didn't.</returns>
		/// <param name="args">The number of frames to run (optional).</param>
		public static int Main(string[] args)
		{
			int frames;
			if (args.Length == 0 || !int.TryParse(args[0], out frames) || frames < 0)
			{
				frames = Program.DefaultFrames;
			}

			MakinomProjectAsset project = ProjectData.Create();
			Console.WriteLine("Host: project data built: " + ProjectData.Describe(project));

			Core.Start(project);
			Console.WriteLine("Host: ORK.Initialize() called, ORK.Initialized = " + ORK.Initialized);
			Program.Handler("Access", ORK.Access);
			Program.Handler("Game", ORK.Game);
			Program.Handler("Control", ORK.Control);
			Program.Handler("Menu", ORK.Menu);
			Program.Handler("Battle", ORK.Battle);
			Program.Handler("SaveGame", ORK.SaveGame);

			// The player's inventory takes an item and the project's quest is added.
			InventoryQuestRun.Run();
			BattleRun.Run();

			Program.RunFrames(frames);
			Console.WriteLine("Host: " + frames + " frames run (" + Time.frameCount + " in total, game time " +
				Time.time.ToString("0.00") + " s)");

			// The game's own job: a QTE window judged by the game's QTE judge.
			QteRun.Run();

			return ORK.Initialized ? 0 : 1;
		}

		/// <summary>
		/// Prints whether one of ORK's handlers was created.
		/// </summary>
		/// <param name="name">The handler's name.</param>
		/// <param name="handler">The handler.</param>
		private static void Handler(string name, object handler)
		{
			Console.WriteLine("Host: " + name + " handler " + (handler != null ? "created" : "missing"));
		}

		/// <summary>
		/// Runs frames of the engine; each runs the base framework's frame, which ticks Maki.Instance.
		/// </summary>
		/// <param name="frames">The number of frames.</param>
		public static void RunFrames(int frames)
		{
			for (int i = 0; i < frames; i++)
			{
				EngineHost.Frame(Program.FrameTime);
			}
		}
	}

	/// <summary>
	/// The core's start as the base framework does it: the project data, then ORK.Initialize().
	/// </summary>
	public static class Core
	{
		/// <summary>
		/// Sets the project data and calls ORK.Initialize().
		/// </summary>
		/// <param name="project">The project data.</param>
		public static void Start(MakinomProjectAsset project)
		{
			Maki.Data.ProjectAsset = project;
			ORK.Initialize();
		}
	}

	/// <summary>
	/// The project data the core reads, in its plainest form: the settings keep their defaults, the
	/// asset lists hold the few entries the game's jobs need (status values, a combatant, an item,
	/// an ability, a quest, a console type, the difficulty the game runs in, an enemy combatant and
	/// two factions).
	/// </summary>
	public static class ProjectData
	{
		/// <summary>
		/// Builds the project data.
		/// </summary>
		/// <returns>The project asset.</returns>
		public static MakinomProjectAsset Create()
		{
			MakinomProjectAsset project = ScriptableObject.CreateInstance<MakinomProjectAsset>();
			// HP: consumable up to 100, a combatant dies when its HP reach 0
			StatusValueSetting hp = new StatusValueSetting("HP", null, StatusValueDeathType.OnMinimum, false);
			hp.maxValue = 100;
			StatusValueAsset hpAsset = ProjectData.Add<StatusValueAsset, StatusValueSetting>(project, hp);
			ProjectData.Add<StatusValueAsset, StatusValueSetting>(project, new StatusValueSetting("Level", ExperienceType.Level));
			// the ability deals 10 HP damage to a single enemy; it is the combatants' base attack
			Ability attack = new Ability("Attack");
			attack.level[0].active = new ActiveAbility();
			attack.level[0].active.targetSelection.type = TargetSelectionType.Custom;
			attack.level[0].active.targetSelection.custom = new TargetSelectionSettings(TargetType.Enemy, TargetRange.Single);
			StatusValueStatusChangeType damage = new StatusValueStatusChangeType();
			damage.status = new AssetSelection<StatusValueAsset>(hpAsset);
			damage.simpleOperator = SimpleOperator.Sub;
			damage.changeValue = new FloatValue<GameObjectSelection>(10);
			TargetStatusChange targetChange = new TargetStatusChange();
			targetChange.change = new StatusChangeType[] { new StatusChangeType() };
			targetChange.change[0].settings = damage;
			attack.level[0].active.targetChange = new TargetStatusChange[] { targetChange };
			ActiveAbilitySelection baseAttack = new ActiveAbilitySelection();
			CombatantSetting hero = new CombatantSetting("Hero");
			hero.baseAttack = new ActiveAbilitySelection[] { baseAttack };
			CombatantSetting monster = new CombatantSetting("Monster");
			monster.baseAttack = hero.baseAttack;
			ProjectData.Add<CombatantAsset, CombatantSetting>(project, hero);
			ProjectData.Add<ItemAsset, Item>(project, new Item("Potion"));
			baseAttack.ability = new AssetSelection<AbilityAsset>(ProjectData.Add<AbilityAsset, Ability>(project, attack));
			ProjectData.Add<QuestAsset, QuestSetting>(project, new QuestSetting("First Steps"));
			ProjectData.Add<ConsoleTypeAsset, ConsoleType>(project, new ConsoleType("Game"));
			ProjectData.Add<DifficultyAsset, Difficulty>(project, new Difficulty("Normal"));
			ProjectData.Add<CombatantAsset, CombatantSetting>(project, monster);
			ProjectData.Add<FactionAsset, FactionSetting>(project, new FactionSetting("Heroes"));
			ProjectData.Add<FactionAsset, FactionSetting>(project, new FactionSetting("Monsters"));
			return project;
		}

		/// <summary>
		/// Adds an asset of the core to the project, holding the settings.
		/// </summary>
		/// <returns>The asset.</returns>
		public static A Add<A, S>(MakinomProjectAsset project, S settings) where A : MakinomGenericAsset<S> where S : BaseIndexData, new()
		{
			A asset = ScriptableObject.CreateInstance<A>();
			asset.Settings = settings;
			project.Add(asset);
			return asset;
		}

		/// <summary>
		/// Describes the project's assets, e.g. "8 assets (StatusValueAsset, ...)".
		/// </summary>
		/// <returns>The description.</returns>
		/// <param name="project">The project.</param>
		public static string Describe(MakinomProjectAsset project)
		{
			System.Collections.Generic.List<ScriptableObject> assets = project.GetAssets<ScriptableObject>();
			string[] names = new string[assets.Count];
			for (int i = 0; i < assets.Count; i++)
			{
				names[i] = assets[i].GetType().Name;
			}
			return assets.Count + " assets (" + string.Join(", ", names) + ")";
		}
	}
}
