/*
 * Resolves a combat round's four dice into damage and effect modifiers and recomputes the attack
 * and defense totals. It also swaps die textures and the chosen dice set, builds the attacked
 * mob's sprite name, scatters randomly placed mobs and items over free tiles ordered by a spiral
 * outward from the player, and starts monster attacks. CalcRandom depends on TestAvailableTiles,
 * which steps through TestDir and shares xtest, ytest, dir, testLayer, compte and the
 * availableTiles arrays with it. ChooseDiceSet writes GlobalData.setDiceChosen and diceChosen
 * before InitDicePlayer reads them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using Random = UnityEngine.Random;

public partial class GameManagerRPG : MonoBehaviour
{
	/// <summary>
	/// Each entry of diceFaceUp is 1-based and picks a column in the damageDice or effectDice row
	/// chosen by the die's dieDamage or dieEffect; that table entry is the outcome code switched on
	/// below. Faces 0 and 1 belong to the player's damage and effect dice, faces 2 and 3 to the
	/// mob's. Damage codes overwrite the damage modifier, while attack and defense effect codes add
	/// to running counters that feed the totals computed at the end, so those totals are only
	/// current after this runs.
	/// </summary>
	void CalcDice()
	{
		//Player damages
		switch(GameRPGData.damageDice[GameRPGData.playerDice[GlobalData.diceChosen].dieDamage,diceFaceUp[0]-1])
		{
		// Codes 1 to 8 set damage modifiers rising from -80 to 100; code 1 plays the fumble sound,
		// and codes 2 to 8 play the class attack sound instead.
		case 1:
			modif_PlayerDamages = -80;
			AudioController.Play("Fumble");
			break;
		case 2:
			modif_PlayerDamages = -20;
			// The sound name is Attack followed by the class number; when Play returns null the
			// pitch change is skipped.
			var attSound = AudioController.Play("Attack" + GlobalData.PLAYER_CLASSNUM);
			if(attSound != null)
			{
				// Integer Range excludes its upper bound, so the pitch offset is -10 to 10
				// inclusive before TransformPitch converts it.
				int randomPitch = UnityEngine.Random.Range(-10, 11);
				attSound.audio.pitch = AudioObject.TransformPitch(randomPitch);
			}
			break;
		case 3:
			modif_PlayerDamages = -10;
			var attSound1 = AudioController.Play("Attack" + GlobalData.PLAYER_CLASSNUM);
			if(attSound1 != null)
			{
				int randomPitch = UnityEngine.Random.Range(-10, 11);
				attSound1.audio.pitch = AudioObject.TransformPitch(randomPitch);
			}
			break;
		case 4:
			modif_PlayerDamages = 0;
			var attSound2 = AudioController.Play("Attack" + GlobalData.PLAYER_CLASSNUM);
			if(attSound2 != null)
			{
				int randomPitch = UnityEngine.Random.Range(-10, 11);
				attSound2.audio.pitch = AudioObject.TransformPitch(randomPitch);
			}
			break;
		case 5:
			modif_PlayerDamages = 10;
			var attSound3 = AudioController.Play("Attack" + GlobalData.PLAYER_CLASSNUM);
			if(attSound3 != null)
			{
				int randomPitch = UnityEngine.Random.Range(-10, 11);
				attSound3.audio.pitch = AudioObject.TransformPitch(randomPitch);
			}
			break;
		case 6:
			modif_PlayerDamages = 20;
			var attSound4 = AudioController.Play("Attack" + GlobalData.PLAYER_CLASSNUM);
			if(attSound4 != null)
			{
				int randomPitch = UnityEngine.Random.Range(-10, 11);
				attSound4.audio.pitch = AudioObject.TransformPitch(randomPitch);
			}
			break;
		case 7:
			modif_PlayerDamages = 50;
			var attSound5 = AudioController.Play("Attack" + GlobalData.PLAYER_CLASSNUM);
			if(attSound5 != null)
			{
				int randomPitch = UnityEngine.Random.Range(-10, 11);
				attSound5.audio.pitch = AudioObject.TransformPitch(randomPitch);
			}
			break;
		case 8:
			modif_PlayerDamages = 100;
			var attSound6 = AudioController.Play("Attack" + GlobalData.PLAYER_CLASSNUM);
			if(attSound6 != null)
			{
				int randomPitch = UnityEngine.Random.Range(-10, 11);
				attSound6.audio.pitch = AudioObject.TransformPitch(randomPitch);
			}
			break;
		case 9:
			// Code 9 parries with a -40 damage modifier, while code 10 parries and still adds 20
			// and plays the attack sound.
			modif_PlayerParade = true;
			modif_PlayerDamages = -40;
			AudioController.Play("Parry");
			break;
		case 10:
			modif_PlayerDamages = 20;
			modif_PlayerParade = true;
			AudioController.Play("Parry");
			var attSound7 = AudioController.Play("Attack" + GlobalData.PLAYER_CLASSNUM);
			if(attSound7 != null)
			{
				int randomPitch = UnityEngine.Random.Range(-10, 11);
				attSound7.audio.pitch = AudioObject.TransformPitch(randomPitch);
			}
			break;
		}
		
		
		//Player effects
		switch(GameRPGData.effectDice[GameRPGData.playerDice[GlobalData.diceChosen].dieEffect,diceFaceUp[1]-1])
		{
		// Codes 1 to 4 step the attack or defense counter by one; each step is worth 10% of the
		// base stat in the totals computed at the end of CalcDice.
		case 1:
			modif_PlayerAttack = modif_PlayerAttack+1;
			break;
		case 2:
			modif_PlayerAttack = modif_PlayerAttack-1;
			break;
		case 3:
			modif_PlayerDefense = modif_PlayerDefense+1;
			break;
		case 4:
			modif_PlayerDefense = modif_PlayerDefense-1;
			break;
		case 5:
			modif_FirstStrike = true;
			break;
		case 6:
			// Gold and piety grow by 10 and are capped at 999; the UI refresh comes after the cap
			// so it shows the capped value.
			GlobalData.PLAYER_GOLD = GlobalData.PLAYER_GOLD+10;
			if(GlobalData.PLAYER_GOLD > 999)
				
				GlobalData.PLAYER_GOLD = 999;
			
			UIManagerRPG.Instance.UpdatePlayerStats();
			UIManagerRPG.Instance.ShowOverBonus(80);	
			AudioController.Play("Coins");
			break;
		case 7:
			GlobalData.PLAYER_PIETY = GlobalData.PLAYER_PIETY+10;
			if(GlobalData.PLAYER_PIETY > 999)
				
				GlobalData.PLAYER_PIETY = 999;
			
			UIManagerRPG.Instance.UpdatePlayerStats();
			UIManagerRPG.Instance.ShowOverBonus(11);	
			AudioController.Play("Benediction");
			break;
		case 8:
			
			modif_healinfight = true;
			
			break;
		case 9:
			// Mana rises by 25% of its current value, rounded, then is capped at PLAYER_MANAMAX;
			// for example 40 becomes 50, and 0 stays 0.
			GlobalData.PLAYER_MANA = GlobalData.PLAYER_MANA + Mathf.RoundToInt((GlobalData.PLAYER_MANA * 25f)/100f);
			if(GlobalData.PLAYER_MANA > GlobalData.PLAYER_MANAMAX)
				GlobalData.PLAYER_MANA = GlobalData.PLAYER_MANAMAX;
			
			UIManagerRPG.Instance.UpdatePlayerStats();
				
			AudioController.Play("Mana");
			break;
		case 10:
			modif_PlayerSuperParade = true;
			break;
		case 11:
			// Codes 11 to 20 pair up per index of modif_PlayerVsType, indexes 0 to 4: odd codes
			// set +20 and even codes -20. The entry is overwritten, not added to.
			modif_PlayerVsType[0] = 20;
			break;
		case 12:
			modif_PlayerVsType[0] = -20;
			break;
		case 13:
			modif_PlayerVsType[1] = 20;
			break;
		case 14:
			modif_PlayerVsType[1] = -20;
			break;
		case 15:
			modif_PlayerVsType[2] = 20;
			break;
		case 16:
			modif_PlayerVsType[2] = -20;
			break;
		case 17:
			modif_PlayerVsType[3] = 20;
			break;
		case 18:
			modif_PlayerVsType[3] = -20;
			break;
		case 19:
			modif_PlayerVsType[4] = 20;
			break;
		case 20:
			modif_PlayerVsType[4] = -20;
			break;
		// spells
		case 21:
			// Codes 21 to 40 select activePower as the code minus 20, so 1 to 20. ResetPower is
			// called before the new power is set, then the spell button is tinted white and the
			// shown spell sprite comes from numberShowSpell, with the 1-based power turned into a
			// 0-based index.
			ResetPower();
			
			GlobalData.activePower = 1;
			SpellButton.GetComponent<tk2dSprite>().color = Color.white;
			SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower-1];	
			AudioController.Play("CastSpell");
			break;
		case 22:
			ResetPower();
			
			GlobalData.activePower = 2;
			SpellButton.GetComponent<tk2dSprite>().color = Color.white;
			SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower-1];	
			AudioController.Play("CastSpell");
			break;
		case 23:
			ResetPower();
			
			GlobalData.activePower = 3;
			SpellButton.GetComponent<tk2dSprite>().color = Color.white;
			SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower-1];	
			AudioController.Play("CastSpell");
			break;
		case 24:
			ResetPower();
			
			GlobalData.activePower = 4;
			SpellButton.GetComponent<tk2dSprite>().color = Color.white;
			SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower-1];	
			AudioController.Play("CastSpell");
			break;	
		case 25:
			ResetPower();
			
			GlobalData.activePower = 5;
			SpellButton.GetComponent<tk2dSprite>().color = Color.white;
			SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower-1];	
			AudioController.Play("CastSpell");
			break;	
		case 26:
			ResetPower();
			
			GlobalData.activePower = 6;
			SpellButton.GetComponent<tk2dSprite>().color = Color.white;
			SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower-1];
			AudioController.Play("CastSpell");
			break;
			
		case 27:
			ResetPower();
			
			GlobalData.activePower = 7;
			SpellButton.GetComponent<tk2dSprite>().color = Color.white;
			SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower-1];	
			AudioController.Play("CastSpell");
				
			break;
		case 28:
			ResetPower();
			
			GlobalData.activePower = 8;
			SpellButton.GetComponent<tk2dSprite>().color = Color.white;
			SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower-1];
			AudioController.Play("CastSpell");
				
			break;
		case 29:
			ResetPower();
			
			GlobalData.activePower = 9;
			SpellButton.GetComponent<tk2dSprite>().color = Color.white;
			SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower-1];
			AudioController.Play("CastSpell");
			break;
		case 30:
			ResetPower();
			
			GlobalData.activePower = 10;
			SpellButton.GetComponent<tk2dSprite>().color = Color.white;
			SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower-1];	
			AudioController.Play("CastSpell");
			break;
		case 31:
			ResetPower();
			
			GlobalData.activePower = 11;
			SpellButton.GetComponent<tk2dSprite>().color = Color.white;
			SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower-1];	
			AudioController.Play("CastSpell");
				
			break;
		case 32:
			ResetPower();
			
			GlobalData.activePower = 12;
			SpellButton.GetComponent<tk2dSprite>().color = Color.white;
			SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower-1];
			AudioController.Play("CastSpell");
				
			break;
		case 33:
			ResetPower();
			
			GlobalData.activePower = 13;
			SpellButton.GetComponent<tk2dSprite>().color = Color.white;
			SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower-1];	
			AudioController.Play("CastSpell");
			break;
		case 34:
			ResetPower();
			
			GlobalData.activePower = 14;
			SpellButton.GetComponent<tk2dSprite>().color = Color.white;
			SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower-1];	
			AudioController.Play("CastSpell");
			break;
		case 35:
			ResetPower();
			
			GlobalData.activePower = 15;
			SpellButton.GetComponent<tk2dSprite>().color = Color.white;
			SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower-1];	
			AudioController.Play("CastSpell");
				
			break;
		case 36:
			ResetPower();
			
			GlobalData.activePower = 16;
			SpellButton.GetComponent<tk2dSprite>().color = Color.white;
			SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower-1];
			AudioController.Play("CastSpell");
				
			break;
		case 37:
			ResetPower();
			
			GlobalData.activePower = 17;
			SpellButton.GetComponent<tk2dSprite>().color = Color.white;
			SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower-1];	
			AudioController.Play("CastSpell");
			break;
		case 38:
			ResetPower();
			
			GlobalData.activePower = 18;
			SpellButton.GetComponent<tk2dSprite>().color = Color.white;
			SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower-1];	
			AudioController.Play("CastSpell");
			break;
		case 39:
			ResetPower();
			
			GlobalData.activePower = 19;
			SpellButton.GetComponent<tk2dSprite>().color = Color.white;
			SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower-1];	
			AudioController.Play("CastSpell");
				
			break;
		case 40:
			ResetPower();
			
			GlobalData.activePower = 20;
			SpellButton.GetComponent<tk2dSprite>().color = Color.white;
			SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower-1];
			AudioController.Play("CastSpell");
				
			break;
		}
		
		
		//Mob damages
		switch(GameRPGData.damageDice[GameRPGData.mobDice[mobDiceChosen].dieDamage,diceFaceUp[2]-1])
		{
		// Mob damage codes use the same modifiers as the player's but play no attack sound; only
		// codes 7, 8 and 10 roar.
		case 1:
			modif_MobDamages = -80;
			break;
		case 2:
			modif_MobDamages = -20;
			break;
		case 3:
			modif_MobDamages = -10;
			break;
		case 4:
			modif_MobDamages = 0;
			break;
		case 5:
			modif_MobDamages = 10;
			break;
		case 6:
			modif_MobDamages = 20;
			break;
		case 7:
			modif_MobDamages = 50;
			AudioController.Play("Roar");
			break;
		case 8:
			modif_MobDamages = 100;
			AudioController.Play("Roar");
			break;
		case 9:
			modif_MobParade = true;
			modif_MobDamages = -40;
			AudioController.Play("Parry");
			break;
		case 10:
			modif_MobDamages = 20;
			modif_MobParade = true;
			AudioController.Play("Parry");
			AudioController.Play("Roar");
			break;
		}
		
		//Mob effects
		switch(GameRPGData.effectDice[GameRPGData.mobDice[mobDiceChosen].dieEffect,diceFaceUp[3]-1])
		{
		// Mob effects react to codes 1 to 4 as the player's do, to 6 for super parade, and to 41
		// to 50 for modif_MobVsType in the same odd-plus, even-minus pattern; any other code
		// leaves the mob unchanged.
		case 1:
			modif_MobAttack = modif_MobAttack+1;
			break;
		case 2:
			modif_MobAttack = modif_MobAttack-1;
			break;
		case 3:
			modif_MobDefense = modif_MobDefense+1;
			break;
		case 4:
			modif_MobDefense = modif_MobDefense-1;
			break;
		case 6:
			modif_MobSuperParade = true;
			break;
		case 41:
			modif_MobVsType[0] = 20;
			break;
		case 42:
			modif_MobVsType[0] = -20;
			break;
		case 43:
			modif_MobVsType[1] = 20;
			break;
		case 44:
			modif_MobVsType[1] = -20;
			break;
		case 45:
			modif_MobVsType[2] = 20;
			break;
		case 46:
			modif_MobVsType[2] = -20;
			break;
		case 47:
			modif_MobVsType[3] = 20;
			break;
		case 48:
			modif_MobVsType[3] = -20;
			break;
		case 49:
			modif_MobVsType[4] = 20;
			break;
		case 50:
			modif_MobVsType[4] = -20;
			break;
		}
		
		// Each bonus point is worth 10% of the base stat: bonus = round(base * (statBonus +
		// diceModifier) * 10 / 100). For ATTACK 50, ATTACK_BONUS 1 and modif_PlayerAttack 1 that
		// is round(50 * 20 / 100) = 10, so ATTACK_TOTAL is 60; a negative sum lowers the total.
		int diceBonusPlayerAttack = Mathf.RoundToInt((GlobalData.PLAYER_ATTACK * ((GlobalData.PLAYER_ATTACK_BONUS+modif_PlayerAttack)*10f))/100f);
		GlobalData.PLAYER_ATTACK_TOTAL = GlobalData.PLAYER_ATTACK + diceBonusPlayerAttack;
		
		int diceBonusPlayerDefense = Mathf.RoundToInt((GlobalData.PLAYER_DEFENSE * ((GlobalData.PLAYER_DEFENSE_BONUS+modif_PlayerDefense)*10f))/100f);
		GlobalData.PLAYER_DEFENSE_TOTAL = GlobalData.PLAYER_DEFENSE + diceBonusPlayerDefense;
		
		int diceBonusMobDefense = Mathf.RoundToInt((GlobalData.MOB_DEFENSE * ((GlobalData.MOB_DEFENSE_BONUS+modif_MobDefense)*10f))/100f);
		GlobalData.MOB_DEFENSE_TOTAL = GlobalData.MOB_DEFENSE + diceBonusMobDefense;
		
		int diceBonusMobAttack = Mathf.RoundToInt((GlobalData.MOB_ATTACK * ((GlobalData.MOB_ATTACK_BONUS+modif_MobAttack)*10f))/100f);
		GlobalData.MOB_ATTACK_TOTAL = GlobalData.MOB_ATTACK + diceBonusMobAttack;
	}
	
	/// <summary>
	/// Builds the mob sprite name from Zone, the zone number, a type word and the rank, adding Alt
	/// when GlobalData.VOID is set, and applies it to mobFigure from dataSprite. For zone 2, type
	/// 1, rank 3 with VOID the name is Zone2-Elemental3Alt. Types 6 and 7 drop the rank, types 8
	/// and 9 repeat the zone number and never take Alt, and any other type leaves the name empty.
	/// </summary>
	void ChangeSpriteAttackedMob(tk2dSpriteCollectionData dataSprite)
	{
		string spriteTemp = string.Empty;
		string altTemp = string.Empty;
		if (GlobalData.VOID)
			altTemp = "Alt";
		if (GlobalData.MOB_TYPE == 0)
		{
			spriteTemp = "Zone" + GlobalData.DUNGEON_ZONE + "-Basic" + GlobalData.MOB_RANK + altTemp;
		}
		else if (GlobalData.MOB_TYPE == 1)
		{
			spriteTemp = "Zone" + GlobalData.DUNGEON_ZONE + "-Elemental" + GlobalData.MOB_RANK + altTemp;
		}
		else if (GlobalData.MOB_TYPE == 2)
		{
			spriteTemp = "Zone" + GlobalData.DUNGEON_ZONE + "-Vampiric" + GlobalData.MOB_RANK + altTemp;
		}
		else if (GlobalData.MOB_TYPE == 3)
		{
			spriteTemp = "Zone" + GlobalData.DUNGEON_ZONE + "-Magical" + GlobalData.MOB_RANK + altTemp;
		}
		else if (GlobalData.MOB_TYPE == 4)
		{
			spriteTemp = "Zone" + GlobalData.DUNGEON_ZONE + "-Poisonous" + GlobalData.MOB_RANK + altTemp;
		}
		else if (GlobalData.MOB_TYPE == 5)
		{
			spriteTemp = "Zone" + GlobalData.DUNGEON_ZONE + "-Undead" + GlobalData.MOB_RANK + altTemp;
		}
		else if (GlobalData.MOB_TYPE == 6)
		{
			spriteTemp = "Zone" + GlobalData.DUNGEON_ZONE + "-Hidden1" + altTemp;
		}
		else if (GlobalData.MOB_TYPE == 7)
		{
			spriteTemp = "Zone" + GlobalData.DUNGEON_ZONE + "-Hidden2" + altTemp;
		}
		else if (GlobalData.MOB_TYPE == 8)
		{
			spriteTemp = "Zone" + GlobalData.DUNGEON_ZONE + "-Dragon" + GlobalData.DUNGEON_ZONE;
		}
		else if (GlobalData.MOB_TYPE == 9)
		{
			spriteTemp = "Zone" + GlobalData.DUNGEON_ZONE + "-Demon" + GlobalData.DUNGEON_ZONE;
		}
		
		mobFigure.GetComponent<tk2dSprite>().SetSprite(dataSprite, spriteTemp);
	}
	
	/// <summary>
	/// Swaps the textures on the four dice renderers: the current textures are captured and
	/// unloaded first, then new ones are loaded from Resources under Textures/ and assigned. The
	/// player's die entry comes from playerDiceSet, indexed by the chosen set and the class, and
	/// the mob's from mobDiceChosen, so both must be set before the call. A name that fails to load
	/// yields null from the as cast, and that null is assigned.
	/// </summary>
	void InitDicePlayer()
	{
        playerDamageTexture = dice[0].renderer.material.mainTexture;
        playerEffectTexture = dice[1].renderer.material.mainTexture;
        mobDamageTexture = dice[2].renderer.material.mainTexture;
        mobEffectTexture = dice[3].renderer.material.mainTexture;
		
        Resources.UnloadAsset(playerDamageTexture);
        Resources.UnloadAsset(playerEffectTexture);
        Resources.UnloadAsset(mobDamageTexture);
        Resources.UnloadAsset(mobEffectTexture);
		
		playerDamageTexture = Resources.Load("Textures/" + GameRPGData.playerDice[GlobalData.playerDiceSet[GlobalData.setDiceChosen,GlobalData.PLAYER_CLASSNUM]].materialDamage) as Texture;
		playerEffectTexture = Resources.Load("Textures/" + GameRPGData.playerDice[GlobalData.playerDiceSet[GlobalData.setDiceChosen,GlobalData.PLAYER_CLASSNUM]].materialEffect) as Texture;
		mobDamageTexture = Resources.Load("Textures/" + GameRPGData.mobDice[mobDiceChosen].materialDamage) as Texture;
		mobEffectTexture = Resources.Load("Textures/" + GameRPGData.mobDice[mobDiceChosen].materialEffect) as Texture;
		
		dice[0].renderer.material.mainTexture = playerDamageTexture;
		dice[1].renderer.material.mainTexture = playerEffectTexture;
		dice[2].renderer.material.mainTexture = mobDamageTexture;
		dice[3].renderer.material.mainTexture = mobEffectTexture;

	}
	
	/// <summary>
	/// Toggles the dice-set picker: the first call shows set1 and set2 and raises
	/// GlobalData.questionAsk, and the next hides them, clears the flag and also hides
	/// fondShowDice. While cantHitKey is set nothing toggles and the refusal sound plays.
	/// </summary>
	void ChooseDice()
	{
		if(cantHitKey == false)
		{
			AudioController.Play("Toggle");
			
			if(choosingSet == false)
			{
				GlobalData.questionAsk = true;
				choosingSet = true;
				
				set1.SetActive(true);
				set2.SetActive(true);
			}
			else
			{
				//make the fondShowDice invisible
				fondShowDice.SetActive(false);
				
				GlobalData.questionAsk = false;
				choosingSet = false;
				
				set1.SetActive(false);
				set2.SetActive(false);
			}
		}
		else
			AudioController.Play("NotGood");
	}
	
	/// <summary>
	/// Only number 2 selects the second set, at index 1 with icon sprite 51; any other value
	/// selects the first, at index 0 with sprite 50. Both branches set setDiceChosen and diceChosen
	/// before InitDicePlayer, recolour rarity unless cantRun is set, close the picker and save
	/// player prefs.
	/// </summary>
	void ChooseDiceSet(int number)
	{
		//make the fondShowDice invisible
		fondShowDice.SetActive(false);
		
		if(number == 2)
		{
			choosingSet = false;
			
			GlobalData.setDiceChosen = 1;
			diceSetIcon.GetComponent<tk2dSprite>().spriteId = 51;
			
			GlobalData.diceChosen = GlobalData.playerDiceSet[1,GlobalData.PLAYER_CLASSNUM];
			
			InitDicePlayer();
			
			if(!cantRun)
				ColorRarityPlayer();
			
			set1.SetActive(false);
			set2.SetActive(false);
			
			GlobalData.questionAsk = false;
			AudioController.Play("Click");
			SaveLevel.SavePlayerPrefs();
		}
		else
		{
			choosingSet = false;
			
			GlobalData.setDiceChosen = 0;
			diceSetIcon.GetComponent<tk2dSprite>().spriteId = 50;
			
			GlobalData.diceChosen = GlobalData.playerDiceSet[0,GlobalData.PLAYER_CLASSNUM];
			
			InitDicePlayer();
			
			if(!cantRun)
				ColorRarityPlayer();
			
			set1.SetActive(false);
			set2.SetActive(false);
			
			GlobalData.questionAsk = false;
			AudioController.Play("Click");
			SaveLevel.SavePlayerPrefs();
		}
	}
	
	/// <summary>
	/// Places every mob and item flagged for random placement onto free tiles. TestAvailableTiles
	/// fills the lists and orders the free tiles by spiral distance from the player; getSpace holds
	/// the still-unused positions in that order, so lower indexes are nearer tiles. Each placement
	/// removes its index from getSpace and adds one to counter, and the loop ends once counter
	/// reaches the number of objects.
	/// </summary>
	void CalcRandom()
	{
		dataToPlace.Clear();
		mobToPlace.Clear();
		mobLevels.Clear();
		
		//get the available tiles
		TestAvailableTiles();
		
		List<int> getSpace = new List<int>();
		getSpace.Clear();
		
		//get the number of objects
		int numberInLayer = dataToPlace.Count+mobToPlace.Count;
		
		//add all the indexes of the tiles in getSpace list
		for (int i = 0; i < compte; i++)
		{
			getSpace.Add (i);
		}
		
		int randomX = 0;
		int randomY = 0;
		
		int counter = 0;
		int chosenTempIndex = 0;
		
		int mobLevel = 1;
		
		
		// Mob levels are split into thirds of BOSSLEVEL; with BOSSLEVEL 30 the limits are 10 and
		// 20, so level 5 goes to section 1, 15 to section 2 and 25 to section 3.
		int mobLvlSecond = Mathf.RoundToInt(GlobalData.BOSSLEVEL/3f);
		int mobLvlThird = Mathf.RoundToInt((GlobalData.BOSSLEVEL/3f)*2f);
		
		int sectionToTriggerNormalMob = 0;
		
		
		while (counter != numberInLayer)
		{
			// Stops when no free tile remains, leaving any objects still in the lists unplaced,
			// with their original cells already set to 0-0-0-1.
			if(getSpace.Count == 0)
				break;
			
			// ra is a third of the remaining tiles rounded up, and ra2 and ra3 mark two and three
			// thirds, each clamped to between 1 and Count - 1. Picks are 1-based and Range
			// excludes its maximum, so with 30 tiles (ra 10, ra2 20, ra3 29) the near band covers
			// indexes 0 to 8, the middle 9 to 18 and the far 19 to 27. With one tile all three are
			// 1, and Range(1, 1) returns 1, which is index 0.
			var RangeTemp = Mathf.Ceil(getSpace.Count/3f);
			
			int ra = (int)Mathf.RoundToInt(RangeTemp);
			int ra2 = (ra+ra);
			
			ra2 = ra2 >= getSpace.Count ? getSpace.Count-1 : ra2;
			ra2 = ra2 < 1 ? 1 : ra2;
			int ra3 = ra2+ra;
			ra3 = ra3 >= getSpace.Count ? getSpace.Count-1 : ra3;
			ra3 = ra3 < 1 ? 1 : ra3;
			
			chosenTempIndex = UnityEngine.Random.Range(1, ra);
			randomX = availableTilesX[getSpace[chosenTempIndex-1]];
            randomY = availableTilesY[getSpace[chosenTempIndex - 1]];

			// Mobs are placed in list order, one per pass, each in the band picked by its level,
			// so higher-level mobs land farther from the player.
			if(mobToPlace.Count != 0)
			{
				mobLevel = mobLevels[0];
				
				if(mobLevel <= mobLvlSecond)
					sectionToTriggerNormalMob = 1;
				if(mobLevel > mobLvlSecond && mobLevel <= mobLvlThird)
					sectionToTriggerNormalMob = 2;
				if(mobLevel > mobLvlThird)
					sectionToTriggerNormalMob = 3;
					
				
				//section 1 - first part of the available tiles
				//section 2 - middle part
				//section 3 - last part
				bool isNotOk = false;
				
				switch(sectionToTriggerNormalMob)
				{
				// Section 1 keeps the near-band pick drawn above, while sections 2 and 3 draw
				// again from their own bands.
				case 1:
					LevelData.dataObjectsLayer[randomX,randomY] = mobToPlace[0];
					
					mobToPlace.RemoveAt(0);
					mobLevels.RemoveAt(0);
				
					getSpace.RemoveAt(chosenTempIndex-1);
					counter = counter+1;
					
					isNotOk = true;
					break;
					
				case 2:
					chosenTempIndex = UnityEngine.Random.Range(ra, ra2);
		            randomX = availableTilesX[getSpace[chosenTempIndex - 1]];
			        randomY = availableTilesY[getSpace[chosenTempIndex - 1]];
					
					LevelData.dataObjectsLayer[randomX,randomY] = mobToPlace[0];
					
					mobToPlace.RemoveAt(0);
					mobLevels.RemoveAt(0);
				
					getSpace.RemoveAt(chosenTempIndex-1);
					counter = counter+1;
					
					isNotOk = true;
					break;
					
				case 3:
					chosenTempIndex = UnityEngine.Random.Range(ra2, ra3);
					randomX = availableTilesX[getSpace[chosenTempIndex - 1]];
					randomY = availableTilesY[getSpace[chosenTempIndex - 1]];
					
					LevelData.dataObjectsLayer[randomX,randomY] = mobToPlace[0];
					
					mobToPlace.RemoveAt(0);
					mobLevels.RemoveAt(0);
				
					getSpace.RemoveAt(chosenTempIndex-1);
					counter = counter+1;
					
					isNotOk = true;
					break;
				}
				
				if(!isNotOk)
				{
					chosenTempIndex = UnityEngine.Random.Range(1, ra3);
		            randomX = availableTilesX[getSpace[chosenTempIndex - 1]];
			        randomY = availableTilesY[getSpace[chosenTempIndex - 1]];
					
					LevelData.dataObjectsLayer[randomX,randomY] = mobToPlace[0];
					
					mobToPlace.RemoveAt(0);
					mobLevels.RemoveAt(0);
				
					getSpace.RemoveAt(chosenTempIndex-1);
					counter = counter+1;	
				}
			}

			// In the same pass one item may also be placed, anywhere from index 0 to ra3 - 2 of
			// getSpace.
			if(dataToPlace.Count != 0)
			{
				chosenTempIndex = UnityEngine.Random.Range(1, ra3);
				randomX = availableTilesX[getSpace[chosenTempIndex - 1]];
				randomY = availableTilesY[getSpace[chosenTempIndex - 1]];
	
				LevelData.dataObjectsLayer[randomX,randomY] = dataToPlace[0];
				
				dataToPlace.RemoveAt(0);
				
				getSpace.RemoveAt(chosenTempIndex-1);
				counter = counter+1;
			}
		}
	}

	/// <summary>
	/// Scans the grid in two passes. The first counts free cells: no solid tile, a special tile
	/// other than 1 or 2, not the player, and not a mob or item whose values[3] is 0. It also lifts
	/// mobs and items whose values[3] is 1 into mobToPlace, mobLevels and dataToPlace, and records
	/// the player's position. The second walks a spiral out from the player and appends each free
	/// cell to availableTilesX and availableTilesY, with compte counting them, until as many have
	/// been found as the first pass counted.
	/// </summary>
	void TestAvailableTiles()
	{
		availableTilesX = new int[(GlobalData.COLUMNS-2)*(GlobalData.ROWS-2)];
		availableTilesY = new int[(GlobalData.COLUMNS-2)*(GlobalData.ROWS-2)];
		
		// testLayer is a doubled grid whose centre (COLUMNS+1, ROWS+1) stands for the player's
		// cell, so the spiral can reach every board cell whichever corner the player stands in.
		testLayer = new bool[(GlobalData.COLUMNS*2)+2,(GlobalData.ROWS*2)+2];
		
		//set the direction first
		dir = 1; //1, 2, 3, 4

		//set the first tile
		compte = 0;

        int test_x = 0;
        int test_y = 0;
		
		xtest = GlobalData.COLUMNS+1;
		ytest = GlobalData.ROWS+1;
		
		//how many recorded?
		int number = 0; 
		for (int i = 0; i < GlobalData.COLUMNS; i++) 
		{
			for (int w = 0; w < GlobalData.ROWS; w++) 
			{
				// The checks below read indexValues and values as set by testValues for this cell.
				testValues(i,w);
				
				if(LevelData.dataTilesLayer[i,w] == false)
				{
					if(LevelData.dataSpecialTilesLayer[i,w] != 1 && LevelData.dataSpecialTilesLayer[i,w] != 2)
					{	
						if(indexValues[0] != "PLAYER")	
						{	
							// Mobs and items lifted for random placement count as free, because
							// their cells are emptied just below.
							if(indexValues[0] != "MOB" || values[3] != 0)
							{
								if(indexValues[0] != "ITEM" || values[3] != 0)
									number = number+1;
							}
						}
					}
				}
				
				//check if item of player..OR item to be placed randomly (0-0-0-1)
				if(indexValues[0] == "MOB" && values[3] == 1)
				{
					mobToPlace.Add(LevelData.dataObjectsLayer[i,w]);
					mobLevels.Add(values[2]);
					
					// The cell is set to 0-0-0-1 so the lifted object exists only where CalcRandom
					// places it.
					LevelData.dataObjectsLayer[i,w] = "0-0-0-1";
				}
				else if(indexValues[0] == "ITEM" && values[3] == 1)
				{
					dataToPlace.Add(LevelData.dataObjectsLayer[i,w]);
					
					LevelData.dataObjectsLayer[i,w] = "0-0-0-1";
				}
				else if(indexValues[0] == "PLAYER")
				{
					GlobalData.PlayerPosX = i;
					GlobalData.PlayerPosY = w;
				}
			}
		}//END FOR
		
		int testX = GlobalData.PlayerPosX;
		int testY = GlobalData.PlayerPosY;
		
		//first reset all test cases
		for(int i=0;i<=(GlobalData.COLUMNS*2);i++)
		{
			for(int w=0;w<=(GlobalData.ROWS*2);w++)
			{
				testLayer[i,w] = false;	
			}
		}
		
		//xy in middle
		testLayer[GlobalData.COLUMNS+1,GlobalData.ROWS+1] = true;
		
		//reset this for testing valid or invalid
		test_x = -GlobalData.COLUMNS+testX-1;
		test_y = -GlobalData.ROWS+testY-1;
		
		//test if there is any available cells
		while(number != 0)
		{
			//change the direction or continue this direction
			TestDir();
			
			//remember that this tile has been tested
			testLayer[xtest,ytest] = true;

			//get the new test calculated
			test_x = xtest - GlobalData.COLUMNS + testX - 1;
			// Subtracting COLUMNS and ROWS and adding the player position maps a spiral cell to
			// the board, so the centre maps to the player's own cell.
			test_y = ytest - GlobalData.ROWS + testY - 1;
			
			//check if we are not off the worklayer (needed to calc properly a certain tiles)
			
			//first verify
			if(test_x < 0)
			{
				// Spiral cells that fall outside the board are clamped to the nearest edge cell.
				test_x = 0;
			}
			if(test_y < 0)
			{
				test_y = 0;
			}
			if(test_x > GlobalData.COLUMNS-1)
			{
				test_x = GlobalData.COLUMNS-1;
			}
			if(test_y > GlobalData.ROWS-1)
			{
				test_y = GlobalData.ROWS-1;
			}
			
			testValues(test_x,test_y);
			
			if(LevelData.dataTilesLayer[test_x,test_y] == false)
			{
				if(LevelData.dataSpecialTilesLayer[test_x,test_y] != 1 && LevelData.dataSpecialTilesLayer[test_x,test_y] != 2)
				{
					if(indexValues[0] != "PLAYER")	
					{
						if(indexValues[0] != "MOB" || values[3] != 0)
						{
							if(indexValues[0] != "ITEM" || values[3] != 0)
							{	
								// Entries are appended in spiral order, which CalcRandom uses to
								// place objects by distance.
								availableTilesX[compte] = test_x;
								availableTilesY[compte] = test_y;
								compte = compte +1;
								
								number = number-1;
							}
						}
					}
				}
			}
		}//END WHILE (NUMBER OF AVAILABLE CELLS)
	}//END TESTAVAILABLETILES
	
	/// <summary>
	/// Advances xtest and ytest by one cell of a square spiral over testLayer: dir 1 steps +x, 2
	/// steps -y, 3 steps -x and 4 steps +y. Landing on an untested cell turns to the next
	/// direction, with 5 wrapping to 1. Landing on a tested cell slides diagonally to the outer
	/// neighbour when that neighbour is untested and keeps the direction. From the centre the first
	/// eight cells are (+1,0), (+1,-1), (0,-1), (-1,-1), (-1,0), (-1,+1), (0,+1) and (+1,+1). The
	/// caller marks each returned cell in testLayer, which the turning test depends on.
	/// </summary>
	void TestDir()
	{
		if(dir == 5)
			dir = 1;
		
		if(dir == 0)
			dir = 4;
		
		switch (dir)
		{
			case 1:
			xtest = xtest+1;
			if(testLayer[xtest,ytest] == false)
			{
				dir = dir+1;
			}
			//check if the tile ahead is not tested
			else
			{
				if(testLayer[xtest-1,ytest+1] == false)
				{
					xtest = xtest-1;
					ytest = ytest+1;
				}
			}
		break;
			case 2:
			ytest = ytest-1;
			if(testLayer[xtest,ytest] == false)
			{
				dir = dir+1;
			}
			else
			{
				if(testLayer[xtest+1,ytest+1] == false)
				{
					ytest = ytest+1;
					xtest = xtest+1;
				}
			}
		break;
			case 3:
			xtest = xtest-1;
			if(testLayer[xtest,ytest] == false)
			{
				dir = dir+1;
			}
			else
			{
				if(testLayer[xtest+1,ytest-1] == false)
				{
					xtest = xtest+1;
					ytest = ytest-1;
				}
			}
		break;
			case 4:
			ytest = ytest+1;
			if(testLayer[xtest,ytest] == false)
			{
				dir = dir+1;
			}
			else
			{
				if(testLayer[xtest-1,ytest-1] == false)
				{
					ytest = ytest-1;
					xtest = xtest-1;
				}
			}
		break;
		}
	}//END TESTDIR FUNCTION
	
	
	/// <summary>
	/// When the cell's special tile is 3, TestFire gets one step fewer and fireOffPlayer runs after
	/// it; otherwise TestFire gets the full toMove.
	/// </summary>
	void TestWater(int x, int y, int toMove)
	{
		if(LevelData.dataSpecialTilesLayer[x,y] == 3)
		{
			TestFire(toMove-1);
			fireOffPlayer();
		}
		else
			TestFire(toMove);
	}
	
	
	/// <summary>
	/// Walks path steps 1 to toMove in aPathX and aPathY, skipping index 0; each step onto special
	/// tile 3 calls fireOffPlayer, and any other step calls TestFire(1).
	/// </summary>
	void TestClickWater(int x, int y, int toMove)
	{
			for (int i=1;i<=toMove;i++)
			{
				if(LevelData.dataSpecialTilesLayer[aPathX[i],aPathY[i]] == 3)
				{
					fireOffPlayer();
				}
				else
					TestFire(1);
			}
	}

	/// <summary>
	/// Looks for a monster ready to attack; the loop keeps the last one in listMonsters with
	/// mobState 3 and mobAttack set. If one is found and no fight is running, the board position is
	/// set to that monster, firstHit and cantRun are raised, and StartAttack begins the fight at
	/// its location.
	/// </summary>
	void MoveMonsters()
	{
		int counter = -1;
		bool moveit = false;
		
		for(int i=0; i < listMonsters.Count; i++)
		{
			if(listMonsters[i].mobState == 3 && listMonsters[i].mobAttack == true)
			{
				counter = i;
				moveit = true;
			}
		}
		
		// counter stays -1 only when moveit is false, so listMonsters is indexed only after a
		// monster was found.
		if(moveit == true & inFight == false)
		{
			attackClicked = false;
			AudioController.Play("MoveMob");
			GlobalData.boardX = listMonsters[counter].locX;
			GlobalData.boardY = listMonsters[counter].locY;
			
			firstHit = true;
			cantRun = true;
			
			StartAttack(listMonsters[counter].locX,listMonsters[counter].locY);
		}
	}
}
