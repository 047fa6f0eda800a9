using UnityEngine;

public class CalculduFondUP : MonoBehaviour {
	/// <summary>
	/// Static, so changing it affects every instance of this class.
	/// </summary>
	public static float modif = 64f;
	private int large;
	
	// Use this for initialization
	void Awake () {
	
		large = 340;
		
		// Same rounding as the lower band: 340 becomes 384, six tiles high.
		float modif_large = Mathf.Ceil(large/modif)*modif;
		float modif_width = Mathf.Ceil(Screen.width/modif)*modif;
		
		// for always fit with background taille
		transform.localScale = new Vector3(modif_width,  modif_large , 1f);
		
		// position
		transform.position = new Vector3(-64f, (Screen.height/2f)+50f , 0f);
		

		//scale of the texture for make it fit with the grid size
		renderer.material.mainTextureScale  = new Vector2((modif_width/modif), modif_large/modif);
		
		
	}
}
