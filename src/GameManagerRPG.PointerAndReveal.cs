/*
 * Gates mouse and key input until release, recentres the camera one frame late, turns the mouse
 * position into a clamped board cell and retraces the path when that cell changes, and reveals the
 * dark tiles in the 3x3 block around the player. The wait coroutines hold the shared cantClick and
 * cantHitKey flags true while they run. detectLocation keeps oldPos so the path is only rebuilt
 * when the pointed cell changes. testQuadDark clears dark cells in both the scene and LevelData,
 * heals the player per cleared cell, and plays at most one sound of each kind.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GameManagerRPG : MonoBehaviour {
        
    /// <summary>
    /// Holds cantClick true until the left mouse button is released. The yield comes before the
    /// test, so the first release checked is in the frame after the coroutine starts.
    /// </summary>
    private IEnumerator WaitForButtonUp() {   
        cantClick = true;     
        
        do {  
            yield return null; 
        } while (Input.GetMouseButtonUp(0) == false); 
        
        cantClick = false;     
    }
   
    /// <summary>
    /// Holds cantHitKey true until the named key is released. hitkey must be a key name that
    /// Unity's Input.GetKeyUp accepts, or the call throws.
    /// </summary>
    private IEnumerator WaitForKeyUp(string hitkey) {   
        cantHitKey = true;     
        do {  
            yield return null; 
        } while (Input.GetKeyUp(hitkey) == false); 
        
        cantHitKey = false;     
    }  
    
    /// <summary>
    /// Same body as WaitForKeyUp. Both write the shared cantHitKey flag, so if two such waits
    /// overlap, whichever finishes first clears the flag for both.
    /// </summary>
    private IEnumerator WaitForKeyUp2(string hitkey) {   
        cantHitKey = true;     
        
        do {  
            yield return null; 
        } while (Input.GetKeyUp(hitkey) == false); 
        
        cantHitKey = false;     
    }  
    
    /// <summary>
    /// yield return 0 waits one frame, so BasePosX and BasePosY are read in the next frame rather
    /// than when the coroutine starts. The camera then moves smoothly to that point at depth -500.
    /// </summary>
    private IEnumerator WaitForCamera() {
        yield return 0;  
                 
        newCamPosition = new Vector3( GlobalData.BasePosX, GlobalData.BasePosY, -500f);
        StartCoroutine(MoveToPosition(newCamPosition, smoothMove));
    }
    
    private void detectLocation() { 
        // Acts only while the pointer is below both dontGo (x) and dontGo2 (y). Outside that area
        // boardX, boardY and oldPos keep their last values.
        if ( ( Input.mousePosition.x < dontGo ) && (Input.mousePosition.y < dontGo2))  {
            
            mousePos = Input.mousePosition; 
            // 32 is half of the 64-unit cell size used below. zoomState 1 scales the pointer by
            // 1.333 and zoomState 2 by 2. Any other zoomState leaves it unscaled.
            mouseX = mousePos.x - 32; 
            mouseY = mousePos.y - 32; 
            if ( GlobalData.zoomState == 1 ) {
                mouseX = ( mousePos.x * 1.333f ) - 32; 
                mouseY = ( mousePos.y * 1.333f )- 32; 
            }
            else if ( GlobalData.zoomState == 2 ) {
                mouseX = ( mousePos.x * 2f ) - 32; 
                mouseY = ( mousePos.y * 2f ) - 32; 
            }
            
            // The pointer is negated, shifted by the board base and offset another half cell, then
            // snapped to a multiple of 64. The board index is minus that multiple divided by 64.
            // Example at zoomState 0 with mouse x 300 and BasePosX -100: mouseX is 268, posX is
            // -268 + 100 - 32 = -200, which snaps to -192, so boardX is 3.
            posX = -mouseX - GlobalData.BasePosX - 32; 
            posY = -mouseY - GlobalData.BasePosY - 32;
            posX = Mathf.RoundToInt(posX / 64) * 64; 
            posY = Mathf.RoundToInt(posY / 64) * 64; 
            GlobalData.boardX = -Mathf.RoundToInt(posX / 64); 
            GlobalData.boardY = -Mathf.RoundToInt(posY / 64); 
            
            // Clamping keeps the selected cell off the outer ring. With COLUMNS 20, boardX stays
            // in 1..18.
            GlobalData.boardX = Mathf.Clamp(GlobalData.boardX, 1, GlobalData.COLUMNS  - 2) ;
            GlobalData.boardY = Mathf.Clamp(GlobalData.boardY, 1, GlobalData.ROWS - 2); 
            
            // Linear cell index. Cell (3,2) on a 20-column board gives 3 + 2 * 20 = 43.
            actualPos = GlobalData.boardX + GlobalData.boardY * GlobalData.COLUMNS;
            // Old path markers (tag "path") are removed on every cell change. The path is redrawn
            // only when cantRun is false, so with cantRun true the path is just cleared.
            if ( actualPos != oldPos ) {
                DestroyTagObjects("path");
                if ( cantRun == false ) {
                    TracePath();                       
                }
            }
            // oldPos is updated whether or not TracePath ran, so staying on the same cell does not
            // trigger another clear or trace.
            oldPos = GlobalData.boardX + GlobalData.boardY * GlobalData.COLUMNS;
        }
    }  
    
    /// <summary>
    /// Reveals every dark cell in the 3x3 block centred on the player, nine cells in all. The
    /// neighbour indices are not bounds-checked, so the player must be at least one cell inside the
    /// dark and tile arrays. heal sums the heal amounts actually applied, and haveCasted records
    /// whether any cell was revealed.
    /// </summary>
    private void testQuadDark() {
        int TestX = GlobalData.PlayerPosX; int TestY = GlobalData.PlayerPosY;	
        int xm1 = TestX -1; int xp1 = TestX +1; int ym1 = TestY -1; int yp1 = TestY +1; 
        int heal = 0;
        bool haveCasted = false;
        
        // One-off fire damage taken from row DUNGEON_ZONE - 1, column 0. DUNGEON_ZONE is used
        // 1-based throughout, so zone 1 reads row 0. Clearing the flag stops repeat damage on
        // later calls until it is set again.
        if ( firstFireDamages ) {
            GlobalData.PLAYER_LIFE -= LevelData.DamageFire[GlobalData.DUNGEON_ZONE - 1,0]; 
            firstFireDamages = false;   
        }
        
        // Centre cell. Its dark object is destroyed at once, a shatter effect is spawned at the
        // cell's world position (cell * 64, depth -4), and the data flag is cleared so the cell is
        // never revealed twice.
        if ( LevelData.dataDarksLayer[TestX,TestY] == true ) {
            haveCasted = true;
            DestroyImmediate(darksLayer[TestX,TestY]);
            
            GameObject particles  = (GameObject)Instantiate(GameData.effectsPrefabs[3], this.transform.position, this.transform.rotation);
            particles.transform.position = new Vector3(TestX * 64 , TestY * 64, -4);
            particles.tag = "shatter";
            
            LevelData.dataDarksLayer[TestX,TestY] = false;
            // testValues2 fills indexValues2 and values2 for this cell, and the condition below
            // reads them, so it must run first.
            testValues2(TestX,TestY);
            // The cell is passed to world.MarkPosition only when its tile layer is false and its
            // content is not MOB or WALL. It is also skipped for an ITEM whose values2[1] is 0..5
            // or 8..15. An ITEM with 6, 7, above 15 or negative is still marked.
            if ( LevelData.dataTilesLayer[TestX,TestY] == false && ( indexValues2[0] != "MOB" && indexValues2[0] != "WALL" && !( indexValues2[0] == "ITEM" && ( values2[1] >= 0 && values2[1] <= 5 ) ) && !( indexValues2[0] == "ITEM" && ( values2[1] >= 8 && values2[1] <= 15 ) ) ) ) {
                world.MarkPosition(new Point3D(TestX, TestY, 0), false);        
            }
            // Healing is checked per cell against the current life, so once life reaches the
            // maximum the remaining cells add nothing. Example: life 8, max 10, HealTiles 3. The
            // first cell gives Clamp(11, ...) = 10 and adds 3 to heal, and later cells are
            // skipped. The lower clamp bound is minus this zone's DamageTiles value.
            if ( GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX ) {        
                heal += LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
                GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1],-LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);  
                ModifLifeTile(TestX,TestY);
            }
        }
        // Cell x-1, y. Same reveal, mark and heal steps as the centre cell.
        if ( LevelData.dataDarksLayer[xm1,TestY] == true ) {
            haveCasted = true;
            DestroyImmediate(darksLayer[xm1,TestY]);
            GameObject particles  = (GameObject)Instantiate(GameData.effectsPrefabs[3], this.transform.position, this.transform.rotation);
            particles.transform.position = new Vector3(xm1 * 64 , TestY * 64, -4);
            particles.tag = "shatter";
            LevelData.dataDarksLayer[xm1,TestY] = false;
            testValues2(xm1,TestY);
            if ( LevelData.dataTilesLayer[xm1,TestY] == false && ( indexValues2[0] != "MOB" && indexValues2[0] != "WALL" && !( indexValues2[0] == "ITEM" && ( values2[1] >= 0 && values2[1] <= 5 ) ) && !( indexValues2[0] == "ITEM" && ( values2[1] >= 8 && values2[1] <= 15 ) ) ) ) {
                world.MarkPosition(new Point3D(xm1, TestY, 0), false);        
            }
            if ( GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX ) {        
                heal += LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
                GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1],-LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);  
                ModifLifeTile(xm1,TestY);                
            }       
        }
        // Cell x+1, y. Same steps as the centre cell.
        if ( LevelData.dataDarksLayer[xp1,TestY] == true ) {
            haveCasted = true;
            DestroyImmediate(darksLayer[xp1,TestY]);
            GameObject particles  = (GameObject)Instantiate(GameData.effectsPrefabs[3], this.transform.position, this.transform.rotation);
            particles.transform.position = new Vector3(xp1 * 64 , TestY * 64, -4);
            particles.tag = "shatter";
            LevelData.dataDarksLayer[xp1,TestY] = false;
            testValues2(xp1,TestY);
            if ( LevelData.dataTilesLayer[xp1,TestY] == false && ( indexValues2[0] != "MOB" && indexValues2[0] != "WALL" && !( indexValues2[0] == "ITEM" && ( values2[1] >= 0 && values2[1] <= 5 ) ) && !( indexValues2[0] == "ITEM" && ( values2[1] >= 8 && values2[1] <= 15 ) ) ) ) {
                world.MarkPosition(new Point3D(xp1, TestY, 0), false);        
            }
            if ( GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX ) {        
                heal += LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
                GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1],-LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);  
                ModifLifeTile(xp1,TestY);                         
            }       
        }
         // Cell x-1, y-1. Same steps as the centre cell.
         if ( LevelData.dataDarksLayer[xm1,ym1] == true ) {
            haveCasted = true;
            DestroyImmediate(darksLayer[xm1,ym1]);
            GameObject particles  = (GameObject)Instantiate(GameData.effectsPrefabs[3], this.transform.position, this.transform.rotation);
            particles.transform.position = new Vector3(xm1 * 64 , ym1 * 64, -4);
            particles.tag = "shatter";
            LevelData.dataDarksLayer[xm1,ym1] = false;
            testValues2(xm1,ym1);
            if ( LevelData.dataTilesLayer[xm1,ym1] == false && ( indexValues2[0] != "MOB" && indexValues2[0] != "WALL" && !( indexValues2[0] == "ITEM" && ( values2[1] >= 0 && values2[1] <= 5 ) ) && !( indexValues2[0] == "ITEM" && ( values2[1] >= 8 && values2[1] <= 15 ) ) ) ) {
                world.MarkPosition(new Point3D(xm1, ym1, 0), false);        
            }
            if ( GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX ) {        
                heal += LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
                GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1],-LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);  
                ModifLifeTile(xm1,ym1);                
            }              
        }
        // Cell x, y-1. Same steps as the centre cell.
        if ( LevelData.dataDarksLayer[TestX,ym1] == true ) {
            haveCasted = true;
            DestroyImmediate(darksLayer[TestX,ym1]);
            GameObject particles  = (GameObject)Instantiate(GameData.effectsPrefabs[3], this.transform.position, this.transform.rotation);
            particles.transform.position = new Vector3(TestX * 64 , ym1 * 64, -4);
            particles.tag = "shatter";
            LevelData.dataDarksLayer[TestX,ym1] = false;
            testValues2(TestX,ym1);
            if ( LevelData.dataTilesLayer[TestX,ym1] == false && ( indexValues2[0] != "MOB" && indexValues2[0] != "WALL" && !( indexValues2[0] == "ITEM" && ( values2[1] >= 0 && values2[1] <= 5 ) ) && !( indexValues2[0] == "ITEM" && ( values2[1] >= 8 && values2[1] <= 15 ) ) ) ) {
                world.MarkPosition(new Point3D(TestX, ym1, 0), false);        
            }
            if ( GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX ) {        
                heal += LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
                GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1],-LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);  
                ModifLifeTile(TestX,ym1);                         
            } 
        }
        // Cell x+1, y-1. Same steps as the centre cell.
        if ( LevelData.dataDarksLayer[xp1,ym1] == true ) {
            haveCasted = true;
            DestroyImmediate(darksLayer[xp1,ym1]);
            GameObject particles  = (GameObject)Instantiate(GameData.effectsPrefabs[3], this.transform.position, this.transform.rotation);
            particles.transform.position = new Vector3(xp1 * 64 , ym1 * 64, -4);
            particles.tag = "shatter";
            LevelData.dataDarksLayer[xp1,ym1] = false;
            testValues2(xp1,ym1);
            if ( LevelData.dataTilesLayer[xp1,ym1] == false && ( indexValues2[0] != "MOB" && indexValues2[0] != "WALL" && !( indexValues2[0] == "ITEM" && ( values2[1] >= 0 && values2[1] <= 5 ) ) && !( indexValues2[0] == "ITEM" && ( values2[1] >= 8 && values2[1] <= 15 ) ) ) ) {
                world.MarkPosition(new Point3D(xp1, ym1, 0), false);        
            }
            if ( GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX ) {        
                heal += LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
                GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1],-LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);  
                ModifLifeTile(xp1,ym1);                         
            }       
        }  
        // Cell x-1, y+1. Same steps as the centre cell.
        if ( LevelData.dataDarksLayer[xm1,yp1] == true ) {
            haveCasted = true;
            DestroyImmediate(darksLayer[xm1,yp1]);
            GameObject particles  = (GameObject)Instantiate(GameData.effectsPrefabs[3], this.transform.position, this.transform.rotation);
            particles.transform.position = new Vector3(xm1 * 64 , yp1 * 64, -4);
            particles.tag = "shatter";
            LevelData.dataDarksLayer[xm1,yp1] = false;
            testValues2(xm1,yp1);
            if ( LevelData.dataTilesLayer[xm1,yp1] == false && ( indexValues2[0] != "MOB" && indexValues2[0] != "WALL" && !( indexValues2[0] == "ITEM" && ( values2[1] >= 0 && values2[1] <= 5 ) ) && !( indexValues2[0] == "ITEM" && ( values2[1] >= 8 && values2[1] <= 15 ) ) ) ) {
                world.MarkPosition(new Point3D(xm1, yp1, 0), false);        
            }
            if ( GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX ) {        
                heal += LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
                GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1],-LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);  
                ModifLifeTile(xm1,yp1);                         
            }       
        }
        // Cell x, y+1. Same steps as the centre cell.
        if ( LevelData.dataDarksLayer[TestX,yp1] == true ) {
            haveCasted = true;
            DestroyImmediate(darksLayer[TestX,yp1]);
            GameObject particles  = (GameObject)Instantiate(GameData.effectsPrefabs[3], this.transform.position, this.transform.rotation);
            particles.transform.position = new Vector3(TestX * 64 , yp1 * 64, -4);
            particles.tag = "shatter";
            LevelData.dataDarksLayer[TestX,yp1] = false;
            testValues2(TestX,yp1);
            if ( LevelData.dataTilesLayer[TestX,yp1] == false && ( indexValues2[0] != "MOB" && indexValues2[0] != "WALL" && !( indexValues2[0] == "ITEM" && ( values2[1] >= 0 && values2[1] <= 5 ) ) && !( indexValues2[0] == "ITEM" && ( values2[1] >= 8 && values2[1] <= 15 ) ) ) ) {
                world.MarkPosition(new Point3D(TestX, yp1, 0), false);        
            }
            if ( GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX ) {        
                heal += LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
                GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1],-LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);  
                ModifLifeTile(TestX,yp1);                           
            } 
        }
        // Cell x+1, y+1. Same steps as the centre cell.
        if ( LevelData.dataDarksLayer[xp1,yp1] == true ) {
            haveCasted = true;
            DestroyImmediate(darksLayer[xp1,yp1]);
            GameObject particles  = (GameObject)Instantiate(GameData.effectsPrefabs[3], this.transform.position, this.transform.rotation);
            particles.transform.position = new Vector3(xp1 * 64 , yp1 * 64, -4);
            particles.tag = "shatter";
            LevelData.dataDarksLayer[xp1,yp1] = false;
            testValues2(xp1,yp1);
            if ( LevelData.dataTilesLayer[xp1,yp1] == false && ( indexValues2[0] != "MOB" && indexValues2[0] != "WALL" && !( indexValues2[0] == "ITEM" && ( values2[1] >= 0 && values2[1] <= 5 ) ) && !( indexValues2[0] == "ITEM" && ( values2[1] >= 8 && values2[1] <= 15 ) ) ) ) {
                world.MarkPosition(new Point3D(xp1, yp1, 0), false);        
            }
            if ( GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX) {        
                heal += LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
                GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1],-LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);  
                ModifLifeTile(xp1,yp1);                         
            }       
        } 
        // The healing sound plays once however many cells healed, and only while nothurt is true.
        // Because nothurt is reset to true at the end, a caller that clears it before this call
        // mutes the sound for that call only.
        if ((heal != 0) && nothurt) {
            AudioController.Play("HealingTile"); 
        }      
        if ( haveCasted ) {
            // Plays once if any of the nine cells was revealed, regardless of how many.
            AudioController.Play("DiscoverDark");
        }
        nothurt = true;
    }
    
}
