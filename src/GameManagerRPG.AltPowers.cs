/*
 * Runs the alternative-power bar and some combat and dice displays for the game manager, and adds
 * a small integer 3D point type and a World constructor. AddAltPower raises the three charges in
 * GlobalData.AltPower toward a cap of 100 and refreshes their icons. AltPower checks that the
 * chosen charge is full and that no input lock or other spell is active, then sends slots 0, 1 and
 * 2 to LaunchAltUtil, LaunchAltEscape and LaunchAltAction, each switching on the class's power id
 * from numPower. A successful cast goes through ValidateAlt, which empties the charge and sets
 * altActivated, blocking further casts until something clears that flag.
 */
using System;
using UnityEngine;

public partial class GameManagerRPG : MonoBehaviour {

	public class Point3D
	{
		/// <summary>
		/// Coordinates are public and mutable, so any holder of a reference can change them.
		/// </summary>
		public int X;
		public int Y;
		public int Z;
		public Point3D(int X, int Y, int Z)
		{
			this.X = X;
			this.Y = Y;
			this.Z = Z;
		}
		
		/// <summary>
		/// Builds the component-wise sum of two points, the same result as the + operator.
		/// </summary>
		public Point3D(Point3D p1, Point3D p2)
		{
			X = p1.X + p2.X;
			Y = p1.Y + p2.Y;
			Z = p1.Z + p2.Z;
		}
		
		/// <summary>
		/// One shared instance with public fields: code that changes its fields changes Zero for
		/// every user.
		/// </summary>
		public static Point3D Zero = new Point3D(0, 0, 0);
		
		/// <summary>
		/// Squared Euclidean distance, with no square root. Example: (1,2,3) to (4,6,3) gives
		/// 9+16+0 = 25.
		/// </summary>
		public int GetDistanceSquared(Point3D point)
		{
			int dX = X - point.X;
			int dY = Y - point.Y;
			int dZ = Z - point.Z;
			return dX * dX + dY * dY + dZ * dZ;
		}
		
		public bool EqualsSS(Point3D p)
		{
			// Compares all three coordinates, so equality is by value and not by reference.
			return p.X == X && p.Z == Z && p.Y == Y;
		}
		
		public override int GetHashCode()
		{
			// Hashes the text "X Y Z", so points with equal coordinates get equal hashes, in line
			// with the value equality of EqualsSS.
			return (X + " " + Y + " " + Z).GetHashCode();
		}
		
		public override string ToString()
		{
			return X + ", " + Y + ", " + Z;
		}
		
		/// <summary>
		/// Value comparison through EqualsSS, called on the left operand.
		/// </summary>
		public static bool operator ==(Point3D one, Point3D two)
		{
			return one.EqualsSS(two);
		}
		
		public static bool operator !=(Point3D one, Point3D two)
		{
			return !one.EqualsSS(two);
		}
		
		public static Point3D operator +(Point3D one, Point3D two)
		{
			return new Point3D(one.X + two.X, one.Y + two.Y, one.Z + two.Z);
		}
		
		public static Point3D operator -(Point3D one, Point3D two)
		{
			return new Point3D(one.X - two.X, one.Y - two.Y, one.Z - two.Z);
		}
	}
	
	public partial class World
	{
		int sx, sy, sz;
		int offsetIdx;
		bool[] worldBlocked;
		
		/// <summary>
		/// A two-dimensional world is the three-argument constructor with depth 1.
		/// </summary>
		public World(int width, int height)
			: this(width, height, 1)
		{
		}
	}

	//dices
	private void diceinfo(string tellMe){
		// Shows the backdrop, then replaces any previous detail object so only one dice face is
		// displayed at a time.
		fondShowDice.SetActive(true);
		DestroyImmediate(actualDetail2);
		// Expects at least three tokens: a kind ("eff" selects the effect table, anything else the
		// damage table), a 1-based die slot and a 1-based face number.
		indexTest = tellMe.Split(chArray);
		
		int typeVal = 0;
		if(indexTest[0]=="eff")typeVal=1;
		
		int diceNum = int.Parse(indexTest[1]);
		int valNum = int.Parse(indexTest[2]);
		
		// Both numbers are turned into 0-based indexes. Example: tokens ["eff","2","3"] give die
		// slot 1 and face 2.
		valNum--;
		diceNum--;
		
		// playerDiceSet maps the die slot and the player's class to an entry in playerDice, whose
		// dieDamage and dieEffect pick the row of the damage or effect table.
		int dieDamage = GameRPGData.playerDice[GlobalData.playerDiceSet[diceNum,GlobalData.PLAYER_CLASSNUM]].dieDamage;
		int dieEffect = GameRPGData.playerDice[GlobalData.playerDiceSet[diceNum,GlobalData.PLAYER_CLASSNUM]].dieEffect;
		
		
		
		if(typeVal==0){
			//dommages
			
			int valNum2 = GameRPGData.damageDice[dieDamage,valNum];
			actualDetail2 = (GameObject)Instantiate(Resources.Load("Prefabs/Dice/Damage"+valNum2) as GameObject, fondShowDice.transform.position, fondShowDice.transform.rotation);
		}else{
			//effect
			int valNum2 = GameRPGData.effectDice[dieEffect,valNum];
			actualDetail2 = (GameObject)Instantiate(Resources.Load("Prefabs/Dice/Effect"+valNum2) as GameObject, fondShowDice.transform.position, fondShowDice.transform.rotation);
		}
		
		// Parenting after creation makes the fixed local position below relative to the backdrop;
		// 1-3 gives a local z of -2.
		actualDetail2.transform.parent = fondShowDice.transform;
		actualDetail2.transform.localPosition = new Vector3(-186, 0, 1-3);
	
	}
	
	/// <summary>
	/// Turns on the cursor particle and gives it the texture at index numi of cursorTextures.
	/// </summary>
	private void ShowParticle(int numi){
		CursorParticle.SetActive(true);
		CursorParticle.renderer.material.mainTexture = cursorTextures[numi]; 
	}

	/// <summary>
	/// Follows exactly the steps of diceinfo, with the same string format and the same resulting
	/// prefab.
	/// </summary>
	private void effectinfo(string tellMe) {
		fondShowDice.SetActive(true);
		DestroyImmediate(actualDetail2);
		indexTest = tellMe.Split(chArray);

		int typeVal = 0;
		if (indexTest [0] == "eff")
			typeVal = 1;
		
		int diceNum = int.Parse(indexTest [1]);
		int valNum = int.Parse(indexTest [2]);
		
		valNum--;
		diceNum--;
		
		int dieDamage = GameRPGData.playerDice [GlobalData.playerDiceSet [diceNum, GlobalData.PLAYER_CLASSNUM]].dieDamage;
		int dieEffect = GameRPGData.playerDice [GlobalData.playerDiceSet [diceNum, GlobalData.PLAYER_CLASSNUM]].dieEffect;

		if (typeVal == 0) {
			int valNum2 = GameRPGData.damageDice [dieDamage, valNum];
			actualDetail2 = (GameObject)Instantiate (Resources.Load ("Prefabs/Dice/Damage" + valNum2) as GameObject, fondShowDice.transform.position, fondShowDice.transform.rotation);
		} else {
			int valNum2 = GameRPGData.effectDice [dieEffect, valNum];
			actualDetail2 = (GameObject)Instantiate (Resources.Load ("Prefabs/Dice/Effect" + valNum2) as GameObject, fondShowDice.transform.position, fondShowDice.transform.rotation);
		}
		
		actualDetail2.transform.parent = fondShowDice.transform;
		actualDetail2.transform.localPosition = new Vector3 (-186, 0, 1 - 3);
	}
	

	//alterenative powers
	private void AltPower(int powerNum){
		// Callers pass slots 1 to 3; the value is shifted to the 0-based index used by AltPower,
		// numPower, iconPower and cadreP.
		powerNum--;
		// All must hold: the charge is full (100), clicks are allowed, no question is open, the
		// last attack is resolved, no power spell is pending and no alternative power is still
		// active. Otherwise the failure sound plays.
		if (GlobalData.AltPower[powerNum]==100 & !cantClick & !GlobalData.questionAsk & attackResolved & !GlobalData.PowerSpell & !altActivated) {
			//activation
			
			if(powerNum==0){
				//utilitaire ATTACK
				LaunchAltUtil(numPower[GlobalData.PLAYER_CLASSNUM,powerNum]);
				
			}else if(powerNum==1){
				//fuite ESCAPE
				LaunchAltEscape(numPower[GlobalData.PLAYER_CLASSNUM,powerNum]);
				
			}else if(powerNum==2){
				//action DEFEND
				LaunchAltAction(numPower[GlobalData.PLAYER_CLASSNUM,powerNum]);
				
			}
		}else{
			//not launch
			AudioController.Play("NotGood");
		}
	}
	
	/// <summary>
	/// Rebuilds the three power icons from scratch, so calling it again does not stack copies.
	/// </summary>
	private void placeBackPower(){
		if(iconPower[0]!=null)DestroyImmediate(iconPower[0]);
		if(iconPower[1]!=null)DestroyImmediate(iconPower[1]);
		if(iconPower[2]!=null)DestroyImmediate(iconPower[2]);
		
		//create the icon of each power to cast in Combat
		
		iconPower[0]=(GameObject)Instantiate(Resources.Load("Prefabs/GameUI/power"+GlobalData.PLAYER_CLASSNUM+"-1") as GameObject,cadreP[0].transform.position,transform.rotation);
		iconPower[0].transform.parent=cadreP[0].transform;
		
		iconPower[1]=(GameObject)Instantiate(Resources.Load("Prefabs/GameUI/power"+GlobalData.PLAYER_CLASSNUM+"-2") as GameObject,cadreP[1].transform.position,transform.rotation);
		iconPower[1].transform.parent=cadreP[1].transform;
		
		iconPower[2]=(GameObject)Instantiate(Resources.Load("Prefabs/GameUI/power"+GlobalData.PLAYER_CLASSNUM+"-3") as GameObject,cadreP[2].transform.position,transform.rotation);
		iconPower[2].transform.parent=cadreP[2].transform;

		// Clicks on each icon are delivered to gameM.
		iconPower[0].GetComponent<tk2dButtonOriginal>().targetObject = gameM;
		iconPower[1].GetComponent<tk2dButtonOriginal>().targetObject = gameM;
		iconPower[2].GetComponent<tk2dButtonOriginal>().targetObject = gameM;
		//change it
		if(GlobalData.AltPower[0]<100){
			iconPower[0].GetComponent<tk2dSprite>().color = new Color(1,1,1,0.2f);
			percentPower[0].color = new Color(1,1,1,1);
			percentPower[0].text = string.Empty+GlobalData.AltPower[0]+"%";
			percentPower[0].Commit();
		}else percentPower[0].color = new Color(1,1,1,0);
		if(GlobalData.AltPower[1]<100){
			iconPower[1].GetComponent<tk2dSprite>().color = new Color(1,1,1,0.2f);
			percentPower[1].color = new Color(1,1,1,1);
			percentPower[1].text = string.Empty+GlobalData.AltPower[1]+"%";
			percentPower[1].Commit();
		}else percentPower[1].color = new Color(1,1,1,0);
		if(GlobalData.AltPower[2]<100){
			iconPower[2].GetComponent<tk2dSprite>().color = new Color(1,1,1,0.2f);
			percentPower[2].color = new Color(1,1,1,1);
			percentPower[2].text = string.Empty+GlobalData.AltPower[2]+"%";
			percentPower[2].Commit();
		}else percentPower[2].color = new Color(1,1,1,0);
	}

	/// <summary>
	/// Adds a fixed amount to each charge, capped at 100. With VOID set the gains are 15/12/10,
	/// otherwise 20/15/12. Example: slot 0 at 90 plus 15 gives 105, clamped to 100.
	/// </summary>
	private void AddAltPower(){
		if(GlobalData.VOID){
			GlobalData.AltPower[0] = GlobalData.AltPower[0] +15;
			if(GlobalData.AltPower[0]>100)GlobalData.AltPower[0]=100;
			GlobalData.AltPower[1] = GlobalData.AltPower[1] +12;
			if(GlobalData.AltPower[1]>100)GlobalData.AltPower[1]=100;
			GlobalData.AltPower[2] = GlobalData.AltPower[2] +10;
			if(GlobalData.AltPower[2]>100)GlobalData.AltPower[2]=100;
		}else{
			GlobalData.AltPower[0] = GlobalData.AltPower[0] +20;
			if(GlobalData.AltPower[0]>100)GlobalData.AltPower[0]=100;
			GlobalData.AltPower[1] = GlobalData.AltPower[1] +15;
			if(GlobalData.AltPower[1]>100)GlobalData.AltPower[1]=100;
			GlobalData.AltPower[2] = GlobalData.AltPower[2] +12;
			if(GlobalData.AltPower[2]>100)GlobalData.AltPower[2]=100;	
		}

		// Unlike placeBackPower, a full charge here also sets the icon to full opacity, so it
		// lights up the moment it reaches 100.
		if(GlobalData.AltPower[0]<100){
			iconPower[0].GetComponent<tk2dSprite>().color = new Color(1,1,1,0.2f);
			percentPower[0].text = string.Empty+GlobalData.AltPower[0]+"%";
			percentPower[0].Commit();
		}else{
			percentPower[0].color = new Color(1,1,1,0);
			iconPower[0].GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
		}
		
		if(GlobalData.AltPower[1]<100){
			iconPower[1].GetComponent<tk2dSprite>().color = new Color(1,1,1,0.2f);
			percentPower[1].text = string.Empty+GlobalData.AltPower[1]+"%";
			percentPower[1].Commit();
		}else{
			percentPower[1].color = new Color(1,1,1,0);
			iconPower[1].GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
		}
		
		if(GlobalData.AltPower[2]<100){
			iconPower[2].GetComponent<tk2dSprite>().color = new Color(1,1,1,0.2f);
			percentPower[2].text = string.Empty+GlobalData.AltPower[2]+"%";
			percentPower[2].Commit();
		}else{
			percentPower[2].color = new Color(1,1,1,0);
			iconPower[2].GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
		}
	}

	/// <summary>
	/// Each case is refused with the failure sound while a power spell is pending or cantRun is
	/// set; an unknown id falls through the switch with no effect and no sound.
	/// </summary>
	private void LaunchAltUtil(int numPower){
		//utilitaire ATTACK
		switch(numPower){
			
		case 7:
			if(!GlobalData.PowerSpell && !cantRun){
				float Xcoord = 0f;
				float Ycoord = 0f;
				AudioController.Play("CastSpell");
				
				altPowerAnim1.SetActive(true);
				
				// Moves every monster to z = -5, keeping x and y; BringBackMobs is invoked by name
				// three seconds later, so renaming that method breaks this silently.
				for (int i = 0; i < listMonsters.Count; i++){
					Xcoord = listMonsters[i].mob.transform.position.x;
					Ycoord = listMonsters[i].mob.transform.position.y;
					
					listMonsters[i].mob.transform.position = new Vector3(Xcoord,Ycoord,-5f);
				}
				
				Invoke("BringBackMobs",3);
				
				ValidateAlt(0);
			}else{
				AudioController.Play("NotGood");
			}
			break;
		case 11:
			if(!GlobalData.PowerSpell && !cantRun){
				
				float Xcoord = 0f;
				float Ycoord = 0f;
				AudioController.Play("CastSpell");
				altPowerAnim1.SetActive(true);
				
				// Null entries are skipped; the rest are switched on before being moved forward,
				// then BringBackHidden is invoked by name after three seconds.
				for (int i = 0; i < listHidden.Count; i++){
					if(listHidden[i].obj != null){
						listHidden[i].obj.SetActive(true);
						Xcoord = listHidden[i].obj.transform.position.x;
						Ycoord = listHidden[i].obj.transform.position.y;
						
						listHidden[i].obj.transform.position = new Vector3(Xcoord,Ycoord,-5f);
						
					}
				}
				
				
				Invoke("BringBackHidden",3);
				
				ValidateAlt(0);
			}else{
				AudioController.Play("NotGood");
			}
			break;
			
		case 12:
			//power spell
			if(!GlobalData.WallSpell && !GlobalData.IceSpell && !GlobalData.PowerSpell && !cantRun){
				
				altPowerAnim1.SetActive(true);
				AudioController.Play("CastSpell");
				GlobalData.PowerSpell=true;
				if(GlobalData.showCursorEffect)ShowParticle(16);
				ValidateAlt(0);
			}else{
				AudioController.Play("NotGood");
			}
			break;
			
		case 15:
			//wizard Eye
			
			if(!GlobalData.WallSpell && !GlobalData.IceSpell && !GlobalData.PowerSpell && !cantRun){
				altPowerAnim1.SetActive(true);
				GlobalData.POWER_WizardEye = true;
				AudioController.Play("CastSpell");
				if(GlobalData.showCursorEffect)ShowParticle(18);
				GlobalData.PowerSpell=true;
				ValidateAlt(0);
			}else{
				AudioController.Play("NotGood");
			}
			break;
			
		case 18:
			//item with eye
			
			if(!GlobalData.PowerSpell && !cantRun){
				float Xcoord = 0f;
				float Ycoord = 0f;
				AudioController.Play("CastSpell");
				altPowerAnim1.SetActive(true);
				
				// Same pattern as case 7, applied to the non-null items and restored by
				// BringBackItems after three seconds.
				for (int i = 0; i < listItems.Count; i++){
					if(listItems[i].obj != null){
						Xcoord = listItems[i].obj.transform.position.x;
						Ycoord = listItems[i].obj.transform.position.y;
						
						listItems[i].obj.transform.position = new Vector3(Xcoord,Ycoord,-5f);
						
					}
				}
				
				
				Invoke("BringBackItems",3);
				
				ValidateAlt(0);
			}else{
				AudioController.Play("NotGood");
			}
			break;
			
		}
	}
	
	/// <summary>
	/// Escape powers are not refused because of cantRun; only a pending wall, ice or power spell
	/// blocks them.
	/// </summary>
	private void LaunchAltEscape(int numPower){
		switch(numPower){
		case 6:
			//fast run
			if(!GlobalData.WallSpell && !GlobalData.IceSpell && !GlobalData.PowerSpell){
				altPowerAnim2.SetActive(true);
				AudioController.Play("CastSpell");
				GlobalData.PowerSpell=true;
				if(GlobalData.showCursorEffect)ShowParticle(13);
				ValidateAlt(1);
				// When cantRun is set the rush resolves at once against the monster's stored
				// position, rather than waiting.
				if(cantRun)ResolveShieldRush(GlobalData.MOB_LOCX,GlobalData.MOB_LOCY);
			}else{
				AudioController.Play("NotGood");
			}
			break;
		case 10:
			//tumble
			if(!GlobalData.WallSpell && !GlobalData.IceSpell && !GlobalData.PowerSpell){
				altPowerAnim2.SetActive(true);
				AudioController.Play("CastSpell");
				GlobalData.PowerSpell=true;
				if(GlobalData.showCursorEffect)ShowParticle(15);
				ValidateAlt(1);
				if(cantRun)ResolveTumble(GlobalData.MOB_LOCX,GlobalData.MOB_LOCY);
			}else{
				AudioController.Play("NotGood");
			}
			break;
		case 14:
			//benediction radiant peace
			if(!GlobalData.WallSpell && !GlobalData.IceSpell && !GlobalData.PowerSpell){
				altPowerAnim2.SetActive(true);
				AudioController.Play("Benediction");
				ValidateAlt(1);
				ResolvePeace();
			}else{
				AudioController.Play("NotGood");
			}
			break;
			
		case 17:
			//teleport
			if(!GlobalData.WallSpell && !GlobalData.IceSpell && !GlobalData.PowerSpell){
				altPowerAnim2.SetActive(true);
				GlobalData.POWER_Teleport=true;
				AudioController.Play("CastSpell");
				if(GlobalData.showCursorEffect)ShowParticle(20);
				GlobalData.PowerSpell=true;
				ValidateAlt(1);
			}else{
				AudioController.Play("NotGood");
			}
			break;
			
		case 19:
			//vanish
			if(!GlobalData.WallSpell && !GlobalData.IceSpell && !GlobalData.PowerSpell){
				// Sets the vanish flag before ResolveVanish runs, so that call can see it.
				GlobalData.POWER_Vanish=true;
				altPowerAnim2.SetActive(true);
				AudioController.Play("Benediction");
				ValidateAlt(1);
				ResolveVanish();
			}else{
				AudioController.Play("NotGood");
			}
			break;
			
		}
	}
	
	/// <summary>
	/// Most cases have two paths: without cantRun they arm a flag or spell for later; with a power
	/// spell not pending and inFight set they take effect at once. If neither holds the failure
	/// sound plays.
	/// </summary>
	private void LaunchAltAction(int numPower){
		//action DEFEND
		
		switch(numPower){
		case 8:
			if(!GlobalData.PowerSpell && !cantRun){
				GlobalData.POWER_Regen=true;
				// Both branches arm regeneration the same way, for four rounds.
				GlobalData.POWER_RegenRound=4;
				AudioController.Play("CastSpell");
				altPowerAnim3.SetActive(true);
				ValidateAlt(2);
			}else if (!GlobalData.PowerSpell && inFight){
				GlobalData.POWER_Regen=true;
				GlobalData.POWER_RegenRound=4;
				AudioController.Play("CastSpell");
				altPowerAnim3.SetActive(true);
				ValidateAlt(2);
			}else{
				AudioController.Play("NotGood");
			}
			break;
		case 9:
			if(!GlobalData.WallSpell && !GlobalData.IceSpell && !GlobalData.PowerSpell && !cantRun){
				GlobalData.POWER_Shot=true;
				altPowerAnim3.SetActive(true);
				AudioController.Play("CastSpell");
				GlobalData.PowerSpellAttack=true;
				if(GlobalData.showCursorEffect)ShowParticle(14);
				ValidateAlt(2);
			}else if (!GlobalData.PowerSpell && inFight){
				AudioController.Play("PowerSpell");
				// Deals 20% of 30% of the monster's maximum life, rounded up at the second step.
				// Example: max 57 gives RoundToInt(17.1) = 17, then CeilToInt(3.4) = 4.
				int valLostLife = Mathf.RoundToInt((30f*GlobalData.MOB_LIFEMAX)/100f);
				valLostLife = Mathf.CeilToInt((valLostLife*20f)/100f);
				GlobalData.MOB_LIFE -= valLostLife;
				UIManagerRPG.Instance.ShowMobDamages(valLostLife);
				if(GlobalData.MOB_LIFE<=0){
					KillTheMob();
				}else{
					ModifLifeMob(valLostLife);
					
					tk2dSprite newMob = mobLifeBar.transform.GetComponent<tk2dSprite>();
					// The life bar's vertical scale is the remaining life fraction. Example: 43 of
					// 57 gives about 0.75.
					newMob.scale = new Vector3(1,GlobalData.MOB_LIFE*1f/(GlobalData.MOB_LIFEMAX*1f),1);
				}
				
				ValidateAlt(2);
				ResetPower();
			}else{
				AudioController.Play("NotGood");
			}
			break;
		case 13:
			if(!GlobalData.WallSpell && !GlobalData.IceSpell && !GlobalData.PowerSpell && !cantRun){
				GlobalData.POWER_DivineLight=true;
				AudioController.Play("CastSpell");
				// This path clears the active power, restores the mini icons and dims the spell
				// button.
				GlobalData.activePower=0;
				placeBackMini();
				SpellButton.GetComponent<tk2dSprite>().color = new Color(1,1,1,0.2f);
				SpellSelected.GetComponent<tk2dSprite>().spriteId = 69;
				ValidateAlt(2);
				// Clearing altActivated right after ValidateAlt means this path does not block the
				// next alternative power.
				altActivated=false;
			}else if (!GlobalData.PowerSpell && inFight && GlobalData.MOB_TYPE==5){
				AudioController.Play("PowerSpell");
				int valLostLife = Mathf.RoundToInt((50f*GlobalData.MOB_LIFEMAX)/100f);
				valLostLife = Mathf.CeilToInt((valLostLife*20f)/100f);
				GlobalData.MOB_LIFE -= valLostLife;
				UIManagerRPG.Instance.ShowMobDamages(valLostLife);
				if(GlobalData.MOB_LIFE<=0){
					KillTheMob();
				}else{
					ModifLifeMob(valLostLife);
					tk2dSprite newMob = mobLifeBar.transform.GetComponent<tk2dSprite>();
					newMob.scale = new Vector3(1,GlobalData.MOB_LIFE*1f/(GlobalData.MOB_LIFEMAX*1f),1);
				}
				
				ValidateAlt(2);
				ResetPower();
			}else{
				AudioController.Play("NotGood");
			}
			break;
		case 16:
			if(!GlobalData.WallSpell && !GlobalData.IceSpell && !GlobalData.PowerSpell && !cantRun){
				GlobalData.POWER_FireMissile=true;
				altPowerAnim3.SetActive(true);
				AudioController.Play("CastSpell");
				if(GlobalData.showCursorEffect)ShowParticle(19);
				GlobalData.PowerSpellAttack=true;
				ValidateAlt(2);
			}else if (!GlobalData.PowerSpell && inFight){
				AudioController.Play("PowerSpell");
				// Same formula as case 9 with 40%: max 57 gives RoundToInt(22.8) = 23, then
				// CeilToInt(4.6) = 5.
				int valLostLife = Mathf.RoundToInt((40f*GlobalData.MOB_LIFEMAX)/100f);
				valLostLife = Mathf.CeilToInt((valLostLife*20f)/100f);
				GlobalData.MOB_LIFE -= valLostLife;
				UIManagerRPG.Instance.ShowMobDamages(valLostLife);
				if(GlobalData.MOB_LIFE<=0){
					KillTheMob();
				}else{
					ModifLifeMob(valLostLife);
					tk2dSprite newMob = mobLifeBar.transform.GetComponent<tk2dSprite>();
					newMob.scale = new Vector3(1,GlobalData.MOB_LIFE*1f/(GlobalData.MOB_LIFEMAX*1f),1);
				}
				
				ValidateAlt(2);
				
				ResetPower();
			}else{
				AudioController.Play("NotGood");
			}
			break;
		case 20:
			if(!GlobalData.WallSpell && !GlobalData.IceSpell && !GlobalData.PowerSpell && !cantRun){
				GlobalData.POWER_BackStab=true;
				altPowerAnim3.SetActive(true);
				AudioController.Play("CastSpell");
				if(GlobalData.showCursorEffect)ShowParticle(21);
				GlobalData.PowerSpellAttack=true;
				ValidateAlt(2);
			}else if (!GlobalData.PowerSpell && inFight){
				AudioController.Play("PowerSpell");
				
				int valLostLife = Mathf.RoundToInt((40f*GlobalData.MOB_LIFEMAX)/100f);
				valLostLife = Mathf.CeilToInt((valLostLife*20f)/100f);
				GlobalData.MOB_LIFE -= valLostLife;
				UIManagerRPG.Instance.ShowMobDamages(valLostLife);
				if(GlobalData.MOB_LIFE<=0){
					KillTheMob();
				}else{
					ModifLifeMob(valLostLife);
					tk2dSprite newMob = mobLifeBar.transform.GetComponent<tk2dSprite>();
					newMob.scale = new Vector3(1,GlobalData.MOB_LIFE*1f/(GlobalData.MOB_LIFEMAX*1f),1);
				}
				
				ValidateAlt(2);
				
				ResetPower();
			}else{
				AudioController.Play("NotGood");
			}
			break;
		}
	}
	
	/// <summary>
	/// Common end of every successful cast: shakes the slot frame, plays the spell sound, resets
	/// the charge to 0 and records the power id in activeAltPower.
	/// </summary>
	private void ValidateAlt(int powerNum){
		// While true, AltPower refuses every slot; it stays set until other code clears it.
		altActivated=true;
		Go.to(cadreP[powerNum].transform,0.2f,new GoTweenConfig().shake(new Vector3(50, 20, 0), GoShakeType.Position));

		AudioController.Play("Spell");

		GlobalData.AltPower[powerNum]=0;
		GlobalData.activeAltPower = numPower[GlobalData.PLAYER_CLASSNUM,powerNum];
		
		// Shows the emptied slot as dimmed with a 0% label, matching the look AddAltPower keeps
		// until the charge is full again.
		iconPower[powerNum].GetComponent<tk2dSprite>().color = new Color(1,1,1,0.2f);
		percentPower[powerNum].color = new Color(1,1,1,1);
		percentPower[powerNum].text = string.Empty+GlobalData.AltPower[powerNum]+"%";
		percentPower[powerNum].Commit();
	}
	
	/// <summary>
	/// Writes the breakdown of both sides' damage. modplay/modmob are percentage modifiers and
	/// totplay/totmob the totals shown after them.
	/// </summary>
	private void UpdateFightDetail(int modplay,int totplay,int modmob,int totmob){
		// Player damage is attack minus the monster's defence plus bouncedamage. Example: 12 - 5 +
		// 2 = 9.
		int inflictPlayerTotal = (GlobalData.PLAYER_ATTACK_TOTAL-GlobalData.MOB_DEFENSE_TOTAL)+bouncedamage;
		int inflictMobTotal = (GlobalData.MOB_ATTACK_TOTAL-GlobalData.PLAYER_DEFENSE_TOTAL)+leechdamage;
		
		if(reUpPlayer){
			reUpPlayerTxt.SetActive(true);
		}
		
		if(reUpMob){
			reUpMobTxt.SetActive(true);
		}
		string tmpLeech = string.Empty;
		// Extra leech or bounce damage is shown only when non-zero, with a colour markup prefix.
		if(leechdamage!=0)tmpLeech = "^C15f2ddff+"+leechdamage+"";
		string tmpBounce = string.Empty;
		if(bouncedamage!=0) tmpBounce = "^C15f2ddff+"+bouncedamage+""; 
		
		playerDetailStart.text = GlobalData.PLAYER_ATTACK_TOTAL+"-"+GlobalData.MOB_DEFENSE_TOTAL+""+tmpBounce+"=";
		playerDetailStart.Commit();
		
		int newMobDefense = GlobalData.PLAYER_DEFENSE_TOTAL;
		// With ResistPoison against monster type 4, the displayed player defence gains 20%,
		// rounded. Example: 10 becomes 12. This raised value appears only in the text;
		// inflictMobTotal uses the base defence.
		if(GlobalData.ResistPoison && GlobalData.MOB_TYPE ==4){
			newMobDefense = GlobalData.PLAYER_DEFENSE_TOTAL+Mathf.RoundToInt((GlobalData.PLAYER_DEFENSE_TOTAL*20f)/100f);
		}
		
		mobDetailStart.text = GlobalData.MOB_ATTACK_TOTAL+"-"+newMobDefense+""+tmpLeech+"=";
		mobDetailStart.Commit();
		
		string moodPlayer;
		string moodMob;
		
		// A negative modifier uses one colour and a positive one another with a leading '+'; zero
		// adds nothing after the total.
		if(modplay<0){
			moodPlayer = "^Cd50000ff"+modplay+"%^Cec8203ff="+totplay;
		}else if (modplay>0){
			moodPlayer = "^C15f2ddff+"+modplay+"%^Cec8203ff="+totplay;
		}else moodPlayer =string.Empty;
		
		if(modmob<0){
			moodMob = "^Cd50000ff"+modmob+"%^Cec8203ff="+totmob;
		}else if (modmob>0){
			moodMob = "^C15f2ddff+"+modmob+"%^Cec8203ff="+totmob; 
		} else moodMob = string.Empty;
		
		
		playerDetailEnd.text = inflictPlayerTotal+moodPlayer;
		playerDetailEnd.Commit();
		
		mobDetailEnd.text = inflictMobTotal+moodMob;
		mobDetailEnd.Commit();
	}

	/// <summary>
	/// Each entry in wizardEyeLoc is "x&lt;separator&gt;y". For each, the tiles named dark_x_y that
	/// lie within Manhattan distance 2 of it (13 cells: rows y-2 to y+2 of widths 1, 3, 5, 3, 1)
	/// get sprite 19; missing tiles are skipped.
	/// </summary>
	private void retraceWizardEye(){
		int rootAX;
		int rootAY;
		int rootBX=0;
		int rootBY=0;
		
		string[] tmpStr = new string[2];
		// tmpStr is replaced by each split, so the preallocated array is never used.
		for (int j = 0; j < GlobalData.wizardEyeLoc.Count; j++) {
			tmpStr = GlobalData.wizardEyeLoc[j].Split(chArray);
			rootAX = int.Parse(tmpStr[0]);
			rootAY = int.Parse(tmpStr[1]);
			rootBX = rootAX;
			rootBY = rootAY;
			
			GameObject obj = GameObject.Find("dark_"+rootBX+"_"+rootBY);
			if(obj!=null)obj.GetComponent<tk2dSprite>().spriteId = 19; //retrace
			
			rootBX=rootAX-1; //T
			obj = GameObject.Find("dark_"+rootBX+"_"+rootBY);
			if(obj!=null)obj.GetComponent<tk2dSprite>().spriteId = 19; //retrace
			
			rootBX=rootAX-2; //T2
			obj = GameObject.Find("dark_"+rootBX+"_"+rootBY);
			if(obj!=null)obj.GetComponent<tk2dSprite>().spriteId = 19; //retrace
			
			rootBX=rootAX+1;
			obj = GameObject.Find("dark_"+rootBX+"_"+rootBY);
			if(obj!=null)obj.GetComponent<tk2dSprite>().spriteId = 19; //retrace
			
			rootBX=rootAX+2;
			obj = GameObject.Find("dark_"+rootBX+"_"+rootBY);
			if(obj!=null)obj.GetComponent<tk2dSprite>().spriteId = 19; //retrace
			
			
			//second line
			
			rootBX=rootAX-1;
			rootBY=rootAY+1;
			
			obj = GameObject.Find("dark_"+rootBX+"_"+rootBY);
			if(obj!=null)obj.GetComponent<tk2dSprite>().spriteId = 19; //retrace
			
			
			rootBX=rootAX;
			rootBY=rootAY+1;
			
			obj = GameObject.Find("dark_"+rootBX+"_"+rootBY);
			if(obj!=null)obj.GetComponent<tk2dSprite>().spriteId = 19; //retrace
			
			rootBX=rootAX+1;
			rootBY=rootAY+1;
			
			obj = GameObject.Find("dark_"+rootBX+"_"+rootBY);
			if(obj!=null)obj.GetComponent<tk2dSprite>().spriteId = 19; //retrace
			
			
			//third line
			
			rootBX=rootAX;
			rootBY=rootAY+2;
			
			obj = GameObject.Find("dark_"+rootBX+"_"+rootBY);
			if(obj!=null)obj.GetComponent<tk2dSprite>().spriteId = 19; //retrace
			
			
			//4line
			
			rootBX=rootAX-1;
			rootBY=rootAY-1;
			
			obj = GameObject.Find("dark_"+rootBX+"_"+rootBY);
			if(obj!=null)obj.GetComponent<tk2dSprite>().spriteId = 19; //retrace
			
			rootBX=rootAX;
			rootBY=rootAY-1;
			
			obj = GameObject.Find("dark_"+rootBX+"_"+rootBY);
			if(obj!=null)obj.GetComponent<tk2dSprite>().spriteId = 19; //retrace
			
			rootBX=rootAX+1;
			rootBY=rootAY-1;
			
			obj = GameObject.Find("dark_"+rootBX+"_"+rootBY);
			if(obj!=null)obj.GetComponent<tk2dSprite>().spriteId = 19; //retrace
			
			rootBX=rootAX;
			rootBY=rootAY-2;
			
			obj = GameObject.Find("dark_"+rootBX+"_"+rootBY);
			if(obj!=null)obj.GetComponent<tk2dSprite>().spriteId = 19; //retrace
			
		}
	}
	
	//timer
	private void CanGO(){
		// Lifts both input locks; AltPower refuses every slot while cantClick is set.
		cantClick=false;
		cantHitKey=false;
	}
   
}
