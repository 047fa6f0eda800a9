using UnityEngine;

// The background scalers' shared step (IntroManager sets it); the scalers themselves are CalculduFond3, 4, UP, DOWN, ...
public class CalculduFond : MonoBehaviour {
	public static float modif = 64f;
}
