using UnityEngine;
using System.Collections;

// The online map browser, on the prefab "Prefabs/Online/SearchOnlineManager" that IntroManager.StartOnline
// puts up as "HoldGUI". Its Specific Search dialog (SearchSpecific, on the same prefab) hands it the map id,
// name and creator to look for; the maps found go into the first of the GlobalData.List* tables.
public class SearchOnline : MonoBehaviour {

	public string mapServerURL = "http://www.mapserver.example/paperdungeonsdatabase/"; // the folder UploadMap posts to
	public GameObject preview;	// shows the selected map's Thumbnail
	private string[] rows = new string[0];
	private int selected = -1;

	public static bool questionAsk;				// a dialog of the browser is up
	public static bool endOfLoading;			// no search is running
	public static bool SpecificSearchFilled;	// MapName, MapCode and MapCreator hold a search to run
	public static string MapName = string.Empty;
	public static string MapCode = string.Empty;
	public static string MapCreator = string.Empty;

	// Closes the Specific Search dialog and gives the screen back to the browser.
	public static void DestroyMenu() {
		GameObject holdGUI = GameObject.Find("HoldGUI");
		if (holdGUI != null)
			Destroy(holdGUI.GetComponent<SearchSpecific>());
		questionAsk = false;
		GlobalData.questionAsk = false;
	}

	void Update() {
		if (SpecificSearchFilled) {
			SpecificSearchFilled = false;
			StartCoroutine(Search());
		}
	}

	// One line a map: id, name, creator, type, size, tier (tab-separated); an empty reply when none matches.
	IEnumerator Search() {
		endOfLoading = false;
		WWW hs_get = new WWW(mapServerURL + "searchmap.php?Code=" + WWW.EscapeURL(MapCode) + "&Name=" + WWW.EscapeURL(MapName) + "&Creator=" + WWW.EscapeURL(MapCreator));
		yield return hs_get;
		string[] lines = hs_get.text.Split(new[]{'\n'}, System.StringSplitOptions.RemoveEmptyEntries);
		GlobalData.ListCode[0].Clear(); GlobalData.ListName[0].Clear(); GlobalData.ListSize[0].Clear(); GlobalData.ListTier[0].Clear(); GlobalData.ListDungeonTXT[0].Clear(); GlobalData.ListTexture[0].Clear();
		rows = new string[lines.Length];
		selected = -1;
		for (int i = 0; i < lines.Length; i++) {
			string[] values = lines[i].Split('\t');
			GlobalData.ListCode[0].Add(values[0]);
			GlobalData.ListName[0].Add(values[1]);
			GlobalData.ListSize[0].Add(int.Parse(values[4]));
			GlobalData.ListTier[0].Add(int.Parse(values[5]));
			GlobalData.ListDungeonTXT[0].Add(null);
			GlobalData.ListTexture[0].Add(null);
			rows[i] = values[1] + " by " + values[2];
		}
		endOfLoading = true;
	}

	void OnGUI() {
		GUILayout.BeginArea(new Rect(Screen.width / 2 - 300, 100, 600, 500), "Online Maps", GUI.skin.window);
		if (GlobalData.SearchSpecific && endOfLoading && rows.Length == 0)
			GUI.Label(new Rect(22, 56, 400, 28), "No map matches this search.");
		int pressed = GUILayoutx.SelectionList(selected, rows, Play);
		if (pressed != selected)
			StartCoroutine(Preview(selected = pressed));
		GUILayout.EndArea();
	}

	// A press: the map's text (the reverse of EditorManager.UploadMap) and its thumbnail, drawn from its layers.
	IEnumerator Preview(int i) {
		ES2Web web = new ES2Web(mapServerURL + "ES2.php?webfilename=map_" + GlobalData.ListCode[0][i] + ".txt&tag=map");
		yield return StartCoroutine(web.Download());
		GlobalData.ListDungeonTXT[0][i] = web.Load<string>("map");
		LevelData.ConvertStringToLevelArrays(GlobalData.ListDungeonTXT[0][i], LevelData.dataTilesLayer, LevelData.dataSpecialTilesLayer, LevelData.dataRandomLayer, LevelData.dataObjectsLayer);
		Destroy(preview.GetComponent<Thumbnail>());
		preview.AddComponent<Thumbnail>();
		yield return null;	// the Thumbnail draws in its Start
		GlobalData.ListTexture[0][i] = preview.renderer.material.mainTexture as Texture2D;
	}

	// A double press: the map becomes the level of the board of its type.
	void Play(int i) {
		LoadLevelo.UseLevel(GlobalData.ListDungeonTXT[0][i]);
		GlobalData.GameMode = "ONLINELEVELS";
		GlobalData.levelToLoad = "NextRandom";
		Application.LoadLevel(GlobalData.MAP_TYPE == 0 ? "DungeonBoard" : "DungeonBoardRPG");
	}

	// The browser's close button: the intro brings its buttons back and removes the browser (IntroManager.ResetLogMenu).
	void ToCancel() {
		AudioController.Play("SubClick");
		GlobalData.ResetSearchOnline = true;
	}
}
