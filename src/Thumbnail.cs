/*
 * Paints a 16x12 texture from the level's wall and object grids at start, one pixel per cell, and
 * sets it on this renderer's material.
 */
using UnityEngine;

public class Thumbnail : MonoBehaviour {

	private Texture2D thumbShot;
	private int size;
	private string[,] datalayers;
	private bool[,] walllayers;
	private string[] indexValues3;
	public Texture2D MyTexture;
	private char[] delimiter = new[]{'-'}; 
	
	void Start () {
		datalayers = LevelData.dataObjectsLayer;
		walllayers = LevelData.dataTilesLayer;
		thumbShot = new Texture2D(16,12, TextureFormat.ARGB32, false);

		for (int i=0; i < 16; i++){
			for (int j=0; j < 12; j++){
				indexValues3 = datalayers[i,j].Split(delimiter);
				// Walls win; otherwise the text before the first dash picks red, blue or white.
				if (walllayers[i,j] == true){
					thumbShot.SetPixel(i,j, Color.grey);
				} else {
					if (indexValues3[0] == "MOB"){
						thumbShot.SetPixel(i,j, Color.red);
					} else if (indexValues3[0] == "ITEM"){
						thumbShot.SetPixel(i,j, Color.blue);
					} else {
						thumbShot.SetPixel(i,j, Color.white);
					}
				}
			}
		}
		// SetPixel only stages changes; Apply uploads them.
		thumbShot.Apply();
		renderer.material.mainTexture = thumbShot;

	}
}
