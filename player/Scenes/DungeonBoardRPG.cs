using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The RPG board: GAMEMANAGER with the board, its dice tables and its HUD; the HUD's texts and
		/// panels; the dice; the camera; the level's title texts. Started directly, it plays the
		/// shipped "Level 1" with the first dice set, as the level map and the dice choice leave it.
		/// </summary>
		[Scene("DungeonBoardRPG")]
		public static void DungeonBoardRPG()
		{
			if (GlobalData.playerDiceSet[0, 0] == -1) GlobalData.playerDiceSet[0, 0] = 0;
			GlobalData.DUNGEON_MODE = 2;
			StandIn.Prefab = BoardPrefab;
			Host.CellOnScreen = Host.ThroughBasePos;

			GameObject manager = new GameObject("GAMEMANAGER");
			GameManagerRPG board = manager.AddComponent<GameManagerRPG>();
			manager.AddComponent<GameRPGData>();
			UIManagerRPG ui = manager.AddComponent<UIManagerRPG>();

			RpgHud(ui);
			RpgText("LevelName");
			RpgText("LevelDescription");

			for (int i = 0; i < 9; i++)
			{
				board.dice[i] = new GameObject(i < 4 ? "Die" + i : "DieSpot" + i);
				if (i < 4) board.dice[i].AddComponent<Renderer>();
				board.dice[i].transform.position = new Vector3(900 + 70 * (i % 5), 60, -20);
			}
			for (int i = 0; i < 3; i++)
			{
				board.cadreP[i] = new GameObject("PowerFrame" + i);
				board.percentPower[i] = RpgText("PowerCharge" + i);
			}
			for (int i = 0; i < 5; i++)
			{
				board.holderLifeMob[i] = new GameObject("MobLifeDigit" + i);
				board.holderLifePlayer[i] = new GameObject("PlayerLifeDigit" + i);
			}
			board.camSprite = new GameObject("camSprite");
			new GameObject("BoardCamera").AddComponent<AlignedCamera>().transform.parent = board.camSprite.transform;
		}

		/// <summary>The HUD's texts and panels (also the rogue board's, whose HUD derives from this one).</summary>
		internal static void RpgHud(UIManagerRPG ui)
		{
			ui.lifeTxt = RpgText("Life");
			ui.manaTxt = RpgText("Mana");
			ui.attackTxt = RpgText("Attack");
			ui.defenseTxt = RpgText("Defense");
			ui.goldTxt = RpgText("Gold");
			ui.pietyTxt = RpgText("Piety");
			ui.levelTxt = RpgText("Level");
			ui.keysTxt = RpgText("Keys");
			ui.statusTxt = RpgText("Status");
			ui.infoTxt = RpgText("Info");
			ui.mobTxt = RpgText("MobStats");
			ui.combatTxt = RpgText("CombatBar");
			ui.playerDamageTxt = RpgText("PlayerDamage");
			ui.mobDamageTxt = RpgText("MobDamage");
			ui.popupTxt = RpgText("Popup");
			ui.shopPanel = RpgPanel("ShopPanel");
			ui.templePanel = RpgPanel("TemplePanel");
			ui.signPanel = RpgPanel("SignPanel");
			ui.winPanel = RpgPanel("WinPanel");
			ui.deathPanel = RpgPanel("DeathPanel");
		}

		static tk2dTextMesh RpgText(string name)
		{
			return new GameObject(name).AddComponent<tk2dTextMesh>();
		}

		static GameObject RpgPanel(string name)
		{
			GameObject panel = new GameObject(name);
			panel.AddComponent<tk2dTextMesh>();
			panel.SetActive(false);
			return panel;
		}
	}
}
