/*
 * Resolves the effects of player powers on the tile grid once a target has been picked: shoving or
 * charging at a monster in a straight line, changing a monster's type, calming every monster
 * around the player, revealing hidden tiles, teleporting, turning translucent and restoring the
 * depth of monsters, hidden objects or items. The handlers share the class's grid coordinates in
 * GlobalData, the LevelData layers, listMonsters and the numMob index. Most of them end by playing
 * a sound and calling ResetPower. When inFight is set, several also run the same cleanup: they
 * destroy the life bar, restore the active monster's colours, show its status object and remove
 * the dice.
 */
using UnityEngine;

public partial class GameManagerRPG : MonoBehaviour
{
	//handlers for powers
	private void ResolveShieldRush (int mobAtX, int mobAtY)
	{
		// Charges the player up to the monster at (mobAtX, mobAtY) along its row or column, then
		// pushes the monster up to three cells further with the player following behind it. Each
		// pushed monster is put back into its sleeping state. The power only takes effect if the
		// player shares a row or column with the monster and every cell in between is clear.
		bool resolved = false;
		int loop = 1;
		bool result;
		
		// Finds the monster's index by its grid cell. If several entries match, the last one wins.
		// If none match, numMob keeps whatever value it held before.
		for (int al=0; al< listMonsters.Count; al++)
		{
			if (listMonsters[al].locX == mobAtX && listMonsters[al].locY == mobAtY)
			{
				numMob = al;
			}
		}
		
		result = false;
		// The player is in the same row, to the left of the monster. For example, with the player
		// at (2,5) and the monster at (6,5), cells 5, 4 and 3 of row 5 are checked, and the player
		// lands on (5,5).
		if (GlobalData.PlayerPosY == listMonsters[numMob].locY && GlobalData.PlayerPosX < listMonsters[numMob].locX) {
			result = true;
			// A cell blocks the charge if its object entry is anything other than "0-0-0-1" or if
			// it is set in the darks or tiles layer. A monster that is already adjacent leaves the
			// loop empty, so the charge is allowed.
			for (int i = (listMonsters[numMob].locX - 1); i > GlobalData.PlayerPosX; i--) {
				if (LevelData.dataObjectsLayer [i, GlobalData.PlayerPosY] != "0-0-0-1" || LevelData.dataDarksLayer[i, GlobalData.PlayerPosY] || LevelData.dataTilesLayer[i, GlobalData.PlayerPosY]) {
					result = false;
				}
			}
			if (result) {
				// cantRun stays true while the player and monster are moved, and is cleared again
				// in the success branch at the end.
				cantRun = true;
				movePosition (listMonsters[numMob].locX - 1, listMonsters[numMob].locY);
				// loop starts at 1 and is incremented after every pass, so the body runs at most
				// three times. It stops early on the first push that is blocked. Continuing the
				// example, a clear path moves the monster from 6 to 7, 8 and 9 and the player from
				// 5 to 6, 7 and 8.
				do {
					// A push needs the cell beyond the monster to hold "0-0-0-1" in the objects
					// layer and to be unset in the tiles layer.
					if (LevelData.dataObjectsLayer [listMonsters[numMob].locX + 1, listMonsters[numMob].locY] == "0-0-0-1" && !LevelData.dataTilesLayer[listMonsters[numMob].locX + 1, listMonsters[numMob].locY]) {
						// The monster's object string is moved into the new cell and the old cell
						// is reset to "0-0-0-1". The world grid is also unmarked and re-marked, so
						// the level data and the pathing data agree on where the monster is.
						LevelData.dataObjectsLayer [listMonsters[numMob].locX + 1, listMonsters[numMob].locY] = LevelData.dataObjectsLayer [listMonsters[numMob].locX, listMonsters[numMob].locY];
						LevelData.dataObjectsLayer [listMonsters[numMob].locX, listMonsters[numMob].locY] = "0-0-0-1";
						world.MarkPosition (new Point3D(listMonsters[numMob].locX, listMonsters[numMob].locY, 0), false);
						world.MarkPosition (new Point3D(listMonsters[numMob].locX + 1, listMonsters[numMob].locY, 0), true);
						listMonsters[numMob].locX = listMonsters[numMob].locX + 1;
						// One grid cell equals 64 world units. The GameObject name is rebuilt from
						// the new cell so that lookups by "mob_X_Y" still find it.
						listMonsters[numMob].mob.transform.position = new Vector3(listMonsters[numMob].mob.transform.position.x + 64, listMonsters[numMob].mob.transform.position.y, listMonsters[numMob].mob.transform.position.z);
						listMonsters[numMob].mob.name = "mob_" + listMonsters[numMob].locX + "_" + listMonsters[numMob].locY;
						AudioController.Play ("MoveMob");
						listMonsters[numMob].mobAttack = false;
						// Each pass steps from the current GlobalData.PlayerPosX, so the player
						// stays directly behind the monster after every push.
						movePosition (GlobalData.PlayerPosX + 1, GlobalData.PlayerPosY);
						// Resets the monster's state and round counters and shows the sleeping
						// animation on its status object.
						listMonsters[numMob].mobState = 0;
						listMonsters[numMob].mobRound = 0;
						anim = listMonsters[numMob].mobStatus.GetComponent<tk2dSpriteAnimator>();
						anim.Play("Sleeping");
					} else {
						resolved = true;
					}
					
					loop++;
				}while (!resolved && (loop <= 3));
			}
		} else if (GlobalData.PlayerPosY == listMonsters[numMob].locY && GlobalData.PlayerPosX > listMonsters[numMob].locX) {
			result = true;
			for (int i = (listMonsters[numMob].locX + 1); i < GlobalData.PlayerPosX; i++) {
				if (LevelData.dataObjectsLayer [i, GlobalData.PlayerPosY] != "0-0-0-1" || LevelData.dataDarksLayer[i, GlobalData.PlayerPosY] || LevelData.dataTilesLayer[i, GlobalData.PlayerPosY]) {
					result = false;
				}
			}
			
			if (result) {
				cantRun = true;
				movePosition (listMonsters[numMob].locX + 1, listMonsters[numMob].locY);
				do {
					if (LevelData.dataObjectsLayer [listMonsters[numMob].locX - 1, listMonsters[numMob].locY] == "0-0-0-1" && !LevelData.dataTilesLayer[listMonsters[numMob].locX - 1, listMonsters[numMob].locY]) {
						LevelData.dataObjectsLayer [listMonsters[numMob].locX - 1, listMonsters[numMob].locY] = LevelData.dataObjectsLayer [listMonsters[numMob].locX, listMonsters[numMob].locY];
						LevelData.dataObjectsLayer [listMonsters[numMob].locX, listMonsters[numMob].locY] = "0-0-0-1";
						world.MarkPosition (new Point3D(listMonsters[numMob].locX, listMonsters[numMob].locY, 0), false);
						world.MarkPosition (new Point3D(listMonsters[numMob].locX - 1, listMonsters[numMob].locY, 0), true);
						listMonsters[numMob].locX = listMonsters[numMob].locX - 1;
						listMonsters[numMob].mob.transform.position = new Vector3(listMonsters[numMob].mob.transform.position.x - 64, listMonsters[numMob].mob.transform.position.y, listMonsters[numMob].mob.transform.position.z);
						listMonsters[numMob].mob.name = "mob_" + listMonsters[numMob].locX + "_" + listMonsters[numMob].locY;
						AudioController.Play ("MoveMob");
						listMonsters[numMob].mobAttack = false;
						movePosition (GlobalData.PlayerPosX - 1, GlobalData.PlayerPosY);
						listMonsters[numMob].mobState = 0;
						listMonsters[numMob].mobRound = 0;
						anim = listMonsters[numMob].mobStatus.GetComponent<tk2dSpriteAnimator>();
						anim.Play("Sleeping");
					} else {
						resolved = true;
					}
					
					loop++;
				}while (!resolved && (loop <= 3));
			}
		}else if (GlobalData.PlayerPosX == listMonsters[numMob].locX && GlobalData.PlayerPosY < listMonsters[numMob].locY) {
			result = true;
			for (int i = (listMonsters[numMob].locY - 1); i > GlobalData.PlayerPosY; i--) {
				if (LevelData.dataObjectsLayer [GlobalData.PlayerPosX, i] != "0-0-0-1" || LevelData.dataDarksLayer[GlobalData.PlayerPosX, i] || LevelData.dataTilesLayer[GlobalData.PlayerPosX, i]) {
					result = false;
				}
			}
			if (result) {
				cantRun = true;
				movePosition (listMonsters[numMob].locX, listMonsters[numMob].locY - 1);
				do {
					if (LevelData.dataObjectsLayer [listMonsters[numMob].locX, listMonsters[numMob].locY + 1] == "0-0-0-1" && !LevelData.dataTilesLayer[listMonsters[numMob].locX, listMonsters[numMob].locY + 1]) {
						LevelData.dataObjectsLayer [listMonsters[numMob].locX, listMonsters[numMob].locY + 1] = LevelData.dataObjectsLayer [listMonsters[numMob].locX, listMonsters[numMob].locY];
						LevelData.dataObjectsLayer [listMonsters[numMob].locX, listMonsters[numMob].locY] = "0-0-0-1";
						world.MarkPosition (new Point3D(listMonsters[numMob].locX, listMonsters[numMob].locY, 0), false);
						world.MarkPosition (new Point3D(listMonsters[numMob].locX, listMonsters[numMob].locY + 1, 0), true);
						listMonsters[numMob].locY = listMonsters[numMob].locY + 1;
						listMonsters[numMob].mob.transform.position = new Vector3(listMonsters[numMob].mob.transform.position.x, listMonsters[numMob].mob.transform.position.y + 64, listMonsters[numMob].mob.transform.position.z);
						listMonsters[numMob].mob.name = "mob_" + listMonsters[numMob].locX + "_" + listMonsters[numMob].locY;
						AudioController.Play ("MoveMob");
						listMonsters[numMob].mobAttack = false;
						movePosition (GlobalData.PlayerPosX, GlobalData.PlayerPosY + 1);
						listMonsters[numMob].mobState = 0;
						listMonsters[numMob].mobRound = 0;
						anim = listMonsters[numMob].mobStatus.GetComponent<tk2dSpriteAnimator>();
						anim.Play("Sleeping");
					} else {
						resolved = true;
					}
					
					loop++;
				}while (!resolved && (loop <= 3));
			}
		}else if (GlobalData.PlayerPosX == listMonsters[numMob].locX && GlobalData.PlayerPosY > listMonsters[numMob].locY) {
			result = true;
			for (int i = (listMonsters[numMob].locY + 1); i < GlobalData.PlayerPosY; i++) {
				if (LevelData.dataObjectsLayer [GlobalData.PlayerPosX, i] != "0-0-0-1" || LevelData.dataDarksLayer[GlobalData.PlayerPosX, i] || LevelData.dataTilesLayer[GlobalData.PlayerPosX, i]) {
					result = false;
				}
			}
			if (result) {
				cantRun = true;
				movePosition (listMonsters[numMob].locX, listMonsters[numMob].locY + 1);
				do {
					if (LevelData.dataObjectsLayer [listMonsters[numMob].locX, listMonsters[numMob].locY - 1] == "0-0-0-1" && !LevelData.dataTilesLayer[listMonsters[numMob].locX, listMonsters[numMob].locY - 1] ) {
						LevelData.dataObjectsLayer [listMonsters[numMob].locX, listMonsters[numMob].locY - 1] = LevelData.dataObjectsLayer [listMonsters[numMob].locX, listMonsters[numMob].locY];
						LevelData.dataObjectsLayer [listMonsters[numMob].locX, listMonsters[numMob].locY] = "0-0-0-1";
						world.MarkPosition (new Point3D(listMonsters[numMob].locX, listMonsters[numMob].locY, 0), false);
						world.MarkPosition (new Point3D(listMonsters[numMob].locX, listMonsters[numMob].locY - 1, 0), true);
						listMonsters[numMob].locY = listMonsters[numMob].locY - 1;
						listMonsters[numMob].mob.transform.position = new Vector3(listMonsters[numMob].mob.transform.position.x, listMonsters[numMob].mob.transform.position.y - 64, listMonsters[numMob].mob.transform.position.z);
						listMonsters[numMob].mob.name = "mob_" + listMonsters[numMob].locX + "_" + listMonsters[numMob].locY;
						AudioController.Play ("MoveMob");
						listMonsters[numMob].mobAttack = false;
						movePosition (GlobalData.PlayerPosX, GlobalData.PlayerPosY - 1);
						listMonsters[numMob].mobState = 0;
						listMonsters[numMob].mobRound = 0;
						anim = listMonsters[numMob].mobStatus.GetComponent<tk2dSpriteAnimator>();
						anim.Play("Sleeping");
					} else {
						resolved = true;
					}
					
					loop++;
				}while (!resolved && (loop <= 3));
			}
		}
		
		// result is false when the player is diagonal to the monster, in the same cell, or blocked
		// on the path. In that case only the failure sound plays: ResetPower is not called and no
		// fight cleanup runs.
		if (!result) {
			AudioController.Play ("NotGood");
		} else {
			cantRun = false;
			AudioController.Play ("PowerSpell");
			ResetPower();
			// Fight cleanup: the life bar is destroyed, the active monster's rarity colour and
			// white tint are restored, its status object is shown and the dice are removed.
			if(inFight)
			{
				DestroyImmediate (mobLifeBar);
				ColorRarity(activeMob, activeMobRarity);
				activeMob.GetComponent<tk2dSprite>().color = Color.white;
				listMonsters[numMob].mobStatus.SetActive(true);
				RemoveDice();
			}
		}
	}
	private void ResolveTumble (int mobAtX, int mobAtY)
	{
		// Charges the player next to the monster just as ShieldRush does, but here the monster
		// stays where it is. Instead, the player rolls back away from the monster by up to three
		// cells. The monster is still set to sleeping on each successful step.
		bool resolved = false;
		int loop = 1;
		bool result;

		for (int al=0; al< listMonsters.Count; al++)
		{
			if (listMonsters[al].locX == mobAtX && listMonsters[al].locY == mobAtY)
			{
				numMob = al;
			}
		}

		// When a fight is active, the monster's status object is shown before the path check. This
		// means the sleeping animation below plays on a visible object.
		if(inFight)
		{
			listMonsters[numMob].mobStatus.SetActive(true);
		}
			
		result = false;
		if (GlobalData.PlayerPosY == listMonsters[numMob].locY && GlobalData.PlayerPosX < listMonsters[numMob].locX) {
			result = true;
			for (int i = (listMonsters[numMob].locX - 1); i > GlobalData.PlayerPosX; i--) {
				if (LevelData.dataObjectsLayer [i, GlobalData.PlayerPosY] != "0-0-0-1" || LevelData.dataDarksLayer[i, GlobalData.PlayerPosY] || LevelData.dataTilesLayer[i, GlobalData.PlayerPosY]) {
					result = false;
				}
			}
			if (result) {
				cantRun = true;
				movePosition (listMonsters[numMob].locX - 1, listMonsters[numMob].locY);
				do {
					// The player now stands at mob.locX - 1, so stepping to PlayerPosX - 1 moves
					// away from the monster. The step is blocked under the same object and tile
					// rules used for a push.
					if (LevelData.dataObjectsLayer [GlobalData.PlayerPosX - 1, GlobalData.PlayerPosY] == "0-0-0-1" && !LevelData.dataTilesLayer[GlobalData.PlayerPosX - 1, GlobalData.PlayerPosY] ) {
						movePosition (GlobalData.PlayerPosX - 1, GlobalData.PlayerPosY);
						listMonsters[numMob].mobAttack = false;
						listMonsters[numMob].mobState = 0;
						listMonsters[numMob].mobRound = 0;
						anim = listMonsters[numMob].mobStatus.GetComponent<tk2dSpriteAnimator>();
						anim.Play("Sleeping");
					} else {
						resolved = true;
					}

					loop++;
				}while (!resolved && (loop <= 3));
			}
		} else if (GlobalData.PlayerPosY == listMonsters[numMob].locY && GlobalData.PlayerPosX > listMonsters[numMob].locX) {
			result = true;
			for (int i = (listMonsters[numMob].locX + 1); i < GlobalData.PlayerPosX; i++) {
				if (LevelData.dataObjectsLayer [i, GlobalData.PlayerPosY] != "0-0-0-1" || LevelData.dataDarksLayer[i, GlobalData.PlayerPosY] || LevelData.dataTilesLayer[i, GlobalData.PlayerPosY]) {
					result = false;
				}
			}

			if (result) {
				cantRun = true;
				movePosition (listMonsters[numMob].locX + 1, listMonsters[numMob].locY);
				do {
					// Player is to the right of the monster, so each retreat step goes toward
					// higher X.
					if (LevelData.dataObjectsLayer [GlobalData.PlayerPosX + 1, GlobalData.PlayerPosY] == "0-0-0-1" && !LevelData.dataTilesLayer[GlobalData.PlayerPosX + 1, GlobalData.PlayerPosY] ) {
						listMonsters[numMob].mobAttack = false;
						movePosition (GlobalData.PlayerPosX + 1, GlobalData.PlayerPosY);
						listMonsters[numMob].mobState = 0;
						listMonsters[numMob].mobRound = 0;
						anim = listMonsters[numMob].mobStatus.GetComponent<tk2dSpriteAnimator>();
						anim.Play("Sleeping");
					} else {
						resolved = true;
					}

					loop++;
				}while (!resolved && (loop <= 3));
			}
		}else if (GlobalData.PlayerPosX == listMonsters[numMob].locX && GlobalData.PlayerPosY < listMonsters[numMob].locY) {
			result = true;
			for (int i = (listMonsters[numMob].locY - 1); i > GlobalData.PlayerPosY; i--) {
				if (LevelData.dataObjectsLayer [GlobalData.PlayerPosX, i] != "0-0-0-1" || LevelData.dataDarksLayer[GlobalData.PlayerPosX, i] || LevelData.dataTilesLayer[GlobalData.PlayerPosX, i]) {
					result = false;
				}
			}
			if (result) {
				cantRun = true;
				movePosition (listMonsters[numMob].locX, listMonsters[numMob].locY - 1);
				do {
					// Player is at a lower Y than the monster, so the retreat steps go toward
					// lower Y.
					if (LevelData.dataObjectsLayer [GlobalData.PlayerPosX, GlobalData.PlayerPosY - 1] == "0-0-0-1" && !LevelData.dataTilesLayer[GlobalData.PlayerPosX, GlobalData.PlayerPosY - 1] ) {
						listMonsters[numMob].mobAttack = false;
						movePosition (GlobalData.PlayerPosX, GlobalData.PlayerPosY - 1);
						listMonsters[numMob].mobState = 0;
						listMonsters[numMob].mobRound = 0;
						anim = listMonsters[numMob].mobStatus.GetComponent<tk2dSpriteAnimator>();
						anim.Play("Sleeping");
					} else {
						resolved = true;
					}

					loop++;
				}while (!resolved && (loop <= 3));
			}
		}else if (GlobalData.PlayerPosX == listMonsters[numMob].locX && GlobalData.PlayerPosY > listMonsters[numMob].locY) {
			result = true;
			for (int i = (listMonsters[numMob].locY + 1); i < GlobalData.PlayerPosY; i++) {
				if (LevelData.dataObjectsLayer [GlobalData.PlayerPosX, i] != "0-0-0-1" || LevelData.dataDarksLayer[GlobalData.PlayerPosX, i] || LevelData.dataTilesLayer[GlobalData.PlayerPosX, i]) {
					result = false;
				}
			}
			if (result) {
				cantRun = true;
				movePosition (listMonsters[numMob].locX, listMonsters[numMob].locY + 1);
				do {
					// Player is at a higher Y than the monster, so the retreat steps go toward
					// higher Y.
					if (LevelData.dataObjectsLayer [GlobalData.PlayerPosX, GlobalData.PlayerPosY + 1] == "0-0-0-1" && !LevelData.dataTilesLayer[GlobalData.PlayerPosX, GlobalData.PlayerPosY + 1] ) {
						listMonsters[numMob].mobAttack = false;
						movePosition (GlobalData.PlayerPosX, GlobalData.PlayerPosY + 1);
						listMonsters[numMob].mobState = 0;
						listMonsters[numMob].mobRound = 0;
						anim = listMonsters[numMob].mobStatus.GetComponent<tk2dSpriteAnimator>();
						anim.Play("Sleeping");
					} else {
						resolved = true;
					}	
				
					loop++;
				}while (!resolved && (loop <= 3));
			}
		}
		
		if (!result) {
			AudioController.Play ("NotGood");
		} else {
			cantRun = false;
			AudioController.Play ("PowerSpell");
			ResetPower();
			if(inFight)
			{
				DestroyImmediate (mobLifeBar);
				ColorRarity(activeMob, activeMobRarity);
				activeMob.GetComponent<tk2dSprite>().color = Color.white;
				listMonsters[numMob].mobStatus.SetActive(true);
				RemoveDice();
			}
		}
	}
	private void ResolveReincarnate (int mobAtX, int mobAtY)
	{
		// Gives the monster at (mobAtX, mobAtY) a different random type. It then rewrites the
		// monster's cell entry and swaps its body and frame sprites to match. The sound plays
		// before any lookup.
		AudioController.Play ("Benediction2");
		
		for (int al=0; al< listMonsters.Count; al++)
		{
			if (listMonsters[al].locX == mobAtX && listMonsters[al].locY == mobAtY)
			{
				numMob = al;
			}
		}
		
		int Pick;
		
		// Random.Range with int arguments excludes its upper bound, so Pick is drawn from 0 to 5.
		// The draw repeats until it differs from the current type. If the current type lies
		// outside that range, the first draw is kept.
		do {
			Pick = Random.Range (0, 6);
		} while(listMonsters[numMob].mobType == Pick);

		listMonsters[numMob].mobType = Pick;		
		string type = System.Enum.GetName(typeof(MobType), Pick);
	  	// testValues is called for the monster's cell, and its values[2] and values[3] are carried
	  	// into the rebuilt "MOB-<type>-<values[2]>-<values[3]>" cell string.
	  	testValues (listMonsters[numMob].locX, listMonsters[numMob].locY);
		LevelData.dataObjectsLayer[listMonsters[numMob].locX, listMonsters[numMob].locY] = "MOB-" + Pick + "-" + values[2] + "-" + values[3];
		
		string isboss;
		// When values[2] equals GlobalData.BOSSLEVEL, the sprite names get a "BOSS-" prefix. In
		// the VOID mode, the body sprite name gets an "-alt" suffix.
		if(values[2] == GlobalData.BOSSLEVEL)
		{
			isboss = "BOSS-";
		}
		else
		{
			isboss = string.Empty;
		}
		
		string isvoid;
		if(GlobalData.VOID)
		{
			isvoid = "-alt";
		}
		else
		{
			isvoid = string.Empty;
		}
		
		multiScriptLife = listMonsters[numMob].mob.GetComponentsInChildren<tk2dSprite>();
		// The body sprite name is the prefix, then the MobType name, then the rank, then the
		// suffix. For example, a rank-2 boss of type name T in VOID mode becomes "BOSS-T2-alt".
		// The frame name puts "fond3px-" before the type and never takes the suffix.
		int goodSprite = listMonsters[numMob].mob.GetComponent<tk2dSprite>().GetSpriteIdByName(isboss + type + listMonsters[numMob].mobRank + isvoid);
		// The frame sprite is the fifth tk2dSprite in GetComponentsInChildren order. This order
		// includes the root object's own sprite.
		int goodSprite2 = multiScriptLife[4].GetSpriteIdByName(isboss + "fond3px-" + type + listMonsters[numMob].mobRank);
		multiScriptLife[4].spriteId = goodSprite2;
		listMonsters[numMob].mob.GetComponent<tk2dSprite>().spriteId = goodSprite;

		ResetPower();
	}
	
	private void ResolvePeace()
	{
		// Puts every monster in the eight cells around the player into its sleeping state. Each
		// cell is searched separately, and rep and cpt are reset before each search. Within one
		// cell, the last matching list entry is the one affected.
		bool rep = false;
		int cpt = -1;
		
		// The neighbours are visited in this order: east, south-east, south, south-west, west,
		// north-west, north, north-east. Here south means Y + 1.
		for(int al=0; al< listMonsters.Count; al++)
		{
			if (listMonsters[al].locX == GlobalData.PlayerPosX + 1 &&  listMonsters[al].locY == GlobalData.PlayerPosY)
			{
				cpt = al;
				rep = true;
			}
		}
		if(rep)
		{	
			listMonsters[cpt].mobState = 0;
			listMonsters[cpt].mobRound = 0;
			anim = listMonsters[cpt].mobStatus.GetComponent<tk2dSpriteAnimator>();
			anim.Play("Sleeping");
		}
		
		rep = false;
		cpt = -1;
		
		for(int al=0; al< listMonsters.Count; al++)
		{
			if (listMonsters[al].locX == GlobalData.PlayerPosX + 1 &&  listMonsters[al].locY == GlobalData.PlayerPosY + 1)
			{
				cpt = al;
				rep = true;
			}
		}
		if(rep)
		{
			listMonsters[cpt].mobState = 0;
			listMonsters[cpt].mobRound = 0;
			anim = listMonsters[cpt].mobStatus.GetComponent<tk2dSpriteAnimator>();
			anim.Play("Sleeping");
		}
		
		
		rep = false;
		cpt = -1;
		
		for(int al=0; al< listMonsters.Count; al++)
		{
			if (listMonsters[al].locX == GlobalData.PlayerPosX &&  listMonsters[al].locY == GlobalData.PlayerPosY + 1)
			{
				cpt = al;
				rep = true;
			}
		}
		if(rep)
		{
			listMonsters[cpt].mobState = 0;
			listMonsters[cpt].mobRound = 0;
			anim = listMonsters[cpt].mobStatus.GetComponent<tk2dSpriteAnimator>();
			anim.Play("Sleeping");
		}
		
		
		rep = false;
		cpt = -1;
		
		for(int al=0; al< listMonsters.Count; al++)
		{
			if (listMonsters[al].locX == GlobalData.PlayerPosX - 1 &&  listMonsters[al].locY == GlobalData.PlayerPosY + 1)
			{
				cpt = al;
				rep = true;
			}
		}
		if(rep)
		{
			listMonsters[cpt].mobState = 0;
			listMonsters[cpt].mobRound = 0;
			anim = listMonsters[cpt].mobStatus.GetComponent<tk2dSpriteAnimator>();
			anim.Play("Sleeping");
		}
		
		
		rep = false;
		cpt = -1;
		
		for(int al=0; al< listMonsters.Count; al++)
		{
			if (listMonsters[al].locX == GlobalData.PlayerPosX - 1 &&  listMonsters[al].locY == GlobalData.PlayerPosY)
			{
				cpt = al;
				rep = true;
			}
		}
		if(rep)
		{
			listMonsters[cpt].mobState = 0;
			listMonsters[cpt].mobRound = 0;
			anim = listMonsters[cpt].mobStatus.GetComponent<tk2dSpriteAnimator>();
			anim.Play("Sleeping");
		}
		
		rep = false;
		cpt = -1;
		
		for(int al=0; al< listMonsters.Count; al++)
		{
			if (listMonsters[al].locX == GlobalData.PlayerPosX - 1 &&  listMonsters[al].locY == GlobalData.PlayerPosY - 1)
			{
				cpt = al;
				rep = true;
			}
		}
		if(rep)
		{
			listMonsters[cpt].mobState = 0;
			listMonsters[cpt].mobRound = 0;
			anim = listMonsters[cpt].mobStatus.GetComponent<tk2dSpriteAnimator>();
			anim.Play("Sleeping");
		}
		
		
		rep = false;
		cpt = -1;
		
		for(int al=0; al< listMonsters.Count; al++)
		{
			if (listMonsters[al].locX == GlobalData.PlayerPosX &&  listMonsters[al].locY == GlobalData.PlayerPosY - 1)
			{
				cpt = al;
				rep = true;
			}
		}
		if(rep)
		{
			listMonsters[cpt].mobState = 0;
			listMonsters[cpt].mobRound = 0;
			anim = listMonsters[cpt].mobStatus.GetComponent<tk2dSpriteAnimator>();
			anim.Play("Sleeping");
		}
		
		rep = false;
		cpt = -1;
		
		for(int al=0; al< listMonsters.Count; al++)
		{
			if (listMonsters[al].locX == GlobalData.PlayerPosX + 1 &&  listMonsters[al].locY == GlobalData.PlayerPosY - 1)
			{
				cpt = al;
				rep = true;
			}
		}
		if(rep)
		{
			listMonsters[cpt].mobState = 0;
			listMonsters[cpt].mobRound = 0;
			anim = listMonsters[cpt].mobStatus.GetComponent<tk2dSpriteAnimator>();
			anim.Play("Sleeping");
		}
		
		rep = false;
		
		cantRun = false;
		AudioController.Play ("PowerSpell");
		ResetPower();
		// The fight cleanup uses numMob, which this method does not set. It therefore acts on the
		// index left by the previous lookup.
		if(inFight)
		{
			DestroyImmediate (mobLifeBar);
			ColorRarity(activeMob, activeMobRarity);
			activeMob.GetComponent<tk2dSprite>().color = Color.white;
			listMonsters[numMob].mobStatus.SetActive(true);
			RemoveDice();
		}
		// initFace is called after the sound, ResetPower and the cleanup have run.
		initFace();
	}
	
	private void ResolveWizardEye (int ClickAtX, int ClickAtY) 
	{
		GameObject get;
		
		// Sets sprite 19 on every "dark_X_Y" object within Manhattan distance 2 of the clicked
		// cell. That covers 13 cells in a diamond: the centre, four orthogonal neighbours, four
		// diagonals and four cells two steps out. Cells with no such object are skipped by the
		// null checks.
		int newX = ClickAtX;
		int newY = ClickAtY;	
		get = GameObject.Find("dark_" + newX + "_" + newY);
		if (get != null) {
			get.GetComponent<tk2dSprite>().spriteId = 19;
		}
		
		
		newX = ClickAtX - 1;
		get = GameObject.Find("dark_" + newX + "_" + newY);
		if (get != null) {
			get.GetComponent<tk2dSprite>().spriteId = 19;
		}
		
		
		newX = ClickAtX - 2;
		get = GameObject.Find("dark_" + newX + "_" + newY);
		if (get != null) {
			get.GetComponent<tk2dSprite>().spriteId = 19;
		}
		
		
		newX = ClickAtX + 1;
		get = GameObject.Find("dark_" + newX + "_" + newY);
		if (get != null) {
			get.GetComponent<tk2dSprite>().spriteId = 19;
		}
		
		
		newX = ClickAtX + 2;
		get = GameObject.Find("dark_" + newX + "_" + newY);
		if (get != null) {
			get.GetComponent<tk2dSprite>().spriteId = 19;
		}
		
		newX = ClickAtX - 1;
		newY = ClickAtY + 1;
		get = GameObject.Find("dark_" + newX + "_" + newY);
		if (get != null) {
			get.GetComponent<tk2dSprite>().spriteId = 19;
		}
		
		newX = ClickAtX;
		newY = ClickAtY + 1;
		get = GameObject.Find("dark_" + newX + "_" + newY);
		if (get != null) {
			get.GetComponent<tk2dSprite>().spriteId = 19;
		}
		
		
		newX = ClickAtX + 1;
		newY = ClickAtY + 1;
		get = GameObject.Find("dark_" + newX + "_" + newY);
		if (get != null) {
			get.GetComponent<tk2dSprite>().spriteId = 19;
		}
		
		
		
		newX = ClickAtX;
		newY = ClickAtY + 2;
		get = GameObject.Find("dark_" + newX + "_" + newY);
		if (get != null) {
			get.GetComponent<tk2dSprite>().spriteId = 19;
		}
		
		
		newX = ClickAtX - 1;
		newY = ClickAtY - 1;
		get = GameObject.Find("dark_" + newX + "_" + newY);
		if (get != null) {
			get.GetComponent<tk2dSprite>().spriteId = 19;
		}
		
		
		newX = ClickAtX;
		newY = ClickAtY - 1;
		get = GameObject.Find("dark_" + newX + "_" + newY);
		if (get != null) {
			get.GetComponent<tk2dSprite>().spriteId = 19;
		}
		
		
		
		newX = ClickAtX + 1;
		newY = ClickAtY - 1;
		get = GameObject.Find("dark_" + newX + "_" + newY);
		if (get != null) {
			get.GetComponent<tk2dSprite>().spriteId = 19;
		}
		
		
		newX = ClickAtX;
		newY = ClickAtY - 2;
		get = GameObject.Find("dark_" + newX + "_" + newY);
		if (get != null) {
			get.GetComponent<tk2dSprite>().spriteId = 19;
		}
		
		AudioController.Play ("PowerSpell");		
		ResetPower();
		// Stores the clicked cell as "X-Y" in GlobalData.wizardEyeLoc. Nothing is removed from the
		// list here, so repeated casts add more entries.
		GlobalData.wizardEyeLoc.Add(string.Empty + ClickAtX + "-" + ClickAtY);
	}
	
	private void ResolveTeleport (int clickAtX, int clickAtY)
	{
		// Moves the player straight to the clicked cell, recentres the camera, places effect 10
		// and retraces the path. cantRun is set to true here and is not cleared in this method.
		player.animation.Play("teleport");
		movePosition (clickAtX, clickAtY);
		CenterCamera (clickAtX, clickAtY);
		cantRun = true;
		PlaceEffect (10);
		TracePath ();
		// Unity's Invoke runs EndTeleport on this component one second later. The fight cleanup,
		// sound and ResetPower run immediately, without waiting for it.
		Invoke ("EndTeleport", 1);
		
		if(inFight)
		{
			DestroyImmediate (mobLifeBar);
			ColorRarity(activeMob, activeMobRarity);
			activeMob.GetComponent<tk2dSprite>().color = Color.white;
			listMonsters[numMob].mobStatus.SetActive(true);
			RemoveDice();
		}
		
		AudioController.Play ("Teleport");
		ResetPower();
	}
	
	private void ResolveVanish () 
	{	
		// Clears cantRun, plays the sound and calls initFace. If a fight is active, it runs the
		// shared fight cleanup. This handler does not call ResetPower.
		cantRun = false;
		AudioController.Play ("PowerSpell");
		initFace();
		
		if(inFight)
		{
			DestroyImmediate (mobLifeBar);
			ColorRarity(activeMob, activeMobRarity);
			activeMob.GetComponent<tk2dSprite>().color = Color.white;
			listMonsters[numMob].mobStatus.SetActive(true);
			RemoveDice();
		}
		
		// The player sprite is drawn at half opacity, and the ombre colour's alpha is set to zero,
		// which hides it.
		player.GetComponent<tk2dSprite>().color = new Color(1,1,1,0.5F);
		ombre.color = new Color(1,1,1,0);
	}
	
	private void ResolveBackstab()
	{
	}
	
	private void BringBackMobs() 
	{
		// Keeps each monster's screen X and Y and recomputes only its Z depth from its grid cell
		// through GlobalData.calcZ. This restores the depth ordering for every entry in
		// listMonsters.
		float tempx = 0;
		float tempy = 0;
		
		for(int i=0; i < listMonsters.Count; i++)
		{
			tempx = listMonsters[i].mob.transform.position.x;
			tempy = listMonsters[i].mob.transform.position.y;
			listMonsters[i].mob.transform.position = new Vector3(tempx, tempy, GlobalData.calcZ(listMonsters[i].locX, listMonsters[i].locY));
		}
		
		AudioController.Play("PowerSpell");
		ResetPower();
	}
	
	private void BringBackHidden() 
	{
		float tempx = 0;
		float tempy = 0;
		
		for(int i=0; i < listHidden.Count; i++)
		{
			tempx = listHidden[i].obj.transform.position.x;
			tempy = listHidden[i].obj.transform.position.y;
			listHidden[i].obj.transform.position = new Vector3(tempx, tempy, GlobalData.calcZ(listHidden[i].locX, listHidden[i].locY));
			// Hidden objects get the same depth reset, but each is also deactivated, so none of
			// them stays visible afterwards.
			listHidden[i].obj.SetActive(false);
		}
		
		AudioController.Play("PowerSpell");
		ResetPower();
	}
	
	private void BringBackItems() 
	{
		float tempx = 0;
		float tempy = 0;
		
		for(int i=0; i < listItems.Count; i++)
		{
			// Entries whose object is null are skipped. Unity's overloaded null comparison also
			// treats destroyed GameObjects as null, so items that no longer exist are skipped as
			// well.
			if(listItems[i].obj != null)
			{
				tempx = listItems[i].obj.transform.position.x;
				tempy = listItems[i].obj.transform.position.y;
				listItems[i].obj.transform.position = new Vector3(tempx, tempy, GlobalData.calcZ(listItems[i].locX, listItems[i].locY));
			}
		}
		
		AudioController.Play("PowerSpell");
		ResetPower();
	}
}
