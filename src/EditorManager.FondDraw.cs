using UnityEngine;

public partial class EditorManager : MonoBehaviour {

	/// <summary>
	/// Redraws the panel ("fond") of the tool in use from the current settings. The pencils show
	/// the four kinds of wall (rock, force wall, fire wall, water) in the level's style, so the
	/// previews follow a change of type, floor, zone or mode. The mob tool shows the selected mob
	/// at its level with its stats and the count left to place; the item tool the selected items.
	/// </summary>
	void InitFondDraw() {
		if (activeButton == 1 || activeButton == 5) {
			// The full 2x2 piece of each kind: plain walls from 0, force walls from 15, fire
			// walls from 30 and water from 45 (see DrawWalls).
			hardwall = FondPreview(hardwall, 14, tile1);
			forcewall = FondPreview(forcewall, 29, tile2);
			firewall = FondPreview(firewall, 44, tile3);
			watertile = FondPreview(watertile, 59, tile4);
			bighardwall = FondPreview(bighardwall, 14, bigtile1);
			bigforcewall = FondPreview(bigforcewall, 29, bigtile2);
			bigfirewall = FondPreview(bigfirewall, 44, bigtile3);
			bigwatertile = FondPreview(bigwatertile, 59, bigtile4);
		} else if (activeButton == 3) {
			RestoreSubButtonMobs();
			UpdateMobStats();
		} else if (activeButton == 4) {
			RestoreSubButtonObjs();
		}
	}

	GameObject FondPreview(GameObject old, int prefab, GameObject frame) {
		if (old != null) {
			Destroy(old);
		}
		GameObject preview = Instantiate(LevelData.levelPrefabs[prefab], frame.transform.position, frame.transform.rotation) as GameObject;
		preview.transform.parent = frame.transform;
		return preview;
	}
}
