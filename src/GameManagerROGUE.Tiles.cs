/*
 * Builds the level's visible grid in one call. After LevelData.InitBoard runs, an optional floor
 * layer of randomly varied 64-unit tiles covers the interior cells. Each 2x2 block of
 * LevelData.dataTilesLayer is then matched against fixed corner patterns to choose a tile prefab,
 * which is placed at the block's centre. The created objects go into floorLayer and tilesLayer,
 * named by grid coordinates and tagged "floor" or "tile". Last come three full sweeps over the
 * same block range: DrawWalls with 1, DrawFireWalls with 2, then DrawWalls with 3.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class GameManagerROGUE : MonoBehaviour
{
    public void InitTiles()
    {
        // Runs before both passes below, which read LevelData.floorColorPrefabs,
        // LevelData.levelPrefabs and LevelData.dataTilesLayer.
        LevelData.InitBoard();
        
        // create floor with black/grey color
        if (GlobalData.VISUALIZATION_MODE == 1) {
            // Tracks whether the current floor cell gets the grey tint; it flips per cell and once
            // more per column to build the alternating pattern.
            bool color = false;
            
            // 4 SETS OF FLOOR
            List<int> currRandomize = new List<int>(new int[]{0, 1, 2, 3, 4, 5, 0, 1, 2, 3, 4, 0, 1, 2, 3, 4});
            
            // Floor skips the outer ring of the grid; with COLUMNS = 10, i runs from 1 to 8.
            for (int i = 1; i < GlobalData.COLUMNS - 1; i++) {
                for (int j = 1; j < GlobalData.ROWS - 1; j++) {
                    int randomIndex = rand.Next(currRandomize.Count);
                    floorLayer[i,j] = Instantiate(LevelData.floorColorPrefabs[currRandomize[randomIndex]], transform.position, transform.rotation) as GameObject;
                    floorLayer[i,j].name = "floor_" + i + "_" + j;
                    // Floor sits on whole 64-unit grid points at a fixed depth of 100, while tiles
                    // below take their depth from GlobalData.calcZ.
                    floorLayer[i,j].transform.position = new Vector3(i * 64, j * 64, 100.0f);
                    
                    if (color) {
                         floorLayer[i,j].GetComponent<tk2dSprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                    }
                    
                    // Flipping per cell gives alternating shades down a column.
                    color = !color;
                    
                    floorLayer[i,j].tag = "floor";
                    
                    // Removing the drawn entry is what keeps the bag's proportions; refilling only
                    // when empty starts a fresh set of 16.
                    currRandomize.RemoveAt(randomIndex);
                    
                    if (currRandomize.Count == 0) {
                        currRandomize = new List<int>(new int[]{0, 1, 2, 3, 4, 5, 0, 1, 2, 3, 4, 0, 1, 2, 3, 4});
                    }
                }
                
                // Extra flip at the end of each column. With an even interior height, e.g. ROWS =
                // 10 giving 8 cells, the per-cell flips cancel out, so this flip makes the next
                // column start on the opposite shade and the shades form a checkerboard.
                color = !color;
            }
        }
        
        // Bounds stop one short of COLUMNS and ROWS because each block reads index i+1 and j+1;
        // the last block at i = COLUMNS-2 reads the final column.
        for (int i = 0; i < GlobalData.COLUMNS - 1; i++) {
            for (int j = 0; j < GlobalData.ROWS - 1 ; j++) {
                // The four corners of the block: bottom-left, bottom-right, top-left, top-right,
                // with j+1 as the upper row.
                bool bL = LevelData.dataTilesLayer[i  , j  ];
                bool bR = LevelData.dataTilesLayer[i+1, j  ];
                bool tL = LevelData.dataTilesLayer[i  , j+1];
                bool tR = LevelData.dataTilesLayer[i+1, j+1];
                
                // Each of the 15 patterns with at least one true corner maps to exactly one prefab
                // index. For example, true/false/true/true here picks prefab 4. All-false matches
                // no branch, so no tile is created and tilesLayer[i,j] is left unchanged.
                if(bL == true && bR == false && tL == true && tR == true) {
                    tilesLayer [i,j] = Instantiate (LevelData.levelPrefabs[4], transform.position, transform.rotation) as GameObject;
                    tilesLayer[i,j].name = "tile_" + i + "_" + j;
                    // The +32 offset centres the tile on the shared corner of the four cells it
                    // samples, half a cell off the floor grid.
                    tilesLayer[i,j].transform.position = new Vector3(i*64 + 32, j*64 + 32, GlobalData.calcZ(i,j));
                    tilesLayer[i,j].tag = "tile";
                } else if(bL == false && bR == true && tL == true && tR == true) {
                    tilesLayer [i,j] = Instantiate (LevelData.levelPrefabs[5], transform.position, transform.rotation) as GameObject;
                    tilesLayer[i,j].name = "tile_" + i + "_" + j;
                    tilesLayer[i,j].transform.position = new Vector3(i*64 + 32, j*64 + 32, GlobalData.calcZ(i,j));
                    tilesLayer[i,j].tag = "tile";
                }else if(bL == true && bR == true && tL == false && tR == true) {
                    tilesLayer [i,j] = Instantiate (LevelData.levelPrefabs[6], transform.position, transform.rotation) as GameObject;
                    tilesLayer[i,j].name = "tile_" + i + "_" + j;
                    tilesLayer[i,j].transform.position = new Vector3(i*64 + 32, j*64 + 32, GlobalData.calcZ(i,j));
                    tilesLayer[i,j].tag = "tile";
                } else if(bL == true && bR == true && tL == true && tR == false) {
                    tilesLayer [i,j] = Instantiate (LevelData.levelPrefabs[7], transform.position, transform.rotation) as GameObject;
                    tilesLayer[i,j].name = "tile_" + i + "_" + j;
                    tilesLayer[i,j].transform.position = new Vector3(i*64 + 32, j*64 + 32, GlobalData.calcZ(i,j));
                    tilesLayer[i,j].tag = "tile";
                }else if(bL == false && bR == false && tL == true && tR == false) {
                    tilesLayer [i,j] = Instantiate (LevelData.levelPrefabs[2], transform.position, transform.rotation) as GameObject;
                    tilesLayer[i,j].name = "tile_" + i + "_" + j;
                    tilesLayer[i,j].transform.position = new Vector3(i*64 + 32, j*64 + 32, GlobalData.calcZ(i,j));
                    tilesLayer[i,j].tag = "tile";
                } else if(bL == false && bR == false && tL == false && tR == true) {
                    tilesLayer [i,j] = Instantiate (LevelData.levelPrefabs[1], transform.position, transform.rotation) as GameObject;
                    tilesLayer[i,j].name = "tile_" + i + "_" + j;
                    tilesLayer[i,j].transform.position = new Vector3(i*64 + 32, j*64 + 32, GlobalData.calcZ(i,j));
                    tilesLayer[i,j].tag = "tile";
                } else if(bL == false && bR == true && tL == false && tR == false) {
                    tilesLayer [i,j] = Instantiate (LevelData.levelPrefabs[0], transform.position, transform.rotation) as GameObject;
                    tilesLayer[i,j].name = "tile_" + i + "_" + j;
                    tilesLayer[i,j].transform.position = new Vector3(i*64 + 32, j*64 + 32, GlobalData.calcZ(i,j));
                    tilesLayer[i,j].tag = "tile";
                }else if(bL == true && bR == false && tL == false && tR == false) {
                    tilesLayer [i,j] = Instantiate (LevelData.levelPrefabs[3], transform.position, transform.rotation) as GameObject;
                    tilesLayer[i,j].name = "tile_" + i + "_" + j;
                    tilesLayer[i,j].transform.position = new Vector3(i*64 + 32, j*64 + 32, GlobalData.calcZ(i,j));
                    tilesLayer[i,j].tag = "tile";
                }else if(bL == true && bR == false && tL == true && tR == false) {
                    tilesLayer [i,j] = Instantiate (LevelData.levelPrefabs[8], transform.position, transform.rotation) as GameObject;
                    tilesLayer[i,j].name = "tile_" + i + "_" + j;
                    tilesLayer[i,j].transform.position = new Vector3(i*64 + 32, j*64 + 32, GlobalData.calcZ(i,j));
                    tilesLayer[i,j].tag = "tile";
                }else if(bL == false && bR == false && tL == true && tR == true) {
                    tilesLayer [i,j] = Instantiate (LevelData.levelPrefabs[9], transform.position, transform.rotation) as GameObject;
                    tilesLayer[i,j].name = "tile_" + i + "_" + j;
                    tilesLayer[i,j].transform.position = new Vector3(i*64 + 32, j*64 + 32, GlobalData.calcZ(i,j));
                    tilesLayer[i,j].tag = "tile";
                }else if(bL == false && bR == true && tL == false && tR == true) {
                    tilesLayer [i,j] = Instantiate (LevelData.levelPrefabs[10], transform.position, transform.rotation) as GameObject;
                    tilesLayer[i,j].name = "tile_" + i + "_" + j;
                    tilesLayer[i,j].transform.position = new Vector3(i*64 + 32, j*64 + 32, GlobalData.calcZ(i,j));
                    tilesLayer[i,j].tag = "tile";
                    tilesLayer[i,j].tag = "tile";
                } else if(bL == true && bR == true && tL == false && tR == false) {
                    tilesLayer [i,j] = Instantiate (LevelData.levelPrefabs[11], transform.position, transform.rotation) as GameObject;
                    tilesLayer[i,j].name = "tile_" + i + "_" + j;
                    tilesLayer[i,j].transform.position = new Vector3(i*64 + 32, j*64 + 32, GlobalData.calcZ(i,j));
                    tilesLayer[i,j].tag = "tile";
                }else if(bL == false && bR == true && tL == true && tR == false) {
                    tilesLayer [i,j] = Instantiate (LevelData.levelPrefabs[13], transform.position, transform.rotation) as GameObject;
                    tilesLayer[i,j].name = "tile_" + i + "_" + j;
                    tilesLayer[i,j].transform.position = new Vector3(i*64 + 32, j*64 + 32, GlobalData.calcZ(i,j));
                    tilesLayer[i,j].tag = "tile";
                }else if(bL == true && bR == false && tL == false && tR == true) {
                    tilesLayer [i,j] = Instantiate (LevelData.levelPrefabs[12], transform.position, transform.rotation) as GameObject;
                    tilesLayer[i,j].name = "tile_" + i + "_" + j;
                    tilesLayer[i,j].transform.position = new Vector3(i*64 + 32, j*64 + 32, GlobalData.calcZ(i,j));
                    tilesLayer[i,j].tag = "tile";
                }else if(bL == true && bR == true && tL == true && tR == true) {
                    tilesLayer [i,j] = Instantiate (LevelData.levelPrefabs[14], transform.position, transform.rotation) as GameObject;
                    tilesLayer[i,j].name = "tile_" + i + "_" + j;
                    tilesLayer[i,j].transform.position = new Vector3(i*64 + 32, j*64 + 32, GlobalData.calcZ(i,j));
                    tilesLayer[i,j].tag = "tile";
                }
            }
        }
        
        // First wall pass with argument 1; it covers every block before any fire-wall call, so the
        // three sweeps run strictly in sequence.
        for (int i = 0; i < GlobalData.COLUMNS - 1; i++) {
            for (int j = 0; j < GlobalData.ROWS - 1 ; j++) {
                DrawWalls(i, j, 1);
            }
        }
        
        // Fire-wall sweep with argument 2, run only after the first wall sweep has finished every
        // block.
        for (int i = 0; i < GlobalData.COLUMNS - 1; i++) {
            for (int j = 0; j < GlobalData.ROWS - 1 ; j++) {
                DrawFireWalls(i, j, 2);
            }
        }
        
        // Final wall sweep with argument 3 over the same block range, after the fire walls are
        // done.
        for (int i = 0; i < GlobalData.COLUMNS - 1; i++) {
            for (int j = 0; j < GlobalData.ROWS - 1 ; j++) {
                DrawWalls(i, j, 3);
            }
        }
        
    }
}
