/*
 * Handles the level editor's left-button tools: single-cell and 2×2 erasers, item placing, moving
 * and toggling, and the rebuild of the tile visuals after an erase. Each tool calls detectLocation
 * first, which turns the pointer position into the shared fields boardX/boardY and moves the
 * cursor. The tool then reads and writes the LevelData layers at that cell. A tile erase clears
 * the cell's flag in dataTilesLayer, then calls EraseQuadTiles, then DrawQuadTiles, and that order
 * matters because the redraw reads the updated flags. During an item move, GlobalData.moveState,
 * toMove and detectedObject are shared between DrawItems and detectLocation.
 */
using UnityEngine;

public partial class EditorManager : MonoBehaviour {

	/// <summary>
	/// Single-cell eraser. It runs only while the left button is held and the pointer is below
	/// dontGoX and dontGoY. The first matching case wins: trash an object on an untiled cell, clear
	/// a floor tile and any object on it, or clear a wall value. Because the cases form an else-if
	/// chain, at most one layer of the cell is cleared per call. "0-0-0-1" is the value written
	/// into dataObjectsLayer when a wall is cleared, and it is the value DrawItems requires before
	/// placing, so it works as the empty-slot marker.
	/// </summary>
	void DestroyTiles() {
		detectLocation ();
		// Objects are trashed only on cells whose special value is 0 or 3, and a cell holding
		// "PLAYER-0-1-0" is never trashed by this branch.
		if(Input.GetMouseButton(0) && 
		   ! LevelData.dataTilesLayer[boardX, boardY] && 
		   (LevelData.dataSpecialTilesLayer[boardX, boardY] == 0 || LevelData.dataSpecialTilesLayer[boardX, boardY] == 3) && 
		   LevelData.dataObjectsLayer[boardX, boardY] != "0-0-0-1" && 
		   LevelData.dataObjectsLayer[boardX, boardY] != "PLAYER-0-1-0" && 
		   !GlobalData.questionAsk  	&& 
		   Input.mousePosition.x < dontGoX && 
		   Input.mousePosition.y < dontGoY ){ 
			AudioController.Play ("Trash");
			DetectItem(boardX, boardY);
			DestroyItem(boardX, boardY);
		} else if(Input.GetMouseButton(0) && 
		          LevelData.dataTilesLayer[boardX, boardY] && 
		          	Input.mousePosition.x < dontGoX && 
		   			Input.mousePosition.y < dontGoY) { 
			// The flag is cleared before the redraw because DrawQuadTiles rebuilds the
			// neighbouring quads from dataTilesLayer. EraseQuadTiles must run first, since
			// DrawQuadTiles creates new objects under the same "tile_i_o" names without removing
			// old ones.
			LevelData.dataTilesLayer[boardX, boardY] = false;
			AudioController.Play ("Erase");
			EraseQuadTiles(boardX, boardY);
			DrawQuadTiles(boardX, boardY);
			if(LevelData.dataObjectsLayer[boardX, boardY] != "0-0-0-1"){
				DetectItem(boardX, boardY);
				DestroyItem(boardX, boardY);
			} 
		} else if(Input.GetMouseButton(0) &&  
		          	LevelData.dataSpecialTilesLayer[boardX, boardY] != 0 && 
		          		Input.mousePosition.x < dontGoX && 
		   				Input.mousePosition.y < dontGoY){
			// The old wall value is saved because EraseQuadWalls and DrawQuadWalls receive it
			// after the layer has already been set to 0.
			int wall = LevelData.dataSpecialTilesLayer[boardX, boardY];
			LevelData.dataSpecialTilesLayer[boardX, boardY] = 0;
			LevelData.dataObjectsLayer[boardX, boardY] = "0-0-0-1";
			AudioController.Play ("Erase");
			EraseQuadWalls(boardX, boardY, wall);
			DrawQuadWalls(boardX, boardY, wall);
		}
	}
	/// <summary>
	/// 2×2 eraser. The single-cell logic runs on the cell under the pointer, then separately on the
	/// cells at +1 in x, +1 in y and +1 in both. Each block is its own else-if chain, so one call
	/// can clear up to four cells. For a shifted cell, the screen bound test adds 64 to the pointer
	/// coordinate on the shifted axis. In the neighbour blocks, objects are trashed only when the
	/// special value is exactly 0.
	/// </summary>
	void DestroyTiles4() {
		detectLocation ();
		if(Input.GetMouseButton(0)) {
			//esquerra
			if(! LevelData.dataTilesLayer[boardX, boardY] && 
			   (LevelData.dataSpecialTilesLayer[boardX, boardY] == 0 || LevelData.dataSpecialTilesLayer[boardX, boardY] == 3) && 
			   LevelData.dataObjectsLayer[boardX, boardY] != "0-0-0-1" && 
			   LevelData.dataObjectsLayer[boardX, boardY] != "PLAYER-0-1-0" && 
			   !GlobalData.questionAsk  	&& 
				Input.mousePosition.x < dontGoX && 
				Input.mousePosition.y < dontGoY ){ 
				AudioController.Play ("Trash");
				DetectItem(boardX, boardY);
				DestroyItem(boardX, boardY);
			} else if(LevelData.dataTilesLayer[boardX, boardY] && 
			          	Input.mousePosition.x < dontGoX && 
			   			Input.mousePosition.y < dontGoY) { 
				LevelData.dataTilesLayer[boardX, boardY] = false;
				AudioController.Play ("Erase");
				EraseQuadTiles(boardX, boardY);
				DrawQuadTiles(boardX, boardY);
				if(LevelData.dataObjectsLayer[boardX, boardY] != "0-0-0-1"){
					DetectItem(boardX, boardY);
					DestroyItem(boardX, boardY);
				} 
			} else if(LevelData.dataSpecialTilesLayer[boardX, boardY] != 0 && 
			          	Input.mousePosition.x < dontGoX && 
			   			Input.mousePosition.y < dontGoY){
				int wall = LevelData.dataSpecialTilesLayer[boardX, boardY];
				LevelData.dataSpecialTilesLayer[boardX, boardY] = 0;
				LevelData.dataObjectsLayer[boardX, boardY] = "0-0-0-1";
				AudioController.Play ("Erase");
				EraseQuadWalls(boardX, boardY, wall);
				DrawQuadWalls(boardX, boardY, wall);
			}

			//dreta
			if(! LevelData.dataTilesLayer[boardX + 1, boardY] && 
			   LevelData.dataSpecialTilesLayer[boardX + 1, boardY] == 0 && 
			   LevelData.dataObjectsLayer[boardX + 1, boardY] != "0-0-0-1" && 
			   LevelData.dataObjectsLayer[boardX + 1, boardY] != "PLAYER-0-1-0" && 
			   !GlobalData.questionAsk  	&& 
				Input.mousePosition.x + 64 < dontGoX && 
				Input.mousePosition.y < dontGoY ){ 
				AudioController.Play ("Trash");
				DetectItem(boardX + 1, boardY);
				DestroyItem(boardX + 1, boardY);
			} else if(LevelData.dataTilesLayer[boardX + 1, boardY] && 
			          	Input.mousePosition.x + 64 < dontGoX && 
			   			Input.mousePosition.y < dontGoY && 
				        boardX + 2 < GlobalData.COLUMNS) { 
				// This branch's test boardX + 2 < COLUMNS keeps the redraw in range. DrawQuadTiles
				// reads column valueX + 1, which here is boardX + 2. detectLocation only clamps
				// boardX to COLUMNS - 2, so with COLUMNS 20 and boardX 18 the tile at column 19 is
				// left alone.
				LevelData.dataTilesLayer[boardX + 1, boardY] = false;
				AudioController.Play ("Erase");
				EraseQuadTiles(boardX + 1, boardY);
				DrawQuadTiles(boardX + 1, boardY);
				if(LevelData.dataObjectsLayer[boardX + 1, boardY] != "0-0-0-1"){
					DetectItem(boardX + 1, boardY);
					DestroyItem(boardX + 1, boardY);
				} 
			} else if(LevelData.dataSpecialTilesLayer[boardX + 1, boardY] != 0 && 
			          	Input.mousePosition.x < dontGoX && 
			   			Input.mousePosition.y < dontGoY && 
				        boardX + 2 < GlobalData.COLUMNS){
				int wall = LevelData.dataSpecialTilesLayer[boardX + 1, boardY];
				LevelData.dataSpecialTilesLayer[boardX + 1, boardY] = 0;
				AudioController.Play ("Erase");
				LevelData.dataObjectsLayer[boardX + 1, boardY] = "0-0-0-1";
				EraseQuadWalls(boardX + 1, boardY, wall);
				DrawQuadWalls(boardX + 1, boardY, wall);
			}

			//antiba
			if(! LevelData.dataTilesLayer[boardX, boardY + 1] && 
			   LevelData.dataSpecialTilesLayer[boardX, boardY + 1] == 0 && 
			   LevelData.dataObjectsLayer[boardX, boardY + 1] != "0-0-0-1" && 
			   LevelData.dataObjectsLayer[boardX, boardY + 1] != "PLAYER-0-1-0" && 
			   !GlobalData.questionAsk  	&& 
				Input.mousePosition.x < dontGoX && 
				Input.mousePosition.y + 64 < dontGoY ){ 
				AudioController.Play ("Trash");
				DetectItem(boardX, boardY + 1);
				DestroyItem(boardX, boardY + 1);
			} else if(LevelData.dataTilesLayer[boardX, boardY + 1] && 
			          	Input.mousePosition.x < dontGoX && 
			   			Input.mousePosition.y + 64 < dontGoY && 
				        boardY + 2 < GlobalData.ROWS) { 
				// Same guard for rows: boardY + 2 < ROWS keeps DrawQuadTiles' o + 1 inside the
				// array.
				LevelData.dataTilesLayer[boardX, boardY + 1] = false;
				AudioController.Play ("Erase");
				EraseQuadTiles(boardX, boardY + 1);
				DrawQuadTiles(boardX, boardY + 1);
				if(LevelData.dataObjectsLayer[boardX, boardY + 1] != "0-0-0-1"){
					DetectItem(boardX, boardY + 1);
					DestroyItem(boardX, boardY + 1);
				} 
			} else if(LevelData.dataSpecialTilesLayer[boardX, boardY + 1] != 0 && 
			          	Input.mousePosition.x < dontGoX && 
			   			Input.mousePosition.y < dontGoY && 
				        boardY + 2 < GlobalData.ROWS){
				int wall = LevelData.dataSpecialTilesLayer[boardX, boardY + 1];
				LevelData.dataSpecialTilesLayer[boardX, boardY + 1] = 0;
				AudioController.Play ("Erase");
				LevelData.dataObjectsLayer[boardX, boardY + 1] = "0-0-0-1";
				EraseQuadWalls(boardX, boardY + 1, wall);
				DrawQuadWalls(boardX, boardY + 1, wall);
			}

			//ESQUINA
			if(! LevelData.dataTilesLayer[boardX + 1, boardY + 1] && 
			   LevelData.dataSpecialTilesLayer[boardX + 1, boardY + 1] == 0 && 
			   LevelData.dataObjectsLayer[boardX + 1, boardY + 1] != "0-0-0-1" && 
			   LevelData.dataObjectsLayer[boardX + 1, boardY + 1] != "PLAYER-0-1-0" && 
			   !GlobalData.questionAsk  	&& 
				Input.mousePosition.x + 64 < dontGoX && 
				Input.mousePosition.y + 64 < dontGoY ){ 
				AudioController.Play ("Trash");
				DetectItem(boardX + 1, boardY + 1);
				DestroyItem(boardX + 1, boardY + 1);
			} else if(LevelData.dataTilesLayer[boardX + 1, boardY + 1] && 
			          	Input.mousePosition.x + 64 < dontGoX && 
			   			Input.mousePosition.y + 64 < dontGoY && 
				        boardX + 2 < GlobalData.COLUMNS && 
				        boardY + 2 < GlobalData.ROWS) { 
				// The corner needs both guards, since its redraw reads column boardX + 2 and row
				// boardY + 2.
				LevelData.dataTilesLayer[boardX + 1, boardY + 1] = false;
				AudioController.Play ("Erase");
				EraseQuadTiles(boardX + 1, boardY + 1);
				DrawQuadTiles(boardX + 1, boardY + 1);
				if(LevelData.dataObjectsLayer[boardX + 1, boardY + 1] != "0-0-0-1"){
					DetectItem(boardX + 1, boardY + 1);
					DestroyItem(boardX + 1, boardY + 1);
				} 
			} else if(LevelData.dataSpecialTilesLayer[boardX + 1, boardY + 1] != 0 && 
			          	Input.mousePosition.x < dontGoX && 
			   			Input.mousePosition.y < dontGoY && 
				        boardX + 2 < GlobalData.COLUMNS && 
				        boardY + 2 < GlobalData.ROWS){
				int wall = LevelData.dataSpecialTilesLayer[boardX + 1, boardY + 1];
				LevelData.dataSpecialTilesLayer[boardX + 1, boardY + 1] = 0;
				AudioController.Play ("Erase");
				LevelData.dataObjectsLayer[boardX + 1, boardY + 1] = "0-0-0-1";
				EraseQuadWalls(boardX + 1, boardY + 1, wall);
				DrawQuadWalls(boardX + 1, boardY + 1, wall);
			}
		}
	}

	/// <summary>
	/// Item tool for the cell from detectLocation, inside the same screen bounds as the erasers;
	/// every branch is blocked while cantClick or questionAsk is set. With no move in progress, an
	/// empty untiled slot gets PlaceItem, and an occupied one is picked up if deplaceMode is set or
	/// toggled if not. While moveState is set, clicking an empty untiled slot drops the carried
	/// item, and clicking its source cell cancels the move.
	/// </summary>
	void DrawItems() {
		detectLocation ();
		if(Input.GetMouseButton(0) && Input.mousePosition.x < dontGoX && Input.mousePosition.y < dontGoY) {
			if(! LevelData.dataTilesLayer[boardX, boardY] && 
			   LevelData.dataObjectsLayer[boardX, boardY] == "0-0-0-1" && 
			   ! GlobalData.moveState && ! cantClick && ! GlobalData.questionAsk  && 
			   (LevelData.dataSpecialTilesLayer[boardX, boardY] == 0 || LevelData.dataSpecialTilesLayer[boardX, boardY] == 3)){ 
				// StartCoroutine(string) looks the coroutine up by name on this MonoBehaviour, so
				// a coroutine named exactly "WaitForButtonUp" must exist on this class.
				PlaceItem();
				StartCoroutine("WaitForButtonUp");
			} else if (LevelData.dataTilesLayer[boardX, boardY] && 
			           LevelData.dataObjectsLayer[boardX, boardY] == "0-0-0-1" && 
			           ! GlobalData.moveState && ! cantClick && ! GlobalData.questionAsk && 
			           (LevelData.dataSpecialTilesLayer[boardX, boardY] == 0 || LevelData.dataSpecialTilesLayer[boardX, boardY] == 3) && mobSelected == 7){ 
				// An item can go onto a tiled cell only when mobSelected is 7; every other
				// selection needs an untiled cell.
				PlaceItem();
				StartCoroutine("WaitForButtonUp");
			} else if(! LevelData.dataTilesLayer[boardX, boardY] && 
			          LevelData.dataObjectsLayer[boardX, boardY] != "0-0-0-1" && 
			          ! GlobalData.moveState && ! cantClick  && ! GlobalData.questionAsk && 
			          deplaceMode && 
			          (LevelData.dataSpecialTilesLayer[boardX, boardY] == 0 || LevelData.dataSpecialTilesLayer[boardX, boardY] == 3)){
				DetectItem(boardX, boardY);
				// Setting moveState sends later clicks to the drop or cancel branches below and
				// makes detectLocation carry toMove and detectedObject with the pointer.
				GlobalData.moveState = true;
				StartMoveItem();
				StartCoroutine("WaitForButtonUp");
			} else if(! LevelData.dataTilesLayer[boardX, boardY] && 
			          (LevelData.dataSpecialTilesLayer[boardX, boardY] == 0 || LevelData.dataSpecialTilesLayer[boardX, boardY] == 3) && 
			          LevelData.dataObjectsLayer[boardX, boardY] != "0-0-0-1" && 
			          ! GlobalData.moveState && ! cantClick && ! GlobalData.questionAsk && 
			          !deplaceMode){
				DetectItem(boardX, boardY);
				// An "ITEM" with detectedType above 10 is refused with the "NotGood" sound, so
				// type 11 is refused and type 10 toggles. Unlike the other branches, this one
				// starts no WaitForButtonUp.
				if(detectedCat == "ITEM" && detectedType > 10){
					AudioController.Play("NotGood");
				} else {
					ToggleRandom();
				}
			} else if(! LevelData.dataTilesLayer[boardX, boardY] && 
			          LevelData.dataObjectsLayer[boardX, boardY] == "0-0-0-1" && 
			          GlobalData.moveState && ! cantClick  && ! GlobalData.questionAsk){ 
				DeplaceItem();
				GlobalData.moveState = false;
				// The tint is restored here because detectLocation set the cursor's alpha to 0 for
				// the whole move.
				cursor.GetComponent<tk2dSprite>().color = activeColor;
				StartCoroutine("WaitForButtonUp");
			} else if(! LevelData.dataTilesLayer[boardX, boardY] && 
			          boardX == detectedBoardX && boardY == detectedBoardY && 
			          GlobalData.moveState && ! cantClick && ! GlobalData.questionAsk){ 
				// Cancel is reached only when the source cell's slot is not "0-0-0-1". An empty
				// untiled slot under the same flags is already taken by the drop branch above.
				RestoreIconState();
				Destroy(toMove);
				GlobalData.moveState = false;
				StartCoroutine("WaitForButtonUp");
			}
		} 
	}
			
	/// <summary>
	/// The ±32 offsets cancel, so boardX = round((mouse.x * k + BasePosX) / 64), where k is 1.333
	/// at zoomState 1, 2 at zoomState 2, and 1 otherwise. For example, mouse.x 200, k 1 and
	/// BasePosX 0 give 3.125, so boardX is 3. posX/posY keep the negated, 64-snapped value that
	/// positions the cursor.
	/// </summary>
	void detectLocation() {
		mousePos = Input.mousePosition;
		mouseX = mousePos.x - 32;
		mouseY = mousePos.y - 32;
	
		if(GlobalData.zoomState == 1){
			mouseX = (mousePos.x * 1.333f) - 32;
			mouseY = (mousePos.y * 1.333f) - 32;
		} else if(GlobalData.zoomState == 2){
			mouseX = (mousePos.x * 2f) - 32;
			mouseY = (mousePos.y * 2f) - 32;
		}
		
		posX = -mouseX - GlobalData.BasePosX - 32;
		posY = -mouseY - GlobalData.BasePosY - 32;
	
		posX = Mathf.RoundToInt(posX/64)*64;
		posY = Mathf.RoundToInt(posY/64)*64;
	
		boardX = -Mathf.RoundToInt(posX/64);
		boardY = -Mathf.RoundToInt(posY/64);
	
		// tempX/tempY span the full grid only to index dataFullLayer. boardX/boardY are limited to
		// 1..COLUMNS-2 and 1..ROWS-2 so that reads at index -1 and +1, as in DrawQuadTiles, stay
		// inside the arrays.
		int tempX = Mathf.Clamp(boardX, 0, GlobalData.COLUMNS - 1);
		int tempY = Mathf.Clamp(boardY, 0, GlobalData.ROWS - 1);
		boardX = Mathf.Clamp(boardX, 1, GlobalData.COLUMNS - 2);
		boardY = Mathf.Clamp(boardY, 1, GlobalData.ROWS - 2);
		
		// Over a cell flagged in dataFullLayer, the cursor and carried item keep their last
		// position, but boardX/boardY are still updated.
		if(!LevelData.dataFullLayer[tempX, tempY]){
			if(activeButton == 5 || activeButton == 6){
				cursor.transform.position = new Vector3(-posX - 32, -posY - 32, 0);
			} else {
				cursor.transform.position = new Vector3(-posX, -posY, 0);
			}
		
			if(GlobalData.moveState){
					// The carried object takes its depth from calcZ at the clamped cell, plus a
					// +16, +16 offset. detectedObject snaps to the cell at z 0, and the cursor is
					// hidden by setting its alpha to 0.
					toMove.transform.position = new Vector3(-posX, -posY, GlobalData.calcZ(boardX, boardY));
					detectedObject.transform.position = new Vector3(-posX, -posY, 0);
					cursor.GetComponent<tk2dSprite>().color = new Color(1,1,1,0);
					float xx = toMove.transform.position.x + 16;
					float yy = toMove.transform.position.y + 16;
					float zz = toMove.transform.position.z;
					toMove.transform.position = new Vector3(xx, yy, zz);
			}
		}
		
		if(Input.GetMouseButton(1) || activeButton == 2){
			boardX = Mathf.Clamp(boardX, 1, GlobalData.COLUMNS - 2);
			boardY = Mathf.Clamp(boardY, 1, GlobalData.ROWS - 2);
		}
	}

	/// <summary>
	/// Removes the four quads touching cell (valueX, valueY), indexes valueX-1..valueX by
	/// valueY-1..valueY, looking them up by the names DrawQuadTiles gives them. DestroyImmediate is
	/// used because Destroy waits until the end of the frame, which would leave the old quads
	/// alongside their same-named replacements.
	/// </summary>
	void EraseQuadTiles(int valueX, int valueY){
		for(int i = valueX - 1; i < valueX + 1; i++){
			for(int o = valueY - 1; o < valueY + 1; o++){
				GameObject tt = GameObject.Find("tile_" + i + "_" + o) as GameObject;
				DestroyImmediate(tt);
			}
		}
	}

	/// <summary>
	/// Rebuilds those same four quads. Quad (i, o) picks its prefab from the dataTilesLayer flags
	/// of cells (i, o), (i+1, o), (i, o+1) and (i+1, o+1), called aa, bb, cc and dd. Fifteen
	/// patterns map to levelPrefabs 0–14. Each quad is placed at (i*64 + 32, o*64 + 32) with depth
	/// from calcZ, stored in tilesLayer, named "tile_i_o" and tagged "tile". Because it reads index
	/// valueX + 1, callers need 1 ≤ valueX ≤ COLUMNS - 2, and the same for rows.
	/// </summary>
	void DrawQuadTiles(int valueX, int valueY){
		for(int i = valueX - 1; i < valueX + 1; i++){
			for(int o = valueY - 1; o < valueY + 1; o++){
				bool aa = LevelData.dataTilesLayer[i, o];
				bool bb = LevelData.dataTilesLayer[i + 1, o];
				bool cc = LevelData.dataTilesLayer[i, o + 1];
				bool dd = LevelData.dataTilesLayer[i + 1, o + 1];

				//inners
				if(aa && !bb && cc && dd){
					// Worked case: erasing (5, 5) with all neighbours tiled gives quad (4, 4)
					// T,T,T,F → 7; quad (5, 4) T,T,F,T → 6; quad (4, 5) T,F,T,T → 4; and quad (5,
					// 5) F,T,T,T → 5.
					tilesLayer[i, o] =  Instantiate(LevelData.levelPrefabs[4], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, o].name = "tile_" + i + "_" + o;
					tilesLayer[i, o].transform.position = new Vector3((i * 64 + 32), (o * 64 + 32), GlobalData.calcZ(i, o));
					tilesLayer[i, o].tag = "tile";
				} else if(!aa && bb && cc && dd){
					tilesLayer[i, o] =  Instantiate(LevelData.levelPrefabs[5], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, o].name = "tile_" + i + "_" + o;
					tilesLayer[i, o].transform.position = new Vector3((i * 64 + 32), (o * 64 + 32), GlobalData.calcZ(i, o));
					tilesLayer[i, o].tag = "tile";
				} else if(aa && bb && !cc && dd){
					tilesLayer[i, o] =  Instantiate(LevelData.levelPrefabs[6], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, o].name = "tile_" + i + "_" + o;
					tilesLayer[i, o].transform.position = new Vector3((i * 64 + 32), (o * 64 + 32), GlobalData.calcZ(i, o));
					tilesLayer[i, o].tag = "tile";
				} else if(aa && bb && cc && !dd){
					tilesLayer[i, o] =  Instantiate(LevelData.levelPrefabs[7], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, o].name = "tile_" + i + "_" + o;
					tilesLayer[i, o].transform.position = new Vector3((i * 64 + 32), (o * 64 + 32), GlobalData.calcZ(i, o));
					tilesLayer[i, o].tag = "tile";

				//outers
				} else if(!aa && !bb && cc && !dd){
					tilesLayer[i, o] =  Instantiate(LevelData.levelPrefabs[2], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, o].name = "tile_" + i + "_" + o;
					tilesLayer[i, o].transform.position = new Vector3((i * 64 + 32), (o * 64 + 32), GlobalData.calcZ(i, o));
					tilesLayer[i, o].tag = "tile";
				} else if(!aa && !bb && !cc && dd){
					tilesLayer[i, o] =  Instantiate(LevelData.levelPrefabs[1], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, o].name = "tile_" + i + "_" + o;
					tilesLayer[i, o].transform.position = new Vector3((i * 64 + 32), (o * 64 + 32), GlobalData.calcZ(i, o));
					tilesLayer[i, o].tag = "tile";
				} else if(!aa && bb && !cc && !dd){
					tilesLayer[i, o] =  Instantiate(LevelData.levelPrefabs[0], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, o].name = "tile_" + i + "_" + o;
					tilesLayer[i, o].transform.position = new Vector3((i * 64 + 32), (o * 64 + 32), GlobalData.calcZ(i, o));
					tilesLayer[i, o].tag = "tile";
				} else if(aa && !bb && !cc && !dd){
					tilesLayer[i, o] =  Instantiate(LevelData.levelPrefabs[3], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, o].name = "tile_" + i + "_" + o;
					tilesLayer[i, o].transform.position = new Vector3((i * 64 + 32), (o * 64 + 32), GlobalData.calcZ(i, o));
					tilesLayer[i, o].tag = "tile";

				} else if(aa && !bb && cc && !dd){
					// Two-corner patterns: the side pairs map to 8–11, and the diagonal pairs
					// aa+dd and bb+cc map to 12 and 13.
					tilesLayer[i, o] =  Instantiate(LevelData.levelPrefabs[8], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, o].name = "tile_" + i + "_" + o;
					tilesLayer[i, o].transform.position = new Vector3((i * 64 + 32), (o * 64 + 32), GlobalData.calcZ(i, o));
					tilesLayer[i, o].tag = "tile";
				} else if(!aa && !bb && cc && dd){
					tilesLayer[i, o] =  Instantiate(LevelData.levelPrefabs[9], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, o].name = "tile_" + i + "_" + o;
					tilesLayer[i, o].transform.position = new Vector3((i * 64 + 32), (o * 64 + 32), GlobalData.calcZ(i, o));
					tilesLayer[i, o].tag = "tile";
				} else if(!aa && bb && !cc && dd){
					tilesLayer[i, o] =  Instantiate(LevelData.levelPrefabs[10], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, o].name = "tile_" + i + "_" + o;
					tilesLayer[i, o].transform.position = new Vector3((i * 64 + 32), (o * 64 + 32), GlobalData.calcZ(i, o));
					tilesLayer[i, o].tag = "tile";
				} else if(aa && bb && !cc && !dd){
					tilesLayer[i, o] =  Instantiate(LevelData.levelPrefabs[11], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, o].name = "tile_" + i + "_" + o;
					tilesLayer[i, o].transform.position = new Vector3((i * 64 + 32), (o * 64 + 32), GlobalData.calcZ(i, o));
					tilesLayer[i, o].tag = "tile";

				} else if(!aa && bb && cc && !dd){
					tilesLayer[i, o] =  Instantiate(LevelData.levelPrefabs[13], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, o].name = "tile_" + i + "_" + o;
					tilesLayer[i, o].transform.position = new Vector3((i * 64 + 32), (o * 64 + 32), GlobalData.calcZ(i, o));
					tilesLayer[i, o].tag = "tile";
				} else if(aa && !bb && !cc && dd){
					tilesLayer[i, o] =  Instantiate(LevelData.levelPrefabs[12], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, o].name = "tile_" + i + "_" + o;
					tilesLayer[i, o].transform.position = new Vector3((i * 64 + 32), (o * 64 + 32), GlobalData.calcZ(i, o));
					tilesLayer[i, o].tag = "tile";
				} else if(aa && bb && cc && dd){
					// All four flags set gives prefab 14. When all four are clear, no branch
					// matches, so that quad stays removed after EraseQuadTiles.
					tilesLayer[i, o] =  Instantiate(LevelData.levelPrefabs[14], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, o].name = "tile_" + i + "_" + o;
					tilesLayer[i, o].transform.position = new Vector3((i * 64 + 32), (o * 64 + 32), GlobalData.calcZ(i, o));
					tilesLayer[i, o].tag = "tile";

				}
			}
		}
	}
}
