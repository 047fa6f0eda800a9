/// <summary>
/// One die of the RPG board: a damage face row and an effect face row (rows of GameRPGData.damageDice
/// and effectDice), its rarity (0 Common, 1 UnCommon, 2 Rare, 3 Epic) and the two texture names
/// drawn on its 3D model. The kind, class, unlock level and last argument are given by GameRPGData
/// but read by no board.
/// </summary>
public class Dice
{
	public int rarity;
	public int dieDamage;
	public int dieEffect;
	public string materialDamage;
	public string materialEffect;

	public Dice(int rarityD, string kindD, int classD, int dieDamageD, int dieEffectD, string materialDamageD, string materialEffectD, int unlockD, int lastD)
	{
		rarity = rarityD;
		dieDamage = dieDamageD;
		dieEffect = dieEffectD;
		materialDamage = materialDamageD;
		materialEffect = materialEffectD;
	}
}
