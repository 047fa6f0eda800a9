using UnityEngine;

// Prefabs the boards place while playing: effects, floating numbers and the path preview.
// Loaded by LevelData.LoadResources (every board loads it at start) and by the rogue board
// for each new floor.
public class GameData {

	// [0] wall break, [1] mana/shop, [2] ice hit, [3] fog shatter, [6] mob poof, [10..13] player effects
	public static GameObject[] effectsPrefabs;
	// floating numbers: [4] damage, [5] heal, [15] life bonus, [20] special player number
	public static GameObject[] inBoardPrefabs;
	// path preview: [0..5] segments, [6..9] and [12..15] arrows, [16] and [17] end markers
	public static GameObject[] inPathPrefabs;

	public static void LoadResources() {
		effectsPrefabs = LevelData.LoadPrefabs(14, i => "Prefabs/Effects/Effect" + i);
		inBoardPrefabs = LevelData.LoadPrefabs(21, i => "Prefabs/Numbers/Number" + i);
		inPathPrefabs = LevelData.LoadPrefabs(18, i => "Prefabs/Path/Path" + i);
	}
}
