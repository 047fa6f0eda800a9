using UnityEngine;
using System.Collections;
using System.Collections.Generic;
// The path finder (Point3D, World, PathFinder) stands nested in GameManager (GameManager.PotionsAndPathFinder)
// and GameManagerRPG (GameManagerRPG.AltPowers/.PathWorld); the rogue board uses GameManager's, the fullest copy.
using Paths = GameManager;

// The rogue board's state and the members its other parts call but none holds: board input,
// the path preview, the fight, the cell readers, run set-up and the small board effects.
public partial class GameManagerROGUE : MonoBehaviour {

	#region Fields
	static GameManagerROGUE instance;
	public static List<MonsterR> listMonsters = new List<MonsterR>();
	// Set while a fight, a teleport or the start panels hold the board: no path, no monster turn.
	static bool cantRun;

	// scene objects (filled by the scene)
	public GameObject CursorParticle, NameAtStart, startInfos, fondNoirTotal, mainMenuIntro, daggers, effectFire, fondcarreau;
	public GameObject camSprite, camUI, SpellButton, SpellSelected, powerActivated, altPowerAnim1, altPowerAnim2, altPowerAnim3;
	public GameObject set1, set2, diceSetIcon, fondShowDice, mobFigure, warningBoss, warningZone;
	public GameObject[] cadreP = new GameObject[3];
	// 0-3 the four dice (player damage, player effect, mob damage, mob effect), 5-8 their anchors
	public GameObject[] dice = new GameObject[9];
	public tk2dTextMesh effectFireTxt;
	public tk2dTextMesh[] percentPower = new tk2dTextMesh[3];
	public Texture2D cursorImage;
	public Vector3[] miniPowerPos = new Vector3[3];
	// sprite id of each of the 20 spells in the spell slot
	public int[] numberShowSpell = new int[20];

	GameObject activeMob, animatedFlame, gameM, hitPlayer, levelDescription, levelName, player, playerLifeBar, playerManaBar;
	GameObject[] iconPower = new GameObject[3];
	// tint of a rarity 0 common, 1 uncommon, 2 rare, 3 epic
	Color[] activeMobColor = { Color.white, new Color(0.3f, 1f, 0.3f, 1f), new Color(0.3f, 0.5f, 1f, 1f), new Color(0.8f, 0.3f, 1f, 1f) };
	GameObject[,] darksLayer = new GameObject[36, 32], fireLayer = new GameObject[36, 32], hiddenObjectsLayer = new GameObject[36, 32];
	GameObject[,] objectsLayer = new GameObject[36, 32], tilesLayer = new GameObject[36, 32], floorLayer = new GameObject[37, 33];
	List<int> aDir = new List<int>(), aMobX = new List<int>(), aMobY = new List<int>(), aPathX = new List<int>(), aPathY = new List<int>();
	List<int> mobLevels = new List<int>();
	List<string> dataToPlace = new List<string>(), mobToPlace = new List<string>();
	List<Hidden> listHidden = new List<Hidden>();
	List<Item> listItems = new List<Item>();
	List<GameObject> listStatus = new List<GameObject>();
	string[] indexTest, indexValues, indexValues2;
	int[] values = new int[8], values2 = new int[8], diceFaceUp = new int[4];
	int[] availableTilesX, availableTilesY, modif_MobVsType = new int[5], modif_PlayerVsType = new int[5];
	int[,] teleportCoord = new int[6, 2];
	bool[,] testLayer;
	int activeSpellEffect, actualPos, oldPos, compte, counterlife, diviseur = 2, dir, miniActive, mobdamages, mobDiceChosen, mobRarity;
	int mobZoneOrigin = 1, modifmob, modifplayer, numMob, playerdamages, plusB, poolmax, quart, rariplayer, timeLerped, UIRatio, UIRatio2;
	int xtest, ytest, locXDemon, locXDragon, locYDemon, locYDragon, fondCarreauX, fondCarreauY;
	int dontGo, dontGo2;
	bool altActivated, attackClicked, firstDamage, cantClick, cantHitKey, choosingSet, finishingFight, firstFireDamages, firstHit = true, flameOn;
	bool inFight, isBoss, isRolling, mainMenuOn, nothurt = true, onlyOneAttack, onlyOneDefense, onlyOneGhost;
	bool teleport1A, teleport1B, teleport2A, teleport2B, teleport3A, teleport3B;
	bool modif_FirstStrike, modif_healinfight, modif_MobParade, modif_MobSuperParade, modif_PlayerParade, modif_PlayerSuperParade;
	int modif_MobAttack, modif_MobDamages, modif_MobDefense, modif_PlayerAttack, modif_PlayerDamages, modif_PlayerDefense;
	tk2dSpriteAnimator anim;
	tk2dSprite ombre;
	tk2dSprite[] multiScriptLife, multiScriptLife2;
	string hitPlayerName, numberName, numberName2;
	Texture playerDamageTexture, playerEffectTexture, mobDamageTexture, mobEffectTexture;
	Transform camera;
	Vector3 mousePos, newCamPosition;
	float currentRatio = 64f, pixelSize = 1f, mouseX, mouseY, posX, posY, smoothMove = 0.2f, tomodX, tomodY;
	System.Random rand = new System.Random();
	// Sized to the largest board, so every floor of the run fits the same grid.
	World world = new World(36, 32);
	#endregion

	// The rogue board names the path finder's types through these.
	public class Point3D : Paths.Point3D { public Point3D(int x, int y, int z) : base(x, y, z) {} }
	public class World : Paths.World { public World(int width, int height) : base(width, height) {} }

	void Awake() {
		instance = this;
		GlobalData.GameState = "ROGUE";
		dontGo = Screen.width - 256;
		dontGo2 = Screen.height - 85;
	}

	#region Cells
	void testValues(int x, int y) { indexValues = ReadCell(x, y, values); }
	void testValues2(int x, int y) { indexValues2 = ReadCell(x, y, values2); }
	void testIndex(int x, int y) { indexTest = LevelData.dataObjectsLayer[x, y].Split('-'); }

	// Splits a cell "TAG-a-b-c[-zone-stairs-rarity-boss]" into its fields; absent numbers read 0. A
	// level file's empty cell ("0-0-0-1") takes the board's own form, the one its line-of-sight
	// tests look for.
	static string[] ReadCell(int x, int y, int[] into) {
		if (LevelData.dataObjectsLayer[x, y] == "0-0-0-1") LevelData.dataObjectsLayer[x, y] = "0-0-0-1-0-0-0-0";
		string[] f = LevelData.dataObjectsLayer[x, y].Split('-');
		for (int k = 1; k < into.Length; k++) into[k] = k < f.Length ? int.Parse(f[k]) : 0;
		return f;
	}

	void DestroyTagObjects(string tagName) {
		foreach (GameObject go in GameObject.FindGameObjectsWithTag(tagName)) Destroy(go);
	}
	#endregion

	#region Run set-up
	/// <summary>The board's own layers and lists, emptied for a run started or resumed.</summary>
	void ZeroAll() {
		aPathX.Clear(); aPathY.Clear(); aDir.Clear(); aMobX.Clear(); aMobY.Clear();
		tilesLayer = new GameObject[36, 32]; objectsLayer = new GameObject[36, 32]; darksLayer = new GameObject[36, 32];
		hiddenObjectsLayer = new GameObject[36, 32]; fireLayer = new GameObject[36, 32]; floorLayer = new GameObject[37, 33];
		teleportCoord = new int[6, 2];
		cantHitKey = false;
	}

	/// <summary>
	/// The hero of a new run at its level: base life, mana, attack and defense, the minizone
	/// (one every 20 levels), no fire, no keys.
	/// </summary>
	void MiniInit() {
		int lv = GlobalData.PLAYER_LEVEL;
		SetMinizone();
		GlobalData.PLAYER_LIFEMAX = GlobalData.PLAYER_LIFE = 90 + 10 * lv;
		GlobalData.PLAYER_MANAMAX = GlobalData.PLAYER_MANA = 20 + 2 * lv;
		GlobalData.PLAYER_ATTACK = GlobalData.PLAYER_ATTACK_TOTAL = 8 + 2 * lv;
		GlobalData.PLAYER_DEFENSE = GlobalData.PLAYER_DEFENSE_TOTAL = 3 + lv;
		GlobalData.NbRoundPoison = GlobalData.PLAYER_CLASSNUM == 4 ? 6 : 12;
		GlobalData.isOnFire = 0;
		GlobalData.doorsKey = new int[3];
		miniActive = 0;
	}

	// one minizone every 20 hero levels, as far as the zone tables go
	static void SetMinizone() {
		GlobalData.DUNGEON_MINIZONE = Mathf.Clamp(1 + (GlobalData.PLAYER_LEVEL - 1) / 20, 1, LevelData.DamageTiles.Length);
	}

	/// <summary>
	/// The next floor or a restart: the level text of rogueLevelToLoad is loaded and the scene
	/// that follows starts a new run unless the caller then marks it as the next floor.
	/// </summary>
	void PrepReload() {
		LoadLevelo.LoadGameLevelToTxtAsset(GlobalData.rogueLevelToLoad);
		GlobalData.newRogueGame = true;
		GlobalData.loadbackRogue = false;
		GlobalData.nextRogueLevel = false;
		GlobalData.GameMode = "NORMAL";
	}

	/// <summary>Shows the hero's level in the three green digits of the player prefab.</summary>
	void InitLevelPlayer() {
		string lv = GlobalData.PLAYER_LEVEL.ToString();
		string[] names = { "PlayerLevel", "PlayerLevel2", "PlayerLevel3" };
		for (int k = 0; k < 3; k++) {
			GameObject d = GameObject.Find(names[k]);
			if (d == null) continue;
			tk2dSprite s = d.GetComponent<tk2dSprite>();
			s.color = new Color(1, 1, 1, k < lv.Length ? 1 : 0);
			if (k < lv.Length) s.spriteId = s.GetSpriteIdByName("GreenNumber" + lv[k]);
		}
	}

	/// <summary>Totals from the base values and the bonus steps (10% each), then the HUD.</summary>
	void ShowUpgradePlayer() {
		GlobalData.PLAYER_ATTACK_TOTAL = UIManagerRPG.WithBonus(GlobalData.PLAYER_ATTACK, GlobalData.PLAYER_ATTACK_BONUS);
		GlobalData.PLAYER_DEFENSE_TOTAL = UIManagerRPG.WithBonus(GlobalData.PLAYER_DEFENSE, GlobalData.PLAYER_DEFENSE_BONUS);
		UIManagerROGUE.Instance.UpdatePlayerStats();
	}

	// The look of the two dice sets in the set picker: the rarity tint of each set's die.
	void initDiceSet1() { InitDiceSet(set1, 0); }
	void initDiceSet2() { InitDiceSet(set2, 1); }
	void InitDiceSet(GameObject holder, int set) {
		Dice d = GameRPGData.playerDice[GlobalData.playerDiceSet[set, GlobalData.PLAYER_CLASSNUM]];
		holder.GetComponent<tk2dSprite>().color = activeMobColor[d == null ? 0 : d.rarity];
	}

	/// <summary>
	/// The one-shot powers in hand (vaccine, antidote, divine light) stand as mini icons in the
	/// three mini slots.
	/// </summary>
	void placeBackMini() {
		DestroyTagObjects("mini");
		miniActive = 0;
		bool[] held = { GlobalData.POWER_Vaccine, GlobalData.POWER_Antidote, GlobalData.POWER_DivineLight };
		for (int k = 0; k < 3; k++) {
			if (!held[k]) continue;
			GameObject m = Instantiate(Resources.Load("Prefabs/GameUI/mini" + (k + 1)), miniPowerPos[miniActive++], transform.rotation) as GameObject;
			m.tag = "mini";
		}
	}

	/// <summary>The three class powers in their frames, greyed with their charge below 100.</summary>
	void placeBackPower() {
		if (gameM == null) gameM = GameObject.Find("GAMEMANAGER");
		for (int k = 0; k < 3; k++) {
			if (iconPower[k] != null) DestroyImmediate(iconPower[k]);
			iconPower[k] = Instantiate(Resources.Load("Prefabs/GameUI/power" + GlobalData.PLAYER_CLASSNUM + "-" + (k + 1)), cadreP[k].transform.position, transform.rotation) as GameObject;
			iconPower[k].transform.parent = cadreP[k].transform;
			iconPower[k].GetComponent<tk2dButtonOriginal>().targetObject = gameM;
			bool charged = GlobalData.AltPower[k] >= 100;
			iconPower[k].GetComponent<tk2dSprite>().color = new Color(1, 1, 1, charged ? 1f : 0.2f);
			percentPower[k].color = new Color(1, 1, 1, charged ? 0f : 1f);
			percentPower[k].text = GlobalData.AltPower[k] + "%";
			percentPower[k].Commit();
		}
	}

	/// <summary>Redraws the fog seen through the wizard eye: a diamond of radius 2 per eye.</summary>
	void retraceWizardEye() {
		foreach (string eye in GlobalData.wizardEyeLoc) {
			string[] xy = eye.Split('-');
			int ex = int.Parse(xy[0]), ey = int.Parse(xy[1]);
			for (int dx = -2; dx <= 2; dx++)
				for (int dy = Mathf.Abs(dx) - 2; dy <= 2 - Mathf.Abs(dx); dy++) {
					GameObject fog = GameObject.Find("dark_" + (ex + dx) + "_" + (ey + dy));
					if (fog != null) fog.GetComponent<tk2dSprite>().spriteId = 19;
				}
		}
	}
	#endregion

	#region Board input
	/// <summary>The start panels' button: the panels go and the board takes input.</summary>
	void OffInfo() {
		AudioController.Play("Toggle");
		startInfos.SetActive(false);
		NameAtStart.SetActive(false);
		fondNoirTotal.SetActive(false);
		GlobalData.questionAsk = cantRun = cantHitKey = cantClick = false;
	}

	static readonly string[] arrows = { "right", "down", "left", "up" };

	void KeysTest() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			mainMenuOn = !mainMenuOn;
			mainMenuIntro.SetActive(mainMenuOn);
			AudioController.Play("Click");
		}
		if (mainMenuOn) return;
		// the arrows take one step (held keys wait for their release)
		for (int k = 0; k < 4; k++)
			if (Input.GetKey(arrows[k])) {
				StartCoroutine(WaitForKeyUp(arrows[k]));
				GlobalData.boardX = GlobalData.PlayerPosX + (k == 0 ? 1 : k == 2 ? -1 : 0);
				GlobalData.boardY = GlobalData.PlayerPosY + (k == 3 ? 1 : k == 1 ? -1 : 0);
				Act();
				return;
			}
		if (!Input.GetMouseButtonDown(0)) return;
		// the click's own cell (the hover of the frame before may be another cell)
		if (!inFight) detectLocation();
		Act();
	}

	/// <summary>
	/// The hero acts on the cell (boardX, boardY): the next exchange of a fight; a power on a
	/// monster; otherwise the traced path to a monster (then the fight), to a floor cell or an
	/// item, or a neighbouring wall broken.
	/// </summary>
	void Act() {
		if (inFight) {
			if (GlobalData.MOB_LIFE > 0 && GlobalData.PLAYER_LIFE > 0) StartAttack(GlobalData.MOB_LOCX, GlobalData.MOB_LOCY);
			return;
		}
		DestroyTagObjects("path");
		TracePath();
		int x = GlobalData.boardX, y = GlobalData.boardY;
		if (LevelData.dataDarksLayer[x, y]) return;
		testValues(x, y);
		bool near = Mathf.Abs(x - GlobalData.PlayerPosX) + Mathf.Abs(y - GlobalData.PlayerPosY) == 1;
		bool reached = aPathX.Count > 1 && aPathX[aPathX.Count - 1] == x && aPathY[aPathY.Count - 1] == y;
		if (indexValues[0] == "MOB") {
			int p = GlobalData.activePower;
			if (p == 1 || p == 4 || p == 6 || p == 10 || p == 12) {
				GoActivePower(x, y);
				// the run counts the spells it casts: [0] walls, [2] powers
				if (GlobalData.activePower != p) GlobalData.statSpells[2]++;
				return;
			}
			if (!reached || (!near && !WalkPath(aPathX.Count - 2))) return;
			attackClicked = true;
			firstHit = true;
			cantRun = true;
			StartAttack(x, y);
		}
		else if (LevelData.dataTilesLayer[x, y]) {
			// an armed wall spell breaks a wall from afar
			if (GlobalData.WallSpell) GlobalData.statSpells[0]++;
			if (near || GlobalData.WallSpell) destroyWall(x, y);
		}
		else if (reached) WalkPath(aPathX.Count - 1);
	}

	/// <summary>
	/// Walks the traced path a step at a time (a pickup or a door on the way is taken as the
	/// hero reaches it) and gives the monsters their turn after each step. Returns true when all
	/// the steps were made.
	/// </summary>
	bool WalkPath(int steps) {
		int done = 0;
		while (done < steps && GlobalData.PLAYER_LIFE > 0 && !inFight && !GlobalData.questionAsk) {
			int cx = aPathX[done + 1], cy = aPathY[done + 1];
			testIndex(cx, cy);
			if (indexTest[0] == "ITEM" && objectsLayer[cx, cy] != null) takeItem(cx, cy);
			else movePosition(cx, cy);
			if (GlobalData.PlayerPosX != cx || GlobalData.PlayerPosY != cy) break;
			done++;
			MoveMonsters();
		}
		TestClickWater(GlobalData.PlayerPosX, GlobalData.PlayerPosY, done);
		return done == steps;
	}

	/// <summary>
	/// The path preview from the hero to the cell under the mouse: aPathX/aPathY from the hero
	/// (index 0) to the target, aDir the step into each cell (1 +x, 2 -y, 3 -x, 4 +y), and one
	/// "path" marker per cell. A diagonal first step goes round by a free corner.
	/// </summary>
	void TracePath() {
		int tx = GlobalData.boardX, ty = GlobalData.boardY, hx = GlobalData.PlayerPosX, hy = GlobalData.PlayerPosY;
		aPathX.Clear(); aPathY.Clear(); aDir.Clear();
		if (LevelData.dataDarksLayer[tx, ty] || (tx == hx && ty == hy)) return;
		Paths.SearchNode node = Paths.PathFinder.FindPath(world, new Point3D(hx, hy, 0), new Point3D(tx, ty, 0));
		if (node == null) return;
		aPathX.Add(hx); aPathY.Add(hy); aDir.Add(0);
		for (node = node.next; node != null; node = node.next) {
			int nx = node.position.X, ny = node.position.Y, lx = aPathX[aPathX.Count - 1], ly = aPathY[aPathY.Count - 1];
			if (nx != lx && ny != ly) {
				if (world.PositionIsFree(new Point3D(nx, ly, 0))) AddStep(nx, ly);
				else if (world.PositionIsFree(new Point3D(lx, ny, 0))) AddStep(lx, ny);
				else { aPathX.Clear(); aPathY.Clear(); aDir.Clear(); return; }
			}
			AddStep(nx, ny);
		}
		testValues(tx, ty);
		int last = aPathX.Count - 1;
		for (int i = 1; i <= last; i++) {
			int piece = i == last ? aDir[i] + (indexValues[0] == "MOB" ? 11 : 5) : (aDir[i] % 2 == 0 ? 0 : 1);
			if (i == last && GlobalData.WallSpell) piece = 16;
			GameObject mark = Instantiate(GameData.inPathPrefabs[piece], transform.position, transform.rotation) as GameObject;
			mark.tag = "path";
			mark.transform.position = new Vector3(aPathX[i] * 64, aPathY[i] * 64, -4f);
		}
	}

	void AddStep(int x, int y) {
		int dx = x - aPathX[aPathX.Count - 1], dy = y - aPathY[aPathY.Count - 1];
		aDir.Add(dx == 1 ? 1 : dx == -1 ? 3 : dy == 1 ? 4 : 2);
		aPathX.Add(x); aPathY.Add(y);
	}
	#endregion

	#region Fight
	/// <summary>
	/// One exchange of a fight with the monster at (movex, movey), as on the RPG board: the first
	/// call takes the monster's stats and picks its die by rarity; every call throws the four dice,
	/// turns the faces into modifiers (CalcDice), then the hero's blow and the monster's answer
	/// (none when the hero strikes first and kills), each at least a tenth of the attacker's
	/// attack. A kill or the hero's death ends the fight.
	/// </summary>
	void StartAttack(int movex, int movey) {
		// a 2x2 boss is found by its first cell
		if (GlobalData.DRAGON == 1 && movex - locXDragon >= 0 && movex - locXDragon <= 1 && movey - locYDragon >= 0 && movey - locYDragon <= 1) { movex = locXDragon; movey = locYDragon; }
		if (GlobalData.DRAGON == 2 && movex - locXDemon >= 0 && movex - locXDemon <= 1 && movey - locYDemon >= 0 && movey - locYDemon <= 1) { movex = locXDemon; movey = locYDemon; }
		if (firstHit) {
			numMob = listMonsters.FindIndex(m => m.locX == movex && m.locY == movey);
			if (numMob < 0) { cantRun = false; return; }
			MonsterR mob = listMonsters[numMob];
			int lv = mob.TableRow;
			GlobalData.MOB_TYPE = mob.mobType;
			GlobalData.MOB_LEVEL = lv + 1;
			GlobalData.MOB_REALLEVEL = mob.mobLevel;
			GlobalData.MOB_RANK = mob.stairs;
			GlobalData.MOB_ZONE = mob.mobZone;
			GlobalData.MOB_LIFE = GlobalData.MOB_LIFEMAX = LevelData.mobHP[mob.mobType, lv];
			GlobalData.MOB_ATTACK = GlobalData.MOB_ATTACK_TOTAL = LevelData.mobATT[mob.mobType, lv];
			GlobalData.MOB_DEFENSE = GlobalData.MOB_DEFENSE_TOTAL = LevelData.mobDEF[mob.mobType, lv];
			// a malus bought or blessed takes one 10% step off the monster's attack or defense
			GlobalData.MOB_ATTACK_BONUS = -GlobalData.MOB_ATTACK_MALUS;
			GlobalData.MOB_DEFENSE_BONUS = -GlobalData.MOB_DEFENSE_MALUS;
			int rar = Mathf.Clamp(mob.mobRarity, 0, 3);
			mobDiceChosen = rar * 7 + Random.Range(0, rar == 3 ? 5 : 7);
			activeMob = mob.mob;
			activeMob.SetActive(true);
			mob.mobStatus.SetActive(false);
			if (hiddenObjectsLayer[movex, movey] != null) Destroy(hiddenObjectsLayer[movex, movey]);
			firstHit = false;
			firstDamage = true;
			inFight = true;
			UIManagerRPG.inFight = true;
			cantRun = true;
			DestroyTagObjects("path");
			InitDicePlayer();
			initFace();
			UIManagerROGUE.Instance.UpdateMobStats();
			if (GlobalData.MOB_TYPE == 8 && GlobalData.isOnFire == 0) {
				// a dragon sets the hero on fire
				GlobalData.isOnFire = 4;
				firstFireDamages = flameOn = true;
				animatedFlame.SetActive(true);
				effectFire.SetActive(true);
				AudioController.Play("FireOn");
			}
		}
		GlobalData.MOB_LOCX = movex;
		GlobalData.MOB_LOCY = movey;
		// a burning hero burns at every exchange
		if (GlobalData.isOnFire > 0 && !firstFireDamages) TestFire(1);

		modif_FirstStrike = modif_healinfight = modif_MobParade = modif_PlayerParade = modif_MobSuperParade = modif_PlayerSuperParade = false;
		modif_PlayerDamages = modif_MobDamages = modif_PlayerAttack = modif_MobAttack = modif_PlayerDefense = modif_MobDefense = 0;
		modif_MobVsType = new int[5];
		modif_PlayerVsType = new int[5];
		for (int k = 0; k < 4; k++) diceFaceUp[k] = Random.Range(1, 7);
		CalcDice();

		int[] vsMob = { 0, 0, 3, 1, 2, 4 };
		modifplayer = modif_PlayerDamages + (GlobalData.MOB_TYPE >= 1 && GlobalData.MOB_TYPE <= 5 ? modif_PlayerVsType[vsMob[GlobalData.MOB_TYPE]] : 0);
		modifplayer -= modif_MobParade ? 80 : modif_MobSuperParade ? 100 : 0;
		modifmob = modif_MobDamages + modif_MobVsType[GlobalData.PLAYER_CLASSNUM];
		modifmob -= modif_PlayerParade ? 80 : modif_PlayerSuperParade ? 100 : 0;
		mobdamages = Blow(GlobalData.PLAYER_ATTACK_TOTAL, GlobalData.MOB_DEFENSE_TOTAL, modifplayer);
		// a magical monster ignores the hero's defense bonus
		playerdamages = Blow(GlobalData.MOB_ATTACK_TOTAL, GlobalData.MOB_TYPE == 3 ? GlobalData.PLAYER_DEFENSE : GlobalData.PLAYER_DEFENSE_TOTAL, modifmob);

		if (GlobalData.MOB_TYPE == 2) {
			// a vampiric monster drinks what it takes
			int leech = Mathf.RoundToInt(GlobalData.MOB_REALLEVEL * 1.2f / diviseur);
			playerdamages += leech;
			GlobalData.MOB_LIFE += leech;
		}
		if (firstDamage) Afflict();
		GlobalData.MOB_LIFE -= mobdamages;
		GlobalData.statTotalDamages += mobdamages;
		if ((GlobalData.FirstStrike || modif_FirstStrike) && GlobalData.MOB_LIFE <= 0) playerdamages = 0;
		GlobalData.PLAYER_LIFE -= playerdamages;
		GlobalData.statTotalReceive += playerdamages;
		if (modif_healinfight) GlobalData.PLAYER_LIFE = Mathf.Min(GlobalData.PLAYER_LIFEMAX, GlobalData.PLAYER_LIFE + Mathf.RoundToInt(GlobalData.PLAYER_LIFEMAX * 0.25f));
		if (playerdamages > 0) ModifLife(-playerdamages, GlobalData.MOB_TYPE + 1);
		if (GlobalData.PLAYER_LIFE <= 0) GlobalData.KillType = 1;
		UIManagerROGUE.Instance.ShowMobDamages(mobdamages);
		UIManagerROGUE.Instance.ShowPlayerDamages(playerdamages);
		UIManagerROGUE.Instance.UpdateMobStats();
		UIManagerROGUE.Instance.UpdateCombatBar();
		UIManagerROGUE.Instance.UpdatePlayerStats();
		if (GlobalData.PLAYER_LIFE <= 0) EndFight();
		else if (GlobalData.MOB_LIFE <= 0) KillTheMob();
	}

	/// <summary>
	/// The first blow of an undead or a demon weakens the hero (2 attack steps, 1 when resisting),
	/// of a poisonous monster or a demon poisons; a vaccine or an antidote in hand is spent instead.
	/// </summary>
	void Afflict() {
		firstDamage = false;
		int t = GlobalData.MOB_TYPE;
		if ((t == 5 || t == 9) && GlobalData.POWER_Vaccine) GlobalData.POWER_Vaccine = false;
		else if (t == 5 || t == 9) {
			GlobalData.WEAKNESS_FORCE++;
			GlobalData.PLAYER_ATTACK_BONUS -= GlobalData.ResistWeakness ? 1 : 2;
			ShowUpgradePlayer();
			UIManagerROGUE.Instance.WeaknessMalus();
		}
		if ((t == 4 || t == 9) && GlobalData.POWER_Antidote) GlobalData.POWER_Antidote = false;
		else if (t == 4 || t == 9) {
			GlobalData.POISON_POWER = Mathf.Max(GlobalData.POISON_POWER, LevelData.DamagePoison[(GlobalData.DUNGEON_MINIZONE - 1) * 3 + GlobalData.MOB_RANK - 1]);
			GlobalData.isPoisoned = true;
			GlobalData.POISON_FORCE++;
			GlobalData.POISON_ROUND = GlobalData.NbRoundPoison;
			UIManagerROGUE.Instance.PoisonMalus();
		}
		placeBackMini();
		initFace();
	}

	// attack against defense, moved by a percentage, never under a tenth of the attack
	static int Blow(int attack, int defense, int percent) {
		int d = attack - defense;
		d += Mathf.RoundToInt(percent * d / 100f);
		return Mathf.Max(d, Mathf.CeilToInt(attack / 10f));
	}

	void EndFight() {
		inFight = cantRun = attackClicked = UIManagerRPG.inFight = false;
		firstHit = true;
		activeMob = null;
		initFace();
	}

	/// <summary>
	/// The monster dies: it counts in the run's statistics, its cells are freed, the hero gains
	/// experience (30 x level per level), and the floor is won with its boss dead or no monster left.
	/// </summary>
	void KillTheMob() {
		MonsterR mob = listMonsters[numMob];
		AudioController.Play("MobDie");
		GlobalData.statMobKilled[mob.mobType]++;
		int size = mob.mobType >= 8 && mob.isBoss ? 2 : 1;
		for (int dx = 0; dx < size; dx++)
			for (int dy = 0; dy < size; dy++) {
				LevelData.dataObjectsLayer[mob.locX + dx, mob.locY + dy] = "0-0-0-1-0-0-0-0";
				world.MarkPosition(new Point3D(mob.locX + dx, mob.locY + dy, 0), false);
			}
		Destroy(mob.mob);
		listMonsters.RemoveAt(numMob);
		GlobalData.MOB_LIFE = 0;
		GlobalData.PLAYER_XP += 10 * Mathf.Max(1, GlobalData.MOB_REALLEVEL);
		while (GlobalData.PLAYER_XP >= GlobalData.PLAYER_XPTOLEVEL) {
			GlobalData.PLAYER_XP -= GlobalData.PLAYER_XPTOLEVEL;
			GlobalData.PLAYER_LEVEL++;
			GlobalData.PLAYER_XPTOLEVEL = 30 * GlobalData.PLAYER_LEVEL;
			GlobalData.PLAYER_LIFEMAX += 10;
			GlobalData.PLAYER_LIFE = GlobalData.PLAYER_LIFEMAX;
			GlobalData.PLAYER_ATTACK += 2;
			GlobalData.PLAYER_DEFENSE++;
			SetMinizone();
			AudioController.Play("LevelUp");
			InitLevelPlayer();
		}
		ShowUpgradePlayer();
		EndFight();
		if (mob.isBoss || listMonsters.Count == 0) UIManagerROGUE.Instance.WinLevel();
	}
	#endregion

	#region Powers
	// The mob at (x, y) when it stands in the hero's row or column with only empty, lit floor
	// between; dx, dy the step from the hero toward it.
	MonsterR InLine(int x, int y, out int dx, out int dy) {
		MonsterR m = listMonsters.Find(o => o.locX == x && o.locY == y);
		dx = System.Math.Sign(x - GlobalData.PlayerPosX); dy = System.Math.Sign(y - GlobalData.PlayerPosY);
		if (m == null || (dx != 0 && dy != 0) || (dx == 0 && dy == 0)) return null;
		for (int cx = GlobalData.PlayerPosX + dx, cy = GlobalData.PlayerPosY + dy; cx != x || cy != y; cx += dx, cy += dy)
			if (!FreeCell(cx, cy)) return null;
		return m;
	}

	static bool FreeCell(int x, int y) {
		// an empty cell as the level file has it ("0-0-0-1") or as the board leaves it (8 fields)
		return LevelData.dataObjectsLayer[x, y].StartsWith("0-") && !LevelData.dataDarksLayer[x, y] && !LevelData.dataTilesLayer[x, y];
	}

	/// <summary>Shield rush: the hero charges up to the monster in line and throws it back.</summary>
	void ResolveShieldRush(int mobAtX, int mobAtY) {
		int dx, dy;
		if (InLine(mobAtX, mobAtY, out dx, out dy) == null) { AudioController.Play("NotGood"); return; }
		if (mobAtX - dx != GlobalData.PlayerPosX || mobAtY - dy != GlobalData.PlayerPosY) movePosition(mobAtX - dx, mobAtY - dy);
		if (inFight) EndFight();
		ResolveRepulse(mobAtX, mobAtY);
	}

	/// <summary>Tumble: the hero rolls past the monster in line onto the free cell behind it.</summary>
	void ResolveTumble(int mobAtX, int mobAtY) {
		int dx, dy;
		if (InLine(mobAtX, mobAtY, out dx, out dy) == null || !FreeCell(mobAtX + dx, mobAtY + dy)) { AudioController.Play("NotGood"); return; }
		if (inFight) { listMonsters[numMob].mobStatus.SetActive(true); EndFight(); }
		movePosition(mobAtX + dx, mobAtY + dy);
		AudioController.Play("PowerSpell");
		ResetPower();
	}

	/// <summary>Reincarnate: the monster turns into another of the six common kinds.</summary>
	void ResolveReincarnate(int mobAtX, int mobAtY) {
		MonsterR m = listMonsters.Find(o => o.locX == mobAtX && o.locY == mobAtY);
		if (m == null) { AudioController.Play("NotGood"); return; }
		AudioController.Play("Benediction2");
		int pick;
		do pick = Random.Range(0, 6); while (pick == m.mobType);
		m.mobType = pick;
		testValues(mobAtX, mobAtY);
		values[1] = pick;
		LevelData.dataObjectsLayer[mobAtX, mobAtY] = "MOB-" + string.Join("-", System.Array.ConvertAll(values, v => v.ToString()), 1, 7);
		if (inFight) GlobalData.MOB_TYPE = pick;
		ResetPower();
	}
	#endregion

	#region Random floor
	// A common kind (0-5) is drawn again; hidden, dragon and demon keep theirs.
	int randomType(int type) { return type < 6 ? Random.Range(0, 6) : type; }

	// Monsters grow 20 levels a minizone.
	int randomLevel(int level) { return level + (GlobalData.DUNGEON_MINIZONE - 1) * 20; }

	/// <summary>
	/// Rarity 1..12: three stairs in each of the four dice rarities, common most often
	/// (55% common, 25% uncommon, 15% rare, 5% epic).
	/// </summary>
	int randomRank(int rarity) {
		int r = Random.Range(0, 100);
		return (r < 55 ? 0 : r < 80 ? 1 : r < 95 ? 2 : 3) * 3 + Random.Range(1, 4);
	}

	/// <summary>The monster's dice rarity 0..3 from its rarity roll (values[6]), shown as its tint.</summary>
	void TestRarity(GameObject mob, int level) {
		mobRarity = Mathf.Clamp((values[6] - 1) / 3, 0, 3);
		mob.GetComponent<tk2dSprite>().color = activeMobColor[mobRarity];
	}

	/// <summary>The monster's level in red digits on its prefab's number sprites.</summary>
	void UpdateRedNumbers(GameObject mob, int level, int type) {
		tk2dSprite[] digits = mob.GetComponentsInChildren<tk2dSprite>();
		string lv = level.ToString();
		for (int k = 0; k < lv.Length && k + 1 < digits.Length; k++)
			digits[k + 1].spriteId = digits[k + 1].GetSpriteIdByName("RedNumber" + lv[k]);
	}
	#endregion

	#region Board effects
	void DrawFireWalls(int x, int y, int valueWall) {
		DrawWalls(x, y, valueWall);
		GameObject piece = GameObject.Find("wall" + valueWall + "_" + x + "_" + y);
		if (piece != null) fireLayer[x, y] = piece;
	}

	/// <summary>The green number of the life a revealed cell gave back.</summary>
	void ModifLifeTile(int x, int y) {
		GameObject n = Instantiate(GameData.inBoardPrefabs[5], new Vector3(x * 64, y * 64, -10f), transform.rotation) as GameObject;
		n.name = "healNumber";
		Destroy(n, 1f);
	}

	void PlaceEffect(int effect) {
		Vector3 at = player.transform.position;
		Destroy(Instantiate(GameData.effectsPrefabs[effect], new Vector3(at.x, at.y, -6f), transform.rotation), 1f);
	}

	void GoTeleport(int pad) {
		PlaceEffect(10);
		movePosition(teleportCoord[pad, 0], teleportCoord[pad, 1]);
	}

	/// <summary>Each step while burning costs the zone's fire damage; the fire dies out after its rounds.</summary>
	void TestFire(int steps) {
		for (int k = 0; k < steps && GlobalData.isOnFire > 0; k++) {
			int burn = LevelData.DamageFire[GlobalData.DUNGEON_MINIZONE - 1, 1];
			GlobalData.PLAYER_LIFE -= burn;
			GlobalData.statTotalReceive += burn;
			ModifLife(-burn, -1);
			if (GlobalData.PLAYER_LIFE <= 0) GlobalData.KillType = 4;
			if (--GlobalData.isOnFire == 0) fireOffPlayer();
		}
		UIManagerROGUE.Instance.UpdateLife();
		UIManagerROGUE.Instance.UpdateLifeBar();
	}

	void fireOffPlayer() {
		if (GlobalData.isOnFire != 0 || flameOn) AudioController.Play("FireOff");
		GlobalData.isOnFire = 0;
		flameOn = false;
		animatedFlame.SetActive(false);
		effectFire.SetActive(false);
	}

	/// <summary>The hero's tint: green when poisoned, red when weakened, else white; the shadow in the die's rarity.</summary>
	void ColorRarityPlayer() {
		if (player == null) return;
		player.GetComponent<tk2dSprite>().color = GlobalData.POISON_FORCE > 0 ? new Color(0.3f, 1, 0.3f, 1) : GlobalData.WEAKNESS_FORCE > 0 ? new Color(1, 0.3f, 0.3f, 1) : Color.white;
		Dice d = GameRPGData.playerDice[GlobalData.diceChosen];
		if (ombre != null && d != null) ombre.color = activeMobColor[d.rarity];
		initFace();
	}

	/// <summary>The hero's portrait: 0 calm, 1 fighting, 2 poisoned, 3 weakened, 4/5 fighting so.</summary>
	void initFace() {
		int mood = GlobalData.POISON_FORCE > 0 ? 2 : GlobalData.WEAKNESS_FORCE > 0 ? 3 : 0;
		if (inFight) mood = mood == 0 ? 1 : mood + 2;
		UIManagerROGUE.Instance.ShowFace(mood);
	}

	/// <summary>The board zoom: 64 pixels a cell at scale 1, less zoomed out.</summary>
	void ChangeRatio(float ratio) {
		currentRatio = ratio;
		pixelSize = 64f / ratio;
		camSprite.GetComponentInChildren<AlignedCamera>().scale = ratio / 64f;
	}

	/// <summary>Keeps the camera on the hero after a move.</summary>
	void MoveCam() { CenterCamera(GlobalData.PlayerPosX, GlobalData.PlayerPosY); }

	IEnumerator MoveToPosition(Vector3 newPosition, float time) {
		Vector3 from = camSprite.transform.position;
		for (float t = 0; t < time; t += Time.deltaTime) {
			camSprite.transform.position = Vector3.Lerp(from, newPosition, t / time);
			yield return null;
		}
		camSprite.transform.position = newPosition;
	}
	#endregion
}
