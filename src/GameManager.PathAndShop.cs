/*
 * Previews a move toward the board cursor and handles the player's per-turn status damage and shop
 * and temple purchases for the Unity game manager. TracePath asks PathFinder for a route from the
 * player to the cursor and turns the linked nodes into parallel coordinate and direction lists. It
 * then spawns tiles tagged "path" along the route, which DestroyTagObjects can later remove by
 * tag. When the target cell's object string starts with "MOB", the final straight run is marked as
 * range cells and a stand-off cell is stored instead. The remaining methods read and change the
 * static GlobalData fields, refresh the UI through UIManager and close menus with ToCancel.
 */
using UnityEngine;



	public partial class GameManager : MonoBehaviour {
		
		/// <summary>
		/// Draws the preview only when the cursor cell is not dark and differs from the player
		/// cell; a null path or a blocked diagonal first step leaves the lists cleared and draws
		/// nothing.
		/// </summary>
		void TracePath () {
		if (!LevelData.dataDarksLayer[GlobalData.boardX,GlobalData.boardY]) {	
		if (GlobalData.PlayerPosX != GlobalData.boardX || GlobalData.PlayerPosY != GlobalData.boardY   ) {
		
		// Both points use z 0, so the search stays on one layer of the world grid.
		pathFound =  PathFinder.FindPath (world , new Point3D (GlobalData.PlayerPosX,GlobalData.PlayerPosY , 0) , new Point3D (GlobalData.boardX , GlobalData.boardY, 0));
			   
		if (pathFound != null) {
			
			// aPathX, aPathY and aDir are filled in step: entry i is a path cell, and aDir[i] is
			// the step that entered it (1 = +x, 3 = -x, 4 = +y, 2 = -y, 0 for the starting cell).
			// aMobX and aMobY are refilled only in the mob branch.
			aPathX.Clear();
			aPathY.Clear();
			aMobX.Clear();
			aMobY.Clear();
			aDir.Clear();

			// zet is the index of the last cell appended, so each new step is measured from
			// aPathX[zet], aPathY[zet].
			int zet = 0 ;
			bool cornerfound =  false ;
			bool wrongpath = false ;
				
	 		// Reads the first step of the path, so the path needs at least two nodes here.
	 		int hdx = pathFound.next.position.X  - pathFound.position.X;
	        int hdy = pathFound.next.position.Y  - pathFound.position.Y;
		
			int absx = Mathf.Abs (hdx);
			int absy = Mathf.Abs (hdy);
			
		// A diagonal first step is split into two orthogonal steps through a free corner, trying
		// the horizontal neighbour first. For example, from (3,3) to (4,4) it records (3,3) then
		// (4,3) with direction 1, and the node (4,4) is added below.
		if (absx == 1 && absy == 1 ) {
			if (world.PositionIsFree (new Point3D (GlobalData.PlayerPosX + hdx , GlobalData.PlayerPosY , 0))) {
				aPathX.Add (GlobalData.PlayerPosX );
				aPathY.Add (GlobalData.PlayerPosY);
				aDir.Add( 0 );
				aPathX.Add (GlobalData.PlayerPosX + hdx );
				aPathY.Add (GlobalData.PlayerPosY);
				if (hdx == 1) {
				aDir.Add( 1 );
				}
				else {
				aDir.Add( 3 );	
				}
				cornerfound = true ;
				zet++;
				
			}	
			else
			if (world.PositionIsFree (new Point3D (GlobalData.PlayerPosX , GlobalData.PlayerPosY + hdy  , 0))) {
				aPathX.Add (GlobalData.PlayerPosX );
				aPathY.Add (GlobalData.PlayerPosY);
				aDir.Add( 0 );
				aPathX.Add (GlobalData.PlayerPosX );
				aPathY.Add (GlobalData.PlayerPosY + hdy );
				if (hdy == 1) {
				aDir.Add( 4 );
				}
				else {
				aDir.Add( 2 );	
				}
				cornerfound = true ;
				zet++;
			
			}
			else {
		    
				// With neither corner free, the path is dropped, and the whole drawing block below
				// is skipped.
				wrongpath = true ;
			    pathFound = null;	
			}
			
			}
			
			if (!wrongpath){
			
			
			if (cornerfound) {	
				pathFound = pathFound.next ;
				// After a corner, the next node's offset is taken from the corner cell at index 1,
				// not from the player.
				hdx = pathFound.position.X  - aPathX[1];
				hdy = pathFound.position.Y  - aPathY[1];
				aPathX.Add (pathFound.position.X );
				aPathY.Add (pathFound.position.Y);
				if (hdx == 1) {
				aDir.Add( 1 );
				}
				else
				if (hdx == -1) {
				aDir.Add( 3 );	
				}
				else 
				if (hdy == 1) {
				aDir.Add( 4 );
				}		
				else {
				aDir.Add( 2 );	
				}
				
				zet++;
			}
			else {
			aPathX.Add (GlobalData.PlayerPosX);
			aPathY.Add (GlobalData.PlayerPosY);
			aDir.Add( 0 );
			pathFound = pathFound.next ;
				 hdx = pathFound.position.X  - GlobalData.PlayerPosX;
				 hdy = pathFound.position.Y  - GlobalData.PlayerPosY;
				aPathX.Add (pathFound.position.X);
				aPathY.Add (pathFound.position.Y);
				if (hdx == 1) {
				aDir.Add( 1 );
				}
				else
				if (hdx == -1) {
				aDir.Add( 3 );	
				}
				else 
				if (hdy == 1) {
				aDir.Add( 4 );
				}		
				else {
				aDir.Add( 2 );	
				}
				zet++;
			}
			
				
			// Each later node is classified by its x offset first and then by its y offset, and is
			// appended with its entering direction.
			while (pathFound.next != null) {
			
				pathFound = pathFound.next ;
				int hdx2 =  pathFound.position.X - aPathX[zet];
				int hdy2 =  pathFound.position.Y - aPathY[zet];
				aPathX.Add (pathFound.position.X );
				aPathY.Add (pathFound.position.Y);
				zet++;
				if (hdx2 == 1) {
				aDir.Add( 1 );
				}
				else
				if (hdx2 == -1) {
				aDir.Add( 3 );	
				}
				else 
				if (hdy2 == 1) {
				aDir.Add( 4 );
				}
				else  {
				aDir.Add( 2 );	
				}
					
				}
				// Fills indexValues from the target cell's object string; its first field decides
				// below whether the target is a mob.
				testValues(GlobalData.boardX, GlobalData.boardY);
		
				// wait is the index of the target cell in the lists, and toMoveNumbers is the step
				// count. For example, 5 recorded cells give 4 moves.
				int wait = (aPathX.Count - 1);
				toMoveNumbers = aPathX.Count - 1;
				
		// Plain move: interior cells get a straight or turn tile, and the target cell gets an end
		// marker.
		if (indexValues[0] != "MOB" ) {
			
				
			for (int i = 1 ; i < aPathX.Count -1 ; i++  ) {	
				
				
				
				// Picks a tile from the direction into cell i and the direction out of it: 0 for a
				// straight vertical run, 1 for horizontal, 2–5 for the turns. For example,
				// entering with 4 (+y) and leaving with 1 (+x) gives 2. Any other pair, such as a
				// reversal, keeps the numPrefab value from before.
				if ((aDir[i] == 2 && aDir[i+1] == 2) || (aDir[i] == 4 && aDir[i+1] == 4)) {
					numPrefab = 0 ;
					}
				else
				if ((aDir[i] == 1 && aDir[i+1] == 1) || (aDir[i] == 3 && aDir[i+1] == 3)) {
					numPrefab = 1 ;
					}
				else
				if ((aDir[i] == 4 && aDir[i+1] == 1) || (aDir[i] == 3 && aDir[i+1] == 2)) {
					numPrefab = 2 ;
					}
				else
				if ((aDir[i] == 2 && aDir[i+1] == 1) || (aDir[i] == 3 && aDir[i+1] == 4)) {
					numPrefab = 3 ;
					}
				else
				if ((aDir[i] == 1 && aDir[i+1] == 4) || (aDir[i] == 2 && aDir[i+1] == 3)) {
					numPrefab = 4 ;
					}
				else
				if ((aDir[i] == 1 && aDir[i+1] == 2) || (aDir[i] == 4 && aDir[i+1] == 3)) {
					numPrefab = 5 ;
					}
				
				
				GameObject myPath =  Instantiate (GameData.inPathPrefabs[numPrefab] , transform.position , transform.rotation) as GameObject;
				myPath.tag = "path" ;
				// Grid cells are 64 world units apart, and z -4 sets the tile's depth.
				myPath.transform.position = new Vector3 (aPathX[i] * 64 , aPathY[i] * 64 , -4.0f);
				}
				
				
				GameObject myPath2 ;
				// The wall spell marker wins over the ice spell marker. Otherwise the last
				// direction selects prefabs 6–9; for example, a final step of 2 gives prefab 7.
				if (GlobalData.WallSpell) {
				 myPath2 =  Instantiate (GameData.inPathPrefabs[16] , transform.position , transform.rotation) as GameObject;
				 }
				 else
				 if (GlobalData.IceSpell) {
				 myPath2 =  Instantiate (GameData.inPathPrefabs[17] , transform.position , transform.rotation) as GameObject;
				 }
				 else
				 {
				 myPath2 =  Instantiate (GameData.inPathPrefabs[aDir[wait] + 5] , transform.position , transform.rotation) as GameObject;
				 }
				 
               myPath2.tag = "path" ;
               myPath2.transform.position = new Vector3 (GlobalData.boardX * 64 , GlobalData.boardY * 64 , -4.0f);
               
				
              }
              else {
              	
              	
              	
              
              // Mob target: lastIndex is the target cell and walk is the cell before it. ima is
              // the class range and limits how many cells back are marked, and wunderbar counts
              // how many have been marked so far.
              int walk = (aPathX.Count - 2);
				int lastIndex = (aPathX.Count -1);
				int ima = LevelData.playerRange[GlobalData.PLAYER_CLASSNUM];
				int wunderbar = 0;
        // Switches on the direction of the final step into the target cell.
        switch (aDir[aPathX.Count -1]) {
		
		case 1 : 
 
 				// Walks back along the final run while the steps keep this direction, recording
 				// the cell one step behind each visited cell if its tile-layer flag is false. For
 				// example, with range 2 and a run of +x steps ending at (10,5), it records (9,5)
 				// and (8,5), and PlayerMove becomes (7,5).
 				while (ima != 0 && aDir[walk - wunderbar] == 1  ) {
                		if (LevelData.dataTilesLayer [ aPathX[lastIndex - wunderbar] - 1 , aPathY[lastIndex - wunderbar]] == false) {
                		aMobX.Add(aPathX[lastIndex - wunderbar] - 1);
				aMobY.Add(aPathY[lastIndex - wunderbar]);
				ima--;
				wunderbar++;
				}
				}
				// The stand-off cell is one step behind the last cell counted, in the direction
				// opposite to the approach.
				GlobalData.PlayerMoveX = aPathX[lastIndex - wunderbar] - 1;
				GlobalData.PlayerMoveY = aPathY[lastIndex - wunderbar];
				break ;
				
		case 2 : 
 
 				// Same walk for a final -y step, where the cell behind is at y + 1.
 				while (ima != 0 && aDir[walk - wunderbar] == 2  ) {
                		if (LevelData.dataTilesLayer [ aPathX[lastIndex - wunderbar]  , aPathY[lastIndex - wunderbar] +1] == false) {
                		aMobX.Add(aPathX[lastIndex - wunderbar]);
				aMobY.Add(aPathY[lastIndex - wunderbar] + 1);
				ima--;
				wunderbar++;
				}
				}
				GlobalData.PlayerMoveX = aPathX[lastIndex - wunderbar];
				GlobalData.PlayerMoveY = aPathY[lastIndex - wunderbar] + 1;
				break ;
		
		case 3 : 
 
 				// Same walk for a final -x step, where the cell behind is at x + 1.
 				while (ima != 0  && aDir[walk - wunderbar] == 3  ) {
                		if (LevelData.dataTilesLayer [ aPathX[lastIndex - wunderbar] + 1 , aPathY[lastIndex - wunderbar] ] == false) {
                		aMobX.Add(aPathX[lastIndex - wunderbar] + 1);
				aMobY.Add(aPathY[lastIndex - wunderbar]);
				ima--;
				wunderbar++;
				}
				}
				GlobalData.PlayerMoveX = aPathX[lastIndex - wunderbar] + 1;
				GlobalData.PlayerMoveY = aPathY[lastIndex - wunderbar];
				break ;
		
		case 4 : 
 
 				// Same walk for a final +y step, where the cell behind is at y - 1.
 				while (ima != 0  && aDir[walk - wunderbar] == 4  ) {
                		if (LevelData.dataTilesLayer [ aPathX[lastIndex - wunderbar]  , aPathY[lastIndex - wunderbar] - 1 ] == false) {
                		aMobX.Add(aPathX[lastIndex - wunderbar]);
				aMobY.Add(aPathY[lastIndex - wunderbar] - 1);
				ima--;
				wunderbar++;
				}
				}
				GlobalData.PlayerMoveX  = aPathX[lastIndex - wunderbar] ;
				GlobalData.PlayerMoveY = aPathY[lastIndex - wunderbar] - 1;
				break ;
		
		
		}
				// Interior cells before the marked run get the normal tiles. For example, with 8
				// cells and 2 mob cells, indices 1–4 are drawn here and 5–6 in the next loop.
				for (int i = 1 ; i < aPathX.Count - aMobX.Count -1 ; i++  ) {	
				
				
				
				if ((aDir[i] == 2 && aDir[i+1] == 2) || (aDir[i] == 4 && aDir[i+1] == 4)) {
					numPrefab = 0 ;
					}
				else
				if ((aDir[i] == 1 && aDir[i+1] == 1) || (aDir[i] == 3 && aDir[i+1] == 3)) {
					numPrefab = 1 ;
					}
				else
				if ((aDir[i] == 4 && aDir[i+1] == 1) || (aDir[i] == 3 && aDir[i+1] == 2)) {
					numPrefab = 2 ;
					}
				else
				if ((aDir[i] == 2 && aDir[i+1] == 1) || (aDir[i] == 3 && aDir[i+1] == 4)) {
					numPrefab = 3 ;
					}
				else
				if ((aDir[i] == 1 && aDir[i+1] == 4) || (aDir[i] == 2 && aDir[i+1] == 3)) {
					numPrefab = 4 ;
					}
				else
				if ((aDir[i] == 1 && aDir[i+1] == 2) || (aDir[i] == 4 && aDir[i+1] == 3)) {
					numPrefab = 5 ;
					}
				
				
				
				GameObject myPath =  Instantiate (GameData.inPathPrefabs[numPrefab] , transform.position , transform.rotation) as GameObject;
				myPath.tag = "path" ;
				myPath.transform.position = new Vector3 (aPathX[i] * 64 , aPathY[i] * 64 , -4.0f);
				
				
				}
				
				// The last aMobX.Count interior cells use prefab 11 for vertical and 10 for
				// horizontal straights; any other pair keeps the previous numPrefab.
				for (int i = (aPathX.Count - aMobX.Count) -1; i < (aPathX.Count) -1 ; i++  ) {
				if ((aDir[i] == 2 && aDir[i+1] == 2) || (aDir[i] == 4 && aDir[i+1] == 4)) {
					numPrefab = 11 ;
					}
				else
				if ((aDir[i] == 1 && aDir[i+1] == 1) || (aDir[i] == 3 && aDir[i+1] == 3)) {
					numPrefab = 10 ;
					}
					
					GameObject myPath =  Instantiate (GameData.inPathPrefabs[numPrefab] , transform.position , transform.rotation) as GameObject;
				myPath.tag = "path" ;
					
					myPath.transform.position = new Vector3 (aPathX[i] * 64 , aPathY[i] * 64 , -4.0f);
			
				}
				wait = (aPathX.Count - 1);
				
				GameObject myPath2 ;
				// At a mob target, the ice spell uses prefab 17; otherwise the final direction
				// selects prefabs 12–15.
				if (GlobalData.IceSpell) {
				 myPath2 =  Instantiate (GameData.inPathPrefabs[17] , transform.position , transform.rotation) as GameObject;
				 }
				 else {
				
				myPath2 =  Instantiate (GameData.inPathPrefabs[aDir[wait] + 11] , transform.position , transform.rotation) as GameObject;
				}
				
				myPath2.tag = "path" ;
				myPath2.transform.position = new Vector3 (GlobalData.boardX * 64 , GlobalData.boardY * 64 , -4.0f);
				
				}
				
				
			}
			
		   }
		      
		   }
		   
		  }
		 }
		
		void ReplaceVsMob()  {
		}
		
		/// <summary>
		/// Destroys every object carrying the tag, for example all preview tiles tagged "path" by
		/// TracePath.
		/// </summary>
		void DestroyTagObjects ( string tagName ) {
        GameObject[] gos ;
        gos = GameObject.FindGameObjectsWithTag(tagName);
        foreach ( GameObject go in gos ) {
        Destroy(go);
		} 
		}
		
		/// <summary>
		/// Splits the object-layer string at (x,y) with chArray and parses fields 1–3 into
		/// values[1..3]; it needs at least four fields, and int.Parse throws on a non-numeric
		/// field.
		/// </summary>
		void testValues ( int x , int y ) {
		indexValues = LevelData.dataObjectsLayer[x,y].Split(chArray);
		
		values [1] = int.Parse (indexValues[1]);
		values [2] = int.Parse (indexValues[2]);
		values [3] = int.Parse (indexValues[3]);
		}
		
		/// <summary>
		/// Same parsing into the second set of fields, and firsttwo joins fields 0 and 1 without a
		/// separator.
		/// </summary>
		void testValues2 ( int x , int y ) {
		indexValues2 = LevelData.dataObjectsLayer[x,y].Split(chArray);
		firsttwo = indexValues2[0] + indexValues2[1];
		
		values2 [1] = int.Parse (indexValues2[1]);
		values2 [2] = int.Parse (indexValues2[2]);
		values2 [3] = int.Parse (indexValues2[3]);
		}
		
		/// <summary>
		/// Only splits the cell string into indexTest and parses nothing.
		/// </summary>
		void testIndex( int x , int y ) {
		indexTest = LevelData.dataObjectsLayer[x,y].Split(chArray);
		}
		
		/// <summary>
		/// Records deity 1, removes the object named "QUESTION" and opens the temple UI.
		/// </summary>
		void ChooseDeity1 ()
		{
		AudioController.Play ("Benediction");
		GlobalData.inReligion = true ;
		GlobalData.religionChosen = 1 ;
		GameObject myTemple = GameObject.Find ("QUESTION");
		Destroy (myTemple);
		UIManager.Instance.ShowTemple ();
		}
		
		/// <summary>
		/// Same as ChooseDeity1 with deity 2 and a different sound.
		/// </summary>
		void ChooseDeity2 ()
		{
		AudioController.Play ("Benediction2");
		GlobalData.inReligion = true ;
		GlobalData.religionChosen = 2 ;
		GameObject myTemple = GameObject.Find ("QUESTION");
		Destroy (myTemple);
		UIManager.Instance.ShowTemple ();
		}
		
		
		/// <summary>
		/// Applies poison for force turns while poisoned, then clears the poison state once no
		/// rounds remain.
		/// </summary>
		void TestPoison ( int force ) {
		if (GlobalData.isPoisoned) {
		 						
		 						if (!cantRun ) {
								 // The hurt sound is picked by gender and pitched to the player's
								 // voice; it plays only when cantRun is false.
								 var myObject = AudioController.Play ("Ouch" + GlobalData.PLAYER_GENDER);
			            		if ( myObject != null) {
			            			myObject.audio.pitch = AudioObject.TransformPitch(GlobalData.PLAYER_PITCH);
			            			}
								 }
		 							
		 					// Poison damage is force times power, halved and rounded with
		 					// resistance. For example, 2 and 3 give 6, or 3 with resistance.
		 					if ( ! GlobalData.ResistPoison ) {
                			playerdamages = playerdamages + (GlobalData.POISON_FORCE * GlobalData.POISON_POWER);	
                			}
                			else 
                			playerdamages = playerdamages + Mathf.RoundToInt((GlobalData.POISON_FORCE * GlobalData.POISON_POWER) / 2f) ;	

			// Each turn lowers POISON_ROUND, but life drops by the accumulated playerdamages only
			// while rounds were above zero. For example, with 1 round and force 2, life drops once
			// and the round count ends at -1.
			for (int i = 0 ; i < force ; i++) {	
		 						if (GlobalData.POISON_ROUND > 0) {
		 						GlobalData.PLAYER_LIFE -= playerdamages ;
		 						}
																GlobalData.POISON_ROUND -- ;
			}
		 							// At zero or fewer rounds, the poison values are zeroed and
		 							// the poison icon is removed.
		 							if (GlobalData.POISON_ROUND <= 0) {
																GlobalData.isPoisoned = false ;	
																GlobalData.POISON_FORCE = 0 ;
																GlobalData.POISON_POWER = 0 ;	
			                									UIManager.Instance.UpdatePlayerStats ();
			                									UIManager.Instance.RemovePoison() ;
																
		 								}
		
																ColorRarityPlayer () ;	
		 							
		 	}	
		}
		
		
		/// <summary>
		/// Burns for force turns while isOnFire, the remaining burn count, is nonzero. The damage
		/// per turn comes from DamageFire for the current zone, whose row is DUNGEON_ZONE - 1, so
		/// zones start at 1.
		/// </summary>
		void TestFire ( int force ) {
		    			
		    			if ( GlobalData.isOnFire != 0) {
		    			
		    			if ( force <= 0 ) {
		    			force = 0 ;
		    			}
		    			
		    			// If the fire would run out within these turns, the damage added to
		    			// playerdamages uses the remaining count, and the flame objects are
		    			// switched off.
		    			if ( GlobalData.isOnFire <= force ) {
		    			
		    			playerdamages = playerdamages +( LevelData.DamageFire[ GlobalData.DUNGEON_ZONE - 1  , 1]   * GlobalData.isOnFire);
                 		
                 		AudioController.Play ("FireOff");
                 		
                 		animatedFlame.SetActive (false);
                  		GlobalData.isOnFire = 0 ;	
                		flameOn = false ;
                		effectFire.SetActive (false);
                		effectDragonFire.SetActive (false);
                 		}
                 		else {
                		// For example, with 3 burns left, force 1 and a table value of 5,
                		// playerdamages gains 5 and 2 burns remain.
                		playerdamages = playerdamages + LevelData.DamageFire[ GlobalData.DUNGEON_ZONE - 1  , 1] * force ;
                		// This hurt sound is skipped while poisoned, because TestPoison plays it.
                		if (!GlobalData.isPoisoned && force > 0 ) {
                		 var myObject = AudioController.Play ("Ouch" + GlobalData.PLAYER_GENDER);
			            if ( myObject != null) {
			            	myObject.audio.pitch = AudioObject.TransformPitch(GlobalData.PLAYER_PITCH);
			            	}
                		}
                		GlobalData.isOnFire -=  force ;
                		}
                		
                		// Life is reduced by force turns of fire damage in both branches, even
                		// when fewer burns were left.
                		GlobalData.PLAYER_LIFE -= LevelData.DamageFire[ GlobalData.DUNGEON_ZONE - 1  , 1] * force ;
                		
                		}
		
		}
		
		
		/// <summary>
		/// Each of these three methods finds one effect object by its name and destroys it;
		/// BuyCleansing and the second-tier blessings name their effect "CureEffect".
		/// </summary>
		void DestroyEffectWall () {
		GameObject myEffect = GameObject.Find ("WallEffect");
		Destroy ( myEffect );
		}
		
		void DestroyEffectIce () {
		GameObject myEffect = GameObject.Find ("IceSpellEffect");
		Destroy ( myEffect );
		}
		void DestroyEffectCure () {
		GameObject myEffect = GameObject.Find ("CureEffect");
		Destroy ( myEffect );
		}
		
		/// <summary>
		/// Costs 70 gold, and buyItem1 makes it a single purchase. Each attack bonus point adds 10%
		/// of base attack, rounded.
		/// </summary>
		void BuyWeapon1 () {
		
		if (GlobalData.PLAYER_GOLD >= 70 && !GlobalData.buyItem1) {
			AudioController.Play ("Cash");
			GlobalData.PLAYER_GOLD -= 70 ;
			UIManager.Instance.ShowWeapon1 () ;
			GlobalData.PLAYER_ATTACK_BONUS  ++ ;
			
			// For example, attack 12 with bonus 2 gives Mathf.RoundToInt(2.4) = 2, so the total is
			// 14.
			int bonusDice = Mathf.RoundToInt (GlobalData.PLAYER_ATTACK * ( GlobalData.PLAYER_ATTACK_BONUS *10f ) / 100f) ;
			GlobalData.PLAYER_ATTACK_TOTAL = GlobalData.PLAYER_ATTACK + bonusDice ;
			UIManager.Instance.TakeAttackBoost ();
			UIManager.Instance.UpdatePlayerStats ();
			ToCancel ();
			GlobalData.buyItem1 = true ;
			ShowUpgradePlayer ();
		}
		else {
			AudioController.Play ("NotGood");
		}
		}
		
		/// <summary>
		/// Armour purchase gated by buyItem2 and using the same 10%-per-point rule on defense.
		/// </summary>
		void BuyArmor1 () {
		
		if (GlobalData.PLAYER_GOLD >= 70 && !GlobalData.buyItem2) {
			AudioController.Play ("Cash");
			GlobalData.PLAYER_GOLD -= 70 ;
			UIManager.Instance.ShowArmor1 () ;
			GlobalData.PLAYER_DEFENSE_BONUS ++ ;
			
			int bonusDice = Mathf.RoundToInt (GlobalData.PLAYER_DEFENSE * ( GlobalData.PLAYER_DEFENSE_BONUS *10f ) / 100f) ;
			GlobalData.PLAYER_DEFENSE_TOTAL = GlobalData.PLAYER_DEFENSE + bonusDice ;
			UIManager.Instance.TakeDefenseBoost ();
			UIManager.Instance.UpdatePlayerStats ();
			ToCancel ();
			GlobalData.buyItem2 = true ;
			ShowUpgradePlayer ();
			}
			else {
			AudioController.Play ("NotGood");
		}
		}
		
		/// <summary>
		/// This and the next three purchases share buyItem3, so buying any one of them blocks the
		/// others.
		/// </summary>
		void BuyArmor2 () {
		
		if (GlobalData.PLAYER_GOLD >= 70 && !GlobalData.buyItem3) {
			AudioController.Play ("Cash");
			GlobalData.PLAYER_GOLD -= 70 ;
			UIManager.Instance.ShowArmor2() ;
			GlobalData.PLAYER_DEFENSE_BONUS ++ ;
			
			int bonusDice = Mathf.RoundToInt (GlobalData.PLAYER_DEFENSE * ( GlobalData.PLAYER_DEFENSE_BONUS *10f ) / 100f) ;
			GlobalData.PLAYER_DEFENSE_TOTAL = GlobalData.PLAYER_DEFENSE + bonusDice ;
			UIManager.Instance.TakeDefenseBoost ();
			UIManager.Instance.UpdatePlayerStats ();
			ToCancel ();
			GlobalData.buyItem3 = true ;
			ShowUpgradePlayer ();
			}
			else {
			AudioController.Play ("NotGood");
		}
		}
		
		void BuyArcherBoots () {
		
		if (GlobalData.PLAYER_GOLD >= 70 && !GlobalData.buyItem3) {
			AudioController.Play ("Cash");
			GlobalData.PLAYER_GOLD -= 70 ;
			UIManager.Instance.ShowArmor2() ;
			// Sets MOB_ATTACK_MALUS and the evasion flag instead of changing a stat total.
			GlobalData.MOB_ATTACK_MALUS = 1 ;
			GlobalData.BonusEvasion = true ;			
			ToCancel ();
			GlobalData.buyItem3 = true ;
			ShowUpgradePlayer ();
			}
			else {
			AudioController.Play ("NotGood");
		}
		}
		
		void BuyPriestCross () {
		
		if (GlobalData.PLAYER_GOLD >= 70 && !GlobalData.buyItem3) {
			AudioController.Play ("Cash");
			GlobalData.PLAYER_GOLD -= 70 ;
			UIManager.Instance.ShowArmor2() ;
			GlobalData.BonusRestoreLife = true ;			
			ToCancel ();
			GlobalData.buyItem3 = true ;
			ShowUpgradePlayer ();
			}
			else {
			AudioController.Play ("NotGood");
		}
		}
		
		/// <summary>
		/// Raises ManaBonus by 20 and grows current mana by that percentage, rounded up.
		/// </summary>
		void BuyMageAmulet () {
		
		if (GlobalData.PLAYER_GOLD >= 70 && !GlobalData.buyItem3) {
			AudioController.Play ("Cash");
			GlobalData.PLAYER_GOLD -= 70 ;
			UIManager.Instance.ShowArmor2() ;
			GlobalData.BonusMana = true ;
			GlobalData.ManaBonus += 20 ;
			GlobalData.PLAYER_MANA += Mathf.CeilToInt (GlobalData.PLAYER_MANA * GlobalData.ManaBonus / 100f );
			// Maximum mana grows by the percentage of the already increased mana. For example, 50
			// mana with a bonus of 20 becomes 60, and the maximum gains ceil(12) = 12.
			GlobalData.PLAYER_MANAMAX += Mathf.CeilToInt (GlobalData.PLAYER_MANA * GlobalData.ManaBonus / 100f );
			UIManager.Instance.UpdatePlayerStats ();		
			ToCancel ();
			GlobalData.buyItem3 = true ;
			ShowUpgradePlayer ();
			}
			else {
			AudioController.Play ("NotGood");
		}
		}
		
		/// <summary>
		/// Costs 100 gold; buyItem4 blocks another potion until DrinkHeal clears it.
		/// </summary>
		void BuyPotion () {
		
		if (GlobalData.PLAYER_GOLD >= 100 && !GlobalData.buyItem4) {
			AudioController.Play ("Cash");
			GlobalData.PLAYER_GOLD -= 100 ;
			UIManager.Instance.ShowPotion () ;
			UIManager.Instance.UpdatePlayerStats ();
			ToCancel ();
			GlobalData.buyItem4 = true ;
		}
		else {
			AudioController.Play ("NotGood");
		}
		}
		
		void BuyMana () {
		
		// Costs 50 gold and is refused once manaTaken equals 20; BuyChicken follows the same rule
		// with chikenTaken.
		if (GlobalData.PLAYER_GOLD >= 50 && !( GlobalData.manaTaken == 20) ) {
			AudioController.Play ("Cash");
			UIManager.Instance.TakeManaCharm () ;
			GlobalData.PLAYER_GOLD -= 50 ;
			UIManager.Instance.UpdatePlayerStats ();
		ToCancel ();
		}
		else {
			AudioController.Play ("NotGood");
		}
		}
		
		void BuyChicken () {
		
		if (GlobalData.PLAYER_GOLD >= 50 && !( GlobalData.chikenTaken == 20) ) {
			AudioController.Play ("Cash");
			UIManager.Instance.TakeChicken () ;
			GlobalData.PLAYER_GOLD -= 50 ;
			UIManager.Instance.UpdatePlayerStats ();
		ToCancel ();
		}
		else {
			AudioController.Play ("NotGood");
		}
		}
		
		/// <summary>
		/// Uses the bought potion: it removes its shop item and button, clears buyItem4 and heals
		/// half the maximum life, capped at the maximum.
		/// </summary>
		void DrinkHeal () {
		GameObject myitem = GameObject.Find ("ShopItem4" + GlobalData.PLAYER_CLASS) ;
		Destroy (myitem);
		GameObject myButton = GameObject.Find ("buttonUI6" ) ;
		Destroy (myButton);
		GlobalData.buyItem4 = false;
		PlaceEffect (9);
		AudioController.Play ("HealingTile");
		// Integer division rounds down. For example, a maximum of 45 heals 22.
		GlobalData.PLAYER_LIFE += GlobalData.PLAYER_LIFEMAX / 2;
				if ( GlobalData.PLAYER_LIFE > GlobalData.PLAYER_LIFEMAX ) {
						GlobalData.PLAYER_LIFE = GlobalData.PLAYER_LIFEMAX;
				}
		UIManager.Instance.UpdatePlayerStats () ;
		}
		
		/// <summary>
		/// Costs 40 piety. It clears poison, attaches a "CureEffect" to the player and gives back
		/// the attack bonus lost to weakness.
		/// </summary>
		void BuyCleansing () {
		if (GlobalData.PLAYER_PIETY >= 40) {
		AudioController.Play ("Benediction");
		GlobalData.PLAYER_PIETY -= 40 ;
		AudioController.Play ("CastSpell");
		GameObject manaRock = Instantiate(GameData.effectsPrefabs[1], player.transform.position, transform.rotation ) as GameObject;
		manaRock.transform.parent = player.transform ;
		manaRock.transform.localPosition = new Vector3 ( 0.0f , 0.0f , -4.0f);
		manaRock.name = "CureEffect" ;
		UIManager.Instance.ActiveSpell2 () ;
		GlobalData.isPoisoned = false ;
		GlobalData.POISON_FORCE = 0 ;
		GlobalData.POISON_POWER = 0 ;
				// Without weakness resistance, twice WEAKNESS_FORCE is returned; for example, a
				// force of 1 adds 2 bonus points before the total is recomputed.
				if ( GlobalData.ResistWeakness ) {
                    GlobalData.PLAYER_ATTACK_BONUS += GlobalData.WEAKNESS_FORCE ;
                }
                else {
                    GlobalData.PLAYER_ATTACK_BONUS += (GlobalData.WEAKNESS_FORCE * 2) ;
                }
        int bonusDice = Mathf.RoundToInt (GlobalData.PLAYER_ATTACK * ( GlobalData.PLAYER_ATTACK_BONUS *10f ) / 100f) ;
		GlobalData.PLAYER_ATTACK_TOTAL = GlobalData.PLAYER_ATTACK + bonusDice ;
		GlobalData.WEAKNESS_FORCE = 0 ; 
		UIManager.Instance.UpdatePlayerStats();
		ToCancel ();
		ColorRarityPlayer () ;
		}
		else {
		AudioController.Play ("NotGood");
		}
		}
		
		/// <summary>
		/// First tier of the blessing track that uses states 1 and 2; Silvanus1 uses the same
		/// states, so only one of the two can be taken.
		/// </summary>
		void BuyIshtar1 () {
		
		if (GlobalData.PLAYER_PIETY >= 50 && ! ( GlobalData.BenedictionChosen == 1 ) && !( GlobalData.BenedictionChosen == 2 ) ) {
			AudioController.Play ("Benediction");
			GlobalData.PLAYER_PIETY -= 50 ;
			GlobalData.BenedictionChosen = 1 ;
			GlobalData.LifeBonus = 10 ;
			GlobalData.ResistPoison = false ;
			// Max life grows by LifeBonus percent, rounded up, and life is refilled. For example,
			// 45 becomes 45 + ceil(4.5) = 50.
			GlobalData.PLAYER_LIFEMAX += Mathf.CeilToInt (GlobalData.PLAYER_LIFEMAX * GlobalData.LifeBonus / 100f );
			GlobalData.PLAYER_LIFE = GlobalData.PLAYER_LIFEMAX ;
			
			
			
			UIManager.Instance.ShowBenediction () ;
			UIManager.Instance.UpdatePlayerStats ();
		ToCancel ();
		}
		else {
			AudioController.Play ("NotGood");
		}
		}
		
		/// <summary>
		/// Second tier: needs state 1 and 100 piety. It grants poison resistance and clears any
		/// current poison.
		/// </summary>
		void BuyIshtar2 () {
		
		if (GlobalData.PLAYER_PIETY >= 100 && ( GlobalData.BenedictionChosen == 1 ) ) {
			AudioController.Play ("Benediction");
			GlobalData.PLAYER_PIETY -= 100 ;
			GlobalData.BenedictionChosen = 2 ;
			GlobalData.ResistPoison = true ;
			GlobalData.POISON_FORCE = 0 ;
			GlobalData.POISON_POWER = 0 ;
			GlobalData.isPoisoned = false ;
			UIManager.Instance.RemovePoison () ;
			
			GameObject manaRock = Instantiate(GameData.effectsPrefabs[1], player.transform.position, transform.rotation ) as GameObject;
			manaRock.transform.parent = player.transform ;
			manaRock.transform.localPosition = new Vector3 ( 0.0f , 0.0f , -4.0f);
			manaRock.name = "CureEffect" ;
			ColorRarityPlayer () ;
			UIManager.Instance.ShowBenediction () ;
			UIManager.Instance.UpdatePlayerStats ();
			ToCancel ();
			initFace () ;
		}
		else {
			AudioController.Play ("NotGood");
		}
		}
		
		/// <summary>
		/// First tier of the track that uses states 3 and 4, shared with Dunatis1; it sets
		/// MOB_ATTACK_MALUS to 1.
		/// </summary>
		void BuyMarduk1 () {
		
		if (GlobalData.PLAYER_PIETY >= 50 && ! ( GlobalData.BenedictionChosen == 3 ) && !( GlobalData.BenedictionChosen == 4 ) ) {
			AudioController.Play ("Benediction2");
			GlobalData.PLAYER_PIETY -= 50 ;
			GlobalData.BenedictionChosen = 3 ;
			
			GlobalData.ResistWeakness = false ;
			GlobalData.MOB_ATTACK_MALUS = 1 ;
			
			UIManager.Instance.ShowBenediction () ;
			UIManager.Instance.UpdatePlayerStats ();
		ToCancel ();
		}
		else {
			AudioController.Play ("NotGood");
		}
		}
		
		void BuyMarduk2 () {
		
		if (GlobalData.PLAYER_PIETY >= 100 && ( GlobalData.BenedictionChosen == 3 ) ) {
			AudioController.Play ("Benediction2");
			GlobalData.PLAYER_PIETY -= 100 ;
			GlobalData.BenedictionChosen = 4 ;
			GlobalData.ResistWeakness = true ;
			// Adds WEAKNESS_FORCE to the attack bonus one point at a time; a force of zero or less
			// adds nothing.
			for ( int j = 0 ; j < GlobalData.WEAKNESS_FORCE ; j++ ) {
                    GlobalData.PLAYER_ATTACK_BONUS++;
                }
			UIManager.Instance.ShowBenediction () ;
			UIManager.Instance.UpdatePlayerStats ();
		ToCancel ();
		}
		else {
			AudioController.Play ("NotGood");
		}
		}
		
		void Silvanus1 () {
		
		if (GlobalData.PLAYER_PIETY >= 50 && ! ( GlobalData.BenedictionChosen == 1 ) && !( GlobalData.BenedictionChosen == 2 ) ) {
			
			AudioController.Play ("Benediction2");
			GlobalData.PLAYER_PIETY -= 50 ;
			GlobalData.BenedictionChosen = 1 ;
			GlobalData.BonusPlant = true ;
			
			UIManager.Instance.ShowBenediction () ;
			UIManager.Instance.UpdatePlayerStats ();
		ToCancel ();
		}
		else {
			AudioController.Play ("NotGood");
		}
		}
		
		/// <summary>
		/// Same effects as BuyIshtar2, but only Silvanus1 or BuyIshtar1 can reach state 1.
		/// </summary>
		void Silvanus2 () {
		
		if (GlobalData.PLAYER_PIETY >= 100 && ( GlobalData.BenedictionChosen == 1 ) ) {
			AudioController.Play ("Benediction");
			GlobalData.PLAYER_PIETY -= 100 ;
			GlobalData.BenedictionChosen = 2 ;
			GlobalData.ResistPoison = true ;
			GlobalData.POISON_FORCE = 0 ;
			GlobalData.POISON_POWER = 0 ;
			GlobalData.isPoisoned = false ;
			UIManager.Instance.RemovePoison () ;
			
			GameObject manaRock = Instantiate(GameData.effectsPrefabs[1], player.transform.position, transform.rotation ) as GameObject;
			manaRock.transform.parent = player.transform ;
			manaRock.transform.localPosition = new Vector3 ( 0.0f , 0.0f , -4.0f);
			manaRock.name = "CureEffect" ;
			ColorRarityPlayer () ;
			UIManager.Instance.ShowBenediction () ;
			UIManager.Instance.UpdatePlayerStats ();
			ToCancel ();
			initFace () ;
		}
		else {
			AudioController.Play ("NotGood");
		}
		}
		
		/// <summary>
		/// Sets BonusEarth, and Dunatis2 later sets BonusWalls.
		/// </summary>
		void Dunatis1 () {
		
		if (GlobalData.PLAYER_PIETY >= 50 && ! ( GlobalData.BenedictionChosen == 3 ) && !( GlobalData.BenedictionChosen == 4 ) ) {
			AudioController.Play ("Benediction2");
			GlobalData.PLAYER_PIETY -= 50 ;
			GlobalData.BenedictionChosen = 3 ;
			GlobalData.BonusEarth = true ;
			
			UIManager.Instance.ShowBenediction () ;
			UIManager.Instance.UpdatePlayerStats ();
		ToCancel ();
		}
		else {
			AudioController.Play ("NotGood");
		}
		}
		
		void Dunatis2 () {
		
		if (GlobalData.PLAYER_PIETY >= 100 && ( GlobalData.BenedictionChosen == 3 ) ) {
			AudioController.Play ("Benediction2");
			GlobalData.PLAYER_PIETY -= 100 ;
			GlobalData.BenedictionChosen = 4 ;
			GlobalData.BonusWalls = true ;
			
			UIManager.Instance.ShowBenediction () ;
			UIManager.Instance.UpdatePlayerStats ();
		ToCancel ();
		
		}
		else {
			AudioController.Play ("NotGood");
		}
		}
		
}
