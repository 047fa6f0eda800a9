using UnityEngine;
using System;
using System.Collections.Generic;

// The level being played or edited: its layers ([x = column, y = row], always allocated at the
// largest size 36 x 32), the prefabs that draw it, the balance tables and the level text.
//
// Level text: fields separated by '$':
//   [0] name  [1] map type  [2] size  [3] wall type  [4] walls  [5] special walls  [6] random
//   [7] objects  [8] zone  [9] comment  [10] floor "a"/"b"  [11] boss level  [12] sign texts
//   "id:text|id:text"  [13] creator
// A layer is its columns joined by ';', each column its cells joined by ','
// (walls and random "0"/"1", special walls 0..3, objects the cell string as it stands).
public class LevelData {

	public static bool[,] dataTilesLayer = new bool[36, 32];
	public static bool[,] dataDarksLayer = new bool[36, 32];
	public static bool[,] dataRandomLayer = new bool[36, 32];
	public static bool[,] dataFullLayer = new bool[36, 32];
	public static int[,] dataSpecialTilesLayer = new int[36, 32];
	public static string[,] dataObjectsLayer = EmptyObjects();

	// parse buffers of ConvertStringToLevelArrays
	public static string[] levelColumns, levelRows, indexValues;

	public static GameObject[] levelPrefabs, floorPrefabs, floorColorPrefabs, itemsPrefabs, mobsPrefabs, mobsBossPrefabs, playerPrefabs;

	// per zone (index zone-1), rising with the zone
	public static int[] DamageTiles = Rising(25, 5, 5);
	public static int[] HealTiles = Rising(25, 1, 1);
	public static int[] DamageTraps = Rising(25, 10, 10);
	public static int[] DamageTrapsPoison = Rising(25, 2, 2);
	public static int[] DamageFrozeBlast = Rising(25, 10, 10);
	public static int[] DamagePoison = Rising(75, 1, 1);	// rank + 3 * (zone-1) - 1
	public static int[,] DamageFire = new int[25, 2];	// [zone-1, 0] on catching fire, [zone-1, 1] each step

	public static int[,] mobHP, mobATT, mobDEF;	// [mob type, base level - 1]
	public static int[] rapportLevel;		// base level -> rank 1..3
	public static int[] playerRange;		// attack reach per class, 0 = melee

	static LevelData() {
		for (int z = 0; z < 25; z++) {
			DamageFire[z, 0] = 5 + 5 * z;
			DamageFire[z, 1] = 2 + 2 * z;
		}
		InitMobsData();
	}

	static int[] Rising(int count, int first, int step) {
		int[] table = new int[count];
		for (int i = 0; i < count; i++)
			table[i] = first + step * i;
		return table;
	}

	static string[,] EmptyObjects() {
		string[,] objects = new string[36, 32];
		for (int x = 0; x < 36; x++)
			for (int y = 0; y < 32; y++)
				objects[x, y] = "0-0-0-1";
		return objects;
	}

	public static GameObject[] LoadPrefabs(int count, Func<int, string> path) {
		GameObject[] prefabs = new GameObject[count];
		for (int i = 0; i < count; i++)
			prefabs[i] = Resources.Load(path(i)) as GameObject;
		return prefabs;
	}

	// walls [0..14] (the 15 corner patterns), force walls [15..29], fire walls [30..44], water [45..59]; floors
	public static void LoadLevelResources() {
		string[] sets = {"Type" + GlobalData.DUNGEON_TYPE, "Force", "Fire", "Water"};
		levelPrefabs = LoadPrefabs(60, i => "Prefabs/Walls/" + sets[i / 15] + "/Wall" + i % 15);
		string floors = "Prefabs/Floors/Zone" + GlobalData.DUNGEON_ZONE + GlobalData.DUNGEON_ALTFLOOR;
		// [0] and [5] are the fog covers of the puzzle and of the rogue board
		floorPrefabs = LoadPrefabs(6, i => i == 0 || i == 5 ? "Prefabs/Floors/Fog" + i : floors + "/Floor" + i);
		floorColorPrefabs = LoadPrefabs(6, i => floors + "/Color" + i);
	}

	// mobs [0] life bar, [type*3 + rank] for types 0..5, [type+13] for 6..9; items by type;
	// player [0] the player, [3+n] hit effects, [14] the status marker. Also the board's effects.
	public static void LoadResources() {
		string mobs = "Prefabs/Mobs/Zone" + GlobalData.DUNGEON_ZONE + (GlobalData.VOID ? "Alt" : "") + "/";
		mobsPrefabs = LoadPrefabs(23, i => i == 0 ? "Prefabs/Mobs/LifeBar" : mobs + "Mob" + i);
		mobsBossPrefabs = LoadPrefabs(23, i => i == 0 ? "Prefabs/Mobs/LifeBar" : mobs + "Boss" + i);
		itemsPrefabs = LoadPrefabs(24, i => "Prefabs/Items/Item" + i);
		playerPrefabs = LoadPrefabs(16, i => "Prefabs/Player/" + (i == 0 ? GlobalData.PLAYER_CLASS + GlobalData.PLAYER_GENDER : i == 14 ? "Status" : "Hit" + (i - 3)));
		GameData.LoadResources();
	}

	// stats of every mob type and base level in the current zone (dragon and demon much stronger);
	// resets the reach the Reach power adds
	public static void InitMobsData() {
		int levels = Mathf.Max(20, GlobalData.BOSSLEVEL);
		mobHP = new int[10, levels];
		mobATT = new int[10, levels];
		mobDEF = new int[10, levels];
		rapportLevel = new int[levels + 1];
		for (int l = 0; l <= levels; l++)
			rapportLevel[l] = l <= 6 ? 1 : l <= 13 ? 2 : 3;
		for (int t = 0; t < 10; t++) {
			int boss = t >= 8 ? 3 : 1;
			for (int l = 1; l <= levels; l++) {
				int real = l + (GlobalData.DUNGEON_ZONE - 1) * 20;
				mobHP[t, l - 1] = (8 + 6 * real) * boss;
				mobATT[t, l - 1] = (2 + 2 * real) * boss;
				mobDEF[t, l - 1] = (1 + real) * boss;
			}
		}
		playerRange = new int[] {0, 2, 0, 1, 0};
	}

	// the border ring of the board is wall
	public static void InitBoard() {
		for (int x = 0; x < GlobalData.COLUMNS; x++)
			dataTilesLayer[x, 0] = dataTilesLayer[x, GlobalData.ROWS - 1] = true;
		for (int y = 0; y < GlobalData.ROWS; y++)
			dataTilesLayer[0, y] = dataTilesLayer[GlobalData.COLUMNS - 1, y] = true;
	}

	public static void InitDarkLayers() {
		if (dataDarksLayer == null)
			dataDarksLayer = new bool[36, 32];
		for (int x = 0; x < 36; x++)
			for (int y = 0; y < 32; y++)
				dataDarksLayer[x, y] = true;
	}

	// an empty board for the editor, with the player kept inside it
	public static void InitDataLayers() {
		dataTilesLayer = dataTilesLayer ?? new bool[36, 32];
		dataDarksLayer = dataDarksLayer ?? new bool[36, 32];
		dataRandomLayer = dataRandomLayer ?? new bool[36, 32];
		dataFullLayer = dataFullLayer ?? new bool[36, 32];
		dataSpecialTilesLayer = dataSpecialTilesLayer ?? new int[36, 32];
		dataObjectsLayer = dataObjectsLayer ?? new string[36, 32];
		Array.Clear(dataTilesLayer);
		Array.Clear(dataDarksLayer);
		Array.Clear(dataRandomLayer);
		Array.Clear(dataFullLayer);
		Array.Clear(dataSpecialTilesLayer);
		InitDataObjectsLayers();
		GlobalData.PlayerPosX = Mathf.Clamp(GlobalData.PlayerPosX, 1, GlobalData.COLUMNS - 2);
		GlobalData.PlayerPosY = Mathf.Clamp(GlobalData.PlayerPosY, 1, GlobalData.ROWS - 2);
		dataObjectsLayer[GlobalData.PlayerPosX, GlobalData.PlayerPosY] = "PLAYER-0-1-0";
	}

	// empties the objects, keeping the force and fire walls
	public static void InitDataObjectsLayers() {
		for (int x = 0; x < 36; x++)
			for (int y = 0; y < 32; y++)
				dataObjectsLayer[x, y] = dataSpecialTilesLayer[x, y] == 1 || dataSpecialTilesLayer[x, y] == 2
					? "WALL-" + dataSpecialTilesLayer[x, y] + "-0-0" : "0-0-0-1";
	}

	// the boss level is the highest mob level of the board
	public static void CalcMaxLevel() {
		GlobalData.BOSSLEVEL = MaxMobLevel(dataObjectsLayer);
	}

	static int MaxMobLevel(string[,] objects) {
		int max = 1;
		for (int x = 0; x < GlobalData.COLUMNS; x++)
			for (int y = 0; y < GlobalData.ROWS; y++)
				if (objects[x, y] != null && objects[x, y].StartsWith("MOB-"))
					max = Mathf.Max(max, int.Parse(objects[x, y].Split('-')[2]));
		return max;
	}

	// a new rogue run: 125 floors over the 4 zones, a dragon closing each zone (floors 30, 61,
	// 92, 123) and the demon on the last; other floors cycle through the first campaign levels
	public static void initRogueLevels() {
		GlobalData.levelsRogue.Clear();
		GlobalData.typeLevelsRogue.Clear();
		GlobalData.floorTypeRogue.Clear();
		for (int i = 0; i < 125; i++) {
			int level = 1 + i % 3;
			if (i == 30 || i == 61 || i == 92 || i == 123)
				level = 31;
			else if (i == 124)
				level = 125;
			GlobalData.levelsRogue.Add(level);
			GlobalData.typeLevelsRogue.Add(Mathf.Min(4, 1 + i / 31));
			GlobalData.floorTypeRogue.Add(i % 2 == 0 ? "a" : "b");
		}
	}

	public static string ConvertLevelToText(bool[,] tiles, int[,] special, bool[,] random, string[,] objects) {
		List<string> panels = new List<string>();
		foreach (KeyValuePair<int, string> panel in GlobalData.panelContent)
			panels.Add(panel.Key + ":" + Clean(panel.Value).Replace('|', ' '));
		return string.Join("$", Clean(GlobalData.DUNGEON_NAME), GlobalData.MAP_TYPE, GlobalData.DUNGEON_SIZE, GlobalData.DUNGEON_TYPE,
			LayerToText(tiles), LayerToText(special), LayerToText(random), LayerToText(objects),
			GlobalData.DUNGEON_ZONE, Clean(GlobalData.DUNGEON_COMMENT), GlobalData.DUNGEON_ALTFLOOR, GlobalData.BOSSLEVEL,
			string.Join("|", panels), Clean(GlobalData.DUNGEON_CREATOR));
	}

	static string Clean(string text) {
		return (text ?? "").Replace('$', ' ');
	}

	public static void ConvertStringToLevelArrays(string txt, bool[,] tiles, int[,] special, bool[,] random, string[,] objects) {
		ReadHeader(txt, false);
		TextToLayer(indexValues[4], tiles, false);
		TextToLayer(indexValues[5], special, 0);
		TextToLayer(indexValues[6], random, false);
		TextToLayer(indexValues[7], objects, "0-0-0-1");
		if (indexValues.Length <= 11)
			GlobalData.BOSSLEVEL = MaxMobLevel(objects);
		// a dragon (mob type 8) or demon (9) makes it a lair
		GlobalData.DRAGON = 0;
		foreach (string cell in objects)
			if (cell.StartsWith("MOB-8-") || cell.StartsWith("MOB-9-"))
				GlobalData.DRAGON = cell[4] == '8' ? 1 : 2;
		GlobalData.panelContent.Clear();
		if (indexValues.Length > 12 && indexValues[12] != "")
			foreach (string panel in indexValues[12].Split('|')) {
				int colon = panel.IndexOf(':');
				GlobalData.panelContent[int.Parse(panel.Substring(0, colon))] = panel.Substring(colon + 1);
			}
		if (indexValues.Length > 13)
			GlobalData.DUNGEON_CREATOR = indexValues[13];
	}

	// the header of a level text into GlobalData (size sets COLUMNS and ROWS); zone and floor
	// only when asked, as the rogue run sets its own
	public static void ReadHeader(string txt, bool zoneAndFloor) {
		indexValues = txt.Split('$');
		GlobalData.DUNGEON_NAME = indexValues[0];
		GlobalData.MAP_TYPE = int.Parse(indexValues[1]);
		GlobalData.DUNGEON_SIZE = int.Parse(indexValues[2]);
		GlobalData.DUNGEON_TYPE = int.Parse(indexValues[3]);
		GlobalData.DUNGEON_COMMENT = indexValues[9];
		GlobalData.COLUMNS = 6 + 10 * GlobalData.DUNGEON_SIZE;
		GlobalData.ROWS = 2 + 10 * GlobalData.DUNGEON_SIZE;
		if (indexValues.Length > 11)
			GlobalData.BOSSLEVEL = int.Parse(indexValues[11]);
		if (zoneAndFloor) {
			GlobalData.DUNGEON_ZONE = int.Parse(indexValues[8]);
			GlobalData.DUNGEON_ALTFLOOR = indexValues.Length > 10 ? indexValues[10] : "a";
		}
	}

	// one layer over COLUMNS x ROWS
	public static string LayerToText(Array layer) {
		string[] columns = new string[GlobalData.COLUMNS];
		for (int x = 0; x < GlobalData.COLUMNS; x++) {
			string[] cells = new string[GlobalData.ROWS];
			for (int y = 0; y < GlobalData.ROWS; y++) {
				object cell = layer.GetValue(x, y);
				cells[y] = cell is bool b ? (b ? "1" : "0") : cell + "";
			}
			columns[x] = string.Join(",", cells);
		}
		return string.Join(";", columns);
	}

	// fills the whole [36,32] layer in place from its text; cells the text lacks get empty
	public static void TextToLayer(string txt, Array layer, object empty) {
		levelColumns = txt.Split(';');
		for (int x = 0; x < layer.GetLength(0); x++) {
			levelRows = x < levelColumns.Length ? levelColumns[x].Split(',') : new string[0];
			for (int y = 0; y < layer.GetLength(1); y++) {
				object value = empty;
				if (y < levelRows.Length && levelRows[y] != "")
					value = empty is bool ? levelRows[y] == "1" : empty is int ? int.Parse(levelRows[y]) : levelRows[y];
				layer.SetValue(value, x, y);
			}
		}
	}
}
