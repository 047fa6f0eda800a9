using System.Collections;
using System.Collections.Generic;
using System.Resources;
using System.Text.RegularExpressions;
using UnityEngine;

public class ChangeName : MonoBehaviour
{
	//   Get the different skin 
	public GUISkin myGUISkin;
	
	//   adjust the windows size
	private int sizeW;
	private int sizeH;
	
	//   restriction for the toggle username input
	private bool usernameExist;
	
	// this is a string that will hold the username that the player inputs
	private string PlayerName = string.Empty;
	
	// text for the response
	private string toggle = "Modify your \nusername";
	public GUIStyle style;
	
	//   security code for check on the server
	private string secretKey = "YOUR_SECRET_KEY";	
	
	// URL for check modification on server
	public string changeNameURL = "http://www.game-server.example/paperdungeonsdatabase/changename.php?"; //be sure to add a ? to your url
	
	public bool IsContainSpecialCharacters(string stringToCheck)
	{
	    // Uppercase letters, spaces and any character but a-z, 0-9, '@' or '.' count as special;
	    // an empty string returns false.
	    Regex pattern = new Regex("[^a-z0-9@.]");
	    return pattern.IsMatch(stringToCheck);
	}
	
	// Use this for initialization
	void Start ()
	{
		// White at start, green while connecting, red after an error.
		style.normal.textColor = Color.white;
		sizeW = Screen.width/2 - 200;
		sizeH = Screen.height/2 -200;
	}
	
	//   GUI message effect
	void OnGUI()
	{
		// Set on every GUI pass while this window is drawn.
		GlobalData.questionAsk = true;
		GUI.skin = myGUISkin;
		// Offsets come from Start, which runs before the first OnGUI.
		GUILayout.BeginArea(new Rect(sizeW-100, sizeH-70, 327f,  382f), "Change Username", GUI.skin.window);
		
		
		GUI.Label(new Rect(22, 56, 164, 28), "New name");
		
		// Input is capped at 30 characters.
		PlayerName = GUI.TextField(new Rect(24, 86, 275, 30), PlayerName, 30);
		
		GUI.Label(new Rect(24, 200, 400, 100), toggle, style);
		
		//	Cansel the windows
		if (GUI.Button(new Rect(214, 334, 96, 28), "Cancel")){	
			AudioController.Play ("SubClick");
			IntroManager.CancelMenu("ChangeUsername");
		}
		
		//   change the username   
		if(GUI.Button(new Rect(103, 334, 78, 28), "OK")){
			ChangeUsername();
		}
		
		GUILayout.EndArea();
	}
	
	void ChangeUsername()
	{
		// Each OK click starts its own request.
		StartCoroutine(ChangeUsernames(PlayerName));
	}
	
	IEnumerator ChangeUsernames(string name)
	{
		
		// The server has to hash the same three values in this order.
		string hash = GlobalData.Md5Sum(GlobalData.PLAYER_ID + name + secretKey);
		
		string post_url = changeNameURL +"email=" + WWW.EscapeURL(GlobalData.PLAYER_ID) +
			"&username="+ WWW.EscapeURL(name) + "&hash="+hash;
		
		// Post the URL to the site and create a download object to get the result.
		WWW hs_post = new WWW(post_url);
				
		style.normal.textColor = Color.green;
		toggle = "Connecting...";
		
		yield return hs_post; // Wait until the download is done
		
		//	check error
		if(hs_post.error != null){
			style.normal.textColor = Color.red;
			// Each cut counts the newlines already inserted, so the second and third lines hold 29
			// characters; text past about 90 stays on one line.
			string temp = hs_post.text;
            if (temp.Length > 30)
				temp = temp.Substring(0, 30) + "\n" + temp.Substring(30);
            if (temp.Length > 60)
				temp = temp.Substring(0, 60) + "\n" + temp.Substring(60);
            if (temp.Length > 90)
				temp = temp.Substring(0, 90) + "\n" + temp.Substring(90);
			
			// play the "bad" sound
			AudioController.Play ("NotGood");	
			
			toggle = temp;
			
			
		}else{
			GlobalData.PLAYER_NAME = PlayerName;
			GlobalData.ResetLogIn = true;
			
			// saving username
			SaveLevel.SavePlayerPrefs();

			AudioController.Play ("HealingTile");	
			IntroManager.CancelMenu("ChangeUsername");
		}
		
	}
}
