/*
 * Moves the player onto a grid cell and applies whatever the cell holds, redraws 2x2 blocks of
 * wall tiles from a boolean grid, handles the menu and scene-change buttons, and spawns floating
 * digit sprites for life changes. The move runs through takeItem: testValues reads the destination
 * cell into values, testIndex reads the player's current cell into indexTest, and both drive the
 * map-string edits in LevelData.dataObjectsLayer. The effects that take a key or decide whether
 * the move happens run before the player is moved; the sounds, panels and pickups in the final
 * switch run after it. The button handlers share GlobalData, clear questionAsk and then load a
 * scene by name. ModifLife and ModifLife2 only display numbers; callers change PLAYER_LIFE
 * themselves.
 */
using UnityEngine;


public partial class GameManagerRPG : MonoBehaviour {

	/// <summary>
	/// Called with the destination grid cell. values[1] selects the behaviour: 0-5 pickups, 6 and 7
	/// temple and shop, 8-10 traps, 11/13/15 doors, 12/14/16 keys, 17-22 teleporters, 23 sign. A
	/// door without its key cancels the move but still reaches the final switch and TestMobStatus.
	/// </summary>
	private void takeItem(int movex, int movey){

		objectsLayer[movex,movey].SetActive(true);
		// Clears every object tagged "path" before the move is applied.
		DestroyTagObjects("path");

		// The player's world position is 64 units per cell, with no half-cell offset; for example,
		// movex 3 gives x 192. Tiles in DrawQuadTiles use 64*x+32 instead.
		float PosX=movex*64;
		float PosY=movey*64;
		bool continueMove=true;
		
		// testValues must run before the branch on values[1], and testIndex must run before the
		// check below, because both arrays are read straight after.
		testValues(movex,movey);
		testIndex(GlobalData.PlayerPosX,GlobalData.PlayerPosY);
		
		// The cell the player leaves is reset to "0-0-0-1" unless it holds ITEM 6-10, ITEM 17-23
		// or WALL 2-3. This keeps the temple, shop, traps, teleporters and signs on the map once
		// the player steps off them. int.Parse throws if indexTest[1] is not numeric.
		if( !( indexTest[0]=="ITEM" && ( int.Parse(indexTest[1])>=6 && int.Parse(indexTest[1])<=10) ) && !( indexTest[0]=="ITEM" && ( int.Parse(indexTest[1])>=17 && int.Parse(indexTest[1])<=23) )&& !( indexTest[0]=="WALL" && ( int.Parse(indexTest[1])>=2 && int.Parse(indexTest[1])<=3) ) ){
			LevelData.dataObjectsLayer[GlobalData.PlayerPosX,GlobalData.PlayerPosY]="0-0-0-1";
		}
		// Plain pickups (0-5) and keys (12, 14, 16) are consumed. The destination string becomes
		// "PLAYER-0-1-0", and its object gets a ZoomIcon, is pulled to z -5 and is destroyed after
		// one second.
		if(values[1]<6 || values[1]==12 || values[1]==14 || values[1]==16){
			int movex2=movex;
			int movey2=movey;
			LevelData.dataObjectsLayer[movex2,movey2]="PLAYER-0-1-0";
			GameObject tempObj = objectsLayer[movex2,movey2];
			ZoomIcon bspr = tempObj.AddComponent<ZoomIcon>();
			tempObj.transform.position=new Vector3(tempObj.transform.position.x,tempObj.transform.position.y,-5.0f);
			Destroy(tempObj,1.0f);
			world.MarkPosition(new Point3D(movex,movey,0),false);
		}else if(values[1]==8){
			// Trap 8 raises WEAKNESS_FORCE and lowers the attack bonus by 1 when ResistWeakness is
			// set, or by 2 otherwise. The bonus can go negative, which lowers the total below base
			// attack.
			GlobalData.WEAKNESS_FORCE++;
			initFace();
			if(GlobalData.ResistWeakness){ GlobalData.PLAYER_ATTACK_BONUS--; }
			else{ GlobalData.PLAYER_ATTACK_BONUS-= 2; }
			// Each bonus point is worth 10% of base attack, rounded. For example, attack 50 with
			// bonus 3 gives 15 and a total of 65; after a -2 trap the bonus is 1, giving 5 and a
			// total of 55.
			int lastAttackBonus = Mathf.RoundToInt( GlobalData.PLAYER_ATTACK * ((GlobalData.PLAYER_ATTACK_BONUS * 10f)) / 100f);
			GlobalData.PLAYER_ATTACK_TOTAL= GlobalData.PLAYER_ATTACK + lastAttackBonus;
			UIManagerRPG.Instance.WeaknessMalus();
			if(GlobalData.POWER_Vanish){ ResetPower(); }
			world.MarkPosition(new Point3D(movex,movey,0),false);
			int movex2=movex;
			int movey2=movey;
			LevelData.dataObjectsLayer[movex2,movey2]="PLAYER-0-1-0";
			GameObject tempObj = objectsLayer[movex2,movey2];
			ZoomIcon bspr = tempObj.AddComponent<ZoomIcon>();
			tempObj.transform.position=new Vector3(tempObj.transform.position.x,tempObj.transform.position.y,-5.0f);
			Destroy(tempObj,1.0f);

		}else if(values[1]==9){
			// The damage for the current zone is taken from PLAYER_LIFE here. ModifLife in the
			// later switch only shows the number. DUNGEON_ZONE is 1-based, so zone 1 reads index
			// 0.
			GlobalData.PLAYER_LIFE-= LevelData.DamageTraps[GlobalData.DUNGEON_ZONE-1];
			world.MarkPosition(new Point3D(movex,movey,0),false);
			int movex2=movex;
			int movey2=movey;
			LevelData.dataObjectsLayer[movex2,movey2]="PLAYER-0-1-0";
			GameObject tempObj = objectsLayer[movex2,movey2];
			ZoomIcon bspr = tempObj.AddComponent<ZoomIcon>();
			tempObj.transform.position=new Vector3(tempObj.transform.position.x,tempObj.transform.position.y,-5.0f);
			Destroy(tempObj,1.0f);
			if(GlobalData.POWER_Vanish){ ResetPower(); }
		}else if(values[1]==10){ 

			// The index 1+3*(zone-1)-1 reduces to 3*(zone-1), the first of three entries per zone;
			// zone 2 reads index 3.
			int test=LevelData.DamagePoison[1+3*(GlobalData.DUNGEON_ZONE-1)-1 ];

			// Life is taken only when this trap is stronger than the current POISON_POWER. The
			// poisoned flag, force count and round reset below apply on every poison trap.
			if(test>GlobalData.POISON_POWER){
				GlobalData.POISON_POWER = test;
				GlobalData.PLAYER_LIFE-= LevelData.DamageTrapsPoison[GlobalData.DUNGEON_ZONE-1];
				if(GlobalData.POWER_Vanish){ ResetPower(); }
			}

			GlobalData.isPoisoned=true;
			GlobalData.POISON_FORCE++;



			// Each poison trap resets the remaining poison rounds to the full NbRoundPoison count.
			GlobalData.POISON_ROUND=GlobalData.NbRoundPoison;

			UIManagerRPG.Instance.PoisonMalus();
			initFace();

			world.MarkPosition(new Point3D(movex,movey,0),false);
			int movex2=movex;
			int movey2=movey;
			LevelData.dataObjectsLayer[movex2,movey2]="PLAYER-0-1-0";
			GameObject tempObj = objectsLayer[movex2,movey2];
			ZoomIcon bspr = tempObj.AddComponent<ZoomIcon>();
			tempObj.transform.position=new Vector3(tempObj.transform.position.x,tempObj.transform.position.y,-5.0f);
			Destroy(tempObj,1.0f);
		}else if(values[1]==11){
			// The three door kinds (11, 13, 15) each spend one key from doorsKey[0], [1] or [2].
			// The matching pickups (12, 14, 16) add to the same slots. With no key the door stays
			// and continueMove turns false.
			if(GlobalData.doorsKey[0]>0){
				GlobalData.doorsKey[0]--;
				UIManagerRPG.Instance.ShowKey(1);
				int movex2=movex;
				int movey2=movey;
				world.MarkPosition(new Point3D(movex,movey,0),false);
				AudioController.Play("OpenDoor"); 
				LevelData.dataObjectsLayer[movex2,movey2]="PLAYER-0-1-0";
				GameObject tempObj = objectsLayer[movex2,movey2];
				ZoomIcon bspr = tempObj.AddComponent<ZoomIcon>();
				tempObj.transform.position=new Vector3(tempObj.transform.position.x,tempObj.transform.position.y,-5.0f);
				Destroy(tempObj,1.0f);
			}else{
				continueMove=false;
			}
		}else if(values[1]==13){
			if(GlobalData.doorsKey[1]>0){
				GlobalData.doorsKey[1]--;
				UIManagerRPG.Instance.ShowKey(2);
				int movex2=movex;
				int movey2=movey;
				world.MarkPosition(new Point3D(movex,movey,0),false);
				AudioController.Play("OpenDoor"); 
				LevelData.dataObjectsLayer[movex2,movey2]="PLAYER-0-1-0";
				GameObject tempObj = objectsLayer[movex2,movey2];
				ZoomIcon bspr = tempObj.AddComponent<ZoomIcon>();
				tempObj.transform.position=new Vector3(tempObj.transform.position.x,tempObj.transform.position.y,-5.0f);
				Destroy(tempObj,1.0f);
			}else{
				continueMove=false;
			}
		}else if(values[1]==15){
			if(GlobalData.doorsKey[2]>0 ){
				GlobalData.doorsKey[2]--;
				UIManagerRPG.Instance.ShowKey(3);
				int movex2=movex;
				int movey2=movey;
				world.MarkPosition(new Point3D(movex,movey,0),false);
				AudioController.Play("OpenDoor"); 
				LevelData.dataObjectsLayer[movex2,movey2]="PLAYER-0-1-0";
				GameObject tempObj = objectsLayer[movex2,movey2];
				ZoomIcon bspr = tempObj.AddComponent<ZoomIcon>();
				tempObj.transform.position=new Vector3(tempObj.transform.position.x,tempObj.transform.position.y,-5.0f);
				Destroy(tempObj,1.0f);
			}else{
				continueMove=false;
			}
		}

		// Only a completed move updates the stored player position, the sprite, the camera, the
		// dark quads and the life UI. The second testIndex makes indexTest describe the new cell
		// for the next move.
		if(continueMove){
			GlobalData.PlayerPosX=movex;
			GlobalData.PlayerPosY=movey;
			// The depth comes from GlobalData.calcZ for the grid cell, so the player sorts like
			// the tiles drawn on that cell.
			player.transform.position=new Vector3(PosX,PosY,GlobalData.calcZ(movex,movey) );
			
			float lastLife =GlobalData.PLAYER_LIFE;
	
			MoveCam();
			testQuadDark();
			UIManagerRPG.Instance.UpdateLife();
			UIManagerRPG.Instance.UpdateLifeBar();
			testIndex(GlobalData.PlayerPosX,GlobalData.PlayerPosY);
		}else{
			AudioController.Play("DoorClosed"); 
			// A blocked door undoes the "0-0-0-1" reset done earlier by writing the player's
			// original cell string back from indexTest.
			LevelData.dataObjectsLayer[GlobalData.PlayerPosX,GlobalData.PlayerPosY]=string.Join("-",indexTest);
		}
			

					
		// This switch runs whether or not the move went ahead. Door values 11, 13 and 15 have no
		// case here, so a closed door only gets the "DoorClosed" sound above.
		switch(values[1]){
		case 0://Woman with a crystal ball
			AudioController.Play("PickItem");
			UIManagerRPG.Instance.TakeSpell();
			break;
		case 1://Chicken for the faint
			AudioController.Play("PickItem");
			UIManagerRPG.Instance.TakeChicken();
			break;
		case 2://Glowing peach blossom
			AudioController.Play("PickItem");
			UIManagerRPG.Instance.TakeManaCharm();			
			break;
		case 3://Giant sword
			AudioController.Play("PickItem");
			GlobalData.PLAYER_ATTACK_BONUS++;
			int lastAttackBonus = Mathf.RoundToInt( GlobalData.PLAYER_ATTACK * ((GlobalData.PLAYER_ATTACK_BONUS * 10f)) / 100f);
			GlobalData.PLAYER_ATTACK_TOTAL= GlobalData.PLAYER_ATTACK + lastAttackBonus;
			UIManagerRPG.Instance.TakeAttackBoost();
			break;
		case 4://Medal
			AudioController.Play("PickItem");
			GlobalData.PLAYER_DEFENSE_BONUS++;
			int lastDefenseBonus = Mathf.RoundToInt( GlobalData.PLAYER_DEFENSE * ( (GlobalData.PLAYER_DEFENSE_BONUS * 10f)) / 100f);
			GlobalData.PLAYER_DEFENSE_TOTAL= GlobalData.PLAYER_DEFENSE + lastDefenseBonus;
			UIManagerRPG.Instance.TakeDefenseBoost();
			break;
		case 5://Sac de gold
			AudioController.Play("PickItem");
			// Gold is capped at 999; for example, 950 plus 80 gives 1030, which is stored as 999.
			GlobalData.PLAYER_GOLD+=80;
			if(GlobalData.PLAYER_GOLD>999){
				GlobalData.PLAYER_GOLD=999;
			
			}
			UIManagerRPG.Instance.ShowOverGold();
			break;
		case 6://The temple
			// The temple and shop panels open only while the player is alive. questionAsk is set
			// here and cleared again by the To... button handlers.
			if(GlobalData.PLAYER_LIFE >0){
				AudioController.Play("Temple");
				GlobalData.questionAsk=true;
				UIManagerRPG.Instance.ShowTemple();
			}
			break;
		case 7://The shop
			if(GlobalData.PLAYER_LIFE >0){
				AudioController.Play("Shop");
				GlobalData.questionAsk=true;
				UIManagerRPG.Instance.ShowShop();
			}
			break;
		case 8://WeakTrap	
			// Each trap skips the gasp sound for one player class (2, 3 and 1 for traps 8, 9 and
			// 10). The gasp clip is chosen by gender, and its pitch is set only when Play returned
			// an object.
			if(GlobalData.PLAYER_CLASSNUM!=2){
				AudioObject agasp=AudioController.Play("Gasp"+GlobalData.PLAYER_GENDER);
				if(agasp!=null){ agasp.audio.pitch= AudioObject.TransformPitch(GlobalData.PLAYER_PITCH); }
			}
			AudioController.Play("DivineTrap");
			PlaceEffect(12);
			break;
		case 9://DamageTrap
			if(GlobalData.PLAYER_CLASSNUM!=3){
				AudioObject agasp=AudioController.Play("Gasp"+GlobalData.PLAYER_GENDER);
				if(agasp!=null){ agasp.audio.pitch= AudioObject.TransformPitch(GlobalData.PLAYER_PITCH); }
			}
			AudioController.Play("MagicTrap");
			// The -1 type means ModifLife shows the red number without spawning a hit prefab.
			ModifLife(-LevelData.DamageTraps[GlobalData.DUNGEON_ZONE-1] ,-1);
			PlaceEffect(11);
			UIManagerRPG.Instance.UpdatePlayerStats();
			break;	
		case 10://Poison trap
			if(GlobalData.PLAYER_CLASSNUM!=1){
				AudioObject agasp=AudioController.Play("Gasp"+GlobalData.PLAYER_GENDER);
				if(agasp!=null){ agasp.audio.pitch= AudioObject.TransformPitch(GlobalData.PLAYER_PITCH); }
			}
			// The amount shown is the zone's poison trap damage, even when the POISON_POWER check
			// above took no life.
			ModifLife(-LevelData.DamageTrapsPoison[GlobalData.DUNGEON_ZONE-1] ,-1);
			AudioController.Play("NaturalTrap");
			PlaceEffect(13);



			break;
		case 12://Key gold
			AudioController.Play("PickItem");
			GlobalData.doorsKey[0]++;
			UIManagerRPG.Instance.ShowKey(1);
			break;
		case 14://Key silver
			AudioController.Play("PickItem");
			GlobalData.doorsKey[1]++;
			UIManagerRPG.Instance.ShowKey(2);
			break;
		case 16://Key diamond
			AudioController.Play("PickItem");
			GlobalData.doorsKey[2]++;
			UIManagerRPG.Instance.ShowKey(3);
			break;
		case 23: //Sign
			AudioController.Play("Read");
			// values[2] from the sign's cell selects which panel to show.
			UIManagerRPG.Instance.ShowPanel(values[2]);
			break;
		// Teleporters pair up: 17 and 18 go to indices 1 and 0, 19 and 20 to 3 and 2, 21 and 22 to
		// 5 and 4. Each only fires when its teleportXX flag is set, but the sound always plays.
		case 17://Teleporter 1 B
			AudioController.Play("Teleport");
			if(teleport1B){
				GoTeleport(1);
			}
			break;
		case 18://Teleporter 1 A
			AudioController.Play("Teleport");
			if(teleport1A){
				GoTeleport(0);
			}
			break;
		case 19://Teleporter 2 B
			AudioController.Play("Teleport");
			if(teleport2B){
				GoTeleport(3);
			}
			break;
		case 20://Teleporter 2 A
			AudioController.Play("Teleport");
			if(teleport2A){
				GoTeleport(2);
			}
			break;
		case 21://Teleporter 3 B
			AudioController.Play("Teleport");
			if(teleport3B){
				GoTeleport(5);
			}
			break;
		case 22://Teleporter 3 A
			AudioController.Play("Teleport");
			if(teleport3A){
				GoTeleport(4);
			}
			break;
		}	
		
		// Runs after every call, including blocked doors and empty cells.
		TestMobStatus();
		
	}
	
	
	
	/// <summary>
	/// Destroys the same 2x2 block of tile objects that DrawQuadTiles fills: x from quadX-1 to
	/// quadX and y from quadY-1 to quadY. quadX and quadY must be at least 1.
	/// </summary>
	private void EraseQuadTiles(int quadX, int quadY){
		for(int iEraseX=(quadX-1); iEraseX<quadX+1; iEraseX++){
			for(int iEraseY=quadY-1; iEraseY<quadY+1; iEraseY++){
				Destroy( tilesLayer[iEraseX,iEraseY]);
			}
		}
	}	
	
	/// <summary>
	/// Each tile at (x,y) is chosen from four booleans at (x,y), (x+1,y), (x,y+1) and (x+1,y+1).
	/// dataTilesLayer must therefore reach one index beyond the block in both directions. Fifteen
	/// of the sixteen patterns map to prefabs 0-14; all four false creates nothing and leaves that
	/// tilesLayer entry as it was.
	/// </summary>
	private void DrawQuadTiles(int quadX, int quadY){

		//1 world Tiles
		for(int iLevelTilesX=(quadX-1); iLevelTilesX<quadX+1; iLevelTilesX++){
			for(int iLevelTilesY=quadY-1; iLevelTilesY<quadY+1; iLevelTilesY++){
				
				bool one =LevelData.dataTilesLayer[iLevelTilesX,iLevelTilesY ];
				bool two =LevelData.dataTilesLayer[iLevelTilesX+1,iLevelTilesY ];
				bool three =LevelData.dataTilesLayer[iLevelTilesX,iLevelTilesY+1 ];
				bool four =LevelData.dataTilesLayer[iLevelTilesX+1,iLevelTilesY+1 ];
				
				
				if(one && !two && three && four) {
					// Convex Corner Up Left
					
					tilesLayer[iLevelTilesX,iLevelTilesY] = Instantiate( LevelData.levelPrefabs[4], transform.position, transform.rotation) as GameObject;
					tilesLayer[iLevelTilesX,iLevelTilesY].name="tile_"+iLevelTilesX+"_"+iLevelTilesY; 
					// The +32 centres the tile between the four data points it samples; cell (2,5)
					// lands at (160,352).
					tilesLayer[iLevelTilesX,iLevelTilesY].transform.position=new Vector3(64*iLevelTilesX+32,64*iLevelTilesY+32,GlobalData.calcZ(iLevelTilesX,iLevelTilesY));
					tilesLayer[iLevelTilesX,iLevelTilesY].tag="tile";
				} else  if(!one && two && three && four ) {
					// Convex Corner up right
					tilesLayer[iLevelTilesX,iLevelTilesY] = Instantiate( LevelData.levelPrefabs[5], transform.position, transform.rotation) as GameObject;
					tilesLayer[iLevelTilesX,iLevelTilesY].name="tile_"+iLevelTilesX+"_"+iLevelTilesY; 
					tilesLayer[iLevelTilesX,iLevelTilesY].transform.position=new Vector3(64*iLevelTilesX+32,64*iLevelTilesY+32,GlobalData.calcZ(iLevelTilesX,iLevelTilesY));
					tilesLayer[iLevelTilesX,iLevelTilesY].tag="tile";
				}else  if(one && two && !three && four ) {
					// Convex Corner down left
					tilesLayer[iLevelTilesX,iLevelTilesY] = Instantiate( LevelData.levelPrefabs[6], transform.position, transform.rotation) as GameObject;
					tilesLayer[iLevelTilesX,iLevelTilesY].name="tile_"+iLevelTilesX+"_"+iLevelTilesY; 
					tilesLayer[iLevelTilesX,iLevelTilesY].transform.position=new Vector3(64*iLevelTilesX+32,64*iLevelTilesY+32,GlobalData.calcZ(iLevelTilesX,iLevelTilesY));
					tilesLayer[iLevelTilesX,iLevelTilesY].tag="tile";
				}else  if(one && two && three && !four ) {
					// Convex Corner down right
					tilesLayer[iLevelTilesX,iLevelTilesY] = Instantiate( LevelData.levelPrefabs[7], transform.position, transform.rotation) as GameObject;
					tilesLayer[iLevelTilesX,iLevelTilesY].name="tile_"+iLevelTilesX+"_"+iLevelTilesY; 
					tilesLayer[iLevelTilesX,iLevelTilesY].transform.position=new Vector3(64*iLevelTilesX+32,64*iLevelTilesY+32,GlobalData.calcZ(iLevelTilesX,iLevelTilesY));
					tilesLayer[iLevelTilesX,iLevelTilesY].tag="tile";
				}else if(!one && !two && three && !four) {
					// Horisontal border up
					tilesLayer[iLevelTilesX,iLevelTilesY] = Instantiate( LevelData.levelPrefabs[2], transform.position, transform.rotation) as GameObject;
					tilesLayer[iLevelTilesX,iLevelTilesY].name="tile_"+iLevelTilesX+"_"+iLevelTilesY; 
					tilesLayer[iLevelTilesX,iLevelTilesY].transform.position=new Vector3(64*iLevelTilesX+32,64*iLevelTilesY+32,GlobalData.calcZ(iLevelTilesX,iLevelTilesY));
					tilesLayer[iLevelTilesX,iLevelTilesY].tag="tile";
				}else if(!one && !two && !three && four) {
					// Horisontal border down
					tilesLayer[iLevelTilesX,iLevelTilesY] = Instantiate( LevelData.levelPrefabs[1], transform.position, transform.rotation) as GameObject;
					tilesLayer[iLevelTilesX,iLevelTilesY].name="tile_"+iLevelTilesX+"_"+iLevelTilesY; 
					tilesLayer[iLevelTilesX,iLevelTilesY].transform.position=new Vector3(64*iLevelTilesX+32,64*iLevelTilesY+32,GlobalData.calcZ(iLevelTilesX,iLevelTilesY));
					tilesLayer[iLevelTilesX,iLevelTilesY].tag="tile";
				}else if(!one && two && !three && !four ) {
					// vertical border left
					tilesLayer[iLevelTilesX,iLevelTilesY] = Instantiate( LevelData.levelPrefabs[0], transform.position, transform.rotation) as GameObject;
					tilesLayer[iLevelTilesX,iLevelTilesY].name="tile_"+iLevelTilesX+"_"+iLevelTilesY; 
					tilesLayer[iLevelTilesX,iLevelTilesY].transform.position=new Vector3(64*iLevelTilesX+32,64*iLevelTilesY+32,GlobalData.calcZ(iLevelTilesX,iLevelTilesY));
					tilesLayer[iLevelTilesX,iLevelTilesY].tag="tile";
				}else if(one && !two && !three && !four) {
					// vertical border right
					tilesLayer[iLevelTilesX,iLevelTilesY] = Instantiate( LevelData.levelPrefabs[3], transform.position, transform.rotation) as GameObject;
					tilesLayer[iLevelTilesX,iLevelTilesY].name="tile_"+iLevelTilesX+"_"+iLevelTilesY; 
					tilesLayer[iLevelTilesX,iLevelTilesY].transform.position=new Vector3(64*iLevelTilesX+32,64*iLevelTilesY+32,GlobalData.calcZ(iLevelTilesX,iLevelTilesY));
					tilesLayer[iLevelTilesX,iLevelTilesY].tag="tile";
				}else if(one && !two && three && !four ) {
					// World corner up left
					tilesLayer[iLevelTilesX,iLevelTilesY] = Instantiate( LevelData.levelPrefabs[8], transform.position, transform.rotation) as GameObject;
					tilesLayer[iLevelTilesX,iLevelTilesY].name="tile_"+iLevelTilesX+"_"+iLevelTilesY; 
					tilesLayer[iLevelTilesX,iLevelTilesY].transform.position=new Vector3(64*iLevelTilesX+32,64*iLevelTilesY+32,GlobalData.calcZ(iLevelTilesX,iLevelTilesY));
					tilesLayer[iLevelTilesX,iLevelTilesY].tag="tile";
				}else if(!one && !two && three && four ) {
					// World corner up right
					tilesLayer[iLevelTilesX,iLevelTilesY] = Instantiate( LevelData.levelPrefabs[9], transform.position, transform.rotation) as GameObject;
					tilesLayer[iLevelTilesX,iLevelTilesY].name="tile_"+iLevelTilesX+"_"+iLevelTilesY; 
					tilesLayer[iLevelTilesX,iLevelTilesY].transform.position=new Vector3(64*iLevelTilesX+32,64*iLevelTilesY+32,GlobalData.calcZ(iLevelTilesX,iLevelTilesY));
					tilesLayer[iLevelTilesX,iLevelTilesY].tag="tile";
				}else if(!one && two && !three && four ) {
					// World corner down left
					tilesLayer[iLevelTilesX,iLevelTilesY] = Instantiate( LevelData.levelPrefabs[10], transform.position, transform.rotation) as GameObject;
					tilesLayer[iLevelTilesX,iLevelTilesY].name="tile_"+iLevelTilesX+"_"+iLevelTilesY; 
					tilesLayer[iLevelTilesX,iLevelTilesY].transform.position=new Vector3(64*iLevelTilesX+32,64*iLevelTilesY+32,GlobalData.calcZ(iLevelTilesX,iLevelTilesY));
					tilesLayer[iLevelTilesX,iLevelTilesY].tag="tile";
				}else if(one && two && !three && !four ) {
					// World corner down right
					tilesLayer[iLevelTilesX,iLevelTilesY] = Instantiate( LevelData.levelPrefabs[11], transform.position, transform.rotation) as GameObject;
					tilesLayer[iLevelTilesX,iLevelTilesY].name="tile_"+iLevelTilesX+"_"+iLevelTilesY; 
					tilesLayer[iLevelTilesX,iLevelTilesY].transform.position=new Vector3(64*iLevelTilesX+32,64*iLevelTilesY+32,GlobalData.calcZ(iLevelTilesX,iLevelTilesY));
					tilesLayer[iLevelTilesX,iLevelTilesY].tag="tile";
				}else if(!one && two && three && !four ) {
					// World corner diagonal negative
					tilesLayer[iLevelTilesX,iLevelTilesY] = Instantiate( LevelData.levelPrefabs[13], transform.position, transform.rotation) as GameObject;
					tilesLayer[iLevelTilesX,iLevelTilesY].name="tile_"+iLevelTilesX+"_"+iLevelTilesY; 
					tilesLayer[iLevelTilesX,iLevelTilesY].transform.position=new Vector3(64*iLevelTilesX+32,64*iLevelTilesY+32,GlobalData.calcZ(iLevelTilesX,iLevelTilesY));
					tilesLayer[iLevelTilesX,iLevelTilesY].tag="tile";
				}else if(one && !two && !three && four ) {
					// World corner diagonal positive
					tilesLayer[iLevelTilesX,iLevelTilesY] = Instantiate( LevelData.levelPrefabs[12], transform.position, transform.rotation) as GameObject;
					tilesLayer[iLevelTilesX,iLevelTilesY].name="tile_"+iLevelTilesX+"_"+iLevelTilesY; 
					tilesLayer[iLevelTilesX,iLevelTilesY].transform.position=new Vector3(64*iLevelTilesX+32,64*iLevelTilesY+32,GlobalData.calcZ(iLevelTilesX,iLevelTilesY));
					tilesLayer[iLevelTilesX,iLevelTilesY].tag="tile";
				}else if(one && two && three && four )	{	
					tilesLayer[iLevelTilesX,iLevelTilesY] = Instantiate( LevelData.levelPrefabs[14], transform.position, transform.rotation) as GameObject;
					tilesLayer[iLevelTilesX,iLevelTilesY].name="tile_"+iLevelTilesX+"_"+iLevelTilesY; 
					tilesLayer[iLevelTilesX,iLevelTilesY].transform.position=new Vector3(64*iLevelTilesX+32,64*iLevelTilesY+32,GlobalData.calcZ(iLevelTilesX,iLevelTilesY));
					tilesLayer[iLevelTilesX,iLevelTilesY].tag="tile";
				}
			}
		}	
	}	
	
	/// <summary>
	/// Only plays the click and clears questionAsk; no scene is loaded here.
	/// </summary>
	private void ToLoad(){
		AudioController.Play("Click"); 
		GlobalData.questionAsk=false;
	}
	
	private void ToRestart(){
		GlobalData.questionAsk=false;	
		AudioController.Play("Click"); 
		GlobalData.MOB_LIFE=0;

		// The restart level depends on the zone: 1 + 20 per zone above the first, so zone 3
		// restarts at level 41. XP resets to 0 with 30 needed for the next level.
		GlobalData.PLAYER_LEVEL=1+(GlobalData.DUNGEON_ZONE-1)*20;
		GlobalData.PLAYER_XP=0;
		GlobalData.PLAYER_XPTOLEVEL=30;
		// PrepReload runs before LoadLevel so that it acts on the current scene state before the
		// board scene reloads.
		PrepReload();
	
		
		Application.LoadLevel("DungeonBoardRPG");
	}
	
	private void ToMainMenu(){
		GlobalData.questionAsk=false;
		AudioController.Play("Click"); 
		// Leaving for the menu drops the save point, and the EDITOR game mode returns to the
		// Editor scene instead of the intro.
		GlobalData.ExistSavePoint=false;
		if(GlobalData.GameMode=="EDITOR"){
			Application.LoadLevel("Editor");	
		}else{
			Application.LoadLevel("Intro");
		}
	}
	
	/// <summary>
	/// Moves the level counter on by one, builds the "Level N" name and records DungeonBoardRPG as
	/// the page to come back to before opening DiceSelect.
	/// </summary>
	private void ToDice(){
		GlobalData.questionAsk=false;		
		AudioController.Play("Click"); 
		GlobalData.pageToReload="DungeonBoardRPG";
		GlobalData.numberLevelToLoad++;
		GlobalData.ExistSavePoint=false;
		GlobalData.levelToLoad="Level "+GlobalData.numberLevelToLoad;
		PrepReload();
		Application.LoadLevel("DiceSelect");
	}
	
	private void ToMap(){
		GlobalData.questionAsk=false;
		AudioController.Play("Click"); 
		// VOID selects index 2 of lastLevelLoad and LevelReached; otherwise index 1 is used.
		if(!GlobalData.VOID ){
			// A last-loaded level of 0 falls back to the highest level reached. The level number
			// picks the map: below 32 is map 1, below 63 map 2, below 94 map 3, and anything else
			// map 4. For example, 0 and 70 give SelectLevelRPG3.
			if(GlobalData.lastLevelLoad[1]==0){//On sélection le menu de la carte en fonction du début du niveau du mode histoire
				if( GlobalData.LevelReached[1]<32){ Application.LoadLevel("SelectLevelRPG1"); }
				else if(GlobalData.LevelReached[1]<63){  Application.LoadLevel("SelectLevelRPG2"); }
				else if(GlobalData.LevelReached[1]<94){  Application.LoadLevel("SelectLevelRPG3");}
				else  Application.LoadLevel("SelectLevelRPG4");
			}else{
				if(GlobalData.lastLevelLoad[1]<32){  Application.LoadLevel("SelectLevelRPG1"); }
				else if(GlobalData.lastLevelLoad[1]<63){  Application.LoadLevel("SelectLevelRPG2"); }
				else if(GlobalData.lastLevelLoad[1]<94){  Application.LoadLevel("SelectLevelRPG3");}
				else  Application.LoadLevel("SelectLevelRPG4");
			}
		}else{
			if(GlobalData.lastLevelLoad[2]==0){
					
				if( GlobalData.LevelReached[2]<32){ Application.LoadLevel("SelectLevelRPG1"); }
				else if(GlobalData.LevelReached[2]<63){  Application.LoadLevel("SelectLevelRPG2"); }
				else if(GlobalData.LevelReached[2]<94){  Application.LoadLevel("SelectLevelRPG3");}
				else  Application.LoadLevel("SelectLevelRPG4");
			}else{
				if(GlobalData.lastLevelLoad[2]<32){  Application.LoadLevel("SelectLevelRPG1"); }
				else if(GlobalData.lastLevelLoad[2]<63){  Application.LoadLevel("SelectLevelRPG2"); }
				else if(GlobalData.lastLevelLoad[2]<94){  Application.LoadLevel("SelectLevelRPG3");}
				else  Application.LoadLevel("SelectLevelRPG4");
			}
		}
	}

	
	/// <summary>
	/// Like ToDice but without the click, the page to reload or the dice screen: it loads the board
	/// again with the next level name.
	/// </summary>
	private void ToNextLevel(){
		GlobalData.numberLevelToLoad++;
		GlobalData.ExistSavePoint=false;
		GlobalData.levelToLoad="Level "+GlobalData.numberLevelToLoad;
		PrepReload();
		Application.LoadLevel("DungeonBoardRPG");
	}
	
	/// <summary>
	/// Removes the object named "QUESTION" and frees the input lock.
	/// </summary>
	private void ToCancel(){
		AudioController.Play("SubClick"); 
		GameObject parent = GameObject.Find("QUESTION");
		Destroy(parent);
		GlobalData.questionAsk=false;
	}

	/// <summary>
	/// Removes the panel named "INFO" plus num, for example "INFO2" when num is 2.
	/// </summary>
	private void ToCancel2(int num){
		AudioController.Play("SubClick"); 
		GameObject parent = GameObject.Find("INFO"+num);
		Destroy(parent);
		GlobalData.questionAsk=false;
	}

	
	
	/// <summary>
	/// The sign of life picks the colour, the prefab and the hit effect; the absolute value is what
	/// is drawn. This method does not change PLAYER_LIFE. A life of 0 counts as positive and is
	/// shown green.
	/// </summary>
	private void ModifLife(int life, int type){
		bool passeHundred=false;
		bool passeTen=false;
		string colors= (Mathf.Sign(life)==-1)?"Red":"Green";
		int textlocation=(colors=="Red")?4:5;
		// counterlife goes 1 then 2 and then resets to 0, so the floating numbers alternate
		// between the names lifeNumber1 and lifeNumber2. numberName keeps the latest name.
		counterlife++;
		if( player!=null){
			GameObject LifeNumber= Instantiate( GameData.inBoardPrefabs[textlocation], player.transform.position, transform.rotation) as GameObject;			
			LifeNumber.transform.position=new Vector3(player.transform.position.x-8, player.transform.position.y+16 ,-10);
			LifeNumber.name="lifeNumber"+counterlife; 
			numberName="lifeNumber"+counterlife;
			life=(colors=="Red")?-life:life;
			
			if(type!=-1){
				// A type other than -1 spawns playerPrefabs[3+type] as "hitPlayer"; type 0 uses
				// index 3.
				hitPlayer= Instantiate( LevelData.playerPrefabs[3+type], player.transform.position, transform.rotation) as GameObject;	
				hitPlayer.name="hitPlayer"; 
				hitPlayerName="hitPlayer";
			}
			
			// Despite their names, thousand is the units digit, hundreds the tens digit and tens
			// the hundreds digit. For example, -25 becomes Red and 25, giving 5, 2 and 0. Only
			// three digits are ever drawn, so 1234 shows 2, 3 and 4.
			int thousand=life % 10;
			int hundreds = (life /10) % 10;
			int tens = (life /100) % 10;

			// passeHundred decides between three digits and fewer, and passeTen is only checked
			// when there is no hundreds digit. 105 still draws three sprites: 5, 0 and 1.
			if(hundreds<1){
				passeTen=true;
			}
			if(tens<1){
				passeHundred=true;
			}

			// Sprite index 0 is never set here. Index 1 always holds the leading digit, and the
			// units digit goes into index 3, 2 or 1 depending on how many digits there are.
			multiScriptLife  = LifeNumber.GetComponentsInChildren<tk2dSprite>();
			if(!passeHundred){
				
				int unitThousand=multiScriptLife[3].GetSpriteIdByName(colors+"Number"+thousand);
				multiScriptLife[3].spriteId=unitThousand;	
				int unitHundreds=multiScriptLife[2].GetSpriteIdByName(colors+"Number"+hundreds);
				multiScriptLife[2].spriteId=unitHundreds;	
				int unitTens=multiScriptLife[1].GetSpriteIdByName(colors+"Number"+tens);
				multiScriptLife[1].spriteId=unitTens;	
			}else{
				if(!passeTen){	
					// Two-digit case: for 25, the units digit 5 goes into sprite 2 and the 2 into
					// sprite 1.
					int unitHundreds=multiScriptLife[2].GetSpriteIdByName(colors+"Number"+thousand);
					multiScriptLife[2].spriteId=unitHundreds;	
					int unitTens=multiScriptLife[1].GetSpriteIdByName(colors+"Number"+hundreds);
					multiScriptLife[1].spriteId=unitTens;	
				}else{
					int unitTens=multiScriptLife[1].GetSpriteIdByName(colors+"Number"+thousand);
					multiScriptLife[1].spriteId=unitTens;	
				}
			}
		}
		
		if(counterlife==2){
			counterlife=0;		
		}
	}
	
	/// <summary>
	/// Shows the value in plusB as a red number using inBoardPrefabs[15]. Nothing happens if a
	/// "lifeBonus" object already exists, so only one is on screen at a time.
	/// </summary>
	private void ModifLife2(){
		if( player!=null){
			int tempBonus=plusB;
			bool passeTen=false;
			bool passeHundred=false;
			GameObject lastNumber=GameObject.Find("lifeBonus");
			if(lastNumber==null){
				GameObject lifeBonus= Instantiate( GameData.inBoardPrefabs[15], player.transform.position, transform.rotation) as GameObject;			
				lifeBonus.transform.position=new Vector3(player.transform.position.x-8, player.transform.position.y+16 ,-10);
				lifeBonus.name="lifeBonus"; 
				numberName2="lifeBonus";
				multiScriptLife2  = lifeBonus.GetComponentsInChildren<tk2dSprite>();
				// The digit split and sprite placement match ModifLife. For example, plusB 7
				// leaves only sprite 1, set to "RedNumber7".
				int thousand=tempBonus % 10;
				int hundreds = (tempBonus /10) % 10;
				int tens = (tempBonus /100) % 10;
				if(hundreds<1){
					passeTen=true;
				}
				if(tens<1){
					passeHundred=true;
				}
				
				if(!passeHundred){
					int unitThousand=multiScriptLife2[3].GetSpriteIdByName("RedNumber"+thousand);
					multiScriptLife2[3].spriteId=unitThousand;	
					int unitHundreds=multiScriptLife2[2].GetSpriteIdByName("RedNumber"+hundreds);
					multiScriptLife2[2].spriteId=unitHundreds;	
					int unitTens=multiScriptLife2[1].GetSpriteIdByName("RedNumber"+tens);
					multiScriptLife2[1].spriteId=unitTens;	
				}else{
					if(!passeTen){	
						int unitHundreds=multiScriptLife2[2].GetSpriteIdByName("RedNumber"+thousand);
						multiScriptLife2[2].spriteId=unitHundreds;	
						int unitTens=multiScriptLife2[1].GetSpriteIdByName("RedNumber"+hundreds);
						multiScriptLife2[1].spriteId=unitTens;	
					}else{
						int unitTens=multiScriptLife2[1].GetSpriteIdByName("RedNumber"+thousand);
						multiScriptLife2[1].spriteId=unitTens;	
					}
				}
			}
			
		}
	}
	
}
