/*
 * Runs the level editor's dropdown questions, tool pickers and file/option menus, all sharing
 * GlobalData.questionAsk as a modal lock that blocks opening another menu while one is up. A
 * Select method swaps a closed menu button for its open prefab, shows the dark backdrop fondNoir
 * and hides the cursor. The matching Selected(answer) callback then writes the chosen value into
 * GlobalData, swaps the closed button back, moves the chosen entry to slot 0 of its menu array and
 * rebuilds the resources and tiles that depend on it. TestAvailableTiles walks a square spiral out
 * from the player to list free cells nearest first, stepping through TestDir.
 */
using UnityEngine;
using System;

public partial class EditorManager : MonoBehaviour {

	/// <summary>
	/// Opens the zone dropdown unless another question is open or a move is running; renaming the
	/// clone to "DungeonZoneOn" is what lets ZoneSelected find it again.
	/// </summary>
	void SelectDungeonZone(){
		if(!GlobalData.questionAsk && !GlobalData.moveState){
		 	fondNoir.SetActive(true);
		 	GlobalData.questionAsk = true;
		 	questionZone = true;
			// Alpha 0 hides the cursor while the question is open; each Selected callback makes it
			// visible again with activeColor.
			cursor.GetComponent<tk2dSprite>().color = new Color(1,1,1,0);
		 	
	        GameObject toClone = GameObject.Find("DungeonZone");
			myQuestion = Instantiate(EditorData.editorPrefabs[37], toClone.transform.position, toClone.transform.rotation) as GameObject;
			myQuestion.transform.parent = Anchor.transform;
			myQuestion.name = "DungeonZoneOn";
			Destroy(toClone);
		
			positionZone = GameObject.Find("PositionZone");
		
			// The four entries route their clicks to editorM, which is how the answer reaches
			// ZoneSelected.
			zonePos[0] = GameObject.Find("Zone1");
			zonePos[0].GetComponent<tk2dButtonTooltip>().targetObject = editorM;
			zonePos[1] = GameObject.Find("Zone2");
			zonePos[1].GetComponent<tk2dButtonTooltip>().targetObject = editorM;
			zonePos[2] = GameObject.Find("Zone3");
			zonePos[2].GetComponent<tk2dButtonTooltip>().targetObject = editorM;
			zonePos[3] = GameObject.Find("Zone4");
			zonePos[3].GetComponent<tk2dButtonTooltip>().targetObject = editorM;
			
			// menuZone holds 1-based ids in display order, so subtracting 1 gives the numiZone
			// index; slot 0 is always the current zone because ZoneSelected swaps the choice to
			// the front.
			zonePos[0].GetComponent<tk2dSprite>().spriteId = numiZone[menuZone[0]-1];
			zonePos[1].GetComponent<tk2dSprite>().spriteId = numiZone[menuZone[1]-1];
			zonePos[2].GetComponent<tk2dSprite>().spriteId = numiZone[menuZone[2]-1];
			zonePos[3].GetComponent<tk2dSprite>().spriteId = numiZone[menuZone[3]-1];
		}
	}

	/// <summary>
	/// Same open pattern as the zone dropdown but with three entries; the clone is named
	/// "DungeonSizeOn" for SizeSelected to find.
	/// </summary>
	void SelectDungeonSize(){
		if(!GlobalData.questionAsk && !GlobalData.moveState){
		 	fondNoir.SetActive(true);
		 	GlobalData.questionAsk = true;
		 	questionSize = true;
			cursor.GetComponent<tk2dSprite>().color = new Color(1,1,1,0);
		 	
	        GameObject toClone = GameObject.Find("DungeonSize");
			myQuestion = Instantiate(EditorData.editorPrefabs[15], toClone.transform.position, toClone.transform.rotation) as GameObject;
			myQuestion.transform.parent = Anchor.transform;
			myQuestion.name = "DungeonSizeOn";
			Destroy(toClone);
		
			positionSize = GameObject.Find("PositionSize");
		
			sizePos[0] = GameObject.Find("Size1");
			sizePos[0].GetComponent<tk2dButtonTooltip>().targetObject = editorM;
			sizePos[1] = GameObject.Find("Size2");
			sizePos[1].GetComponent<tk2dButtonTooltip>().targetObject = editorM;
			sizePos[2] = GameObject.Find("Size3");
			sizePos[2].GetComponent<tk2dButtonTooltip>().targetObject = editorM;
			
			sizePos[0].GetComponent<tk2dSprite>().spriteId = numiSize[menuSize[0]-1];
			sizePos[1].GetComponent<tk2dSprite>().spriteId = numiSize[menuSize[1]-1];
			sizePos[2].GetComponent<tk2dSprite>().spriteId = numiSize[menuSize[2]-1];
		}
	}


	/// <summary>
	/// answer is the 1-based position clicked in the floor dropdown; a menuFloor id of 1 picks
	/// floor variant "a" and any other id picks "b".
	/// </summary>
	void FloorSelected(int answer){
	    fondNoir.SetActive(false);
	    questionFloor = false;
	    GlobalData.questionAsk = false;
	    cursor.GetComponent<tk2dSprite>().color = activeColor;
	    
	    if(menuFloor[answer-1] == 1){
	    	GlobalData.DUNGEON_ALTFLOOR = "a";
	    }else{
	    	GlobalData.DUNGEON_ALTFLOOR = "b";
	    }
	    
		// Level resources are reloaded before the floor button is rebuilt so the new variant is
		// loaded when tiles are redrawn below.
		LevelData.LoadLevelResources();
	    
        GameObject toClone = GameObject.Find("DungeonFloorOn");
		// The button takes this manager's rotation, not the open menu's, and only the open menu's
		// position.
		myQuestion = Instantiate(EditorData.editorPrefabs[32], toClone.transform.position, transform.rotation) as GameObject;
		myQuestion.transform.name = "DungeonFloor";
		myQuestion.transform.parent = Anchor.transform;
		myQuestion.GetComponent<tk2dButton>().targetObject = editorM;
		Destroy(toClone);
		
		// Swaps the chosen entry with slot 0: menuFloor {1,2} with answer 2 becomes {2,1}, so the
		// dropdown next lists the current floor first.
		int temp1 = menuFloor[0];
		int temp2 = menuFloor[answer-1];
		menuFloor[answer-1] = temp1;
		menuFloor[0] = temp2;
	 
		GameObject neweditorMenu9 = GameObject.Find("Floor");
		// numiFloor is indexed by floor and zone, so the same floor shows a different icon in each
		// zone.
		neweditorMenu9.GetComponent<tk2dSprite>().spriteId = numiFloor[(menuFloor[0]-1),(GlobalData.DUNGEON_ZONE-1)];
		
		// Old tiles are destroyed before InitTiles builds them again from the freshly loaded
		// resources.
		LevelData.LoadResources();
		EditorData.LoadResources();
		InitDestroyTiles();
		InitTiles();
		InitFondDraw();
		redrawIcon = true;
	}

	/// <summary>
	/// Sets DUNGEON_TYPE from the clicked entry, then rebuilds the type button and tiles the same
	/// way as FloorSelected.
	/// </summary>
	void TypeSelected(int answer){
	    fondNoir.SetActive(false);
	    questionType = false;
	    GlobalData.questionAsk = false;
	    cursor.GetComponent<tk2dSprite>().color = activeColor;
	    GlobalData.DUNGEON_TYPE = menuType[answer-1];
	    LevelData.LoadLevelResources();
	    
        GameObject toClone = GameObject.Find("DungeonTypeOn");
		myQuestion = Instantiate(EditorData.editorPrefabs[12], toClone.transform.position, transform.rotation) as GameObject;
		myQuestion.transform.name = "DungeonType";
		myQuestion.transform.parent = Anchor.transform;
		myQuestion.GetComponent<tk2dButton>().targetObject = editorM;
		Destroy(toClone);
		
		// Moves the chosen type to slot 0 so menuType[0] is always the current type.
		int temp1 = menuType[0];
		int temp2 = menuType[answer-1];
		menuType[answer-1] = temp1;
		menuType[0] = temp2;
	 
		GameObject neweditorMenu3 = GameObject.Find("Type");
		neweditorMenu3.GetComponent<tk2dSprite>().spriteId = numiType[menuType[0]-1];
		
		LevelData.LoadResources();
		EditorData.LoadResources();
		InitDestroyTiles();
		InitTiles();
		InitFondDraw();
		
		
	}

    /// <summary>
    /// Zone sets the start level in blocks of 20: zone 1 starts at 1, zone 3 at 20*2+1 = 41.
    /// </summary>
    void ZoneSelected(int answer){
	    fondNoir.SetActive(false);
	    questionZone = false;
	    GlobalData.questionAsk = false;
		cursor.GetComponent<tk2dSprite>().color = activeColor;
	    GlobalData.DUNGEON_ZONE = menuZone[answer-1];
	    GlobalData.DUNGEON_STARTLEVEL = 20*(GlobalData.DUNGEON_ZONE-1)+1;
	    LevelData.LoadLevelResources();
	    LevelData.InitMobsData();
	    
        GameObject toClone = GameObject.Find("DungeonZoneOn");
		myQuestion = Instantiate(EditorData.editorPrefabs[36], toClone.transform.position, transform.rotation) as GameObject;
		myQuestion.transform.name = "DungeonZone";
		myQuestion.transform.parent = Anchor.transform;
		myQuestion.GetComponent<tk2dButton>().targetObject = editorM;
		Destroy(toClone);
		
		int temp1 = menuZone[0];
		int temp2 = menuZone[answer-1];
		menuZone[answer-1] = temp1;
		menuZone[0] = temp2;
	 
		GameObject neweditorMenu9 = GameObject.Find("Zone");
		neweditorMenu9.GetComponent<tk2dSprite>().spriteId = numiZone[menuZone[0]-1];
		
		LevelData.LoadResources();
		EditorData.LoadResources();
		InitDestroyTiles();
		InitTiles();
		// Mobs and items are zone-dependent, so unlike floor or type changes they are destroyed
		// and rebuilt along with the tiles.
		InitDestroyMobItems();
		InitObjects();
		InitFondDraw();
		redrawIcon = true;
		
		// Keeps the level offset inside the zone: baseLevelSelected 5 in zone 2 gives 5 + 20 = 25.
		realLevelSelected = baseLevelSelected + (GlobalData.DUNGEON_ZONE - 1) * 20;
		
		LevelData.InitMobsData();
		
		// FondMob is shown while the three mob previews are rebuilt and hidden again afterwards,
		// except when the mob tool (activeButton 3) already keeps it visible.
		if(activeButton != 3){
			FondMob.SetActive(true);
		}

		// DestroyImmediate removes the old previews at once, before new ones are parented under
		// the same locators.
		DestroyImmediate(mob1);
		DestroyImmediate(mob2);
		DestroyImmediate(mob3);
		
		// All three previews use the zone's mob prefab; only their sprites differ below.
		mob1 = Instantiate(EditorData.mobRef[(GlobalData.DUNGEON_ZONE - 1)], mob1Loc.transform.position, mob1Loc.transform.rotation) as GameObject;
		mob2 = Instantiate(EditorData.mobRef[(GlobalData.DUNGEON_ZONE - 1)], mob2Loc.transform.position, mob2Loc.transform.rotation) as GameObject;
		mob3 = Instantiate(EditorData.mobRef[(GlobalData.DUNGEON_ZONE - 1)], mob3Loc.transform.position, mob3Loc.transform.rotation) as GameObject;
		
		mob1.transform.parent = mob1Loc.transform;
		mob2.transform.parent = mob2Loc.transform;
		mob3.transform.parent = mob3Loc.transform;
		
		// The previews show the previous, current and next mob type with wrap-around: with
		// maxMobType 4 and mobSelected 0 they are 3, 0, 1; with mobSelected 3 they are 2, 3, 0.
		int type1 = mobSelected == 0? (maxMobType - 1) : (mobSelected - 1);
		int type2 = mobSelected;
		int type3 = (mobSelected + 1) == maxMobType ? 0 : (mobSelected + 1);
		
		// rapportLevel maps the base level to a 1-based tier; subtracting 1 makes it a numiMob
		// index.
		int level = (LevelData.rapportLevel[baseLevelSelected] - 1);
		
		mob1.GetComponent<tk2dSprite>().spriteId = numiMob[(GlobalData.DUNGEON_ZONE - 1),level,type1];
		mob2.GetComponent<tk2dSprite>().spriteId = numiMob[(GlobalData.DUNGEON_ZONE - 1),level,type2];
		mob3.GetComponent<tk2dSprite>().spriteId = numiMob[(GlobalData.DUNGEON_ZONE - 1),level,type3];
		
		if(activeButton != 3){
			FondMob.SetActive(false);
		}
	}

	/// <summary>
	/// Mode id minus 1 becomes MAP_TYPE; mode 2 switches on random item placement and every other
	/// mode switches it off.
	/// </summary>
	void ModeSelected(int answer){
	    fondNoir.SetActive(false);
	    questionMode = false;
	    GlobalData.questionAsk = false;
	    cursor.GetComponent<tk2dSprite>().color = activeColor;
	    GlobalData.DUNGEON_MODE = menuMode[answer-1];
	    GlobalData.MAP_TYPE = GlobalData.DUNGEON_MODE - 1;
	    
	    if(GlobalData.DUNGEON_MODE == 2){
	    	randomItems = true;
	    	randomPlace = 1;
	    }else{
	    	randomItems = false;
	    	randomPlace = 0;
	    }
											
		LevelData.InitMobsData();
		
        GameObject toClone = GameObject.Find("DungeonModeOn");
		myQuestion = Instantiate(EditorData.editorPrefabs[34], toClone.transform.position, transform.rotation) as GameObject;
		myQuestion.transform.name = "DungeonMode";
		myQuestion.transform.parent = Anchor.transform;
		myQuestion.GetComponent<tk2dButton>().targetObject = editorM;
		Destroy(toClone);
		
		// Chosen mode is swapped into slot 0 like the other menus.
		int temp1 = menuMode[0];
		int temp2 = menuMode[answer-1];
		menuMode[answer-1] = temp1;
		menuMode[0] = temp2;
	 
		GameObject neweditorMenu9 = GameObject.Find("Mode");
		neweditorMenu9.GetComponent<tk2dSprite>().spriteId = numiMode[menuMode[0]-1];
		
		LevelData.LoadResources();
		EditorData.LoadResources();
		InitDestroyTiles();
		InitTiles();
		InitFondDraw();
	}

	/// <summary>
	/// Changing size wipes the map: tiles and mobs are destroyed, the level offset resets to 1 and
	/// the panel content is cleared before the layers are rebuilt.
	/// </summary>
	void SizeSelected(int answer){
	    fondNoir.SetActive(false);
	    questionSize = false;
	    GlobalData.questionAsk = false;
	    cursor.GetComponent<tk2dSprite>().color = activeColor;
	    GlobalData.DUNGEON_SIZE = menuSize[answer-1];
	    InitDestroyTiles();
	    InitDestroyMobItems();
	    baseLevelSelected = 1;
	    LevelData.InitDataLayers();
		
		// With the mob tool active its sub-buttons are restored so they match the reset level.
		if(activeButton == 3){
			RestoreSubButtonMobs();
		}
		
	    InitNumbers();
	    GlobalData.panelContent.Clear();
	    
        GameObject toClone = GameObject.Find("DungeonSizeOn");
		myQuestion = Instantiate(EditorData.editorPrefabs[14], toClone.transform.position, transform.rotation) as GameObject;
		myQuestion.transform.name = "DungeonSize";
		myQuestion.transform.parent = Anchor.transform;
		myQuestion.GetComponent<tk2dButton>().targetObject = editorM;
		Destroy(toClone);
				
		int temp1 = menuSize[0];
		int temp2 = menuSize[answer-1];
		menuSize[answer-1] = temp1;
		menuSize[0] = temp2;
	 
		GameObject neweditorMenu9 = GameObject.Find("Size");
		neweditorMenu9.GetComponent<tk2dSprite>().spriteId = numiSize[menuSize[0]-1];
		
		
		// Grid and data layers are reallocated at a fixed 36 by 32 whatever size was chosen, then
		// InitDataLayers fills the new empty arrays before objects, tiles and numbers are drawn
		// from them.
		tilesLayer = new GameObject[36, 32];
		objectsLayer = new GameObject[36, 32];
		darksLayer = new GameObject[36, 32];
		LevelData.dataTilesLayer = new bool[36, 32];
		LevelData.dataSpecialTilesLayer = new int[36, 32];
		LevelData.dataRandomLayer = new bool[36, 32];
		LevelData.dataObjectsLayer = new string[36, 32];
		LevelData.dataDarksLayer = new bool[36, 32];
		LevelData.dataFullLayer = new bool[36, 32];
		
		LevelData.InitDataLayers();
		InitObjects();
		InitTiles();
		InitNumbers();

		// Mob tool label shows how many mobs remain to place when limitedItems is on, otherwise
		// the player level reached; Commit applies the new text to the mesh.
		if(activeButton == 3){
			GameObject toClone4 = GameObject.Find("TextToPlaceMobs");
			if(limitedItems){
				toClone4.GetComponent<tk2dTextMesh>().text = mobLevels[(baseLevelSelected - 1)]+" TO PLACE";
			}else{
				toClone4.GetComponent<tk2dTextMesh>().text = "Player lvl "+lvlXpReached;
			}
			toClone4.GetComponent<tk2dTextMesh>().Commit();
			
			testMobsColor();
			refreshMobsColor();
		}

		// Same label refresh for the item tool, counting the selected object's remaining
		// placements.
		if(activeButton == 4){
			GameObject toClone4 = GameObject.Find("TextToPlaceObjs");
			if(limitedItems){
				toClone4.GetComponent<tk2dTextMesh>().text = objNumToPlace[(objSelected)]+" TO PLACE";
			}else{
				toClone4.GetComponent<tk2dTextMesh>().text = "Player lvl "+lvlXpReached;
			}
			toClone4.GetComponent<tk2dTextMesh>().Commit();
			
			testObjsColor();
			refreshObjsColor();
		}

	    // Free-cell lists hold one slot per interior cell: COLUMNS 10 and ROWS 8 give 8*6 = 48
	    // slots. testLayer is about twice each dimension so the spiral centred at (COLUMNS+1,
	    // ROWS+1) can reach any cell from any player position; with those numbers it is 22 by 18.
	    availableTilesX = new int[((GlobalData.COLUMNS - 2) * (GlobalData.ROWS - 2))];
	    availableTilesY = new int[((GlobalData.COLUMNS - 2) * (GlobalData.ROWS - 2))];
	    testLayer = new bool[((GlobalData.COLUMNS * 2) + 2), ((GlobalData.ROWS * 2) + 2)];
	}

	/// <summary>
	/// Switches the drawing tool: the open entries pencil1 to pencil4 and the old Pencil icon are
	/// removed, and the chosen tool's prefab is placed under PencilPos.
	/// </summary>
	void PencilSelected(int answer){
	    fondNoir.SetActive(false);
	    AudioController.Play("SubClick");
	    questionPencil = false;
	    GlobalData.questionAsk = false;
	    activeColor = Color.green;
	    cursor.GetComponent<tk2dSprite>().color = activeColor;
	    
	    // DestroyImmediate removes each object now, so the "Pencil" created below is the only
	    // object with that name afterwards.
	    GameObject toClone1 = GameObject.Find("pencil1");
	    DestroyImmediate(toClone1);
	    
	    GameObject toClone2 = GameObject.Find("pencil2");
	    DestroyImmediate(toClone2);
	    
	    GameObject toClone3 = GameObject.Find("pencil3");
	    DestroyImmediate(toClone3);
	    
	    GameObject toClone4 = GameObject.Find("pencil4");
	    DestroyImmediate(toClone4);
	    
	    FondPencilSelected.SetActive(true);
	    FondPencilSelected.GetComponent<tk2dSprite>().color = Color.white;
	    FondPencilDropDown.SetActive(false);
	    
	    GameObject toClone0 = GameObject.Find("Pencil");
	    DestroyImmediate(toClone0);
	    
	    GameObject toClone5 = GameObject.Find("PencilPos");
            GameObject newPencil = Instantiate(EditorData.editorPrefabs[numiPencil[menuPencil[answer - 1] - 1]], toClone5.transform.position, toClone5.transform.rotation) as GameObject;	    
	    newPencil.transform.parent = toClone5.transform;
	    newPencil.name = "Pencil";
	    
	    // All tool backgrounds are turned off first so that exactly the one matching the chosen
	    // tool is turned on below.
	    FondEraser1.SetActive(false);
		FondEraser4.SetActive(false);
		FondPencil1.SetActive(false);
		FondPencil4.SetActive(false);
		FondMob.SetActive(false);
		FondItem.SetActive(false);
		
			
		// Tool id to activeButton mapping: 1 is the single-tile pencil (1), 2 the four-tile pencil
		// (5, second locator sprite), 3 mobs (3), 4 items (4).
		if(menuPencil[answer-1] == 1){
			activeButton = 1;
			cursor.GetComponent<tk2dSprite>().spriteId = numiLocator[0];
			FondPencil1.SetActive(true);
			InitFondDraw();
			DrawTile1(1);
			tileToDraw = 1;
		}
		if(menuPencil[answer-1] == 2){
			activeButton = 5;
			cursor.GetComponent<tk2dSprite>().spriteId = numiLocator[1];
			FondPencil4.SetActive(true);
			InitFondDraw();
			DrawTile4(1);
			tileToDraw = 1;
		}
		if(menuPencil[answer-1] == 3){
			activeButton = 3;
			cursor.GetComponent<tk2dSprite>().spriteId = numiLocator[0];
			FondMob.SetActive(true);
			InitFondDraw();
		}
		if(menuPencil[answer-1] == 4){
			activeButton = 4;
			cursor.GetComponent<tk2dSprite>().spriteId = numiLocator[0];
			FondItem.SetActive(true);
			InitFondDraw();
		}
		
		// The swap comes after the checks, which read menuPencil[answer-1] before it changes.
		int temp1 = menuPencil[0];
		int temp2 = menuPencil[answer-1];
		menuPencil[answer-1] = temp1;
		menuPencil[0] = temp2;
	}

    /// <summary>
    /// Switches to an eraser: id 1 sets activeButton 2 and id 2 sets activeButton 6 with the larger
    /// locator, following the same rebuild and swap steps as PencilSelected.
    /// </summary>
    void EraserSelected(int answer){
	    fondNoir.SetActive(false);
	    AudioController.Play("SubClick");
	    questionEraser = false;
	    GlobalData.questionAsk = false;
	    activeColor = Color.red;
	    cursor.GetComponent<tk2dSprite>().color = activeColor;
	    
	    GameObject toClone1 = GameObject.Find("eraser1");
	    DestroyImmediate(toClone1);
	    
	    GameObject toClone2 = GameObject.Find("eraser2");
	    DestroyImmediate(toClone2);
	    
	    FondEraserSelected.SetActive(true);
	    FondEraserSelected.GetComponent<tk2dSprite>().color = Color.white;
	    FondEraserDropDown.SetActive(false);
	    GameObject toClone0 = GameObject.Find("Eraser");
	    DestroyImmediate(toClone0);
	    GameObject toClone6 = GameObject.Find("EraserPos");
            GameObject newEraser = Instantiate(EditorData.editorPrefabs[numiEraser[menuEraser[answer - 1] - 1]], toClone6.transform.position, toClone6.transform.rotation) as GameObject;	    
	    
	    newEraser.transform.parent = toClone6.transform;
	    newEraser.name = "Eraser";
	    
	    FondEraser1.SetActive(false);
		FondEraser4.SetActive(false);
		FondPencil1.SetActive(false);
		FondPencil4.SetActive(false);
		FondMob.SetActive(false);
		FondItem.SetActive(false);
		
		
		if(menuEraser[answer-1] == 1){
			activeButton = 2;
			cursor.GetComponent<tk2dSprite>().spriteId = numiLocator[0];
			FondEraser1.SetActive(true);
		}
		if(menuEraser[answer-1] == 2){
			activeButton = 6;
			cursor.GetComponent<tk2dSprite>().spriteId = numiLocator[1];
			FondEraser4.SetActive(true);
		}
		
		int temp1 = menuEraser[0];
		int temp2 = menuEraser[answer-1];
		menuEraser[answer - 1] = temp1;
		menuEraser[0] = temp2;
	}

	/// <summary>
	/// Fills availableTilesX/Y with free cells (no wall and special value not 1 or 2), ordered by a
	/// spiral walk outward from the player, and sets compte to their count.
	/// </summary>
	void TestAvailableTiles(){
		int posX = GlobalData.PlayerPosX;
		int posY = GlobalData.PlayerPosY;
		
		dir = 1;
		compte = 0;
		xtest = GlobalData.COLUMNS + 1;
		ytest = GlobalData.ROWS + 1;
		int testCol;
		int testRow;
		int testTotal = 0;
		// Counts the free cells so the walk knows when to stop; 1 is subtracted below for the
		// player's own cell, which the walk starts on and never records.
		for(int i = 0; i < GlobalData.COLUMNS; i++){
			for(int k = 0; k < GlobalData.ROWS; k++){
				if((!LevelData.dataTilesLayer[i,k]) && (LevelData.dataSpecialTilesLayer[i,k] != 1) && (LevelData.dataSpecialTilesLayer[i,k] != 2)){
					testTotal += 1;
				}
			}
		}
		// Clears the visited map used by TestDir.
		for (int i = 0; i <= GlobalData.COLUMNS * 2; i++){
			for (int k = 0; k <= GlobalData.ROWS * 2; k++){
				testLayer[i,k] = false;
			}
		}
		testTotal -= 1;
		// testLayer centre (COLUMNS+1, ROWS+1) stands for the player cell; the offsets map it
		// back: COLUMNS 10 and posX 3 give testXX = -8, so xtest 11 is column 3.
		testLayer[GlobalData.COLUMNS + 1,GlobalData.ROWS + 1] = true;
		int testXX = (-GlobalData.COLUMNS + posX - 1);
		int testYY = (-GlobalData.ROWS + posY - 1);
		while(testTotal != 0){
			TestDir();
			testLayer[xtest,ytest] = true;
			testCol = xtest + testXX;
			testRow = ytest + testYY;
			// Spiral positions beyond the grid are clamped to the nearest edge cell.
			if(testCol < 0) {testCol = 0;}
			if(testRow < 0) {testRow = 0;}
			if(testCol > GlobalData.COLUMNS - 1) {testCol = GlobalData.COLUMNS - 1;}
			if(testRow > GlobalData.ROWS - 1) {testRow = GlobalData.ROWS - 1;}

			if(!LevelData.dataTilesLayer[testCol,testRow] && LevelData.dataSpecialTilesLayer[testCol,testRow] != 1 && LevelData.dataSpecialTilesLayer[testCol,testRow] != 2){
				availableTilesX[(compte)] = testCol;
				availableTilesY[(compte)] = testRow;
				compte += 1;
				testTotal -= 1;
			}
		}
	}

	/// <summary>
	/// Takes one spiral step in dir (1 = x+1, 2 = y-1, 3 = x-1, 4 = y+1, wrapping 5 to 1 and 0 to
	/// 4). On an unvisited cell it turns to the next direction for the following call; on a visited
	/// cell it instead steps in the previous direction from where it was, so the path hugs the
	/// visited block. From the centre it goes right, up, left, down, then down again around the
	/// centre cell. The caller must mark each landing cell visited.
	/// </summary>
	void TestDir(){
		if(dir == 5){dir = 1;}
		if(dir == 0){dir = 4;}
		
		switch(dir){
			case 1:
				xtest += 1;
				if(testLayer[xtest,ytest] == false){
					dir += 1;
				}else if(testLayer[xtest - 1,ytest + 1] == false){
					xtest -= 1;
					ytest += 1;
				}
				break;
			case 2:
				ytest -= 1;
				if(testLayer[xtest,ytest] == false){
					dir += 1;
				}else if(testLayer[xtest + 1,ytest + 1] == false){
					ytest += 1;
					xtest += 1;
				}
				break;
			case 3:
				xtest -= 1;
				if(testLayer[xtest,ytest] == false){
					dir += 1;
				}else if(testLayer[xtest + 1,ytest - 1] == false){
					xtest += 1;
					ytest -= 1;
				}
				break;
			case 4:
				ytest += 1;
				if(testLayer[xtest,ytest] == false){
					dir += 1;
				}else if(testLayer[xtest - 1,ytest - 1] == false){
					ytest -= 1;
					xtest -= 1;
				}
				break;
		}
	}

	/// <summary>
	/// Opens the save/file menu; for the "Guest" id the publish button is faded, plays the
	/// "NotGood" sound and has no target, so clicking it reaches nothing here.
	/// </summary>
	void CallFile() {
		if(!GlobalData.questionAsk && !GlobalData.moveState){
		 	AudioController.Play("SubClick");
		 	GlobalData.questionAsk = true;
			cursor.GetComponent<tk2dSprite>().color = new Color(1,1,1,0);
		 	mainMenuSave.SetActive(true);
		 	
		 	if(GlobalData.PLAYER_ID == "Guest"){
		     	publishButton.GetComponent<tk2dSprite>().color = new Color(1,1,1,0.5f);
		 		publishButton.GetComponent<tk2dButtonOriginal>().SoundChosen="NotGood";
		 		publishButton.GetComponent<tk2dButtonOriginal>().targetObject = null;
		 	}else{
		 		publishButton.GetComponent<tk2dButtonOriginal>().targetObject = editorM;
		 	}
		}
	}

	/// <summary>
	/// Closes the options menu and applies and stores the slider volumes, matching the closing
	/// branch of BackToIntro without its click sound.
	/// </summary>
	void Cancel(){
	    GlobalData.questionAsk = false;
	    mainMenuOn = false;
	    mainMenuIntro.SetActive(false);
	    GlobalData.SoundVolume = soundSlide.Value;
		GlobalData.MusicVolume = musicSlide.Value;
		AudioController.SetCategoryVolume("Music", GlobalData.MusicVolume);
		AudioController.SetCategoryVolume("SFX", GlobalData.SoundVolume);
		SaveLevel.SavePlayerPrefs();
	}

	/// <summary>
	/// Cursor is restored to white here, not to activeColor as the Selected callbacks do.
	/// </summary>
	void CancelMenuSave() {
		GlobalData.questionAsk = false;
		cursor.GetComponent<tk2dSprite>().color = Color.white;
		mainMenuSave.SetActive(false);
	}

	/// <summary>
	/// Static so it can run without an editor instance; it destroys the named menu and sets the
	/// "Selector" sprite to green and the "Try" sprite to white.
	/// </summary>
	public static void CancelMenu(string menuname){
	    AudioController.Play("SubClick");
	    GlobalData.questionAsk = false;
	    GameObject toClone = GameObject.Find("Selector");
	    toClone.GetComponent<tk2dSprite>().color = Color.green;
	    GameObject toClone2 = GameObject.Find(menuname);
	    Destroy(toClone2);
	    GameObject toClone3 = GameObject.Find("Try");
	    toClone3.GetComponent<tk2dSprite>().color = Color.white;
	}

	public static void ClosePanel(){
	    AudioController.Play("Click");
	    GlobalData.questionAsk = false;
	    GameObject BigPanel = GameObject.Find("BigPanel");
	    Destroy(BigPanel);
	}

	/// <summary>
	/// Same as CancelMenu but sets the selector white instead of green.
	/// </summary>
	void CancelMenu2(string menuname){
	    AudioController.Play("SubClick");
	    GlobalData.questionAsk = false;
	    GameObject toClone = GameObject.Find("Selector");
	    toClone.GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
	    GameObject toClone2 = GameObject.Find(menuname);
	    Destroy(toClone2);
	    GameObject toClone3 = GameObject.Find("Try");
	    toClone3.GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
	}

	/// <summary>
	/// Closes the "QUESTION" dialog and restores the "Try" sprite.
	/// </summary>
	void ToCancel() {
	    AudioController.Play("SubClick");
	    GlobalData.questionAsk = false;
	    GameObject toClone = GameObject.Find("QUESTION");
	    Destroy(toClone);
	    GameObject toClone2 = GameObject.Find("Try");
	    toClone2.GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
	}

	/// <summary>
	/// Serialises the tile, special, random and object layers into dungeonLayersTXT before creating
	/// the save dialog, so the dialog works from the current layout; menuNumber picks the prefab.
	/// </summary>
	void SaveMenu(int menuNumber){
		mainMenuSave.SetActive(false);
		
		GlobalData.dungeonLayersTXT = LevelData.ConvertLevelToText(LevelData.dataTilesLayer , LevelData.dataSpecialTilesLayer, LevelData.dataRandomLayer, LevelData.dataObjectsLayer);
		
		myQuestion = Instantiate(EditorData.editorPrefabs[menuNumber], emptyQuestion.transform.position, emptyQuestion.transform.rotation) as GameObject;
		myQuestion.transform.name = "HoldSave";
		myQuestion.transform.parent = emptyQuestion.transform;
	}
	
	/// <summary>
	/// Same dialog creation as SaveMenu but with no serialisation, because nothing is written.
	/// </summary>
	void LoadMenu(int menuNumber){
		myQuestion = Instantiate(EditorData.editorPrefabs[menuNumber], emptyQuestion.transform.position, emptyQuestion.transform.rotation) as GameObject;
		myQuestion.transform.name = "HoldSave";
		myQuestion.transform.parent = emptyQuestion.transform;
	}

	/// <summary>
	/// Toggles the options menu: opening loads the current volumes into the sliders and shows the
	/// display style; closing does the same work as Cancel.
	/// </summary>
	void BackToIntro() {
	    if (!GlobalData.moveState && !GlobalData.questionAsk) {
		    if (!mainMenuOn) {
		    AudioController.Play("Click");
		    GlobalData.questionAsk = true;
		    mainMenuIntro.SetActive(true);
		    mainMenuOn = true;
		    soundSlide.Value = GlobalData.SoundVolume;
		    musicSlide.Value = GlobalData.MusicVolume;
		    
		    // VISUALIZATION_MODE 1 shows the board-style label and icon 8; any other value shows
		    // paper style and icon 9.
		    if(GlobalData.VISUALIZATION_MODE == 1){
		    	txtStyle.text = "BOARD STYLE";
		    	txtStyle.Commit();
		    	icoStyle.spriteId = 8;
		    }else{
		    	txtStyle.text = "PAPER STYLE";
		    	txtStyle.Commit();
		    	icoStyle.spriteId = 9;
		    }
		    
		    } else {
		    AudioController.Play("SubClick");
		    GlobalData.questionAsk = false;
		    mainMenuOn = false;
		    mainMenuIntro.SetActive(false);
		    GlobalData.SoundVolume = soundSlide.Value;
		    GlobalData.MusicVolume = musicSlide.Value;
		    AudioController.SetCategoryVolume("Music", GlobalData.MusicVolume);
		    AudioController.SetCategoryVolume("SFX", GlobalData.SoundVolume);
		    SaveLevel.SavePlayerPrefs();
		    }
		}
	}
}
