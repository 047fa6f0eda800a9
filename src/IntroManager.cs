/*
 * Runs the title screen. Start reads the shared GlobalData state to unlock mode buttons, show the
 * saved class and gender portraits and show either the guest or the logged-in account panel, then
 * preloads the help and online-search prefabs. The static questionAsk flag works as a modal lock:
 * each panel sets it when it opens and clears it when it closes, and most entry points do nothing
 * while it is set. Update polls GlobalData reset flags, set by the login, logout and online-search
 * flows, to refresh the account panels, and it watches Escape to toggle the options menu.
 * Coroutines send account data to the server with a hash and show its replies in the panel text,
 * while the multiplayer methods start or reach a server and then join a channel.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using System;

public class IntroManager : MonoBehaviour {
	
	/// <summary>
	/// Found by name (GUIMANAGER) in Start and set as the targetObject of every help page's cancel,
	/// next and previous buttons, so their messages reach it.
	/// </summary>
	private GameObject introM;
	/// <summary>
	/// Holds the NetworkManager instance made by StartMULTI. Both multiplayer cancel methods
	/// destroy it.
	/// </summary>
	private GameObject networkM;
	
	public GameObject txtAlertMulti;
	public tk2dSprite icoMulti;
	public tk2dUITextInput multiClientIPInput;
	/// <summary>
	/// Passed as the first port argument of TNServerInstance.Start in LaunchHost. The random port
	/// chosen there goes in the second slot.
	/// </summary>
	public int serverTcpPort = 5127;
	/// <summary>
	/// Number (1 to 5) of the help page on screen, which is named "INFO" plus this number. helpshow
	/// is true while a page is open, so Help closes it instead of opening a new one.
	/// </summary>
	private int helpcount;
	private bool helpshow;
	
	public GameObject explainLoc;
	private GameObject explainT;
	private tk2dTextMesh explainTXT;
	
	/// <summary>
	/// Slots 0-4 hold the help pages Help1..Help5, and slot 5 holds the online search manager.
	/// Start fills them, so Help, ClickMore, ClickLess and StartOnline depend on Start having run.
	/// </summary>
	private GameObject[] questionsPrefabs = new GameObject[6];
	public tk2dSprite PuzzleButton;
	public tk2dSprite RogueButton;
	public GameObject camUI;
	
	/// <summary>
	/// Monster category drawn by ChangeSpriteAtRandom. MobSound reuses it to play "ouchmob" plus
	/// this number, so the sound belongs to the same category as the monster shown.
	/// </summary>
	private int rdType;
	
	private bool isMale;
	private bool mainMenuOn;
	
	public Texture2D cursorImage;
	/// <summary>
	/// True while WaitForKeyUp waits for Escape to be released, so holding the key toggles the menu
	/// once and not on every frame.
	/// </summary>
	private bool cantHitKey;
	
	/// <summary>
	/// Appended last to every string hashed by the three network coroutines.
	/// </summary>
	private string secretKey = "YOUR_SECRET_KEY";
	/// <summary>
	/// Used as a prefix with the query parameters added right after the trailing '?'.
	/// </summary>
	public string addUserURL = "https://www.game-server.example/paperdungeonsdatabase/loguser.php?";
	public string changeNameURL = "http://www.game-server.example/paperdungeonsdatabase/changename.php?";
	
	public GameObject myRef;
	public GameObject myRef2;
	public GameObject myRef3;
	
	public GameObject version;
	public GameObject accountName;
	public GameObject accountName2;
	public GameObject accounts;
	public GameObject accountslogged;
	
	public GameObject accountNameB;
	public GameObject accountName2B;
		
	public GameObject fondSquare;
	
	public GameObject multiPanel;
	
	public GameObject logInPanel;
	public tk2dTextMesh infoLogin;
	public tk2dUITextInput playerEmailLoginInput;
	public tk2dUITextInput playerPasswordLoginInput;
	
	public GameObject onMobSprite;
	/// <summary>
	/// One sprite collection per zone. ChangeSpriteAtRandom indexes it with rdLevel-1, which ranges
	/// 0-3, so all four entries must be set.
	/// </summary>
	public tk2dSpriteCollectionData[] onMob = new tk2dSpriteCollectionData[4];
	
	public GameObject registerPanel;
	public tk2dTextMesh infoRegister;
	public tk2dUITextInput playerPasswordRegisterInput;
	public tk2dUITextInput playerPasswordRegister2Input;
	public tk2dUITextInput playerUserNameRegisterInput;
	public tk2dUIToggleButton playerNewStart;
	public tk2dUIToggleButton showdiceroll;
	public tk2dUIToggleButton clickdicebar;
	public tk2dUIToggleButton cursoreffect;
	public tk2dUIToggleButton showfightdetails;
	public GameObject editPanel;
	public tk2dTextMesh infoEdit;
	public tk2dTextMesh playerUserNameEdit;
	public tk2dTextMesh playerUserBlankName;
	public tk2dUIToggleControl playerReset;
	public tk2dUIToggleControl profileConvert;
	
	public GameObject mainMenuButton;
	public GameObject infoButton;
	public GameObject mainMenuIntro;
	public GameObject classicbutton;
	public GameObject voidbutton;
	public GameObject dicebutton;
	public tk2dTextMesh txtStyle;
	public tk2dSprite icoStyle;
	public tk2dUIScrollbar soundSlide;
	public tk2dUIScrollbar musicSlide;
	
	public GameObject archer;
	public GameObject archerSelected;
	public GameObject archerf;
	public GameObject archerfSelected;
	public GameObject archerUnselect;
	public GameObject priest;
	public GameObject priestSelected;
	public GameObject priestf;
	public GameObject priestfSelected;
	public GameObject priestUnselect;
	public GameObject mage;
	public GameObject mageSelected;
	public GameObject magef;
	public GameObject magefSelected;
	public GameObject mageUnselect;
	public GameObject thief;
	public GameObject thiefSelected;
	public GameObject thieff;
	public GameObject thieffSelected;
	public GameObject thiefUnselect;
	public GameObject warrior;
	public GameObject warriorSelected;
	public GameObject warriorf;
	public GameObject warriorfSelected;
	public GameObject onMale;
	public GameObject onFemale;
	
	public GameObject buttonOnline;
	public GameObject buttonEditor;
	public GameObject buttonPlayAdventure;
	public GameObject buttonPlayPuzzle;
	public GameObject buttonPlayRogue;
	public GameObject middleAnchor;
		
	/// <summary>
	/// Static modal lock shared by every panel in this class. It is static so the static CancelMenu
	/// can clear it. It is a separate field from GlobalData.questionAsk, which Start also clears.
	/// </summary>
	public static bool questionAsk = false;
	/// <summary>
	/// Returns true when any character falls outside lowercase letters, digits, '@' and '.'.
	/// Callers lowercase the input first, so capitals pass. For example "Bob_1" becomes "bob_1",
	/// the '_' matches, and the name is rejected. An empty string has no match and returns false.
	/// </summary>
	public bool IsContainSpecialCharacters(string stringToCheck) {
		Regex regex = new Regex("[^a-z0-9@.]");
		return regex.IsMatch( stringToCheck );
	}
	/// <summary>
	/// Same test with a wider allowed set that also accepts '_'.
	/// </summary>
	public bool IsContainSpecialCharacters2(string stringToCheck) {
		Regex regex = new Regex("[^a-z0-9-.@_]");
		return regex.IsMatch( stringToCheck );
	}

	// Use this for initialization
	void Start () {
		// On screens taller than 768 pixels, turns off auto-scaling for the first resolution
		// override of the UI camera.
		if (Screen.height > 768) {
			camUI.GetComponent<tk2dCamera>().resolutionOverride[0].autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.None;
		}
		
		// Puzzle mode unlocks once LevelReached[1] is above 4 and rogue mode once it is above 8. A
		// value of 6 unlocks only puzzle. These lines only ever set the flags to true, and
		// ResetGameProgress is what clears them.
		if (GlobalData.LevelReached[1] > 4)
		{
			GlobalData.PUZZLE_ENABLED = true;
		}
		
		if (GlobalData.LevelReached[1] > 8)
		{
			GlobalData.ROGUE_ENABLED = true;
		}
		
		Screen.showCursor = true;		
		Cursor.SetCursor(cursorImage, new Vector2(0.0f, 0.0f), CursorMode.Auto);

		// Unlocked mode buttons get a white tint. StartPuzzle and StartRogueLike still check the
		// flags themselves.
		if (GlobalData.PUZZLE_ENABLED)
		{
			PuzzleButton.color = Color.white;
		}
		if (GlobalData.ROGUE_ENABLED)
		{
			RogueButton.color = Color.white;
		}
		
		GlobalData.MultiLoaded = false;
		
		cantHitKey = false;
		mainMenuOn = false;
		mainMenuIntro.SetActive(false);
		
		ChangeSpriteAtRandom();
		
		GlobalData.GameMode = "NORMAL";
		GlobalData.GameState = "INTRO";
		
		CalculduFond.modif = 42.0f;
		
		questionAsk = false;
		
		// A logged-in player gets a full-brightness ONLINE button. LogOut dims it back to half
		// alpha.
		if (GlobalData.PLAYER_ID != "Guest")
			GameObject.Find ("ONLINE").GetComponent<tk2dSprite>().color = Color.white;
		
		// Exactly one of the void and classic buttons is shown, matching the current mode. While
		// void mode is not unlocked, the classic button's tk2dButton is disabled, so that button
		// does not respond.
		if (GlobalData.VOID)
		{
			voidbutton.SetActive(true);
			classicbutton.SetActive(false);
		}
		else
		{
			voidbutton.SetActive(false);
			classicbutton.SetActive(true);			
			
			if (!GlobalData.VOID_ENABLED)
			{
				classicbutton.GetComponent<tk2dButton>().enabled = false;
			}
		}
		
		// Class numbers are 0 warrior, 1 archer, 2 priest, 3 mage, 4 thief. The current class
		// shows its "Selected" portrait in its saved gender, along with the matching gender
		// marker. Every other class shows its normal portrait when ClassUnlocked allows it, or
		// else its Unselect placeholder. The warrior has no unlock check. A class number outside
		// 0-4 matches no case, and no portrait is activated.
		switch (GlobalData.PLAYER_CLASSNUM) {
			case 0:
				if (GlobalData.WARRIOR_GENDER)
				{
					onMale.SetActive(true);
					isMale = true;
					GlobalData.PLAYER_GENDER = "Male";
					warriorSelected.SetActive(true);
				}
				else
				{
					onFemale.SetActive(true);
					isMale = false;
					GlobalData.PLAYER_GENDER = "Female";
					warriorfSelected.SetActive(true);
				}
			
				if (GlobalData.ClassUnlocked[1]) {
					if (GlobalData.ARCHER_GENDER)
						archer.SetActive(true);
					else
						archerf.SetActive(true);
					}
				else
					archerUnselect.SetActive(true);
				
				if (GlobalData.ClassUnlocked[2]) {
					if (GlobalData.PRIEST_GENDER)
						priest.SetActive(true);
					else
						priestf.SetActive(true);
					}
				else
					priestUnselect.SetActive(true);
				
				if (GlobalData.ClassUnlocked[3]) {
					if (GlobalData.MAGE_GENDER)
						mage.SetActive(true);
					else
						magef.SetActive(true);
					}
				else
					mageUnselect.SetActive(true);
				
				if (GlobalData.ClassUnlocked[4]) {
					if (GlobalData.THIEF_GENDER)
						thief.SetActive(true);
					else
						thieff.SetActive(true);
					}
				else
					thiefUnselect.SetActive(true);
				break;
			case 1:
				if (GlobalData.ARCHER_GENDER)
				{
					onMale.SetActive(true);
					isMale = true;
					GlobalData.PLAYER_GENDER = "Male";
					archerSelected.SetActive(true);
				}
				else
				{
					onFemale.SetActive(true);
					isMale = false;
					GlobalData.PLAYER_GENDER = "Female";
					archerfSelected.SetActive(true);
				}
			
				if (GlobalData.WARRIOR_GENDER)
					warrior.SetActive(true);
				else
					warriorf.SetActive(true);
			
				if (GlobalData.ClassUnlocked[2]) {
					if (GlobalData.PRIEST_GENDER)
						priest.SetActive(true);
					else
						priestf.SetActive(true);
					}
				else
					priestUnselect.SetActive(true);
				
				if (GlobalData.ClassUnlocked[3]) {
					if (GlobalData.MAGE_GENDER)
						mage.SetActive(true);
					else
						magef.SetActive(true);
					}
				else
					mageUnselect.SetActive(true);
				
				if (GlobalData.ClassUnlocked[4]) {
					if (GlobalData.THIEF_GENDER)
						thief.SetActive(true);
					else
						thieff.SetActive(true);
					}
				else
					thiefUnselect.SetActive(true);
				break;
			
			case 2:
				if (GlobalData.PRIEST_GENDER)
				{
					onMale.SetActive(true);
					isMale = true;
					GlobalData.PLAYER_GENDER = "Male";
					priestSelected.SetActive(true);
				}
				else
				{
					onFemale.SetActive(true);
					isMale = false;
					GlobalData.PLAYER_GENDER = "Female";
					priestfSelected.SetActive(true);
				}
			
				if (GlobalData.WARRIOR_GENDER)
					warrior.SetActive(true);
				else
					warriorf.SetActive(true);
			
				if (GlobalData.ClassUnlocked[1]) {
					if (GlobalData.ARCHER_GENDER)
						archer.SetActive(true);
					else
						archerf.SetActive(true);
					}
				else
					archerUnselect.SetActive(true);
				
				if (GlobalData.ClassUnlocked[3]) {
					if (GlobalData.MAGE_GENDER)
						mage.SetActive(true);
					else
						magef.SetActive(true);
					}
				else
					mageUnselect.SetActive(true);
				
				if (GlobalData.ClassUnlocked[4]) {
					if (GlobalData.THIEF_GENDER)
						thief.SetActive(true);
					else
						thieff.SetActive(true);
					}
				else
					thiefUnselect.SetActive(true);
				break;
			
			case 3:
				if (GlobalData.MAGE_GENDER)
				{
					onMale.SetActive(true);
					isMale = true;
					GlobalData.PLAYER_GENDER = "Male";
					mageSelected.SetActive(true);
				}
				else
				{
					onFemale.SetActive(true);
					isMale = false;
					GlobalData.PLAYER_GENDER = "Female";
					magefSelected.SetActive(true);
				}
			
				if (GlobalData.WARRIOR_GENDER)
					warrior.SetActive(true);
				else
					warriorf.SetActive(true);
			
				if (GlobalData.ClassUnlocked[1]) {
					if (GlobalData.ARCHER_GENDER)
						archer.SetActive(true);
					else
						archerf.SetActive(true);
					}
				else
					archerUnselect.SetActive(true);
				
				if (GlobalData.ClassUnlocked[2]) {
					if (GlobalData.PRIEST_GENDER)
						priest.SetActive(true);
					else
						priestf.SetActive(true);
					}
				else
					priestUnselect.SetActive(true);
				
				if (GlobalData.ClassUnlocked[4]) {
					if (GlobalData.THIEF_GENDER)
						thief.SetActive(true);
					else
						thieff.SetActive(true);
					}
				else
					thiefUnselect.SetActive(true);
				break;
			case 4:
				if (GlobalData.THIEF_GENDER)
				{
					onMale.SetActive(true);
					isMale = true;
					GlobalData.PLAYER_GENDER = "Male";
					thiefSelected.SetActive(true);
				}
				else
				{
					onFemale.SetActive(true);
					isMale = false;
					GlobalData.PLAYER_GENDER = "Female";
					thieffSelected.SetActive(true);
				}
			
				if (GlobalData.WARRIOR_GENDER)
					warrior.SetActive(true);
				else
					warriorf.SetActive(true);
			
				if (GlobalData.ClassUnlocked[1]) {
					if (GlobalData.ARCHER_GENDER)
						archer.SetActive(true);
					else
						archerf.SetActive(true);
					}
				else
					archerUnselect.SetActive(true);
				
				if (GlobalData.ClassUnlocked[2]) {
					if (GlobalData.PRIEST_GENDER)
						priest.SetActive(true);
					else
						priestf.SetActive(true);
					}
				else
					priestUnselect.SetActive(true);
				
				if (GlobalData.ClassUnlocked[3]) {
					if (GlobalData.MAGE_GENDER)
						mage.SetActive(true);
					else
						magef.SetActive(true);
					}
				else
					mageUnselect.SetActive(true);
				break;
		}
		
		// Guests see the accounts panel and logged-in players see accountslogged. Each label is
		// written in upper case, and Commit makes the tk2d text mesh rebuild with the new text.
		if (GlobalData.PLAYER_NAME == "Guest")
		{
			accounts.SetActive(true);
			accountslogged.SetActive(false);
			accountName.GetComponent<tk2dTextMesh>().text = GlobalData.PLAYER_NAME.ToUpper();
			accountName.GetComponent<tk2dTextMesh>().Commit();
			accountNameB.GetComponent<tk2dTextMesh>().text = GlobalData.PLAYER_NAME.ToUpper();
			accountNameB.GetComponent<tk2dTextMesh>().Commit();
		}
		else
		{
			accounts.SetActive(false);
			accountslogged.SetActive(true);
			accountName2.GetComponent<tk2dTextMesh>().text = GlobalData.PLAYER_NAME.ToUpper();
			accountName2.GetComponent<tk2dTextMesh>().Commit();
			accountName2B.GetComponent<tk2dTextMesh>().text = GlobalData.PLAYER_NAME.ToUpper();
			accountName2B.GetComponent<tk2dTextMesh>().Commit();
		}		
		
		GlobalData.moveState = false;
		GlobalData.questionAsk = false;
		AudioController.PlayMusic("MusicIntro");
		
		// Re-finds the version label by name, which replaces any object assigned in the inspector,
		// and shows "v " followed by NumVersionApp.
		version = GameObject.Find("NumVersion");
		version.GetComponent<tk2dTextMesh>().text = "v "+GlobalData.NumVersionApp;
		version.GetComponent<tk2dTextMesh>().Commit();
				
		// Applies the saved volumes to the Music and SFX categories. MainMenu, ChangeMusic and
		// ChangeSound later change them.
		AudioController.SetCategoryVolume("Music", GlobalData.MusicVolume);
		AudioController.SetCategoryVolume("SFX", GlobalData.SoundVolume);
		
		introM = GameObject.Find("GUIMANAGER");
		
		// Resources.Load returns null for a path that does not exist, and the later Instantiate of
		// that slot would then fail.
		questionsPrefabs[0] = Resources.Load("Prefabs/Intro/Help1") as GameObject;
		questionsPrefabs[1] = Resources.Load("Prefabs/Intro/Help2") as GameObject;
		questionsPrefabs[2] = Resources.Load("Prefabs/Intro/Help3") as GameObject;
		questionsPrefabs[3] = Resources.Load("Prefabs/Intro/Help4") as GameObject;
		questionsPrefabs[4] = Resources.Load("Prefabs/Intro/Help5") as GameObject;
		questionsPrefabs[5] = Resources.Load("Prefabs/Online/SearchOnlineManager") as GameObject;
	}
	
	/// <summary>
	/// Ignored while any panel holds the modal lock.
	/// </summary>
	private void StartLevel(){
		if (!questionAsk)
		{
			Application.LoadLevel("SelectGameType");
		}
	}
	
	private void LoadLevel(){
		
	}
	
	private void Continue(){
		Application.LoadLevel("SelectPerso");
	}
	
	private void StartEditor(){
		if (!questionAsk)
		{
			GlobalData.reInitEditor = false;
			GlobalData.reInitEditor = false;
			Application.LoadLevel("Editor");
		}
	}
	
	/// <summary>
	/// Guests, and any click while a panel is open, get the NotGood sound and a call to LogIn.
	/// LogIn itself does nothing while the lock is set. Otherwise the main buttons are hidden and
	/// the search manager is created under myRef3.
	/// </summary>
	private void StartOnline(){
		
		if (!questionAsk && GlobalData.PLAYER_ID != "Guest")
		{
			questionAsk = true;
			AudioController.Play("Click");
			
			buttonOnline.SetActive(false);
			buttonPlayAdventure.SetActive(false);
			buttonPlayPuzzle.SetActive(false);
			buttonPlayRogue.SetActive(false);
			buttonEditor.SetActive(false);
			middleAnchor.SetActive(false);
			
			GameObject holdGUI = Instantiate(questionsPrefabs[5], myRef3.transform.position, transform.rotation) as GameObject;
			holdGUI.transform.parent = myRef3.transform;
	        holdGUI.transform.localPosition = new Vector3(50.0f, 0.0f, 0.0f);
			// CancelMenu and ResetLogMenu find this object by the name HoldGUI in order to destroy
			// it.
			holdGUI.name = "HoldGUI";
		}
		else
		{
			AudioController.Play("NotGood");
			this.LogIn();		
		}
	}
	
	/// <summary>
	/// ResetLogMenu runs before the key check on every frame, so flags set by coroutines or by a
	/// previous scene are handled on the first Update.
	/// </summary>
	public void Update () {
		ResetLogMenu();
		KeysTest();
	}
	
	private void KeysTest(){
		
		// StartCoroutine runs WaitForKeyUp up to its first yield right away, so cantHitKey is
		// already true on the next frame and MainMenu fires once per press.
		if (Input.GetKey(KeyCode.Escape) & !cantHitKey) {			
			MainMenu();
			StartCoroutine(WaitForKeyUp("escape"));
		}
	}
	
	private void Quit() {
		questionAsk = false;
        Application.Quit();
    }
	
	/// <summary>
	/// Calls the same toggle that Escape uses, so this closes the options menu when it is open.
	/// </summary>
	private void QuitMenu() {
		MainMenu();
	}
	
	private void IndieGOGO() {
		Application.OpenURL("http://www.indiegogo.com/paperdungeons/");
	}
	
	private void Credits() {
		Application.LoadLevel("Credit");
	}
	
	/// <summary>
	/// Works as a toggle. If a help page is open, it is closed and the info button's tint is reset
	/// after 0.2 s. Otherwise, when no other panel is open, it hides the background and the mode
	/// buttons and opens page 1.
	/// </summary>
	private void Help() {
		AudioController.Play("Toggle");
		if (helpshow)
		{
		 	ToCancel2(helpcount);
			Invoke("ColorHelp",0.2f);
		}
		else 	
		 if (!questionAsk)
		{
			questionAsk = true;
			helpshow = true;
			
			fondSquare.SetActive(false);
			classicbutton.SetActive(false);
			voidbutton.SetActive(false);
			dicebutton.SetActive(false);
			
			GameObject holdGUI = Instantiate(questionsPrefabs[0], myRef.transform.position, transform.rotation) as GameObject;
			holdGUI.transform.parent = myRef.transform;
			
			holdGUI.name = "INFO1";
			helpcount = 1;
			holdGUI.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
			
			// GameObject.Find only returns active objects and takes the first match by name, so
			// each help prefab must use unique names such as ToCancel1, More1 and Less1.
			GameObject caca = GameObject.Find("ToCancel1");
			caca.GetComponent<tk2dButtonOriginal>().targetObject = introM;
			GameObject caca2 = GameObject.Find("More1");
			caca2.GetComponent<tk2dButtonOriginal>().targetObject = introM;
			GameObject caca3 = GameObject.Find("Less1");
			caca3.GetComponent<tk2dButtonOriginal>().targetObject = introM;
			
			infoButton.GetComponent<tk2dSprite>().color = new Color(1,1,1,0.5f);
		}
	}
	
	private void ColorHelp()
	{
		infoButton.GetComponent<tk2dSprite>().color = Color.white;
	}
	
	/// <summary>
	/// helpnum is the page now shown. Page k sits at array index k-1, so index helpnum gives the
	/// next page. Example: helpnum 3 destroys INFO3 and builds questionsPrefabs[3] (Help4) as
	/// INFO4, rewiring ToCancel4/More4/Less4. For helpnum 5 the value becomes 0, which wraps to
	/// Help1 as INFO1.
	/// </summary>
	private void ClickMore(int helpnum) {
		
		GameObject holdGUI1 = GameObject.Find("INFO"+helpnum);
		// Destroy takes effect at the end of the frame. The old page's buttons carry different
		// numbered names, so the Find calls below still reach the new page.
		Destroy (holdGUI1);
		AudioController.Play("Toggle");
		if (helpnum==5) helpnum = 0;
		
		GameObject holdGUI = Instantiate(questionsPrefabs[0+helpnum], myRef.transform.position, transform.rotation) as GameObject;
		helpcount = helpnum+1;
		holdGUI.name = "INFO"+(helpnum+1);
		
		GameObject caca = GameObject.Find("ToCancel"+(helpnum+1));
		GameObject caca2 = GameObject.Find("More"+(helpnum+1));
		GameObject caca3 = GameObject.Find("Less"+(helpnum+1));
		caca3.GetComponent<tk2dButtonOriginal>().targetObject = introM;
		caca.GetComponent<tk2dButtonOriginal>().targetObject = introM;
		caca2.GetComponent<tk2dButtonOriginal>().targetObject = introM;
	}
	
	/// <summary>
	/// The previous page is at index helpnum-2. Example: helpnum 3 builds questionsPrefabs[1]
	/// (Help2) as INFO2. For page 1, helpnum becomes 6, so index 4 (Help5) is built as INFO5, which
	/// wraps backwards.
	/// </summary>
	private void ClickLess(int helpnum) {
		
		AudioController.Play("Toggle");
		GameObject holdGUI1 = GameObject.Find("INFO"+helpnum);
		Destroy (holdGUI1);
		if (helpnum==1) helpnum = 6;
		
		GameObject holdGUI = Instantiate(questionsPrefabs[-2+helpnum], myRef.transform.position, transform.rotation) as GameObject;
		helpcount = helpnum-1;
		holdGUI.name = "INFO"+(helpnum-1);
		print ("less: "+(helpnum-1));
		GameObject caca = GameObject.Find("ToCancel"+(helpnum-1));
		GameObject caca2 = GameObject.Find("More"+(helpnum-1));
		GameObject caca3 = GameObject.Find("Less"+(helpnum-1));
		caca3.GetComponent<tk2dButtonOriginal>().targetObject = introM;
		caca.GetComponent<tk2dButtonOriginal>().targetObject = introM;
		caca2.GetComponent<tk2dButtonOriginal>().targetObject = introM;	
	}
	
	/// <summary>
	/// Removes the QUESTION object, restores the Menu and Help sprites to full opacity and releases
	/// the modal lock.
	/// </summary>
	private void ToCancel() {
		GameObject holdGUI1 = GameObject.Find("QUESTION");
		Destroy (holdGUI1);
		GameObject holdGUI2 = GameObject.Find("Menu");
		holdGUI2.GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
		GameObject holdGUI3 = GameObject.Find("Help");
		holdGUI3.GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
		questionAsk = false;
	}
	
	/// <summary>
	/// Reverses what Help hid: the page, the lock, the background and the dice button. It then
	/// shows the void or the classic button, whichever matches GlobalData.VOID.
	/// </summary>
	private void ToCancel2(int helpnum) {
		GameObject holdGUI1 = GameObject.Find("INFO"+helpnum);
		Destroy (holdGUI1);
		questionAsk = false;
		
		helpshow = false;
		infoButton.GetComponent<tk2dSprite>().color = Color.white;
		
		fondSquare.SetActive(true);
		
			dicebutton.SetActive(true);
			
			if (GlobalData.VOID)
			{
				voidbutton.SetActive(true);
			}
			else
			{
				classicbutton.SetActive(true);			
			}
	}
	
	/// <summary>
	/// Destroys the HoldGUI object and releases the lock. It restores the ONLINE, Menu and Help
	/// tints only when menuname is "OnlineGUI". ResetLogMenu passes "HoldGUI", so there it only
	/// destroys and unlocks.
	/// </summary>
	public static void CancelMenu(string menuname) {
		GameObject holdGUI1 = GameObject.Find("HoldGUI");
		Destroy (holdGUI1);
		if (menuname == "OnlineGUI") {
			GameObject holdGUI3 = GameObject.Find("ONLINE");
			holdGUI3.GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
			GameObject holdGUI4 = GameObject.Find("Menu");
			holdGUI4.GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
			GameObject holdGUI5 = GameObject.Find("Help");
			holdGUI5.GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
		}
		questionAsk = false;
	}
	
	/// <summary>
	/// Opens the registration panel with a white prompt and empty password and username fields.
	/// </summary>
	private void SignIn() {
		if (!questionAsk)
		{
			questionAsk = true;
			
			registerPanel.SetActive(true);
			fondSquare.SetActive(false);
			
			
			infoRegister.color = Color.white;
			infoRegister.text = "Sign in to use the online\nfeatures.";
			infoRegister.Commit();
			playerPasswordRegisterInput.Text = String.Empty;
			playerPasswordRegister2Input.Text = String.Empty;
			playerUserNameRegisterInput.Text = String.Empty;
		}
	}
	
	private void LogIn() {
		if (!questionAsk) {
			questionAsk = true;
			
			logInPanel.SetActive(true);
			fondSquare.SetActive(false);
						
			infoLogin.color = Color.white;
			infoLogin.text = "Log in to use the online\nfeatures.";
			infoLogin.Commit();
			
			playerEmailLoginInput.Text = String.Empty;
			playerPasswordLoginInput.Text = String.Empty;
		}
	}
	
	/// <summary>
	/// Opens the same login panel as LogIn, with the same prompt and the same cleared fields.
	/// </summary>
	private void Register()
	{
		if (!questionAsk)
		{
			questionAsk = true;

			logInPanel.SetActive(true);
			fondSquare.SetActive(false);
			infoLogin.color = Color.white;
			infoLogin.text = "Log in to use the online\nfeatures.";
			infoLogin.Commit();
				
			playerEmailLoginInput.Text = String.Empty;
			playerPasswordLoginInput.Text = String.Empty;
		}
	}
	
	/// <summary>
	/// Toggles the options menu. Opening it copies the GlobalData options into the toggles and
	/// sliders and dims the menu button. Closing it copies them back, applies the volumes and saves
	/// through SaveLevel.SavePlayerPrefs. Toggle changes reach GlobalData only on close.
	/// </summary>
	private void MainMenu() {
		
		AudioController.Play("Toggle");
		
		if (!mainMenuOn) {
			if (GlobalData.showdiceroll)
				showdiceroll.IsOn = true;
			else
				showdiceroll.IsOn = false;
			
			if (GlobalData.clickdicebar)
				clickdicebar.IsOn = true;
			else
				clickdicebar.IsOn = false;
			
			if (GlobalData.showCursorEffect)
				cursoreffect.IsOn = true;
			else
				cursoreffect.IsOn = false;
			
			if (GlobalData.showFightDetails)
				showfightdetails.IsOn = true;
			else
				showfightdetails.IsOn = false;
			
			questionAsk = true;
			mainMenuOn = true;
			mainMenuIntro.SetActive(true);
			fondSquare.SetActive(false);
			
			soundSlide.Value = GlobalData.SoundVolume;
			musicSlide.Value = GlobalData.MusicVolume;
			
			mainMenuButton.GetComponent<tk2dSprite>().color = new Color(1,1,1,0.5f);
			
			// VISUALIZATION_MODE 1 shows BOARD STYLE with sprite 8 and any other value shows PAPER
			// STYLE with sprite 9. ChangeStyle uses the same mapping.
			if (GlobalData.VISUALIZATION_MODE == 1)
			{
				txtStyle.text = "BOARD STYLE";
				txtStyle.Commit();
				icoStyle.spriteId = 8;
			}
			else
			{
				txtStyle.text = "PAPER STYLE";
				txtStyle.Commit();
				icoStyle.spriteId = 9;
			}
		}
		else
		{
			questionAsk = false;
			mainMenuOn = false;
			mainMenuIntro.SetActive(false);
			fondSquare.SetActive(true);
			
			GlobalData.SoundVolume = soundSlide.Value;
			GlobalData.MusicVolume = musicSlide.Value;
			AudioController.SetCategoryVolume("Music", GlobalData.MusicVolume);
			AudioController.SetCategoryVolume("SFX", GlobalData.SoundVolume);
			
			mainMenuButton.GetComponent<tk2dSprite>().color = Color.white;
			
			if (showdiceroll.IsOn)
				GlobalData.showdiceroll = true;
			else
				GlobalData.showdiceroll = false;			
			
			if (clickdicebar.IsOn)
				GlobalData.clickdicebar = true;
			else
				GlobalData.clickdicebar = false;
			
			if (cursoreffect.IsOn)
				GlobalData.showCursorEffect = true;
			else
				GlobalData.showCursorEffect = false;			
			
			if (showfightdetails.IsOn)
				GlobalData.showFightDetails = true;
			else
				GlobalData.showFightDetails = false;				
			
			SaveLevel.SavePlayerPrefs();
			
		}
	}
	
	private void RecolorTrans()
	{
		mainMenuButton.GetComponent<tk2dSprite>().color = new Color(1,1,1,0.5f);
	}
	
	private void RecolorWhite()
	{
		mainMenuButton.GetComponent<tk2dSprite>().color = Color.white;
	}
	
	/// <summary>
	/// Polled every frame. It handles at most one flag per frame, in the order login, logout,
	/// online search. Each flag is cleared once handled, so every refresh runs once. The search
	/// branch restores the buttons hidden by StartOnline and removes HoldGUI.
	/// </summary>
	private void ResetLogMenu() {
		if (GlobalData.ResetLogIn) {
			accounts.SetActive(false);
			accountslogged.SetActive(true);
			accountName2.GetComponent<tk2dTextMesh>().text = GlobalData.PLAYER_NAME.ToUpper();
			accountName2.GetComponent<tk2dTextMesh>().Commit();
			accountName2B.GetComponent<tk2dTextMesh>().text = GlobalData.PLAYER_NAME.ToUpper();
			accountName2B.GetComponent<tk2dTextMesh>().Commit();
			GlobalData.ResetLogIn = false;
		}
		else if (GlobalData.ResetLogOut) {
			accounts.SetActive(true);
			accountslogged.SetActive(false);
			accountName.GetComponent<tk2dTextMesh>().text = GlobalData.PLAYER_NAME.ToUpper();
			accountName.GetComponent<tk2dTextMesh>().Commit();
			accountNameB.GetComponent<tk2dTextMesh>().text = GlobalData.PLAYER_NAME.ToUpper();
			accountNameB.GetComponent<tk2dTextMesh>().Commit();
			GlobalData.ResetLogOut = false;
		}
		else if (GlobalData.ResetSearchOnline) {
			buttonOnline.SetActive(true);
			buttonPlayAdventure.SetActive(true);
			buttonPlayPuzzle.SetActive(true);
			buttonPlayRogue.SetActive(true);
			buttonEditor.SetActive(true);
			middleAnchor.SetActive(true);

			questionAsk = false;
			GlobalData.ResetSearchOnline = false;
			CancelMenu("HoldGUI");
		}
	}
	
	/// <summary>
	/// Puts the player back to the Guest identity, saves it, reloads the player preferences and
	/// reloads the Intro scene. It also sets ResetLogOut so the next ResetLogMenu pass shows the
	/// guest panel.
	/// </summary>
	private void LogOut()
	{
		GlobalData.ResetLogOut = true;
		GlobalData.PLAYER_NAME = "Guest";
		GlobalData.PLAYER_ID = "Guest";
		GlobalData.PLAYER_PASSWORD = "Guest";
		GameObject.Find ("ONLINE").GetComponent<tk2dSprite>().color = new Color(1,1,1,0.5f);
		SaveLevel.SaveNamePrefs();
		LoadLevelo.LoadPlayerPrefs();
		Application.LoadLevel("Intro");
	}
	
	/// <summary>
	/// Opens the edit panel showing the current name, with an empty field for the new one.
	/// </summary>
	private void ChangeName()
	{
		if (!questionAsk)
		{
			questionAsk = true;
			
			editPanel.SetActive(true);
			fondSquare.SetActive(false);
			
			infoEdit.color = Color.white;
			infoEdit.text = "Fill in to modify your\nusername.";
			infoEdit.Commit();
			
			playerUserBlankName.text = GlobalData.PLAYER_NAME;
			playerUserBlankName.Commit();
			playerUserNameEdit.text = String.Empty;
			playerUserNameEdit.Commit();
		}
	}
	
	/// <summary>
	/// A value of -1 picks male and any other value picks female, for the current class only. It
	/// updates that class's gender flag, PLAYER_GENDER, the portraits and the gender marker, then
	/// saves. Example: class 2 with sex 1 shows priestfSelected and sets PRIEST_GENDER to false.
	/// </summary>
	private void ChangeSex(int sex) {
		
		AudioController.Play("Slide");
		
		switch (GlobalData.PLAYER_CLASSNUM) {
			case 0:
				if (sex == -1)
				{
					warriorfSelected.SetActive(false);
					warriorSelected.SetActive(true);
					onFemale.SetActive(false);
					onMale.SetActive(true);
					isMale = true;
					GlobalData.WARRIOR_GENDER = true;
					GlobalData.PLAYER_GENDER = "Male";
				}
				else
				{
					warriorfSelected.SetActive(true);
					warriorSelected.SetActive(false);
					onFemale.SetActive(true);
					onMale.SetActive(false);
					isMale = false;
					GlobalData.WARRIOR_GENDER = false;
					GlobalData.PLAYER_GENDER = "Female";
				}			
				break;
				
			case 1:
				if (sex == -1)
				{
					archerfSelected.SetActive(false);
					archerSelected.SetActive(true);
					onFemale.SetActive(false);
					onMale.SetActive(true);
					isMale = true;
					GlobalData.ARCHER_GENDER = true;
					GlobalData.PLAYER_GENDER = "Male";
				}
				else
				{
					archerfSelected.SetActive(true);
					archerSelected.SetActive(false);
					onFemale.SetActive(true);
					onMale.SetActive(false);
					isMale = false;
					GlobalData.ARCHER_GENDER = false;
					GlobalData.PLAYER_GENDER = "Female";
				}
				break;
				
			case 2:
				if (sex == -1)
				{
					priestfSelected.SetActive(false);
					priestSelected.SetActive(true);
					onFemale.SetActive(false);
					onMale.SetActive(true);
					isMale = true;
					GlobalData.PRIEST_GENDER = true;
					GlobalData.PLAYER_GENDER = "Male";
				}
				else
				{
					priestfSelected.SetActive(true);
					priestSelected.SetActive(false);
					onFemale.SetActive(true);
					onMale.SetActive(false);
					isMale = false;
					GlobalData.PRIEST_GENDER = false;
					GlobalData.PLAYER_GENDER = "Female";
				}
				break;
				
			case 3:
				if (sex == -1)
				{
					magefSelected.SetActive(false);
					mageSelected.SetActive(true);
					onFemale.SetActive(false);
					onMale.SetActive(true);
					isMale = true;
					GlobalData.MAGE_GENDER = true;
					GlobalData.PLAYER_GENDER = "Male";
				}
				else
				{
					magefSelected.SetActive(true);
					mageSelected.SetActive(false);
					onFemale.SetActive(true);
					onMale.SetActive(false);
					GlobalData.MAGE_GENDER = false;
					GlobalData.PLAYER_GENDER = "Female";
					isMale = false;
				}
				break;
				
			case 4:
				if (sex == -1)
				{
					thieffSelected.SetActive(false);
					thiefSelected.SetActive(true);
					onFemale.SetActive(false);
					onMale.SetActive(true);
					isMale = true;
					GlobalData.THIEF_GENDER = true;
					GlobalData.PLAYER_GENDER = "Male";
				}
				else
				{
					thieffSelected.SetActive(true);
					thiefSelected.SetActive(false);
					onFemale.SetActive(true);
					onMale.SetActive(false);
					isMale = false;
					GlobalData.THIEF_GENDER = false;
					GlobalData.PLAYER_GENDER = "Female";
				}
				break;
			}		
		SaveLevel.SavePlayerPrefs();		
	}
	
	/// <summary>
	/// First returns the current class's portrait to its normal, unselected form in its saved
	/// gender, then selects the new class. Job codes: -1 warrior (class 0), 1 archer, 2 priest, 3
	/// mage, 4 thief. Any other value leaves the old class deselected while PLAYER_CLASSNUM stays
	/// unchanged.
	/// </summary>
	private void SelectClass(int job) {
		
		AudioController.Play("Toggle");
		
		switch (GlobalData.PLAYER_CLASSNUM) {
		case 0:
			if (GlobalData.WARRIOR_GENDER) {
				warriorSelected.SetActive(false);
				warrior.SetActive(true);
			}
			else {
				warriorfSelected.SetActive(false);
				warriorf.SetActive(true);
			}
			break;
		case 1:
			if (GlobalData.ARCHER_GENDER) {
				archerSelected.SetActive(false);
				archer.SetActive(true);
			}
			else {
				archerfSelected.SetActive(false);
				archerf.SetActive(true);
			}
			break;
		case 2:
			if (GlobalData.PRIEST_GENDER) {
				priestSelected.SetActive(false);
				priest.SetActive(true);
			}
			else {
				priestfSelected.SetActive(false);
				priestf.SetActive(true);
			}
			break;
		case 3:
			if (GlobalData.MAGE_GENDER) {
				mageSelected.SetActive(false);
				mage.SetActive(true);
			}
			else {
				magefSelected.SetActive(false);
				magef.SetActive(true);
			}
			break;
		case 4:
			if (GlobalData.THIEF_GENDER) {
				thiefSelected.SetActive(false);
				thief.SetActive(true);
			}
			else {
				thieffSelected.SetActive(false);
				thieff.SetActive(true);
			}
			break;
		}		
		
		if (job == 1) {
			GlobalData.PLAYER_CLASSNUM = 1;
			GlobalData.PLAYER_CLASS = "Archer";
			if (GlobalData.ARCHER_GENDER) {
				archer.SetActive(false);
				archerSelected.SetActive(true);
				onFemale.SetActive(false);
				onMale.SetActive(true);
			}
			else {
				archerf.SetActive(false);
				archerfSelected.SetActive(true);
				onFemale.SetActive(true);
				onMale.SetActive(false);
			}
			// Each class sets its own PLAYER_PITCH: archer 1, warrior -1, priest 0, mage 2, thief
			// -2.
			GlobalData.PLAYER_PITCH = 1;
		}
		else if (job == -1) {
			GlobalData.PLAYER_CLASSNUM = 0;
			GlobalData.PLAYER_CLASS = "Warrior";
			if (GlobalData.WARRIOR_GENDER) {
				warrior.SetActive(false);
				warriorSelected.SetActive(true);
				onFemale.SetActive(false);
				onMale.SetActive(true);
			}
			else {
				warriorf.SetActive(false);
				warriorfSelected.SetActive(true);
				onFemale.SetActive(true);
				onMale.SetActive(false);
			}
			GlobalData.PLAYER_PITCH = -1;
		}
		else if (job == 2) {
			GlobalData.PLAYER_CLASSNUM = 2;
			GlobalData.PLAYER_CLASS = "Priest";
			if (GlobalData.PRIEST_GENDER) {
				priest.SetActive(false);
				priestSelected.SetActive(true);
				onFemale.SetActive(false);
				onMale.SetActive(true);
			}
			else {
				priestf.SetActive(false);
				priestfSelected.SetActive(true);
				onFemale.SetActive(true);
				onMale.SetActive(false);
			}
			GlobalData.PLAYER_PITCH = 0;
		}
		else if (job == 3) {
			GlobalData.PLAYER_CLASSNUM = 3;
			GlobalData.PLAYER_CLASS = "Mage";
			if (GlobalData.MAGE_GENDER) {
				mage.SetActive(false);
				mageSelected.SetActive(true);
				onFemale.SetActive(false);
				onMale.SetActive(true);
			}
			else {
				magef.SetActive(false);
				magefSelected.SetActive(true);
				onFemale.SetActive(true);
				onMale.SetActive(false);
			}
			GlobalData.PLAYER_PITCH = 2;
		}
		else if (job == 4) {
			GlobalData.PLAYER_CLASSNUM = 4;
			GlobalData.PLAYER_CLASS = "Thief";
			if (GlobalData.THIEF_GENDER) {
				thief.SetActive(false);
				thiefSelected.SetActive(true);
				onFemale.SetActive(false);
				onMale.SetActive(true);
			}
			else {
				thieff.SetActive(false);
				thieffSelected.SetActive(true);
				onFemale.SetActive(true);
				onMale.SetActive(false);
			}
			GlobalData.PLAYER_PITCH = -2;
		}
		
		SaveLevel.SavePlayerPrefs();
	}
	
	/// <summary>
	/// Sets DUNGEON_MODE 1 and opens the puzzle level select, but only after the unlock in Start.
	/// </summary>
	private void StartPuzzle(){
		if (GlobalData.PUZZLE_ENABLED)
		{
			AudioController.Play("Click");
			GlobalData.GameMode = "NORMAL";
			GlobalData.GameState = "PUZZLE";		
			GlobalData.DUNGEON_MODE = 1;
			Application.LoadLevel("SelectLevelPuzzle1");
		}
		else
		{
			AudioController.Play("NotGood");
		}
	}
	
	/// <summary>
	/// With no dice set (playerDiceSet[0,0] == -1), sends the player to DiceSelect with Intro as
	/// the page to return to. Otherwise index 1 is used in classic mode and index 2 in void mode.
	/// </summary>
	private void StartRPG(){
		
		AudioController.Play("Click");
		GlobalData.GameMode = "NORMAL";
		GlobalData.GameState = "RPG";	
		GlobalData.DUNGEON_MODE = 2;
		if (GlobalData.playerDiceSet[0,0] != -1)
		{
			if (!GlobalData.VOID)
			{
				// A nonzero lastLevelLoad chooses the map, and zero falls back to LevelReached.
				// Below 32 gives RPG1, below 63 gives RPG2, below 94 gives RPG3, and anything else
				// gives RPG4. Example: lastLevelLoad[1] = 0 with LevelReached[1] = 40 loads
				// SelectLevelRPG2.
				if (GlobalData.lastLevelLoad[1] == 0)
				{
					if (GlobalData.LevelReached[1] < 32)
					{
						Application.LoadLevel("SelectLevelRPG1");
					}
					else if (GlobalData.LevelReached[1] < 63)
					{
						Application.LoadLevel("SelectLevelRPG2");
					}
					else if (GlobalData.LevelReached[1] < 94)
					{
						Application.LoadLevel("SelectLevelRPG3");
					}
					else
					{
						Application.LoadLevel("SelectLevelRPG4");
					}
				}
				else if (GlobalData.lastLevelLoad[1] < 32)
				{
					Application.LoadLevel("SelectLevelRPG1");
				}
				else if (GlobalData.lastLevelLoad[1] < 63)
				{
					Application.LoadLevel("SelectLevelRPG2");
				}
				else if (GlobalData.lastLevelLoad[1] < 94)
				{
					Application.LoadLevel("SelectLevelRPG3");
				}
				else
				{
					Application.LoadLevel("SelectLevelRPG4");
				}
			}
			else
			{
				if (GlobalData.lastLevelLoad[2] == 0)
				{
					if (GlobalData.LevelReached[2] < 32)
					{
						Application.LoadLevel("SelectLevelRPG1");
					}
					else if (GlobalData.LevelReached[2] < 63)
					{
						Application.LoadLevel("SelectLevelRPG2");
					}
					else if (GlobalData.LevelReached[2] < 94)
					{
						Application.LoadLevel("SelectLevelRPG3");
					}
					else
					{
						Application.LoadLevel("SelectLevelRPG4");
					}
				}
				else if (GlobalData.lastLevelLoad[2] < 32)
				{
					Application.LoadLevel("SelectLevelRPG1");
				}
				else if (GlobalData.lastLevelLoad[2] < 63)
				{
					Application.LoadLevel("SelectLevelRPG2");
				}
				else if (GlobalData.lastLevelLoad[2] < 94)
				{
					Application.LoadLevel("SelectLevelRPG3");
				}
				else
				{
					Application.LoadLevel("SelectLevelRPG4");
				}
			}
		}
		else
		{
			GlobalData.pageToReload = "Intro";
			Application.LoadLevel("DiceSelect");
		}
	}
	
	/// <summary>
	/// Sets DUNGEON_MODE 3 and reloads the player preferences before opening the rogue board.
	/// </summary>
	private void StartRogueLike(){
		if (GlobalData.ROGUE_ENABLED)
		{
			AudioController.Play("Click");
			GlobalData.GameMode = "NORMAL";
			GlobalData.GameState = "ROGUE";	
			GlobalData.DUNGEON_MODE = 3;
			LoadLevelo.LoadPlayerPrefs();
			Application.LoadLevel("DungeonBoardROGUE");
		}
		else
		{
			AudioController.Play("NotGood");
		}
	}
	
	private void StartDiceSelect(){		
		GlobalData.pageToReload = "Intro";
		Application.LoadLevel("DiceSelect");
	}
	
	/// <summary>
	/// SetVoid and SetClassic both need VOID_ENABLED. They swap the visible toggle button and save
	/// right away.
	/// </summary>
	private void SetVoid() {
		if (GlobalData.VOID_ENABLED)
		{
			GlobalData.VOID = true;
			voidbutton.SetActive(true);
			classicbutton.SetActive(false);
			AudioController.Play("Slide");	
			SaveLevel.SavePlayerPrefs();
		}
		else
		{
			AudioController.Play("NotGood");
		}
	}
	
	private void SetClassic() {
		if (GlobalData.VOID_ENABLED)
		{
			GlobalData.VOID = false;		
			voidbutton.SetActive(false);
			classicbutton.SetActive(true);
			AudioController.Play("Slide");	
			SaveLevel.SavePlayerPrefs();
		}
		else
		{
			AudioController.Play("NotGood");
		}
	}
	
	private void HallOfFame(){
		Application.LoadLevel("HallOfFame");
	}

	/// <summary>
	/// Flips the mode between 0 and 1. Any value other than 0 is treated as 1 and becomes 0. The
	/// new mode is saved immediately.
	/// </summary>
	private void ChangeStyle(){
		
		if (GlobalData.VISUALIZATION_MODE == 0)
		{
			txtStyle.text = "BOARD STYLE";
			txtStyle.Commit();
			icoStyle.spriteId = 8;
			GlobalData.VISUALIZATION_MODE = 1;
		}
		else
		{
			txtStyle.text = "PAPER STYLE";
			txtStyle.Commit();
			icoStyle.spriteId = 9;
			GlobalData.VISUALIZATION_MODE = 0;
		}
		SaveLevel.SavePlayerPrefs();
	}
	
	/// <summary>
	/// Applies the music volume live while the slider moves. It is saved when MainMenu closes.
	/// </summary>
	private void ChangeMusic(){
		GlobalData.MusicVolume = musicSlide.Value;
		AudioController.SetCategoryVolume("Music", GlobalData.MusicVolume);
	}
	
	private void ChangeSound(){
		GlobalData.SoundVolume = soundSlide.Value;
		AudioController.SetCategoryVolume("SFX", GlobalData.SoundVolume);
		// Plays a click so the player hears the new effects volume.
		AudioController.Play("Click");
	}
	
	/// <summary>
	/// ToCancelLogIn, ToCancelRegister and ToCancelEdit each hide their panel, bring back the
	/// background and release the modal lock.
	/// </summary>
	private void ToCancelLogIn(){
		AudioController.Play("SubClick");
		questionAsk = false;
		logInPanel.SetActive(false);
		fondSquare.SetActive(true);
	}
	
	private void ToCancelRegister(){
		
		AudioController.Play("SubClick");
		questionAsk = false;
		registerPanel.SetActive(false);
		fondSquare.SetActive(true);
	}
	
	private void ToCancelEdit(){
		AudioController.Play("SubClick");
		questionAsk = false;
		editPanel.SetActive(false);
		fondSquare.SetActive(true);
	}
	
	/// <summary>
	/// Lowercases the login name and rejects it on any character outside the allowed set. An empty
	/// name passes and is sent to the server.
	/// </summary>
	private void LogInValidate(){
		
		string tempVar = playerEmailLoginInput.Text;
		tempVar = tempVar.ToLower();
		
		if (IsContainSpecialCharacters(tempVar))
		{
			infoLogin.color = Color.red;
			infoLogin.text = "Username not valid";
			infoLogin.Commit();
			AudioController.Play("NotGood");
		}
		else
		{
			LogUser();
		}
	}
	
	/// <summary>
	/// Checks run in order (username characters, then password match, then length) and only the
	/// first failure is shown. A matching password "abc" is rejected because 3 is below the
	/// 4-character minimum.
	/// </summary>
	private void RegisterValidate()
	{		
		string tempVar2 = playerUserNameRegisterInput.Text.ToLower();
		tempVar2 = tempVar2.ToLower();
		string tempVar3 = playerPasswordRegisterInput.Text;
		string tempVar4 = playerPasswordRegister2Input.Text;
		
		if (IsContainSpecialCharacters(tempVar2))
		{
			infoRegister.color = Color.red;
			infoRegister.text = "Username not valid";
			infoRegister.Commit();
			AudioController.Play("NotGood");
		}
		else if (tempVar3 != tempVar4)
		{
			infoRegister.color = Color.red;
			infoRegister.text = "The Password doesn't\n match";
			infoRegister.Commit();
			AudioController.Play("NotGood");
		}
		else if (tempVar3.Length < 4)
		{
			infoRegister.color = Color.red;
			infoRegister.text = "Password too short \n 4 characters minimum";
			infoRegister.Commit();
			AudioController.Play("NotGood");
		}
		else
		{
			PostUser();
		}
	}
	
	/// <summary>
	/// Sends the lowercased name and the password exactly as typed.
	/// </summary>
	private void LogUser(){
		
		string tempVar = playerEmailLoginInput.Text;
		tempVar = tempVar.ToLower();
		string tempVar2 = playerPasswordLoginInput.Text;
		
		StartCoroutine(LogUsers(tempVar, tempVar2));
	}

	IEnumerator LogUsers(string username, string password) {
		
		GameObject questionPlace = GameObject.Find ("AccountName");
		// Places a loading spinner under AccountName at a fixed local offset. Every outcome branch
		// below destroys it, except the empty-reply case.
		GameObject loading = Instantiate(Resources.Load("Prefabs/Online/LoadingMini") as GameObject, questionPlace.transform.position, transform.rotation) as GameObject;
		loading.transform.parent = questionPlace.transform;
		loading.transform.localPosition = new Vector3(-300f, 124.0f, -4.0f);
		
		// The hash covers username, password and key, in that order. The name and hash go in the
		// query string and the password goes in the POST form body.
		string hash = GlobalData.Md5Sum(username+password+secretKey);
        string post_url = addUserURL + "username=" + WWW.EscapeURL(username) + "&hash=" + hash;
        WWWForm form = new WWWForm();
        form.AddField("password", password);

        WWW hs_post = new WWW(post_url, form);
		
		infoLogin.color = Color.green;
			infoLogin.text = "Connecting...";
			infoLogin.Commit();
		
        // The coroutine resumes once the request has finished.
        yield return hs_post;
		
		// A reply containing "OK/" is split on '/'. Example: "OK/Name/1" gives result[1] = "Name",
		// and result[2] = "1" selects the full version, while "0" selects the lite version. A
		// reply that is empty and has no error matches no branch, so "Connecting..." and the
		// spinner stay in place.
		bool isOK = hs_post.text.Contains("OK/");
		string[] result = hs_post.text.Split('/');
		
		if (hs_post.error != null)
		{
			infoLogin.color = Color.red;
			infoLogin.text = "There was an error:\n"+hs_post.error;
			infoLogin.Commit();
			AudioController.Play("NotGood");
			Destroy (loading);
		}
        else if (hs_post.text.Length != 0 && !isOK)
		{
			infoLogin.color = Color.red;
			string temp = hs_post.text;

			// Inserts line breaks at 30, 60 and 90. Each check measures the string already
			// lengthened by earlier breaks, so for a 100-character reply the second and third
			// lines each hold 29 original characters.
			if (temp.Length > 30)
			{
				temp = temp.Substring(0, 30) + "\n" + temp.Substring(30);
			}
			if (temp.Length > 60)
			{
				temp = temp.Substring(0,60) + "\n" + temp.Substring(60);
			}
			if (temp.Length > 90)
			{
				temp = temp.Substring(0,90) + "\n" + temp.Substring(90);
			}

			AudioController.Play("NotGood");
			Destroy (loading);
			infoLogin.text = temp;
			infoLogin.Commit();
		}
		else if (isOK)
		{
			// Stores the input fields as typed, not lowercased, as the player ID and password.
			GlobalData.PLAYER_ID = playerEmailLoginInput.Text;
			GlobalData.PLAYER_PASSWORD = playerPasswordLoginInput.Text;
			GlobalData.PLAYER_NAME = result[1];
			if (result[2] == "0")
				GlobalData.isLiteVersion = true;
			if (result[2] == "1")
				GlobalData.isLiteVersion = false;
			
			GlobalData.ResetLogIn = true;
			Destroy (loading);
			SaveLevel.SaveNamePrefs();
			LoadLevelo.LoadPlayerPrefs();
			AudioController.Play("HealingTile");
			GameObject.Find ("ONLINE").GetComponent<tk2dSprite>().color = Color.white;
			ToCancelLogIn();
			
			// Sets both version fields to a fixed value before saving, then reloads Intro so Start
			// rebuilds the screen for the logged-in player.
			GlobalData.NumVersion = 1.15f;
			GlobalData.NumVersionApp = 1.15f;
			SaveLevel.SaveNamePrefs();
			SaveLevel.SavePlayerPrefs();
						
			Application.LoadLevel("Intro");
		}
    }
	
	/// <summary>
	/// The account type sent is 0 for the lite version and 1 for the full one.
	/// </summary>
	private void PostUser(){
		
		int holdAcc;
		
		if (GlobalData.isLiteVersion)
			holdAcc = 0;
		else
			holdAcc = 1;
		
		string tempVar = "player@mail.example";
		string tempVar2 = playerPasswordRegisterInput.Text;
		string tempVar3 = playerUserNameRegisterInput.Text;
		StartCoroutine(PostUsers(tempVar, tempVar2, tempVar3, holdAcc));
	}

	IEnumerator PostUsers(string email, string password, string username, int accounttype) {
		
		// The hash covers email, password, username, account type and key, in that order. The
		// local addUserURL hides the field of the same name, so registration posts to a different
		// script than login.
		string hash = GlobalData.Md5Sum(email+password+username+accounttype+secretKey);
		string addUserURL = "https://www.game-server.example/paperdungeonsdatabase/adduser.php?";
        string post_url = addUserURL + "email=" + WWW.EscapeURL(email) + "&username=" + WWW.EscapeURL(username) + "&accounttype=" + accounttype + "&hash=" + hash;
        WWWForm form = new WWWForm();
        form.AddField("password", password);

        WWW hs_post = new WWW(post_url, form);
		
		infoRegister.color = Color.green;
			infoRegister.text = "Connecting...";
			infoRegister.Commit();
		
        yield return hs_post;
		
		// Success here means no error and an empty reply. Any reply text is shown in red as a
		// server message, wrapped like the login replies.
		if (hs_post.error != null)
		{
			infoRegister.color = Color.red;
			infoRegister.text = "There was an error:\n" + hs_post.error;
			infoRegister.Commit();
		}
        else if (hs_post.text.Length != 0)
		{
			string temp = hs_post.text;
			
			if (temp.Length > 30)
			{
				temp = temp.Substring(0, 30) + "\n" + temp.Substring(30);
			}
			if (temp.Length > 60)
			{
				temp = temp.Substring(0,60) + "\n" + temp.Substring(60);
			}
			if (temp.Length > 90)
			{
				temp = temp.Substring(0,90) + "\n" + temp.Substring(90);
			}
			
			infoRegister.color = Color.red;
			infoRegister.text = temp;
			infoRegister.Commit();
			AudioController.Play("NotGood");
		}
		else
		{
			// With the new-start toggle on, progress is wiped before the new identity is stored.
			// The scene reloads one second later through Invoke.
			if (playerNewStart.IsOn)
			{
				AudioController.Play("Reset");
				ResetGameProgress();
			}
			GlobalData.PLAYER_ID = "player@mail.example";
			GlobalData.PLAYER_PASSWORD = playerPasswordRegisterInput.Text;
			GlobalData.PLAYER_NAME = playerUserNameRegisterInput.Text;

			GlobalData.ResetLogIn = true;
			SaveLevel.SavePlayerPrefs();
			GameObject.Find ("ONLINE").GetComponent<tk2dSprite>().color = Color.white;
			ToCancelRegister();
			Invoke("ReloadLevel", 1.0f);
		}
    }
	
	/// <summary>
	/// Returns the save to a fresh game: scores cleared, a male warrior, five empty sets of dungeon
	/// lists, and rogue and help flags reset. Puzzle, rogue and void are locked, every LevelReached
	/// is 1 and only the warrior is unlocked. It then saves.
	/// </summary>
	private void ResetGameProgress(){
		GlobalData.ListScoreClassic.Clear();
		GlobalData.ListScoreVoid.Clear();
		
		GlobalData.PLAYER_GENDER = "Male";
		GlobalData.PLAYER_CLASS = "Warrior";
		GlobalData.PLAYER_CLASSNUM = 0;
		GlobalData.PLAYER_PITCH = -1;
		
		for (int i = 0; i < 5; i++)
		{
			GlobalData.ListName[i] = new System.Collections.Generic.List<string>();
			GlobalData.ListTier[i] = new System.Collections.Generic.List<int>();
			GlobalData.ListSize[i] = new System.Collections.Generic.List<int>();
			GlobalData.ListCode[i] = new System.Collections.Generic.List<string>();
			GlobalData.ListTexture[i] = new System.Collections.Generic.List<Texture2D>();
			GlobalData.ListDungeonTXT[i] = new System.Collections.Generic.List<string>();
		}
		
		GlobalData.loadbackRogue = false;
		GlobalData.newRogueGame = true;
		GlobalData.ExistSavePoint = false;		
		
		// A new array of 71 zeros. Only entries 1 and 2 get nonzero values, 1 and 2.
		GlobalData.ownedDice = new int[71];
		
		GlobalData.ownedDice[0] = 0;
		GlobalData.ownedDice[1] = 1;
		GlobalData.ownedDice[2] = 2;
		
		GlobalData.ownedNew[0] = true;
		GlobalData.ownedNew[1] = true;
		GlobalData.ownedNew[2] = true;
		
		// Each of the five columns gets 0 in row 0 and 1 in row 1. This also makes
		// playerDiceSet[0,0] differ from -1, so StartRPG skips DiceSelect.
		GlobalData.playerDiceSet[0,0] = 0;
		GlobalData.playerDiceSet[1,0] = 1;
		GlobalData.playerDiceSet[0,1] = 0;
		GlobalData.playerDiceSet[1,1] = 1;
		GlobalData.playerDiceSet[0,2] = 0;
		GlobalData.playerDiceSet[1,2] = 1;
		GlobalData.playerDiceSet[0,3] = 0;
		GlobalData.playerDiceSet[1,3] = 1;
		GlobalData.playerDiceSet[0,4] = 0;
		GlobalData.playerDiceSet[1,4] = 1;
							
		GlobalData.VOID = false;
		
		GlobalData.firstTimeHelp[0] = true;
		GlobalData.firstTimeHelp[1] = true;
		GlobalData.firstTimeHelp[2] = true;
		GlobalData.firstTimeHelp[3] = true;
		
		GlobalData.VOID_ENABLED = false;
		GlobalData.PUZZLE_ENABLED = false;	
		GlobalData.ROGUE_ENABLED = false;
		
		GlobalData.LevelReached[0] = 1;
		GlobalData.LevelReached[1] = 1;
		GlobalData.LevelReached[2] = 1;
		GlobalData.LevelReached[3] = 1;
							
		GlobalData.ClassUnlocked[0] = true;
		GlobalData.ClassUnlocked[1] = false;
		GlobalData.ClassUnlocked[2] = false;
		GlobalData.ClassUnlocked[3] = false;
		GlobalData.ClassUnlocked[4] = false;
		
		SaveLevel.SavePlayerPrefs();
	}
	
	/// <summary>
	/// Reset and old-profile conversion can both run. The conversion comes second, so a loaded old
	/// profile overwrites the reset values. It closes the panel and reloads Intro after one second.
	/// </summary>
	private void ResetValidate() {
		if (playerReset.IsOn)
		{
			AudioController.Play("Reset");			
			ResetGameProgress();
		}
		
		if (profileConvert.IsOn)
		{
			AudioController.Play("Reset");
			LoadLevelo.LoadPlayerPrefsOld();
			SaveLevel.SaveNamePrefs();
			SaveLevel.SavePlayerPrefs();
		}
		
		SaveLevel.SavePlayerPrefs();
		ToCancelEdit();
		Invoke("ReloadLevel", 1.0f);
	}
	
	/// <summary>
	/// Sends the edit field's text as it is. No character check is applied to it here.
	/// </summary>
	private void EditValidate(){
						
		StartCoroutine(ChangeUsernames(playerUserNameEdit.text));
	}
	
	/// <summary>
	/// Sends a GET request with no form, hashing PLAYER_ID, the new name and the key. On a request
	/// error it shows the wrapped reply text. Otherwise any reply counts as success: the name is
	/// stored and ResetLogIn refreshes the labels on the next Update.
	/// </summary>
	IEnumerator ChangeUsernames(string name) {
				
		string hash = GlobalData.Md5Sum(GlobalData.PLAYER_ID+name+secretKey);
        string post_url = changeNameURL + "email=" + WWW.EscapeURL(GlobalData.PLAYER_ID) + "&username=" + WWW.EscapeURL(name) + "&hash=" + hash;
        WWW hs_post = new WWW(post_url);
		
		infoEdit.color = Color.green;
			infoEdit.text = "Connecting...";
			infoEdit.Commit();
		
        yield return hs_post;
		
		if (hs_post.error != null)
		{
			string temp = hs_post.text;
			
			if (temp.Length > 30)
			{
				temp = temp.Substring(0, 30) + "\n" + temp.Substring(30);
			}
			if (temp.Length > 60)
			{
				temp = temp.Substring(0,60) + "\n" + temp.Substring(60);
			}
			if (temp.Length > 90)
			{
				temp = temp.Substring(0,90) + "\n" + temp.Substring(90);
			}
			
			infoEdit.color = Color.red;
			infoEdit.text = temp;
			infoEdit.Commit();
			AudioController.Play("NotGood");
		}
		else
		{
			GlobalData.PLAYER_NAME = playerUserNameEdit.text;
			GlobalData.ResetLogIn = true;
			SaveLevel.SavePlayerPrefs();
			AudioController.Play("HealingTile");
			ToCancelEdit();
		}
    }
	
	private void ChangeSpriteAtRandom() {
		
		// Random.Range with int arguments excludes the maximum, so rdLevel is 1-4, rdType is 0-5
		// and rdMob is 1-3. Example: level 2, type 3, mob 1 in void mode gives "Zone2-Magical1Alt"
		// from onMob[1].
		int rdLevel = UnityEngine.Random.Range(1, 5);
		
		rdType = UnityEngine.Random.Range(0, 6);		
		int rdMob = UnityEngine.Random.Range(1, 4);		
		
		string classname = String.Empty;
		string zonepath = String.Empty;
		
		if (GlobalData.VOID)
		{
			zonepath = "Alt";
		}
		
		if (rdType == 0)
		{
			classname = "Zone"+rdLevel+"-Basic"+rdMob+zonepath;
		}
		else if (rdType == 1)
		{
			classname = "Zone"+rdLevel+"-Elemental"+rdMob+zonepath;
		}
		else if (rdType == 2)
		{
			classname = "Zone"+rdLevel+"-Vampiric"+rdMob+zonepath;
		}
		else if (rdType == 3)
		{
			classname = "Zone"+rdLevel+"-Magical"+rdMob+zonepath;
		}
		else if (rdType == 4)
		{
			classname = "Zone"+rdLevel+"-Poisonous"+rdMob+zonepath;
		}
		else if (rdType == 5)
		{
			classname = "Zone"+rdLevel+"-Undead"+rdMob+zonepath;
		}
		else if (rdType == 6)
		{
			classname = "Zone"+rdLevel+"-Hidden1"+zonepath;
		}
		else if (rdType == 7)
		{
			classname = "Zone"+rdLevel+"-Hidden2"+zonepath;
		}
		else if (rdType == 8)
		{
			classname = "Zone"+rdLevel+"-Dragon"+rdLevel;
		}
		else if (rdType == 9)
		{
			classname = "Zone"+rdLevel+"-Demon"+rdLevel;
		}
		
		onMobSprite.GetComponent<tk2dSprite>().SetSprite(onMob[rdLevel-1], classname);
	}
	
	/// <summary>
	/// Sets the flag before its first yield, then checks once per frame until the named key is
	/// released, and then clears the flag.
	/// </summary>
	IEnumerator WaitForKeyUp(string hitkey) {
		cantHitKey = true;
		
		do {
            yield return null;
        } while (!Input.GetKeyUp(hitkey));
		cantHitKey = false;
	}
	
	/// <summary>
	/// Plays the hurt sound for the current category. Play can return null, for example for a
	/// missing clip, hence the check. The random pitch step ranges from -10 to 10.
	/// </summary>
	private void MobSound() {
		
		AudioObject source = AudioController.Play("ouchmob"+rdType);

		if (source != null)
		{
			int rdpitch = UnityEngine.Random.Range(-10, 11);
			source.audio.pitch = AudioObject.TransformPitch(rdpitch);							
		}
	}
	
	/// <summary>
	/// multinum 1-3 picks the icon sprite and sets DUNGEON_MODE to 4-6. It keeps the screen awake
	/// and listens for UDP on a random port from 10000 to 49999, but only while the application is
	/// playing. The address field is prefilled with the last address joined.
	/// </summary>
	private void StartMULTI(int multinum){
		
		questionAsk = true;
		networkM = Instantiate(Resources.Load("Prefabs/Intro/NetworkManager") as GameObject, transform.position, transform.rotation) as GameObject;
		networkM.name = "networkM";
		
		AudioController.Play("Click");
		
		if (multinum == 1) {
			icoMulti.spriteId = 7;
		}
		else if (multinum == 2) {
			icoMulti.spriteId = 22;
		}
		else if (multinum == 3) {
			icoMulti.spriteId = 25;
		}
		
		questionAsk = true;
		GlobalData.DUNGEON_MODE = 3+multinum;
		fondSquare.SetActive(false);
		multiPanel.SetActive(true);
		
		if (Application.isPlaying) {
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			// Start listening for incoming UDP messages on some random port.
			TNManager.StartUDP(UnityEngine.Random.Range(10000,50000));
		}
		
		multiClientIPInput.Text = GlobalData.MultiLastJoin;
	}
		
	/// <summary>
	/// Disconnects and destroys the network manager without stopping a hosted server. toCancelMulti
	/// does that as well.
	/// </summary>
	private void ToCancelMulti(){
		AudioController.Play("SubClick");
		questionAsk = false;
		multiPanel.SetActive(false);
		fondSquare.SetActive(true);
		TNManager.Disconnect();
		Destroy (networkM);
	}
	
	// -= Server/client methods =-
	private void LaunchHost()
	{
		// Stop the server if it's running
		TNServerInstance.Stop();

		// Random port between 10000 and 40000
		int tcpPort = UnityEngine.Random.Range(10000, 40000);

		// The lobby port comes from a TNUdpLobbyClient on this object, or is 0 when there is none.
		// The random port above ranges from 10000 to 39999.
		TNUdpLobbyClient lobbyClient = GetComponent<TNUdpLobbyClient>();
		int lobbyPort = (lobbyClient != null) ? lobbyClient.remotePort : 0;

		// The file name and lobby port go along with serverTcpPort in the first slot and the
		// random port in the second.
		TNServerInstance.Start(serverTcpPort, tcpPort, "server.dat", lobbyPort);

		txtAlertMulti.SetActive(true);
		txtAlertMulti.GetComponent<tk2dTextMesh>().text = "Launching server..";
		txtAlertMulti.GetComponent<tk2dTextMesh>().color = Color.green;
		txtAlertMulti.GetComponent<tk2dTextMesh>().Commit();
		
		// Waits two seconds for the server to come up before AutoJoin connects. TestConnect then
		// checks the connection one second after that.
		Invoke("AutoJoin",2f);
	}	
	
	private void AutoJoin() {
		// Connects to this machine's own address as reported by Network.player.
		string adress = Network.player.ipAddress;
		TNManager.Connect(adress);
		txtAlertMulti.SetActive(true);
		txtAlertMulti.GetComponent<tk2dTextMesh>().text = "Connecting...";
		txtAlertMulti.GetComponent<tk2dTextMesh>().color = Color.green;
		txtAlertMulti.GetComponent<tk2dTextMesh>().Commit();
		
		Invoke("TestConnect", 1.0f);
	}
	
	/// <summary>
	/// Resets the shared multiplayer state before joining: the four player colors (entries 2 and 3
	/// are equal), the color choices 0-3, the free colors 2 and 3, and empty 14-slot chat buffers.
	/// It then joins channel 1 with the level name SelectCoop.
	/// </summary>
	private void JoinChannel() {
		
		GlobalData.PlayerMColor[0] = new Color(0f, 0.13f, 1f, 1f);
		GlobalData.PlayerMColor[1] = new Color(0.9f, 0.73f, 0.03f, 1f);
		GlobalData.PlayerMColor[2] = new Color(0f, 0.51f, 0.04f, 1f);
		GlobalData.PlayerMColor[3] = new Color(0f, 0.51f, 0.04f, 1f);
		GlobalData.PlayerMchoiceColor = new int[4]{0,1,2,3};
		GlobalData.PlayerMdispoColor = new int[2]{2,3};
		GlobalData.chat = new string[14];
		GlobalData.chatWho = new int[14];
		
		TNManager.playerName = GlobalData.PLAYER_NAME;
		TNManager.JoinChannel(1,"SelectCoop");
	}
	
	/// <summary>
	/// Connects to the typed address and calls JoinChannel after a fixed one-second delay, without
	/// the isConnected check that AutoJoin gets through TestConnect.
	/// </summary>
	private void LaunchJoin() {

		string adress = multiClientIPInput.Text;
		TNManager.Connect(adress);
		txtAlertMulti.SetActive(true);
		txtAlertMulti.GetComponent<tk2dTextMesh>().text = "Connecting...";
		txtAlertMulti.GetComponent<tk2dTextMesh>().color = Color.green;
		txtAlertMulti.GetComponent<tk2dTextMesh>().Commit();
		
		Invoke("JoinChannel", 1.0f);
	}
	
	/// <summary>
	/// Joins the channel only if the connection succeeded. Otherwise it shows a red "Cannot
	/// connect!" and leaves the panel open.
	/// </summary>
	private void TestConnect() {
		if (TNManager.isConnected) {
			JoinChannel();
		} else {
			txtAlertMulti.SetActive(true);
			txtAlertMulti.GetComponent<tk2dTextMesh>().text = "Cannot connect!";
			txtAlertMulti.GetComponent<tk2dTextMesh>().color = Color.red;
			txtAlertMulti.GetComponent<tk2dTextMesh>().Commit();
		}
	}
	
	/// <summary>
	/// Disconnects only when connected and stops the server only when hosting, then closes the
	/// panel and releases the lock.
	/// </summary>
	private void toCancelMulti(){
		if (TNManager.isConnected)
		{
			TNManager.Disconnect();
		}
		if (TNManager.isHosting)
		{
			TNServerInstance.Stop();
		}
		Destroy (networkM);
		
		AudioController.Play("SubClick");
		questionAsk = false;
		multiPanel.SetActive(false);
		fondSquare.SetActive(true);
	}
	
	/// <summary>
	/// Keeps at most one explanation on screen by destroying the previous one immediately. Choices
	/// "2", "3" and "14" load a "b" variant while puzzle, rogue or void is still locked. Example:
	/// "3" with rogue locked loads Explain3b.
	/// </summary>
	private void Explain(string choiceT){
		string tempC = string.Empty;
		if (explainT != null)
		{
			DestroyImmediate(explainT);
		}
		
		if (choiceT=="2" & !GlobalData.PUZZLE_ENABLED)
			tempC = "b";
		if (choiceT=="3" & !GlobalData.ROGUE_ENABLED)
			tempC = "b";
		if (choiceT=="14" & !GlobalData.VOID_ENABLED)
			tempC = "b";
		
		explainT = Instantiate(Resources.Load("Prefabs/Intro/Explain"+choiceT+tempC) as GameObject, explainLoc.transform.position, transform.rotation) as GameObject;
	}
	
	private void nada() {
	}
	
	/// <summary>
	/// Called through Invoke after registration or a reset, so Start rebuilds the screen from the
	/// updated GlobalData.
	/// </summary>
	private void ReloadLevel(){
		Application.LoadLevel("Intro");
	}
}
