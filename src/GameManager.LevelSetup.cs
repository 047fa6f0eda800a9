/*
 * Builds a level's scene objects from LevelData's grids and handles the per-frame input loop of
 * the game manager. InitTiles can lay a randomized, alternately shaded floor. It then picks one of
 * fifteen wall-corner prefabs for each 2x2 block of the tile grid and runs three full-grid wall
 * drawing passes. InitObjects calls testValues or testValues2 on a cell just before reading the
 * shared indexValues, values, indexValues2 and values2 fields, so each check depends on the last
 * cell passed to those calls. Mobs and items are placed first, then the player, whose 3x3
 * surroundings lose their darkness and are re-marked in world.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GameManager : MonoBehaviour {

    //Création du level à partir du tableau
    public void InitTiles()
    {
        // Called first, ahead of every read of LevelData.dataTilesLayer and the LevelData prefab
        // arrays in this method.
        LevelData.InitBoard();

		// The floor is only instantiated in visualization mode 1; otherwise floorLayer is left
		// untouched and only the wall pieces are built.
		if(GlobalData.VISUALIZATION_MODE == 1){
			
			// Shading flag, read and then flipped once for each floor cell.
			bool inverse = false;
			// A bag of 16 floor prefab indices: 0 to 4 appear three times each and 5 once, so the
			// 16 cells drawn from one bag use prefab 5 exactly once and each other prefab three
			// times.
			List<int> things = new List<int>{ 0, 1, 2, 3, 4, 5, 0, 1, 2, 3, 4, 0, 1, 2, 3, 4 };
			
	        // Only interior cells get a floor: i runs 1 to COLUMNS-2 and j runs 1 to ROWS-2, so
	        // the outer ring stays bare. Example: COLUMNS 10 gives floor in columns 1 to 8.
	        for (int i = 1; i < GlobalData.COLUMNS - 1; i++)
	        {
				
	            for (int j = 1; j < GlobalData.ROWS - 1; j++)
	            {
					
					// Picks a random slot in what remains of the bag; the slot is removed after
					// use, so each bag is drawn without replacement.
					int index = rand.Next(things.Count);
					floorLayer[i, j] = Instantiate(LevelData.floorColorPrefabs[things[index]], transform.position, transform.rotation) as GameObject;
					floorLayer[i, j].name = "floor_" + i + "_" + j;
					// Floor cells sit on the 64-unit grid at a fixed z of 100, shared by every
					// floor tile.
					floorLayer[i, j].transform.position = new Vector3(i*64, j*64, 100);
					// Every other cell gets a half-brightness gray tint; the rest keep the
					// prefab's own color.
					if(inverse){floorLayer[i, j].GetComponent<tk2dSprite>().color = new Color(0.5F, 0.5F, 0.5F, 1F);}
					inverse = !inverse;
					floorLayer[i, j].tag = "floor";
					things.RemoveAt(index);
		            // Refills the bag once all 16 slots are used, so the random draw never runs on
		            // an empty list.
		            if(things.Count == 0)
		            {
		                things = new List<int> { 0, 1, 2, 3, 4, 5, 0, 1, 2, 3, 4, 0, 1, 2, 3, 4 };
		            }
		        }
				// Extra flip at the end of each column. With an even number of interior rows (ROWS
				// even), the column ends on its starting flag, and this flip makes the next column
				// start with the opposite shade, giving a checkerboard. With an odd count, the
				// next column starts with the same shade as this one.
				inverse = !inverse;
	        }
		}
		
        // Wall pass over the dual grid: each (i, j) looks at the 2x2 block of tile cells from (i,
        // j) to (i+1, j+1). The loops stop at COLUMNS-2 and ROWS-2, so i+1 and j+1 are at most
        // COLUMNS-1 and ROWS-1.
        for (int i = 0; i < GlobalData.COLUMNS - 1; i++)
        {
            for (int j = 0; j < GlobalData.ROWS - 1; j++)
            {
				#region Murs casse-tête
				// Each branch maps one pattern of the four corners, read in the order [i,j],
				// [i+1,j], [i,j+1], [i+1,j+1], to a levelPrefabs index. Example: true, false,
				// true, true selects prefab 4, and false, false, true, true selects 9. The
				// patterns are mutually exclusive, so at most one branch runs.
				if (LevelData.dataTilesLayer[i, j] == true 
				&& LevelData.dataTilesLayer[i+1, j] == false 
				&& LevelData.dataTilesLayer[i, j+1] == true 
				&& LevelData.dataTilesLayer[i+1, j+1] == true) {
					tilesLayer[i, j] = Instantiate(LevelData.levelPrefabs[4], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, j].name = "tile_" + i + "_" + j;
					// Offsets by 32, half a cell, which places the piece at the point shared by
					// the four cells instead of on one cell. Depth comes from calcZ on cell (i,
					// j).
					tilesLayer[i, j].transform.position = new Vector3((i * 64) + 32, (j * 64) + 32, GlobalData.calcZ(i, j));
					tilesLayer[i, j].tag = "tile";
				} else if (LevelData.dataTilesLayer[i, j] == false 
				&& LevelData.dataTilesLayer[i+1, j] == true 
				&& LevelData.dataTilesLayer[i, j+1] == true 
				&& LevelData.dataTilesLayer[i+1, j+1] == true) {
					tilesLayer[i, j] = Instantiate(LevelData.levelPrefabs[5], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, j].name = "tile_" + i + "_" + j;
					tilesLayer[i, j].transform.position = new Vector3((i * 64) + 32, (j * 64) + 32, GlobalData.calcZ(i, j));
					tilesLayer[i, j].tag = "tile";
				} else if (LevelData.dataTilesLayer[i, j] == true 
				&& LevelData.dataTilesLayer[i+1, j] == true 
				&& LevelData.dataTilesLayer[i, j+1] == false 
				&& LevelData.dataTilesLayer[i+1, j+1] == true) {
					tilesLayer[i, j] = Instantiate(LevelData.levelPrefabs[6], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, j].name = "tile_" + i + "_" + j;
					tilesLayer[i, j].transform.position = new Vector3((i * 64) + 32, (j * 64) + 32, GlobalData.calcZ(i, j));
					tilesLayer[i, j].tag = "tile";
				} else if (LevelData.dataTilesLayer[i, j] == true 
				&& LevelData.dataTilesLayer[i+1, j] == true 
				&& LevelData.dataTilesLayer[i, j+1] == true 
				&& LevelData.dataTilesLayer[i+1, j+1] == false) {
					tilesLayer[i, j] = Instantiate(LevelData.levelPrefabs[7], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, j].name = "tile_" + i + "_" + j;
					tilesLayer[i, j].transform.position = new Vector3((i * 64) + 32, (j * 64) + 32, GlobalData.calcZ(i, j));
					tilesLayer[i, j].tag = "tile";
				} else if (LevelData.dataTilesLayer[i, j] == false 
				&& LevelData.dataTilesLayer[i+1, j] == false 
				&& LevelData.dataTilesLayer[i, j+1] == true 
				&& LevelData.dataTilesLayer[i+1, j+1] == false) {
					tilesLayer[i, j] = Instantiate(LevelData.levelPrefabs[2], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, j].name = "tile_" + i + "_" + j;
					tilesLayer[i, j].transform.position = new Vector3((i * 64) + 32, (j * 64) + 32, GlobalData.calcZ(i, j));
					tilesLayer[i, j].tag = "tile";
				} else if (LevelData.dataTilesLayer[i, j] == false 
				&& LevelData.dataTilesLayer[i+1, j] == false 
				&& LevelData.dataTilesLayer[i, j+1] == false 
				&& LevelData.dataTilesLayer[i+1, j+1] == true) {
					tilesLayer[i, j] = Instantiate(LevelData.levelPrefabs[1], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, j].name = "tile_" + i + "_" + j;
					tilesLayer[i, j].transform.position = new Vector3((i * 64) + 32, (j * 64) + 32, GlobalData.calcZ(i, j));
					tilesLayer[i, j].tag = "tile";
				} else if (LevelData.dataTilesLayer[i, j] == false 
				&& LevelData.dataTilesLayer[i+1, j] == true 
				&& LevelData.dataTilesLayer[i, j+1] == false 
				&& LevelData.dataTilesLayer[i+1, j+1] == false) {
					tilesLayer[i, j] = Instantiate(LevelData.levelPrefabs[0], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, j].name = "tile_" + i + "_" + j;
					tilesLayer[i, j].transform.position = new Vector3((i * 64) + 32, (j * 64) + 32, GlobalData.calcZ(i, j));
					tilesLayer[i, j].tag = "tile";
				} else if (LevelData.dataTilesLayer[i, j] == true 
				&& LevelData.dataTilesLayer[i+1, j] == false 
				&& LevelData.dataTilesLayer[i, j+1] == false 
				&& LevelData.dataTilesLayer[i+1, j+1] == false) {
					tilesLayer[i, j] = Instantiate(LevelData.levelPrefabs[3], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, j].name = "tile_" + i + "_" + j;
					tilesLayer[i, j].transform.position = new Vector3((i * 64) + 32, (j * 64) + 32, GlobalData.calcZ(i, j));
					tilesLayer[i, j].tag = "tile";
				} else if (LevelData.dataTilesLayer[i, j] == true 
				&& LevelData.dataTilesLayer[i+1, j] == false 
				&& LevelData.dataTilesLayer[i, j+1] == true 
				&& LevelData.dataTilesLayer[i+1, j+1] == false) {
					tilesLayer[i, j] = Instantiate(LevelData.levelPrefabs[8], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, j].name = "tile_" + i + "_" + j;
					tilesLayer[i, j].transform.position = new Vector3((i * 64) + 32, (j * 64) + 32, GlobalData.calcZ(i, j));
					tilesLayer[i, j].tag = "tile";
				} else if (LevelData.dataTilesLayer[i, j] == false 
				&& LevelData.dataTilesLayer[i+1, j] == false 
				&& LevelData.dataTilesLayer[i, j+1] == true 
				&& LevelData.dataTilesLayer[i+1, j+1] == true) {
					tilesLayer[i, j] = Instantiate(LevelData.levelPrefabs[9], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, j].name = "tile_" + i + "_" + j;
					tilesLayer[i, j].transform.position = new Vector3((i * 64) + 32, (j * 64) + 32, GlobalData.calcZ(i, j));
					tilesLayer[i, j].tag = "tile";
				} else if (LevelData.dataTilesLayer[i, j] == false 
				&& LevelData.dataTilesLayer[i+1, j] == true 
				&& LevelData.dataTilesLayer[i, j+1] == false 
				&& LevelData.dataTilesLayer[i+1, j+1] == true) {
					tilesLayer[i, j] = Instantiate(LevelData.levelPrefabs[10], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, j].name = "tile_" + i + "_" + j;
					tilesLayer[i, j].transform.position = new Vector3((i * 64) + 32, (j * 64) + 32, GlobalData.calcZ(i, j));
					tilesLayer[i, j].tag = "tile";
					tilesLayer[i, j].tag = "tile";
				} else if (LevelData.dataTilesLayer[i, j] == true 
				&& LevelData.dataTilesLayer[i+1, j] == true 
				&& LevelData.dataTilesLayer[i, j+1] == false 
				&& LevelData.dataTilesLayer[i+1, j+1] == false) {
					tilesLayer[i, j] = Instantiate(LevelData.levelPrefabs[11], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, j].name = "tile_" + i + "_" + j;
					tilesLayer[i, j].transform.position = new Vector3((i * 64) + 32, (j * 64) + 32, GlobalData.calcZ(i, j));
					tilesLayer[i, j].tag = "tile";
				} else if (LevelData.dataTilesLayer[i, j] == false 
				&& LevelData.dataTilesLayer[i+1, j] == true 
				&& LevelData.dataTilesLayer[i, j+1] == true 
				&& LevelData.dataTilesLayer[i+1, j+1] == false) {
					tilesLayer[i, j] = Instantiate(LevelData.levelPrefabs[13], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, j].name = "tile_" + i + "_" + j;
					tilesLayer[i, j].transform.position = new Vector3((i * 64) + 32, (j * 64) + 32, GlobalData.calcZ(i, j));
					tilesLayer[i, j].tag = "tile";
				} else if (LevelData.dataTilesLayer[i, j] == true 
				&& LevelData.dataTilesLayer[i+1, j] == false 
				&& LevelData.dataTilesLayer[i, j+1] == false 
				&& LevelData.dataTilesLayer[i+1, j+1] == true) {
					tilesLayer[i, j] = Instantiate(LevelData.levelPrefabs[12], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, j].name = "tile_" + i + "_" + j;
					tilesLayer[i, j].transform.position = new Vector3((i * 64) + 32, (j * 64) + 32, GlobalData.calcZ(i, j));
					tilesLayer[i, j].tag = "tile";
				} else if (LevelData.dataTilesLayer[i, j] == true 
				&& LevelData.dataTilesLayer[i+1, j] == true 
				&& LevelData.dataTilesLayer[i, j+1] == true 
				&& LevelData.dataTilesLayer[i+1, j+1] == true) {
					// All four corners set selects prefab 14. The all-false pattern has no branch,
					// so such a block gets no object and tilesLayer[i, j] keeps whatever it held.
					tilesLayer[i, j] = Instantiate(LevelData.levelPrefabs[14], transform.position, transform.rotation) as GameObject;
					tilesLayer[i, j].name = "tile_" + i + "_" + j;
					tilesLayer[i, j].transform.position = new Vector3((i * 64) + 32, (j * 64) + 32, GlobalData.calcZ(i, j));
					tilesLayer[i, j].tag = "tile";
				}
				#endregion
            }
        }
		
		
		// Three full-grid passes run in sequence: DrawWalls with 1, then DrawFireWalls with 2,
		// then DrawWalls with 3. Each pass visits every block before the next one begins.
		for (int i = 0; i < GlobalData.COLUMNS - 1; i++)
        {
            for (int j = 0; j < GlobalData.ROWS - 1; j++)
            {
                DrawWalls(i,j,1);
            }
        }
		
		for (int i = 0; i < GlobalData.COLUMNS - 1; i++)
        {
            for (int j = 0; j < GlobalData.ROWS - 1; j++)
            {
                DrawFireWalls(i,j,2);
            }
        }
		
		for (int i = 0; i < GlobalData.COLUMNS - 1; i++)
        {
            for (int j = 0; j < GlobalData.ROWS - 1; j++)
            {
                DrawWalls(i,j,3);
            }
        }
		
    }
	
	//Instanciation des prefabs des items
	public void InitObjects(){

		// The first pass only locates the player. It stores the coordinates of a PLAYER cell in
		// GlobalData before any mob or item is created. With several PLAYER cells, the last one in
		// scan order (by column, then row) wins.
		for (int i = 0; i < GlobalData.COLUMNS - 1; i++)
        {
            for (int j = 0; j < GlobalData.ROWS - 1; j++)
            {
                testValues(i,j);
				if(indexValues[0] == "PLAYER"){
					GlobalData.PlayerPosX = i;
					GlobalData.PlayerPosY = j;
				}
            }
        }
		
		for (int i = 0; i < GlobalData.COLUMNS - 1; i++)
        {
            for (int j = 0; j < GlobalData.ROWS - 1; j++)
            {
				testValues(i,j);
				// For a mob cell, values[1] and values[2] together choose the prefab index, and
				// values[2] also decides between the normal and the boss prefab arrays.
				if(indexValues[0] == "MOB"){
					int index = 0;
					if(values[1] <= 5){
						// Up to 5, each values[1] owns a run of indices, and
						// rapportLevel[values[2]] picks within it; the +1 and -1 cancel, leaving
						// values[1]*3 + rapportLevel. Example: values[1] = 2 with rapportLevel 3
						// gives 2*3+1+2 = 9.
						index = values[1] *3 +1 +(LevelData.rapportLevel[values[2]]-1);
					} else {
						// Larger values continue after that block: values[1] = 5 with rapportLevel
						// 3 ends at 18, and values[1] = 6 gives 19.
						index = values[1] + 13;
					}
					// When values[2] equals GlobalData.BOSSLEVEL, the same index reads
					// mobsBossPrefabs instead, and the sprite is raised by 6 units.
					if(values[2] == GlobalData.BOSSLEVEL){
                        objectsLayer[i, j] = Instantiate(LevelData.mobsBossPrefabs[index], transform.position, transform.rotation) as GameObject;
						objectsLayer[i, j].transform.position = new Vector3(64 * i, 64 * j + 6, GlobalData.calcZ(i,j));
					} else {
						objectsLayer[i, j] = Instantiate(LevelData.mobsPrefabs[index], transform.position, transform.rotation) as GameObject;
						objectsLayer[i, j].transform.position = new Vector3(64 * i, 64 * j, GlobalData.calcZ(i,j));
					}
					objectsLayer[i, j].name = "mob_"+i+"_"+j;
					// Marks the mob's cell in world with true. The player pass below writes false
					// only to cells that testValues2 does not report as MOB.
					world.MarkPosition(new Point3D(i, j, 0), true);
					// The argument order is values[2] first, then values[1], the reverse of how
					// they are read above.
					UpdateRedNumbers(objectsLayer[i, j], values[2], values[1]);
				} else if (indexValues[0] == "ITEM"){
					// For an item cell, values[1] is used directly as the itemsPrefabs index.
					objectsLayer[i,j] = Instantiate(LevelData.itemsPrefabs[values[1]], transform.position, transform.rotation) as GameObject;
					objectsLayer[i, j].name = "item_"+i+"_"+j;
					// Items sit at calcZ + 1, unlike mobs and the player, which use calcZ as it
					// is.
					objectsLayer[i,j].transform.position = new Vector3(64 * i, 64 * j, GlobalData.calcZ(i,j) + 1);
					// Item 0 is tagged book. Items 17 to 22 each store their cell in their own row
					// of teleportCoord (17 in row 0 up to 22 in row 5; column 0 holds i and column
					// 1 holds j) and set their flag. A second item with the same number overwrites
					// the earlier row, and other numbers get no extra setup.
					switch(values[1]){
					case 0:
						objectsLayer[i, j].tag = "book";
					break;
					case 17:
						teleportCoord[0,0] = i;
						teleportCoord[0,1] = j;
						teleport1A = true;
					break;
					case 18:
						teleportCoord[1,0] = i;
						teleportCoord[1,1] = j;
						teleport1B = true;
					break;
					case 19:
						teleportCoord[2,0] = i;
						teleportCoord[2,1] = j;
						teleport2A = true;
					break;
					case 20:
						teleportCoord[3,0] = i;
						teleportCoord[3,1] = j;
						teleport2B = true;
					break;
					case 21:
						teleportCoord[4,0] = i;
						teleportCoord[4,1] = j;
						teleport3A = true;
					break;
					case 22:
						teleportCoord[5,0] = i;
						teleportCoord[5,1] = j;
						teleport3B = true;
					break;
					}
				}
				
            }
        }

		// The third pass creates the player after all mobs and items exist. playerCreated records
		// whether this scan met any PLAYER cell, for the fallback after the loops.
		bool playerCreated = false;
		for (int i = 0; i < GlobalData.COLUMNS - 1; i++)
        {
            for (int j = 0; j < GlobalData.ROWS - 1; j++)
            {
				
				testValues(i,j);
				// testValues2 on the player's own cell feeds that cell's check below; every
				// neighbour gets its own testValues2 call right before its check.
				testValues2(i,j);
				
				if(indexValues[0] == "PLAYER"){
                    playerCreated = true;
					objectsLayer[i, j] = Instantiate(LevelData.playerPrefabs[0], transform.position, transform.rotation) as GameObject;
					objectsLayer[i, j].name = "player";
					objectsLayer[i, j].transform.position = new Vector3(64 * i, 64 * j, GlobalData.calcZ(i,j));
					
					// k, l, m and n are the columns and rows one step to each side, so the player
					// cell needs a neighbour on every side for the arrays to be indexed in range.
					// With i = 0, k would be -1.
					int k = i-1;
					int l = i+1;
					int m = j-1;
					int n = j+1;
					
					InitLevelPlayer();
					// GameObject.Find returns null when no active object has this name, so
					// OmbrePlayer must exist once InitLevelPlayer has returned, or GetComponent
					// throws.
					ombre = GameObject.Find("OmbrePlayer").GetComponent<tk2dSprite>();
					
					GlobalData.PlayerPosX = i;
					GlobalData.PlayerPosY = j;
					
					// Clears the player's cell and its eight neighbours from darkness. Each dark
					// object is destroyed at once and its dataDarksLayer flag is cleared, so the
					// object layer and the data layer stay in step.
					DestroyImmediate(darksLayer[i, j]);
					LevelData.dataDarksLayer[i, j] = false;
					// A cleared cell is marked false in world only when it has no wall tile and
					// testValues2 reports neither MOB nor WALL nor an ITEM numbered 0 to 5 or 8 to
					// 15. Example: ITEM 7 or ITEM 16 passes and is marked; ITEM 9 keeps its
					// earlier mark.
					if(LevelData.dataTilesLayer[i, j] == false && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))){
						
						world.MarkPosition(new Point3D(i,j,0), false);
					}
					
					// The same clear-then-check steps repeat for column i-1 and column i+1, then
					// the three cells of row j-1 and the three of row j+1. Each cell needs its own
					// testValues2 call because the check reads indexValues2 and values2.
					DestroyImmediate(darksLayer[k, j]);
					LevelData.dataDarksLayer[k, j] = false;
					
					testValues2(k,j);
					if(LevelData.dataTilesLayer[k, j] == false && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))){
						
						world.MarkPosition(new Point3D(k,j,0), false);
					}
					
					DestroyImmediate(darksLayer[l, j]);
					LevelData.dataDarksLayer[l, j] = false;
					
					
					testValues2(l,j);
					if(LevelData.dataTilesLayer[l, j] == false && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))){
						
						world.MarkPosition(new Point3D(l,j,0), false);
					}
					
					DestroyImmediate(darksLayer[k, m]);
					LevelData.dataDarksLayer[k, m] = false;
					
					testValues2(k,m);
					if(LevelData.dataTilesLayer[k, m] == false && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))){
						
						world.MarkPosition(new Point3D(k,m,0), false);
					}
					
					DestroyImmediate(darksLayer[i, m]);
					LevelData.dataDarksLayer[i, m] = false;
					
					testValues2(i,m);
					if(LevelData.dataTilesLayer[i, m] == false && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))){
						
						world.MarkPosition(new Point3D(i,m,0), false);
					}
					
					DestroyImmediate(darksLayer[l, m]);
					LevelData.dataDarksLayer[l, m] = false;
					
					testValues2(l,m);
					if(LevelData.dataTilesLayer[l, m] == false && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))){
						
						world.MarkPosition(new Point3D(l,m,0), false);
					}
					
					DestroyImmediate(darksLayer[k, n]);
					LevelData.dataDarksLayer[k, n] = false;
					
					testValues2(k,n);
					if(LevelData.dataTilesLayer[k, n] == false && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))){
						
						world.MarkPosition(new Point3D(k,n,0), false);
					}
					
					DestroyImmediate(darksLayer[i, n]);
					LevelData.dataDarksLayer[i, n] = false;
					
					testValues2(i,n);
					if(LevelData.dataTilesLayer[i, n] == false && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))){
						
						world.MarkPosition(new Point3D(i,n,0), false);
					}
					
					DestroyImmediate(darksLayer[l, n]);
					LevelData.dataDarksLayer[l, n] = false;
					
					testValues2(l,n);
					if(LevelData.dataTilesLayer[l, n] == false && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))){
						
						world.MarkPosition(new Point3D(l,n,0), false);
					}
				}
            }
        }
        // Fallback when the scan met no PLAYER cell. The player is built at the position already
        // held in GlobalData.PlayerPosX and PlayerPosY, with the same darkness clearing and world
        // marking as in the loop.
        if (!playerCreated) {
            int i = GlobalData.PlayerPosX;
            int j = GlobalData.PlayerPosY;
            playerCreated = true;
            objectsLayer[i, j] = Instantiate(LevelData.playerPrefabs[0], transform.position, transform.rotation) as GameObject;
            objectsLayer[i, j].name = "player";
            objectsLayer[i, j].transform.position = new Vector3(64 * i, 64 * j, GlobalData.calcZ(i, j));

            int k = i - 1;
            int l = i + 1;
            int m = j - 1;
            int n = j + 1;

            InitLevelPlayer();
            ombre = GameObject.Find("OmbrePlayer").GetComponent<tk2dSprite>();
            GlobalData.PlayerPosX = i;
            GlobalData.PlayerPosY = j;
            DestroyImmediate(darksLayer[i, j]);
            LevelData.dataDarksLayer[i, j] = false;
            // Unlike in the loop, nothing has called testValues2 on this cell yet, so it is called
            // here before the check reads indexValues2.
            testValues2(i, j);
            if (LevelData.dataTilesLayer[i, j] == false 
            && indexValues2[0] != "MOB" 
            && indexValues2[0] != "WALL" 
            && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) 
            && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))) {
                world.MarkPosition(new Point3D(i, j, 0), false);
            }
            DestroyImmediate(darksLayer[k, j]);
            LevelData.dataDarksLayer[k, j] = false;
            testValues2(k, j);
            if (LevelData.dataTilesLayer[k, j] == false 
            && indexValues2[0] != "MOB" 
            && indexValues2[0] != "WALL" 
            && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) 
            && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))) {
                world.MarkPosition(new Point3D(k, j, 0), false);
            }
            DestroyImmediate(darksLayer[l, j]);
            LevelData.dataDarksLayer[l, j] = false;


            testValues2(l, j);
            if (LevelData.dataTilesLayer[l, j] == false 
            && indexValues2[0] != "MOB" 
            && indexValues2[0] != "WALL" 
            && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) 
            && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))) {
                world.MarkPosition(new Point3D(l, j, 0), false);
            }
            DestroyImmediate(darksLayer[k, m]);
            LevelData.dataDarksLayer[k, m] = false;
            testValues2(k, m);
            if (LevelData.dataTilesLayer[k, m] == false 
            && indexValues2[0] != "MOB" 
            && indexValues2[0] != "WALL" 
            && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) 
            && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))) {
                world.MarkPosition(new Point3D(k, m, 0), false);
            }
            DestroyImmediate(darksLayer[i, m]);
            LevelData.dataDarksLayer[i, m] = false;
            testValues2(i, m);
            if (LevelData.dataTilesLayer[i, m] == false 
            && indexValues2[0] != "MOB" 
            && indexValues2[0] != "WALL" 
            && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) 
            && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))) {
                world.MarkPosition(new Point3D(i, m, 0), false);
            }
            DestroyImmediate(darksLayer[l, m]);
            LevelData.dataDarksLayer[l, m] = false;
            testValues2(l, m);
            if (LevelData.dataTilesLayer[l, m] == false 
            && indexValues2[0] != "MOB" 
            && indexValues2[0] != "WALL" 
            && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) 
            && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))) {
                world.MarkPosition(new Point3D(l, m, 0), false);
            }
            DestroyImmediate(darksLayer[k, n]);
            LevelData.dataDarksLayer[k, n] = false;
            testValues2(k, n);
            if (LevelData.dataTilesLayer[k, n] == false 
            && indexValues2[0] != "MOB" 
            && indexValues2[0] != "WALL" 
            && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) 
            && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))) {
                world.MarkPosition(new Point3D(k, n, 0), false);
            }
            DestroyImmediate(darksLayer[i, n]);
            LevelData.dataDarksLayer[i, n] = false;
            testValues2(i, n);
            if (LevelData.dataTilesLayer[i, n] == false 
            && indexValues2[0] != "MOB" 
            && indexValues2[0] != "WALL" 
            && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) 
            && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))) {
                world.MarkPosition(new Point3D(i, n, 0), false);
            }
            DestroyImmediate(darksLayer[l, n]);
            LevelData.dataDarksLayer[l, n] = false;
            testValues2(l, n);
            if (LevelData.dataTilesLayer[l, n] == false 
            && indexValues2[0] != "MOB" 
            && indexValues2[0] != "WALL" 
            && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) 
            && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))) {
                world.MarkPosition(new Point3D(l, n, 0), false);
            }
        }
    }

    /// <summary>
    /// Unity calls Update once per frame while this component is enabled.
    /// </summary>
    public void Update(){
		
		// Input and location handling run only while no question is pending and neither cantClick
		// nor cantHitKey is set. Otherwise the frame does nothing, and the UI refresh is skipped
		// too.
		if(!GlobalData.questionAsk && !cantClick && !cantHitKey){
			
			KeysTest();
			detectLocation();
			
			// Runs after KeysTest and detectLocation, so the refresh reads the state left by both
			// calls in this frame.
			UIManager.Instance.refreshInfo();
		}
	}
}
