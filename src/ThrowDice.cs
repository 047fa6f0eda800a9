/*
 * Throws a die when keypad 0 is pressed and reads which face ended up on top. Until the key is
 * pressed, the die spins in place at its spawn point; the press gives it a random impulse and
 * torque. Two seconds later CalcSide picks the face, and four seconds after that ResetMe puts the
 * die back and re-enables the key. Meanwhile cantHitKey blocks new throws.
 */
using UnityEngine;
using System.Collections;

public class ThrowDice : MonoBehaviour
{
	private static System.Random rand = new System.Random();
	// calculate here the Force vector, so we can test different forces
	Vector3 Force()
	{
		// Each Random.value is 0 to 1, so x ranges 2 to 9, y 0.5 to 4.5 and z -5 to -2.
		var direction = Vector3.zero + new Vector3(2 + 7 * Random.value, 0.5f + 4 * Random.value, -2 - 3 * Random.value);
		// Lerp with t = 1 returns direction itself, which is normalized and scaled by -35 to -55.
		// With all randoms at 0, (2, 0.5, -2) normalizes to about (0.70, 0.17, -0.70) and becomes
		// about (-24.4, -6.1, 24.4).
		return Vector3.Lerp(spawnPoint.transform.position, direction, 1).normalized * (-35 - (Random.value * 20));
	}

	public int spawnNumber = 0;
	private GameObject spawnPoint;

	private void Start()
	{
		// Needs a scene object named spawnpoint followed by spawnNumber, for example spawnpoint0.
		spawnPoint = GameObject.Find("spawnpoint"+ spawnNumber);
		transform.rotation = spawnPoint.transform.rotation;
		transform.position = spawnPoint.transform.position;
	}

	bool cantHitKey = false;

	private float minResult = 0;

	bool isRotating = true;
	int result = -1;
	void Update()
	{
		if (isRotating)
		{
			transform.Rotate(new Vector3(Random.value * 360, Random.value * 360, Random.value * 360) * Time.deltaTime * 2);
		}

		if (Input.GetKey("[0]") && !cantHitKey)
		{
			isRotating = false;
			GetComponent<Rigidbody>().AddForce(Force(), ForceMode.Impulse);
			GetComponent<Rigidbody>().AddTorque(
				new Vector3(-50 * Random.value * transform.localScale.magnitude,
						-50 * Random.value * transform.localScale.magnitude,
						-50 * Random.value * transform.localScale.magnitude),
				ForceMode.Impulse);
			cantHitKey = true;
			Invoke("CalcSide", 2f);
		}
	}

	void CalcSide()
	{
		GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
		float dotres;
		// Each local axis is dotted with (0,0,-1). The smallest dot marks the axis pointing most
		// toward world +z, and that axis's number, 1 to 6, becomes the result. Because the
		// comparison is strict <, ties keep the earlier axis. If up is (0,0,1), its dot is -1, the
		// lowest possible value, so the result stays 1.
		float lastres = Vector3.Dot(transform.up, new Vector3(0, 0, -1));
		result = 1;
		print("Dot " + lastres);
		dotres = Vector3.Dot(-transform.up, new Vector3(0, 0, -1));
		print("Dot " + dotres);
		if (dotres < lastres)
		{
			result = 2;
			lastres = dotres;
		}
		dotres = Vector3.Dot(transform.right, new Vector3(0, 0, -1));
		print("Dot " + dotres);
		if (dotres < lastres)
		{
			result = 3;
			lastres = dotres;
		}
		dotres = Vector3.Dot(-transform.right, new Vector3(0, 0, -1));
		print("Dot " + dotres);
		if (dotres < lastres)
		{
			result = 4;
			lastres = dotres;
		}
		dotres = Vector3.Dot(transform.forward, new Vector3(0, 0, -1));
		print("Dot " + dotres);
		if (dotres < lastres)
		{
			result = 5;
			lastres = dotres;
		}
		dotres = Vector3.Dot(-transform.forward, new Vector3(0, 0, -1));
		print("Dot " + dotres);
		if (dotres < lastres)
		{
			result = 6;
			lastres = dotres;
		}
		print("Die landed on " + result);
		Invoke("ResetMe", 4f);
	}

	void ResetMe()
	{
		cantHitKey = false;
		isRotating = true;
		transform.position = spawnPoint.transform.position;
		transform.rotation = spawnPoint.transform.rotation;
	}

	IEnumerator WaitForKeyUp(string hitkey)
	{
		cantHitKey = true;
		do
		{
			yield return null;
		}
		while (!Input.GetKeyUp(hitkey));
		cantHitKey = false;
	}
}
