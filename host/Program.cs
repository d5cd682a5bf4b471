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
	/// an ability, a quest, a console type and the difficulty the game runs in).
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
			ProjectData.Add<StatusValueAsset, StatusValueSetting>(project, new StatusValueSetting("HP", 0, 100));
			ProjectData.Add<StatusValueAsset, StatusValueSetting>(project, new StatusValueSetting("Level", ExperienceType.Level));
			ProjectData.Add<CombatantAsset, CombatantSetting>(project, new CombatantSetting("Hero"));
			ProjectData.Add<ItemAsset, Item>(project, new Item("Potion"));
			ProjectData.Add<AbilityAsset, Ability>(project, new Ability("Attack"));
			ProjectData.Add<QuestAsset, QuestSetting>(project, new QuestSetting("First Steps"));
			ProjectData.Add<ConsoleTypeAsset, ConsoleType>(project, new ConsoleType("Game"));
			ProjectData.Add<DifficultyAsset, Difficulty>(project, new Difficulty("Normal"));
			return project;
		}

		/// <summary>
		/// Adds an asset of the core to the project, holding the settings.
		/// </summary>
		private static void Add<A, S>(MakinomProjectAsset project, S settings) where A : MakinomGenericAsset<S> where S : BaseIndexData, new()
		{
			A asset = ScriptableObject.CreateInstance<A>();
			asset.Settings = settings;
			project.Add(asset);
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
