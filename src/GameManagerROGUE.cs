/*
 * Sets up a rogue-mode dungeon scene when it starts, by resetting or restoring shared game state,
 * loading the current level's layer text, building the board layers and placing the camera. Start
 * picks its path from three GlobalData flags: newRogueGame for a fresh run, nextRogueLevel for
 * moving on to the next entry of GlobalData.levelsRogue, and loadbackRogue for restoring a saved
 * point. Most state lives in static GlobalData and LevelData, so the order of calls in Start
 * matters, because later steps read what earlier ones wrote. InitNumbers resets progression,
 * modifiers and bonuses and creates the three power icons. InitDarks walks the grid, spawning dark
 * tiles and flagging cells in world.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;

public partial class GameManagerROGUE : MonoBehaviour {

	/// <summary>
	/// Read-only access to the static instance field, through which other scripts reach this
	/// manager.
	/// </summary>
	public static GameManagerROGUE  Instance {
		get {
			return instance;
		}
	}

	#region Initialisation
	
	void Start () {
		miniActive = 0;
		// One fixed position for each of the three mini-power slots, indexes 0 to 2.
		miniPowerPos[0] = new Vector3(-30, -35, -3);
		miniPowerPos[1] = new Vector3(10, -35, -3);
		miniPowerPos[2] = new Vector3(50, -34, 3);
		choosingSet = false;
		AudioController.PlayMusic("MusicLevel");
		AudioController.SetCategoryVolume("Music", GlobalData.MusicVolume);
		AudioController.SetCategoryVolume("SFX", GlobalData.SoundVolume);
		
		// A restored game reloads the saved point and re-places the mini and power items before
		// anything else is set up; the loadbackRogue branch further down loads the point again.
		if(GlobalData.loadbackRogue) {
			LoadLevelo.LoadPointRogue();
			placeBackMini();
			placeBackPower();
		}
		Cursor.SetCursor(cursorImage, Vector2.zero, CursorMode.Auto);
		cantClick = false;
		GlobalData.questionAsk = false;
		cantHitKey = false;
		cantRun = false;
		finishingFight = false;
		GlobalData.PowerSpell = false;
		
		// 0.4 - Variables Path
		aPathX = new List<int>();
		aPathY = new List<int>();
		aDir = new List<int>();
		aMobX = new List<int>();
		aMobY = new List<int>();
		// 0.4
		
		listMonsters = new List<MonsterR>();
		listMonsters.Clear();
		listStatus = new List<GameObject>();
		listHidden = new List<Hidden>();
		listItems = new List<Item>();
		
		mainMenuOn = false;
		mainMenuIntro.SetActive(false);
		
		GameRPGData.InitDice();
		
		// A value of -1 in column 0 of either dice-set row means the set was never chosen, so set
		// 1 gets dice 0 and set 2 gets dice 1 in that column.
		if(GlobalData.playerDiceSet[0,0] == -1 || GlobalData.playerDiceSet[1,0] == -1) {
			GlobalData.playerDiceSet[0,0] = 0;
			GlobalData.playerDiceSet[1,0] = 1;
		}
		initDiceSet1();
		initDiceSet2();
		// setDiceChosen is 0-based while ChooseDiceSet takes 1 or 2: a value of 0 selects set 1,
		// and any other value selects set 2.
		if(GlobalData.setDiceChosen == 0) ChooseDiceSet(1);
		else ChooseDiceSet(2);
		
		// The daggers object is kept only for class number 4.
		if(GlobalData.PLAYER_CLASSNUM != 4) daggers.SetActive(false);
		
		if(GlobalData.GameMode == "ONLINELEVELS" || GlobalData.GameMode == "LISTLEVELS") PrepReload();
		
		diviseur = 1;
		// diviseur stays 1 when VOID is set and becomes 2 otherwise.
		if(!GlobalData.VOID) diviseur = 2; 
		// A fresh run resets run statistics and starts at player level 1, so XP to the next level
		// is 30*1 = 30. It shows the intro and name panels and blocks running, keys and clicks,
		// then loads entry 0 of the level list, taking its zone and floor from the parallel arrays
		// at the same index.
		if(GlobalData.newRogueGame) {
			GlobalData.RogueToMark = true;
			GlobalData.RogueMark = 0;
			GlobalData.TotalBonusDef = 0;
			GlobalData.inReligion = false;
			GlobalData.POWER_Vaccine = false;
			GlobalData.POWER_Antidote = false;
			GlobalData.POWER_DivineLight = false; 
			GlobalData.activePower = 0;
			onlyOneGhost = onlyOneAttack = onlyOneDefense = false;
			GlobalData.statMobKilled = new int[10];
			GlobalData.statTotalDamages = 0;
			GlobalData.statTotalReceive = 0;
			GlobalData.statTotalWalls = 0;
			GlobalData.statSpells = new int[3];
			// version 0.8
			GlobalData.PLAYER_LEVEL = 1;
			GlobalData.PLAYER_XPTOLEVEL = 30*GlobalData.PLAYER_LEVEL;
			startInfos.SetActive(true);
			NameAtStart.SetActive(true);
			fondNoirTotal.SetActive(true);
			GlobalData.questionAsk = true;
			cantRun = true;
			
			cantHitKey = true;
			cantClick = true;
			
			LevelData.initRogueLevels();
			// The asset name is "Level " plus the list entry, so an entry of 7 loads "Level 7".
			GlobalData.rogueLevelToLoad = "Level " + GlobalData.levelsRogue[0];
			GlobalData.rogueNumberLevelToLoad = GlobalData.levelsRogue[0];
			GlobalData.actualRogueLevel = 0;
			LoadLevelo.LoadGameLevelToTxtAsset(GlobalData.rogueLevelToLoad);
			GlobalData.DUNGEON_ZONE = GlobalData.typeLevelsRogue[0];
			GlobalData.DUNGEON_ALTFLOOR = GlobalData.floorTypeRogue[0];
			GameData.LoadResources();
		}
		else if(GlobalData.nextRogueLevel)
		{
			// Moving to the next level resets the three door keys and empties the monster, status,
			// hidden and item lists before the new layout fills them.
			placeBackMini();
			placeBackPower();
			GlobalData.doorsKey[0] = 0;
			GlobalData.doorsKey[1] = 0;
			GlobalData.doorsKey[2] = 0;	
			// 0.8
			listMonsters.Clear();
			listStatus.Clear();
			listHidden.Clear();
			listItems.Clear();
			altActivated = false;
			
			// When actualRogueLevel has reached the length of the list (for example index 125 in a
			// 125-entry list), the run is over. State switches to the restore form, the layer text
			// is copied, a save point is marked, and DungeonBoardRPG is loaded; the return skips
			// all board building.
			if(GlobalData.levelsRogue.Count <= GlobalData.actualRogueLevel)
			{
				GlobalData.questionAsk = false;
				GlobalData.moveState = false;
				GlobalData.newRogueGame = false;
				GlobalData.nextRogueLevel = false;
				GlobalData.loadbackRogue = true;
				GlobalData.roguedungeonLayersTXT = GlobalData.dungeonLayersTXT;
				// version 0.8
				LoadLevelo.LoadPointRogue();
				GlobalData.ExistSavePoint = true;
				Application.LoadLevel ("DungeonBoardRPG");
				return;
			}
			
			GlobalData.rogueLevelToLoad = "Level " + GlobalData.levelsRogue[GlobalData.actualRogueLevel];
			GlobalData.rogueNumberLevelToLoad = GlobalData.levelsRogue[GlobalData.actualRogueLevel];
			LoadLevelo.LoadGameLevelToTxtAsset(GlobalData.rogueLevelToLoad);
			GlobalData.DUNGEON_ZONE = GlobalData.typeLevelsRogue[GlobalData.actualRogueLevel];
			GlobalData.DUNGEON_ALTFLOOR = GlobalData.floorTypeRogue[GlobalData.actualRogueLevel];
			GameData.LoadResources();	
			
			// activePower is 1-based, with 0 meaning no power, so power 2 shows
			// numberShowSpell[1].
			if(GlobalData.activePower != 0)
			{
				SpellButton.GetComponent<tk2dSprite>().color = Color.white;
				SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower - 1];
			}
			
			// These actualRogueLevel values (the lairs named below) raise the boss warning and switch to the boss music.
			if(GlobalData.actualRogueLevel == 30 || GlobalData.actualRogueLevel == 61 || GlobalData.actualRogueLevel == 92 || 
				GlobalData.actualRogueLevel == 123 || GlobalData.actualRogueLevel == 124) 
			{	
				warningBoss.SetActive(true);
				AudioController.PlayMusic("BossMusic");
			}
			// warningZone appears when the player level is 20k+1 for k from 1 to 24, that is 21,
			// 41 and so on up to 481.
			if(GlobalData.PLAYER_LEVEL == 21 || GlobalData.PLAYER_LEVEL == 41 || GlobalData.PLAYER_LEVEL == 61 || GlobalData.PLAYER_LEVEL == 81 
				|| GlobalData.PLAYER_LEVEL == 101 || GlobalData.PLAYER_LEVEL == 101 || GlobalData.PLAYER_LEVEL == 121 || GlobalData.PLAYER_LEVEL == 141
				|| GlobalData.PLAYER_LEVEL == 161 || GlobalData.PLAYER_LEVEL == 181 || GlobalData.PLAYER_LEVEL == 201 || GlobalData.PLAYER_LEVEL == 221
				|| GlobalData.PLAYER_LEVEL == 241 || GlobalData.PLAYER_LEVEL == 261 || GlobalData.PLAYER_LEVEL == 281 || GlobalData.PLAYER_LEVEL == 301
				|| GlobalData.PLAYER_LEVEL == 321 || GlobalData.PLAYER_LEVEL == 341 || GlobalData.PLAYER_LEVEL == 361 || GlobalData.PLAYER_LEVEL == 381
				|| GlobalData.PLAYER_LEVEL == 401 || GlobalData.PLAYER_LEVEL == 421 || GlobalData.PLAYER_LEVEL == 441 || GlobalData.PLAYER_LEVEL == 461
				|| GlobalData.PLAYER_LEVEL == 481)
			
				warningZone.SetActive(true);
		}
		
		// On restore, the saved prefs are loaded and the rogue copy of the layer text becomes the
		// text parsed just below.
		if(GlobalData.loadbackRogue) {
			LoadLevelo.LoadPlayerPrefs();
			// .8
			GlobalData.dungeonLayersTXT = GlobalData.roguedungeonLayersTXT;
		}
		// Splits the layer text into the tile, special, random and object arrays; the new-game and
		// next-level branches below parse it again before building.
		LevelData.ConvertStringToLevelArrays(GlobalData.dungeonLayersTXT, LevelData.dataTilesLayer,
            											  LevelData.dataSpecialTilesLayer, LevelData.dataRandomLayer,
            											  LevelData.dataObjectsLayer);

		// These resets are skipped only when moving between levels, so XP, gold, bonuses and
		// powers carry over from one level to the next.
		if(!GlobalData.nextRogueLevel) { 
			ZeroAll();
			MiniInit();
			InitNumbers();
		}
		GameRPGData.InitDice();
		timeLerped = 0;
		// Gravity is set along positive z with magnitude 1000.
		Physics.gravity = new Vector3(0,0,1000);
		LevelData.LoadLevelResources();
		LevelData.LoadResources();
		
		LevelData.InitMobsData();
		
		// Version 0.8
		GlobalData.diceChosen = GlobalData.playerDiceSet[GlobalData.setDiceChosen, GlobalData.PLAYER_CLASSNUM];
		mobDiceChosen = 0;
		camera = camSprite.transform;
		newCamPosition = camSprite.transform.position;
		activeMob = null;
		playerdamages = 0;
		mobdamages = 0;
		modifplayer = 0;
		modifmob = 0;
		// 0.2.2 BATAILLE D'ARME
        if (GlobalData.newRogueGame) 
		{
			// Builds the first level from scratch. InitDarkLayers must run before InitDarks,
			// because InitDarks reads LevelData.dataDarksLayer.
			MiniInit();
			GlobalData.RogueBonusAttack = 0;
			GlobalData.RogueBonusDefense = 0;
			GlobalData.spellTaken = 0;
			LevelData.ConvertStringToLevelArrays(GlobalData.dungeonLayersTXT, LevelData.dataTilesLayer,
            											  LevelData.dataSpecialTilesLayer, LevelData.dataRandomLayer,
            											  LevelData.dataObjectsLayer);
            CalcRandom();
            LevelData.InitDarkLayers();
            InitDarks();
            InitObjects();
            InitTiles();
            InitDicePlayer();
			// GameObject.Find returns null when no object has the name, so the text-mesh calls
			// below need LevelName and LevelDescription to exist in the scene.
			gameM = GameObject.Find("GAMEMANAGER");
            player = GameObject.Find("player");
			levelName = GameObject.Find("LevelName");
			levelDescription = GameObject.Find("LevelDescription");
			// The first level shows an empty title and description.
			levelName.GetComponent<tk2dTextMesh>().text = string.Empty;
			levelName.GetComponent<tk2dTextMesh>().Commit();
			levelDescription.GetComponent<tk2dTextMesh>().text = string.Empty;
			levelDescription.GetComponent<tk2dTextMesh>().Commit();
			
			// All three mode flags are cleared here, so the next Start does not repeat the
			// fresh-run reset.
			GlobalData.newRogueGame = false;
			GlobalData.nextRogueLevel = false;
			GlobalData.loadbackRogue = false;
			GlobalData.diceChosen = GlobalData.playerDiceSet[GlobalData.setDiceChosen, GlobalData.PLAYER_CLASSNUM];
			mobDiceChosen = 0;
			camera = camSprite.transform;
			newCamPosition = camSprite.transform.position;
			activeMob = null;
			playerdamages = 0;
			mobdamages = 0;
			modifplayer = 0;
			modifmob = 0;
		}
		else if(GlobalData.loadbackRogue)
		{
			// The restore path does no CalcRandom or InitDarkLayers and builds from the reloaded
			// point. It destroys the title, description and FondNoir objects, so no level banner
			// is shown.
			GlobalData.newRogueGame = false;
			GlobalData.nextRogueLevel = false;
			GlobalData.questionAsk = false;
			GlobalData.MOB_LIFE = 0;
            LoadLevelo.LoadPointRogue();	
			InitDarks();
            InitTiles();
            InitObjects();
            InitDicePlayer();
			placeBackPower();
			gameM = GameObject.Find("GAMEMANAGER");
            player = GameObject.Find("player");
			levelName = GameObject.Find("LevelName");
			levelDescription = GameObject.Find("LevelDescription");	
			GameObject fondNoir = GameObject.Find("FondNoir");
			Destroy(levelName);
			Destroy(levelDescription);
			Destroy(fondNoir);
			ShowUpgradePlayer();
			
			if(GlobalData.activePower != 0)
			{
				SpellButton.GetComponent<tk2dSprite>().color = Color.white;
				SpellSelected.GetComponent<tk2dSprite>().spriteId = numberShowSpell[GlobalData.activePower - 1];
			}
			// 0.8
			if(listMonsters.Count == 0)
			{
				// If no monsters are listed after the restore, the level is treated as already
				// won.
				UIManagerROGUE.Instance.WinLevel();
			}
		}
		else if(GlobalData.nextRogueLevel) {
			GlobalData.newRogueGame = false;
			GlobalData.loadbackRogue = false;	
			LevelData.ConvertStringToLevelArrays(GlobalData.dungeonLayersTXT, LevelData.dataTilesLayer,
            											  LevelData.dataSpecialTilesLayer, LevelData.dataRandomLayer,
            											  LevelData.dataObjectsLayer);
            CalcRandom();
            LevelData.InitDarkLayers();
            InitDarks();
            InitObjects();
            InitTiles();
            InitDicePlayer();
			gameM = GameObject.Find("GAMEMANAGER");
            player = GameObject.Find("player");
			levelName = GameObject.Find("LevelName");
			levelDescription = GameObject.Find("LevelDescription");
			// The shown number is the 0-based index plus 1, so index 0 reads "DUNGEON LEVEL 1";
			// the lair indexes below replace the number with a name.
			int numL = GlobalData.actualRogueLevel + 1;
			
			// VERSION 0.8 Gestion Dragon Lair et Demon Lair
			if(GlobalData.actualRogueLevel == 30) levelName.GetComponent<tk2dTextMesh>().text = "DRAGONS LAIR 01";
			else if(GlobalData.actualRogueLevel == 61) levelName.GetComponent<tk2dTextMesh>().text = "DRAGONS LAIR 02";
			else if(GlobalData.actualRogueLevel == 92) levelName.GetComponent<tk2dTextMesh>().text = "DRAGONS LAIR 03";
			else if(GlobalData.actualRogueLevel == 123) levelName.GetComponent<tk2dTextMesh>().text = "DRAGONS LAIR 04";
			else if(GlobalData.actualRogueLevel == 124) levelName.GetComponent<tk2dTextMesh>().text = "THE DEMONS LAIR";
			else levelName.GetComponent<tk2dTextMesh>().text = "DUNGEON LEVEL " +  numL;
			levelName.GetComponent<tk2dTextMesh>().Commit();
			// Only index 124 is labelled as the final level; every other level shows its
			// DUNGEON_MINIZONE.
			if(GlobalData.actualRogueLevel == 124) levelDescription.GetComponent<tk2dTextMesh>().text = "FINAL LEVEL";
			else levelDescription.GetComponent<tk2dTextMesh>().text = "ZONE " + GlobalData.DUNGEON_MINIZONE ;
			levelDescription.GetComponent<tk2dTextMesh>().Commit();	
		}
		
		playerLifeBar = GameObject.Find("PlayerLifeBar");
		playerManaBar = GameObject.Find("PlayerManaBar");
		// InitNumbers sets Religious to false on a fresh or restored start, and this line sets it
		// back to true on every path.
		GlobalData.Religious = true;

		#region VERSION BETA
		// Sizes 1 to 3 scale the checkered backdrop in steps of 640 per side, from 1280x992 up to
		// 2560x2272; any other size leaves the scale as it is.
		switch(GlobalData.DUNGEON_SIZE) {
		case 1:
			fondCarreauX = 1280; fondCarreauY = 992;
			fondcarreau.transform.localScale = new Vector3(fondCarreauX, fondCarreauY, 1);
			break;
		case 2:
			fondCarreauX = 1920; fondCarreauY = 1632;
			fondcarreau.transform.localScale = new Vector3(fondCarreauX, fondCarreauY, 1);
			break;
		case 3:
			fondCarreauX = 2560; fondCarreauY = 2272;
			fondcarreau.transform.localScale = new Vector3(fondCarreauX, fondCarreauY, 1);
			break;
		}
		
		#endregion
		
		// From here on questionAsk is false on every path, including the fresh run that set it to
		// true above.
		GlobalData.questionAsk = false;

		#region INIT DE LA VUE
		float mapw, maph;
		float pcent = 128;
		
		// Soit on est en horizontal grand écran ou on l'est pas dans ce cas on zoom
		if(Screen.height >= 768) {
			if(Screen.width > 1024) {
				// Screens wider than 1024 turn off auto-scaling on the first camera resolution
				// override.
				camUI.GetComponent<tk2dCamera>().resolutionOverride[0].autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.None;
			}
			
			mapw = (Screen.width - GlobalData.COLUMNS * 64);
			maph = (Screen.height - GlobalData.ROWS * 64);
			mapw = mapw / 2; maph = maph / 2; 
			tomodX = Mathf.CeilToInt(mapw / 64)*64;
			tomodY = Mathf.CeilToInt(maph / 64)*64;
			AlignedCamera align = camSprite.GetComponentInChildren<AlignedCamera>();
			camSprite.transform.position = new Vector3(-tomodX + pcent, -tomodY, -500);
			newCamPosition = new Vector3(-tomodX + pcent, -tomodY, -500);
			StartCoroutine(MoveToPosition(newCamPosition, smoothMove));
			currentRatio = 64f;
			GlobalData.zoomState = 0;
			align.scale = 1.0f;
			pixelSize = 1.0f;
			UIRatio = 128; UIRatio2 = 384;
			CenterCamera(GlobalData.PlayerPosX, GlobalData.PlayerPosY);
			ChangeRatio(currentRatio);
			StartCoroutine(WaitForCamera());
			
		} 
		else if(Screen.height < 768) {
			//Standard
			tomodX = -((GlobalData.PlayerPosX*64) - Screen.width/2f);
			tomodY = -((GlobalData.PlayerPosY*64) - Screen.height/2f);
			tomodX = Mathf.CeilToInt(tomodX / 64f)*64f;
			tomodY = Mathf.CeilToInt(tomodY / 64f)*64;			
			AlignedCamera align = camSprite.GetComponentInChildren<AlignedCamera>();
			camSprite.transform.position = new Vector3(-tomodX + pcent, -tomodY, -500);
			newCamPosition = new Vector3(-tomodX + pcent, -tomodY, -500);
			StartCoroutine(MoveToPosition(newCamPosition, smoothMove));
			currentRatio = 42;
			GlobalData.zoomState = 1;
			align.scale = 0.75f;
			pixelSize = 1.333f;
			UIRatio = 96; UIRatio2 = 296;
			ChangeRatio(currentRatio);
			CenterCamera(GlobalData.PlayerPosX, GlobalData.PlayerPosY);
			StartCoroutine(WaitForCamera());
		} 
		#endregion
		
		if(GlobalData.levelToLoad == "NextRandom") 
		{
			// A "NextRandom" level is saved to prefs under "OnlineLevel", and levelToLoad is
			// renamed so later loads use that saved copy.
			SaveLevel.SaveLevelToPrefs("OnlineLevel");
			GlobalData.levelToLoad = "OnlineLevel";
		}
		// 0.2.4
		
		#region Camera Dart
		animatedFlame = GameObject.Find("AnimatedFlame");
		// The flame is hidden unless isOnFire is nonzero. The fire label then shows column 1 of
		// the DamageFire row for DUNGEON_MINIZONE-1, so the zone must be at least 1.
		animatedFlame.SetActive(false);
		// VERSION 0.8
		flameOn = false;
		if(GlobalData.isOnFire != 0)
		{
			animatedFlame.SetActive(true);
			flameOn = true;
			effectFire.SetActive(true);
			effectFireTxt.text = string.Empty + LevelData.DamageFire[GlobalData.DUNGEON_MINIZONE - 1, 1];
			effectFireTxt.Commit();
		}
		#endregion
		
		// Refreshes the upgrade display, the wizard-eye marks, the player's level and the face
		// after every path has set its state.
		ShowUpgradePlayer();
		retraceWizardEye();
		
		InitLevelPlayer();
		initFace();
	}

	/// <summary>
	/// Returns progression, combat modifiers, bonus flags, shop and deity choices, and gold to
	/// their starting values. Start calls it only when not moving between levels. It also clears
	/// the wizard-eye locations and creates the power icons.
	/// </summary>
	private void InitNumbers() 
	{
		ResetPower();
		GlobalData.wizardEyeLoc.Clear();
		GlobalData.activeAltPower = 0;
		altActivated = false;
		finishingFight = false;
		modif_FirstStrike = false;
		modif_PlayerDamages = 0;
		modif_MobDamages = 0;
		modif_PlayerDefense = 0;
		modif_MobDefense = 0;
		modif_MobParade = false;
		modif_PlayerParade = false;
		modif_MobSuperParade = false;
		modif_PlayerSuperParade = false;
		modif_PlayerAttack = 0;
		modif_MobAttack = 0;
		modif_MobVsType = new int[5];
		modif_PlayerVsType = new int[5];
		GlobalData.PowerSpell = false;
		activeSpellEffect = 0;
		GlobalData.activePower = 0;
		GlobalData.diceChosen = GlobalData.playerDiceSet[GlobalData.setDiceChosen, GlobalData.PLAYER_CLASSNUM];
		GlobalData.BonusEvasion = false;
		GlobalData.PLAYER_XP = 0;
		GlobalData.PLAYER_XPTOLEVEL = 30;
		GlobalData.PLAYER_XPSURPLUS = 0;
		GlobalData.spellTaken = 0;
		GlobalData.chikenTaken = 0;
		GlobalData.manaTaken = 0;
		GlobalData.PLAYER_GOLD = 0;
		GlobalData.PLAYER_PIETY = 0;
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
		GlobalData.buyItem1 = false;
		GlobalData.buyItem2 = false;
		GlobalData.buyItem3 = false;
		GlobalData.buyItem4 = false;
		GlobalData.deity1Bene1 = false;
		GlobalData.deity1Bene2 = false;
		GlobalData.deity2Bene1 = false;
		GlobalData.deity2Bene2 = false;
		GlobalData.AltPower = new int[3];
		

		// VERSION 0.8
		gameM = GameObject.Find("GAMEMANAGER");
		// POWER 1
		iconPower[0] = Instantiate(Resources.Load("Prefabs/GameUI/power"+GlobalData.PLAYER_CLASSNUM+"-1") as GameObject,
                                cadreP[0].transform.position, transform.rotation) as GameObject;
		// The prefab path uses the class number and slot, so class 2 loads "power2-1" to
		// "power2-3"; each icon is parented to its frame.
		iconPower[0].transform.parent = cadreP[0].transform;
		// POWER 2
		iconPower[1] = Instantiate(Resources.Load("Prefabs/GameUI/power"+GlobalData.PLAYER_CLASSNUM+"-2") as GameObject,
                                cadreP[1].transform.position, transform.rotation) as GameObject;
		iconPower[1].transform.parent = cadreP[1].transform;
		// POWER 3
		iconPower[2] = Instantiate(Resources.Load("Prefabs/GameUI/power"+GlobalData.PLAYER_CLASSNUM+"-3") as GameObject,
                                cadreP[2].transform.position, transform.rotation) as GameObject;
		iconPower[2].transform.parent = cadreP[2].transform;
		
		// GESTION DES POWERS
		iconPower[0].GetComponent<tk2dButtonOriginal>().targetObject = gameM;
		iconPower[1].GetComponent<tk2dButtonOriginal>().targetObject = gameM;
		iconPower[2].GetComponent<tk2dButtonOriginal>().targetObject = gameM;
		
		// In VOID mode, all three power charges start at 0, the icons are faded to 0.2 alpha and
		// the labels read "0%". Otherwise the charges are 100 and the percentage labels are made
		// fully transparent.
		if(GlobalData.VOID) {
			// VERSION 0.8
			GlobalData.AltPower[0] = 0;
			GlobalData.AltPower[1] = 0;
			GlobalData.AltPower[2] = 0;
			iconPower[0].GetComponent<tk2dSprite>().color = new Color(1,1,1,0.2f);
			iconPower[1].GetComponent<tk2dSprite>().color = new Color(1,1,1,0.2f);
			iconPower[2].GetComponent<tk2dSprite>().color = new Color(1,1,1,0.2f);
			
						
			percentPower[0].text = "0%";
			percentPower[0].Commit();
			percentPower[1].text = "0%";
			percentPower[1].Commit();
			percentPower[2].text = "0%";
			percentPower[2].Commit();
			
		} else {
			// VERSION 0.8
			GlobalData.AltPower[0] = 100;
			GlobalData.AltPower[1] = 100;
			GlobalData.AltPower[2] = 100;
			percentPower[0].color = new Color(1,1,1,0);
			percentPower[1].color = new Color(1,1,1,0);
			percentPower[2].color = new Color(1,1,1,0);
		}
		
	}

	/// <summary>
	/// Visits every cell of the COLUMNS x ROWS grid. Dark cells get the dark prefab, named dark_x_y
	/// at z -5, and are flagged in world. Other cells are flagged when their tile layer is set, or
	/// when they hold a MOB, a WALL, or an ITEM whose value is 0 to 5 or 8 to 15; items with values
	/// 6, 7 or above 15 stay unflagged.
	/// </summary>
	public void InitDarks() {
		for (int x = 0; x < GlobalData.COLUMNS; x++) {
            for (int y = 0; y < GlobalData.ROWS; y++) {
                bool darkLayer = LevelData.dataDarksLayer[x, y];
				// testValues2 must run first, because the checks below read the indexValues2 and
				// values2 it leaves for this cell.
				testValues2(x, y);
                if (darkLayer) {
                    darksLayer[x, y] = Instantiate(LevelData.floorPrefabs[5], transform.position, transform.rotation) as 							GameObject;
                    darksLayer[x, y].name = "dark_" + x + "_" + y;
					if (GlobalData.VISUALIZATION_MODE == 1) {
                        // Visualization mode 1 shifts dark tiles 4 pixels left and 4 pixels up.
                        darksLayer[x, y].transform.position = new Vector3(x*64-4, y*64+4, -5);
						world.MarkPosition(new GameManagerROGUE.Point3D (x, y, 0), true);
					}
                    else darksLayer[x, y].transform.position = new Vector3(x*64, y*64, -5);
					// Without braces this line belongs to the if, not the else, so it runs for
					// every dark cell, and mode 1 flags the cell twice.
					world.MarkPosition(new GameManagerROGUE.Point3D (x, y, 0), true);
				}
				else if(LevelData.dataTilesLayer[x, y] || indexValues2[0] == "MOB" || indexValues2[0] == "WALL" || (indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5 )) || (indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15))) {
					world.MarkPosition(new GameManagerROGUE.Point3D (x, y, 0), true);
				}
			}
		}
	}
	#endregion

}
