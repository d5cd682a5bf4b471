/*
 * Three tests, each starting the core on generated project data and then wiring settings objects
 * by hand before acting. The first covers an item collector's interaction, which adds an item and
 * drives the leader's animation and audio. The second covers an object HUD that follows its game
 * object's active state, a quest condition and the object's destruction. The third covers the
 * console lines written by a defend action, a death and a forced level up. InventoryQuestRun.Run,
 * BattleRun and Program.RunFrames move the game state forward between setup and the assertions.
 * ShownHUDs is the query the HUD test uses to count live HUD instances bound to one object.
 */
using System.Linq;
using Elsewhere.Host;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Animations;
using VeldaRia.ORKFramework.Components;
using VeldaRia.ORKFramework.UI;
using Xunit;

namespace Elsewhere.Tests
{
	/// <summary>
	/// Parts joined to their jobs through the core as the host starts it: the item collection
	/// animation, 'Object' HUDs on a scene object and the console texts of actions and level ups.
	/// </summary>
	public class ObjectHUDConsoleTests
	{
		[Fact]
		public void CollectingItemsPlaysTheCollectorsAnimationAndSound()
		{
			// Core.Start comes first because the ORK settings accessed below (combatants,
			// inventory settings, items) belong to the started project.
			Core.Start(ProjectData.Create());
			// The count assertion at the end expects 2 of item 0 after one collection, so it
			// depends on the stock this run leaves the leader with.
			InventoryQuestRun.Run();
			AnimationTypeAsset pickup = ScriptableObject.CreateInstance<AnimationTypeAsset>();
			pickup.Settings = new AnimationType("Pickup");
			// The animation system entry links the pickup type asset to the name "pickup", the
			// clip name the hero's Animation component must hold for the type to play.
			CombatantAnimationEntry entry = new CombatantAnimationEntry();
			entry.type.SetAsset(pickup);
			entry.name = "pickup";
			ORK.Combatants.animationSystem.animation = new CombatantAnimationEntry[] { entry };
			// The collection animation points at the same type asset, so playing it resolves
			// through the entry above to the "pickup" clip.
			ItemCollectionAnimation animation = ORK.InventorySettings.itemCollection.animation;
			animation.useAnimation = true;
			animation.animationType.SetAsset(pickup);
			animation.playSound = true;
			animation.audioSetting = new PlayAudioCombatant();
			// A clip of 10 samples, 1 channel, at 10 Hz, so it lasts one second and is not
			// streamed.
			AudioClip clip = AudioClip.Create("pickup", 10, 1, 10, false);
			animation.audioSetting.audioClip = new AssetSource<AudioClip>(clip);
			GameObject heroObject = new GameObject("Hero");
			Animation heroAnimation = heroObject.AddComponent<Animation>();
			// The clip is added under the name "pickup", the same name IsPlaying checks in the
			// assertions.
			heroAnimation.AddClip(new AnimationClip { name = "pickup", length = 1 }, "pickup");
			Combatant hero = ORK.Game.ActiveGroup.Leader;
			// Binding the game object gives the animation and the sound a target; the AudioSource
			// checked at the end is read from this object.
			hero.GameObject = heroObject;

			// Interact is called directly, so no trigger or collider setup is needed for the
			// collection to run.
			ItemCollector collector = new GameObject("Collector").AddComponent<ItemCollector>();
			// The cast on the next line expects the gain's default item settings to be an
			// ItemItemSelection; any other type throws InvalidCastException.
			ItemGain<GameObjectSelection> gain = new ItemGain<GameObjectSelection>();
			((ItemItemSelection)gain.item.settings).item.SetAsset(ORK.Items.GetAsset(0));
			collector.settings.item = new ItemGain<GameObjectSelection>[] { gain };
			collector.Interact();

			Assert.Equal(2, hero.Inventory.GetCount(new ItemShortcut(ORK.Items.Get(0), 1)));
			Assert.True(heroAnimation.IsPlaying("pickup"));
			// The hero object only got an Animation component, so GetComponent returns null and
			// the test throws unless playing the sound put an AudioSource there.
			Assert.Equal(new AudioClip[] { clip }, heroObject.GetComponent<AudioSource>().playedOneShots);
		}

		[Fact]
		public void AnObjectHUDIsShownOnItsEnabledObjectWhileItsConditionHoldsAndRemovedWithIt()
		{
			// The HUD and the quest type must be in the project before Core.Start, so the project
			// object is kept and filled first.
			MakinomProjectAsset project = ProjectData.Create();
			HUDSetting hud = new HUDSetting();
			hud.autoDisplay = true;
			ObjectHUDSetting objectHUD = new ObjectHUDSetting();
			hud.settings = objectHUD;
			GameObject prefab = new GameObject("Object HUD");
			// The template is deactivated before its provider is added, so the prefab's own
			// provider is never activeInHierarchy and ShownHUDs ignores it.
			prefab.SetActive(false);
			prefab.AddComponent<HUDContentProviderComponent>();
			((UnityUIObjectHUDSettings)objectHUD.settings).prefab.SetAsset(prefab);
			HUDAsset hudAsset = ProjectData.Add<HUDAsset, HUDSetting>(project, hud);
			QuestTypeAsset questType = ProjectData.Add<QuestTypeAsset, QuestType>(project, new QuestType("Main"));
			// The project's first quest gets the Main type, so the chest's quest type condition
			// refers to the quest the later run starts.
			project.GetAssets<QuestAsset>()[0].Settings.questType.SetAsset(questType);
			Core.Start(project);
			// A new game runs before the chest exists, so the HUD component starts against fresh
			// game data.
			Maki.Game.NewGame(true, false);
			// the chest's HUD is shown while a main quest is active
			GameObject chest = new GameObject("Chest");
			// The chest stays inactive while its HUD component is configured, so the component is
			// only enabled after its hud array is set at the activation below.
			chest.SetActive(false);
			ObjectHUDSelection selection = new ObjectHUDSelection();
			selection.hud.SetAsset(hudAsset);
			QuestTypeGeneralCondition<GameObjectSelection> questActive = new QuestTypeGeneralCondition<GameObjectSelection>();
			questActive.questTypeStatus = new CheckQuestTypeStatus[] { new CheckQuestTypeStatus() };
			questActive.questTypeStatus[0].questType.SetAsset(questType);
			selection.condition.condition = new BaseGeneralCondition<GameObjectSelection>[] { questActive };
			chest.AddComponent<ObjectHUDComponent>().hud = new ObjectHUDSelection[] { selection };
			chest.SetActive(true);

			// Two frames let the component check its condition; with no quest started yet, no HUD
			// may appear.
			Program.RunFrames(2);
			Assert.Empty(ObjectHUDConsoleTests.ShownHUDs(chest));
			InventoryQuestRun.Run();
			Program.RunFrames(2);
			Assert.Single(ObjectHUDConsoleTests.ShownHUDs(chest));
			// hidden while the chest is disabled, shown again when enabled
			chest.SetActive(false);
			Program.RunFrames(2);
			Assert.Empty(ObjectHUDConsoleTests.ShownHUDs(chest));
			chest.SetActive(true);
			Program.RunFrames(2);
			Assert.Single(ObjectHUDConsoleTests.ShownHUDs(chest));

			// Unity destroys the object at the end of the frame, so the frames after it are needed
			// before the HUD can be gone.
			Object.Destroy(chest);
			Program.RunFrames(2);
			Assert.Empty(ObjectHUDConsoleTests.ShownHUDs(chest));
		}

		/// <summary>
		/// The shown HUDs whose user is the game object.
		/// </summary>
		private static HUDContentProviderComponent[] ShownHUDs(GameObject user)
		{
			// FindObjectsOfType skips inactive objects, and activeInHierarchy is checked again.
			// The cast to object makes the user check a reference comparison, so it matches only
			// this GameObject instance, even after it is destroyed.
			return Object.FindObjectsOfType<HUDContentProviderComponent>()
				.Where(provider => provider.gameObject.activeInHierarchy && (object)provider.User == user).ToArray();
		}

		[Fact]
		public void DefendDeathAndLevelUpPrintTheirConsoleLines()
		{
			Core.Start(ProjectData.Create());
			InventoryQuestRun.Run();
			// A turn based system is set up so the monster's queued action is taken as a battle
			// turn.
			BattleSystem battleSystem = new BattleSystem("Turn Based");
			battleSystem.settings = new TurnBasedBattleSystem();
			Combatant monster = BattleRun.Start(battleSystem, true);
			Combatant hero = ORK.Game.ActiveGroup.Leader;
			// in the scene, within the console's action range of the player
			hero.GameObject = new GameObject("Hero");
			monster.GameObject = new GameObject("Monster");
			// The queued defend action produces the first console line the test expects.
			monster.Actions.AddNextAction(new DefendAction(monster), NextBattleActionChange.Add);
			// Finishing with a victory produces the monster's death line before the level up is
			// forced.
			Assert.Equal(BattleOutcome.Victory, BattleRun.Finish(monster));
			StatusDevelopmentAsset development = ScriptableObject.CreateInstance<StatusDevelopmentAsset>();
			development.Settings = new StatusDevelopment("Hero");
			// The maximum level is 2, the level the final console line names.
			development.Settings.maxLevel = 2;
			hero.Setting.statusDevelopment.SetAsset(development);
			hero.Status.ForceLevelUp();

			// The lines come back as one string joined by newlines. StartsWith and EndsWith check
			// only the first and the last lines, so anything in between is not checked.
			string lines = ORK.Game.Console.GetLines(false, 100);
			Assert.StartsWith("Monster defends.\n", lines);
			Assert.EndsWith("Monster dies.\nHero reached level 2.\n", lines);
		}
	}
}
