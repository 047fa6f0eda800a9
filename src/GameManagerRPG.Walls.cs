/*
 * Builds the scene around a tile grid of 64 world units per cell. CenterCamera turns a cell
 * coordinate into a camera target snapped to that grid, records it in GlobalData and starts a
 * smooth move. ToEditor sets a flag and loads the Editor scene. DrawQuadWalls and DrawWalls share
 * one autotiling scheme. Each reads a 2x2 window of LevelData.dataSpecialTilesLayer and marks
 * which of the four cells equal the wall type. The resulting pattern picks one of 15 prefabs in
 * that type's block of LevelData.levelPrefabs, which is placed at the window's anchor cell.
 */
using UnityEngine;

public partial class GameManagerRPG : MonoBehaviour
{
	/// <summary>
	/// Aims the camera so cell (X, Y) sits in the middle of the viewable area. Each zoom level uses
	/// the same formula scaled by a factor. Only zoomState 0, 1 and 2 are handled; any other value
	/// leaves the camera and GlobalData untouched.
	/// </summary>
	void CenterCamera(int X, int Y)
	{

		// Zoom factor 1. The screen width is reduced by a strip that measures 250 at a
		// 1366-pixel-wide screen and scales in proportion with Screen.width. Half of what remains
		// is subtracted, along with half a tile (32).
		if(GlobalData.zoomState == 0)
		{
			// Calculation of the camera position
			tomodX = (X*64)-((Screen.width - (Screen.width/1366f)*250)/2)-32;
			// The vertical offset uses the full screen height, because only the horizontal axis
			// has the strip taken off.
			tomodY = (Y*64)-(Screen.height/2f)-32;

			// Snaps both values up to a multiple of 64 with CeilToInt, so the result is never
			// below the raw value and lies less than 64 above it. Example at 1366x768 with X=10,
			// Y=5: tomodX = 640-558-32 = 50, so ceil(0.78)=1 gives 64. tomodY = 320-384-32 = -96,
			// so ceil(-1.5)=-1 gives -64.
			tomodX = (Mathf.CeilToInt(tomodX / 64)) * 64;
			tomodY = (Mathf.CeilToInt(tomodY / 64)) * 64;
			
			// GlobalData holds the snapped target as soon as this method runs, while the coroutine
			// below is still moving the camera toward it.
			GlobalData.BasePosX = tomodX;
			GlobalData.BasePosY = tomodY;
			
			AlignedCamera cam = camSprite.GetComponentInChildren<AlignedCamera>();
			
			// The z of -500 is the same at every zoom level; only x and y change.
			newCamPosition = new Vector3 (tomodX , tomodY, -500f);
			// Starts MoveToPosition with the smoothMove setting. Calling CenterCamera again before
			// it ends starts a second coroutine alongside the first.
			StartCoroutine(MoveToPosition(newCamPosition , smoothMove));
		}
		else if(GlobalData.zoomState == 1)
		{
			// Calculation of the camera position
			tomodX = (X*64)-(((Screen.width*1.5f) - (Screen.width/1366f)*375)/2)-48;
			// Zoom factor 1.5. The screen dimensions and the strip are scaled by 1.5 (375 =
			// 250*1.5), and the half tile becomes 48 (32*1.5). The vertical term is scaled the
			// same way on the line below.
			tomodY = (Y*64)-((Screen.height*1.5f)/2)-48;
			
			// Same upward snap to the 64-unit grid as at zoom 0. The grid step stays 64 at every
			// zoom level.
			tomodX = (Mathf.CeilToInt(tomodX / 64)) * 64;
			tomodY = (Mathf.CeilToInt(tomodY / 64)) * 64;
			
			GlobalData.BasePosX = tomodX;
			GlobalData.BasePosY = tomodY;
			
			AlignedCamera cam = camSprite.GetComponentInChildren<AlignedCamera>();
			
			newCamPosition = new Vector3 (tomodX , tomodY, -500f);
			StartCoroutine(MoveToPosition(newCamPosition , smoothMove));
		}
		else if(GlobalData.zoomState == 2)
		{
			// Calculation of the camera position
			tomodX = (X*64)-(((Screen.width*2.0f) - (Screen.width/1366f)*500)/2)-64;
			// Zoom factor 2. Screen height and width are doubled, the strip is 500 (250*2) and the
			// half tile is 64 (32*2).
			tomodY = (Y*64)-((Screen.height*2.0f)/2)-64;
			
			// Snaps to the grid just as the other zoom levels do.
			tomodX = (Mathf.CeilToInt(tomodX / 64)) * 64;
			tomodY = (Mathf.CeilToInt(tomodY / 64)) * 64;
			
			// Stored before the move so that later readers of BasePosX/BasePosY see the target,
			// not the camera's current position.
			GlobalData.BasePosX = tomodX;
			GlobalData.BasePosY = tomodY;
			
			AlignedCamera cam = camSprite.GetComponentInChildren<AlignedCamera>();
			
			newCamPosition = new Vector3 (tomodX , tomodY, -500f);
			StartCoroutine(MoveToPosition(newCamPosition , smoothMove));
		}
	}

	/// <summary>
	/// Leaves play for the level editor.
	/// </summary>
	void ToEditor()
	{
		// The flag is set before the scene switch. It is a static member of GlobalData, so its
		// value is still there when the Editor scene loads.
		GlobalData.ReloadTested = true;
		Application.LoadLevel("Editor");
	}

	/// <summary>
	/// Rebuilds the four wall quads that share cell (valueX, valueY). valueWall picks the wall type
	/// whose cells count as present and whose prefab block is used. Each new object is kept in
	/// fireLayer.
	/// </summary>
	void DrawQuadWalls(int valueX, int valueY, int valueWall){

		// wallNum is the first prefab index of the type's 15-prefab block: 15, 30 or 45. wallNumW
		// and wallNumH nudge the sprite right and down in world units. A valueWall other than 1, 2
		// or 3 keeps the defaults (block 15, no nudge), but it still uses its own value for
		// matching and naming.
		int wallNum = 15;
		int wallNumW = 0;
		int wallNumH = 0;

		bool insTopLeft = true;
		bool insTopRight = true;
		bool insBotLeft = true;
		bool insBotRight = true;
		
		if(valueWall == 1){
			wallNum = 15;
		}
		else if(valueWall == 2){
			// Type 2 uses prefabs 30..44 and shifts each sprite 2 units along x and -2 along y.
			wallNum = 30;
			wallNumW = 2;
			wallNumH = -2;
		}
		else if(valueWall == 3){
			// Type 3 uses prefabs 45..59 and shifts by 4 and -4. Later it also gets a fixed z
			// instead of calcZ1.
			wallNum = 45;
			wallNumW = 4;
			wallNumH = -4;
		}		
		
		
		// instancing the tile
		for(int i = valueX-1; i < valueX+1; i++)
		{
			// i and j each take only the values coord-1 and coord, so there are four anchors. Each
			// anchor's window reaches to anchor+1, so together the windows cover the 3x3 block
			// around (valueX, valueY). Indices valueX-1 through valueX+1 and valueY-1 through
			// valueY+1 must be inside dataSpecialTilesLayer, or the array access throws
			// IndexOutOfRangeException.
			for(int j = valueY-1; j < valueY+1; j++)
			{	
					// decide which walls are present around this one
					// TOP LEFT
					if(LevelData.dataSpecialTilesLayer[i,j] == valueWall){
						insTopLeft = true;
					}
					else{
						insTopLeft = false;
					}
					// TOP RIGHT
					if(LevelData.dataSpecialTilesLayer[i+1,j] == valueWall){
						insTopRight = true;
					}
					else{
						insTopRight = false;
					}
					// BOT LEFT
					if(LevelData.dataSpecialTilesLayer[i,j+1] == valueWall){
						insBotLeft = true;
					}
					else{
						insBotLeft = false;
					}
					// BOT RIGHT
					if(LevelData.dataSpecialTilesLayer[i+1,j+1] == valueWall){
						insBotRight = true;
					}	
					else{
						insBotRight = false;
					}
					
					// The four flags, read in TL, TR, BL, BR order, select the prefab offset:
					// 0100→0, 0001→1, 0010→2, 1000→3, 1011→4, 0111→5, 1101→6, 1110→7, 1010→8,
					// 0011→9, 0101→10, 1100→11, 1001→12, 0110→13, 1111→14. Pattern 0000 matches no
					// branch, so no object is created and fireLayer[i,j] keeps its earlier entry.
					if(insTopLeft == true && insTopRight == false && insBotLeft == true && insBotRight == true)
					{
						
						// With type 1 this pattern (all but top-right) loads levelPrefabs[19],
						// since 15 + 4 = 19. For type 2 the same pattern loads levelPrefabs[34].
						fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[(wallNum + 4)], transform.position, transform.rotation) as GameObject;
						fireLayer[i,j].name = "wall" + valueWall + "_" + i + "_" + j;
						if(valueWall == 3){
							// Type 3 always goes at depth 99, whatever the cell.
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,99);
						}
						else{
							// Places the sprite at the anchor cell's centre plus the type nudge,
							// with depth taken from calcZ1 for that cell. Example: a type 2 wall
							// at i=3, j=4 ends up at (3*64+32+2, 4*64+32-2) = (226, 286).
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,GlobalData.calcZ1(i,j));
						}
						// Objects made here are tagged "tile", while DrawWalls tags its objects
						// "wall". Code that looks objects up by tag sees the two groups
						// separately.
						fireLayer[i,j].tag = "tile";
					}
					else if(insTopLeft == false && insTopRight == true && insBotLeft == true && insBotRight == true)
					{
						
						fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[(wallNum + 5)], transform.position, transform.rotation) as GameObject;
						fireLayer[i,j].name = "wall" + valueWall + "_" + i + "_" + j;
						if(valueWall == 3){
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,99);
						}
						else{
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,GlobalData.calcZ1(i,j));
						}
						fireLayer[i,j].tag = "tile";
					}
					else if(insTopLeft == true && insTopRight == true && insBotLeft == false && insBotRight == true)
					{
						
						fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[(wallNum + 6)], transform.position, transform.rotation) as GameObject;
						fireLayer[i,j].name = "wall" + valueWall + "_" + i + "_" + j;
						if(valueWall == 3){
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,99);
						}
						else{
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,GlobalData.calcZ1(i,j));
						}
						fireLayer[i,j].tag = "tile";
					}
					else if(insTopLeft == true && insTopRight == true && insBotLeft == true && insBotRight == false)
					{
						
						fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[(wallNum + 7)], transform.position, transform.rotation) as GameObject;
						fireLayer[i,j].name = "wall" + valueWall + "_" + i + "_" + j;
						if(valueWall == 3){
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,99);
						}
						else{
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,GlobalData.calcZ1(i,j));
						}
						fireLayer[i,j].tag = "tile";
					}
					else if(insTopLeft == false && insTopRight == false && insBotLeft == true && insBotRight == false)
					{
						
						// Only the bottom-left cell matches, which gives offset 2. Because the
						// tests check every flag exactly, this branch cannot overlap any other.
						fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[(wallNum + 2)], transform.position, transform.rotation) as GameObject;
						fireLayer[i,j].name = "wall" + valueWall + "_" + i + "_" + j;
						if(valueWall == 3){
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,99);
						}
						else{
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,GlobalData.calcZ1(i,j));
						}
						fireLayer[i,j].tag = "tile";
					}
					else if(insTopLeft == false && insTopRight == false && insBotLeft == false && insBotRight == true)
					{
						
						fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[(wallNum + 1)], transform.position, transform.rotation) as GameObject;
						fireLayer[i,j].name = "wall" + valueWall + "_" + i + "_" + j;
						if(valueWall == 3){
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,99);
						}
						else{
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,GlobalData.calcZ1(i,j));
						}
						fireLayer[i,j].tag = "tile";
					}
					else if(insTopLeft == false && insTopRight == true && insBotLeft == false && insBotRight == false)
					{
						
						// Only the top-right cell matches. This is the one pattern that uses the
						// block's first prefab, with no offset added.
						fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[wallNum], transform.position, transform.rotation) as GameObject;
						fireLayer[i,j].name = "wall" + valueWall + "_" + i + "_" + j;
						if(valueWall == 3){
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,99);
						}
						else{
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,GlobalData.calcZ1(i,j));
						}
						fireLayer[i,j].tag = "tile";
					}
					else if(insTopLeft == true && insTopRight == false && insBotLeft == false && insBotRight == false)
					{
						
						fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[(wallNum + 3)], transform.position, transform.rotation) as GameObject;
						fireLayer[i,j].name = "wall" + valueWall + "_" + i + "_" + j;
						if(valueWall == 3){
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,99);
						}
						else{
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,GlobalData.calcZ1(i,j));
						}
						fireLayer[i,j].tag = "tile";
					}
					else if(insTopLeft == true && insTopRight == false && insBotLeft == true && insBotRight == false)
					{
						
						// The left column matches (TL and BL) and the right does not, which gives
						// offset 8. Offset 10 is its mirror.
						fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[(wallNum + 8)], transform.position, transform.rotation) as GameObject;
						fireLayer[i,j].name = "wall" + valueWall + "_" + i + "_" + j;
						if(valueWall == 3){
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,99);
						}
						else{
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,GlobalData.calcZ1(i,j));
						}
						fireLayer[i,j].tag = "tile";
					}
					else if(insTopLeft == false && insTopRight == false && insBotLeft == true && insBotRight == true)
					{
							
						fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[(wallNum + 9)], transform.position, transform.rotation) as GameObject;
						fireLayer[i,j].name = "wall" + valueWall + "_" + i + "_" + j;
						if(valueWall == 3){
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,99);
						}
						else{
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,GlobalData.calcZ1(i,j));
						}
						fireLayer[i,j].tag = "tile";
					}
					else if(insTopLeft == false && insTopRight == true && insBotLeft == false && insBotRight == true)
					{
						
						fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[(wallNum + 10)], transform.position, transform.rotation) as GameObject;
						fireLayer[i,j].name = "wall" + valueWall + "_" + i + "_" + j;
						if(valueWall == 3){
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,99);
						}
						else{
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,GlobalData.calcZ1(i,j));
						}
						fireLayer[i,j].tag = "tile";
					}
					else if(insTopLeft == true && insTopRight == true && insBotLeft == false && insBotRight == false)
					{
						
						fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[(wallNum + 11)], transform.position, transform.rotation) as GameObject;
						fireLayer[i,j].name = "wall" + valueWall + "_" + i + "_" + j;
						if(valueWall == 3){
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,99);
						}
						else{
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,GlobalData.calcZ1(i,j));
						}
						fireLayer[i,j].tag = "tile";
					}
					else if(insTopLeft == false && insTopRight == true && insBotLeft == true && insBotRight == false)
					{
						
						// Only the diagonal from TR to BL matches, which gives offset 13. The
						// other diagonal, TL with BR, gives offset 12 in the next branch.
						fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[(wallNum + 13)], transform.position, transform.rotation) as GameObject;
						fireLayer[i,j].name = "wall" + valueWall + "_" + i + "_" + j;
						if(valueWall == 3){
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,99);
						}
						else{
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,GlobalData.calcZ1(i,j));
						}
						fireLayer[i,j].tag = "tile";
					}
					else if(insTopLeft == true && insTopRight == false && insBotLeft == false && insBotRight == true)
					{
						
						fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[(wallNum + 12)], transform.position, transform.rotation) as GameObject;
						fireLayer[i,j].name = "wall" + valueWall + "_" + i + "_" + j;
						if(valueWall == 3){
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,99);
						}
						else{
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,GlobalData.calcZ1(i,j));
						}
						fireLayer[i,j].tag = "tile";
					}
					else if(insTopLeft == true && insTopRight == true && insBotLeft == true && insBotRight == true)
					{
						
						// All four cells match, so the full-wall prefab at offset 14 is used,
						// which is the last entry in the type's block.
						fireLayer[i,j] = Instantiate(LevelData.levelPrefabs[(wallNum + 14)], transform.position, transform.rotation) as GameObject;
						fireLayer[i,j].name = "wall" + valueWall + "_" + i + "_" + j;
						if(valueWall == 3){
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,99);
						}
						else{
							fireLayer[i,j].transform.position = new Vector3(((i*64)+32)+wallNumW,((j*64)+32)+wallNumH,GlobalData.calcZ1(i,j));
						}
						fireLayer[i,j].tag = "tile";
					}
			}
		}
	}

	/// <summary>
	/// Builds a single wall quad anchored at (x, y) with the same pattern-to-prefab table as
	/// DrawQuadWalls. The object is not stored in fireLayer. x+1 and y+1 must be valid indices of
	/// dataSpecialTilesLayer.
	/// </summary>
	void DrawWalls(int x, int y, int valueWall){
		int wallNum = 15;
		int wallNumW = 0;
		int wallNumH = 0;
		
		if(valueWall == 1){
			wallNum = 15;
		}
		else if(valueWall == 2){
			wallNum = 30;
			wallNumW = 2;
			wallNumH = -2;
		}	
		else if(valueWall == 3){
			wallNum = 45;
			wallNumW = 4;
			wallNumH = -4;
		}	
		
		// These defaults are overwritten by the four neighbour checks below before anything reads
		// them.
		bool insTopLeft = true;
		bool insTopRight = true;
		bool insBotLeft = true;
		bool insBotRight = true;

		
		// instancing the tile
			// decide which walls are present around this one
			// TOP LEFT
			if(LevelData.dataSpecialTilesLayer[x,y] == valueWall){
				// The window is the anchor cell plus its right, lower and lower-right neighbours.
				// It is compared against valueWall only, so cells holding a different wall type
				// count as absent.
				insTopLeft = true;
			}
			else{
				insTopLeft = false;
			}
			// TOP RIGHT
			if(LevelData.dataSpecialTilesLayer[x+1,y] == valueWall){
				insTopRight = true;
			}
			else{
				insTopRight = false;
			}
			// BOT LEFT
			if(LevelData.dataSpecialTilesLayer[x,y+1] == valueWall){
				insBotLeft = true;
			}
			else{
				insBotLeft = false;
			}
			// BOT RIGHT
			if(LevelData.dataSpecialTilesLayer[x+1,y+1] == valueWall){
				insBotRight = true;
			}	
			else{
				insBotRight = false;
			}
			
			// Same flag-to-offset table as DrawQuadWalls: each of the 15 non-empty patterns maps
			// to one offset from 0 to 14. When no cell matches, nothing is instantiated.
			if(insTopLeft == true && insTopRight == false && insBotLeft == true && insBotRight == true)
			{
				// The instance lives only in this local variable. After the method returns, it can
				// only be found through its name or its "wall" tag.
				GameObject InstanceTile = Instantiate(LevelData.levelPrefabs[(wallNum + 4)], transform.position, transform.rotation) as GameObject;
				// The name encodes type and anchor, for example "wall2_3_4", and is built the same
				// way as in DrawQuadWalls.
				InstanceTile.name = "wall" + valueWall + "_" + x + "_" + y;
				if(valueWall == 3){
					// As in DrawQuadWalls, type 3 is pinned to depth 99 and the other types take
					// calcZ1(x, y).
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,99);
				}
				else{
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,GlobalData.calcZ1(x,y));
				}
				// Tagged "wall", unlike the "tile" tag that DrawQuadWalls gives the same kind of
				// sprite.
				InstanceTile.tag = "wall";
			}
			else if(insTopLeft == false && insTopRight == true && insBotLeft == true && insBotRight == true)
			{
				GameObject InstanceTile = Instantiate(LevelData.levelPrefabs[(wallNum + 5)], transform.position, transform.rotation) as GameObject;
				InstanceTile.name = "wall" + valueWall + "_" + x + "_" + y;
				if(valueWall == 3){
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,99);
				}
				else{
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,GlobalData.calcZ1(x,y));
				}
				InstanceTile.tag = "wall";
			}
			else if(insTopLeft == true && insTopRight == true && insBotLeft == false && insBotRight == true)
			{		
				
				GameObject InstanceTile = Instantiate(LevelData.levelPrefabs[(wallNum + 6)], transform.position, transform.rotation) as GameObject;
				InstanceTile.name = "wall" + valueWall + "_" + x + "_" + y;
				if(valueWall == 3){
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,99);
				}
				else{
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,GlobalData.calcZ1(x,y));
				}
				InstanceTile.tag = "wall";
			}
			else if(insTopLeft == true && insTopRight == true && insBotLeft == true && insBotRight == false)
			{
				
				GameObject InstanceTile = Instantiate(LevelData.levelPrefabs[(wallNum + 7)], transform.position, transform.rotation) as GameObject;
				InstanceTile.name = "wall" + valueWall + "_" + x + "_" + y;
				if(valueWall == 3){
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,99);
				}
				else{
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,GlobalData.calcZ1(x,y));
				}
				InstanceTile.tag = "wall";
			}
			else if(insTopLeft == false && insTopRight == false && insBotLeft == true && insBotRight == false)
			{
				
				// Only the bottom-left cell is present, which gives offset 2 in the type's block.
				GameObject InstanceTile = Instantiate(LevelData.levelPrefabs[(wallNum + 2)], transform.position, transform.rotation) as GameObject;
				InstanceTile.name = "wall" + valueWall + "_" + x + "_" + y;
				if(valueWall == 3){
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,99);
				}
				else{
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,GlobalData.calcZ1(x,y));
				}
				InstanceTile.tag = "wall";
			}
			else if(insTopLeft == false && insTopRight == false && insBotLeft == false && insBotRight == true)
			{
				
				GameObject InstanceTile = Instantiate(LevelData.levelPrefabs[(wallNum + 1)], transform.position, transform.rotation) as GameObject;
				InstanceTile.name = "wall" + valueWall + "_" + x + "_" + y;
				if(valueWall == 3){
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,99);
				}
				else{
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,GlobalData.calcZ1(x,y));
				}
				InstanceTile.tag = "wall";
			}
			else if(insTopLeft == false && insTopRight == true && insBotLeft == false && insBotRight == false)
			{
				
				// Only top-right is present, so the base index is used directly: 15, 30 or 45
				// depending on the type.
				GameObject InstanceTile = Instantiate(LevelData.levelPrefabs[wallNum], transform.position, transform.rotation) as GameObject;
				InstanceTile.name = "wall" + valueWall + "_" + x + "_" + y;
				if(valueWall == 3){
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,99);
				}
				else{
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,GlobalData.calcZ1(x,y));
				}
				InstanceTile.tag = "wall";
			}
			else if(insTopLeft == true && insTopRight == false && insBotLeft == false && insBotRight == false)
			{
				
				GameObject InstanceTile = Instantiate(LevelData.levelPrefabs[(wallNum + 3)], transform.position, transform.rotation) as GameObject;
				InstanceTile.name = "wall" + valueWall + "_" + x + "_" + y;
				if(valueWall == 3){
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,99);
				}
				else{
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,GlobalData.calcZ1(x,y));
				}
				InstanceTile.tag = "wall";
			}
			else if(insTopLeft == true && insTopRight == false && insBotLeft == true && insBotRight == false)
			{
				
				GameObject InstanceTile = Instantiate(LevelData.levelPrefabs[(wallNum + 8)], transform.position, transform.rotation) as GameObject;
				InstanceTile.name = "wall" + valueWall + "_" + x + "_" + y;
				if(valueWall == 3){
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,99);
				}
				else{
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,GlobalData.calcZ1(x,y));
				}
				InstanceTile.tag = "wall";
			}
			else if(insTopLeft == false && insTopRight == false && insBotLeft == true && insBotRight == true)
			{
				
				GameObject InstanceTile = Instantiate(LevelData.levelPrefabs[(wallNum + 9)], transform.position, transform.rotation) as GameObject;
				InstanceTile.name = "wall" + valueWall + "_" + x + "_" + y;
				if(valueWall == 3){
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,99);
				}
				else{
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,GlobalData.calcZ1(x,y));
				}
				InstanceTile.tag = "wall";
			}
			else if(insTopLeft == false && insTopRight == true && insBotLeft == false && insBotRight == true)
			{
				
				// The right column matches (TR and BR), which gives offset 10. It mirrors the
				// left-column case at offset 8.
				GameObject InstanceTile = Instantiate(LevelData.levelPrefabs[(wallNum + 10)], transform.position, transform.rotation) as GameObject;
				InstanceTile.name = "wall" + valueWall + "_" + x + "_" + y;
				if(valueWall == 3){
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,99);
				}
				else{
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,GlobalData.calcZ1(x,y));
				}
				InstanceTile.tag = "wall";
			}
			else if(insTopLeft == true && insTopRight == true && insBotLeft == false && insBotRight == false)
			{
				
				GameObject InstanceTile = Instantiate(LevelData.levelPrefabs[(wallNum + 11)], transform.position, transform.rotation) as GameObject;
				InstanceTile.name = "wall" + valueWall + "_" + x + "_" + y;
				if(valueWall == 3){
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,99);
				}
				else{
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,GlobalData.calcZ1(x,y));
				}
				InstanceTile.tag = "wall";
			}
			else if(insTopLeft == false && insTopRight == true && insBotLeft == true && insBotRight == false)
			{
				
				GameObject InstanceTile = Instantiate(LevelData.levelPrefabs[(wallNum + 13)], transform.position, transform.rotation) as GameObject;
				InstanceTile.name = "wall" + valueWall + "_" + x + "_" + y;
				if(valueWall == 3){
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,99);
				}
				else{
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,GlobalData.calcZ1(x,y));
				}
				InstanceTile.tag = "wall";
			}
			else if(insTopLeft == true && insTopRight == false && insBotLeft == false && insBotRight == true)
			{
				
				// The diagonal from TL to BR gives offset 12, one below the other diagonal's 13.
				GameObject InstanceTile = Instantiate(LevelData.levelPrefabs[(wallNum + 12)], transform.position, transform.rotation) as GameObject;
				InstanceTile.name = "wall" + valueWall + "_" + x + "_" + y;
				if(valueWall == 3){
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,99);
				}
				else{
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,GlobalData.calcZ1(x,y));
				}
				InstanceTile.tag = "wall";
			}
			else if(insTopLeft == true && insTopRight == true && insBotLeft == true && insBotRight == true)
			{
				
				// Full quad, offset 14. For type 3 that is prefab 59, the last index these methods
				// ever read.
				GameObject InstanceTile = Instantiate(LevelData.levelPrefabs[(wallNum + 14)], transform.position, transform.rotation) as GameObject;
				InstanceTile.name = "wall" + valueWall + "_" + x + "_" + y;
				if(valueWall == 3){
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,99);
				}
				else{
					InstanceTile.transform.position = new Vector3(((x*64)+32)+wallNumW,((y*64)+32)+wallNumH,GlobalData.calcZ1(x,y));
				}
				// The tag is set last, after naming and positioning. No value is returned, so
				// callers cannot tell whether a quad was created.
				InstanceTile.tag = "wall";
			}
	}
}
