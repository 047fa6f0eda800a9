/*
 * Builds wall, courtyard and water edge pieces on a grid of 64-unit cells. For each 2x2 block of
 * cells in LevelData.dataSpecialTilesLayer, it checks which cells hold the requested wall value.
 * It then picks one of fifteen prefabs from a 15-entry group in LevelData.levelPrefabs.
 * DrawQuadWalls redoes this for every block that includes a given cell, stores each clone in
 * fireLayer and tags it "tile". DrawWalls handles one block, keeps no reference and tags its clone
 * "wall". Both methods hold identical copies of the group bases, offsets, case table and depth
 * rule, so a change to one must be repeated in the other.
 */
using UnityEngine;

public partial class GameManager : MonoBehaviour {

	/// <summary>
	/// Re-evaluates the four 2x2 blocks containing cell (valueX,valueY), which are the only blocks
	/// whose pattern depends on that cell. It reads dataSpecialTilesLayer from valueX-1 to valueX+1
	/// and from valueY-1 to valueY+1, so both arguments must be at least 1 and leave room for +1,
	/// or the array access throws. A matched block's clone replaces the reference in
	/// fireLayer[j,k]; a block with no matching cell leaves that slot as it was.
	/// </summary>
	void DrawQuadWalls(int valueX,int valueY,int valueWall)
	{
		// Base index of a 15-entry prefab group: 15 for walls, 30 for courtyard and 45 for water,
		// so water needs levelPrefabs to hold at least 60 entries. A valueWall other than 1, 2 or
		// 3 keeps the wall group and zero offsets, but cells are still compared against that
		// value.
		int prefabValue = 15;//Wall 1
		// Nudges added to every piece's x (fixWall) and y (fixWall3): zero for walls, +2/-2 for
		// courtyard, +4/-4 for water.
		int fixWall=0;
		int fixWall3=0;
		bool quad1=true;
		bool quad3=true;
		bool quad5=true;
		bool quad7=true;

		if(valueWall==1)//WALLS
		{
			prefabValue=15;
		}
		else if(valueWall==2)//COURTYARD
		{
			prefabValue=15+15;
			fixWall=2;
			fixWall3=-2;
		}
		else if(valueWall==3)//WATER
		{
			prefabValue=15+15+15;
			fixWall=4;
			fixWall3=-4;
		}

		// j and k each take two values, giving four blocks; for valueX=5 and valueY=7 the blocks
		// start at (4,6), (5,6), (4,7) and (5,7).
		for (int j=valueX-1; j<valueX+1; j++) {
			for (int k=valueY-1; k<valueY+1; k++) {
				//Quad 0
				if(LevelData.dataSpecialTilesLayer[j,k]==valueWall)
				{
					// The flags say which block cells hold valueWall: quad1 is (j,k), quad3
					// (j+1,k), quad5 (j,k+1) and quad7 (j+1,k+1). All four are recomputed for
					// every block before the table below reads them.
					quad1=true;
				}else{quad1=false;}
				//Quad 1
				if(LevelData.dataSpecialTilesLayer[j+1,k]==valueWall)
				{
					quad3=true;
				}else{quad3=false;}
				//Quad 2
				if(LevelData.dataSpecialTilesLayer[j,k+1]==valueWall)
				{
					quad5=true;
				}else{quad5=false;}
				//Quad 3
				if(LevelData.dataSpecialTilesLayer[j+1,k+1]==valueWall)
				{
					quad7=true;
				}else{quad7=false;}

				// The chain maps 15 of the 16 flag patterns to offsets 0 to 14, each used once.
				// Offsets 0-3 cover one matching cell, 4-7 three cells, 8-11 two cells sharing an
				// edge, 12-13 the diagonal pairs and 14 all four. The pattern with no matching
				// cell has no branch, so nothing is created for it.
				if(quad1 && !quad3 && quad5 && quad7)
				{
					// Example: quad1, quad5 and quad7 match but quad3 does not, so a courtyard
					// call clones prefab 30+4=34. The clone starts at this object's transform and
					// is moved below.
					fireLayer [j,k] = Instantiate(LevelData.levelPrefabs[prefabValue+4],transform.position, transform.rotation) as GameObject;
					// For courtyard at j=3, k=5 the name is "wall2_3_5", so names are unique per
					// type and block corner.
					fireLayer [j,k].name="wall"+valueWall+"_"+(j)+"_"+(k);
					// Water gets a fixed depth of 99; other types take z from GlobalData.calcZ1
					// for the block's corner cell. For a courtyard block at (3,5), x is
					// 3*64+32+2=226 and y is 5*64+32-2=350.
					if(valueWall==3)
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,99f);
					else
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,GlobalData.calcZ1(j,k));
					// Pieces made here are tagged "tile", while DrawWalls tags its pieces "wall".
					fireLayer[j,k].tag="tile";
				}else if(!quad1 && quad3 && quad5 && quad7)
				{
					// Three cells without quad1 use offset 5; the three-cell offsets 4 to 7 follow
					// the missing cell: quad3, quad1, quad5, quad7.
					fireLayer [j,k] = Instantiate(LevelData.levelPrefabs[prefabValue+5],transform.position, transform.rotation) as GameObject;
					fireLayer [j,k].name="wall"+valueWall+"_"+(j)+"_"+(k);
					if(valueWall==3)
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,99f);
					else
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,GlobalData.calcZ1(j,k));
					fireLayer[j,k].tag="tile";
				}else if(quad1 && quad3 && !quad5 && quad7)
				{
					fireLayer [j,k] = Instantiate(LevelData.levelPrefabs[prefabValue+6],transform.position, transform.rotation) as GameObject;
					fireLayer [j,k].name="wall"+valueWall+"_"+(j)+"_"+(k);
					if(valueWall==3)
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,99f);
					else
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,GlobalData.calcZ1(j,k));
					fireLayer[j,k].tag="tile";
				}else if(quad1 && quad3 && quad5 && !quad7)
				{
					fireLayer [j,k] = Instantiate(LevelData.levelPrefabs[prefabValue+7],transform.position, transform.rotation) as GameObject;
					fireLayer [j,k].name="wall"+valueWall+"_"+(j)+"_"+(k);
					if(valueWall==3)
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,99f);
					else
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,GlobalData.calcZ1(j,k));
					fireLayer[j,k].tag="tile";
				}else if(!quad1 && !quad3 && quad5 && !quad7)
				{
					// Single-cell pieces are not numbered in quad order: quad5 alone is offset 2,
					// quad7 alone 1, quad3 alone 0 and quad1 alone 3.
					fireLayer [j,k] = Instantiate(LevelData.levelPrefabs[prefabValue+2],transform.position, transform.rotation) as GameObject;
					fireLayer [j,k].name="wall"+valueWall+"_"+(j)+"_"+(k);
					if(valueWall==3)
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,99f);
					else
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,GlobalData.calcZ1(j,k));
					fireLayer[j,k].tag="tile";
				}else if(!quad1 && !quad3 && !quad5 && quad7)
				{
					fireLayer [j,k] = Instantiate(LevelData.levelPrefabs[prefabValue+1],transform.position, transform.rotation) as GameObject;
					fireLayer [j,k].name="wall"+valueWall+"_"+(j)+"_"+(k);
					if(valueWall==3)
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,99f);
					else
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,GlobalData.calcZ1(j,k));
					fireLayer[j,k].tag="tile";
				}else if(!quad1 && quad3 && !quad5 && !quad7)
				{
					fireLayer [j,k] = Instantiate(LevelData.levelPrefabs[prefabValue],transform.position, transform.rotation) as GameObject;
					fireLayer [j,k].name="wall"+valueWall+"_"+(j)+"_"+(k);
					if(valueWall==3)
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,99f);
					else
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,GlobalData.calcZ1(j,k));
					fireLayer[j,k].tag="tile";
				}else if(quad1 && !quad3 && !quad5 && !quad7)
				{
					fireLayer [j,k] = Instantiate(LevelData.levelPrefabs[prefabValue+3],transform.position, transform.rotation) as GameObject;
					fireLayer [j,k].name="wall"+valueWall+"_"+(j)+"_"+(k);
					if(valueWall==3)
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,99f);
					else
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,GlobalData.calcZ1(j,k));
					fireLayer[j,k].tag="tile";
				}else if(quad1 && !quad3  && quad5 && !quad7)
				{
					// The edge-sharing pairs are (j,k)+(j,k+1) → 8, the upper row → 9,
					// (j+1,k)+(j+1,k+1) → 10 and the lower row → 11.
					fireLayer [j,k] = Instantiate(LevelData.levelPrefabs[prefabValue+8],transform.position, transform.rotation) as GameObject;
					fireLayer [j,k].name="wall"+valueWall+"_"+(j)+"_"+(k);
					if(valueWall==3)
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,99f);
					else
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,GlobalData.calcZ1(j,k));
					fireLayer[j,k].tag="tile";
				}else if(!quad1 && !quad3 && quad5 && quad7)
				{
					fireLayer [j,k] = Instantiate(LevelData.levelPrefabs[prefabValue+9],transform.position, transform.rotation) as GameObject;
					fireLayer [j,k].name="wall"+valueWall+"_"+(j)+"_"+(k);
					if(valueWall==3)
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,99f);
					else
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,GlobalData.calcZ1(j,k));
					fireLayer[j,k].tag="tile";
				}else if(!quad1 && quad3 && !quad5 && quad7)
				{
					fireLayer [j,k] = Instantiate(LevelData.levelPrefabs[prefabValue+10],transform.position, transform.rotation) as GameObject;
					fireLayer [j,k].name="wall"+valueWall+"_"+(j)+"_"+(k);
					if(valueWall==3)
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,99f);
					else
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,GlobalData.calcZ1(j,k));
					fireLayer[j,k].tag="tile";
				}else if(quad1 && quad3 && !quad5 && !quad7)
				{
					fireLayer [j,k] = Instantiate(LevelData.levelPrefabs[prefabValue+11],transform.position, transform.rotation) as GameObject;
					fireLayer [j,k].name="wall"+valueWall+"_"+(j)+"_"+(k);
					if(valueWall==3)
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,99f);
					else
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,GlobalData.calcZ1(j,k));
					fireLayer[j,k].tag="tile";
				}else if(!quad1 && quad3 && quad5 && !quad7)
				{
					// Diagonal pairs: quad3 with quad5 uses offset 13, and quad1 with quad7 (next
					// branch) uses 12.
					fireLayer [j,k] = Instantiate(LevelData.levelPrefabs[prefabValue+13],transform.position, transform.rotation) as GameObject;
					fireLayer [j,k].name="wall"+valueWall+"_"+(j)+"_"+(k);
					if(valueWall==3)
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,99f);
					else
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,GlobalData.calcZ1(j,k));
					fireLayer[j,k].tag="tile";
				}else if(quad1 && !quad3 && !quad5 && quad7)
				{
					fireLayer [j,k] = Instantiate(LevelData.levelPrefabs[prefabValue+12],transform.position, transform.rotation) as GameObject;
					fireLayer [j,k].name="wall"+valueWall+"_"+(j)+"_"+(k);
					if(valueWall==3)
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,99f);
					else
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,GlobalData.calcZ1(j,k));
					fireLayer[j,k].tag="tile";
				}else if(quad1 && quad3 && quad5 && quad7)
				{
					// With all four cells matching, offset 14 is the last entry of the group; for
					// water that is prefab 59.
					fireLayer [j,k] = Instantiate(LevelData.levelPrefabs[prefabValue+14],transform.position, transform.rotation) as GameObject;
					fireLayer [j,k].name="wall"+valueWall+"_"+(j)+"_"+(k);
					if(valueWall==3)
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,99f);
					else
						fireLayer[j,k].transform.position=new Vector3(((j)*64)+32+fixWall,((k)*64)+32+fixWall3,GlobalData.calcZ1(j,k));
					fireLayer[j,k].tag="tile";
				}
			}
		}

	}

	/// <summary>
	/// Makes the same choice for the single 2x2 block with corner (x,y), reading cells x to x+1 and
	/// y to y+1, so x+1 and y+1 must lie inside dataSpecialTilesLayer. The clone is neither stored
	/// nor returned; its name "wall{valueWall}_{x}_{y}" and the "wall" tag identify it afterwards.
	/// Calling the method twice for the same block creates two objects.
	/// </summary>
	void DrawWalls (int x,int y,int valueWall)
	{
		// Same group bases (15, 30, 45) and nudges (0, +2/-2, +4/-4) as DrawQuadWalls; the two
		// tables must stay identical for both methods to pick the same pieces.
		int prefabValue = 15;//Wall 1
		int fixWall=0;
		int fixWall3=0;
		bool quad1=true;
		bool quad3=true;
		bool quad5=true;
		bool quad7=true;

		if(valueWall==1)//WALLS
		{
			prefabValue=15;
		}
		else if(valueWall==2)//COURTYARD
		{
			prefabValue=15+15;
			fixWall=2;
			fixWall3=-2;
		}
		else if(valueWall==3)//WATER
		{
			prefabValue=15+15+15;
			fixWall=4;
			fixWall3=-4;
		}

		//Quad 0
		if(LevelData.dataSpecialTilesLayer[x,y]==valueWall)
		{
			// Flag layout matches DrawQuadWalls: quad1 (x,y), quad3 (x+1,y), quad5 (x,y+1), quad7
			// (x+1,y+1).
			quad1=true;
		}else{quad1=false;}
		//Quad 1
		if(LevelData.dataSpecialTilesLayer[x+1,y]==valueWall)
		{
			quad3=true;
		}else{quad3=false;}
		//Quad 2
		if(LevelData.dataSpecialTilesLayer[x,y+1]==valueWall)
		{
			quad5=true;
		}else{quad5=false;}
		//Quad 3
		if(LevelData.dataSpecialTilesLayer[x+1,y+1]==valueWall)
		{
			quad7=true;
		}else{quad7=false;}

		// Each branch assigns tempObject before using it, and the no-match pattern never touches
		// it, so no initial value is needed.
		GameObject tempObject;
		// Same pattern-to-offset table as DrawQuadWalls, tested in the same order; changing an
		// offset here without changing it there makes the two methods disagree.
		if(quad1 && !quad3 && quad5 && quad7)
		{
			tempObject = Instantiate(LevelData.levelPrefabs[prefabValue+4],transform.position, transform.rotation) as GameObject;
			tempObject.name="wall"+valueWall+"_"+x+"_"+y;
			// Water is placed at depth 99; e.g. a water piece at (2,0) lands at (2*64+32+4,
			// 0*64+32-4, 99) = (164, 28, 99). Other types use calcZ1(x,y).
			if(valueWall==3)
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,99f);
			else
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,GlobalData.calcZ1(x,y));
			// Tagged "wall" rather than the "tile" used by DrawQuadWalls.
			tempObject.tag="wall";
		}else if(!quad1 && quad3 && quad5 && quad7)
		{
			tempObject = Instantiate(LevelData.levelPrefabs[prefabValue+5],transform.position, transform.rotation) as GameObject;
			tempObject.name="wall"+valueWall+"_"+x+"_"+y;
			if(valueWall==3)
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,99f);
			else
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,GlobalData.calcZ1(x,y));
			tempObject.tag="wall";
		}else if(quad1 && quad3 && !quad5 && quad7)
		{
			tempObject = Instantiate(LevelData.levelPrefabs[prefabValue+6],transform.position, transform.rotation) as GameObject;
			tempObject.name="wall"+valueWall+"_"+x+"_"+y;
			if(valueWall==3)
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,99f);
			else
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,GlobalData.calcZ1(x,y));
			tempObject.tag="wall";
		}else if(quad1 && quad3 && quad5 && !quad7)
		{
			tempObject = Instantiate(LevelData.levelPrefabs[prefabValue+7],transform.position, transform.rotation) as GameObject;
			tempObject.name="wall"+valueWall+"_"+x+"_"+y;
			if(valueWall==3)
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,99f);
			else
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,GlobalData.calcZ1(x,y));
			tempObject.tag="wall";
		}else if(!quad1 && !quad3 && quad5 && !quad7)
		{
			tempObject = Instantiate(LevelData.levelPrefabs[prefabValue+2],transform.position, transform.rotation) as GameObject;
			tempObject.name="wall"+valueWall+"_"+x+"_"+y;
			if(valueWall==3)
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,99f);
			else
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,GlobalData.calcZ1(x,y));
			tempObject.tag="wall";
		}else if(!quad1 && !quad3 && !quad5 && quad7)
		{
			tempObject = Instantiate(LevelData.levelPrefabs[prefabValue+1],transform.position, transform.rotation) as GameObject;
			tempObject.name="wall"+valueWall+"_"+x+"_"+y;
			if(valueWall==3)
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,99f);
			else
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,GlobalData.calcZ1(x,y));
			tempObject.tag="wall";
		}else if(!quad1 && quad3 && !quad5 && !quad7)
		{
			// A lone match at quad3 takes the group's first prefab, offset 0, e.g. prefab 15 for
			// plain walls.
			tempObject = Instantiate(LevelData.levelPrefabs[prefabValue],transform.position, transform.rotation) as GameObject;
			tempObject.name="wall"+valueWall+"_"+x+"_"+y;
			if(valueWall==3)
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,99f);
			else
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,GlobalData.calcZ1(x,y));
			tempObject.tag="wall";
		}else if(quad1 && !quad3 && !quad5 && !quad7)
		{
			tempObject = Instantiate(LevelData.levelPrefabs[prefabValue+3],transform.position, transform.rotation) as GameObject;
			tempObject.name="wall"+valueWall+"_"+x+"_"+y;
			if(valueWall==3)
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,99f);
			else
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,GlobalData.calcZ1(x,y));
			tempObject.tag="wall";
		}else if(quad1 && !quad3  && quad5 && !quad7)
		{
			// Cells (x,y) and (x,y+1) matching give offset 8, the first of the edge-sharing pairs.
			tempObject = Instantiate(LevelData.levelPrefabs[prefabValue+8],transform.position, transform.rotation) as GameObject;
			tempObject.name="wall"+valueWall+"_"+x+"_"+y;
			if(valueWall==3)
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,99f);
			else
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,GlobalData.calcZ1(x,y));
			tempObject.tag="wall";
		}else if(!quad1 && !quad3 && quad5 && quad7)
		{
			tempObject = Instantiate(LevelData.levelPrefabs[prefabValue+9],transform.position, transform.rotation) as GameObject;
			tempObject.name="wall"+valueWall+"_"+x+"_"+y;
			if(valueWall==3)
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,99f);
			else
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,GlobalData.calcZ1(x,y));
			tempObject.tag="wall";
		}else if(!quad1 && quad3 && !quad5 && quad7)
		{
			tempObject = Instantiate(LevelData.levelPrefabs[prefabValue+10],transform.position, transform.rotation) as GameObject;
			tempObject.name="wall"+valueWall+"_"+x+"_"+y;
			if(valueWall==3)
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,99f);
			else
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,GlobalData.calcZ1(x,y));
			tempObject.tag="wall";
		}else if(quad1 && quad3 && !quad5 && !quad7)
		{
			tempObject = Instantiate(LevelData.levelPrefabs[prefabValue+11],transform.position, transform.rotation) as GameObject;
			tempObject.name="wall"+valueWall+"_"+x+"_"+y;
			if(valueWall==3)
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,99f);
			else
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,GlobalData.calcZ1(x,y));
			tempObject.tag="wall";
		}else if(!quad1 && quad3 && quad5 && !quad7)
		{
			tempObject = Instantiate(LevelData.levelPrefabs[prefabValue+13],transform.position, transform.rotation) as GameObject;
			tempObject.name="wall"+valueWall+"_"+x+"_"+y;
			if(valueWall==3)
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,99f);
			else
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,GlobalData.calcZ1(x,y));
			tempObject.tag="wall";
		}else if(quad1 && !quad3 && !quad5 && quad7)
		{
			// The diagonal (x,y)+(x+1,y+1) uses offset 12, one below the other diagonal's 13.
			tempObject = Instantiate(LevelData.levelPrefabs[prefabValue+12],transform.position, transform.rotation) as GameObject;
			tempObject.name="wall"+valueWall+"_"+x+"_"+y;
			if(valueWall==3)
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,99f);
			else
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,GlobalData.calcZ1(x,y));
			tempObject.tag="wall";
		}else if(quad1 && quad3 && quad5 && quad7)
		{
			// A fully matching block takes offset 14; for plain walls that is prefab 29.
			tempObject = Instantiate(LevelData.levelPrefabs[prefabValue+14],transform.position, transform.rotation) as GameObject;
			tempObject.name="wall"+valueWall+"_"+x+"_"+y;
			if(valueWall==3)
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,99f);
			else
				tempObject.transform.position=new Vector3((x*64)+32+fixWall,(y*64)+32+fixWall3,GlobalData.calcZ1(x,y));
			tempObject.tag="wall";
		}
	}
}
