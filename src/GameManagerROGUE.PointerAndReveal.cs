/*
 * Gates input on button and key releases, turns the mouse position into a board cell, and clears
 * darkness around the player. The wait coroutines raise cantClick or cantHitKey and lower it only
 * once a release is seen, so other code can ignore input until then. detectLocation writes the
 * cell to GlobalData.boardX and boardY and redraws the path only when that cell changes.
 * testQuadDark walks the 3x3 block centred on the player and, for each dark cell, removes the
 * overlay, spawns an effect, may mark the cell in world and heals the player. State is shared
 * through GlobalData, LevelData, world and the class fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class GameManagerROGUE : MonoBehaviour {

	/// <summary>
	/// The do-while yields at least one frame before checking, and GetMouseButtonUp is true only on
	/// the frame of release, so cantClick stays set until a later left-button release.
	/// </summary>
	IEnumerator WaitForButtonUp()	{
        cantClick=true;
        do
            yield return null;
        while (!Input.GetMouseButtonUp(0));
        cantClick=false;
	}
	/// <summary>
	/// Holds cantHitKey until the named key is released; an unknown key name makes Input.GetKeyUp
	/// throw.
	/// </summary>
	IEnumerator WaitForKeyUp(string hitkey)	{
        cantHitKey=true;
        do
            yield return null;
        while (!Input.GetKeyUp(hitkey));
        cantHitKey=false;
	}
	/// <summary>
	/// Same body as WaitForKeyUp and the same cantHitKey flag, so if both run at once, whichever
	/// finishes first clears the flag while the other is still waiting.
	/// </summary>
	IEnumerator WaitForKeyUp2(string hitkey)	{
        cantHitKey=true;
        do
            yield return null;
        while (!Input.GetKeyUp(hitkey));
        cantHitKey=false;
	}

    /// <summary>
    /// Waits one frame, then starts the smooth move of the camera to the base position at depth
    /// -500.
    /// </summary>
    IEnumerator WaitForCamera()
    {

        yield return 0;
        newCamPosition = new Vector3(GlobalData.BasePosX, GlobalData.BasePosY, -500f);
        StartCoroutine(MoveToPosition(newCamPosition, smoothMove));
    }

	/// <summary>
	/// Mouse input is ignored unless x is below dontGo and y is below dontGo2; the single &amp;
	/// evaluates both tests.
	/// </summary>
	private void detectLocation ()
	{
        if (Input.mousePosition.x < dontGo & Input.mousePosition.y < dontGo2)
        {
            mousePos = Input.mousePosition;
            // Subtracting 32, half a 64-unit tile, shifts the point so that rounding later lands
            // on tile centres.
            mouseX = mousePos.x - (32);
            mouseY = mousePos.y - (32);
            // Zoom states 1 and 2 scale the screen position by 1.333 and 2 before the offset; any
            // other state keeps the unscaled values set just above.
            if (GlobalData.zoomState == 1)
            {
                mouseX = mousePos.x * (1.333f) - (32);
				mouseY = mousePos.y * (1.333f) - (32);
			}else if(GlobalData.zoomState == 2){
                mouseX = mousePos.x  * (2f) - (32);
				mouseY = mousePos.y  * (2f) - (32);
			}

			// Worked case at zoom 0 with BasePosX 0: a mouse x of 320 gives mouseX 288, then posX
			// -320, which rounds to -5 tiles, so boardX is 5.
			posX = -mouseX - GlobalData.BasePosX - 32;
			posY = -mouseY - GlobalData.BasePosY - 32;
			posX = Mathf.RoundToInt (posX / 64) * 64;
			posY = Mathf.RoundToInt (posY / 64) * 64;
			GlobalData.boardX = -Mathf.RoundToInt (posX / 64);
			GlobalData.boardY = -Mathf.RoundToInt (posY / 64);
			// Clamping keeps the cell off the outer ring, in the range 1 to COLUMNS-2 and 1 to
			// ROWS-2, even when the mouse lies beyond the board.
			GlobalData.boardX = Mathf.Clamp (GlobalData.boardX, 1, GlobalData.COLUMNS - 2);
			GlobalData.boardY = Mathf.Clamp (GlobalData.boardY, 1, GlobalData.ROWS - 2);
			// Flattens the cell as x*ROWS+y; with ROWS 20, cell (5,3) gives 103, and comparing it
			// with oldPos means the path is rebuilt only on a cell change.
			actualPos= GlobalData.boardX * GlobalData.ROWS + GlobalData.boardY;
			if (actualPos!=oldPos) {
                // The old path objects are removed even when cantRun blocks a new trace, so no
                // stale path remains.
                DestroyTagObjects("path");
                if (!cantRun)
                {
                    TracePath();
                }
			}
            oldPos = GlobalData.boardX * GlobalData.ROWS + GlobalData.boardY;
        }
	}
	

    
	/// <summary>
	/// Needs the player at least one cell in from every array edge, because px±1 and py±1 index the
	/// layers with no bounds check. Each of the nine blocks repeats the same steps for one cell.
	/// </summary>
	private void testQuadDark()
	{
        int px = GlobalData.PlayerPosX;
        int py = GlobalData.PlayerPosY;
		int ip1 = (px-1);
		int ip2 = (px+1);
		int jp1 = (py-1);
		int jp2 = (py+1);
		// rb sums the heal amounts that were applied and is used only to decide whether the heal
		// sound plays; funnymove records that at least one cell was revealed.
		int rb = 0;
		bool funnymove=false;
		// One-shot fire damage taken from column 0 of the DamageFire row for the current minizone,
		// which is stored 1-based. Reaching 0 or less sets KillType 4, and clearing the flag stops
		// the damage from repeating on the next call.
		if (firstFireDamages) {
            GlobalData.PLAYER_LIFE -= LevelData.DamageFire[GlobalData.DUNGEON_MINIZONE - 1, 0];
            if (GlobalData.PLAYER_LIFE <= 0)
            {
                GlobalData.KillType=4;
            }
            firstFireDamages=false;
		}
        // The player's own cell is handled first, then the other eight cells around it.
        if (LevelData.dataDarksLayer[px, py])
        {
			funnymove=true;
            // DestroyImmediate drops the overlay object in this same frame, and the data flag is
            // cleared just after, so the layer array and the scene stay in step.
            DestroyImmediate(darksLayer[px, py]);
            GameObject effect = (GameObject)Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation);
            effect.transform.position=new Vector3(px*64f,py*64f,-4f);
            effect.tag = "shatter";
            LevelData.dataDarksLayer[px, py] = false;
            // testValues2 fills indexValues2 and values2 for this cell; the following condition
            // reads them, so the call must come first.
            testValues2(px, py);
            // MarkPosition is called with false only for an empty tile that is not MOB or WALL and
            // not an ITEM whose values2[1] lies in 0 to 5 or 8 to 15; items 6, 7 or above 15 are
            // still marked.
            if (!LevelData.dataTilesLayer[px, py] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 & values2[1] <= 5)) && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 & values2[1] <= 15)))
            {
                world.MarkPosition(new Point3D(px, py, 0), false);
            }
            // Heals only a player below maximum life. With life 8, max 10 and heal 5, Clamp cuts
            // 13 down to 10, but rb still adds the full 5.
            if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
            {
                rb = rb + LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1];
                GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1], -LevelData.DamageTiles[GlobalData.DUNGEON_MINIZONE-1], GlobalData.PLAYER_LIFEMAX);
				ModifLifeTile(px,py);
            }
		}
		// Left neighbour, same steps as the centre cell.
		if (LevelData.dataDarksLayer[ip1, py])
		{
			funnymove=true;
			DestroyImmediate(darksLayer[ip1, py]);
			GameObject effect = (GameObject)Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation);
            effect.transform.position=new Vector3(ip1*64f,py*64f,-4f);
			effect.tag = "shatter";
            LevelData.dataDarksLayer[ip1, py] = false;
			testValues2(ip1,py);
            if (!LevelData.dataTilesLayer[ip1, py] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 & values2[1] <= 5)) && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 & values2[1] <= 15)))
            {
                world.MarkPosition(new Point3D(ip1, py, 0), false);
            }
            if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
            {
                rb = rb + LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1];
                GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1], -LevelData.DamageTiles[GlobalData.DUNGEON_MINIZONE-1], GlobalData.PLAYER_LIFEMAX);
				ModifLifeTile(ip1,py);
            }
		}
		// Right neighbour.
		if (LevelData.dataDarksLayer[ip2, py])
		{
			funnymove=true;
			DestroyImmediate(darksLayer[ip2, py]);
			GameObject effect = (GameObject)Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation);
            effect.transform.position=new Vector3(ip2*64f,py*64f,-4f);
			effect.tag = "shatter";
            LevelData.dataDarksLayer[ip2, py] = false;
			testValues2(ip2,py);
            if (!LevelData.dataTilesLayer[ip2, py] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 & values2[1] <= 5)) && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 & values2[1] <= 15)))
            {
                world.MarkPosition(new Point3D(ip2, py, 0), false);
            }
            if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
            {
                rb = rb + LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1];
                GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1], -LevelData.DamageTiles[GlobalData.DUNGEON_MINIZONE-1], GlobalData.PLAYER_LIFEMAX);
				ModifLifeTile(ip2,py);
            }
		}
        // Lower-left diagonal at (px-1, py-1).
        if (LevelData.dataDarksLayer[ip1, jp1])
        {
			funnymove=true;
            DestroyImmediate(darksLayer[ip1, jp1]);
            GameObject effect = (GameObject)Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation);
            effect.transform.position=new Vector3(ip1*64f,jp1*64f,-4f);
            effect.tag = "shatter";
            LevelData.dataDarksLayer[ip1, jp1] = false;
            testValues2(ip1, jp1);
            if (!LevelData.dataTilesLayer[ip1, jp1] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 & values2[1] <= 5)) && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 & values2[1] <= 15)))
            {
                world.MarkPosition(new Point3D(ip1, jp1, 0), false);
            }
            if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
            {
                rb = rb + LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1];
                GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1], -LevelData.DamageTiles[GlobalData.DUNGEON_MINIZONE-1], GlobalData.PLAYER_LIFEMAX);
				ModifLifeTile(ip1,jp1);
            }
        }
		// Cell directly below the player.
		if (LevelData.dataDarksLayer[px, jp1])
		{
			funnymove=true;
			DestroyImmediate(darksLayer[px, jp1]);
			GameObject effect = (GameObject)Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation);
            effect.transform.position=new Vector3(px*64f,jp1*64f,-4f);
			effect.tag = "shatter";
            LevelData.dataDarksLayer[px, jp1] = false;
			testValues2(px,jp1);
            if (!LevelData.dataTilesLayer[px, jp1] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 & values2[1] <= 5)) && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 & values2[1] <= 15)))
            {
                world.MarkPosition(new Point3D(px, jp1, 0), false);
            }
            if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
            {
                rb = rb + LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1];
                GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1], -LevelData.DamageTiles[GlobalData.DUNGEON_MINIZONE-1], GlobalData.PLAYER_LIFEMAX);
				ModifLifeTile(px,jp1);
            }
		}
		// Lower-right diagonal.
		if (LevelData.dataDarksLayer[ip2, jp1])
		{
			funnymove=true;
			DestroyImmediate(darksLayer[ip2, jp1]);
			GameObject effect = (GameObject)Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation);
            effect.transform.position=new Vector3(ip2*64f,jp1*64f,-4f);
			effect.tag = "shatter";
            LevelData.dataDarksLayer[ip2, jp1] = false;
			testValues2(ip2,jp1);
            if (!LevelData.dataTilesLayer[ip2, jp1] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 & values2[1] <= 5)) && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 & values2[1] <= 15)))
            {
                world.MarkPosition(new Point3D(ip2, jp1, 0), false);
            }
            if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
            {
                rb = rb + LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1];
                GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1], -LevelData.DamageTiles[GlobalData.DUNGEON_MINIZONE-1], GlobalData.PLAYER_LIFEMAX);
				ModifLifeTile(ip2,jp1);
            }
		}
		// Upper-left diagonal at (px-1, py+1).
		if (LevelData.dataDarksLayer[ip1, jp2])
		{
			funnymove=true;
			DestroyImmediate(darksLayer[ip1, jp2]);
			GameObject effect = (GameObject)Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation);
            effect.transform.position=new Vector3(ip1*64f,jp2*64f,-4f);
			effect.tag = "shatter";
            LevelData.dataDarksLayer[ip1, jp2] = false;
			testValues2(ip1,jp2);
            if (!LevelData.dataTilesLayer[ip1, jp2] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 & values2[1] <= 5)) && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 & values2[1] <= 15)))
            {
                world.MarkPosition(new Point3D(ip1 , jp2, 0), false);
            }
            if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
            {
                rb = rb + LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1];
                GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1], -LevelData.DamageTiles[GlobalData.DUNGEON_MINIZONE-1], GlobalData.PLAYER_LIFEMAX);
				ModifLifeTile(ip1,jp2);
            }
        }
        // Cell directly above the player.
        if (LevelData.dataDarksLayer[px, jp2])
		{
			funnymove=true;
			DestroyImmediate(darksLayer[px, jp2]);
			GameObject effect = (GameObject)Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation);
            effect.transform.position=new Vector3(px*64f,jp2*64f,-4f);
			effect.tag = "shatter";
            LevelData.dataDarksLayer[px, jp2] = false;
			testValues2(px,jp2);
            if (!LevelData.dataTilesLayer[px, jp2] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 & values2[1] <= 5)) && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 & values2[1] <= 15)))
            {
                world.MarkPosition(new Point3D(px, jp2, 0), false);
            }
            if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
            {
                rb = rb + LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1];
                GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1], -LevelData.DamageTiles[GlobalData.DUNGEON_MINIZONE-1], GlobalData.PLAYER_LIFEMAX);
				ModifLifeTile(px,jp2);
            }
		}
		// Upper-right diagonal, last of the nine cells.
		if (LevelData.dataDarksLayer[ip2,jp2])
		{
			funnymove=true;
			DestroyImmediate(darksLayer[ip2,jp2]);
			GameObject effect = (GameObject)Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation);
            effect.transform.position=new Vector3(ip2 * 64f,jp2 * 64f,-4f);
			effect.tag = "shatter";
            LevelData.dataDarksLayer[ip2, jp2] = false;
			testValues2(ip2,jp2);
            if (!LevelData.dataTilesLayer[ip2, jp2] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 & values2[1] <= 5)) && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 & values2[1] <= 15)))
            {
                world.MarkPosition(new Point3D(ip2, jp2, 0), false);
            }
            if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
            {
                rb = rb + LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1];
                GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1], -LevelData.DamageTiles[GlobalData.DUNGEON_MINIZONE-1], GlobalData.PLAYER_LIFEMAX);
				ModifLifeTile(ip2,jp2);
            }
		}
        // The heal sound needs both a nonzero heal total and nothurt being true, so a call where
        // nothurt is false stays silent even when it healed.
        if (rb != 0 && nothurt)
		{
            AudioController.Play("HealingTile");
		}
		// The reveal sound plays once per call, however many cells were uncovered.
		if (funnymove) {
			AudioController.Play ("DiscoverDark");
		}
		// Resetting nothurt here means a false value only suppresses the heal sound for this one
		// call.
		nothurt=true;
	}
}
