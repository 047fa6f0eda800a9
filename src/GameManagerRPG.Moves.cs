/*
 * Handles the player's moves on a grid of 64-unit cells: stepping into a cell, breaking a wall
 * cell, and revealing the dark cells around a position. movePosition and destroyWall both rewrite
 * the string grid LevelData.dataObjectsLayer, update GlobalData.PlayerPosX/PlayerPosY, move the
 * player transform, call testQuadDark and refresh the life UI. destroyWall has two modes chosen by
 * GlobalData.WallSpell: either the player carves into the wall and takes damage, or the spell
 * removes the wall and the player stays put. testQuadDark2 uncovers a 3x3 block, heals the player
 * for each cell it uncovers, and shares the nothurt field with destroyWall.
 */
using UnityEngine;

public partial class GameManagerRPG : MonoBehaviour
{
    /// <summary>
    /// Uncovers the 3x3 block centred on (goX, goY) in this order: centre, left, right, then the
    /// row below (y-1) from left to right, then the row above (y+1) from left to right. Each cell
    /// that is still dark gets the same steps. No bounds are checked, so goX and goY must each be
    /// at least 1 and below the last index of the layer arrays, or indexing x-1 or x+1 throws
    /// IndexOutOfRangeException.
    /// </summary>
    private void testQuadDark2(int goX, int goY)
    {
        int x = goX;
        int y = goY;
        int mx = x - 1;
        int px = x + 1;
        int my = y - 1;
        int py = y + 1;
        // Adds up the heal applied over all cells; it is only tested against zero to decide
        // whether the heal sound plays.
        int healing = 0;
        // Set by any cell uncovered in this call, so the discovery sound plays once no matter how
        // many cells were uncovered.
        bool isnew = false;
        //cCenter
        if (LevelData.dataDarksLayer[x, y])
        {
            isnew = true;
            // DestroyImmediate removes the dark cover object at once instead of at the end of the
            // frame.
            DestroyImmediate(darksLayer[x, y]);
            GameObject effHole;
            // Effect prefab 3 is spawned at the manager's transform and then moved to the cell.
            // Cell (x, y) maps to world (x*64, y*64) at z -4, so cell (3, 5) lands at (192, 320,
            // -4).
            effHole = Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation) as GameObject;
            effHole.transform.position = new Vector3(x * 64, y * 64, -4);
            effHole.tag = "shatter";
            // Clearing the flag means a later call skips this cell, so each cell is uncovered,
            // shown and healed at most once.
            LevelData.dataDarksLayer[x, y] = false;
            // The next test reads indexValues2[0] and values2[1] right after this call for the
            // same cell, so the call must stay before it.
            testValues2(x, y);
            // MarkPosition(…, false) runs only when the cell has no tile and its object is not MOB
            // or WALL, and is not an ITEM with values2[1] in 0–5 or 8–15. For example, ITEM 7 is
            // marked and ITEM 9 is not. The single & evaluates every operand.
            if (!LevelData.dataTilesLayer[x, y] & indexValues2[0] != "MOB" & indexValues2[0] != "WALL" & !(indexValues2[0] == "ITEM" & (values2[1] >= 0 & values2[1] <= 5)) & !(indexValues2[0] == "ITEM" & (values2[1] >= 8 & values2[1] <= 15)))
            {
                world.MarkPosition(new Point3D(x, y, 0), false);
            }

            // Heals only while life is below max, so once life reaches max partway through the
            // block, the later cells add nothing to healing.
            if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
            {
                // DUNGEON_ZONE is used 1-based: zone 1 reads HealTiles[0].
                healing += LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
                // The clamp keeps life between minus that zone's DamageTiles and PLAYER_LIFEMAX.
                // With life 95, max 100 and heal 10, life becomes 100, not 105.
                GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1], -LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);
                ModifLifeTile(x, y);
            }
        }

        //cCenterM0
        if (LevelData.dataDarksLayer[mx, y])
        {
            // Same steps as for the centre, for the left neighbour (x-1, y).
            isnew = true;
            DestroyImmediate(darksLayer[mx, y]);
            GameObject effHole;
            effHole = Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation) as GameObject;
            effHole.transform.position = new Vector3(mx * 64, y * 64, -4);
            effHole.tag = "shatter";
            LevelData.dataDarksLayer[mx, y] = false;
            testValues2(mx, y);
            if (!LevelData.dataTilesLayer[mx, y] & indexValues2[0] != "MOB" & indexValues2[0] != "WALL" & !(indexValues2[0] == "ITEM" & (values2[1] >= 0 & values2[1] <= 5)) & !(indexValues2[0] == "ITEM" & (values2[1] >= 8 & values2[1] <= 15)))
            {
                world.MarkPosition(new Point3D(mx, y, 0), false);
            }
            if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
            {
                healing += LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
                GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1], -LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);
                ModifLifeTile(mx, y);
            }
        }

        //cCenterP0
        if (LevelData.dataDarksLayer[px, y])
        {
            // Same steps for the right neighbour (x+1, y).
            isnew = true;
            DestroyImmediate(darksLayer[px, y]);
            GameObject effHole;
            effHole = Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation) as GameObject;
            effHole.transform.position = new Vector3(px * 64, y * 64, -4);
            effHole.tag = "shatter";
            LevelData.dataDarksLayer[px, y] = false;
            testValues2(px, y);
            if (!LevelData.dataTilesLayer[px, y] & indexValues2[0] != "MOB" & indexValues2[0] != "WALL" & !(indexValues2[0] == "ITEM" & (values2[1] >= 0 & values2[1] <= 5)) & !(indexValues2[0] == "ITEM" & (values2[1] >= 8 & values2[1] <= 15)))
            {
                world.MarkPosition(new Point3D(px, y, 0), false);
            }
            if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
            {
                healing += LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
                GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1], -LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);
                ModifLifeTile(px, y);
            }
        }

        //cCenterM1
        if (LevelData.dataDarksLayer[mx, my])
        {
            // Same steps for the lower-left cell (x-1, y-1).
            isnew = true;
            DestroyImmediate(darksLayer[mx, my]);
            GameObject effHole;
            effHole = Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation) as GameObject;
            effHole.transform.position = new Vector3(mx * 64, my * 64, -4);
            effHole.tag = "shatter";
            LevelData.dataDarksLayer[mx, my] = false;
            testValues2(mx, my);
            if (!LevelData.dataTilesLayer[mx, my] & indexValues2[0] != "MOB" & indexValues2[0] != "WALL" & !(indexValues2[0] == "ITEM" & (values2[1] >= 0 & values2[1] <= 5)) & !(indexValues2[0] == "ITEM" & (values2[1] >= 8 & values2[1] <= 15)))
            {
                world.MarkPosition(new Point3D(mx, my, 0), false);
            }
            if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
            {
                healing += LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
                GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1], -LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);
                ModifLifeTile(mx, my);
            }
        }

        //cCenter0M1
        if (LevelData.dataDarksLayer[x, my])
        {
            // Same steps for the cell below (x, y-1).
            isnew = true;
            DestroyImmediate(darksLayer[x, my]);
            GameObject effHole;
            effHole = Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation) as GameObject;
            effHole.transform.position = new Vector3(x * 64, my * 64, -4);
            effHole.tag = "shatter";
            LevelData.dataDarksLayer[x, my] = false;
            testValues2(x, my);
            if (!LevelData.dataTilesLayer[x, my] & indexValues2[0] != "MOB" & indexValues2[0] != "WALL" & !(indexValues2[0] == "ITEM" & (values2[1] >= 0 & values2[1] <= 5)) & !(indexValues2[0] == "ITEM" & (values2[1] >= 8 & values2[1] <= 15)))
            {
                world.MarkPosition(new Point3D(x, my, 0), false);
            }
            if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
            {
                healing += LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
                GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1], -LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);
                ModifLifeTile(x, my);
            }
        }

        //cCenterP1
        if (LevelData.dataDarksLayer[px, my])
        {
            // Same steps for the lower-right cell (x+1, y-1).
            isnew = true;
            DestroyImmediate(darksLayer[px, my]);
            GameObject effHole;
            effHole = Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation) as GameObject;
            effHole.transform.position = new Vector3(px * 64, my * 64, -4);
            effHole.tag = "shatter";
            LevelData.dataDarksLayer[px, my] = false;
            testValues2(px, my);
            if (!LevelData.dataTilesLayer[px, my] & indexValues2[0] != "MOB" & indexValues2[0] != "WALL" & !(indexValues2[0] == "ITEM" & (values2[1] >= 0 & values2[1] <= 5)) & !(indexValues2[0] == "ITEM" & (values2[1] >= 8 & values2[1] <= 15)))
            {
                world.MarkPosition(new Point3D(px, my, 0), false);
            }
            if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
            {
                healing += LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
                GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1], -LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);
                ModifLifeTile(px, my);
            }
        }

        //cCenter1
        if (LevelData.dataDarksLayer[mx, py])
        {
            // Same steps for the upper-left cell (x-1, y+1).
            isnew = true;
            DestroyImmediate(darksLayer[mx, py]);
            GameObject effHole;
            effHole = Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation) as GameObject;
            effHole.transform.position = new Vector3(mx * 64, py * 64, -4);
            effHole.tag = "shatter";
            LevelData.dataDarksLayer[mx, py] = false;
            testValues2(mx, py);
            if (!LevelData.dataTilesLayer[mx, py] & indexValues2[0] != "MOB" & indexValues2[0] != "WALL" & !(indexValues2[0] == "ITEM" & (values2[1] >= 0 & values2[1] <= 5)) & !(indexValues2[0] == "ITEM" & (values2[1] >= 8 & values2[1] <= 15)))
            {
                world.MarkPosition(new Point3D(mx, py, 0), false);
            }
            if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
            {
                healing += LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
                GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1], -LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);
                ModifLifeTile(mx, py);
            }
        }

        //cCenter0P1
        if (LevelData.dataDarksLayer[x, py])
        {
            // Same steps for the cell above (x, y+1).
            isnew = true;
            DestroyImmediate(darksLayer[x, py]);
            GameObject effHole;
            effHole = Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation) as GameObject;
            effHole.transform.position = new Vector3(x * 64, py * 64, -4);
            effHole.tag = "shatter";
            LevelData.dataDarksLayer[x, py] = false;
            testValues2(x, py);
            if (!LevelData.dataTilesLayer[x, py] & indexValues2[0] != "MOB" & indexValues2[0] != "WALL" & !(indexValues2[0] == "ITEM" & (values2[1] >= 0 & values2[1] <= 5)) & !(indexValues2[0] == "ITEM" & (values2[1] >= 8 & values2[1] <= 15)))
            {
                world.MarkPosition(new Point3D(x, py, 0), false);
            }
            if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
            {
                healing += LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
                GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1], -LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);
                ModifLifeTile(x, py);
            }
        }

        //c1P1
        if (LevelData.dataDarksLayer[px, py])
        {
            // Same steps for the upper-right cell (x+1, y+1).
            isnew = true;
            DestroyImmediate(darksLayer[px, py]);
            GameObject effHole;
            effHole = Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation) as GameObject;
            effHole.transform.position = new Vector3(px * 64, py * 64, -4);
            effHole.tag = "shatter";
            LevelData.dataDarksLayer[px, py] = false;
            testValues2(px, py);
            if (!LevelData.dataTilesLayer[px, py] & indexValues2[0] != "MOB" & indexValues2[0] != "WALL" & !(indexValues2[0] == "ITEM" & (values2[1] >= 0 & values2[1] <= 5)) & !(indexValues2[0] == "ITEM" & (values2[1] >= 8 & values2[1] <= 15)))
            {
                world.MarkPosition(new Point3D(px, py, 0), false);
            }
            if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
            {
                healing += LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
                GlobalData.PLAYER_LIFE = Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1], -LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);
                ModifLifeTile(px, py);
            }
        }
        // The heal sound needs both some healing and nothurt true. destroyWall sets nothurt to
        // false, and while it is false the sound is silenced.
        if (healing != 0 & nothurt)
        {
            AudioController.Play("HealingTile");
        }
        if (isnew)
        {
            AudioController.Play("DiscoverDark");
        }
        // Resetting nothurt here means a false value silences the heal sound for one call only.
        nothurt = true;
    }

    /// <summary>
    /// Moves the player to (movex, movey) unless cantClick is set. MoveCam and TestMobStatus run
    /// after the guard, so they run even when the move is blocked.
    /// </summary>
    private void movePosition(int movex, int movey)
    {
        if (!cantClick)
        {
            AudioController.Play("BruitsdePas");
            DestroyTagObjects("path");
            float hp = GlobalData.PLAYER_LIFE;
            float mx = movex * 64;
            float my = movey * 64;
            testIndex(GlobalData.PlayerPosX, GlobalData.PlayerPosY);
            // Blanks the cell being left to "0-0-0-1" unless it holds ITEM 6–10, ITEM 17–23 or
            // WALL 2–3, which stay on the grid. Within each clause the single & still calls
            // int.Parse when the first field is neither ITEM nor WALL, so indexTest[1] must always
            // be an integer string or a FormatException is thrown.
            if (!(indexTest[0] == "ITEM" & (int.Parse(indexTest[1]) >= 6 & int.Parse(indexTest[1]) <= 10)) && !(indexTest[0] == "ITEM" & (int.Parse(indexTest[1]) >= 17 & int.Parse(indexTest[1]) <= 23)) && !(indexTest[0] == "WALL" & (int.Parse(indexTest[1]) >= 2 & int.Parse(indexTest[1]) <= 3)))
            {
                LevelData.dataObjectsLayer[GlobalData.PlayerPosX, GlobalData.PlayerPosY] = "0-0-0-1";
            }
            // testIndex is called again, so indexTest now describes the destination cell.
            testIndex(movex, movey);
            // Same test for the destination: the player marker is written only over cells that are
            // not one of the kept objects.
            if (!(indexTest[0] == "ITEM" & (int.Parse(indexTest[1]) >= 6 & int.Parse(indexTest[1]) <= 10)) && !(indexTest[0] == "ITEM" & (int.Parse(indexTest[1]) >= 17 & int.Parse(indexTest[1]) <= 23)) && !(indexTest[0] == "WALL" & (int.Parse(indexTest[1]) >= 2 & int.Parse(indexTest[1]) <= 3)))
            {
                LevelData.dataObjectsLayer[movex, movey] = "PLAYER-0-1-0";
            }
            // The position must be updated before testQuadDark and the UI refresh, which run after
            // it.
            GlobalData.PlayerPosX = movex; GlobalData.PlayerPosY = movey;
            // x and y are in world units (cell * 64), while z comes from GlobalData.calcZ for the
            // cell.
            player.transform.position = new Vector3(mx, my, GlobalData.calcZ(movex, movey));
            testQuadDark();
            UIManagerRPG.Instance.UpdateLife();
            UIManagerRPG.Instance.UpdateLifeBar();
        }
        MoveCam();
        TestMobStatus();
    }
    /// <summary>
    /// Called on a wall cell. With WallSpell off, the player moves into the cell and takes zone
    /// damage. With WallSpell on, the wall is removed by the spell and the player does not move or
    /// lose life.
    /// </summary>
    private void destroyWall(int movex, int movey)
    {
        AudioController.Play("DestroyWall");
        // The wall UI and the cursor particle are hidden in both modes.
        UIManagerRPG.Instance.wallActivated.SetActive(false);
        CursorParticle.SetActive(false);
        float hp = GlobalData.PLAYER_LIFE;
        float mx = movex * 64;
        float my = movey * 64;
        testIndex(GlobalData.PlayerPosX, GlobalData.PlayerPosY);
        // Same rule as in movePosition for blanking the cell being left, and it is skipped
        // entirely in spell mode.
        if (!GlobalData.WallSpell & !(indexTest[0] == "ITEM" & (int.Parse(indexTest[1]) >= 6 & int.Parse(indexTest[1]) <= 10)) & !(indexTest[0] == "ITEM" & (int.Parse(indexTest[1]) >= 17 & int.Parse(indexTest[1]) <= 23)) & !(indexTest[0] == "WALL" & (int.Parse(indexTest[1]) >= 2 & int.Parse(indexTest[1]) <= 3)))
        {
            LevelData.dataObjectsLayer[GlobalData.PlayerPosX, GlobalData.PlayerPosY] = "0-0-0-1";
        }
        if (!GlobalData.WallSpell)
        {
            // Unlike movePosition, the destination gets the player marker unconditionally.
            LevelData.dataObjectsLayer[movex, movey] = "PLAYER-0-1-0";
            // Clearing the tile and marking the world position, then erasing and redrawing the
            // tiles around the cell, turns the wall into floor.
            LevelData.dataTilesLayer[movex, movey] = false;
            world.MarkPosition(new Point3D(movex, movey, 0), false);
            EraseQuadTiles(movex, movey);
            DrawQuadTiles(movex, movey);
            GlobalData.PlayerPosX = movex; GlobalData.PlayerPosY = movey;
            player.transform.position = new Vector3(mx, my, GlobalData.calcZ(movex, movey));
            int damageGet = 0;
            // Every class except 1 loses the zone's full DamageTiles value.
            if (GlobalData.PLAYER_CLASSNUM != 1)
            {
                damageGet = LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1];
                GlobalData.PLAYER_LIFE -= LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1];
            }
            else
            {
                if (!GlobalData.BonusWalls)
                {
                    // Class 1 without BonusWalls loses the damage minus 30% of it, rounded: with
                    // DamageTiles 10, life drops by 10 - 3 = 7.
                    damageGet = Mathf.RoundToInt(LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1] * 0.3f);
                    GlobalData.PLAYER_LIFE -= LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1] - Mathf.RoundToInt(LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1] * 0.3f);
                }
                else
                {
                    // With BonusWalls, class 1 takes half, using integer division: 7 / 2 = 3.
                    damageGet = LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1] / 2;
                    GlobalData.PLAYER_LIFE -= LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1] / 2;
                }
            }
            // Clearing nothurt here silences the heal sound on the next testQuadDark2 call, which
            // then sets it back to true.
            nothurt = false;
            testQuadDark();
            MoveCam();
            UIManagerRPG.Instance.UpdateLife();
            UIManagerRPG.Instance.UpdateLifeBar();
            // The damage popup, hurt sound, ModifLife and mob check run only if life stays above
            // zero; at zero or below none of them run.
            if (GlobalData.PLAYER_LIFE > 0 & !GlobalData.WallSpell)
            {
                UIManagerRPG.Instance.ShowPlayerDamages(damageGet);
                AudioObject oObject = AudioController.Play("Ouch" + GlobalData.PLAYER_GENDER);
                // AudioController.Play can return null here, so the pitch is set only when an
                // audio object came back.
                if (oObject != null)
                {
                    // The hurt sound's pitch is set from the player's PLAYER_PITCH value.
                    oObject.audio.pitch = AudioObject.TransformPitch(GlobalData.PLAYER_PITCH);
                }
                ModifLife(-damageGet, 0);
                TestMobStatus();
            }
        }
        else
        {
            // Spell mode: effect prefab 0 is placed on the wall cell and named "WallEffect", and
            // the object named "WallFlame" is destroyed.
            GameObject effWall;
            effWall = Instantiate(GameData.effectsPrefabs[0], transform.position, transform.rotation) as GameObject;
            effWall.transform.position = new Vector3(mx, my, -4);
            effWall.name = "WallEffect";
            AudioController.Play("WallSpell");
            GameObject ob = GameObject.Find("WallFlame");
            Destroy(ob);
            // Clearing WallSpell means each activation breaks one wall; the next call goes back to
            // the damage mode.
            GlobalData.WallSpell = false;
            // Only the tile is cleared and redrawn here. The player's position, life and the dark
            // layer are left as they were.
            LevelData.dataTilesLayer[movex, movey] = false;
            world.MarkPosition(new Point3D(movex, movey, 0), false);
            EraseQuadTiles(movex, movey);
            DrawQuadTiles(movex, movey);
        }
    }

    /// <summary>
    /// Uncovers the 3x3 block around (movex, movey) through testQuadDark2 without moving the
    /// player. Life changes only through the heal on uncovered cells.
    /// </summary>
    private void goPlace(int movex, int movey)
    {
        float hp = GlobalData.PLAYER_LIFE;
        testQuadDark2(movex, movey);
    }
}
