/*
 * Runs the per-round behaviour of the monsters and the player's selectable powers, using the grid
 * layers in LevelData and the position and power flags in GlobalData. TestMobStatus moves each
 * monster through a cycle of states that plays the "Sleeping", "Awake", "Alert" and "Hunt"
 * animations, and a hunting monster steps one cell toward the player along a row or column.
 * ShowPower clears the old power through ResetPower and then selects a new one. GoActivePower
 * later sends the selected power and a target cell to a resolver. ResolveSleep and ResolveRepulse
 * find their target through the shared numMob field, change the monster or the object layer, and
 * end by calling ResetPower; ResolveRepulse does this only when its line check passes.
 */
using UnityEngine;

public partial class GameManagerRPG : MonoBehaviour {

    //*---------------------------------------------------------------------*
    private void TestMobStatus() {
        // While cantRun or POWER_Vanish is set, the whole pass is skipped, so no monster changes
        // state, counts down or moves. ResetPower clears POWER_Vanish, which lets the pass run
        // again. The switch moves a monster forward 0 to 1 to 2 to 3. States 1 and 2 fall back to
        // 0 when their counter runs out, and state 3 falls back to 2.
        if (!(GameManagerRPG.cantRun || GlobalData.POWER_Vanish)) {
            bool inSight = false;
            int stepX = 0;
            int stepY = 0;
            // Monsters are handled in list order, and a monster that moves rewrites
            // dataObjectsLayer right away. A later monster in the same pass therefore tests its
            // line of sight against the updated layer, so a monster that has just moved can block
            // or open another monster's view.
            for (int i = 0; i < this.listMonsters.Count; i++) {
                // A monster that stands on a dark cell is skipped completely. Its state, its
                // mobRound counter and its animation stay frozen until that cell is no longer
                // dark.
                if (!LevelData.dataDarksLayer[this.listMonsters[i].locX, this.listMonsters[i].locY]) {
                    switch (this.listMonsters[i].mobState) {
                    case 0:
                        // The four branches test only the four orthogonal neighbours of the
                        // monster, so a player standing diagonally next to it does not wake it.
                        // Only mobType values below 6, or 8 and 9, can wake. Any other type never
                        // leaves state 0 in this method, because state 0 is left only here.
                        if (((this.listMonsters[i].locX - 1 == GlobalData.PlayerPosX) && (this.listMonsters[i].locY == GlobalData.PlayerPosY)) && ((this.listMonsters[i].mobState == 0) && ((this.listMonsters[i].mobType < 6) || ((this.listMonsters[i].mobType >= 8) && (this.listMonsters[i].mobType <= 9))))) {
                            this.listMonsters[i].mobState = 1;
                            // anim is a shared scratch field. It is reassigned to the current
                            // monster's animator before every Play call, so afterwards it holds
                            // only the animator used last.
                            this.anim = this.listMonsters[i].mobStatus.GetComponent<tk2dSpriteAnimator>();
                            // mobRound is the countdown for the state just entered. Here it is
                            // loaded with NbRoundAwake for state 1.
                            this.listMonsters[i].mobRound = GlobalData.NbRoundAwake;
                            this.anim.Play("Awake");
                        }
                        else if (((this.listMonsters[i].locX + 1 == GlobalData.PlayerPosX) && (this.listMonsters[i].locY == GlobalData.PlayerPosY)) && ((this.listMonsters[i].mobState == 0) && ((this.listMonsters[i].mobType < 6) || ((this.listMonsters[i].mobType >= 8) && (this.listMonsters[i].mobType <= 9))))) {
                            this.listMonsters[i].mobState = 1;
                            this.anim = this.listMonsters[i].mobStatus.GetComponent<tk2dSpriteAnimator>();
                            this.listMonsters[i].mobRound = GlobalData.NbRoundAwake;
                            this.anim.Play("Awake");
                        }
                        else if (((this.listMonsters[i].locX == GlobalData.PlayerPosX) && (this.listMonsters[i].locY - 1 == GlobalData.PlayerPosY)) && ((this.listMonsters[i].mobState == 0) && ((this.listMonsters[i].mobType < 6) || ((this.listMonsters[i].mobType >= 8) && (this.listMonsters[i].mobType <= 9))))) {
                            this.listMonsters[i].mobState = 1;
                            this.anim = this.listMonsters[i].mobStatus.GetComponent<tk2dSpriteAnimator>();
                            this.listMonsters[i].mobRound = GlobalData.NbRoundAwake;
                            this.anim.Play("Awake");
                        }
                        else if (((this.listMonsters[i].locX == GlobalData.PlayerPosX) && (this.listMonsters[i].locY + 1 == GlobalData.PlayerPosY)) && ((this.listMonsters[i].mobState == 0) && ((this.listMonsters[i].mobType < 6) || ((this.listMonsters[i].mobType >= 8) && (this.listMonsters[i].mobType <= 9))))) {
                            this.listMonsters[i].mobState = 1;
                            this.anim = this.listMonsters[i].mobStatus.GetComponent<tk2dSpriteAnimator>();
                            this.listMonsters[i].mobRound = GlobalData.NbRoundAwake;
                            this.anim.Play("Awake");
                        }
                        break;

                    case 1:
                        // inSight is shared across loop iterations. It has to be reset here, or a
                        // diagonal player would inherit the result computed for the previous
                        // monster.
                        inSight = false;
                        // Line of sight works only along the player's row or column. A diagonal
                        // leaves inSight false. A player next to the monster passes, because the loop
                        // has no cells to test. Every cell strictly between must hold "0-0-0-1",
                        // the value written into a cell a monster leaves, and must be neither dark
                        // nor a tile. Another monster in between blocks the view.
                        if ((GlobalData.PlayerPosY == this.listMonsters[i].locY) && (GlobalData.PlayerPosX > this.listMonsters[i].locX)) {
                            inSight = true;
                            for (int j = this.listMonsters[i].locX + 1; j < GlobalData.PlayerPosX; j++) {
                                if (((LevelData.dataObjectsLayer[j, GlobalData.PlayerPosY] != "0-0-0-1") || LevelData.dataDarksLayer[j, GlobalData.PlayerPosY]) || LevelData.dataTilesLayer[j, GlobalData.PlayerPosY]) {
                                    inSight = false;
                                }
                            }
                        }
                        else if ((GlobalData.PlayerPosY == this.listMonsters[i].locY) && (GlobalData.PlayerPosX < this.listMonsters[i].locX)) {
                            inSight = true;
                            for (int k = this.listMonsters[i].locX - 1; k > GlobalData.PlayerPosX; k--) {
                                if (((LevelData.dataObjectsLayer[k, GlobalData.PlayerPosY] != "0-0-0-1") || LevelData.dataDarksLayer[k, GlobalData.PlayerPosY]) || LevelData.dataTilesLayer[k, GlobalData.PlayerPosY]) {
                                    inSight = false;
                                }
                            }
                        }
                        else if ((GlobalData.PlayerPosX == this.listMonsters[i].locX) && (GlobalData.PlayerPosY > this.listMonsters[i].locY)) {
                            inSight = true;
                            for (int m = this.listMonsters[i].locY + 1; m < GlobalData.PlayerPosY; m++) {
                                if (((LevelData.dataObjectsLayer[GlobalData.PlayerPosX, m] != "0-0-0-1") || LevelData.dataDarksLayer[GlobalData.PlayerPosX, m]) || LevelData.dataTilesLayer[GlobalData.PlayerPosX, m]) {
                                    inSight = false;
                                }
                            }
                        }
                        else if ((GlobalData.PlayerPosX == this.listMonsters[i].locX) && (GlobalData.PlayerPosY < this.listMonsters[i].locY)) {
                            inSight = true;
                            for (int n = this.listMonsters[i].locY - 1; n > GlobalData.PlayerPosY; n--) {
                                if (((LevelData.dataObjectsLayer[GlobalData.PlayerPosX, n] != "0-0-0-1") || LevelData.dataDarksLayer[GlobalData.PlayerPosX, n]) || LevelData.dataTilesLayer[GlobalData.PlayerPosX, n]) {
                                    inSight = false;
                                }
                            }
                        }
                        if (inSight) {
                            // Seeing the player moves the monster up to state 2 and restarts its
                            // counter from NbRoundAlert, whatever count was left in state 1.
                            this.listMonsters[i].mobState = 2;
                            this.listMonsters[i].mobRound = GlobalData.NbRoundAlert;
                            this.anim = this.listMonsters[i].mobStatus.GetComponent<tk2dSpriteAnimator>();
                            this.anim.Play("Alert");
                        } else if (GlobalData.DRAGON == 0) {
                            // While DRAGON is nonzero, the counter does not move and the monster
                            // stays in state 1. Otherwise, a monster holding mobRound 2 goes to 1
                            // on its first round out of sight and to 0 on its second, then plays
                            // "Sleeping". The test is for exactly 0.
                            this.listMonsters[i].mobRound--;
                            if (this.listMonsters[i].mobRound == 0) {
                                this.listMonsters[i].mobState = 0;
                                this.anim = this.listMonsters[i].mobStatus.GetComponent<tk2dSpriteAnimator>();
                                this.anim.Play("Sleeping");
                            }
                        }
                        break;

                    case 2:
                        // This is the same row-and-column sight test as in state 1, with the same
                        // rules about neighbours, dark cells, tiles and other monsters.
                        inSight = false;
                        if ((GlobalData.PlayerPosY == this.listMonsters[i].locY) && (GlobalData.PlayerPosX > this.listMonsters[i].locX)) {
                            inSight = true;
                            for (int x = this.listMonsters[i].locX + 1; x < GlobalData.PlayerPosX; x++) {
                                if (((LevelData.dataObjectsLayer[x, GlobalData.PlayerPosY] != "0-0-0-1") || LevelData.dataDarksLayer[x, GlobalData.PlayerPosY]) || LevelData.dataTilesLayer[x, GlobalData.PlayerPosY]) {
                                    inSight = false;
                                }
                            }
                        }
                        else if ((GlobalData.PlayerPosY == this.listMonsters[i].locY) && (GlobalData.PlayerPosX < this.listMonsters[i].locX)) {
                            inSight = true;
                            for (int x = this.listMonsters[i].locX - 1; x > GlobalData.PlayerPosX; x--) {
                                if (((LevelData.dataObjectsLayer[x, GlobalData.PlayerPosY] != "0-0-0-1") || LevelData.dataDarksLayer[x, GlobalData.PlayerPosY]) || LevelData.dataTilesLayer[x, GlobalData.PlayerPosY]) {
                                    inSight = false;
                                }
                            }
                        }
                        else if ((GlobalData.PlayerPosX == this.listMonsters[i].locX) && (GlobalData.PlayerPosY > this.listMonsters[i].locY)) {
                            inSight = true;
                            for (int y = this.listMonsters[i].locY + 1; y < GlobalData.PlayerPosY; y++) {
                                if (((LevelData.dataObjectsLayer[GlobalData.PlayerPosX, y] != "0-0-0-1") || LevelData.dataDarksLayer[GlobalData.PlayerPosX, y]) || LevelData.dataTilesLayer[GlobalData.PlayerPosX, y]) {
                                    inSight = false;
                                }
                            }
                        }
                        else if ((GlobalData.PlayerPosX == this.listMonsters[i].locX) && (GlobalData.PlayerPosY < this.listMonsters[i].locY)) {
                            inSight = true;
                            for (int y = this.listMonsters[i].locY - 1; y > GlobalData.PlayerPosY; y--) {
                                if (((LevelData.dataObjectsLayer[GlobalData.PlayerPosX, y] != "0-0-0-1") || LevelData.dataDarksLayer[GlobalData.PlayerPosX, y]) || LevelData.dataTilesLayer[GlobalData.PlayerPosX, y]) {
                                    inSight = false;
                                }
                            }
                        }
                        if (inSight) {
                            // Sight in state 2 moves the monster up to hunting and loads the hunt
                            // counter NbRoundHunt.
                            this.listMonsters[i].mobState = 3;
                            this.listMonsters[i].mobRound = GlobalData.NbRoundHunt;
                            this.anim = this.listMonsters[i].mobStatus.GetComponent<tk2dSpriteAnimator>();
                            this.anim.Play("Hunt");
                        } else if (GlobalData.DRAGON == 0) {
                            // Losing sight in state 2 counts down exactly like state 1, also only
                            // while DRAGON is 0. When the count runs out, the monster drops
                            // straight to state 0, not back to state 1.
                            this.listMonsters[i].mobRound--;
                            if (this.listMonsters[i].mobRound == 0) {
                                this.listMonsters[i].mobState = 0;
                                this.anim = this.listMonsters[i].mobStatus.GetComponent<tk2dSpriteAnimator>();
                                this.anim.Play("Sleeping");
                            }
                        }
                        break;

                    case 3:
                        // inSight is cleared here, and stepX and stepY are cleared just below, so
                        // that a diagonal player produces neither a move nor an attack.
                        inSight = false;
                        // stepX and stepY are the unit step toward the player. They are read only
                        // when inSight is true, and only a branch that also sets them can make it
                        // true.
                        stepX = 0;
                        stepY = 0;
                        if ((GlobalData.PlayerPosY == this.listMonsters[i].locY) && (GlobalData.PlayerPosX > this.listMonsters[i].locX)) {
                            inSight = true;
                            for (int x = this.listMonsters[i].locX + 1; x < GlobalData.PlayerPosX; x++) {
                                if (((LevelData.dataObjectsLayer[x, GlobalData.PlayerPosY] != "0-0-0-1") || LevelData.dataDarksLayer[x, GlobalData.PlayerPosY]) || LevelData.dataTilesLayer[x, GlobalData.PlayerPosY]) {
                                    inSight = false;
                                }
                            }
                            // Example: monster at (4,7) and player at (9,7) gives stepX 1 and stepY
                            // 0, so the monster steps to (5,7).
                            stepX = 1;
                            stepY = 0;
                        }
                        else if ((GlobalData.PlayerPosY == this.listMonsters[i].locY) && (GlobalData.PlayerPosX < this.listMonsters[i].locX)) {
                            inSight = true;
                            for (int x = this.listMonsters[i].locX - 1; x > GlobalData.PlayerPosX; x--) {
                                if (((LevelData.dataObjectsLayer[x, GlobalData.PlayerPosY] != "0-0-0-1") || LevelData.dataDarksLayer[x, GlobalData.PlayerPosY]) || LevelData.dataTilesLayer[x, GlobalData.PlayerPosY]) {
                                    inSight = false;
                                }
                            }
                            stepX = -1;
                            stepY = 0;
                        }
                        else if ((GlobalData.PlayerPosX == this.listMonsters[i].locX) && (GlobalData.PlayerPosY > this.listMonsters[i].locY)) {
                            inSight = true;
                            for (int y = this.listMonsters[i].locY + 1; y < GlobalData.PlayerPosY; y++) {
                                if (((LevelData.dataObjectsLayer[GlobalData.PlayerPosX, y] != "0-0-0-1") || LevelData.dataDarksLayer[GlobalData.PlayerPosX, y]) || LevelData.dataTilesLayer[GlobalData.PlayerPosX, y]) {
                                    inSight = false;
                                }
                            }
                            stepX = 0;
                            stepY = 1;
                        }
                        else if ((GlobalData.PlayerPosX == this.listMonsters[i].locX) && (GlobalData.PlayerPosY < this.listMonsters[i].locY)) {
                            inSight = true;
                            for (int y = this.listMonsters[i].locY - 1; y > GlobalData.PlayerPosY; y--) {
                                if (((LevelData.dataObjectsLayer[GlobalData.PlayerPosX, y] != "0-0-0-1") || LevelData.dataDarksLayer[GlobalData.PlayerPosX, y]) || LevelData.dataTilesLayer[GlobalData.PlayerPosX, y]) {
                                    inSight = false;
                                }
                            }
                            stepX = 0;
                            stepY = -1;
                        }
                        if (inSight) {
                            // When the player stands next to the monster, the sight loop has no
                            // cells to test, so inSight is true and the cell one step ahead is the
                            // player's cell. Example: monster at (4,7) and player at (5,7) give a
                            // step of (1,0), and 4+1 equals 5, so the attack flag is set.
                            if ((GlobalData.PlayerPosX == (this.listMonsters[i].locX + stepX)) && (GlobalData.PlayerPosY == (this.listMonsters[i].locY + stepY))) {
                                this.listMonsters[i].mobAttack = true;
                                // Setting mobRound to 0 means that a single later round out of
                                // sight lowers it to -1. That passes the <= 0 test, so the monster
                                // returns to "Alert" at once.
                                this.listMonsters[i].mobRound = 0;
                            } else if ((this.listMonsters[i].mobType < 6) || (((this.listMonsters[i].mobType >= 8) && (this.listMonsters[i].mobType <= 9)) && (this.listMonsters[i].mobLevel < GlobalData.BOSSLEVEL))) {
                                // Movement is allowed for mobType values below 6 at any level, and
                                // for types 8 and 9 only while mobLevel is below BOSSLEVEL. Other
                                // types stay in place while hunting, and their mobAttack is left
                                // unchanged. The target cell is the first cell the sight loop
                                // tested, so it has already passed the check for "0-0-0-1", no
                                // dark and no tile.
                                LevelData.dataObjectsLayer[this.listMonsters[i].locX + stepX, this.listMonsters[i].locY + stepY] = LevelData.dataObjectsLayer[this.listMonsters[i].locX, this.listMonsters[i].locY];
                                LevelData.dataObjectsLayer[this.listMonsters[i].locX, this.listMonsters[i].locY] = "0-0-0-1";
                                // Both cells go to world.MarkPosition: the old cell with false and
                                // the new cell with true, in the same order as the layer writes.
                                this.world.MarkPosition(new GameManagerRPG.Point3D(this.listMonsters[i].locX, this.listMonsters[i].locY, 0), false);
                                this.world.MarkPosition(new GameManagerRPG.Point3D(this.listMonsters[i].locX + stepX, this.listMonsters[i].locY + stepY, 0), true);
                                // locX and locY change only after the layer writes and the
                                // MarkPosition calls, because all of those index the grid by the
                                // old position.
                                this.listMonsters[i].locX += stepX;
                                this.listMonsters[i].locY += stepY;
                                // One cell is 64 world units, so a step with stepX of -1 moves the
                                // sprite 64 units left.
                                this.listMonsters[i].mob.transform.position = new Vector3(this.listMonsters[i].mob.transform.position.x + (stepX * 64f), this.listMonsters[i].mob.transform.position.y + (stepY * 64f), this.listMonsters[i].mob.transform.position.z);
                                // The GameObject name is rebuilt from the new grid position. A
                                // monster now at (5,7) becomes "mob_5_7".
                                this.listMonsters[i].mob.name = "mob_" + this.listMonsters[i].locX + "_" + this.listMonsters[i].locY;
                                AudioController.Play("MoveMob");
                                this.listMonsters[i].mobAttack = false;
                            }
                        } else {
                            // Out of sight while hunting, the counter goes down whatever DRAGON
                            // holds. The test is <= 0, so a counter already at 0 after an attack
                            // also falls back to state 2.
                            this.listMonsters[i].mobRound--;
                            if (this.listMonsters[i].mobRound <= 0) {
                                this.listMonsters[i].mobState = 2;
                                this.listMonsters[i].mobRound = GlobalData.NbRoundAlert;
                                this.anim = this.listMonsters[i].mobStatus.GetComponent<tk2dSpriteAnimator>();
                                this.anim.Play("Alert");
                            }
                            // mobAttack is cleared on every round without sight, so an attack flag
                            // from an earlier round does not carry over.
                            this.listMonsters[i].mobAttack = false;
                        }
                        break;
                    }
                }
            }
        }
    }

    //*---------------------------------------------------------------------*
    private void ShowPower(int powaa) {
        // ResetPower runs first, so whatever power or alternate power was active is cleared before
        // the new one is set. For a powaa outside 1 to 20, no case matches and only the reset
        // takes effect.
        ResetPower();
        switch (powaa) {
        case 1:
            // Every case does the same three things with its own number. The sprite lookup uses
            // powaa - 1, so numberShowSpell needs at least 20 entries for case 20, and power 1
            // reads index 0.
            GlobalData.activePower = 1;
            // Setting the button to opaque white undoes the dimmed colour with alpha 0.2 that
            // ResetPower gave it.
            this.SpellButton.GetComponent<tk2dSprite>().color = Color.white;
            this.SpellSelected.GetComponent<tk2dSprite>().spriteId = this.numberShowSpell[GlobalData.activePower - 1];
            break;

        case 2:
            GlobalData.activePower = 2;
            this.SpellButton.GetComponent<tk2dSprite>().color = Color.white;
            this.SpellSelected.GetComponent<tk2dSprite>().spriteId = this.numberShowSpell[GlobalData.activePower - 1];
            break;

        case 3:
            GlobalData.activePower = 3;
            this.SpellButton.GetComponent<tk2dSprite>().color = Color.white;
            this.SpellSelected.GetComponent<tk2dSprite>().spriteId = this.numberShowSpell[GlobalData.activePower - 1];
            break;

        case 4:
            GlobalData.activePower = 4;
            this.SpellButton.GetComponent<tk2dSprite>().color = Color.white;
            this.SpellSelected.GetComponent<tk2dSprite>().spriteId = this.numberShowSpell[GlobalData.activePower - 1];
            break;

        case 5:
            GlobalData.activePower = 5;
            this.SpellButton.GetComponent<tk2dSprite>().color = Color.white;
            this.SpellSelected.GetComponent<tk2dSprite>().spriteId = this.numberShowSpell[GlobalData.activePower - 1];
            break;

        case 6:
            GlobalData.activePower = 6;
            this.SpellButton.GetComponent<tk2dSprite>().color = Color.white;
            this.SpellSelected.GetComponent<tk2dSprite>().spriteId = this.numberShowSpell[GlobalData.activePower - 1];
            break;

        case 7:
            GlobalData.activePower = 7;
            this.SpellButton.GetComponent<tk2dSprite>().color = Color.white;
            this.SpellSelected.GetComponent<tk2dSprite>().spriteId = this.numberShowSpell[GlobalData.activePower - 1];
            break;

        case 8:
            GlobalData.activePower = 8;
            this.SpellButton.GetComponent<tk2dSprite>().color = Color.white;
            this.SpellSelected.GetComponent<tk2dSprite>().spriteId = this.numberShowSpell[GlobalData.activePower - 1];
            break;

        case 9:
            GlobalData.activePower = 9;
            this.SpellButton.GetComponent<tk2dSprite>().color = Color.white;
            this.SpellSelected.GetComponent<tk2dSprite>().spriteId = this.numberShowSpell[GlobalData.activePower - 1];
            break;

        case 10:
            GlobalData.activePower = 10;
            this.SpellButton.GetComponent<tk2dSprite>().color = Color.white;
            this.SpellSelected.GetComponent<tk2dSprite>().spriteId = this.numberShowSpell[GlobalData.activePower - 1];
            break;

        case 11:
            GlobalData.activePower = 11;
            this.SpellButton.GetComponent<tk2dSprite>().color = Color.white;
            this.SpellSelected.GetComponent<tk2dSprite>().spriteId = this.numberShowSpell[GlobalData.activePower - 1];
            break;

        case 12:
            GlobalData.activePower = 12;
            this.SpellButton.GetComponent<tk2dSprite>().color = Color.white;
            this.SpellSelected.GetComponent<tk2dSprite>().spriteId = this.numberShowSpell[GlobalData.activePower - 1];
            break;

        case 13:
            GlobalData.activePower = 13;
            this.SpellButton.GetComponent<tk2dSprite>().color = Color.white;
            this.SpellSelected.GetComponent<tk2dSprite>().spriteId = this.numberShowSpell[GlobalData.activePower - 1];
            break;

        case 14:
            GlobalData.activePower = 14;
            this.SpellButton.GetComponent<tk2dSprite>().color = Color.white;
            this.SpellSelected.GetComponent<tk2dSprite>().spriteId = this.numberShowSpell[GlobalData.activePower - 1];
            break;

        case 15:
            GlobalData.activePower = 15;
            this.SpellButton.GetComponent<tk2dSprite>().color = Color.white;
            this.SpellSelected.GetComponent<tk2dSprite>().spriteId = this.numberShowSpell[GlobalData.activePower - 1];
            break;

        case 16:
            // 0x10 through 0x13 are 16 through 19 written in hexadecimal. Power 16 reads
            // numberShowSpell[15].
            GlobalData.activePower = 0x10;
            this.SpellButton.GetComponent<tk2dSprite>().color = Color.white;
            this.SpellSelected.GetComponent<tk2dSprite>().spriteId = this.numberShowSpell[GlobalData.activePower - 1];
            break;

        case 17:
            GlobalData.activePower = 0x11;
            this.SpellButton.GetComponent<tk2dSprite>().color = Color.white;
            this.SpellSelected.GetComponent<tk2dSprite>().spriteId = this.numberShowSpell[GlobalData.activePower - 1];
            break;

        case 0x12:
            GlobalData.activePower = 0x12;
            this.SpellButton.GetComponent<tk2dSprite>().color = Color.white;
            this.SpellSelected.GetComponent<tk2dSprite>().spriteId = this.numberShowSpell[GlobalData.activePower - 1];
            break;

        case 0x13:
            GlobalData.activePower = 0x13;
            this.SpellButton.GetComponent<tk2dSprite>().color = Color.white;
            this.SpellSelected.GetComponent<tk2dSprite>().spriteId = this.numberShowSpell[GlobalData.activePower - 1];
            break;

        case 20:
            GlobalData.activePower = 20;
            this.SpellButton.GetComponent<tk2dSprite>().color = Color.white;
            this.SpellSelected.GetComponent<tk2dSprite>().spriteId = this.numberShowSpell[GlobalData.activePower - 1];
            break;
        }
    }


    /// <summary>
    /// Perfoms the necessary steps to carry out the selected power (or alt. power)
    /// cast at the provided position.
    /// </summary>
    /// <param name="powerX">X.</param>
    /// <param name="powerY">The y coordinate.</param>
    private void GoActivePower(int powerX, int powerY)
    {
        // altActivated picks which slot is read. In the main slot, powers 1, 4, 6, 10 and 12 have
        // resolvers, power 11 does nothing, and any other value falls through silently. This
        // method does not reset the power itself: ResolveSleep and ResolveRepulse call ResetPower
        // on their own.
        if (altActivated == false) {
            switch (GlobalData.activePower) {
                case 1:
                    this.ResolveSleep(powerX, powerY);
                    break;

                case 4:
                    this.ResolveRepulse(powerX, powerY);
                    break;

                case 6:
                    this.ResolveShieldRush(powerX, powerY);
                    break;

                case 10:
                    this.ResolveTumble(powerX, powerY);
                    break;

                case 12:
                    this.ResolveReincarnate(powerX, powerY);
                    break;

                case 11:
                    // Power 11 is matched on purpose but does nothing here, so selecting it and
                    // targeting a cell has no effect through this method.
                    break;
            }
        } else {
            // The alternate slot reads activeAltPower, not activePower, and only handles 6, 10 and
            // 12.
            switch (GlobalData.activeAltPower) {
                case 6:
                    this.ResolveShieldRush(powerX, powerY);
                    break;

                case 10:
                    this.ResolveTumble(powerX, powerY);
                    break;

                case 12:
                    this.ResolveReincarnate(powerX, powerY);
                    break;
            }
        }
    }

    private void ResetPower() {
        // The cursor particle is hidden first. All POWER_ flags and POWER_RegenRound are then
        // cleared together, so none of them survives a power change.
        this.CursorParticle.SetActive(false);

        GlobalData.POWER_Reach = false;
        GlobalData.POWER_Regen = false;
        GlobalData.POWER_RegenRound = 0;
        GlobalData.POWER_Shot = false;
        GlobalData.POWER_WizardEye = false;
        GlobalData.POWER_FireMissile = false;
        GlobalData.POWER_Teleport = false;
        // Clearing POWER_Vanish here is what lets TestMobStatus process monsters again.
        GlobalData.POWER_Vanish = false;
        GlobalData.POWER_BackStab = false;

        // The player is recoloured only when a player object exists and no fight is running.
        if ((this.player != null) && !this.inFight) {
            this.ColorRarityPlayer();
        }

        GlobalData.PowerSpell = false;
        GlobalData.PowerSpellAttack = false;

        // Each call clears only one slot. With altActivated set, it clears altActivated and
        // activeAltPower but leaves activePower and the spell button as they were. A second call
        // would then clear the main slot.
        if (altActivated == false) {
            GlobalData.activePower = 0;
            this.SpellButton.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0.2f);
            this.SpellSelected.GetComponent<tk2dSprite>().spriteId = 0x45;
        }
        else {
            altActivated = false;
            GlobalData.activeAltPower = 0;
        }

        // powerActivated and the three alternate power animations are hidden in both branches, and
        // initFace runs last, after every flag is already cleared.
        this.powerActivated.SetActive(false);

        this.altPowerAnim1.SetActive(false);
        this.altPowerAnim2.SetActive(false);
        this.altPowerAnim3.SetActive(false);

        this.initFace();
    }

    private void ResolveSleep(int mobAtX, int mobAtY) {
        // The search does not break, so if two monsters share the cell the last one in the list
        // wins. numMob is assigned only on a match, so the caller must pass a cell that holds a
        // monster.
        AudioController.Play("PowerSpell");
        for (int i = 0; i < this.listMonsters.Count; i++) {
            if ((this.listMonsters[i].locX == mobAtX) && (this.listMonsters[i].locY == mobAtY)) {
                this.numMob = i;
            }
        }
        // The monster drops straight to state 0 with a zero counter, whatever state it was in. On
        // a later pass, TestMobStatus can wake it again if the player stands orthogonally next to
        // it and its type is eligible.
        this.listMonsters[this.numMob].mobState = 0;
        this.listMonsters[this.numMob].mobRound = 0;
        this.anim = this.listMonsters[this.numMob].mobStatus.GetComponent<tk2dSpriteAnimator>();
        this.anim.Play("Sleeping");
        // Casting ends the selection, so the power has to be chosen again through ShowPower before
        // it can be used again.
        this.ResetPower();
    }

    private void ResolveRepulse(int mobAtX, int mobAtY) {
        // resolved becomes true when the next push cell is blocked, which ends the push early.
        // result records whether the line between monster and player is clear.
        bool resolved = false;
        // loop counts push attempts. It starts at 1 and the loop runs while loop <= 3, so the
        // monster moves at most three cells.
        int loop = 1;
        // numMob is the same shared field that ResolveSleep uses. It is set only on a match, so
        // the target cell must hold a monster.
        for (int i = 0; i < this.listMonsters.Count; i++) {
            if ((this.listMonsters[i].locX == mobAtX) && (this.listMonsters[i].locY == mobAtY)) {
                this.numMob = i;
            }
        }
        bool result = false;
        // With the player on the same row at a smaller X, the line is tested like a monster's
        // sight, and the monster is pushed toward larger X, away from the player. A diagonal
        // player matches no branch and leaves result false.
        if ((GlobalData.PlayerPosY == this.listMonsters[this.numMob].locY) && (GlobalData.PlayerPosX < this.listMonsters[this.numMob].locX)) {
            result = true;
            for (int j = this.listMonsters[this.numMob].locX - 1; j > GlobalData.PlayerPosX; j--) {
                if (((LevelData.dataObjectsLayer[j, GlobalData.PlayerPosY] != "0-0-0-1") || LevelData.dataDarksLayer[j, GlobalData.PlayerPosY]) || LevelData.dataTilesLayer[j, GlobalData.PlayerPosY]) {
                    result = false;
                }
            }
            if (result) {
                // Example: a monster at (5,3), a player at (2,3), empty cells (6,3) and (7,3), and
                // a tile at (8,3). The first attempt moves the monster to (6,3), the second to
                // (7,3), and the third finds the tile, so resolved stops the loop.
                do {
                    // The push target must hold "0-0-0-1" and must not be a tile. Unlike the sight
                    // test, this check does not look at the dark layer.
                    if ((LevelData.dataObjectsLayer[this.listMonsters[this.numMob].locX + 1, this.listMonsters[this.numMob].locY] == "0-0-0-1") && !LevelData.dataTilesLayer[this.listMonsters[this.numMob].locX + 1, this.listMonsters[this.numMob].locY]) {
                        // The copy, clear, MarkPosition, position update and rename follow the
                        // same order as a hunting step in TestMobStatus, so the layer writes use
                        // the old position.
                        LevelData.dataObjectsLayer[this.listMonsters[this.numMob].locX + 1, this.listMonsters[this.numMob].locY] = LevelData.dataObjectsLayer[this.listMonsters[this.numMob].locX, this.listMonsters[this.numMob].locY];
                        LevelData.dataObjectsLayer[this.listMonsters[this.numMob].locX, this.listMonsters[this.numMob].locY] = "0-0-0-1";
                        this.world.MarkPosition(new GameManagerRPG.Point3D(this.listMonsters[this.numMob].locX, this.listMonsters[this.numMob].locY, 0), false);
                        this.world.MarkPosition(new GameManagerRPG.Point3D(this.listMonsters[this.numMob].locX + 1, this.listMonsters[this.numMob].locY, 0), true);
                        this.listMonsters[this.numMob].locX++;
                        this.listMonsters[this.numMob].mob.transform.position = new Vector3(this.listMonsters[this.numMob].mob.transform.position.x + 64f, this.listMonsters[this.numMob].mob.transform.position.y, this.listMonsters[this.numMob].mob.transform.position.z);
                        this.listMonsters[this.numMob].mob.name = "mob_" + this.listMonsters[this.numMob].locX + "_" + this.listMonsters[this.numMob].locY;
                        AudioController.Play("MoveMob");
                        this.listMonsters[this.numMob].mobAttack = false;
                    } else {
                        resolved = true;
                    }
                    // loop goes up after every attempt, including a blocked one, and the while
                    // condition allows at most three attempts.
                    loop++;
                } while (!resolved && (loop <= 3));
            }
        } else if ((GlobalData.PlayerPosY == this.listMonsters[this.numMob].locY) && (GlobalData.PlayerPosX > this.listMonsters[this.numMob].locX)) {
            // With the player at a larger X on the same row, the push goes toward smaller X and
            // the sprite moves 64 units left for each cell.
            result = true;
            for (int k = this.listMonsters[this.numMob].locX + 1; k < GlobalData.PlayerPosX; k++) {
                if (((LevelData.dataObjectsLayer[k, GlobalData.PlayerPosY] != "0-0-0-1") || LevelData.dataDarksLayer[k, GlobalData.PlayerPosY]) || LevelData.dataTilesLayer[k, GlobalData.PlayerPosY]) {
                    result = false;
                }
            }
            if (result) {
                do {
                    if ((LevelData.dataObjectsLayer[this.listMonsters[this.numMob].locX - 1, this.listMonsters[this.numMob].locY] == "0-0-0-1") && !LevelData.dataTilesLayer[this.listMonsters[this.numMob].locX - 1, this.listMonsters[this.numMob].locY]) {
                        LevelData.dataObjectsLayer[this.listMonsters[this.numMob].locX - 1, this.listMonsters[this.numMob].locY] = LevelData.dataObjectsLayer[this.listMonsters[this.numMob].locX, this.listMonsters[this.numMob].locY];
                        LevelData.dataObjectsLayer[this.listMonsters[this.numMob].locX, this.listMonsters[this.numMob].locY] = "0-0-0-1";
                        this.world.MarkPosition(new GameManagerRPG.Point3D(this.listMonsters[this.numMob].locX, this.listMonsters[this.numMob].locY, 0), false);
                        this.world.MarkPosition(new GameManagerRPG.Point3D(this.listMonsters[this.numMob].locX - 1, this.listMonsters[this.numMob].locY, 0), true);
                        this.listMonsters[this.numMob].locX--;
                        this.listMonsters[this.numMob].mob.transform.position = new Vector3(this.listMonsters[this.numMob].mob.transform.position.x - 64f, this.listMonsters[this.numMob].mob.transform.position.y, this.listMonsters[this.numMob].mob.transform.position.z);
                        this.listMonsters[this.numMob].mob.name = "mob_" + this.listMonsters[this.numMob].locX + "_" + this.listMonsters[this.numMob].locY;
                        AudioController.Play("MoveMob");
                        this.listMonsters[this.numMob].mobAttack = false;
                    } else {
                        resolved = true;
                    }
                    loop++;
                } while (!resolved && (loop <= 3));
            }
        } else if ((GlobalData.PlayerPosX == this.listMonsters[this.numMob].locX) && (GlobalData.PlayerPosY < this.listMonsters[this.numMob].locY)) {
            // With the player in the same column at a smaller Y, the push goes toward larger Y,
            // one cell and 64 units per attempt.
            result = true;
            for (int m = this.listMonsters[this.numMob].locY - 1; m > GlobalData.PlayerPosY; m--) {
                if (((LevelData.dataObjectsLayer[GlobalData.PlayerPosX, m] != "0-0-0-1") || LevelData.dataDarksLayer[GlobalData.PlayerPosX, m]) || LevelData.dataTilesLayer[GlobalData.PlayerPosX, m]) {
                    result = false;
                }
            }
            if (result) {
                do {
                    if ((LevelData.dataObjectsLayer[this.listMonsters[this.numMob].locX, this.listMonsters[this.numMob].locY + 1] == "0-0-0-1") && !LevelData.dataTilesLayer[this.listMonsters[this.numMob].locX, this.listMonsters[this.numMob].locY + 1]) {
                        LevelData.dataObjectsLayer[this.listMonsters[this.numMob].locX, this.listMonsters[this.numMob].locY + 1] = LevelData.dataObjectsLayer[this.listMonsters[this.numMob].locX, this.listMonsters[this.numMob].locY];
                        LevelData.dataObjectsLayer[this.listMonsters[this.numMob].locX, this.listMonsters[this.numMob].locY] = "0-0-0-1";
                        this.world.MarkPosition(new GameManagerRPG.Point3D(this.listMonsters[this.numMob].locX, this.listMonsters[this.numMob].locY, 0), false);
                        this.world.MarkPosition(new GameManagerRPG.Point3D(this.listMonsters[this.numMob].locX, this.listMonsters[this.numMob].locY + 1, 0), true);
                        this.listMonsters[this.numMob].locY++;
                        this.listMonsters[this.numMob].mob.transform.position = new Vector3(this.listMonsters[this.numMob].mob.transform.position.x, this.listMonsters[this.numMob].mob.transform.position.y + 64f, this.listMonsters[this.numMob].mob.transform.position.z);
                        this.listMonsters[this.numMob].mob.name = "mob_" + this.listMonsters[this.numMob].locX + "_" + this.listMonsters[this.numMob].locY;
                        AudioController.Play("MoveMob");
                        this.listMonsters[this.numMob].mobAttack = false;
                    } else {
                        resolved = true;
                    }
                    loop++;
                } while (!resolved && (loop <= 3));
            }
        } else if ((GlobalData.PlayerPosX == this.listMonsters[this.numMob].locX) && (GlobalData.PlayerPosY > this.listMonsters[this.numMob].locY)) {
            // With the player in the same column at a larger Y, the push goes toward smaller Y.
            result = true;
            for (int n = this.listMonsters[this.numMob].locY + 1; n < GlobalData.PlayerPosY; n++) {
                if (((LevelData.dataObjectsLayer[GlobalData.PlayerPosX, n] != "0-0-0-1") || LevelData.dataDarksLayer[GlobalData.PlayerPosX, n]) || LevelData.dataTilesLayer[GlobalData.PlayerPosX, n]) {
                    result = false;
                }
            }
            if (result) {
                do {
                    if ((LevelData.dataObjectsLayer[this.listMonsters[this.numMob].locX, this.listMonsters[this.numMob].locY - 1] == "0-0-0-1") && !LevelData.dataTilesLayer[this.listMonsters[this.numMob].locX, this.listMonsters[this.numMob].locY - 1]) {
                        LevelData.dataObjectsLayer[this.listMonsters[this.numMob].locX, this.listMonsters[this.numMob].locY - 1] = LevelData.dataObjectsLayer[this.listMonsters[this.numMob].locX, this.listMonsters[this.numMob].locY];
                        LevelData.dataObjectsLayer[this.listMonsters[this.numMob].locX, this.listMonsters[this.numMob].locY] = "0-0-0-1";
                        this.world.MarkPosition(new GameManagerRPG.Point3D(this.listMonsters[this.numMob].locX, this.listMonsters[this.numMob].locY, 0), false);
                        this.world.MarkPosition(new GameManagerRPG.Point3D(this.listMonsters[this.numMob].locX, this.listMonsters[this.numMob].locY - 1, 0), true);
                        this.listMonsters[this.numMob].locY--;
                        this.listMonsters[this.numMob].mob.transform.position = new Vector3(this.listMonsters[this.numMob].mob.transform.position.x, this.listMonsters[this.numMob].mob.transform.position.y - 64f, this.listMonsters[this.numMob].mob.transform.position.z);
                        this.listMonsters[this.numMob].mob.name = "mob_" + this.listMonsters[this.numMob].locX + "_" + this.listMonsters[this.numMob].locY;
                        AudioController.Play("MoveMob");
                        this.listMonsters[this.numMob].mobAttack = false;
                    } else {
                        resolved = true;
                    }
                    loop++;
                } while (!resolved && (loop <= 3));
            }
        }
        // A blocked or diagonal line plays "NotGood" and leaves the power selected for another
        // try. A clear line counts as success even when the first push cell is blocked and the
        // monster does not move at all. The monster's mobState is not changed by a push.
        if (!result) {
            AudioController.Play("NotGood");
        } else {
            AudioController.Play("PowerSpell");
            this.ResetPower();
        }
    }
}
