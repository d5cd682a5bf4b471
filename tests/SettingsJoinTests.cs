/*
 * Six tests drive ORK settings objects through the core's own calls after Core.Start. They cover
 * how a shortcut slot HUD text is resolved, loot replacement during a won battle, saved options
 * coming back on a second start, and volume options under a reduced global volume. They also cover
 * input rebinding from a joypad axis and target information text. The private Loot helper builds a
 * one-table LootAsset around a given drop. It serves both as the monster's loot and as that drop's
 * replacement loot.
 */
using Elsewhere.Host;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.UI;
using Xunit;

namespace Elsewhere.Tests
{
	/// <summary>
	/// The first commit's settings classes as the core's jobs use them: the shortcut slots' contents
	/// in a HUD text, a loot drop's replacement loot after a victory, the project's save game settings
	/// keeping the options in the player prefs, volume options, input rebinding, target information.
	/// </summary>
	public class SettingsJoinTests
	{
		/// <summary>
		/// A loot of one table dropping the project's item.
		/// </summary>
		private static LootAsset Loot(LootDrop drop, int quantity)
		{
			((ItemItemSelection)drop.item.item.settings).item = new AssetSelection<ItemAsset>(ORK.Items.GetAsset(0));
			// Every drop built here is of the project's first item with a fixed quantity. With
			// quantities of 2 and 5, the inventory count alone tells which drop was given.
			drop.item.quantityValue = new FloatValue<GameObjectSelection>(quantity);
			LootTable table = new LootTable();
			table.item = new LootDrop[] { drop };
			LootAsset asset = ScriptableObject.CreateInstance<LootAsset>();
			// The helper returns a fresh asset on each call, so the drop and its replacement never
			// share a table.
			asset.Settings = new Loot("Loot");
			asset.Settings.table = new LootTable[] { table };
			return asset;
		}

		[Fact]
		public void AShortcutSlotHUDTextShowsTheSlotsOwnContentOrItsListsDefaultContent()
		{
			Core.Start(ProjectData.Create());
			Combatant player = ORK.Game.ActiveGroup.Leader;
			ShortcutListContentInformation bag = new ShortcutListContentInformation();
			// The bag content applies to list 1; the first array entry keeps its default settings.
			bag.listIndex = 1;
			bag.content = new LanguageContentInformation("Bag <slotindex>");
			// "<slotindex>" is one based: slot 4 of list 1 renders "Bag 5".
			ORK.ShortcutSettings.defaultSlotContent = new ShortcutListContentInformation[] { new ShortcutListContentInformation(), bag };
			ShortcutSlotContentInformation quick = new ShortcutSlotContentInformation();
			// Slot 2 gets its own "Quick" content, which wins over list 1's "Bag 3" in the third
			// case.
			quick.index = 2;
			quick.content = new LanguageContentInformation("Quick");
			ORK.ShortcutSettings.listSlotContent = new ShortcutSlotContentInformation[] { quick };
			ShortcutSlotHUDStatusTextType hudText = new ShortcutSlotHUDStatusTextType();
			hudText.text = new LanguageData<TextContent>(new TextContent("<slotname>"));

			string[] texts = new string[4];
			// Each row is a list and slot pair. List 0 slot 0 gives "Slot 1" from the first
			// entry's defaults, list 1 slot 4 gives "Bag 5", list 1 slot 2 gives "Quick", and list
			// 3, with no entry, gives "".
			int[,] slots = new int[,] { { 0, 0 }, { 1, 4 }, { 1, 2 }, { 3, 0 } };
			for (int i = 0; i < texts.Length; i++)
			{
				// The wrapper holds no shortcut; only its slot origin decides which slot's text is
				// built.
				DragShortcutWrapper wrapper = new DragShortcutWrapper(null, player);
				wrapper.SlotOrigin = new ShortcutSlotOrigin(player, false, slots[i, 0], slots[i, 1], true);
				// The DataCall carries the wrapper, so the text's codes resolve against its slot
				// origin.
				texts[i] = hudText.GetContent(new DataCall(wrapper)).text;
			}

			// a slot's own content is for all lists (-1), a list without default content has none
			Assert.Equal(new string[] { "Slot 1", "Bag 5", "Quick", "" }, texts);
		}

		[Fact]
		public void ALootDropOfAnItemThePlayerHasIsReplacedByItsReplacementLoot()
		{
			Core.Start(ProjectData.Create());
			InventoryQuestRun.Run();
			LootDrop drop = new LootDrop();
			// With Auto replacement the drop is swapped for its replacement loot because the
			// player already holds the item.
			drop.useReplacement = LootDropReplacement.Auto;
			drop.replacementLoot = new AssetSelection<LootAsset>(SettingsJoinTests.Loot(new LootDrop(), 5));
			CombatantSetting monsterSetting = ORK.Combatants.Get(1);
			// Combatant setting 1 is switched to loot from a Loot asset, so its loot list below is
			// what the victory hands out.
			monsterSetting.loot.lootOrigin = CombatantLootOrigin.Loot;
			monsterSetting.loot.loot = new AssetSelection<LootAsset>[] { new AssetSelection<LootAsset>(SettingsJoinTests.Loot(drop, 2)) };
			Combatant player = ORK.Game.ActiveGroup.Leader;

			Assert.Equal(BattleOutcome.Victory, BattleRun.Run());
			// the player had one potion: the drop of 2 is replaced by the replacement loot's 5
			Assert.Equal(6, player.Inventory.GetCount(new ItemShortcut(ORK.Items.Get(0), 1)));
		}

		[Fact]
		public void OptionsKeptInThePlayerPrefsByTheProjectsSaveGameSettingsComeBackAtTheNextStart()
		{
			ORKSaveGameSettings saveGame = new ORKSaveGameSettings();
			// Both options are marked to be kept in the player prefs.
			saveGame.playerPrefsGameOptions.rememberSelections = true;
			saveGame.playerPrefsGameOptions.randomBattleChance = true;
			MakinomProjectAsset project = ProjectData.Create();
			// The save game settings are written into the project under their settings key before
			// the core starts and reads them.
			project.SetSettings("ORKSaveGameSettings", saveGame.GetData());
			Core.Start(project);
			OptionsStartMenuOption options = new OptionsStartMenuOption("Options");
			// The option order fixes the input indices: 0 is the remember selections toggle and 1
			// is the random battle chance value, as the casts below expect.
			options.optionMenu.option = new BaseInputOption<GameObjectSelection>[] { new RememberSelectionsInputOption<GameObjectSelection>(),
				new VeldaRia.ORKFramework.UI.RandomBattleInputOption<GameObjectSelection>() };
			ORK.StartMenu.menu.option = new StartMenuOption[] { new StartMenuOption(options) };

			// the start menu's options: remember selections off, random battle chance 40, accepted
			ORK.StartMenu.menu.Show();
			((UIBoxComponent)Maki.UI.Focus).InputAccepted(0);
			UIBoxComponent box = (UIBoxComponent)Maki.UI.Focus;
			((UIBoolInputContent)box.Inputs[0]).Value = false;
			((UIFloatInputContent)box.Inputs[1]).Value = 40;
			box.InputAccepted(0);
			// the accepted options show the start menu again
			ORK.StartMenu.menu.CloseStartMenu();
			// The second start on the same project reads the kept options back. The assertions
			// only pass if the values came from the player prefs and not from defaults.
			Core.Start(project);

			Assert.False(ORK.Game.RememberSelections);
			Assert.Equal(40, ORK.Game.RandomBattleChance);
		}

		[Fact]
		public void VolumeOptionsOpenedAndAcceptedUnderAGlobalVolumeBelowOneKeepTheirVolumes()
		{
			MakinomProjectAsset project = ProjectData.Create();
			SoundVolumeOptionType sound = new SoundVolumeOptionType();
			sound.useSoundChannel = true;
			Option soundOption = new Option();
			soundOption.settings = sound;
			OptionCategorySetting category = new OptionCategorySetting();
			// the sound channel 0 and the music volume (an option's default type)
			category.inputOption = new Option[] { soundOption, new Option() };
			ProjectData.Add<OptionCategoryAsset, OptionCategorySetting>(project, category);
			Core.Start(project);
			// With the global volume at 0.5, applying it once on a round trip would turn 0.8 into
			// 0.4, or 0.6 into 0.3; the assertions require the stored values unchanged.
			Maki.Audio.GlobalVolume = 0.5f;
			Maki.Audio.GetSoundChannel(0).Volume = 0.8f;
			Maki.Audio.MusicVolume = 0.6f;

			// The finally block restores the volumes to 1 even when an assertion fails, since
			// every test shares the same Maki.Audio values.
			try
			{
				// the options menu opened and accepted unchanged
				ORK.Options.SetInitialValues(ORK.Options.optionsMenu);
				ORK.Options.AcceptChanges(ORK.Options.optionsMenu);

				Assert.Equal(0.8f, Maki.Audio.GetSoundChannel(0).Volume);
				Assert.Equal(0.6f, Maki.Audio.MusicVolume);
			}
			finally
			{
				Maki.Audio.GlobalVolume = 1;
				Maki.Audio.GetSoundChannel(0).Volume = 1;
				Maki.Audio.MusicVolume = 1;
			}
		}

		[Fact]
		public void RebindingFindsAJoypadAxisMovedWithoutAnyKeyPressed()
		{
			Core.Start(ProjectData.Create());
			UnityInputManagerInputSearchType search = new UnityInputManagerInputSearchType();
			UnityInputManagerInputIDKeySetting axis = new UnityInputManagerInputIDKeySetting();
			axis.keyName = "Joystick X";
			// The axis is the only search input, marked as a joypad axis, so it is scanned without
			// any key being involved.
			axis.isJoypadAxis = true;
			search.input = new UnityInputManagerInputIDKeySetting[] { axis };
			InputSearch inputSearch = new InputSearch();
			inputSearch.settings = search;
			ORK.Options.inputRebinding.inputSearch = new InputSearch[] { inputSearch };
			BaseInputIDKeySetting found = null;
			// The callback stores the binding found; found stays null if the search never reports
			// one.
			ORK.Options.inputRebinding.Start(0, new InputKey("Move"), new NoneInputIDKeySetting(), binding => found = binding);

			// The axis is moved to 0.5 with no key pressed, and a single Tick must detect it.
			EngineHost.SetAxis("Joystick X", 0.5f);
			ORK.Options.inputRebinding.Tick();
			// Axes are reset only after the tick has seen the 0.5 value.
			Maki.InputKeys.ResetInputAxes(true);

			// The null conditional call makes an unreported binding fail as a null mismatch
			// instead of throwing.
			Assert.Equal("Joystick X", found?.GetInputInfo());
		}

		[Fact]
		public void TargetInformationWithItsOwnStatusChangeDisplayShowsTheTargetsText()
		{
			Core.Start(ProjectData.Create());
			InventoryQuestRun.Run();
			// The active group is given faction 0 before the target text is built.
			ORK.Game.ActiveGroup.Faction = ORK.Factions.Get(0);
			Combatant player = ORK.Game.ActiveGroup.Leader;
			ItemShortcut item = new ItemShortcut(ORK.Items.Get(0), 1);
			TargetInformationLayout layout = new TargetInformationLayout();
			layout.ownStatusChangeDisplay = true;

			// The player is the user, the source and the target of the item's status change.
			UIContent text = layout.GetText(player, new StatusChangeInformation(item, player, player), item);

			Assert.StartsWith(player.GetName(), text.mainContent.text);
		}
	}
}
