/*
 * Sets up a dungeon level scene and the grid used for pathfinding. Awake publishes the instance
 * and marks the game as a puzzle. Start blocks input, starts audio, and resets the run through
 * InitNumbers. It then builds the level from text or reloads a save point, instantiates the
 * layers, and places the camera according to screen height and dungeon size. InitNumbers must run
 * before the layers are built, because it sets ROWS and COLUMNS, reallocates the LevelData grids
 * and rebuilds world. InitDarks then creates the dark tiles and marks every blocked cell in world;
 * most other state is shared through the static GlobalData and LevelData.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GameManager : MonoBehaviour {

	// Public editableですわよ～
	public GameObject fondcarreau;
	public GameObject ombrecarreau;
	public tk2dUIToggleButton cursoreffect;
	public tk2dUIToggleButton showfightdetails;
	public GameObject effectFire;
	public GameObject effectDragonFire;
	public tk2dTextMesh effectFireTxt;
	public tk2dTextMesh effectDragonFireTxt;
	public GameObject CursorParticle;
	public GameObject fondNoirTotal;
	/// <summary>
	/// Indexed by infoCompteur; on the first-level help path Start resets the counter to 0 and
	/// activates element 0, so the array needs at least one entry there.
	/// </summary>
	public GameObject[] infoSpot;

	private int test;
	private int infoCompteur;
	private bool inFight;

	public GameObject mainMenuIntro;
	public GameObject mainMenuOnline;
	private bool mainMenuOn;
	public Texture[] cursorTextures = new Texture[2];
	private bool flameOn;

	public tk2dTextMesh txtStyle;
	public tk2dSprite icoStyle;
	public tk2dUIScrollbar soundSlide;
	public tk2dUIScrollbar musicSlide;
	public GameObject showshortcuts;

	public Texture2D cursorImage;
	public tk2dTextMesh textGoMain;
	private bool randomLoaded;
	public tk2dSprite playerFace;
	/// <summary>
	/// 36 by 32 is the largest grid InitNumbers sets (DUNGEON_SIZE 3 gives 36 columns and 32 rows),
	/// so these [column,row] arrays fit every size; floorLayer is one larger in each dimension.
	/// </summary>
	public GameObject[,] tilesLayer = new GameObject[36,32];
	public GameObject[,] fireLayer = new GameObject[36,32];
	public GameObject[,] floorLayer = new GameObject[37,33];
	public GameObject[,] objectsLayer = new GameObject[36,32];
	public GameObject[,] darksLayer = new GameObject[36,32];
	/// <summary>
	/// Assigned in Awake and read through Instance; it stays null until an Awake has run, and the
	/// latest Awake to run overwrites it.
	/// </summary>
	private static GameManager instance;


	// Private variables
	private string detectedBefore = "empty";
	private string firsttwo = "";
	private int plusB;
	private bool attackClicked;
	private int counterlife = 1;
	private int countermob = 1;
	private float CalculZ;
	private int maxlevelmob;
	private int playerdamages;
	private bool nothurt = true;
	public GameObject daggers;
	private float pixelSize = 1.0f;

	// NUMBERS WHEN HURT (HITS)
	private string numberName = "lifeNumber";
	private string numberName2 = "lifeBonus";
	private int[] numiRedNumbers = new int[11];
	private string numberNameMob = "lifeNumberMob";
	private string hitPlayerName = "hitPlayer";
	private string hitMobName = "hitMob";
	private int toMoveNumbers;

	private float modifX;
	private float modifY;
	private float xLimit;
	private float yLimit;
	private float xMod;
	private float yMod;
	private int UIRatio;
	private int UIRatio2;



	private List<string> toReplace = new List<string> ();
	private List<int> toReplaceX = new List<int> ();
	private List<int> toReplaceY = new List<int> ();


	//FOND CARREAU (OMBRE)
	private float fondCarreauX;
	private float fondCarreauY;

	private float timeLerped;

	private float smoothMove = 0.1f;
	private Vector3 newCamPosition;

	// animated flame
	private GameObject animatedFlame;

	// GameObject relié à un script, toujours accessible
	private GameObject gameM;
	private GameObject cursor;
	private GameObject toMove;
	private GameObject player;
	private tk2dSprite ombre;
	private GameObject playerlevel;
	private GameObject activeMob;
	private GameObject detectedObject;
	private GameObject activeSound;
	private GameObject activeSound2;
	private GameObject hitPlayer;
	private GameObject hitMob;
	private GameObject playerLifeBar;
	private GameObject playerManaBar;
	private GameObject levelName;
	private GameObject levelDescription;
	private GameObject mobLifeBar;

	private string sex;

	public GameObject camSprite;
	public GameObject camUI;

	private Transform camera;


	// Péripheriques d'input
	private float bougeX = 0f;
	private float bougeY = 0f;


	private static System.Random rand = new System.Random ();

	// Variables de setting pour les données pré-générées
	private bool firstFireDamages;
	private bool twosounds;
	/// <summary>
	/// Static input locks shared by every script; Start sets cantClick and cantHitKey to true and
	/// schedules CanGO one second later.
	/// </summary>
	public static bool cantClick=false;
	public static bool cantHitKey=false;
	public static bool cantRun=false;


	private bool mobInWall;


	//temporaire
	private float xFactor = 32f;
	private float xScale = 1f;

	private Vector3 mousePos;
	private float posX;
	private float posY;
	private float mouseX;
	private float mouseY;

	private float tomodX;
	private float tomodY;

	private float currentRatio;
	/// <summary>
	/// Six rows of two ints; InitNumbers replaces it with a fresh zeroed array at each start.
	/// </summary>
	private int[,] teleportCoord = new int[6,2];
	private bool firstHit = true;

	private bool firstDamage;

	private bool teleport1A;
	private bool teleport1B;
	private bool teleport2A;
	private bool teleport2B;
	private bool teleport3A;
	private bool teleport3B;

	private char[] chArray = new char[] {'-'};
	/// <summary>
	/// InitDarks reads indexValues2[0] as a cell type ("MOB", "WALL", "ITEM") and values2[1] as a
	/// number right after calling testValues2 for that cell.
	/// </summary>
	private string[] indexValues = new string[4];
	private string[] indexValues2 = new string[4];
	private string[] indexTest = new string[4];
	private int[] values = new int[4];
	private int[] values2 = new int[4];

	// DebugPath
	private tk2dSprite script = null;
	private tk2dSprite[] multiScript;
	private tk2dSprite[] multiScript2;
	private tk2dSprite[] multiScriptLife;
	private tk2dSprite[] multiScriptLife2;
	private tk2dSprite[] multiScriptLifeMob;
	private SearchNode pathFound = null;
	private List<int> aPathX = new List<int>();
	private List<int> aPathY = new List<int>();
	private List<int> aDir = new List<int>();
	private List<int> aMobX = new List<int>();
	private List<int> aMobY = new List<int>();
	private int oldPos = 0;
	private int actualPos = 0;
	private int numPrefab;
	
	private int dontGo;
	private int dontGo2;

	private int[,,] numIDFace = new int[,,] 
	{{{9,26,31,34,43,50}, {3,19,25,32,45,57}},
	 {{5,41,42,37,48,53}, {0,38,40,39,55,49}},
	 {{4,13,23,15,54,52}, {8,35,22,24,56,44}},
	 {{2,33,16,14,47,51}, {7,18,28,27,46,58}},
	 {{1,21,17,20,61,62}, {6,36,30,29,59,60}}};

	/// <summary>
	/// Built here with whatever ROWS and COLUMNS held beforehand, then replaced in InitNumbers once
	/// the dungeon size has set them, so InitDarks marks cells on the resized grid.
	/// </summary>
	World world = new World (GlobalData.COLUMNS,GlobalData.ROWS,1);

	public void Awake()
	{
		instance=this; // pour y avoir accès n'importe quand
		GlobalData.GameState = "PUZZLE";
		// Computed once from the screen size; a 1280 by 800 screen gives 1024 and 715.
		dontGo=Screen.width-256;
		dontGo2=Screen.height-85;
	}

	void Start () {
		cantClick = true;
		cantHitKey = true;
		// Invoke looks the method up by its string name, so renaming CanGO without updating this
		// string silently stops the call.
		Invoke ("CanGO", 1);
		AudioController.PlayMusic ("MusicLevel");
		AudioController.SetCategoryVolume ("Music", GlobalData.MusicVolume);
		AudioController.SetCategoryVolume ("SFX", GlobalData.SoundVolume);
		// A save point survives only when the scene is being reloaded from it.
		if(GlobalData.ReloadSavePoint == false)
		{
			GlobalData.ExistSavePoint = false;
		}

		Cursor.SetCursor (cursorImage, new Vector2 (0, 0), CursorMode.Auto);
		if (GlobalData.GameMode == "EDITOR") 
		{
			textGoMain.text = "EDITOR";
			textGoMain.Commit();
		}

		GlobalData.questionAsk = false;
		cantRun= false;
		aPathX = new List<int>();
		aPathY = new List<int>();
		aDir = new List<int>();
		aMobX = new List<int>();
		aMobY = new List<int>();
		mainMenuOn = false;
		mainMenuIntro.SetActive (false);
		ZeroAll ();
		if (GlobalData.PLAYER_CLASSNUM != 4) 
		{
			daggers.SetActive(false);
		}
		// Must come before the level parsing below: InitNumbers allocates the empty LevelData
		// arrays that ConvertStringToLevelArrays fills, and running it afterwards would discard
		// the parsed level.
		InitNumbers ();

		timeLerped = 0f;

		// Gravity has no x or y component and points along +z with strength 1000, the depth axis
		// of this 2D board.
		Physics.gravity = new Vector3 (0f, 0f, 1000f);


		LevelData.LoadLevelResources ();
		LevelData.LoadResources ();
		LevelData.InitMobsData ();
		if(GlobalData.ReloadSavePoint == false)
		{
			// A new level is parsed from dungeonLayersTXT into the tile, special-tile, random and
			// object arrays; the reload branch gets its data from LoadLevelo.LoadPoint instead.
			LevelData.ConvertStringToLevelArrays (GlobalData.dungeonLayersTXT, LevelData.dataTilesLayer, LevelData.dataSpecialTilesLayer,LevelData.dataRandomLayer, LevelData.dataObjectsLayer);
			LevelData.InitDarkLayers ();
			InitDarks ();
			InitTiles();
			InitObjects ();
			// GameObject.Find returns null for a missing or inactive object, and the lines below
			// dereference levelName and levelDescription, so the scene must contain these names.
			cursor = GameObject.Find ("Selector");
			gameM = GameObject.Find ("GAMEMANAGER");
			player = GameObject.Find ("player");
			levelName = GameObject.Find ("LevelName");
			levelDescription = GameObject.Find ("LevelDescription");
			levelName.GetComponent<tk2dTextMesh> ().text = GlobalData.DUNGEON_NAME;
			levelName.GetComponent<tk2dTextMesh> ().Commit ();
			levelDescription.GetComponent<tk2dTextMesh> ().text = GlobalData.DUNGEON_COMMENT;
			levelDescription.GetComponent<tk2dTextMesh> ().Commit ();
		}
		else
		{
			LoadLevelo.LoadPoint();
			InitDarks ();
			InitTiles();
			InitObjects ();
			cursor = GameObject.Find ("Selector");
			gameM = GameObject.Find ("GAMEMANAGER");
			player = GameObject.Find ("player");
			levelName = GameObject.Find ("LevelName");
			levelDescription = GameObject.Find ("LevelDescription");
			GameObject fondNoir = GameObject.Find("FondNoir");
			// On reload the intro title, description and black backdrop are destroyed; the
			// first-level help code further down touches levelName only when not reloading.
			Destroy(levelName);
			Destroy(levelDescription);
			Destroy(fondNoir);
			ShowUpgradePlayer();
		}
		playerLifeBar = GameObject.Find ("PlayerLifeBar");
		playerManaBar = GameObject.Find ("PlayerManaBar");


		float yTilesLength = GlobalData.ROWS * 64f;
		//hauteur de l'écran :
		float yScreenSize = Screen.height;

		GlobalData.Religious = true; // remise à 0 de l'afficheur de Religion.


		// Choix du niveau en fonction a taille voulue.
		switch (GlobalData.DUNGEON_SIZE) {
		case 1:
			fondCarreauX = 1280;
			fondCarreauY = 992;
			fondcarreau.transform.localScale = new Vector3(fondCarreauX,fondCarreauY,1);
			break;
			
		case 2:
			fondCarreauX = 1920;
			fondCarreauY = 1632;
			fondcarreau.transform.localScale = new Vector3(fondCarreauX,fondCarreauY,1);
			break;
			
		case 3:
			fondCarreauX = 2560;
			fondCarreauY = 2272;
			fondcarreau.transform.localScale = new Vector3(fondCarreauX,fondCarreauY,1);
			break;
			
		}
		GlobalData.questionAsk = false;



		float border = 128;
		AlignedCamera alignedCamera;
		// Screens at least 768 high center the whole grid. At 1920 by 1080 with 16 by 12 tiles,
		// the margins are 448 and 156, rounded up to multiples of 64 as 448 and 192, giving a
		// camera position of (-320, -192, -500) after the 128 border.
		if (Screen.height >= 768) {
			if (Screen.width > 1024) 
			{
				// Wider screens turn off automatic scaling for the first resolution override of
				// the UI camera.
				camUI.GetComponent<tk2dCamera> ().resolutionOverride [0].autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.None;
			}
			// yDontUse holds the horizontal margin and xDontUse the vertical one, and they feed
			// tomodX and tomodY in that order.
			float yDontUse = (Screen.width - (GlobalData.COLUMNS * 64f)) / 2f;
			float xDontUse = (Screen.height - (GlobalData.ROWS * 64f)) / 2f;
			tomodX = Mathf.CeilToInt (yDontUse / 64) * 64;
			tomodY = Mathf.CeilToInt (xDontUse / 64) * 64;
			alignedCamera = camSprite.GetComponentInChildren<AlignedCamera>();
			camSprite.transform.position = new Vector3(-tomodX+border, -tomodY, -500);
			newCamPosition = new Vector3(-tomodX+border, -tomodY, -500);

			StartCoroutine(MoveToPosition(newCamPosition, smoothMove));
			// Full zoom: ratio 64, camera scale 1 and pixel size 1; this branch calls CenterCamera
			// before ChangeRatio, the small-screen branch the other way round.
			currentRatio = 64f;
			GlobalData.zoomState = 0;
			alignedCamera.scale = 1;
			pixelSize = 1.0f;
			UIRatio = 128;
			UIRatio2 = 384;
			CenterCamera(GlobalData.PlayerPosX, GlobalData.PlayerPosY);
			ChangeRatio (currentRatio);
			StartCoroutine(WaitForCamera());
		} 
			else if (Screen.height < 768) {
			// Short screens center on the player instead. With PlayerPosX 10 on a 1024-wide
			// screen, tomodX is -(640 - 512) = -128, which stays -128 after rounding, and the
			// camera x is 128 + 128 = 256. CeilToInt rounds negatives toward zero, so -100 becomes
			// -64.
			tomodX = -(GlobalData.PlayerPosX * 64f - Screen.width / 2f );
			tomodY = -(GlobalData.PlayerPosY * 64f - Screen.height / 2f );

			tomodX = Mathf.CeilToInt (tomodX / 64) * 64;
			tomodY = Mathf.CeilToInt (tomodY / 64) * 64;
			alignedCamera = camSprite.GetComponentInChildren<AlignedCamera>();
			camSprite.transform.position = new Vector3(-tomodX+border, -tomodY, -500);
			newCamPosition = new Vector3(-tomodX+border, -tomodY, -500);
			StartCoroutine(MoveToPosition(newCamPosition, smoothMove));
			// Reduced zoom: ratio 42, camera scale 0.75, and pixel size 1.333, roughly the inverse
			// of that scale.
			currentRatio = 42;
			GlobalData.zoomState = 1;
			alignedCamera.scale = 0.75f;
			pixelSize = 1.333f;
			UIRatio = 96;
			UIRatio2 = 296;
			ChangeRatio (currentRatio);
			CenterCamera(GlobalData.PlayerPosX, GlobalData.PlayerPosY);
			StartCoroutine(WaitForCamera());

		}
		if (GlobalData.levelToLoad == "NextRandom") {
			// A randomly generated level is stored under "OnlineLevel", and levelToLoad is
			// switched to that name so later code refers to the saved copy.
			SaveLevel.SaveLevelToPrefs("OnlineLevel");
			GlobalData.levelToLoad = "OnlineLevel";
		}

		// Chargement de la flamme animée
		animatedFlame = GameObject.Find ("AnimatedFlame");
		animatedFlame.SetActive (false);

		// Chargement du personnage
		InitLevelPlayer ();


		flameOn = false;
		if (GlobalData.isOnFire != 0) {
			animatedFlame.SetActive (true);
			flameOn = true;
			effectFire.SetActive (true);
			// Shows fire damage from row DUNGEON_ZONE - 1, column 1 of DamageFire, so DUNGEON_ZONE
			// must be at least 1.
			effectFireTxt.text = "" + LevelData.DamageFire [GlobalData.DUNGEON_ZONE - 1, 1];
			effectFireTxt.Commit ();
		}
		ShowUpgradePlayer ();
		// The first-level help appears only for "Level 1" when not reloading and not in LISTLEVELS
		// mode. It blocks running, keys and clicks, darkens the screen, hides the title and shows
		// the first info spot.
		if (GlobalData.levelToLoad == "Level 1" & GlobalData.ReloadSavePoint == false && GlobalData.GameMode != "LISTLEVELS") 
		{
			GlobalData.firstTimeHelp[1] = false;
			GlobalData.questionAsk = true;
			cantRun= true;
			cantHitKey = true;
			cantClick = true;
			fondNoirTotal.SetActive (true);
			levelName.SetActive (false);
			levelDescription.SetActive (false);
			infoCompteur = 0;
			infoSpot [infoCompteur].SetActive (true);
		}
		initFace ();
	}



	//Set des variables important de jeu, remet à 0 lorsque les jeux recommencent.
	private void InitNumbers()
	{

		// Zeroes the three key counters in place; the array is replaced by a new one further down.
		GlobalData.doorsKey [0] = 0;
		GlobalData.doorsKey [1] = 0;
		GlobalData.doorsKey [2] = 0;
		teleportCoord = new int[6,2];

		// numiRedNumbers contient les positions des 11 nombres de l'animation sur game-design-bcd-ia
		// se reporter à cette img pour comprendre le chiffrage
			numiRedNumbers [0] = 42;
			numiRedNumbers [1] = 13;
			numiRedNumbers [2] = 5;
			numiRedNumbers [3] = 4;
			numiRedNumbers [4] = 26;
			numiRedNumbers [5] = 15;
			numiRedNumbers [6] = 11;
			numiRedNumbers [7] = 0;
			numiRedNumbers [8] = 30;
			numiRedNumbers [9] = 2;
			numiRedNumbers [10] = 40;


		GlobalData.isOnFire = 0;

		// Sex du joueur en chaine de caractere pour etre appellé dans le menu de création./
		if (GlobalData.PLAYER_GENDER == "Female") 
		{
			// Any gender string other than "Female" or "Male" leaves sex unchanged, which is null
			// on a first start.
			sex = "f";
		} 
		else if (GlobalData.PLAYER_GENDER == "Male") 
		{
			sex = "";

		}

		// Class 4 gets 6 poison rounds and every other class 12; Start also keeps daggers active
		// only for class 4.
		if (GlobalData.PLAYER_CLASSNUM == 4) {
			GlobalData.NbRoundPoison = 6;
		} else {
			GlobalData.NbRoundPoison = 12;
		}


		GlobalData.BonusEvasion = false;


		// Après modification des dimensions des niveaux, il faut remodifier les vairables indiquant ces dimensions (COLUMNS et ROWS);
		if (GlobalData.DUNGEON_SIZE == 1)
		{
			// Size 1 gives 16 by 12, size 2 gives 26 by 22 and size 3 gives 36 by 32; any other
			// size keeps the previous ROWS and COLUMNS.
			GlobalData.ROWS = 12;
			GlobalData.COLUMNS = 16;
		
		}else if (GlobalData.DUNGEON_SIZE == 2)
		{
			GlobalData.ROWS = 22;
			GlobalData.COLUMNS = 26;
		}else if (GlobalData.DUNGEON_SIZE == 3)
		{
			GlobalData.ROWS = 32;
			GlobalData.COLUMNS = 36;
		}

		GlobalData.doorsKey = new int[3];
		// ON REDEFINI LES VARIABLES DE LA TAILLE DES LAYERS MAX

			LevelData.dataTilesLayer = new bool[36, 32];
			// The data and object grids are always allocated at the largest size; loops stay
			// inside COLUMNS and ROWS, so smaller dungeons use only the lower corner.
			LevelData.dataObjectsLayer = new string[36, 32];
			LevelData.dataDarksLayer = new bool[36, 32];
			LevelData.dataFullLayer = new bool[36, 32];
			LevelData.dataSpecialTilesLayer = new int[36,32];
			tilesLayer = new GameObject[36,32];
			objectsLayer = new GameObject[36,32];
			darksLayer = new GameObject[36,32];
		
		// Set de l hp des pnj et mobs du jeu.
		LevelData.mobHP = new int[10, GlobalData.BOSSLEVEL];
		// Ten rows by BOSSLEVEL columns, so GlobalData.BOSSLEVEL must already be set and positive.
		LevelData.mobATT = new int[10, GlobalData.BOSSLEVEL];
		LevelData.mobDEF = new int[10, GlobalData.BOSSLEVEL];






		GlobalData.PLAYER_XP = 0;
		// The starting level is 1 + (zone - 1) * 20, and the XP needed is 30 times that: zone 1
		// gives level 1 and 30 XP, zone 2 gives level 21 and 630, zone 3 gives level 41 and 1230.
		GlobalData.PLAYER_LEVEL = 1 + (GlobalData.DUNGEON_ZONE - 1) * 20;
		GlobalData.PLAYER_XPTOLEVEL = 30 * (1 + (GlobalData.DUNGEON_ZONE - 1) * 20);
		GlobalData.PLAYER_XPSURPLUS = 0;
		GlobalData.spellTaken = 0;
		GlobalData.chikenTaken = 0;
		GlobalData.manaTaken = 0;
		GlobalData.PLAYER_GOLD = 0;
		GlobalData.PLAYER_PIETY = 0;
		GlobalData.PLAYER_LEVEL = 1+((GlobalData.DUNGEON_ZONE-1)*20);
		GlobalData.PLAYER_ATTACK_BONUS = 0;
		GlobalData.PLAYER_DEFENSE_BONUS = 0;
		GlobalData.POISON_FORCE = 0;
		GlobalData.POISON_POWER = 0;
		GlobalData.WEAKNESS_FORCE = 0;
		GlobalData.isPoisoned = false;
		GlobalData.inReligion = false;
		GlobalData.WallSpell = false;
		GlobalData.IceSpell = false;
		GlobalData.LifeBonus = 0;
		GlobalData.ManaBonus = 0;
		GlobalData.ResistPoison = false;
		GlobalData.FirstStrike = false;
		GlobalData.ResistWeakness = false;
		GlobalData.FirstStrike = false;
		GlobalData.BonusEvasion = false;
		GlobalData.BonusRestoreLife = false;
		GlobalData.BonusPlant = false;
		GlobalData.BonusEarth = false;
		GlobalData.BonusWalls = false;
		GlobalData.BonusUndead = false;
		GlobalData.BonusLifeAfterFight = false;
		GlobalData.BonusMana = false;
		GlobalData.BonusSpell = false;
		GlobalData.BonusDamages = false;
		GlobalData.ReflectDamages = false;
		GlobalData.BonusPoison = false;
		GlobalData.BonusEvade = false;
		GlobalData.BonusBlind = false;
		GlobalData.BenedictionChosen = 0;
		GlobalData.MobDetected = false;
		GlobalData.inReligion = false;
		GlobalData.Religious = false;
		GlobalData.MOB_ATTACK = 1;
		GlobalData.MOB_ATTACK_TOTAL = 1;
		GlobalData.MOB_ATTACK_BONUS = 0;
		GlobalData.MOB_ATTACK_MALUS = 0;
		GlobalData.MOB_DEFENSE = 1;
		GlobalData.MOB_DEFENSE_BONUS = 0;
		GlobalData.MOB_DEFENSE_TOTAL = 1;
		GlobalData.MOB_DEFENSE_MALUS = 0;
		GlobalData.buyItem1 = false;
		GlobalData.buyItem2 = false;
		GlobalData.buyItem3 = false;
		GlobalData.buyItem4 = false;
		GlobalData.deity1Bene1 = false;
		GlobalData.deity1Bene2 = false;
		GlobalData.deity2Bene1 = false;
		GlobalData.deity2Bene2 = false;


		// Recreated after ROWS and COLUMNS change, so earlier marks are dropped and the grid
		// matches the new size.
		world = new World (GlobalData.COLUMNS,GlobalData.ROWS,1); // POUR LE CALCUL DU PATHFINDER


	}

	// get/set statics
	public static GameManager Instance 
	{
		// Returns null until an Awake has assigned the instance.
		get { return instance; }
	}


	/// <summary>
	/// Walks each column, then each row, within COLUMNS and ROWS. It reads
	/// LevelData.dataDarksLayer, so InitNumbers and LevelData's dark layer setup must come first.
	/// </summary>
	public void InitDarks()
	{
		
		bool _dataWall;
		for(int i=0; i<GlobalData.COLUMNS; i++)
		{
			
			for(int j=0; j<GlobalData.ROWS; j++)
			{
								
				_dataWall = LevelData.dataDarksLayer[i,j];

				
				testValues2(i, j);


				
				// A dark cell becomes a copy of floorPrefabs[0] named dark_i_j at depth -5. Cell
				// (3,2) sits at (192,128), or at (188,132) in visualization mode 1, which shifts
				// it by (-4,+4). Every dark cell is marked blocked.
				if (_dataWall == true) //tile MUR invisible
				{
					darksLayer[i,j] = Instantiate(LevelData.floorPrefabs[0], base.transform.position, base.transform.rotation) as GameObject;
					darksLayer[i,j].name = "dark_"+i+"_"+j;
					if(GlobalData.VISUALIZATION_MODE == 1)
					{
						darksLayer[i,j].transform.position = new Vector3(i*64-4,j*64+4,-5);
						world.MarkPosition(new Point3D(i, j, 0), true);
					}
					else
					{
						darksLayer[i,j].transform.position = new Vector3(i*64,j*64,-5);
					}
					
					world.MarkPosition(new Point3D(i, j, 0), true);
				}
				else if (LevelData.dataTilesLayer[i,j] == true || indexValues2[0] == "MOB" || indexValues2[0] == "WALL" || (indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5)) || (indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15)))
				{
					// Non-dark cells are also blocked when they hold a solid tile, a MOB, a WALL,
					// or an ITEM with a value of 0 to 5 or 8 to 15. Items valued 6, 7, 16 or more,
					// or negative, stay walkable.
					world.MarkPosition(new Point3D(i, j, 0), true);
				}
			}
		}
	}
}
