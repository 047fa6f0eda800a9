/*
 * Sets texture repeats at startup: one per 64 pixels across the screen width.
 */
using UnityEngine;

public class CalculduFond4 : MonoBehaviour {
	
	// Use this for initialization
	void Awake () {
		
		float tw = (Screen.width/(64f)) ;
		
		// Height is scaled against 768 pixels, so a 768-pixel screen gives 100/64, about 1.56
		// repeats.
		float th = (Screen.height)/768f*100f/(64f);  
		renderer.material.mainTextureScale  = new Vector2(  tw , th );
		
	}
}
