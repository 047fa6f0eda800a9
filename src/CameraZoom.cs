/*
 * Steps the main camera's field of view between three fixed levels, moving one level in each frame
 * where the mouse wheel turns.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour {
	
	public int zoomState = 1;
	public float zoomSpeed = 5.0f;
	public float minFOV = 20f;
	public float maxFOV = 100f;
	
	// Update is called once per frame
	void Update () {
		// Zoom in
		if( Input.GetAxis("Mouse ScrollWheel") < 0 && zoomState != 2){
			// Scrolling down raises the state up to 2; scrolling up lowers it down to 0.
			zoomState += 1;
			ZoomBoard();
		}
		// Zoom out
		else if(Input.GetAxis("Mouse ScrollWheel") > 0 && zoomState != 0) {
			zoomState -= 1;
			ZoomBoard();
		}
	}
	
	
	/// <summary>
	/// State 0 gives 20 degrees, 1 gives 60, 2 gives 120; any other value leaves the view
	/// unchanged.
	/// </summary>
	public void ZoomBoard() {
        int normal = 60;
        int far = 20;
        int max = 120;
		if (zoomState == 1) {
			Camera.main.fieldOfView = normal;
		}
		if (zoomState == 0){ 
			Camera.main.fieldOfView = far;
		}
		if (zoomState == 2){ 
			Camera.main.fieldOfView = max;
		}
	}
}
