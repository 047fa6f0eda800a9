using UnityEngine;

/// <summary>
/// An item lying on the board (RPG and rogue boards): its scene object and its cell.
/// </summary>
public class Item
{
	public GameObject obj;
	public int locX;
	public int locY;

	public Item(GameObject objI, int locXI, int locYI)
	{
		obj = objI;
		locX = locXI;
		locY = locYI;
	}
}
