using Elsewhere.Host;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Animations;
using VeldaRia.ORKFramework.Components;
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
			Core.Start(ProjectData.Create());
			InventoryQuestRun.Run();
			AnimationTypeAsset pickup = ScriptableObject.CreateInstance<AnimationTypeAsset>();
			pickup.Settings = new AnimationType("Pickup");
			CombatantAnimationEntry entry = new CombatantAnimationEntry();
			entry.type.SetAsset(pickup);
			entry.name = "pickup";
			ORK.Combatants.animationSystem.animation = new CombatantAnimationEntry[] { entry };
			ItemCollectionAnimation animation = ORK.InventorySettings.itemCollection.animation;
			animation.useAnimation = true;
			animation.animationType.SetAsset(pickup);
			animation.playSound = true;
			animation.audioSetting = new PlayAudioCombatant();
			AudioClip clip = AudioClip.Create("pickup", 10, 1, 10, false);
			animation.audioSetting.audioClip = new AssetSource<AudioClip>(clip);
			GameObject heroObject = new GameObject("Hero");
			Animation heroAnimation = heroObject.AddComponent<Animation>();
			heroAnimation.AddClip(new AnimationClip { name = "pickup", length = 1 }, "pickup");
			Combatant hero = ORK.Game.ActiveGroup.Leader;
			hero.GameObject = heroObject;

			ItemCollector collector = new GameObject("Collector").AddComponent<ItemCollector>();
			ItemGain<GameObjectSelection> gain = new ItemGain<GameObjectSelection>();
			((ItemItemSelection)gain.item.settings).item.SetAsset(ORK.Items.GetAsset(0));
			collector.settings.item = new ItemGain<GameObjectSelection>[] { gain };
			collector.Interact();

			Assert.Equal(2, hero.Inventory.GetCount(new ItemShortcut(ORK.Items.Get(0), 1)));
			Assert.True(heroAnimation.IsPlaying("pickup"));
			Assert.Equal(new AudioClip[] { clip }, heroObject.GetComponent<AudioSource>().playedOneShots);
		}
	}
}
