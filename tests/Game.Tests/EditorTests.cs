/*
 * Tests of the level editor: painting and erasing cells, placing mobs and objects within their
 * budget, resizing and rezoning, trying a level, saving and loading files, publishing to the
 * server, zoom after a reload, and signs. The board is read by parsing the last "board (" block of
 * show's output with Row, At and Count. Other checks read the LevelData arrays, PlayerPrefs, the
 * saves folder or the server directly. Editor starts each test with the help panel closed.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class EditorTests
	{
		// The editor on a fresh profile, its first-launch help closed.
		static Play Editor()
		{
			var g = new Play("Editor");
			g.Do("send ToCancel");
			return g;
		}

		// Row Y of the last board shown.
		static string Row(string said, int y)
		{
			string board = said.Substring(said.LastIndexOf("board ("));
			// A row line begins with its number right-aligned in three characters plus a space, so
			// for y = 7 it starts "  7 ". The first four characters are dropped, which makes index
			// 0 column 0. With no board in the output, LastIndexOf gives -1 and Substring throws;
			// a missing row makes First throw.
			return board.Split('\n').First(l => l.StartsWith(y.ToString().PadLeft(3) + " ")).Substring(4).TrimEnd();
		}

		static char At(string said, int x, int y) => Row(said, y)[x];

		/// <summary>
		/// Only rows 0 to 11 are counted, so marks further down the board are not included.
		/// </summary>
		static int Count(string said, char c) =>
			Enumerable.Range(0, 12).Sum(y => Row(said, y).Count(ch => ch == c));

		[Fact]
		public void PencilsPaintTheChosenKindOneCellOrTwoByTwo()
		{
			var g = Editor();
			// DrawTile1 2 picks the kind that prints W for the one-cell pencil. Key 2 with
			// DrawTile4 1 is the two-by-two pencil, so clicking 6 6 fills columns 6 and 7 of rows
			// 6 and 7.
			string said = g.Do("send DrawTile1 2", "click 3 3", "key 2", "send DrawTile4 1", "click 6 6", "show");
			Assert.Equal('W', At(said, 3, 3));
			Assert.Equal("##", Row(said, 6).Substring(6, 2));
			Assert.Equal("##", Row(said, 7).Substring(6, 2));
			Assert.Contains("sound: Draw", said);
		}

		[Fact]
		public void TwoByTwoPencilAndEraserStopAtTheLargestBoardsRightEdge()
		{
			var g = Editor();
			g.Do("send SelectDungeonSize", "send SizeSelected 3");
			for (int i = 0; i < 22; i++) g.Do("key [4]", "wait 0.5");
			// Size 3 is the largest board, and the arrays are 36 wide (see the 36 by 32 arrays
			// below), so column 35 is the last one. The two-by-two pencil clicked at 34 must mark
			// 34 with 3 and leave 35 at 0.
			string said = g.Do("key 2", "send DrawTile4 4", "click 34 5");
			Assert.DoesNotContain("exception", said);
			Assert.Equal((3, 0), (LevelData.dataSpecialTilesLayer[34, 5], LevelData.dataSpecialTilesLayer[35, 5]));
			// The eraser clicked at column 34 must not throw, and it leaves column 35 painted.
			Assert.DoesNotContain("exception", g.Do("key 6", "click 34 7"));
			Assert.True(LevelData.dataTilesLayer[35, 7]);
		}

		[Fact]
		public void EraserRightClickAndTrashClearTheBoard()
		{
			var g = Editor();
			// Three cells are painted. The eraser (key 5) clears 3 3 and a right click clears 4 4.
			// Answering No to the trash keeps 5 5, and Yes reloads the editor with 5 5 cleared.
			g.Do("click 3 3", "click 4 4", "click 5 5", "key 5", "click 3 3", "rclick 4 4");
			string said = g.Do("send TrashClick", "send EraseNo", "show");
			Assert.Equal('.', At(said, 3, 3));
			Assert.Equal('.', At(said, 4, 4));
			Assert.Equal('#', At(said, 5, 5));
			said = g.Do("send TrashClick", "send EraseYes", "show");
			Assert.Contains("scene: Editor", said);
			Assert.Equal('.', At(said, 5, 5));
		}

		[Fact]
		public void MobsArePlacedMovedAndMarkedNotRandom()
		{
			var g = Editor();
			// With mobs chosen (key 3), the second click on 3 3 picks the mob up again and the
			// click on 6 6 puts it down there. The board keeps one mob and the counter reads 2 to
			// place.
			string said = g.Do("key 3", "click 3 3", "click 3 3", "click 6 6", "show");
			Assert.Contains("TextToPlaceMobs: 2 TO PLACE", said);
			Assert.Equal('.', At(said, 3, 3));
			Assert.Equal('M', At(said, 6, 6));
			// The toggle, MobUp and LevelUp act on the mob selected by clicking 6 6, and the
			// object layer then holds "MOB-1-1-0".
			said = g.Do("send OnClickToggle", "click 6 6", "send MobUp", "send LevelUp");
			Assert.Contains("sound: Toggle", said);
			Assert.Equal("MOB-1-1-0", LevelData.dataObjectsLayer[6, 6]);
			Assert.Contains("DrainLife: -", said);
			Assert.Contains("TextLevelMobs: 2", said);
		}

		[Fact]
		public void RandomFillPlacesTheWholeBudgetAndKeysStillWork()
		{
			var g = Editor();
			string said = g.Do("key 7", "show");
			Assert.Contains("sound: Dices", said);
			Assert.Equal(13, Count(said, 'M'));
			Assert.Equal(9, Count(said, 'I'));
			Assert.Contains("TextToPlaceMobs: 0 TO PLACE", g.Do("key 3"));
		}

		[Fact]
		public void RandomFillWhileAMobIsMovedKeepsTheBudget()
		{
			var g = Editor();
			// Random fill runs while a mob is still held from the second click. Dropping it at 6 6
			// and switching modes must still leave 2 to place.
			g.Do("key 3", "click 3 3", "click 3 3", "key 7", "click 6 6", "key 4", "key 3");
			Assert.Equal("2 TO PLACE", GameObject.Find("TextToPlaceMobs").GetComponent<tk2dTextMesh>().text);
		}

		[Fact]
		public void PlacingPastTheBudgetIsRefused()
		{
			var g = Editor();
			g.Do("key 7", "key 3");
			// Picks the first row from 1 to 10 whose column 2 holds "0-0-0-1". First throws if the
			// random fill left no such cell.
			int y = Enumerable.Range(1, 10).First(row => LevelData.dataObjectsLayer[2, row] == "0-0-0-1");
			string said = g.Do("click 2 " + y, "show");
			Assert.DoesNotContain("sound: Place", said);
			Assert.Equal('.', At(said, 2, y));
		}

		[Fact]
		public void PropertiesResizeAndRezoneTheBoard()
		{
			var g = Editor();
			g.Do("click 3 3");
			string said = g.Do("send SelectDungeonSize", "send SizeSelected 2", "show");
			// After choosing size 2, row 21 is 26 walls and row 3 is floor between two walls. The
			// cell painted at 3 3 before the resize is therefore gone.
			Assert.Equal(new string('#', 26), Row(said, 21));
			Assert.Equal("#" + new string('.', 24) + "#", Row(said, 3));
			said = g.Do("send SelectDungeonZone", "send ZoneSelected 3", "key 3");
			Assert.Contains("TextLevelMobs: 41", said);
		}

		[Theory]
		[InlineData(false, "DungeonBoardRPG")]
		[InlineData(true, "DungeonBoard")]
		public void TryLevelStoresTheLevelAsTestAndOpensItsBoard(bool puzzle, string board)
		{
			var g = Editor();
			if (puzzle) g.Do("send SelectDungeonMode", "send ModeSelected 2");
			string said = g.Do("click 3 3", "send TryLevel");
			// Ending with NewLine keeps "DungeonBoard" from also matching the line "scene:
			// DungeonBoardRPG".
			Assert.Contains("scene: " + board + Environment.NewLine, said);
			var tiles = new bool[36, 32];
			// Decodes the level stored under TEST into fresh 36 by 32 arrays, to check that the
			// cell tried is painted.
			LevelData.ConvertStringToLevelArrays(PlayerPrefs.GetString("TEST"), tiles, new int[36, 32], new bool[36, 32], new string[36, 32]);
			Assert.True(tiles[3, 3]);
		}

		[Fact]
		public void SavedFileLoadsTheBoardBack()
		{
			var g = Editor();
			g.Do("click 3 3", "key F5", "type slotName My Cave", "type slotDescription Small", "send HoldSave SaveFile");
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Saves", "Rpg", "My Cave.txt")));
			// Erasing 3 3 after saving means the loaded file, not the board left in the scene, has
			// to bring the cell back.
			g.Do("rclick 3 3");
			string said = g.Do("key F6", "send HoldSave SelectThisFile 1", "send HoldSave LoadFile", "show");
			Assert.Contains("FileMapName(Clone): My Cave", said);
			Assert.Equal('#', At(said, 3, 3));
		}

		[Fact]
		public void LoadDialogFromTheMenuClosesOnCancel()
		{
			var g = Editor();
			g.Do("send CallFile", "send LoadMenu 22");
			Assert.NotNull(GameObject.Find("HoldSave").GetComponent<FileManagerLoad>());
			g.Do("send HoldSave ToCancelLoad");
			Assert.Null(GameObject.Find("HoldSave"));
		}

		[Theory]
		[InlineData("My$Cave", "", "No special characters allowed in name")]
		[InlineData("", "", "Empty name")]
		[InlineData("Cave", "10$ a night", "No character $ allowed in the description")]
		public void BadNameOrDescriptionIsNotSaved(string name, string description, string error)
		{
			var g = Editor();
			// Quotes keep an empty name or description, and a description with spaces, as one
			// argument.
			string said = g.Do("key F5", "type slotName \"" + name + "\"", "type slotDescription \"" + description + "\"", "send HoldSave SaveFile");
			Assert.Contains("infoTXT: " + error, said);
			Assert.Contains("sound: NotGood", said);
			// Directory.GetFiles throws if the Saves/Rpg folder does not exist, so an absent
			// folder fails this test rather than passing.
			Assert.Empty(Directory.GetFiles(Path.Combine(Application.persistentDataPath, "Saves", "Rpg")));
		}

		[Fact]
		public async Task PublishedMapIsHeldByTheServer()
		{
			var g = Editor();
			// Sets a logged-in player directly, since a guest is refused (see GuestCannotPublish).
			GlobalData.PLAYER_ID = "ann@mail.example";
			GlobalData.PLAYER_NAME = "Ann";
			g.Do("click 3 3", "send CallFile", "send ShowPublish", "type textPublishMapName Cave", "type publishInput A small cave", "send PublishValidate");
			g.Do("frames 2");
			string said = g.Output;
			Assert.Contains("infoPublish: Connecting...", said);
			Assert.Contains("sound: HealingTile", said);
			// The setting is joined to the path without a slash, so GAME_SERVER_URL must end with
			// "/". The server must also be reachable and hand back this upload as map_1.txt.
			string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL") + "ES2.php?webfilename=map_1.txt&tag=map";
			Assert.Equal(GlobalData.dungeonLayersTXT, await new HttpClient().GetStringAsync(url));
		}

		[Fact]
		public void GuestCannotPublish()
		{
			var g = Editor();
			string said = g.Do("send ShowPublish", "type textPublishMapName Cave", "send PublishValidate");
			Assert.Contains("infoPublish: Log in your account\nbefore posting", said);
			Assert.Contains("sound: NotGood", said);
		}

		[Fact]
		public void ReopenedEditorStartsAtTheNativeZoomOnA768Screen()
		{
			var g = Editor();
			g.Do("scroll -1");
			// One scroll step down sets zoomState to 1. The reload after emptying the board must
			// bring it back to 0 with camera scale 1 on the 768-pixel-high screen.
			Assert.Equal(1, GlobalData.zoomState);
			g.Do("send TrashClick", "send EraseYes");
			Assert.Equal(0, GlobalData.zoomState);
			Assert.Equal(1f, GameObject.Find("AlignedCamera").GetComponent<AlignedCamera>().scale);
		}

		[Theory]
		[InlineData("GoReload")]
		[InlineData("ToVisualize")]
		public void ReloadedEditorKeepsTheBoard(string button)
		{
			var g = Editor();
			string said = g.Do("click 3 3", "send " + button, "show");
			Assert.Contains("scene: Editor", said);
			Assert.Equal('#', At(said, 3, 3));
		}

		// key 4 and two steps down from the first object: the sign (object 23).
		const string Sign = "send ObjDown";

		[Fact]
		public void SignTextTypedInTheEditorShowsOnTheRpgBoard()
		{
			var g = Editor();
			// Places the sign at 3 3 with its text, then tries the level as an RPG board. Clicking
			// the sign there must print its text as a QUESTION line.
			g.Do("key 4", Sign, Sign, "click 3 3", "type SignText Beware the rat", "send BigPanel OK", "send TryLevel", "wait 1", "click 2 2", "wait 1");
			Assert.Contains("QUESTION: Beware the rat", g.Do("click 3 3"));
		}

		[Fact]
		public void SignLeftWithoutTextIsMovedAndWrittenLater()
		{
			var g = Editor();
			// The sign is placed, its text dialog cancelled, and a second click on 3 3 picks it
			// up. It is then dropped at 6 6, where the dialog is answered.
			g.Do("key 4", Sign, Sign, "click 3 3", "send BigPanel Cancel", "click 3 3");
			string said = g.Do("click 6 6", "type SignText Keep out", "send BigPanel OK");
			Assert.DoesNotContain("exception", said);
			Assert.Equal("ITEM-23-1-0", LevelData.dataObjectsLayer[6, 6]);
			// The object string and panelContent[1] must both hold the sign written at its new
			// cell.
			Assert.Equal("Keep out", GlobalData.panelContent[1]);
		}

		[Fact]
		public void PuzzleBoardGoesBackToTheEditorWithTheTriedLevel()
		{
			var g = Editor();
			// Puzzle mode makes TryLevel open the puzzle board, and ToMainMenu from there must
			// return to the editor with the painted cell kept.
			g.Do("send SelectDungeonMode", "send ModeSelected 2", "click 3 3", "send TryLevel");
			string said = g.Do("send ToMainMenu", "show");
			Assert.Contains("scene: Editor", said);
			Assert.Equal('#', At(said, 3, 3));
		}
	}
}
