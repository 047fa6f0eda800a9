/*
 * Builds small levels from rows of letters, saves them under the name TEST and loads the
 * DungeonBoard scene in editor mode, or opens a built-in scene directly. Each test then drives the
 * board by clicking cells and sending button names, and checks the text lines a run reports
 * (sounds, HUD texts, panels, board rows) and the static GlobalData fields. Because those fields
 * are shared static state, tests set gold, piety, life or bonus flags on GlobalData directly to
 * stage a case before sending the command that reads them.
 */
using Xunit;

namespace Game.Tests
{
	/// <summary>The puzzle board (DungeonBoard): levels drawn here are tried as the editor tries one.</summary>
	public class PuzzleTests
	{
		// A 16x12 level, rows from the bottom (y 1) up inside the border wall; one letter a cell:
		// # wall, . floor, P player, m mob (level 1), p poisonous mob, u undead mob, v vampiric mob, e elemental mob, B boss (level 3),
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
					// Columns 0 and 15 and rows 0 and 11 are always wall; an inner cell (x, y)
					// takes rows[y - 1][x - 1], and missing rows or short rows give floor. With
					// Board("Pm"), P lands on (1, 1), m on (2, 1) and every other inner cell is
					// floor.
					char c = x == 0 || y == 0 || x == 15 || y == 11 ? '#' : y - 1 < rows.Length && x - 1 < rows[y - 1].Length ? rows[y - 1][x - 1] : '.';
					LevelData.dataTilesLayer[x, y] = c == '#';
					LevelData.dataSpecialTilesLayer[x, y] = c == 'F' ? 1 : c == 'f' ? 2 : c == 'w' ? 3 : 0;
					// A letter found in this string picks the object code at the same index, so
					// the string and the array must stay the same length and order; '#', '.' and
					// 'w' are not in it and get "0-0-0-1".
					int at = "PmpuBDgSTocxFfAave".IndexOf(c);
					LevelData.dataObjectsLayer[x, y] = at < 0 ? "0-0-0-1" : new[] { "PLAYER-0-1-0", "MOB-0-1-0", "MOB-4-1-0", "MOB-5-1-0", "MOB-0-3-0",
						"MOB-0-20-0", "ITEM-5-0-0", "ITEM-7-0-0", "ITEM-6-0-0", "ITEM-3-0-0", "ITEM-2-0-0", "ITEM-9-0-0", "WALL-1-0-0", "WALL-2-0-0",
						"ITEM-17-0-0", "ITEM-18-0-0", "MOB-2-1-0", "MOB-1-1-0" }[at];
				}
			// The layers must all be filled before these steps, which compute the max level, turn
			// the layers into text and save that text under TEST for levelToLoad to name.
			LevelData.CalcMaxLevel();
			GlobalData.dungeonLayersTXT = LevelData.ConvertLevelToText(LevelData.dataTilesLayer, LevelData.dataSpecialTilesLayer, LevelData.dataRandomLayer, LevelData.dataObjectsLayer);
			SaveLevel.SaveLevelToPrefs("TEST");
			GlobalData.levelToLoad = "TEST";
			GlobalData.GameMode = "EDITOR";
			// The second command gives the scene time to load before the test acts on it.
			g.Do("load DungeonBoard", "wait 1");
			return g;
		}

		// clicks with time between them for the camera to follow
		static string Click(Play g, params string[] cells)
		{
			string said = "";
			// Each click's report is appended, so an assertion can search all of them at once.
			foreach (string cell in cells) said += g.Do("click " + cell, "wait 0.2");
			return said;
		}

		static string Row(Play g, int y)
		{
			var show = g.Do("show");
			// A board line starts with a newline, the row number padded to three characters and a
			// space, so skipping those five characters leaves 16 characters, one for each column
			// from 0 to 15.
			int at = show.IndexOf("\n" + y.ToString().PadLeft(3) + " ");
			return show.Substring(at + 5, 16);
		}

		[Fact]
		public void EnterLevelOneShowsTheBoardHudAndTutorial()
		{
			// Three OffInfo sends bring up InfoSpot4, and a fourth is needed before a click makes
			// the footstep sound.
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

		[Fact]
		public void ClickWalksRevealsAndHealsByHealTiles()
		{
			var g = Board("Px.");
			// The damage trap takes life from 40 to 30; stepping on the next cell reveals it and
			// brings life back to 33.
			Assert.Contains("lifeText: LIFE 30/40", Click(g, "2 1"));
			var said = Click(g, "3 1");
			Assert.Contains("sound: DiscoverDark", said);
			Assert.Contains("lifeText: LIFE 33/40", said);
			Assert.StartsWith("#..P.,", Row(g, 1));
		}

		[Fact]
		public void FightExchangesBlowsUntilTheMobDies()
		{
			var g = Board("Pm");
			var said = Click(g, "2 1");
			// The first click trades blows (8 to the mob, 1 to the player); the second kills the
			// mob, giving 10 XP.
			Assert.Contains("fightText: MOB -8", said);
			Assert.Contains("lifeText: LIFE 39/40", said);
			said = Click(g, "2 1");
			Assert.Contains("sound: Poof", said);
			Assert.Contains("levelText: LV 1 XP 10/30", said);
			Assert.StartsWith("#P.,", Row(g, 1));
		}

		[Fact]
		public void ClicksOnALargeBoardFollowTheCameraToItsFarCorner()
		{
			var g = new Play("Editor");
			g.Do("send ToCancel", "send SelectDungeonMode", "send ModeSelected 2", "send SelectDungeonSize", "send SizeSelected 2", "send TryLevel", "wait 1");
			// The clicks run along the diagonal and then along row 20, reaching the far corner at
			// (24, 20).
			for (int x = 2; x <= 24; x++) Click(g, x + " " + System.Math.Min(x, 20));
			Assert.Equal((24, 20), (GlobalData.PlayerPosX, GlobalData.PlayerPosY));
		}

		[Fact]
		public void VampiricMobsDrainTheCrossAndTheLifeBonusHealAKillAndTheEarthBlessingHitsElementals()
		{
			var g = Board("Pvee", "", "", "", "", "", "", "", "", ".............B");
			Assert.Contains("fightText: PLAYER -2", Click(g, "2 1"));
			// The expected value is 14 less the 8 dealt, plus 1 that the vampiric mob drains back.
			Assert.Equal(14 - 8 + 1, GlobalData.MOB_LIFE);
			Assert.DoesNotContain("sound: Heal", g.Do("click 2 1", "wait 1"));
			// The 70 gold pays for the cross, after which the vampiric mob's blow shows only the
			// player's 8.
			GlobalData.PLAYER_GOLD = 70;
			g.Do("send BuyPriestCross");
			Assert.Contains("fightText: MOB -8", Click(g, "2 1", "3 1"));
			GlobalData.BonusLifeAfterFight = true;
			GlobalData.PLAYER_LIFE = 10;
			var said = g.Do("click 3 1", "wait 1");
			Assert.Contains("sound: Heal", said);
			Assert.Contains("lifeText: LIFE 25/40", said); // 9 and twice 20 percent
			GlobalData.PLAYER_PIETY = 50;
			g.Do("send Dunatis1");
			// Piety 50 buys the Dunatis1 blessing, which raises the blow against an elemental from
			// 8 to 9.
			Assert.Contains("fightText: MOB -9", Click(g, "3 1", "4 1"));
		}

		[Fact]
		public void ShopSellsForGold()
		{
			var g = Board("PgS");
			// Picking up the gold gives 80; BuyWeapon1 then costs 70, leaving 10, and attack goes
			// from 10 to 11.
			Assert.Contains("goldText: GOLD 80", Click(g, "2 1"));
			Assert.Contains("QuestionText: SHOP", Click(g, "3 1"));
			var said = g.Do("send BuyWeapon1", "show");
			Assert.Contains("sound: Cash", said);
			Assert.Contains("attackText: ATT 11", said);
			Assert.Contains("goldText: GOLD 10", said);
			// Only the text after "current scene" is checked, so the earlier SHOP report does not
			// count.
			Assert.DoesNotContain("QuestionText", said.Substring(said.IndexOf("current scene")));
		}

		[Fact]
		public void TempleGivesABenedictionOfTheChosenDeity()
		{
			var g = Board("PT");
			Assert.Contains("QuestionText: TEMPLE: CHOOSE A DEITY", Click(g, "2 1"));
			Assert.Contains("QuestionText: TEMPLE OF DEITY 1", g.Do("send ChooseDeity1"));
			GlobalData.PLAYER_PIETY = 60;
			var said = g.Do("send BuyIshtar1");
			Assert.Contains("sound: Benediction", said);
			// BuyIshtar1 costs 50 of the 60 piety and raises both life and max life from 40 to 44.
			Assert.Contains("lifeText: LIFE 44/44", said);
			Assert.Contains("pietyText: PIETY 10", said);
		}

		[Fact]
		public void IceSpellHitsAMobAndWallSpellTakesAnObject()
		{
			var g = Board("Pm", ".o", "..", "c.", "", "", "", "", "", ".............B");
			// The spell uses all 10 starting mana, and its hit takes 10 from the mob.
			Assert.Contains("manaText: MANA 0/10", g.Do("send UIMANAGER ActiveSpell1"));
			var said = Click(g, "2 1");
			Assert.Contains("sound: IceSpell", said);
			Assert.Contains("fightText: MOB -10", said);
			// These clicks finish the mob and walk over the sword and the mana peach, after which
			// the max mana is 15.
			Click(g, "2 1", "1 2", "1 3", "1 4");
			Assert.Contains("manaText: MANA 5/15", g.Do("send UIMANAGER ActiveSpell3"));
			Assert.Contains("sound: DestroyWall", Click(g, "2 2"));
			Assert.StartsWith("#..,", Row(g, 2));
		}

		[Fact]
		public void FireBurnsWaterPutsItOutAndPadsTeleport()
		{
			var g = Board("Pfwf", "A", "", "", "", "", "", "", "", ".........a");
			Assert.Contains("sound: FireOn", Click(g, "2 1"));
			var said = Click(g, "3 1");
			Assert.Contains("sound: FireOff", said);
			Assert.Contains("lifeText: LIFE 38/40", said);
			// The player stands on the water at column 3 with the fire walls on both sides.
			Assert.StartsWith("#.WPW", Row(g, 1));
			g.Do("send UIMANAGER ActiveSpell1");
			Assert.Contains("sound: IceSpell", Click(g, "4 1"));
			Assert.StartsWith("#.WP.", Row(g, 1));
			Assert.Contains("sound: Teleport", Click(g, "1 2"));
			// Teleporter A at (1, 2) sends the player to its pair a at (10, 10).
			Assert.Equal((10, 10), (GlobalData.PlayerPosX, GlobalData.PlayerPosY));
		}

		[Fact]
		public void KillingTheBossWinsAndTheWinPanelGoesOn()
		{
			var g = Board("PB");
			GlobalData.GameMode = "NORMAL";
			// Five clicks are enough to kill the level 3 boss, and NORMAL mode shows the win
			// panel.
			string said = Click(g, "2 1", "2 1", "2 1", "2 1", "2 1");
			Assert.Contains("winPanel: LEVEL CLEARED", said);
			Assert.Contains("scene: DungeonBoard", g.Do("send ToRestart", "wait 1"));
			Assert.Contains("LevelName: MY LEVEL", g.Output.Substring(g.Output.LastIndexOf("scene: ")));
			Click(g, "2 1", "2 1", "2 1", "2 1", "2 1");
			g.Do("send ToNextLevel", "wait 1");
			Assert.Contains("LevelName: THE HALL", g.Output.Substring(g.Output.LastIndexOf("scene: ")));
			Assert.Contains("scene: Intro", g.Do("send ToMainMenu"));
		}

		[Fact]
		public void DeathOpensThePanelWhoseButtonsRestartOrGoBackToTheEditor()
		{
			var g = Board("PD");
			var said = Click(g, "2 1", "2 1");
			Assert.Contains("deathPanel: YOU DIED", said);
			Assert.DoesNotContain("sound: BruitsdePas", Click(g, "1 2"));
			Assert.Contains("lifeText: LIFE 40/40", g.Do("send ToRestart", "wait 1"));
			Click(g, "2 1", "2 1");
			// In EDITOR mode ToMainMenu goes back to the Editor scene, while the NORMAL-mode test
			// reaches Intro.
			Assert.Contains("scene: Editor", g.Do("send ToMainMenu"));
		}

		[Fact]
		public void StyleSwitchReloadsFromTheSavePointWhereThePlayerStood()
		{
			var g = Board("Px.");
			Click(g, "2 1");
			var said = g.Do("send ChangeStyle", "wait 1", "show");
			Assert.Contains("scene: DungeonBoard", said);
			Assert.Contains("txtStyle: BOARD STYLE", said);
			Assert.Contains("lifeText: LIFE 30/40", said);
			Assert.DoesNotContain("LevelName", said.Substring(said.IndexOf("current scene")));
			// The reload keeps life at 30 and puts the player on column 2, where it stood before
			// the switch.
			Assert.StartsWith("#.P.,", Row(g, 1));
		}

		[Theory]
		[InlineData("2 1")]
		[InlineData("1 2")]
		[InlineData("6 6")]
		public void WallsForceWallsAndDarkCellsDoNotMove(string cell)
		{
			var g = Board("P#", "F");
			Assert.Contains("sound: NotGood", Click(g, cell));
			Assert.Equal((1, 1), (GlobalData.PlayerPosX, GlobalData.PlayerPosY));
		}

		[Theory]
		[InlineData("BuyWeapon1", 69, 0)]
		[InlineData("BuyPotion", 99, 0)]
		[InlineData("BuyIshtar1", 0, 49)]
		[InlineData("BuyIshtar2", 0, 150)]
		[InlineData("BuyCleansing", 0, 39)]
		public void PurchasesWithoutTheirPriceChangeNothing(string button, int gold, int piety)
		{
			var g = Board("P");
			GlobalData.PLAYER_GOLD = gold;
			GlobalData.PLAYER_PIETY = piety;
			var said = g.Do("send " + button, "show");
			Assert.Contains("sound: NotGood", said);
			Assert.Contains("LIFE 40 LIFEMAX 40 MANA 10 GOLD " + gold, said);
			// Attack 10 and defense 6 are the starting values, so any purchase that went through
			// would change them.
			Assert.Equal((piety, 10, 6), (GlobalData.PLAYER_PIETY, GlobalData.PLAYER_ATTACK_TOTAL, GlobalData.PLAYER_DEFENSE_TOTAL));
		}

		[Fact]
		public void ManaCharmsAreSoldUntilTwentyAreTaken()
		{
			var g = Board("P");
			GlobalData.PLAYER_GOLD = 1000;
			// Each charm adds 5 to max mana, so 20 of them take it from 10 to 110; the 21st sale
			// is refused.
			for (int i = 0; i < 20; i++) Assert.Contains("sound: Cash", g.Do("send BuyMana"));
			Assert.Contains("manaText: MANA 110/110", g.Output);
			Assert.Contains("sound: NotGood", g.Do("send BuyMana"));
			Assert.Equal((20, 0), (GlobalData.manaTaken, GlobalData.chikenTaken));
		}

		[Fact]
		public void PoisonTakesLifeEachRoundUntilItsRoundsRunOut()
		{
			var g = Board("Pp", "", "", "", "", "", "", "", "", ".............B");
			// The first blow poisons for 12 rounds and the next click counts one down to 11.
			Assert.Contains("statusText: POISON 11 ROUNDS", Click(g, "2 1", "2 1"));
			// Each click counts down one round, so after these ten clicks 1 round is left and life
			// has fallen to 30.
			for (int i = 0; i < 5; i++) Click(g, "2 1", "1 1");
			Assert.Contains("lifeText: LIFE 30/40\nstatusText: POISON 1 ROUNDS", g.Output);
			var said = Click(g, "2 1");
			Assert.Contains("lifeText: LIFE 29/40", said);
			Assert.DoesNotContain("POISON", said);
			// Once the poison is gone, a click no longer changes life.
			Assert.DoesNotContain("lifeText", Click(g, "1 1"));
			Assert.False(GlobalData.isPoisoned);
		}

		[Theory]
		[InlineData("Pp", "statusText: POISON 12 ROUNDS", "attackText: ATT 10")]
		[InlineData("Pu", "statusText: WEAK 1", "attackText: ATT 8")]
		public void PoisonousAndUndeadMobsMarkThePlayerAtTheirFirstBlow(string map, string status, string attack)
		{
			var g = Board(map, "", "", "", "", "", "", "", "", ".............B");
			Assert.Contains(status, Click(g, "2 1"));
			Assert.Contains(attack, g.Do("show"));
		}
	}
}
