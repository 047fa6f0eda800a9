using UnityEngine;

public class CalculduFond : MonoBehaviour {
	public static float modif = 64f;

	// Scales the background over the whole screen, rounded up to whole steps of modif, with
	// one texture repeat per step.
	void Awake () {
		float modif_width = Mathf.Ceil(Screen.width/modif)*modif;
		float modif_height = Mathf.Ceil(Screen.height/modif)*modif;
		transform.localScale = new Vector3(modif_width, modif_height, 1f);
		renderer.material.mainTextureScale = new Vector2(modif_width/modif, modif_height/modif);
	}
}
