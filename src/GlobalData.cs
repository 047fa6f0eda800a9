using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

// The game's shared state: the grid, the level being played, the player's profile and the
// running stats of the player and the mob in a fight. Everything is static; the values here
// are those of a fresh Guest profile (LoadLevelo.LoadPlayerPrefs replaces them at start).
public class GlobalData {

	// grid, dungeon and level selection
	public static int COLUMNS = 16;
	public static int ROWS = 12;
	public static int DUNGEON_SIZE = 1;
	public static int DUNGEON_TYPE = 1;
	public static int DUNGEON_MODE = 2;	// 1 puzzle, 2 RPG, 3 rogue, 4..6 multiplayer
	public static int MAP_TYPE = 1;		// 0 puzzle, 1 RPG
	public static int DUNGEON_ZONE = 1;
	public static int DUNGEON_MINIZONE = 1;
	public static int DUNGEON_BASEZONE = 1;
	public static string DUNGEON_ALTFLOOR = "a";
	public static string DUNGEON_NAME = "";
	public static string DUNGEON_COMMENT = "";
	public static string DUNGEON_CREATOR = "";
	public static int DUNGEON_STARTLEVEL = 1;
	public static int ZONEREF = 1;
	public static int BOSSLEVEL = 20;
	public static int DRAGON = 0;		// 1 dragon, 2 demon
	public static int VISUALIZATION_MODE = 0;
	public static string dungeonLayersTXT = "";
	public static string roguedungeonLayersTXT = "";
	public static string levelToLoad = "Level 1";
	public static int numberLevelToLoad = 1;
	public static int LOAD_MODE = 1;
	public static Dictionary<int, string> panelContent = new Dictionary<int, string>();
	public static int[] LevelReached = {1, 1, 1, 1};
	public static int[] lastLevelLoad = new int[4];
	public static string GameMode = "NORMAL";
	public static string GameState = "INTRO";
	public static string pageToReload = "Intro";

	// flow flags
	public static bool questionAsk, moveState, reInitEditor, ReloadTested, ReloadSavePoint, ExistSavePoint, reloadBoard;
	public static bool newRogueGame = true;
	public static bool nextRogueLevel, loadbackRogue, ResetLogIn, ResetLogOut, ResetSearchOnline, SearchSpecific, MultiLoaded;

	// rogue run
	public static List<int> levelsRogue = new List<int>();
	public static List<int> typeLevelsRogue = new List<int>();
	public static List<string> floorTypeRogue = new List<string>();
	public static int actualRogueLevel;
	public static string rogueLevelToLoad = "Level 1";
	public static int rogueNumberLevelToLoad = 1;
	public static bool RogueToMark;
	public static int RogueMark, TotalBonusDef, RogueBonusAttack, RogueBonusDefense;
	public static int[] statMobKilled = new int[10];
	public static int[] statSpells = new int[3];
	public static int statTotalDamages, statTotalReceive, statTotalWalls, KillType;
	public static int[] AltPower = new int[3];
	public static int activePower, activeAltPower;
	public static List<string> wizardEyeLoc = new List<string>();

	// account, profile and unlocks
	public static string PLAYER_ID = "Guest";
	public static string PLAYER_NAME = "Guest";
	public static string PLAYER_PASSWORD = "Guest";
	public static bool isLiteVersion = false;
	public static float NumVersion = 1.15f;
	public static float NumVersionApp = 1.15f;
	public static string PLAYER_CLASS = "Warrior";
	public static int PLAYER_CLASSNUM = 0;
	public static string PLAYER_GENDER = "Male";
	public static int PLAYER_PITCH = -1;
	public static bool WARRIOR_GENDER = true, ARCHER_GENDER = true, PRIEST_GENDER = true, MAGE_GENDER = true, THIEF_GENDER = true;
	public static bool[] ClassUnlocked = {true, false, false, false, false};
	public static bool PUZZLE_ENABLED, ROGUE_ENABLED, VOID_ENABLED, VOID;
	public static bool[] firstTimeHelp = {true, true, true, true};
	public static int[] ownedDice = NewOwnedDice();
	public static bool[] ownedNew = new bool[71];
	// [set, class] -> GameRPGData.playerDice index; [0,0] = -1 means no set chosen yet
	public static int[,] playerDiceSet = {{-1, 0, 0, 0, 0}, {1, 1, 1, 1, 1}};
	public static int setDiceChosen, diceChosen;
	public static List<int> ListScoreClassic = new List<int>();
	public static List<int> ListScoreVoid = new List<int>();
	public static List<string>[] ListName = new List<string>[5];
	public static List<string>[] ListCode = new List<string>[5];
	public static List<string>[] ListDungeonTXT = new List<string>[5];
	public static List<int>[] ListTier = new List<int>[5];
	public static List<int>[] ListSize = new List<int>[5];
	public static List<Texture2D>[] ListTexture = new List<Texture2D>[5];

	// settings and camera
	public static float MusicVolume = 1f, SoundVolume = 1f;
	public static bool showdiceroll = true, clickdicebar, showCursorEffect = true, showFightDetails;
	public static string MultiLastJoin = "";
	public static int zoomState;
	public static float BasePosX, BasePosY;

	// player in the running level
	public static int PLAYER_LIFE, PLAYER_LIFEMAX, PLAYER_MANA, PLAYER_MANAMAX, PLAYER_LEVEL = 1;
	public static int PLAYER_XP, PLAYER_XPTOLEVEL = 30, PLAYER_XPSURPLUS, PLAYER_GOLD, PLAYER_PIETY;
	public static int PLAYER_ATTACK, PLAYER_ATTACK_BONUS, PLAYER_ATTACK_TOTAL, PLAYER_DEFENSE, PLAYER_DEFENSE_BONUS, PLAYER_DEFENSE_TOTAL;
	public static int PlayerPosX = 1, PlayerPosY = 1, PlayerMoveX, PlayerMoveY, boardX, boardY;
	public static int[] doorsKey = new int[3];
	public static int isOnFire;
	public static bool isPoisoned;
	public static int POISON_FORCE, POISON_POWER, POISON_ROUND, NbRoundPoison = 12, WEAKNESS_FORCE;
	public static int LifeBonus, ManaBonus, spellTaken, chikenTaken, manaTaken;
	public static bool buyItem1, buyItem2, buyItem3, buyItem4;
	public static bool inReligion, Religious;
	public static int religionChosen, BenedictionChosen;
	public static bool deity1Bene1, deity1Bene2, deity2Bene1, deity2Bene2;
	public static bool BonusEvasion, BonusRestoreLife, BonusPlant, BonusEarth, BonusWalls, BonusUndead, BonusLifeAfterFight,
		BonusMana, BonusSpell, BonusDamages, ReflectDamages, BonusPoison, BonusEvade, BonusBlind, ResistPoison, ResistWeakness,
		FirstStrike, MobDetected;
	public static bool WallSpell, IceSpell, PowerSpell, PowerSpellAttack;
	public static bool POWER_Antidote, POWER_BackStab, POWER_DivineLight, POWER_FireMissile, POWER_Reach, POWER_Regen, POWER_Shot,
		POWER_Teleport, POWER_Vaccine, POWER_Vanish, POWER_WizardEye;
	public static int POWER_RegenRound;
	public static int thiefPoison = 2;	// damage of the thief's poison each round

	// the mob in the fight
	public static int MOB_LIFE, MOB_LIFEMAX = 1, MOB_LEVEL, MOB_REALLEVEL, MOB_TYPE, MOB_RANK = 1, MOB_ZONE = 1;
	public static int MOB_ATTACK, MOB_ATTACK_BONUS, MOB_ATTACK_MALUS, MOB_ATTACK_TOTAL;
	public static int MOB_DEFENSE, MOB_DEFENSE_BONUS, MOB_DEFENSE_MALUS, MOB_DEFENSE_TOTAL;
	public static int MOB_LOCX, MOB_LOCY, mobInFightNum;
	public static bool MobPoisoned;
	// rounds a mob stays awake / alert / hunting before its state drops
	public static int NbRoundAwake = 3, NbRoundAlert = 3, NbRoundHunt = 5;

	// multiplayer
	public static Color[] PlayerMColor = new Color[4];
	public static int[] PlayerMchoiceColor = {0, 1, 2, 3};
	public static int[] PlayerMdispoColor = {2, 3};
	public static string[] chat = new string[14];
	public static int[] chatWho = new int[14];

	static GlobalData() {
		for (int i = 0; i < 5; i++) {
			ListName[i] = new List<string>();
			ListCode[i] = new List<string>();
			ListDungeonTXT[i] = new List<string>();
			ListTier[i] = new List<int>();
			ListSize[i] = new List<int>();
			ListTexture[i] = new List<Texture2D>();
		}
		ownedNew[0] = ownedNew[1] = ownedNew[2] = true;
	}

	static int[] NewOwnedDice() {
		int[] dice = new int[71];
		dice[1] = 1;
		dice[2] = 2;
		return dice;
	}

	// lower-case hex MD5 of the UTF-8 text (the server checks requests with it)
	public static string Md5Sum(string strToEncrypt) {
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt));
		StringBuilder sb = new StringBuilder();
		foreach (byte b in hash)
			sb.Append(b.ToString("x2"));
		return sb.ToString();
	}

	// breaks the text at spaces into lines of at most width characters (a longer word stands alone)
	public static string WordWrap(string text, int width) {
		StringBuilder result = new StringBuilder();
		int lineLength = 0;
		foreach (string word in text.Split(' ')) {
			if (word.Length == 0)
				continue;
			if (lineLength > 0 && lineLength + 1 + word.Length > width) {
				result.Append('\n');
				lineLength = 0;
			} else if (lineLength > 0) {
				result.Append(' ');
				lineLength++;
			}
			result.Append(word);
			lineLength += word.Length;
		}
		return result.ToString();
	}

	// depth of a wall, mob or player sprite on cell (x,y): a lower row is nearer the camera,
	// so it covers what stands on the row above; items go 1 behind (calcZ+1), special walls
	// half a step behind. Stays between the path (-4) and water (99).
	public static float calcZ(int x, int y) {
		return 3f * y;
	}

	public static float calcZ1(int x, int y) {
		return 3f * y + 0.5f;
	}
}
