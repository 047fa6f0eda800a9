using UnityEngine;

// On the board's camera: the zoom scale the board is drawn at (1 = one screen pixel per unit,
// 0.75 and 0.5 show a third more and twice as much). Drawing is the engine's; the boards map the
// pointer through GlobalData.zoomState, set beside it.
public class AlignedCamera : MonoBehaviour {
	public float scale = 1;
}
