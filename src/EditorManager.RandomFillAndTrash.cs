/*
 * Handles the level editor's erasing, trashing and random filling, and opens its selection menus.
 * Erasing reads the board cell at boardX, boardY and clears whichever of the tile, special-tile or
 * object layers in LevelData holds something. For objects it first calls DetectItem, so that
 * DestroyItem can return the mob or item to its to-place count and refresh the side panel.
 * Randomize calls the Init helpers to clear the board and counts, places fixed items, alternates
 * mobs and items over the free tiles, puts the player back and rebuilds. The step helpers move
 * baseLevelSelected or objSelected with wraparound and leave the next stocked entry in
 * nextNotEmptyMob or nextNotEmptyObj, while the Select methods and the trash dialog set
 * GlobalData.questionAsk, which blocks erasing, randomizing and opening another menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class EditorManager : MonoBehaviour
{
	/// <summary>
	/// Removes the object at a board cell and returns it to the editor's stock. It relies on
	/// DetectItem having just set detectedCat, detectedType and detectedLevel for the same cell, as
	/// EraseTest does. The cell is written as "0-0-0-1", the value EraseTest treats as holding no
	/// object.
	/// </summary>
	void DestroyItem (int valueX, int valueY)
	{
		Destroy(objectsLayer[valueX,valueY]);
		LevelData.dataObjectsLayer[valueX,valueY] = "0-0-0-1";
		// A mob refunds one unit of its level and takes back the xp it added, detectedLevel*10, so
		// a level 3 mob removes 30.
		if(detectedCat == "MOB"){
			mobLevels[detectedLevel-1]++;
			testMobsColor();
			xpReached = xpReached - (detectedLevel*10);
			
			// Recomputes the player level from the remaining xp minus the boss share
			// (lvlofBoss*10). The loop stops at the first counter whose threshold
			// counter/2*(60+(counter-1)*30), which gives 30, 90, 180, 300 and so on, exceeds that
			// value. With 100 remaining, 30 and 90 pass and 180 stops it with counter at 4, so the
			// level is 3. Any remainder below 30, negative included, gives level 1.
			int counter = 1;
			float var = 1;
				
			do{
				var = ((float)counter/2) *(60+((counter-1)*30));
				counter++;
			}while (var <= (xpReached-(lvlofBoss*10)));
				
			lvlXpReached = counter-1;
			// Each zone past the first adds 20 levels, so level 3 in zone 2 shows as 23.
			lvlXpReached = lvlXpReached + (20 * (GlobalData.DUNGEON_ZONE - 1));
			
			// Only while the mob panel (button 3) is open, the selection jumps to the nearest
			// level that still has mobs, searching up from the current one and wrapping.
			if(activeButton == 3){
				refreshMobsColor();
				checkNextNotEmptyMob();
				baseLevelSelected = nextNotEmptyMob;
				refreshMobsColor();
				GameObject tempLevel = GameObject.Find("TextLevelMobs");
				// The level label shows realLevelSelected, which this method does not change.
				tempLevel.GetComponent<tk2dTextMesh>().text = ""+realLevelSelected; 
				tempLevel.GetComponent<tk2dTextMesh>().Commit();
				GameObject tempNumber = GameObject.Find("TextToPlaceMobs");
				// limitedItems picks the counter text: the remaining stock for the selected entry,
				// or the player level when stock is unlimited.
				if(limitedItems){
					tempNumber.GetComponent<tk2dTextMesh>().text = mobLevels[baseLevelSelected-1]+" TO PLACE"; 
					tempNumber.GetComponent<tk2dTextMesh>().Commit();
				} else{
					tempNumber.GetComponent<tk2dTextMesh>().text = "Player lvl "+lvlXpReached; 
					tempNumber.GetComponent<tk2dTextMesh>().Commit();
				}
			}
		} else if(detectedCat == "ITEM"){
			// Type 23 items occupy a panel slot numbered by detectedLevel. Removing one adds that
			// number back to freePanels and drops its entry from GlobalData.panelContent.
			if(detectedType == 23){
				freePanels.Add(detectedLevel);
				GlobalData.panelContent.Remove(detectedLevel);
			}
			objNumToPlace[detectedType]++;
			testObjsColor();
			// Same refresh for the object panel (button 4), using nextNotEmptyObj.
			if(activeButton == 4){
				checkNextNotEmptyObj();
				objSelected = nextNotEmptyObj;
				refreshObjsColor();
				GameObject tempNumber = GameObject.Find("TextToPlaceObjs");
				if(limitedItems){
					tempNumber.GetComponent<tk2dTextMesh>().text = objNumToPlace[objSelected]+" TO PLACE"; 
					tempNumber.GetComponent<tk2dTextMesh>().Commit();
				}else{
					tempNumber.GetComponent<tk2dTextMesh>().text = "Player lvl "+lvlXpReached; 
					tempNumber.GetComponent<tk2dTextMesh>().Commit();
				}
			}
		}
	}
	
	/// <summary>
	/// Resets the tint of the last detected icon to white. Mob and player icons carry a second
	/// sprite, reached at index 1 of GetComponentsInChildren because the object's own sprite comes
	/// first, so those icons must have at least two sprites or the index throws.
	/// </summary>
	void RestoreIconState ()
	{
		tk2dSprite mySprite = detectedObject.GetComponent<tk2dSprite>();
		mySprite.color = Color.white;
		if(detectedCat == "MOB" || detectedCat == "PLAYER"){
			script = detectedObject.GetComponentsInChildren<tk2dSprite>();
			script[1].color = Color.white;
		}
	}
	
	/// <summary>
	/// Coroutine that holds cantClick true until the left mouse button is released. Checking starts
	/// the frame after it begins, so a release in that same frame is not seen and it waits for the
	/// next release.
	/// </summary>
	IEnumerator WaitForButtonUp ()
	{
		cantClick = true;
		
		do{
			yield return null;
		}while(!Input.GetMouseButtonUp(0));
		
		cantClick = false;
	}
	
	/// <summary>
	/// Same pattern for a named key using cantHitKey. WaitForPan sets the same flag, so whichever
	/// of these coroutines finishes first clears it for both.
	/// </summary>
	IEnumerator WaitForKeyUp (string hitkey)
	{
		cantHitKey = true;
		
		do{
			yield return null;
		}while(!Input.GetKeyUp(hitkey));
		
		cantHitKey = false;
	}
	
	/// <summary>
	/// Blocks keys for about 0.01 seconds, which is at least until a later frame because
	/// WaitForSeconds resumes no earlier than the next frame.
	/// </summary>
	IEnumerator WaitForPan ()
	{
		cantHitKey = true;
		
		yield return new WaitForSeconds(0.01f);
		
		cantHitKey = false;
	}
	
	/// <summary>
	/// Circular search over 1-based mob levels, where mobLevels[level-1] is the count left at each
	/// level. It runs from baseLevelSelected up to maxLevel, then from 1 up to just before it. With
	/// maxLevel 5, baseLevelSelected 4 and counts {2,0,0,0,0}, levels 4 and 5 are empty and the
	/// wrap finds 1. If every count is zero, nextNotEmptyMob keeps its old value.
	/// </summary>
	void checkNextNotEmptyMob ()
	{
		bool exist = false;
		for(int indexNext = baseLevelSelected; indexNext < maxLevel+1 ; indexNext++){
			if(mobLevels[indexNext-1] != 0){
				nextNotEmptyMob = indexNext;
				exist = true;
				break;
			}
		}
		if(!exist){
			for(int indexNext = 1; indexNext < baseLevelSelected; indexNext++){
				if(mobLevels[indexNext-1] != 0){
					nextNotEmptyMob = indexNext;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Same circular search over the 0-based object types 0..maxObjType-1 into nextNotEmptyObj; an
	/// all-zero stock leaves it unchanged.
	/// </summary>
	void checkNextNotEmptyObj ()
	{
		bool exist = false;
		for(int indexNext = objSelected; indexNext < maxObjType ; indexNext++){
			if(objNumToPlace[indexNext] != 0){
				nextNotEmptyObj = indexNext;
				exist = true;
				break;
			}
		}
		if(!exist){
			for(int indexNext = 0; indexNext < objSelected; indexNext++){
				if(objNumToPlace[indexNext] != 0){
					nextNotEmptyObj = indexNext;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Steps objSelected forward one type, wrapping from maxObjType-1 to 0, then finds the first
	/// stocked type from there with wraparound. With limitedItems false every type qualifies, so
	/// nextNotEmptyObj becomes the stepped objSelected.
	/// </summary>
	void testObjUp()
	{
		bool exist = false;
		if(objSelected + 1 == maxObjType){
			objSelected = 0;
		}else{
			objSelected++;
		}
		
		for(int indexNext = objSelected; indexNext < maxObjType ; indexNext++){
			if(objNumToPlace[indexNext] != 0 || !limitedItems){
				nextNotEmptyObj = indexNext;
				exist = true;
				break;
			}
		}
		if(!exist){
			for(int indexNext = 0; indexNext < objSelected; indexNext++){
				if(objNumToPlace[indexNext] != 0 || !limitedItems){
					nextNotEmptyObj = indexNext;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Mirror of testObjUp: it steps back with a wrap to maxObjType-1, searches down to 0, then
	/// searches down from the top to just above objSelected.
	/// </summary>
	void testObjDown ()
	{
		bool exist = false;
		if(objSelected == 0){
			objSelected = maxObjType-1;
		}else{
			objSelected--;
		}
		
		for(int indexNext = objSelected; indexNext >= 0 ; indexNext--){
			if(objNumToPlace[indexNext] != 0 || !limitedItems){
				nextNotEmptyObj = indexNext;
				exist = true;
				break;
			}
		}
		if(!exist){
			for(int indexNext = maxObjType-1; indexNext > objSelected; indexNext--){
				if(objNumToPlace[indexNext] != 0 || !limitedItems){
					nextNotEmptyObj = indexNext;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Steps baseLevelSelected forward through levels 1..maxLevel with wraparound and leaves the
	/// first stocked level at or after it in nextNotEmptyMob. nextNotEmptyMob is preset to the old
	/// level so that it stays there when no level has stock. When limitedItems is false the first
	/// loop succeeds on its first level, so the wrap loop only runs with limited stock.
	/// </summary>
	void testLvlUp ()
	{
		bool exist = false;
		nextNotEmptyMob = baseLevelSelected;
		
		if(baseLevelSelected == maxLevel){
			baseLevelSelected = 1;
		}else{
			baseLevelSelected++;
		}
		
		for(int indexNext = baseLevelSelected; indexNext < maxLevel+1 ; indexNext++){
			if(mobLevels[indexNext-1] != 0 || !limitedItems){
				nextNotEmptyMob = indexNext;
				exist = true;
				break;
			}
		}
		if(!exist){
			for(int indexNext = 1; indexNext < baseLevelSelected; indexNext++){
				if(mobLevels[indexNext-1] != 0){
					nextNotEmptyMob = indexNext;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Backward counterpart of testLvlUp: it wraps from 1 to maxLevel, searches down to level 1,
	/// then searches from maxLevel down to just above the stepped level.
	/// </summary>
	void testLvlDown ()
	{
		nextNotEmptyMob = baseLevelSelected;
		
		if(baseLevelSelected == 1){
			baseLevelSelected = maxLevel;
		}else{
			baseLevelSelected--;
		}
		
		bool exist = false;
		for(int indexNext = baseLevelSelected; indexNext > 0 ; indexNext--){
			if(mobLevels[indexNext-1] != 0 || !limitedItems){
				nextNotEmptyMob = indexNext;
				exist = true;
				break;
			}
		}
		if(!exist){
			for(int indexNext = maxLevel; indexNext > baseLevelSelected; indexNext--){
				if(mobLevels[indexNext-1] != 0){
					nextNotEmptyMob = indexNext;
					break;
				}
			}
		}
	}
	
	void EraseTest ()
	{
		// Erasing happens while the right mouse button or Delete is held and neither a move nor a
		// question is active.
		if((Input.GetMouseButton(1) && !GlobalData.moveState && !GlobalData.questionAsk)||(Input.GetKey("delete") && !GlobalData.moveState && !GlobalData.questionAsk)){
			// The red cursor marks erasing. The Eraser icon is lit even when another tool than
			// button 2 is active, because this path does not depend on the selected tool.
			cursor.GetComponent<tk2dSprite>().color = Color.red;
			if(activeButton != 2){
				GameObject temp = GameObject.Find("Eraser");
				tk2dSprite mySprite = temp.GetComponent<tk2dSprite>();
				mySprite.color = Color.white;
			}
			// Priority order: an object on empty ground (no tile, special tile 0 or 3) other than
			// the player is trashed; otherwise a tile is removed, taking any object on it too;
			// otherwise a special tile is removed. DetectItem must run before DestroyItem so the
			// refund uses this cell's category, type and level.
			if(!LevelData.dataTilesLayer[boardX,boardY] && (LevelData.dataSpecialTilesLayer[boardX,boardY] == 0 || LevelData.dataSpecialTilesLayer[boardX,boardY] == 3  ) && LevelData.dataObjectsLayer[boardX,boardY] != "0-0-0-1" && LevelData.dataObjectsLayer[boardX,boardY] != "PLAYER-0-1-0"){
				AudioController.Play("Trash");
				DetectItem(boardX,boardY);
				DestroyItem(boardX,boardY);
			}else if(LevelData.dataTilesLayer[boardX,boardY]){
				LevelData.dataTilesLayer[boardX,boardY] = false;
				
				AudioController.Play("Erase");
				// The erase and redraw calls come after the layer is cleared, so they draw from
				// the updated data.
				EraseQuadTiles(boardX,boardY);
				DrawQuadTiles(boardX,boardY);
				if(LevelData.dataObjectsLayer[boardX,boardY] != "0-0-0-1"){
					DetectItem(boardX,boardY);
					DestroyItem(boardX,boardY);
				}
			}else if(LevelData.dataSpecialTilesLayer[boardX,boardY] != 0){
				
				// The wall type is saved before the cell is zeroed, because the erase and redraw
				// calls need the old type.
				int whatType = LevelData.dataSpecialTilesLayer[boardX,boardY];
				LevelData.dataSpecialTilesLayer[boardX,boardY] = 0;
				LevelData.dataObjectsLayer[boardX,boardY] = "0-0-0-1";
				
				AudioController.Play("Erase");
				EraseQuadWalls(boardX,boardY,whatType);	
				DrawQuadWalls(boardX,boardY,whatType);
			}
		}
		// Restores the idle look when the right button is not held and neither tool 2 nor 6 is
		// active. The cursor goes back to activeColor (left alone during a move) and the Eraser
		// icon is dimmed to half alpha. Only the mouse button is checked here, not Delete.
		if((!Input.GetMouseButton(1) && activeButton != 2 && activeButton != 6) && !GlobalData.questionAsk){
			GameObject temp = GameObject.Find("Eraser");
			if(!GlobalData.moveState){
				cursor.GetComponent<tk2dSprite>().color = activeColor;
			}
			tk2dSprite mySprite = temp.GetComponent<tk2dSprite>();
			mySprite.color = new Color (1f, 1f, 1f, 0.5f);
		}
	}
	
	void Randomize ()
	{
		// validCounter is summed from objNumToPlace types 0 to 6 right after this InitNumbers call
		// and is not recomputed after the second call below.
		if(!GlobalData.moveState && !GlobalData.questionAsk) InitNumbers();
		int validCounter = 0;
		for(int forEquip = 0; forEquip < 7; forEquip++){
			validCounter = validCounter + objNumToPlace[forEquip];
		}
		if(!GlobalData.moveState && !GlobalData.questionAsk){
			AudioController.Play("Dices");
			
			// TestAvailableTiles fills availableTilesX/Y with compte candidate cells. tempQueue
			// holds their indices 0..compte-1, and each placement removes one, so no cell is used
			// twice.
			TestAvailableTiles();
			List<int> tempQueue = new List<int>();
			tempQueue.Clear();
			for(int i = 0; i < compte; i++){
				tempQueue.Add(i);
			}
			
			// The board and counts are cleared and reinitialised before anything is placed, so the
			// decrements below start from full stock.
			InitDestroyMobItems();
			InitDestroyTiles();
			
			InitNumbers();
			LevelData.InitDataObjectsLayers();
			
			if(activeButton == 3){
				RestoreSubButtonMobs();
				testMobsColor();
				refreshMobsColor();
			}
			if(activeButton == 4){
				RestoreSubButtonObjs();
				testObjsColor();
				refreshObjsColor();
			}
			
			int tileX = 0;
			int tileY = 0;
			int secure = 0;
			int lvlPicked = 1;
			int itemPicked = 1;
		
			totalMobsPlaced = 0;
			totalObjsPlaced = 0;
			
			System.Random random = new System.Random();
			bool player = false;
			bool next1 = false;
			bool next2 = false;
			bool next3 = false;
			bool firstPart = true;
			bool secondPart = true;
			
			int tableSetter;
			int tableSetterSecondPart;
			// These are the mob levels at which the placement slots hand over: size 1 gives 3 and
			// 5, size 2 gives 5 and 9, size 3 gives 7 and 13, and any other size falls back to 3
			// and 5.
			switch(GlobalData.DUNGEON_SIZE){
				case 1:
		        	tableSetter = 3;
					tableSetterSecondPart = 5;
					break;
				case 2:
					tableSetter = 5;
					tableSetterSecondPart = 9;
					break;
				case 3:
					tableSetter = 7;
					tableSetterSecondPart = 13;
					break;
				default:
					tableSetter = 3;
					tableSetterSecondPart = 5;
					break;
			}
			
			// The first pass places item types 6, 7 and 5 once each, one in each third of the
			// remaining queue. secure counts every placement so far, so this loop ends after
			// three.
			while(secure != 3){
				if(tempQueue.Count == 0){
					break;
				}
				// This picks from thirds of the queue. With 30 entries part is 10, and Unity's
				// integer Random.Range excludes its max, so pick1 is 1..9 (positions 0..8). With
				// 29 left, randomIndex2 is 20 and pick2 is 10..19. With 28 left, randomIndex3 is
				// 30, clamped to 27, so pick3 is 20..26. Picks are 1-based, hence the -1 on every
				// index.
				float part = Mathf.Ceil((float)tempQueue.Count/3);
				int randomIndex1=Mathf.RoundToInt(part);
				int randomPick1 = Random.Range(1,randomIndex1);
				tileX = availableTilesX[tempQueue[randomPick1-1]];
				tileY = availableTilesY[tempQueue[randomPick1-1]];
				tempQueue.RemoveAt(randomPick1-1);
				
				// Cell strings are built as category-type-level-fourth field; the fixed items use
				// level 0 and 1 as the fourth field.
				LevelData.dataObjectsLayer[tileX,tileY] = "ITEM-6-0-1";
				objNumToPlace[6]--;
				secure++;
				totalObjsPlaced++;
				if(tempQueue.Count == 0){
					break;
				}
				
				int randomIndex2=randomIndex1+randomIndex1;
				randomIndex2=(randomIndex2 >= tempQueue.Count)?tempQueue.Count-1:randomIndex2;
				randomIndex2=(randomIndex2 < 1)?1:randomIndex2;
				int randomPick2 = Random.Range(randomIndex1,randomIndex2);
				tileX = availableTilesX[tempQueue[randomPick2-1]];
				tileY = availableTilesY[tempQueue[randomPick2-1]];
				tempQueue.RemoveAt(randomPick2-1);
				
				LevelData.dataObjectsLayer[tileX,tileY] = "ITEM-7-0-1";
				objNumToPlace[7]--;
				secure++;
				totalObjsPlaced++;
				if(tempQueue.Count == 0){
					break;
				}
				
				int randomIndex3=randomIndex2+randomIndex1;
				randomIndex3=(randomIndex3 >= tempQueue.Count)?tempQueue.Count-1:randomIndex3;
				randomIndex3=(randomIndex3 < 1)?1:randomIndex3;
				int randomPick3 = Random.Range(randomIndex2,randomIndex3);
				tileX = availableTilesX[tempQueue[randomPick3-1]];
				tileY = availableTilesY[tempQueue[randomPick3-1]];
				tempQueue.RemoveAt(randomPick3-1);
				
				LevelData.dataObjectsLayer[tileX,tileY] = "ITEM-5-0-1";
				objNumToPlace[5]--;
				secure++;
				totalObjsPlaced++;
			}
			
			// The second pass places three more type 0 items the same way, bringing secure to 6.
			while(secure != 6){
				if(tempQueue.Count == 0){
					break;
				}
				float part = Mathf.Ceil((float)tempQueue.Count/3);
				int randomIndex1=Mathf.RoundToInt(part);
				int randomPick1 = Random.Range(1,randomIndex1);
				tileX = availableTilesX[tempQueue[randomPick1-1]];
				tileY = availableTilesY[tempQueue[randomPick1-1]];
				tempQueue.RemoveAt(randomPick1-1);
				
				LevelData.dataObjectsLayer[tileX,tileY] = "ITEM-0-0-1";
				objNumToPlace[0]--;
				secure++;
				totalObjsPlaced++;
				if(tempQueue.Count == 0){
					break;
				}
				
				int randomIndex2=randomIndex1+randomIndex1;
				randomIndex2=(randomIndex2 >= tempQueue.Count)?tempQueue.Count-1:randomIndex2;
				randomIndex2=(randomIndex2 < 1)?1:randomIndex2;
				int randomPick2 = Random.Range(randomIndex1,randomIndex2);
				tileX = availableTilesX[tempQueue[randomPick2-1]];
				tileY = availableTilesY[tempQueue[randomPick2-1]];
				tempQueue.RemoveAt(randomPick2-1);
				
				LevelData.dataObjectsLayer[tileX,tileY] = "ITEM-0-0-1";
				objNumToPlace[0]--;
				secure++;
				totalObjsPlaced++;
				if(tempQueue.Count == 0){
					break;
				}
				
				int randomIndex3=randomIndex2+randomIndex1;
				randomIndex3=(randomIndex3 >= tempQueue.Count)?tempQueue.Count-1:randomIndex3;
				randomIndex3=(randomIndex3 < 1)?1:randomIndex3;
				int randomPick3 = Random.Range(randomIndex2,randomIndex3);
				tileX = availableTilesX[tempQueue[randomPick3-1]];
				tileY = availableTilesY[tempQueue[randomPick3-1]];
				tempQueue.RemoveAt(randomPick3-1);
				
				LevelData.dataObjectsLayer[tileX,tileY] = "ITEM-0-0-1";
				objNumToPlace[0]--;
				secure++;
				totalObjsPlaced++;
			}
			
			// The main pass runs until secure reaches totalMobs plus validCounter or the queue
			// empties. Each of the three slots alternates mobs and items through its flag (player,
			// next2, next3): placing a mob sets the flag so the slot's next placement is an item,
			// and placing an item clears it. When a slot's branch places nothing, its tile stays
			// in the queue.
			while(secure != totalMobs+validCounter){
				if(tempQueue.Count == 0){
					break;
				}
				float part = Mathf.Ceil((float)tempQueue.Count/3);
				int randomIndex1=Mathf.RoundToInt(part);
				int randomPick1 = Random.Range(1,randomIndex1);
				tileX = availableTilesX[tempQueue[randomPick1-1]];
				tileY = availableTilesY[tempQueue[randomPick1-1]];
				// In slot 1, only items are placed once all mobs are placed or next1 is set, and
				// only mobs once all items are placed.
				if(totalObjsPlaced == validCounter){
					player = false;
				}
				if(totalMobsPlaced == totalMobs || next1){
					player = true;
				}
				if(!player && !(totalMobsPlaced == totalMobs)){
					// Levels are used in order from 1; lvlPicked advances by at most one per
					// attempt, when the current level has run out.
					if(mobLevels[lvlPicked-1] == 0){
						lvlPicked++;
					}
					// Reaching tableSetter ends mob placement in this slot and clears firstPart,
					// which allows the second slot to place mobs.
					if(lvlPicked == tableSetter){
						next1 = true;
						firstPart = false;
					}
					if(!next1){
						// The mob format is random in 0..maxMobType-3, because System.Random.Next
						// excludes its bound. The level is lvlPicked and the fourth field is
						// randomPlace.
						int randomFormat = random.Next(maxMobType-2);
						LevelData.dataObjectsLayer[tileX,tileY] = "MOB-"+randomFormat+"-"+lvlPicked+"-"+randomPlace+"";
						mobLevels[lvlPicked-1]--;
						totalMobsPlaced++;
						player = true;
						tempQueue.RemoveAt(randomPick1-1);
						secure++;
					}
				}else if(player && !(totalObjsPlaced == validCounter)){
					// Item types are also used in order, from itemPicked 1; it advances by one
					// when the current type is out.
					if(objNumToPlace[itemPicked] == 0){
						itemPicked++;
					}
					LevelData.dataObjectsLayer[tileX,tileY] = "ITEM-"+itemPicked+"-0-"+randomPlace+"";
					objNumToPlace[itemPicked]--;
					totalObjsPlaced++;
					player = false;
					tempQueue.RemoveAt(randomPick1-1);
					secure++;
				}
				if(tempQueue.Count == 0){
					break;
				}
				
				int randomIndex2=randomIndex1+randomIndex1;
				randomIndex2=(randomIndex2 >= tempQueue.Count)?tempQueue.Count-1:randomIndex2;
				randomIndex2=(randomIndex2 < 1)?1:randomIndex2;
				int randomPick2 = Random.Range(randomIndex1,randomIndex2);
				tileX = availableTilesX[tempQueue[randomPick2-1]];
				tileY = availableTilesY[tempQueue[randomPick2-1]];
				if(totalObjsPlaced == validCounter){
					next2 = false;
				}
				// Slot 2 is held to items while firstPart is true, and its item branch also
				// requires secondPart to be false.
				if(totalMobsPlaced == totalMobs || firstPart){
					next2 = true;
				}
				if(!next2 && !(totalMobsPlaced == totalMobs)){
					if(!firstPart){
						if(mobLevels[lvlPicked-1] == 0){
							lvlPicked++;
						}
						// Reaching tableSetterSecondPart sets firstPart again and clears
						// secondPart, which stops mobs in this slot and allows the third slot to
						// place mobs.
						if(lvlPicked == tableSetterSecondPart){
							firstPart = true;
							secondPart = false;
						}
						if(!firstPart){
							int randomFormat = random.Next(maxMobType-2);
							LevelData.dataObjectsLayer[tileX,tileY] = "MOB-"+randomFormat+"-"+lvlPicked+"-"+randomPlace+"";
							mobLevels[lvlPicked-1]--;
							totalMobsPlaced++;
							next2 = true;
							tempQueue.RemoveAt(randomPick2-1);
							secure++;
						}
					}
				}else if(next2 && !(totalObjsPlaced == validCounter) && !secondPart){
					if(objNumToPlace[itemPicked] == 0){
						itemPicked++;
					}
					LevelData.dataObjectsLayer[tileX,tileY] = "ITEM-"+itemPicked+"-0-"+randomPlace+"";
					objNumToPlace[itemPicked]--;
					totalObjsPlaced++;
					next2 = false;
					tempQueue.RemoveAt(randomPick2-1);
					secure++;
				}
				if(tempQueue.Count == 0){
					break;
				}
				
				int randomIndex3=randomIndex2+randomIndex1;
				randomIndex3=(randomIndex3 >= tempQueue.Count)?tempQueue.Count-1:randomIndex3;
				randomIndex3=(randomIndex3 < 1)?1:randomIndex3;
				int randomPick3 = Random.Range(randomIndex2,randomIndex3);
				tileX = availableTilesX[tempQueue[randomPick3-1]];
				tileY = availableTilesY[tempQueue[randomPick3-1]];
				if(totalObjsPlaced == validCounter){
					next3 = false;
				}
				// Slot 3 is held to items until secondPart is cleared, although lvlPicked can
				// still advance here while it is set.
				if(totalMobsPlaced == totalMobs || secondPart){
					next3 = true;
				}
				if(!next3 && !(totalMobsPlaced == totalMobs)){
					if(mobLevels[lvlPicked-1] == 0){
						lvlPicked++;
					}
					if(!secondPart){
						int randomFormat = random.Next(maxMobType-2);
						LevelData.dataObjectsLayer[tileX,tileY] = "MOB-"+randomFormat+"-"+lvlPicked+"-"+randomPlace+"";
						mobLevels[lvlPicked-1]--;
						totalMobsPlaced++;
						next3 = true;
						tempQueue.RemoveAt(randomPick3-1);
						secure++;
					}
				}else if(next3 && !(totalObjsPlaced == validCounter)){
					if(objNumToPlace[itemPicked] == 0){
						itemPicked++;
					}
					LevelData.dataObjectsLayer[tileX,tileY] = "ITEM-"+itemPicked+"-0-"+randomPlace+"";
					objNumToPlace[itemPicked]--;
					totalObjsPlaced++;
					next3 = false;
					tempQueue.RemoveAt(randomPick3-1);
					secure++;
				}
			}

			redrawIcon = true;
	
			// The player is written last at GlobalData.PlayerPosX/Y, overwriting anything placed
			// on that cell, before InitTiles and InitObjects run.
			LevelData.dataObjectsLayer[GlobalData.PlayerPosX,GlobalData.PlayerPosY] = "PLAYER-0-1-0";
				
			InitTiles();
			InitObjects();
			testMobsColor();
			testObjsColor();
				
			// Refreshes whichever panel is open with the new stock, as in DestroyItem.
			if(activeButton == 3){
				GameObject tempNumber = GameObject.Find("TextToPlaceMobs");
				RestoreSubButtonMobs();
				if(limitedItems){
					tempNumber.GetComponent<tk2dTextMesh>().text = mobLevels[baseLevelSelected-1]+" TO PLACE"; 
					tempNumber.GetComponent<tk2dTextMesh>().Commit();
				}else{
					tempNumber.GetComponent<tk2dTextMesh>().text = "Player lvl "+lvlXpReached; 
					tempNumber.GetComponent<tk2dTextMesh>().Commit();
				}
				refreshMobsColor();
			}
			if(activeButton == 4){
				GameObject tempNumber = GameObject.Find("TextToPlaceObjs");
				RestoreSubButtonObjs();
				if(limitedItems){
					tempNumber.GetComponent<tk2dTextMesh>().text = objNumToPlace[objSelected]+" TO PLACE"; 
					tempNumber.GetComponent<tk2dTextMesh>().Commit();
				}else{
					tempNumber.GetComponent<tk2dTextMesh>().text = "Player lvl "+lvlXpReached; 
					tempNumber.GetComponent<tk2dTextMesh>().Commit();
				}
				refreshObjsColor();
			}
		}
	}
	
	/// <summary>
	/// On a confirmed trash, questionAsk is cleared before the Editor scene reloads, because
	/// GlobalData's static fields survive the load and would otherwise keep input blocked.
	/// </summary>
	private void EraseYes ()
	{
		GlobalData.questionAsk = false;
		Application.LoadLevel("Editor");
	}
	
	/// <summary>
	/// On a declined trash, the dialog closes and the Trash icon returns to full opacity.
	/// </summary>
	private void EraseNo ()
	{
		GlobalData.questionAsk = false;
		Destroy(myQuestion);
		GameObject temp = GameObject.Find("Trash");
		temp.GetComponent<tk2dSprite>().color = new Color (1f, 1f, 1f, 1f);
	}
	
	/// <summary>
	/// Opens the trash confirmation dialog once, since questionAsk blocks a second dialog and
	/// EraseYes and EraseNo both clear it. The Yes and No buttons found in the new dialog get
	/// editorM as their target.
	/// </summary>
	private void TrashClick ()
	{
		if(!GlobalData.questionAsk){
			GlobalData.questionAsk = true;
			myQuestion = Instantiate(EditorData.editorPrefabs[11], transform.position, transform.rotation) as GameObject;
			myQuestion.transform.position = emptyQuestion.transform.position;
			
			GameObject SpriteOui = GameObject.Find("SpriteYes");
			GameObject SpriteNon = GameObject.Find("SpriteNo");
			
			SpriteOui.GetComponent<tk2dButton>().targetObject = editorM;
			SpriteNon.GetComponent<tk2dButton>().targetObject = editorM;
		}
	}
	
	/// <summary>
	/// Opens the pencil drop-down: it sets questionAsk and questionPencil, hides the cursor with
	/// zero alpha and swaps the background states. Four option icons are instantiated from
	/// EditorData.editorPrefabs at numiPencil[menuPencil[i]-1], where menuPencil holds 1-based
	/// entries. They are parented to the PencilA to PencilD markers as pencil1 to pencil4.
	/// </summary>
	private void SelectPencil ()
	{
		if(!GlobalData.questionAsk && !GlobalData.moveState){
			fondNoir.SetActive(true);
			GlobalData.questionAsk = true;
			questionPencil = true;
			cursor.GetComponent<tk2dSprite>().color = new Color (1f, 1f, 1f, 0f);
			FondEraserSelected.SetActive(false);
			FondEraserSelectedOff.SetActive(true);
			FondPencilSelectedOff.SetActive(false);
			FondPencilSelected.SetActive(false);
			FondPencilDropDown.SetActive(true);
			
			FondPencilSelector.transform.localPosition = new Vector3(0,-72f,-2);
			
			GameObject Position = GameObject.Find("PencilAPos"); 
			GameObject PositionTools = Instantiate(EditorData.editorPrefabs[numiPencil[menuPencil[0]-1]], Position.transform.position, Position.transform.rotation) as GameObject;
			PositionTools.transform.parent = Position.transform;
			PositionTools.name = "pencil1";
			
			Position = GameObject.Find("PencilBPos"); 
			PositionTools = Instantiate(EditorData.editorPrefabs[numiPencil[menuPencil[1]-1]], Position.transform.position, Position.transform.rotation) as GameObject;
			PositionTools.transform.parent = Position.transform;
			PositionTools.name = "pencil2";
			
			Position = GameObject.Find("PencilCPos"); 
			PositionTools = Instantiate(EditorData.editorPrefabs[numiPencil[menuPencil[2]-1]], Position.transform.position, Position.transform.rotation) as GameObject;
			PositionTools.transform.parent = Position.transform;
			PositionTools.name = "pencil3";
			
			Position = GameObject.Find("PencilDPos"); 
			PositionTools = Instantiate(EditorData.editorPrefabs[numiPencil[menuPencil[3]-1]], Position.transform.position, Position.transform.rotation) as GameObject;
			PositionTools.transform.parent = Position.transform;
			PositionTools.name = "pencil4";
		}
	}
	
	/// <summary>
	/// Eraser version of SelectPencil, with two options, eraser1 and eraser2, taken from numiEraser
	/// and menuEraser.
	/// </summary>
	private void SelectEraser ()
	{
		if(!GlobalData.questionAsk && !GlobalData.moveState){
			fondNoir.SetActive(true);
			GlobalData.questionAsk = true;
			questionEraser = true;
			cursor.GetComponent<tk2dSprite>().color = new Color (1f, 1f, 1f, 0f);
			FondPencilSelected.SetActive(false);
			FondPencilSelectedOff.SetActive(true);
			FondEraserSelected.SetActive(false);
			FondEraserSelectedOff.SetActive(false);
			FondEraserDropDown.SetActive(true);
			
			FondEraserSelector.transform.localPosition = new Vector3(0,-72f,-2);
			
			GameObject Position = GameObject.Find("EraserAPos"); 
			GameObject PositionTools = Instantiate(EditorData.editorPrefabs[numiEraser[menuEraser[0]-1]], Position.transform.position, Position.transform.rotation) as GameObject;
			PositionTools.transform.parent = Position.transform;
			PositionTools.name = "eraser1";
			
			Position = GameObject.Find("EraserBPos"); 
			PositionTools = Instantiate(EditorData.editorPrefabs[numiEraser[menuEraser[1]-1]], Position.transform.position, Position.transform.rotation) as GameObject;
			PositionTools.transform.parent = Position.transform;
			PositionTools.name = "eraser2";
		}
	}
	
	/// <summary>
	/// Replaces the DungeonType button with menu prefab 13, named DungeonTypeOn and parented to
	/// Anchor. It then wires the six Type buttons to editorM and sets their sprites from
	/// numiType[menuType[i]-1], keeping the found objects in paperPos and positionPaper.
	/// </summary>
	private void SelectDungeonType ()
	{
		if(!GlobalData.questionAsk && !GlobalData.moveState){
			fondNoir.SetActive(true);
			GlobalData.questionAsk = true;
			questionType = true;
			cursor.GetComponent<tk2dSprite>().color = new Color (1f, 1f, 1f, 0f);
			GameObject DonjonType = GameObject.Find("DungeonType");
			myQuestion = Instantiate(EditorData.editorPrefabs[13], DonjonType.transform.position, transform.rotation) as GameObject;
			myQuestion.transform.parent = Anchor.transform;
			Destroy(DonjonType);
			myQuestion.transform.name = "DungeonTypeOn";
			paperPos[0] = GameObject.Find("Type1");
			paperPos[0].GetComponent<tk2dButtonTooltip>().targetObject = editorM;
			paperPos[1] = GameObject.Find("Type2");
			paperPos[1].GetComponent<tk2dButtonTooltip>().targetObject = editorM;
			paperPos[2] = GameObject.Find("Type3");
			paperPos[2].GetComponent<tk2dButtonTooltip>().targetObject = editorM;
			paperPos[3] = GameObject.Find("Type4");
			paperPos[3].GetComponent<tk2dButtonTooltip>().targetObject = editorM;
			paperPos[4] = GameObject.Find("Type5");
			paperPos[4].GetComponent<tk2dButtonTooltip>().targetObject = editorM;
			paperPos[5] = GameObject.Find("Type6");
			paperPos[5].GetComponent<tk2dButtonTooltip>().targetObject = editorM;
			positionPaper = GameObject.Find("PositionType");
			
			paperPos[0].GetComponent<tk2dSprite>().spriteId = numiType[menuType[0]-1];
			paperPos[1].GetComponent<tk2dSprite>().spriteId = numiType[menuType[1]-1];
			paperPos[2].GetComponent<tk2dSprite>().spriteId = numiType[menuType[2]-1];
			paperPos[3].GetComponent<tk2dSprite>().spriteId = numiType[menuType[3]-1];
			paperPos[4].GetComponent<tk2dSprite>().spriteId = numiType[menuType[4]-1];
			paperPos[5].GetComponent<tk2dSprite>().spriteId = numiType[menuType[5]-1];
		}
	}
	
	/// <summary>
	/// Floor menu on the same pattern with two options. numiFloor is indexed by option and by the
	/// 1-based DUNGEON_ZONE, so zone 1 uses column 0.
	/// </summary>
	private void SelectDungeonFloor ()
	{
		if(!GlobalData.questionAsk && !GlobalData.moveState){
			fondNoir.SetActive(true);
			GlobalData.questionAsk = true;
			questionFloor = true;
			cursor.GetComponent<tk2dSprite>().color = new Color (1f, 1f, 1f, 0f);
			GameObject DonjonSol = GameObject.Find("DungeonFloor");
			myQuestion = Instantiate(EditorData.editorPrefabs[33], DonjonSol.transform.position, DonjonSol.transform.rotation) as GameObject;
			myQuestion.transform.parent = Anchor.transform;
			myQuestion.transform.name = "DungeonFloorOn";
			Destroy(DonjonSol);
			positionFloor = GameObject.Find("PositionFloor");
			floorPos[0] = GameObject.Find("Floor1");
			floorPos[0].GetComponent<tk2dButtonTooltip>().targetObject = editorM;
			floorPos[1] = GameObject.Find("Floor2");
			floorPos[1].GetComponent<tk2dButtonTooltip>().targetObject = editorM;
			
			floorPos[0].GetComponent<tk2dSprite>().spriteId = numiFloor[menuFloor[0]-1,GlobalData.DUNGEON_ZONE-1];
			floorPos[1].GetComponent<tk2dSprite>().spriteId = numiFloor[menuFloor[1]-1,GlobalData.DUNGEON_ZONE-1];
		}
	}
	
	/// <summary>
	/// Mode menu on the same pattern, with two options from numiMode and menuMode.
	/// </summary>
	private void SelectDungeonMode ()
	{
		if(!GlobalData.questionAsk && !GlobalData.moveState){
			fondNoir.SetActive(true);
			GlobalData.questionAsk = true;
			questionMode = true;
			cursor.GetComponent<tk2dSprite>().color = new Color (1f, 1f, 1f, 0f);
			GameObject DonjonMode = GameObject.Find("DungeonMode");
			myQuestion = Instantiate(EditorData.editorPrefabs[35], DonjonMode.transform.position, DonjonMode.transform.rotation) as GameObject;
			myQuestion.transform.parent = Anchor.transform;
			myQuestion.transform.name = "DungeonModeOn";
			Destroy(DonjonMode);
			positionMode = GameObject.Find("PositionMode");
			modePos[0] = GameObject.Find("Mode1");
			modePos[0].GetComponent<tk2dButtonTooltip>().targetObject = editorM;
			modePos[1] = GameObject.Find("Mode2");
			modePos[1].GetComponent<tk2dButtonTooltip>().targetObject = editorM;
			
			modePos[0].GetComponent<tk2dSprite>().spriteId = numiMode[menuMode[0]-1];
			modePos[1].GetComponent<tk2dSprite>().spriteId = numiMode[menuMode[1]-1];
		}
	}
}
