/*
 * Handles the player's grid actions on the dungeon map: stepping to a cell, breaking a wall, and
 * uncovering dark cells around a point. movePosition and destroyWall rewrite the string records in
 * LevelData.dataObjectsLayer at the old and new player cells, update GlobalData.PlayerPosX/Y and
 * the player transform (64 units per cell), then refresh the UI and camera. destroyWall either
 * costs the player life, by class and bonus, or, when GlobalData.WallSpell is set, uses up the
 * spell and leaves the player in place. testQuadDark2, reached through goPlace, clears the dark
 * layer over a 3x3 block and heals for each cleared cell while life is below max. The shared
 * nothurt flag ties them together: destroyWall clears it, and testQuadDark2 plays the healing
 * sound only while it is set, then sets it back.
 */
using UnityEngine;

public partial class GameManagerROGUE : MonoBehaviour
{
	//BASIC
	//---------------------------------------------
	private void testQuadDark2(int goX, int goY)
	{
		// Walks the 3x3 block centred on (goX, goY) in a fixed order: the centre, its left and
		// right neighbours, then the gy-1 row and the gy+1 row from left to right. The centre must
		// be at least one cell inside every edge of the layer arrays, since gx±1 and gy±1 are
		// indexed with no bounds check.
		int gx = goX;
		int gy = goY;
		// gxc2/gyc2 are the -1 neighbours and gxc1/gyc1 the +1 neighbours; goX = 5 gives gxc2 = 4
		// and gxc1 = 6.
		int gxc2 = gx - 1;
		int gxc1 = gx + 1;
		int gyc2 = gy - 1;
		int gyc1 = gy + 1;
		// Sum of heal amounts granted in this call; only whether it is non-zero is used, to decide
		// on the healing sound at the end.
		int grosmalus = 0;
		// Set when any of the nine cells was dark, so the discovery sound plays once per call
		// rather than once per cell.
		bool makeSound = false;
		//a
		if (LevelData.dataDarksLayer[gx,gy])
		{
			makeSound = true;
			// DestroyImmediate removes the overlay object in the same frame, and the data flag is
			// cleared further down, so the visible layer and LevelData agree by the end of the
			// block.
			DestroyImmediate(darksLayer[gx,gy]);
			//Insta Shatter
			GameObject effect = Instantiate(GameData.effectsPrefabs[3],transform.position,transform.rotation) as GameObject;
			// Cells are 64 units apart, so cell (3,2) gets its shatter effect at (192,128), at
			// depth -4.
			effect.transform.position = new Vector3(gx*64,gy*64,-4.0f);
			effect.tag = "shatter";
			
			// Clearing the flag means each cell shatters and heals at most once, because later
			// calls skip cells no longer marked dark.
			LevelData.dataDarksLayer[gx,gy] = false;
			// testValues2 fills indexValues2 and values2 for this cell; the test below reads
			// indexValues2[0] as the object kind and values2[1] as its number.
			testValues2(gx,gy);
			// The cell goes to world.MarkPosition with false only when it has no tile and holds no
			// MOB, no WALL and no ITEM numbered 0-5 or 8-15; an ITEM numbered 6 or 7 still lets it
			// through.
			if (!LevelData.dataTilesLayer[gx,gy] && indexValues2[0]!="MOB" && indexValues2[0]!="WALL" && 
				!(indexValues2[0]=="ITEM" && (values2[1]>=0 && values2[1]<=5)) && 
				!(indexValues2[0]=="ITEM" && (values2[1]>=8 && values2[1]<=15)))
			world.MarkPosition(new Point3D(gx,gy,0), false);
			// Healing applies only while life is below max, so once one cell tops the player up,
			// the later cells in the same call add nothing to grosmalus.
			if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
			{
				grosmalus += LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1];
			// Heal and damage amounts are per mini-zone, indexed from 1, so DUNGEON_MINIZONE must
			// be at least 1. Life is clamped to [-damage, LIFEMAX]: with life 9, max 10 and heal 3
			// it becomes 10, not 12.
			GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE+LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1],-LevelData.DamageTiles[GlobalData.DUNGEON_MINIZONE-1],GlobalData.PLAYER_LIFEMAX);
			// ModifLifeTile gets the cell coordinates after life has already been changed.
			ModifLifeTile(gx,gy);
			}
		}
		//g
		if (LevelData.dataDarksLayer[gxc2,gy])
		{
			// Same steps as the centre cell, for the neighbour at gx-1 on the centre row.
			makeSound = true;
			DestroyImmediate(darksLayer[gxc2,gy]);
			//Insta Shatter
			GameObject effect = Instantiate(GameData.effectsPrefabs[3],transform.position,transform.rotation) as GameObject;
			effect.transform.position = new Vector3(gxc2*64,gy*64,-4.0f);
			effect.tag = "shatter";
			
			LevelData.dataDarksLayer[gxc2,gy] = false;
			testValues2(gxc2,gy);
			if (!LevelData.dataTilesLayer[gxc2,gy] && indexValues2[0]!="MOB" && indexValues2[0]!="WALL" && 
				!(indexValues2[0]=="ITEM" && (values2[1]>=0 && values2[1]<=5)) && 
				!(indexValues2[0]=="ITEM" && (values2[1]>=8 && values2[1]<=15)))
			world.MarkPosition(new Point3D(gxc2,gy,0), false);
			if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
			{
				grosmalus += LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1];
			GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE+LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1],-LevelData.DamageTiles[GlobalData.DUNGEON_MINIZONE-1],GlobalData.PLAYER_LIFEMAX);
			ModifLifeTile(gxc2,gy);
			}
		}
		//h
		if (LevelData.dataDarksLayer[gxc1,gy])
		{
			// Same steps for the neighbour at gx+1 on the centre row.
			makeSound = true;
			DestroyImmediate(darksLayer[gxc1,gy]);
			//Insta Shatter
			GameObject effect = Instantiate(GameData.effectsPrefabs[3],transform.position,transform.rotation) as GameObject;
			effect.transform.position = new Vector3(gxc1*64,gy*64,-4.0f);	
			effect.tag = "shatter";
			
			LevelData.dataDarksLayer[gxc1,gy] = false;
			testValues2(gxc1,gy);
			if (!LevelData.dataTilesLayer[gxc1,gy] && indexValues2[0]!="MOB" && indexValues2[0]!="WALL" && 
				!(indexValues2[0]=="ITEM" && (values2[1]>=0 && values2[1]<=5)) && 
				!(indexValues2[0]=="ITEM" && (values2[1]>=8 && values2[1]<=15)))
			world.MarkPosition(new Point3D(gxc1,gy,0), false);
			if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
			{
				grosmalus += LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1];
			GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE+LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1],-LevelData.DamageTiles[GlobalData.DUNGEON_MINIZONE-1],GlobalData.PLAYER_LIFEMAX);
			ModifLifeTile(gxc1,gy);
			}
		}
		//b!
		if (LevelData.dataDarksLayer[gxc2,gyc2])
		{
			// Row gy-1 starts here at gx-1; its three cells repeat the centre cell's steps.
			makeSound = true;
			DestroyImmediate(darksLayer[gxc2,gyc2]);
			//Insta Shatter
			GameObject effect = Instantiate(GameData.effectsPrefabs[3],transform.position,transform.rotation) as GameObject;
			effect.transform.position = new Vector3(gxc2*64,gyc2*64,-4.0f);
			effect.tag = "shatter";
			
			LevelData.dataDarksLayer[gxc2,gyc2] = false;
			testValues2(gxc2,gyc2);
			if (!LevelData.dataTilesLayer[gxc2,gyc2] && indexValues2[0]!="MOB" && indexValues2[0]!="WALL" && 
				!(indexValues2[0]=="ITEM" && (values2[1]>=0 && values2[1]<=5)) && 
				!(indexValues2[0]=="ITEM" && (values2[1]>=8 && values2[1]<=15)))
			world.MarkPosition(new Point3D(gxc2,gyc2,0), false);
			if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
			{
				grosmalus += LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1];
			GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE+LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1],-LevelData.DamageTiles[GlobalData.DUNGEON_MINIZONE-1],GlobalData.PLAYER_LIFEMAX);
			ModifLifeTile(gxc2,gyc2);
			}
		}
		//c
		if (LevelData.dataDarksLayer[gx,gyc2])
		{
			// Cell directly at gx on row gy-1.
			makeSound = true;
			DestroyImmediate(darksLayer[gx,gyc2]);
			//Insta Shatter
			GameObject effect = Instantiate(GameData.effectsPrefabs[3],transform.position,transform.rotation) as GameObject;
			effect.transform.position = new Vector3(gx*64,gyc2*64,-4.0f);	
			effect.tag = "shatter";
			
			LevelData.dataDarksLayer[gx,gyc2] = false;
			testValues2(gx,gyc2);
			if (!LevelData.dataTilesLayer[gx,gyc2] && indexValues2[0]!="MOB" && indexValues2[0]!="WALL" && 
				!(indexValues2[0]=="ITEM" && (values2[1]>=0 && values2[1]<=5)) && 
				!(indexValues2[0]=="ITEM" && (values2[1]>=8 && values2[1]<=15)))
			world.MarkPosition(new Point3D(gx,gyc2,0), false);
			if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
			{
				grosmalus += LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1];
			GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE+LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1],-LevelData.DamageTiles[GlobalData.DUNGEON_MINIZONE-1],GlobalData.PLAYER_LIFEMAX);
			ModifLifeTile(gx,gyc2);
			}
		}
		//d!
		if (LevelData.dataDarksLayer[gxc1,gyc2])
		{
			// Last cell of row gy-1, at gx+1.
			makeSound = true;
			DestroyImmediate(darksLayer[gxc1,gyc2]);
			//Insta Shatter
			GameObject effect = Instantiate(GameData.effectsPrefabs[3],transform.position,transform.rotation) as GameObject;	
			effect.transform.position = new Vector3(gxc1*64,gyc2*64,-4.0f);
			effect.tag = "shatter";
			
			LevelData.dataDarksLayer[gxc1,gyc2] = false;
			testValues2(gxc1,gyc2);
			if (!LevelData.dataTilesLayer[gxc1,gyc2] && indexValues2[0]!="MOB" && indexValues2[0]!="WALL" && 
				!(indexValues2[0]=="ITEM" && (values2[1]>=0 && values2[1]<=5)) && 
				!(indexValues2[0]=="ITEM" && (values2[1]>=8 && values2[1]<=15)))
			world.MarkPosition(new Point3D(gxc1,gyc2,0), false);
			if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
			{
				grosmalus += LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1];
			GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE+LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1],-LevelData.DamageTiles[GlobalData.DUNGEON_MINIZONE-1],GlobalData.PLAYER_LIFEMAX);
			ModifLifeTile(gxc1,gyc2);
			}
		}
		//e
		if (LevelData.dataDarksLayer[gxc2,gyc1])
		{
			// Row gy+1 starts here at gx-1, with the same steps.
			makeSound = true;
			DestroyImmediate(darksLayer[gxc2,gyc1]);
			//Insta Shatter
			GameObject effect = Instantiate(GameData.effectsPrefabs[3],transform.position,transform.rotation) as GameObject;
			effect.transform.position = new Vector3(gxc2*64,gyc1*64,-4.0f);
			effect.tag = "shatter";
			
			LevelData.dataDarksLayer[gxc2,gyc1] = false;
			testValues2(gxc2,gyc1);
			if (!LevelData.dataTilesLayer[gxc2,gyc1] && indexValues2[0]!="MOB" && indexValues2[0]!="WALL" && 
				!(indexValues2[0]=="ITEM" && (values2[1]>=0 && values2[1]<=5)) && 
				!(indexValues2[0]=="ITEM" && (values2[1]>=8 && values2[1]<=15)))
			world.MarkPosition(new Point3D(gxc2,gyc1,0), false);		
			if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
			{
				grosmalus += LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1];
			GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE+LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1],-LevelData.DamageTiles[GlobalData.DUNGEON_MINIZONE-1],GlobalData.PLAYER_LIFEMAX);
			ModifLifeTile(gxc2,gyc1);
			}
		}
		//f
		if (LevelData.dataDarksLayer[gx,gyc1])
		{
			makeSound = true;
			DestroyImmediate(darksLayer[gx,gyc1]);
			//Insta Shatter
			GameObject effect = Instantiate(GameData.effectsPrefabs[3],transform.position,transform.rotation) as GameObject;
			effect.transform.position = new Vector3(gx*64,gyc1*64,-4.0f);	
			effect.tag = "shatter";
			
			LevelData.dataDarksLayer[gx,gyc1] = false;
			testValues2(gx,gyc1);
			if (!LevelData.dataTilesLayer[gx,gyc1] && indexValues2[0]!="MOB" && indexValues2[0]!="WALL" && 
				!(indexValues2[0]=="ITEM" && (values2[1]>=0 && values2[1]<=5)) && 
				!(indexValues2[0]=="ITEM" && (values2[1]>=8 && values2[1]<=15)))
			world.MarkPosition(new Point3D(gx,gyc1,0), false);
			if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
			{
				grosmalus += LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1];
			GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE+LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1],-LevelData.DamageTiles[GlobalData.DUNGEON_MINIZONE-1],GlobalData.PLAYER_LIFEMAX);
			ModifLifeTile(gx,gyc1);
			}
		}
		//g!
		if (LevelData.dataDarksLayer[gxc1,gyc1])
		{
			// Last of the nine cells, at (gx+1, gy+1); after it the sounds are chosen from the
			// totals.
			makeSound = true;
			DestroyImmediate(darksLayer[gxc1,gyc1]);
			//Insta Shatter
			GameObject effect = Instantiate(GameData.effectsPrefabs[3],transform.position,transform.rotation) as GameObject;
			effect.transform.position = new Vector3(gxc1*64,gyc1*64,-4.0f);	
			effect.tag = "shatter";
			
			LevelData.dataDarksLayer[gxc1,gyc1] = false;
			testValues2(gxc1,gyc1);
			if (!LevelData.dataTilesLayer[gxc1,gyc1] && indexValues2[0]!="MOB" && indexValues2[0]!="WALL" && 
				!(indexValues2[0]=="ITEM" && (values2[1]>=0 && values2[1]<=5)) && 
				!(indexValues2[0]=="ITEM" && (values2[1]>=8 && values2[1]<=15)))
			world.MarkPosition(new Point3D(gxc1,gyc1,0), false);
			if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
			{
				grosmalus += LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1];
			GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE+LevelData.HealTiles[GlobalData.DUNGEON_MINIZONE-1],-LevelData.DamageTiles[GlobalData.DUNGEON_MINIZONE-1],GlobalData.PLAYER_LIFEMAX);
			ModifLifeTile(gxc1,gyc1);
			}
		}
		// While nothurt is false (destroyWall sets it so), heals in this call make no sound even
		// when grosmalus is non-zero.
		if (grosmalus != 0 && nothurt)
		{
			AudioController.Play("HealingTile");
		}
		if (makeSound)
			AudioController.Play("DiscoverDark");
		// Resetting nothurt here means a cleared flag mutes the healing sound for only one call of
		// this method.
		nothurt = true;
	}
	
	/// <summary>
	/// Moves the player to (movex, movey) when clicks are allowed. The old cell is cleared using
	/// the position still held in GlobalData, so the two testIndex checks must stay before the
	/// position update. MoveCam and TestMobStatus run even when cantClick blocks the move.
	/// </summary>
	void movePosition(int movex,int movey)
	{
		if (!cantClick)
		{
		AudioController.Play("BruitsdePas");
		// Objects tagged "path" are removed on every accepted step.
		DestroyTagObjects("path");
		float yourLife = GlobalData.PLAYER_LIFE;
		float PosX = movex*64.0f;
		float PosY = movey*64.0f;
		// testIndex fills indexTest for the player's current cell; indexTest[1] must parse as an
		// integer, or int.Parse throws.
		testIndex(GlobalData.PlayerPosX,GlobalData.PlayerPosY);
		// The old cell's record is replaced with the string shown unless it is an ITEM numbered
		// 6-10 or 17-23 or a WALL numbered 2-3; those records stay in place when the player
		// leaves.
		if (!(indexTest[0]=="ITEM" && (int.Parse(indexTest[1])>=6 && int.Parse(indexTest[1])<=10)) && 
			!(indexTest[0]=="ITEM" && (int.Parse(indexTest[1])>=17 && int.Parse(indexTest[1])<=23)) && 
			!(indexTest[0]=="WALL" && (int.Parse(indexTest[1])>=2 && int.Parse(indexTest[1])<=3)))
        	LevelData.dataObjectsLayer[GlobalData.PlayerPosX,GlobalData.PlayerPosY] = "0-0-0-1-0-0-0-0";
		testIndex(movex,movey);
		// The same kinds keep their record when stepped on, so the PLAYER record goes only to
		// other cells; stepping onto ITEM 8 leaves the item record in dataObjectsLayer.
		if (!(indexTest[0]=="ITEM" && (int.Parse(indexTest[1])>=6 && int.Parse(indexTest[1])<=10)) && 
			!(indexTest[0]=="ITEM" && (int.Parse(indexTest[1])>=17 && int.Parse(indexTest[1])<=23)) && 
			!(indexTest[0]=="WALL" && (int.Parse(indexTest[1])>=2 && int.Parse(indexTest[1])<=3)))
			LevelData.dataObjectsLayer[movex,movey] = "PLAYER-0-1-0-0-0-0-0-0";
		GlobalData.PlayerPosX = movex;
		GlobalData.PlayerPosY = movey;
		// World position is the cell times 64, with depth taken from GlobalData.calcZ for the new
		// cell.
		player.transform.position = new Vector3(PosX,PosY,GlobalData.calcZ(movex,movey));
		// These run only after GlobalData holds the new position.
		testQuadDark();
		UIManagerROGUE.Instance.UpdateLife();
		UIManagerROGUE.Instance.UpdateLifeBar();
		}
		MoveCam();
		TestMobStatus();
	}
	/// <summary>
	/// Breaks the wall at (movex, movey). Without the wall spell the player moves into the cell and
	/// takes damage; with it the tile is cleared at no cost and the player stays put. Both paths
	/// clear the tile flag, call world.MarkPosition with false and redraw the tiles around the
	/// cell.
	/// </summary>
	void destroyWall(int movex,int movey)
	{
		// Counted and UI hidden before the branch, so both paths record the wall and close the
		// wall cursor.
		GlobalData.statTotalWalls++;
		AudioController.Play("DestroyWall");
		UIManagerROGUE.Instance.wallActivated.SetActive(false);
		CursorParticle.SetActive(false);
		float yourLife = GlobalData.PLAYER_LIFE;
		float PosX = movex*64.0f;
		float PosY = movey*64.0f;
		// The current cell is checked before the spell test, but only written when the player
		// moves off it.
		testIndex(GlobalData.PlayerPosX,GlobalData.PlayerPosY);
		if (!GlobalData.WallSpell && !(indexTest[0]=="ITEM" && (int.Parse(indexTest[1])>=6 && int.Parse(indexTest[1])<=10)) && 
			!(indexTest[0]=="ITEM" && (int.Parse(indexTest[1])>=17 && int.Parse(indexTest[1])<=23)) && 
			!(indexTest[0]=="WALL" && (int.Parse(indexTest[1])>=2 && int.Parse(indexTest[1])<=3)))
        	LevelData.dataObjectsLayer[GlobalData.PlayerPosX,GlobalData.PlayerPosY] = "0-0-0-1-0-0-0-0";
		if (!GlobalData.WallSpell)
		{
		// Unlike movePosition, this writes the PLAYER record to the target cell without checking
		// its kind.
		LevelData.dataObjectsLayer[movex,movey] = "PLAYER-0-1-0-0-0-0-0-0";
		// destroy wall :
		LevelData.dataTilesLayer[movex,movey] = false;
		world.MarkPosition(new Point3D(movex, movey, 0), false);
		// Erasing comes before drawing, and both follow the clearing of the tile flag.
		EraseQuadTiles(movex,movey);
		DrawQuadTiles(movex,movey);
		GlobalData.PlayerPosX = movex;
		GlobalData.PlayerPosY = movey;
		player.transform.position = new Vector3(PosX,PosY,GlobalData.calcZ(movex,movey));
		
		// lifeRemove is the amount shown to the player and passed to ModifLife; it depends on
		// class and BonusWalls.
		int lifeRemove = 0;
		// Classes other than 1 take the full zone damage.
		if (GlobalData.PLAYER_CLASSNUM != 1)
		{
			lifeRemove = LevelData.DamageTiles[GlobalData.DUNGEON_MINIZONE-1];
			GlobalData.PLAYER_LIFE -= LevelData.DamageTiles[GlobalData.DUNGEON_MINIZONE-1];
			GlobalData.statTotalReceive += LevelData.DamageTiles[GlobalData.DUNGEON_MINIZONE-1];
		} else if (!GlobalData.BonusWalls) {
			// Class 1 without BonusWalls takes the damage less 30% rounded: damage 10 gives 10 -
			// RoundToInt(3.0) = 7.
			lifeRemove = LevelData.DamageTiles[GlobalData.DUNGEON_MINIZONE-1] - Mathf.RoundToInt(LevelData.DamageTiles[GlobalData.DUNGEON_MINIZONE-1]*0.3f);
			GlobalData.PLAYER_LIFE -= lifeRemove;
			GlobalData.statTotalReceive += lifeRemove;
		} else {
			// With BonusWalls, class 1 takes integer half: damage 7 gives 3.
			lifeRemove = LevelData.DamageTiles[GlobalData.DUNGEON_MINIZONE-1]/2;
			GlobalData.PLAYER_LIFE -= LevelData.DamageTiles[GlobalData.DUNGEON_MINIZONE-1]/2;
			GlobalData.statTotalReceive += LevelData.DamageTiles[GlobalData.DUNGEON_MINIZONE-1]/2;
		}
		
		// At zero or below, KillType is set to 3, and the damage popup and hurt sound further down
		// are skipped.
		if (GlobalData.PLAYER_LIFE <= 0)
		{
			GlobalData.KillType = 3;
		}
		// Clearing nothurt mutes the healing sound in testQuadDark2 until that method sets the
		// flag again.
		nothurt = false;
		testQuadDark();
		MoveCam();
		UIManagerROGUE.Instance.UpdateLife();
		UIManagerROGUE.Instance.UpdateLifeBar();
		// Only a surviving player gets the popup, hurt sound, ModifLife call and mob check;
		// WallSpell is already false on this path.
		if (GlobalData.PLAYER_LIFE > 0 && !GlobalData.WallSpell)
		{
			UIManagerROGUE.Instance.ShowPlayerDamages(lifeRemove);
			// The sound name is "Ouch" followed by the gender value; the pitch is set only when
			// Play returned an object.
			AudioObject sound = AudioController.Play("Ouch"+GlobalData.PLAYER_GENDER);
            if (sound != null) sound.audio.pitch = AudioObject.TransformPitch(GlobalData.PLAYER_PITCH);
            // Life was already reduced above; ModifLife also receives the negative amount.
            ModifLife(-lifeRemove, 0);
			TestMobStatus();
		}
		} else {
		//no cancel
		GameObject prefabEffect = Instantiate(GameData.effectsPrefabs[0],transform.position,transform.rotation) as GameObject;
		prefabEffect.transform.position = new Vector3(PosX,PosY,-4.0f);
		prefabEffect.name = "WallEffect";
		AudioController.Play("WallSpell");
		// The "WallFlame" object is found by name and destroyed, and WallSpell is cleared, so one
		// spell breaks one wall.
		GameObject spellWall = GameObject.Find("WallFlame");
		Destroy(spellWall);
		GlobalData.WallSpell = false;
		LevelData.dataTilesLayer[movex,movey] = false;
		world.MarkPosition(new Point3D(movex, movey, 0), false);
		EraseQuadTiles(movex,movey);
		DrawQuadTiles(movex,movey);
		
		}
	}
	
	/// <summary>
	/// Uncovers the 3x3 block around (movex, movey) without moving the player; life changes only
	/// through tile healing.
	/// </summary>
	void goPlace(int movex,int movey)
	{
		float yourLife = GlobalData.PLAYER_LIFE;
		testQuadDark2(movex,movey);
	}
}
