using UnityEngine;

public class GameOnLan : MonoBehaviour
{

	// Use this for initialization
	void Awake()
	{
		// Keeps this object alive across scene loads.
		DontDestroyOnLoad(this);
	} // Awake()

	// Use this for initialization
	void Start()
	{
	} // Start()

	// Update is called once per frame
	void Update()
	{
	} // Update()

} // GameOnLan()
