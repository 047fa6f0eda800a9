using Xunit;

namespace Game.Tests
{
	/// <summary>The puzzle board (DungeonBoard): levels drawn here are tried as the editor tries one.</summary>
	public class PuzzleTests
	{
		// A 16x12 level, rows from the top (y 10) down to y 1 inside the border wall; one letter a cell:
		// # wall, . floor, P player, m mob (level 1), p poisonous mob, u undead mob, B boss (level 3),
		// D a mob of level 20, g gold, S shop, T temple, o sword, c mana peach, x damage trap,
		// F force wall, f fire wall, w water, A/a a teleporter pair.
		static Play Board(params string[] rows)
		{
			var g = new Play("Credit");
			GlobalData.DUNGEON_MODE = 1; GlobalData.MAP_TYPE = 0; GlobalData.DUNGEON_SIZE = 1;
			GlobalData.COLUMNS = 16; GlobalData.ROWS = 12;
			GlobalData.DUNGEON_NAME = "MY LEVEL"; GlobalData.DUNGEON_COMMENT = "MINE";
			for (int x = 0; x < 16; x++)
				for (int y = 0; y < 12; y++)
				{
					char c = x == 0 || y == 0 || x == 15 || y == 11 ? '#' : x - 1 < rows[10 - y].Length ? rows[10 - y][x - 1] : '.';
					LevelData.dataTilesLayer[x, y] = c == '#';
					LevelData.dataSpecialTilesLayer[x, y] = c == 'F' ? 1 : c == 'f' ? 2 : c == 'w' ? 3 : 0;
					int at = "PmpuBDgSTocxFfAa".IndexOf(c);
					LevelData.dataObjectsLayer[x, y] = at < 0 ? "0-0-0-1" : new[] { "PLAYER-0-1-0", "MOB-0-1-0", "MOB-4-1-0", "MOB-5-1-0", "MOB-0-3-0",
						"MOB-0-20-0", "ITEM-5-0-0", "ITEM-7-0-0", "ITEM-6-0-0", "ITEM-3-0-0", "ITEM-2-0-0", "ITEM-9-0-0", "WALL-1-0-0", "WALL-2-0-0",
						"ITEM-17-0-0", "ITEM-18-0-0" }[at];
				}
			LevelData.CalcMaxLevel();
			GlobalData.dungeonLayersTXT = LevelData.ConvertLevelToText(LevelData.dataTilesLayer, LevelData.dataSpecialTilesLayer, LevelData.dataRandomLayer, LevelData.dataObjectsLayer);
			SaveLevel.SaveLevelToPrefs("TEST");
			GlobalData.levelToLoad = "TEST";
			GlobalData.GameMode = "EDITOR";
			g.Do("load DungeonBoard", "wait 1");
			return g;
		}

		// clicks with time between them for the camera to follow
		static string Click(Play g, params string[] cells)
		{
			string said = "";
			foreach (string cell in cells) said += g.Do("click " + cell, "wait 0.2");
			return said;
		}

		static string Row(Play g, int y)
		{
			var show = g.Do("show");
			int at = show.IndexOf("\n" + y.ToString().PadLeft(3) + " ");
			return show.Substring(at + 5, 16);
		}

		[Fact]
		public void EnterLevelOneShowsTheBoardHudAndTutorial()
		{
			var g = new Play("DungeonBoard");
			var said = g.Do("show");
			Assert.Contains("LevelName: FIRST STEPS", g.Output);
			Assert.Contains("InfoSpot1: ", said);
			Assert.Contains("lifeText: LIFE 40/40", said);
			Assert.Contains("  1 #P.,", said);
			Assert.DoesNotContain("BruitsdePas", Click(g, "2 1"));
			Assert.Contains("InfoSpot4: ", g.Do("send OffInfo", "send OffInfo", "send OffInfo", "show"));
			g.Do("send OffInfo");
			Assert.Contains("sound: BruitsdePas", Click(g, "2 1"));
		}
	}
}
