using UnityEngine;

// Put on an object about to be destroyed (one second later): it grows and fades meanwhile.
public class ZoomIcon : MonoBehaviour {
	float timer;

	void Update () {
		timer += Time.deltaTime;
		transform.localScale = Vector3.one * (1f + timer);
		tk2dSprite sprite = GetComponent<tk2dSprite>();
		if (sprite != null)
			sprite.color = new Color(1f, 1f, 1f, 1f - timer);
	}
}
