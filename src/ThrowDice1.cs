/*
 * Throws a die from spawnpoint1. On start it turns the die part way toward a random rotation and
 * pushes it with Force scaled by 500. While keypad 0 is held, it moves the die back to the spawn
 * point and relaunches it with an impulse and torque.
 */
using UnityEngine;

public class ThrowDice1 : MonoBehaviour {
	
	private static System.Random rand = new System.Random();
	Vector3 Force()
	{
		var direction = Vector3.zero + new Vector3(2 + 7 * Random.value, 0.5f + 4 * Random.value, -2 - 3 * Random.value);
		return Vector3.Lerp (spawnPoint.transform.position, direction, 1).normalized * (-35 - (Random.value * 20));
	}
	
	private GameObject spawnPoint;
	
	void Start()
	{
		spawnPoint = GameObject.Find ("spawnpoint1");
		
		// Int Range gives -360 to 359, and the multiply converts the value to float.
		float rndX = UnityEngine.Random.Range(-360, 360) * 1f;
		float rndY = UnityEngine.Random.Range(-360, 360) * 1f;
		float rndZ = UnityEngine.Random.Range(-360, 360) * 1f;
		
		Quaternion target = Quaternion.Euler(rndX, rndY, rndZ);
		print(rndX + "/ " + rndY + "/ " + rndZ);
		
		// Slerp with Time.deltaTime * 10 turns only that one-frame fraction of the way toward
		// target.
		transform.rotation = Quaternion.Slerp(transform.rotation, target, Time.deltaTime * 10f);
		GetComponent<Rigidbody>().AddForce(Force()*500);

	}
	
	void Update()
	{
		// GetKey is true on every frame the key is held, so each such frame snaps the die back to
		// the spawn point and adds another impulse and torque.
		if (Input.GetKey ("[0]"))
		{
			transform.position = spawnPoint.transform.position;
			transform.Rotate(new Vector3(Random.value * 360, Random.value * 360, Random.value * 360) * Time.deltaTime * 2);
			GetComponent<Rigidbody>().AddForce(Force(), ForceMode.Impulse);
			GetComponent<Rigidbody>().AddTorque(
				new Vector3(-50 * Random.value * transform.localScale.magnitude,
			            -50 * Random.value * transform.localScale.magnitude,
			            -50 * Random.value * transform.localScale.magnitude),
			    		ForceMode.Impulse);
		}
	}
}
