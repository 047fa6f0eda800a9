using UnityEngine;

// On the board's camera: shows the board at the zoom scale (1 = one screen pixel per unit,
// 0.75 = a third more of the board in view).
public class AlignedCamera : MonoBehaviour {
	public float scale = 1;

	void LateUpdate () {
		Camera cam = GetComponent<Camera>();
		if (cam != null)
			cam.orthographicSize = Screen.height / 2f / scale;
	}
}
