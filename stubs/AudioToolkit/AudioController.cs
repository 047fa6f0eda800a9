// Stand-in for the audio toolkit (AudioController / AudioObject): sounds and music are printed,
// category volumes are kept.
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
	public static readonly Dictionary<string, float> CategoryVolumes = new Dictionary<string, float>();

	public static AudioObject Play(string audioID)
	{
		StandIn.Print("sound: " + audioID);
		return Sound(audioID);
	}

	public static AudioObject PlayMusic(string audioID)
	{
		StandIn.Print("music: " + audioID);
		return Sound(audioID);
	}

	// The game sets the pitch through the object's AudioSource; the object goes at the end of the frame.
	static AudioObject Sound(string audioID)
	{
		var go = new GameObject("AudioObject " + audioID);
		go.AddComponent<AudioSource>();
		Destroy(go);
		return go.AddComponent<AudioObject>();
	}

	public static void SetCategoryVolume(string name, float volume)
	{
		CategoryVolumes[name] = volume;
	}
}

public class AudioObject : MonoBehaviour
{
	public static float TransformPitch(float semitones)
	{
		return Mathf.Pow(2f, semitones / 12f);
	}
}
