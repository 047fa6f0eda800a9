/*
 * Lets the level editor draw and erase auto-tiled wall pieces and place, move, inspect and delete
 * mobs, items and the player on a grid of 64-unit cells. Each objects-layer cell holds a
 * "CATEGORY-type-level-random" string, where "0-0-0-1" is an empty cell. Spawned GameObjects are
 * named "wall{type}_{x}_{y}", "MOB_x_y", "ITEM_x_y" or "PLAYER_x_y", and later calls find them
 * again with GameObject.Find by those names. A move starts with DetectItem filling the detected*
 * fields, then StartMoveItem adds a marker, then DeplaceItem rebuilds the piece at boardX/boardY.
 * When limitedItems is set, mobLevels and objNumToPlace act as placement budgets: placing spends
 * from them and DestroyItem2 refunds them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class EditorManager : MonoBehaviour
{
	/// <summary>
	/// Builds wall sprites for the four 2x2 windows that share the cell (valueX, valueY), reading
	/// LevelData.dataSpecialTilesLayer. Each window picks one of fifteen shapes. The loops read up
	/// to index valueX+1 and valueY+1 and down to valueX-1 and valueY-1, so the cell must have a
	/// neighbour on every side.
	/// </summary>
	private void DrawQuadWalls(int valueX, int valueY, int valueWall)
	{
		// A valueWall other than 1, 2 or 3 keeps this default prefab base of 15 and a zero pixel
		// offset, the same as wall type 1.
		int wallNum = 15;
		int wallNumW = 0;
		int wallNumH = 0;
		bool insTopLeft = true;
		bool insTopRight = true;
		bool insBotLeft = true;
		bool insBotRight = true;
		if (valueWall == 1)
		{
			wallNum = 15;
		}
		else if (valueWall == 2)
		{
			// Type 2 uses prefabs 30 to 44 and nudges each sprite 2 right and 2 down. For i=3, j=5
			// it lands at x=3*64+32+2=226 and y=5*64+32-2=350.
			wallNum = 30;
			wallNumW = 2;
			wallNumH = -2;
		}
		else if (valueWall == 3)
		{
			// Type 3 uses prefabs 45 to 59 with a 4-pixel nudge. Below, it is the only type placed
			// at a fixed depth of 99 instead of the per-cell GlobalData.calcZ1 depth.
			wallNum = 45;
			wallNumW = 4;
			wallNumH = -4;
		}
		// Windows start at valueX-1 and valueY-1, so the four windows are (x-1,y-1), (x-1,y),
		// (x,y-1) and (x,y), and each one covers the edited cell.
		for (int i = valueX - 1; i < valueX + 1; i++)
		{
			for (int j = valueY - 1; j < valueY + 1; j++)
			{
				// insTopLeft is cell (i, j), insTopRight (i+1, j), insBotLeft (i, j+1) and insBotRight
				// (i+1, j+1); a cell counts only if it holds this exact wall type.
				insTopLeft = LevelData.dataSpecialTilesLayer[i, j] == valueWall;
				// Each prefab offset from wallNum stands for one pattern. Lone cells: top-right 0,
				// bottom-right 1, bottom-left 2, top-left 3. Three cells with one missing:
				// top-right missing 4, top-left 5, bottom-left 6, bottom-right 7. Pairs: left 8,
				// bottom 9, right 10, top 11, diagonal top-left to bottom-right 12, the other
				// diagonal 13. All four cells give 14.
				insTopRight = LevelData.dataSpecialTilesLayer[i + 1, j] == valueWall;
				insBotLeft = LevelData.dataSpecialTilesLayer[i, j + 1] == valueWall;
				insBotRight = LevelData.dataSpecialTilesLayer[i + 1, j + 1] == valueWall;
				// The fifteen branches cover every pattern except all four false, which places
				// nothing. Each wall type owns fifteen prefabs, wallNum to wallNum + 14.
				if (insTopLeft && !insTopRight && insBotLeft && insBotRight)
				{
					// The sprite is spawned at this component's transform and then moved to the
					// window's cell centre plus the type offset. Its name encodes type and window
					// so that EraseQuadWalls can find it.
					tilesLayer[i, j] = (UnityEngine.Object.Instantiate(LevelData.levelPrefabs[wallNum + 4], base.transform.position, base.transform.rotation) as GameObject);
					tilesLayer[i, j].name = "wall" + valueWall + "_" + i + "_" + j;
					if (valueWall == 3)
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, 99f);
					}
					else
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, GlobalData.calcZ1(i, j));
					}
					// The "tile" tag groups wall pieces with the other tiles. Every one of the
					// fifteen branches repeats these same naming, positioning and tagging steps.
					tilesLayer[i, j].tag = "tile";
				}
				else if (!insTopLeft && insTopRight && insBotLeft && insBotRight)
				{
					tilesLayer[i, j] = (UnityEngine.Object.Instantiate(LevelData.levelPrefabs[wallNum + 5], base.transform.position, base.transform.rotation) as GameObject);
					tilesLayer[i, j].name = "wall" + valueWall + "_" + i + "_" + j;
					if (valueWall == 3)
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, 99f);
					}
					else
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, GlobalData.calcZ1(i, j));
					}
					tilesLayer[i, j].tag = "tile";
				}
				else if (insTopLeft && insTopRight && !insBotLeft && insBotRight)
				{
					tilesLayer[i, j] = (UnityEngine.Object.Instantiate(LevelData.levelPrefabs[wallNum + 6], base.transform.position, base.transform.rotation) as GameObject);
					tilesLayer[i, j].name = "wall" + valueWall + "_" + i + "_" + j;
					if (valueWall == 3)
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, 99f);
					}
					else
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, GlobalData.calcZ1(i, j));
					}
					tilesLayer[i, j].tag = "tile";
				}
				else if (insTopLeft && insTopRight && insBotLeft && !insBotRight)
				{
					tilesLayer[i, j] = (UnityEngine.Object.Instantiate(LevelData.levelPrefabs[wallNum + 7], base.transform.position, base.transform.rotation) as GameObject);
					tilesLayer[i, j].name = "wall" + valueWall + "_" + i + "_" + j;
					if (valueWall == 3)
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, 99f);
					}
					else
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, GlobalData.calcZ1(i, j));
					}
					tilesLayer[i, j].tag = "tile";
				}
				else if (!insTopLeft && !insTopRight && insBotLeft && !insBotRight)
				{
					tilesLayer[i, j] = (UnityEngine.Object.Instantiate(LevelData.levelPrefabs[wallNum + 2], base.transform.position, base.transform.rotation) as GameObject);
					tilesLayer[i, j].name = "wall" + valueWall + "_" + i + "_" + j;
					if (valueWall == 3)
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, 99f);
					}
					else
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, GlobalData.calcZ1(i, j));
					}
					tilesLayer[i, j].tag = "tile";
				}
				else if (!insTopLeft && !insTopRight && !insBotLeft && insBotRight)
				{
					tilesLayer[i, j] = (UnityEngine.Object.Instantiate(LevelData.levelPrefabs[wallNum + 1], base.transform.position, base.transform.rotation) as GameObject);
					tilesLayer[i, j].name = "wall" + valueWall + "_" + i + "_" + j;
					if (valueWall == 3)
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, 99f);
					}
					else
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, GlobalData.calcZ1(i, j));
					}
					tilesLayer[i, j].tag = "tile";
				}
				else if (!insTopLeft && insTopRight && !insBotLeft && !insBotRight)
				{
					tilesLayer[i, j] = (UnityEngine.Object.Instantiate(LevelData.levelPrefabs[wallNum], base.transform.position, base.transform.rotation) as GameObject);
					tilesLayer[i, j].name = "wall" + valueWall + "_" + i + "_" + j;
					if (valueWall == 3)
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, 99f);
					}
					else
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, GlobalData.calcZ1(i, j));
					}
					tilesLayer[i, j].tag = "tile";
				}
				else if (insTopLeft && !insTopRight && !insBotLeft && !insBotRight)
				{
					tilesLayer[i, j] = (UnityEngine.Object.Instantiate(LevelData.levelPrefabs[wallNum + 3], base.transform.position, base.transform.rotation) as GameObject);
					tilesLayer[i, j].name = "wall" + valueWall + "_" + i + "_" + j;
					if (valueWall == 3)
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, 99f);
					}
					else
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, GlobalData.calcZ1(i, j));
					}
					tilesLayer[i, j].tag = "tile";
				}
				else if (insTopLeft && !insTopRight && insBotLeft && !insBotRight)
				{
					tilesLayer[i, j] = (UnityEngine.Object.Instantiate(LevelData.levelPrefabs[wallNum + 8], base.transform.position, base.transform.rotation) as GameObject);
					tilesLayer[i, j].name = "wall" + valueWall + "_" + i + "_" + j;
					if (valueWall == 3)
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, 99f);
					}
					else
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, GlobalData.calcZ1(i, j));
					}
					tilesLayer[i, j].tag = "tile";
				}
				else if (!insTopLeft && !insTopRight && insBotLeft && insBotRight)
				{
					tilesLayer[i, j] = (UnityEngine.Object.Instantiate(LevelData.levelPrefabs[wallNum + 9], base.transform.position, base.transform.rotation) as GameObject);
					tilesLayer[i, j].name = "wall" + valueWall + "_" + i + "_" + j;
					if (valueWall == 3)
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, 99f);
					}
					else
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, GlobalData.calcZ1(i, j));
					}
					tilesLayer[i, j].tag = "tile";
				}
				else if (!insTopLeft && insTopRight && !insBotLeft && insBotRight)
				{
					tilesLayer[i, j] = (UnityEngine.Object.Instantiate(LevelData.levelPrefabs[wallNum + 10], base.transform.position, base.transform.rotation) as GameObject);
					tilesLayer[i, j].name = "wall" + valueWall + "_" + i + "_" + j;
					if (valueWall == 3)
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, 99f);
					}
					else
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, GlobalData.calcZ1(i, j));
					}
					tilesLayer[i, j].tag = "tile";
				}
				else if (insTopLeft && insTopRight && !insBotLeft && !insBotRight)
				{
					tilesLayer[i, j] = (UnityEngine.Object.Instantiate(LevelData.levelPrefabs[wallNum + 11], base.transform.position, base.transform.rotation) as GameObject);
					tilesLayer[i, j].name = "wall" + valueWall + "_" + i + "_" + j;
					if (valueWall == 3)
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, 99f);
					}
					else
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, GlobalData.calcZ1(i, j));
					}
					tilesLayer[i, j].tag = "tile";
				}
				else if (!insTopLeft && insTopRight && insBotLeft && !insBotRight)
				{
					tilesLayer[i, j] = (UnityEngine.Object.Instantiate(LevelData.levelPrefabs[wallNum + 13], base.transform.position, base.transform.rotation) as GameObject);
					tilesLayer[i, j].name = "wall" + valueWall + "_" + i + "_" + j;
					if (valueWall == 3)
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, 99f);
					}
					else
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, GlobalData.calcZ1(i, j));
					}
					tilesLayer[i, j].tag = "tile";
				}
				else if (insTopLeft && !insTopRight && !insBotLeft && insBotRight)
				{
					tilesLayer[i, j] = (UnityEngine.Object.Instantiate(LevelData.levelPrefabs[wallNum + 12], base.transform.position, base.transform.rotation) as GameObject);
					tilesLayer[i, j].name = "wall" + valueWall + "_" + i + "_" + j;
					if (valueWall == 3)
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, 99f);
					}
					else
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, GlobalData.calcZ1(i, j));
					}
					tilesLayer[i, j].tag = "tile";
				}
				else if (insTopLeft && insTopRight && insBotLeft && insBotRight)
				{
					tilesLayer[i, j] = (UnityEngine.Object.Instantiate(LevelData.levelPrefabs[wallNum + 14], base.transform.position, base.transform.rotation) as GameObject);
					tilesLayer[i, j].name = "wall" + valueWall + "_" + i + "_" + j;
					if (valueWall == 3)
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, 99f);
					}
					else
					{
						tilesLayer[i, j].transform.position = new Vector3(i * 64 + 32 + wallNumW, j * 64 + 32 + wallNumH, GlobalData.calcZ1(i, j));
					}
					tilesLayer[i, j].tag = "tile";
				}
			}
		}
	}

	/// <summary>
	/// Removes the wall pieces of one type from the same four windows that DrawQuadWalls fills
	/// around (valueX, valueY). It finds each piece by the name DrawQuadWalls gave it.
	/// </summary>
	private void EraseQuadWalls(int valueX, int valueY, int valueWall)
	{
		for (int i = valueX - 1; i < valueX + 1; i++)
		{
			for (int j = valueY - 1; j < valueY + 1; j++)
			{
				// GameObject.Find returns only an active object with this exact name, and only the
				// first match. A window holding two pieces of the same type and name therefore
				// loses just one per call.
				GameObject obj = GameObject.Find("wall" + valueWall + "_" + i + "_" + j);
				// DestroyImmediate removes the object at once instead of at the end of the frame,
				// so a redraw in the same frame will not find the old piece.
				UnityEngine.Object.DestroyImmediate(obj);
			}
		}
	}

	/// <summary>
	/// Places the selected mob (typeToMove 1) or item (typeToMove 2) on cell (boardX, boardY). This
	/// happens only when the cell string is the empty marker and there is budget left or
	/// limitedItems is off. It writes the data string, spawns and names the GameObject, and
	/// refreshes the picker labels.
	/// </summary>
	private void PlaceItem()
	{
		// The budget is indexed by base level minus one, so baseLevelSelected must be at least 1.
		if ((mobLevels[baseLevelSelected - 1] > 0 && typeToMove == 1 && LevelData.dataObjectsLayer[boardX, boardY] == "0-0-0-1") || (!limitedItems && typeToMove == 1 && LevelData.dataObjectsLayer[boardX, boardY] == "0-0-0-1"))
		{
			AudioController.Play("Place");
			// lvlofBoss tracks the highest base level placed so far. Its XP share is taken off
			// again below when the player level is computed.
			if (baseLevelSelected > lvlofBoss)
			{
				lvlofBoss = baseLevelSelected;
			}
			// Each mob adds ten times its base level, so a level-4 mob adds 40 XP.
			xpReached += baseLevelSelected * 10;
			int z = 1;
			float calc;
			do
			{
				// calc is a cumulative XP threshold: 30 for z=1, 90 for z=2, 180 for z=3, 300 for
				// z=4. The loop stops on the first threshold above xpReached minus lvlofBoss*10.
				// For example, xpReached 100 and lvlofBoss 5 give a target of 50: 30 fits, 90 does
				// not, and z ends at 3.
				calc = z / 2f * (60f + (z - 1) * 30f);
				z++;
			}
			while (calc <= xpReached - lvlofBoss * 10);
			// z has been advanced once past the threshold that failed, so z-1 is the level: 2 in
			// the example above. A target below 30 still gives level 1.
			lvlXpReached = z - 1;
			// Each dungeon zone adds 20 levels. Zone 3 turns level 2 into 42.
			lvlXpReached += 20 * (GlobalData.DUNGEON_ZONE - 1);
			int randomTag = randomPlace;
			// Mob type 7 always gets random tag 0. It also marks its own cell in dataTilesLayer
			// and redraws the surrounding floor quad.
			if (mobSelected == 7)
			{
				randomTag = 0;
				tileToDraw = 1;
				LevelData.dataTilesLayer[boardX, boardY] = true;
				EraseQuadTiles(boardX, boardY);
				DrawQuadTiles(boardX, boardY);
			}
			// The string keeps the base level, not the zone-adjusted one, in the third field.
			// DetectItem reads the fields back in this same order.
			LevelData.dataObjectsLayer[boardX, boardY] = "MOB-" + mobSelected + "-" + baseLevelSelected + "-" + randomTag;
			mobLevels[baseLevelSelected - 1]--;
			testMobsColor();
			if (mobSelected > 5)
			{
				// Mob types above 5 have a single prefab each at index type+13, so type 7 uses
				// prefab 20.
				objectsLayer[boardX, boardY] = (UnityEngine.Object.Instantiate(LevelData.mobsPrefabs[mobSelected + 13], base.transform.position, base.transform.rotation) as GameObject);
			}
			else
			{
				// Types 0 to 5 have three prefabs each, chosen by rapportLevel for the mob's
				// level. Type 2 with rapport 3 uses index 2*3+1+2=9.
				objectsLayer[boardX, boardY] = (UnityEngine.Object.Instantiate(LevelData.mobsPrefabs[mobSelected * 3 + 1 + (LevelData.rapportLevel[baseLevelSelected] - 1)], base.transform.position, base.transform.rotation) as GameObject);
			}
			objectsLayer[boardX, boardY].name = "MOB_" + boardX + "_" + boardY;
			objectsLayer[boardX, boardY].tag = "object";
			// Objects sit at the cell corner (boardX*64, boardY*64), while wall pieces sit at cell
			// centres.
			objectsLayer[boardX, boardY].transform.position = new Vector3(boardX * 64, boardY * 64, GlobalData.calcZ(boardX, boardY));
			UpdateRedNumbers(objectsLayer[boardX, boardY], realLevelSelected, mobSelected);
			PlaceRandomTag(objectsLayer[boardX, boardY], randomTag, boardX, boardY);
			// Once this level's budget is used up in limited mode, the picker jumps to the next
			// level that still has mobs. Both labels then show the zone-adjusted level, for
			// example base 3 in zone 2 reads 23. activeButton 1 skips all label updates.
			if (mobLevels[baseLevelSelected - 1] == 0 && activeButton != 1 && limitedItems)
			{
				checkNextNotEmptyMob();
				baseLevelSelected = nextNotEmptyMob;
				realLevelSelected = baseLevelSelected + (GlobalData.DUNGEON_ZONE - 1) * 20;
				GameObject textLevelMobs = GameObject.Find("TextLevelMobs");
				textLevelMobs.GetComponent<tk2dTextMesh>().text = string.Empty + realLevelSelected;
				textLevelMobs.GetComponent<tk2dTextMesh>().Commit();
				GameObject textToPlaceMobs = GameObject.Find("TextToPlaceMobs");
				textToPlaceMobs.GetComponent<tk2dTextMesh>().text = mobLevels[baseLevelSelected - 1] + " TO PLACE";
				textToPlaceMobs.GetComponent<tk2dTextMesh>().Commit();
				InitFondDraw();
			}
			else if (activeButton != 1)
			{
				GameObject textToPlaceMobs = GameObject.Find("TextToPlaceMobs");
				if (limitedItems)
				{
					textToPlaceMobs.GetComponent<tk2dTextMesh>().text = mobLevels[baseLevelSelected - 1] + " TO PLACE";
					textToPlaceMobs.GetComponent<tk2dTextMesh>().Commit();
				}
				else
				{
					// In unlimited mode the label shows the player level computed above instead of
					// a remaining count.
					textToPlaceMobs.GetComponent<tk2dTextMesh>().text = "Player lvl " + lvlXpReached;
					textToPlaceMobs.GetComponent<tk2dTextMesh>().Commit();
				}
			}
			refreshMobsColor();
		}
		if ((objNumToPlace[objSelected] > 0 && typeToMove == 2 && LevelData.dataObjectsLayer[boardX, boardY] == "0-0-0-1") || (!limitedItems && typeToMove == 2 && LevelData.dataObjectsLayer[boardX, boardY] == "0-0-0-1"))
		{
			// Item 23 needs a free panel id. When freePanels is empty, nothing is placed and the
			// budget is not spent.
			if ((objSelected == 23 && freePanels.Count != 0) || objSelected != 23)
			{
				int randomTag = randomPlace;
				typeSelected = 0;
				// Items numbered above 10 always get random tag 0.
				if (objSelected > 10)
				{
					randomTag = 0;
				}
				if (objSelected == 23)
				{
					// The panel id is taken from the front of freePanels and stored in the third
					// field, the place where mobs keep their level. DeplaceItem and DestroyItem2
					// read it back from there as detectedLevel.
					typeSelected = freePanels[0];
					freePanels.RemoveAt(0);
				}
				AudioController.Play("Place");
				LevelData.dataObjectsLayer[boardX, boardY] = "ITEM-" + objSelected + "-" + typeSelected + "-" + randomTag;
				objNumToPlace[objSelected]--;
				testObjsColor();
				objectsLayer[boardX, boardY] = (UnityEngine.Object.Instantiate(LevelData.itemsPrefabs[objSelected], base.transform.position, base.transform.rotation) as GameObject);
				objectsLayer[boardX, boardY].name = "ITEM_" + boardX + "_" + boardY;
				objectsLayer[boardX, boardY].tag = "object";
				objectsLayer[boardX, boardY].transform.position = new Vector3(boardX * 64, boardY * 64, GlobalData.calcZ(boardX, boardY));
				PlaceRandomTag(objectsLayer[boardX, boardY], randomTag, boardX, boardY);
				if (objSelected == 23)
				{
					panelModif = false;
					infoPanel = string.Empty;
					// A new panel opens the BigPanel prefab with empty text. panelModif false
					// marks it as a new panel, not an edit of an existing one.
					GameObject bigPanel = UnityEngine.Object.Instantiate(EditorData.ShowItemPrefabs[24], emptyQuestion.transform.position, emptyQuestion.transform.rotation) as GameObject;
					bigPanel.name = "BigPanel";
				}
				if (objNumToPlace[objSelected] == 0 && activeButton != 1 && limitedItems)
				{
					checkNextNotEmptyObj();
					objSelected = nextNotEmptyObj;
					// The three picker sprites show the previous, current and next item type with
					// wraparound. Type 0 shows maxObjType-1 before it, and the last type shows 0
					// after it.
					int index = (objSelected != 0) ? (objSelected - 1) : (maxObjType - 1);
					obj1.GetComponent<tk2dSprite>().spriteId = numiObj[index];
					obj2.GetComponent<tk2dSprite>().spriteId = numiObj[objSelected];
					int index2 = (objSelected + 1 != maxObjType) ? (objSelected + 1) : 0;
					obj3.GetComponent<tk2dSprite>().spriteId = numiObj[index2];
					GameObject textToPlaceObjs = GameObject.Find("TextToPlaceObjs");
					textToPlaceObjs.GetComponent<tk2dTextMesh>().text = objNumToPlace[objSelected] + " TO PLACE";
					textToPlaceObjs.GetComponent<tk2dTextMesh>().Commit();
				}
				else if (activeButton != 1)
				{
					GameObject textToPlaceObjs = GameObject.Find("TextToPlaceObjs");
					if (limitedItems)
					{
						textToPlaceObjs.GetComponent<tk2dTextMesh>().text = objNumToPlace[objSelected] + " TO PLACE";
						textToPlaceObjs.GetComponent<tk2dTextMesh>().Commit();
					}
					else
					{
						textToPlaceObjs.GetComponent<tk2dTextMesh>().text = "Player lvl " + lvlXpReached;
						textToPlaceObjs.GetComponent<tk2dTextMesh>().Commit();
					}
				}
				refreshObjsColor();
				InitFondDraw();
			}
		}
	}

	/// <summary>
	/// Finishes a move started by DetectItem and StartMoveItem. It empties the source cell,
	/// destroys the source object and the marker, writes the detected string to (boardX, boardY),
	/// and rebuilds the piece there. No budget counter changes.
	/// </summary>
	private void DeplaceItem()
	{
		AudioController.Play("Place");
		// The source is cleared before the target is written, so a drop on the same cell rebuilds
		// the data string there.
		LevelData.dataObjectsLayer[detectedBoardX, detectedBoardY] = "0-0-0-1";
		UnityEngine.Object.Destroy(objectsLayer[detectedBoardX, detectedBoardY]);
		UnityEngine.Object.Destroy(toMove);
		LevelData.dataObjectsLayer[boardX, boardY] = detectedCat + "-" + detectedType + "-" + detectedLevel + "-" + detectedRandom;
		if (detectedCat == "MOB")
		{
			int prefabIndex = 0;
			if (detectedType <= 5)
			{
				// This is the same prefab choice PlaceItem makes, using the stored base level for
				// the rapportLevel lookup.
				prefabIndex = detectedType * 3 + 1 + (LevelData.rapportLevel[detectedLevel] - 1);
			}
			else
			{
				prefabIndex = detectedType + 13;
			}
			objectsLayer[boardX, boardY] = (UnityEngine.Object.Instantiate(LevelData.mobsPrefabs[prefabIndex], base.transform.position, base.transform.rotation) as GameObject);
			objectsLayer[boardX, boardY].name = "MOB_" + boardX + "_" + boardY;
			objectsLayer[boardX, boardY].tag = "object";
			objectsLayer[boardX, boardY].transform.position = new Vector3(boardX * 64, boardY * 64, GlobalData.calcZ(boardX, boardY));
			// The red numbers use the zone-adjusted level that DetectItem computed.
			UpdateRedNumbers(objectsLayer[boardX, boardY], realdetectedLevel, detectedType);
			PlaceRandomTag(objectsLayer[boardX, boardY], detectedRandom, boardX, boardY);
		}
		else if (detectedCat == "ITEM")
		{
			objectsLayer[boardX, boardY] = (UnityEngine.Object.Instantiate(LevelData.itemsPrefabs[detectedType], base.transform.position, base.transform.rotation) as GameObject);
			objectsLayer[boardX, boardY].name = "ITEM_" + boardX + "_" + boardY;
			objectsLayer[boardX, boardY].transform.position = new Vector3(boardX * 64, boardY * 64, GlobalData.calcZ(boardX, boardY));
			objectsLayer[boardX, boardY].tag = "object";
			PlaceRandomTag(objectsLayer[boardX, boardY], detectedRandom, boardX, boardY);
			if (detectedType == 23)
			{
				// A moved panel reopens BigPanel loaded with its stored text. panelModif true
				// marks this as editing an existing panel; detectedLevel holds the panel id.
				panelModif = true;
				infoPanel = GlobalData.panelContent[detectedLevel];
				GameObject bigPanel = UnityEngine.Object.Instantiate(EditorData.ShowItemPrefabs[24], emptyQuestion.transform.position, emptyQuestion.transform.rotation) as GameObject;
				bigPanel.name = "BigPanel";
			}
		}
		else if (detectedCat == "PLAYER")
		{
			// The player string is always reset to this fixed form, whatever fields it had before.
			LevelData.dataObjectsLayer[boardX, boardY] = "PLAYER-0-1-0";
			objectsLayer[boardX, boardY] = (UnityEngine.Object.Instantiate(LevelData.playerPrefabs[0], base.transform.position, base.transform.rotation) as GameObject);
			objectsLayer[boardX, boardY].name = "PLAYER_" + boardX + "_" + boardY;
			objectsLayer[boardX, boardY].tag = "object";
			objectsLayer[boardX, boardY].transform.position = new Vector3(boardX * 64, boardY * 64, GlobalData.calcZ(boardX, boardY));
			PlaceRandomTag(objectsLayer[boardX, boardY], 0, boardX, boardY);
			GameObject animatedFlame = GameObject.Find("AnimatedFlame");
			// GameObject.Find only finds active objects, so this lookup depends on AnimatedFlame
			// still being active when the player is moved.
			animatedFlame.SetActive(false);
			GlobalData.PlayerPosX = boardX;
			GlobalData.PlayerPosY = boardY;
			// InitLevelPlayer runs 0.1 seconds later, after the new player object and the
			// GlobalData position are in place.
			base.Invoke("InitLevelPlayer", 0.1f);
		}
	}

	/// <summary>
	/// Begins a drag of detectedObject, so DetectItem must have run first. It starts the
	/// WaitForButtonUp coroutine by name, creates the marker kept in toMove, and tints the picked
	/// sprite green. Categories other than MOB, PLAYER and ITEM get the marker but no tint.
	/// </summary>
	private void StartMoveItem()
	{
		StartCoroutine("WaitForButtonUp");
		toMove = (UnityEngine.Object.Instantiate(EditorData.editorPrefabs[9]) as GameObject);
		toMove.transform.position = detectedObject.transform.position;
		// The marker is offset 16 units up and right of the object's corner; its depth is kept.
		float x = toMove.transform.position.x + 16f;
		float y = toMove.transform.position.y + 16f;
		float z = toMove.transform.position.z;
		toMove.transform.position = new Vector3(x, y, z);
		if (detectedCat == "MOB" || detectedCat == "PLAYER")
		{
			tk2dSprite component = detectedObject.GetComponent<tk2dSprite>();
			component.color = Color.green;
		}
		else if (detectedCat == "ITEM")
		{
			tk2dSprite component2 = detectedObject.GetComponent<tk2dSprite>();
			component2.color = Color.green;
		}
	}

	/// <summary>
	/// Parses the cell string at (valueX, valueY) into the detected* fields that StartMoveItem,
	/// DeplaceItem and DestroyItem2 read. The string needs four dash-separated fields, and fields 2
	/// to 4 must be integers, or int.Parse or the indexing throws. An empty cell parses to category
	/// "0", type 0, level 0, random 1.
	/// </summary>
	private void DetectItem(int valueX, int valueY)
	{
		char[] separator = new char[] { "-"[0] };
		indexValues = LevelData.dataObjectsLayer[valueX, valueY].Split(separator);
		detectedCat = indexValues[0];
		detectedType = int.Parse(indexValues[1]);
		detectedLevel = int.Parse(indexValues[2]);
		// Same zone adjustment as realLevelSelected: level 3 in zone 2 gives 23.
		realdetectedLevel = detectedLevel + (GlobalData.DUNGEON_ZONE - 1) * 20;
		detectedRandom = int.Parse(indexValues[3]);
		detectedBoardX = valueX;
		detectedBoardY = valueY;
		// The name "CATEGORY_x_y" matches the names given in PlaceItem and DeplaceItem. For a cell
		// with no matching active object, the result is null.
		detectedObject = GameObject.Find(detectedCat + "_" + detectedBoardX + "_" + detectedBoardY);
	}

	/// <summary>
	/// Deletes the piece DetectItem last recorded and refunds its budget. It runs only when
	/// dataTilesLayer is false at that cell and the cell holds something other than the empty
	/// marker or the player.
	/// </summary>
	private void DestroyItem2()
	{
		if (!LevelData.dataTilesLayer[detectedBoardX, detectedBoardY] && LevelData.dataObjectsLayer[detectedBoardX, detectedBoardY] != "0-0-0-1" && LevelData.dataObjectsLayer[detectedBoardX, detectedBoardY] != "PLAYER-0-1-0")
		{
			AudioController.Play("Trash");
			UnityEngine.Object.Destroy(objectsLayer[detectedBoardX, detectedBoardY]);
			LevelData.dataObjectsLayer[detectedBoardX, detectedBoardY] = "0-0-0-1";
			if (detectedCat == "MOB")
			{
				// Mob budgets are indexed by base level minus one, the same counter PlaceItem
				// decremented.
				mobLevels[detectedLevel - 1]++;
				testMobsColor();
				// When the mob picker (activeButton 3) is open, it reselects the next level with
				// mobs left and redraws both labels.
				if (activeButton == 3)
				{
					refreshMobsColor();
					checkNextNotEmptyMob();
					baseLevelSelected = nextNotEmptyMob;
					realLevelSelected = baseLevelSelected + (GlobalData.DUNGEON_ZONE - 1) * 20;
					GameObject textLevelMobs = GameObject.Find("TextLevelMobs");
					textLevelMobs.GetComponent<tk2dTextMesh>().text = string.Empty + realLevelSelected;
					textLevelMobs.GetComponent<tk2dTextMesh>().Commit();
					GameObject textToPlaceMobs = GameObject.Find("TextToPlaceMobs");
					if (limitedItems)
					{
						textToPlaceMobs.GetComponent<tk2dTextMesh>().text = mobLevels[baseLevelSelected - 1] + " TO PLACE";
						textToPlaceMobs.GetComponent<tk2dTextMesh>().Commit();
					}
					else
					{
						textToPlaceMobs.GetComponent<tk2dTextMesh>().text = "Player lvl " + lvlXpReached;
						textToPlaceMobs.GetComponent<tk2dTextMesh>().Commit();
					}
				}
			}
			else if (detectedCat == "ITEM")
			{
				objNumToPlace[detectedType]++;
				testObjsColor();
				if (detectedType == 23)
				{
					// A deleted panel gives its id back to freePanels for reuse and removes its
					// stored text under that id.
					freePanels.Add(detectedLevel);
					GlobalData.panelContent.Remove(detectedLevel);
				}
				// When the item picker (activeButton 4) is open, it reselects the next item type
				// with stock left and refreshes its label.
				if (activeButton == 4)
				{
					checkNextNotEmptyObj();
					objSelected = nextNotEmptyObj;
					refreshObjsColor();
					GameObject textToPlaceObjs = GameObject.Find("TextToPlaceObjs");
					if (limitedItems)
					{
						textToPlaceObjs.GetComponent<tk2dTextMesh>().text = objNumToPlace[objSelected] + " TO PLACE";
						textToPlaceObjs.GetComponent<tk2dTextMesh>().Commit();
					}
					else
					{
						textToPlaceObjs.GetComponent<tk2dTextMesh>().text = "Player lvl " + lvlXpReached;
						textToPlaceObjs.GetComponent<tk2dTextMesh>().Commit();
					}
				}
			}
			// Ends the move state: the "Trash" object and the move marker are removed and
			// GlobalData.moveState is cleared.
			GameObject trash = GameObject.Find("Trash");
			UnityEngine.Object.Destroy(trash);
			UnityEngine.Object.Destroy(toMove);
			GlobalData.moveState = false;
		}
	}
}
