/*
 * Shows a fixed-size "Specific Search" window with three text fields for map ID, name and creator.
 * OK copies the typed values into static fields on SearchOnline, raises the search flags and
 * closes the menu. Cancel closes it and sets SearchOnline.endOfLoading instead.
 */
using UnityEngine;

public class SearchSpecific : MonoBehaviour {
	
	/* Style */ public GUISkin myGUISkin;
        public GUIStyle style;
		
	#region Global variable that will receive the size in Y and X of the menu part
        /// <summary>
        /// Computed once in Start, so the dialog keeps its position if the
        /// screen is resized later. At 1920 wide, sizeW is 760 and the window's left edge is 660.
        /// </summary>
        int sizeW;
        int sizeH;
        string MapName = string.Empty;
        string MapCode = string.Empty;
        string MapCreator = string.Empty;
        #endregion

        #region GUI


        /// <summary>
        /// The pattern matches any character that is not a lowercase letter, digit, '@' or '.'. So
        /// "Map1" returns true because of 'M', and an empty string returns false.
        /// </summary>
        public bool IsContainSpecialCharacters(string stringToCheck)
        {
        	System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex("[^a-z0-9@.]");
            return rgx.IsMatch(stringToCheck);
        }
        void Start()
        {
            SearchOnline.questionAsk = true;
            style.normal.textColor = Color.white;
            sizeW = Screen.width / 2 - 200;
            // At 1080 high, sizeH is 340, which puts the window's top edge at 270.
            sizeH = Screen.height / 2 - 200;
        }

        void OnGUI()
        {
            // This flag is set again on every GUI pass while the dialog exists.
            GlobalData.questionAsk = true;
            GUI.skin = myGUISkin; //Set the style of the menu

            GUILayout.BeginArea(new Rect(sizeW - 100, sizeH - 70, 327, 382), "Specific Search", GUI.skin.window);



            GUI.Label(new Rect(22, 56, 164, 28), "Map ID");
            // Rects inside the area are relative to its corner, and each field stops accepting
            // input after 30 characters.
            MapCode = GUI.TextField(new Rect(24, (86), 275, 30), MapCode, 30);


            GUI.Label(new Rect(22, 126, 113, 28), "Map Name");
            MapName = GUI.TextField(new Rect(24, (156), 275, 30), MapName, 30);


            GUI.Label(new Rect(22, 196, 113, 28), "Map Creator");
            MapCreator = GUI.TextField(new Rect(24, (226), 275, 30), MapCreator, 30);


            if (GUI.Button(new Rect(214, 334, 96, 28), "Cancel"))
            {


                AudioController.Play("SubClick");
                SearchOnline.DestroyMenu();
                SearchOnline.endOfLoading = true;


            }

            // The three values are stored before the flags are raised. Unlike Cancel, this path
            // leaves endOfLoading untouched.
            if (GUI.Button(new Rect(103, 334, 78, 28), "OK"))
            {


                SearchOnline.MapName = MapName;
                SearchOnline.MapCode = MapCode;
                SearchOnline.MapCreator = MapCreator;
                SearchOnline.SpecificSearchFilled = true;
                GlobalData.SearchSpecific = true;


                AudioController.Play("Click");
                SearchOnline.DestroyMenu();


            }

            GUILayout.EndArea();

        }
        #endregion
}
