using UnityEngine;

/// <summary>
/// A mob or trap the player's class cannot see (RPG and rogue boards): its deactivated scene
/// object and its cell, shown again by a revealing power.
/// </summary>
public class Hidden
{
	public GameObject obj;
	public int locX;
	public int locY;

	public Hidden(GameObject objH, int locXH, int locYH)
	{
		obj = objH;
		locX = locXH;
		locY = locYH;
	}
}
