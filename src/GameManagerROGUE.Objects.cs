/*
 * Builds the live scene for a rogue level from the string grid in LevelData.dataObjectsLayer, and
 * also handles per-frame input and dice animation. InitObjects makes three passes over the grid.
 * The first records where the PLAYER cell is. The second spawns mobs and items: on a new level it
 * rolls fresh mob stats and saves them, and when GlobalData.loadbackRogue is set it reads them
 * back. The third spawns the player and clears the dark cells around it. Spawned objects go into
 * objectsLayer and into listMonsters, listItems, listHidden and listStatus, and world receives
 * pathfinding marks for mob cells and revealed cells.
 */
using UnityEngine;

public partial class GameManagerROGUE : MonoBehaviour {

	#region Instanciate

	/// <summary>
	/// Each pass calls testValues(i, j) and then reads the shared fields indexValues (strings) and
	/// values (integers) for that cell, so a later testValues call replaces what an earlier one
	/// left.
	/// </summary>
	public void InitObjects ()
	{
		// This pass only finds the player cell, so the mob pass can compare against
		// GlobalData.PlayerPosX/Y before the player object exists; if no PLAYER cell is present
		// the stored position stays as it was.
		for (int i= 0; i < GlobalData.COLUMNS - 1; i++)
		{
			for (int j = 0; j < GlobalData.ROWS - 1; j++)
			{
				testValues(i, j);
				if (indexValues[0] == "PLAYER")
				{
					GlobalData.PlayerPosX = i;
					GlobalData.PlayerPosY = j;
				}
			}
		}
		
		// listMonsters is rebuilt from scratch here, and each MOB cell below appends one MonsterR.
		GameManagerROGUE.listMonsters.Clear();
		
		// poolmax and quart are fields derived from the boss level. For example, BOSSLEVEL 10
		// gives poolmax 9 and quart RoundToInt(2.25) = 2, and any BOSSLEVEL below 5 leaves quart
		// at 1. Mathf.RoundToInt sends .5 to the even integer, so poolmax 10 gives 2.
		poolmax = GlobalData.BOSSLEVEL-1;
		quart = 1;
		if (poolmax >= 4)
		{
			quart = Mathf.RoundToInt(poolmax/4f);
		}
		
		for (int i= 0; i < GlobalData.COLUMNS - 1; i++)
		{
			for (int j = 0; j < GlobalData.ROWS - 1; j++)
			{
				// Each slot is emptied first, so cells that hold neither a MOB nor a spawnable
				// ITEM end this pass with no object; the player pass fills its own cell later.
				objectsLayer[i,j] = null;
				testValues(i, j);
				if (indexValues[0] == "MOB")
				{
					isBoss = false;
					string PrefabsCreatureName = string.Empty;
					string alt = string.Empty;
					// Per-mob defaults: rarity starts at 1 and stairs at 0 until the rolling or
					// loading branch sets them.
					int rarity = 1;
					int stairs = 0;
					
					// On a new level, type, level and rarity are rolled and written back into the
					// cell string. On a reload, zone, stairs, rarity and the boss flag come from
					// fields 4–7 of the saved string and nothing is rolled.
					if (!GlobalData.loadbackRogue)
					{
						// A cell that starts as type 7 has its tile flag cleared here, and the
						// check after rolling sets it again only if the type is still 7. A type 7
						// that rolls into another type therefore leaves the flag false.
						if (values[1] == 7)
						{
							LevelData.dataTilesLayer[i,j] = false;
						}
						
						// The boss test uses the stored level before randomLevel changes it, and
						// field 7 carries the result into the save string so a reload can restore
						// isBoss.
						if (values[2] == GlobalData.BOSSLEVEL)
						{
							isBoss = true;
							values[7] = 1;
						}
						else 
						{
							isBoss = false;
						}
						
						// On these five rogue levels the stored type is kept; on every other level
						// randomType picks a type starting from the stored one.
						if (GlobalData.actualRogueLevel != 30 && GlobalData.actualRogueLevel != 61
						    && GlobalData.actualRogueLevel != 92 &&GlobalData.actualRogueLevel != 123 && GlobalData.actualRogueLevel != 124)
						{
							
							// On rogue level 0 a rolled type 5 is replaced by a random type from 0
							// to 4 (the int Random.Range excludes its max), and the cell string is
							// rewritten at once with zeros in fields 4–7. The full string written
							// further down then overwrites it.
							values[1] = randomType(values[1]);
							
							// niveau 1 hard coded
							if (GlobalData.actualRogueLevel == 0 & values[1] == 5)
							{
								values[1] = Random.Range(0,5);
								print ("ghost");
								LevelData.dataObjectsLayer[i,j] = "MOB-" +  values[1] + "-" + values[2] + "-" + values[3] + "-0-0-0-0";
							}
						}
						
						// randomLevel takes the stored level, and randomRank starts from the
						// default rarity of 1.
						values[2] = randomLevel(values[2]);
						rarity = randomRank(rarity);
						
						//DATAS TO SAVE
						
						PrefabsCreatureName = "Prefabs/CreaturesZone" + mobZoneOrigin;
						
						// The "Alt" suffix picks the alternate prefab set whenever GlobalData.VOID
						// is true; the reload branch applies the same rule.
						if(GlobalData.VOID)
						{
							alt = "Alt";
						}
						
						if(values[1] == 7)
						{
							LevelData.dataTilesLayer[i,j] = true;
						}
						
						// stairs follows rarity in a cycle of three. Rarity 1, 4, 7 or 10 gives 1;
						// rarity 2, 5, 8 or 11 gives 2; rarity 3, 6, 9 or 12 gives 3. For example,
						// rarity 8 gives stairs 2, and a rarity outside 1–12 leaves stairs at 0.
						if (rarity == 1 || rarity == 4 || rarity == 7 || rarity == 10)
						{
							stairs = 1;
						}
						
						if (rarity == 2 || rarity == 5 || rarity == 8 || rarity == 11)
						{
							stairs = 2;
						}
						
						if (rarity == 3 || rarity == 6 || rarity == 9 || rarity == 12)
						{
							stairs = 3;
						}
						
						// Types 6 to 9 always use stairs 1, overriding the rarity cycle above.
						if (values[1] == 6 || values[1] == 7 || values[1] == 8 || values[1] == 9)
						{
							stairs = 1;
						}
						
						values[4] = mobZoneOrigin;
						values[5] = stairs;
						values[6] = rarity;
						
						// The saved layout is MOB-type-level-field3-zone-stairs-rarity-boss. For
						// example, type 2, level 14, zone 3, stairs 2, rarity 8, not a boss gives
						// "MOB-2-14-<field3>-3-2-8-0".
						LevelData.dataObjectsLayer[i,j] = "MOB-" +  values[1] + "-" + values[2] + "-" + values[3] + "-" + values[4] + "-" + values[5] + "-" + values[6] + "-" + values[7];
						
					}
					else
					{
						// mobZoneOrigin is overwritten from each saved cell, so the prefab path
						// and any later use of the field follow the zone stored for that mob.
						mobZoneOrigin = values[4];
						stairs = values[5];
						rarity = values[6];
						PrefabsCreatureName = "Prefabs/CreaturesZone" + mobZoneOrigin;
						
						if(GlobalData.VOID)
						{
							alt = "Alt";
						}
						
						if (values[7] == 1) 
						{
							isBoss = true;
						}
						else 
						{
							isBoss = false;
						}
					}
					
					if (isBoss)
					{
						// The prefab path is
						// Prefabs/CreaturesZone{zone}/Zone{zone}Type{type+1}Mob{stairs}, followed
						// by "Boss" and then "Alt" when they apply. For example, zone 2, type 0,
						// stairs 3, a boss in VOID gives
						// "Prefabs/CreaturesZone2/Zone2Type1Mob3BossAlt".
						string BossCreatureItemGameObject = PrefabsCreatureName + "/Zone" + mobZoneOrigin + "Type" + (values[1] + 1) + "Mob" + stairs + "Boss" + alt;
						
						objectsLayer[i,j] = Instantiate(Resources.Load(PrefabsCreatureName + "/Zone" + mobZoneOrigin + "Type" + (values[1] + 1) + "Mob" + stairs + "Boss" + alt), this.transform.position, this.transform.rotation) as GameObject;
						
						// big boss 
						if (values[1] == 8 || values[1] == 9)
						{
							// Cells are 64 units apart. The +32 offset on both axes centres a type
							// 8 or 9 boss on its 2x2 block (i..i+1, j..j+1). The three extra cells
							// get an ITEM string with second field 99, which the ITEM branch below
							// skips.
							objectsLayer[i,j].transform.position = new Vector3((i*64) + 32, (j*64) + 32, GlobalData.calcZ( i, j));

							// size 2x2
							LevelData.dataObjectsLayer[i+1,j] = LevelData.dataObjectsLayer[i+1,j+1] = LevelData.dataObjectsLayer[i,j+1] = "ITEM-99-0-1-0-0-0-0";
						}
						
						// normal boss
						else 
						{
							// Normal bosses stay on their own cell, raised by 6 units.
							objectsLayer[i,j].transform.position = new Vector3(i*64, (j*64) + 6, GlobalData.calcZ( i, j));
						}
					}
					else
					{
						// Non-boss mobs use the same path without "Boss"; for example, zone 1,
						// type 4, stairs 2 gives "Prefabs/CreaturesZone1/Zone1Type5Mob2".
						GameObject CreatureItemOri = Resources.Load(PrefabsCreatureName + "/Zone" + mobZoneOrigin + "Type" + (values[1] + 1) + "Mob" + stairs + alt) as GameObject;
						objectsLayer[i,j] = Instantiate(CreatureItemOri , this.transform.position, this.transform.rotation) as GameObject;
						objectsLayer[i,j].transform.position = new Vector3(i*64, j*64, GlobalData.calcZ( i, j));
					}
					
					// The name encodes the grid cell, for example "mob_4_7", and the cell is then
					// marked true in world.
					objectsLayer[i,j].name = "mob_" + i + "_" + j;

					// matrice
					world.MarkPosition(new Point3D(i, j, 0), true);
					
					// Coordinates of type 8 and 9 bosses are kept for the 2x2 marking at the end
					// of InitObjects. On a new level, the level compared here is the one already
					// rolled.
					if (values[1] == 8 & values[2] == GlobalData.BOSSLEVEL)
					{
						locXDragon = i;
						locYDragon = j;
					}
					
					if (values[1] == 9 & values[2] == GlobalData.BOSSLEVEL)
					{
						locXDemon = i;
						locYDemon = j;
					}

					UpdateRedNumbers(objectsLayer[i,j], values[2], values[1]);

					// For any class number other than 4, a type 6 mob is deactivated and covered
					// by an itemsPrefabs[5] object at its position. For any class number other
					// than 0, a type 7 mob is deactivated. Both go into listHidden with their
					// cell.
					if (GlobalData.PLAYER_CLASSNUM != 4 && values[1] == 6)
					{
						hiddenObjectsLayer[i,j] = Instantiate( LevelData.itemsPrefabs[5], objectsLayer[i,j].transform.position, objectsLayer[i,j].transform.rotation) as GameObject;
						
						objectsLayer[i,j].SetActive(false);
						listHidden.Add(new Hidden(objectsLayer[i,j], i, j));
					}
					
					if (GlobalData.PLAYER_CLASSNUM != 0 && values[1] == 7)
					{					
						objectsLayer[i,j].SetActive(false);
						listHidden.Add(new Hidden(objectsLayer[i,j], i, j));
					}
					
					// TestRarity runs on every mob except types 6 and 7.
					if (values[1] != 7 && values[1] != 6) {
                	TestRarity(objectsLayer[i,j], values[2]);
            		}
            		
            		
					// This condition compares the mob's cell with the four cells orthogonally next
					// to the player position found in the first pass. When it holds, the status
					// marker plays "Awake" and MonsterR gets 1 in that argument; otherwise the
					// marker plays "Sleeping" and MonsterR gets 0.
					if(i-1 == GlobalData.PlayerPosX & j == GlobalData.PlayerPosY | i+1 == GlobalData.PlayerPosX & j==GlobalData.PlayerPosY
						| j-1 == GlobalData.PlayerPosY & i == GlobalData.PlayerPosX | j+1 == GlobalData.PlayerPosY & i == GlobalData.PlayerPosX
						&& values[1] != 7 && values[1] != 6)
					{
						// Each mob gets one status object in listStatus, parented to it at local
						// offset (12, 21, -2), and its animator is kept in anim for the alert
						// check below.
						listStatus.Add(Instantiate(LevelData.playerPrefabs[14], objectsLayer[i,j].transform.position, transform.rotation) as GameObject);
						
						anim = listStatus[listStatus.Count - 1].GetComponent<tk2dSpriteAnimator>();
						anim.Play("Awake");
						
						listStatus[listStatus.Count - 1].transform.parent = objectsLayer[i,j].transform;
						listStatus[listStatus.Count - 1].transform.localPosition = new Vector3(12,21,-2);
						
						// The eighth argument is the level lowered by 20 for each minizone above
						// the first. For example, level 45 with DUNGEON_MINIZONE 3 gives 45 - 2*20
						// = 5.
						listMonsters.Add(new MonsterR(objectsLayer[i,j], i, j, values[1], stairs, rarity, values[2], values[2] - ((GlobalData.DUNGEON_MINIZONE - 1) * 20), mobZoneOrigin, 1, listStatus[listStatus.Count - 1] , 0 , false, mobRarity, isBoss));
					}
					else
					{
						listStatus.Add(Instantiate(LevelData.playerPrefabs[14], objectsLayer[i,j].transform.position, transform.rotation) as GameObject);
						
						anim = listStatus[listStatus.Count - 1].GetComponent<tk2dSpriteAnimator>();
						anim.Play("Sleeping");
						
						listStatus[listStatus.Count - 1].transform.parent = objectsLayer[i,j].transform;
						listStatus[listStatus.Count - 1].transform.localPosition = new Vector3(12,21,-2);
						
						listMonsters.Add(new MonsterR(objectsLayer[i,j], i, j, values[1], stairs, rarity, values[2], values[2] - ((GlobalData.DUNGEON_MINIZONE - 1) * 20), mobZoneOrigin, 0, listStatus[listStatus.Count - 1], 0, false, mobRarity, isBoss));
					}
					
					// While GlobalData.DRAGON is nonzero, every mob that is not type 8 or 9
					// switches to "Alert" and mobState 2, overriding the awake or sleeping state
					// just set.
					if (GlobalData.DRAGON != 0 && values[1] != 8 && values[1] != 9)
					{
						anim.Play("Alert");
						listMonsters[listMonsters.Count - 1].mobState = 2;
					}
				}
				
				else if (indexValues[0] == "ITEM" & indexValues[1] != "99")
				{
					// niveau 1 hard coded
					if (GlobalData.actualRogueLevel == 0 & values[1] == 8)
					{
						// On rogue level 0, item type 8 becomes type 9 and the cell string is
						// rewritten to match.
						values[1] = 9;
						print ("change");
						LevelData.dataObjectsLayer[i,j] = "ITEM-9-0-1-0-0-0-0";
					}
					
					// Type 23 spawns nothing. Its cell string is replaced by one whose first field
					// is not ITEM, so it is no longer read as an item.
					if (values[1] == 23)
					{
						LevelData.dataObjectsLayer[i,j] = "0-0-0-1-0-0-0-0";
					}
					
					else 
					{
						// Only the first type 3 item keeps its type and later ones become type 1;
						// type 4 likewise becomes 2 after the first. onlyOneAttack and
						// onlyOneDefense are fields, so whatever they held before this call also
						// counts.
						if (values[1] == 3 & !onlyOneAttack)
						{
							onlyOneAttack = true;
						}
						
						else if (values[1] == 3 & onlyOneAttack)
						{
							values[1] = 1;
						}
						
						if (values[1] == 4 & !onlyOneDefense)
						{
							onlyOneDefense = true;
						}
						
						else if (values[1] == 4 & onlyOneDefense)
						{
							values[1] = 2;
						}
					
						// values[1] indexes LevelData.itemsPrefabs directly, so each item type in
						// use needs a prefab at that index. Items sit at calcZ + 1 instead of
						// calcZ.
						objectsLayer[i,j] = Instantiate(LevelData.itemsPrefabs[values[1]], this.transform.position, this.transform.rotation) as GameObject;
						objectsLayer[i,j].name = "item_" + i + "_" + j;
						objectsLayer[i,j].transform.position = new Vector3(i*64, j*64, GlobalData.calcZ( i, j) + 1);   
						
						// Most cases add the object to listItems. Types 8, 9 and 10 are instead
						// deactivated and put in listHidden unless the class number is 2, 3 or 1
						// respectively. A type with no case still gets an object but joins no
						// list.
						switch (values[1])
						{
						case 0:
							
							// book
							objectsLayer[i,j].tag = "book";
							listItems.Add(new Item(objectsLayer[i,j], i, j));
							break;
						case 1:
							
							// sword
							listItems.Add(new Item(objectsLayer[i,j], i, j));
							break;
						case 2:
							
							// shield
							listItems.Add(new Item(objectsLayer[i,j], i, j));
							break;
						case 3:
							
							// hat
							listItems.Add(new Item(objectsLayer[i,j], i, j));
							break;
						case 4:
							
							// armor
							listItems.Add(new Item(objectsLayer[i,j], i, j));
							break;
						case 5:
							
							// ring
							listItems.Add(new Item(objectsLayer[i,j], i, j));
							break;
						case 6:

							// powder
							listItems.Add(new Item(objectsLayer[i,j], i, j));
							break;
						case 7:
							
							// key
							listItems.Add(new Item(objectsLayer[i,j], i, j));
							break;
						case 8:
							if (GlobalData.PLAYER_CLASSNUM != 2)
							{
								objectsLayer[i,j].SetActive(false);
								listHidden.Add(new Hidden(objectsLayer[i,j], i, j));
							}
							else 
							{
								listItems.Add(new Item(objectsLayer[i,j], i, j));
							}
							break;
						case 9:
							if (GlobalData.PLAYER_CLASSNUM != 3)
							{
								objectsLayer[i,j].SetActive(false);
								listHidden.Add(new Hidden(objectsLayer[i,j], i, j));
							}
							else 
							{
								listItems.Add(new Item(objectsLayer[i,j], i, j));
							}
							break;
						case 10:
							if (GlobalData.PLAYER_CLASSNUM != 1)
							{
								objectsLayer[i,j].SetActive(false);
								listHidden.Add(new Hidden(objectsLayer[i,j], i, j));
							}
							else 
							{
								listItems.Add(new Item(objectsLayer[i,j], i, j));
							}
							break;
						case 11:
							
							// money
							listItems.Add(new Item(objectsLayer[i,j], i, j));
							break;
						case 12:
							
							// point
							listItems.Add(new Item(objectsLayer[i,j], i, j));
							break;
						case 13:
							
							// exp
							listItems.Add(new Item(objectsLayer[i,j], i, j));
							break;
						case 14:
							
							// food
							listItems.Add(new Item(objectsLayer[i,j], i, j));
							break;
						case 15:
							
							// dice
							listItems.Add(new Item(objectsLayer[i,j], i, j));
							break;
						case 16:

							// set stone
							listItems.Add(new Item(objectsLayer[i,j], i, j));
							break;

						// Types 17 to 22 are teleport ends. Each writes its cell into row 0–5 of
						// teleportCoord (column 0 is x, column 1 is y) and sets its flag, pairing
						// 17/18, 19/20 and 21/22 as A and B.
						case 17:
							teleportCoord[0,0] = i; teleportCoord[0,1] = j;
							teleport1A = true;
							listItems.Add(new Item(objectsLayer[i,j], i, j));
							break;
							
						case 18:
							teleportCoord[1,0] = i; teleportCoord[1,1] = j;
							teleport1B = true;
							listItems.Add(new Item(objectsLayer[i,j], i, j));
							break;
							
						case 19:
							teleportCoord[2,0] = i; teleportCoord[2,1] = j;
							teleport2A = true;
							listItems.Add(new Item(objectsLayer[i,j], i, j));
							break;
							
						case 20:
							teleportCoord[3,0] = i; teleportCoord[3,1] = j;
							teleport2B = true;
							listItems.Add(new Item(objectsLayer[i,j], i, j));
							break;
							
						case 21:
							teleportCoord[4,0] = i; teleportCoord[4,1] = j;
							teleport3A = true;
							listItems.Add(new Item(objectsLayer[i,j], i, j));
							break;
							
						case 22:
							teleportCoord[5,0] = i; teleportCoord[5,1] = j;
							teleport3B = true;
							listItems.Add(new Item(objectsLayer[i,j], i, j));
							break;
						}
					}
				}
			}
		}
		
		// done records whether the grid held a PLAYER cell; without one, the block after this loop
		// spawns the player at the stored position.
		bool done = false;
		
		for (int i= 0; i < GlobalData.COLUMNS - 1; i++)
		{
			for (int j = 0; j < GlobalData.ROWS - 1; j++)
			{
				testValues(i, j);
				// testValues2 fills the separate fields indexValues2 and values2, so the player's
				// cell and its neighbours can be tested without touching indexValues.
				testValues2(i, j);
				if (indexValues[0] == "PLAYER")
				{
					done = true;
				
					// playerPrefabs[0] is the player object; it is stored in player before
					// InitLevelPlayer runs.
					objectsLayer[i,j] = Instantiate(LevelData.playerPrefabs[0], this.transform.position, this.transform.rotation) as GameObject;
					objectsLayer[i,j].name = "player" ;
					objectsLayer[i,j].transform.position = new Vector3(i*64, j*64, GlobalData.calcZ( i, j));
					
					// a, b, c and d are the columns and rows on either side of the player, so the
					// steps below cover the 3x3 block around it. The player must be at least one
					// cell from each edge of darksLayer and the data arrays.
					int a= i-1;
					int b= i+1;
					int c = j-1;
					int d = j+1;
					
					player = objectsLayer[i,j];
					InitLevelPlayer();
					
					// rariplayer is the rarity of the dice chosen for the current set and class
					// number, and it picks the color of the OmbrePlayer sprite from
					// activeMobColor.
					rariplayer = GameRPGData.playerDice[GlobalData.playerDiceSet[GlobalData.setDiceChosen, GlobalData.PLAYER_CLASSNUM]].rarity;
					
					ombre = GameObject.Find("OmbrePlayer").GetComponent<tk2dSprite>();
					ombre.color = activeMobColor[rariplayer];
					
					
					GlobalData.PlayerPosX = i; GlobalData.PlayerPosY = j;
					
					// Each of the nine cells loses its dark object and its dataDarksLayer flag. It
					// is then marked false in world only if its tile flag is false and it holds no
					// MOB, no WALL and no ITEM of type 0–5 or 8–15. For example, an ITEM of type 6
					// or 16 is marked false, while an ITEM of type 3 keeps its mark.
					Object.DestroyImmediate(darksLayer[i,j]);
					LevelData.dataDarksLayer[i,j] = false;
					
					// aucun objet exploitable ( metre temle ...)
					if (!LevelData.dataTilesLayer[i,j] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" 
					    && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) 
					    && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))) {
                      	world.MarkPosition(new Point3D(i, j, 0), false);
            		}
					
					Object.DestroyImmediate(darksLayer[a,j]);
					LevelData.dataDarksLayer[a,j] = false;

					testValues2(a, j);
					// aucun objet exploitable ( metre temle ...)
					if (!LevelData.dataTilesLayer[a,j] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" 
					    && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) 
					    && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))) {
                      	world.MarkPosition(new Point3D(a, j, 0), false);
            		}
					
					Object.DestroyImmediate(darksLayer[b,j]);
					LevelData.dataDarksLayer[b,j] = false;
					
					testValues2(b, j);
					// aucun objet exploitable ( metre temle ...)
					if (!LevelData.dataTilesLayer[b,j] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" 
					    && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) 
					    && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))) {
                      	world.MarkPosition(new Point3D(b, j, 0), false);
            		}

					Object.DestroyImmediate(darksLayer[a,c]);
					LevelData.dataDarksLayer[a,c] = false;
					
					testValues2(a, c);
					// aucun objet exploitable ( metre temle ...)
					if (!LevelData.dataTilesLayer[a,c] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" 
					    && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) 
					    && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))) {
                      	world.MarkPosition(new Point3D(a, c, 0), false);
            		}
					
					Object.DestroyImmediate(darksLayer[i,c]);
					LevelData.dataDarksLayer[i,c] = false;
					
					testValues2(i, c);
					// aucun objet exploitable ( metre temle ...)
					if (!LevelData.dataTilesLayer[i,c] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" 
					    && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) 
					    && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))) {
                      	world.MarkPosition(new Point3D(i, c, 0), false);
            		}
					
					Object.DestroyImmediate(darksLayer[b,c]);
					LevelData.dataDarksLayer[b,c] = false;
					
					testValues2(b, c);
					// aucun objet exploitable ( metre temle ...)
					if (!LevelData.dataTilesLayer[b,c] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" 
					    && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) 
					    && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))) {
                      	world.MarkPosition(new Point3D(b, c, 0), false);
            		}
					
					Object.DestroyImmediate(darksLayer[a,d]);
					LevelData.dataDarksLayer[a,d] = false;
					
					testValues2(a, d);
					// aucun objet exploitable ( metre temle ...)
					if (!LevelData.dataTilesLayer[a,d] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" 
					    && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) 
					    && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))) {
                      	world.MarkPosition(new Point3D(a, d, 0), false);
            		}
					
					Object.DestroyImmediate(darksLayer[i,d]);
					LevelData.dataDarksLayer[i,d] = false;
					
					testValues2(i, d);
					// aucun objet exploitable ( metre temle ...)
					if (!LevelData.dataTilesLayer[i,d] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" 
					    && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) 
					    && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))) {
                      	world.MarkPosition(new Point3D(i, d, 0), false);
            		}
					
					Object.DestroyImmediate(darksLayer[b,d]);
					LevelData.dataDarksLayer[b,d] = false;
					
					testValues2(b, d);
					// aucun objet exploitable ( metre temle ...)
					if (!LevelData.dataTilesLayer[b,d] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" 
					    && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) 
					    && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))) {
                      	world.MarkPosition(new Point3D(b, d, 0), false);
            		}
				}
			}
		}
		
		// These are the same steps as the PLAYER branch, using the stored GlobalData position
		// instead of a grid cell.
		if (!done)
		{
			int i = GlobalData.PlayerPosX;
			int j = GlobalData.PlayerPosY;
			
			done = true;
			
			objectsLayer[i,j] = Instantiate(LevelData.playerPrefabs[0], this.transform.position, this.transform.rotation) as GameObject;
			objectsLayer[i,j].name = "player" ;
			objectsLayer[i,j].transform.position = new Vector3(i*64, j*64, GlobalData.calcZ( i, j));
			
			int a = i-1;
			int b = i+1;
			int c = j-1;
			int d = j+1;
			
			player = objectsLayer[i,j];
			
			InitLevelPlayer();
			
			rariplayer = GameRPGData.playerDice[GlobalData.playerDiceSet[GlobalData.setDiceChosen, GlobalData.PLAYER_CLASSNUM]].rarity;
			
			ombre = GameObject.Find("OmbrePlayer").GetComponent<tk2dSprite>();
			ombre.color = activeMobColor[rariplayer];
			
			GlobalData.PlayerPosX = i; GlobalData.PlayerPosY = j;
			
			Object.DestroyImmediate(darksLayer[i,j]);
			LevelData.dataDarksLayer[i,j] = false;
			
			// aucun objet exploitable ( metre temle ...)
			if (!LevelData.dataTilesLayer[i,j] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" 
			    && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) 
			    && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))) {
              	world.MarkPosition(new Point3D(i, j, 0), false);
    		}
			
			Object.DestroyImmediate(darksLayer[a,j]);
			LevelData.dataDarksLayer[a,j] = false;
			
			testValues2(a, j);
			// aucun objet exploitable ( metre temle ...)
			if (!LevelData.dataTilesLayer[a,j] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" 
			    && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) 
			    && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))) {
              	world.MarkPosition(new Point3D(a, j, 0), false);
    		}
			
			Object.DestroyImmediate(darksLayer[b,j]);
			LevelData.dataDarksLayer[b,j] = false;
			
				testValues2(b, j);
				// aucun objet exploitable ( metre temle ...)
				if (!LevelData.dataTilesLayer[b,j] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" 
				    && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) 
				    && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))) {
                  	world.MarkPosition(new Point3D(b, j, 0), false);
        		}
			Object.DestroyImmediate(darksLayer[a,c]);
			LevelData.dataDarksLayer[a,c] = false;
			
			testValues2(a, c);
			// aucun objet exploitable ( metre temle ...)
			if (!LevelData.dataTilesLayer[a,c] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" 
			    && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) 
			    && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))) {
              	world.MarkPosition(new Point3D(a, c, 0), false);
    		}
			
			Object.DestroyImmediate(darksLayer[i,c]);
			LevelData.dataDarksLayer[i,c] = false;
			
			testValues2(i, c);
			// aucun objet exploitable ( metre temle ...)
			if (!LevelData.dataTilesLayer[i,c] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" 
			    && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) 
			    && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))) {
              	world.MarkPosition(new Point3D(i, c, 0), false);
    		}
			
			Object.DestroyImmediate(darksLayer[b,c]);
			LevelData.dataDarksLayer[b,c] = false;
			
			testValues2(b, c);
			// aucun objet exploitable ( metre temle ...)
			if (!LevelData.dataTilesLayer[b,c] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" 
			    && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) 
			    && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))) {
              	world.MarkPosition(new Point3D(b, c, 0), false);
    		}
			
			Object.DestroyImmediate(darksLayer[a,d]);
			LevelData.dataDarksLayer[a,d] = false;
			
			testValues2(a, d);
			// aucun objet exploitable ( metre temle ...)
			if (!LevelData.dataTilesLayer[a,d] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" 
			    && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) 
			    && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))) {
              	world.MarkPosition(new Point3D(a, d, 0), false);
    		}
			
			Object.DestroyImmediate(darksLayer[i,d]);
			LevelData.dataDarksLayer[i,d] = false;
			
			testValues2(i, d);
			// aucun objet exploitable ( metre temle ...)
			if (!LevelData.dataTilesLayer[i,d] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" 
			    && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) 
			    && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))) {
              	world.MarkPosition(new Point3D(i, d, 0), false);
    		}
			
			Object.DestroyImmediate(darksLayer[b,d]);
			LevelData.dataDarksLayer[b,d] = false;
			
			testValues2(b, d);
			// aucun objet exploitable ( metre temle ...)
			if (!LevelData.dataTilesLayer[b,d] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL" 
			    && !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) 
			    && !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))) {
              	world.MarkPosition(new Point3D(b, d, 0), false);
    		}
		}
		
		//BIG MONSTER PATHFINDING
		
		if (GlobalData.DRAGON == 1)
		{
			// For DRAGON 1, the three other cells of the dragon's 2x2 block are marked true in
			// world and receive a copy of the dragon's cell string, replacing the ITEM-99 filler
			// written earlier.
			world.MarkPosition(new Point3D(locXDragon + 1, locYDragon, 0), true);
			world.MarkPosition(new Point3D(locXDragon + 1, locYDragon + 1, 0), true);
			world.MarkPosition(new Point3D(locXDragon, locYDragon + 1, 0), true);
			
			LevelData.dataObjectsLayer[locXDragon + 1, locYDragon] = LevelData.dataObjectsLayer[locXDragon, locYDragon];
			LevelData.dataObjectsLayer[locXDragon + 1, locYDragon + 1] = LevelData.dataObjectsLayer[locXDragon, locYDragon];
			LevelData.dataObjectsLayer[locXDragon, locYDragon + 1] = LevelData.dataObjectsLayer[locXDragon, locYDragon];
			
		}
		
		else if (GlobalData.DRAGON == 2)
		{
			// For DRAGON 2, the same three cells are taken relative to the demon's saved
			// coordinates.
			world.MarkPosition(new Point3D(locXDemon + 1, locYDemon, 0), true);
			world.MarkPosition(new Point3D(locXDemon + 1, locYDemon + 1, 0), true);
			world.MarkPosition(new Point3D(locXDemon, locYDemon + 1, 0), true);
			
			LevelData.dataObjectsLayer[locXDemon + 1, locYDemon] = LevelData.dataObjectsLayer[locXDemon, locYDemon];
			LevelData.dataObjectsLayer[locXDemon + 1, locYDemon + 1] = LevelData.dataObjectsLayer[locXDemon, locYDemon];
			LevelData.dataObjectsLayer[locXDemon, locYDemon + 1] = LevelData.dataObjectsLayer[locXDemon, locYDemon];
		}
	}
	
	public void Update()
	{
		// Input handling, location detection and the UI refresh run only while no question is open
		// and both cantClick and cantHitKey are false.
		if (!GlobalData.questionAsk && !cantClick && !cantHitKey)
		{
			KeysTest();
			detectLocation();
			UIManagerROGUE.Instance.refreshInfo();
		}
		
		//dice animation on movement
		if (isRolling)
		{
            // While isRolling, dice 0–3 spin by a random rotation scaled by frame time and are
            // moved onto dice 5–8 each frame, so dice needs at least nine entries.
            for (int i = 0; i < 4; ++i)
            {
                dice[i].transform.Rotate(new Vector3(Random.value * 360,Random.value * 360,Random.value * 360) * Time.deltaTime * 2);
                dice[i].transform.position = dice[i + 5].transform.position;
            }
		}
	}
	#endregion
}
