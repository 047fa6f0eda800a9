using UnityEngine;

public class CalculduFondMod : MonoBehaviour {
	
	
	// Use this for initialization
	void Awake () {
		
		// Scale matches the screen's pixel size, read once at Awake.
		transform.localScale = new Vector3(Screen.width, Screen.height, 1f);
		
	}
}
