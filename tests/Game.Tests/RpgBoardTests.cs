/*
 * Plays the RPG board through Play commands and checks what it prints and the global state it
 * leaves. Most tests build their own 16 by 12 map with Board, usually the walled Hall with rows
 * replaced by With, and load it as an online map. EnterALevel and ChooseADiceSet start from the
 * scene's own level instead. The fight rules are checked apart: Fight starts an exchange against a
 * rat given 1000 life, then Set, Get and Call reach GameManagerRPG's private fields, CalcDice and
 * ResolveAttack by reflection.
 */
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
			// BOSSLEVEL becomes the highest third field of any MOB string, at least 1; e.g. a map
			// holding MOB-0-1-0 and MOB-0-3-0 gets 3.
			int boss = 1;
			for (int y = 0; y < 12; y++)
				for (int x = 0; x < 16; x++)
				{
					// Map rows run top first while board y runs up from the bottom, so board row 0
					// is map[11] and row 11 is map[0].
					char c = map[11 - y][x];
					tiles[x, y] = c == '#';
					// Each cell other than the player gets the empty-cell string unless a legend
					// entry matches its character.
					objects[x, y] = c == 'P' ? "PLAYER-0-1-0" : "0-0-0-1";
					foreach (string l in legend)
						if (l[0] == c) objects[x, y] = l.Substring(2);
					if (objects[x, y].StartsWith("MOB-")) boss = Mathf.Max(boss, int.Parse(objects[x, y].Split('-')[2]));
				}
			GlobalData.BOSSLEVEL = boss;
			GlobalData.panelContent[1] = "Beware of the rat";
			GlobalData.dungeonLayersTXT = LevelData.ConvertLevelToText(tiles, new int[36, 32], new bool[36, 32], objects);
			GlobalData.levelToLoad = "NextRandom";
			// The level is loaded only now, after its text and panel are set; the wait lets the
			// board finish setting up.
			g.Do("load DungeonBoardRPG", "wait 1");
			return g;
		}

		/// <summary>
		/// Has border walls all round and the player at map row 10, which is board cell (1,1).
		/// </summary>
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

		/// <summary>
		/// rows[i] replaces map[10 - i], so the first row given is board row 1 and must draw P
		/// itself, and the next is row 2; e.g. With("#Pr...") puts a mob at (2,1).
		/// </summary>
		static string[] With(params string[] rows)
		{
			var map = (string[])Hall.Clone();
			for (int i = 0; i < rows.Length; i++) map[10 - i] = rows[i];
			return map;
		}

		/// <summary>
		/// Mob objects are found by the name mob_x_y of their cell; the clip is read from the
		/// animator on a child.
		/// </summary>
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
	
		[Fact]
		public void MoveRevealAndBreakAWall()
		{
			// A wall at (3,1) sits beside the path. Stepping to (2,1) lights the dark cell (3,2).
			// Clicking the wall then breaks it for 5 life and moves the hero onto it, as the row
			// "#..P" shows.
			var g = Board(With("#P.#...........#"));
			string moved = g.Do("click 2 1");
			Assert.Contains("sound: BruitsdePas", moved);
			Assert.Contains("sound: DiscoverDark", moved);
			Assert.False(LevelData.dataDarksLayer[3, 2]);
			string broke = g.Do("click 3 1");
			Assert.Contains("sound: DestroyWall", broke);
			Assert.Contains("PlayerDamage: YOU -5", broke);
			Assert.Contains("  1 #..P", g.Do("show"));
		}

		[Fact]
		public void AWallOutOfReachIsRefused()
		{
			var g = Board(With("#P.............#", "#..#...........#"));
			g.Do("click 2 1");
			Assert.Contains("sound: NotGood", g.Do("click 3 2"));
			Assert.Equal((2, 1), (GlobalData.PlayerPosX, GlobalData.PlayerPosY));
		}

		[Fact]
		public void PickUpItems()
		{
			// Row 1 is a line of items ending in a mob for the hero to walk through; (1,2) holds
			// ITEM-13 and (13,5) holds ITEM-18.
			var g = Board(With("#Pgsmkd9cnatb..#", "#o.............#", "#..............#", "#..............#", "#............u.#"),
				"g=ITEM-5-0-0", "s=ITEM-3-0-0", "m=ITEM-4-0-0", "k=ITEM-12-0-0", "d=ITEM-11-0-0", "9=ITEM-9-0-0", "c=ITEM-1-0-0",
				"n=ITEM-2-0-0", "a=ITEM-23-1-0", "t=ITEM-17-0-0", "u=ITEM-18-0-0", "o=ITEM-13-0-0", "b=MOB-0-1-0");
			// Clicking the ITEM-13 cell before any key is taken plays DoorClosed and leaves the
			// hero at (1,1).
			Assert.Contains("sound: DoorClosed", g.Do("click 1 2"));
			Assert.Equal("PLAYER-0-1-0", LevelData.dataObjectsLayer[1, 1]);
			string taken = g.Do("click 2 1", "click 3 1", "click 4 1", "click 5 1", "click 6 1", "click 7 1", "click 8 1", "click 9 1");
			foreach (string said in new[] {"Gold: GOLD 80", "Attack: ATT 13", "Defense: DEF 10", "Keys: KEYS 1 0 0", "sound: OpenDoor", "sound: MagicTrap", "Popup: +LIFE", "Popup: +MANA"})
				Assert.Contains(said, taken);
			Assert.Equal(9, GlobalData.PlayerPosX);
			Assert.Contains("QUESTION: Beware of the rat", g.Do("click 10 1"));
			// After the question is cancelled, the ITEM-23-1-0 cell at (11,1) must send the hero
			// to (13,5), the ITEM-18-0-0 cell.
			g.Do("send ToCancel", "click 11 1", "wait 1");
			Assert.Equal((13, 5), (GlobalData.PlayerPosX, GlobalData.PlayerPosY));
		}

		[Fact]
		public void TheSeersSpells()
		{
			// ITEM-0 at (2,1) gives the spell. Without it CastWallSpell is refused. After it, the
			// wall at (3,1) goes while the hero stays at (2,1).
			var g = Board(With("#Ps#...........#", "#..r...........#"), "s=ITEM-0-0-0", "r=MOB-0-1-0");
			Assert.Contains("sound: NotGood", g.Do("send CastWallSpell"));
			Assert.Contains("Status: SPELLS 1", g.Do("click 2 1"));
			Assert.Contains("sound: WallSpell", g.Do("send CastWallSpell", "click 3 1"));
			Assert.False(LevelData.dataTilesLayer[3, 1]);
			Assert.Equal((2, 1), (GlobalData.PlayerPosX, GlobalData.PlayerPosY));
			Assert.StartsWith("PLAYER", LevelData.dataObjectsLayer[2, 1]);
			GlobalData.spellTaken = 1;
			string blast = g.Do("send CastIceSpell", "click 3 2");
			Assert.Contains("sound: IceSpell", blast);
			Assert.Contains("MobDamage: MOB -10", blast);
		}

		[Fact]
		public void ShopAndTemple()
		{
			// A shop at (2,1) and a temple at (1,2). Gold 100 buys one weapon, giving ATT 13, and
			// a second buy is refused. Piety 50 buys a blessing that lifts life to 66/66 and
			// closes the question.
			var g = Board(With("#Ph............#", "#t.............#"), "h=ITEM-7-0-0", "t=ITEM-6-0-0");
			GlobalData.PLAYER_GOLD = 100;
			GlobalData.PLAYER_PIETY = 50;
			Assert.Contains("QUESTION: SHOP gold 100", g.Do("click 2 1"));
			string bought = g.Do("send BuyWeapon");
			Assert.Contains("sound: Cash", bought);
			Assert.Contains("Attack: ATT 13", bought);
			Assert.Contains("sound: NotGood", g.Do("click 1 1", "click 2 1", "send BuyWeapon"));
			g.Do("send ToCancel", "click 1 1");
			Assert.Contains("QUESTION: TEMPLE piety 50", g.Do("click 1 2"));
			Assert.Contains("Life: LIFE 66/66", g.Do("send BuyBlessing"));
			Assert.Null(GameObject.Find("QUESTION"));
		}

		[Fact]
		public void DiceCombat()
		{
			// B at (14,4) keeps a mob on the board after the rat dies, and its MOB-0-3-0 sets
			// BOSSLEVEL to 3.
			var g = Board(With("#Pr............#", "#..............#", "#..............#", "#.............B#"), "r=MOB-0-1-0", "B=MOB-0-3-0");
			GlobalData.showFightDetails = true;
			string first = g.Do("click 2 1", "wait 1");
			foreach (string said in new[] {"playerDetailStart: ", "mobDetailStart: 4-9=", "MobStats: Basic LV 1 LIFE 14/14 ATT 4 DEF 2", "MobStats: Basic LV 1 LIFE 5/14", "MobDamage: MOB -9", "PlayerDamage: YOU -2"})
				Assert.Contains(said, first);
			Assert.Equal("DPlayer-Common1", GameObject.Find("Die0").GetComponent<Renderer>().material.mainTexture.name);
			Assert.StartsWith("DMob-Common", GameObject.Find("Die2").GetComponent<Renderer>().material.mainTexture.name);
			string second = g.Do("send InvisibleClick", "wait 1.5");
			Assert.Contains("sound: MobDeath", second);
			Assert.Contains("Level: LV 1 XP 15/30", second);
			Assert.Contains("Gold: GOLD 16", second);
			Assert.Null(GameObject.Find("mob_2_1"));
			Assert.Contains("  1 #P.", g.Do("show"));
		}

		[Fact]
		public void Powers()
		{
			var g = Board(With("#Pr......s.....#", "#..............#"), "r=MOB-0-1-0", "s=MOB-0-2-0");
			// Power 1 costs 10 of the 20 mana and puts the rat to sleep, and cast on (9,1) it is
			// refused. Power 17 takes the hero to (1,2) and the rest of the mana, after which
			// power 1 is refused.
			string slept = g.Do("send ShowPower 1", "send LaunchSpell", "click 2 1");
			Assert.Contains("Mana: MANA 10/20", slept);
			Assert.Equal("Sleeping", Clip("mob_2_1"));
			Assert.Contains("sound: NotGood", g.Do("send ShowPower 1", "send LaunchSpell", "click 9 1"));
			Assert.DoesNotContain("NotGood", g.Do("send ShowPower 17", "send LaunchSpell"));
			Assert.Contains("Mana: MANA 0/20", g.Do("click 1 2", "wait 1"));
			Assert.Equal((1, 2), (GlobalData.PlayerPosX, GlobalData.PlayerPosY));
			Assert.Contains("sound: NotGood", g.Do("send ShowPower 1", "send LaunchSpell", "click 2 1"));
		}

		[Fact]
		public void AlternativePowerWhenCharged()
		{
			var g = Board(With("#Pr............#", "#..............#", "#..............#", "#.............B#"), "r=MOB-0-1-0", "B=MOB-0-3-0");
			Assert.Contains("sound: NotGood", g.Do("send AltPower 1"));
			// AltPower is refused below full charge. One kill from 80 brings it to 100, and using
			// it resets it to 0.
			GlobalData.AltPower[0] = 80;
			g.Do("click 2 1", "wait 1", "send InvisibleClick", "wait 1.5");
			Assert.Equal(100, GlobalData.AltPower[0]);
			string used = g.Do("send AltPower 1");
			Assert.Contains("sound: Spell", used);
			Assert.Equal(0, GlobalData.AltPower[0]);
		}

		[Fact]
		public void ChooseADiceSet()
		{
			var g = new Play("DungeonBoardRPG");
			g.Do("wait 1", "send ChooseDice");
			Assert.True(GameObject.Find("set2") != null && GlobalData.questionAsk);
			// Set 2 is stored as index 1: diceChosen takes playerDiceSet[1, 0], and
			// LoadPlayerPrefs restores setDiceChosen as 1 after it is zeroed.
			g.Do("send ChooseDiceSet 2");
			Assert.Equal(51, GameObject.Find("diceSetIcon").GetComponent<tk2dSprite>().spriteId);
			Assert.Equal(GlobalData.playerDiceSet[1, 0], GlobalData.diceChosen);
			GlobalData.setDiceChosen = 0;
			LoadLevelo.LoadPlayerPrefs();
			Assert.Equal(1, GlobalData.setDiceChosen);
		}

		[Fact]
		public void WinThenTheNextLevelAndTheMenus()
		{
			var g = Board(With("#Pr............#"), "r=MOB-0-1-0");
			string won = g.Do("click 2 1", "wait 1", "send InvisibleClick", "wait 1");
			Assert.Contains("WinPanel: LEVEL CLEARED", won);
			string next = g.Do("send ToNextLevel", "wait 1");
			Assert.Contains("scene: DungeonBoardRPG", next);
			Assert.Equal("Level 2", GlobalData.levelToLoad);
			Assert.Contains("LevelName: " + GlobalData.DUNGEON_NAME, next);
			Assert.Contains("scene: DungeonBoardRPG", g.Do("send ToRestart"));
			Assert.Contains("scene: SelectLevelRPG1", g.Do("send ToMap"));
			Assert.Contains("scene: DiceSelect", g.Do("load DungeonBoardRPG", "send ToDice"));
			Assert.Contains("scene: Intro", g.Do("load DungeonBoardRPG", "send ToMainMenu"));
		}

		[Fact]
		public void DeathShowsItsPanel()
		{
			// With life 1 and a wall next to the hero, breaking the wall costs 5 life, so the
			// click kills him.
			var g = Board(With("#P#............#"));
			GlobalData.PLAYER_LIFE = 1;
			Assert.Contains("DeathPanel: YOU DIED", g.Do("click 2 1"));
			Assert.True(GlobalData.questionAsk);
		}
	
		// The fight's rules, on a fight started against a rat with 1000 life: the board's own
		// fields are set and its CalcDice / ResolveAttack run as an exchange runs them.
		static Play Fight()
		{
			var g = Board(With("#Pr............#", "#..............#", "#..............#", "#.............B#"), "r=MOB-0-1-0", "B=MOB-0-3-0");
			g.Do("click 2 1", "wait 1");
			// 1000 life keeps the rat alive through every exchange the tests drive by hand.
			GlobalData.MOB_LIFE = 1000;
			return g;
		}

		/// <summary>
		/// These are the only members the reflection helpers look up on the GAMEMANAGER's
		/// GameManagerRPG.
		/// </summary>
		const System.Reflection.BindingFlags Own = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
		static GameManagerRPG Manager() => GameObject.Find("GAMEMANAGER").GetComponent<GameManagerRPG>();
		static object Get(string field) => typeof(GameManagerRPG).GetField(field, Own).GetValue(Manager());
		static void Set(string field, object value) => typeof(GameManagerRPG).GetField(field, Own).SetValue(Manager(), value);
		static void Call(string method, params object[] args) => typeof(GameManagerRPG).GetMethod(method, Own).Invoke(Manager(), args);

		// One exchange: the player's damage taken and the mob's.
		static (int taken, int dealt) Exchange(int mobType = 0, int parade = 0, bool firstStrike = false)
		{
			// Every modifier is reset on each call so only the arguments change the outcome. 40
			// attack against 15 defense and 12 against 2 give the base 25 and 10.
			GlobalData.MOB_TYPE = mobType;
			GlobalData.MOB_ATTACK_TOTAL = 40; GlobalData.MOB_DEFENSE_TOTAL = 2;
			GlobalData.PLAYER_ATTACK_TOTAL = 12; GlobalData.PLAYER_DEFENSE = 9; GlobalData.PLAYER_DEFENSE_TOTAL = 15;
			GlobalData.FirstStrike = firstStrike;
			Set("modif_PlayerDamages", 0); Set("modif_MobDamages", 0); Set("firstDamage", false);
			Set("modif_PlayerParade", parade == 1); Set("modif_PlayerSuperParade", parade == 2);
			Set("modif_MobParade", false); Set("modif_MobSuperParade", false);
			Set("modif_MobVsType", new int[5]); Set("modif_PlayerVsType", new int[5]);
			Call("ResolveAttack", 2, 1);
			return ((int)Get("playerdamages"), (int)Get("mobdamages"));
		}

		[Fact]
		public void CalcDiceReadsTheFacesOfBothSets()
		{
			var g = Fight();
			GlobalData.diceChosen = 0;
			Set("mobDiceChosen", 0);
			Set("modif_PlayerAttack", 0);
			// Faces 1,6,6,1 must give the player a -80 damage modifier, a Fumble sound and +1
			// attack for a total of 13, and the mob 20. Faces 6,4,1,1 swap the damage modifiers to
			// 20 and -80 and print GOLD 10.
			Set("diceFaceUp", new[] {1, 6, 6, 1});
			int at = g.Output.Length;
			Call("CalcDice");
			Assert.Equal(-80, Get("modif_PlayerDamages"));
			Assert.Contains("sound: Fumble", g.Output.Substring(at));
			Assert.Equal(1, Get("modif_PlayerAttack"));
			Assert.Equal(12 + 1, GlobalData.PLAYER_ATTACK_TOTAL);
			Assert.Equal(20, Get("modif_MobDamages"));
			Set("diceFaceUp", new[] {6, 4, 1, 1});
			at = g.Output.Length;
			Call("CalcDice");
			Assert.Contains("Gold: GOLD 10", g.Output.Substring(at));
			Assert.Equal(20, Get("modif_PlayerDamages"));
			Assert.Equal(-80, Get("modif_MobDamages"));
		}

		[Fact]
		public void ResolveAttackBranches()
		{
			Fight();
			// With Exchange's totals, mob type 3 counts PLAYER_DEFENSE 9 instead of the total 15,
			// giving 31. A parade takes 20 off 25, a super parade leaves 2 and sets reUpMob, and a
			// first strike on a mob with 5 life leaves 0 taken.
			Assert.Equal((40 - 15, 12 - 2), Exchange());
			Assert.Equal((40 - 9, 10), Exchange(mobType: 3));
			Assert.Equal((25 - 20, 10), Exchange(parade: 1));
			Assert.Equal((2, 10), Exchange(parade: 2));
			Assert.True((bool)Get("reUpMob"));
			GlobalData.MOB_LIFE = 5;
			Assert.Equal((0, 10), Exchange(firstStrike: true));
		}
	}
}
