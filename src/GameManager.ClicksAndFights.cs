using System.Collections;
using UnityEngine;

// The board's input, camera, life display, fights, pick-ups and end-of-level handlers.
public partial class GameManager : MonoBehaviour
{
	// per class (Warrior, Archer, Priest, Mage, Thief): life, attack, defense, mana at level 1,
	// then what each level adds to them
	private static int[,] classStats = new int[,] {
		{40, 10, 6, 10, 6, 2, 1, 1},
		{34, 12, 4, 10, 5, 2, 1, 1},
		{36, 8, 6, 20, 5, 1, 1, 2},
		{30, 9, 3, 30, 4, 2, 1, 3},
		{32, 11, 5, 10, 5, 2, 1, 1}};
	// the stats were set up on this board (at the first ShowUpgradePlayer)
	private bool statsSet;

	// Mouse click on a cell (walk, fight, cast, pick up) and the Escape key (options menu).
	void KeysTest()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) MainMenu();
		if (mainMenuOn || !Input.GetMouseButtonDown(0)) return;
		mousePos = Input.mousePosition;
		// the HUD takes the right-hand 256 pixels and the top 85
		if (mousePos.x >= dontGo || mousePos.y >= dontGo2) return;
		detectedBefore = "";
		detectLocation();
		int x = GlobalData.boardX, y = GlobalData.boardY;
		testValues(x, y);
		bool mob = indexValues[0] == "MOB";
		// during a fight only the mob being fought answers
		if (cantRun && !(mob && !firstHit && x == GlobalData.MOB_LOCX && y == GlobalData.MOB_LOCY)) return;
		bool reached = aPathX.Count > 1 && aPathX[aPathX.Count - 1] == x && aPathY[aPathY.Count - 1] == y;
		if (LevelData.dataDarksLayer[x, y] || LevelData.dataTilesLayer[x, y] || LevelData.dataSpecialTilesLayer[x, y] == 1
			|| (indexValues[0] == "WALL" && values[1] == 1) || (firstHit && !reached))
		{
			AudioController.Play("NotGood");
		}
		else if (GlobalData.WallSpell)
		{
			if (indexValues[0] == "ITEM" && objectsLayer[x, y] != null)
			{
				DestroyItem(x, y);
				Effect(0, x, y, "WallEffect");
				Invoke("DestroyEffectWall", 1f);
			}
			else AudioController.Play("NotGood");
		}
		else if (mob)
		{
			if (firstHit) WalkTo(PathIndex(GlobalData.PlayerMoveX, GlobalData.PlayerMoveY));
			if (GlobalData.PLAYER_LIFE <= 0) return;
			attackClicked = false;
			if (GlobalData.IceSpell) ResolveIceSpell(x, y);
			else Fight(x, y);
			Invoke("DestroyEffectIce", 1f);
		}
		else if (GlobalData.IceSpell)
		{
			if (LevelData.dataSpecialTilesLayer[x, y] == 2) stopFire(x, y);
			else AudioController.Play("NotGood");
			Invoke("DestroyEffectIce", 1f);
		}
		else
		{
			int item = indexValues[0] == "ITEM" ? values[1] : -1;
			int steps = aPathX.Count - 1;
			bool door = item == 11 || item == 13 || item == 15;
			if (door && GlobalData.doorsKey[(item - 11) / 2] <= 0)
			{
				WalkTo(steps - 1);
				AudioController.Play("DoorClosed");
				return;
			}
			WalkTo(steps);
			if (LevelData.dataSpecialTilesLayer[x, y] == 2 && GlobalData.isOnFire == 0) putOnFirePlayer();
			if (item >= 0 && GlobalData.PLAYER_LIFE > 0) TakeItem(x, y, item);
		}
	}

	// an effect of GameData.effectsPrefabs on the cell (x,y)
	void Effect(int effect, int x, int y, string name)
	{
		GameObject shown = Instantiate(GameData.effectsPrefabs[effect], new Vector3(x * 64, y * 64, -4f), transform.rotation) as GameObject;
		shown.name = name;
	}

	// index in the traced path of the cell (x,y); the cell before the target if it is not on it
	int PathIndex(int x, int y)
	{
		for (int i = 0; i < aPathX.Count; i++)
			if (aPathX[i] == x && aPathY[i] == y) return i;
		return aPathX.Count - 2;
	}

	// Walks the traced path up to its step n, revealing around each cell; each step is a round
	// of poison and of fire (water puts the fire out).
	void WalkTo(int n)
	{
		if (n <= 0) return;
		for (int i = 1; i <= n; i++) movePosition(aPathX[i], aPathY[i]);
		TestPoison(n);
		ShowDamages();
		TestClickWater(GlobalData.PlayerPosX, GlobalData.PlayerPosY, n);
		ShowDamages();
		UIManager.Instance.UpdatePlayerStats();
	}

	// One exchange of blows with the mob on (x,y): the player strikes by his attack against the
	// mob's defence and the mob by its attack against his defence (a magical mob ignores the
	// bonuses); with FirstStrike a mob killed by the blow does not strike back.
	void Fight(int x, int y)
	{
		if (firstHit)
		{
			UIManager.Instance.refreshInfo();
			cantRun = true;
			inFight = true;
			firstHit = false;
			firstDamage = true;
			toReplace.Clear(); toReplaceX.Clear(); toReplaceY.Clear();
			activeMob = objectsLayer[x, y];
			mobLifeBar = Instantiate(LevelData.mobsPrefabs[0], activeMob.transform.position, transform.rotation) as GameObject;
			mobLifeBar.transform.parent = activeMob.transform;
			mobLifeBar.name = "mobLifeBar";
			initFace();
			// deity 2's blessings: a point of attack bonus against a poisonous or an elemental mob
			if ((GlobalData.MOB_TYPE == 4 && GlobalData.BonusPlant) || (GlobalData.MOB_TYPE == 1 && GlobalData.BonusEarth))
			{
				GlobalData.PLAYER_ATTACK_BONUS++;
				ShowUpgradePlayer();
			}
		}
		TestPoison(1);
		TestFire(1);
		ShowDamages();
		AudioController.Play("Attack" + GlobalData.PLAYER_CLASSNUM);
		int toMob = Mathf.Max(1, GlobalData.PLAYER_ATTACK_TOTAL - GlobalData.MOB_DEFENSE_TOTAL);
		int defense = GlobalData.MOB_TYPE == 3 ? GlobalData.PLAYER_DEFENSE : GlobalData.PLAYER_DEFENSE_TOTAL;
		int toPlayer = Mathf.Max(1, GlobalData.MOB_ATTACK_TOTAL - defense);
		GlobalData.MOB_LIFE -= toMob;
		UIManager.Instance.ShowMobDamages(toMob);
		if (!GlobalData.FirstStrike || GlobalData.MOB_LIFE > 0)
		{
			// a vampiric mob still alive drains its level x 1.2 (the editor's figure for this mode) into its life
			if (GlobalData.MOB_TYPE == 2 && GlobalData.MOB_LIFE > 0)
			{
				int drain = Mathf.RoundToInt(GlobalData.MOB_REALLEVEL * 1.2f);
				toPlayer += drain;
				GlobalData.MOB_LIFE += drain;
				HealMob(drain);
			}
			GlobalData.PLAYER_LIFE -= toPlayer;
			UIManager.Instance.ShowPlayerDamages(toPlayer);
			if (firstDamage) MobEffect();
			ModifLife(-toPlayer, GlobalData.MOB_TYPE + 1);
		}
		if (GlobalData.MOB_LIFE <= 0)
		{
			cantRun = false;
			firstHit = true;
			inFight = false;
			PlaceEffectMob(6);
			Destroy(mobLifeBar);
			world.MarkPosition(new Point3D(x, y, 0), false);
			LevelData.dataObjectsLayer[x, y] = "0-0-0-1";
			ColorRarityPlayer();
			if (GlobalData.MOB_LEVEL == GlobalData.BOSSLEVEL && GlobalData.PLAYER_LIFE > 0) UIManager.Instance.WinLevel();
			HealAfterKill();
		}
		ModifLifeMob(toMob);
	}

	// What the mob's kind does to the player at its first blow: a poisonous mob (or the demon)
	// poisons, an undead one (or the demon) weakens, a dragon sets on fire.
	void MobEffect()
	{
		firstDamage = false;
		int t = GlobalData.MOB_TYPE;
		if (t == 4 || t == 9) Poison(LevelData.DamagePoison[LevelData.rapportLevel[GlobalData.MOB_LEVEL] + 3 * (GlobalData.DUNGEON_ZONE - 1) - 1]);
		if (t == 5 || t == 9) Weaken();
		if (t == 8 && GlobalData.isOnFire == 0) putOnFirePlayer();
		ColorRarityPlayer();
		UIManager.Instance.UpdatePlayerStats();
	}

	// poisoned once more: one more force, the strongest power so far, the rounds counted afresh
	void Poison(int power)
	{
		GlobalData.isPoisoned = true;
		GlobalData.POISON_FORCE++;
		GlobalData.POISON_POWER = Mathf.Max(GlobalData.POISON_POWER, power);
		GlobalData.POISON_ROUND = GlobalData.NbRoundPoison;
	}

	// weakened once more: a point of attack bonus lost (two without ResistWeakness)
	void Weaken()
	{
		GlobalData.WEAKNESS_FORCE++;
		GlobalData.PLAYER_ATTACK_BONUS -= GlobalData.ResistWeakness ? 1 : 2;
		ShowUpgradePlayer();
	}

	// The pick-up at the end of a walk onto an item cell.
	void TakeItem(int x, int y, int item)
	{
		bool consumed = item <= 5 || (item >= 8 && item <= 16);
		int zone = GlobalData.DUNGEON_ZONE - 1;
		switch (item)
		{
		case 0: GlobalData.spellTaken++; GlobalData.PLAYER_MANA = GlobalData.PLAYER_MANAMAX; AudioController.Play("Read"); break;
		case 1: UIManager.Instance.TakeChicken(); break;
		case 2: UIManager.Instance.TakeManaCharm(); break;
		case 3:
			GlobalData.PLAYER_ATTACK_BONUS++;
			ShowUpgradePlayer();
			UIManager.Instance.TakeAttackBoost();
			break;
		case 4:
			GlobalData.PLAYER_DEFENSE_BONUS++;
			ShowUpgradePlayer();
			UIManager.Instance.TakeDefenseBoost();
			break;
		case 5: GlobalData.PLAYER_GOLD = Mathf.Min(999, GlobalData.PLAYER_GOLD + 80); break;
		case 6: GlobalData.questionAsk = true; AudioController.Play("Temple"); UIManager.Instance.ShowTemple(); break;
		case 7: GlobalData.questionAsk = true; AudioController.Play("Shop"); UIManager.Instance.ShowShop(); break;
		case 8: Weaken(); break;
		case 9:
			GlobalData.PLAYER_LIFE -= LevelData.DamageTraps[zone];
			ModifLife(-LevelData.DamageTraps[zone], -1);
			break;
		case 10:
			Poison(LevelData.DamagePoison[3 * zone]);
			GlobalData.PLAYER_LIFE -= LevelData.DamageTrapsPoison[zone];
			ModifLife(-LevelData.DamageTrapsPoison[zone], -1);
			break;
		case 11: case 13: case 15: GlobalData.doorsKey[(item - 11) / 2]--; AudioController.Play("OpenDoor"); break;
		case 12: case 14: case 16: GlobalData.doorsKey[(item - 12) / 2]++; break;
		case 23: AudioController.Play("Read"); UIManager.Instance.ShowPanel(values[2]); break;
		}
		if (item >= 17 && item <= 22)
		{
			AudioController.Play("Teleport");
			// a pad sends to its partner (17 and 18, 19 and 20, 21 and 22), when there is one
			int to = (item - 17) ^ 1;
			bool[] there = { teleport1A, teleport1B, teleport2A, teleport2B, teleport3A, teleport3B };
			if (there[to]) GoTeleport(to);
		}
		if (consumed)
		{
			if (item <= 5 || item >= 12) AudioController.Play("PickItem");
			world.MarkPosition(new Point3D(x, y, 0), false);
			LevelData.dataObjectsLayer[x, y] = "PLAYER-0-1-0";
			objectsLayer[x, y].AddComponent<ZoomIcon>();
			Destroy(objectsLayer[x, y], 1f);
			objectsLayer[x, y] = null;
		}
		ColorRarityPlayer();
		UIManager.Instance.UpdatePlayerStats();
	}

	// Mouse position to the board cell under it (GlobalData.boardX/boardY) through the board
	// camera, whose corner is at camSprite; a new cell gets its path traced.
	void detectLocation()
	{
		Vector3 world = camSprite.transform.position + Input.mousePosition * pixelSize;
		GlobalData.boardX = Mathf.Clamp(Mathf.FloorToInt(world.x / 64f), 0, GlobalData.COLUMNS - 1);
		GlobalData.boardY = Mathf.Clamp(Mathf.FloorToInt(world.y / 64f), 0, GlobalData.ROWS - 1);
		string here = GlobalData.boardX + "_" + GlobalData.boardY;
		if (here == detectedBefore) return;
		detectedBefore = here;
		DestroyTagObjects("path");
		aPathX.Clear(); aPathY.Clear(); aDir.Clear(); aMobX.Clear(); aMobY.Clear();
		if (!cantRun) TracePath();
	}

	// Where the camera stands to show the cell (x,y): a board wider or taller than the view
	// follows the player, within the board; one that fits stays where Start put it.
	Vector3 CameraFor(int x, int y)
	{
		Vector3 at = camSprite.transform.position;
		float viewX = (Screen.width - 256) * pixelSize;
		float viewY = Screen.height * pixelSize;
		if (GlobalData.COLUMNS * 64 > viewX)
			at.x = Mathf.Clamp(x * 64 + 32 - viewX / 2f, -64f, GlobalData.COLUMNS * 64 + 64 - viewX);
		if (GlobalData.ROWS * 64 > viewY)
			at.y = Mathf.Clamp(y * 64 + 32 - viewY / 2f, -64f, GlobalData.ROWS * 64 + 64 - viewY);
		return at;
	}

	void CenterCamera(int x, int y)
	{
		newCamPosition = CameraFor(x, y);
		camSprite.transform.position = newCamPosition;
	}

	void MoveCam()
	{
		newCamPosition = CameraFor(GlobalData.PlayerPosX, GlobalData.PlayerPosY);
		StartCoroutine(MoveToPosition(newCamPosition, smoothMove));
	}

	// Centres again once the first camera move of Start is done.
	IEnumerator WaitForCamera()
	{
		yield return new WaitForSeconds(smoothMove);
		CenterCamera(GlobalData.PlayerPosX, GlobalData.PlayerPosY);
	}

	// A floating number (GameData.inBoardPrefabs[prefab]) at pos: its digit sprites 1..3 take
	// color+"Number"+digit, and it goes after a second.
	void FloatNumber(int prefab, Vector3 pos, string color, int value, string name)
	{
		GameObject number = Instantiate(GameData.inBoardPrefabs[prefab], pos, transform.rotation) as GameObject;
		number.name = name;
		tk2dSprite[] digits = number.GetComponentsInChildren<tk2dSprite>();
		string text = Mathf.Abs(value).ToString();
		for (int i = 0; i < text.Length && i + 1 < digits.Length; i++)
			digits[i + 1].spriteId = digits[i + 1].GetSpriteIdByName(color + "Number" + text[i]);
		Destroy(number, 1f);
	}

	// Shows a change of the player's life (already made by the caller) with the hit of the given
	// kind (-1 none), then the HUD, which also tells a death.
	void ModifLife(int life, int type)
	{
		DrinkMe(life, type);
		UIManager.Instance.UpdatePlayerStats();
	}

	// the HUD after the heal that follows a kill
	void ModifLife2()
	{
		UIManager.Instance.UpdateLife();
		UIManager.Instance.UpdateLifeBar();
	}

	// Shows the damage the mob took and its life bar; a dead mob goes and gives its experience.
	void ModifLifeMob(int damage)
	{
		if (activeMob == null) return;
		countermob = countermob % 2 + 1;
		FloatNumber(4, activeMob.transform.position + new Vector3(-8, -9, -10), "Red", damage, numberNameMob + countermob);
		if (GlobalData.MOB_LIFE > 0)
		{
			if (mobLifeBar != null) mobLifeBar.transform.localScale = new Vector3(1f, GlobalData.MOB_LIFE * 1f / GlobalData.MOB_LIFEMAX, 1f);
			return;
		}
		GlobalData.statMobKilled[GlobalData.MOB_TYPE]++;
		GlobalData.PLAYER_XP += 10 * GlobalData.MOB_REALLEVEL;
		if (GlobalData.inReligion) GlobalData.PLAYER_PIETY = Mathf.Min(999, GlobalData.PLAYER_PIETY + 5 * GlobalData.MOB_LEVEL);
		Destroy(activeMob);
		activeMob = null;
		objectsLayer[GlobalData.MOB_LOCX, GlobalData.MOB_LOCY] = null;
		initFace();
		ShowUpgradePlayer();
	}

	// the heal of a revealed cell, shown on it
	void ModifLifeTile(int x, int y)
	{
		FloatNumber(5, new Vector3(x * 64, y * 64 + 16, -10), "Green", LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1], numberName2);
	}

	// Brings the player to the level his experience has earned (a level raises his stats by his
	// class and fills his life and mana) and shows his level and stats; on a fresh board the
	// stats start from his class and level, on a reload they stay as the save point left them.
	void ShowUpgradePlayer()
	{
		int c = GlobalData.PLAYER_CLASSNUM;
		if (!statsSet)
		{
			statsSet = true;
			if (!GlobalData.ReloadSavePoint)
			{
				int up = GlobalData.PLAYER_LEVEL - 1;
				GlobalData.PLAYER_LIFEMAX = GlobalData.PLAYER_LIFE = classStats[c, 0] + up * classStats[c, 4];
				GlobalData.PLAYER_ATTACK = classStats[c, 1] + up * classStats[c, 5];
				GlobalData.PLAYER_DEFENSE = classStats[c, 2] + up * classStats[c, 6];
				GlobalData.PLAYER_MANAMAX = GlobalData.PLAYER_MANA = classStats[c, 3] + up * classStats[c, 7];
			}
		}
		while (GlobalData.PLAYER_XP >= GlobalData.PLAYER_XPTOLEVEL)
		{
			GlobalData.PLAYER_XP -= GlobalData.PLAYER_XPTOLEVEL;
			GlobalData.PLAYER_LEVEL++;
			GlobalData.PLAYER_XPTOLEVEL = 30 * GlobalData.PLAYER_LEVEL;
			GlobalData.PLAYER_LIFE = GlobalData.PLAYER_LIFEMAX += classStats[c, 4];
			GlobalData.PLAYER_ATTACK += classStats[c, 5];
			GlobalData.PLAYER_DEFENSE += classStats[c, 6];
			GlobalData.PLAYER_MANA = GlobalData.PLAYER_MANAMAX += classStats[c, 7];
			AudioController.Play("LevelUp");
		}
		GlobalData.PLAYER_ATTACK_TOTAL = UIManagerRPG.WithBonus(GlobalData.PLAYER_ATTACK, GlobalData.PLAYER_ATTACK_BONUS);
		GlobalData.PLAYER_DEFENSE_TOTAL = UIManagerRPG.WithBonus(GlobalData.PLAYER_DEFENSE, GlobalData.PLAYER_DEFENSE_BONUS);
		InitLevelPlayer();
		UIManager.Instance.UpdatePlayerStats();
	}

	// The level text of the board about to load: the editor's test and an online map come back
	// from the prefs, a campaign level from its asset.
	void PrepReload()
	{
		if (GlobalData.levelToLoad == "TEST" || GlobalData.levelToLoad == "OnlineLevel")
			LoadLevelo.LoadGameLevelToPrefs(GlobalData.levelToLoad);
		else
			LoadLevelo.LoadGameLevelToTxtAsset(GlobalData.levelToLoad);
	}

	// closes the shop, temple or sign panel
	void ToCancel()
	{
		AudioController.Play("SubClick");
		Destroy(GameObject.Find("QUESTION"));
		GlobalData.questionAsk = false;
	}

	// the options menu (Escape or its button): opening shows the settings, closing keeps them
	void MainMenu()
	{
		AudioController.Play("Toggle");
		mainMenuOn = !mainMenuOn;
		mainMenuIntro.SetActive(mainMenuOn);
		if (mainMenuOn)
		{
			cursoreffect.IsOn = GlobalData.showCursorEffect;
			showfightdetails.IsOn = GlobalData.showFightDetails;
			soundSlide.Value = GlobalData.SoundVolume;
			musicSlide.Value = GlobalData.MusicVolume;
			txtStyle.text = GlobalData.VISUALIZATION_MODE == 0 ? "PAPER STYLE" : "BOARD STYLE";
			txtStyle.Commit();
		}
		else
		{
			GlobalData.showCursorEffect = cursoreffect.IsOn;
			GlobalData.showFightDetails = showfightdetails.IsOn;
			SaveLevel.SavePlayerPrefs();
		}
	}

	// the same level from its start
	void ToRestart()
	{
		AudioController.Play("Click");
		EndLevel();
		PrepReload();
		Application.LoadLevel("DungeonBoard");
	}

	// the next campaign level; a level tried from the editor goes back to it
	void ToNextLevel()
	{
		if (GlobalData.GameMode == "EDITOR") { ToMainMenu(); return; }
		GlobalData.numberLevelToLoad++;
		GlobalData.levelToLoad = "Level " + GlobalData.numberLevelToLoad;
		ToRestart();
	}

	// the main menu, or the editor for a level tried from it
	void ToMainMenu()
	{
		AudioController.Play("Click");
		EndLevel();
		Application.LoadLevel(GlobalData.GameMode == "EDITOR" ? "Editor" : "Intro");
	}

	void EndLevel()
	{
		GlobalData.questionAsk = false;
		GlobalData.MOB_LIFE = 0;
		GlobalData.ExistSavePoint = false;
		GlobalData.ReloadSavePoint = false;
	}
}
