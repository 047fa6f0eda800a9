using UnityEngine;

/// <summary>
/// A monster on the rogue board: its scene object, its cell, what it is (type, stairs = sprite
/// tier 1..3, rarity roll 1..12, level and level inside the minizone, creature zone, boss flag),
/// its wake state (0 sleeping, 1 awake, 2 alert, 3 hunt) with the status marker and round
/// counter, whether it attacks this turn, and its dice rarity 0..3.
/// </summary>
public class MonsterR
{
	public GameObject mob;
	public int locX, locY, mobType, stairs, rarity, mobLevel, mobRelLevel, mobZone, mobState;
	public GameObject mobStatus;
	public int mobRound;
	public bool mobAttack;
	public int mobRarity;
	public bool isBoss;

	/// <summary>The row of the monster tables (mobHP, mobATT, mobDEF) for its level inside the minizone.</summary>
	public int TableRow { get { return Mathf.Clamp(mobRelLevel, 1, LevelData.mobHP.GetLength(1)) - 1; } }

	public MonsterR(GameObject mobM, int locXM, int locYM, int mobTypeM, int stairsM, int rarityM, int mobLevelM, int mobRelLevelM,
	                int mobZoneM, int mobStateM, GameObject mobStatusM, int mobRoundM, bool mobAttackM, int mobRarityM, bool isBossM)
	{
		mob = mobM; locX = locXM; locY = locYM; mobType = mobTypeM; stairs = stairsM; rarity = rarityM;
		mobLevel = mobLevelM; mobRelLevel = mobRelLevelM; mobZone = mobZoneM; mobState = mobStateM;
		mobStatus = mobStatusM; mobRound = mobRoundM; mobAttack = mobAttackM; mobRarity = mobRarityM; isBoss = isBossM;
	}
}
