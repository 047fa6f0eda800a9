/*
 * Checks the level text format and the loaders around it. A level built in the LevelData layers is
 * written with ConvertLevelToText and read back with ConvertStringToLevelArrays. The built-in
 * campaign and rogue levels are loaded and scanned for their player and boss, a level saved to a
 * file and a save point are loaded again, and a thumbnail is drawn from Level 1. The layers and
 * settings are static fields of LevelData and GlobalData shared with the game, so each test first
 * starts a Play to reset them.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LevelDataTests
	{
		/// <summary>
		/// Gives a snapshot of the four current layers as level text, compared before and after a
		/// reload.
		/// </summary>
		static string Text() => LevelData.ConvertLevelToText(LevelData.dataTilesLayer, LevelData.dataSpecialTilesLayer, LevelData.dataRandomLayer, LevelData.dataObjectsLayer);

		[Theory]
		[InlineData(1)]
		[InlineData(3)]
		public void LevelTextKeepsEveryLayerAndTheHeader(int size)
		{
			new Play("SelectGameType");
			GlobalData.DUNGEON_SIZE = size;
			// Columns and rows follow the size: size 1 gives 16 by 12 and size 3 gives 36 by 32,
			// the array size used below. They must be set before InitDataLayers sizes the layers.
			GlobalData.COLUMNS = 6 + 10 * size;
			GlobalData.ROWS = 2 + 10 * size;
			GlobalData.DUNGEON_TYPE = 4;
			GlobalData.DUNGEON_ZONE = 3;
			GlobalData.DUNGEON_ALTFLOOR = "b";
			GlobalData.DUNGEON_NAME = "CAVE (2)";
			GlobalData.DUNGEON_COMMENT = "two\nlines";
			GlobalData.panelContent[1] = "Go north:\nthe door $ is shut";
			LevelData.InitDataLayers();
			// These are the second-to-last column and row, e.g. 14 and 10 for size 1, so the marks
			// sit just inside the outer ring.
			int x = GlobalData.COLUMNS - 2, y = GlobalData.ROWS - 2;
			LevelData.dataTilesLayer[2, 3] = true;
			LevelData.dataSpecialTilesLayer[x, 2] = 1;
			LevelData.dataObjectsLayer[x, 2] = "WALL-1-0-0";
			LevelData.dataSpecialTilesLayer[3, y] = 3;
			LevelData.dataRandomLayer[4, 4] = true;
			LevelData.dataObjectsLayer[4, 4] = "MOB-2-5-1";
			LevelData.dataObjectsLayer[x, y] = "ITEM-23-1-0";
			// The asserts below expect these two calls to leave walls on the outer ring, the
			// player at (1,1) and BOSSLEVEL 5, taken from the third dash field of MOB-2-5-1.
			LevelData.InitBoard();
			LevelData.CalcMaxLevel();
			string text = Text();

			// the editor's own reader takes map type, size, type, zone and floor from these fields
			string[] fields = text.Split('$');
			// With size 3 these fields read "1", "3", "4", "3" and "b".
			Assert.Equal(new[] { "1", "" + size, "4", "3", "b" }, new[] { fields[1], fields[2], fields[3], fields[8], fields[10] });

			// The values to be read back are cleared or set to 1 first, so the final asserts prove
			// the reader restored them.
			GlobalData.panelContent.Clear();
			GlobalData.DUNGEON_NAME = GlobalData.DUNGEON_COMMENT = "";
			GlobalData.COLUMNS = GlobalData.BOSSLEVEL = GlobalData.DUNGEON_ZONE = 1;
			var tiles = new bool[36, 32]; var special = new int[36, 32]; var random = new bool[36, 32]; var objects = new string[36, 32];
			LevelData.ConvertStringToLevelArrays(text, tiles, special, random, objects);

			Assert.Equal(LevelData.dataTilesLayer.Cast<bool>(), tiles.Cast<bool>());
			Assert.Equal(LevelData.dataSpecialTilesLayer.Cast<int>(), special.Cast<int>());
			Assert.Equal(LevelData.dataRandomLayer.Cast<bool>(), random.Cast<bool>());
			Assert.Equal(LevelData.dataObjectsLayer.Cast<string>(), objects.Cast<string>());
			Assert.True(tiles[0, y + 1] && tiles[x + 1, 0] && objects[1, 1] == "PLAYER-0-1-0");
			// The $ in the panel text comes back as a space, since $ separates the fields.
			Assert.Equal(("CAVE (2)", "two\nlines", "Go north:\nthe door   is shut"), (GlobalData.DUNGEON_NAME, GlobalData.DUNGEON_COMMENT, GlobalData.panelContent[1]));
			Assert.Equal((6 + 10 * size, 5, 1), (GlobalData.COLUMNS, GlobalData.BOSSLEVEL, GlobalData.DUNGEON_ZONE));
		}

		[Fact]
		public void CampaignAndRogueLevelsLoadWithAPlayerAndTheirBoss()
		{
			var g = new Play("SelectGameType");
			LevelData.initRogueLevels();
			Assert.Equal(125, GlobalData.levelsRogue.Count);
			Assert.Equal((31, 125, 4), (GlobalData.levelsRogue[30], GlobalData.levelsRogue[124], GlobalData.typeLevelsRogue[124]));
			// Mode 1 loads only levels 1 to 3 and mode 2 loads every distinct rogue level; the
			// loader must set MAP_TYPE to the mode less one.
			foreach (int mode in new[] { 1, 2 })
				foreach (int n in GlobalData.levelsRogue.Distinct().Where(n => mode == 2 || n <= 3))
				{
					GlobalData.DUNGEON_MODE = mode;
					LoadLevelo.LoadGameLevelToTxtAsset("Level " + n);
					Assert.Equal(mode - 1, GlobalData.MAP_TYPE);
					LevelData.ConvertStringToLevelArrays(GlobalData.dungeonLayersTXT, LevelData.dataTilesLayer, LevelData.dataSpecialTilesLayer, LevelData.dataRandomLayer, LevelData.dataObjectsLayer);
					var cells = LevelData.dataObjectsLayer.Cast<string>().ToList();
					Assert.Single(cells, c => c == "PLAYER-0-1-0");
					// Exactly one MOB cell has its third dash-separated field equal to BOSSLEVEL.
					Assert.Single(cells, c => c.StartsWith("MOB-") && c.Split('-')[2] == "" + GlobalData.BOSSLEVEL);
					// DRAGON is 1 on level 31, 2 on level 125 and 0 on every other level.
					Assert.Equal(n == 31 ? 1 : n == 125 ? 2 : 0, GlobalData.DRAGON);
				}

			// saved in the editor, listed in the mode's folder, loaded again
			SaveLevel.SaveLevelToFile("My map");
			Assert.True(File.Exists(Application.persistentDataPath + "/Saves/Rpg/My map.txt"));
			string saved = GlobalData.dungeonLayersTXT;
			GlobalData.dungeonLayersTXT = "";
			GlobalData.LOAD_MODE = 2;
			LoadLevelo.LoadGameLevelToFile("My map");
			Assert.Equal((saved, "DEMON LAIR"), (GlobalData.dungeonLayersTXT, GlobalData.DUNGEON_NAME));
		}

		[Fact]
		public void SavePointBringsBackTheLevelAsItStood()
		{
			new Play("SelectGameType");
			LoadLevelo.LoadGameLevelToTxtAsset("Level 1");
			LevelData.ConvertStringToLevelArrays(GlobalData.dungeonLayersTXT, LevelData.dataTilesLayer, LevelData.dataSpecialTilesLayer, LevelData.dataRandomLayer, LevelData.dataObjectsLayer);
			LevelData.InitDarkLayers();
			LevelData.dataDarksLayer[2, 2] = false;
			LevelData.dataObjectsLayer[5, 3] = "0-0-0-1";
			GlobalData.PLAYER_LIFE = 17;
			GlobalData.PlayerPosX = 4;
			GlobalData.doorsKey[1] = 2;
			GlobalData.isPoisoned = true;
			GlobalData.wizardEyeLoc.Add("3-4");
			SaveLevel.SavePoint();
			string before = Text();

			// the board starts again: layers and stats reset
			LevelData.dataTilesLayer = new bool[36, 32];
			LevelData.dataSpecialTilesLayer = new int[36, 32];
			LevelData.dataRandomLayer = new bool[36, 32];
			LevelData.dataObjectsLayer = new string[36, 32];
			LevelData.dataDarksLayer = new bool[36, 32];
			GlobalData.PLAYER_LIFE = GlobalData.PlayerPosX = GlobalData.doorsKey[1] = 0;
			GlobalData.isPoisoned = false;
			GlobalData.wizardEyeLoc.Clear();
			LoadLevelo.LoadPoint();

			Assert.Equal(before, Text());
			// The darkness layer comes back as it was at SavePoint: (1,1) true and (2,2) false.
			Assert.True(LevelData.dataDarksLayer[1, 1] && !LevelData.dataDarksLayer[2, 2]);
			Assert.Equal((17, 4, 2, true, "3-4"), (GlobalData.PLAYER_LIFE, GlobalData.PlayerPosX, GlobalData.doorsKey[1], GlobalData.isPoisoned, GlobalData.wizardEyeLoc.Single()));
		}

		[Fact]
		public void ThumbnailShowsWallsMobsAndItems()
		{
			var g = new Play("SelectGameType");
			LoadLevelo.LoadGameLevelToTxtAsset("Level 1");
			LevelData.ConvertStringToLevelArrays(GlobalData.dungeonLayersTXT, LevelData.dataTilesLayer, LevelData.dataSpecialTilesLayer, LevelData.dataRandomLayer, LevelData.dataObjectsLayer);
			var thumb = Object.Instantiate(Resources.Load("Prefabs/Online/Thumbnail")) as GameObject;
			thumb.AddComponent<Thumbnail>();
			// One frame lets the Thumbnail component draw its texture.
			g.Do("frames 1");

			var picture = (Texture2D)thumb.renderer.material.mainTexture;
			// 16 by 12 is the size-1 board, one pixel per cell.
			Assert.Equal((16, 12), (picture.width, picture.height));
			// Level 1 (RPG): a mob at (5,3), an item at (3,5), the floor at (2,2)
			Assert.Equal(new[] { Color.grey, Color.red, Color.blue, Color.white },
				new[] { picture.GetPixel(0, 0), picture.GetPixel(5, 3), picture.GetPixel(3, 5), picture.GetPixel(2, 2) });
		}
	}
}
