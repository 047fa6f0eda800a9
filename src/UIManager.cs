using UnityEngine;

// The puzzle board's HUD: the player's stats, the info of the hovered cell, the spell buttons,
// the shop, temple and sign panels ("QUESTION", whose buttons send to GAMEMANAGER) and the
// win and death panels.
public class UIManager : MonoBehaviour
{
	private static UIManager instance;
	public static UIManager Instance { get { return instance; } }

	public tk2dTextMesh lifeText, manaText, attackText, defenseText, goldText, pietyText, levelText, statusText, infoText, fightText;
	public GameObject iceActivated, wallActivated, winPanel, deathPanel;
	public int iceCost = 10;
	public int wallCost = 10;

	private GameObject gameM;
	private bool dead;

	void Awake()
	{
		instance = this;
		gameM = GameObject.Find("GAMEMANAGER");
		iceActivated.SetActive(false);
		wallActivated.SetActive(false);
		winPanel.SetActive(false);
		deathPanel.SetActive(false);
	}

	// the level's title stays a few seconds
	void Start()
	{
		Invoke("FadePanel", 3f);
	}

	static void Write(tk2dTextMesh mesh, string text)
	{
		if (mesh.text == text) return;
		mesh.text = text;
		mesh.Commit();
	}

	// The cell under the mouse: a mob's level and stats (a mob not yet fought becomes the mob of
	// the next fight), an item's name, nothing for the rest.
	public void refreshInfo()
	{
		int x = GlobalData.boardX, y = GlobalData.boardY;
		string[] cell = LevelData.dataObjectsLayer[x, y].Split('-');
		string info = "";
		if (LevelData.dataDarksLayer[x, y]) info = "?";
		else if (cell[0] == "MOB")
		{
			if (!GameManager.cantRun) LoadMob(x, y, int.Parse(cell[1]), int.Parse(cell[2]));
			if (x == GlobalData.MOB_LOCX && y == GlobalData.MOB_LOCY)
				info = "MOB " + UIManagerRPG.mobNames[GlobalData.MOB_TYPE] + " LV " + GlobalData.MOB_REALLEVEL + " LIFE " + GlobalData.MOB_LIFE + "/" + GlobalData.MOB_LIFEMAX
					+ " ATT " + GlobalData.MOB_ATTACK_TOTAL + " DEF " + GlobalData.MOB_DEFENSE_TOTAL;
		}
		else if (cell[0] == "ITEM" && int.Parse(cell[1]) < UIManagerRPG.itemNames.Length) info = UIManagerRPG.itemNames[int.Parse(cell[1])];
		// the names of the RPG HUD, in this HUD's capitals
		Write(infoText, info.ToUpperInvariant());
	}

	// the mob on (x,y) of the given type and base level, with its stats from the level tables
	static void LoadMob(int x, int y, int type, int level)
	{
		GlobalData.MOB_LOCX = x;
		GlobalData.MOB_LOCY = y;
		GlobalData.MOB_TYPE = type;
		GlobalData.MOB_LEVEL = level;
		GlobalData.MOB_REALLEVEL = level + (GlobalData.DUNGEON_ZONE - 1) * 20;
		GlobalData.MOB_RANK = LevelData.rapportLevel[level];
		GlobalData.MOB_LIFE = GlobalData.MOB_LIFEMAX = LevelData.mobHP[type, level - 1];
		GlobalData.MOB_ATTACK = LevelData.mobATT[type, level - 1];
		GlobalData.MOB_DEFENSE = LevelData.mobDEF[type, level - 1];
		// a malus point takes off what a bonus point adds
		GlobalData.MOB_ATTACK_TOTAL = UIManagerRPG.WithBonus(GlobalData.MOB_ATTACK, GlobalData.MOB_ATTACK_BONUS - GlobalData.MOB_ATTACK_MALUS);
		GlobalData.MOB_DEFENSE_TOTAL = UIManagerRPG.WithBonus(GlobalData.MOB_DEFENSE, GlobalData.MOB_DEFENSE_BONUS - GlobalData.MOB_DEFENSE_MALUS);
	}

	// The life text; at no life left the death panel opens and the board stops.
	public void UpdateLife()
	{
		Write(lifeText, "LIFE " + Mathf.Max(0, GlobalData.PLAYER_LIFE) + "/" + GlobalData.PLAYER_LIFEMAX);
		if (GlobalData.PLAYER_LIFE > 0 || dead) return;
		dead = true;
		GlobalData.questionAsk = true;
		AudioController.Play("Death" + GlobalData.PLAYER_GENDER);
		deathPanel.SetActive(true);
		Write(deathPanel.GetComponentInChildren<tk2dTextMesh>(), "YOU DIED");
		Buttons(deathPanel, "ToRestart", "ToMainMenu");
	}

	public void UpdateLifeBar()
	{
		Bar("PlayerLifeBar", GlobalData.PLAYER_LIFE, GlobalData.PLAYER_LIFEMAX);
	}

	static void Bar(string name, int value, int max)
	{
		GameObject bar = GameObject.Find(name);
		if (bar != null) bar.transform.localScale = new Vector3(Mathf.Clamp01(value * 1f / Mathf.Max(1, max)), 1f, 1f);
	}

	public void UpdatePlayerStats()
	{
		UpdateLife();
		UpdateLifeBar();
		Bar("PlayerManaBar", GlobalData.PLAYER_MANA, GlobalData.PLAYER_MANAMAX);
		Write(manaText, "MANA " + GlobalData.PLAYER_MANA + "/" + GlobalData.PLAYER_MANAMAX);
		Write(attackText, "ATT " + GlobalData.PLAYER_ATTACK_TOTAL);
		Write(defenseText, "DEF " + GlobalData.PLAYER_DEFENSE_TOTAL);
		Write(goldText, "GOLD " + GlobalData.PLAYER_GOLD);
		Write(pietyText, "PIETY " + GlobalData.PLAYER_PIETY);
		Write(levelText, "LV " + GlobalData.PLAYER_LEVEL + " XP " + GlobalData.PLAYER_XP + "/" + GlobalData.PLAYER_XPTOLEVEL);
		Write(statusText, (GlobalData.isPoisoned ? "POISON " + GlobalData.POISON_ROUND + " ROUNDS " : "") + (GlobalData.WEAKNESS_FORCE > 0 ? "WEAK " + GlobalData.WEAKNESS_FORCE : "")
			+ (GlobalData.isOnFire != 0 ? " ON FIRE" : ""));
	}

	public void ShowPlayerDamages(int damage) { Write(fightText, "PLAYER -" + damage); }
	public void ShowMobDamages(int damage) { Write(fightText, "MOB -" + damage); }
	public void ShowOverLife(int heal) { Write(fightText, "LIFE +" + heal); UpdatePlayerStats(); }
	public void TakeAttackBoost() { Write(fightText, "ATTACK UP"); UpdatePlayerStats(); }
	public void TakeDefenseBoost() { Write(fightText, "DEFENSE UP"); UpdatePlayerStats(); }
	// the cure shown on the player goes after a second
	public void ActiveSpell2() { Write(fightText, "CLEANSED"); GameManager.Instance.Invoke("DestroyEffectCure", 1f); }
	public void ShowBenediction()
	{
		Write(fightText, "BENEDICTION " + GlobalData.BenedictionChosen + " OF DEITY " + GlobalData.religionChosen);
		GameManager.Instance.Invoke("DestroyEffectCure", 1f);
	}
	public void RemovePoison() { UpdatePlayerStats(); }

	// a chicken: 5 more life at most and all of it back
	public void TakeChicken()
	{
		GlobalData.chikenTaken++;
		GlobalData.PLAYER_LIFE = GlobalData.PLAYER_LIFEMAX += 5;
		Write(fightText, "LIFE +5");
		UpdatePlayerStats();
	}

	// a mana charm: 5 more mana at most and all of it back
	public void TakeManaCharm()
	{
		GlobalData.manaTaken++;
		GlobalData.PLAYER_MANA = GlobalData.PLAYER_MANAMAX += 5;
		Write(fightText, "MANA +5");
		UpdatePlayerStats();
	}

	// the item bought in shop slot 1 (weapon), 2 (armour) or 3 (class item) in the inventory
	public void ShowWeapon1() { Slot("ShopItem1"); }
	public void ShowArmor1() { Slot("ShopItem2"); }
	public void ShowArmor2() { Slot("ShopItem3"); }

	GameObject Slot(string name)
	{
		GameObject slot = new GameObject(name);
		slot.transform.parent = transform;
		return slot;
	}

	// the potion in the inventory, with the button that drinks it
	public void ShowPotion()
	{
		Slot("ShopItem4" + GlobalData.PLAYER_CLASS);
		Buttons(Slot("buttonUI6"), "DrinkHeal");
	}

	// the level's title goes
	public void FadePanel()
	{
		foreach (string name in new string[] { "FondNoir", "LevelName", "LevelDescription" })
		{
			GameObject panel = GameObject.Find(name);
			if (panel != null) panel.SetActive(false);
		}
	}

	// buttons (children of parent) that send their messages to GAMEMANAGER
	void Buttons(GameObject parent, params string[] messages)
	{
		foreach (string message in messages)
		{
			GameObject button = new GameObject(message);
			button.transform.parent = parent.transform;
			tk2dButton script = button.AddComponent<tk2dButton>();
			script.targetObject = gameM;
			script.messageName = message;
		}
	}

	// a panel "QUESTION" with its text and buttons
	void Question(string text, params string[] messages)
	{
		GameObject panel = new GameObject("QUESTION");
		panel.transform.parent = transform;
		tk2dTextMesh mesh = new GameObject("QuestionText").AddComponent<tk2dTextMesh>();
		mesh.transform.parent = panel.transform;
		Write(mesh, text);
		Buttons(panel, messages);
	}

	public void ShowShop()
	{
		string[] classItem = { "BuyArmor2", "BuyArcherBoots", "BuyPriestCross", "BuyMageAmulet", "BuyArmor2" };
		Question("SHOP: WEAPON 70, ARMOR 70, " + classItem[GlobalData.PLAYER_CLASSNUM].Substring(3).ToUpper() + " 70, POTION 100, MANA 50, CHICKEN 50",
			"BuyWeapon1", "BuyArmor1", classItem[GlobalData.PLAYER_CLASSNUM], "BuyPotion", "BuyMana", "BuyChicken", "ToCancel");
	}

	// the deities to choose from, then the chosen one's benedictions
	public void ShowTemple()
	{
		if (!GlobalData.inReligion)
			Question("TEMPLE: CHOOSE A DEITY", "ChooseDeity1", "ChooseDeity2", "ToCancel");
		else if (GlobalData.religionChosen == 1)
			Question("TEMPLE OF DEITY 1: BENEDICTIONS 50 AND 100, CLEANSING 40", "BuyIshtar1", "BuyIshtar2", "BuyMarduk1", "BuyMarduk2", "BuyCleansing", "ToCancel");
		else
			Question("TEMPLE OF DEITY 2: BENEDICTIONS 50 AND 100, CLEANSING 40", "Silvanus1", "Silvanus2", "Dunatis1", "Dunatis2", "BuyCleansing", "ToCancel");
	}

	// a sign's text
	public void ShowPanel(int id)
	{
		string text;
		GlobalData.panelContent.TryGetValue(id, out text);
		GlobalData.questionAsk = true;
		Question(text ?? "", "ToCancel");
	}

	public void WinLevel()
	{
		GlobalData.questionAsk = true;
		AudioController.Play("Victory");
		winPanel.SetActive(true);
		Write(winPanel.GetComponentInChildren<tk2dTextMesh>(), "LEVEL CLEARED");
		if (GlobalData.GameMode == "EDITOR") Buttons(winPanel, "ToRestart", "ToMainMenu");
		else Buttons(winPanel, "ToNextLevel", "ToRestart", "ToMainMenu");
	}

	// The spell buttons: the ice spell (on a mob or a fire wall) and the wall spell (on an
	// object) are armed for the next click if the mana is there.
	void ActiveSpell1() { Arm(true); }
	void ActiveSpell3() { Arm(false); }

	void Arm(bool ice)
	{
		int cost = ice ? iceCost : wallCost;
		if (GlobalData.IceSpell || GlobalData.WallSpell || GlobalData.PLAYER_MANA < cost || GlobalData.questionAsk)
		{
			AudioController.Play("NotGood");
			return;
		}
		AudioController.Play("CastSpell");
		GlobalData.PLAYER_MANA -= cost;
		if (ice) GlobalData.IceSpell = true; else GlobalData.WallSpell = true;
		(ice ? iceActivated : wallActivated).SetActive(true);
		if (ice) new GameObject("IceFlame").transform.parent = GameObject.Find("player").transform;
		gameM.SendMessage("ShowParticle", ice ? 0 : 1);
		UpdatePlayerStats();
	}
}
