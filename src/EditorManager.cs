/*
 * Sets up a Unity level-editor component for a new session. Awake resets the shared GlobalData
 * settings to editor defaults, finds scene objects by name while they are still active, loads
 * resources and builds the data layers, tiles and objects. It then fills lookup tables that turn
 * object, mob, type, size, zone, floor and mode selections into tk2d sprite ids, and picks a zoom
 * level and camera base position from the screen height. The fields hold the editor state that
 * other members of this partial class read and change after Awake. Unity calls Awake before Start,
 * so those tables and references are ready first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Security.Cryptography;

public partial class EditorManager : MonoBehaviour 
{
	private string secretKey = "YOUR_SECRET_KEY"; // Edit this value and make sure it's the same as the one stored on the server
	public string publishURL = "http://www.games-studio.example/paperdungeonsdatabase/publishmap.php?"; //be sure to add a ? to your url

	public Texture2D cursorImage;
	public GameObject fondcarreau;
	public GameObject fondNoir;
	bool createTiles=true;
	bool destroyTiles = false;
	bool placeMobs = false;
	bool placeObjs = false;
	public tk2dUITextInput publishInput;
	public GameObject loading;
	public GameObject myLoading;
	public GameObject mainMenuIntro;
	public GameObject mainMenuSave;
	public GameObject publishButton;
	public GameObject[] pencilPos;
	public GameObject[] eraserPos;
	GameObject positionFloor;
	GameObject positionPaper;
	GameObject positionZone;
	GameObject positionSize;
	GameObject positionMode;
	GameObject[] floorPos = new GameObject[2];
	GameObject[] paperPos = new GameObject[6];
	GameObject[] zonePos = new GameObject[4];
	GameObject[] sizePos = new GameObject[3];
	GameObject[] modePos = new GameObject[2];
	int dontGoX;
	int dontGoY;
	int lvlXpReached = 1;
	int lvlofBoss = 1;

	public GameObject publishPanel;
	public tk2dTextMesh infoPublish;
	public tk2dTextMesh textPublishMapName;
	public tk2dTextMesh textPublishMapDescription;
	public GameObject emptyQuestion;
	
	/// <summary>
	/// Sized from GlobalData.COLUMNS and ROWS as they stand when the component is created, which is
	/// before Awake sets them to 16 and 12. With 16 and 12 the size would be (16-2) × (12-2) = 140
	/// slots. X and Y are parallel arrays, so slot i of one pairs with slot i of the other.
	/// </summary>
	int[] availableTilesX = new int[(GlobalData.COLUMNS-2) * (GlobalData.ROWS-2)];
	int[] availableTilesY = new int[(GlobalData.COLUMNS-2) * (GlobalData.ROWS-2)];
	int dir = 1;
	int compte = 1;
	int randomPlace = 1;
	/// <summary>
	/// Scale of the UI for the screen height: 1, 0.75 or 0.5, set in Awake and used for dontGoX and
	/// dontGoY.
	/// </summary>
	float ratioUI = 1f;
	bool mainMenuOn = false;

	public tk2dTextMesh txtStyle;
	public tk2dSprite icoStyle;
	public tk2dUIScrollbar soundSlide;
	public tk2dUIScrollbar musicSlide;
	int xpReached = 0;
	int realLevelSelected = 1;
	
	int xtest;
	int ytest;
	
	int realdetectedLevel = 1;
	
	int styleto;
	int sizeto;
	int Sizetodo;
	int Typetodo;
	int Zonetodo;
	int Floortodo;
	int Modetodo;
	int zoneto;
	int modeto;
	int floorto;
	
	GameObject forcewall ;
	GameObject hardwall; 
	GameObject firewall ;
	GameObject watertile;
	
	GameObject bigforcewall ;
	GameObject bighardwall; 
	GameObject bigfirewall ;
	GameObject bigwatertile;
	
	float timeLerped;
	
	Color activeColor;
	float diviseur;
	private bool deplaceMode = true;
	
	/// <summary>
	/// Tiles and objects use 36 × 32 cells. The floor layer has one more cell each way, 37 × 33,
	/// and testLayer is twice that, 74 × 66.
	/// </summary>
	GameObject[,] tilesLayer = new GameObject[36, 32];
	public GameObject[,] floorLayer = new GameObject[37, 33];
	GameObject[,] objectsLayer = new GameObject[36, 32];
	GameObject[,] darksLayer = new GameObject[36, 32];
	bool[,] testLayer = new bool[74, 66];
	
	int tileToDraw = 1;
	bool redrawIcon;
	int activeButton;

	Color[] colorMobs = new Color[10];
	Color[] colorObjs = new Color[24];
	
	float smoothMove = 0.1f;
	
	float xFactor = 32;
	float xscale = 1f;
	string[] indexValues = new string[3];
	int[] values = new int[4];
	int maxMobType = 8;
	int maxObjType = 24;
	int baseLevelSelected = 1;
	int MobTierSelected = 1;
	/// <summary>
	/// These copy GlobalData when the component is created, before Awake resets DUNGEON_TYPE and
	/// DUNGEON_SIZE to 1, so they keep the values held at that moment.
	/// </summary>
	int dungeonTypeSelected = GlobalData.DUNGEON_TYPE;
	int dungeonSizeSelected = GlobalData.DUNGEON_SIZE;
	int maxLevel = 8;

	GameObject editorM;
	GameObject FondPencilSelector;
	GameObject FondEraserSelector;

	GameObject FondEraser1;
	GameObject FondEraser4;
	GameObject FondPencil1;
	GameObject FondPencil4;
	
	GameObject subButton;

	GameObject myQuestion;
		
	/// <summary>
	/// Indexed as [zone, variant, mob kind]: four zones, three variants and ten kinds, the same ten
	/// as colorMobs.
	/// </summary>
	int[,,] numiMob = new int[4, 3, 10];
	int[] mobLevels = new int[6];
	
	int[] numiObj = new int[24];
	
	public GameObject tile1;
	public GameObject tile2;
	public GameObject tile3;
	public GameObject tile4;
	
	public GameObject bigtile1;
	public GameObject bigtile2;
	public GameObject bigtile3;
	public GameObject bigtile4;
	
	GameObject randomOff;
	GameObject limitedOff;
	GameObject randomOffItem;
	GameObject limitedOffItem;

	tk2dSpriteCollectionData colorTiles;

	int[] numiType = new int[6];
	int[] numiSize = new int[3];
	int[] numiLocator = new int[2];
	int[] numiRedNumbers = new int[11];
	int[] numiGreenNumbers = new int[11];
	int[,] numiFloor = new int[2, 5];
	int[] numiZone = new int[4];
	int[] numiMode = new int[2];
	int[] numiWallForceColor = new int[5];
	int[] numiWallForcePaper = new int[6];
	int[] numiFireWall = new int[2];
	int[] numiWaterTile = new int[2];
	int[] numiHardWallColor = new int[9];
	int[] numiHardWallQuadColor = new int[9];
	int[] numiPencil = new int[4];
	int[] numiEraser = new int[2];
	
	public GameObject mob1;
	public GameObject mob2;
	public GameObject mob3;
	
	public GameObject mob1Loc;
	public GameObject mob2Loc;
	public GameObject mob3Loc;
	
	public GameObject but1;
	public GameObject obj1;
	public GameObject obj2;
	public GameObject obj3;
	public GameObject but2;
	
	GameObject onClick;
	
	int[] objNumToPlace = new int[24];
	
	bool questionSize = false;
	bool questionType = false;
	bool questionFloor = false;
	bool questionMode = false;
	bool questionZone = false;
	bool questionPencil = false;
	bool questionEraser = false;
	
	int[] menuType = new int[6];
	int[] menuSize = new int[3];
	int[] menuFloor = new int[2];
	int[] menuMode = new int[2];
	int[] menuZone = new int[5];
	int[] menuPencil = new int[4];
	int[] menuEraser = new int[2];
	
	GameObject FondPencilSelectedOff;
	GameObject FondPencilSelected;
	GameObject FondPencilDropDown;

	GameObject FondEraserSelected;
	GameObject FondEraserSelectedOff;
	GameObject FondEraserDropDown;
	
	GameObject NoRandomShow;
	GameObject NoRandomShowItem;

	int[] menuMobs = new int[3];
	int[] menuItems = new int[3];
	
	int totalMobs = 0;
	int totalObjs = 0;
	int nbrEmptyTiles = 0;
	int totalMobsPlaced = 0;
	int totalObjsPlaced= 0;
	
	Vector3 newCamPosition;
	float xLimit;
	float yLimit;

	float xMod;
	float yMod;

	public GameObject camSprite;
	public GameObject camUI;
	
	GameObject mobShowLoc;
	GameObject itemShowLoc;
	
	int typeToMove=1;
	int panState = 0;
	
	int mobSelected =1;
	int objSelected = 1;

	GameObject EraserPos;
	GameObject PencilPos;
	
	GameObject cursor;
	
	Vector3 mousePos;
	float posX= 0;
	float posY = 0;
	float mouseX=0;
	float mouseY=0;
	int boardX;
	int boardY;
	
	tk2dSprite[] script;
	tk2dButton[] script2;
	
	int detectedBoardX;
	int detectedBoardY;
	string detectedCat = "MOB";
	int detectedRandom = 1;
	int detectedType = 1;

	/// <summary>
	/// Static, so every EditorManager instance shares one generator and the static flags below
	/// outlive a single editor scene.
	/// </summary>
	private static System.Random rand = new System.Random();
	public static bool panelModif = false;
	public static int typeSelected = 0;
	public static string infoPanel = string.Empty;
	public static int detectedLevel = 1;
	
	GameObject detectedObject;
	
	bool cantClick = false;
	bool cantHitKey = false;
	
	GameObject toMove;
	
	bool limitedItems = true;
	bool randomItems = true;

	int nextNotEmptyMob;
	int nextNotEmptyObj;
	
	GameObject FondMob;
	GameObject FondItem;
	
	List<int> freePanels = new List<int>();
	
	GameObject Anchor;

	/// <summary>
	/// Returns true as soon as one character falls outside the allowed set, so an empty string
	/// gives false. Regex.IsMatch throws on null. Inside the brackets, '-. is a range from the
	/// apostrophe to the period, so ( ) * + , are allowed along with ' - and the period.
	/// </summary>
	public bool IsContainSpecialCharacters(string stringToCheck) {
		Regex r = new Regex("[^A-Za-z0-9 '-.\n]");
		return r.IsMatch(stringToCheck);
	}
	
	public void Awake()
	{
		// The player is recorded as the creator of the dungeon being edited.
		GlobalData.DUNGEON_CREATOR = GlobalData.PLAYER_NAME;
		// A hotspot of (0,0) makes the top-left pixel of cursorImage the click point.
		Cursor.SetCursor(cursorImage,new Vector2(0f, 0f),CursorMode.Auto);
		GlobalData.DRAGON = 0;
		mainMenuOn = false;
		GlobalData.GameMode = "EDITOR";
		GlobalData.GameState = "EDITOR";
		GlobalData.DUNGEON_NAME = "TEST";
		GlobalData.DUNGEON_COMMENT = "TEST LEVEL";
		activeColor = new Color(0,1,0,1);
		GlobalData.DUNGEON_SIZE = 1;
		GlobalData.DUNGEON_MODE = 2;
		GlobalData.MAP_TYPE = 1;
		GlobalData.DUNGEON_ALTFLOOR = "a";
		GlobalData.DUNGEON_ZONE = 1;
		GlobalData.DUNGEON_TYPE = 1;
		GlobalData.DUNGEON_MINIZONE = 1;
		GlobalData.ZONEREF = 1;
		GlobalData.DUNGEON_STARTLEVEL = 1;
		GlobalData.DUNGEON_BASEZONE = 1;
		timeLerped = 0;
		// Zone blocks are 20 levels apart. Zone is 1 at this point, so the result equals
		// baseLevelSelected. Zone 3 with base 1 would give 1 + 2 × 20 = 41.
		realLevelSelected = baseLevelSelected + (GlobalData.DUNGEON_ZONE-1) * 20 ;
		LevelData.InitMobsData();

		// The screen size beyond 1366 × 768 is rounded to a whole number of 64-pixel steps, and
		// 128 is added before negating. For 1920 wide, 554 / 64 = 8.66 rounds to 9, giving -(576 +
		// 128) = -704. For 1366 wide the result is -128.
		float myxLimit = -(Mathf.RoundToInt((Screen.width-1366f)/64f) *64f + 128f);
		float myyLimit = -(Mathf.RoundToInt((Screen.height-768f)/64f) *64f + 128f);
		
		// GameObject.Find only returns active objects, so these lookups must come before the
		// SetActive(false) calls below. Once hidden, these objects could not be found this way.
		FondEraser1 = GameObject.Find("FONDEraser1");
		FondEraser4 = GameObject.Find("FONDEraser4");
		FondPencil1 = GameObject.Find("FONDPencil1");
		FondPencil4 = GameObject.Find("FONDPencil4");
		mobShowLoc = GameObject.Find("PlaceMobInfo");
		itemShowLoc = GameObject.Find("PlaceItemInfo");
		randomOff = GameObject.Find("RandomOff");
		randomOffItem = GameObject.Find("RandomOffItem");
		limitedOff = GameObject.Find("LimitedOff");
		limitedOffItem = GameObject.Find("LimitedOffItem");
		NoRandomShow = GameObject.Find("NoRandomShow");
		NoRandomShowItem = GameObject.Find("NoRandomShowItem");
		onClick = GameObject.Find("OnClick");
		
		// A reload after a test or a forced re-init asks for the tool icons to be redrawn.
		if(GlobalData.ReloadTested || GlobalData.reInitEditor)
		{
			redrawIcon = true;
		}
		FondMob = GameObject.Find("FONDMob");
		FondItem = GameObject.Find("FONDItem");
		
		FondPencilSelected = GameObject.Find("FondPencilSelected");
		FondPencilSelectedOff = GameObject.Find("FondPencilSelectedOff");
		FondPencilDropDown = GameObject.Find("FondPencilDropDown");
		FondEraserSelected = GameObject.Find("FondEraserSelected");
		FondEraserSelectedOff = GameObject.Find("FondEraserSelectedOff");
		FondEraserDropDown = GameObject.Find("FondEraserDropDown");
		
		EraserPos = GameObject.Find("EraserPosition");
		PencilPos = GameObject.Find("PencilPosition");
		Anchor = GameObject.Find("AnchorUR");
		
		FondPencilSelector = GameObject.Find("FondPencilSelector");
		FondEraserSelector = GameObject.Find("FondEraserSelector");
		
		FondEraser1.SetActive(false);
		FondEraser4.SetActive(false);
		FondPencil4.SetActive(false);
		FondMob.SetActive(false);
		FondItem.SetActive(false);

		FondPencilDropDown.SetActive(false);
		FondEraserDropDown.SetActive(false);
		
		FondPencilSelectedOff.SetActive(false);
		FondEraserSelected.SetActive(false);
		GlobalData.questionAsk = false;
		GlobalData.moveState = false;
		GlobalData.PlayerPosX = 1;
		GlobalData.PlayerPosY = 1;
		// Editor boards are 16 × 12. CenterCamera later uses half of each.
		GlobalData.COLUMNS = 16;
		GlobalData.ROWS = 12;
		GlobalData.DUNGEON_TYPE = 1;
		GlobalData.DUNGEON_SIZE = 1;

		AudioController.PlayMusic("MusicIntro");
		AudioController.SetCategoryVolume("Music", GlobalData.MusicVolume);
		AudioController.SetCategoryVolume("SFX", GlobalData.SoundVolume);
		
		// Resources are loaded before the data layers are initialised and the tiles and objects
		// are built from them.
		EditorData.LoadResources();
		LevelData.LoadLevelResources();
		LevelData.LoadResources();
	
		LevelData.InitDataLayers();
		InitTiles();
		InitObjects();
		
		
		activeButton = 1;
		cursor = GameObject.Find("Selector");
		editorM = GameObject.Find("EDITORMANAGER");
		
		InitFondDraw();
		InitNumbers();

		// Empties GlobalData.panelContent so nothing from an earlier scene carries into this
		// session.
		GlobalData.panelContent.Clear();

		// One entry for each of the 24 object slots, matching maxObjType, colorObjs and
		// objNumToPlace.
		numiObj[0] = 13; //Ladder
		numiObj[1] = 3; //Door1
		numiObj[2] = 0; //Door1 pic
		numiObj[3] = 7; //Go1
		numiObj[4] = 11; //Pack
		numiObj[5] = 5; //Door2
		numiObj[6] = 2; //Door2 pic
		numiObj[7] = 1; //Door3
		numiObj[8] = 9; //GoBack
		numiObj[9] = 16; //Ring1
		numiObj[10] = 17; //Ring2
		numiObj[11] = 12; //Power1
		numiObj[12] = 10; //Power2
		numiObj[13] = 4; //Chest1
		numiObj[14] = 21; //Rock
		numiObj[15] = 19; //Mirror1
		numiObj[16] = 20; //Mirror2
		numiObj[17] = 22; //Palm
		numiObj[18] = 15; //Portal
		numiObj[19] = 14; //Portal2
		numiObj[20] = 23; //Key
		numiObj[21] = 18; //Stone
		numiObj[22] = 8; //Lever
		numiObj[23] = 6; //Coffin
		
		numiLocator[0] = 15; //Item
		numiLocator[1] = 99; //Mob
		
		// The red and green tables each hold eleven entries, index 0 to 10.
		numiRedNumbers[0] = 42;
		numiRedNumbers[1] = 13;
		numiRedNumbers[2] = 5;
		numiRedNumbers[3] = 4;
		numiRedNumbers[4] = 26;
		numiRedNumbers[5] = 15;
		numiRedNumbers[6] = 11;
		numiRedNumbers[7] = 0;
		numiRedNumbers[8] = 30;
		numiRedNumbers[9] = 2;
		numiRedNumbers[10] = 40;
		
		numiGreenNumbers[0] = 41;
		numiGreenNumbers[1] = 10;
		numiGreenNumbers[2] = 27;
		numiGreenNumbers[3] = 25;
		numiGreenNumbers[4] = 3;
		numiGreenNumbers[5] = 38;
		numiGreenNumbers[6] = 33;
		numiGreenNumbers[7] = 8;
		numiGreenNumbers[8] = 14;
		numiGreenNumbers[9] = 17;
		numiGreenNumbers[10] = 40;
		
		// Read with DUNGEON_TYPE - 1, so type 1 picks entry 0. Size and mode are looked up the
		// same way below.
		numiType[0] = 95; //Play
		numiType[1] = 58; //Obj
		numiType[2] = 102; //Erase
		numiType[3] = 103; //Erase2
		numiType[4] = 59; //Mob
		numiType[5] = 60; //Obj&Mob
		
		numiSize[0] = 42; //S
		numiSize[1] = 40; //M
		numiSize[2] = 41; //L
		
		numiMode[0] = 68; //N
		numiMode[1] = 69; //R
		
		numiZone[0] = 74; //1
		numiZone[1] = 73; //2
		numiZone[2] = 76; //3
		numiZone[3] = 75; //4
		
		// The first index picks one of two floor variants and the second is DUNGEON_ZONE - 1. Both
		// variants share one value for the last zone.
		numiFloor[0, 0] = 86; //Desert One
		numiFloor[1, 0] = 80; //Desert Two
		numiFloor[0, 1] = 96; //Grass One
		numiFloor[1, 1] = 75; //Grass Two
		numiFloor[0, 2] = 81; //Lava One
		numiFloor[1, 2] = 122; //Lava Two
		numiFloor[0, 3] = 133; //Temple One
		numiFloor[1, 3] = 85; //Temple Two
		numiFloor[0, 4] = 121; //Ice
		numiFloor[1, 4] = 121; //Ice
		
		numiPencil[0] = 0;
		numiPencil[1] = 2;
		numiPencil[2] = 4;
		numiPencil[3] = 5;
		
		numiEraser[0] = 1;
		numiEraser[1] = 3;
	
		//Init Mobs
		
		//HELLBAT
		
		numiMob[0, 0, 0] = 1;
		numiMob[0, 1, 0] = 5;
		numiMob[0, 2, 0] = 4;
		
		//FIREELEMENTAL
		
		numiMob[0, 0, 1] = 42;
		numiMob[0, 1, 1] = 10;
		numiMob[0, 2, 1] = 23;
		
		//FIREARCHMAGE
		
		numiMob[0, 0, 2] = 19;
		numiMob[0, 1, 2] = 37;
		numiMob[0, 2, 2] = 9;
		
		//DRAGON
		
		numiMob[0, 0, 3] = 60;
		numiMob[0, 1, 3] = 13;
		numiMob[0, 2, 3] = 36;
		
		//BUG
		
		numiMob[0, 0, 4] = 69;
		numiMob[0, 1, 4] = 52;
		numiMob[0, 2, 4] = 43;
		
		//QUEEN
		
		numiMob[0, 0, 5] = 57;
		numiMob[0, 1, 5] = 66;
		numiMob[0, 2, 5] = 21;
		
		//ORCSWORD
		
		numiMob[0, 0, 6] = 74;
		numiMob[0, 1, 6] = 74;
		numiMob[0, 2, 6] = 74;
		
		//ORCSTAFF
		
		numiMob[0, 0, 7] = 73;
		numiMob[0, 1, 7] = 73;
		numiMob[0, 2, 7] = 73;
		
		//ORCWARGUL
		
		numiMob[0, 0, 8] = 14;
		numiMob[0, 1, 8] = 14;
		numiMob[0, 2, 8] = 14;
		
		//ORCCHIEF
		
		numiMob[0, 0, 9] = 17;
		numiMob[0, 1, 9] = 17;
		numiMob[0, 2, 9] = 17;
		
		
		//ZONE 2 : ICE
		
			//ICEGOLEM
			
			numiMob[1, 0, 0] = 0;
			numiMob[1, 1, 0] = 3;
			numiMob[1, 2, 0] = 5;
			
			//POLARBEAR
			
			numiMob[1, 0, 1] = 25;
			numiMob[1, 1, 1] = 20;
			numiMob[1, 2, 1] = 29;
			
			//ICEAXE
			
			numiMob[1, 0, 2] = 41;
			numiMob[1, 1, 2] = 15;
			numiMob[1, 2, 2] = 10;
			
			//MAGE
			
			numiMob[1, 0, 3] = 38;
			numiMob[1, 1, 3] = 50;
			numiMob[1, 2, 3] = 11;
			
			//ORCBLACKSWORD
			
			numiMob[1, 0, 4] = 28;
			numiMob[1, 1, 4] = 56;
			numiMob[1, 2, 4] = 58;
			
			//GHOST
			
			numiMob[1, 0, 5] = 21;
			numiMob[1, 1, 5] = 19;
			numiMob[1, 2, 5] = 33;
			
			//ORCMIDDLESWORD
			
			numiMob[1, 0, 6] = 54;
			numiMob[1, 1, 6] = 54;
			numiMob[1, 2, 6] = 54;
			
			//FROSTGIANT
			
			numiMob[1, 0, 7] = 49;
			numiMob[1, 1, 7] = 49;
			numiMob[1, 2, 7] = 49;
			
			//ILLUSIONIST
			
			numiMob[1, 0, 8] = 62;
			numiMob[1, 1, 8] = 62;
			numiMob[1, 2, 8] = 62;
			
			//EVILGHOST
			
			numiMob[1, 0, 9] = 64;
			numiMob[1, 1, 9] = 64;
			numiMob[1, 2, 9] = 64;

	//ZONE 3 : JUNGLE
		
			//LIZARD MEN
			
			numiMob[2, 0, 0] = 2;
			numiMob[2, 1, 0] = 5;
			numiMob[2, 2, 0] = 4;
			
			//TREEMAN
			
			numiMob[2, 0, 1] = 9;
			numiMob[2, 1, 1] = 14;
			numiMob[2, 2, 1] = 56;
			
			//LIZARD SWORD
			
			numiMob[2, 0, 2] = 34;
			numiMob[2, 1, 2] = 13;
			numiMob[2, 2, 2] = 36;
			
			//SABERTOOTH
			
			numiMob[2, 0, 3] = 40;
			numiMob[2, 1, 3] = 12;
			numiMob[2, 2, 3] = 44;
			
			//LIZARD SHAMAN
			
			numiMob[2, 0, 4] = 18;
			numiMob[2, 1, 4] = 8;
			numiMob[2, 2, 4] = 20;
			
			//ORCTA
			
			numiMob[2, 0, 5] = 46;
			numiMob[2, 1, 5] = 51;
			numiMob[2, 2, 5] = 29;
			
			//LIZARD AXE
			
			numiMob[2, 0, 6] = 27;
			numiMob[2, 1, 6] = 27;
			numiMob[2, 2, 6] = 27;
			
			//JAGUAR
			
			numiMob[2, 0, 7] = 54;
			numiMob[2, 1, 7] = 54;
			numiMob[2, 2, 7] = 54;
			
			//ILLUSIONIST
			
			numiMob[2, 0, 8] = 61;
			numiMob[2, 1, 8] = 61;
			numiMob[2, 2, 8] = 61;
			
			//EVILGHOST
			
			numiMob[2, 0, 9] = 65;
			numiMob[2, 1, 9] = 65;
			numiMob[2, 2, 9] = 65;
			
	//ZONE 4 : SWAMP
	
			//POISONSPIDER
			
			numiMob[3, 0, 0] = 5;
			numiMob[3, 1, 0] = 6;
			numiMob[3, 2, 0] = 3;
			
			//CORRUPTEDTREEMAN
			
			numiMob[3, 0, 1] = 26;
			numiMob[3, 1, 1] = 58;
			numiMob[3, 2, 1] = 36;
			
			//PURPLEBULB
			
			numiMob[3, 0, 2] = 43;
			numiMob[3, 1, 2] = 10;
			numiMob[3, 2, 2] = 18;
			
			//GIANTTOAD
			
			numiMob[3, 0, 3] = 57;
			numiMob[3, 1, 3] = 40;
			numiMob[3, 2, 3] = 39;
			
			//MUSHMAN
			
			numiMob[3, 0, 4] = 41;
			numiMob[3, 1, 4] = 15;
			numiMob[3, 2, 4] = 27;
			
			//LEECH
			
			numiMob[3, 0, 5] = 14;
			numiMob[3, 1, 5] = 38;
			numiMob[3, 2, 5] = 11;
			
			//ORCHEALER
			
			numiMob[3, 0, 6] = 52;
			numiMob[3, 1, 6] = 52;
			numiMob[3, 2, 6] = 52;
			
			//TROLL
			
			numiMob[3, 0, 7] = 31;
			numiMob[3, 1, 7] = 31;
			numiMob[3, 2, 7] = 31;
			
			//VOODOOSHAMAN
			
			numiMob[3, 0, 8] = 2;
			numiMob[3, 1, 8] = 2;
			numiMob[3, 2, 8] = 2;
			
			//THINGIANT
			
			numiMob[3, 0, 9] = 65;
			numiMob[3, 1, 9] = 65;
			numiMob[3, 2, 9] = 65;

	//COLORS
	
		for (int count = 0; count < 10; count++)
		{
			colorMobs[count] = Color.white;
		}
		
		for (int count = 0; count < 24; count++)
		{
			colorObjs[count] = Color.white;
		}
		
		// The first test wins, so a height of exactly 600 takes the middle branch, not the last.
		// The ChangeRatio argument is 64 × ratioUI: 64, 48 or 32.
		if (Screen.height >= 768)
		{
			// Only at full scale are the three UI camera resolution overrides set to no
			// auto-scaling. In this branch the sprite camera is also placed right away, and not
			// only moved by the coroutine.
			camUI.GetComponent<tk2dCamera>().resolutionOverride[0].autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.None;
			camUI.GetComponent<tk2dCamera>().resolutionOverride[1].autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.None;
			camUI.GetComponent<tk2dCamera>().resolutionOverride[2].autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.None;
			GlobalData.zoomState = 0;
			AlignedCamera aligned = camSprite.GetComponentInChildren<AlignedCamera>();
			// In the full-scale branch the base position is shifted +384 and +192 from the
			// computed limits. The smallest scale uses -568 and -256, and the middle scale uses
			// the limits as they are.
			GlobalData.BasePosX = myxLimit+384;
			GlobalData.BasePosY = myyLimit+192;
			ratioUI = 1f;
			aligned.scale = 1;
			ChangeRatio(64f);
			camSprite.transform.position = new Vector3(GlobalData.BasePosX, GlobalData.BasePosY,-10);
			newCamPosition = new Vector3(GlobalData.BasePosX, GlobalData.BasePosY,-10);
			StartCoroutine(MoveToPosition(newCamPosition, smoothMove));
			
		}
		else if (Screen.height >= 600 && Screen.height < 768 )
		{
			
			GlobalData.zoomState = 1;
			AlignedCamera aligned = camSprite.GetComponentInChildren<AlignedCamera>();
			GlobalData.BasePosX = myxLimit;
			GlobalData.BasePosY = myyLimit;
			aligned.scale = 0.75f;
			ratioUI = 0.75f;
			ChangeRatio(48f);
			newCamPosition = new Vector3(GlobalData.BasePosX, GlobalData.BasePosY,-10);
			StartCoroutine(MoveToPosition(newCamPosition, smoothMove));
		}
		else if (Screen.height <= 600)
		{
			
			GlobalData.zoomState = 2;
			AlignedCamera aligned = camSprite.GetComponentInChildren<AlignedCamera>();
			GlobalData.BasePosX = myxLimit -568;
			GlobalData.BasePosY = myyLimit -256;
			aligned.scale = 0.5f;
			ratioUI = 0.5f;
			ChangeRatio(32f);
			newCamPosition = new Vector3(GlobalData.BasePosX, GlobalData.BasePosY,-10);
			StartCoroutine(MoveToPosition(newCamPosition, smoothMove));
		}


		// Each menu maps a button position to a setting. The mode menu is reversed, so position 0
		// means mode 2, the default set above. menuZone has five entries while numiZone has four.
		menuType[0] = 1;
		menuType[1] = 2;
		menuType[2] = 3;
		menuType[3] = 4;
		menuType[4] = 5;
		menuType[5] = 6;
		
		menuSize[0] = 1;
		menuSize[1] = 2;
		menuSize[2] = 3;
		
		menuFloor[0] = 1;
		menuFloor[1] = 2;
		
		menuMode[0] = 2;
		menuMode[1] = 1;
		
		menuZone[0] = 1;
		menuZone[1] = 2;
		menuZone[2] = 3;
		menuZone[3] = 4;
		menuZone[4] = 5;
		
		menuPencil[0] = 1;
		menuPencil[1] = 2;
		menuPencil[2] = 3;
		menuPencil[3] = 4;
		
		menuEraser[0] = 1;
		menuEraser[1] = 2;
		
		// Mobs and items share one order: 6 first, then 1 and 2.
		menuMobs[0] = 6;
		menuMobs[1] = 1;
		menuMobs[2] = 2;
		
		menuItems[0] = 6;
		menuItems[1] = 1;
		menuItems[2] = 2;

		GameObject tmp ;
		
		// With the defaults above, these pick numiType[0], numiSize[0], numiFloor[0,0] and
		// numiMode[1]. Find throws here if a named header object is missing or inactive.
		tmp = GameObject.Find("Type");
		tmp.GetComponent<tk2dSprite>().spriteId = numiType[GlobalData.DUNGEON_TYPE-1];

		tmp = GameObject.Find("Size");
		tmp.GetComponent<tk2dSprite>().spriteId = numiSize[GlobalData.DUNGEON_SIZE-1];

		tmp = GameObject.Find("Floor");
		tmp.GetComponent<tk2dSprite>().spriteId = numiFloor[0,GlobalData.DUNGEON_ZONE-1];

		tmp = GameObject.Find("Mode");
		tmp.GetComponent<tk2dSprite>().spriteId = numiMode[GlobalData.DUNGEON_MODE-1];
		
		// With a 16 × 12 board this centres the camera on cell (8, 6).
		CenterCamera(GlobalData.COLUMNS/2, GlobalData.ROWS/2); 
		// InitFondDraw runs a second time, now that the zoom, camera and defaults are in place.
		InitFondDraw();
		
		// Computed now that ratioUI is known. With ratio 0.75, 358 × 0.75 = 268.5 rounds to 268
		// and 100 × 0.75 gives 75, so a 1024 × 700 screen gives 756 and 625.
		dontGoX = Screen.width - Mathf.RoundToInt(358*ratioUI);
		dontGoY = Screen.height - Mathf.RoundToInt(100*ratioUI);
		
		// The first-help flag is cleared and saved to PlayerPrefs, so the help opens automatically
		// only once.
		if(GlobalData.firstTimeHelp[0])
		{
			GlobalData.firstTimeHelp[0] = false;
			Help();
			SaveLevel.SavePlayerPrefs();
		}
	}
}
