using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class RpgBoardTests
	{
		// A 16x12 level of our own, drawn top row first: # wall, . floor, P player, a letter from the
		// legend ("x=MOB-0-1-0") for any other cell. It is played as an online map ("NextRandom").
		static Play Board(string[] map, params string[] legend)
		{
			var g = new Play("NoScene");
			var tiles = new bool[36, 32];
			var objects = new string[36, 32];
			int boss = 1;
			for (int y = 0; y < 12; y++)
				for (int x = 0; x < 16; x++)
				{
					char c = map[11 - y][x];
					tiles[x, y] = c == '#';
					objects[x, y] = c == 'P' ? "PLAYER-0-1-0" : "0-0-0-1";
					foreach (string l in legend)
						if (l[0] == c) objects[x, y] = l.Substring(2);
					if (objects[x, y].StartsWith("MOB-")) boss = Mathf.Max(boss, int.Parse(objects[x, y].Split('-')[2]));
				}
			GlobalData.BOSSLEVEL = boss;
			GlobalData.panelContent[1] = "Beware of the rat";
			GlobalData.dungeonLayersTXT = LevelData.ConvertLevelToText(tiles, new int[36, 32], new bool[36, 32], objects);
			GlobalData.levelToLoad = "NextRandom";
			g.Do("load DungeonBoardRPG", "wait 1");
			return g;
		}

		static readonly string[] Hall =
		{
			"################",
			"#..............#",
			"#..............#",
			"#..............#",
			"#..............#",
			"#..............#",
			"#..............#",
			"#..............#",
			"#..............#",
			"#..............#",
			"#P.............#",
			"################",
		};

		static string[] With(params string[] rows)
		{
			var map = (string[])Hall.Clone();
			for (int i = 0; i < rows.Length; i++) map[10 - i] = rows[i];
			return map;
		}

		static string Clip(string mob) => GameObject.Find(mob).GetComponentInChildren<tk2dSpriteAnimator>().CurrentClip;

		[Fact]
		public void EnterALevel()
		{
			var g = new Play("DungeonBoardRPG");
			Assert.Contains("LevelName: THE CELLAR", g.Output);
			Assert.Contains("Life: LIFE 60/60", g.Output);
			string show = g.Do("show");
			Assert.Contains("  1 #PI,,,", show);
			Assert.Equal(50, GameObject.Find("diceSetIcon").GetComponent<tk2dSprite>().spriteId);

			g = Board(With("#Pr.......s....#"), "r=MOB-0-1-0", "s=MOB-1-2-0");
			Assert.Equal("Awake", Clip("mob_2_1"));
			Assert.Equal("Sleeping", Clip("mob_10_1"));
		}
	}
}
