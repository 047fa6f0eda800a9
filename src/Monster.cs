/*
 * Carries one monster's data as plain settable properties: two scene objects, a grid position,
 * several integer codes and an attack flag. The constructor fills every property at once, and
 * nothing else in the class reads or changes them.
 */
using UnityEngine;

public class Monster : MonoBehaviour {
	/// <summary>
	/// Each parameter maps in order onto the same-named property without the trailing M.
	/// </summary>
	public Monster(GameObject mobM, int locXM, int locYM, int mobTypeM, int mobRankM, int mobLevelM, int mobZoneM, int mobStateM, GameObject mobStatusM, int mobRoundM, bool mobAttackM, int mobRarityM){
		mob = mobM;
		locX = locXM;
		locY = locYM;
		mobType = mobTypeM;
		mobRank = mobRankM;
		mobLevel = mobLevelM;
		mobZone = mobZoneM;
		mobState = mobStateM;
		mobStatus = mobStatusM;
		mobRound = mobRoundM;
		mobAttack = mobAttackM;
		mobRarity = mobRarityM;
	}

	public GameObject mob {get; set;}
	
	public int locX {get; set;}
	
	public int locY {get; set;}
	
	public int mobType {get; set;}
	
	public int mobRank {get; set;}
	
	public int mobLevel {get; set;}
	
	public int mobZone {get; set;}
	
	public int mobState {get; set;}
	
	public GameObject mobStatus {get; set;}
	
	public int mobRound {get; set;}
	
	public bool mobAttack {get; set;}

	public int mobRarity {get; set;}
}
