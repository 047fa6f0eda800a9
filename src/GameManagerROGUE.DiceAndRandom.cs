/*
 * Resolves a combat round from four dice, lets the player switch between two dice sets and shows
 * them on the dice, names the sprite of the attacked mob, and scatters movable mobs and items over
 * free tiles. CalcDice reads the rolled faces and the chosen dice to set fight modifiers, then
 * recomputes the attack and defense totals in GlobalData. ChooseDice opens the set picker;
 * ChooseDiceSet stores the choice, reloads dice textures through InitDicePlayer and saves.
 * CalcRandom calls TestAvailableTiles, which uses TestDir to list free tiles in a spiral out from
 * the player, then places higher-level mobs farther out. The remaining methods route special tile
 * code 3 to the fire handling and start an attack by a ready monster.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class GameManagerROGUE : MonoBehaviour
{
    /// <summary>
    /// Turns the four rolled faces into combat modifiers. diceFaceUp is 1-based: index 0 is player
    /// damage, 1 player effect, 2 mob damage and 3 mob effect. The die's dieDamage or dieEffect
    /// picks the row of damageDice or effectDice, face minus 1 picks the column, and the code found
    /// there picks the case. A code with no case leaves every modifier as it was. The method ends
    /// by recomputing the four attack and defense totals in GlobalData from the adjusted modifiers.
    /// </summary>
    void CalcDice()
    {
        /* PLAYER DAMAGE */
        switch (GameRPGData.damageDice[GameRPGData.playerDice[GlobalData.diceChosen].dieDamage, diceFaceUp[0] - 1])
        {
            // Damage code 1 is the worst result, -80, and plays only the fumble sound, with no
            // class attack sound.
            case 1:
                modif_PlayerDamages = -80;
                AudioController.Play("Fumble");
                break;

            // Codes 2 to 8 differ only in the damage modifier (-20, -10, 0, +10, +20, +50, +100).
            // All of them share the class attack sound, whose name is built from PLAYER_CLASSNUM;
            // for example, class 2 plays "Attack2".
            case 2:
                modif_PlayerDamages = -20;
                AudioObject Attack2sound = AudioController.Play("Attack" + GlobalData.PLAYER_CLASSNUM);
                // Play can return null, so the pitch is set only when a sound object came back.
                if (Attack2sound != null)
                {
                    // Random.Range with int arguments excludes the upper bound, so the pitch
                    // offset runs from -10 to 10 inclusive before AudioObject.TransformPitch
                    // converts it.
                    int pitch2 = UnityEngine.Random.Range(-10, 11);
                    Attack2sound.audio.pitch = AudioObject.TransformPitch(pitch2);
                }
                break;

            case 3:
                modif_PlayerDamages = -10;
                AudioObject Attack3sound = AudioController.Play("Attack" + GlobalData.PLAYER_CLASSNUM);
                if (Attack3sound != null)
                {
                    int pitch3 = UnityEngine.Random.Range(-10, 11);
                    Attack3sound.audio.pitch = AudioObject.TransformPitch(pitch3);
                }
                break;

            case 4:
                modif_PlayerDamages = 0;
                AudioObject Attack4sound = AudioController.Play("Attack" + GlobalData.PLAYER_CLASSNUM);
                if (Attack4sound != null)
                {
                    int pitch4 = UnityEngine.Random.Range(-10, 11);
                    Attack4sound.audio.pitch = AudioObject.TransformPitch(pitch4);
                }
                break;

            case 5:
                modif_PlayerDamages = 10;
                AudioObject Attack5sound = AudioController.Play("Attack" + GlobalData.PLAYER_CLASSNUM);
                if (Attack5sound != null)
                {
                    int pitch5 = UnityEngine.Random.Range(-10, 11);
                    Attack5sound.audio.pitch = AudioObject.TransformPitch(pitch5);
                }
                break;

            case 6:
                modif_PlayerDamages = 20;
                AudioObject Attack6sound = AudioController.Play("Attack" + GlobalData.PLAYER_CLASSNUM);
                if (Attack6sound != null)
                {
                    int pitch6 = UnityEngine.Random.Range(-10, 11);
                    Attack6sound.audio.pitch = AudioObject.TransformPitch(pitch6);
                }
                break;

            case 7:
                modif_PlayerDamages = 50;
                AudioObject Attack7sound = AudioController.Play("Attack" + GlobalData.PLAYER_CLASSNUM);
                if (Attack7sound != null)
                {
                    int pitch7 = UnityEngine.Random.Range(-10, 11);
                    Attack7sound.audio.pitch = AudioObject.TransformPitch(pitch7);
                }
                break;

            case 8:
                modif_PlayerDamages = 100;
                AudioObject Attack8sound = AudioController.Play("Attack" + GlobalData.PLAYER_CLASSNUM);
                if (Attack8sound != null)
                {
                    int pitch8 = UnityEngine.Random.Range(-10, 11);
                    Attack8sound.audio.pitch = AudioObject.TransformPitch(pitch8);
                }
                break;

            // Codes 9 and 10 both set the parry flag. Code 9 pays for it with -40 damage; code 10
            // keeps +20 and plays both the parry sound and the class attack sound.
            case 9:
                modif_PlayerParade = true;
                modif_PlayerDamages = -40;
                AudioController.Play("Parry");
                break;

            case 10:
                modif_PlayerDamages = 20;
                modif_PlayerParade = true;
                AudioController.Play("Parry");
                AudioObject Parry10sound = AudioController.Play("Attack" + GlobalData.PLAYER_CLASSNUM);
                if (Parry10sound != null)
                {
                    int pitch10 = UnityEngine.Random.Range(-10, 11);
                    Parry10sound.audio.pitch = AudioObject.TransformPitch(pitch10);
                }
                break;
        }

        /* PLAYER EFFECT */
        switch (GameRPGData.effectDice[GameRPGData.playerDice[GlobalData.diceChosen].dieEffect, diceFaceUp[1] - 1])
        {
            // Attack and defense effects add to the existing modif values rather than replacing
            // them, so repeated results stack. The totals at the end turn each step into 10
            // percent of the base stat.
            case 1:
                modif_PlayerAttack = modif_PlayerAttack + 1;
                break;
            case 2:
                modif_PlayerAttack = modif_PlayerAttack - 1;
                break;
            case 3:
                modif_PlayerDefense = modif_PlayerDefense + 1;
                break;
            case 4:
                modif_PlayerDefense = modif_PlayerDefense - 1;
                break;
            case 5:
                modif_FirstStrike = true;
                break;
            case 6:
                // Gold and piety gain a flat 10 each and are clamped at 999. The stats panel is
                // refreshed at once because these change GlobalData directly rather than a fight
                // modifier.
                GlobalData.PLAYER_GOLD += 10;
                if (GlobalData.PLAYER_GOLD > 999) GlobalData.PLAYER_GOLD = 999;
                UIManagerROGUE.Instance.UpdatePlayerStats();
                UIManagerROGUE.Instance.ShowOverBonus(80);               
                AudioController.Play("Coins");
                break;
            case 7:
                GlobalData.PLAYER_PIETY += 10;
                if (GlobalData.PLAYER_PIETY > 999) GlobalData.PLAYER_PIETY = 999;
                UIManagerROGUE.Instance.UpdatePlayerStats();
                UIManagerROGUE.Instance.ShowOverBonus(11);
                AudioController.Play("Benediction");
                break;
            case 8:
                modif_healinfight = true;
                break;
            case 9:
                // Mana rises by a quarter of its current value, rounded, then is capped at
                // PLAYER_MANAMAX. For example, 40 mana gains 10, and 0 mana gains nothing.
                GlobalData.PLAYER_MANA += Mathf.RoundToInt(GlobalData.PLAYER_MANA * 25f / 100f);
                if (GlobalData.PLAYER_MANA > GlobalData.PLAYER_MANAMAX) GlobalData.PLAYER_MANA = GlobalData.PLAYER_MANAMAX;
                UIManagerROGUE.Instance.UpdatePlayerStats();
                AudioController.Play("Mana");
                break;
            case 10:
                modif_PlayerSuperParade = true;
                break;
            case 11:
                // Codes 11 to 20 come in pairs, one pair for each index 0 to 4 of
                // modif_PlayerVsType: odd codes set +20 and even codes set -20. These are
                // assignments, so a later result replaces the value instead of adding to it.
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
            case 21:
                // Codes 21 to 40 select active power code minus 20, that is 1 to 20. ResetPower
                // runs first, then the spell button turns white and the selected-spell sprite is
                // read from numberShowSpell at activePower minus 1, so that array needs at least
                // 20 entries.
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
                SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower - 1];
                AudioController.Play("CastSpell");
                break;
            case 23:
                ResetPower();
                GlobalData.activePower = 3;
                SpellButton.GetComponent<tk2dSprite>().color = Color.white;
                SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower - 1];
                AudioController.Play("CastSpell");
                break;
            case 24:
                ResetPower();
                GlobalData.activePower = 4;
                SpellButton.GetComponent<tk2dSprite>().color = Color.white;
                SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower - 1];
                AudioController.Play("CastSpell");
                break;
            case 25:
                ResetPower();
                GlobalData.activePower = 5;
                SpellButton.GetComponent<tk2dSprite>().color = Color.white;
                SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower - 1];
                AudioController.Play("CastSpell");
                break;
            case 26:
                ResetPower();
                GlobalData.activePower = 6;
                SpellButton.GetComponent<tk2dSprite>().color = Color.white;
                SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower - 1];
                AudioController.Play("CastSpell");
                break;
            case 27:
                ResetPower();
                GlobalData.activePower = 7;
                SpellButton.GetComponent<tk2dSprite>().color = Color.white;
                SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower - 1];
                AudioController.Play("CastSpell");
                break;
            case 28:
                ResetPower();
                GlobalData.activePower = 8;
                SpellButton.GetComponent<tk2dSprite>().color = Color.white;
                SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower - 1];
                AudioController.Play("CastSpell");
                break;
            case 29:
                ResetPower();
                GlobalData.activePower = 9;
                SpellButton.GetComponent<tk2dSprite>().color = Color.white;
                SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower - 1];
                AudioController.Play("CastSpell");
                break;
            case 30:
                ResetPower();
                GlobalData.activePower = 10;
                SpellButton.GetComponent<tk2dSprite>().color = Color.white;
                SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower - 1];
                AudioController.Play("CastSpell");
                break;
            case 31:
                ResetPower();
                GlobalData.activePower = 11;
                SpellButton.GetComponent<tk2dSprite>().color = Color.white;
                SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower - 1];
                AudioController.Play("CastSpell");
                break;
            case 32:
                ResetPower();
                GlobalData.activePower = 12;
                SpellButton.GetComponent<tk2dSprite>().color = Color.white;
                SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower - 1];
                AudioController.Play("CastSpell");
                break;
            case 33:
                ResetPower();
                GlobalData.activePower = 13;
                SpellButton.GetComponent<tk2dSprite>().color = Color.white;
                SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower - 1];
                AudioController.Play("CastSpell");
                break;
            case 34:
                ResetPower();
                GlobalData.activePower = 14;
                SpellButton.GetComponent<tk2dSprite>().color = Color.white;
                SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower - 1];
                AudioController.Play("CastSpell");
                break;
            case 35:
                ResetPower();
                GlobalData.activePower = 15;
                SpellButton.GetComponent<tk2dSprite>().color = Color.white;
                SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower - 1];
                AudioController.Play("CastSpell");
                break;
            case 36:
                ResetPower();
                GlobalData.activePower = 16;
                SpellButton.GetComponent<tk2dSprite>().color = Color.white;
                SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower - 1];
                AudioController.Play("CastSpell");
                break;
            case 37:
                ResetPower();
                GlobalData.activePower = 17;
                SpellButton.GetComponent<tk2dSprite>().color = Color.white;
                SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower - 1];
                AudioController.Play("CastSpell");
                break;
            case 38:
                ResetPower();
                GlobalData.activePower = 18;
                SpellButton.GetComponent<tk2dSprite>().color = Color.white;
                SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower - 1];
                AudioController.Play("CastSpell");
                break;
            case 39:
                ResetPower();
                GlobalData.activePower = 19;
                SpellButton.GetComponent<tk2dSprite>().color = Color.white;
                SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower - 1];
                AudioController.Play("CastSpell");
                break;
            case 40:
                ResetPower();
                GlobalData.activePower = 20;
                SpellButton.GetComponent<tk2dSprite>().color = Color.white;
                SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower - 1];
                AudioController.Play("CastSpell");
                break;
        }      

        /* MOB DAMAGE */
        switch (GameRPGData.damageDice[GameRPGData.mobDice[mobDiceChosen].dieDamage, diceFaceUp[2] - 1])
        {
            // Mob damage codes carry the same modifiers as the player's. Only the strong results
            // 7, 8 and 10 play a roar, and no class sound is involved.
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

        /* MOB EFFECT */
        switch (GameRPGData.effectDice[GameRPGData.mobDice[mobDiceChosen].dieEffect, diceFaceUp[3] - 1])
        {
            // The mob effect table uses its own set of codes: 1 to 4 as for the player, 6 for
            // super parade, and 41 to 50 for the five vs-type pairs. Any other code, including the
            // player's gold, piety, mana and spell codes, does nothing for the mob.
            case 1:
                modif_MobAttack = modif_MobAttack + 1;
                break;
            case 2:
                modif_MobAttack = modif_MobAttack - 1;
                break;
            case 3:
                modif_MobDefense = modif_MobDefense + 1;
                break;
            case 4:
                modif_MobDefense = modif_MobDefense - 1;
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

        /* ALL */

        var bonus_modif_total = Mathf.RoundToInt(GlobalData.PLAYER_ATTACK * ((GlobalData.PLAYER_ATTACK_BONUS + modif_PlayerAttack) * 10f) / 100f);
        // Each total is the base plus the base times (bonus + modifier) times 10 percent, rounded.
        // For example, attack 50 with bonus 1 and modifier +1 gives 50 * 20 / 100 = 10, so the
        // total is 60. A negative sum lowers the total in the same way.
        GlobalData.PLAYER_ATTACK_TOTAL = GlobalData.PLAYER_ATTACK + bonus_modif_total;

        // Player defense and both mob totals use the same formula, each with its own bonus and
        // modifier.
        var bonus_modif_total_defense = Mathf.RoundToInt(GlobalData.PLAYER_DEFENSE * ((GlobalData.PLAYER_DEFENSE_BONUS + modif_PlayerDefense) * 10f) / 100f);
        GlobalData.PLAYER_DEFENSE_TOTAL = GlobalData.PLAYER_DEFENSE + bonus_modif_total_defense;

        var bonus_modif_mod_act_defense = Mathf.RoundToInt(GlobalData.MOB_DEFENSE * ((GlobalData.MOB_DEFENSE_BONUS + modif_MobDefense) * 10f) / 100f);
        GlobalData.MOB_DEFENSE_TOTAL = GlobalData.MOB_DEFENSE + bonus_modif_mod_act_defense;

        var bonus_modif_mod_act_attack = Mathf.RoundToInt(GlobalData.MOB_ATTACK * ((GlobalData.MOB_ATTACK_BONUS + modif_MobAttack) * 10f) / 100f);
        GlobalData.MOB_ATTACK_TOTAL = GlobalData.MOB_ATTACK + bonus_modif_mod_act_attack;
    }

    /// <summary>
    /// Builds the sprite name for the current mob from its zone, type and rank and sets it on
    /// mobFigure from the given collection. For example, zone 2, type 1, rank 3 in the void gives
    /// "Zone2-Elemental3Alt".
    /// </summary>
    private void ChangeSpriteAttackedMob(tk2dSpriteCollectionData dataSprite)
    {
        string idOne = string.Empty;
        string inVoid = string.Empty;

        // Being in the void only adds the "Alt" suffix. Types 8 and 9 never read it.
        if (GlobalData.VOID == true)
        {
            inVoid = "Alt";
        }

        if (GlobalData.MOB_TYPE == 0)
        {
	        idOne = "Zone" + GlobalData.MOB_ZONE + "-Basic" + GlobalData.MOB_RANK + inVoid;
        }
        else if (GlobalData.MOB_TYPE == 1)
        {
	        idOne = "Zone" + GlobalData.MOB_ZONE + "-Elemental" + GlobalData.MOB_RANK + inVoid;
        }
         else if (GlobalData.MOB_TYPE == 2)
        {
	        idOne = "Zone" + GlobalData.MOB_ZONE + "-Vampiric" + GlobalData.MOB_RANK + inVoid;
        }
        else if (GlobalData.MOB_TYPE == 3)
        {
	        idOne = "Zone" + GlobalData.MOB_ZONE + "-Magical" + GlobalData.MOB_RANK + inVoid;
        }
        else if (GlobalData.MOB_TYPE == 4)
        {
	        idOne = "Zone" + GlobalData.MOB_ZONE + "-Poisonous" + GlobalData.MOB_RANK + inVoid;
        }
        else if (GlobalData.MOB_TYPE == 5)
        {
	        idOne = "Zone" + GlobalData.MOB_ZONE + "-Undead" + GlobalData.MOB_RANK + inVoid;
        }
        else if (GlobalData.MOB_TYPE == 6)
        {
	        // Types 6 and 7 have one sprite per zone and take no rank.
	        idOne = "Zone" + GlobalData.MOB_ZONE + "-Hidden1" + inVoid;
        }
        else if (GlobalData.MOB_TYPE == 7)
        {
	        idOne = "Zone" + GlobalData.MOB_ZONE + "-Hidden2" + inVoid;
        }
        else if (GlobalData.MOB_TYPE == 8)
        {
	        // Types 8 and 9 repeat the zone number where the other types put the rank, so zone 3
	        // gives "Zone3-Dragon3".
	        idOne = "Zone" + GlobalData.MOB_ZONE + "-Dragon" + GlobalData.MOB_ZONE;
        }
        else if (GlobalData.MOB_TYPE == 9)
        {
	        idOne = "Zone" + GlobalData.MOB_ZONE + "-Demon" + GlobalData.MOB_ZONE;
        }


        // A MOB_TYPE outside 0 to 9 reaches SetSprite with the empty name.
        mobFigure.GetComponent<tk2dSprite>().SetSprite(dataSprite, idOne);
    }

    /// <summary>
    /// Replaces the textures on the four dice: slots 0 and 1 take the player's damage and effect
    /// faces, and slots 2 and 3 take the mob's. The player's die is looked up in playerDiceSet by
    /// the chosen set and class, so setDiceChosen must be set before the call.
    /// </summary>
    private void InitDicePlayer()
    {
        // Recover init texture
        playerDamageTexture = dice[0].renderer.material.mainTexture;
        playerEffectTexture = dice[1].renderer.material.mainTexture;
        mobDamageTexture = dice[2].renderer.material.mainTexture;
        mobEffectTexture = dice[3].renderer.material.mainTexture;

        // The textures that were on the dice are unloaded before the replacements load, so the old
        // ones do not stay in memory after each change of dice.
        Resources.UnloadAsset(playerDamageTexture);
        Resources.UnloadAsset(playerEffectTexture);
        Resources.UnloadAsset(mobDamageTexture);
        Resources.UnloadAsset(mobEffectTexture);      

        ///// Recover texture from RPGDATA ///////////////
        playerDamageTexture = Resources.Load("Textures/" + GameRPGData.playerDice[GlobalData.playerDiceSet[GlobalData.setDiceChosen, GlobalData.PLAYER_CLASSNUM]].materialDamage) as Texture;
        // Texture names come from the die data and are loaded from the Textures folder of
        // Resources. A name that fails to load gives null through the as cast.
        playerEffectTexture = Resources.Load("Textures/" + GameRPGData.playerDice[GlobalData.playerDiceSet[GlobalData.setDiceChosen, GlobalData.PLAYER_CLASSNUM]].materialEffect) as Texture;
        mobDamageTexture = Resources.Load("Textures/" + GameRPGData.mobDice[mobDiceChosen].materialDamage) as Texture;
        mobEffectTexture = Resources.Load("Textures/" + GameRPGData.mobDice[mobDiceChosen].materialEffect) as Texture;

        // PUT THE TEXTURE ---------------------
        dice[0].renderer.material.mainTexture = playerDamageTexture;
        // Assigning mainTexture on each renderer's material is what makes the new faces visible.
        dice[1].renderer.material.mainTexture = playerEffectTexture;
        dice[2].renderer.material.mainTexture = mobDamageTexture;
        dice[3].renderer.material.mainTexture = mobEffectTexture;
    }

    /// <summary>
    /// Toggles the dice-set picker. While it is open, GlobalData.questionAsk is true and both set
    /// buttons are shown; a second call closes it and also hides fondShowDice. If cantHitKey is
    /// set, nothing changes and only the refusal sound plays.
    /// </summary>
    private void ChooseDice()
    {
        if (!cantHitKey)
        {
            AudioController.Play("Toggle");

            if (!choosingSet)
            {
                GlobalData.questionAsk = true;

                choosingSet = true;
                set1.SetActive(true);
                set2.SetActive(true);
            }
            else
            {
                fondShowDice.SetActive(false);

                GlobalData.questionAsk = false;
                choosingSet = false;
                set1.SetActive(false);
                set2.SetActive(false);
            }
        }
        else
        {
            AudioController.Play("NotGood");
        }
    }

    /// <summary>
    /// Applies a set choice. A number of 2 selects set index 1 with icon sprite 51, and any other
    /// value selects index 0 with sprite 50. Both branches reload the dice textures, close the
    /// picker, clear questionAsk and save the player prefs so the choice is kept.
    /// </summary>
    private void ChooseDiceSet(int number)
    {
        fondShowDice.SetActive(false);
        if (number == 2)
        {
            choosingSet = false;

            GlobalData.setDiceChosen = 1;
            diceSetIcon.GetComponent<tk2dSprite>().spriteId = 51;
            // diceChosen and setDiceChosen are set together here. CalcDice reads diceChosen and
            // InitDicePlayer reads setDiceChosen, so both end up using the same die.
            GlobalData.diceChosen = GlobalData.playerDiceSet[1, GlobalData.PLAYER_CLASSNUM];

            InitDicePlayer();
            // ColorRarityPlayer is skipped while cantRun is true, and MoveMonsters sets cantRun
            // when a monster starts a fight.
            if (!cantRun) ColorRarityPlayer();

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
            GlobalData.diceChosen = GlobalData.playerDiceSet[0, GlobalData.PLAYER_CLASSNUM];

            InitDicePlayer();
            if (!cantRun) ColorRarityPlayer();

            set1.SetActive(false);
            set2.SetActive(false);
            GlobalData.questionAsk = false;

            AudioController.Play("Click");
            SaveLevel.SavePlayerPrefs();
        }
    }

    /// <summary>
    /// Scatters every movable mob and item onto free tiles, placing mobs farther from the player
    /// the higher their level. TestAvailableTiles fills the lists and the free-tile arrays in order
    /// of distance from the player, so a low slot in availablesTiles is a tile near the player.
    /// </summary>
    private void CalcRandom()
    {
        // The lists are cleared first because TestAvailableTiles only appends to them.
        dataToPlace.Clear();
        mobToPlace.Clear();
        mobLevels.Clear();

        
        // Test if tile is available
        TestAvailableTiles();

        List<int> availablesTiles = new List<int>();
        availablesTiles.Clear();

        // Count list
        int tempnum = dataToPlace.Count + mobToPlace.Count;


        //Introduce available tile into new list
        for (int i = 0; i < compte; i++)
        {
            // availablesTiles holds slot numbers into availableTilesX and availableTilesY in
            // spiral order. Removing a slot keeps the rest in that order, so low slots still mean
            // near tiles after every placement.
            availablesTiles.Add(i);
        }

        int temp1 = 0;
        int temp2 = 0;

        int counter = 0;

        int levelofmobs = 1;
        
        float temp;
        int temp3;
        int boxgray;
        int boxgreen;
        int boxblue;

        // set-up to set level limit for mobs (half-boss)
        int step = Mathf.RoundToInt(GlobalData.BOSSLEVEL / 3f);
        // The level thresholds split mobs into three bands by BOSSLEVEL. With BOSSLEVEL 30, step
        // is 10 and step2 is 20, so levels up to 10 go near, 11 to 20 go to the middle and
        // anything above 20 goes far.
        int step2 = Mathf.RoundToInt(GlobalData.BOSSLEVEL / 3f * 2f);
        int normalmobs = 0;


        // Each pass places at most one mob and one item. The loop stops when all tempnum objects
        // are placed or no free slot is left.
        while (counter != tempnum)
        {
            if (availablesTiles.Count == 0)
            {
                break;
            }
            
            // rarity color for check
            temp = Mathf.Ceil(availablesTiles.Count / 3f);
            // The remaining slots are cut into thirds. With 9 slots, boxgray is 3, boxgreen is 6,
            // and boxblue is 9 clamped to 8. Clamping to Count-1 and to at least 1 keeps every
            // later index inside the list.
            boxgray = Mathf.RoundToInt(temp);
            boxgreen = boxgray * 2;
            boxgreen = (boxgreen >= availablesTiles.Count) ? availablesTiles.Count - 1 : boxgreen;
            boxgreen = (boxgreen < 1) ? 1 : boxgreen;
            boxblue = boxgreen + boxgray;
            boxblue = (boxblue >= availablesTiles.Count) ? availablesTiles.Count - 1 : boxblue;
            boxblue = (boxblue < 1) ? 1 : boxblue;

            // Int Random.Range excludes its maximum, so this picks 1 to boxgray-1, which is slots
            // 0 to 1 when 9 slots are left. When boxgray is 1, Unity returns the minimum, 1, so
            // slot 0 is used.
            temp3 = UnityEngine.Random.Range(1, boxgray);

            // CHOOSING TILE ID
            temp1 = availableTilesX[availablesTiles[temp3-1]];
            temp2 = availableTilesY[availablesTiles[temp3-1]];
                                 
            if (mobToPlace.Count != 0)
            {               
                // Mobs are taken in the order TestAvailableTiles found them. mobLevels stays
                // aligned with mobToPlace because both lose index 0 together.
                levelofmobs = mobLevels[0];
                // get tile level monsters
                
                if (levelofmobs <= step) 
                {
                    normalmobs = 1;
                }
                else if (levelofmobs > step && levelofmobs <= step2)
                {
                    normalmobs = 2;
                }
                else if (levelofmobs > step2)
                {
                    normalmobs = 3;
                }

                bool isgood = false;

                switch (normalmobs)
                {
                    case 1:

                        // The near band uses the tile already chosen above the switch.
                        LevelData.dataObjectsLayer[temp1, temp2] = mobToPlace[0];
                        mobToPlace.RemoveAt(0);
                        mobLevels.RemoveAt(0);
                        availablesTiles.RemoveAt(temp3 - 1);
                        counter += 1;
                        isgood = true;
                        break;
                    case 2:

                        // Middle band: Range(boxgray, boxgreen) gives 3 to 5 when 9 slots are
                        // left, which is slots 2 to 4.
                        temp3 = UnityEngine.Random.Range(boxgray, boxgreen);

                        temp1 = availableTilesX[availablesTiles[temp3-1]];
                        temp2 = availableTilesY[availablesTiles[temp3-1]];

                        LevelData.dataObjectsLayer[temp1, temp2] = mobToPlace[0];
                        mobToPlace.RemoveAt(0);
                        mobLevels.RemoveAt(0);
                        availablesTiles.RemoveAt(temp3 - 1);
                        counter += 1;
                        isgood = true;
                        break;

                    case 3:

                        // Far band: Range(boxgreen, boxblue) gives 6 or 7 when 9 slots are left,
                        // which is slots 5 and 6.
                        temp3 = UnityEngine.Random.Range(boxgreen, boxblue);

                        temp1 = availableTilesX[availablesTiles[temp3-1]];
                        temp2 = availableTilesY[availablesTiles[temp3-1]];

                        LevelData.dataObjectsLayer[temp1, temp2] = mobToPlace[0];
                        mobToPlace.RemoveAt(0);
                        mobLevels.RemoveAt(0);
                        availablesTiles.RemoveAt(temp3 - 1);
                        counter += 1;
                        isgood = true;
                        break;
                }

                if (!isgood)
                {
                    temp3 = UnityEngine.Random.Range(1, boxblue);

                    temp1 = availableTilesX[availablesTiles[temp3 - 1]];
                    temp2 = availableTilesY[availablesTiles[temp3 - 1]];

                    LevelData.dataObjectsLayer[temp1, temp2] = mobToPlace[0];
                    mobToPlace.RemoveAt(0);
                    mobLevels.RemoveAt(0);
                    availablesTiles.RemoveAt(temp3 - 1);
                    counter += 1;
                }
            }
            
            if (dataToPlace.Count != 0)
            {
                // Items ignore level and draw from the whole range up to boxblue. With 9 slots at
                // the start of the pass, an item lands in slot 0 to 6.
                temp3 = UnityEngine.Random.Range(1, boxblue);

                temp1 = availableTilesX[availablesTiles[temp3 - 1]];
                temp2 = availableTilesY[availablesTiles[temp3 - 1]];

                LevelData.dataObjectsLayer[temp1, temp2] = dataToPlace[0];
                dataToPlace.RemoveAt(0);
                availablesTiles.RemoveAt(temp3 - 1);
                counter += 1;
            }

        }

    }

    #region calcrandom
    /// <summary>
    /// Takes the movable objects off the map and lists the free tiles, nearest to the player first.
    /// A first pass over every tile counts the free ones, pulls out each MOB or ITEM whose fourth
    /// value is 1, and records the player position. A second pass walks a square spiral out from
    /// the player via TestDir and appends each free tile it reaches until the count is used up.
    /// compte ends as the number of entries.
    /// </summary>
    private void TestAvailableTiles()
    {
        //Initialize dimensions of arrays to number of free tiles
        availableTilesX = new int[(GlobalData.COLUMNS - 2) * (GlobalData.ROWS - 2)];
        // The arrays are sized for the map without its outer ring of tiles. For example, a 10 by 8
        // map gives 8 * 6 = 48 entries.
        availableTilesY = new int[(GlobalData.COLUMNS - 2) * (GlobalData.ROWS - 2)];

        // testLayer is the spiral grid, twice the map size plus two, with the player at its centre
        // (COLUMNS+1, ROWS+1). This lets the spiral reach every map tile from any player position:
        // on a 10-column map the centre is 11, and a player at column 0 needs xtest 20, which is
        // within 0 to 21.
        testLayer = new bool[GlobalData.COLUMNS * 2 + 2, GlobalData.ROWS * 2 + 2];

        // dir, xtest and ytest are shared with TestDir, so they are reset here before each walk.
        dir = 1;
        compte = 0;

        int cord = 0;
        int cord2 = 0;

        xtest = GlobalData.COLUMNS + 1;
        ytest = GlobalData.ROWS + 1;

        //Number of safe tiles
        int freeTiles = 0;

        //Incrementing through all map tiles
        for (int indexX = 0; indexX < GlobalData.COLUMNS; indexX++)
        {
            for (int indexY = 0; indexY < GlobalData.ROWS; indexY++)
            {
                // The checks below read indexValues and values after testValues has run for this
                // tile. A tile counts as free when it is passable, its special code is neither 1
                // nor 2, it holds no player, and any mob or item on it has a nonzero fourth value.
                testValues(indexX, indexY);

                //If there are no impassable tiles in safe area.
                if (LevelData.dataTilesLayer[indexX, indexY] == false && LevelData.dataSpecialTilesLayer[indexX, indexY] != 1 && LevelData.dataSpecialTilesLayer[indexX, indexY] != 2
                    && indexValues[0] != "PLAYER" && (indexValues[0] != "MOB" || values[3] != 0) && (indexValues[0] != "ITEM" || values[3] != 0))
                {
                    //Increase free tile count
                    freeTiles += 1;
                }
               

                // A movable mob or item keeps its data string in a list, with a mob's level taken
                // from values[2]. Its tile is then overwritten with a fixed placeholder string so
                // the object is not on the map twice.
                if (indexValues[0] == "MOB" && values[3] == 1)
                {
                    mobToPlace.Add(LevelData.dataObjectsLayer[indexX, indexY]);
                    mobLevels.Add(values[2]);
                    LevelData.dataObjectsLayer[indexX, indexY] = "0-0-0-1-0-0-0-0";
                }
                else if (indexValues[0] == "ITEM" && values[3] == 1)
                {
                    dataToPlace.Add(LevelData.dataObjectsLayer[indexX, indexY]);
                    LevelData.dataObjectsLayer[indexX, indexY] = "0-0-0-1-0-0-0-0";
                }
                else if (indexValues[0] == "PLAYER")
                {
                    // The player position must be known before the spiral starts, since the spiral
                    // is centred on it.
                    GlobalData.PlayerPosX = indexX;
                    GlobalData.PlayerPosY = indexY;
                }
            }
        }


        int PlayerPosX = GlobalData.PlayerPosX;
        int PlayerPosY = GlobalData.PlayerPosY;

        for (int idx = 0; idx <= GlobalData.COLUMNS * 2; idx++)
        {
            for (int idy = 0; idy <= GlobalData.ROWS * 2; idy++)
            {
                testLayer[idx, idy] = false;
            }
        }

        // The centre, which is the player's own tile, is marked visited first, so the spiral
        // starts beside it and never lists it.
        testLayer[GlobalData.COLUMNS + 1, GlobalData.ROWS + 1] = true;

        // cord and cord2 turn spiral coordinates into map coordinates: Lx = xtest - (COLUMNS+1) +
        // PlayerPosX, so the centre maps to the player tile.
        cord = -GlobalData.COLUMNS + PlayerPosX - 1;

        cord2 = -GlobalData.ROWS + PlayerPosY - 1;

        // The walk ends only when as many free tiles have been listed as the first pass counted.
        while (freeTiles != 0)
        {
            TestDir();
            testLayer[xtest, ytest] = true;

            int Lx = xtest + cord;
            int Ly = ytest + cord2;

            // Spiral cells past the map edge are clamped onto the border row or column instead of
            // being skipped.
            if (Lx < 0)
            {
                Lx = 0;
            }

            if (Ly < 0)
            {
                Ly = 0;
            }

            if (Lx > GlobalData.COLUMNS - 1)
            {
                Lx = GlobalData.COLUMNS - 1;
            }

            if (Ly > GlobalData.ROWS - 1)
            {
                Ly = GlobalData.ROWS - 1;
            }

            testValues(Lx, Ly);

            // This is the same free-tile rule as in the first pass, now read after the
            // placeholders have replaced the moved objects.
            if (LevelData.dataTilesLayer[Lx, Ly] == false && LevelData.dataSpecialTilesLayer[Lx, Ly] != 1 && LevelData.dataSpecialTilesLayer[Lx, Ly] != 2
                    && indexValues[0] != "PLAYER" && (indexValues[0] != "MOB" || values[3] != 0) && (indexValues[0] != "ITEM" || values[3] != 0))
            {
                // compte indexes the next empty slot, so the slots fill in the order the spiral
                // reaches tiles.
                availableTilesX[compte] = Lx;
                availableTilesY[compte] = Ly;
                compte += 1;
                freeTiles -= 1;
            }
        }
    }

    /// <summary>
    /// Moves xtest and ytest one cell along a square spiral over testLayer: dir 1 steps x+1, 2
    /// steps y-1, 3 steps x-1 and 4 steps y+1. Landing on an unvisited cell turns to the next
    /// direction for the following call. Landing on a visited cell keeps the direction and moves to
    /// the outward diagonal if that cell is free. From centre (c,c), eight calls give (c+1,c),
    /// (c+1,c-1), (c,c-1), (c-1,c-1), (c-1,c), (c-1,c+1), (c,c+1), (c+1,c+1).
    /// </summary>
    private void TestDir()
    {
        // A turn from direction 4 leaves dir at 5, which is wrapped back to 1 here; a dir of 0 is
        // wrapped to 4.
        if (dir == 5)
        {
            dir = 1;
        }

        if (dir == 0)
        {
            dir = 4;
        }

        switch (dir)
        {
            // The caller marks the new cell visited only after this returns, so each check sees
            // just the earlier steps.
            case 1:
                xtest = xtest + 1;
                if (testLayer[xtest, ytest] == false)
                {
                    dir = dir + 1;
                }
                else
                {
                    // Having stepped onto the visited area, the walker moves to the outward
                    // diagonal instead, which is x-1, y+1 for this direction.
                    if (testLayer[xtest - 1, ytest + 1] == false)
                    {
                        xtest = xtest - 1;
                        ytest = ytest + 1;
                    }
                }
                break;

            case 2:
                ytest = ytest - 1;
                if (testLayer[xtest, ytest] == false)
                {
                    dir = dir + 1;
                }
                else
                {
                    if (testLayer[xtest + 1, ytest + 1] == false)
                    {
                        ytest = ytest + 1;
                        xtest = xtest + 1;
                    }
                }
                break;

            case 3:
                xtest = xtest - 1;
                if (testLayer[xtest, ytest] == false)
                {
                    dir = dir + 1;
                }
                else
                {
                    if (testLayer[xtest + 1, ytest - 1] == false)
                    {
                        xtest = xtest + 1;
                        ytest = ytest - 1;
                    }
                }
                break;

            case 4:
                ytest = ytest + 1;
                if (testLayer[xtest, ytest] == false)
                {
                    dir = dir + 1;
                }
                else
                {
                    if (testLayer[xtest - 1, ytest - 1] == false)
                    {
                        ytest = ytest - 1;
                        xtest = xtest - 1;
                    }
                }
                break;
        }
    }
    #endregion

    /// <summary>
    /// When the tile at x, y has special code 3, TestFire is called with one step fewer and
    /// fireOffPlayer follows. Otherwise TestFire gets the full toMove count.
    /// </summary>
    private void TestWater(int x, int y, int toMove)
    {
        if (LevelData.dataSpecialTilesLayer[x, y] == 3)
        {
            TestFire(toMove - 1);
            fireOffPlayer();
        }
        else TestFire(toMove);
    }

    /// <summary>
    /// Checks a clicked path step by step, from index 1 to toMove of aPathX and aPathY, so index 0
    /// is not checked. Each step on special code 3 calls fireOffPlayer, and each other step calls
    /// TestFire(1), giving one call per step in path order.
    /// </summary>
    private void TestClickWater(int x, int y, int toMove)
    {
        for (int i = 1; i <= toMove; i++)
        {
            if (LevelData.dataSpecialTilesLayer[aPathX[i], aPathY[i]] == 3)
            {
                fireOffPlayer();
            }
            else TestFire(1);
        }
    }

    /// <summary>
    /// Starts a fight with a monster that is ready to attack. The scan keeps the last monster in
    /// listMonsters with mobState 3 and mobAttack set, so with several candidates the one latest in
    /// the list attacks. Nothing happens while a fight is already running.
    /// </summary>
    void MoveMonsters()
    {
        int monsterN = -1;
        bool monsterM = false;

        for (int i = 0; i < listMonsters.Count; i++)
        {
            // & on two bools evaluates both sides and gives the same result as && here.
            if (listMonsters[i].mobState == 3 & listMonsters[i].mobAttack == true)
            {
                monsterN = i;
                monsterM = true;
            }
        }

        if (monsterM == true & inFight == false)
        {
            // Before StartAttack, the board position is set to the monster's tile, firstHit is
            // raised and cantRun is set. ChooseDiceSet also reads cantRun to skip
            // ColorRarityPlayer.
            attackClicked = false;
            AudioController.Play("MoveMob");
            GlobalData.boardX = listMonsters[monsterN].locX;
            GlobalData.boardY = listMonsters[monsterN].locY;
            firstHit = true;
            cantRun = true;
            StartAttack(listMonsters[monsterN].locX, listMonsters[monsterN].locY);
        }
    }
}
