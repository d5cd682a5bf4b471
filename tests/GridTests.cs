using System.Collections.Generic;
using Elsewhere.Host;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Components;
using VeldaRia.ORKFramework.UI;
using Xunit;

namespace Elsewhere.Tests
{
	/// <summary>
	/// Grid battles: the player moves on a row of grid cells through its battle menu's Move and the
	/// grid's cell selection, chosen by keys; cells shared by allies, the move cell's potential
	/// attackers and the cell selection's schematics.
	/// </summary>
	public class GridTests
	{
		/// <summary>
		/// Starts the core as the start program does, with keys for the grid's cell selection (D
		/// right, Return accept, Escape cancel), and a turn based battle on a row of cells whose
		/// battle menu has Move; the player stands on cell 0, the monster on the last cell.
		/// </summary>
		/// <returns>The cells.</returns>
		/// <param name="count">The number of cells.</param>
		private static BattleGridCellComponent[] StartBattle(int count)
		{
			MakinomProjectAsset project = ProjectData.Create();
			InputKeyAsset right = GridTests.Key(project, KeyCode.D);
			InputKeyAsset accept = GridTests.Key(project, KeyCode.Return);
			InputKeyAsset cancel = GridTests.Key(project, KeyCode.Escape);
			Core.Start(project);
			InventoryQuestRun.Run();
			ORK.BattleGridSettings.cellSelection.rightKey.SetAsset(right);
			ORK.BattleGridSettings.cellSelection.acceptKey.inputKey.SetAsset(accept);
			Maki.UIBoxes.controls.cancelKey.SetAsset(cancel);

			GridMoveBattleMenuItem move = new GridMoveBattleMenuItem();
			move.useActionInfo = true;
			BattleMenu menu = new BattleMenu("Battle Menu");
			menu.item = new BattleMenuItem[] { new BattleMenuItem(move) };
			BattleMenuAsset menuAsset = ScriptableObject.CreateInstance<BattleMenuAsset>();
			menuAsset.Settings = menu;
			BattleSystem battleSystem = new BattleSystem("Turn Based");
			battleSystem.settings = new TurnBasedBattleSystem();
			battleSystem.battleMenu = new AssetSelection<BattleMenuAsset>(menuAsset);
			Combatant monster = BattleRun.Start(battleSystem, false);

			ORK.Battle.Grid = new GameObject("Grid").AddComponent<BattleGridComponent>();
			BattleGridCellComponent[] cells = new BattleGridCellComponent[count];
			for (int i = 0; i < count; i++)
			{
				GameObject cell = new GameObject("Cell " + i);
				cell.transform.SetParent(ORK.Battle.Grid.transform);
				cells[i] = cell.AddComponent<BattleGridCellComponent>();
				cells[i].CubeCoord = new CubeCoord(i, 0, 0);
			}
			cells[0].Place(ORK.Game.ActiveGroup.Leader, false, false);
			cells[count - 1].Place(monster, false, false);
			return cells;
		}

		private static InputKeyAsset Key(MakinomProjectAsset project, KeyCode keyCode)
		{
			InputKeyAsset key = ProjectData.Add<InputKeyAsset, InputKey>(project, new InputKey());
			key.Settings.binding = new KeyCodeInputIDKeySetting { positiveKey = keyCode };
			return key;
		}

		/// <summary>
		/// Presses a key for one frame.
		/// </summary>
		private static void Press(KeyCode key)
		{
			EngineHost.PressKey(key);
			EngineHost.Frame(Program.FrameTime);
			EngineHost.ReleaseKey(key);
			EngineHost.Frame(Program.FrameTime);
		}

		/// <summary>
		/// Accepts the battle menu's Move and moves the selected cell right a number of times.
		/// </summary>
		private static void Move(int right)
		{
			EngineHost.Frame(Program.FrameTime);
			((UIBoxComponent)Maki.UI.Focus).Accept();
			for (int i = 0; i < right; i++)
			{
				GridTests.Press(KeyCode.D);
			}
		}

		[Fact]
		public void ThePlayerMovesOnTheGridInEachOfItsTurns()
		{
			BattleGridCellComponent[] cells = GridTests.StartBattle(8);
			Combatant player = ORK.Game.ActiveGroup.Leader;
			// the move range as a move range HUD shows it (refreshed by its change event)
			float shown = -1;
			player.Events.GridMoveRangeChangedSimple += () => shown = player.Battle.GridMoveRange;

			// turn 1: Move, two cells right, accepted: the player moves there (2 of its 3 cells)
			GridTests.Move(2);
			GridTests.Press(KeyCode.Return);
			Program.RunFrames(5);
			Assert.Same(cells[2], player.Grid.Cell);
			Assert.True(cells[2].IsOccupant(player));
			Assert.False(cells[0].HasOccupant);

			// turn 2: the move range is 3 again; a canceled selection goes back to the menu
			GridTests.Move(3);
			GridTests.Press(KeyCode.Escape);
			Assert.Same(cells[2], player.Grid.Cell);
			Assert.Equal(2, player.Battle.Turn);
			Assert.Equal(3, player.Battle.GridMoveRange);
			Assert.Equal(3, shown);
			GridTests.Move(3);
			GridTests.Press(KeyCode.Return);
			Program.RunFrames(5);
			Assert.Same(cells[5], player.Grid.Cell);
		}

		[Fact]
		public void TwoAlliesShareACellWithinTheGridsCellOccupation()
		{
			BattleGridCellComponent[] cells = GridTests.StartBattle(8);
			Combatant player = ORK.Game.ActiveGroup.Leader;
			Combatant ally = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), new Group(ORK.Factions.Get(0)), false, false);
			cells[1].Place(ally, false, false);

			// a cell holds a single combatant: the ally's cell can't be accepted
			GridTests.Move(1);
			GridTests.Press(KeyCode.Return);
			Assert.Same(player, ORK.BattleGridSettings.SelectingCombatant);
			GridTests.Press(KeyCode.Escape);
			Assert.Same(cells[0], player.Grid.Cell);

			// two allies can share a cell
			ORK.BattleGridSettings.occupation.singleOccupant = false;
			ORK.BattleGridSettings.occupation.allyLimit = 2;
			GridTests.Move(1);
			GridTests.Press(KeyCode.Return);
			Program.RunFrames(5);
			Assert.Same(cells[1], player.Grid.Cell);
			Assert.True(cells[1].IsOccupant(player) && cells[1].IsOccupant(ally));
			Assert.Same(cells[1], ally.Grid.Cell);
		}

		/// <summary>
		/// A schematic node logging its text, the schematic's user (machine object) and cell
		/// (starting object).
		/// </summary>
		public class LogNode : BaseSchematicNode
		{
			public static List<string> Log = new List<string>();

			public string text = "";

			public override void Execute(Schematic schematic)
			{
				LogNode.Log.Add(this.text + " " + ((Combatant)schematic.User).GetName() + " " + ((BattleGridCellComponent)schematic.Target).name);
				schematic.NodeFinished(this.next);
			}
		}

		private static AssetSource<MakinomSchematicAsset> Logging(string text)
		{
			DataObject node = new LogNode { text = text }.GetData();
			node.Set(BaseData.TypeKey, typeof(LogNode).FullName);
			MakinomSchematicAsset asset = ScriptableObject.CreateInstance<MakinomSchematicAsset>();
			asset.Data.Set("nodes", new DataObject[] { node });
			return new AssetSource<MakinomSchematicAsset>(asset);
		}

		[Fact]
		public void TheMoveCellSelectionPlaysItsSchematicsAndHighlightsTheCellsAttackers()
		{
			Combatant monster = GridTests.StartBattle(8)[7].MainOccupant;
			GridCellSelectionSchematics schematics = ORK.BattleGridSettings.cellSelection.schematics;
			schematics.validCellSchematicAsset = GridTests.Logging("valid");
			schematics.invalidCellSchematicAsset = GridTests.Logging("invalid");
			schematics.acceptSchematicAsset = GridTests.Logging("accept");
			schematics.cancelSchematicAsset = GridTests.Logging("cancel");
			GridCellPotentialAttackedSettings attacked = ORK.BattleGridSettings.moveCommand.potentialAttacked;
			attacked.highlightSchematicAsset = GridTests.Logging("attacked by");
			attacked.stopHighlightSchematicAsset = GridTests.Logging("safe from");
			PrefabCombatantHighlightType mark = new PrefabCombatantHighlightType();
			mark.prefab = new AssetSource<GameObject>(new GameObject("Mark"));
			attacked.highlight.highlight = new BaseCombatantHighlightType[] { mark };
			monster.GameObject = new GameObject("Monster");
			ORK.BattleSettings.useRange.range = new UseRange[] { new UseRange() };
			LogNode.Log.Clear();

			// the monster (3 cells move range, attack range 1) could attack cell 3, not cells 1 and 2
			GridTests.Move(3);
			Assert.NotNull(monster.Object.GetHighlightInstance(mark));
			GridTests.Press(KeyCode.Escape);
			Assert.Null(monster.Object.GetHighlightInstance(mark));
			GridTests.Move(1);
			GridTests.Press(KeyCode.Return);
			Assert.Equal(new string[]
			{
				"invalid Hero Cell 0", "valid Hero Cell 1", "valid Hero Cell 2", "valid Hero Cell 3",
				"attacked by Monster Cell 3", "cancel Hero Cell 3", "safe from Monster Cell 3",
				"invalid Hero Cell 0", "valid Hero Cell 1", "accept Hero Cell 1"
			}, LogNode.Log);
		}
	}
}
