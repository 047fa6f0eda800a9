/*
 * Lists saved map files from the Puzzle or Rpg save folder as clickable rows and loads or deletes
 * the selected one. Start and the two tab handlers set GlobalData.LOAD_MODE, which fillFileList
 * reads to pick the folder, and then rebuild the rows. Each row's button sends its 1-based
 * position to SelectThisFile, which stores that file's name in slotName. LoadFile hands the name
 * to GlobalData and closes the menu.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

public class FileManagerLoad : MonoBehaviour
{
    /// <summary>
    /// True when any character is not an ASCII letter, digit or space: "My map" gives false,
    /// "map_1" gives true.
    /// </summary>
    public bool IsContainSpecialCharacters(string stringToCheck)
	{
	    Regex regex = new Regex("[^A-Za-z0-9 ]");
	 
	    return regex.IsMatch(stringToCheck);
	}
	
	public GameObject filesLoc;  
	public GameObject ongletPuzzle;
	public GameObject ongletRPG;

	GameObject refFile;
	string slotName;
	
	List<GameObject> fileNames = new List<GameObject>();
	List<string> filePaths = new List<string>();
	/// <summary>
	/// 1-based index of the highlighted row in fileNames and filePaths; 0 means no row is selected.
	/// </summary>
	int oldSelect;
	public tk2dUIScrollableArea scrollList;
	
	string myPath;
	private DirectoryInfo dir;

	void Start () {
		slotName = string.Empty;

		if(GlobalData.DUNGEON_MODE==1) {
			myPath = Application.persistentDataPath+"/Saves/Puzzle";
			GlobalData.LOAD_MODE = 1;
		}else {
			myPath = Application.persistentDataPath+"/Saves/Rpg";
			GlobalData.LOAD_MODE = 2;
		}
		
		// Both folders are created, not just myPath, so either tab can list its folder.
		if(!Directory.Exists(Application.persistentDataPath+"/Saves/Puzzle")) {
			Directory.CreateDirectory(Application.persistentDataPath+"/Saves/Puzzle");
		}

		if(!Directory.Exists(Application.persistentDataPath+"/Saves/Rpg")) {
			Directory.CreateDirectory(Application.persistentDataPath+"/Saves/Rpg");
		}

		dir = new DirectoryInfo(myPath);

		oldSelect = 0;
		refFile = Resources.Load("Prefabs/Editor/FileMapName") as GameObject;
		if(GlobalData.LOAD_MODE == 1) {
			ongletPuzzle.GetComponent<tk2dUIToggleButton>().IsOn = true;
			ongletRPG.GetComponent<tk2dUIToggleButton>().IsOn = false;
		}else {
			ongletPuzzle.GetComponent<tk2dUIToggleButton>().IsOn = false;
			ongletRPG.GetComponent<tk2dUIToggleButton>().IsOn = true;
		}

		fillFileList();
	}

	// Update is called once per frame
	void Update () {
	
	}
	
	void SelectPuzzle(){
		ongletPuzzle.GetComponent<tk2dUIToggleButton>().IsOn = true;
		ongletRPG.GetComponent<tk2dUIToggleButton>().IsOn = false;
		GlobalData.LOAD_MODE = 1;
		myPath = Application.persistentDataPath+"/Saves/Puzzle";
		fillFileList();
		oldSelect = 0;
		slotName = string.Empty;
	}
	
	void SelectRPG(){
		ongletPuzzle.GetComponent<tk2dUIToggleButton>().IsOn = false;
		ongletRPG.GetComponent<tk2dUIToggleButton>().IsOn = true;
		GlobalData.LOAD_MODE = 2;
		myPath = Application.persistentDataPath+"/Saves/Rpg";
		fillFileList();
		oldSelect = 0;
		slotName = string.Empty;
	}
	
	void ToCancelLoad(){
		EditorManager.CancelMenu("HoldSave");
	}
	
	void DeleteFile(){
		if(oldSelect!=0) {
			// oldSelect is 1-based, hence the -1; the path rebuilds the file name from the stored
			// name plus .txt.
			File.Delete(myPath+"/"+filePaths[oldSelect-1]+".txt");
		}
		
		fillFileList();
		oldSelect = 0;
		slotName = string.Empty;
	}
	
    void LoadFile(){
		if(slotName!=string.Empty) {
			// Hands the picked name to GlobalData with the reInitEditor flag set; slotName is
			// empty when no row is picked, and then only the error sound plays.
			GlobalData.levelToLoad = slotName;
			GlobalData.reInitEditor = true;
			AudioController.Play("HealingTile");
			EditorManager.CancelMenu("HoldSave");
		}else {
    		AudioController.Play("NotGood");
		}
    }
	
	void fillFileList(){
		//delete actual list
		for(int i=0;i<fileNames.Count;i++) {
			// DestroyImmediate removes the old rows at once, so they are gone before the new rows
			// are created in this same call.
			DestroyImmediate(fileNames[i]);
		}
		
		fileNames.Clear();
		filePaths.Clear();


		string appPath;
		if(GlobalData.LOAD_MODE==1) {
			appPath = Application.persistentDataPath+"/Saves/Puzzle";
		}else {
			appPath = Application.persistentDataPath+"/Saves/Rpg";
		}

		if(!Directory.Exists(appPath)) {
			Directory.CreateDirectory(appPath);
		}
		
		
		DirectoryInfo localpath = new DirectoryInfo(appPath);
		
		FileInfo[] Files = localpath.GetFiles("*.txt");
	    
	    foreach (FileInfo Attribut in Files) {
			string tmp = Attribut.Name;
			// Drops the four characters of ".txt": "Cave.txt" becomes "Cave".
			tmp = tmp.Remove(tmp.Length-4);
			filePaths.Add(tmp);
			
			GameObject test = Instantiate (refFile, filesLoc.transform.position, filesLoc.transform.rotation) as GameObject;
			test.transform.parent = filesLoc.transform;
			fileNames.Add(test);
			
			// Rows stack downward 50 units apart: the first at y 140, the second at 90, the third
			// at 40.
			test.transform.localPosition = new Vector3(-80f,140f-(fileNames.Count-1)*50,0f);
			
			//instancie l'object
			test.GetComponentInChildren<tk2dTextMesh>().text = tmp;
			test.GetComponentInChildren<tk2dTextMesh>().Commit();

	        //agrandi la zone de scroll
	        scrollList.ContentLength = fileNames.Count*49f;
	          
	        //ajoute les click sur le bouton
            test.GetComponent<tk2dButtonOriginal>().targetObject = gameObject;
            // Count right after Add is this row's 1-based position, so the first row sends 1 and
            // SelectThisFile subtracts one.
            test.GetComponent<tk2dButtonOriginal>().messageOption = fileNames.Count;
	    }
	}
	
	void SelectThisFile(int number){
		//restore la couleur de l'ancien choix
		if(oldSelect!=0) {
			// The previous row goes back to white before the new one is tinted green, so only one
			// row is highlighted at a time.
			fileNames[oldSelect-1].GetComponent<tk2dSlicedSprite>().color = Color.white;
		}
		
		fileNames[number-1].GetComponent<tk2dSlicedSprite>().color = new Color(0.419f,1.0f,0.368f,1.0f);
		slotName = filePaths[number-1];
		
		oldSelect = number;
	}
}
