using UnityEngine;

// The online map browser, on the prefab "Prefabs/Online/SearchOnlineManager" that IntroManager.StartOnline
// puts up as "HoldGUI". Its Specific Search dialog (SearchSpecific, on the same prefab) hands it the map id,
// name and creator to look for.
public class SearchOnline : MonoBehaviour {

	public static bool questionAsk;				// a dialog of the browser is up
	public static bool endOfLoading;			// no search is running
	public static bool SpecificSearchFilled;	// MapName, MapCode and MapCreator hold a search to run
	public static string MapName = string.Empty;
	public static string MapCode = string.Empty;
	public static string MapCreator = string.Empty;

	// Closes the Specific Search dialog and gives the screen back to the browser.
	public static void DestroyMenu() {
		GameObject holdGUI = GameObject.Find("HoldGUI");
		if (holdGUI != null)
			Destroy(holdGUI.GetComponent<SearchSpecific>());
		questionAsk = false;
		GlobalData.questionAsk = false;
	}

	// The browser's close button: the intro brings its buttons back and removes the browser (IntroManager.ResetLogMenu).
	void ToCancel() {
		AudioController.Play("SubClick");
		GlobalData.ResetSearchOnline = true;
	}
}
