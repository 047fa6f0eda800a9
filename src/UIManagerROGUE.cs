using UnityEngine;

/// <summary>
/// HUD of the rogue board: the RPG board's HUD with its own Instance, a win panel that leads to
/// the next floor (its button sends the public GameManagerROGUE.ToNextLevel), a death panel that
/// ends the run and tells how (KillType) with the run's statistics, and the hero's portrait.
/// </summary>
public class UIManagerROGUE : UIManagerRPG
{
	public static new UIManagerROGUE Instance;
	public tk2dSprite playerFace;
	bool runOver;

	// by GlobalData.KillType: 1 a monster, 3 a wall broken, 4 fire, 5 a poison trap, 6 a trap
	static readonly string[] killTypes = { "DIED", "SLAIN BY A MONSTER", "DIED", "CRUSHED BY A WALL", "BURNT", "POISONED BY A TRAP", "KILLED BY A TRAP" };

	public new void Awake()
	{
		base.Awake();
		Instance = this;
	}

	/// <summary>
	/// The hovered cell's info; a monster's stats by its level inside the zone (its own level runs
	/// 20 higher each minizone, past the zone's tables).
	/// </summary>
	public new void refreshInfo()
	{
		MonsterR m = GameManagerROGUE.listMonsters.Find(o => o.locX == GlobalData.boardX && o.locY == GlobalData.boardY && o.mob != null && o.mob.activeSelf);
		if (m == null || LevelData.dataDarksLayer[m.locX, m.locY])
		{
			base.refreshInfo();
			return;
		}
		SetText(infoTxt, MobInfo(m.mobType, m.mobLevel, m.TableRow));
	}

	/// <summary>The floor is cleared: the win panel, whose button takes the run to the next floor.</summary>
	public new void WinLevel()
	{
		GlobalData.questionAsk = true;
		AudioController.Play("Victory");
		winPanel.SetActive(true);
		tk2dButton next = winPanel.GetComponent<tk2dButton>();
		next.targetObject = GameManagerROGUE.Instance.gameObject;
		next.messageName = "ToNextLevel";
		SetText(winPanel.GetComponent<tk2dTextMesh>(), "FLOOR " + (GlobalData.actualRogueLevel + 1) + " CLEARED: ToNextLevel | ToMainMenu");
	}

	/// <summary>
	/// Death ends the run: the next start is a new run, the score (floors reached x 100 plus the
	/// kills) joins the hall of fame, and the panel tells how the hero died and what the run did.
	/// </summary>
	public override void ShowDeath()
	{
		if (runOver) return;
		runOver = true;
		GlobalData.questionAsk = true;
		GlobalData.newRogueGame = true;
		GlobalData.nextRogueLevel = GlobalData.loadbackRogue = false;
		int kills = 0;
		foreach (int k in GlobalData.statMobKilled) kills += k;
		int spells = GlobalData.statSpells[0] + GlobalData.statSpells[1] + GlobalData.statSpells[2];
		GlobalData.RogueMark = (GlobalData.actualRogueLevel + 1) * 100 + kills;
		(GlobalData.VOID ? GlobalData.ListScoreVoid : GlobalData.ListScoreClassic).Add(GlobalData.RogueMark);
		SaveLevel.SavePlayerPrefs();
		if (!deathPanel.activeSelf) AudioController.Play("Death");
		deathPanel.SetActive(true);
		SetText(deathPanel.GetComponent<tk2dTextMesh>(), killTypes[Mathf.Clamp(GlobalData.KillType, 0, 6)] + " ON FLOOR " + (GlobalData.actualRogueLevel + 1)
			+ " | LV " + GlobalData.PLAYER_LEVEL + " KILLS " + kills + " DAMAGES " + GlobalData.statTotalDamages + " TAKEN " + GlobalData.statTotalReceive
			+ " WALLS " + GlobalData.statTotalWalls + " SPELLS " + spells + " SCORE " + GlobalData.RogueMark + ": ToRestart | ToIntro");
	}

	/// <summary>The death panel's way out: back to the intro, the finished run left unsaved.</summary>
	public void ToIntro()
	{
		AudioController.Play("Click");
		GlobalData.questionAsk = false;
		Application.LoadLevel("Intro");
	}

	/// <summary>The portrait sheet holds six moods a class and gender, class by class.</summary>
	public void ShowFace(int mood)
	{
		int female = GlobalData.PLAYER_GENDER == "Female" ? 1 : 0;
		playerFace.spriteId = ((GlobalData.PLAYER_CLASSNUM * 2) + female) * 6 + mood;
	}
}
