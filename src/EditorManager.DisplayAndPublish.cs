/*
 * Builds the editor's wall pieces, stat panels and level digits, switches drawing tools and level
 * variants, and validates a level before publishing it. DrawWalls reads wall codes from
 * LevelData.dataSpecialTilesLayer and places matching wall pieces in tilesLayer. The stat and
 * number methods split a level into digits and set the sprites from numiRedNumbers and
 * numiGreenNumbers. The pencil and eraser setters move the chosen tool to slot 0 of menuPencil or
 * menuEraser and rebuild its icon. DragonLevel and DemonLevel change GlobalData.DRAGON and rebuild
 * the tiles and objects. PublishValidate checks the name and comment, fills GlobalData, and starts
 * PublishThis only for a logged-in player.
 */
using System;
using System.Timers;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;

public partial class EditorManager : MonoBehaviour
{

		/// <summary>
		/// Picks the wall piece for cell (x, y) from the four cells (x, y), (x+1, y), (x, y+1) and
		/// (x+1, y+1). Each cell that holds valueWall in dataSpecialTilesLayer sets one flag, and
		/// the flag pattern chooses an offset within a block of 15 prefabs. x+1 and y+1 must be
		/// valid indices of that array.
		/// </summary>
		private void DrawWalls(int x, int y, int valueWall)
		{

			// Base index of the wall type's 15-prefab block in LevelData.levelPrefabs: 15 for type
			// 1, 30 for type 2, 45 for type 3. Any other valueWall keeps 15 and no shift.
			int valueMore = 15;          		
			// Pixel offsets added to the cell centre; type 2 moves 2 right and 2 down, type 3
			// moves 4 right and 4 down.
			int valueShiftX = 0;          		
			int valueShiftY = 0;				
			bool followWall = true;      		
			bool followWall2 = true;       		
			bool followWall3 = true;       		
			bool followWall4 = true;

			if(valueWall == 1){
				valueMore = 15;
			}else if(valueWall == 2){
				valueMore = 30;
				valueShiftX = 2;
				valueShiftY = -2;
			}else if(valueWall == 3){
				valueMore = 45;
				valueShiftX = 4;
				valueShiftY = -4;
			}

			// Only the cell's own wall is written to the objects layer, as "WALL-<type>-0-0". This
			// happens whichever pattern matches below. Type 3 walls are never written there.
			if(LevelData.dataSpecialTilesLayer[x, y] == valueWall){     					
				followWall = true;
				if(valueWall != 3){														
					LevelData.dataObjectsLayer[x, y] = "WALL-"+valueWall+"-0-0";
				}
			}else{		
				followWall = false;
			}
			

			// Neighbour checks: right (x+1), above (y+1) and diagonal (x+1, y+1). Together with
			// the cell's own flag they make the four-flag pattern tested below.
			if(LevelData.dataSpecialTilesLayer[x+1, y] == valueWall){    				
				followWall2 = true;														
			}else{		
				followWall2 = false;													
			}


			if(LevelData.dataSpecialTilesLayer[x, y+1] == valueWall){					
				followWall3 = true;														
			}else{		
				followWall3 = false;													
			}			


			if(LevelData.dataSpecialTilesLayer[x+1, y+1] == valueWall){					
				followWall4 = true;														
			}else{		
				followWall4 = false;													
			}
	

			// Fifteen of the sixteen flag patterns are handled. When none of the four cells holds
			// valueWall, nothing is created and tilesLayer[x, y] keeps its previous value.
			// Example: type 2 with the cell itself empty and the other three set matches the
			// second branch and uses prefab 30+5=35.
			if(followWall == true && followWall2 == false && followWall3 == true && followWall4 == true)
			{								
				// Every branch then does the same steps: it names the piece "wall<type>_<x>_<y>",
				// centres it in the 64-pixel cell, sets its depth and tags it "tile". Only the
				// prefab offset differs between branches.
				tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[valueMore+4], transform.position, transform.rotation) as GameObject;
				tilesLayer[x, y].name = "wall"+valueWall+"_"+x+"_"+y;
				if(valueWall == 3){
					// Type 3 pieces sit at a fixed z of 99, while the other types take their depth
					// from GlobalData.calcZ1 for that cell. Example for x=3, y=5, type 2: position
					// (3*64+32+2, 5*64+32-2) = (226, 350).
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), 99f);
				}else{
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), GlobalData.calcZ1(x,y));
				}
				tilesLayer[x, y].tag = "tile";							
			}
			else if(followWall == false && followWall2 == true && followWall3 == true && followWall4 == true)
			{						
				tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[valueMore+5], transform.position, transform.rotation) as GameObject;
				tilesLayer[x, y].name = "wall"+valueWall+"_"+x+"_"+y;
				if(valueWall == 3){
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), 99f);
				}else{
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), GlobalData.calcZ1(x,y));
				}
				tilesLayer[x, y].tag = "tile";							
			}
			else if(followWall == true && followWall2 == true && followWall3 == false && followWall4 == true)
			{			
				tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[valueMore+6], transform.position, transform.rotation) as GameObject;
				tilesLayer[x, y].name = "wall"+valueWall+"_"+x+"_"+y;
				if(valueWall == 3){
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), 99f);
				}else{
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), GlobalData.calcZ1(x,y));
				}
				tilesLayer[x, y].tag = "tile";					
			}
			else if(followWall == true && followWall2 == true && followWall3 == true && followWall4 == false)
			{			
				tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[valueMore+7], transform.position, transform.rotation) as GameObject;
				tilesLayer[x, y].name = "wall"+valueWall+"_"+x+"_"+y;
				if(valueWall == 3){
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), 99f);
				}else{
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), GlobalData.calcZ1(x,y));
				}
				tilesLayer[x, y].tag = "tile";					
			}
			else if(followWall == false && followWall2 == false && followWall3 == true && followWall4 == false)
			{			
		   		tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[valueMore+2], transform.position, transform.rotation) as GameObject;
				tilesLayer[x, y].name = "wall"+valueWall+"_"+x+"_"+y;
				if(valueWall == 3){
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), 99f);
				}else{
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), GlobalData.calcZ1(x,y));
				}
				tilesLayer[x, y].tag = "tile";					
			}
			else if(followWall == false && followWall2 == false && followWall3 == false && followWall4 == true)
			{			
				tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[valueMore+1], transform.position, transform.rotation) as GameObject;
				tilesLayer[x, y].name = "wall"+valueWall+"_"+x+"_"+y;
				if(valueWall == 3){
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), 99f);
				}else{
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), GlobalData.calcZ1(x,y));
				}
				tilesLayer[x, y].tag = "tile";					
			}
			else if(followWall == false && followWall2 == true && followWall3 == false && followWall4 == false)
			{			
				// Offset 0 (the first prefab of the block) is used when only the right-hand
				// neighbour holds the wall.
				tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[valueMore], transform.position, transform.rotation) as GameObject;
				tilesLayer[x, y].name = "wall"+valueWall+"_"+x+"_"+y;
				if(valueWall == 3){
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), 99f);
				}else{
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), GlobalData.calcZ1(x,y));
				}
				tilesLayer[x, y].tag = "tile";					
			}
			else if(followWall == true && followWall2 == false && followWall3 == false && followWall4 == false)
			{			
				tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[valueMore+3], transform.position, transform.rotation) as GameObject;
				tilesLayer[x, y].name = "wall"+valueWall+"_"+x+"_"+y;
				if(valueWall == 3){
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), 99f);
				}else{
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), GlobalData.calcZ1(x,y));
				}
				tilesLayer[x, y].tag = "tile";					
			}
			else if(followWall == true && followWall2 == false && followWall3 == true && followWall4 == false)
			{			
				tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[valueMore+8], transform.position, transform.rotation) as GameObject;
				tilesLayer[x, y].name = "wall"+valueWall+"_"+x+"_"+y;
				if(valueWall == 3){
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), 99f);
				}else{
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), GlobalData.calcZ1(x,y));
				}
				tilesLayer[x, y].tag = "tile";					
			}
			else if(followWall == false && followWall2 == false && followWall3 == true && followWall4 == true)
			{			
				tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[valueMore+9], transform.position, transform.rotation) as GameObject;
				tilesLayer[x, y].name = "wall"+valueWall+"_"+x+"_"+y;
				if(valueWall == 3){
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), 99f);
				}else{
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), GlobalData.calcZ1(x,y));
				}
				tilesLayer[x, y].tag = "tile";					
			}
			else if(followWall == false && followWall2 == true && followWall3 == false && followWall4 == true)
			{			
				tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[valueMore+10], transform.position, transform.rotation) as GameObject;
				tilesLayer[x, y].name = "wall"+valueWall+"_"+x+"_"+y;
				if(valueWall == 3){
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), 99f);
				}else{
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), GlobalData.calcZ1(x,y));
				}
				tilesLayer[x, y].tag = "tile";					
			}
			else if(followWall == true && followWall2 == true && followWall3 == false && followWall4 == false)
			{			
				tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[valueMore+11], transform.position, transform.rotation) as GameObject;
				tilesLayer[x, y].name = "wall"+valueWall+"_"+x+"_"+y;
				if(valueWall == 3){
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), 99f);
				}else{
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), GlobalData.calcZ1(x,y));
				}
				tilesLayer[x, y].tag = "tile";					
			}
			else if(followWall == false && followWall2 == true && followWall3 == true && followWall4 == false)
			{			
		   		tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[valueMore+13], transform.position, transform.rotation) as GameObject;
				tilesLayer[x, y].name = "wall"+valueWall+"_"+x+"_"+y;
				if(valueWall == 3){
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), 99f);
				}else{
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), GlobalData.calcZ1(x,y));
				}
				tilesLayer[x, y].tag = "tile";					
			}
			else if(followWall == true && followWall2 == false && followWall3 == false && followWall4 == true)
			{			
				tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[valueMore+12], transform.position, transform.rotation) as GameObject;
				tilesLayer[x, y].name = "wall"+valueWall+"_"+x+"_"+y;
				if(valueWall == 3){
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), 99f);
				}else{
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), GlobalData.calcZ1(x,y));
				}
				tilesLayer[x, y].tag = "tile";					
			}
			else if(followWall == true && followWall2 == true && followWall3 == true && followWall4 == true)
			{			
				// All four cells hold the wall, so the last prefab of the block (offset 14) is
				// used.
				tilesLayer[x, y] = Instantiate(LevelData.levelPrefabs[valueMore+14], transform.position, transform.rotation) as GameObject;
				tilesLayer[x, y].name = "wall"+valueWall+"_"+x+"_"+y;
				if(valueWall == 3){
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), 99f);
				}else{
					tilesLayer[x, y].transform.position = new Vector3(x*64+32+valueShiftX, (y*64+32+valueShiftY), GlobalData.calcZ1(x,y));
				}
				tilesLayer[x, y].tag = "tile";
			}
			
		}

        /// <summary>
        /// Refreshes the mob panel for mobSelected at baseLevelSelected and then recolours the mob
        /// numbers on the board through testMobsColor. The three text meshes are looked up by name
        /// on each call, so those objects must exist in the scene.
        /// </summary>
        public void UpdateMobStats()
        {

            //get stat objects
            GameObject statsHP = GameObject.Find("MobCurrentHP");
            GameObject statsATT = GameObject.Find("MobCurrentATT");
            GameObject statsDEF = GameObject.Find("MobCurrentDEF");

            //create temp variable for subfact and subd faster
            int subfact = mobSelected;
            // Stat tables are indexed from zero by level, so baseLevelSelected is treated as
            // 1-based.
            int subd = baseLevelSelected - 1;

            //check the dungeon type
            diviseur = 1f;
            // The drain value is halved except in VOID mode or when DUNGEON_MODE is 1.
            if (!GlobalData.VOID && !(GlobalData.DUNGEON_MODE == 1))
            {
                diviseur = 2f;
            }

            //mob drain life's drain dodge value
            if (mobSelected == 2)
            {
                GameObject drainLife = GameObject.Find("DrainLife");
                // Example: realLevelSelected 25 with diviseur 2 gives 25*1.2/2 = 15, shown as
                // "-15".
                drainLife.GetComponent<tk2dTextMesh>().text = "-" + Mathf.RoundToInt(realLevelSelected * 1.2f / diviseur);
                drainLife.GetComponent<tk2dTextMesh>().Commit();
            }

            //mob poison's drain dodge value
            if (mobSelected == 4)
            {
                GameObject poisonEfect = GameObject.Find("PoisonEfect");
                // The poison table index combines the level's rapportLevel entry with three slots
                // per dungeon zone, minus one for zero-based indexing. Example: a rapportLevel
                // value of 2 in zone 3 reads DamagePoison[2+6-1] = DamagePoison[7].
                poisonEfect.GetComponent<tk2dTextMesh>().text = "-" + LevelData.DamagePoison[LevelData.rapportLevel[baseLevelSelected] + 3 * (GlobalData.DUNGEON_ZONE - 1) - 1];
                poisonEfect.GetComponent<tk2dTextMesh>().Commit();
            }

            ///update HP
            statsHP.GetComponent<tk2dTextMesh>().text = "" + LevelData.mobHP[subfact, subd];
            statsHP.GetComponent<tk2dTextMesh>().Commit();

            ///update ATT
            statsATT.GetComponent<tk2dTextMesh>().text = "" + LevelData.mobATT[subfact, subd];
            statsATT.GetComponent<tk2dTextMesh>().Commit();

            ///update DEF
            statsDEF.GetComponent<tk2dTextMesh>().text = "" + LevelData.mobDEF[subfact, subd];
            statsDEF.GetComponent<tk2dTextMesh>().Commit();


            ///update red numbers up right side
            GameObject redNumberMobSelected1 = GameObject.Find("LevelNum1");
            GameObject redNumberMobSelected2 = GameObject.Find("LevelNum2");
            GameObject redNumberMobSelected3 = GameObject.Find("LevelNum3");
            // Splits the level into its ones, tens and hundreds digits. For example, 123 gives 3,
            // 2 and 1; values of 1000 or more show only their last three digits. numiRedNumbers is
            // indexed by the digit, so it needs entries 0 to 9.
            int number1 = (realLevelSelected % 10);
            int number2 = (realLevelSelected / 10) % 10;
            int number3 = (realLevelSelected / 100) % 10;
            // LevelNum1 always holds the most significant digit shown. It moves to x=10, 16 or 24
            // for three, two or one digits so that the number stays aligned on the right. The
            // other digit sprites are only set when the level is long enough to use them.
            if (realLevelSelected >= 100)
            {
                redNumberMobSelected3.GetComponent<tk2dSprite>().spriteId = numiRedNumbers[number1];
                redNumberMobSelected2.GetComponent<tk2dSprite>().spriteId = numiRedNumbers[number2];
                redNumberMobSelected1.GetComponent<tk2dSprite>().spriteId = numiRedNumbers[number3];
                redNumberMobSelected1.transform.localPosition = new Vector3(10.0f, -24, -2);
            }
            else if (realLevelSelected >= 10)
            {
                redNumberMobSelected2.GetComponent<tk2dSprite>().spriteId = numiRedNumbers[number1];
                redNumberMobSelected1.GetComponent<tk2dSprite>().spriteId = numiRedNumbers[number2];
                redNumberMobSelected1.transform.localPosition = new Vector3(16.0f, -24, -2);
            }
            else
            {
                redNumberMobSelected1.GetComponent<tk2dSprite>().spriteId = numiRedNumbers[number1];
                redNumberMobSelected1.transform.localPosition = new Vector3(24.0f, -24, -2);
            }

            //update red numbers on tiles
            testMobsColor();

        }

        /// <summary>
        /// Writes levelouse as red digits on a board mob. The digit slots are the children at
        /// indices 1 to 3 of the array returned by GetComponentsInChildren, and the most
        /// significant digit always goes in slot 1. The slot order follows the prefab's hierarchy,
        /// and the shared field script is overwritten.
        /// </summary>
        void UpdateRedNumbers(GameObject myMob, int levelouse, int typeMob)
        {

            script = myMob.GetComponentsInChildren<tk2dSprite>();

            int number1 = (levelouse % 10);
            int number2 = (levelouse / 10) % 10;
            int number3 = (levelouse / 100) % 10;

            // Same digit layout as the side panel, with slot 1 moved to x=4, 10 or 16 depending on
            // how many digits are shown.
            if (levelouse >= 100)
            {
                script[3].GetComponent<tk2dSprite>().spriteId = numiRedNumbers[number1];
                script[2].GetComponent<tk2dSprite>().spriteId = numiRedNumbers[number2];
                script[1].GetComponent<tk2dSprite>().spriteId = numiRedNumbers[number3];
                script[1].transform.localPosition = new Vector3(4, -16, -5);

            }
            else if (levelouse >= 10)
            {
                script[2].GetComponent<tk2dSprite>().spriteId = numiRedNumbers[number1];
                script[1].GetComponent<tk2dSprite>().spriteId = numiRedNumbers[number2];
                script[1].transform.localPosition = new Vector3(10f, -16, -5);
            }
            else
            {
                script[1].GetComponent<tk2dSprite>().spriteId = numiRedNumbers[number1];
                script[1].transform.localPosition = new Vector3(16.0f, -16, -5);
            }
          
        }

        /// <summary>
        /// Shows the zone's starting level as green digits on a board mob. The digits use child
        /// sprite slots 3, 5 and 6, and slot 3 moves left for the leading digit.
        /// </summary>
        void UpdateGreenNumbers(GameObject myMob)
        {
            // Each zone spans 20 levels. Example: zone 3 gives 41, so slot 5 shows 1 and slot 3
            // shows 4 at x=3.
            int length = ((GlobalData.DUNGEON_ZONE - 1) * 20) + 1;
            script = myMob.GetComponentsInChildren<tk2dSprite>();

            int number1 = (length % 10);
            int number2 = (length / 10) % 10;
            int number3 = (length / 100) % 10;

            if (length >= 100)
            {

                script[6].GetComponent<tk2dSprite>().spriteId = numiGreenNumbers[number1];
                script[5].GetComponent<tk2dSprite>().spriteId = numiGreenNumbers[number2];
                script[5].transform.localPosition = new Vector3(3f, -16, -5);
                script[3].GetComponent<tk2dSprite>().spriteId = numiGreenNumbers[number3];
                script[3].transform.localPosition = new Vector3(-10f, -16, -5);
            }
            else if (length >= 10)
            {
                script[5].GetComponent<tk2dSprite>().spriteId = numiGreenNumbers[number1];
                script[3].GetComponent<tk2dSprite>().spriteId = numiGreenNumbers[number2];
                script[3].transform.localPosition = new Vector3(3f, -16, -5);
            }
            else
            {
                script[3].GetComponent<tk2dSprite>().spriteId = numiGreenNumbers[number1];
            }
 
        }

		/// <summary>
		/// Makes the pencil the active tool. answer is the 1-based position, in menuPencil, of the
		/// choice made in the drop-down. The method removes the drop-down items and the old icon,
		/// creates the new icon under PencilPos, and then swaps the choice into menuPencil[0].
		/// </summary>
		void InitSetPencil(int answer){

			AudioController.Play("SubClick");
			questionPencil = false;
			GlobalData.questionAsk = false;
			
			activeColor = Color.green;
			cursor.GetComponent<tk2dSprite>().color = activeColor;
			
			GameObject pencil1 = GameObject.Find("pencil1");
			// DestroyImmediate removes the objects at once, so a later GameObject.Find in the same
			// frame does not return the old ones.
			DestroyImmediate(pencil1);
			GameObject pencil2 = GameObject.Find("pencil2");
			DestroyImmediate(pencil2);
			GameObject pencil3 = GameObject.Find("pencil3");
			DestroyImmediate(pencil3);
			GameObject pencil4 = GameObject.Find("pencil4");
			DestroyImmediate(pencil4);
			
			FondPencilSelected.SetActive(true);
			FondPencilSelected.GetComponent<tk2dSprite>().color = Color.white;
			FondPencilDropDown.SetActive(false);
			
			
			
			GameObject Pencil = GameObject.Find("Pencil");
			DestroyImmediate(Pencil);
			
			GameObject PencilPos = GameObject.Find("PencilPos");
			
			// menuPencil holds 1-based tool numbers, hence the -1 before indexing numiPencil. This
			// read must happen before the swap below changes menuPencil.
			GameObject interfaceObj1 = Instantiate(EditorData.editorPrefabs[numiPencil[menuPencil[answer-1]-1]], PencilPos.transform.position, PencilPos.transform.rotation) as GameObject;
			interfaceObj1.transform.parent = PencilPos.transform;
				
			// The fixed name lets the next call find this icon and destroy it.
			interfaceObj1.name = "Pencil";


			// Hides every tool highlight. Callers that want one shown must turn it on after this
			// call, as ResetTraceTool does.
			FondEraser1.SetActive(false);
			FondEraser4.SetActive(false);
			FondPencil1.SetActive(false);
			FondPencil4.SetActive(false);
			FondMob.SetActive(false);
			FondItem.SetActive(false);

			// Swaps the chosen entry with slot 0 so that the current tool is listed first.
			// Example: {2,1,3,4} with answer 2 creates the icon for tool 1 (numiPencil[0]) and
			// leaves {1,2,3,4}.
			int numeroMenuPencil1 = menuPencil[0];
			int numeroMenuPencil2 = menuPencil[answer-1];
			
			menuPencil[answer-1] = numeroMenuPencil1;
			menuPencil[0] = numeroMenuPencil2;

			
			
		}
		
		
		/// <summary>
		/// Eraser counterpart of InitSetPencil. It uses a two-item drop-down, red as the cursor
		/// colour, and menuEraser for the order. The same 1-based answer and the same
		/// read-before-swap order apply.
		/// </summary>
		void InitSetEraser(int answer){

			AudioController.Play("SubClick");
			questionEraser = false;
			GlobalData.questionAsk = false;
			
			activeColor = Color.red;
			cursor.GetComponent<tk2dSprite>().color = activeColor;
			
			GameObject eraser1 = GameObject.Find("eraser1");
			DestroyImmediate(eraser1);
			GameObject eraser2 = GameObject.Find("eraser2");
			DestroyImmediate(eraser2);
			
			
			FondEraserSelected.SetActive(true);
			FondEraserSelected.GetComponent<tk2dSprite>().color = Color.white;
			FondEraserDropDown.SetActive(false);

			GameObject Eraser = GameObject.Find("Eraser");
			DestroyImmediate(Eraser);
			
			GameObject EraserPos = GameObject.Find("EraserPos");
			

			GameObject interfaceObj2 = Instantiate(EditorData.editorPrefabs[numiEraser[menuEraser[answer-1]-1]], EraserPos.transform.position, EraserPos.transform.rotation) as GameObject;
			interfaceObj2.transform.parent = EraserPos.transform;
			
			interfaceObj2.name = "Eraser";
			

			FondEraser1.SetActive(false);
			FondEraser4.SetActive(false);
			FondPencil1.SetActive(false);
			FondPencil4.SetActive(false);
			FondMob.SetActive(false);
			FondItem.SetActive(false);

			int numeroMenuEraser1 = menuEraser[0];
			int numeroMenuEraser2 = menuEraser[answer-1];
			
			menuEraser[answer-1] = numeroMenuEraser1;
			menuEraser[0] = numeroMenuEraser2;

		}

		/// <summary>
		/// Coroutine that slides camSprite from its current position to newPosition over time
		/// seconds. cantHitKey is held true for the whole move, and input checks can read it to
		/// ignore keys meanwhile.
		/// </summary>
		IEnumerator MoveToPosition(Vector3 newPosition, float time)
		{
			cantHitKey = true;
			float elapsedTime = 0;
			Vector3 startingPos = camSprite.transform.position;
			while (elapsedTime <= time)
			{
				elapsedTime += Time.deltaTime;
				// Lerp clamps its factor to 1, so the last frame, where elapsedTime passes time,
				// places the sprite exactly on newPosition.
				camSprite.transform.position = Vector3.Lerp(startingPos, newPosition, elapsedTime / time );
				yield return null;
			}	
			cantHitKey = false;
		}


		/// <summary>
		/// Attaches a random-state marker to a placed object: prefab 40 when rdint is 1, otherwise
		/// 41. It is placed at (-20, -20) relative to objRef. Its name carries the board
		/// coordinates so that ToggleRandom can find it again with GameObject.Find.
		/// </summary>
		void PlaceRandomTag(GameObject objRef, int rdint, int xloc, int yloc)
		{
			GameObject interfaceObj1;
			if(rdint == 1)
			{
				interfaceObj1 = Instantiate(EditorData.editorPrefabs[40], objRef.transform.position, transform.rotation) as GameObject;
			}
			else
			{
				interfaceObj1 = Instantiate(EditorData.editorPrefabs[41], objRef.transform.position, transform.rotation) as GameObject;	
			}	
			interfaceObj1.transform.parent = objRef.transform;
			interfaceObj1.transform.localPosition = new Vector3(-20, -20, -2);
			interfaceObj1.name = "RANDOMTAG_"+xloc+"_"+yloc;
				
		}

		/// <summary>
		/// Flips the random flag of the object under the cursor between 0 and 1, rewrites its
		/// objects-layer entry, and updates the sprite of its marker. The player object is refused.
		/// </summary>
		void ToggleRandom()
		{
			StartCoroutine("WaitForButtonUp");
			GameObject RandomXRef = GameObject.Find("RANDOMTAG_"+detectedBoardX+"_"+detectedBoardY);

			if(detectedCat != "PLAYER")
			{

				// Decrementing with the -1 wrap makes 1 become 0 and 0 become 1.
				detectedRandom--;
				
				if(detectedRandom == -1)
				{
					detectedRandom = 1;
				}
				
				// The entry is rebuilt in the "category-type-level-random" form, keeping the
				// detected values and the new flag.
				LevelData.dataObjectsLayer[detectedBoardX, detectedBoardY] = detectedCat+"-"+detectedType+"-"+detectedLevel+"-"+detectedRandom;

				detectedObject.GetComponentsInChildren<tk2dSprite>();

				// The marker is found by the name that PlaceRandomTag gives it, so it must have
				// been placed at these board coordinates.
				if(detectedRandom == 0)
				{
					RandomXRef.GetComponentInChildren<tk2dSprite>().spriteId = 0;
				}				
				else
				{					
					RandomXRef.GetComponentInChildren<tk2dSprite>().spriteId = 107;
				}

				AudioController.Play("Toggle");
			}
			else
			{
				AudioController.Play("NotGood");
			}			

		}
		
		
		
		/// <summary>
		/// Brings back the first pencil tool (menu value 1) as the active drawing tool. It finds
		/// that tool's current 1-based position and reuses InitSetPencil, so menuPencil's first
		/// four entries must contain 1.
		/// </summary>
		void ResetTraceTool()
		{
			SelectPencil();
			
			int det = 0;
			for(int j=0; j<4; j++)
			{
				if(menuPencil[j] == 1)
				{
					det = j+1;
				}
			}
			
			// When the loop finds no 1, det stays 0 and InitSetPencil would index menuPencil[-1].
			InitSetPencil(det);
			
			activeButton = 1;
			cursor.GetComponent<tk2dSprite>().spriteId = numiLocator[0];
			// This runs after InitSetPencil because that method hides FondPencil1.
			FondPencil1.SetActive(true);
			InitFondDraw();
			tileToDraw = 1;
		}

		//green numbers up right
		void InitLevelPlayer()
		{

			// The player's starting level for the zone, 20 levels per zone. Example: zone 2 gives
			// 21.
			realLevelSelected = (GlobalData.DUNGEON_ZONE-1)*20 + 1;
			bool ishun = false;
			bool istun = false;
			GameObject levelNum1 = GameObject.Find("PlayerLevel");
			GameObject levelNum2 = GameObject.Find("PlayerLevel2");
			GameObject levelNum3 = GameObject.Find("PlayerLevel3");
			tk2dSprite levelNum0Sprite = levelNum1.GetComponent<tk2dSprite>();
			tk2dSprite levelNum1Sprite = levelNum2.GetComponent<tk2dSprite>();
			tk2dSprite levelNum11Sprite = levelNum3.GetComponent<tk2dSprite>();
			
			int number1 = (realLevelSelected % 10);
			int number2 = (realLevelSelected / 10) % 10;
			int number3 = (realLevelSelected / 100) % 10;
			// ishun marks a zero tens digit and istun a zero hundreds digit, and together they
			// decide how many digit sprites are set. For 21, istun is true and ishun is false, so
			// the two-digit branch runs: PlayerLevel2 shows 1 and PlayerLevel shows 2.
			if(number2 < 1)
			{
				ishun = true;
			}
			if(number3 < 1) 
			{
				istun = true;
			}
			
			if(!istun)
			{
				// Sprites are looked up by name, so the sprite collection must contain
				// GreenNumber0 to GreenNumber9.
				int aa = levelNum11Sprite.GetSpriteIdByName("GreenNumber"+number1);
				levelNum11Sprite.spriteId = aa;
				int bb = levelNum1Sprite.GetSpriteIdByName("GreenNumber"+number2);
				levelNum1Sprite.spriteId = bb;
				int cc = levelNum0Sprite.GetSpriteIdByName("GreenNumber"+number3);
				levelNum0Sprite.spriteId = cc;
				levelNum0Sprite.color = Color.white;
				
				levelNum1.transform.localPosition = new Vector3(-10, -16, -1);
				levelNum2.transform.localPosition = new Vector3(3, -16, -1);
				
			}
			else if(!ishun)
			{
				
				int bb = levelNum1Sprite.GetSpriteIdByName("GreenNumber"+number1);
				levelNum1Sprite.spriteId = bb;
				int cc = levelNum0Sprite.GetSpriteIdByName("GreenNumber"+number2);
				levelNum0Sprite.spriteId = cc;
				levelNum0Sprite.color = Color.white;
				
				levelNum1.transform.localPosition = new Vector3(3, -16, -1);
			}
			else
			{				
				int cc = levelNum0Sprite.GetSpriteIdByName("GreenNumber"+number1);
				levelNum0Sprite.spriteId = cc;
			}
		}

		//fond du carreau
		public void ChangeRatio(float modifo)
		{
			// Tiles the background texture once per modifo pixels of screen. Example: a 1920x1080
			// screen with modifo 64 gives a scale of (30, 16.875), so a larger modifo makes each
			// square bigger.
			fondcarreau.renderer.material.mainTextureScale = new Vector2(Screen.width/modifo, Screen.height/modifo);
		}
		
		/// <summary>
		/// Switches between the normal and dragon variants: DRAGON 0 becomes 1 with maxMobType 9,
		/// and any other value goes back to 0 with maxMobType 8. Resources are reloaded before the
		/// tiles and objects are destroyed and rebuilt, so the rebuilt ones come from the reloaded
		/// resources.
		/// </summary>
		void DragonLevel()
		{
			if(GlobalData.DRAGON == 0)
			{
				GlobalData.DRAGON = 1;
				maxMobType = 9;
			}
			else
			{
				GlobalData.DRAGON = 0;
				maxMobType = 8;
			}
			
			LevelData.LoadResources();
			EditorData.LoadResources();
			InitDestroyTiles();
			InitTiles();
			InitDestroyMobItems();
			InitObjects();
			InitFondDraw();
			redrawIcon = true;
			
			// Converts the base level to the absolute level for the zone. Example: base 5 in zone
			// 3 gives 45. InitMobsData runs after this, once the variant has changed.
			realLevelSelected = baseLevelSelected + ((GlobalData.DUNGEON_ZONE-1)*20);
			LevelData.InitMobsData();
			
		}
		
		/// <summary>
		/// Same as DragonLevel but for value 2 with maxMobType 10. Calling it while any other
		/// variant is on resets DRAGON to 0 instead of switching to 2.
		/// </summary>
		void DemonLevel()
		{
			if(GlobalData.DRAGON == 0)
			{
				GlobalData.DRAGON = 2;
				maxMobType = 10;
			}
			else
			{
				GlobalData.DRAGON = 0;
				maxMobType = 8;
			}
			
			
			LevelData.LoadResources();
			EditorData.LoadResources();
			InitDestroyTiles();
			InitTiles();
			InitDestroyMobItems();
			InitObjects();
			InitFondDraw();
			redrawIcon = true;
			
			realLevelSelected = baseLevelSelected + ((GlobalData.DUNGEON_ZONE-1)*20);
			LevelData.InitMobsData();
			
		}
		
		/// <summary>
		/// Stores the slider value in GlobalData and applies it to the "Music" category.
		/// </summary>
		void ChangeMusic()
		{
			GlobalData.MusicVolume = musicSlide.Value;
			AudioController.SetCategoryVolume("Music", GlobalData.MusicVolume);
			
		}
		
		void ChangeSound()
		{
			GlobalData.SoundVolume = soundSlide.Value;
			AudioController.SetCategoryVolume("SFX", GlobalData.SoundVolume);
			// The click plays after the new SFX volume is set, so it is heard at that volume.
			AudioController.Play("Click");			
		}

        private void ShowPublish()
        {
            mainMenuSave.SetActive(false);
            publishPanel.SetActive(true);
        }

        /// <summary>
        /// Closing the panel also clears GlobalData.questionAsk.
        /// </summary>
        private void ToCancelPublish()
        {            
            GlobalData.questionAsk = false;
            publishPanel.SetActive(false);
			AudioController.Play("SubClick");
        }

		/// <summary>
		/// Checks the map name and comment in order and reports only the first failing rule in
		/// infoPublish: special characters in the name, then an empty name, then "$" in the
		/// comment. When every check passes, it fills the GlobalData publish fields and converts
		/// the four layers to text.
		/// </summary>
		private void PublishValidate()
		{
			string gnoubaLChose = publishInput.Text;

            //check the title
            if(IsContainSpecialCharacters(textPublishMapName.text))
            {
				infoPublish.color = Color.red;
                infoPublish.text="No special characters\nallowed in name";
                infoPublish.Commit();
                AudioController.Play("NotGood");
            }
            else if(textPublishMapName.text == string.Empty)
            {
				infoPublish.color = Color.red;
                infoPublish.text="Empty name";
                infoPublish.Commit();
                AudioController.Play("NotGood");
            }
			//check the comment
			else if(gnoubaLChose.Contains("$"))
			{
				infoPublish.color = Color.red;
				infoPublish.text = "This special character\n$ is not allowed";
				infoPublish.Commit();
				AudioController.Play("NotGood");
				
			}			
			else
			{
				//compute the level
				LevelData.CalcMaxLevel();
				GlobalData.DUNGEON_NAME = textPublishMapName.text;
				gnoubaLChose = Regex.Replace(gnoubaLChose, "$", " ");
				// Replaces each line break (CRLF, CR or LF) with a space, so the comment can be
				// wrapped at 45 characters and trimmed.
				gnoubaLChose = Regex.Replace(gnoubaLChose, @"\r\n?|\n", " ");
				gnoubaLChose = GlobalData.WordWrap(gnoubaLChose,45);
                gnoubaLChose = gnoubaLChose.Trim();
                GlobalData.DUNGEON_COMMENT = gnoubaLChose;
                // The four data layers are serialised here, before the login check.
                GlobalData.dungeonLayersTXT = LevelData.ConvertLevelToText(LevelData.dataTilesLayer, LevelData.dataSpecialTilesLayer, LevelData.dataRandomLayer, LevelData.dataObjectsLayer);

                // A Guest sees an error and nothing is sent. The GlobalData fields set above keep
                // their new values.
                if (GlobalData.PLAYER_NAME != "Guest")
                {
                    StartCoroutine(PublishThis());
                }
                else
                {
                    infoPublish.color = Color.red;
                    infoPublish.text = "Log in your account\nbefore posting";
                    infoPublish.Commit();
                    AudioController.Play("NotGood");
                }


			}

		}

}
