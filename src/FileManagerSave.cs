/*
 * Saves the edited map under a typed name into the save folder for the current
 * GlobalData.DUNGEON_MODE, and lists existing saves so one can be picked to fill in the name.
 * SaveFile validates the name and description and writes them into GlobalData. It then converts
 * the four level layers into GlobalData.dungeonLayersTXT and calls SaveLevel.SaveLevelToFile; that
 * same text is what EditorManager.UploadMap later sends. Unlike the load menu, the folder never
 * changes after Start, and the other tab is hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Text.RegularExpressions;

public class FileManagerSave : MonoBehaviour
{
    /// <summary>
    /// Returns true for any character outside A-Z, a-z, 0-9 and space, so an empty name passes here
    /// and is caught by the next check in SaveFile.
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
	public tk2dTextMesh slotName;
	public tk2dTextMesh slotNameEmpty;
	public tk2dTextMesh slotDescription;
	public tk2dTextMesh slotDescriptionEmpty;
	public tk2dTextMesh infoTXT;
	
	List<GameObject> fileNames = new List<GameObject>();
	List<string> filePaths = new List<string>();
	int oldSelect;
	public tk2dUIScrollableArea scrollList;
	
	string myPath;
	private DirectoryInfo dir;

	void Start () {
		if(GlobalData.DUNGEON_MODE==1) {
			myPath = Application.persistentDataPath+"/Saves/Puzzle";
		}else {
			myPath = Application.persistentDataPath+"/Saves/Rpg";
		}
			
		if(!Directory.Exists(myPath)) {
			Directory.CreateDirectory(myPath);
		}

		dir = new DirectoryInfo(myPath);

		oldSelect = 0;
		refFile = Resources.Load("Prefabs/Editor/FileMapName") as GameObject;
		// Only the tab matching the current mode stays visible, since fillFileList lists the
		// folder picked from DUNGEON_MODE.
		if(GlobalData.DUNGEON_MODE==1) {
			ongletRPG.SetActive(false);
		}else {
			ongletPuzzle.SetActive(false);
		}
		
		fillFileList();
	}

	// Update is called once per frame
	void Update () {
	
	}
	
	void SelectPuzzle(){
		ongletPuzzle.GetComponent<tk2dUIToggleButton>().IsOn = true;
	}
	
	void SelectRPG(){
		ongletRPG.GetComponent<tk2dUIToggleButton>().IsOn = true;
	}
	
	void ToCancelSave(){
		EditorManager.CancelMenu("HoldSave");
	}
	
	void DeleteFile(){
		if(oldSelect!=0) {
			File.Delete(myPath+"/"+filePaths[oldSelect-1]+".txt");
		}
		
		fillFileList();
		oldSelect = 0;
	}
	
    void SaveFile(){
		// The checks run in order, and the first failure shows its message and stops: "map_1"
		// fails the first check, "" fails the second.
		if(IsContainSpecialCharacters(slotName.text)) {
	    	infoTXT.color = Color.red;
		    infoTXT.text = "No special characters allowed in name";
		    infoTXT.Commit();
			AudioController.Play("NotGood");
		}else if(slotName.text==string.Empty) {
	    	infoTXT.color = Color.red;
		    infoTXT.text = "Empty name";
		    infoTXT.Commit();
			AudioController.Play("NotGood");
		}else if(slotDescription.text.Contains("$")) {
	    	infoTXT.color = Color.red;
		    infoTXT.text = "No character $ allowed in the description";
		    infoTXT.Commit();
			AudioController.Play("NotGood");
		}else {
	        //get dungeon size and nb level
			LevelData.CalcMaxLevel();
			
			GlobalData.DUNGEON_NAME = slotName.text;
	
			slotDescription.text = Regex.Replace(slotDescription.text,"$"," ");
			// Turns \r\n, a lone \r and \n into spaces, so the description is a single line before
			// GlobalData.WordWrap runs with 45.
			slotDescription.text = Regex.Replace(slotDescription.text,"\\r\\n?|\\n"," ");
			slotDescription.text = GlobalData.WordWrap(slotDescription.text,45);
	
			//trim the result
			slotDescription.text = slotDescription.text.Trim();
			
			GlobalData.DUNGEON_COMMENT = slotDescription.text;

			// The layer text is kept in GlobalData, where EditorManager.PublishThis later takes it
			// for upload.
			GlobalData.dungeonLayersTXT = LevelData.ConvertLevelToText(LevelData.dataTilesLayer,LevelData.dataSpecialTilesLayer,LevelData.dataRandomLayer,LevelData.dataObjectsLayer);
			
			SaveLevel.SaveLevelToFile( slotName.text );
			AudioController.Play("HealingTile");
			// The menu closes only after a save; each failure branch above leaves it open with its
			// message.
			EditorManager.CancelMenu("HoldSave");
		}
    }
	
	void fillFileList(){
		//delete actual list
		for(int i=0;i<fileNames.Count;i++) {
			DestroyImmediate(fileNames[i]);
		}
		
		fileNames.Clear();
		filePaths.Clear();

		string appPath;
		if(GlobalData.DUNGEON_MODE==1) {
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
			tmp = tmp.Remove(tmp.Length-4);
			filePaths.Add(tmp);
			
			// Rows are built as in the load menu: 50 units apart from y 140, each sending its
			// 1-based position as messageOption.
			GameObject test = Instantiate (refFile, filesLoc.transform.position, filesLoc.transform.rotation) as GameObject;
			test.transform.parent = filesLoc.transform;
			fileNames.Add(test);
			
			test.transform.localPosition = new Vector3(-80f,140f-(fileNames.Count-1)*50,0f);
			
			//instancie l'object
			test.GetComponentInChildren<tk2dTextMesh>().text = tmp;
			test.GetComponentInChildren<tk2dTextMesh>().Commit();

	        //agrandi la zone de scroll
	        scrollList.ContentLength = fileNames.Count*49f;
	          
	        //ajoute les click sur le bouton
            test.GetComponent<tk2dButtonOriginal>().targetObject = gameObject;
            // The first row sends 1; SelectThisFile subtracts one to index filePaths.
            test.GetComponent<tk2dButtonOriginal>().messageOption = fileNames.Count;
	    }
	}
	
	void SelectThisFile(int number){
		//restore la couleur de l'ancien choix
		if(oldSelect!=0) {
			fileNames[oldSelect-1].GetComponent<tk2dSlicedSprite>().color = Color.white;
		}
		
		fileNames[number-1].GetComponent<tk2dSlicedSprite>().color = new Color(0.419f,1.0f,0.368f,1.0f);
		
		// Picking a row copies its name into both slotName and slotNameEmpty and clears both
		// description fields, so the next save reuses that name.
		slotName.text = filePaths[number-1];
		slotNameEmpty.text = filePaths[number-1];
		slotName.Commit();
		slotNameEmpty.Commit();

		slotDescription.text = string.Empty;
		slotDescriptionEmpty.text = string.Empty;
		slotDescription.Commit();
		slotDescriptionEmpty.Commit();
		
		oldSelect = number;
	}
}
