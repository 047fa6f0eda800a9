using UnityEngine;

/// <summary>
/// HUD of the RPG board: the player's and the fight's numbers (text meshes), the hover info, the
/// status icons, the shop, temple and sign panels (opened as "QUESTION", which the board's ToCancel
/// closes), and the end-of-level and death panels, whose buttons send ToNextLevel, ToMap, ToDice,
/// ToRestart and ToMainMenu to GAMEMANAGER. It reads only GlobalData and LevelData, so the rogue
/// board's HUD can derive from it.
/// </summary>
public class UIManagerRPG : MonoBehaviour
{
	public static UIManagerRPG Instance;
	public static bool inFight;

	public tk2dTextMesh lifeTxt, manaTxt, attackTxt, defenseTxt, goldTxt, pietyTxt, levelTxt, keysTxt, statusTxt;
	public tk2dTextMesh infoTxt, mobTxt, combatTxt, playerDamageTxt, mobDamageTxt, popupTxt;
	public GameObject lifeBar, manaBar, poisonIcon, weaknessIcon, iceActivated, wallActivated;
	public GameObject shopPanel, templePanel, signPanel, winPanel, deathPanel;

	public static string[] mobNames = {"Basic", "Elemental", "Vampiric", "Magical", "Poisonous", "Undead", "Hidden", "Hidden", "Dragon", "Demon"};
	public static string[] itemNames = {"Seer", "Chicken", "Mana peach", "Sword", "Medal", "Gold", "Temple", "Shop", "Trap", "Trap", "Trap",
		"Gold door", "Gold key", "Silver door", "Silver key", "Diamond door", "Diamond key", "Teleporter", "Teleporter", "Teleporter", "Teleporter", "Teleporter", "Teleporter", "Sign"};

	public void Awake()
	{
		Instance = this;
		inFight = false;
		poisonIcon.SetActive(false);
		weaknessIcon.SetActive(false);
		iceActivated.SetActive(false);
		wallActivated.SetActive(false);
	}

	/// <summary>Sets a text mesh, printing only real changes (refreshInfo runs every frame).</summary>
	public void SetText(tk2dTextMesh mesh, string text)
	{
		if (mesh != null && mesh.text != text)
		{
			mesh.text = text;
			mesh.Commit();
		}
	}

	/// <summary>Names what stands on the hovered cell: a mob with its stats, an item, or fog.</summary>
	public void refreshInfo()
	{
		int x = GlobalData.boardX, y = GlobalData.boardY;
		string info = "";
		if (LevelData.dataDarksLayer[x, y])
		{
			info = "?";
		}
		else
		{
			string[] cell = LevelData.dataObjectsLayer[x, y].Split('-');
			int type = int.Parse(cell[1]);
			if (cell[0] == "MOB" && GameObject.Find("mob_" + x + "_" + y) != null)
			{
				int level = int.Parse(cell[2]);
				info = MobInfo(type, level + (GlobalData.DUNGEON_ZONE - 1) * 20, level - 1);
			}
			else if (cell[0] == "ITEM" && type < itemNames.Length && GameObject.Find("item_" + x + "_" + y) != null)
			{
				info = itemNames[type];
			}
		}
		SetText(infoTxt, info);
	}

	// a mob's info line: its name and level, and the stats of its row in the zone's tables
	protected string MobInfo(int type, int level, int row)
	{
		return mobNames[type] + " LV " + level + " HP " + LevelData.mobHP[type, row] + " ATT " + LevelData.mobATT[type, row] + " DEF " + LevelData.mobDEF[type, row];
	}

	/// <summary>Takes the stats of the mob at (x,y) into GlobalData at the first hit of a fight.</summary>
	public void RefreshInfoFight(int x, int y)
	{
		string[] cell = LevelData.dataObjectsLayer[x, y].Split('-');
		GlobalData.MOB_TYPE = int.Parse(cell[1]);
		GlobalData.MOB_LEVEL = int.Parse(cell[2]);
		GlobalData.MOB_REALLEVEL = GlobalData.MOB_LEVEL + (GlobalData.DUNGEON_ZONE - 1) * 20;
		GlobalData.MOB_LIFE = GlobalData.MOB_LIFEMAX = LevelData.mobHP[GlobalData.MOB_TYPE, GlobalData.MOB_LEVEL - 1];
		GlobalData.MOB_ATTACK = GlobalData.MOB_ATTACK_TOTAL = LevelData.mobATT[GlobalData.MOB_TYPE, GlobalData.MOB_LEVEL - 1];
		GlobalData.MOB_DEFENSE = GlobalData.MOB_DEFENSE_TOTAL = LevelData.mobDEF[GlobalData.MOB_TYPE, GlobalData.MOB_LEVEL - 1];
		// A malus bought or blessed (1) takes one 10% step off the mob's attack or defense.
		GlobalData.MOB_ATTACK_BONUS = -GlobalData.MOB_ATTACK_MALUS;
		GlobalData.MOB_DEFENSE_BONUS = -GlobalData.MOB_DEFENSE_MALUS;
		GlobalData.MobPoisoned = false;
		UpdateMobStats();
	}

	public void UpdateLife()
	{
		SetText(lifeTxt, "LIFE " + GlobalData.PLAYER_LIFE + "/" + GlobalData.PLAYER_LIFEMAX);
		if (GlobalData.PLAYER_LIFE <= 0)
		{
			ShowDeath();
		}
	}

	public void UpdateLifeBar()
	{
		SetBar(lifeBar, GlobalData.PLAYER_LIFE, GlobalData.PLAYER_LIFEMAX);
		SetBar(manaBar, GlobalData.PLAYER_MANA, GlobalData.PLAYER_MANAMAX);
	}

	void SetBar(GameObject bar, int value, int max)
	{
		if (bar != null)
		{
			bar.transform.localScale = new Vector3(Mathf.Clamp01(value * 1f / Mathf.Max(1, max)), 1, 1);
		}
	}

	public void UpdatePlayerStats()
	{
		SetText(manaTxt, "MANA " + GlobalData.PLAYER_MANA + "/" + GlobalData.PLAYER_MANAMAX);
		SetText(attackTxt, "ATT " + GlobalData.PLAYER_ATTACK_TOTAL);
		SetText(defenseTxt, "DEF " + GlobalData.PLAYER_DEFENSE_TOTAL);
		UpdateLifeBar();
		SetText(goldTxt, "GOLD " + GlobalData.PLAYER_GOLD);
		SetText(pietyTxt, "PIETY " + GlobalData.PLAYER_PIETY);
		SetText(levelTxt, "LV " + GlobalData.PLAYER_LEVEL + " XP " + GlobalData.PLAYER_XP + "/" + GlobalData.PLAYER_XPTOLEVEL);
		UpdateLife();
	}

	public void UpdateMobStats()
	{
		SetText(mobTxt, mobNames[GlobalData.MOB_TYPE] + " LV " + GlobalData.MOB_REALLEVEL + " LIFE " + Mathf.Max(0, GlobalData.MOB_LIFE) + "/" + GlobalData.MOB_LIFEMAX
			+ " ATT " + GlobalData.MOB_ATTACK_TOTAL + " DEF " + GlobalData.MOB_DEFENSE_TOTAL);
	}

	public void UpdateCombatBar()
	{
		SetText(combatTxt, "FIGHT you " + GlobalData.PLAYER_LIFE + " mob " + Mathf.Max(0, GlobalData.MOB_LIFE));
	}

	public void ShowPlayerDamages(int damages)
	{
		SetText(playerDamageTxt, "YOU -" + damages);
	}

	public void ShowMobDamages(int damages)
	{
		SetText(mobDamageTxt, "MOB -" + damages);
	}

	public void ShowMobLife(int heal)
	{
		SetText(mobDamageTxt, "MOB +" + heal);
	}

	/// <summary>Sprite 80 is the gold coin and 11 the piety symbol: both bonuses are worth 10.</summary>
	public void ShowOverBonus(int sprite)
	{
		SetText(popupTxt, sprite == 80 ? "+10 GOLD" : "+10 PIETY");
	}

	public void ShowOverGold()
	{
		SetText(popupTxt, "+80 GOLD");
		UpdatePlayerStats();
	}

	/// <summary>The seer teaches a spell: one more charge.</summary>
	public void TakeSpell()
	{
		GlobalData.spellTaken++;
		SetText(popupTxt, "+1 SPELL");
		ShowStatus();
	}

	/// <summary>A seer's spell armed: a wall broken from afar (its flame shows it is ready).</summary>
	public void CastWallSpell()
	{
		if (ArmSpell())
		{
			GlobalData.WallSpell = true;
			wallActivated.SetActive(true);
			new GameObject("WallFlame");
		}
	}

	/// <summary>A seer's spell armed: a frozen blast on the next mob clicked.</summary>
	public void CastIceSpell()
	{
		if (ArmSpell())
		{
			GlobalData.IceSpell = true;
			iceActivated.SetActive(true);
			new GameObject("IceFlame");
		}
	}

	/// <summary>Spends a spell charge, when one is left and no spell or power is armed.</summary>
	public bool ArmSpell()
	{
		if (GlobalData.spellTaken == 0 || GlobalData.WallSpell || GlobalData.IceSpell || GlobalData.PowerSpell)
		{
			AudioController.Play("NotGood");
			return false;
		}
		GlobalData.spellTaken--;
		AudioController.Play("CastSpell");
		ShowStatus();
		return true;
	}

	/// <summary>A chicken gives back a third of the life, a peach a third of the mana.</summary>
	public void TakeChicken()
	{
		GlobalData.chikenTaken++;
		GlobalData.PLAYER_LIFE = Mathf.Min(GlobalData.PLAYER_LIFEMAX, GlobalData.PLAYER_LIFE + Mathf.CeilToInt(GlobalData.PLAYER_LIFEMAX / 3f));
		SetText(popupTxt, "+LIFE");
		UpdatePlayerStats();
	}

	public void TakeManaCharm()
	{
		GlobalData.manaTaken++;
		GlobalData.PLAYER_MANA = Mathf.Min(GlobalData.PLAYER_MANAMAX, GlobalData.PLAYER_MANA + Mathf.CeilToInt(GlobalData.PLAYER_MANAMAX / 3f));
		SetText(popupTxt, "+MANA");
		UpdatePlayerStats();
	}

	public void TakeAttackBoost()
	{
		SetText(popupTxt, "+ATT");
		UpdatePlayerStats();
	}

	public void TakeDefenseBoost()
	{
		SetText(popupTxt, "+DEF");
		UpdatePlayerStats();
	}

	public void WeaknessMalus()
	{
		weaknessIcon.SetActive(true);
		ShowStatus();
		UpdatePlayerStats();
	}

	public void PoisonMalus()
	{
		poisonIcon.SetActive(true);
		ShowStatus();
		UpdatePlayerStats();
	}

	public void RemovePoison()
	{
		poisonIcon.SetActive(false);
		ShowStatus();
	}

	public void ShowStatus()
	{
		string status = "";
		if (GlobalData.isPoisoned) status += " POISON " + GlobalData.POISON_FORCE;
		if (GlobalData.WEAKNESS_FORCE > 0) status += " WEAK " + GlobalData.WEAKNESS_FORCE;
		if (GlobalData.spellTaken > 0) status += " SPELLS " + GlobalData.spellTaken;
		SetText(statusTxt, status.Trim());
	}

	/// <summary>Shows the three key counts (gold, silver, diamond); n names the one that changed.</summary>
	public void ShowKey(int n)
	{
		SetText(keysTxt, "KEYS " + GlobalData.doorsKey[0] + " " + GlobalData.doorsKey[1] + " " + GlobalData.doorsKey[2]);
	}

	/// <summary>Opens a copy of a panel as "QUESTION" with its text; questionAsk is already set.</summary>
	public GameObject OpenQuestion(GameObject panel, string text)
	{
		GameObject question = Instantiate(panel, panel.transform.position, panel.transform.rotation) as GameObject;
		question.name = "QUESTION";
		question.SetActive(true);
		SetText(question.GetComponent<tk2dTextMesh>(), text);
		return question;
	}

	public void CloseQuestion()
	{
		Destroy(GameObject.Find("QUESTION"));
		GlobalData.questionAsk = false;
	}

	public void ShowShop()
	{
		OpenQuestion(shopPanel, "SHOP gold " + GlobalData.PLAYER_GOLD + ": BuyWeapon 70 | BuyArmor 70 | BuyPotion 100 | BuyMana 50 | BuyChicken 50 | ToCancel");
	}

	public void ShowTemple()
	{
		OpenQuestion(templePanel, "TEMPLE piety " + GlobalData.PLAYER_PIETY + ": BuyCleansing 40 | BuyBlessing 50 | ToCancel");
	}

	public void ShowPanel(int signId)
	{
		string text;
		GlobalData.panelContent.TryGetValue(signId, out text);
		GlobalData.questionAsk = true;
		OpenQuestion(signPanel, text ?? "");
	}

	/// <summary>
	/// Pays a price for an offer: the shop takes gold, the temple piety. It closes the panel and
	/// plays "Cash", or refuses with "NotGood".
	/// </summary>
	public bool Pay(ref int purse, int price, bool allowed)
	{
		if (purse < price || !allowed)
		{
			AudioController.Play("NotGood");
			return false;
		}
		purse -= price;
		AudioController.Play("Cash");
		CloseQuestion();
		return true;
	}

	/// <summary>Each bonus point is worth 10% of the base value, as for the sword and the medal.</summary>
	public static int WithBonus(int baseValue, int bonus)
	{
		return baseValue + Mathf.RoundToInt(baseValue * (bonus * 10f) / 100f);
	}

	public void BuyWeapon()
	{
		if (Pay(ref GlobalData.PLAYER_GOLD, 70, !GlobalData.buyItem1))
		{
			GlobalData.buyItem1 = true;
			GlobalData.PLAYER_ATTACK_TOTAL = WithBonus(GlobalData.PLAYER_ATTACK, ++GlobalData.PLAYER_ATTACK_BONUS);
			TakeAttackBoost();
		}
	}

	public void BuyArmor()
	{
		if (Pay(ref GlobalData.PLAYER_GOLD, 70, !GlobalData.buyItem2))
		{
			GlobalData.buyItem2 = true;
			GlobalData.PLAYER_DEFENSE_TOTAL = WithBonus(GlobalData.PLAYER_DEFENSE, ++GlobalData.PLAYER_DEFENSE_BONUS);
			TakeDefenseBoost();
		}
	}

	/// <summary>One potion at a time; DrinkHeal drinks it (half the life back) and frees the slot.</summary>
	public void BuyPotion()
	{
		if (Pay(ref GlobalData.PLAYER_GOLD, 100, !GlobalData.buyItem4))
		{
			GlobalData.buyItem4 = true;
			SetText(popupTxt, "POTION");
			UpdatePlayerStats();
		}
	}

	public void DrinkHeal()
	{
		if (GlobalData.buyItem4)
		{
			GlobalData.buyItem4 = false;
			AudioController.Play("HealingTile");
			GlobalData.PLAYER_LIFE = Mathf.Min(GlobalData.PLAYER_LIFEMAX, GlobalData.PLAYER_LIFE + GlobalData.PLAYER_LIFEMAX / 2);
			UpdatePlayerStats();
		}
	}

	public void BuyMana()
	{
		if (Pay(ref GlobalData.PLAYER_GOLD, 50, GlobalData.manaTaken < 20))
		{
			TakeManaCharm();
		}
	}

	public void BuyChicken()
	{
		if (Pay(ref GlobalData.PLAYER_GOLD, 50, GlobalData.chikenTaken < 20))
		{
			TakeChicken();
		}
	}

	/// <summary>Cures poison and gives back the attack that weakness took (2 steps each, 1 when resisting).</summary>
	public void BuyCleansing()
	{
		if (Pay(ref GlobalData.PLAYER_PIETY, 40, true))
		{
			AudioController.Play("Benediction");
			GlobalData.isPoisoned = false;
			GlobalData.POISON_FORCE = 0;
			GlobalData.POISON_POWER = 0;
			GlobalData.PLAYER_ATTACK_BONUS += GlobalData.WEAKNESS_FORCE * (GlobalData.ResistWeakness ? 1 : 2);
			GlobalData.PLAYER_ATTACK_TOTAL = WithBonus(GlobalData.PLAYER_ATTACK, GlobalData.PLAYER_ATTACK_BONUS);
			GlobalData.WEAKNESS_FORCE = 0;
			weaknessIcon.SetActive(false);
			RemovePoison();
			UpdatePlayerStats();
		}
	}

	/// <summary>Once a level: 10% more life at most, and life refilled.</summary>
	public void BuyBlessing()
	{
		if (Pay(ref GlobalData.PLAYER_PIETY, 50, GlobalData.BenedictionChosen == 0))
		{
			AudioController.Play("Benediction");
			GlobalData.BenedictionChosen = 1;
			GlobalData.LifeBonus = 10;
			GlobalData.PLAYER_LIFEMAX += Mathf.CeilToInt(GlobalData.PLAYER_LIFEMAX * GlobalData.LifeBonus / 100f);
			GlobalData.PLAYER_LIFE = GlobalData.PLAYER_LIFEMAX;
			UpdatePlayerStats();
		}
	}

	/// <summary>The boss is down: the end-of-level panel, and the next level is reached.</summary>
	public void WinLevel()
	{
		GlobalData.questionAsk = true;
		AudioController.Play("Victory");
		winPanel.SetActive(true);
		SetText(winPanel.GetComponent<tk2dTextMesh>(), "LEVEL CLEARED: ToNextLevel | ToMap | ToDice | ToRestart | ToMainMenu");
	}

	public virtual void ShowDeath()
	{
		if (!deathPanel.activeSelf)
		{
			GlobalData.questionAsk = true;
			AudioController.Play("Death");
			deathPanel.SetActive(true);
			SetText(deathPanel.GetComponent<tk2dTextMesh>(), "YOU DIED: ToRestart | ToMap | ToMainMenu");
		}
	}
}
