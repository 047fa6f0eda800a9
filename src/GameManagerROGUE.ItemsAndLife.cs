/*
 * Resolves what happens when the player steps onto an object cell, rebuilds 2x2 blocks of floor
 * tiles, handles the menu and scene-change buttons, and spawns floating life numbers. takeItem
 * reads the target cell's code through testValues into values and the cell being left through
 * testIndex into indexTest. It then rewrites the string grid LevelData.dataObjectsLayer and the
 * matching objectsLayer GameObject, applies trap, poison and key-door rules to the GlobalData
 * statics, and moves the player. Last, a switch plays the sound, UI and stat effect for the code.
 * The button handlers share the GlobalData.questionAsk flag, which temple and shop cells set and
 * each handler clears.
 */
using UnityEngine;
using System;

public partial class GameManagerROGUE : MonoBehaviour
{
    #region PRIVATE FUNCTIONS
    void takeItem(int movex, int movey)
    {
        // Reactivates the target cell's object so that the ZoomIcon added to it in the branches
        // below acts on a visible object before it is destroyed.
        objectsLayer[movex, movey].SetActive(true);
        
        //TAKE item
        DestroyTagObjects("path");
        float posX, posY;
        // Cells are 64 pixels apart, so cell (3,5) puts the player at (192,320). The player gets
        // no +32 offset, unlike tiles in DrawQuadTiles.
        posX = movex * 64;
        posY = movey * 64;
        // Only the three locked-door branches clear this, when no matching key is held.
        bool isMove = true;
        // The branches below treat values[1] as the target cell's item code and values[2] as its
        // extra parameter, so this call must come before them.
        testValues(movex, movey);
        // Fills indexTest with the kind and number of the cell the player is leaving. takeItem's
        // own code has not yet changed PlayerPosX and PlayerPosY at this point.
        testIndex(GlobalData.PlayerPosX, GlobalData.PlayerPosY);
        
        // The cell being left is reset to the plain string unless it holds ITEM 6-10 (temple,
        // shop, the three traps), ITEM 17-23 (teleporters, book) or WALL 2-3. Those entries stay
        // in the grid after the player walks off. Because & does not short-circuit, indexTest[1]
        // is parsed even when the kind does not match, so it must always hold an integer.
        if (!(indexTest[0] == "ITEM" & int.Parse(indexTest[1]) >= 6 & int.Parse(indexTest[1]) <= 10) && !(indexTest[0] == "ITEM" & int.Parse(indexTest[1]) >= 17 & int.Parse(indexTest[1]) <= 23) && !(indexTest[0] == "WALL" & int.Parse(indexTest[1]) >= 2 & int.Parse(indexTest[1]) <= 3))
        {
            LevelData.dataObjectsLayer[GlobalData.PlayerPosX, GlobalData.PlayerPosY] = "0-0-0-1-0-0-0-0";
        }

        // Codes below 6 (spell, chicken, mana charm, attack, defence, gold) and key pickups 12, 14
        // and 16 are consumed. Temple, shop, teleporter and book codes match no branch, so their
        // objects stay and the player just stands on them.
        if (values[1] < 6 || values[1] == 12 || values[1] == 14 || values[1] == 16)
        {
            int newMx = movex, newMy = movey;
            // Marks the cell as the player's in the grid, then pulls the object to z -5 in front
            // of the board, zooms it and destroys it after one second.
            LevelData.dataObjectsLayer[newMx, newMy] = "PLAYER-0-1-0-0-0-0-0-0";
            GameObject go = objectsLayer[newMx, newMy];
            ZoomIcon zoomscript = go.AddComponent<ZoomIcon>();
            go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, -5);
            Destroy(go, 1f);
            world.MarkPosition(new GameManagerROGUE.Point3D(movex, movey, 0), false);
        }
        else if (values[1] == 8) //piege: faiblesse
        {
            // Weakness is counted and the face redrawn before the attack bonus drops by 1 with
            // ResistWeakness or by 2 without it.
            GlobalData.WEAKNESS_FORCE++;
            initFace();
            if (GlobalData.ResistWeakness)
            {
                GlobalData.PLAYER_ATTACK_BONUS -= 1;
            }
            else
            {
                GlobalData.PLAYER_ATTACK_BONUS -= 2;
            }
            // The total is the base attack plus the bonus in tens of percent. With attack 20 and
            // bonus -2: 20 * -20 / 100 = -4, so the total is 16. Unlike the attack pickup in the
            // switch, this formula does not divide by diviseur.
            int bonusA2 = Mathf.RoundToInt(GlobalData.PLAYER_ATTACK * (GlobalData.PLAYER_ATTACK_BONUS * 10f) / 100f);
            GlobalData.PLAYER_ATTACK_TOTAL = GlobalData.PLAYER_ATTACK + bonusA2;
            UIManagerROGUE.Instance.WeaknessMalus();
            // Each of the three trap branches calls ResetPower while POWER_Vanish is set. For
            // poison, this happens only when the new poison is stronger.
            if (GlobalData.POWER_Vanish)
            {
                ResetPower();
            }
            world.MarkPosition(new GameManagerROGUE.Point3D(movex, movey, 0), false);
            int newMx = movex, newMy = movey;
            LevelData.dataObjectsLayer[newMx, newMy] = "PLAYER-0-1-0-0-0-0-0-0";
            GameObject go = objectsLayer[newMx, newMy];
            ZoomIcon zoomscript = go.AddComponent<ZoomIcon>();
            go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, -5);
            Destroy(go, 1f);
        }
        else if (values[1] == 9) //piege: dégâts
        {
            // Damage per trap comes from DamageTraps at DUNGEON_MINIZONE - 1, so minizone 1 reads
            // index 0. The life loss happens here. The ModifLife call in the switch only displays
            // the number.
            GlobalData.PLAYER_LIFE -= LevelData.DamageTraps[(GlobalData.DUNGEON_MINIZONE - 1)];
            GlobalData.statTotalReceive += LevelData.DamageTraps[(GlobalData.DUNGEON_MINIZONE - 1)];
            world.MarkPosition(new GameManagerROGUE.Point3D(movex, movey, 0), false);
            if (GlobalData.PLAYER_LIFE <= 0)
            {
                // KillType records the cause of death: 6 for a damage trap, 5 for poison.
                GlobalData.KillType = 6;
            }
            int newMx = movex, newMy = movey;
            LevelData.dataObjectsLayer[newMx, newMy] = "PLAYER-0-1-0-0-0-0-0-0";
            GameObject go = objectsLayer[newMx, newMy];
            ZoomIcon zoomscript = go.AddComponent<ZoomIcon>();
            go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, -5);
            Destroy(go, 1f);
            if (GlobalData.POWER_Vanish)
            {
                ResetPower();
            }
            
        }
        else if (values[1] == 10) //piege: poison
        {
            // 1 + (m-1)*3 - 1 simplifies to (m-1)*3, so minizones 1, 2 and 3 read DamagePoison[0],
            // [3] and [6]: the first of three entries per minizone.
            int newP = LevelData.DamagePoison[(1 + ((GlobalData.DUNGEON_MINIZONE-1)*3) - 1)];
            // Only a stronger poison replaces POISON_POWER and deals immediate damage. A weaker or
            // equal one still sets isPoisoned, raises POISON_FORCE and restarts POISON_ROUND
            // below.
            if (newP > GlobalData.POISON_POWER)
            {
                GlobalData.POISON_POWER = newP;
                GlobalData.PLAYER_LIFE -= LevelData.DamageTrapsPoison[(GlobalData.DUNGEON_MINIZONE - 1)];
                GlobalData.statTotalReceive += LevelData.DamageTrapsPoison[(GlobalData.DUNGEON_MINIZONE - 1)];
                if (GlobalData.PLAYER_LIFE <= 0)
                {
                    GlobalData.KillType = 5;
                }
                if (GlobalData.POWER_Vanish)
                {
                    ResetPower();
                }
            }
            GlobalData.isPoisoned = true;
            GlobalData.POISON_FORCE++;
            initFace();
            // Every poison trap restarts the poison countdown at NbRoundPoison, whatever its
            // strength.
            GlobalData.POISON_ROUND = GlobalData.NbRoundPoison;
            UIManagerROGUE.Instance.PoisonMalus();
            world.MarkPosition(new GameManagerROGUE.Point3D(movex, movey, 0), false);
            int newMx = movex, newMy = movey;
            LevelData.dataObjectsLayer[newMx, newMy] = "PLAYER-0-1-0-0-0-0-0-0";
            GameObject go = objectsLayer[newMx, newMy];
            ZoomIcon zoomscript = go.AddComponent<ZoomIcon>();
            go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, -5);
            Destroy(go, 1f);

        }

        else if (values[1] == 11) //clé 1
        {
            // doorsKey[0] is filled by key pickup code 12 in the switch. Opening a door spends one
            // key, and the door object is removed like a pickup. With no key, the player stays
            // put.
            if (GlobalData.doorsKey[0] > 0)
            {
                GlobalData.doorsKey[0]--;
                UIManagerROGUE.Instance.ShowKey(1);
                int newMx = movex, newMy = movey;
                world.MarkPosition(new GameManagerROGUE.Point3D(movex, movey, 0), false);
                AudioController.Play("OpenDoor");
                LevelData.dataObjectsLayer[newMx, newMy] = "PLAYER-0-1-0-0-0-0-0-0";
                GameObject go = objectsLayer[newMx, newMy];
                ZoomIcon zoomscript = go.AddComponent<ZoomIcon>();
                go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, -5);
                Destroy(go, 1f);
            }
            else
            {
                isMove = false;
            }
            
        }
        else if (values[1] == 13) //clé 2
        {
            // Same as the first door, using doorsKey[1], which pickup code 14 fills.
            if (GlobalData.doorsKey[1] > 0)
            {
                GlobalData.doorsKey[1]--;
                UIManagerROGUE.Instance.ShowKey(2);
                int newMx = movex, newMy = movey;
                world.MarkPosition(new GameManagerROGUE.Point3D(movex, movey, 0), false);
                AudioController.Play("OpenDoor");
                LevelData.dataObjectsLayer[newMx, newMy] = "PLAYER-0-1-0-0-0-0-0-0";
                GameObject go = objectsLayer[newMx, newMy];
                ZoomIcon zoomscript = go.AddComponent<ZoomIcon>();
                go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, -5);
                Destroy(go, 1f);
            }
            else
            {
                isMove = false;
            }
            
        }
        else if (values[1] == 15) //clé 3
        {
            // Same as the first door, using doorsKey[2], which pickup code 16 fills.
            if (GlobalData.doorsKey[2] > 0)
            {
                GlobalData.doorsKey[2]--;
                UIManagerROGUE.Instance.ShowKey(3);
                int newMx = movex, newMy = movey;
                world.MarkPosition(new GameManagerROGUE.Point3D(movex, movey, 0), false);
                AudioController.Play("OpenDoor");
                LevelData.dataObjectsLayer[newMx, newMy] = "PLAYER-0-1-0-0-0-0-0-0";
                GameObject go = objectsLayer[newMx, newMy];
                ZoomIcon zoomscript = go.AddComponent<ZoomIcon>();
                go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, -5);
                Destroy(go, 1f);
            }
            else
            {
                isMove = false;
            }
            
        }

        //Move player
        if (isMove)
        {
            // From here the player's position, camera and darkness follow the new cell. testIndex
            // is run again so that indexTest describes the cell the player now stands on.
            GlobalData.PlayerPosX = movex;
            GlobalData.PlayerPosY = movey;
            // The z depth comes from GlobalData.calcZ for the cell, the same call used for tile
            // depth in DrawQuadTiles.
            player.transform.position = new Vector3(posX, posY, GlobalData.calcZ(movex, movey));
            float nOld = GlobalData.PLAYER_LIFE;

            MoveCam();
            testQuadDark();

            UIManagerROGUE.Instance.UpdateLife();
            UIManagerROGUE.Instance.UpdateLifeBar();
            testIndex(GlobalData.PlayerPosX, GlobalData.PlayerPosY);

        } //END if (isMove)
        else
        {
            // Reached only from a locked door without its key.
            AudioController.Play("DoorClosed");
        } //END if (isMove) {} else {}



        // Runs even when the move was refused. Door codes 11, 13 and 15 have no case, so nothing
        // more happens for them.
        switch (values[1])
        {
            case 0: //sort!
                AudioController.Play("PickItem");
                UIManagerROGUE.Instance.TakeSpell();
                break;
            case 1: //poulet!
                AudioController.Play("PickItem");
                UIManagerROGUE.Instance.TakeChicken();
                break;
            case 2: //mana charm!
                AudioController.Play("PickItem");
                UIManagerROGUE.Instance.TakeManaCharm();
                break;

            case 3: //attaque hexagon!
                AudioController.Play("PickItem");
                GlobalData.RogueBonusAttack++;
                GlobalData.PLAYER_ATTACK++;
                // With attack 21, bonus 2 and diviseur 1: 21 * 20 / 100 = 4.2, which rounds to 4,
                // so the total is 25.
                int bonusA = Mathf.RoundToInt(GlobalData.PLAYER_ATTACK * (GlobalData.PLAYER_ATTACK_BONUS * 10f) / 100f / diviseur);
                GlobalData.PLAYER_ATTACK_TOTAL = GlobalData.PLAYER_ATTACK + bonusA;
                UIManagerROGUE.Instance.TakeAttackBoost();
                break;
            case 4: //defence up!
                AudioController.Play("PickItem");
                GlobalData.RogueBonusDefense++;
                GlobalData.PLAYER_DEFENSE++;
                // Defence uses the same tens-of-percent bonus formula as attack, without the
                // diviseur.
                int bonusD = Mathf.RoundToInt(GlobalData.PLAYER_DEFENSE * (GlobalData.PLAYER_DEFENSE_BONUS * 10f) / 100f);
                GlobalData.PLAYER_DEFENSE_TOTAL = GlobalData.PLAYER_DEFENSE + bonusD;
                UIManagerROGUE.Instance.TakeDefenseBoost();
                break;
            case 5: //gold!
                AudioController.Play("PickItem");
                // Gold is capped at 999, so 950 + 80 = 1030 is stored as 999.
                GlobalData.PLAYER_GOLD += 80;
                if (GlobalData.PLAYER_GOLD > 999)
                {
                    GlobalData.PLAYER_GOLD = 999;
                }
                UIManagerROGUE.Instance.ShowOverGold();
                break;
            case 6: //temple!
                // Temple and shop open only while the player is alive. questionAsk stays set until
                // one of the To... handlers below clears it.
                if (GlobalData.PLAYER_LIFE > 0)
                {
                    AudioController.Play("Temple");
                    GlobalData.questionAsk = true;
                    UIManagerROGUE.Instance.ShowTemple();
                }
                break;
            case 7: //shop!
                if (GlobalData.PLAYER_LIFE > 0)
                {
                    AudioController.Play("Shop");
                    GlobalData.questionAsk = true;
                    UIManagerROGUE.Instance.ShowShop();
                }
                break;
            case 8: //weakness
                // The gasp is skipped for class 2 on weakness traps, class 3 on damage traps and
                // class 1 on poison traps. Its pitch follows PLAYER_PITCH when the sound object
                // exists.
                if (GlobalData.PLAYER_CLASSNUM != 2)
                {
                    AudioObject a = AudioController.Play("Gasp" + GlobalData.PLAYER_GENDER);
                    if (a != null)
                    {
                        a.audio.pitch = AudioObject.TransformPitch(GlobalData.PLAYER_PITCH);
                    }
                }

                AudioController.Play("DivineTrap");
                PlaceEffect(12);
                break;
            case 9: //traps
                if (GlobalData.PLAYER_CLASSNUM != 3)
                {
                    AudioObject a = AudioController.Play("Gasp" + GlobalData.PLAYER_GENDER);
                    if (a != null)
                    {
                        a.audio.pitch = AudioObject.TransformPitch(GlobalData.PLAYER_PITCH);
                    }
                }
                AudioController.Play("MagicTrap");
                // Life was already reduced in the trap branch above. Passing type -1 shows only
                // the red number, with no hit effect on the player.
                ModifLife(-(LevelData.DamageTraps[(GlobalData.DUNGEON_MINIZONE-1)]), -1);
                PlaceEffect(11);
                UIManagerROGUE.Instance.UpdatePlayerStats();
                break;
            case 10: //traps poison
                if (GlobalData.PLAYER_CLASSNUM != 1)
                {
                    AudioObject a = AudioController.Play("Gasp" + GlobalData.PLAYER_GENDER);
                    if (a != null)
                    {
                        a.audio.pitch = AudioObject.TransformPitch(GlobalData.PLAYER_PITCH);
                    }
                }
                // For a weaker poison, no damage was dealt above, yet the full poison trap damage
                // is still shown here.
                ModifLife(-(LevelData.DamageTrapsPoison[(GlobalData.DUNGEON_MINIZONE - 1)]), -1);
                AudioController.Play("NaturalTrap");
                PlaceEffect(13);
                break;
            // Key pickups add to the counters that the door branches above spend.
            case 12: //JEY1!
                AudioController.Play("PickItem");
                GlobalData.doorsKey[0]++;
                UIManagerROGUE.Instance.ShowKey(1);
                break;
            
            case 14: //JEY2!
                AudioController.Play("PickItem");
                GlobalData.doorsKey[1]++;
                UIManagerROGUE.Instance.ShowKey(2);
                break;
            case 16: //JEY3!
                AudioController.Play("PickItem");
                GlobalData.doorsKey[2]++;
                UIManagerROGUE.Instance.ShowKey(3);
                break;
            case 23: //book
                AudioController.Play("Read");
                // values[2] chooses which panel the book opens.
                UIManagerROGUE.Instance.ShowPanel(values[2]);
                break;
            // Teleport pair n's B pad calls GoTeleport((n-1)*2 + 1) and its A pad calls
            // GoTeleport((n-1)*2): 1B goes to 1, 1A to 0, 3B to 5. Each pad works only while its
            // flag is set, and the sound plays either way.
            case 17: //tp1b
                AudioController.Play("Teleport");
                if (teleport1B)
                {
                    GoTeleport(1);
                }
                break;
            case 18: //TELEPORT!1A
                AudioController.Play("Teleport");
                if (teleport1A)
                {
                    GoTeleport(0);
                }
                break;
            case 19: //tp2b
                AudioController.Play("Teleport");
                if (teleport2B)
                {
                    GoTeleport(3);
                }
                break;
            case 20: //TELEPORT!2A
                AudioController.Play("Teleport");
                if (teleport2A)
                {
                    GoTeleport(2);
                }
                break;
            case 21: //tp3b
                AudioController.Play("Teleport");
                if (teleport3B)
                {
                    GoTeleport(5);
                }
                break;
            case 22: //TELEPORT!3A
                AudioController.Play("Teleport");
                if (teleport3A)
                {
                    GoTeleport(4);
                }
                break;
        } //END switch (value) {}
        // Runs after the move and item effects, including when a door refused the move.
        TestMobStatus();
    } //END takeItem()
    
    /// <summary>
    /// Destroys the four tile objects of the 2x2 block with corners (quadX-1, quadY-1) and (quadX,
    /// quadY). This is the same block DrawQuadTiles rebuilds, so calling this first keeps the old
    /// objects from being left behind. Both arguments must be at least 1.
    /// </summary>
    void EraseQuadTiles(int quadX, int quadY)
    {
        //erase Tiles
        UnityEngine.Object.Destroy(tilesLayer[quadX - 1, quadY - 1]);// 0.0
        UnityEngine.Object.Destroy(tilesLayer[quadX, quadY - 1]);// 0.5
        UnityEngine.Object.Destroy(tilesLayer[quadX, quadY]);// 0.5
        UnityEngine.Object.Destroy(tilesLayer[quadX - 1, quadY]);// 0.0
    }
    /// <summary>
    /// Rebuilds the tile objects of the 2x2 block ending at (quadX, quadY). Each tile's prefab is
    /// chosen from the four boolean corners around it in dataTilesLayer, so the grid must reach
    /// quadX+1 and quadY+1.
    /// </summary>
    void DrawQuadTiles(int quadX, int quadY)
    {
        // Draw Tiles
        for (int x = quadX - 1; x < quadX + 1; x++)
        {
            for (int y = quadY - 1; y < quadY + 1; y++)
            {
                // Corners are read at (x,y), (x+1,y), (x,y+1) and (x+1,y+1), and the branches
                // below compare the pattern to pick a prefab.
                bool topLeft = LevelData.dataTilesLayer[x, y];
                bool topRight = LevelData.dataTilesLayer[x + 1, y];
                bool bottomLeft = LevelData.dataTilesLayer[x, y + 1];
                bool bottomRight = LevelData.dataTilesLayer[x + 1, y + 1];
                // Fifteen of the sixteen corner patterns choose a prefab. With all four corners
                // false, nothing is created and tilesLayer[x, y] keeps whatever it held. For
                // example, only topLeft true selects levelPrefabs[3].
                if (topLeft && !topRight && bottomLeft && bottomRight)	//One Corner
                {
                    tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[4], transform.position, transform.rotation) as GameObject;
                    tilesLayer[x, y].name = "tile_" + x + "_" + y;
                    // Tiles are centred in their cell: cell (2,3) is placed at (160,224). Each is
                    // named by its cell and tagged "tile".
                    tilesLayer[x, y].transform.position = new Vector3(x * 64 + 32, y * 64 + 32, GlobalData.calcZ(x, y));
                    tilesLayer[x, y].tag = "tile";
                }
                else if (!topLeft && topRight && bottomLeft && bottomRight)	//One Corner
                {
                    tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[5], transform.position, transform.rotation) as GameObject;
                    tilesLayer[x, y].name = "tile_" + x + "_" + y;
                    tilesLayer[x, y].transform.position = new Vector3(x * 64 + 32, y * 64 + 32, GlobalData.calcZ(x, y));
                    tilesLayer[x, y].tag = "tile";
                }
                else if (topLeft && topRight && !bottomLeft && bottomRight)	//One Corner
                {
                    tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[6], transform.position, transform.rotation) as GameObject;
                    tilesLayer[x, y].name = "tile_" + x + "_" + y;
                    tilesLayer[x, y].transform.position = new Vector3(x * 64 + 32, y * 64 + 32, GlobalData.calcZ(x, y));
                    tilesLayer[x, y].tag = "tile";
                }
                else if (topLeft && topRight && bottomLeft && !bottomRight)	//One Corner
                {
                    tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[7], transform.position, transform.rotation) as GameObject;
                    tilesLayer[x, y].name = "tile_" + x + "_" + y;
                    tilesLayer[x, y].transform.position = new Vector3(x * 64 + 32, y * 64 + 32, GlobalData.calcZ(x, y));
                    tilesLayer[x, y].tag = "tile";
                }
                else if (!topLeft && !topRight && bottomLeft && !bottomRight)	//Two Corners
                {
                    tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[2], transform.position, transform.rotation) as GameObject;
                    tilesLayer[x, y].name = "tile_" + x + "_" + y;
                    tilesLayer[x, y].transform.position = new Vector3(x * 64 + 32, y * 64 + 32, GlobalData.calcZ(x, y));
                    tilesLayer[x, y].tag = "tile";
                }
                else if (!topLeft && !topRight && !bottomLeft && bottomRight)	//Two Corners
                {
                    tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[1], transform.position, transform.rotation) as GameObject;
                    tilesLayer[x, y].name = "tile_" + x + "_" + y;
                    tilesLayer[x, y].transform.position = new Vector3(x * 64 + 32, y * 64 + 32, GlobalData.calcZ(x, y));
                    tilesLayer[x, y].tag = "tile";
                }
                else if (!topLeft && topRight && !bottomLeft && !bottomRight)	//Two Corners
                {
                    tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[0], transform.position, transform.rotation) as GameObject;
                    tilesLayer[x, y].name = "tile_" + x + "_" + y;
                    tilesLayer[x, y].transform.position = new Vector3(x * 64 + 32, y * 64 + 32, GlobalData.calcZ(x, y));
                    tilesLayer[x, y].tag = "tile";
                }
                else if (topLeft && !topRight && !bottomLeft && !bottomRight)	//Two Corners
                {
                    tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[3], transform.position, transform.rotation) as GameObject;
                    tilesLayer[x, y].name = "tile_" + x + "_" + y;
                    tilesLayer[x, y].transform.position = new Vector3(x * 64 + 32, y * 64 + 32, GlobalData.calcZ(x, y));
                    tilesLayer[x, y].tag = "tile";
                }
                else if (topLeft && !topRight && bottomLeft && !bottomRight)	//Two Corners
                {
                    tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[8], transform.position, transform.rotation) as GameObject;
                    tilesLayer[x, y].name = "tile_" + x + "_" + y;
                    tilesLayer[x, y].transform.position = new Vector3(x * 64 + 32, y * 64 + 32, GlobalData.calcZ(x, y));
                    tilesLayer[x, y].tag = "tile";
                }
                else if (!topLeft && !topRight && bottomLeft && bottomRight)	//Two Corners
                {
                    tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[9], transform.position, transform.rotation) as GameObject;
                    tilesLayer[x, y].name = "tile_" + x + "_" + y;
                    tilesLayer[x, y].transform.position = new Vector3(x * 64 + 32, y * 64 + 32, GlobalData.calcZ(x, y));
                    tilesLayer[x, y].tag = "tile";
                }
                else if (!topLeft && topRight && !bottomLeft && bottomRight)	//Two Corners
                {
                    tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[10], transform.position, transform.rotation) as GameObject;
                    tilesLayer[x, y].name = "tile_" + x + "_" + y;
                    tilesLayer[x, y].transform.position = new Vector3(x * 64 + 32, y * 64 + 32, GlobalData.calcZ(x, y));
                    tilesLayer[x, y].tag = "tile";
                }
                else if (topLeft && topRight && !bottomLeft && !bottomRight)	//Two Corners
                {
                    tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[11], transform.position, transform.rotation) as GameObject;
                    tilesLayer[x, y].name = "tile_" + x + "_" + y;
                    tilesLayer[x, y].transform.position = new Vector3(x * 64 + 32, y * 64 + 32, GlobalData.calcZ(x, y));
                    tilesLayer[x, y].tag = "tile";
                }
                else if (!topLeft && topRight && bottomLeft && !bottomRight)	//Two Corners
                {
                    tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[13], transform.position, transform.rotation) as GameObject;
                    tilesLayer[x, y].name = "tile_" + x + "_" + y;
                    tilesLayer[x, y].transform.position = new Vector3(x * 64 + 32, y * 64 + 32, GlobalData.calcZ(x, y));
                    tilesLayer[x, y].tag = "tile";
                }
                else if (topLeft && !topRight && !bottomLeft && bottomRight)	//Two Corners
                {
                    tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[12], transform.position, transform.rotation) as GameObject;
                    tilesLayer[x, y].name = "tile_" + x + "_" + y;
                    tilesLayer[x, y].transform.position = new Vector3(x * 64 + 32, y * 64 + 32, GlobalData.calcZ(x, y));
                    tilesLayer[x, y].tag = "tile";
                }
                else if (topLeft && topRight && bottomLeft && bottomRight)	// No Corners
                {
                    // All four corners true selects levelPrefabs[14].
                    tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[14], transform.position, transform.rotation) as GameObject;
                    tilesLayer[x, y].name = "tile_" + x + "_" + y;
                    tilesLayer[x, y].transform.position = new Vector3(x * 64 + 32, y * 64 + 32, GlobalData.calcZ(x, y));
                    tilesLayer[x, y].tag = "tile";
                }
            } //END for (int y = quadY - 1; y < quadY + 1; y++){}

        } //END for (int x = quadX - 1; x < quadX + 1; x++){}
    }
    
    void ToLoad()
    {
        // Only closes the question state, with a click sound.
        AudioController.Play("Click");
        GlobalData.questionAsk = false;
    }
    void ToRestart()
    {
        GlobalData.questionAsk = false;
        AudioController.Play("Click");
        // Resets mob life, XP and the XP needed for the next level (30) before PrepReload and
        // reloading the rogue board scene.
        GlobalData.MOB_LIFE = 0;
        GlobalData.PLAYER_XP = 0;
        GlobalData.PLAYER_XPTOLEVEL = 30;
        PrepReload();
        Application.LoadLevel("DungeonBoardROGUE");
        
    }
    void ToMainMenu()
    {
        // Saves the rogue point, then sets the flags for returning from the menu (loadbackRogue
        // true, no new game, no next level) and copies dungeonLayersTXT into the rogue slot. These
        // are set before SavePlayerPrefs, and ExistSavePoint is cleared after it, before the intro
        // scene loads.
        ChangeRatio(64);
        GlobalData.questionAsk = false;
        GlobalData.moveState = false;
        SaveLevel.SavePointRogue();
        GlobalData.newRogueGame = false;
        GlobalData.nextRogueLevel = false;
        GlobalData.loadbackRogue = true;
        GlobalData.roguedungeonLayersTXT = GlobalData.dungeonLayersTXT;
        SaveLevel.SavePlayerPrefs();
        GlobalData.ExistSavePoint = false;
        Application.LoadLevel("Intro");
        
    }
    public void ToNextLevel()
    {
        // The save happens before actualRogueLevel is advanced.
        SaveLevel.SavePoint();
        // actualRogueLevel counts from 0, and levelsRogue is read at the new value only where it
        // has that index. For example, moving from index 1 to 2 loads levelsRogue[2] and the name
        // "Level " + levelsRogue[2]; past the last floor, Start ends the run.
        GlobalData.actualRogueLevel++;
        // When the new index is past the end of levelsRogue, rogueNumberLevelToLoad and
        // rogueLevelToLoad keep their previous values.
        if (GlobalData.actualRogueLevel < GlobalData.levelsRogue.Count)
        {
            GlobalData.rogueNumberLevelToLoad = GlobalData.levelsRogue[GlobalData.actualRogueLevel];
            GlobalData.rogueLevelToLoad = "Level " + GlobalData.rogueNumberLevelToLoad;
        }
        GlobalData.ExistSavePoint = false;
        PrepReload();
        GlobalData.newRogueGame = false;
        // nextRogueLevel true with loadbackRogue false marks this load as a floor change.
        // ToMainMenu sets the reverse pair.
        GlobalData.nextRogueLevel = true;
        GlobalData.loadbackRogue = false;
        Application.LoadLevel("DungeonBoardROGUE");
    }
    void ToCancel()
    {
        AudioController.Play("SubClick");
        // Removes the dialog object named "QUESTION" and ends the question state.
        GameObject obj = GameObject.Find("QUESTION");
        Destroy(obj);
        GlobalData.questionAsk = false;
    }
    void ToCancel2(int num)
    {
        AudioController.Play("SubClick");
        // Like ToCancel, but for the info dialog named "INFO" followed by num.
        GameObject obj = GameObject.Find("INFO" + num);
        Destroy(obj);
        GlobalData.questionAsk = false;
    }
    /// <summary>
    /// Shows a floating number at the player without changing PLAYER_LIFE. Negative values use
    /// prefab 4 with "Red" digit sprites, and others use prefab 5 with "Green". Mathf.Sign returns
    /// 1 for zero, so 0 shows green.
    /// </summary>
    void ModifLife(int life, int type)
    {
        if (player != null)
        {
            bool sup, inf;
            sup = inf = false;
            
            string sign;
            sign = Mathf.Sign(life) == -1 ? "Red" : "Green";

            int xclass = sign == "Red" ? 4 : 5;
            // counterlife goes 0, 1, 2 and is reset to 0 at the end, so numbers alternate between
            // the names lifeNumber1 and lifeNumber2. numberName holds the latest one.
            counterlife++;

            GameObject numberGo = Instantiate(GameData.inBoardPrefabs[xclass], player.transform.position, transform.rotation) as GameObject;
            numberGo.transform.position = new Vector3(player.transform.position.x - 8, player.transform.position.y + 16, -10f);
            numberGo.name = "lifeNumber" + counterlife;
            numberName = "lifeNumber" + counterlife;
            // Turns a negative amount into its magnitude so the digit arithmetic below works on a
            // positive number.
            life = sign == "Red" ? -life : life;

            // A type other than -1 also parents hit effect playerPrefabs[3 + type] to the player
            // at z -5. takeItem always passes -1.
            if (type != -1)
            {
                hitPlayer = Instantiate(LevelData.playerPrefabs[3 + type], player.transform.position, transform.rotation) as GameObject;
                hitPlayer.transform.parent = player.transform;
                hitPlayer.transform.localPosition = new Vector3(0, 0, -5);
                hitPlayer.name = "hitPlayer";
                hitPlayerName = "hitPlayer";
            }

            // The three lowest digits are split out. For 47: unity 7, tens 4, hundreds 0. Amounts
            // of 1000 or more show only their last three digits.
            int unity = life % 10;
            int tens = (life / 10) % 10;
            int hundreds = (life / 100) % 10;
            // sup marks a zero tens digit and inf a zero hundreds digit. For 105, tens is 0 but
            // hundreds is 1, so the three-digit branch still runs.
            if (tens < 1)
            {
                sup = true;
            }

            if (hundreds < 1)
            {
                inf = true;
            }

            // Child sprites 1 to 3 hold the digits, filled right to left starting from the widest
            // slot the value needs. Sprite 0 is left as the prefab set it.
            multiScriptLife = numberGo.GetComponentsInChildren<tk2dSprite>();
            if (!inf)
            {
                int id3 = multiScriptLife[3].GetSpriteIdByName(sign + "Number" + unity);
                multiScriptLife[3].spriteId = id3;
                int id4 = multiScriptLife[2].GetSpriteIdByName(sign + "Number" + tens);
                multiScriptLife[2].spriteId = id4;
                int id5 = multiScriptLife[1].GetSpriteIdByName(sign + "Number" + hundreds);
                multiScriptLife[1].spriteId = id5;
            }
            else if (!sup)
            {
                int id2 = multiScriptLife[2].GetSpriteIdByName(sign + "Number" + unity);
                multiScriptLife[2].spriteId = id2;
                int id3 = multiScriptLife[1].GetSpriteIdByName(sign + "Number" + tens);
                multiScriptLife[1].spriteId = id3;
            }
            else
            {
                int id2 = multiScriptLife[1].GetSpriteIdByName(sign + "Number" + unity);
                multiScriptLife[1].spriteId = id2;
            }
        }
        // Runs even when player is null. It only wraps counterlife back to 0 after the second
        // name.
        if (counterlife == 2)
        {
            counterlife = 0;
        }
    }
    /// <summary>
    /// Shows plusB as a red number using prefab 15. Nothing is spawned while an object named
    /// "lifeBonus" exists, so at most one is on screen.
    /// </summary>
    void ModifLife2()
    {
        if (player != null)
        {
            int plusB2 = plusB;
            bool sup, inf;
            sup = inf = false;

            if (GameObject.Find("lifeBonus") == null)
            {
                GameObject numberGo = Instantiate(GameData.inBoardPrefabs[15], player.transform.position, transform.rotation) as GameObject;
                numberGo.transform.position = new Vector3(player.transform.position.x - 8, player.transform.position.y + 16, -10f);
                numberGo.name = "lifeBonus";
                numberName2 = "lifeBonus";



                multiScriptLife2 = numberGo.GetComponentsInChildren<tk2dSprite>();

                // Uses the same digit split and slot layout as ModifLife, always with "RedNumber"
                // sprites. For 230: unity 0, tens 3, hundreds 2.
                int unity = plusB2 % 10;
                int tens = (plusB2 / 10) % 10;
                int hundreds = (plusB2 / 100) % 10;
                if (tens < 1)
                {
                    sup = true;
                }

                if (hundreds < 1)
                {
                    inf = true;
                }

                if (!inf)
                {
                    int id3 = multiScriptLife2[3].GetSpriteIdByName("RedNumber" + unity);
                    multiScriptLife2[3].spriteId = id3;
                    int id4 = multiScriptLife2[2].GetSpriteIdByName("RedNumber" + tens);
                    multiScriptLife2[2].spriteId = id4;
                    int id5 = multiScriptLife2[1].GetSpriteIdByName("RedNumber" + hundreds);
                    multiScriptLife2[1].spriteId = id5;
                }
                else if (!sup)
                {
                    int id2 = multiScriptLife2[2].GetSpriteIdByName("RedNumber" + unity);
                    multiScriptLife2[2].spriteId = id2;
                    int id3 = multiScriptLife2[1].GetSpriteIdByName("RedNumber" + tens);
                    multiScriptLife2[1].spriteId = id3;
                }
                else
                {
                    int id2 = multiScriptLife2[1].GetSpriteIdByName("RedNumber" + unity);
                    multiScriptLife2[1].spriteId = id2;
                }
            }
        }
    }
    #endregion
}
