using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

// Writes levels, save points and the profile; LoadLevelo reads them back.
// Files: persistentDataPath/Saves/Puzzle|Rpg/<name>.txt (the level text).
// PlayerPrefs keys (all strings): PLAYER_ID, PLAYER_NAME, PLAYER_PASSWORD, isLiteVersion, NumVersion
// (who plays); "<PLAYER_ID>.<field>" for each profile field; "<PLAYER_ID>.Point.<field>" and
// "<PLAYER_ID>.Rogue.<field>" for the save points ("level" = the level text of the layers as they
// stand, "darks" = the fog layer, the other fields GlobalData's of that name); level texts under
// the key the caller gives ("TEST", "OnlineLevel").
// Lists and arrays are stored comma-separated, bools as 1/0.
public class SaveLevel {

	public static readonly string[] nameFields = "PLAYER_ID PLAYER_NAME PLAYER_PASSWORD isLiteVersion NumVersion".Split(' ');

	public static readonly string[] profileFields = ("PLAYER_CLASS PLAYER_CLASSNUM PLAYER_GENDER PLAYER_PITCH WARRIOR_GENDER ARCHER_GENDER " +
		"PRIEST_GENDER MAGE_GENDER THIEF_GENDER ClassUnlocked PUZZLE_ENABLED ROGUE_ENABLED VOID_ENABLED VOID LevelReached lastLevelLoad " +
		"firstTimeHelp ownedDice ownedNew playerDiceSet setDiceChosen newRogueGame loadbackRogue roguedungeonLayersTXT ExistSavePoint " +
		"MultiLastJoin ListScoreClassic ListScoreVoid MusicVolume SoundVolume VISUALIZATION_MODE showdiceroll clickdicebar " +
		"showCursorEffect showFightDetails").Split(' ');

	// the running level: what the boards' InitNumbers reset, and where the level stands
	public static readonly string[] pointFields = ("PlayerPosX PlayerPosY PLAYER_LIFE PLAYER_LIFEMAX PLAYER_MANA PLAYER_MANAMAX " +
		"PLAYER_LEVEL PLAYER_XP PLAYER_XPTOLEVEL PLAYER_XPSURPLUS PLAYER_GOLD PLAYER_PIETY PLAYER_ATTACK PLAYER_ATTACK_BONUS " +
		"PLAYER_ATTACK_TOTAL PLAYER_DEFENSE PLAYER_DEFENSE_BONUS PLAYER_DEFENSE_TOTAL doorsKey isOnFire isPoisoned POISON_FORCE " +
		"POISON_POWER POISON_ROUND NbRoundPoison WEAKNESS_FORCE LifeBonus ManaBonus spellTaken chikenTaken manaTaken buyItem1 " +
		"buyItem2 buyItem3 buyItem4 inReligion religionChosen Religious BenedictionChosen deity1Bene1 deity1Bene2 deity2Bene1 " +
		"deity2Bene2 BonusEvasion BonusRestoreLife BonusPlant BonusEarth BonusWalls BonusUndead BonusLifeAfterFight BonusMana " +
		"BonusSpell BonusDamages ReflectDamages BonusPoison BonusEvade BonusBlind ResistPoison ResistWeakness FirstStrike " +
		"MobDetected WallSpell IceSpell PowerSpell PowerSpellAttack POWER_Antidote POWER_BackStab POWER_DivineLight " +
		"POWER_FireMissile POWER_Reach POWER_Regen POWER_Shot POWER_Teleport POWER_Vaccine POWER_Vanish POWER_WizardEye " +
		"POWER_RegenRound AltPower activePower activeAltPower wizardEyeLoc DUNGEON_ZONE DUNGEON_MINIZONE DUNGEON_BASEZONE " +
		"DUNGEON_ALTFLOOR DRAGON levelToLoad numberLevelToLoad").Split(' ');

	// the rogue run, besides the running level
	public static readonly string[] rogueFields = ("actualRogueLevel levelsRogue typeLevelsRogue floorTypeRogue rogueLevelToLoad " +
		"rogueNumberLevelToLoad RogueToMark RogueMark TotalBonusDef RogueBonusAttack RogueBonusDefense statMobKilled statSpells " +
		"statTotalDamages statTotalReceive statTotalWalls KillType setDiceChosen diceChosen").Split(' ');

	public static void SaveNamePrefs() {
		SaveFields("", nameFields);
		PlayerPrefs.Save();
	}

	public static void SavePlayerPrefs() {
		SaveFields("", nameFields);
		SaveFields(GlobalData.PLAYER_ID + ".", profileFields);
		PlayerPrefs.Save();
	}

	// the saved levels of a mode: 1 puzzle, any other RPG
	public static string SavesFolder(int mode) {
		return Application.persistentDataPath + "/Saves/" + (mode == 1 ? "Puzzle" : "Rpg");
	}

	public static void SaveLevelToFile(string name) {
		string folder = SavesFolder(GlobalData.DUNGEON_MODE);
		Directory.CreateDirectory(folder);
		File.WriteAllText(folder + "/" + name + ".txt", GlobalData.dungeonLayersTXT);
	}

	public static void SaveLevelToPrefs(string key) {
		PlayerPrefs.SetString(key, GlobalData.dungeonLayersTXT);
		PlayerPrefs.Save();
	}

	public static void SavePoint() {
		SavePointTo(GlobalData.PLAYER_ID + ".Point.");
		PlayerPrefs.Save();
	}

	public static void SavePointRogue() {
		SavePointTo(GlobalData.PLAYER_ID + ".Rogue.");
		SaveFields(GlobalData.PLAYER_ID + ".Rogue.", rogueFields);
		PlayerPrefs.Save();
	}

	static void SavePointTo(string prefix) {
		PlayerPrefs.SetString(prefix + "level", LevelData.ConvertLevelToText(LevelData.dataTilesLayer, LevelData.dataSpecialTilesLayer,
			LevelData.dataRandomLayer, LevelData.dataObjectsLayer));
		PlayerPrefs.SetString(prefix + "darks", LevelData.LayerToText(LevelData.dataDarksLayer));
		SaveFields(prefix, pointFields);
	}

	static void SaveFields(string prefix, string[] names) {
		foreach (string name in names)
			PlayerPrefs.SetString(prefix + name, Pack(typeof(GlobalData).GetField(name).GetValue(null)));
	}

	public static string Pack(object value) {
		if (value is string text)
			return text;
		if (value is bool flag)
			return flag ? "1" : "0";
		if (value is IEnumerable list) {
			List<string> parts = new List<string>();
			foreach (object item in list)
				parts.Add(Pack(item));
			return string.Join(",", parts);
		}
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}
}
