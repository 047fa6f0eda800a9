using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

// Reads what SaveLevel writes (keys and formats are described there) and the campaign levels,
// TextAssets "Levels/Puzzle/Level N" (puzzle mode) and "Levels/Rpg/Level N" (the other modes).
// A level read by name also sets its header values in GlobalData (ZONE and floor included).
public class LoadLevelo {

	// a fresh profile's values, for what an account has not saved yet
	static readonly Dictionary<string, string> fresh = Fresh();

	static Dictionary<string, string> Fresh() {
		Dictionary<string, string> values = new Dictionary<string, string>();
		foreach (string name in SaveLevel.profileFields)
			values[name] = SaveLevel.Pack(typeof(GlobalData).GetField(name).GetValue(null));
		return values;
	}

	// who plays, then that account's profile
	public static void LoadPlayerPrefs() {
		LoadFields("", SaveLevel.nameFields);
		foreach (string name in SaveLevel.profileFields) {
			string key = GlobalData.PLAYER_ID + "." + name;
			Unpack(name, PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : fresh[name]);
		}
	}

	// the profile as saved before accounts, under the bare field names
	public static void LoadPlayerPrefsOld() {
		LoadFields("", SaveLevel.profileFields);
	}

	public static void LoadGameLevelToFile(string name) {
		UseLevel(File.ReadAllText(SaveLevel.SavesFolder(GlobalData.LOAD_MODE) + "/" + name + ".txt"));
	}

	public static void LoadGameLevelToPrefs(string key) {
		UseLevel(PlayerPrefs.GetString(key));
	}

	public static void LoadGameLevelToTxtAsset(string name) {
		TextAsset level = Resources.Load("Levels/" + (GlobalData.DUNGEON_MODE == 1 ? "Puzzle/" : "Rpg/") + name) as TextAsset;
		UseLevel(level.text);
	}

	public static void UseLevel(string txt) {
		GlobalData.dungeonLayersTXT = txt;
		LevelData.ReadHeader(txt, true);
	}

	public static void LoadPoint() {
		LoadPointFrom(GlobalData.PLAYER_ID + ".Point.");
	}

	public static void LoadPointRogue() {
		string prefix = GlobalData.PLAYER_ID + ".Rogue.";
		if (!PlayerPrefs.HasKey(prefix + "level"))
			return;
		LoadPointFrom(prefix);
		LoadFields(prefix, SaveLevel.rogueFields);
	}

	static void LoadPointFrom(string prefix) {
		LevelData.ConvertStringToLevelArrays(PlayerPrefs.GetString(prefix + "level"), LevelData.dataTilesLayer,
			LevelData.dataSpecialTilesLayer, LevelData.dataRandomLayer, LevelData.dataObjectsLayer);
		LevelData.TextToLayer(PlayerPrefs.GetString(prefix + "darks"), LevelData.dataDarksLayer, false);
		LoadFields(prefix, SaveLevel.pointFields);
	}

	// fields whose key is missing keep their value
	static void LoadFields(string prefix, string[] names) {
		foreach (string name in names)
			if (PlayerPrefs.HasKey(prefix + name))
				Unpack(name, PlayerPrefs.GetString(prefix + name));
	}

	// a GlobalData field from its stored text; arrays are filled in place
	static void Unpack(string name, string text) {
		FieldInfo field = typeof(GlobalData).GetField(name);
		Type type = field.FieldType;
		if (type.IsArray) {
			Array array = (Array)field.GetValue(null);
			string[] parts = text.Split(',');
			for (int i = 0; text != "" && i < parts.Length && i < array.Length; i++) {
				object value = Parse(parts[i], type.GetElementType());
				if (array.Rank == 1)
					array.SetValue(value, i);
				else
					array.SetValue(value, i / array.GetLength(1), i % array.GetLength(1));
			}
		} else if (typeof(IList).IsAssignableFrom(type)) {
			IList list = (IList)Activator.CreateInstance(type);
			if (text != "")
				foreach (string part in text.Split(','))
					list.Add(Parse(part, type.GetGenericArguments()[0]));
			field.SetValue(null, list);
		} else {
			field.SetValue(null, Parse(text, type));
		}
	}

	static object Parse(string text, Type type) {
		if (type == typeof(bool))
			return text == "1";
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}
}
