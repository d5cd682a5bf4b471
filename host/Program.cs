using System;
using System.Reflection;
using UnityEngine;
using VeldaRia.Makinom;

namespace Elsewhere.Host
{
	/// <summary>
	/// The host start program: it plays the base framework's part at the start of the game. It builds
	/// the project data that the core reads, sets Maki.Data.ProjectAsset, calls ORK.Initialize() and
	/// runs frames (each frame ticks Maki.Instance, and so the core's handlers), printing what it did,
	/// then runs a QTE window of the game. The core is reached by name, so the host builds while the
	/// core's start (ORK.cs) is still left out of the build; then it says so and runs the rest.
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
		/// <returns>0 if the core initialized (or isn't in the build yet), 1 if it didn't initialize.</returns>
		/// <param name="args">The number of frames to run (optional).</param>
		public static int Main(string[] args)
		{
			int frames;
			if (args.Length == 0 || !int.TryParse(args[0], out frames) || frames < 0)
			{
				frames = Program.DefaultFrames;
			}

			bool initialized = true;
			if (Core.ORK == null)
			{
				Console.WriteLine("Host: the core's start (ORK.cs) is not in the build yet.");
			}
			else
			{
				MakinomProjectAsset project = ProjectData.Create();
				Console.WriteLine("Host: project data built: " + ProjectData.Describe(project));

				Core.Start(project);
				initialized = Core.Initialized;
				Console.WriteLine("Host: ORK.Initialize() called, ORK.Initialized = " + initialized);
				foreach (string handler in Core.Handlers)
				{
					Console.WriteLine("Host: " + handler + " handler " + (Core.Get(handler) != null ? "created" : "missing"));
				}
				// The player's inventory takes an item and the project's quest is added.
				InventoryQuestRun.Run();
			}

			Program.RunFrames(frames);
			Console.WriteLine("Host: " + frames + " frames run (" + Time.frameCount + " in total, game time " +
				Time.time.ToString("0.00") + " s)");

			// The game's own job: a QTE window judged by the game's QTE judge.
			QteRun.Run();

			return initialized ? 0 : 1;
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
	/// The core's start, reached by name: ORK.Initialize(), ORK.Initialized and ORK's handlers.
	/// </summary>
	public static class Core
	{
		/// <summary>
		/// The name of the core's assembly.
		/// </summary>
		public const string AssemblyName = "VeldaRia.ORKFramework";

		/// <summary>
		/// The handlers ORK.Initialize() creates, by the names of ORK's properties.
		/// </summary>
		public static readonly string[] Handlers = new string[] { "Access", "Game", "Control", "Menu", "Battle", "SaveGame" };

		/// <summary>
		/// Gets a type of the core by its name in the core's namespace, or null if it isn't in the build.
		/// </summary>
		/// <returns>The type.</returns>
		/// <param name="name">The type's name, e.g. "ORK".</param>
		public static Type GetType(string name)
		{
			try
			{
				return Assembly.Load(Core.AssemblyName).GetType("VeldaRia.ORKFramework." + name);
			}
			catch (System.IO.FileNotFoundException)
			{
				return null;
			}
		}

		/// <summary>
		/// Gets the ORK class, or null while it isn't in the build.
		/// </summary>
		public static Type ORK
		{
			get { return Core.GetType("ORK"); }
		}

		/// <summary>
		/// Sets the project data and calls ORK.Initialize().
		/// </summary>
		/// <param name="project">The project data.</param>
		public static void Start(MakinomProjectAsset project)
		{
			Maki.Data.ProjectAsset = project;
			Core.ORK.GetMethod("Initialize", BindingFlags.Public | BindingFlags.Static).Invoke(null, null);
		}

		/// <summary>
		/// Gets ORK.Initialized.
		/// </summary>
		public static bool Initialized
		{
			get { return (bool)Core.ORK.GetProperty("Initialized", BindingFlags.Public | BindingFlags.Static).GetValue(null); }
		}

		/// <summary>
		/// Gets one of ORK's static properties, e.g. the game handler (ORK.Game).
		/// </summary>
		/// <returns>The value.</returns>
		/// <param name="name">The property's name.</param>
		public static object Get(string name)
		{
			return Core.ORK.GetProperty(name, BindingFlags.Public | BindingFlags.Static).GetValue(null);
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
			ProjectData.Add(project, "StatusValueAsset", "StatusValueSetting", "HP", 0, 100);
			ProjectData.Add(project, "StatusValueAsset", "StatusValueSetting", "Level",
				Enum.Parse(Core.GetType("ExperienceType"), "Level"));
			ProjectData.Add(project, "CombatantAsset", "CombatantSetting", "Hero");
			ProjectData.Add(project, "ItemAsset", "Item", "Potion");
			ProjectData.Add(project, "AbilityAsset", "Ability", "Attack");
			ProjectData.Add(project, "QuestAsset", "QuestSetting", "First Steps");
			ProjectData.Add(project, "ConsoleTypeAsset", "ConsoleType", "Game");
			ProjectData.Add(project, "DifficultyAsset", "Difficulty", "Normal");
			return project;
		}

		/// <summary>
		/// Adds an asset of the core to the project, its settings created with the arguments.
		/// </summary>
		private static void Add(MakinomProjectAsset project, string assetType, string settingsType, params object[] args)
		{
			ScriptableObject asset = ScriptableObject.CreateInstance(Core.GetType(assetType));
			object settings = Activator.CreateInstance(Core.GetType(settingsType), args);
			asset.GetType().GetProperty("Settings").SetValue(asset, settings);
			project.Add(asset);
		}

		/// <summary>
		/// Describes the project's assets, e.g. "7 assets (StatusValueAsset, ...)".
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
