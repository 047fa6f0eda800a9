/*
 * Builds the level's live objects from the LevelData grids, and each frame handles input and spins
 * the dice. InitObjects makes three passes over the grid. The first only records the player's cell
 * in GlobalData. The second spawns mobs and items and sorts them into listMonsters, listItems and
 * listHidden. The third spawns the player and clears darkness around it, and a fallback places the
 * player at the stored position if no cell named it. Mobs read the recorded player position to
 * choose Awake or Sleeping, so the first pass must run before the second. Update polls keys and
 * location only while no question is open and no click or key lock is set.
 */
using UnityEngine;

public partial class GameManagerRPG : MonoBehaviour
{
	/// <summary>
	/// Each pass calls testValues (the third also calls testValues2) before reading
	/// indexValues/values or indexValues2/values2, so those shared fields describe the cell just
	/// tested. The loops stop at COLUMNS-1 and ROWS-1, so the last column and the last row are
	/// never scanned.
	/// </summary>
	public void InitObjects()
	{
		for(int ind=0;ind<GlobalData.COLUMNS-1;ind++)
		{
			for(int ind2=0;ind2<GlobalData.ROWS-1;ind2++)
			{
				testValues(ind,ind2);
				// Only the position is stored here. If no scanned cell is PLAYER, PlayerPosX/Y
				// keep their earlier values, and both the Awake test below and the fallback
				// placement use them.
				if(indexValues[0]=="PLAYER")
				{
					GlobalData.PlayerPosX=ind;
					GlobalData.PlayerPosY=ind2;
				}

			}
		}
		listMonsters.Clear();
		// poolmax and quart are set here but not read again in this method. Example: BOSSLEVEL 14
		// gives poolmax 13 and quart RoundToInt(3.25)=3; while poolmax is below 4, quart stays 1.
		poolmax=GlobalData.BOSSLEVEL-1;
		quart=1;
		if(poolmax>=4){quart=Mathf.RoundToInt(poolmax/4f);}

		for(int ind=0;ind<GlobalData.COLUMNS-1;ind++)
		{
			for(int ind2=0;ind2<GlobalData.ROWS-1;ind2++)
			{
				// Each scanned cell is reset before testing, so a cell that spawns nothing stays
				// null.
				objectsLayer[ind,ind2]=null;
				testValues(ind,ind2);
				if(indexValues[0]=="MOB")
				{
					int indmob=0;
					// Prefab index: mob types 0..5 take three slots each, offset by the level's
					// rapportLevel, and higher types come after them. Example: type 2 with
					// rapportLevel 3 gives 2*3+1+2=9, and type 6 gives 6+13=19.
					if(values[1]<=5){indmob=(values[1]*3)+1+(LevelData.rapportLevel[values[2]]-1);}
					else{indmob=values[1]+13;}
					// On the boss level the same index is taken from mobsBossPrefabs. Boss types
					// other than 8 and 9 are raised 6 pixels on y.
					if(values[2]==GlobalData.BOSSLEVEL)
					{
						objectsLayer[ind,ind2]=Instantiate(LevelData.mobsBossPrefabs[indmob],transform.position,transform.rotation) as GameObject;
						// Types 8 and 9 cover a two-by-two block. The sprite is shifted half a
						// 64-pixel cell on both axes, and the other three cells get "ITEM-99-0-1".
						// The scan reaches those cells later but spawns nothing there, because the
						// item branch skips indexValues[1] "99".
						if(values[1]==8 || values[1]==9)
						{
							objectsLayer[ind,ind2].transform.position= new Vector3(ind*64+32,ind2*64+32,GlobalData.calcZ(ind,ind2));
							LevelData.dataObjectsLayer[ind+1,ind2]="ITEM-99-0-1";
							LevelData.dataObjectsLayer[ind+1,ind2+1]="ITEM-99-0-1";
							LevelData.dataObjectsLayer[ind,ind2+1]="ITEM-99-0-1";
						}
						else
						{
							objectsLayer[ind,ind2].transform.position= new Vector3(ind*64,ind2*64+6,GlobalData.calcZ(ind,ind2));
						}
					}
					else
					{
						objectsLayer[ind,ind2]=Instantiate(LevelData.mobsPrefabs[indmob],transform.position,transform.rotation) as GameObject;						
						objectsLayer[ind,ind2].transform.position= new Vector3(ind*64,ind2*64,GlobalData.calcZ(ind,ind2));
					}
					objectsLayer[ind,ind2].name="mob_"+ind+"_"+ind2;
					// Every mob cell is marked true on world. The player pass below marks a cell
					// false only when it holds no mob.
					world.MarkPosition(new Point3D(ind,ind2,0), true);
					// The dragon and demon origins are kept for the final block, which extends
					// their marking to their other three cells.
					if(values[1]==8 & values[2]==GlobalData.BOSSLEVEL){locXDragon=ind;locYDragon=ind2;}
					if(values[1]==9 & values[2]==GlobalData.BOSSLEVEL){locXDemon=ind;locYDemon=ind2;}
					UpdateRedNumbers(objectsLayer[ind,ind2],values[2],values[1]);
					// Unless the player's class number is 4, a type-6 mob is covered by an
					// itemsPrefabs[5] object placed at its position in hiddenObjectsLayer. The mob
					// itself is deactivated and queued in listHidden.
					if(GlobalData.PLAYER_CLASSNUM!=4 && values[1]==6)
					{
						hiddenObjectsLayer[ind,ind2]=Instantiate(LevelData.itemsPrefabs[5],objectsLayer[ind,ind2].transform.position,objectsLayer[ind,ind2].transform.rotation) as GameObject;
						objectsLayer[ind,ind2].SetActive(false);
						listHidden.Add(new Hidden(objectsLayer[ind,ind2],ind,ind2));
					}
					// Type-7 mobs are hidden, with no cover object, for every class but 0.
					if(GlobalData.PLAYER_CLASSNUM!=0 && values[1]==7)
					{
						objectsLayer[ind,ind2].SetActive(false);
						listHidden.Add(new Hidden(objectsLayer[ind,ind2],ind,ind2));
					}
					// Types 6 and 7 skip TestRarity, so the mobRarity passed to their Monster
					// below is whatever the previous call left.
					if(values[1]!=7 && values[1]!=6){TestRarity(objectsLayer[ind,ind2],values[2]);}

					// A mob directly beside the player (four neighbours, no diagonals) starts
					// awake unless it is type 6 or 7. Example: a player at (5,5) wakes mobs at
					// (4,5), (6,5), (5,4) and (5,6), but not at (6,6).
					if(((ind-1==GlobalData.PlayerPosX && ind2==GlobalData.PlayerPosY)||(ind+1==GlobalData.PlayerPosX && ind2==GlobalData.PlayerPosY)
					||(ind2-1==GlobalData.PlayerPosY && ind==GlobalData.PlayerPosX)||(ind2+1==GlobalData.PlayerPosY && ind==GlobalData.PlayerPosX))
					&& (values[1]!=7 && values[1]!=6))
					{
						// Both branches give the mob a status sprite from playerPrefabs[14],
						// parented to the mob at local offset (12,21,-2). They differ only in the
						// animation played and the 1 or 0 passed to Monster.
						listStatus.Add(Instantiate(LevelData.playerPrefabs[14],objectsLayer[ind,ind2].transform.position,transform.rotation) as GameObject);
						// anim keeps this animator so the dragon check below can replace the
						// animation.
						anim=listStatus[listStatus.Count-1].GetComponent<tk2dSpriteAnimator>();
						anim.Play("Awake");
						listStatus[listStatus.Count-1].transform.parent=objectsLayer[ind,ind2].transform;
						listStatus[listStatus.Count-1].transform.localPosition=new Vector3(12,21,-2);
						listMonsters.Add(new Monster(objectsLayer[ind,ind2],ind,ind2,values[1],LevelData.rapportLevel[values[2]],values[2],GlobalData.DUNGEON_ZONE,
						1,listStatus[listStatus.Count-1],0,false,mobRarity));
					}
					else
					{
						listStatus.Add(Instantiate(LevelData.playerPrefabs[14],objectsLayer[ind,ind2].transform.position,transform.rotation) as GameObject);
						anim=listStatus[listStatus.Count-1].GetComponent<tk2dSpriteAnimator>();
						anim.Play("Sleeping");
						listStatus[listStatus.Count-1].transform.parent=objectsLayer[ind,ind2].transform;
						listStatus[listStatus.Count-1].transform.localPosition=new Vector3(12,21,-2);
						listMonsters.Add(new Monster(objectsLayer[ind,ind2],ind,ind2,values[1],LevelData.rapportLevel[values[2]],values[2],GlobalData.DUNGEON_ZONE,
						0,listStatus[listStatus.Count-1],0,false,mobRarity));
					}
					// While DRAGON is nonzero, every mob other than types 8 and 9, hidden ones
					// included, is switched to Alert with mobState 2, overriding Awake or
					// Sleeping.
					if(GlobalData.DRAGON!=0 && values[1]!=8 && values[1]!=9)
					{
						anim.Play("Alert");
						listMonsters[listMonsters.Count-1].mobState=2;
					}

				}
				else if(indexValues[0]=="ITEM" & indexValues[1]!="99")
				{
					// Items are placed one z unit past the calcZ value used for mobs and the
					// player on the same cell. Any values[1] outside 0..22 is still spawned but
					// goes to neither listItems nor listHidden, since the switch has no default.
					objectsLayer[ind,ind2]=Instantiate(LevelData.itemsPrefabs[values[1]],transform.position,transform.rotation) as GameObject;
					objectsLayer[ind,ind2].name="item_"+ind+"_"+ind2;
					objectsLayer[ind,ind2].transform.position= new Vector3(ind*64,ind2*64,GlobalData.calcZ(ind,ind2)+1);

					switch(values[1])
					{
						// Only type 0 gets the "book" tag.
						case 0: objectsLayer[ind,ind2].tag="book";listItems.Add(new Item(objectsLayer[ind,ind2],ind,ind2));break;
						case 1: listItems.Add(new Item(objectsLayer[ind,ind2],ind,ind2));break;
						case 2: listItems.Add(new Item(objectsLayer[ind,ind2],ind,ind2));break;
						case 3: listItems.Add(new Item(objectsLayer[ind,ind2],ind,ind2));break;
						case 4: listItems.Add(new Item(objectsLayer[ind,ind2],ind,ind2));break;
						case 5: listItems.Add(new Item(objectsLayer[ind,ind2],ind,ind2));break;
						case 6: listItems.Add(new Item(objectsLayer[ind,ind2],ind,ind2));break;
						case 7: listItems.Add(new Item(objectsLayer[ind,ind2],ind,ind2));break;
						// Types 8, 9 and 10 are shown only to classes 2, 3 and 1 respectively. For
						// any other class they are deactivated and go to listHidden instead of
						// listItems.
						case 8:if(GlobalData.PLAYER_CLASSNUM!=2)
						{
							objectsLayer[ind,ind2].SetActive(false);
							listHidden.Add(new Hidden(objectsLayer[ind,ind2],ind,ind2));
						}
						else
						{
							listItems.Add(new Item(objectsLayer[ind,ind2],ind,ind2));
						}
							break;
						case 9:if(GlobalData.PLAYER_CLASSNUM!=3)
						{
							objectsLayer[ind,ind2].SetActive(false);
							listHidden.Add(new Hidden(objectsLayer[ind,ind2],ind,ind2));
						}
						else
						{
							listItems.Add(new Item(objectsLayer[ind,ind2],ind,ind2));
						}
							break;
						case 10:if(GlobalData.PLAYER_CLASSNUM!=1)
						{
							objectsLayer[ind,ind2].SetActive(false);
							listHidden.Add(new Hidden(objectsLayer[ind,ind2],ind,ind2));
						}
						else
						{
							listItems.Add(new Item(objectsLayer[ind,ind2],ind,ind2));
						}
							break;
						case 11: listItems.Add(new Item(objectsLayer[ind,ind2],ind,ind2));break;
						case 12: listItems.Add(new Item(objectsLayer[ind,ind2],ind,ind2));break;
						case 13: listItems.Add(new Item(objectsLayer[ind,ind2],ind,ind2));break;
						case 14: listItems.Add(new Item(objectsLayer[ind,ind2],ind,ind2));break;
						case 15: listItems.Add(new Item(objectsLayer[ind,ind2],ind,ind2));break;
						case 16: listItems.Add(new Item(objectsLayer[ind,ind2],ind,ind2));break;

						// Types 17..22 fill teleportCoord rows 0..5 and set their flag. If a map
						// holds two of one type, the cell scanned later overwrites the earlier
						// one.
						case 17: teleportCoord[0,0]=ind;
							teleportCoord[0,1]=ind2;
							teleport1A=true;
							listItems.Add(new Item(objectsLayer[ind,ind2],ind,ind2));break;
						case 18: teleportCoord[1,0]=ind;
							teleportCoord[1,1]=ind2;
							teleport1B=true;
							listItems.Add(new Item(objectsLayer[ind,ind2],ind,ind2));break;
						case 19: teleportCoord[2,0]=ind;
							teleportCoord[2,1]=ind2;
							teleport2A=true;
							listItems.Add(new Item(objectsLayer[ind,ind2],ind,ind2));break;
						case 20: teleportCoord[3,0]=ind;
							teleportCoord[3,1]=ind2;
							teleport2B=true;
							listItems.Add(new Item(objectsLayer[ind,ind2],ind,ind2));break;
						case 21: teleportCoord[4,0]=ind;
							teleportCoord[4,1]=ind2;
							teleport3A=true;
							listItems.Add(new Item(objectsLayer[ind,ind2],ind,ind2));break;
						case 22: teleportCoord[5,0]=ind;
							teleportCoord[5,1]=ind2;
							teleport3B=true;
							listItems.Add(new Item(objectsLayer[ind,ind2],ind,ind2));break;

					}
				}
			}
		}

		// Third pass: testValues drives the PLAYER test, and testValues2 feeds the centre cell's
		// walkability check. Several PLAYER cells would each spawn a player, and the last one ends
		// up in player.
		bool playerFound=false;
		for(int ind=0;ind<GlobalData.COLUMNS-1;ind++)
		{
			for(int ind2=0;ind2<GlobalData.ROWS-1;ind2++)
			{
				testValues(ind,ind2);
				testValues2(ind,ind2);

				if(indexValues[0]=="PLAYER")
				{
					playerFound=true;
					objectsLayer[ind,ind2]=Instantiate(LevelData.playerPrefabs[0],transform.position,transform.rotation) as GameObject;
					objectsLayer[ind,ind2].name="player";
					objectsLayer[ind,ind2].transform.position= new Vector3(ind*64,ind2*64,GlobalData.calcZ(ind,ind2));

					int ind3,ind4,ind5,ind6;
					// These index the 3x3 block around the player. The player cell must have
					// neighbours on all sides, since ind-1 and ind2-1 index darksLayer directly.
					ind3=ind-1;ind4=ind+1;ind5=ind2-1;ind6=ind2+1;

					player=objectsLayer[ind,ind2];
			
					InitLevelPlayer();


					// The shadow tint comes from activeMobColor, indexed by the rarity of the die
					// that the chosen dice set assigns to this class.
					rariplayer=GameRPGData.playerDice[GlobalData.playerDiceSet[GlobalData.setDiceChosen,GlobalData.PLAYER_CLASSNUM]].rarity;
					ombre=GameObject.Find("OmbrePlayer").GetComponent<tk2dSprite>();
					ombre.color=activeMobColor[rariplayer];
			
					GlobalData.PlayerPosX=ind;
					GlobalData.PlayerPosY=ind2;
			
					// Each of the nine block cells gets the same treatment. Its darkness object is
					// destroyed and its data flag cleared. It is then marked false on world only
					// if its tile flag is false and it holds no MOB, no WALL and no ITEM of type
					// 0..5 or 8..15, so item types 6, 7 and 16 upward don't block. Each neighbour
					// calls testValues2 first, so the check reads that cell.
					DestroyImmediate(darksLayer[ind,ind2]);LevelData.dataDarksLayer[ind,ind2]=false;
					if(LevelData.dataTilesLayer[ind,ind2]==false & indexValues2[0]!="MOB" &  indexValues2[0]!="WALL"
					 & !(indexValues2[0]=="ITEM" & (values2[1]>=0 && values2[1]<=5)) & !(indexValues2[0]=="ITEM" & (values2[1]>=8 && values2[1]<=15)))
					{world.MarkPosition(new Point3D(ind,ind2,0), false);}
			
					DestroyImmediate(darksLayer[ind3,ind2]);LevelData.dataDarksLayer[ind3,ind2]=false;
					testValues2(ind3,ind2);
					if(LevelData.dataTilesLayer[ind3,ind2]==false & indexValues2[0]!="MOB" &  indexValues2[0]!="WALL"
					 & !(indexValues2[0]=="ITEM" & (values2[1]>=0 && values2[1]<=5)) & !(indexValues2[0]=="ITEM" & (values2[1]>=8 && values2[1]<=15)))
					{world.MarkPosition(new Point3D(ind3,ind2,0), false);}
			
					DestroyImmediate(darksLayer[ind4,ind2]);LevelData.dataDarksLayer[ind4,ind2]=false;
					testValues2(ind4,ind2);
					if(LevelData.dataTilesLayer[ind4,ind2]==false & indexValues2[0]!="MOB" &  indexValues2[0]!="WALL"
					 & !(indexValues2[0]=="ITEM" & (values2[1]>=0 && values2[1]<=5)) & !(indexValues2[0]=="ITEM" & (values2[1]>=8 && values2[1]<=15)))
					{world.MarkPosition(new Point3D(ind4,ind2,0), false);}

					DestroyImmediate(darksLayer[ind3,ind5]);LevelData.dataDarksLayer[ind3,ind5]=false;
					testValues2(ind3,ind5);
					if(LevelData.dataTilesLayer[ind3,ind5]==false & indexValues2[0]!="MOB" &  indexValues2[0]!="WALL"
					 & !(indexValues2[0]=="ITEM" & (values2[1]>=0 && values2[1]<=5)) & !(indexValues2[0]=="ITEM" & (values2[1]>=8 && values2[1]<=15)))
					{world.MarkPosition(new Point3D(ind3,ind5,0), false);}

					DestroyImmediate(darksLayer[ind,ind5]);LevelData.dataDarksLayer[ind,ind5]=false;
					testValues2(ind,ind5);
					if(LevelData.dataTilesLayer[ind,ind5]==false & indexValues2[0]!="MOB" &  indexValues2[0]!="WALL"
					 & !(indexValues2[0]=="ITEM" & (values2[1]>=0 && values2[1]<=5)) & !(indexValues2[0]=="ITEM" & (values2[1]>=8 && values2[1]<=15)))
					{world.MarkPosition(new Point3D(ind,ind5,0), false);}

					DestroyImmediate(darksLayer[ind4,ind5]);LevelData.dataDarksLayer[ind4,ind5]=false;
					testValues2(ind4,ind5);
					if(LevelData.dataTilesLayer[ind4,ind5]==false & indexValues2[0]!="MOB" &  indexValues2[0]!="WALL"
					 & !(indexValues2[0]=="ITEM" & (values2[1]>=0 && values2[1]<=5)) & !(indexValues2[0]=="ITEM" & (values2[1]>=8 && values2[1]<=15)))
					{world.MarkPosition(new Point3D(ind4,ind5,0), false);}

					DestroyImmediate(darksLayer[ind3,ind6]);LevelData.dataDarksLayer[ind3,ind6]=false;
					testValues2(ind3,ind6);
					if(LevelData.dataTilesLayer[ind3,ind6]==false & indexValues2[0]!="MOB" &  indexValues2[0]!="WALL"
					 & !(indexValues2[0]=="ITEM" & (values2[1]>=0 && values2[1]<=5)) & !(indexValues2[0]=="ITEM" & (values2[1]>=8 && values2[1]<=15)))
					{world.MarkPosition(new Point3D(ind3,ind6,0), false);}

					DestroyImmediate(darksLayer[ind,ind6]);LevelData.dataDarksLayer[ind,ind6]=false;
					testValues2(ind,ind6);
					if(LevelData.dataTilesLayer[ind,ind6]==false & indexValues2[0]!="MOB" &  indexValues2[0]!="WALL"
					 & !(indexValues2[0]=="ITEM" & (values2[1]>=0 && values2[1]<=5)) & !(indexValues2[0]=="ITEM" & (values2[1]>=8 && values2[1]<=15)))
					{world.MarkPosition(new Point3D(ind,ind6,0), false);}
			
					DestroyImmediate(darksLayer[ind4,ind6]);LevelData.dataDarksLayer[ind4,ind6]=false;
					testValues2(ind4,ind6);
					if(LevelData.dataTilesLayer[ind4,ind6]==false & indexValues2[0]!="MOB" &  indexValues2[0]!="WALL"
					 & !(indexValues2[0]=="ITEM" & (values2[1]>=0 && values2[1]<=5)) & !(indexValues2[0]=="ITEM" & (values2[1]>=8 && values2[1]<=15)))
					{world.MarkPosition(new Point3D(ind4,ind6,0), false);}
				}
			}
		}

		// Fallback when no scanned cell is PLAYER: the player is built at the stored PlayerPosX/Y,
		// which must lie inside the grid with neighbours on all sides. Unlike the scan, this path
		// fetches the shadow sprite without setting its colour, and it calls testValues2 for the
		// centre cell itself.
		if(playerFound==false)
		{
			int ind=GlobalData.PlayerPosX;
			int ind2=GlobalData.PlayerPosY;
			playerFound=true;
			objectsLayer[ind,ind2]=Instantiate(LevelData.playerPrefabs[0],transform.position,transform.rotation) as GameObject;
			objectsLayer[ind,ind2].name="player";
			objectsLayer[ind,ind2].transform.position= new Vector3(ind*64,ind2*64,GlobalData.calcZ(ind,ind2));

			int ind3,ind4,ind5,ind6;
			ind3=ind-1;ind4=ind+1;ind5=ind2-1;ind6=ind2+1;


			player=objectsLayer[ind,ind2];
			InitLevelPlayer();
			ombre=GameObject.Find("OmbrePlayer").GetComponent<tk2dSprite>();

			GlobalData.PlayerPosX=ind;
			GlobalData.PlayerPosY=ind2;
			

			DestroyImmediate(darksLayer[ind,ind2]);LevelData.dataDarksLayer[ind,ind2]=false;
			testValues2(ind,ind2);
			if(LevelData.dataTilesLayer[ind,ind2]==false & indexValues2[0]!="MOB" &  indexValues2[0]!="WALL"
			 & !(indexValues2[0]=="ITEM" & (values2[1]>=0 && values2[1]<=5)) & !(indexValues2[0]=="ITEM" & (values2[1]>=8 && values2[1]<=15)))
			{world.MarkPosition(new Point3D(ind,ind2,0), false);}
			
			DestroyImmediate(darksLayer[ind3,ind2]);LevelData.dataDarksLayer[ind3,ind2]=false;
			testValues2(ind3,ind2);
			if(LevelData.dataTilesLayer[ind3,ind2]==false & indexValues2[0]!="MOB" &  indexValues2[0]!="WALL"
			 & !(indexValues2[0]=="ITEM" & (values2[1]>=0 && values2[1]<=5)) & !(indexValues2[0]=="ITEM" & (values2[1]>=8 && values2[1]<=15)))
			{world.MarkPosition(new Point3D(ind3,ind2,0), false);}
			
			DestroyImmediate(darksLayer[ind4,ind2]);LevelData.dataDarksLayer[ind4,ind2]=false;
			testValues2(ind4,ind2);
			if(LevelData.dataTilesLayer[ind4,ind2]==false & indexValues2[0]!="MOB" &  indexValues2[0]!="WALL"
			 & !(indexValues2[0]=="ITEM" & (values2[1]>=0 && values2[1]<=5)) & !(indexValues2[0]=="ITEM" & (values2[1]>=8 && values2[1]<=15)))
			{world.MarkPosition(new Point3D(ind4,ind2,0), false);}

			DestroyImmediate(darksLayer[ind3,ind5]);LevelData.dataDarksLayer[ind3,ind5]=false;
			testValues2(ind3,ind5);
			if(LevelData.dataTilesLayer[ind3,ind5]==false & indexValues2[0]!="MOB" &  indexValues2[0]!="WALL"
			 & !(indexValues2[0]=="ITEM" & (values2[1]>=0 && values2[1]<=5)) & !(indexValues2[0]=="ITEM" & (values2[1]>=8 && values2[1]<=15)))
			{world.MarkPosition(new Point3D(ind3,ind5,0), false);}

			DestroyImmediate(darksLayer[ind,ind5]);LevelData.dataDarksLayer[ind,ind5]=false;
			testValues2(ind,ind5);
			if(LevelData.dataTilesLayer[ind,ind5]==false & indexValues2[0]!="MOB" &  indexValues2[0]!="WALL"
			 & !(indexValues2[0]=="ITEM" & (values2[1]>=0 && values2[1]<=5)) & !(indexValues2[0]=="ITEM" & (values2[1]>=8 && values2[1]<=15)))
			{world.MarkPosition(new Point3D(ind,ind5,0), false);}

			DestroyImmediate(darksLayer[ind4,ind5]);LevelData.dataDarksLayer[ind4,ind5]=false;
			testValues2(ind4,ind5);
			if(LevelData.dataTilesLayer[ind4,ind5]==false & indexValues2[0]!="MOB" &  indexValues2[0]!="WALL"
			 & !(indexValues2[0]=="ITEM" & (values2[1]>=0 && values2[1]<=5)) & !(indexValues2[0]=="ITEM" & (values2[1]>=8 && values2[1]<=15)))
			{world.MarkPosition(new Point3D(ind4,ind5,0), false);}

			DestroyImmediate(darksLayer[ind3,ind6]);LevelData.dataDarksLayer[ind3,ind6]=false;
			testValues2(ind3,ind6);
			if(LevelData.dataTilesLayer[ind3,ind6]==false & indexValues2[0]!="MOB" &  indexValues2[0]!="WALL"
			 & !(indexValues2[0]=="ITEM" & (values2[1]>=0 && values2[1]<=5)) & !(indexValues2[0]=="ITEM" & (values2[1]>=8 && values2[1]<=15)))
			{world.MarkPosition(new Point3D(ind3,ind6,0), false);}

			DestroyImmediate(darksLayer[ind,ind6]);LevelData.dataDarksLayer[ind,ind6]=false;
			testValues2(ind,ind6);
			if(LevelData.dataTilesLayer[ind,ind6]==false & indexValues2[0]!="MOB" &  indexValues2[0]!="WALL"
			 & !(indexValues2[0]=="ITEM" & (values2[1]>=0 && values2[1]<=5)) & !(indexValues2[0]=="ITEM" & (values2[1]>=8 && values2[1]<=15)))
			{world.MarkPosition(new Point3D(ind,ind6,0), false);}
			
			DestroyImmediate(darksLayer[ind4,ind6]);LevelData.dataDarksLayer[ind4,ind6]=false;
			testValues2(ind4,ind6);
			if(LevelData.dataTilesLayer[ind4,ind6]==false & indexValues2[0]!="MOB" &  indexValues2[0]!="WALL"
			 & !(indexValues2[0]=="ITEM" & (values2[1]>=0 && values2[1]<=5)) & !(indexValues2[0]=="ITEM" & (values2[1]>=8 && values2[1]<=15)))
			{world.MarkPosition(new Point3D(ind4,ind6,0), false);}
		}

		// The boss's three extra cells are marked true and given a copy of its own data string,
		// replacing the "ITEM-99-0-1" written during spawning. locX/locY hold the last matching
		// boss-level cell from the scan, or earlier values if none matched.
		if(GlobalData.DRAGON==1)//dragon marked position
		{
			world.MarkPosition(new Point3D(locXDragon+1,locYDragon,0), true);
			world.MarkPosition(new Point3D(locXDragon+1,locYDragon+1,0), true);
			world.MarkPosition(new Point3D(locXDragon,locYDragon+1,0), true);
			LevelData.dataObjectsLayer[locXDragon+1,locYDragon]=LevelData.dataObjectsLayer[locXDragon,locYDragon];
			LevelData.dataObjectsLayer[locXDragon+1,locYDragon+1]=LevelData.dataObjectsLayer[locXDragon,locYDragon];
			LevelData.dataObjectsLayer[locXDragon,locYDragon+1]=LevelData.dataObjectsLayer[locXDragon,locYDragon];
		}
		else if(GlobalData.DRAGON==2)//demon marked position
		{
			world.MarkPosition(new Point3D(locXDemon+1,locYDemon,0), true);
			world.MarkPosition(new Point3D(locXDemon+1,locYDemon+1,0), true);
			world.MarkPosition(new Point3D(locXDemon,locYDemon+1,0), true);
			LevelData.dataObjectsLayer[locXDemon+1,locYDemon]=LevelData.dataObjectsLayer[locXDemon,locYDemon];
			LevelData.dataObjectsLayer[locXDemon+1,locYDemon+1]=LevelData.dataObjectsLayer[locXDemon,locYDemon];
			LevelData.dataObjectsLayer[locXDemon,locYDemon+1]=LevelData.dataObjectsLayer[locXDemon,locYDemon];
		}
	}

	// Update is called once per frame
	public void Update()
	{
		// Key handling, location detection and the info refresh are skipped while a question is
		// open or cantClick or cantHitKey is set. The dice animation below runs regardless.
		if(!GlobalData.questionAsk  & !cantClick & !cantHitKey)
		{
			KeysTest();
			detectLocation();
			UIManagerRPG.Instance.refreshInfo();
		}

		if(isRolling)
		{
			for(int ind=0;ind<4;ind++)
			{
				// Each die spins by a random vector scaled by deltaTime*2, which is up to 720
				// degrees per second on each axis. Each die is also pinned to the position of
				// dice[ind+5], so dice needs at least nine entries.
				dice[ind].transform.Rotate(new Vector3(Random.value*360,Random.value*360,Random.value*360)*Time.deltaTime*2);
				dice[ind].transform.position=dice[ind+5].transform.position;
			}
		}

			
		
	}
}
