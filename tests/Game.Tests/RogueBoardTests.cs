using System.Linq;
using Xunit;

namespace Game.Tests
{
	public class RogueBoardTests
	{
		// A new run as the Intro's StartRogueLike leaves it (a fresh profile), start panels closed.
		static Play Run() => Started(new Play("DungeonBoardROGUE"));

		static Play Started(Play g)
		{
			g.Do("send OffInfo");
			return g;
		}

		// Clicks board cells one after the other (the player aims through the camera, which follows the hero).
		static string Click(Play g, params (int x, int y)[] cells) => string.Concat(cells.Select(c => g.Do("click " + c.x + " " + c.y)));

		// From the start of floor 1 (seed 1) up to the monster at (5,3).
		static readonly (int, int)[] ToFirstMob = { (2, 1), (3, 1), (4, 1), (4, 2), (4, 3) };

		// Exchanges with the monster at (5,3) until it is dead.
		static string Fight(Play g)
		{
			string o = "";
			for (int i = 0; i < 20 && !o.Contains("MobDie") && GlobalData.PLAYER_LIFE > 0; i++) o += Click(g, (5, 3));
			return o;
		}

		static string Board(string show) => string.Join("\n", show.Split('\n').Where(l => l.Contains(" #")));

		[Fact]
		public void NewRun()
		{
			var g = new Play("DungeonBoardROGUE");
			Assert.Equal(125, GlobalData.levelsRogue.Count);
			Assert.Equal(0, GlobalData.actualRogueLevel);
			Assert.Equal("Level 1", GlobalData.rogueLevelToLoad);
			string show = g.Do("show");
			Assert.Contains("  StartInfos: A NEW RUN", show);
			Assert.Contains("  NameAtStart: GUEST THE WARRIOR", show);
			Assert.Contains("  1 #P.,,,", show);
			Assert.Equal(5, GameManagerROGUE.listMonsters.Count);
			Assert.Equal(5, Board(show).Count(c => c == 'm'));
			Assert.Contains("stats: LIFE 100 LIFEMAX 100", show);
			// the board waits for the start panels
			Assert.DoesNotContain("BruitsdePas", Click(g, (2, 1)));
			g.Do("send OffInfo");
			Assert.Contains("BruitsdePas", g.Do("key RightArrow"));
			Assert.Equal(2, GlobalData.PlayerPosX);
		}

		[Fact]
		public void AWallSpellBreaksAFarWallAndTheHeroKeepsHisCell()
		{
			var g = Run();
			Click(g, (2, 1), (3, 1), (4, 1), (5, 1), (6, 1), (6, 2));
			GlobalData.spellTaken = 1;
			Assert.Contains("sound: WallSpell", g.Do("send CastWallSpell", "click 7 3"));
			Assert.False(LevelData.dataTilesLayer[7, 3]);
			Assert.StartsWith("PLAYER", LevelData.dataObjectsLayer[6, 2]);
		}

		[Fact]
		public void PlayAFloor()
		{
			var g = Run();
			string walk = Click(g, ToFirstMob);
			Assert.Contains("sound: DiscoverDark", walk);
			Assert.Equal((4, 3), (GlobalData.PlayerPosX, GlobalData.PlayerPosY));
			// powers first: the monster falls asleep, the hero tumbles over it
			g.Do("send ShowPower 1");
			Assert.Contains("sound: PowerSpell", Click(g, (5, 3)));
			Assert.Equal(0, GameManagerROGUE.listMonsters.Find(m => m.locX == 5 && m.locY == 3).mobState);
			Click(g, (5, 2));
			g.Do("send ShowPower 10");
			Click(g, (5, 3));
			Assert.Equal((5, 4), (GlobalData.PlayerPosX, GlobalData.PlayerPosY));
			string fight = Fight(g);
			Assert.Contains("MobStats: Poisonous LV 1 LIFE 14/14", fight);
			Assert.Contains("MobDamage: MOB -", fight);
			Assert.Contains("sound: MobDie", fight);
			Assert.Contains("Level: LV 1 XP 10/30", fight);
			Assert.Equal(4, GameManagerROGUE.listMonsters.Count);
			// into the freed cell, then on to the chicken
			Click(g, (5, 3), (4, 4));
			Assert.Contains("Popup: +LIFE", Click(g, (3, 5)));
			Assert.Equal(1, GlobalData.chikenTaken);
		}

		[Fact]
		public void NextLevel()
		{
			var g = Run();
			Click(g, ToFirstMob);
			int gold = GlobalData.PLAYER_GOLD;
			// the floor's other monsters are already slain
			GameManagerROGUE.listMonsters.RemoveAll(m => m.locX != 5 || m.locY != 3);
			Fight(g);
			Assert.Contains("WinPanel: FLOOR 1 CLEARED", g.Do("show"));
			int life = GlobalData.PLAYER_LIFE, xp = GlobalData.PLAYER_XP;
			string next = g.Do("send WinPanel Press", "show");
			Assert.Contains("LevelName: DUNGEON LEVEL 2", next);
			Assert.Equal(1, GlobalData.actualRogueLevel);
			Assert.Contains("stats: LIFE " + life + " LIFEMAX 100 MANA 22 GOLD " + GlobalData.PLAYER_GOLD + " XP " + xp, next);
			Assert.True(GlobalData.PLAYER_GOLD >= gold);
			Assert.DoesNotContain("  StartInfos", next);
			// a restart from here is a new run from floor 1
			string restart = g.Do("key Escape", "send ToRestart", "show");
			Assert.Contains("  StartInfos: A NEW RUN", restart);
			Assert.Equal(0, GlobalData.actualRogueLevel);
			Assert.Contains("stats: LIFE 100 LIFEMAX 100 MANA 22 GOLD 0 XP 0", restart);
		}

		[Fact]
		public void SavePointAndResume()
		{
			var g = Run();
			GlobalData.LevelReached[1] = 9;	// a profile the rogue-like is open to
			Click(g, ToFirstMob);
			string before = g.Do("show");
			Assert.Contains("scene: Intro", g.Do("send ToMainMenu"));
			// the game starts again on the same profile, and the intro's rogue-like button resumes the run
			g = new Play("Intro", System.Environment.GetEnvironmentVariable("GAME_DATA_DIR"));
			string resumed = g.Do("send StartRogueLike", "show");
			Assert.Contains("scene: DungeonBoardROGUE", resumed);
			Assert.DoesNotContain("  StartInfos", resumed);
			Assert.Equal(Board(before), Board(resumed));
			Assert.Equal((4, 3), (GlobalData.PlayerPosX, GlobalData.PlayerPosY));
			Assert.Equal(before.Split('\n').Last(l => l.StartsWith("stats:")), resumed.Split('\n').Last(l => l.StartsWith("stats:")));
			Assert.Equal(5, GameManagerROGUE.listMonsters.Count);
			// and the run goes on from there
			Assert.Contains("sound: MobDie", Fight(g));
		}

		[Fact]
		public void RestartAndDeath()
		{
			var g = Run();
			GlobalData.LevelReached[1] = 9;
			Click(g, ToFirstMob);
			string restart = g.Do("send ToRestart", "show");
			Assert.Contains("  StartInfos: A NEW RUN", restart);
			Assert.Contains("  1 #P.,,,", restart);
			g.Do("send OffInfo");
			Click(g, ToFirstMob);
			GlobalData.PLAYER_LIFE = 1;
			Fight(g);
			string death = g.Do("show");
			Assert.Contains("DeathPanel: SLAIN BY A MONSTER ON FLOOR 1 | LV 1 KILLS 0", death);
			Assert.True(GlobalData.newRogueGame);
			Assert.Contains(GlobalData.RogueMark, GlobalData.ListScoreClassic);
			// the run is over: the menu leaves it, and the next start is a new run
			Assert.Contains("scene: Intro", g.Do("send GAMEMANAGER ToIntro"));
			Assert.Contains("  StartInfos: A NEW RUN", g.Do("send StartRogueLike", "show"));
		}

		[Fact]
		public void RunRules()
		{
			// the floor list: three floors in turn, the dragon lairs and the demon at the end
			var g = Run();
			Assert.Equal(new[] { 1, 2, 3, 1 }, GlobalData.levelsRogue.Take(4));
			Assert.Equal(31, GlobalData.levelsRogue[30]);
			Assert.Equal(125, GlobalData.levelsRogue[124]);
			// carried stats: keys stay on their floor, the rest goes on
			GlobalData.doorsKey[0] = 2;
			GlobalData.PLAYER_GOLD = 120;
			g.Do("send ToNextLevel");
			Assert.Equal(0, GlobalData.doorsKey[0]);
			Assert.Equal(120, GlobalData.PLAYER_GOLD);
			// each floor plays the level the list names for it
			string fourth = g.Do("send ToNextLevel", "send ToNextLevel", "show");
			Assert.Contains("  LevelName: DUNGEON LEVEL 4", fourth);
			Assert.DoesNotContain("  WarningBoss", fourth);
			Assert.Equal("Level 1", GlobalData.rogueLevelToLoad);
			// a lair floor warns of its boss
			GlobalData.actualRogueLevel = 29;
			string lair = g.Do("send ToNextLevel", "show");
			Assert.Contains("LevelName: DRAGONS LAIR 01", lair);
			Assert.Contains("  WarningBoss: A LAIR", lair);
			Assert.Contains("music: BossMusic", lair);
			// the last floor's next-floor button ends the run
			GlobalData.actualRogueLevel = 123;
			Assert.Contains("LevelName: THE DEMONS LAIR", g.Do("send ToNextLevel", "show"));
			string end = g.Do("send ToNextLevel");
			Assert.DoesNotContain("exception:", end);
			Assert.Contains("scene: DungeonBoardRPG", end);
		}
	}
}
