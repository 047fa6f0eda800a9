/*
 * Sets up the placement budgets for the chosen dungeon size, runs the three-slot pickers for mob
 * type, mob level and object type in the editor panels, and rebuilds the board's floor and wall
 * sprites from LevelData.dataTilesLayer. InitNumbers has to run before the picker methods, because
 * it allocates mobLevels, colorMobs and colorObjs, which they index. A selection change updates
 * mobSelected, objSelected or baseLevelSelected, then redraws the previous, current and next
 * sprites with wrap-around and refreshes the counter text. The up/down handlers end by calling
 * InitFondDraw. When limitedItems is true, sprites are tinted from colorMobs/colorObjs and the
 * text shows remaining counts; otherwise sprites stay white and the text shows the player level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class EditorManager : MonoBehaviour {
	
	//====MOBS & OBSTACLES POSITIONING TABLE=====
	void InitNumbers() {
		// diviseur stays 1 only when VOID is set or DUNGEON_MODE is 1; every other combination
		// gives 2.
		diviseur = 1f;
		if (!GlobalData.VOID && GlobalData.DUNGEON_MODE != 1 ) {
			diviseur = 2;
		}
		
		// Each size branch sets the grid, allocates fresh mob and colour arrays, and fills the
		// budgets. objNumToPlace is never allocated here, so it must already hold at least 24
		// entries. If DUNGEON_SIZE is not 1, 2 or 3, no branch runs and the arrays and maxLevel
		// keep their earlier values.
		if (GlobalData.DUNGEON_SIZE == 1) {
			GlobalData.ROWS = 12;
			GlobalData.COLUMNS = 16;
			
			// mobLevels gets 8 slots, but only indices 0 to 5 are assigned below, so levels 7 and
			// 8 keep the default 0.
			mobLevels = new int[8];
			colorMobs = new Color[10];
			colorObjs = new Color[24];
			
			maxLevel = 8;

			// Size 1 mob budget is 3+3+3+2+1+1 = 13 mobs.
			mobLevels[0] = 3;
			mobLevels[1] = 3;
			mobLevels[2] = 3;
			mobLevels[3] = 2;
			mobLevels[4] = 1;
			mobLevels[5] = 1;
			
			// With maxObjType of 24, the size 1 object budget is 3 plus 23 ones, giving totalObjs
			// = 26.
			objNumToPlace[0] = 3;
			objNumToPlace[1] = 1;
			objNumToPlace[2] = 1;
			objNumToPlace[3] = 1;
			objNumToPlace[4] = 1;
			objNumToPlace[5] = 1;
			objNumToPlace[6] = 1;
			objNumToPlace[7] = 1;
			objNumToPlace[8] = 1;
			objNumToPlace[9] = 1;
			objNumToPlace[10] = 1;
			objNumToPlace[11] = 1;
			objNumToPlace[12] = 1;
			objNumToPlace[13] = 1;
			objNumToPlace[14] = 1;
			objNumToPlace[15] = 1;
			objNumToPlace[16] = 1;
			objNumToPlace[17] = 1;
			objNumToPlace[18] = 1;
			objNumToPlace[19] = 1;
			objNumToPlace[20] = 1;
			objNumToPlace[21] = 1;
			objNumToPlace[22] = 1;
			objNumToPlace[23] = 1;
		}
		// Size 2 gives a 22-row by 26-column grid with 13 mob levels.
		if (GlobalData.DUNGEON_SIZE == 2) {
			GlobalData.ROWS = 22;
			GlobalData.COLUMNS = 26;
			
			mobLevels = new int[13];
			colorMobs = new Color[13];
			colorObjs = new Color[24];
			
			maxLevel = 13;
			
			// Ten levels of 3 plus 2+1+1 make 34 mobs.
			mobLevels[0] = 3;
			mobLevels[1] = 3;
			mobLevels[2] = 3;
			mobLevels[3] = 3;
			mobLevels[4] = 3;
			mobLevels[5] = 3;
			mobLevels[6] = 3;
			mobLevels[7] = 3;
			mobLevels[8] = 3;
			mobLevels[9] = 3;
			mobLevels[10] = 2;
			mobLevels[11] = 1;
			mobLevels[12] = 1;

			// Summed over 24 types: 3+2+2, then five 1s, seven 2s and nine 1s, for 35 objects.
			objNumToPlace[0] = 3;
			objNumToPlace[1] = 2;
			objNumToPlace[2] = 2;
			objNumToPlace[3] = 1;
			objNumToPlace[4] = 1;
			objNumToPlace[5] = 1;
			objNumToPlace[6] = 1;
			objNumToPlace[7] = 1;
			objNumToPlace[8] = 2;
			objNumToPlace[9] = 2;
			objNumToPlace[10] = 2;
			objNumToPlace[11] = 2;
			objNumToPlace[12] = 2;
			objNumToPlace[13] = 2;
			objNumToPlace[14] = 2;
			objNumToPlace[15] = 1;
			objNumToPlace[16] = 1;
			objNumToPlace[17] = 1;
			objNumToPlace[18] = 1;
			objNumToPlace[19] = 1;
			objNumToPlace[20] = 1;
			objNumToPlace[21] = 1;
			objNumToPlace[22] = 1;
			objNumToPlace[23] = 1;		
		}
		// Size 3 gives a 32-row by 36-column grid with 20 mob levels.
		if (GlobalData.DUNGEON_SIZE == 3) {
			GlobalData.ROWS = 32;
			GlobalData.COLUMNS = 36;
			
			mobLevels = new int[20];
			colorMobs = new Color[20];
			colorObjs = new Color[24];
			
			maxLevel = 20;
			
			// Seventeen levels of 3 plus 2+1+1 make 55 mobs.
			mobLevels[0] = 3;
			mobLevels[1] = 3;
			mobLevels[2] = 3;
			mobLevels[3] = 3;
			mobLevels[4] = 3;
			mobLevels[5] = 3;
			mobLevels[6] = 3;
			mobLevels[7] = 3;
			mobLevels[8] = 3;
			mobLevels[9] = 3;
			mobLevels[10] = 3;
			mobLevels[11] = 3;
			mobLevels[12] = 3;
			mobLevels[13] = 3;
			mobLevels[14] = 3;
			mobLevels[15] = 3;
			mobLevels[16] = 3;
			mobLevels[17] = 2;
			mobLevels[18] = 1;
			mobLevels[19] = 1;
			
			// Summed: three 3s, five 1s, three 3s, six 2s, six 1s and a final 6, for 47 objects.
			objNumToPlace[0] = 3;
			objNumToPlace[1] = 3;
			objNumToPlace[2] = 3;
			objNumToPlace[3] = 1;
			objNumToPlace[4] = 1;
			objNumToPlace[5] = 1;
			objNumToPlace[6] = 1;
			objNumToPlace[7] = 1;
			objNumToPlace[8] = 3;
			objNumToPlace[9] = 3;
			objNumToPlace[10] = 3;
			objNumToPlace[11] = 2;
			objNumToPlace[12] = 2;
			objNumToPlace[13] = 2;
			objNumToPlace[14] = 2;
			objNumToPlace[15] = 2;
			objNumToPlace[16] = 2;
			objNumToPlace[17] = 1;
			objNumToPlace[18] = 1;
			objNumToPlace[19] = 1;
			objNumToPlace[20] = 1;
			objNumToPlace[21] = 1;
			objNumToPlace[22] = 1;
			objNumToPlace[23] = 6;
		}
		
		//Calcul du nbr de monstres à placer :
		totalMobs = 0;
		// maxLevel equals the mobLevels length in every size branch, so this sums exactly the
		// array just filled.
		for (int i = 0; i < maxLevel; i++) {
			totalMobs = totalMobs + mobLevels[i];
		}
		totalObjs = 0;
		// This sum relies on maxObjType being no larger than objNumToPlace's length.
		for (int i = 0; i < maxObjType; i++) {
			totalObjs = totalObjs + objNumToPlace[i];
		}
	}
	
	//====Gestion des BOUTONS de droite====
	
	//Gestion des boutons de gauche:
	void RestoreSubButtonMobs() {
		// The previous slot wraps around. With mobSelected 0 and maxMobType 5, the left sprite
		// shows type 4.
		int lastMobId = (mobSelected == 0) ? maxMobType-1 : mobSelected - 1;
		// rapportLevel is indexed by the 1-based baseLevelSelected and yields a 1-based column, so
		// the -1 turns it into the middle index of numiMob. The first index is the zone, also
		// shifted to 0-based.
		int levelColIndex = LevelData.rapportLevel[baseLevelSelected] - 1;
		// Resetting to white first means that, when limitedItems is false, no tint from an earlier
		// state survives, since the tint lines below are skipped.
		mob1.GetComponent<tk2dSprite>().color = Color.white;
		mob2.GetComponent<tk2dSprite>().color = Color.white;
		mob3.GetComponent<tk2dSprite>().color = Color.white;
		mob1.GetComponent<tk2dSprite>().spriteId = numiMob[(GlobalData.DUNGEON_ZONE - 1), levelColIndex, lastMobId];
		// colorMobs is indexed by mob type id here, so maxMobType must not exceed its length for
		// the current size.
		if (limitedItems == true) mob1.GetComponent<tk2dSprite>().color = colorMobs[lastMobId];
		
		mob2.GetComponent<tk2dSprite>().spriteId = numiMob[(GlobalData.DUNGEON_ZONE - 1), levelColIndex, mobSelected];
		if (limitedItems == true) mob2.GetComponent<tk2dSprite>().color = colorMobs[mobSelected];
		
		int nextMobId2 = (mobSelected + 1 == maxMobType) ? 0 : mobSelected+1;
		mob3.GetComponent<tk2dSprite>().spriteId = numiMob[(GlobalData.DUNGEON_ZONE - 1), levelColIndex, nextMobId2];
		if (limitedItems == true) mob3.GetComponent<tk2dSprite>().color = colorMobs[nextMobId2];
		
		// GameObject.Find searches by name on each call and returns null when no active object has
		// that name, so these labels must exist and be active.
		GameObject tmpTextControlLevel1 = GameObject.Find("TextLevelMobs");
		GameObject tmpTextControlNbrs1 = GameObject.Find("TextToPlaceMobs");
		
		if (limitedItems == true) but1.GetComponent<tk2dSprite>().color = colorMobs[mobSelected];
		
		// The level label shows the zone-adjusted level, not the 1-based index used for the
		// arrays.
		tmpTextControlLevel1.GetComponent<tk2dTextMesh>().text = ""+realLevelSelected;
		tmpTextControlLevel1.GetComponent<tk2dTextMesh>().Commit();
		if (limitedItems == true) {
			// mobLevels is 0-based while baseLevelSelected is 1-based, hence the -1. Level 1 reads
			// mobLevels[0].
			tmpTextControlNbrs1.GetComponent<tk2dTextMesh>().text = mobLevels[baseLevelSelected-1]+" TO PLACE";
			tmpTextControlNbrs1.GetComponent<tk2dTextMesh>().Commit();
		} else {
			tmpTextControlNbrs1.GetComponent<tk2dTextMesh>().text = "Player lvl "+lvlXpReached;
			tmpTextControlNbrs1.GetComponent<tk2dTextMesh>().Commit();
		}
	}
	/// <summary>
	/// Mirrors RestoreSubButtonMobs for objects, using the flat numiObj table; there is no zone or
	/// level dimension.
	/// </summary>
	void RestoreSubButtonObjs() {
		int lastObjId = (objSelected == 0) ? maxObjType-1 : objSelected - 1;
		
		obj1.GetComponent<tk2dSprite>().color = Color.white;
		obj2.GetComponent<tk2dSprite>().color = Color.white;
		obj3.GetComponent<tk2dSprite>().color = Color.white;
		
		obj1.GetComponent<tk2dSprite>().spriteId = numiObj[lastObjId];
		if (limitedItems == true) obj1.GetComponent<tk2dSprite>().color = colorObjs[lastObjId];
		obj2.GetComponent<tk2dSprite>().spriteId = numiObj[objSelected];
		if (limitedItems == true) obj2.GetComponent<tk2dSprite>().color = colorObjs[objSelected];
		int nextObjId2 = (objSelected + 1 == maxObjType) ? 0 : objSelected+1;
		obj3.GetComponent<tk2dSprite>().spriteId = numiObj[nextObjId2];
		if (limitedItems == true) obj3.GetComponent<tk2dSprite>().color = colorObjs[nextObjId2];
		
		GameObject tmpTextControlNbrs2 = GameObject.Find("TextToPlaceObjs");
		if (limitedItems == true) {		
			tmpTextControlNbrs2.GetComponent<tk2dTextMesh>().text = objNumToPlace[objSelected]+" TO PLACE";
			tmpTextControlNbrs2.GetComponent<tk2dTextMesh>().Commit();
		} else {
			tmpTextControlNbrs2.GetComponent<tk2dTextMesh>().text = "Player lvl "+lvlXpReached;
			tmpTextControlNbrs2.GetComponent<tk2dTextMesh>().Commit();
		}
		if (limitedItems == true) but2.GetComponent<tk2dSprite>().color = colorObjs[objSelected];
	}
	
	/// <summary>
	/// Reapplies sprites and tints for the three mob slots and the panel button. It leaves the text
	/// alone, unlike RestoreSubButtonMobs.
	/// </summary>
	void refreshMobsColor() {
		int lastMobId = (mobSelected == 0) ? maxMobType-1 : mobSelected - 1;
		int levelColIndex = LevelData.rapportLevel[baseLevelSelected] - 1;
		mob1.GetComponent<tk2dSprite>().spriteId = numiMob[(GlobalData.DUNGEON_ZONE - 1), levelColIndex, lastMobId];
		mob1.GetComponent<tk2dSprite>().color = colorMobs[lastMobId];
		
		mob2.GetComponent<tk2dSprite>().spriteId = numiMob[(GlobalData.DUNGEON_ZONE - 1), levelColIndex, mobSelected];
		mob2.GetComponent<tk2dSprite>().color = colorMobs[mobSelected];
		
		int nextMobId2 = (mobSelected + 1 == maxMobType) ? 0 : mobSelected+1;
		mob3.GetComponent<tk2dSprite>().spriteId = numiMob[(GlobalData.DUNGEON_ZONE - 1), levelColIndex, nextMobId2];
		mob3.GetComponent<tk2dSprite>().color = colorMobs[nextMobId2];
		
		but1.GetComponent<tk2dSprite>().color = colorMobs[mobSelected];
		
		// Tints are always written first and then overwritten with white when limitedItems is
		// false, so the end result matches the limited/unlimited mode either way.
		if (limitedItems == false) {
			mob1.GetComponent<tk2dSprite>().color = Color.white;
			mob2.GetComponent<tk2dSprite>().color = Color.white;
			mob3.GetComponent<tk2dSprite>().color = Color.white;
			but1.GetComponent<tk2dSprite>().color = Color.white;
		}
	}
	/// <summary>
	/// Object counterpart of refreshMobsColor, with the same write-then-whiten order for unlimited
	/// mode.
	/// </summary>
	void refreshObjsColor() {
		int lastObjId = (objSelected == 0) ? maxObjType-1 : objSelected - 1;
		
		obj1.GetComponent<tk2dSprite>().spriteId = numiObj[lastObjId];
		obj1.GetComponent<tk2dSprite>().color = colorObjs[lastObjId];
		
		obj2.GetComponent<tk2dSprite>().spriteId = numiObj[objSelected];
		obj2.GetComponent<tk2dSprite>().color = colorObjs[objSelected];
		
		int nextObjId2 = (objSelected + 1 == maxObjType) ? 0 : objSelected+1;
		obj3.GetComponent<tk2dSprite>().spriteId = numiObj[nextObjId2];
		obj3.GetComponent<tk2dSprite>().color = colorObjs[nextObjId2];
		
		but2.GetComponent<tk2dSprite>().color = colorObjs[objSelected];
		
		if (limitedItems == false) {
			obj1.GetComponent<tk2dSprite>().color = Color.white;
			obj2.GetComponent<tk2dSprite>().color = Color.white;
			obj3.GetComponent<tk2dSprite>().color = Color.white;
			but2.GetComponent<tk2dSprite>().color = Color.white;
		}
	}
	
	/// <summary>
	/// Mob tint is all-or-nothing. The whole budget across all levels is summed, and only when it
	/// reaches zero or below do all entries dim to 30% alpha. At the start of size 1, avail is 13,
	/// so every entry is white.
	/// </summary>
	void testMobsColor() {
		int avail = 0;
		for (int i = 0; i < maxLevel; i++) {
			avail += mobLevels[i];
		}
		// Only the first maxLevel entries of colorMobs are written; any extra slots keep their
		// previous colour.
		for (int i = 0; i < maxLevel; i++) {
			if (avail <= 0) {
				colorMobs[i] = new Color(1, 1, 1, 0.3f);
			} else {
				colorMobs[i] = Color.white;
			}
		}
	}
	
	/// <summary>
	/// Unlike mobs, objects dim per type. A type with objNumToPlace of 0, for example, gets 30%
	/// alpha while the others stay white.
	/// </summary>
	void testObjsColor() {
		for (int i = 0; i < maxObjType; i++) {
			if (objNumToPlace[i] <= 0) {
				colorObjs[i] = new Color(1, 1, 1, 0.3f);
			} else {
				colorObjs[i] = Color.white;
			}
		}
	}
	
	//Test/Meth on Mobs:
	void MobUp() {
		AudioController.Play("SubClick");
		// Step forward with wrap-around: from maxMobType-1 the selection returns to 0. Budgets are
		// not checked, so every type is reachable.
		mobSelected = (mobSelected + 1 == maxMobType) ? 0 : mobSelected + 1;
		int lastMobId = (mobSelected == 0) ? maxMobType-1 : mobSelected - 1;
		int levelColIndex = LevelData.rapportLevel[baseLevelSelected] - 1;
		mob1.GetComponent<tk2dSprite>().spriteId = numiMob[(GlobalData.DUNGEON_ZONE - 1), levelColIndex, lastMobId];
		mob2.GetComponent<tk2dSprite>().spriteId = numiMob[(GlobalData.DUNGEON_ZONE - 1), levelColIndex, mobSelected];
		// Without limitedItems, the sprites keep whatever colour they already had, which is white
		// after a restore.
		if (limitedItems == true) {
			mob1.GetComponent<tk2dSprite>().color = colorMobs[lastMobId];
			mob2.GetComponent<tk2dSprite>().color = colorMobs[mobSelected];
		}

		int nextMobId2 = (mobSelected + 1 == maxMobType) ? 0 : mobSelected+1;
		mob3.GetComponent<tk2dSprite>().spriteId = numiMob[(GlobalData.DUNGEON_ZONE - 1), levelColIndex, nextMobId2];
		if (limitedItems == true) mob3.GetComponent<tk2dSprite>().color = colorMobs[nextMobId2];
		
		InitFondDraw();
	}
	void MobDown() {
		AudioController.Play("SubClick");
		// Step backward with wrap-around: from 0 the selection goes to maxMobType-1.
		mobSelected = (mobSelected == 0) ? maxMobType-1 : mobSelected - 1;
		int lastMobId = (mobSelected == 0) ? maxMobType-1 : mobSelected - 1;
		int levelColIndex = LevelData.rapportLevel[baseLevelSelected] - 1;
		mob1.GetComponent<tk2dSprite>().spriteId = numiMob[(GlobalData.DUNGEON_ZONE - 1), levelColIndex, lastMobId];
		mob2.GetComponent<tk2dSprite>().spriteId = numiMob[(GlobalData.DUNGEON_ZONE - 1), levelColIndex, mobSelected];
		if (limitedItems == true) {
			mob1.GetComponent<tk2dSprite>().color = colorMobs[lastMobId];
			mob2.GetComponent<tk2dSprite>().color = colorMobs[mobSelected];
		}
		int nextMobId2 = (mobSelected + 1 == maxMobType) ? 0 : mobSelected+1;
		mob3.GetComponent<tk2dSprite>().spriteId = numiMob[(GlobalData.DUNGEON_ZONE - 1), levelColIndex, nextMobId2];
		if (limitedItems == true) mob3.GetComponent<tk2dSprite>().color = colorMobs[nextMobId2];
		
		InitFondDraw();
	}
	//Test/Meth on Objs:
	void ObjUp() {
		AudioController.Play("SubClick");
		// The new selection comes from nextNotEmptyObj, which testObjUp computes, rather than a
		// plain +1 step. That call must come first so the field is current.
		testObjUp();
		objSelected = nextNotEmptyObj;
		int lastObjId = (objSelected == 0) ? maxObjType-1 : objSelected - 1;
		
		obj1.GetComponent<tk2dSprite>().spriteId = numiObj[lastObjId];
		obj2.GetComponent<tk2dSprite>().spriteId = numiObj[objSelected];
		if (limitedItems == true) {
			obj1.GetComponent<tk2dSprite>().color = colorObjs[lastObjId];
			obj2.GetComponent<tk2dSprite>().color = colorObjs[objSelected];
		}
		int nextObjId2 = (objSelected + 1 == maxObjType) ? 0 : objSelected+1;
		obj3.GetComponent<tk2dSprite>().spriteId = numiObj[nextObjId2];
		if (limitedItems == true) obj3.GetComponent<tk2dSprite>().color = colorObjs[nextObjId2];
		
		GameObject tmpTextControlNbrs2 = GameObject.Find("TextToPlaceObjs");
		if (limitedItems == true) {	
			// The counter text is refreshed here because the selected type changed. The mob
			// pickers do not touch text, since the mob type does not change the level count.
			tmpTextControlNbrs2.GetComponent<tk2dTextMesh>().text = objNumToPlace[objSelected]+" TO PLACE";
			tmpTextControlNbrs2.GetComponent<tk2dTextMesh>().Commit();
		} else {
			tmpTextControlNbrs2.GetComponent<tk2dTextMesh>().text = "Player lvl "+lvlXpReached;
			tmpTextControlNbrs2.GetComponent<tk2dTextMesh>().Commit();
		}
		InitFondDraw();
	}
	void ObjDown() {
		AudioController.Play("SubClick");
		// Same pattern as ObjUp, but testObjDown computes nextNotEmptyObj for the backward
		// direction.
		testObjDown();
		objSelected = nextNotEmptyObj;
		int lastObjId = (objSelected == 0) ? maxObjType-1 : objSelected - 1;
		
		obj1.GetComponent<tk2dSprite>().spriteId = numiObj[lastObjId];
		obj2.GetComponent<tk2dSprite>().spriteId = numiObj[objSelected];
		if (limitedItems == true) {
			obj1.GetComponent<tk2dSprite>().color = colorObjs[lastObjId];
			obj2.GetComponent<tk2dSprite>().color = colorObjs[objSelected];
		}
		int nextObjId2 = (objSelected + 1 == maxObjType) ? 0 : objSelected+1;
		obj3.GetComponent<tk2dSprite>().spriteId = numiObj[nextObjId2];
		if (limitedItems == true) obj3.GetComponent<tk2dSprite>().color = colorObjs[nextObjId2];
		
		GameObject tmpTextControlNbrs2 = GameObject.Find("TextToPlaceObjs");
		if (limitedItems == true) {	
			tmpTextControlNbrs2.GetComponent<tk2dTextMesh>().text = objNumToPlace[objSelected]+" TO PLACE";
			tmpTextControlNbrs2.GetComponent<tk2dTextMesh>().Commit();
		} else {
			tmpTextControlNbrs2.GetComponent<tk2dTextMesh>().text = "Player lvl "+lvlXpReached;
			tmpTextControlNbrs2.GetComponent<tk2dTextMesh>().Commit();
		}
		InitFondDraw();
	}
	//Test/Meth on XP:
	void LevelUp() {
		GameObject tmpTextControlLevel1 = GameObject.Find("TextLevelMobs");
		GameObject tmpTextControlNbrs1 = GameObject.Find("TextToPlaceMobs");
		// testLvlUp must run first; it sets nextNotEmptyMob, which becomes the new 1-based level.
		testLvlUp();
		baseLevelSelected = nextNotEmptyMob;
		// The displayed level adds 20 per zone. Zone 2 with base level 3 shows 23.
		realLevelSelected = baseLevelSelected + (GlobalData.DUNGEON_ZONE - 1) * 20;
		tmpTextControlLevel1.GetComponent<tk2dTextMesh>().text = ""+realLevelSelected;
		tmpTextControlLevel1.GetComponent<tk2dTextMesh>().Commit();
		if (limitedItems == true) {
			tmpTextControlNbrs1.GetComponent<tk2dTextMesh>().text = mobLevels[baseLevelSelected-1]+" TO PLACE";
			tmpTextControlNbrs1.GetComponent<tk2dTextMesh>().Commit();
		} else {
			tmpTextControlNbrs1.GetComponent<tk2dTextMesh>().text = "Player lvl "+lvlXpReached;
			tmpTextControlNbrs1.GetComponent<tk2dTextMesh>().Commit();
		}		
		InitFondDraw();
	}
	void LevelDown() {
		GameObject tmpTextControlLevel1 = GameObject.Find("TextLevelMobs");
		GameObject tmpTextControlNbrs1 = GameObject.Find("TextToPlaceMobs");
		// Backward counterpart of LevelUp; testLvlDown supplies the new level through
		// nextNotEmptyMob.
		testLvlDown();
		baseLevelSelected = nextNotEmptyMob;
		realLevelSelected = baseLevelSelected + (GlobalData.DUNGEON_ZONE - 1) * 20;
		tmpTextControlLevel1.GetComponent<tk2dTextMesh>().text = ""+realLevelSelected;
		tmpTextControlLevel1.GetComponent<tk2dTextMesh>().Commit();
		if (limitedItems == true) {
			tmpTextControlNbrs1.GetComponent<tk2dTextMesh>().text = mobLevels[baseLevelSelected-1]+" TO PLACE";
			tmpTextControlNbrs1.GetComponent<tk2dTextMesh>().Commit();
		} else {
			tmpTextControlNbrs1.GetComponent<tk2dTextMesh>().text = "Player lvl "+lvlXpReached;
			tmpTextControlNbrs1.GetComponent<tk2dTextMesh>().Commit();
		}	
		InitFondDraw();	
	}
	
	//====NEW BOARD GENERATION PROCEDURE====
	
	//Nettoyage des murs
	void InitDestroyTiles() {
		// Destroy is deferred to the end of the frame, so these tiles still exist for the rest of
		// the current frame.
		GameObject[] goT = GameObject.FindGameObjectsWithTag("tile");
		foreach (var gamo in goT) {
			Destroy(gamo);
		}
		// Floor sprites are only removed in visualization mode 1, matching InitTiles, which only
		// creates them in that mode.
		if (GlobalData.VISUALIZATION_MODE == 1) {
			//Nettoyage du sol
			GameObject[] goF = GameObject.FindGameObjectsWithTag("floor");
			foreach (var gamo in goF) {
				Destroy(gamo);
			}
		}		
	}
	
	public void InitTiles() {
		// freePanels is rebuilt from scratch with the ids 1 to 10 that have no entry in
		// panelContent. If keys 2 and 5 exist, it becomes 1,3,4,6,7,8,9,10.
		freePanels.Clear();
		for (int i=1; i<= 10; i++) {
			if(!GlobalData.panelContent.ContainsKey(i)) {
				freePanels.Add(i);
			}
		}

		// InitBoard runs before drawing because the wall pass reads LevelData.dataTilesLayer.
		LevelData.InitBoard();
	
		//Draw Floor
		if (GlobalData.VISUALIZATION_MODE == 1) {
			bool flip = false;
			// Floor prefabs are drawn from a bag without replacement: indices 0 to 4 appear three
			// times each and 5 once. Each run of 16 cells therefore uses a fixed mix, with prefab
			// 5 exactly once.
			List<int> floorList = new List<int> {0,1,2,3,4,5,0,1,2,3,4,0,1,2,3,4};
			// Only interior cells get floor, x 1 to COLUMNS-2 and y 1 to ROWS-2, each at (x*64,
			// y*64) with depth 100.
			for (int x = 1; x < GlobalData.COLUMNS-1; x++) {
				for (int y = 1; y < GlobalData.ROWS-1; y++) {
					int sol = rand.Next(floorList.Count);
					floorLayer[x,y] = Instantiate(LevelData.floorColorPrefabs[floorList[sol]], transform.position, transform.rotation) as GameObject;
					floorLayer[x,y].name = "floor_"+x+"_"+y;
					floorLayer[x,y].transform.position = new Vector3(x * 64, y * 64, 100);
					// flip toggles once per cell and once more after each column. ROWS-2 is even
					// for every size (10, 20 or 30), so the extra toggle shifts each column's
					// start and produces a checkerboard of darkened cells.
					if (flip) floorLayer[x,y].GetComponent<tk2dSprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
					flip = !flip;
					floorLayer[x,y].tag = "floor";
					floorList.RemoveAt(sol);
					// The bag refills as soon as it empties, so the draw never indexes an empty
					// list.
					if (floorList.Count == 0) floorList = new List<int> {0,1,2,3,4,5,0,1,2,3,4,0,1,2,3,4};
				}
				flip = !flip;
			}
			//End Floor
		}
		
		//Draw Walls
		for (int x = 0; x < GlobalData.COLUMNS-1; x++) {
			// Each cell samples a 2x2 block of dataTilesLayer: hg (x,y), hd (x+1,y), bg (x,y+1)
			// and bd (x+1,y+1). The loops stop one short of the edges so x+1 and y+1 stay in
			// range.
			for (int y = 0; y < GlobalData.ROWS-1; y++) {
			bool hg = LevelData.dataTilesLayer[x,y];
			bool hd = LevelData.dataTilesLayer[x+1,y];
			bool bg = LevelData.dataTilesLayer[x,y+1];
			bool bd = LevelData.dataTilesLayer[x+1,y+1];
				// Fifteen of the 16 corner patterns map to levelPrefabs 0 to 14; the all-false
				// pattern instantiates nothing. Each sprite sits at the shared corner (x*64+32,
				// y*64+32), so x=2, y=3 lands at (160, 224), with depth from GlobalData.calcZ.
				if (hg == true && hd == false && bg == true && bd == true) {
					tilesLayer[x,y] = Instantiate(LevelData.levelPrefabs[4], transform.position, transform.rotation) as GameObject;
					tilesLayer[x,y].name = "tile_"+x+"_"+y;
					tilesLayer[x,y].transform.position = new Vector3((x * 64)+32, (y * 64)+32, GlobalData.calcZ(x,y));
					tilesLayer[x,y].tag = "tile";
				} else if (hg == false && hd == true && bg == true && bd == true) {
					tilesLayer[x,y] = Instantiate(LevelData.levelPrefabs[5], transform.position, transform.rotation) as GameObject;
					tilesLayer[x,y].name = "tile_"+x+"_"+y;
					tilesLayer[x,y].transform.position = new Vector3((x * 64)+32, (y * 64)+32, GlobalData.calcZ(x,y));
					tilesLayer[x,y].tag = "tile";	
				} else if (hg == true && hd == true && bg == false && bd == true) {
					tilesLayer[x,y] = Instantiate(LevelData.levelPrefabs[6], transform.position, transform.rotation) as GameObject;
					tilesLayer[x,y].name = "tile_"+x+"_"+y;
					tilesLayer[x,y].transform.position = new Vector3((x * 64)+32, (y * 64)+32, GlobalData.calcZ(x,y));
					tilesLayer[x,y].tag = "tile";	
				} else if (hg == true && hd == true && bg == true && bd == false) {
					tilesLayer[x,y] = Instantiate(LevelData.levelPrefabs[7], transform.position, transform.rotation) as GameObject;
					tilesLayer[x,y].name = "tile_"+x+"_"+y;
					tilesLayer[x,y].transform.position = new Vector3((x * 64)+32, (y * 64)+32, GlobalData.calcZ(x,y));
					tilesLayer[x,y].tag = "tile";	
				} else if (hg == false && hd == false && bg == true && bd == false) {
					tilesLayer[x,y] = Instantiate(LevelData.levelPrefabs[2], transform.position, transform.rotation) as GameObject;
					tilesLayer[x,y].name = "tile_"+x+"_"+y;
					tilesLayer[x,y].transform.position = new Vector3((x * 64)+32, (y * 64)+32, GlobalData.calcZ(x,y));
					tilesLayer[x,y].tag = "tile";					
				} else if (hg == false && hd == false && bg == false && bd == true) {
					tilesLayer[x,y] = Instantiate(LevelData.levelPrefabs[1], transform.position, transform.rotation) as GameObject;
					tilesLayer[x,y].name = "tile_"+x+"_"+y;
					tilesLayer[x,y].transform.position = new Vector3((x * 64)+32, (y * 64)+32, GlobalData.calcZ(x,y));
					tilesLayer[x,y].tag = "tile";	
				} else if (hg == false && hd == true && bg == false && bd == false) {
					tilesLayer[x,y] = Instantiate(LevelData.levelPrefabs[0], transform.position, transform.rotation) as GameObject;
					tilesLayer[x,y].name = "tile_"+x+"_"+y;
					tilesLayer[x,y].transform.position = new Vector3((x * 64)+32, (y * 64)+32, GlobalData.calcZ(x,y));
					tilesLayer[x,y].tag = "tile";	
				} else if (hg == true && hd == false && bg == false && bd == false) {
					tilesLayer[x,y] = Instantiate(LevelData.levelPrefabs[3], transform.position, transform.rotation) as GameObject;
					tilesLayer[x,y].name = "tile_"+x+"_"+y;
					tilesLayer[x,y].transform.position = new Vector3((x * 64)+32, (y * 64)+32, GlobalData.calcZ(x,y));
					tilesLayer[x,y].tag = "tile";	
				} else if (hg == true && hd == false && bg == true && bd == false) {				
					tilesLayer[x,y] = Instantiate(LevelData.levelPrefabs[8], transform.position, transform.rotation) as GameObject;
					tilesLayer[x,y].name = "tile_"+x+"_"+y;
					tilesLayer[x,y].transform.position = new Vector3((x * 64)+32, (y * 64)+32, GlobalData.calcZ(x,y));
					tilesLayer[x,y].tag = "tile";	
				} else if (hg == false && hd == false && bg == true && bd == true) {
					tilesLayer[x,y] = Instantiate(LevelData.levelPrefabs[9], transform.position, transform.rotation) as GameObject;
					tilesLayer[x,y].name = "tile_"+x+"_"+y;
					tilesLayer[x,y].transform.position = new Vector3((x * 64)+32, (y * 64)+32, GlobalData.calcZ(x,y));
					tilesLayer[x,y].tag = "tile";                                   
				} else if (hg == false && hd == true && bg == false && bd == true) {
					tilesLayer[x,y] = Instantiate(LevelData.levelPrefabs[10], transform.position, transform.rotation) as GameObject;
					tilesLayer[x,y].name = "tile_"+x+"_"+y;
					tilesLayer[x,y].transform.position = new Vector3((x * 64)+32, (y * 64)+32, GlobalData.calcZ(x,y));
					tilesLayer[x,y].tag = "tile";
					tilesLayer[x,y].tag = "tile";					
				} else if (hg == true && hd == true && bg == false && bd == false) {
					tilesLayer[x,y] = Instantiate(LevelData.levelPrefabs[11], transform.position, transform.rotation) as GameObject;
					tilesLayer[x,y].name = "tile_"+x+"_"+y;
					tilesLayer[x,y].transform.position = new Vector3((x * 64)+32, (y * 64)+32, GlobalData.calcZ(x,y));
					tilesLayer[x,y].tag = "tile";	
				} else if (hg == false && hd == true && bg == true && bd == false) {
					tilesLayer[x,y] = Instantiate(LevelData.levelPrefabs[13], transform.position, transform.rotation) as GameObject;
					tilesLayer[x,y].name = "tile_"+x+"_"+y;
					tilesLayer[x,y].transform.position = new Vector3((x * 64)+32, (y * 64)+32, GlobalData.calcZ(x,y));
					tilesLayer[x,y].tag = "tile";
				} else if (hg == true && hd == false && bg == false && bd == true) {
					tilesLayer[x,y] = Instantiate(LevelData.levelPrefabs[12], transform.position, transform.rotation) as GameObject;
					tilesLayer[x,y].name = "tile_"+x+"_"+y;
					tilesLayer[x,y].transform.position = new Vector3((x * 64)+32, (y * 64)+32, GlobalData.calcZ(x,y));
					tilesLayer[x,y].tag = "tile";
				} else if (hg == true && hd == true && bg == true && bd == true) {
					tilesLayer[x,y] = Instantiate(LevelData.levelPrefabs[14], transform.position, transform.rotation) as GameObject;
					tilesLayer[x,y].name = "tile_"+x+"_"+y;
					tilesLayer[x,y].transform.position = new Vector3((x * 64)+32, (y * 64)+32, GlobalData.calcZ(x,y));
					tilesLayer[x,y].tag = "tile";
				}
			}					
		}
		//Fin Draw Walls
		
		//Layer changement
		for (int x = 0; x < GlobalData.COLUMNS-1; x++) {
			for (int y = 0; y < GlobalData.ROWS-1; y++) {
				DrawWalls(x,y,1);
			}
		}
		for (int x = 0; x < GlobalData.COLUMNS-1; x++) {
			for (int y = 0; y < GlobalData.ROWS-1; y++) {
				DrawWalls(x,y,2);
			}
		}
		for (int x = 0; x < GlobalData.COLUMNS-1; x++) {
			for (int y = 0; y < GlobalData.ROWS-1; y++) {
				DrawWalls(x,y,3);
			}
		}
	}
	
	/// <summary>
	/// DestroyImmediate removes every object tagged "object" at once, so code running later in the
	/// same frame no longer finds them, unlike the deferred Destroy used for tiles.
	/// </summary>
	public void InitDestroyMobItems() {
		//Recherche des Monstres, Items, Object et Anything
		GameObject[] goSearch = GameObject.FindGameObjectsWithTag("object");
		foreach (var gamo in goSearch) {
			DestroyImmediate(gamo);
		}
	}
}
