using UnityEngine;

/// <summary>
/// A mob or trap the player's class cannot see (RPG and rogue boards): its deactivated scene
/// object and its cell, shown again by a revealing power.
/// </summary>
public class Hidden : Item
{
	public Hidden(GameObject objH, int locXH, int locYH) : base(objH, locXH, locYH)
	{
	}
}
