/*
 * Runs much of the dungeon board's per-tile and per-fight visuals and state changes on
 * GameManager, working through the static LevelData and GlobalData tables and fields shared with
 * the other parts of the class. It builds wall tiles from 2x2 patterns in the special-tiles grid,
 * draws multi-digit level numbers from single-digit sprites, and slides the camera sprite in a
 * coroutine that blocks key input while it runs. It also sets and clears the player's burning
 * state, teleports the player, and resolves the ice spell against a mob, including the setup done
 * on the first hit of a fight and the board restore on a kill. Several steps are deferred with
 * Invoke by method name, so those target methods must keep their names. ZeroAll reallocates the
 * level grids and must run before a level is rebuilt, and the button handlers save state before
 * loading another scene.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#endregion

public partial class GameManager : MonoBehaviour
{
    #region Methods

    /// <summary>
    /// Chooses one wall prefab from the 2x2 block of special-tile cells (x,y), (x+1,y), (x,y+1) and
    /// (x+1,y+1), testing each for equality with valueWall, and stores it in fireLayer[x,y].
    /// Because it reads x+1 and y+1, x and y must stay at least one below the grid's upper bounds;
    /// with the [36, 32] grid from ZeroAll that means x up to 34 and y up to 30.
    /// </summary>
    private void DrawFireWalls(int x, int y, int valueWall)
    {
        // Each wall value owns a block of 15 consecutive prefabs, and the pattern below adds an
        // offset from 0 to 14; valueWall 3 with every cell matching uses index 45 + 14 = 59. Any
        // other valueWall keeps base 15 and no adjustment, but the cells are still compared
        // against that value.
        int baseValue = 15;
        int adjustx = 0;
        int adjusty = 0;
        bool case1;
        bool case2;
        bool case3;
        bool case4;

        if (valueWall == 1)
        {
            baseValue = 15;
        }
        else if (valueWall == 2)
        {
            // Higher wall values shift the sprite right and down by 2 or 4 pixels from the cell
            // centre.
            baseValue = 30;
            adjustx = 2;
            adjusty = -2;
        }
        else if (valueWall == 3)
        {
            baseValue = 45;
            adjustx = 4;
            adjusty = -4;
        }

        if (LevelData.dataSpecialTilesLayer[x, y] == valueWall)
        {
            case1 = true;
        }
        else
        {
            case1 = false;
        }
        if (LevelData.dataSpecialTilesLayer[x + 1, y] == valueWall)
        {
            case2 = true;
        }
        else
        {
            case2 = false;
        }
        if (LevelData.dataSpecialTilesLayer[x, y + 1] == valueWall)
        {
            case3 = true;
        }
        else
        {
            case3 = false;
        }
        if (LevelData.dataSpecialTilesLayer[x + 1, y + 1] == valueWall)
        {
            case4 = true;
        }
        else
        {
            case4 = false;
        }

        // Fifteen of the sixteen possible patterns are handled. When none of the four cells match,
        // nothing is instantiated and fireLayer[x,y] is left as it was. The letters in later
        // comments give the cells in order (x,y), (x+1,y), (x,y+1), (x+1,y+1).
        if ((case1 == true) && (case2 == false) && (case3 == true) && (case4 == true))
        {
            fireLayer[x, y] = (GameObject)Instantiate(LevelData.levelPrefabs[baseValue + 4], transform.position, transform.rotation);
            fireLayer[x, y].name = "wall" + valueWall + "_" + x + "_" + y;
            if (valueWall == 3)
            {
                // Cells are 64 pixels wide and the +32 centres the sprite. For valueWall 2 at x=3,
                // y=5 this gives (3*64+32+2, 5*64+32-2) = (226, 350). Value 3 uses a fixed depth
                // of 99, while the other values take their depth from GlobalData.calcZ1.
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, 99);
            }
            else
            {
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, GlobalData.calcZ1(x, y));
            }
            fireLayer[x, y].tag = "wall";
        }
        else if ((case1 == false) && (case2 == true) && (case3 == true) && (case4 == true))
        {
            fireLayer[x, y] = (GameObject)Instantiate(LevelData.levelPrefabs[baseValue + 5], transform.position, transform.rotation);
            fireLayer[x, y].name = "wall" + valueWall + "_" + x + "_" + y;
            if (valueWall == 3)
            {
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, 99);
            }
            else
            {
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, GlobalData.calcZ1(x, y));
            }
            fireLayer[x, y].tag = "wall";
        }
        else if ((case1 == true) && (case2 == true) && (case3 == false) && (case4 == true))
        {
            fireLayer[x, y] = (GameObject)Instantiate(LevelData.levelPrefabs[baseValue + 6], transform.position, transform.rotation);
            fireLayer[x, y].name = "wall" + valueWall + "_" + x + "_" + y;
            if (valueWall == 3)
            {
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, 99);
            }
            else
            {
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, GlobalData.calcZ1(x, y));
            }
            fireLayer[x, y].tag = "wall";
        }
        else if ((case1 == true) && (case2 == true) && (case3 == true) && (case4 == false))
        {
            fireLayer[x, y] = (GameObject)Instantiate(LevelData.levelPrefabs[baseValue + 7], transform.position, transform.rotation);
            fireLayer[x, y].name = "wall" + valueWall + "_" + x + "_" + y;
            if (valueWall == 3)
            {
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, 99);
            }
            else
            {
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, GlobalData.calcZ1(x, y));
            }
            fireLayer[x, y].tag = "wall";
        }
        else if ((case1 == false) && (case2 == false) && (case3 == true) && (case4 == false))
        {
            // Pattern F F T F, where only the cell above matches, uses offset 2.
            fireLayer[x, y] = (GameObject)Instantiate(LevelData.levelPrefabs[baseValue + 2], transform.position, transform.rotation);
            fireLayer[x, y].name = "wall" + valueWall + "_" + x + "_" + y;
            if (valueWall == 3)
            {
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, 99);
            }
            else
            {
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, GlobalData.calcZ1(x, y));
            }
            fireLayer[x, y].tag = "wall";
        }
        else if ((case1 == false) && (case2 == false) && (case3 == false) && (case4 == true))
        {
            fireLayer[x, y] = (GameObject)Instantiate(LevelData.levelPrefabs[baseValue + 1], transform.position, transform.rotation);
            fireLayer[x, y].name = "wall" + valueWall + "_" + x + "_" + y;
            if (valueWall == 3)
            {
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, 99);
            }
            else
            {
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, GlobalData.calcZ1(x, y));
            }
            fireLayer[x, y].tag = "wall";
        }
        else if ((case1 == false) && (case2 == true) && (case3 == false) && (case4 == false))
        {
            fireLayer[x, y] = (GameObject)Instantiate(LevelData.levelPrefabs[baseValue + 0], transform.position, transform.rotation);
            fireLayer[x, y].name = "wall" + valueWall + "_" + x + "_" + y;
            if (valueWall == 3)
            {
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, 99);
            }
            else
            {
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, GlobalData.calcZ1(x, y));
            }
            fireLayer[x, y].tag = "wall";
        }
        else if ((case1 == true) && (case2 == false) && (case3 == false) && (case4 == false))
        {
            fireLayer[x, y] = (GameObject)Instantiate(LevelData.levelPrefabs[baseValue + 3], transform.position, transform.rotation);
            fireLayer[x, y].name = "wall" + valueWall + "_" + x + "_" + y;
            if (valueWall == 3)
            {
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, 99);
            }
            else
            {
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, GlobalData.calcZ1(x, y));
            }
            fireLayer[x, y].tag = "wall";
        }
        else if ((case1 == true) && (case2 == false) && (case3 == true) && (case4 == false))
        {
            // Pattern T F T F, the left column only, uses offset 8. The next branch, F F T T (top
            // row only), uses offset 9.
            fireLayer[x, y] = (GameObject)Instantiate(LevelData.levelPrefabs[baseValue + 8], transform.position, transform.rotation);
            fireLayer[x, y].name = "wall" + valueWall + "_" + x + "_" + y;
            if (valueWall == 3)
            {
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, 99);
            }
            else
            {
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, GlobalData.calcZ1(x, y));
            }
            fireLayer[x, y].tag = "wall";
        }
        else if ((case1 == false) && (case2 == false) && (case3 == true) && (case4 == true))
        {
            fireLayer[x, y] = (GameObject)Instantiate(LevelData.levelPrefabs[baseValue + 9], transform.position, transform.rotation);
            fireLayer[x, y].name = "wall" + valueWall + "_" + x + "_" + y;
            if (valueWall == 3)
            {
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, 99);
            }
            else
            {
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, GlobalData.calcZ1(x, y));
            }
            fireLayer[x, y].tag = "wall";
        }
        else if ((case1 == false) && (case2 == true) && (case3 == false) && (case4 == true))
        {
            fireLayer[x, y] = (GameObject)Instantiate(LevelData.levelPrefabs[baseValue + 10], transform.position, transform.rotation);
            fireLayer[x, y].name = "wall" + valueWall + "_" + x + "_" + y;
            if (valueWall == 3)
            {
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, 99);
            }
            else
            {
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, GlobalData.calcZ1(x, y));
            }
            fireLayer[x, y].tag = "wall";
        }
        else if ((case1 == true) && (case2 == true) && (case3 == false) && (case4 == false))
        {
            fireLayer[x, y] = (GameObject)Instantiate(LevelData.levelPrefabs[baseValue + 11], transform.position, transform.rotation);
            fireLayer[x, y].name = "wall" + valueWall + "_" + x + "_" + y;
            if (valueWall == 3)
            {
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, 99);
            }
            else
            {
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, GlobalData.calcZ1(x, y));
            }
            fireLayer[x, y].tag = "wall";
        }
        else if ((case1 == false) && (case2 == true) && (case3 == true) && (case4 == false))
        {
            // Offsets 12 and 13 are the two diagonal patterns: F T T F uses 13 and T F F T uses
            // 12.
            fireLayer[x, y] = (GameObject)Instantiate(LevelData.levelPrefabs[baseValue + 13], transform.position, transform.rotation);
            fireLayer[x, y].name = "wall" + valueWall + "_" + x + "_" + y;
            if (valueWall == 3)
            {
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, 99);
            }
            else
            {
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, GlobalData.calcZ1(x, y));
            }
            fireLayer[x, y].tag = "wall";
        }
        else if ((case1 == true) && (case2 == false) && (case3 == false) && (case4 == true))
        {
            fireLayer[x, y] = (GameObject)Instantiate(LevelData.levelPrefabs[baseValue + 12], transform.position, transform.rotation);
            fireLayer[x, y].name = "wall" + valueWall + "_" + x + "_" + y;
            if (valueWall == 3)
            {
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, 99);
            }
            else
            {
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, GlobalData.calcZ1(x, y));
            }
            fireLayer[x, y].tag = "wall";
        }
        else if ((case1 == true) && (case2 == true) && (case3 == true) && (case4 == true))
        {
            fireLayer[x, y] = (GameObject)Instantiate(LevelData.levelPrefabs[baseValue + 14], transform.position, transform.rotation);
            fireLayer[x, y].name = "wall" + valueWall + "_" + x + "_" + y;
            if (valueWall == 3)
            {
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, 99);
            }
            else
            {
                fireLayer[x, y].transform.position = new Vector3(x * 64 + 32 + adjustx, y * 64 + 32 + adjusty, GlobalData.calcZ1(x, y));
            }
            fireLayer[x, y].tag = "wall";
        }
    }

    /// <summary>
    /// Writes a mob's zone-adjusted level into its child digit sprites, using indices 1 to 3 of
    /// GetComponentsInChildren, and moves the leading digit so the number sits centred. Index 0 is
    /// never written here.
    /// </summary>
    private void UpdateRedNumbers(GameObject myMob, int baseLevel, int typeMob)
    {

        multiScript = myMob.GetComponentsInChildren<tk2dSprite>();
        // Example: base level 7 in zone 3 gives 7 + 2*20 = 47, so value3 = 7, value2 = 4 and
        // value1 = 0. Only the last three digits are extracted, so a value of 1000 or more loses
        // its thousands digit.
        int fixedValue = baseLevel + (GlobalData.DUNGEON_ZONE - 1) * 20; /* Increase level for zone */
        int value3 = fixedValue % 10;
        int value2 = (fixedValue / 10) % 10;
        int value1 = (fixedValue / 100) % 10;

        // Digits fill from index 1 as the most significant digit. The three-digit branch uses
        // indices 1 to 3, the two-digit branch 1 and 2, and the one-digit branch only 1. Sprites
        // at unused indices keep whatever they showed before.
        if (fixedValue >= 100)
        {
            multiScript[3].GetComponent<tk2dSprite>().spriteId = numiRedNumbers[value3];
            multiScript[2].GetComponent<tk2dSprite>().spriteId = numiRedNumbers[value2];
            multiScript[1].GetComponent<tk2dSprite>().spriteId = numiRedNumbers[value1];
            if (baseLevel < GlobalData.BOSSLEVEL)
            {
                // The leading digit moves 6 pixels left for each extra digit (16, 10, 4 for
                // ordinary mobs), which keeps the number centred.
                multiScript[1].transform.localPosition = new Vector3(4, -16, -5);
            }
            else
            {
                // Boss-level mobs sit lower at y -22. Mob types 8 and 9 also get a further 24
                // pixel shift right and y -42.
                if ((typeMob == 8) || (typeMob == 9))
                {
                    multiScript[1].transform.localPosition = new Vector3(28, -42, -5);
                }
                else
                {
                    multiScript[1].transform.localPosition = new Vector3(4, -22, -5);
                }
            }
        }
        else if (fixedValue >= 10)
        {
            multiScript[2].GetComponent<tk2dSprite>().spriteId = numiRedNumbers[value3];
            multiScript[1].GetComponent<tk2dSprite>().spriteId = numiRedNumbers[value2];
            if (baseLevel < GlobalData.BOSSLEVEL)
            {
                multiScript[1].transform.localPosition = new Vector3(10, -16, -5);
            }
            else
            {
                if ((typeMob == 8) || (typeMob == 9))
                {
                    multiScript[1].transform.localPosition = new Vector3(34, -42, -5);
                }
                else
                {
                    multiScript[1].transform.localPosition = new Vector3(10, -22, -5);
                }
            }
        }
        else
        {
            multiScript[1].GetComponent<tk2dSprite>().spriteId = numiRedNumbers[value3];
            if (baseLevel < GlobalData.BOSSLEVEL)
            {
                multiScript[1].transform.localPosition = new Vector3(16, -16, -5);
            }
            else
            {
                if ((typeMob == 8) || (typeMob == 9))
                {
                    multiScript[1].transform.localPosition = new Vector3(40, -42, -5);
                }
                else
                {
                    multiScript[1].transform.localPosition = new Vector3(22, -22, -5);
                }

            }
        }
    }

    /// <summary>
    /// Coroutine that slides camSprite from its current position to newPosition over `time`
    /// seconds. cantHitKey stays true until the final frame, so key input is ignored during the
    /// move.
    /// </summary>
    private IEnumerator MoveToPosition(Vector3 newPosition, float time)
    {
        cantHitKey = true;
        float elapsedTime = 0;
        Vector3 startingPos = camSprite.transform.position;
        // The loop can run one frame past `time`, giving a ratio above 1. Vector3.Lerp clamps its
        // t to [0, 1], so that last frame lands exactly on newPosition.
        while (elapsedTime <= time)
        {
            elapsedTime += UnityEngine.Time.deltaTime;
            camSprite.transform.position = Vector3.Lerp(startingPos, newPosition, (elapsedTime / time));
            yield return null;
        }
        cantHitKey = false;
    }


    /// <summary>
    /// Sets the player burning. Row DUNGEON_ZONE - 1 of LevelData.DamageFire gives the life lost at
    /// once (column 0) and the number shown on the fire indicator (column 1); zone 2 reads row 1.
    /// </summary>
    private void putOnFirePlayer()
    {
        animatedFlame.SetActive(true);
        flameOn = true;
        effectFire.SetActive(true);
        effectFireTxt.text = "" + LevelData.DamageFire[(GlobalData.DUNGEON_ZONE - 1), 1];
        effectFireTxt.Commit();
        // Sets isOnFire to 4 rather than true, so other code can treat it as a counter.
        // fireOffPlayer tests it against zero.
        GlobalData.isOnFire = 4;
        int loseLife = LevelData.DamageFire[(GlobalData.DUNGEON_ZONE - 1), 0];
        AudioObject audio = AudioController.Play("Ouch" + GlobalData.PLAYER_GENDER);
        // AudioController.Play can return null, and the pitch is only adjusted when a sound object
        // came back.
        if (audio != null)
            audio.audio.pitch = AudioObject.TransformPitch(GlobalData.PLAYER_PITCH);
        AudioController.Play("FireOn");
        firstFireDamages = true;
        UIManager.Instance.ShowPlayerDamages(loseLife);
        // Life is reduced by the column-0 amount through ModifLife, with -1 as the second
        // argument.
        ModifLife(-loseLife, -1);
    }

    /// <summary>
    /// Entering water puts out the fire and hides both fire effects and the flame animation. When
    /// the player is not burning, the only effect is the water footstep sound.
    /// </summary>
    private void fireOffPlayer()
    {
        if (GlobalData.isOnFire != 0)
        {
            AudioController.Play("FireOff");
            animatedFlame.SetActive(false);
            GlobalData.isOnFire = 0;
            effectFire.SetActive(false);
            effectDragonFire.SetActive(false);
            flameOn = false;
        }
        else
        {
            AudioController.Play("WaterFootsteps");
        }
    }


    /// <summary>
    /// GOpoint selects a row of teleportCoord holding the destination cell's x in column 0 and y in
    /// column 1. The player and camera move at once, and running stays blocked until EndTeleport
    /// runs one second later.
    /// </summary>
    private void GoTeleport(int GOpoint)
    {
        player.animation.Play("teleport");
        movePosition(teleportCoord[GOpoint, 0], teleportCoord[GOpoint, 1]);
        CenterCamera(teleportCoord[GOpoint, 0], teleportCoord[GOpoint, 1]);
        cantRun = true;
        PlaceEffect(10);
        TracePath();
        // Invoke finds its target by its string name, so renaming EndTeleport would silently stop
        // cantRun from being cleared.
        Invoke("EndTeleport", 1);
    }

    private void EndTeleport()
    {
        cantRun = false;
        inFight = false;
        initFace();
    }

    /// <summary>
    /// Shows PLAYER_LEVEL with up to three green digit sprites. GameObject.Find returns null for
    /// missing or inactive objects, so all three named objects must be active in the scene or
    /// GetComponent will throw.
    /// </summary>
    private void InitLevelPlayer()
    {
        bool NUL1 = false;
        bool NUL2 = false;
        GameObject lvl1 = GameObject.Find("PlayerLevel");
        GameObject lvl2 = GameObject.Find("PlayerLevel2");
        GameObject lvl3 = GameObject.Find("PlayerLevel3");
        tk2dSprite lvl1sprite = lvl1.GetComponent<tk2dSprite>();
        tk2dSprite lvl2sprite = lvl2.GetComponent<tk2dSprite>();
        tk2dSprite lvl3sprite = lvl3.GetComponent<tk2dSprite>();

        int value3 = GlobalData.PLAYER_LEVEL % 10;
        int value2 = (GlobalData.PLAYER_LEVEL / 10) % 10;
        int value1 = (GlobalData.PLAYER_LEVEL / 100) % 10;

        // NUL1 flags a tens digit of 0 and NUL2 a hundreds digit of 0. The three-digit branch is
        // tested first, so a level such as 105 still shows all three digits even though NUL1 is
        // set.
        if (value2 < 1)
        {
            NUL1 = true;
        }
        if (value1 < 1)
        {
            NUL2 = true;
        }

        // For level 123 the three sprites show 1, 2 and 3 at x 6, 20 and 34, each 14 pixels apart.
        if (NUL2 == false)
        {
            int val1 = lvl3sprite.GetSpriteIdByName("GreenNumber" + value3);
            lvl3sprite.spriteId = val1;

            int val2 = lvl2sprite.GetSpriteIdByName("GreenNumber" + value2);
            lvl2sprite.spriteId = val2;

            int val3 = lvl1sprite.GetSpriteIdByName("GreenNumber" + value1);
            lvl1sprite.spriteId = val3;
            lvl1sprite.color = UnityEngine.Color.white;

            lvl1.transform.localPosition = new Vector3(6, -16, -1);
            lvl2.transform.localPosition = new Vector3(20, -16, -1);
            lvl3.transform.localPosition = new Vector3(34, -16, -1);

        }
        else if (NUL1 == false)
        {
            int val2 = lvl2sprite.GetSpriteIdByName("GreenNumber" + value3);
            lvl2sprite.spriteId = val2;

            int val3 = lvl1sprite.GetSpriteIdByName("GreenNumber" + value2);
            lvl1sprite.spriteId = val3;
            lvl1sprite.color = UnityEngine.Color.white;

            lvl1.transform.localPosition = new Vector3(10, -16, -1);
            lvl2.transform.localPosition = new Vector3(24, -16, -1);
        }
        else
        {
            // A single digit goes into lvl1 only. Its position and colour are not changed here.
            int val3 = lvl1sprite.GetSpriteIdByName("GreenNumber" + value3);
            lvl1sprite.spriteId = val3;
        }

    }

    /// <summary>
    /// Applies the player damage accumulated in playerdamages. When poisoned, ModifLife receives 12
    /// instead of -1 as its second argument.
    /// </summary>
    private void ShowDamages()
    {
        if (playerdamages != 0)
        {
            UIManager.Instance.ShowPlayerDamages(playerdamages);
            if (GlobalData.isPoisoned)
            {
                ModifLife(-playerdamages, 12);
            }
            else
            {
                ModifLife(-playerdamages, -1);
            }
        }
        // The accumulator is cleared every time, so each amount is shown and applied only once.
        playerdamages = 0;
    }

    private void FadePanel()
    {
        UIManager.Instance.FadePanel();
    }

    /// <summary>
    /// Spawns effect prefab numeffect as a child of the player at local depth -6. It then follows
    /// the player, which is how the teleport effect (10) moves with them.
    /// </summary>
    private void PlaceEffect(int numeffect)
    {
        GameObject instancie = (GameObject)Instantiate(GameData.effectsPrefabs[numeffect], player.transform.position, player.transform.rotation);
        instancie.transform.parent = player.transform;
        instancie.transform.localPosition = new Vector3(0f, 0f, -6f);
    }

    /// <summary>
    /// The mob effect is placed at activeMob's position but not parented to it, and it always plays
    /// the "Poof" sound.
    /// </summary>
    private void PlaceEffectMob(int numeffect)
    {
        GameObject instancie = (GameObject)Instantiate(GameData.effectsPrefabs[numeffect], activeMob.transform.position, activeMob.transform.rotation);
        AudioController.Play("Poof");
    }

    /// <summary>
    /// Divides the background texture tiling by modifo. With fondCarreauX = 10 and modifo = 2 the
    /// horizontal scale becomes 5, so each tile is drawn twice as large.
    /// </summary>
    public void ChangeRatio(float modifo)
    {
        fondcarreau.renderer.material.mainTextureScale = new Vector2(fondCarreauX / modifo, fondCarreauY / modifo);
    }

    /// <summary>
    /// Casts the ice spell at the mob in cell (movex, movey). It hides the spell UI, recomputes
    /// values and clears the drawn path before any damage is applied.
    /// </summary>
    private void ResolveIceSpell(int movex, int movey)
    {
        UIManager.Instance.iceActivated.SetActive(false);
        CursorParticle.SetActive(false);
        testValues(movex, movey);
        UIManager.Instance.refreshInfo();
        DestroyTagObjects("path");
        // On the first hit of a fight the board cells are saved into toReplace, with their
        // coordinates in toReplaceX and toReplaceY. These are the cell at the player's position
        // and, when an attack path was clicked, each mob cell in aMobX and aMobY in reverse order.
        // They are written back when the mob dies.
        if (firstHit == true)
        {
            // When the attack was clicked from a distance, the player is first moved to the stored
            // move target.
            if (attackClicked == true) { movePosition(GlobalData.PlayerMoveX, GlobalData.PlayerMoveY); }
            cantRun = true;
            toReplace.Clear();
            toReplaceX.Clear();
            toReplaceY.Clear();
            toReplace.Add(LevelData.dataObjectsLayer[GlobalData.PlayerPosX, GlobalData.PlayerPosY]);
            toReplaceX.Add(GlobalData.PlayerPosX);
            toReplaceY.Add(GlobalData.PlayerPosY);
            if ((attackClicked == true) && (aMobX.Count != 0))
            {
                for (int z = (aMobX.Count - 1); z >= 0; z--)
                {
                    toReplace.Add(LevelData.dataObjectsLayer[aMobX[z], aMobY[z]]);
                    toReplaceX.Add(aMobX[z]);
                    toReplaceY.Add(aMobY[z]);
                }
            }
            ombre.color = new UnityEngine.Color(0.7f, 0.0f, 0.0f, 1);
            int valuex = movex;
            int valuey = movey;
            // The mob object is found through its "mob_x_y" name. A missing object would make
            // activeMob null and the next line would throw.
            activeMob = GameObject.Find("mob_" + valuex + "_" + valuey);
            multiScript2 = activeMob.GetComponentsInChildren<tk2dSprite>();
            // Tints the mob's child sprites red, and also tints index 0 green for player class 4.
            // This assumes the mob has at least five child tk2dSprites.
            if (GlobalData.PLAYER_CLASSNUM == 4)
            {
                multiScript2[0].color = new UnityEngine.Color(0.3f, 1f, 0.3f, 1);
            }
            multiScript2[1].color = new UnityEngine.Color(1f, 0.3f, 0.3f, 1);
            multiScript2[4].color = new UnityEngine.Color(0.7f, 0.0f, 0.0f, 1);
            firstHit = false;
            firstDamage = true;
            // Creates the mob life bar from mobsPrefabs[0], placed 31 pixels left and 29 below the
            // mob at depth -4 and parented so it moves with the mob.
            mobLifeBar = (GameObject)Instantiate(LevelData.mobsPrefabs[0], activeMob.transform.position, transform.rotation);
            mobLifeBar.transform.position = new Vector3(activeMob.transform.position.x - 31, activeMob.transform.position.y - 29, -4);
            mobLifeBar.transform.parent = activeMob.transform;
            mobLifeBar.name = "mobLifeBar";
        }
        AudioController.Play("IceSpell");
        GameObject flameO = GameObject.Find("IceFlame");
        Destroy(flameO);
        GlobalData.IceSpell = false;
        // Later casts in the same fight skip the setup above and reuse activeMob and mobLifeBar
        // from the first hit.
        GameObject instancie = (GameObject)Instantiate(GameData.effectsPrefabs[2], activeMob.transform.position, transform.rotation);
        instancie.transform.position = new Vector3(activeMob.transform.position.x, activeMob.transform.position.y, -4f);
        instancie.name = "IceSpellEffect";
        // Damage is read by DUNGEON_BASEZONE rather than DUNGEON_ZONE. BonusSpell adds 20 percent,
        // rounded: a base of 37 gives 7.4, rounded to 7, for 44.
        int value = LevelData.DamageFrozeBlast[(GlobalData.DUNGEON_BASEZONE - 1)];
        if (GlobalData.BonusSpell) { value += Mathf.RoundToInt((20f * value) / 100f); }
        GlobalData.MOB_LIFE -= value;
        UIManager.Instance.ShowMobDamages(value);
        // On a kill the fight flags are reset, the cell is marked passable in the world grid, and
        // the mob's cell is set to the "0-0-0-1" object code. The saved cells are restored after
        // that write, so a saved value for the mob's own cell overrides it.
        if (GlobalData.MOB_LIFE <= 0)
        {
            cantRun = false;
            firstHit = true;
            inFight = false;
            initFace();
            PlaceEffectMob(6);
            Destroy(mobLifeBar);
            ColorRarityPlayer();
            world.MarkPosition(new GameManager.Point3D(movex, movey, 0), false);
            LevelData.dataObjectsLayer[GlobalData.MOB_LOCX, GlobalData.MOB_LOCY] = "0-0-0-1";
            for (int z = 0; z < toReplace.Count; z++)
            {
                LevelData.dataObjectsLayer[toReplaceX[z], toReplaceY[z]] = toReplace[z];
            }
            // A boss kill only wins the level while the player is still alive.
            if ((GlobalData.MOB_LEVEL == GlobalData.BOSSLEVEL) && (GlobalData.PLAYER_LIFE > 0))
            {
                UIManager.Instance.WinLevel();
            }
            HealAfterKill();
        }
        // ModifLifeMob is called after the kill check, so it also runs when the mob has just died.
        ModifLifeMob(value);
        if (mobLifeBar != null)
        {
            tk2dSprite mobLifeSprite = mobLifeBar.transform.GetComponent<tk2dSprite>();
            // The bar's vertical scale is the remaining life fraction. MOB_LIFE 30 of MOB_LIFEMAX
            // 120 gives 0.25; the float multiplications avoid integer division, which would give
            // 0.
            mobLifeSprite.scale = new Vector3(1f, GlobalData.MOB_LIFE * 1f / (GlobalData.MOB_LIFEMAX * 1f), 1f);
        }
    }

    /// <summary>
    /// The heal after a kill, with the Priest's cross and with BonusLifeAfterFight, shown a
    /// second later.
    /// </summary>
    private void HealAfterKill()
    {
        // Each active bonus adds 20 percent of PLAYER_LIFEMAX, rounded, with life capped at the
        // maximum. For a maximum of 57 each bonus gives 11, so both together give 22.
        plusB = 0;
        if (GlobalData.BonusRestoreLife == true)
        {
            plusB = plusB + Mathf.RoundToInt((GlobalData.PLAYER_LIFEMAX * 20f) / 100f);
            GlobalData.PLAYER_LIFE += plusB;
            if (GlobalData.PLAYER_LIFE > GlobalData.PLAYER_LIFEMAX)
            {
                GlobalData.PLAYER_LIFE = GlobalData.PLAYER_LIFEMAX;
            }
        }
        if (GlobalData.BonusLifeAfterFight == true)
        {
            plusB = plusB + Mathf.RoundToInt((GlobalData.PLAYER_LIFEMAX * 20f) / 100f);
            GlobalData.PLAYER_LIFE += Mathf.RoundToInt((GlobalData.PLAYER_LIFEMAX * 20f) / 100f);
            if (GlobalData.PLAYER_LIFE > GlobalData.PLAYER_LIFEMAX)
            {
                GlobalData.PLAYER_LIFE = GlobalData.PLAYER_LIFEMAX;
            }
        }
        // plusB sums the bonus amounts before the cap, so it can exceed the life actually
        // regained. Both delayed calls are made by name and only when a bonus applied.
        if (plusB > 0)
        {
            Invoke("ModifLife2", 1.0f);
            Invoke("ShowAfterLife", 1.0f);
        }
    }

    /// <summary>
    /// Value 3 in the special-tiles grid marks water, the same code DrawFireWalls draws with
    /// valueWall 3. Landing on it counts one step fewer for TestFire and then puts out the fire.
    /// </summary>
    private void TestWater(int x, int y, int toMove)
    {
        if (LevelData.dataSpecialTilesLayer[x, y] == 3)
        {
            TestFire(toMove - 1);
            fireOffPlayer();
        }
        else
        {
            TestFire(toMove);
        }
    }

    /// <summary>
    /// Walks a clicked path from index 1 to toMove, so aPathX and aPathY need at least toMove + 1
    /// entries. Index 0 is not checked.
    /// </summary>
    private void TestClickWater(int x, int y, int toMove)
    {
        for (int i = 1; i <= toMove; i++)
        {
            // Steps are handled in order: each water step puts out the fire, and each other step
            // calls TestFire(1), so later dry steps can still apply fire effects.
            if (LevelData.dataSpecialTilesLayer[aPathX[i], aPathY[i]] == 3)
            {
                fireOffPlayer();
            }
            else
            {
                TestFire(1);
            }
        }
    }

    /// <summary>
    /// Discards the current level's state so a new one can be loaded. The next level must be built
    /// after this, because each grid comes back zeroed, false or null.
    /// </summary>
    private void ZeroAll()
    {
        /* Local arrays */
        aPathX.Clear();
        aPathY.Clear();
        aDir.Clear();
        aMobX.Clear();
        aMobY.Clear();


        /* Instances GameObjects refresh to 0 */
        tilesLayer = new GameObject[36, 32];
        // floorLayer is allocated one larger in each direction (37 x 33) than the other layers (36
        // x 32). fireLayer is not reallocated here.
        floorLayer = new GameObject[37, 33];
        objectsLayer = new GameObject[36, 32];
        darksLayer = new GameObject[36, 32];

        /* LevelData maps refresh to 0 */
        LevelData.dataTilesLayer = new bool[36, 32];
        LevelData.dataSpecialTilesLayer = new int[36, 32];
        LevelData.dataRandomLayer = new bool[36, 32];
        LevelData.dataObjectsLayer = new string[36, 32];
        LevelData.dataDarksLayer = new bool[36, 32];
        LevelData.dataFullLayer = new bool[36, 32];
        LevelData.levelColumns = null;
        LevelData.levelRows = null;
        LevelData.indexValues = null;

        /* Others */
        cantHitKey = false;
    }

    /* Destroy a object with ZOOM effect */

    private void DestroyItem(int itemx, int itemy)
    {
        // Carries out the wall spell on the object at (itemx, itemy). It turns off the spell UI,
        // sets the cell to the empty "0-0-0-1" code and marks it passable before the visual
        // removal.
        AudioController.Play("DestroyWall");
        UIManager.Instance.wallActivated.SetActive(false);
        GlobalData.WallSpell = false;
        CursorParticle.SetActive(false);
        DestroyTagObjects("path");
        LevelData.dataObjectsLayer[itemx, itemy] = "0-0-0-1";
        world.MarkPosition(new GameManager.Point3D(itemx, itemy, 0), false);
        GameObject value = objectsLayer[itemx, itemy];
        // ZoomIcon animates the object, the depth of -5 draws it in front of the board, and Unity
        // destroys the object one second later.
        ZoomIcon zoomx = value.AddComponent<ZoomIcon>();
        value.transform.position = new Vector3(value.transform.position.x, value.transform.position.y, -5f);
        UnityEngine.Object.Destroy(value, 1f);
    }

    #region Button Events

    /* Change styles between Paper and Board */

    private void ChangeStyle()
    {
        // Switches between mode 0 and mode 1. The label is set to the name of the mode being
        // switched to, and icon sprite 9 or 8 matches it.
        if (GlobalData.VISUALIZATION_MODE == 0)
        {
            txtStyle.text = "BOARD STYLE";
            txtStyle.Commit();
            icoStyle.spriteId = 8;
            GlobalData.VISUALIZATION_MODE = 1;
        }
        else
        {
            txtStyle.text = "PAPER STYLE";
            txtStyle.Commit();
            icoStyle.spriteId = 9;
            GlobalData.VISUALIZATION_MODE = 0;
        }
        // The mode is set before saving, so the save point and player prefs record the new style,
        // and GoReload then rebuilds the board with it.
        GlobalData.reloadBoard = true;
        GlobalData.ReloadSavePoint = true;
        SaveLevel.SavePoint();
        SaveLevel.SavePlayerPrefs();
        GoReload();
    }

    private void ChangeMusic()
    {
        // Stores the slider value so it can be saved, then applies it to the "Music" audio
        // category.
        GlobalData.MusicVolume = musicSlide.Value;
        AudioController.SetCategoryVolume("Music", GlobalData.MusicVolume);

    }

    private void ChangeSound()
    {
        // The click is played after the SFX volume changes, so it sounds at the new level.
        GlobalData.SoundVolume = soundSlide.Value;
        AudioController.SetCategoryVolume("SFX", GlobalData.SoundVolume);
        AudioController.Play("Click");
    }

    /* Go to reload the board and load the refresh */

    private void GoReload()
    {
        // Writes a save point and flags it as existing, clears the pending question and the mob
        // life, and calls PrepReload before loading "DungeonBoard", so the reloaded board starts
        // from the saved state.
        GlobalData.reloadBoard = true;
        SaveLevel.SavePoint();
        GlobalData.ExistSavePoint = true;
        GlobalData.questionAsk = false;
        GlobalData.MOB_LIFE = 0;
        PrepReload();
        Application.LoadLevel("DungeonBoard");
    }

    /* Go to CREDITS SCENE
     * 
     * */

    private void ToCredits()
    {
        // Clears the pending question before leaving, then plays a click and loads the "Credit"
        // scene.
        GlobalData.questionAsk = false;
        AudioController.Play("Click");
        Application.LoadLevel("Credit");
    }

    #endregion

    #endregion
}
