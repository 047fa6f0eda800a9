using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The part of the RPG board that holds its fields, its start (the level from levelToLoad, the
/// level tested from the editor, or the save point), the board input (KeysTest), the path, and the
/// fight and board helpers the other parts call.
/// </summary>
public partial class GameManagerRPG : MonoBehaviour
{
	public static bool cantRun;

	// scene objects (filled in by the scene)
	public GameObject CursorParticle, SpellButton, SpellSelected, powerActivated, altPowerAnim1, altPowerAnim2, altPowerAnim3;
	public GameObject[] cadreP = new GameObject[3];
	public GameObject diceBar, set1, set2, diceSetIcon, fondShowDice, fightdetailspot, fightdetailspot2, holderLifeM, holderLifeP;
	public GameObject[] holderLifeMob = new GameObject[5];
	public GameObject[] holderLifePlayer = new GameObject[5];
	public GameObject damagePlayer1, damagePlayer2, damagePlayer3, damageMob1, damageMob2, damageMob3;
	public GameObject icoDamagePlayer, icoEffectPlayer, icoDamageMob, icoEffectMob, mobFigure, reUpPlayerTxt, reUpMobTxt;
	public GameObject effectDragonFire, camSprite;
	public GameObject[] dice = new GameObject[9];
	public tk2dTextMesh damageOnMobTxt, damageOnPlayerTxt, effectDragonFireTxt, playerDetailStart, playerDetailEnd, mobDetailStart, mobDetailEnd;
	public tk2dTextMesh[] percentPower = new tk2dTextMesh[3];
	public tk2dSpriteCollectionData showmobi1, showmobi2, showmobi3, showmobi4;
	public tk2dSprite playerFace;
	public Texture[] cursorTextures = new Texture[22];
	public float smoothMove = 0.1f;

	// sprite ids of the HUD art: damage faces 1..10, effect faces 0..50, the 20 class powers, the
	// big red and green digits 0..9 (10 = blank); the mob dice of each rarity; each class's three
	// alternative powers (the power numbers its LaunchAlt* cases take)
	public int[] numberShowDamage = {21, 22, 23, 24, 25, 26, 27, 28, 29, 30};
	public int[] numberShowEffect = new int[51];
	public int[] numberShowSpell = {70, 71, 72, 73, 74, 75, 76, 77, 78, 79, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89};
	public int[] bigNumber = {0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10};
	public int[] bigNumberG = {11, 12, 13, 14, 15, 16, 17, 18, 19, 20};
	int[] mobDiceCommon = {0, 1, 2, 3, 4, 5};
	int[] mobDiceUnCommon = {7, 8, 9, 10, 11, 12};
	int[] mobDiceRare = {14, 15, 16, 17, 18, 19};
	int[] mobDiceEpic = {21, 22, 23, 24};
	int[,] numPower = {{7, 6, 8}, {11, 10, 9}, {12, 14, 13}, {15, 17, 16}, {18, 19, 20}};

	// the board
	World world;
	GameObject[,] tilesLayer, objectsLayer, darksLayer, fireLayer, hiddenObjectsLayer;
	bool[,] testLayer;
	GameObject player, gameM, animatedFlame, mobLifeBar, activeMob, hitPlayer, actualDetail2;
	GameObject[] iconPower = new GameObject[3];
	tk2dSprite ombre;
	tk2dSpriteAnimator anim;
	tk2dSprite[] multiScript2, multiScriptLife, multiScriptLife2;
	Color[] activeMobColor = {Color.white, new Color(0.3f, 1f, 0.3f, 1f), new Color(0.3f, 0.5f, 1f, 1f), new Color(0.8f, 0.3f, 1f, 1f)};
	List<Monster> listMonsters = new List<Monster>();
	List<GameObject> listStatus = new List<GameObject>();
	List<Hidden> listHidden = new List<Hidden>();
	List<Item> listItems = new List<Item>();
	List<int> aPathX = new List<int>(), aPathY = new List<int>(), aMobX = new List<int>(), aMobY = new List<int>();
	List<string> toReplace = new List<string>(), dataToPlace = new List<string>(), mobToPlace = new List<string>();
	List<int> toReplaceX = new List<int>(), toReplaceY = new List<int>(), mobLevels = new List<int>();
	int[] availableTilesX, availableTilesY;
	int[,] teleportCoord = new int[6, 2];
	bool teleport1A, teleport1B, teleport2A, teleport2B, teleport3A, teleport3B;
	char[] chArray = {'-'};
	string[] indexValues, indexValues2, indexTest;
	int[] values = new int[4];
	int[] values2 = new int[4];
	int poolmax, quart, mobRarity, rariplayer, locXDragon, locYDragon, locXDemon, locYDemon;
	int dir, compte, xtest, ytest, actualPos, oldPos, dontGo, dontGo2, counterlife, plusB;
	float mouseX, mouseY, posX, posY, tomodX, tomodY;
	Vector3 mousePos, newCamPosition;
	string numberName, numberName2, hitPlayerName;
	Texture playerDamageTexture, playerEffectTexture, mobDamageTexture, mobEffectTexture;

	// input and fight state
	bool cantClick, cantHitKey, isRolling, inFight, firstHit = true, firstDamage, finishingFight, attackClicked, attackResolved = true;
	bool altActivated, choosingSet, nothurt = true, firstFireDamages, flameOn, mobAttakeMe, reUpPlayer, reUpMob;
	int numMob, activeMobRarity, mobDiceChosen, mobAdvance, resolveX, resolveY, test, diviseur = 1;
	int playerdamages, mobdamages, modifplayer, modifmob, leechdamage, bouncedamage, modif_plusheal;
	int[] diceFaceUp = {1, 1, 1, 1};
	bool modif_FirstStrike, modif_healinfight, modif_MobParade, modif_PlayerParade, modif_MobSuperParade, modif_PlayerSuperParade;
	int modif_PlayerDamages, modif_MobDamages, modif_PlayerDefense, modif_MobDefense, modif_PlayerAttack, modif_MobAttack;
	int[] modif_MobVsType = new int[5], modif_PlayerVsType = new int[5];

	// player base stats by class (warrior, archer, priest, mage, thief) at level 1, and per level
	static int[] baseLife = {60, 50, 55, 45, 50}, baseAttack = {12, 11, 9, 10, 11}, baseDefense = {9, 7, 8, 6, 7}, baseMana = {20, 25, 35, 45, 25};
	const int powerManaCost = 10, powerReach = 4;

	public void Awake()
	{
		GlobalData.GameState = "RPG";
	}

	void Start()
	{
		// Input waits a second (CanGO).
		cantClick = cantHitKey = true;
		cantRun = false;
		Invoke("CanGO", 1);
		AudioController.PlayMusic("MusicLevel");
		AudioController.SetCategoryVolume("Music", GlobalData.MusicVolume);
		AudioController.SetCategoryVolume("SFX", GlobalData.SoundVolume);
		GlobalData.questionAsk = false;
		gameM = GameObject.Find("GAMEMANAGER");

		// The level: the save point, the level tested from the editor, a shipped level, or the
		// text already in dungeonLayersTXT (an online map).
		bool savePoint = GlobalData.ReloadSavePoint && GlobalData.ExistSavePoint;
		if (savePoint) LoadLevelo.LoadPoint();
		else if (GlobalData.levelToLoad == "TEST" || GlobalData.levelToLoad == "OnlineLevel") LoadLevelo.LoadGameLevelToPrefs(GlobalData.levelToLoad);
		else if (GlobalData.levelToLoad.StartsWith("Level ")) LoadLevelo.LoadGameLevelToTxtAsset(GlobalData.levelToLoad);
		if (GlobalData.levelToLoad == "NextRandom")
		{
			SaveLevel.SaveLevelToPrefs("OnlineLevel");
			GlobalData.levelToLoad = "OnlineLevel";
		}
		if (!savePoint)
		{
			GlobalData.ExistSavePoint = false;
			InitNumbers();
		}
		GlobalData.ReloadSavePoint = false;
		tilesLayer = new GameObject[36, 32];
		objectsLayer = new GameObject[36, 32];
		darksLayer = new GameObject[36, 32];
		fireLayer = new GameObject[36, 32];
		hiddenObjectsLayer = new GameObject[36, 32];
		LevelData.LoadLevelResources();
		LevelData.LoadResources();
		LevelData.InitMobsData();
		if (GameRPGData.playerDice == null) GameRPGData.InitDice();
		if (!savePoint)
		{
			LevelData.ConvertStringToLevelArrays(GlobalData.dungeonLayersTXT, LevelData.dataTilesLayer, LevelData.dataSpecialTilesLayer, LevelData.dataRandomLayer, LevelData.dataObjectsLayer);
			CalcRandom();
			LevelData.InitDarkLayers();
		}
		world = new World(GlobalData.COLUMNS, GlobalData.ROWS, 1);
		diviseur = GlobalData.VOID ? 1 : 2;
		InitDarks();
		InitTiles();
		InitObjects();

		GlobalData.diceChosen = GlobalData.playerDiceSet[GlobalData.setDiceChosen, GlobalData.PLAYER_CLASSNUM];
		diceSetIcon.GetComponent<tk2dSprite>().spriteId = 50 + GlobalData.setDiceChosen;
		mobDiceChosen = mobDiceCommon[0];
		InitDicePlayer();
		RemoveDice();
		set1.SetActive(false);
		set2.SetActive(false);
		fondShowDice.SetActive(false);
		powerActivated.SetActive(false);
		CursorParticle.SetActive(false);
		effectDragonFire.SetActive(false);
		ResetPower();
		placeBackPower();
		retraceWizardEye();

		animatedFlame = GameObject.Find("AnimatedFlame");
		animatedFlame.SetActive(GlobalData.isOnFire != 0);
		flameOn = GlobalData.isOnFire != 0;
		GameObject.Find("LevelName").GetComponent<tk2dTextMesh>().text = GlobalData.DUNGEON_NAME;
		GameObject.Find("LevelDescription").GetComponent<tk2dTextMesh>().text = GlobalData.DUNGEON_COMMENT;

		dontGo = Screen.width - 256;
		dontGo2 = Screen.height - 85;
		GlobalData.zoomState = 0;
		camSprite.GetComponentInChildren<AlignedCamera>().scale = 1;
		GlobalData.BasePosX = GlobalData.BasePosY = -32;
		camSprite.transform.position = new Vector3(-32, -32, -500);
		MoveCam();
		UIManagerRPG.Instance.UpdatePlayerStats();
		UIManagerRPG.Instance.ShowKey(1);
		UIManagerRPG.Instance.ShowStatus();
	}

	/// <summary>
	/// Resets the player for a fresh level: the class's stats at the level the zone starts at, no
	/// gold, keys, bonuses, spells or ailments; the board size from DUNGEON_SIZE.
	/// </summary>
	void InitNumbers()
	{
		GlobalData.doorsKey = new int[3];
		GlobalData.NbRoundPoison = (GlobalData.PLAYER_CLASSNUM == 4) ? 6 : 12;
		GlobalData.COLUMNS = 6 + 10 * GlobalData.DUNGEON_SIZE;
		GlobalData.ROWS = 2 + 10 * GlobalData.DUNGEON_SIZE;
		GlobalData.PLAYER_LEVEL = 1 + (GlobalData.DUNGEON_ZONE - 1) * 20;
		GlobalData.PLAYER_XP = GlobalData.PLAYER_XPSURPLUS = 0;
		GlobalData.PLAYER_XPTOLEVEL = 30 * GlobalData.PLAYER_LEVEL;
		GlobalData.PLAYER_GOLD = GlobalData.PLAYER_PIETY = 0;
		GlobalData.PLAYER_ATTACK_BONUS = GlobalData.PLAYER_DEFENSE_BONUS = 0;
		GlobalData.spellTaken = GlobalData.chikenTaken = GlobalData.manaTaken = 0;
		GlobalData.isOnFire = GlobalData.POISON_FORCE = GlobalData.POISON_POWER = GlobalData.POISON_ROUND = GlobalData.WEAKNESS_FORCE = 0;
		GlobalData.isPoisoned = GlobalData.MobPoisoned = false;
		GlobalData.LifeBonus = GlobalData.ManaBonus = GlobalData.BenedictionChosen = 0;
		GlobalData.MOB_ATTACK_MALUS = GlobalData.MOB_DEFENSE_MALUS = 0;
		GlobalData.buyItem1 = GlobalData.buyItem2 = GlobalData.buyItem3 = GlobalData.buyItem4 = false;
		GlobalData.WallSpell = GlobalData.IceSpell = GlobalData.PowerSpell = GlobalData.PowerSpellAttack = false;
		GlobalData.ResistPoison = GlobalData.ResistWeakness = GlobalData.FirstStrike = GlobalData.ReflectDamages = false;
		GlobalData.BonusPlant = GlobalData.BonusEarth = GlobalData.BonusWalls = GlobalData.BonusUndead = GlobalData.BonusSpell = false;
		GlobalData.POWER_Antidote = GlobalData.POWER_Vaccine = GlobalData.POWER_DivineLight = false;
		GlobalData.AltPower = new int[3];
		GlobalData.wizardEyeLoc.Clear();
		SetPlayerStats();
		GlobalData.PLAYER_LIFE = GlobalData.PLAYER_LIFEMAX;
		GlobalData.PLAYER_MANA = GlobalData.PLAYER_MANAMAX;
	}

	/// <summary>The class's base stats grown by the level (life +5, attack and defense +1, mana +2 a level).</summary>
	void SetPlayerStats()
	{
		int c = GlobalData.PLAYER_CLASSNUM, up = GlobalData.PLAYER_LEVEL - 1;
		GlobalData.PLAYER_LIFEMAX = baseLife[c] + 5 * up;
		GlobalData.PLAYER_LIFEMAX += Mathf.CeilToInt(GlobalData.PLAYER_LIFEMAX * GlobalData.LifeBonus / 100f);
		GlobalData.PLAYER_MANAMAX = baseMana[c] + 2 * up;
		GlobalData.PLAYER_ATTACK = baseAttack[c] + up;
		GlobalData.PLAYER_DEFENSE = baseDefense[c] + up;
		GlobalData.PLAYER_ATTACK_TOTAL = UIManagerRPG.WithBonus(GlobalData.PLAYER_ATTACK, GlobalData.PLAYER_ATTACK_BONUS);
		GlobalData.PLAYER_DEFENSE_TOTAL = UIManagerRPG.WithBonus(GlobalData.PLAYER_DEFENSE, GlobalData.PLAYER_DEFENSE_BONUS);
	}

	/// <summary>The fog: one cover per dark cell; fog, walls, mobs and blocking items close the path.</summary>
	void InitDarks()
	{
		for (int i = 0; i < GlobalData.COLUMNS; i++)
		{
			for (int j = 0; j < GlobalData.ROWS; j++)
			{
				testValues2(i, j);
				if (LevelData.dataDarksLayer[i, j])
				{
					darksLayer[i, j] = Instantiate(LevelData.floorPrefabs[0], transform.position, transform.rotation) as GameObject;
					darksLayer[i, j].name = "dark_" + i + "_" + j;
					darksLayer[i, j].transform.position = new Vector3(i * 64, j * 64, -5);
				}
				world.MarkPosition(new Point3D(i, j, 0), LevelData.dataDarksLayer[i, j] || Blocks(i, j));
			}
		}
	}

	/// <summary>True when cell (x,y), read by testValues2, stops a walk: a wall block, a mob, a special wall or a blocking item.</summary>
	bool Blocks(int x, int y)
	{
		return LevelData.dataTilesLayer[x, y] || indexValues2[0] == "MOB" || indexValues2[0] == "WALL"
			|| (indexValues2[0] == "ITEM" && ((values2[1] >= 0 && values2[1] <= 5) || (values2[1] >= 8 && values2[1] <= 15)));
	}

	/// <summary>The wall blocks, two by two windows at a time, then the special walls.</summary>
	void InitTiles()
	{
		LevelData.InitBoard();
		for (int x = 1; x < GlobalData.COLUMNS; x += 2)
		{
			for (int y = 1; y < GlobalData.ROWS; y += 2)
			{
				int qx = Mathf.Min(x, GlobalData.COLUMNS - 2), qy = Mathf.Min(y, GlobalData.ROWS - 2);
				EraseQuadTiles(qx, qy);
				DrawQuadTiles(qx, qy);
			}
		}
		for (int wall = 1; wall <= 3; wall++)
		{
			for (int i = 0; i < GlobalData.COLUMNS - 1; i++)
			{
				for (int j = 0; j < GlobalData.ROWS - 1; j++)
				{
					DrawWalls(i, j, wall);
				}
			}
		}
	}

	/// <summary>
	/// Board input: a click on a lit cell. With a power armed, the click is its target; otherwise a
	/// mob is attacked (after walking into range, or at once by an armed ice spell), a wall next to
	/// the player (or anywhere with the wall spell) is broken, and any other reachable cell is
	/// walked to.
	/// </summary>
	void KeysTest()
	{
		if (!Input.GetMouseButtonUp(0) || cantRun || isRolling) return;
		detectLocation();
		int x = GlobalData.boardX, y = GlobalData.boardY;
		if (GlobalData.PowerSpell)
		{
			TargetPower(x, y);
			return;
		}
		if (LevelData.dataDarksLayer[x, y])
		{
			AudioController.Play("NotGood");
			return;
		}
		testValues(x, y);
		bool next = Mathf.Abs(x - GlobalData.PlayerPosX) + Mathf.Abs(y - GlobalData.PlayerPosY) == 1;
		bool inside = x > 0 && y > 0 && x < GlobalData.COLUMNS - 1 && y < GlobalData.ROWS - 1;
		if (indexValues[0] == "MOB" && GlobalData.IceSpell)
		{
			firstHit = true;
			StartAttack(x, y);
		}
		else if (indexValues[0] == "MOB")
		{
			// Hidden mobs too: the fight reveals them (StartAttack's surprise).
			if (aPathX.Count == 0) TracePath();
			int steps = StepsTo(GlobalData.PlayerMoveX, GlobalData.PlayerMoveY);
			if (aPathX.Count == 0 || (steps > 0 && !Walk(steps))) return;
			attackClicked = true;
			firstHit = true;
			StartAttack(x, y);
		}
		else if (LevelData.dataTilesLayer[x, y])
		{
			if (!inside || !(next || GlobalData.WallSpell))
			{
				AudioController.Play("NotGood");
				return;
			}
			destroyWall(x, y);
			MoveMonsters();
		}
		else
		{
			if (aPathX.Count == 0) TracePath();
			if (aPathX.Count > 1 && Walk(aPathX.Count - 1)) MoveMonsters();
		}
	}

	/// <summary>Index in the path of cell (x,y).</summary>
	int StepsTo(int x, int y)
	{
		for (int i = 0; i < aPathX.Count; i++)
		{
			if (aPathX[i] == x && aPathY[i] == y) return i;
		}
		return 0;
	}

	/// <summary>
	/// Walks the first steps of the path, picking up what lies on it. Stops early at a locked
	/// door, at a mob come onto the path, when the player dies or when a fight starts. Fire burns
	/// and water quenches on the way.
	/// </summary>
	bool Walk(int steps)
	{
		List<int> pathX = new List<int>(aPathX), pathY = new List<int>(aPathY);
		int done = 0;
		for (int i = 1; i <= steps && !cantRun && GlobalData.PLAYER_LIFE > 0; i++)
		{
			testValues(pathX[i], pathY[i]);
			if (indexValues[0] == "MOB") break;
			if (indexValues[0] == "ITEM") takeItem(pathX[i], pathY[i]);
			else movePosition(pathX[i], pathY[i]);
			if (GlobalData.PlayerPosX != pathX[i] || GlobalData.PlayerPosY != pathY[i]) break;
			done = i;
		}
		aPathX = pathX;
		aPathY = pathY;
		if (done > 0 && GlobalData.isOnFire != 0)
		{
			playerdamages = 0;
			TestClickWater(GlobalData.PlayerPosX, GlobalData.PlayerPosY, done);
			if (playerdamages > 0) ModifLife(-playerdamages, -1);
			UIManagerRPG.Instance.UpdatePlayerStats();
		}
		DestroyTagObjects("path");
		aPathX.Clear();
		aPathY.Clear();
		return done == steps;
	}

	/// <summary>
	/// The target of an armed power or alternative power, within four cells of the player: wizard
	/// eye looks at any cell, teleport needs a free lit cell, the others a mob in sight. A power
	/// costs 10 mana (an alternative power was paid by its charge); without it, or out of reach,
	/// it is refused.
	/// </summary>
	void TargetPower(int x, int y)
	{
		int distance = Mathf.Abs(x - GlobalData.PlayerPosX) + Mathf.Abs(y - GlobalData.PlayerPosY);
		testValues2(x, y);
		bool lit = !LevelData.dataDarksLayer[x, y];
		bool mob = lit && indexValues2[0] == "MOB" && GameObject.Find("mob_" + x + "_" + y) != null;
		bool fits = GlobalData.POWER_WizardEye || (GlobalData.POWER_Teleport ? lit && !Blocks(x, y) : mob);
		int cost = altActivated ? 0 : powerManaCost;
		if (distance > powerReach || distance == 0 || !fits || GlobalData.PLAYER_MANA < cost)
		{
			AudioController.Play("NotGood");
			return;
		}
		GlobalData.PLAYER_MANA -= cost;
		if (GlobalData.POWER_WizardEye) ResolveWizardEye(x, y);
		else if (GlobalData.POWER_Teleport) ResolveTeleport(x, y);
		else GoActivePower(x, y);
		UIManagerRPG.Instance.UpdatePlayerStats();
	}

	/// <summary>
	/// The path from the player to the hovered cell (aPathX/aPathY, player first), drawn with
	/// "path" markers. A diagonal step goes round a free corner. When a mob stands at the end, the
	/// straight run before it, as long as the class's range, is where the mob advances during the
	/// fight (aMobX/aMobY), and PlayerMoveX/Y is where the player stops.
	/// </summary>
	void TracePath()
	{
		aPathX.Clear(); aPathY.Clear(); aMobX.Clear(); aMobY.Clear();
		int tx = GlobalData.boardX, ty = GlobalData.boardY;
		int px = GlobalData.PlayerPosX, py = GlobalData.PlayerPosY;
		if (LevelData.dataDarksLayer[tx, ty] || LevelData.dataTilesLayer[tx, ty] || (tx == px && ty == py)) return;
		SearchNode node = PathFinder.FindPath(world, new Point3D(px, py, 0), new Point3D(tx, ty, 0));
		if (node == null) return;
		aPathX.Add(px); aPathY.Add(py);
		for (node = node.next; node != null; node = node.next)
		{
			int nx = node.position.X, ny = node.position.Y;
			if (nx != px && ny != py)
			{
				if (world.PositionIsFree(new Point3D(nx, py, 0))) { aPathX.Add(nx); aPathY.Add(py); }
				else if (world.PositionIsFree(new Point3D(px, ny, 0))) { aPathX.Add(px); aPathY.Add(ny); }
				else { aPathX.Clear(); aPathY.Clear(); return; }
			}
			aPathX.Add(nx); aPathY.Add(ny);
			px = nx; py = ny;
		}
		int last = aPathX.Count - 1, k = last - 1;
		testValues(tx, ty);
		bool mob = indexValues[0] == "MOB";
		if (mob)
		{
			int dx = aPathX[last] - aPathX[k], dy = aPathY[last] - aPathY[k];
			for (int range = LevelData.playerRange[GlobalData.PLAYER_CLASSNUM]; range > 0 && k > 0 && aPathX[k] - aPathX[k - 1] == dx && aPathY[k] - aPathY[k - 1] == dy; range--, k--)
			{
				aMobX.Add(aPathX[k]); aMobY.Add(aPathY[k]);
			}
			GlobalData.PlayerMoveX = aPathX[k];
			GlobalData.PlayerMoveY = aPathY[k];
		}
		for (int i = 1; i <= last; i++)
		{
			// inPathPrefabs: 0 vertical, 1 horizontal, 10/11 range run, 6..9 end, 12..15 mob, 17 ice.
			int d = Dir(aPathX[i] - aPathX[i - 1], aPathY[i] - aPathY[i - 1]);
			int piece = (d == 1 || d == 3) ? 1 : 0;
			if (i > k && i < last) piece += 10;
			if (i == last) piece = mob ? (GlobalData.IceSpell ? 17 : d + 11) : d + 5;
			GameObject marker = Instantiate(GameData.inPathPrefabs[piece], transform.position, transform.rotation) as GameObject;
			marker.tag = "path";
			marker.transform.position = new Vector3(aPathX[i] * 64, aPathY[i] * 64, -4.0f);
		}
	}

	/// <summary>Direction code of a step: 1 +X, 2 -Y, 3 -X, 4 +Y.</summary>
	static int Dir(int dx, int dy)
	{
		return dx == 1 ? 1 : dx == -1 ? 3 : dy == 1 ? 4 : 2;
	}

	void DestroyTagObjects(string tagName)
	{
		foreach (GameObject go in GameObject.FindGameObjectsWithTag(tagName))
		{
			Destroy(go);
		}
	}

	void testValues(int x, int y)
	{
		indexValues = LevelData.dataObjectsLayer[x, y].Split(chArray);
		for (int i = 1; i < 4; i++) values[i] = int.Parse(indexValues[i]);
	}

	void testValues2(int x, int y)
	{
		indexValues2 = LevelData.dataObjectsLayer[x, y].Split(chArray);
		for (int i = 1; i < 4; i++) values2[i] = int.Parse(indexValues2[i]);
	}

	void testIndex(int x, int y)
	{
		indexTest = LevelData.dataObjectsLayer[x, y].Split(chArray);
	}

	/// <summary>Shows PLAYER_LEVEL on the digits of the player prefab ("PlayerLevel", "PlayerLevel2", "PlayerLevel3").</summary>
	void InitLevelPlayer()
	{
		ShowDigits(new tk2dSprite[] {null, Digit("PlayerLevel"), Digit("PlayerLevel2"), Digit("PlayerLevel3")}, GlobalData.PLAYER_LEVEL, "Green");
	}

	tk2dSprite Digit(string name)
	{
		GameObject digit = GameObject.Find(name);
		return digit == null ? null : digit.GetComponent<tk2dSprite>();
	}

	/// <summary>
	/// Writes a number of up to three digits on sprites [1..3] with the colour's digit sprites
	/// ("RedNumber7"), left-aligned as the board's numbers are; missing sprites are skipped.
	/// </summary>
	static void ShowDigits(tk2dSprite[] sprites, int number, string color)
	{
		string digits = Mathf.Abs(number % 1000).ToString();
		for (int i = 0; i < digits.Length && i + 1 < sprites.Length; i++)
		{
			if (sprites[i + 1] != null) sprites[i + 1].spriteId = sprites[i + 1].GetSpriteIdByName(color + "Number" + digits[i]);
		}
	}

	/// <summary>The mob's real level (base level plus 20 a zone) in red on its digits.</summary>
	void UpdateRedNumbers(GameObject myMob, int baseLevel, int typeMob)
	{
		ShowDigits(myMob.GetComponentsInChildren<tk2dSprite>(), baseLevel + (GlobalData.DUNGEON_ZONE - 1) * 20, "Red");
	}

	/// <summary>
	/// A mob's rarity follows its level in quarters of the levels below the boss: the first quarter
	/// common, then uncommon, rare, and epic for the last quarter and the boss.
	/// </summary>
	void TestRarity(GameObject myMob, int level)
	{
		mobRarity = Mathf.Clamp((level - 1) / quart, 0, 3);
		if (level >= GlobalData.BOSSLEVEL) mobRarity = 3;
		ColorRarity(myMob, mobRarity);
	}

	/// <summary>The mob's shadow (its first sprite) takes the colour of its rarity.</summary>
	void ColorRarity(GameObject myMob, int rarity)
	{
		tk2dSprite[] sprites = myMob.GetComponentsInChildren<tk2dSprite>();
		if (sprites.Length > 0) sprites[0].color = activeMobColor[rarity];
	}

	/// <summary>
	/// The player's tint (green poisoned, red weakened) and the shadow in the colour of the chosen
	/// dice's rarity.
	/// </summary>
	void ColorRarityPlayer()
	{
		if (player == null) return;
		if (GlobalData.POISON_FORCE > 0) player.GetComponent<tk2dSprite>().color = new Color(0.3f, 1, 0.3f, 1);
		else if (GlobalData.WEAKNESS_FORCE > 0) player.GetComponent<tk2dSprite>().color = new Color(1, 0.3f, 0.3f, 1);
		else player.GetComponent<tk2dSprite>().color = Color.white;
		rariplayer = GameRPGData.playerDice[GlobalData.playerDiceSet[GlobalData.setDiceChosen, GlobalData.PLAYER_CLASSNUM]].rarity;
		ombre.color = activeMobColor[rariplayer];
		initFace();
	}

	/// <summary>The portrait: calm, fighting, poisoned or weakened (in a fight or not).</summary>
	void initFace()
	{
		string mood = inFight ? "Fight" : "";
		if (GlobalData.POISON_FORCE > 0) mood += "Poison";
		else if (GlobalData.WEAKNESS_FORCE > 0) mood += "Weak";
		playerFace.spriteId = playerFace.GetSpriteIdByName(GlobalData.PLAYER_CLASS + GlobalData.PLAYER_GENDER + mood);
	}

	/// <summary>A teleporter pad sends the player to its partner (teleportCoord[GOpoint]); the board waits a second.</summary>
	void GoTeleport(int GOpoint)
	{
		int x = teleportCoord[GOpoint, 0], y = teleportCoord[GOpoint, 1];
		player.animation.Play("teleport");
		movePosition(x, y);
		MoveCam();
		PlaceEffect(10);
		cantRun = true;
		Invoke("EndTeleport", 1);
	}

	void EndTeleport()
	{
		inFight = cantRun = false;
		initFace();
	}

	/// <summary>An effect (GameData.effectsPrefabs) that follows the player.</summary>
	void PlaceEffect(int numeffect)
	{
		Transform effect = (Instantiate(GameData.effectsPrefabs[numeffect], player.transform.position, player.transform.rotation) as GameObject).transform;
		effect.parent = player.transform;
		effect.localPosition = new Vector3(0, 0, -6);
	}

	/// <summary>Slides the camera to newPosition in time seconds; keys wait meanwhile.</summary>
	IEnumerator MoveToPosition(Vector3 newPosition, float time)
	{
		cantHitKey = true;
		Vector3 from = camSprite.transform.position;
		for (float t = Time.deltaTime; t - Time.deltaTime <= time; t += Time.deltaTime)
		{
			camSprite.transform.position = Vector3.Lerp(from, newPosition, t / time);
			yield return null;
		}
		cantHitKey = false;
	}

	/// <summary>
	/// The camera follows the player on a board larger than the screen; a board that fits stays
	/// shown from its corner (cell 0,0 at the screen's corner).
	/// </summary>
	void MoveCam()
	{
		if (GlobalData.COLUMNS * 64 > dontGo || GlobalData.ROWS * 64 > Screen.height)
		{
			CenterCamera(GlobalData.PlayerPosX, GlobalData.PlayerPosY);
		}
	}

	/// <summary>Leaves GlobalData ready for the board scene to load its level afresh.</summary>
	void PrepReload()
	{
		GlobalData.ReloadSavePoint = false;
		GlobalData.questionAsk = false;
		GlobalData.MOB_LIFE = 0;
		cantRun = false;
	}

	/// <summary>
	/// A floating number over an object: red for damage, green for healing (GameData.inBoardPrefabs 4/5).
	/// </summary>
	void FloatNumber(Vector3 at, int number, bool red)
	{
		GameObject display = Instantiate(GameData.inBoardPrefabs[red ? 4 : 5], at, transform.rotation) as GameObject;
		display.transform.position = new Vector3(at.x - 8, at.y + 16, -10);
		ShowDigits(display.GetComponentsInChildren<tk2dSprite>(), number, red ? "Red" : "Green");
	}

	void ModifLifeMob(int damages)
	{
		if (activeMob != null) FloatNumber(activeMob.transform.position, damages, true);
	}

	void HealMob(int life)
	{
		if (activeMob != null) FloatNumber(activeMob.transform.position, life, false);
	}

	void HealPlayer(int life)
	{
		FloatNumber(player.transform.position, life, false);
	}

	/// <summary>The life a revealed cell gives, shown on that cell.</summary>
	void ModifLifeTile(int x, int y)
	{
		FloatNumber(new Vector3(x * 64, y * 64, -10), LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1], false);
	}

	/// <summary>
	/// The mob of the fight is dead: it gives gold (its level plus 5, to 999) and experience (10
	/// plus 5 a level), charges the alternative powers and leaves its cells; the cells it crossed
	/// get back what they held. The boss wins the level. The dice bar goes after a moment, or on a
	/// click when the bar waits for one.
	/// </summary>
	void KillTheMob()
	{
		if (finishingFight) return;
		finishingFight = true;
		AudioController.Play("MobDeath" );
		GlobalData.PLAYER_GOLD = Mathf.Min(999, GlobalData.PLAYER_GOLD + GlobalData.MOB_REALLEVEL + 5);
		GlobalData.PLAYER_XP += 10 + 5 * GlobalData.MOB_REALLEVEL;
		while (GlobalData.PLAYER_XP >= GlobalData.PLAYER_XPTOLEVEL)
		{
			GlobalData.PLAYER_XP -= GlobalData.PLAYER_XPTOLEVEL;
			GlobalData.PLAYER_LEVEL++;
			GlobalData.PLAYER_XPTOLEVEL = 30 * GlobalData.PLAYER_LEVEL;
			SetPlayerStats();
			GlobalData.PLAYER_LIFE = GlobalData.PLAYER_LIFEMAX;
			AudioController.Play("LevelUp");
			InitLevelPlayer();
		}
		AddAltPower();
		Monster mob = listMonsters[numMob];
		int size = (mob.mobType >= 8 && mob.mobLevel == GlobalData.BOSSLEVEL) ? 2 : 1;
		for (int i = 0; i < size; i++)
		{
			for (int j = 0; j < size; j++)
			{
				LevelData.dataObjectsLayer[mob.locX + i, mob.locY + j] = "0-0-0-1";
				world.MarkPosition(new Point3D(mob.locX + i, mob.locY + j, 0), false);
			}
		}
		for (int i = 1; i < toReplace.Count; i++)
		{
			LevelData.dataObjectsLayer[toReplaceX[i], toReplaceY[i]] = toReplace[i];
		}
		Destroy(mob.mob);
		listMonsters.RemoveAt(numMob);
		UIManagerRPG.Instance.UpdatePlayerStats();
		if (mob.mobLevel == GlobalData.BOSSLEVEL && GlobalData.PLAYER_LIFE > 0)
		{
			int slot = GlobalData.VOID ? 2 : 1;
			if (GlobalData.levelToLoad == "Level " + GlobalData.numberLevelToLoad)
			{
				GlobalData.lastLevelLoad[slot] = GlobalData.numberLevelToLoad;
				GlobalData.LevelReached[slot] = Mathf.Max(GlobalData.LevelReached[slot], GlobalData.numberLevelToLoad + 1);
				SaveLevel.SavePlayerPrefs();
			}
			UIManagerRPG.Instance.WinLevel();
		}
		if (!GlobalData.clickdicebar) Invoke("RemoveDice", 1f);
	}

	/// <summary>Starts the dice rolling; they land after a moment (LandDice).</summary>
	void RollDice()
	{
		InitDicePlayer();
		diceBar.SetActive(true);
		for (int i = 0; i < 4; i++) dice[i].SetActive(true);
		isRolling = true;
		Invoke("LandDice", 0.5f);
	}

	void LandDice()
	{
		HideRollDice();
		CalcDice();
		ResolveAttack(resolveX, resolveY);
		ShowDiceBar();
	}

	/// <summary>The four dice fall on their faces at once (1 to 6 each).</summary>
	void HideRollDice()
	{
		isRolling = false;
		for (int i = 0; i < 4; i++) diceFaceUp[i] = Random.Range(1, 7);
	}

	/// <summary>Ends the fight view: dice, bar and details go, the player can move again.</summary>
	void RemoveDice()
	{
		CancelInvoke("RemoveDice");
		isRolling = false;
		diceBar.SetActive(false);
		fightdetailspot.SetActive(false);
		fightdetailspot2.SetActive(false);
		for (int i = 0; i < 4; i++) dice[i].SetActive(false);
		if (mobLifeBar != null) Destroy(mobLifeBar);
		inFight = false;
		UIManagerRPG.inFight = false;
		cantRun = false;
		firstHit = true;
		finishingFight = false;
		attackResolved = true;
		attackClicked = false;
		GlobalData.MobPoisoned = false;
		if (player != null) ColorRarityPlayer();
	}

	/// <summary>A power used up: its marker and cursor effect go.</summary>
	void placeBackMini()
	{
		powerActivated.SetActive(false);
		CursorParticle.SetActive(false);
		initFace();
	}

	/// <summary>Water puts the fire out (or is only walked through).</summary>
	void fireOffPlayer()
	{
		AudioController.Play(GlobalData.isOnFire != 0 ? "FireOff" : "WaterFootsteps");
		GlobalData.isOnFire = 0;
		flameOn = false;
		animatedFlame.SetActive(false);
		effectDragonFire.SetActive(false);
	}

	/// <summary>
	/// As on the puzzle board: the poison's bite (force times power, half with ResistPoison) adds to
	/// playerdamages, and each of force rounds takes playerdamages off life while rounds remain.
	/// </summary>
	void TestPoison(int force)
	{
		if (!GlobalData.isPoisoned) return;
		if (!cantRun) Ouch();
		playerdamages += GlobalData.ResistPoison ? Mathf.RoundToInt(GlobalData.POISON_FORCE * GlobalData.POISON_POWER / 2f) : GlobalData.POISON_FORCE * GlobalData.POISON_POWER;
		for (int i = 0; i < force; i++)
		{
			if (GlobalData.POISON_ROUND > 0) GlobalData.PLAYER_LIFE -= playerdamages;
			GlobalData.POISON_ROUND--;
		}
		if (GlobalData.POISON_ROUND <= 0)
		{
			GlobalData.isPoisoned = false;
			GlobalData.POISON_FORCE = 0;
			GlobalData.POISON_POWER = 0;
			UIManagerRPG.Instance.UpdatePlayerStats();
			UIManagerRPG.Instance.RemovePoison();
		}
		ColorRarityPlayer();
	}

	void Ouch()
	{
		AudioObject ouch = AudioController.Play("Ouch" + GlobalData.PLAYER_GENDER);
		if (ouch != null) ouch.audio.pitch = AudioObject.TransformPitch(GlobalData.PLAYER_PITCH);
	}

	/// <summary>
	/// As on the puzzle board: burning costs DamageFire[zone,1] for each of force rounds; when no
	/// more rounds than force remain, those rounds count and the fire goes out.
	/// </summary>
	void TestFire(int force)
	{
		if (GlobalData.isOnFire == 0) return;
		force = Mathf.Max(force, 0);
		int burn = LevelData.DamageFire[GlobalData.DUNGEON_ZONE - 1, 1];
		if (GlobalData.isOnFire <= force)
		{
			playerdamages += burn * GlobalData.isOnFire;
			fireOffPlayer();
		}
		else
		{
			playerdamages += burn * force;
			if (!GlobalData.isPoisoned && force > 0) Ouch();
			GlobalData.isOnFire -= force;
		}
		GlobalData.PLAYER_LIFE -= burn * force;
	}
}
