/*
 * Rebuilds the editor from a stored level, saves the current level under "TEST" to launch a test
 * play or an editor reload, and handles several toolbar toggles, help pages, camera centering and
 * tile brush selection. ReInit (from file) and ReInitTry (from prefs) split the level's
 * '$'-separated header into GlobalData settings and turn each setting into a 1-based menu index.
 * They then replay the menu selections, destroy and rebuild tiles and objects from the layer
 * arrays, and clear their own flag. TryLevel and GoReload serialize the layer arrays, save them as
 * "TEST", set GlobalData.ReloadTested (which ReInitTry clears) and load another scene.
 */
using UnityEngine;

public partial class EditorManager : MonoBehaviour{

	//Reinit
	private void ReInit() {
		// Loads the level once here only to read its header from dungeonLayersTXT; it is loaded
		// again further down before the layers are parsed.
		LoadLevelo.LoadGameLevelToFile (GlobalData.levelToLoad);

		// Header fields used by index: 1 map type, 2 size, 3 type, 8 zone, optional 10 alternate
		// floor; fewer than 9 fields or non-numeric values make int.Parse or the index throw.
		// Example: map type 0 gives DUNGEON_MODE 1.
		string[] values = GlobalData.dungeonLayersTXT.Split('$');
		GlobalData.DUNGEON_SIZE = int.Parse (values [2]);
		GlobalData.DUNGEON_TYPE = int.Parse (values [3]);
		GlobalData.DUNGEON_ZONE = int.Parse (values [8]);
		GlobalData.MAP_TYPE = int.Parse (values [1]);
		GlobalData.DUNGEON_MODE = GlobalData.MAP_TYPE + 1;
		// A header with 10 or fewer fields falls back to floor "a".
		if (values.Length > 10){
			GlobalData.DUNGEON_ALTFLOOR = values [10];
		}
		else{
			GlobalData.DUNGEON_ALTFLOOR = "a";
		}
		
		Sizetodo = GlobalData.DUNGEON_SIZE;
		Typetodo = GlobalData.DUNGEON_TYPE;
		Modetodo = GlobalData.DUNGEON_MODE;
		
		// "a" maps to floor 1; any other string maps to floor 2.
		switch (GlobalData.DUNGEON_ALTFLOOR){
			case "a": Floortodo = 1; break;
			default: Floortodo = 2; break;
		}
		
		Zonetodo = GlobalData.DUNGEON_ZONE;

		// Each loop stores the 1-based position of the matching menu entry, e.g. Zonetodo equal to
		// menuZone[3] gives zoneto 4; with no match the previous value is kept, and with
		// duplicates the last match wins.
		for (int a=0; a<=1; a++) {
			if (Modetodo == menuMode[a]) {
				modeto = a+1;
			}
		}
		
		for (int a=0; a<=4; a++) {
			if (Zonetodo == menuZone[a]) {
				zoneto = a+1;
			}
		}
		
		for (int a=0; a<=1; a++) {
			if (Floortodo == menuFloor[a]) {
				floorto = a+1;
			}
		}
		
		for (int a=0; a<=5; a++) {
			if (Typetodo == menuType[a]) {
				styleto = a+1;
			}
		}
		
		for (int a=0; a<=2; a++) {
			if (Sizetodo == menuSize[a]) {
				sizeto = a+1;
			}
		}
		
		// Each menu is opened and then given its index, in the order type, size, mode, floor,
		// zone.
		SelectDungeonType ();
		TypeSelected (styleto);
		SelectDungeonSize ();
		SizeSelected (sizeto);
		SelectDungeonMode ();
		ModeSelected (modeto);
		SelectDungeonFloor ();
		FloorSelected (floorto);
		SelectDungeonZone ();
		ZoneSelected (zoneto);
		
		// Existing mobs, items and tiles are destroyed before the arrays are refilled and
		// InitTiles/InitObjects rebuild them.
		InitDestroyMobItems ();
		InitDestroyTiles ();
		
		// Reloads so the arrays are parsed from the level's text after the menu calls above have
		// run.
		LoadLevelo.LoadGameLevelToFile (GlobalData.levelToLoad);
		LevelData.ConvertStringToLevelArrays (GlobalData.dungeonLayersTXT, LevelData.dataTilesLayer, LevelData.dataSpecialTilesLayer, LevelData.dataRandomLayer, LevelData.dataObjectsLayer);

		InitTiles ();
		InitObjects ();
		
		// Selects toolbar button 1 before tiles are drawn.
		activeButton = 1;
		DrawTiles ();
		
		GlobalData.reInitEditor = false;
		redrawIcon = true;
		
		ResetTraceTool ();
				
		// Both placement flags are reset to on, whatever they were before.
		limitedItems = true;
		randomItems = true;
		
		testObjsColor ();
		testMobsColor ();		
	}

	//ReInit Try
	private void ReInitTry(){
		// Same steps as ReInit but reads the level from prefs, where TryLevel and GoReload save
		// "TEST". Unlike ReInit it reads values[10] with no fallback, so a header with 10 or fewer
		// fields throws IndexOutOfRangeException. It ends by clearing ReloadTested rather than
		// reInitEditor.
		LoadLevelo.LoadGameLevelToPrefs (GlobalData.levelToLoad);

		string[] values = GlobalData.dungeonLayersTXT.Split('$');
		GlobalData.DUNGEON_SIZE = int.Parse (values [2]);
		GlobalData.DUNGEON_TYPE = int.Parse (values [3]);
		GlobalData.DUNGEON_ZONE = int.Parse (values [8]);
		GlobalData.MAP_TYPE = int.Parse (values [1]);
		GlobalData.DUNGEON_MODE = GlobalData.MAP_TYPE + 1;
		GlobalData.DUNGEON_ALTFLOOR = values [10];
		
		Sizetodo = GlobalData.DUNGEON_SIZE;
		Typetodo = GlobalData.DUNGEON_TYPE;
		Modetodo = GlobalData.DUNGEON_MODE;
		
		switch (GlobalData.DUNGEON_ALTFLOOR){
		case "a": Floortodo = 1; break;
		default: Floortodo = 2; break;
		}
		
		Zonetodo = GlobalData.DUNGEON_ZONE;
		
		for (int a=0; a<=1; a++) {
			if (Modetodo == menuMode[a]) {
				modeto = a+1;
			}
		}
		
		for (int a=0; a<=4; a++) {
			if (Zonetodo == menuZone[a]) {
				zoneto = a+1;
			}
		}
		
		for (int a=0; a<=1; a++) {
			if (Floortodo == menuFloor[a]) {
				floorto = a+1;
			}
		}
		
		for (int a=0; a<=5; a++) {
			if (Typetodo == menuType[a]) {
				styleto = a+1;
			}
		}
		
		for (int a=0; a<=2; a++) {
			if (Sizetodo == menuSize[a]) {
				sizeto = a+1;
			}
		}
		
		SelectDungeonType ();
		TypeSelected (styleto);
		SelectDungeonSize ();
		SizeSelected (sizeto);
		SelectDungeonMode ();
		ModeSelected (modeto);
		
		SelectDungeonFloor ();
		FloorSelected (floorto);
		
		SelectDungeonZone ();
		ZoneSelected (zoneto);	

		InitDestroyMobItems ();
		InitDestroyTiles ();
		
		LoadLevelo.LoadGameLevelToPrefs (GlobalData.levelToLoad);
		LevelData.ConvertStringToLevelArrays (GlobalData.dungeonLayersTXT, LevelData.dataTilesLayer, LevelData.dataSpecialTilesLayer, LevelData.dataRandomLayer, LevelData.dataObjectsLayer);
		
		InitTiles ();
		InitObjects ();
		
		activeButton = 1;
		DrawTiles ();
		
		GlobalData.ReloadTested = false;
		redrawIcon = true;
		
		ResetTraceTool ();
		
		limitedItems = true;
		randomItems = true;
		
		testObjsColor ();
		testMobsColor ();
	}

	//Boton TEST
	private void TryLevel() {

		// A -1 in playerDiceSet[0,0] is replaced by the pair 0 and 1 in column 0.
		if (GlobalData.playerDiceSet[0,0] == -1){
			GlobalData.playerDiceSet[0,0] = 0;
			GlobalData.playerDiceSet[1,0] = 1;
		}
		
		// Does nothing while a help dialog is open, since Help sets questionAsk.
		if (!GlobalData.questionAsk) {
			myLoading.SetActive(true);
			GlobalData.GameMode = "EDITOR";
			// Compared against string.Empty, so a null name or comment is not replaced.
			if (GlobalData.DUNGEON_NAME == string.Empty) {
				GlobalData.DUNGEON_NAME = "TEST";
			}
			if (GlobalData.DUNGEON_COMMENT == string.Empty) {
				GlobalData.DUNGEON_COMMENT = "TEST LEVEL";
			}
			
			LevelData.CalcMaxLevel ();

			// The layers are written to text, saved under "TEST", then parsed back into the same
			// arrays.
			GlobalData.dungeonLayersTXT = LevelData.ConvertLevelToText (LevelData.dataTilesLayer, LevelData.dataSpecialTilesLayer, LevelData.dataRandomLayer, LevelData.dataObjectsLayer);		
			
			SaveLevel.SaveLevelToPrefs ("TEST");
			
			GlobalData.levelToLoad = "TEST";
			GlobalData.ReloadTested = true;
			LevelData.ConvertStringToLevelArrays (GlobalData.dungeonLayersTXT, LevelData.dataTilesLayer, LevelData.dataSpecialTilesLayer, LevelData.dataRandomLayer, LevelData.dataObjectsLayer);
			
			// DUNGEON_MODE 1 opens DungeonBoard; any other value opens DungeonBoardRPG.
			switch(GlobalData.DUNGEON_MODE){
				case 1:		Application.LoadLevel("DungeonBoard");		break;
				default:	Application.LoadLevel("DungeonBoardRPG");	break;
			}
		}
	}
	
	//MOBS
	private void LimitedOff(){
		// Flips limitedItems (sprite 28 for off, 47 for on). LimitedOffItem flips the same flag
		// but updates only its own button, so the two buttons' sprites can disagree.
		if (limitedItems) {
			limitedItems = false;
			limitedOff.GetComponent<tk2dSprite> ().spriteId = 28;
		} else {
			limitedItems = true;
			limitedOff.GetComponent<tk2dSprite> ().spriteId = 47;
		}

		RestoreSubButtonMobs ();
		refreshMobsColor ();
	}

	//ITEMS
	private void LimitedOffItem(){
		if (limitedItems) {
			limitedItems = false;
			limitedOffItem.GetComponent<tk2dSprite> ().spriteId = 28;
		} else {
			limitedItems = true;
			limitedOffItem.GetComponent<tk2dSprite> ().spriteId = 47;
		}
		
		RestoreSubButtonObjs ();
		refreshObjsColor ();
	}

	//MOBS
	private void RandomOff(){
		// Ignored when DUNGEON_MODE is 1. randomPlace and randomItems flip together (sprites
		// 105/54 when off, 106/66 when on); RandomOffItem shares randomPlace.
		if (GlobalData.DUNGEON_MODE != 1) {
			if (randomPlace == 1) {
				randomItems = false;
				randomPlace = 0;
				NoRandomShow.GetComponent<tk2dSprite> ().spriteId = 105;
				randomOff.GetComponent<tk2dSprite> ().spriteId = 54;
			} else {
				randomItems = true;
				randomPlace = 1;
				NoRandomShow.GetComponent<tk2dSprite> ().spriteId = 106;
				randomOff.GetComponent<tk2dSprite> ().spriteId = 66;
			}		

			RestoreSubButtonMobs ();
			refreshMobsColor ();
		}
	}

	//ITEMS
	private void RandomOffItem(){
		if (GlobalData.DUNGEON_MODE != 1) {
			if (randomPlace == 1 ) {
				randomItems = false;
				randomPlace = 0;
				NoRandomShowItem.GetComponent<tk2dSprite> ().spriteId = 105;
				randomOffItem.GetComponent<tk2dSprite> ().spriteId = 54;
			} else {
				randomItems = true;
				randomPlace = 1;
				NoRandomShowItem.GetComponent<tk2dSprite> ().spriteId = 106;
				randomOffItem.GetComponent<tk2dSprite> ().spriteId = 66;
			}		

			RestoreSubButtonObjs ();
			refreshObjsColor ();
		}
	}

	//Fuction SET ON/OFF
	private void OnClickToggle(){
		// Sprite 108 shows the mode on, 109 off.
		deplaceMode = !deplaceMode;
		
		if (deplaceMode) {
			onClick.GetComponent<tk2dSprite> ().spriteId = 108;
		} else {
			onClick.GetComponent<tk2dSprite> ().spriteId = 109;
		}
	}

	//Boton Help
	private void Help(){
		// Opens only when no dialog is open and nothing is being moved; the cursor is hidden by
		// setting its alpha to 0.
		if (!GlobalData.questionAsk && !GlobalData.moveState) {
			AudioController.Play("SubClick");
			GlobalData.questionAsk = true;
			cursor.GetComponent<tk2dSprite>().color = new Color(1,1,1,0);
			myQuestion = Instantiate (EditorData.editorPrefabs[23], emptyQuestion.transform.position, transform.rotation) as GameObject;
			myQuestion.transform.parent = emptyQuestion.transform;
			myQuestion.transform.localPosition =  new Vector3(-400, 0.0f, -8);
			myQuestion.transform.name = "INFO1";
			// The page's cancel and more buttons are found by name after instantiation and pointed
			// at editorM; if either name is absent, Find returns null and the next line throws.
			GameObject aux = GameObject.Find("ToCancel1");
			aux.GetComponent<tk2dButtonOriginal>().targetObject = editorM;
			GameObject aux2 = GameObject.Find("More1");
			aux2.GetComponent<tk2dButtonOriginal>().targetObject = editorM;
		}
	}

	//Boton More
	private void ClickMore(int helpnum){
		// Destroys the current page INFO{helpnum} and shows the next one. Example: helpnum 1
		// creates prefab 24 named INFO2; helpnum 2 wraps to 0, creating prefab 23 named INFO1.
		GameObject act = GameObject.Find ("INFO" + helpnum);
		Destroy (act);

		if (helpnum == 2){
			helpnum = 0;
		}

		GameObject myQuestion = Instantiate (EditorData.editorPrefabs[23 + helpnum], emptyQuestion.transform.position, transform.rotation) as GameObject;
		myQuestion.transform.parent = emptyQuestion.transform;
		myQuestion.transform.localPosition = new Vector3(-400, 0.0f, -8);

		int num = helpnum + 1;
		myQuestion.transform.name = "INFO" + num;
		GameObject aux = GameObject.Find("ToCancel" + num);
		GameObject aux2 = GameObject.Find("More" + num);
		aux.GetComponent<tk2dButtonOriginal>().targetObject = editorM;
		aux2.GetComponent<tk2dButtonOriginal>().targetObject = editorM;
	}

	//Paper Style
	private void ToVisualize() {
		// Switches VISUALIZATION_MODE between 0 and 1, labels the button with the other style,
		// saves player prefs and reloads the editor scene through GoReload.
		if (GlobalData.VISUALIZATION_MODE == 0) {
			txtStyle.text = "BOARD STYLE";
			txtStyle.Commit ();
			icoStyle.spriteId = 8;
			GlobalData.VISUALIZATION_MODE = 1;
		} else {
			txtStyle.text = "PAPER STYLE";
			txtStyle.Commit ();
			icoStyle.spriteId = 9;
			GlobalData.VISUALIZATION_MODE = 0;
		}						

		SaveLevel.SavePlayerPrefs();
		GoReload();
	}
	
	// Back to Main
	private void ToMain() {
		// Clears the dialog and move flags before leaving for the Intro scene.
		GlobalData.questionAsk = false;
		GlobalData.moveState = false;
		Application.LoadLevel("Intro");
	}
	
	//Center Camera
	private void CenterCamera(int X, int Y) {
		// Centers tile (X,Y) of 64-pixel tiles, leaving out a 200-pixel side panel, then rounds up
		// to a tile multiple. Example with a 1024x768 screen, X=10, Y=5: PosX = 640-412-32 = 196,
		// ceil(3.06)*64 = 256; PosY = 320-384-32 = -96, ceil(-1.5)*64 = -64.
		if (GlobalData.zoomState == 0) {
			float PosX = (X * 64f) - ((Screen.width - 200f) / 2f) - 32f;
			float PosY = (Y * 64f) - (Screen.height / 2f) - 32f;
			
			PosX = Mathf.CeilToInt (PosX / 64f) * 64f;
			PosY = Mathf.CeilToInt (PosY / 64f) * 64f;
			
			GlobalData.BasePosX = PosX;
			GlobalData.BasePosY = PosY;
			
			AlignedCamera aux = camSprite.GetComponentInChildren<AlignedCamera> ();
			
			// The camera keeps z at -10 and glides there through MoveToPosition using smoothMove.
			newCamPosition = new Vector3 (PosX, PosY, -10);
			StartCoroutine (MoveToPosition(newCamPosition, smoothMove));

			return;
		}
		
		if (GlobalData.zoomState == 1) {
			// Zoom 1 scales screen size and panel by 1.5 and the half-tile offset to 48; zoom 2
			// scales by 2 with offset 64. Any other zoomState leaves the camera unchanged.
			float PosX = (X * 64f) - ((Screen.width * 1.5f - 300f) / 2f) - 48f;
			float PosY = (Y * 64f) - (Screen.height * 1.5f / 2f) - 48f;
			
			PosX = Mathf.CeilToInt (PosX / 64f) * 64f;
			PosY = Mathf.CeilToInt (PosY / 64f) * 64f;
			
			GlobalData.BasePosX = PosX;
			GlobalData.BasePosY = PosY;
			
			AlignedCamera aux = camSprite.GetComponentInChildren<AlignedCamera> ();
			
			newCamPosition = new Vector3 (PosX, PosY, -10);
			StartCoroutine (MoveToPosition(newCamPosition, smoothMove));
			
			return;
		}
		
		if (GlobalData.zoomState == 2) {
			float PosX = (X * 64f) - ((Screen.width * 2f - 400f) / 2f) - 64f;
			float PosY = (Y * 64f) - (Screen.height * 2f / 2f) - 64f;
			
			PosX = Mathf.CeilToInt (PosX / 64f) * 64f;
			PosY = Mathf.CeilToInt (PosY / 64f) * 64f;
			
			GlobalData.BasePosX = PosX;
			GlobalData.BasePosY = PosY;
			
			AlignedCamera aux = camSprite.GetComponentInChildren<AlignedCamera> ();
			
			newCamPosition = new Vector3 (PosX, PosY, -10);
			StartCoroutine (MoveToPosition(newCamPosition, smoothMove));
			
			return;
		}
	}
	
	//Boton RELOAD
	private void GoReload () {
		// Unlike TryLevel, always overwrites the name and comment, then saves as "TEST" and
		// reopens the Editor scene with ReloadTested set.
		GlobalData.GameMode = "EDITOR";
		GlobalData.DUNGEON_NAME = "TEST";
		GlobalData.DUNGEON_COMMENT = "TEST LEVEL";
		
		LevelData.CalcMaxLevel ();
		GlobalData.dungeonLayersTXT = LevelData.ConvertLevelToText (LevelData.dataTilesLayer, LevelData.dataSpecialTilesLayer, LevelData.dataRandomLayer, LevelData.dataObjectsLayer);		

		SaveLevel.SaveLevelToPrefs ("TEST");
		
		GlobalData.levelToLoad = "TEST";
		GlobalData.ReloadTested = true;
		LevelData.ConvertStringToLevelArrays (GlobalData.dungeonLayersTXT, LevelData.dataTilesLayer, LevelData.dataSpecialTilesLayer, LevelData.dataRandomLayer, LevelData.dataObjectsLayer);
		
		Application.LoadLevel("Editor");
	}
	
	//Tiles
	void DrawTile1(int answer) {
		// Resets all four small brush buttons to sprite 97, then highlights the chosen one with
		// 72; an answer outside 1 to 4 highlights none but is still stored in tileToDraw.
		tile1.GetComponent<tk2dSprite>().spriteId = 97;
		tile2.GetComponent<tk2dSprite>().spriteId = 97;
		tile3.GetComponent<tk2dSprite>().spriteId = 97;
		tile4.GetComponent<tk2dSprite>().spriteId = 97;
		tileToDraw = answer;
		switch (tileToDraw) {
			case 1: tile1.GetComponent<tk2dSprite>().spriteId = 72; break;
			case 2: tile2.GetComponent<tk2dSprite>().spriteId = 72; break;
			case 3: tile3.GetComponent<tk2dSprite>().spriteId = 72; break;
			case 4: tile4.GetComponent<tk2dSprite>().spriteId = 72; break;
		}
		InitFondDraw();
	}
	
	void DrawTile4(int answer) {
		// Same as DrawTile1 for the large brush buttons; both write the same tileToDraw.
		bigtile1.GetComponent<tk2dSprite>().spriteId = 97;
		bigtile2.GetComponent<tk2dSprite>().spriteId = 97;
		bigtile3.GetComponent<tk2dSprite>().spriteId = 97;
		bigtile4.GetComponent<tk2dSprite>().spriteId = 97;
		tileToDraw = answer;
		switch (tileToDraw) {
			case 1: bigtile1.GetComponent<tk2dSprite>().spriteId = 72; break;
			case 2: bigtile2.GetComponent<tk2dSprite>().spriteId = 72; break;
			case 3: bigtile3.GetComponent<tk2dSprite>().spriteId = 72; break;
			case 4: bigtile4.GetComponent<tk2dSprite>().spriteId = 72; break;
		}
		InitFondDraw();
	}

}
