/*
 * Runs one exchange of a turn-based dice fight between the player and a monster on the board.
 * StartAttack resets the per-round state and applies poison or fire from earlier rounds. On the
 * first hit of a fight it also finds the monster, picks its dice, creates its life bar and applies
 * any opening power. It then either starts the dice roll or resolves the round directly through
 * CalcDice, ResolveAttack and ShowDiceBar. ResolveAttack computes damage both ways from the
 * GlobalData totals and the modif_ fields, or moves the monster one step along aMobX/aMobY while
 * it is still advancing. The flags firstHit, firstDamage, mobAdvance, attackResolved and
 * finishingFight link the rounds, and InvisibleClick or ClickDismiss either start the next round
 * or close the fight.
 */
using UnityEngine;
using System;

public partial class GameManagerRPG : MonoBehaviour {
	
	/// <summary>
	/// StartAttack the specified movex and movey.
	/// </summary>
	/// <param name="movex">Movex.</param>
	/// <param name="movey">Movey.</param>
	void StartAttack(int movex, int movey){
		// Cleared each round so that leech or reflected damage set by the previous ResolveAttack
		// does not carry over.
		leechdamage = 0;
		bouncedamage = 0;
		reUpPlayerTxt.SetActive(false);
		reUpMobTxt.SetActive(false);
		reUpPlayer = false;
		reUpMob = false;
		fightdetailspot.SetActive(false);
		fightdetailspot2.SetActive(false);

		// The pending advance steps are counted once, at the start of a fight, before
		// ResolveAttack begins removing them.
		if(firstHit){
			UIManagerRPG.Instance.RefreshInfoFight(movex,movey);
			mobAdvance = aMobX.Count;
		}
		
		holderLifeM.SetActive(false);
		holderLifeP.SetActive(false);
		modif_plusheal = 0;
		modif_healinfight = false;

		// mob poisoned
		if(GlobalData.MobPoisoned){
			// Poison is applied before the death check below, so on a later round poison alone can
			// finish the monster.
			mobdamages = GlobalData.thiefPoison;

			GlobalData.MOB_LIFE -= mobdamages;
			UIManagerRPG.Instance.ShowMobDamages(mobdamages);
			ModifLifeMob(mobdamages);
		}
		// The kill branch needs a fight already under way (firstHit false). Resetting firstHit to
		// true makes the next StartAttack set up a new fight.
		if(!firstHit & GlobalData.MOB_LIFE <= 0){
			KillTheMob();
			
			playerdamages = 0;
			mobdamages = 0;
			modifplayer = 0;
			modifmob = 0;
			
			firstHit = true;
		}else{
			finishingFight = false;
			
			playerdamages = 0;
			// playerdamages is zeroed first so that only what these two calls add is shown and
			// subtracted below.
			TestPoison(1);
			TestFire(1);
			
			if(playerdamages > 0){
				
				UIManagerRPG.Instance.UpdatePlayerStats();
				
				UIManagerRPG.Instance.ShowPlayerDamages(playerdamages);
				ModifLife(-playerdamages,-1);
				
				// The round still goes on after RemoveDice; nothing returns here.
				if(GlobalData.PLAYER_LIFE <= 0){
					RemoveDice();
				}
				
			}
			
			// if mob is on a tile of a double turret, change to its first pos ...
			playerdamages = 0;

			// The dragon and the demon each cover four tiles, (loc, loc+1) on each axis, and any
			// of them maps to the anchor tile. Example: locXDragon 5, locYDragon 7, click on (6,8)
			// gives (5,7), which the monster lookup below can match.
			if(movex == locXDragon | movex == (locXDragon+1)){
				if(movey == locYDragon | movey == (locYDragon+1)){
					movex = locXDragon;
					movey = locYDragon;
				}
			}
			if(movex == locXDemon | movex == (locXDemon+1)){
				if(movey == locYDemon | movey == (locYDemon+1)){
					movex = locXDemon;
					movey = locYDemon;
				}
			}
			
			// Holds the damage of an opening power used on the first hit; it stays 0 otherwise.
			int baseTileDamage = 0;
			
			// InvisibleClick only starts another round while this is set.
			cantRun = true;

			// mob destination
			GlobalData.boardX = movex;
			GlobalData.boardY = movey;
			GlobalData.MOB_LOCX = movex;
			GlobalData.MOB_LOCY = movey;
			
			// reset power fight
			if(GlobalData.POWER_Vanish) ResetPower();

			// modif

			mobAttakeMe = true;
			
			// Dice modifiers are cleared every round so that effects from the last roll do not
			// leak into this one; ResolveAttack reads them.
			modif_FirstStrike = false;
			modif_PlayerDamages = 0;
			modif_MobDamages = 0;

			modif_MobParade = false;
			modif_PlayerParade = false;
			modif_MobSuperParade = false;
			modif_PlayerSuperParade = false;
			// Five slots. ResolveAttack indexes modif_MobVsType by player class 0–4 and
			// modif_PlayerVsType by a remapped mob type.
			modif_MobVsType = new int[5];
			modif_PlayerVsType = new int[5];
			
			modif_PlayerDefense = 0;
			modif_MobDefense = 0;
			
			modif_PlayerAttack = 0;
			modif_MobAttack = 0;

			// find mob GlobalData.mobInFightNum
			if(firstHit){
				// Linear scan: if two monsters share the tile the last one wins, and if none
				// matches numMob keeps its old value. Later rounds use the stored index instead,
				// because an advance or a back-stab moves the monster off its first tile.
				for(int i=0; i<listMonsters.Count; i++){
					if(listMonsters[i].locX == movex & listMonsters[i].locY == movey){
						numMob = i;
						GlobalData.mobInFightNum = numMob;
					}
				}
			}else{
				numMob = GlobalData.mobInFightNum;
			}
			
			// global data
			GlobalData.MOB_REALLEVEL = listMonsters[numMob].mobLevel + (GlobalData.DUNGEON_ZONE-1)*20;
			GlobalData.MOB_RANK = listMonsters[numMob].mobRank;
			GlobalData.MOB_ZONE = listMonsters[numMob].mobZone;
			GlobalData.MOB_TYPE = listMonsters[numMob].mobType;
			
			// verif Icespell rank
			if(GlobalData.IceSpell){
				// With the ice spell set, ResolveIceSpell takes over the round and none of the
				// remaining setup, resolution or display below runs.
				ResolveIceSpell(movex, movey);
			}else{
			
			// The target is kept in fields so it is still known when the round is resolved after a
			// dice roll.
			resolveX = movex;
			resolveY = movey;
			
			attackResolved = false;

			// Runs before the first-hit block, which reads values[1] and values[2].
			testValues(movex, movey);

			mobdamages = 0;
			playerdamages = 0;
			modifplayer = 0;
			modifmob = 0;

			// show GlobalData damages mob | player
			UIManagerRPG.Instance.refreshInfo();
			UIManagerRPG.inFight = true;			

			DestroyTagObjects("path");
			if(firstHit){
				inFight = true;

				initFace();
				
				// power : reach -1 portée
				if(GlobalData.POWER_Reach){
					AudioController.Play("PowerSpell");
					ResetPower();
					// Reach is a one-shot power: it is consumed through ResetPower and lowers the
					// range of the current class by one.
					LevelData.playerRange[GlobalData.PLAYER_CLASSNUM]--;
				}
				
				listMonsters[numMob].mob.SetActive(true);
				listMonsters[numMob].mobStatus.SetActive(false);
				
				// With values[1] == 6 the hidden object on the target tile is destroyed and a gasp
				// plays, except for class 4. With 7 only the gasp plays, except for class 0.
				if(values[1] == 6 & GlobalData.PLAYER_CLASSNUM != 4){
					Destroy(hiddenObjectsLayer[movex, movey]);
					var localLoopSound = AudioController.Play("Gasp" + GlobalData.PLAYER_GENDER);
					if(localLoopSound != null){
						localLoopSound.audio.pitch = AudioObject.TransformPitch(GlobalData.PLAYER_PITCH);
					}
				}
				if(values[1] == 7 & GlobalData.PLAYER_CLASSNUM != 0){
					var localLoopSound = AudioController.Play("Gasp" + GlobalData.PLAYER_GENDER);
					if(localLoopSound != null){
						localLoopSound.audio.pitch = AudioObject.TransformPitch(GlobalData.PLAYER_PITCH);
					}
				}
				
				// tableau d'instanciate pr multi mob, voir setZmob n dungeonmanager
				toReplace.Clear();
				toReplaceX.Clear();
				toReplaceY.Clear();
				toReplace.Add(LevelData.dataObjectsLayer[GlobalData.PlayerPosX,GlobalData.PlayerPosY]);
				toReplaceX.Add(GlobalData.PlayerPosX);
				toReplaceY.Add(GlobalData.PlayerPosY);

				if(attackClicked & aMobX.Count != 0){
					for(int i=aMobX.Count-1; i>=0; i--){
						toReplace.Add(LevelData.dataObjectsLayer[aMobX[i],aMobY[i]]);
						toReplaceX.Add(aMobX[i]);
						toReplaceY.Add(aMobY[i]);
					}
				}

				ombre.color = new Color(0.7f,0,0,1);

				// create active mob & life bar
				activeMob = listMonsters[numMob].mob;
				
				// create GlobalData dice based on rarity
				activeMobRarity = listMonsters[numMob].mobRarity;
				
				// Random.Range with int bounds excludes the upper bound, so faces 0–5 are drawn
				// for the first three rarities and 0–3 for epic. A rarity outside 0–3 keeps the
				// die chosen in the previous fight.
				switch(activeMobRarity){
				case 0:
					mobDiceChosen = mobDiceCommon[UnityEngine.Random.Range(0,6)];
					break;
				case 1:
					mobDiceChosen = mobDiceUnCommon[UnityEngine.Random.Range(0,6)];
					break;
				case 2:
					mobDiceChosen = mobDiceRare[UnityEngine.Random.Range(0,6)];
					break;
				case 3:
					mobDiceChosen = mobDiceEpic[UnityEngine.Random.Range(0,4)];
					break;
				}

				multiScript2 = activeMob.GetComponentsInChildren<tk2dSprite>();
				
				// The same class/type condition makes ResolveAttack set MobPoisoned, so the green
				// tint marks monsters that class can poison.
				if(GlobalData.PLAYER_CLASSNUM == 4 & GlobalData.MOB_TYPE != 4 & GlobalData.MOB_TYPE != 5){
					multiScript2[0].color = new Color(0.3f,1,0.3f,1);// green ombre
				}
				multiScript2[4].color = new Color(0.7f,0,0,1);

				// bonus vs type
				// undead
				if(GlobalData.MOB_TYPE == 5 & GlobalData.BonusUndead){
					// PLAYER_ATTACK_BONUS counts 10% steps and is not reset here. Example: attack
					// 20 with bonus 2 gives round(20*20/100) = 4, so the total is 24.
					GlobalData.PLAYER_ATTACK_BONUS += 2;
					int attBonus = Mathf.RoundToInt(GlobalData.PLAYER_ATTACK*(GlobalData.PLAYER_ATTACK_BONUS*10f)/100f);
					
					GlobalData.PLAYER_ATTACK_TOTAL = GlobalData.PLAYER_ATTACK + attBonus;
				}
				// plant
				if(GlobalData.MOB_TYPE == 4 & GlobalData.BonusPlant){
					GlobalData.PLAYER_ATTACK_BONUS ++;
					int attBonus = Mathf.RoundToInt(GlobalData.PLAYER_ATTACK*(GlobalData.PLAYER_ATTACK_BONUS*10f)/100f);
					
					GlobalData.PLAYER_ATTACK_TOTAL = GlobalData.PLAYER_ATTACK + attBonus;
				}
				// earth
				if(GlobalData.MOB_TYPE == 1 & GlobalData.BonusEarth){
					GlobalData.PLAYER_ATTACK_BONUS ++;
					int attBonus = Mathf.RoundToInt(GlobalData.PLAYER_ATTACK*(GlobalData.PLAYER_ATTACK_BONUS*10f)/100f);
					
					GlobalData.PLAYER_ATTACK_TOTAL = GlobalData.PLAYER_ATTACK + attBonus;
				}
				
				// Setup runs only once per fight. firstDamage makes the first-contact effects in
				// ResolveAttack fire a single time.
				firstHit = false;
				
				firstDamage = true;
				
				// The bar is parented to the monster so that it follows later moves. Bosses use
				// another offset, and a larger one when values[1] is 8 or 9.
				mobLifeBar = Instantiate(LevelData.mobsPrefabs[0], activeMob.transform.position, transform.rotation) as GameObject;
				if(values[2] < GlobalData.BOSSLEVEL){
					mobLifeBar.transform.position = new Vector3(activeMob.transform.position.x - 31, activeMob.transform.position.y - 29, -4);
				}else{
					if(values[1] == 8 | values[1] == 9){
						mobLifeBar.transform.position = new Vector3(activeMob.transform.position.x - 54, activeMob.transform.position.y - 54, -4);
					}else{
						mobLifeBar.transform.position = new Vector3(activeMob.transform.position.x - 31, activeMob.transform.position.y - 34, -4);
					}
				}
				mobLifeBar.name = "mobLifeBar";
				mobLifeBar.transform.parent = activeMob.transform;
				
				// POWER : calc first bonus damages
				if(GlobalData.POWER_Shot){
					AudioController.Play("PowerSpell");
					
					// Shot takes 30% of the current life. Example: life 57 gives round(17.1) = 17,
					// leaving 40, and the bar's y-scale becomes 40/MOB_LIFEMAX.
					baseTileDamage = Mathf.RoundToInt(30f*GlobalData.MOB_LIFE/100f);
						
					GlobalData.MOB_LIFE -= baseTileDamage;
					
					UIManagerRPG.Instance.ShowMobDamages(baseTileDamage);
					ModifLifeMob(baseTileDamage);
					
					tk2dSprite sprite = mobLifeBar.transform.GetComponent<tk2dSprite>();
					sprite.scale = new Vector3(1,GlobalData.MOB_LIFE*1f/(GlobalData.MOB_LIFEMAX*1f),1);	
					
					ResetPower();
				}else if(GlobalData.POWER_DivineLight & GlobalData.MOB_TYPE == 5){
					AudioController.Play("PowerSpell");
					
					baseTileDamage = Mathf.RoundToInt(50f*GlobalData.MOB_LIFE/100f);
						
					GlobalData.MOB_LIFE -= baseTileDamage;
					
					UIManagerRPG.Instance.ShowMobDamages(baseTileDamage);
					ModifLifeMob(baseTileDamage);
					
					tk2dSprite sprite = mobLifeBar.transform.GetComponent<tk2dSprite>();
					sprite.scale = new Vector3(1,GlobalData.MOB_LIFE*1f/(GlobalData.MOB_LIFEMAX*1f),1);	
					
					// This power clears its own flag and calls placeBackMini instead of
					// ResetPower.
					GlobalData.POWER_DivineLight = false;
					placeBackMini();
				}else if(GlobalData.POWER_FireMissile){
					AudioController.Play("PowerSpell");
					
					baseTileDamage = Mathf.RoundToInt(40f*GlobalData.MOB_LIFE/100f);
						
					GlobalData.MOB_LIFE -= baseTileDamage;
					
					UIManagerRPG.Instance.ShowMobDamages(baseTileDamage);
					ModifLifeMob(baseTileDamage);
					
					tk2dSprite sprite = mobLifeBar.transform.GetComponent<tk2dSprite>();
					sprite.scale = new Vector3(1,GlobalData.MOB_LIFE*1f/(GlobalData.MOB_LIFEMAX*1f),1);	
					
					ResetPower();
				}else if(GlobalData.POWER_BackStab & aMobX.Count == 0){
					// Back-stab fires only when the player's tile string equals exactly this
					// value.
					if(LevelData.dataObjectsLayer[GlobalData.PlayerPosX,GlobalData.PlayerPosY] == "PLAYER-0-1-0"){
						AudioController.Play("PowerSpell");
							
						baseTileDamage = Mathf.RoundToInt(40f*GlobalData.MOB_LIFE/100f);
						
						GlobalData.MOB_LIFE -= baseTileDamage;
						
						UIManagerRPG.Instance.ShowMobDamages(baseTileDamage);
						ModifLifeMob(baseTileDamage);
						
						tk2dSprite sprite = mobLifeBar.transform.GetComponent<tk2dSprite>();
						sprite.scale = new Vector3(1,GlobalData.MOB_LIFE*1f/(GlobalData.MOB_LIFEMAX*1f),1);	
						
						// switch place
						var storeMobPos = player.transform.position;
						var storeDataLayer = LevelData.dataObjectsLayer[GlobalData.MOB_LOCX,GlobalData.MOB_LOCY];
						world.MarkPosition(new Point3D(listMonsters[numMob].locX,listMonsters[numMob].locY,0), false);
						world.MarkPosition(new Point3D(GlobalData.PlayerPosX,GlobalData.PlayerPosY,0), true);
						
						activeMob.name = "mob_" + GlobalData.PlayerPosX + "_" + GlobalData.PlayerPosY;						
						GlobalData.MOB_LOCX = GlobalData.PlayerPosX;
						GlobalData.MOB_LOCY = GlobalData.PlayerPosY;
						
						GlobalData.boardX = GlobalData.PlayerPosX;
						GlobalData.boardY = GlobalData.PlayerPosY;
						
						movePosition(listMonsters[numMob].locX, listMonsters[numMob].locY);
						
						// Runs after movePosition so the monster's tile string is written over the
						// player's old tile last.
						LevelData.dataObjectsLayer[GlobalData.MOB_LOCX,GlobalData.MOB_LOCY] = storeDataLayer;
						
						listMonsters[numMob].locX = GlobalData.MOB_LOCX;
						listMonsters[numMob].locY = GlobalData.MOB_LOCY;
						activeMob.transform.position = storeMobPos;
						
						ResetPower();
					}
				}
			}			

			// When the roll is shown, RollDice runs instead and resolveX/resolveY keep the target.
			// Otherwise the order CalcDice, ResolveAttack, ShowDiceBar resolves the round at once.
			if(GlobalData.showdiceroll){
				RollDice();
			}else{
				HideRollDice();
				CalcDice();
				ResolveAttack(resolveX, resolveY);
				ShowDiceBar();
			}
			}
		}
	}
	
	/// <summary>
	/// The dice modifiers are copied into modifplayer and modifmob, which gather percentage
	/// adjustments. mobAdvance is read before the step below is removed, so it is still nonzero for
	/// the rest of an advancing round.
	/// </summary>
	void ResolveAttack(int movex, int movey){
		modifplayer = modif_PlayerDamages;
		modifmob = modif_MobDamages;
		mobAdvance = aMobX.Count;
		
		// advance, tag replace seulement
		if(attackClicked & mobAdvance != 0){

			// An advancing monster only moves one step along the path. Its old tile gets this
			// exact string, its new tile is rebuilt from values[1..3], and the step is popped.
			// Damage to the monster below still applies, but the player takes none.
			activeMob.transform.position = new Vector3(aMobX[0]*64,aMobY[0]*64,GlobalData.calcZ(aMobX[0],aMobY[0]));
			LevelData.dataObjectsLayer[movex,movey] = "0-0-0-1";
			listMonsters[numMob].locX = aMobX[0];
			listMonsters[numMob].locY = aMobY[0];
				
			LevelData.dataObjectsLayer[aMobX[0],aMobY[0]] = "MOB-" + values[1] + "-" + values[2] + "-" + values[3];
				
			multiScript2[0].name = "mob_" + aMobX[0] + "_" + aMobY[0];
			world.MarkPosition(new Point3D(GlobalData.MOB_LOCX,GlobalData.MOB_LOCY,0), false);
			GlobalData.MOB_LOCX = aMobX[0];
			GlobalData.MOB_LOCY = aMobY[0];
			aMobX.RemoveAt(0);
			aMobY.RemoveAt(0);
		}else{
		
		
		if(GlobalData.MOB_TYPE != 3){
			// Type 3 ignores defense bonuses by using the base PLAYER_DEFENSE. ResistPoison
			// against type 4 adds 20% defense: 15 becomes 15 + 3 = 18.
			playerdamages = GlobalData.MOB_ATTACK_TOTAL - GlobalData.PLAYER_DEFENSE_TOTAL;
			if(GlobalData.ResistPoison){
				if(GlobalData.MOB_TYPE == 4){
					playerdamages = GlobalData.MOB_ATTACK_TOTAL - (GlobalData.PLAYER_DEFENSE_TOTAL + Mathf.RoundToInt(GlobalData.PLAYER_DEFENSE_TOTAL*20f/100f));
				}
			}
		}else{
			playerdamages = GlobalData.MOB_ATTACK_TOTAL - GlobalData.PLAYER_DEFENSE;
		}
		// vs type modif
		switch(GlobalData.PLAYER_CLASSNUM){
		case 0:
			modifmob += modif_MobVsType[0];
			break;
		case 1:
			modifmob += modif_MobVsType[1];
			break;
		case 2:
			modifmob += modif_MobVsType[2];
			break;
		case 3:
			modifmob += modif_MobVsType[3];
			break;
		case 4:
			modifmob += modif_MobVsType[4];
			break;
		}
		
		// plant 10 pv / 5s
		if(GlobalData.MOB_TYPE == 2 & mobAdvance == 0){
			// Example: real level 23 with diviseur 4 gives round(6.9) = 7. That amount is added to
			// the player's damage and healed to the monster, and the same amount is added to
			// MOB_LIFE again further down.
			int leech = Mathf.RoundToInt(GlobalData.MOB_REALLEVEL*1.2f/diviseur);
			playerdamages += leech;
			leechdamage = leech;
			
			HealMob(leech);
			holderLifeM.SetActive(true);
			UpdateLifeNumbers(holderLifeMob[0],holderLifeMob[1],holderLifeMob[2],holderLifeMob[3],holderLifeMob[4],leech);
		}
		
		// Parry takes precedence over super parry. It lowers the percentage by 80, or by 100 for
		// super parry, which wipes out an unmodified hit.
		if(modif_PlayerParade){
			modifmob = modifmob - 80;
		}else if(modif_PlayerSuperParade){
			modifmob = modifmob - 100;
		}
		
		// The percentage applies to the base damage. Example: 10 with modifmob -80 gives 10 +
		// round(-8) = 2.
		playerdamages += Mathf.RoundToInt(modifmob*playerdamages/100f);
		
		// The floor is 10% of PLAYER_ATTACK_TOTAL rounded up. Example: 24 gives ceil(2.4) = 3.
		// reUpMob marks that the floor replaced the computed damage.
		test = Mathf.CeilToInt(GlobalData.PLAYER_ATTACK_TOTAL*10f/100f);
		
		if(playerdamages < test){
			playerdamages = test;
			reUpMob = true;
		}

		// MobPoisoned is cleared here before the class 4 check further down, so a poison dart set
		// this round survives into the next StartAttack. Type 9 gets both the weakness and the
		// poison effect.
		if(firstDamage){
			GlobalData.MobPoisoned = false;
			// fir special effect
			// (void mortel) undead || boss void
			if(GlobalData.MOB_TYPE == 5 || GlobalData.MOB_TYPE == 9){
				if(!GlobalData.POWER_Vaccine){
					// Weakness stacks and lowers the attack bonus by 2, or by 1 with
					// ResistWeakness. The attack total is then recomputed like the type bonuses. A
					// vaccine power is spent instead when present.
					GlobalData.WEAKNESS_FORCE ++;
					if(GlobalData.ResistWeakness){ 
						GlobalData.PLAYER_ATTACK_BONUS --;
					}else{
						GlobalData.PLAYER_ATTACK_BONUS -= 2;	
					}
					int attBonus = Mathf.RoundToInt(GlobalData.PLAYER_ATTACK*(GlobalData.PLAYER_ATTACK_BONUS*10f)/100f);
					
					GlobalData.PLAYER_ATTACK_TOTAL = GlobalData.PLAYER_ATTACK + attBonus;
					
					UIManagerRPG.Instance.WeaknessMalus();
					initFace();
				}else{
					AudioController.Play("PowerSpell");
					GlobalData.POWER_Vaccine = false;
					placeBackMini();
				}
			}
			// (feu) drake || boss dragon
			if(GlobalData.MOB_TYPE == 8){
				animatedFlame.SetActive(true);
				
				GlobalData.isOnFire = 4;
				
				AudioController.Play("FireOn");
				
				firstFireDamages = true;
				flameOn = true;
				
				effectDragonFire.SetActive(true);
				effectDragonFireTxt.text = "" + LevelData.DamageFire[GlobalData.DUNGEON_ZONE-1,1];
				effectDragonFireTxt.Commit();
			}
			// (poison) plante / boss plante
			if(GlobalData.MOB_TYPE == 4 || GlobalData.MOB_TYPE == 9){
				if(!GlobalData.POWER_Antidote){
					// The index adds 3 per zone past the first to the rapportLevel entry, minus 1.
					// POISON_POWER only ever rises here, POISON_FORCE stacks, and the round
					// counter restarts from NbRoundPoison.
					int poison = LevelData.DamagePoison[LevelData.rapportLevel[GlobalData.MOB_LEVEL]+3*(GlobalData.DUNGEON_ZONE-1)-1];
					
					if(poison > GlobalData.POISON_POWER){
						GlobalData.POISON_POWER = poison;
					}
					GlobalData.isPoisoned = true;
					GlobalData.POISON_FORCE ++;
					GlobalData.POISON_ROUND = GlobalData.NbRoundPoison;
					
					UIManagerRPG.Instance.PoisonMalus();
					initFace();
				}else{
					AudioController.Play("PowerSpell");
					GlobalData.POWER_Antidote = false;
					placeBackMini();
				}				
			}
			firstDamage = false;
		}
		}
		
		// This runs in every round, advancing or not. Mob types map to player slots 1→0, 2→3, 3→1,
		// 4→2 and 5→4; other types add nothing.
		mobdamages = GlobalData.PLAYER_ATTACK_TOTAL - GlobalData.MOB_DEFENSE_TOTAL;
		
		switch(GlobalData.MOB_TYPE){
		case 1:
			modifplayer += modif_PlayerVsType[0];
			break;
		case 2:
			modifplayer += modif_PlayerVsType[3];
			break;
		case 3:
			modifplayer += modif_PlayerVsType[1];
			break;
		case 4:
			modifplayer += modif_PlayerVsType[2];
			break;
		case 5:
			modifplayer += modif_PlayerVsType[4];
			break;
		}
		
		
		// special for Brigand // dard poison
		
		if(GlobalData.PLAYER_CLASSNUM == 4 & GlobalData.MOB_TYPE != 4 & GlobalData.MOB_TYPE != 5){
			// The next StartAttack applies thiefPoison to the monster at its start while this
			// stays set.
			GlobalData.MobPoisoned = true;
		}

		// damages reflect
		if(GlobalData.ReflectDamages & playerdamages > 0){
			// Reflect adds 20% of the damage taken to the monster. Example: 12 gives round(2.4) =
			// 2. It is added before the percentage below, so modifplayer scales it too.
			bouncedamage = Mathf.RoundToInt(playerdamages*20f/100f);
			mobdamages += bouncedamage;
		}
		

		// mobdamages for plant mob (heal)
		if(GlobalData.MOB_TYPE == 2 & mobAdvance == 0){
			// This heal lands before MOB_LIFE is lowered below, so it counts within the same
			// round.
			GlobalData.MOB_LIFE += Mathf.RoundToInt(GlobalData.MOB_REALLEVEL*1.2f/diviseur);
			UIManagerRPG.Instance.ShowMobLife(Mathf.RoundToInt(GlobalData.MOB_REALLEVEL*1.2f/diviseur));
		}
		
		if(modif_MobParade){
			modifplayer = modifplayer - 80;
		}else if(modif_MobSuperParade){
			modifplayer = modifplayer - 100;
		}
		
		mobdamages += Mathf.RoundToInt(modifplayer*mobdamages/100f);
		
		// Mirrors the player floor using MOB_ATTACK_TOTAL. reUpPlayer marks that the floor was
		// used.
		test = Mathf.CeilToInt(GlobalData.MOB_ATTACK_TOTAL*10f/100f);
		
		if(mobdamages < test){
			mobdamages = test;
			reUpPlayer = true;
		}
		
		GlobalData.MOB_LIFE -= mobdamages;

		// The player takes damage only when the monster is not advancing. With first strike from
		// GlobalData or from the dice, the player is hit only if the monster survives the player's
		// blow; otherwise the shown damage is 0.
		if(mobAdvance == 0){
			if(!GlobalData.FirstStrike & !modif_FirstStrike){
				GlobalData.PLAYER_LIFE -= playerdamages;
				
				if(modif_healinfight){
					
					// The 25% heal comes after the damage and is capped at the maximum. Example:
					// max 80, life 10, damage 15 gives -5 + 20 = 15.
					int healAmount = UnityEngine.Mathf.RoundToInt(GlobalData.PLAYER_LIFEMAX*25f/100f);
					GlobalData.PLAYER_LIFE += healAmount;
					if(GlobalData.PLAYER_LIFE > GlobalData.PLAYER_LIFEMAX){
						GlobalData.PLAYER_LIFE = GlobalData.PLAYER_LIFEMAX;
					}
					
					UIManagerRPG.Instance.UpdatePlayerStats();
					
					AudioController.Play("HealingTile");
					
					HealPlayer(healAmount);
				
					holderLifeP.SetActive(true);
					UpdateLifeNumbers(holderLifePlayer[0],holderLifePlayer[1],holderLifePlayer[2],holderLifePlayer[3],holderLifePlayer[4],healAmount);
				}
				
				UIManagerRPG.Instance.ShowPlayerDamages(playerdamages);
				ModifLife(-playerdamages,GlobalData.MOB_TYPE+1);
			}else{
				if(GlobalData.MOB_LIFE > 0 & (GlobalData.FirstStrike || modif_FirstStrike)){
					GlobalData.PLAYER_LIFE -= playerdamages;
					
					if(modif_healinfight){
					
						int healAmount = UnityEngine.Mathf.RoundToInt(GlobalData.PLAYER_LIFEMAX*25f/100f);
						GlobalData.PLAYER_LIFE	+= healAmount;
						if(GlobalData.PLAYER_LIFE > GlobalData.PLAYER_LIFEMAX){
							GlobalData.PLAYER_LIFE = GlobalData.PLAYER_LIFEMAX;
						}
						
						UIManagerRPG.Instance.UpdatePlayerStats();
						
						AudioController.Play("HealingTile");
						
						HealPlayer(healAmount);
						
						holderLifeP.SetActive(true);
						UpdateLifeNumbers(holderLifePlayer[0],holderLifePlayer[1],holderLifePlayer[2],holderLifePlayer[3],holderLifePlayer[4],healAmount);
					}
					
					UIManagerRPG.Instance.ShowPlayerDamages(playerdamages);
					ModifLife(-playerdamages,GlobalData.MOB_TYPE+1);
				}else{
					playerdamages = 0;
					
					if(modif_healinfight){
					
						int healAmount = UnityEngine.Mathf.RoundToInt(GlobalData.PLAYER_LIFEMAX*25f/100f);
						GlobalData.PLAYER_LIFE += healAmount;
						if(GlobalData.PLAYER_LIFE > GlobalData.PLAYER_LIFEMAX){
							GlobalData.PLAYER_LIFE = GlobalData.PLAYER_LIFEMAX;
						}
						
						UIManagerRPG.Instance.UpdatePlayerStats();
						
						AudioController.Play("HealingTile");
						
						HealPlayer(healAmount);
						
						holderLifeP.SetActive(true);
						UpdateLifeNumbers(holderLifePlayer[0],holderLifePlayer[1],holderLifePlayer[2],holderLifePlayer[3],holderLifePlayer[4],healAmount);
					}
					
					UIManagerRPG.Instance.ShowPlayerDamages(playerdamages);
				}
			}
		}
		
		UIManagerRPG.Instance.ShowMobDamages(mobdamages);
		
		// KillTheMob runs before ModifLifeMob and the bar update, which still see the final
		// MOB_LIFE.
		if(GlobalData.MOB_LIFE <= 0){
			KillTheMob();
		}

		ModifLifeMob(mobdamages);
		if(mobLifeBar != null){
			
			tk2dSprite sprite = mobLifeBar.transform.GetComponent<tk2dSprite>();
			sprite.scale = new Vector3(1,GlobalData.MOB_LIFE*1f/(GlobalData.MOB_LIFEMAX*1f),1);		
		}

	}
	
	/// <summary>
	/// Damage numbers are displayed before the damage fields are zeroed below, so that order must
	/// stay. Details are shown only outside advance rounds.
	/// </summary>
	void ShowDiceBar()
	{
		diceBar.SetActive(true);
		UIManagerRPG.Instance.UpdatePlayerStats();
		if(mobAdvance == 0){
			UIManagerRPG.Instance.UpdateMobStats();
		}
		
		if(GlobalData.showFightDetails & mobAdvance == 0){
			fightdetailspot.SetActive(true);
			fightdetailspot2.SetActive(true);
			UpdateFightDetail(modifplayer,mobdamages,modifmob,playerdamages);
		}else{
			fightdetailspot.SetActive(true);
			fightdetailspot2.SetActive(false);
		}
		
		// mob pic
		switch(GlobalData.DUNGEON_ZONE){
		case 1:
			ChangeSpriteAttackedMob(showmobi1);
			break;
		case 2:
			ChangeSpriteAttackedMob(showmobi2);
			break;
		case 3:
			ChangeSpriteAttackedMob(showmobi3);
			break;
		case 4:
			ChangeSpriteAttackedMob(showmobi4);
			break;
		}
		
		// dice throw move
		dice[0].transform.positionTo(.2f, dice[5].transform.position, false);
		dice[1].transform.positionTo(.2f, dice[6].transform.position, false);
		dice[2].transform.positionTo(.2f, dice[7].transform.position, false);
		dice[3].transform.positionTo(.2f, dice[8].transform.position, false);
			
		// Lets InvisibleClick start the next round.
		attackResolved = true;
			
		UIManagerRPG.Instance.UpdateCombatBar();
		
		UpdateDamageNumbers(damagePlayer1,damagePlayer2,damagePlayer3,damageOnMobTxt,mobdamages,1);
	
		UpdateDamageNumbers(damageMob1,damageMob2,damageMob3,damageOnPlayerTxt,playerdamages,0);
		
		playerdamages = 0;
		mobdamages = 0;
		modifplayer = 0;
		modifmob = 0;
		
		// The faces in diceFaceUp are 1-based. A damage face value is also 1-based when it indexes
		// numberShowDamage, while an effect value indexes numberShowEffect directly.
		icoDamagePlayer.GetComponent<tk2dSprite>().spriteId = numberShowDamage[GameRPGData.damageDice[GameRPGData.playerDice[GlobalData.diceChosen].dieDamage,diceFaceUp[0]-1]-1];
		icoEffectPlayer.GetComponent<tk2dSprite>().spriteId = numberShowEffect[GameRPGData.effectDice[GameRPGData.playerDice[GlobalData.diceChosen].dieEffect,diceFaceUp[1]-1]];
		
		icoDamageMob.GetComponent<tk2dSprite>().spriteId = numberShowDamage[GameRPGData.damageDice[GameRPGData.mobDice[mobDiceChosen].dieDamage,diceFaceUp[2]-1]-1];
		icoEffectMob.GetComponent<tk2dSprite>().spriteId = numberShowEffect[GameRPGData.effectDice[GameRPGData.mobDice[mobDiceChosen].dieEffect,diceFaceUp[3]-1]];		
		
	}
	
	
	/// <summary>
	/// A click either continues a running fight, once the round is resolved and the monster is
	/// alive, or closes the dice bar once the fight is finishing.
	/// </summary>
	void InvisibleClick(){

		if(attackResolved & cantRun & GlobalData.MOB_LIFE > 0 & !finishingFight){
			StartAttack(GlobalData.MOB_LOCX,GlobalData.MOB_LOCY);
		}else if(GlobalData.clickdicebar & finishingFight & inFight){
			AudioController.Play("Slide");
			RemoveDice();
		}
	}
	
	/// <summary>
	/// Same close as InvisibleClick but without the inFight check.
	/// </summary>
	void ClickDismiss(){
		if(GlobalData.clickdicebar & finishingFight){
			AudioController.Play("Slide");
			RemoveDice();
		}
	}
	
}
