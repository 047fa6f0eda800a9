/*
 * Turns the level's wall grid into placed prefab pieces and moves the camera onto a tile. For a
 * wall type (1, 2 or 3), both drawing methods test a 2x2 window of cells in
 * LevelData.dataSpecialTilesLayer against that type. The resulting four-cell pattern chooses one
 * of fifteen consecutive prefabs in LevelData.levelPrefabs, so the piece drawn depends on which of
 * the four cells hold that wall type. DrawQuadWalls redraws the four windows that share one cell
 * and stores them in fireLayer tagged "tile", while DrawWalls places one piece tagged "wall" and
 * keeps it only in a local. CenterCamera turns a tile coordinate into a camera target snapped to
 * the 64-pixel grid for the current zoom level, publishes it to GlobalData.BasePosX/BasePosY and
 * starts the MoveToPosition coroutine; ToEditor sets a flag and switches to the Editor scene.
 */
using UnityEngine;


public partial class GameManagerROGUE : MonoBehaviour {

	/// <summary>
	/// Works out a camera position from tile (X, Y) by taking the tile's pixel position (64 pixels
	/// per tile) and subtracting half of the usable view, where the usable width leaves out a strip
	/// that is 250 pixels on a 1366-pixel-wide screen and scales with Screen.width. Each zoom level
	/// multiplies the view size, the strip and the half-tile offset by the same factor: 1, 1.5 or
	/// 2. A zoomState other than 0, 1 or 2 matches no branch, so neither the camera nor
	/// BasePosX/BasePosY changes.
	/// </summary>
	private void CenterCamera(int X, int Y) {


		if (GlobalData.zoomState == 0){
			
			// Worked example at 1366x768 with X = 10, Y = 5: tomodX = 640 - (1366 - 250)/2 - 32 =
			// 50, and tomodY = 320 - 384 - 32 = -96.
			tomodX = X*64f - (Screen.width - (Screen.width/1366f)*250f)/2f - 32f;
			tomodY = Y*64f - Screen.height/2f - 32f;				
			// Snaps to a whole multiple of 64 so the target sits on a tile boundary. CeilToInt
			// rounds toward positive infinity, so 50 (0.78 tiles) becomes 64, and -96 (-1.5 tiles)
			// becomes -64 rather than -128.
			tomodX = Mathf.CeilToInt(tomodX/64f)*64f;
			tomodY = Mathf.CeilToInt(tomodY/64f)*64f;							
			
			
			// The snapped target is written to GlobalData at once, before the coroutine has moved
			// the camera, so readers of BasePosX/BasePosY see the destination rather than the
			// current position.
			GlobalData.BasePosX = tomodX;
			GlobalData.BasePosY = tomodY;				
			
			//TEST - Aligned Camera
			AlignedCamera acTEST;
			acTEST = this.camSprite.GetComponentInChildren<AlignedCamera>();
			
			
			// The z of -500 is the same at every zoom level. Because the move runs as a coroutine,
			// this method returns before the camera arrives.
			newCamPosition = new Vector3(tomodX, tomodY, -500f);
			StartCoroutine(MoveToPosition(newCamPosition, smoothMove));				
			
		} else if (GlobalData.zoomState == 1){
			
			// Zoom 1 shows 1.5 times as many pixels, so the view, the strip (250 * 1.5 = 375) and
			// the half-tile offset (32 * 1.5 = 48) are all scaled by 1.5. The snapping step below
			// still uses the unscaled 64-pixel tile.
			tomodX = X*64f - (Screen.width*1.5f - (Screen.width/1366f)*375f)/2f - 48f;
			tomodY = Y*64f - (Screen.height*1.5f)/2f - 48f;
			tomodX = Mathf.CeilToInt(tomodX/64f)*64f;
			tomodY = Mathf.CeilToInt(tomodY/64f)*64f;
			
			GlobalData.BasePosX = tomodX;
			GlobalData.BasePosY = tomodY;
			
			
			//TEST - Aligned Camera
			AlignedCamera acTEST;
			acTEST = this.camSprite.GetComponentInChildren<AlignedCamera>();
			
			
			newCamPosition = new Vector3(tomodX, tomodY, -500f);
			StartCoroutine(MoveToPosition(newCamPosition, smoothMove));			
			
			
		} else if (GlobalData.zoomState == 2){
			
						
			// Zoom 2 doubles every term, giving a strip of 500 and an offset of 64. At 1366x768
			// with X = 10: 640 - (2732 - 500)/2 - 64 = -540, which is -8.44 tiles and snaps up to
			// -8 * 64 = -512.
			tomodX = X*64f - (Screen.width*2f - (Screen.width/1366f)*500f)/2f - 64f;
			tomodY = Y*64f - (Screen.height*2f)/2f - 64f;
			tomodX = Mathf.CeilToInt(tomodX/64f)*64f;			
			tomodY = Mathf.CeilToInt(tomodY/64f)*64f;				
					

			
			GlobalData.BasePosX = tomodX;
			GlobalData.BasePosY = tomodY;		
			
			
			
			//TEST - Aligned Camera
			AlignedCamera acTEST;
			acTEST = this.camSprite.GetComponentInChildren<AlignedCamera>();
			
			
			newCamPosition = new Vector3(tomodX, tomodY, -500f);
			StartCoroutine(MoveToPosition(newCamPosition, smoothMove));			
			
		}	
		
	}	


	
	/// <summary>
	/// Sets GlobalData.ReloadTested before requesting the scene change, so the flag is already true
	/// when the Editor scene starts.
	/// </summary>
	private void ToEditor() {			
		GlobalData.ReloadTested = true;
		Application.LoadLevel("Editor");
	}


	
	/// <summary>
	/// Rebuilds the pieces of the four 2x2 windows whose corners include cell (valueX, valueY). It
	/// reads cells from valueX-1 to valueX+1 and from valueY-1 to valueY+1, so the cell needs a
	/// neighbour on every side inside dataSpecialTilesLayer, and fireLayer must accept indices
	/// valueX-1 and valueY-1; otherwise the array access throws.
	/// </summary>
	private void DrawQuadWalls(int valueX, int valueY, int valueWall) {

		int objectIndex = 15;
		
		int offsetPlacement = 0;
		int offseBase = 0;
		
		//coordinates
		bool check1;			
		bool check2;
		bool check3;	
		bool check4;	
		
		// Each wall type owns a run of 15 prefabs starting at 15, 30 or 45. Types 2 and 3 also
		// shift the piece +2/+4 pixels in x and -2/-4 in y. A valueWall other than 2 or 3 keeps
		// the type-1 settings from the declarations.
		if (valueWall == 1){
			objectIndex = 15;
		} else if (valueWall == 2){
			objectIndex = 15+15;
			offsetPlacement = 2;
			offseBase = -2;
		} else if (valueWall == 3){
			objectIndex = 15+30;
			offsetPlacement = 4;
			offseBase = -4;
		}
		// The upper bounds are exclusive, so i takes only valueX-1 and valueX, and j takes only
		// valueY-1 and valueY. That gives four windows, each anchored at its corner (i, j).
		for (int i=valueX-1; i<valueX+1; i++) {
			for (int j=valueY-1; j<valueY+1; j++) {
				
				//coordinates
				if (LevelData.dataSpecialTilesLayer[i, j] == valueWall) {
					check1 = true;
				} else {
					check1 = false;
				}
				if (LevelData.dataSpecialTilesLayer[(i+1), j] == valueWall) {
					check2 = true;
				} else {
					check2 = false;
				}
				if (LevelData.dataSpecialTilesLayer[i, (j+1)] == valueWall) {
					check3 = true;
				} else {
					check3 = false;
				}				
				if (LevelData.dataSpecialTilesLayer[(i+1), (j+1)] == valueWall) {
					check4 = true;
				} else {
					check4 = false;
				}						
				
				//RotationT
				if (check1 == true && check2 == false && check3 == true && check4 == true) {				
					// The fifteen branches cover every pattern with at least one matching cell and
					// map each to an offset from objectIndex. With no matching cell nothing is
					// created and fireLayer[i, j] keeps what it held. Example: wall type 2 with
					// only (i+1, j) and (i+1, j+1) set selects prefab 30 + 10 = 40.
					fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[objectIndex+4], transform.position, transform.rotation) as GameObject;
					// The name records the wall type and the window corner, for example wall2_3_4.
					fireLayer[i,j].name = "wall" + valueWall.ToString() + "_" + i +"_" + j;
					if (valueWall == 3){
						// Type 3 pieces get a fixed z of 99, and other types take z from
						// GlobalData.calcZ1 for the cell. Adding 32 puts the piece at the middle
						// of its 64-pixel cell, so window (3, 4) of type 2 lands at x = 192 + 32 +
						// 2 = 226 and y = 256 + 32 - 2 = 286.
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, 99f);													
					} else {
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, GlobalData.calcZ1(i, j));													
					}
					
					
					// Pieces placed by this method are tagged "tile", unlike the "wall" tag used
					// by DrawWalls.
					fireLayer[i,j].tag = "tile";					
				} else if (check1 == false && check2 == true && check3 == true && check4 == true) {
					// Offsets 4 to 7 are the three-cell patterns, chosen by the one cell that does
					// not match: (i+1, j) gives 4, (i, j) gives 5, (i, j+1) gives 6 and (i+1, j+1)
					// gives 7.
					fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[objectIndex+5], transform.position, transform.rotation) as GameObject;
					fireLayer[i,j].name = "wall" + valueWall.ToString() + "_" + i +"_" + j;
					if (valueWall == 3){
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, 99f);													
					} else {
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, GlobalData.calcZ1(i, j));													
					}
					fireLayer[i,j].tag = "tile";										
				} else if (check1 == true && check2 == true && check3 == false && check4 == true) {
					fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[objectIndex+6], transform.position, transform.rotation) as GameObject;
					fireLayer[i,j].name = "wall" + valueWall.ToString() + "_" + i +"_" + j;
					if (valueWall == 3){
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, 99f);													
					} else {
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, GlobalData.calcZ1(i, j));													
					}
					fireLayer[i,j].tag = "tile";
				} else if (check1 == true && check2 == true && check3 == true && check4 == false) {
					fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[objectIndex+7], transform.position, transform.rotation) as GameObject;
					fireLayer[i,j].name = "wall" + valueWall.ToString() + "_" + i +"_" + j;
					if (valueWall == 3){
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, 99f);													
					} else {
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, GlobalData.calcZ1(i, j));													
					}
					fireLayer[i,j].tag = "tile";
					
				//RotationP
				} else if (check1 == false && check2 == false && check3 == true && check4 == false) {
					// Offsets 0 to 3 are the single-cell patterns: only (i+1, j) gives 0, only
					// (i+1, j+1) gives 1, only (i, j+1) gives 2 and only (i, j) gives 3.
					fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[objectIndex+2], transform.position, transform.rotation) as GameObject;
					fireLayer[i,j].name = "wall" + valueWall.ToString() + "_" + i +"_" + j;
					if (valueWall == 3){
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, 99f);													
					} else {
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, GlobalData.calcZ1(i, j));													
					}
					fireLayer[i,j].tag = "tile";					
				} else if (check1 == false && check2 == false && check3 == false && check4 == true) {
					fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[objectIndex+1], transform.position, transform.rotation) as GameObject;
					fireLayer[i,j].name = "wall" + valueWall.ToString() + "_" + i +"_" + j;
					if (valueWall == 3){
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, 99f);													
					} else {
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, GlobalData.calcZ1(i, j));													
					}
					fireLayer[i,j].tag = "tile";											
				} else if (check1 == false && check2 == true && check3 == false && check4 == false) {
					fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[objectIndex], transform.position, transform.rotation) as GameObject;
					fireLayer[i,j].name = "wall" + valueWall.ToString() + "_" + i +"_" + j;
					if (valueWall == 3){
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, 99f);													
					} else {
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, GlobalData.calcZ1(i, j));													
					}
					fireLayer[i,j].tag = "tile";
				} else if (check1 == true && check2 == false && check3 == false && check4 == false) {
					fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[objectIndex+3], transform.position, transform.rotation) as GameObject;
					fireLayer[i,j].name = "wall" + valueWall.ToString() + "_" + i +"_" + j;
					if (valueWall == 3){
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, 99f);													
					} else {
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, GlobalData.calcZ1(i, j));													
					}
					fireLayer[i,j].tag = "tile";
				} else if (check1 == true && check2 == false && check3 == true && check4 == false) {
					// Offsets 8 to 13 are the two-cell patterns. The column pairs are 8 for (i,
					// j)+(i, j+1) and 10 for (i+1, j)+(i+1, j+1). The row pairs are 9 for the j+1
					// row and 11 for the j row. The diagonals are 12 for (i, j)+(i+1, j+1) and 13
					// for (i+1, j)+(i, j+1).
					fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[objectIndex+8], transform.position, transform.rotation) as GameObject;
					fireLayer[i,j].name = "wall" + valueWall.ToString() + "_" + i +"_" + j;
					if (valueWall == 3){
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, 99f);													
					} else {
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, GlobalData.calcZ1(i, j));													
					}
					fireLayer[i,j].tag = "tile";
				} else if (check1 == false && check2 == false && check3 == true && check4 == true) {
					fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[objectIndex+9], transform.position, transform.rotation) as GameObject;
					fireLayer[i,j].name = "wall" + valueWall.ToString() + "_" + i +"_" + j;
					if (valueWall == 3){
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, 99f);													
					} else {
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, GlobalData.calcZ1(i, j));													
					}
					fireLayer[i,j].tag = "tile";
				} else if (check1 == false && check2 == true && check3 == false && check4 == true) {
					fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[objectIndex+10], transform.position, transform.rotation) as GameObject;
					fireLayer[i,j].name = "wall" + valueWall.ToString() + "_" + i +"_" + j;
					if (valueWall == 3){
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, 99f);													
					} else {
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, GlobalData.calcZ1(i, j));													
					}
					fireLayer[i,j].tag = "tile";
				} else if (check1 == true && check2 == true && check3 == false && check4 == false) {
					fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[objectIndex+11], transform.position, transform.rotation) as GameObject;
					fireLayer[i,j].name = "wall" + valueWall.ToString() + "_" + i +"_" + j;
					if (valueWall == 3){
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, 99f);													
					} else {
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, GlobalData.calcZ1(i, j));													
					}
					fireLayer[i,j].tag = "tile";
				} else if (check1 == false && check2 == true && check3 == true && check4 == false) {
					fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[objectIndex+13], transform.position, transform.rotation) as GameObject;
					fireLayer[i,j].name = "wall" + valueWall.ToString() + "_" + i +"_" + j;
					if (valueWall == 3){
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, 99f);													
					} else {
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, GlobalData.calcZ1(i, j));													
					}
					fireLayer[i,j].tag = "tile";
				} else if (check1 == true && check2 == false && check3 == false && check4 == true) {
					fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[objectIndex+12], transform.position, transform.rotation) as GameObject;
					fireLayer[i,j].name = "wall" + valueWall.ToString() + "_" + i +"_" + j;
					if (valueWall == 3){
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, 99f);													
					} else {
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, GlobalData.calcZ1(i, j));													
					}
					fireLayer[i,j].tag = "tile";
				} else if (check1 == true && check2 == true && check3 == true && check4 == true) {
					// All four cells matching picks the last prefab of the type's run, offset 14,
					// which is prefab 29, 44 or 59 for types 1, 2 and 3.
					fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[objectIndex+14], transform.position, transform.rotation) as GameObject;
					fireLayer[i,j].name = "wall" + valueWall.ToString() + "_" + i +"_" + j;
					if (valueWall == 3){
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, 99f);													
					} else {
						fireLayer[i,j].transform.position = new Vector3(i*64f + 32f + offsetPlacement, j*64f + 32f + offseBase, GlobalData.calcZ1(i, j));													
					}
					fireLayer[i,j].tag = "tile";

				}
				
			}
		}					
		
		
	}	


	
	/// <summary>
	/// Places the single piece for the 2x2 window anchored at (x, y), reading cells (x, y) through
	/// (x+1, y+1), so x+1 and y+1 must lie inside dataSpecialTilesLayer. It uses the same type
	/// settings, pattern-to-prefab table and placement as DrawQuadWalls. The new object is held
	/// only in a local, not in fireLayer.
	/// </summary>
	private void DrawWalls(int x, int y, int valueWall) {

		int objectIndex = 15;
		
		int offsetPlacement = 0;
		int offseBase = 0;
		
		//coordinates
		bool check1;			
		bool check2;
		bool check3;	
		bool check4;	
		
		// As in DrawQuadWalls, a valueWall other than 2 or 3 falls back to the type-1 run starting
		// at 15 with no pixel shift.
		if (valueWall == 1){
			objectIndex = 15;
		} else if (valueWall == 2){
			objectIndex = 15+15;
			offsetPlacement = 2;
			offseBase = -2;
		} else if (valueWall == 3){
			objectIndex = 15+30;
			offsetPlacement = 4;
			offseBase = -4;			
		}		
		//coordinates
		if (LevelData.dataSpecialTilesLayer[x, y] == valueWall) {
			check1 = true;
		} else {
			check1 = false;
		}
		if (LevelData.dataSpecialTilesLayer[(x+1), y] == valueWall) {
			check2 = true;
		} else {
			check2 = false;
		}
		if (LevelData.dataSpecialTilesLayer[x, (y+1)] == valueWall) {
			check3 = true;
		} else {
			check3 = false;
		}				
		if (LevelData.dataSpecialTilesLayer[(x+1), (y+1)] == valueWall) {
			check4 = true;
		} else {
			check4 = false;
		}	
		
		// g1 is assigned only inside a matching branch. When none of the four cells match, no
		// object is created and the method ends without further effect.
		GameObject g1;
		//rotation	
		if (check1 == true && check2 == false && check3 == true && check4 == true) {
			g1 = Instantiate(LevelData.levelPrefabs[objectIndex+4], transform.position, transform.rotation) as GameObject;
			g1.name = "wall" + valueWall.ToString() + "_" + x +"_" + y;
			if (valueWall == 3){
				// Cell (5, 2) of type 3 lands at x = 320 + 32 + 4 = 356, y = 128 + 32 - 4 = 156, z
				// = 99. Other types take z from GlobalData.calcZ1(x, y) instead.
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, 99f);													
			} else {
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, GlobalData.calcZ1(x, y));													
			} 
			// No reference is kept here, so the name wall{type}_{x}_{y} and this tag are the only
			// identifiers the piece carries out of the method.
			g1.tag = "wall";
		} else if (check1 == false && check2 == true && check3 == true && check4 == true) {
			g1 = Instantiate(LevelData.levelPrefabs[objectIndex+5], transform.position, transform.rotation) as GameObject;
			g1.name = "wall" + valueWall.ToString() + "_" + x +"_" + y;
			if (valueWall == 3){
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, 99f);													
			} else {
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, GlobalData.calcZ1(x, y));													
			}
			g1.tag = "wall";									
		} else if (check1 == true && check2 == true && check3 == false && check4 == true) {
			g1 = Instantiate(LevelData.levelPrefabs[objectIndex+6], transform.position, transform.rotation) as GameObject;
			g1.name = "wall" + valueWall.ToString() + "_" + x +"_" + y;
			if (valueWall == 3){
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, 99f);													
			} else {
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, GlobalData.calcZ1(x, y));													
			}
			g1.tag = "wall";
		} else if (check1 == true && check2 == true && check3 == true && check4 == false) {
			g1 = Instantiate(LevelData.levelPrefabs[objectIndex+7], transform.position, transform.rotation) as GameObject;
			g1.name = "wall" + valueWall.ToString() + "_" + x +"_" + y;
			if (valueWall == 3){
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, 99f);													
			} else {
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, GlobalData.calcZ1(x, y));													
			}
			g1.tag = "wall";
			
		//RotationP
		} else if (check1 == false && check2 == false && check3 == true && check4 == false) {
			g1 = Instantiate(LevelData.levelPrefabs[objectIndex+2], transform.position, transform.rotation) as GameObject;
			g1.name = "wall" + valueWall.ToString() + "_" + x +"_" + y;
			if (valueWall == 3){
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, 99f);													
			} else {
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, GlobalData.calcZ1(x, y));													
			}
			g1.tag = "wall";
		} else if (check1 == false && check2 == false && check3 == false && check4 == true) {
			g1 = Instantiate(LevelData.levelPrefabs[objectIndex+1], transform.position, transform.rotation) as GameObject;
			g1.name = "wall" + valueWall.ToString() + "_" + x +"_" + y;
			if (valueWall == 3){
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, 99f);													
			} else {
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, GlobalData.calcZ1(x, y));													
			}
			g1.tag = "wall";
		} else if (check1 == false && check2 == true && check3 == false && check4 == false) {
			g1 = Instantiate(LevelData.levelPrefabs[objectIndex], transform.position, transform.rotation) as GameObject;
			g1.name = "wall" + valueWall.ToString() + "_" + x +"_" + y;
			if (valueWall == 3){
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, 99f);													
			} else {
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, GlobalData.calcZ1(x, y));													
			}
			g1.tag = "wall";
		} else if (check1 == true && check2 == false && check3 == false && check4 == false) {
			// Offset 3 is the pattern where only the anchor cell (x, y) itself holds this wall
			// type.
			g1 = Instantiate(LevelData.levelPrefabs[objectIndex+3], transform.position, transform.rotation) as GameObject;
			g1.name = "wall" + valueWall.ToString() + "_" + x +"_" + y;
			if (valueWall == 3){
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, 99f);													
			} else {
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, GlobalData.calcZ1(x, y));													
			}
			g1.tag = "wall";
		} else if (check1 == true && check2 == false && check3 == true && check4 == false) {
			g1 = Instantiate(LevelData.levelPrefabs[objectIndex+8], transform.position, transform.rotation) as GameObject;
			g1.name = "wall" + valueWall.ToString() + "_" + x +"_" + y;
			if (valueWall == 3){
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, 99f);													
			} else {
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, GlobalData.calcZ1(x, y));													
			}
			g1.tag = "wall";
		} else if (check1 == false && check2 == false && check3 == true && check4 == true) {
			g1 = Instantiate(LevelData.levelPrefabs[objectIndex+9], transform.position, transform.rotation) as GameObject;
			g1.name = "wall" + valueWall.ToString() + "_" + x +"_" + y;
			if (valueWall == 3){
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, 99f);													
			} else {
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, GlobalData.calcZ1(x, y));													
			}
			g1.tag = "wall";
		} else if (check1 == false && check2 == true && check3 == false && check4 == true) {
			g1 = Instantiate(LevelData.levelPrefabs[objectIndex+10], transform.position, transform.rotation) as GameObject;
			g1.name = "wall" + valueWall.ToString() + "_" + x +"_" + y;
			if (valueWall == 3){
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, 99f);													
			} else {
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, GlobalData.calcZ1(x, y));													
			}
			g1.tag = "wall";
		} else if (check1 == true && check2 == true && check3 == false && check4 == false) {
			g1 = Instantiate(LevelData.levelPrefabs[objectIndex+11], transform.position, transform.rotation) as GameObject;
			g1.name = "wall" + valueWall.ToString() + "_" + x +"_" + y;
			if (valueWall == 3){
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, 99f);													
			} else {
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, GlobalData.calcZ1(x, y));													
			}
			g1.tag = "wall";
		} else if (check1 == false && check2 == true && check3 == true && check4 == false) {
			g1 = Instantiate(LevelData.levelPrefabs[objectIndex+13], transform.position, transform.rotation) as GameObject;
			g1.name = "wall" + valueWall.ToString() + "_" + x +"_" + y;
			if (valueWall == 3){
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, 99f);													
			} else {
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, GlobalData.calcZ1(x, y));													
			}
			g1.tag = "wall";
		} else if (check1 == true && check2 == false && check3 == false && check4 == true) {
			g1 = Instantiate(LevelData.levelPrefabs[objectIndex+12], transform.position, transform.rotation) as GameObject;
			g1.name = "wall" + valueWall.ToString() + "_" + x +"_" + y;
			if (valueWall == 3){
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, 99f);													
			} else {
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, GlobalData.calcZ1(x, y));													
			}
			g1.tag = "wall";
		} else if (check1 == true && check2 == true && check3 == true && check4 == true) {
			// A fully matching window takes offset 14, for example prefab 44 for type 2 or prefab
			// 59 for type 3.
			g1 = Instantiate(LevelData.levelPrefabs[objectIndex+14], transform.position, transform.rotation) as GameObject;
			g1.name = "wall" + valueWall.ToString() + "_" + x +"_" + y;
			if (valueWall == 3){
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, 99f);													
			} else {
				g1.transform.position = new Vector3(x*64f + 32f + offsetPlacement, y*64f + 32f + offseBase, GlobalData.calcZ1(x, y));													
			}
			g1.tag = "wall";
		}	
	}

	

}
