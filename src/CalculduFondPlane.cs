/*
 * Sets texture repeats to the screen size counted in 32-pixel cells, rounded up, without rescaling
 * the object.
 */
using UnityEngine;

public class CalculduFondPlane : MonoBehaviour {
	public static float modif = 32f;
	
	// Use this for initialization
	void Awake () {
		
        float modif_width = Mathf.Ceil(Screen.width/modif)*modif;
        float modif_height = Mathf.Ceil(Screen.height/modif)*modif;
		// A 1366-pixel width gives ceil(42.69) = 43 horizontal repeats.
		renderer.material.mainTextureScale  = new Vector2(  (modif_width/modif) , (modif_height/modif) );
		
	}
}
