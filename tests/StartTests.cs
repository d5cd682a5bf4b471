/*
 * Five tests of what Core.Start sets up and what later calls reset. They cover the ORK handlers
 * being created, console line removal driven by a frame, settings lists built once per start, game
 * data cleared by Maki.Game.NewGame, currency exchange, and statistic text codes saved to and
 * loaded from a DataObject.
 */
using Elsewhere.Host;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework;
using Xunit;

namespace Elsewhere.Tests
{
	/// <summary>
	/// The core's start as the host start program does it: the project data, ORK.Initialize() and frames.
	/// </summary>
	public class StartTests
	{
		[Fact]
		public void StartInitializesTheCoreAndFramesTickTheGameHandler()
		{
			Core.Start(ProjectData.Create());

			Assert.True(ORK.Initialized);
			Assert.NotNull(ORK.Game);
			Assert.NotNull(ORK.Control);
			Assert.NotNull(ORK.Menu);
			Assert.NotNull(ORK.Battle);
			Assert.NotNull(ORK.SaveGame);

			// The game handler's tick removes the oldest console line when lines are removed
			// automatically; the console reads that setting when the game handler creates it.
			ORK.ConsoleSettings.autoRemoveLines = true;
			// An interval of 0 lets the single frame below remove a line.
			ORK.ConsoleSettings.autoRemoveEvery = 0;
			// Init runs again so the console is recreated with the settings just changed.
			ORK.Game.Init();
			int changes = 0;
			ORK.Game.Console.Changed += () => changes++;
			ORK.Game.Console.AddLine("A line.", null);
			// The count already includes the Changed raised by AddLine, so only the frame's
			// removal is measured.
			int afterAdd = changes;

			Program.RunFrames(1);

			Assert.Equal(afterAdd + 1, changes);
		}

		[Fact]
		public void SettingsListsServeTheProjectEntriesByIndexAndGUIDOncePerStart()
		{
			Core.Start(ProjectData.Create());

			Assert.Equal(2, ORK.StatusValues.Count);
			StatusValueSetting level = ORK.StatusValues.Get(1);
			// Looking up by GUID returns the same instance as looking up by index 1.
			Assert.Same(level, ORK.StatusValues.Get(level.GUID));
			Assert.Same(ORK.Items, ORK.Items);
			Assert.Null(ORK.StatusValues.GetClassLevel());

			ItemsSettings items = ORK.Items;
			Core.Start(ProjectData.Create());
			// A new start builds new settings lists, so instances from an earlier start are not
			// reused.
			Assert.NotSame(items, ORK.Items);
		}

		[Fact]
		public void ANewGameOfTheBaseFrameworkClearsTheCoresGameData()
		{
			Core.Start(ProjectData.Create());
			ORK.Statistic.ItemUsed(0);
			// A statistic count and a battle loot entry are set before the new game so the
			// assertions can see both cleared.
			ORK.Battle.Loot.Loot.Add(new ItemShortcut(ORK.Items.Get(0), 1));

			Maki.Game.NewGame(true, false);

			UIText text = new UIText("<statistic.used.item=0>");
			ORK.Statistic.GetStatisticText(text);
			Assert.Equal("0", text.text);
			Assert.Empty(ORK.Battle.Loot.Loot);
		}

		[Fact]
		public void ANewGameConvertsTheFirstCurrencyByItsExchangeRate()
		{
			MakinomProjectAsset project = ProjectData.Create();
			ProjectData.Add<CurrencyAsset, Currency>(project, new Currency("Gold"));
			Currency silver = new Currency("Silver");
			silver.exchangeRate = 10;
			ProjectData.Add<CurrencyAsset, Currency>(project, silver);
			Core.Start(project);

			Maki.Game.NewGame(true, false);

			// Gold is the first currency and Silver has a rate of 10, so 5 Gold exchanges to 5 ×
			// 10 = 50 Silver.
			Assert.Equal(50, ORK.Game.ExchangeCurrency(ORK.Currencies.Get(0), 5, ORK.Currencies.Get(1)));
		}

		[Fact]
		public void StatisticCountsReplaceTheirTextCodesAndLoadFromTheSaveGame()
		{
			Core.Start(ProjectData.Create());
			GameStatistic statistic = ORK.Statistic;
			statistic.ItemUsed(0);
			statistic.ItemUsed(0);
			statistic.CustomChanged(1, 5);
			// Custom statistic 1 reads 5 afterwards, so this call with -1 does not change
			// statistic 1.
			statistic.CustomChanged(-1, 5);

			DataObject data = statistic.SaveGame();
			// After Clear the counters read 0, while the saved DataObject still brings the item
			// count of 2 back on load.
			statistic.Clear();
			UIText cleared = new UIText("<statistic.used.item=0>/<statistic.used.total>");
			statistic.GetStatisticText(cleared);
			Assert.Equal("0/0", cleared.text);

			statistic.LoadGame(data);
			UIText text = new UIText("<statistic.used.item=0> <statistic.used.item=7> <statistic.custom=1> <statistic.used.item=x>");
			statistic.GetStatisticText(text);
			// Item 7 was never used and reads 0; a non-numeric id is left in the text as written.
			Assert.Equal("2 0 5 <statistic.used.item=x>", text.text);
		}
	}
}
