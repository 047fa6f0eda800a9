/*
 * Scales the object at startup to the screen size, rounded up to whole multiples of 48 pixels.
 */
using UnityEngine;

public class CalculduFondPaper2 : MonoBehaviour {
	
	/// <summary>
	/// Static, so changing it alters the step for every instance.
	/// </summary>
	public static float modif = 48f;
	
	// Use this for initialization
	void Awake () {
        float modif_width = Mathf.Ceil(Screen.width/modif)*modif;
        float modif_height = Mathf.Ceil(Screen.height/modif)*modif;
        transform.localScale = new Vector3(modif_width, modif_height, 1f);
	}
	
}
