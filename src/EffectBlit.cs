/*
 * Makes a sprite blink: it fades from white to clear over 0.1s, and the three timed Inverse calls
 * reverse the fade at 0.1, 0.2 and 0.3s, leaving it white.
 */
using UnityEngine;

public class EffectBlit : MonoBehaviour
{
	bool goback = false;
	Color startColor = Color.white;
	Color endColor = Color.clear;
	float t;
	float duration = 0.1f;

	void Start () {
		Invoke("Inverse",0.1f);
		Invoke("Inverse",0.2f);
		Invoke("Inverse",0.3f);
	}

	void Update () {
		if(!goback) GetComponent<tk2dSprite>().color = Color.Lerp(startColor, endColor, t);
		else  GetComponent<tk2dSprite>().color = Color.Lerp(endColor, startColor, t);

		// t keeps rising past 1, but Color.Lerp clamps it, so the colour holds at the end value.
		if (t < 1f) t += Time.deltaTime / duration;
	}

	void Inverse(){
		goback = !goback;
		t = 0;
	}
 
}
