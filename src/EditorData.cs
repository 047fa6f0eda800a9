using UnityEngine;

// Prefabs of the level editor: its tools, menus and dialogs ([21] the save dialog holding
// FileManagerSave, [22] the load dialog holding FileManagerLoad), the item info panels ([24] the
// sign text editor) and a mob preview per zone.
public class EditorData {

	public static GameObject[] editorPrefabs, ShowItemPrefabs, mobRef;

	public static void LoadResources() {
		editorPrefabs = LevelData.LoadPrefabs(42, i => "Prefabs/Editor/" + (i == 21 ? "SaveMenu" : i == 22 ? "LoadMenu" : "Editor" + i));
		ShowItemPrefabs = LevelData.LoadPrefabs(25, i => "Prefabs/Editor/" + (i == 24 ? "BigPanel" : "ShowItem" + i));
		mobRef = LevelData.LoadPrefabs(5, i => "Prefabs/Editor/MobZone" + (i + 1));
	}
}
