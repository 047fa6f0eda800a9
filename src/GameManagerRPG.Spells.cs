/*
 * Resolves spell effects for the game manager: an ice spell hitting the monster on a chosen tile,
 * digit-sprite readouts for damage and life, and the dispatch of the player's active power.
 * ResolveIceSpell finds the monster on the target tile. On the first hit of a fight it sets up the
 * fight (tiles to restore, tints and a life bar), then applies damage based on the dungeon zone.
 * LaunchSpell checks input-blocking flags, then switches on GlobalData.activePower. Most powers
 * only raise a pending flag for a later click; some resolve at once, or deal immediate damage
 * while inFight. State is shared through GlobalData statics and partial-class fields such as
 * cantRun, firstHit and mobLifeBar.
 */
using UnityEngine;

public partial class GameManagerRPG : MonoBehaviour 
{
	/// <summary>
	/// Applies a frozen blast to the monster on tile (movex, movey); every later step acts on
	/// listMonsters[numMob] and the GlobalData.MOB_* values.
	/// </summary>
	void ResolveIceSpell(int movex,int movey)
	{
		UIManagerRPG.Instance.iceActivated.SetActive(false);
		CursorParticle.SetActive(false);

		// Keeps the last monster whose grid location matches the tile; if none matches, numMob
		// keeps its previous value.
		for (int i=0;i<listMonsters.Count;i++)
		{
			if(listMonsters[i].locX==movex & listMonsters[i].locY==movey)
			{
				numMob = i;
			}
		}
		
		testValues(movex,movey);
		
		// Per-exchange damage and modifier counters are zeroed, then the UI is refreshed and path
		// markers are removed before this spell's damage is applied.
		mobdamages=0;
		playerdamages=0;
		modifplayer=0;
		modifmob=0;

		UIManagerRPG.Instance.refreshInfo();
		DestroyTagObjects("path");
		
		// Runs only once per fight, because firstHit is cleared below; later spells in the same
		// fight skip straight to the damage.
		if (firstHit)
		{
			if (attackClicked)
			{
				// When the spell came through an attack click, the player is moved to the stored
				// move tile before the player's tile is recorded below.
				movePosition(GlobalData.PlayerMoveX,GlobalData.PlayerMoveY);
			}
			
			cantRun=true;
			
			// toReplace, toReplaceX and toReplaceY are parallel lists with one entry per tile:
			// first the player's tile, then the attack path tiles.
			toReplace.Clear();
			toReplaceX.Clear();
			toReplaceY.Clear();
			
			toReplace.Add(LevelData.dataObjectsLayer[GlobalData.PlayerPosX,GlobalData.PlayerPosY]);
			toReplaceX.Add(GlobalData.PlayerPosX);
			toReplaceY.Add(GlobalData.PlayerPosY);
			
			
			if (attackClicked)
			{
				if(aMobX.Count!=0)
				{
					// Walks the path from its last entry to its first, so the path tiles are
					// stored in reverse order after the player's tile.
					for (int i=aMobX.Count-1;i>=0;i--)
					{
						toReplace.Add(LevelData.dataObjectsLayer[aMobX[i],aMobY[i]]);
						toReplaceX.Add(aMobX[i]);
						toReplaceY.Add(aMobY[i]);
					}
				}
			}
			
			ombre.color = new Color (0.7f,0,0,1);
			
			activeMob = listMonsters[numMob].mob;
			// The indexing below expects activeMob to hold at least five tk2dSprite children;
			// child 0 gets a green tint only for class 4 against mob types other than 4 and 5, and
			// child 4 always turns dark red.
			multiScript2 = activeMob.GetComponentsInChildren<tk2dSprite>();
			
			if (GlobalData.PLAYER_CLASSNUM==4 & GlobalData.MOB_TYPE!=4 & GlobalData.MOB_TYPE!=5)
			{
				multiScript2[0].color = new Color (0.3f,1,0.3f,1);
			}
			multiScript2[4].color = new Color (0.7f,0,0,1);
			
			firstHit=false;
			firstDamage = true;
			
			
			// The life bar is offset by (-31, -29) at z -4 and parented to the mob, so it moves
			// with the mob and is destroyed with it.
			mobLifeBar = Instantiate(LevelData.mobsPrefabs[0],activeMob.transform.position,transform.rotation) as GameObject;
			mobLifeBar.transform.position = new Vector3 (activeMob.transform.position.x-31,activeMob.transform.position.y-29,-4f);
			mobLifeBar.name="mobLifeBar";
			mobLifeBar.transform.parent = activeMob.transform;
		}


		AudioController.Play("IceSpell");

		// Removing the IceFlame object and clearing GlobalData.IceSpell ends the pending state, so
		// the spell cannot resolve a second time.
		GameObject icefirstFlame = GameObject.Find("IceFlame");
		Destroy(icefirstFlame);
		GlobalData.IceSpell = false;



		//effetboum
		GameObject go = Instantiate(GameData.effectsPrefabs[2],activeMob.transform.position,transform.rotation) as GameObject;	
		go.transform.position = new Vector3(activeMob.transform.position.x,activeMob.transform.position.y,-4f);
		go.name = "IceSpellEffect";


		// Damage comes from a per-zone table indexed from zero, so zone 1 reads entry 0. The bonus
		// adds a rounded 20%: for example 37 becomes 37 + round(7.4) = 44.
		int damagesdone = LevelData.DamageFrozeBlast[GlobalData.DUNGEON_BASEZONE-1];
		if (GlobalData.BonusSpell)
		{
		damagesdone += Mathf.RoundToInt(20f *damagesdone/100f);
		}

		GlobalData.MOB_LIFE-=damagesdone;
		UIManagerRPG.Instance.ShowMobDamages(damagesdone);
		// ModifLifeMob and the bar update below still run after KillTheMob, whether or not the mob
		// died.
		if (GlobalData.MOB_LIFE<=0)
		{
			KillTheMob();
		}
		ModifLifeMob(damagesdone);
							
							
		// The bar height is the remaining life fraction, clamped at 0 on overkill; for example 30
		// of 120 life gives a scale of 0.25.
		if (mobLifeBar != null)		
		{
			tk2dSprite multiScript = (tk2dSprite)mobLifeBar.transform.GetComponent<tk2dSprite>();
			float zenupe = GlobalData.MOB_LIFE *1f/(GlobalData.MOB_LIFEMAX*1f);
			if (zenupe<0)
			{
				zenupe=0f;
			}
			multiScript.scale = new Vector3(1,zenupe,1); 
		}
	}
	
	
	
	/// <summary>
	/// Writes the total into the text mesh and sets three digit sprites from bigNumber, with index
	/// 10 filling unused slots. The total is expected to be non-negative because each digit is used
	/// as an index, and only the last three digits are drawn.
	/// </summary>
	void UpdateDamageNumbers(GameObject dam1,GameObject dam2,GameObject dam3,tk2dTextMesh textou,int totaldamages,int type)
	{
		textou.text = string.Empty + totaldamages;
		textou.Commit();
		
		int damages1 = (totaldamages % 10);
		int damages2 = (totaldamages / 10) % 10;
		int damages3 = (totaldamages / 100) % 10;
		
		// For three-digit totals the order is the same for both types: 253 shows 2, 5, 3 in dam1,
		// dam2, dam3.
		if (totaldamages>=100)
		{
			dam3.GetComponent<tk2dSprite>().spriteId = bigNumber[damages1];
			dam2.GetComponent<tk2dSprite>().spriteId = bigNumber[damages2];
			dam1.GetComponent<tk2dSprite>().spriteId = bigNumber[damages3];
		}
		else if (totaldamages>=10)
		{
			// Two digits are aligned by type: 47 gives 4, 7, filler for type 0, and filler, 4, 7
			// for any other type.
			if (type==0)
			{
				dam1.GetComponent<tk2dSprite>().spriteId = bigNumber[damages2];
				dam2.GetComponent<tk2dSprite>().spriteId = bigNumber[damages1];
				dam3.GetComponent<tk2dSprite>().spriteId = bigNumber[10];
			}
			else
			{
				dam1.GetComponent<tk2dSprite>().spriteId = bigNumber[10];
				dam2.GetComponent<tk2dSprite>().spriteId = bigNumber[damages2];
				dam3.GetComponent<tk2dSprite>().spriteId = bigNumber[damages1];
			}
		}
		else 
		{
			// A single digit always sits in the middle slot, dam2.
			dam1.GetComponent<tk2dSprite>().spriteId = bigNumber[10];
			dam2.GetComponent<tk2dSprite>().spriteId = bigNumber[damages1];
			dam3.GetComponent<tk2dSprite>().spriteId = bigNumber[10];
		}

	}
	
	
	/// <summary>
	/// Draws a life total across five slots, with bigNumberG digits placed between sprite ids 90
	/// and 91. Values from 1000 up show only their last three digits.
	/// </summary>
	void UpdateLifeNumbers(GameObject dam0,GameObject dam1,GameObject dam2,GameObject dam3,GameObject dam4,int totalife)
	{
		int damages1 = (totalife % 10);
		int damages2 = (totalife / 10) % 10;
		int damages3 = (totalife / 100) % 10;
		
		// 253 gives 90, 2, 5, 3, 91 from dam0 to dam4.
		if (totalife>=100)
		{
			dam4.GetComponent<tk2dSprite>().spriteId = 91;
			dam3.GetComponent<tk2dSprite>().spriteId = bigNumberG[damages1];
			dam2.GetComponent<tk2dSprite>().spriteId = bigNumberG[damages2];
			dam1.GetComponent<tk2dSprite>().spriteId = bigNumberG[damages3];
			dam0.GetComponent<tk2dSprite>().spriteId = 90;
		}
		else if (totalife>=10)
		{
			dam4.GetComponent<tk2dSprite>().spriteId = bigNumber[10];
			dam3.GetComponent<tk2dSprite>().spriteId = 91;
			dam2.GetComponent<tk2dSprite>().spriteId = bigNumberG[damages1];
			dam1.GetComponent<tk2dSprite>().spriteId = bigNumberG[damages2];
			dam0.GetComponent<tk2dSprite>().spriteId = 90;
		}
		else
		{
			dam4.GetComponent<tk2dSprite>().spriteId = bigNumber[10];
			dam3.GetComponent<tk2dSprite>().spriteId = 91;
			dam2.GetComponent<tk2dSprite>().spriteId = bigNumberG[damages1];
			dam1.GetComponent<tk2dSprite>().spriteId = 90;
			dam0.GetComponent<tk2dSprite>().spriteId = bigNumber[10];
		}
	}
	
	void LaunchSpell()
	{
		// No power can be cast while clicks are blocked, a question is open or alt mode is active.
		// In that case nothing happens, not even the error sound.
		if (!cantClick & !GlobalData.questionAsk & !altActivated)
		{
			// A power needs a selection and a resolved attack; otherwise only the NotGood sound
			// plays.
			if (GlobalData.activePower==0 || attackResolved==false)
			{
				AudioController.Play("NotGood");

			}
			else
			{
				switch (GlobalData.activePower)
				{
				case 1 : //Power Spell Tiles
					// Most cases share one guard: no wall, ice or power spell is pending and
					// cantRun is clear. Setting PowerSpell leaves the effect for a later tile
					// click.
					if (!GlobalData.WallSpell & !GlobalData.IceSpell & !GlobalData.PowerSpell & !cantRun)
					{
						powerActivated.SetActive(true);
						AudioController.Play("CastSpell");
						if (GlobalData.showCursorEffect) ShowParticle(2);
						GlobalData.PowerSpell = true;
					}
					else
					{
						AudioController.Play("NotGood");
					}
					break;
				case 2 : //Power Spell Vaccine
					// Powers 2, 3 and 13 are used up immediately: the flag is set, activePower
					// returns to 0, and the spell button is dimmed to alpha 0.2.
					if (!GlobalData.WallSpell & !GlobalData.IceSpell & !GlobalData.PowerSpell & !cantRun)
					{

						GlobalData.POWER_Vaccine = true;
						AudioController.Play("CastSpell");
						GlobalData.activePower = 0;
						placeBackMini();
						SpellButton.GetComponent<tk2dSprite>().color = new Color(1,1,1,0.2f);
						SpellSelected.GetComponent<tk2dSprite>().spriteId = 69;		
					}
					else
					{
						AudioController.Play("NotGood");
					}
					break;
				case 3 : //Power Spell IPN
					if (!GlobalData.WallSpell & !GlobalData.IceSpell & !GlobalData.PowerSpell & !cantRun)
					{						
						GlobalData.POWER_Antidote = true;
						AudioController.Play("CastSpell");
						GlobalData.activePower = 0;
						placeBackMini();
						SpellButton.GetComponent<tk2dSprite>().color = new Color(1,1,1,0.2f);
						SpellSelected.GetComponent<tk2dSprite>().spriteId = 69;	
					}
					else
					{
						AudioController.Play("NotGood");
					}
					break;
				case 4 : //Power Spell Move Tiles
					if (!GlobalData.WallSpell & !GlobalData.IceSpell & !GlobalData.PowerSpell & !cantRun)
					{
						powerActivated.SetActive(true);
						AudioController.Play("CastSpell");
						GlobalData.PowerSpell = true;
						if (GlobalData.showCursorEffect) ShowParticle(3);
					}
					else
					{
						AudioController.Play("NotGood");
					}
					break;
				case 5 : //Power Spell Hand Reach
					// Does not check the wall or ice flags and does not set PowerSpell. Each
					// successful cast raises the current class's range entry by one.
					if ( !GlobalData.PowerSpell & !cantRun)
					{
						GlobalData.POWER_Reach = true;
						AudioController.Play("CastSpell");
					LevelData.playerRange[GlobalData.PLAYER_CLASSNUM]+=1;
					powerActivated.SetActive(true);
					}
					else
					{
						AudioController.Play("NotGood");
					}
					break;
				case 6 : //Power Spell Shield Rush
					if (!GlobalData.WallSpell & !GlobalData.IceSpell & !GlobalData.PowerSpell)
					{
						powerActivated.SetActive(true);
						AudioController.Play("CastSpell");
						GlobalData.PowerSpell = true;
						if (GlobalData.showCursorEffect) ShowParticle(4);
						if (cantRun)
						{
							ResolveShieldRush(GlobalData.MOB_LOCX,GlobalData.MOB_LOCY);
						}
					}
					else
					{
						AudioController.Play("NotGood");
					}
					break;
				case 7 : //Power Spell Hand Pick
					// Lifts every monster to z -5 for three seconds; BringBackMobs is expected to
					// restore them.
					if ( !GlobalData.PowerSpell & !cantRun)
					{
						float monsterX = 0;
						float monsterY  = 0;
						AudioController.Play("CastSpell");
						powerActivated.SetActive(true);
						for (int i=0;i<listMonsters.Count;i++)
						{
							monsterX = listMonsters[i].mob.transform.position.x;
							monsterY = listMonsters[i].mob.transform.position.y;
							listMonsters[i].mob.transform.position=new Vector3(monsterX,monsterY,-5f);
						}
						Invoke("BringBackMobs",3f);
					}
					else
					{
						AudioController.Play("NotGood");
					}
					break;
				case 8 : //Power Spell Regeneration
					// The same regeneration, lasting 4 rounds, is granted out of combat or during
					// a fight, as long as no power spell is pending.
					if ( !GlobalData.PowerSpell & !cantRun)
					{
						GlobalData.POWER_Regen=true;
						GlobalData.POWER_RegenRound = 4;
						AudioController.Play("CastSpell");
						powerActivated.SetActive(true);
					}
					else if (!GlobalData.PowerSpell & inFight)
					{
						GlobalData.POWER_Regen=true;
						GlobalData.POWER_RegenRound = 4;
						AudioController.Play("CastSpell");
						powerActivated.SetActive(true);
					}
					else
					{
						AudioController.Play("NotGood");
					}
					break;
				case 9 : //Power Spell Trifus Shot
					// Out of combat this only arms the shot for the next attack. The else branch
					// hits the current mob at once while inFight.
					if (!GlobalData.WallSpell & !GlobalData.IceSpell & !GlobalData.PowerSpell & !cantRun)
					{
						GlobalData.POWER_Shot = true;
						powerActivated.SetActive(true);
						AudioController.Play("CastSpell");
						GlobalData.PowerSpellAttack = true;
						if (GlobalData.showCursorEffect) ShowParticle(5);
					}
					else if (!GlobalData.PowerSpell & inFight)
					{
						AudioController.Play("PowerSpell");
						// Immediate damage is 30% of max life rounded, then 20% of that rounded
						// up; for example a max of 120 gives 36, then ceil(7.2) = 8.
						int damagesdone = Mathf.RoundToInt(30f *GlobalData.MOB_LIFEMAX/100f);
						damagesdone = Mathf.CeilToInt(damagesdone*20f/100f);
						GlobalData.MOB_LIFE-=damagesdone;
						UIManagerRPG.Instance.ShowMobDamages(damagesdone);
						if (GlobalData.MOB_LIFE<=0)
						{
							KillTheMob();
						}
						else
						{
						ModifLifeMob(damagesdone);
						tk2dSprite multiScript = (tk2dSprite)mobLifeBar.transform.GetComponent<tk2dSprite>();
						multiScript.scale = new Vector3(1,(GlobalData.MOB_LIFE*1f)/(GlobalData.MOB_LIFEMAX*1f),1); 
						}	
						// ResetPower runs after the immediate hit whether or not the mob died.
						ResetPower();
					}
					else
					{
						AudioController.Play("NotGood");
					}
					break;
				case 10 : //Power Spell Tumble
					// Cases 6 and 10 skip the cantRun check. When cantRun is set they resolve at
					// once against the mob's stored location instead of waiting for a click.
					if (!GlobalData.WallSpell & !GlobalData.IceSpell & !GlobalData.PowerSpell)
					{
						powerActivated.SetActive(true);
						AudioController.Play("CastSpell");
						GlobalData.PowerSpell = true;
						if (GlobalData.showCursorEffect) ShowParticle(6);
						if (cantRun)
						{
							ResolveTumble(GlobalData.MOB_LOCX,GlobalData.MOB_LOCY);
						}
					}
					else
					{
						AudioController.Play("NotGood");
					}
					break;
				case 11 : //Power Spell Warding
					if ( !GlobalData.PowerSpell & !cantRun)
					{
						float mobX = 0;
						float mobY  = 0;
						AudioController.Play("CastSpell");
						powerActivated.SetActive(true);
						// Null entries are skipped; hidden objects are shown and raised to z -5
						// for three seconds before BringBackHidden runs.
						for (int i=0;i<listHidden.Count;i++)
						{
							if (listHidden[i].obj!=null)
							{
							listHidden[i].obj.SetActive(true);
							mobX = listHidden[i].obj.transform.position.x;
							mobY = listHidden[i].obj.transform.position.y;
							listHidden[i].obj.transform.position=new Vector3(mobX,mobY,-5f);
							}
						}
						Invoke("BringBackHidden",3f);
					}
					else
					{
						AudioController.Play("NotGood");
					}
					break;
				case 12 : //Power Spell Ignition
					if (!GlobalData.WallSpell & !GlobalData.IceSpell & !GlobalData.PowerSpell & !cantRun)
					{
						powerActivated.SetActive(true);
						AudioController.Play("CastSpell");
						GlobalData.PowerSpell = true;
						if (GlobalData.showCursorEffect) ShowParticle(7);
					}
					else
					{
						AudioController.Play("NotGood");
					}
					break;
				case 13 : //Power Spell Divine Light
					// Outside a fight this only sets a flag. In a fight it deals immediate damage
					// only to mob type 5, based on 50% of max life: 120 gives 60, then 12.
					if (!GlobalData.WallSpell & !GlobalData.IceSpell & !GlobalData.PowerSpell & !cantRun)
					{
						GlobalData.POWER_DivineLight = true;
						AudioController.Play("CastSpell");
						GlobalData.activePower = 0;
						placeBackMini();
						SpellButton.GetComponent<tk2dSprite>().color = new Color(1,1,1,0.2f);
						SpellSelected.GetComponent<tk2dSprite>().spriteId = 69;					
					}
					else if (!GlobalData.PowerSpell & inFight & GlobalData.MOB_TYPE==5)
					{
						AudioController.Play("PowerSpell");
						int damagesdone = Mathf.RoundToInt(50f *GlobalData.MOB_LIFEMAX/100f);
						damagesdone = Mathf.CeilToInt(damagesdone*20f/100f);
						GlobalData.MOB_LIFE-=damagesdone;
						UIManagerRPG.Instance.ShowMobDamages(damagesdone);
						if (GlobalData.MOB_LIFE<=0)
						{
							KillTheMob();
						}
						else	
						{
							ModifLifeMob(damagesdone);
							tk2dSprite multiScript = (tk2dSprite)mobLifeBar.transform.GetComponent<tk2dSprite>();
							multiScript.scale = new Vector3(1,(GlobalData.MOB_LIFE*1f)/(GlobalData.MOB_LIFEMAX*1f),1); 
						}
						ResetPower();
					}
					else
					{
						AudioController.Play("NotGood");
					}
					break;
				case 14 : //Power Spell Peace and love
					// Resolves immediately with no cantRun check, so it can be cast during a
					// fight.
					if (!GlobalData.WallSpell & !GlobalData.IceSpell & !GlobalData.PowerSpell)
					{
						powerActivated.SetActive(true);
						AudioController.Play("Benediction");
						ResolvePeace();
					}
					else
					{
						AudioController.Play("NotGood");
					}
					break;
				case 15 : //Power Spell Wizard Eye
					if (!GlobalData.WallSpell & !GlobalData.IceSpell & !GlobalData.PowerSpell & !cantRun)
					{
						powerActivated.SetActive(true);
						GlobalData.POWER_WizardEye = true;
						AudioController.Play("CastSpell");
						if (GlobalData.showCursorEffect) ShowParticle(9);
						GlobalData.PowerSpell = true;
					}
					else
					{
						AudioController.Play("NotGood");
					}
					break;
				case 16 : //Power Spell Fire missile
					if (!GlobalData.WallSpell & !GlobalData.IceSpell & !GlobalData.PowerSpell & !cantRun)
					{
						GlobalData.POWER_FireMissile = true;
						powerActivated.SetActive(true);
						AudioController.Play("CastSpell");
						if (GlobalData.showCursorEffect) ShowParticle(10);
						GlobalData.PowerSpellAttack = true;
					}
					else if (!GlobalData.PowerSpell & inFight)
					{
						AudioController.Play("PowerSpell");
						// Same immediate formula as case 9 but based on 40%: a max of 120 gives
						// 48, then ceil(9.6) = 10.
						int damagesdone = Mathf.RoundToInt(40f *GlobalData.MOB_LIFEMAX/100f);
						damagesdone = Mathf.CeilToInt(damagesdone*20f/100f);
						GlobalData.MOB_LIFE-=damagesdone;
						UIManagerRPG.Instance.ShowMobDamages(damagesdone);
						if (GlobalData.MOB_LIFE<=0)
						{
							KillTheMob();
						}
						else
						{
						ModifLifeMob(damagesdone);
						tk2dSprite multiScript = (tk2dSprite)mobLifeBar.transform.GetComponent<tk2dSprite>();
						multiScript.scale = new Vector3(1,(GlobalData.MOB_LIFE*1f)/(GlobalData.MOB_LIFEMAX*1f),1); 
						}
						ResetPower();
					}
					else
					{
						AudioController.Play("NotGood");
					}
					break;
				case 17 : //Power Spell Teleport
					// Teleport skips the cantRun check, so it can be armed during a fight and
					// still waits for a later click.
					if (!GlobalData.WallSpell & !GlobalData.IceSpell & !GlobalData.PowerSpell)
					{
						powerActivated.SetActive(true);
						GlobalData.POWER_Teleport = true;
						AudioController.Play("CastSpell");
						if (GlobalData.showCursorEffect) ShowParticle(11);
						GlobalData.PowerSpell = true;
					}
					else
					{
						AudioController.Play("NotGood");
					}
					break;
				case 18 : //Power Spell Items Hide
					if ( !GlobalData.PowerSpell & !cantRun)
					{
						float itemX = 0;
						float itemY  = 0;
						AudioController.Play("CastSpell");
						powerActivated.SetActive(true);
						// Null entries are skipped; items are raised to z -5 and BringBackItems
						// runs three seconds later.
						for (int i=0;i<listItems.Count;i++)
						{
							if (listItems[i].obj!=null)
							{
							itemX = listItems[i].obj.transform.position.x;
							itemY = listItems[i].obj.transform.position.y;
							listItems[i].obj.transform.position=new Vector3(itemX,itemY,-5f);
							}
						}
						Invoke("BringBackItems",3f);
					}
					else
					{
						AudioController.Play("NotGood");
					}
					break;
				case 19 : //Power Spell Vanish
					// Vanish sets its flag and resolves at once, also during a fight.
					if (!GlobalData.WallSpell & !GlobalData.IceSpell & !GlobalData.PowerSpell)
					{
						GlobalData.POWER_Vanish = true;
						powerActivated.SetActive(true);
						AudioController.Play("Benediction");
						ResolveVanish();
					}
					else
					{
						AudioController.Play("NotGood");
					}
					break;
				case 20 : //Power Spell Back Stab
					// Back Stab mirrors Fire Missile: outside a fight it arms the next attack, and
					// in a fight it deals 20% of 40% of max life.
					if (!GlobalData.WallSpell & !GlobalData.IceSpell & !GlobalData.PowerSpell & !cantRun)
					{
						GlobalData.POWER_BackStab = true;
						powerActivated.SetActive(true);
						AudioController.Play("CastSpell");
						if (GlobalData.showCursorEffect) ShowParticle(12);
						GlobalData.PowerSpellAttack = true;
					}
					else if (!GlobalData.PowerSpell & inFight)
					{
						AudioController.Play("PowerSpell");
						int damagesdone = Mathf.RoundToInt(40f *GlobalData.MOB_LIFEMAX/100f);
						damagesdone = Mathf.CeilToInt(damagesdone*20f/100f);
						GlobalData.MOB_LIFE-=damagesdone;
						UIManagerRPG.Instance.ShowMobDamages(damagesdone);
						if (GlobalData.MOB_LIFE<=0)
						{
							KillTheMob();
						}
						else
						{
						ModifLifeMob(damagesdone);
						tk2dSprite multiScript = (tk2dSprite)mobLifeBar.transform.GetComponent<tk2dSprite>();
						multiScript.scale = new Vector3(1,(GlobalData.MOB_LIFE*1f)/(GlobalData.MOB_LIFEMAX*1f),1); 
						}
						ResetPower();
					}
					else
					{
						AudioController.Play("NotGood");
					}
					break;
				}
			}
		}
	}
}
