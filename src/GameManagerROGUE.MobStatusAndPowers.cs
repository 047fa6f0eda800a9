/*
 * Runs the monsters' per-turn state machine and handles the player's selected power: choosing it,
 * dispatching it, resetting it, and resolving the sleep and repulse effects. TestMobStatus walks
 * listMonsters and moves each monster through sleeping (0), awake (1), alert (2) and hunting (3).
 * Each step depends on whether the player stands in the same row or column with no blocking cell
 * in between, and hunters move one cell toward the player on both the object grid and the sprite.
 * ShowPower stores GlobalData.activePower and updates the spell button, and GoActivePower later
 * sends that power, or the alt power, to a resolver with a target cell. The sleep and repulse
 * resolvers find their monster through the shared numMob field and finish by calling ResetPower,
 * which clears the power flags and the spell display.
 */
using System;
using UnityEngine;

public partial class GameManagerROGUE : MonoBehaviour {

	/// <summary>
	/// Advances every monster's awareness by one turn. When cantRun or POWER_Vanish is set, the
	/// whole pass is skipped, so no monster wakes, counts down or moves on that turn.
	/// </summary>
	private void TestMobStatus() {
		// inSight is recomputed for each monster in states 1 to 3. It is true only when the player
		// shares the monster's row or column and no cell strictly between them blocks the view.
		bool inSight;
		int stepX = 0;
		int stepY = 0;
		// Clearing POWER_Vanish (ResetPower does this) is what lets this pass run again.
		if ((!GameManagerROGUE.cantRun) && (!GlobalData.POWER_Vanish)) {
			for (int Mid = 0; Mid < (GameManagerROGUE.listMonsters.Count); Mid++) {
				// A monster standing on a cell whose darks-layer entry is true is skipped
				// entirely: it keeps its state and its mobRound is not decremented.
				if (!LevelData.dataDarksLayer[GameManagerROGUE.listMonsters[Mid].locX,GameManagerROGUE.listMonsters[Mid].locY]) {
					// mobState 0 sleeps, 1 is awake, 2 is alert and 3 hunts; any other value is
					// ignored by this switch.
					switch (GameManagerROGUE.listMonsters[Mid].mobState) {
						case 0:
							// A sleeper wakes only when the player is in one of its four
							// orthogonal neighbours and its mobType is below 6 or is 8 or 9;
							// diagonal contact does not count. For example, a monster at (4,5)
							// wakes for a player at (3,5), (5,5), (4,4) or (4,6). Other types
							// never leave state 0 here.
							if ((((((GameManagerROGUE.listMonsters[Mid].locX - 1) == GlobalData.PlayerPosX) && (GameManagerROGUE.listMonsters[Mid].locY == GlobalData.PlayerPosY)) && ((GameManagerROGUE.listMonsters[Mid].mobState == 0) && ((GameManagerROGUE.listMonsters[Mid].mobType < 6) || ((GameManagerROGUE.listMonsters[Mid].mobType >= 8) && (GameManagerROGUE.listMonsters[Mid].mobType <= 9))))) || ((((GameManagerROGUE.listMonsters[Mid].locX + 1) == GlobalData.PlayerPosX) && (GameManagerROGUE.listMonsters[Mid].locY == GlobalData.PlayerPosY)) && ((GameManagerROGUE.listMonsters[Mid].mobState == 0) && ((GameManagerROGUE.listMonsters[Mid].mobType < 6) || ((GameManagerROGUE.listMonsters[Mid].mobType >= 8) && (GameManagerROGUE.listMonsters[Mid].mobType <= 9)))))) || ((((GameManagerROGUE.listMonsters[Mid].locX == GlobalData.PlayerPosX) && ((GameManagerROGUE.listMonsters[Mid].locY - 1) == GlobalData.PlayerPosY)) && ((GameManagerROGUE.listMonsters[Mid].mobState == 0) && ((GameManagerROGUE.listMonsters[Mid].mobType < 6) || ((GameManagerROGUE.listMonsters[Mid].mobType >= 8) && (GameManagerROGUE.listMonsters[Mid].mobType <= 9))))) || (((GameManagerROGUE.listMonsters[Mid].locX == GlobalData.PlayerPosX) && ((GameManagerROGUE.listMonsters[Mid].locY + 1) == GlobalData.PlayerPosY)) && ((GameManagerROGUE.listMonsters[Mid].mobState == 0) && ((GameManagerROGUE.listMonsters[Mid].mobType < 6) || ((GameManagerROGUE.listMonsters[Mid].mobType >= 8) && (GameManagerROGUE.listMonsters[Mid].mobType <= 9))))))) {
								GameManagerROGUE.listMonsters[Mid].mobState = 1;
								this.anim = GameManagerROGUE.listMonsters[Mid].mobStatus.GetComponent<tk2dSpriteAnimator>();
								// mobRound becomes the countdown of out-of-sight turns before the
								// monster falls back asleep.
								GameManagerROGUE.listMonsters[Mid].mobRound = GlobalData.NbRoundAwake;
								this.anim.Play("Awake");
								break;
							}
							break;
						case 1:
							// An adjacent player has no cells between it and the monster, so each
							// scan loop below runs zero times and inSight stays true.
							inSight = false;
							// The player is to the right in the same row. Only the cells strictly
							// between the monster and the player are scanned; the two end cells
							// are not checked.
							if ((GlobalData.PlayerPosY == GameManagerROGUE.listMonsters[Mid].locY) && (GlobalData.PlayerPosX > GameManagerROGUE.listMonsters[Mid].locX)) {
								inSight = true;
								for (int j = GameManagerROGUE.listMonsters[Mid].locX + 1; j < GlobalData.PlayerPosX; j++) {
									// A cell blocks sight when its object string differs from the
									// empty-cell string the code writes into vacated cells, or
									// when its darks or tiles entry is true. For example, with the
									// monster at (2,3) and the player at (6,3), cells x = 3, 4 and
									// 5 are tested.
									if (((LevelData.dataObjectsLayer[j, GlobalData.PlayerPosY] != "0-0-0-1-0-0-0-0") || (LevelData.dataDarksLayer[j, GlobalData.PlayerPosY] || LevelData.dataTilesLayer[j, GlobalData.PlayerPosY]))) {
										inSight = false;
									}
								}
							} else if ((GlobalData.PlayerPosY == GameManagerROGUE.listMonsters[Mid].locY) && (GlobalData.PlayerPosX < GameManagerROGUE.listMonsters[Mid].locX)) {
								// Mirror case: the player is to the left, and the scan walks down
								// from locX-1.
								inSight = true;
								for (int k = GameManagerROGUE.listMonsters[Mid].locX - 1; k > GlobalData.PlayerPosX; k--) {
									if (((LevelData.dataObjectsLayer[k, GlobalData.PlayerPosY] != "0-0-0-1-0-0-0-0") || (LevelData.dataDarksLayer[k, GlobalData.PlayerPosY] || LevelData.dataTilesLayer[k, GlobalData.PlayerPosY]))) {
										inSight = false;
									}
								}
							} else if ((GlobalData.PlayerPosX == GameManagerROGUE.listMonsters[Mid].locX) && (GlobalData.PlayerPosY > GameManagerROGUE.listMonsters[Mid].locY)) {
								// Same column, player with larger Y; the scan walks up the column
								// between them.
								inSight = true;
								for (int m = GameManagerROGUE.listMonsters[Mid].locY + 1; m < GlobalData.PlayerPosY; m++) {
									if (((LevelData.dataObjectsLayer[GlobalData.PlayerPosX, m] != "0-0-0-1-0-0-0-0") || (LevelData.dataDarksLayer[GlobalData.PlayerPosX, m] || LevelData.dataTilesLayer[GlobalData.PlayerPosX, m]))) {
										inSight = false;
									}
								}
							} else if ((GlobalData.PlayerPosX == GameManagerROGUE.listMonsters[Mid].locX) && (GlobalData.PlayerPosY < GameManagerROGUE.listMonsters[Mid].locY)) {
								// Same column, player with smaller Y; the scan walks down toward
								// the player.
								inSight = true;
								for (int n = GameManagerROGUE.listMonsters[Mid].locY - 1; n > GlobalData.PlayerPosY; n--) {
									if (((LevelData.dataObjectsLayer[GlobalData.PlayerPosX, n] != "0-0-0-1-0-0-0-0") || (LevelData.dataDarksLayer[GlobalData.PlayerPosX, n] || LevelData.dataTilesLayer[GlobalData.PlayerPosX, n]))) {
										inSight = false;
									}
								}
							}
							// Being seen raises an awake monster to alert and restarts its
							// countdown from NbRoundAlert.
							if (inSight) {
								GameManagerROGUE.listMonsters[Mid].mobState = 2;
								GameManagerROGUE.listMonsters[Mid].mobRound = GlobalData.NbRoundAlert;
								this.anim = GameManagerROGUE.listMonsters[Mid].mobStatus.GetComponent<tk2dSpriteAnimator>();
								this.anim.Play("Alert");
							} else if (GlobalData.DRAGON == 0) {
								GameManagerROGUE.listMonsters[Mid].mobRound--;
								// The test is for exactly 0. If mobRound starts at 3, three unseen
								// turns leave 2, 1 and then 0, and the monster sleeps on the
								// third.
								if (GameManagerROGUE.listMonsters[Mid].mobRound == 0) {
									GameManagerROGUE.listMonsters[Mid].mobState = 0;
									this.anim = GameManagerROGUE.listMonsters[Mid].mobStatus.GetComponent<tk2dSpriteAnimator>();
									this.anim.Play("Sleeping");
								}
							}
							break;
						case 2:	//alert
							// The same straight-line sight test as state 1; here success escalates
							// the monster to hunting.
							inSight = false;
							if ((GlobalData.PlayerPosY == GameManagerROGUE.listMonsters[Mid].locY) && (GlobalData.PlayerPosX > GameManagerROGUE.listMonsters[Mid].locX)) {
								inSight = true;
								for (int x = GameManagerROGUE.listMonsters[Mid].locX + 1; x < GlobalData.PlayerPosX; x++) {
									if (((LevelData.dataObjectsLayer[x, GlobalData.PlayerPosY] != "0-0-0-1-0-0-0-0") || (LevelData.dataDarksLayer[x, GlobalData.PlayerPosY] || LevelData.dataTilesLayer[x, GlobalData.PlayerPosY]))) {
										inSight = false;
									}
								}
							} else if ((GlobalData.PlayerPosY == GameManagerROGUE.listMonsters[Mid].locY) && (GlobalData.PlayerPosX < GameManagerROGUE.listMonsters[Mid].locX)) {
								inSight = true;
								for (int x = GameManagerROGUE.listMonsters[Mid].locX - 1; x > GlobalData.PlayerPosX; x--) {
									if (((LevelData.dataObjectsLayer[x, GlobalData.PlayerPosY] != "0-0-0-1-0-0-0-0") || (LevelData.dataDarksLayer[x, GlobalData.PlayerPosY] || LevelData.dataTilesLayer[x, GlobalData.PlayerPosY]))) {
										inSight = false;
									}
								}
							} else if ((GlobalData.PlayerPosX == GameManagerROGUE.listMonsters[Mid].locX) && (GlobalData.PlayerPosY > GameManagerROGUE.listMonsters[Mid].locY)) {
								inSight = true;
								for (int y = GameManagerROGUE.listMonsters[Mid].locY + 1; y < GlobalData.PlayerPosY; y++) {
									if (((LevelData.dataObjectsLayer[GlobalData.PlayerPosX, y] != "0-0-0-1-0-0-0-0") || (LevelData.dataDarksLayer[GlobalData.PlayerPosX, y] || LevelData.dataTilesLayer[GlobalData.PlayerPosX, y]))) {
										inSight = false;
									}
								}
							} else if ((GlobalData.PlayerPosX == GameManagerROGUE.listMonsters[Mid].locX) && (GlobalData.PlayerPosY < GameManagerROGUE.listMonsters[Mid].locY)) {
								inSight = true;
								for (int y = GameManagerROGUE.listMonsters[Mid].locY - 1; y > GlobalData.PlayerPosY; y--) {
									if (((LevelData.dataObjectsLayer[GlobalData.PlayerPosX, y] != "0-0-0-1-0-0-0-0") || (LevelData.dataDarksLayer[GlobalData.PlayerPosX, y] || LevelData.dataTilesLayer[GlobalData.PlayerPosX, y]))) {
										inSight = false;
									}
								}
							}
							// An alert monster that sees the player starts hunting with a fresh
							// NbRoundHunt countdown.
							if (inSight) {
								GameManagerROGUE.listMonsters[Mid].mobState = 3;
								GameManagerROGUE.listMonsters[Mid].mobRound = GlobalData.NbRoundHunt;
								this.anim = GameManagerROGUE.listMonsters[Mid].mobStatus.GetComponent<tk2dSpriteAnimator>();
								this.anim.Play("Hunt");
							} else if (GlobalData.DRAGON == 0) {
								GameManagerROGUE.listMonsters[Mid].mobRound--;
								if (GameManagerROGUE.listMonsters[Mid].mobRound == 0) {
									GameManagerROGUE.listMonsters[Mid].mobState = 0;
									this.anim = GameManagerROGUE.listMonsters[Mid].mobStatus.GetComponent<tk2dSpriteAnimator>();
									this.anim.Play("Sleeping");
								}
							}
							break;
						case 3:	//hunt
						{
							// Hunting repeats the sight test but also records the direction of the
							// player, which is used below to attack or to step.
							inSight = false;
							// stepX and stepY are declared outside the loop, so they are reset for
							// each monster. If the player shares no row or column they stay 0 and
							// inSight stays false.
							stepX = 0;
							stepY = 0;
							if ((GlobalData.PlayerPosY == GameManagerROGUE.listMonsters[Mid].locY) && (GlobalData.PlayerPosX > GameManagerROGUE.listMonsters[Mid].locX)) {
								inSight = true;
								for (int x = GameManagerROGUE.listMonsters[Mid].locX + 1; x < GlobalData.PlayerPosX; x++) {
									if (((LevelData.dataObjectsLayer[x, GlobalData.PlayerPosY] != "0-0-0-1-0-0-0-0") || (LevelData.dataDarksLayer[x, GlobalData.PlayerPosY] || LevelData.dataTilesLayer[x, GlobalData.PlayerPosY]))) {
										inSight = false;
									}
								}
								// stepX and stepY form the unit step toward the player: (1,0),
								// (-1,0), (0,1) or (0,-1).
								stepX = 1;
								stepY = 0;
							} else if ((GlobalData.PlayerPosY == GameManagerROGUE.listMonsters[Mid].locY) && (GlobalData.PlayerPosX < GameManagerROGUE.listMonsters[Mid].locX)) {
								inSight = true;

								for (int x = GameManagerROGUE.listMonsters[Mid].locX - 1; x > GlobalData.PlayerPosX; x--) {
									if (((LevelData.dataObjectsLayer[x, GlobalData.PlayerPosY] != "0-0-0-1-0-0-0-0") || (LevelData.dataDarksLayer[x, GlobalData.PlayerPosY] || LevelData.dataTilesLayer[x, GlobalData.PlayerPosY]))) {
										inSight = false;
									}
								}
								stepX = -1;
								stepY = 0;
							} else if ((GlobalData.PlayerPosX == GameManagerROGUE.listMonsters[Mid].locX) && (GlobalData.PlayerPosY > GameManagerROGUE.listMonsters[Mid].locY)) {
								inSight = true;
								for (int y = GameManagerROGUE.listMonsters[Mid].locY + 1; y < GlobalData.PlayerPosY; y++) {
									if (((LevelData.dataObjectsLayer[GlobalData.PlayerPosX, y] != "0-0-0-1-0-0-0-0") || (LevelData.dataDarksLayer[GlobalData.PlayerPosX, y] || LevelData.dataTilesLayer[GlobalData.PlayerPosX, y]))) {
										inSight = false;
									}
								}
								stepX = 0;
								stepY = 1;
							} else if ((GlobalData.PlayerPosX == GameManagerROGUE.listMonsters[Mid].locX) && (GlobalData.PlayerPosY < GameManagerROGUE.listMonsters[Mid].locY)) {
								inSight = true;
								for (int y = GameManagerROGUE.listMonsters[Mid].locY - 1; y > GlobalData.PlayerPosY; y--) {
									if (((LevelData.dataObjectsLayer[GlobalData.PlayerPosX, y] != "0-0-0-1-0-0-0-0") || (LevelData.dataDarksLayer[GlobalData.PlayerPosX, y] || LevelData.dataTilesLayer[GlobalData.PlayerPosX, y]))) {
										inSight = false;
									}
								}
								stepX = 0;
								stepY = -1;
							}
							// When the player is in sight, a result of loc + step equal to the
							// player's cell means the two are adjacent, so the monster attacks
							// instead of moving. For example, a monster at (4,5) with the player
							// at (5,5) has step (1,0) and attacks. Otherwise only mobType below 6,
							// or mobType 8 or 9 with mobLevel below BOSSLEVEL, steps forward;
							// other hunters that see the player neither move nor count down.
							if (inSight) {
								if (((GlobalData.PlayerPosX == (GameManagerROGUE.listMonsters[Mid].locX + stepX)) && (GlobalData.PlayerPosY == (GameManagerROGUE.listMonsters[Mid].locY + stepY)))) {
									GameManagerROGUE.listMonsters[Mid].mobAttack = true;
									// After an attack mobRound is 0. If the player is out of sight
									// on the next turn, the decrement gives -1, which passes the
									// <= 0 test and drops the monster to alert at once.
									GameManagerROGUE.listMonsters[Mid].mobRound = 0;
								} else if (((GameManagerROGUE.listMonsters[Mid].mobType<6) || (((GameManagerROGUE.listMonsters[Mid].mobType >= 8) && (GameManagerROGUE.listMonsters[Mid].mobType <= 9)) && (GameManagerROGUE.listMonsters[Mid].mobLevel < GlobalData.BOSSLEVEL))))
								{
									//making monster moves
									LevelData.dataObjectsLayer[GameManagerROGUE.listMonsters[Mid].locX + stepX,GameManagerROGUE.listMonsters[Mid].locY + stepY] = LevelData.dataObjectsLayer[GameManagerROGUE.listMonsters[Mid].locX,GameManagerROGUE.listMonsters[Mid].locY];
									// The vacated cell gets the empty-cell string after its
									// contents were copied one step forward. The target cell is
									// known to be free because the sight scan found every cell
									// between monster and player empty, and the monster is not
									// adjacent.
									LevelData.dataObjectsLayer[GameManagerROGUE.listMonsters[Mid].locX,GameManagerROGUE.listMonsters[Mid].locY] = "0-0-0-1-0-0-0-0";
									// world is told false for the cell left behind and true for
									// the cell now occupied.
									world.MarkPosition(new Point3D(GameManagerROGUE.listMonsters[Mid].locX, GameManagerROGUE.listMonsters[Mid].locY, 0), false);
									world.MarkPosition(new Point3D(GameManagerROGUE.listMonsters[Mid].locX + stepX, GameManagerROGUE.listMonsters[Mid].locY + stepY, 0), true);
									// locX and locY change only after the grid writes and the
									// MarkPosition calls, because those use the old position plus
									// the step as indices.
									GameManagerROGUE.listMonsters[Mid].locX+=stepX;
									GameManagerROGUE.listMonsters[Mid].locY+=stepY;
									// One grid cell equals 64 world units. A step with stepX = -1
									// moves the sprite 64 units left.
									GameManagerROGUE.listMonsters[Mid].mob.transform.position = new Vector3(GameManagerROGUE.listMonsters[Mid].mob.transform.position.x + (stepX * 64f), GameManagerROGUE.listMonsters[Mid].mob.transform.position.y + (stepY * 64f), GameManagerROGUE.listMonsters[Mid].mob.transform.position.z);
									// The GameObject name is rebuilt from the new grid cell, for
									// example mob_5_3.
									GameManagerROGUE.listMonsters[Mid].mob.name = "mob_" + GameManagerROGUE.listMonsters[Mid].locX + "_" + GameManagerROGUE.listMonsters[Mid].locY;
									AudioController.Play("MoveMob");
									GameManagerROGUE.listMonsters[Mid].mobAttack = false;
								}
							} else {
								// An unseen hunter counts down whatever DRAGON holds. The <= 0
								// test also catches the 0 left behind by an attack.
								GameManagerROGUE.listMonsters[Mid].mobRound--;
								if (GameManagerROGUE.listMonsters[Mid].mobRound <= 0) {
									// An expired hunt falls back to alert, not to sleep, and the
									// alert countdown starts over.
									GameManagerROGUE.listMonsters[Mid].mobState = 2;
									GameManagerROGUE.listMonsters[Mid].mobRound = GlobalData.NbRoundAlert;
									this.anim = GameManagerROGUE.listMonsters[Mid].mobStatus.GetComponent<tk2dSpriteAnimator>();
									this.anim.Play("Alert");
								}
								GameManagerROGUE.listMonsters[Mid].mobAttack = false;
							}
							break;
						}
					
					}
				}
			}
		}
	}

	/// <summary>
	/// Makes powaa the selected power and lights the spell button. ResetPower runs first, so any
	/// earlier selection, or an active alt power, is cleared. A powaa outside 1 to 20 leaves only
	/// that reset.
	/// </summary>
	private void ShowPower(int powaa) {
		ResetPower();
		switch (powaa) {
			case 1:
				GlobalData.activePower = 1;
				this.SpellButton.GetComponent<tk2dSprite>().color = Color.white;
				// The icon comes from numberShowSpell at index power - 1; powaa 3 reads
				// numberShowSpell[2]. Powers 1 to 20 therefore need 20 entries.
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
				GlobalData.activePower = 16;
				this.SpellButton.GetComponent<tk2dSprite>().color = Color.white;
				this.SpellSelected.GetComponent<tk2dSprite>().spriteId = this.numberShowSpell[GlobalData.activePower - 1];
				break;
			case 17:
				GlobalData.activePower = 17;
				this.SpellButton.GetComponent<tk2dSprite>().color = Color.white;
				this.SpellSelected.GetComponent<tk2dSprite>().spriteId = this.numberShowSpell[GlobalData.activePower - 1];
				break;
			case 18:
				GlobalData.activePower = 18;
				this.SpellButton.GetComponent<tk2dSprite>().color = Color.white;
				this.SpellSelected.GetComponent<tk2dSprite>().spriteId = this.numberShowSpell[GlobalData.activePower - 1];
				break;
			case 19:
				GlobalData.activePower = 19;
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
	/// Applies the selected power to the target cell. altActivated decides whether activePower or
	/// activeAltPower is read. Any value not listed in the switch returns without doing anything
	/// and leaves the selection in place.
	/// </summary>
	private void GoActivePower(int powerX, int powerY) {
		if (!this.altActivated) {
			switch (GlobalData.activePower) {
				case 1:
					// ResolveSleep always ends by calling ResetPower, so the power is used up
					// after one target.
					this.ResolveSleep(powerX, powerY);
					return;
				case 4:
					// ResolveRepulse resets the power only when the player has a clear straight
					// line to the target monster; on failure the power stays selected.
					this.ResolveRepulse(powerX, powerY);
					return;
                case 6:
                    this.ResolveShieldRush(powerX, powerY);
                    return;
                case 10:
					this.ResolveTumble(powerX, powerY);
					return;
				case 12:
					this.ResolveReincarnate(powerX, powerY);
					return;
				// Power 11 returns explicitly, which has the same result as an unlisted value.
				case 11:
					return;
			}
		} else {
			// In alt mode only powers 6, 10 and 12 are dispatched.
			switch (GlobalData.activeAltPower) {
                case 6:
                    this.ResolveShieldRush(powerX, powerY);
                    return;
                case 10:
					this.ResolveTumble(powerX, powerY);
					return;
				case 12:
					this.ResolveReincarnate(powerX, powerY);
					return;
			}	
		}
	}

	/// <summary>
	/// Drops the current power selection. It hides the cursor particle and clears the POWER_ flags,
	/// the regen counter and the spell flags, then restores the UI through initFace.
	/// </summary>
	private void ResetPower() {
		this.CursorParticle.SetActive(false);
		GlobalData.POWER_Reach = false;
		GlobalData.POWER_Regen = false;
		// The regen round counter is zeroed together with its flag, so a later regen selection
		// starts from 0.
		GlobalData.POWER_RegenRound = 0;
		GlobalData.POWER_Shot = false;
		GlobalData.POWER_WizardEye = false;
		GlobalData.POWER_FireMissile = false;
		GlobalData.POWER_Teleport = false;
		GlobalData.POWER_Vanish = false;
		GlobalData.POWER_BackStab = false;
		// The player's rarity colour is restored only when a player object exists and no fight is
		// in progress.
		if (this.player != null && !this.inFight) {
			this.ColorRarityPlayer();
		}
		GlobalData.PowerSpell = false;
		GlobalData.PowerSpellAttack = false;
		// Only one of the two selections is cleared. With an alt power active, only the alt state
		// is dropped and activePower and the spell button keep their values. Otherwise the normal
		// power is cleared and the button is dimmed.
		if (!this.altActivated) {
			GlobalData.activePower = 0;
			// An alpha of 0.2 shows the spell button as idle.
			this.SpellButton.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0.2f);
			this.SpellSelected.GetComponent<tk2dSprite>().spriteId = 69;
		} else {
			this.altActivated = false;
			GlobalData.activeAltPower = 0;
		}
		// The power indicator and all three alt-power animation objects are hidden in both
		// branches.
		this.powerActivated.SetActive(false);
		this.altPowerAnim1.SetActive(false);
		this.altPowerAnim2.SetActive(false);
		this.altPowerAnim3.SetActive(false);
		this.initFace();
	}

	/// <summary>
	/// Puts the monster at (mobAtX, mobAtY) to sleep and then consumes the power.
	/// </summary>
	private void ResolveSleep(int mobAtX, int mobAtY) {
		AudioController.Play("PowerSpell");
		// The last monster whose location matches is chosen. numMob is written only on a match, so
		// the caller must pass the cell of a listed monster.
		for (int i = 0; i < GameManagerROGUE.listMonsters.Count; i++) {
			if ((GameManagerROGUE.listMonsters[i].locX == mobAtX) && (GameManagerROGUE.listMonsters[i].locY == mobAtY)) {
				this.numMob = i;
			}
		}
		// State 0 with mobRound 0 leaves the monster asleep until TestMobStatus wakes it through
		// adjacency; state 0 never reads mobRound.
		GameManagerROGUE.listMonsters[this.numMob].mobState = 0;
		GameManagerROGUE.listMonsters[this.numMob].mobRound = 0;
		this.anim = GameManagerROGUE.listMonsters[this.numMob].mobStatus.GetComponent<tk2dSpriteAnimator>();
		this.anim.Play("Sleeping");
		this.ResetPower();
	}

	/// <summary>
	/// Pushes the monster at the target cell away from the player by up to three cells, provided
	/// the player has a clear straight line to it.
	/// </summary>
	private void ResolveRepulse(int mobAtX, int mobAtY) {
		// resolved turns true at the first blocked cell and ends the push loop.
		bool resolved = false;
		// loop counts push steps. It starts at 1 and the loop stops once it passes 3, so the
		// monster moves at most three cells.
		int loop = 1;
		// The monster is found the same way as in ResolveSleep: the last match wins, and numMob
		// keeps its old value if nothing matches.
		for (int i = 0; i < GameManagerROGUE.listMonsters.Count; i++) {
			if ((GameManagerROGUE.listMonsters[i].locX == mobAtX) && (GameManagerROGUE.listMonsters[i].locY == mobAtY)) {
				this.numMob = i;
			}
		}
		// result records only the line-of-sight test. It is true even when the monster cannot be
		// moved a single cell.
		bool result = false;
		// The player is to the left in the same row, so the monster is pushed toward +X.
		if ((GlobalData.PlayerPosY == GameManagerROGUE.listMonsters[this.numMob].locY) && (GlobalData.PlayerPosX < GameManagerROGUE.listMonsters[this.numMob].locX)) {
			result = true;
			for (int j = GameManagerROGUE.listMonsters[this.numMob].locX - 1; j > GlobalData.PlayerPosX; j--) {
				if (((LevelData.dataObjectsLayer[j, GlobalData.PlayerPosY] != "0-0-0-1-0-0-0-0") || (LevelData.dataDarksLayer[j, GlobalData.PlayerPosY] || LevelData.dataTilesLayer[j, GlobalData.PlayerPosY]))) {
					result = false;
				}
			}
			if (result) {
				do {
					// Each push step checks only the objects and tiles layers of the next cell,
					// not the darks layer. For example, with the player at (2,5), the monster at
					// (4,5) and (3,5) empty, the monster moves to (5,5), (6,5) and (7,5) while
					// each of those cells is free. It stops early at the first occupied cell.
					if ((LevelData.dataObjectsLayer[GameManagerROGUE.listMonsters[this.numMob].locX + 1, GameManagerROGUE.listMonsters[this.numMob].locY] == "0-0-0-1-0-0-0-0") && !LevelData.dataTilesLayer[GameManagerROGUE.listMonsters[this.numMob].locX + 1, GameManagerROGUE.listMonsters[this.numMob].locY]) {
						LevelData.dataObjectsLayer[GameManagerROGUE.listMonsters[this.numMob].locX + 1, GameManagerROGUE.listMonsters[this.numMob].locY] = LevelData.dataObjectsLayer[GameManagerROGUE.listMonsters[this.numMob].locX, GameManagerROGUE.listMonsters[this.numMob].locY];
						LevelData.dataObjectsLayer[GameManagerROGUE.listMonsters[this.numMob].locX, GameManagerROGUE.listMonsters[this.numMob].locY] = "0-0-0-1-0-0-0-0";
						world.MarkPosition(new Point3D(GameManagerROGUE.listMonsters[this.numMob].locX, GameManagerROGUE.listMonsters[this.numMob].locY, 0), false);
						world.MarkPosition(new Point3D(GameManagerROGUE.listMonsters[this.numMob].locX + 1, GameManagerROGUE.listMonsters[this.numMob].locY, 0), true);
						// locX is incremented only after the grid writes, which still index the
						// old cell and the old cell + 1.
						GameManagerROGUE.listMonsters[this.numMob].locX++;
						// Each pushed cell shifts the sprite by 64 world units, matching one grid
						// step.
						GameManagerROGUE.listMonsters[this.numMob].mob.transform.position = new Vector3(GameManagerROGUE.listMonsters[this.numMob].mob.transform.position.x + 64f, GameManagerROGUE.listMonsters[this.numMob].mob.transform.position.y, GameManagerROGUE.listMonsters[this.numMob].mob.transform.position.z);
						GameManagerROGUE.listMonsters[this.numMob].mob.name = "mob_" + GameManagerROGUE.listMonsters[this.numMob].locX + "_" + GameManagerROGUE.listMonsters[this.numMob].locY;
						AudioController.Play("MoveMob");
						GameManagerROGUE.listMonsters[this.numMob].mobAttack = false;
					} else {
						resolved = true;
					}
					loop++;
				} while (!resolved && (loop <= 3));
			}
		} else if ((GlobalData.PlayerPosY == GameManagerROGUE.listMonsters[this.numMob].locY) && (GlobalData.PlayerPosX > GameManagerROGUE.listMonsters[this.numMob].locX)) {
			result = true;
			for (int k = GameManagerROGUE.listMonsters[this.numMob].locX + 1; k < GlobalData.PlayerPosX; k++) {
				if (((LevelData.dataObjectsLayer[k, GlobalData.PlayerPosY] != "0-0-0-1-0-0-0-0") || (LevelData.dataDarksLayer[k, GlobalData.PlayerPosY] || LevelData.dataTilesLayer[k, GlobalData.PlayerPosY]))) {
					result = false;
				}
			}
			if (result) {
				do {
					if ((LevelData.dataObjectsLayer[GameManagerROGUE.listMonsters[this.numMob].locX - 1, GameManagerROGUE.listMonsters[this.numMob].locY] == "0-0-0-1-0-0-0-0") && !LevelData.dataTilesLayer[GameManagerROGUE.listMonsters[this.numMob].locX - 1, GameManagerROGUE.listMonsters[this.numMob].locY]) {
						LevelData.dataObjectsLayer[GameManagerROGUE.listMonsters[this.numMob].locX - 1, GameManagerROGUE.listMonsters[this.numMob].locY] = LevelData.dataObjectsLayer[GameManagerROGUE.listMonsters[this.numMob].locX, GameManagerROGUE.listMonsters[this.numMob].locY];
						LevelData.dataObjectsLayer[GameManagerROGUE.listMonsters[this.numMob].locX, GameManagerROGUE.listMonsters[this.numMob].locY] = "0-0-0-1-0-0-0-0";
						world.MarkPosition(new Point3D(GameManagerROGUE.listMonsters[this.numMob].locX, GameManagerROGUE.listMonsters[this.numMob].locY, 0), false);
						world.MarkPosition(new Point3D(GameManagerROGUE.listMonsters[this.numMob].locX - 1, GameManagerROGUE.listMonsters[this.numMob].locY, 0), true);
						GameManagerROGUE.listMonsters[this.numMob].locX--;
						GameManagerROGUE.listMonsters[this.numMob].mob.transform.position = new Vector3(GameManagerROGUE.listMonsters[this.numMob].mob.transform.position.x - 64f, GameManagerROGUE.listMonsters[this.numMob].mob.transform.position.y, GameManagerROGUE.listMonsters[this.numMob].mob.transform.position.z);
						GameManagerROGUE.listMonsters[this.numMob].mob.name = "mob_" + GameManagerROGUE.listMonsters[this.numMob].locX + "_" + GameManagerROGUE.listMonsters[this.numMob].locY;
						AudioController.Play("MoveMob");
						GameManagerROGUE.listMonsters[this.numMob].mobAttack = false;
					} else {
						resolved = true;
					}
					loop++;
				} while (!resolved && (loop <= 3));
			}
		} else if ((GlobalData.PlayerPosX == GameManagerROGUE.listMonsters[this.numMob].locX) && (GlobalData.PlayerPosY < GameManagerROGUE.listMonsters[this.numMob].locY)) {
			result = true;
			for (int l = GameManagerROGUE.listMonsters[this.numMob].locY - 1; l > GlobalData.PlayerPosY; l--) {
				if (((LevelData.dataObjectsLayer[GlobalData.PlayerPosX, l] != "0-0-0-1-0-0-0-0") || (LevelData.dataDarksLayer[GlobalData.PlayerPosX, l] || LevelData.dataTilesLayer[GlobalData.PlayerPosX, l]))) {
					result = false;
				}
			}
			if (result) {
				do {
					if ((LevelData.dataObjectsLayer[GameManagerROGUE.listMonsters[this.numMob].locX, GameManagerROGUE.listMonsters[this.numMob].locY + 1] == "0-0-0-1-0-0-0-0") && !LevelData.dataTilesLayer[GameManagerROGUE.listMonsters[this.numMob].locX, GameManagerROGUE.listMonsters[this.numMob].locY + 1]) {
						LevelData.dataObjectsLayer[GameManagerROGUE.listMonsters[this.numMob].locX, GameManagerROGUE.listMonsters[this.numMob].locY + 1] = LevelData.dataObjectsLayer[GameManagerROGUE.listMonsters[this.numMob].locX, GameManagerROGUE.listMonsters[this.numMob].locY];
						LevelData.dataObjectsLayer[GameManagerROGUE.listMonsters[this.numMob].locX, GameManagerROGUE.listMonsters[this.numMob].locY] = "0-0-0-1-0-0-0-0";
						world.MarkPosition(new Point3D(GameManagerROGUE.listMonsters[this.numMob].locX, GameManagerROGUE.listMonsters[this.numMob].locY, 0), false);
						world.MarkPosition(new Point3D(GameManagerROGUE.listMonsters[this.numMob].locX, GameManagerROGUE.listMonsters[this.numMob].locY + 1, 0), true);
						GameManagerROGUE.listMonsters[this.numMob].locY++;
						GameManagerROGUE.listMonsters[this.numMob].mob.transform.position = new Vector3(GameManagerROGUE.listMonsters[this.numMob].mob.transform.position.x, GameManagerROGUE.listMonsters[this.numMob].mob.transform.position.y + 64f, GameManagerROGUE.listMonsters[this.numMob].mob.transform.position.z);
						GameManagerROGUE.listMonsters[this.numMob].mob.name = "mob_" + GameManagerROGUE.listMonsters[this.numMob].locX + "_" + GameManagerROGUE.listMonsters[this.numMob].locY;
						AudioController.Play("MoveMob");
						GameManagerROGUE.listMonsters[this.numMob].mobAttack = false;
					} else {
						resolved = true;
					}
					loop++;
				} while (!resolved && (loop <= 3));
			}
		} else if ((GlobalData.PlayerPosX == GameManagerROGUE.listMonsters[this.numMob].locX) && (GlobalData.PlayerPosY > GameManagerROGUE.listMonsters[this.numMob].locY)) {
			result = true;
			for (int m = GameManagerROGUE.listMonsters[this.numMob].locY + 1; m < GlobalData.PlayerPosY; m++) {
				if (((LevelData.dataObjectsLayer[GlobalData.PlayerPosX, m] != "0-0-0-1-0-0-0-0") || (LevelData.dataDarksLayer[GlobalData.PlayerPosX, m] || LevelData.dataTilesLayer[GlobalData.PlayerPosX, m]))) {
					result = false;
				}
			}
			if (result) {
				do {
					if ((LevelData.dataObjectsLayer[GameManagerROGUE.listMonsters[this.numMob].locX, GameManagerROGUE.listMonsters[this.numMob].locY - 1] == "0-0-0-1-0-0-0-0") && !LevelData.dataTilesLayer[GameManagerROGUE.listMonsters[this.numMob].locX, GameManagerROGUE.listMonsters[this.numMob].locY - 1]) {
						LevelData.dataObjectsLayer[GameManagerROGUE.listMonsters[this.numMob].locX, GameManagerROGUE.listMonsters[this.numMob].locY - 1] = LevelData.dataObjectsLayer[GameManagerROGUE.listMonsters[this.numMob].locX, GameManagerROGUE.listMonsters[this.numMob].locY];
						LevelData.dataObjectsLayer[GameManagerROGUE.listMonsters[this.numMob].locX, GameManagerROGUE.listMonsters[this.numMob].locY] = "0-0-0-1-0-0-0-0";
						world.MarkPosition(new Point3D(GameManagerROGUE.listMonsters[this.numMob].locX, GameManagerROGUE.listMonsters[this.numMob].locY, 0), false);
						world.MarkPosition(new Point3D(GameManagerROGUE.listMonsters[this.numMob].locX, GameManagerROGUE.listMonsters[this.numMob].locY - 1, 0), true);
						GameManagerROGUE.listMonsters[this.numMob].locY--;
						GameManagerROGUE.listMonsters[this.numMob].mob.transform.position = new Vector3(GameManagerROGUE.listMonsters[this.numMob].mob.transform.position.x, GameManagerROGUE.listMonsters[this.numMob].mob.transform.position.y - 64f, GameManagerROGUE.listMonsters[this.numMob].mob.transform.position.z);
						GameManagerROGUE.listMonsters[this.numMob].mob.name = "mob_" + GameManagerROGUE.listMonsters[this.numMob].locX + "_" + GameManagerROGUE.listMonsters[this.numMob].locY;
						AudioController.Play("MoveMob");
						GameManagerROGUE.listMonsters[this.numMob].mobAttack = false;
					} else {
						resolved = true;
					}
					loop++;
				} while (!resolved && (loop <= 3));
			}
		}
		// Without a clear line the "NotGood" sound plays and ResetPower is skipped, so the
		// selection and cursor stay as they were. With a clear line the power is consumed even if
		// no cell was pushed.
		if (!result) {
			AudioController.Play("NotGood");
		} else {
			AudioController.Play("PowerSpell");
			this.ResetPower();
		}
	}
}
