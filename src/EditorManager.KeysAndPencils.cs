/*
 * Loads a level's object grid into scene objects and runs the editor's per-frame input. Update
 * calls KeysTest for zoom, panning, shortcuts and tool selection, then runs the routine for the
 * tool held in activeButton, then handles pending reload requests and icon refreshes. Cells in
 * LevelData.dataObjectsLayer are dash-separated strings whose first part is a category, with
 * "0-0-0-1" marking a free cell; dataTilesLayer holds a flag per cell and dataSpecialTilesLayer
 * holds codes 1, 2 (walls) and 3. The drawing routines write these layers first and then call the
 * EraseQuad and DrawQuad helpers for the cell. They share boardX, boardY, tileToDraw and
 * activeButton with the flags GlobalData.moveState, GlobalData.questionAsk and cantHitKey.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public partial class EditorManager : MonoBehaviour {

	/// <summary>
	/// Rebuilds the scene objects and the XP and budget counters from LevelData.dataObjectsLayer.
	/// The mobLevels and objNumToPlace budgets are reset, then decremented for each object found.
	/// </summary>
	public void InitObjects(){
		// Counters are reset before the scan. lvlofBoss starts at 1, so the XP threshold below
		// always subtracts at least 10.
		InitNumbers();
		limitedItems = true;
		randomItems = true;
		lvlXpReached = 1;
		xpReached = 0;
		lvlofBoss = 1;
		char[] delimitersChars = { '-' };
		// The scan stops one short of the last column and the last row, so cells at index
		// COLUMNS-1 or ROWS-1 are never read; DrawTiles4 also keeps its neighbours out of that
		// column and row.
		for (int i = 0; i < GlobalData.COLUMNS - 1; i++) {
			for (int j = 0; j < GlobalData.ROWS - 1; j++) {
				// A cell string splits into a category and three fields, e.g. "WALL-1-0-0" gives
				// {"WALL","1","0","0"}. All three fields are parsed before the category is tested,
				// so every cell, including the free "0-0-0-1", must have at least four parts with
				// integers in positions 1 to 3, or int.Parse throws.
				indexValues = LevelData.dataObjectsLayer[i, j].Split (delimitersChars);
				values [1] = int.Parse (indexValues [1]);
				values [2] = int.Parse (indexValues [2]);
				values [3] = int.Parse (indexValues [3]);
				// Only PLAYER, MOB and ITEM cells create objects; WALL cells and free cells pass
				// through with nothing instantiated.
				if (indexValues [0] == "PLAYER") {
					objectsLayer [i, j] = Instantiate (LevelData.playerPrefabs [0], transform.position, transform.rotation) as GameObject;
					objectsLayer [i, j].name = "PLAYER_" + i + "_" + j;
					// Cells are 64 units apart and calcZ gives the depth for the cell; mobs and
					// items are placed the same way and named CATEGORY_i_j.
					objectsLayer [i, j].transform.position = new Vector3 (i * 64, j * 64, GlobalData.calcZ (i, j));
					objectsLayer [i, j].tag = "object";
					// The player's cell is stored in GlobalData; if several PLAYER cells exist,
					// the last one scanned wins.
					GlobalData.PlayerPosX = i;
					GlobalData.PlayerPosY = j;
					// The player is tagged with a fixed 0 rather than its fourth field.
					PlaceRandomTag (objectsLayer [i, j], 0, i, j);
					GameObject flame = GameObject.Find ("AnimatedFlame");
					flame.SetActive (false);
					InitLevelPlayer ();
				} else if (indexValues [0] == "MOB") {
					// Mob types up to 5 each own three consecutive prefabs starting at type*3+1,
					// and rapportLevel for the mob's level picks one of them. For example, type 2
					// with rapportLevel[level]=3 gives 2*3+1+2 = 9. Types above 5 map straight to
					// type+13, so type 6 uses prefab 19.
					int indexTypePrefabs = 0;
					if (values [1] <= 5) {
						indexTypePrefabs = (values [1] * 3 + 1) + (LevelData.rapportLevel [values [2]] - 1);
					} else {
						indexTypePrefabs = values [1] + 13;
					}
					objectsLayer [i, j] = Instantiate (LevelData.mobsPrefabs [indexTypePrefabs], transform.position, transform.rotation) as GameObject;
					objectsLayer [i, j].name = "MOB_" + i + "_" + j;
					objectsLayer [i, j].transform.position = new Vector3 (i * 64, j * 64, GlobalData.calcZ (i, j));
					objectsLayer [i, j].tag = "object";
					// The zone is folded into the floor index at 20 levels per zone: level 3 in
					// zone 2 gives 3 + 20 = 23.
					int indexForFloor = values [2] + ((GlobalData.DUNGEON_ZONE - 1) * 20);
					UpdateRedNumbers (objectsLayer [i, j], indexForFloor, values [1]);
					PlaceRandomTag (objectsLayer [i, j], values [3], i, j);

					// lvlofBoss ends as the highest mob level on the map.
					if (values [2] > lvlofBoss) {
						lvlofBoss = values [2];
					}
					// Each mob adds ten XP per level. The loop finds the first z whose threshold
					// (z/2)*(60+(z-1)*30), which is 30, 90, 180 and 300 for z = 1 to 4, exceeds
					// the total minus lvlofBoss*10. Example: mobs of level 3 and 5 give xpReached
					// 80 and a limit of 80-50 = 30. z=1 yields 30, which is not above 30, so the
					// loop continues; z=2 yields 90 and it stops, making lvlXpReached 2. The
					// do-while runs at least once, so the result is never below 1. It is
					// recomputed after each mob.
					xpReached = xpReached + values [2] * 10;
					int z = 1;
					float calc = 1;
					do {
						calc = ((z / 2.0f) * (60 + (z - 1) * 30));
						z++;
					} while(calc <= xpReached - (lvlofBoss * 10));
					lvlXpReached = (z - 1);
					// Mob levels are 1-based, so a mob of level L takes one from slot L-1 of
					// mobLevels.
					mobLevels [values [2] - 1]--;
					// Adds 20 levels for each zone beyond the first, the same offset used for
					// indexForFloor.
					lvlXpReached = lvlXpReached + 20 * (GlobalData.DUNGEON_ZONE - 1);
				} else if (indexValues [0] == "ITEM") {
					// The item type is both the prefab index and the slot in objNumToPlace, so
					// each placed item uses one unit of that type's budget.
					objectsLayer [i, j] = Instantiate (LevelData.itemsPrefabs [values [1]], transform.position, transform.rotation) as GameObject;
					objectsLayer [i, j].name = "ITEM_" + i + "_" + j;
					objectsLayer [i, j].transform.position = new Vector3 (i * 64, j * 64, GlobalData.calcZ (i, j));
					objectsLayer [i, j].tag = "object";
					objNumToPlace [values [1]]--;
					PlaceRandomTag (objectsLayer [i, j], values [3], i, j);
				}
			}
		}
	}

	
	/// <summary>
	/// Runs every frame. Input is read first, then at most one tool action chosen by activeButton
	/// runs, then one pending request is handled, and EraseTest comes last.
	/// </summary>
	public void Update(){
		KeysTest ();
		//draw tiles with left mouse
		if (activeButton == 1) {
			DrawTiles ();
		}
		//destroy tiles with left mouse
		else if (activeButton == 2) {
			DestroyTiles ();
		}
		//deploy mob with left mouse
		else if (activeButton == 3) {
			// typeToMove tells the shared DrawItems routine whether it places mobs (1) or items
			// (2).
			typeToMove = 1;
			DrawItems ();
		}
		//deploy items with left mouse
		else if (activeButton == 4) {
			typeToMove = 2;
			DrawItems ();
		} else if (activeButton == 5) {
			// Tools 5 and 6 are the 2x2 versions of drawing and erasing.
			DrawTiles4 ();
		} else if (activeButton == 6) {
			DestroyTiles4();
		}
		// A full editor reinit takes priority over reloading a tested level, which takes priority
		// over the icon refresh; only one of them runs per frame.
		if(GlobalData.reInitEditor){
			ReInit();
			fondNoir.SetActive(false);
		}
		else if(GlobalData.ReloadTested){
			ReInitTry();
			fondNoir.SetActive(false);
		}
		else if(redrawIcon){
			// The dungeon settings in GlobalData are 1-based, hence the -1 on each lookup. The
			// floor sprite table is indexed by both the selected floor and the zone. Clearing
			// redrawIcon afterwards makes these lookups run once per request.
			GameObject icon1 = GameObject.Find ("Type");
			icon1.GetComponent<tk2dSprite>().spriteId = numiType[GlobalData.DUNGEON_TYPE - 1];
			GameObject icon2 = GameObject.Find ("Size");
			icon2.GetComponent<tk2dSprite>().spriteId = numiSize[GlobalData.DUNGEON_SIZE - 1];
			GameObject icon3 = GameObject.Find ("Floor");
			icon3.GetComponent<tk2dSprite>().spriteId = numiFloor[menuFloor[0]-1,GlobalData.DUNGEON_ZONE - 1];
			GameObject icon4 = GameObject.Find ("Zone");
			icon4.GetComponent<tk2dSprite>().spriteId = numiZone[GlobalData.DUNGEON_ZONE - 1];
			GameObject icon5 = GameObject.Find ("Mode");
			icon5.GetComponent<tk2dSprite>().spriteId = numiMode[GlobalData.DUNGEON_MODE - 1];
			redrawIcon = false;
		}
		EraseTest ();
	}
	
	private void KeysTest(){
		// The camera base is captured before any branch changes it, so each pan step moves exactly
		// one 64-unit cell from this frame's position.
		AlignedCamera cam = camSprite.GetComponentInChildren<AlignedCamera> ();
		float initCamX = GlobalData.BasePosX;
		float initCamY = GlobalData.BasePosY;
		xFactor = 64;
		// xMod and yMod become 256 once the camera base is more than half a screen from the
		// origin, and 0 otherwise.
		xMod = -initCamX > Screen.width / 2 ? 256 : 0;
		yMod = -initCamY > Screen.height / 2 ? 256 : 0;
		// The board's size in world units, used as the far limit when dragging.
		float xToReach = GlobalData.COLUMNS * 64;
		float yToReach = GlobalData.ROWS * 64;
		// The wheel steps between three zoom states: 0 at scale 1, 1 at 0.75 and 2 at 0.5. The
		// ratio passed to ChangeRatio is 64 times the scale (64, 48, 32). Because this is an
		// else-if chain, one frame moves only one step, followed by CenterCamera on boardX,
		// boardY.
		if (Input.GetAxis ("Mouse ScrollWheel") < 0 && GlobalData.zoomState == 1) {
			cam.scale = 0.5f;
			GlobalData.zoomState = 2;
			CenterCamera(boardX, boardY);
			ChangeRatio (32.0f);
		} else if (Input.GetAxis ("Mouse ScrollWheel") < 0 && GlobalData.zoomState == 0) {
			cam.scale = 0.75f;
			GlobalData.zoomState = 1;
			CenterCamera(boardX, boardY);
			ChangeRatio (48.0f);
		} else if (Input.GetAxis ("Mouse ScrollWheel") > 0 && GlobalData.zoomState == 2) {
			cam.scale = 0.75f;
			GlobalData.zoomState = 1;
			CenterCamera(boardX, boardY);
			ChangeRatio (48.0f);
		} else if (Input.GetAxis ("Mouse ScrollWheel") > 0 && GlobalData.zoomState == 1) {
			cam.scale = 1.0f;
			GlobalData.zoomState = 0;
			CenterCamera(boardX, boardY);
			ChangeRatio (64.0f);
		} else if (Input.GetKey (KeyCode.Home)) {
			CenterCamera(GlobalData.COLUMNS / 2, GlobalData.ROWS / 2);
		}
		else if (Input.GetKey (KeyCode.F5)  && !cantHitKey) {
			SaveMenu(21);	
			StartCoroutine (WaitForKeyUp ("f5"));
		} 
		else if (Input.GetKey (KeyCode.F6)  && !cantHitKey) {
			SaveMenu(22);
			StartCoroutine (WaitForKeyUp ("f6"));
		} 
		else if (Input.GetKey (KeyCode.F1)  && !cantHitKey) {
			Help();
			StartCoroutine (WaitForKeyUp ("f1"));
		} 
		else if((Input.GetMouseButton (2) & !cantHitKey) || (Input.GetKey ("space") & !cantHitKey)){
			//in the screen
			if (Input.GetAxis ("Mouse X") > 0 && - initCamX < Screen.width * xscale - 128) {
				GlobalData.BasePosX = initCamX - xFactor;
				newCamPosition = new Vector3 (GlobalData.BasePosX, GlobalData.BasePosY, - 10);
				StartCoroutine (MoveToPosition (newCamPosition, smoothMove));
			}
			if (Input.GetAxis ("Mouse X") < 0 && initCamX < xToReach - 192) {
				GlobalData.BasePosX = initCamX + xFactor;
				newCamPosition = new Vector3 (GlobalData.BasePosX, GlobalData.BasePosY, - 10);
				StartCoroutine (MoveToPosition (newCamPosition, smoothMove));
			}
			if (Input.GetAxis ("Mouse Y") > 0 && - initCamY < Screen.height * xscale - 128) {
				GlobalData.BasePosY = initCamY - xFactor;
				newCamPosition = new Vector3 (GlobalData.BasePosX, GlobalData.BasePosY, - 10);
				StartCoroutine (MoveToPosition (newCamPosition, smoothMove));
			}
			if (Input.GetAxis ("Mouse Y") < 0 && initCamY < yToReach - 192) {
				GlobalData.BasePosY = initCamY + xFactor;
				newCamPosition = new Vector3 (GlobalData.BasePosX, GlobalData.BasePosY, - 10);
				StartCoroutine (MoveToPosition (newCamPosition, smoothMove));
			}
		}
		else if (Input.GetKey ("[6]") & !cantHitKey) {
			GlobalData.BasePosX = initCamX - xFactor;
			newCamPosition = new Vector3 (GlobalData.BasePosX, GlobalData.BasePosY, - 10);
			StartCoroutine (MoveToPosition (newCamPosition, smoothMove));
		}  
		else if (Input.GetKey ("[4]") & !cantHitKey) {
			GlobalData.BasePosX = initCamX + xFactor;
			newCamPosition = new Vector3 (GlobalData.BasePosX, GlobalData.BasePosY, - 10);
			StartCoroutine (MoveToPosition (newCamPosition, smoothMove));
		}  
		else if (Input.GetKey ("[8]") & !cantHitKey) {
			GlobalData.BasePosY = initCamY - xFactor;
			newCamPosition = new Vector3 (GlobalData.BasePosX, GlobalData.BasePosY, - 10);
			StartCoroutine (MoveToPosition (newCamPosition, smoothMove));
		}  
		else if (Input.GetKey ("[5]") & !cantHitKey) {
			GlobalData.BasePosY = initCamY + xFactor ;
			newCamPosition = new Vector3 (GlobalData.BasePosX, GlobalData.BasePosY, - 10);
			StartCoroutine (MoveToPosition (newCamPosition, smoothMove));
		} 
		else if (Input.GetKey (KeyCode.RightArrow) && activeButton == 3  && !cantHitKey) {
			MobUp ();
			StartCoroutine (WaitForKeyUp ("right"));
		}
		else if (Input.GetKey (KeyCode.LeftArrow) && activeButton == 3  && !cantHitKey) {
			MobDown ();
			StartCoroutine (WaitForKeyUp ("left"));
		}
		else if (Input.GetKey (KeyCode.UpArrow) && activeButton == 3  && !cantHitKey) {
			LevelUp ();
			StartCoroutine (WaitForKeyUp ("up"));
		}
		else if (Input.GetKey (KeyCode.DownArrow) && activeButton == 3  && !cantHitKey) {
			LevelDown ();
			StartCoroutine (WaitForKeyUp ("down"));
		}
		else if (Input.GetKey (KeyCode.RightArrow) && activeButton == 4  && !cantHitKey) {
			ObjUp ();
			StartCoroutine (WaitForKeyUp ("right"));
		}
		else if (Input.GetKey (KeyCode.LeftArrow) && activeButton == 4  && !cantHitKey) {
			ObjDown ();
			StartCoroutine (WaitForKeyUp ("left"));
		}
		else if (Input.GetKey ("1") && activeButton != 1  && !cantHitKey) {
			SelectPencil ();
			int indexPencil = 0;
			for(int i = 0; i < 4; i++){
				if(menuPencil[i] == 1){
					indexPencil = i + 1;
				}
			}
			InitSetPencil(indexPencil);
			activeButton = 1;
			cursor.GetComponent<tk2dSprite>().spriteId = numiLocator[0];
			FondPencil1.SetActive (true);
			DrawTile1 (1);
			tileToDraw = 1;
			InitFondDraw ();
			fondNoir.SetActive(false);
			StartCoroutine (WaitForKeyUp ("1"));
		} 
		else if (Input.GetKey ("2") && activeButton != 5  && !cantHitKey) {
			SelectPencil ();
			int indexPencil = 0;
			for(int i = 0; i < 4; i++){
				if(menuPencil[i] == 2){
					indexPencil = i + 1;
				}
			}
			InitSetPencil(indexPencil);
			activeButton = 5;
			cursor.GetComponent<tk2dSprite>().spriteId = numiLocator[1];
			FondPencil4.SetActive (true);
			DrawTile4 (1);
			tileToDraw = 1;
			InitFondDraw ();
			fondNoir.SetActive(false);
			StartCoroutine (WaitForKeyUp ("2"));
		} 
		else if (Input.GetKey ("5") && activeButton != 2  && !cantHitKey) {
			// Erasers use the two-slot menuEraser the same way: key 5 looks for id 1 and sets tool
			// 2, and key 6 looks for id 2 and sets tool 6.
			SelectEraser ();
			int indexEraser = 0;
			for(int i = 0; i < 2; i++){
				if(menuEraser[i] == 1){
					indexEraser = i + 1;
				}
			}
			InitSetEraser(indexEraser);
			activeButton = 2;
			cursor.GetComponent<tk2dSprite>().spriteId = numiLocator[0];
			FondEraser1.SetActive (true);
			fondNoir.SetActive(false);
			StartCoroutine (WaitForKeyUp ("5"));
		}
		else if (Input.GetKey ("6") && activeButton != 6  && !cantHitKey) {
			SelectEraser ();
			int indexEraser = 0;
			for(int i = 0; i < 2; i++){
				if(menuEraser[i] == 2){
					indexEraser = i + 1;
				}
			}
			InitSetEraser(indexEraser);
			activeButton = 6;
			cursor.GetComponent<tk2dSprite>().spriteId = numiLocator[1];
			FondEraser4.SetActive (true);
			fondNoir.SetActive(false);
			StartCoroutine (WaitForKeyUp ("6"));
		}
		else if (Input.GetKey ("3") && activeButton != 3  && !cantHitKey) {
			SelectPencil ();
			int indexPencil = 0;
			for(int i = 0; i < 4; i++){
				if(menuPencil[i] == 3){
					indexPencil = i + 1;
				}
			}
			InitSetPencil(indexPencil);
			activeButton = 3;
			cursor.GetComponent<tk2dSprite>().spriteId = numiLocator[0];
			FondMob.SetActive (true);
			InitFondDraw ();
			fondNoir.SetActive(false);
			StartCoroutine (WaitForKeyUp ("3"));
		} 
		else if (Input.GetKey ("4") && activeButton != 4  && !cantHitKey) {
			SelectPencil ();
			int indexPencil = 0;
			for(int i = 0; i < 4; i++){
				if(menuPencil[i] == 4){
					indexPencil = i + 1;
				}
			}
			InitSetPencil(indexPencil);
			activeButton = 4;
			cursor.GetComponent<tk2dSprite>().spriteId = numiLocator[0];
			FondItem.SetActive (true);
			InitFondDraw ();
			fondNoir.SetActive(false);
			StartCoroutine (WaitForKeyUp ("4"));
		}
		else if (Input.GetKey ("7") && activeButton != 5  && !cantHitKey) {
			Randomize();
			StartCoroutine (WaitForKeyUp ("7"));
		}
		//exit without saving
		if(Input.GetKey(KeyCode.Escape)){
			ChangeRatio (64.0f);
			Application.LoadLevel("Intro");
		}
	}
	
	/// <summary>
	/// Single-cell pencil and move handler. It acts only while the left button is held and the
	/// pointer is left of dontGoX and below dontGoY. A cell is free when its dataTilesLayer flag is
	/// false and its object string is "0-0-0-1". The branches below are tried in order and at most
	/// one runs per frame.
	/// </summary>
	private void DrawTiles(){
		detectLocation ();
		if (Input.GetMouseButton (0) & Input.mousePosition.x < dontGoX & Input.mousePosition.y < dontGoY) {
			//no walls or items
			if(!LevelData.dataTilesLayer[boardX, boardY] & LevelData.dataObjectsLayer[boardX, boardY] == "0-0-0-1" & !GlobalData.questionAsk & !GlobalData.moveState){
				if(tileToDraw == 1){
					LevelData.dataTilesLayer[boardX, boardY] = true;
					AudioController.Play ("Draw");
					EraseQuadTiles(boardX, boardY);
					DrawQuadTiles(boardX, boardY);
					StartCoroutine ("WaitForButtonUp");
				} else if(tileToDraw == 2 & LevelData.dataSpecialTilesLayer[boardX, boardY] != 3){
					LevelData.dataObjectsLayer[boardX, boardY] = "WALL-1-0-0";
					LevelData.dataSpecialTilesLayer[boardX, boardY] = 1;
					AudioController.Play ("Draw");
					EraseQuadWalls(boardX, boardY, 1);
					DrawQuadWalls(boardX, boardY, 1);
					StartCoroutine ("WaitForButtonUp");
				} else if(tileToDraw == 3 & LevelData.dataSpecialTilesLayer[boardX, boardY] != 3){
					LevelData.dataObjectsLayer[boardX, boardY] = "WALL-2-0-0";
					LevelData.dataSpecialTilesLayer[boardX, boardY] = 2;
					AudioController.Play ("Draw");
					EraseQuadWalls(boardX, boardY, 2);
					DrawQuadWalls(boardX, boardY, 2);
					StartCoroutine ("WaitForButtonUp");
				} else if(tileToDraw == 4){
					LevelData.dataSpecialTilesLayer[boardX, boardY] = 3;
					AudioController.Play ("Draw");
					EraseQuadWalls(boardX, boardY, 3);
					DrawQuadWalls(boardX, boardY, 3);
					StartCoroutine ("WaitForButtonUp");
				}
			}
			//no wall
			else if(LevelData.dataSpecialTilesLayer[boardX, boardY] == 0 & !GlobalData.questionAsk & !GlobalData.moveState & tileToDraw == 4){
				LevelData.dataSpecialTilesLayer[boardX, boardY] = 3;
				AudioController.Play ("Draw");
				EraseQuadWalls(boardX, boardY, 3);
				DrawQuadWalls(boardX, boardY, 3);
				StartCoroutine ("WaitForButtonUp");
			}
			//move mode : put away
			else if(!LevelData.dataTilesLayer[boardX, boardY] & (LevelData.dataSpecialTilesLayer[boardX, boardY] == 0 || LevelData.dataSpecialTilesLayer[boardX, boardY] == 3)  & LevelData.dataObjectsLayer[boardX, boardY] != "0-0-0-1" & !GlobalData.moveState & !cantClick & !GlobalData.questionAsk & deplaceMode){
				DetectItem(boardX, boardY);
				GlobalData.moveState = true;
				StartMoveItem();
				StartCoroutine ("WaitForButtonUp");
			} 
			else if(!LevelData.dataTilesLayer[boardX, boardY] & ( LevelData.dataSpecialTilesLayer[boardX, boardY] == 0 || LevelData.dataSpecialTilesLayer[boardX, boardY] == 3 ) & LevelData.dataObjectsLayer[boardX, boardY] != "0-0-0-1" & !GlobalData.moveState & !cantClick & !GlobalData.questionAsk & !deplaceMode){
				DetectItem(boardX, boardY);
				if(detectedCat == "ITEM" & detectedType > 10){
					AudioController.Play ("NotGood");
				} else {
					ToggleRandom();
				}
			}
			//move mode : put somewhere
			else if(!LevelData.dataTilesLayer[boardX, boardY] & ( LevelData.dataSpecialTilesLayer[boardX, boardY] == 0 || LevelData.dataSpecialTilesLayer[boardX, boardY] == 3 || LevelData.dataSpecialTilesLayer[boardX, boardY] == 3 ) & LevelData.dataObjectsLayer[boardX, boardY] == "0-0-0-1" & GlobalData.moveState & !cantClick & !GlobalData.questionAsk){
				DeplaceItem();
				GlobalData.moveState = false;
				cursor.GetComponent<tk2dSprite>().color = activeColor;
				StartCoroutine ("WaitForButtonUp");
			}
			//move mode : put back away
			else if(!LevelData.dataTilesLayer[boardX, boardY] & ( LevelData.dataSpecialTilesLayer[boardX, boardY] == 0 || LevelData.dataSpecialTilesLayer[boardX, boardY] == 3 ) & boardX == detectedBoardX & boardY == detectedBoardY & GlobalData.moveState & !cantClick & !GlobalData.questionAsk){
				RestoreIconState();
				Destroy(toMove);
				GlobalData.moveState = false;
				StartCoroutine ("WaitForButtonUp");
			}			
		}
	}


	/// <summary>
	/// 2x2 pencil: applies the single-cell drawing rules to the cell under the pointer and to its
	/// right, lower and diagonal neighbours. Each of the four cells is tested separately, so free
	/// cells in a partly blocked block are still drawn. Unlike DrawTiles, it has no move-mode
	/// handling.
	/// </summary>
	private void DrawTiles4(){
		detectLocation ();
		if (Input.GetMouseButton (0) & Input.mousePosition.x < dontGoX & Input.mousePosition.y < dontGoY) {
			//no walls or items
			if(!LevelData.dataTilesLayer[boardX, boardY] & LevelData.dataObjectsLayer[boardX, boardY] == "0-0-0-1" & !GlobalData.questionAsk & !GlobalData.moveState){
				if(tileToDraw == 1){
					LevelData.dataTilesLayer[boardX, boardY] = true;
					AudioController.Play ("Draw");
					EraseQuadTiles(boardX, boardY);
					DrawQuadTiles(boardX, boardY);
					StartCoroutine ("WaitForButtonUp");
				} else if(tileToDraw == 2 & LevelData.dataSpecialTilesLayer[boardX, boardY] != 3){
					LevelData.dataObjectsLayer[boardX, boardY] = "WALL-1-0-0";
					LevelData.dataSpecialTilesLayer[boardX, boardY] = 1;
					AudioController.Play ("Draw");
					EraseQuadWalls(boardX, boardY, 1);
					DrawQuadWalls(boardX, boardY, 1);
					StartCoroutine ("WaitForButtonUp");
				} else if(tileToDraw == 3 & LevelData.dataSpecialTilesLayer[boardX, boardY] != 3){
					LevelData.dataObjectsLayer[boardX, boardY] = "WALL-2-0-0";
					LevelData.dataSpecialTilesLayer[boardX, boardY] = 2;
					AudioController.Play ("Draw");
					EraseQuadWalls(boardX, boardY, 2);
					DrawQuadWalls(boardX, boardY, 2);
					StartCoroutine ("WaitForButtonUp");
				} else if(tileToDraw == 4){
					LevelData.dataSpecialTilesLayer[boardX, boardY] = 3;
					AudioController.Play ("Draw");
					EraseQuadWalls(boardX, boardY, 3);
					DrawQuadWalls(boardX, boardY, 3);
					StartCoroutine ("WaitForButtonUp");
				}
			}
			//no wall
			else if(LevelData.dataSpecialTilesLayer[boardX, boardY] == 0 & !GlobalData.questionAsk & !GlobalData.moveState & tileToDraw == 4){
				LevelData.dataSpecialTilesLayer[boardX, boardY] = 3;
				AudioController.Play ("Draw");
				EraseQuadWalls(boardX, boardY, 3);
				DrawQuadWalls(boardX, boardY, 3);
				StartCoroutine ("WaitForButtonUp");
			}
			
			// The right neighbour changes only when boardX + 2 < COLUMNS, so it never lands in the
			// last column. With 20 columns, boardX 17 draws at 18, while boardX 18 draws nothing
			// to the right. Drawing tile type 1 here starts no WaitForButtonUp; the call at the
			// end of the method covers it.
			if(!LevelData.dataTilesLayer[boardX + 1, boardY] & LevelData.dataObjectsLayer[boardX + 1, boardY] == "0-0-0-1" & !GlobalData.questionAsk & !GlobalData.moveState & boardX + 2 < GlobalData.COLUMNS){
				if(tileToDraw == 1){
					LevelData.dataTilesLayer[boardX + 1, boardY] = true;
					AudioController.Play ("Draw");
					EraseQuadTiles(boardX + 1, boardY);
					DrawQuadTiles(boardX + 1, boardY);
				} else if(tileToDraw == 2 & LevelData.dataSpecialTilesLayer[boardX + 1, boardY] != 3){
					LevelData.dataObjectsLayer[boardX + 1, boardY] = "WALL-1-0-0";
					LevelData.dataSpecialTilesLayer[boardX + 1, boardY] = 1;
					AudioController.Play ("Draw");
					EraseQuadWalls(boardX + 1, boardY, 1);
					DrawQuadWalls(boardX + 1, boardY, 1);
					StartCoroutine ("WaitForButtonUp");
				} else if(tileToDraw == 3 & LevelData.dataSpecialTilesLayer[boardX + 1, boardY] != 3){
					LevelData.dataObjectsLayer[boardX + 1, boardY] = "WALL-2-0-0";
					LevelData.dataSpecialTilesLayer[boardX + 1, boardY] = 2;
					AudioController.Play ("Draw");
					EraseQuadWalls(boardX + 1, boardY, 2);
					DrawQuadWalls(boardX + 1, boardY, 2);
					StartCoroutine ("WaitForButtonUp");
				} else if(tileToDraw == 4){
					LevelData.dataSpecialTilesLayer[boardX + 1, boardY] = 3;
					AudioController.Play ("Draw");
					EraseQuadWalls(boardX + 1, boardY, 3);
					DrawQuadWalls(boardX + 1, boardY, 3);
					StartCoroutine ("WaitForButtonUp");
				}
			}
			//no wall
			else if(LevelData.dataSpecialTilesLayer[boardX + 1, boardY] == 0 & !GlobalData.questionAsk & !GlobalData.moveState & tileToDraw == 4 & boardX + 2 < GlobalData.COLUMNS){
				LevelData.dataSpecialTilesLayer[boardX + 1, boardY] = 3;
				AudioController.Play ("Draw");
				EraseQuadWalls(boardX + 1, boardY, 3);
				DrawQuadWalls(boardX + 1, boardY, 3);
				StartCoroutine ("WaitForButtonUp");
			}
			
			// The lower neighbour follows the same rule with boardY + 2 < ROWS.
			if(!LevelData.dataTilesLayer[boardX, boardY + 1] & LevelData.dataObjectsLayer[boardX, boardY + 1] == "0-0-0-1" & !GlobalData.questionAsk & !GlobalData.moveState & boardY + 2 < GlobalData.ROWS){
				if(tileToDraw == 1){
					LevelData.dataTilesLayer[boardX, boardY + 1] = true;
					AudioController.Play ("Draw");
					EraseQuadTiles(boardX, boardY + 1);
					DrawQuadTiles(boardX, boardY + 1);
				} else if(tileToDraw == 2 & LevelData.dataSpecialTilesLayer[boardX, boardY + 1] != 3){
					LevelData.dataObjectsLayer[boardX, boardY + 1] = "WALL-1-0-0";
					LevelData.dataSpecialTilesLayer[boardX,  boardY + 1] = 1;
					AudioController.Play ("Draw");
					EraseQuadWalls(boardX, boardY + 1, 1);
					DrawQuadWalls(boardX, boardY + 1, 1);
					StartCoroutine ("WaitForButtonUp");
				} else if(tileToDraw == 3 & LevelData.dataSpecialTilesLayer[boardX, boardY + 1] != 3){
					LevelData.dataObjectsLayer[boardX, boardY + 1] = "WALL-2-0-0";
					LevelData.dataSpecialTilesLayer[boardX, boardY + 1] = 2;
					AudioController.Play ("Draw");
					EraseQuadWalls(boardX, boardY + 1, 2);
					DrawQuadWalls(boardX, boardY + 1, 2);
					StartCoroutine ("WaitForButtonUp");
				} else if(tileToDraw == 4){
					LevelData.dataSpecialTilesLayer[boardX, boardY + 1] = 3;
					AudioController.Play ("Draw");
					EraseQuadWalls(boardX, boardY + 1, 3);
					DrawQuadWalls(boardX, boardY + 1, 3);
					StartCoroutine ("WaitForButtonUp");
				}
			}
			//no wall
			else if(LevelData.dataSpecialTilesLayer[boardX, boardY + 1] == 0 & !GlobalData.questionAsk & !GlobalData.moveState & tileToDraw == 4 & boardY + 2 < GlobalData.ROWS){
				LevelData.dataSpecialTilesLayer[boardX, boardY + 1] = 3;
				AudioController.Play ("Draw");
				EraseQuadWalls(boardX, boardY + 1, 3);
				DrawQuadWalls(boardX, boardY + 1, 3);
				StartCoroutine ("WaitForButtonUp");
			}
			
			// The diagonal neighbour must pass both the column and the row limits.
			if(!LevelData.dataTilesLayer[boardX + 1, boardY + 1] & LevelData.dataObjectsLayer[boardX + 1, boardY + 1] == "0-0-0-1" & !GlobalData.questionAsk & !GlobalData.moveState & boardY + 2 < GlobalData.ROWS & boardX + 2 < GlobalData.COLUMNS){
				if(tileToDraw == 1){
					LevelData.dataTilesLayer[boardX + 1, boardY + 1] = true;
					AudioController.Play ("Draw");
					EraseQuadTiles(boardX + 1, boardY + 1);
					DrawQuadTiles(boardX + 1, boardY + 1);
				} else if(tileToDraw == 2 & LevelData.dataSpecialTilesLayer[boardX + 1, boardY + 1] != 3){
					LevelData.dataObjectsLayer[boardX + 1, boardY + 1] = "WALL-1-0-0";
					LevelData.dataSpecialTilesLayer[boardX + 1, boardY + 1] = 1;
					AudioController.Play ("Draw");
					EraseQuadWalls(boardX + 1, boardY + 1, 1);
					DrawQuadWalls(boardX + 1, boardY + 1, 1);
					StartCoroutine ("WaitForButtonUp");
				} else if(tileToDraw == 3 & LevelData.dataSpecialTilesLayer[boardX + 1, boardY + 1] != 3){
					LevelData.dataObjectsLayer[boardX + 1, boardY + 1] = "WALL-2-0-0";
					LevelData.dataSpecialTilesLayer[boardX + 1, boardY + 1] = 2;
					AudioController.Play ("Draw");
					EraseQuadWalls(boardX + 1, boardY + 1, 2);
					DrawQuadWalls(boardX + 1, boardY + 1, 2);
					StartCoroutine ("WaitForButtonUp");
				} else if(tileToDraw == 4){
					LevelData.dataSpecialTilesLayer[boardX + 1, boardY + 1] = 3;
					AudioController.Play ("Draw");
					EraseQuadWalls(boardX + 1, boardY + 1, 3);
					DrawQuadWalls(boardX + 1, boardY + 1, 3);
					StartCoroutine ("WaitForButtonUp");
				}
			}
			//no wall
			else if(LevelData.dataSpecialTilesLayer[boardX + 1, boardY + 1] == 0 & !GlobalData.questionAsk & !GlobalData.moveState & tileToDraw == 4 & boardY + 2 < GlobalData.ROWS & boardX + 2 < GlobalData.COLUMNS){
				LevelData.dataSpecialTilesLayer[boardX + 1, boardY + 1] = 3;
				AudioController.Play ("Draw");
				EraseQuadWalls(boardX + 1, boardY + 1, 3);
				DrawQuadWalls(boardX + 1, boardY + 1, 3);
				StartCoroutine ("WaitForButtonUp");
			}		
		}
		// This starts WaitForButtonUp on every call, whether or not there was a click, so it runs
		// on each frame while tool 5 is active.
		StartCoroutine ("WaitForButtonUp");
	}
}
