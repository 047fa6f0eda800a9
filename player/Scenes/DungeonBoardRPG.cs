using UnityEngine;

namespace Player
{
	public static class DungeonBoardRPGScene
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
			StandIn.PrefabShape = Shape;

			GameObject manager = new GameObject("GAMEMANAGER");
			GameManagerRPG board = manager.AddComponent<GameManagerRPG>();
			manager.AddComponent<GameRPGData>();
			UIManagerRPG ui = manager.AddComponent<UIManagerRPG>();

			ui.lifeTxt = Text("Life");
			ui.manaTxt = Text("Mana");
			ui.attackTxt = Text("Attack");
			ui.defenseTxt = Text("Defense");
			ui.goldTxt = Text("Gold");
			ui.pietyTxt = Text("Piety");
			ui.levelTxt = Text("Level");
			ui.keysTxt = Text("Keys");
			ui.statusTxt = Text("Status");
			ui.infoTxt = Text("Info");
			ui.mobTxt = Text("MobStats");
			ui.combatTxt = Text("CombatBar");
			ui.playerDamageTxt = Text("PlayerDamage");
			ui.mobDamageTxt = Text("MobDamage");
			ui.popupTxt = Text("Popup");
			ui.shopPanel = Panel("ShopPanel");
			ui.templePanel = Panel("TemplePanel");
			ui.signPanel = Panel("SignPanel");
			ui.winPanel = Panel("WinPanel");
			ui.deathPanel = Panel("DeathPanel");
			Text("LevelName");
			Text("LevelDescription");

			for (int i = 0; i < 9; i++)
			{
				board.dice[i] = new GameObject(i < 4 ? "Die" + i : "DieSpot" + i);
				if (i < 4) board.dice[i].AddComponent<Renderer>();
				board.dice[i].transform.position = new Vector3(900 + 70 * (i % 5), 60, -20);
			}
			for (int i = 0; i < 3; i++)
			{
				board.cadreP[i] = new GameObject("PowerFrame" + i);
				board.percentPower[i] = Text("PowerCharge" + i);
			}
			for (int i = 0; i < 5; i++)
			{
				board.holderLifeMob[i] = new GameObject("MobLifeDigit" + i);
				board.holderLifePlayer[i] = new GameObject("PlayerLifeDigit" + i);
			}
			board.camSprite = new GameObject("camSprite");
			new GameObject("BoardCamera").AddComponent<AlignedCamera>().transform.parent = board.camSprite.transform;
		}

		static tk2dTextMesh Text(string name)
		{
			return new GameObject(name).AddComponent<tk2dTextMesh>();
		}

		static GameObject Panel(string name)
		{
			GameObject panel = new GameObject(name);
			panel.AddComponent<tk2dTextMesh>();
			panel.SetActive(false);
			return panel;
		}

		/// <summary>
		/// The parts the board finds in its prefabs: the player's shadow, flame and level digits; a
		/// mob's sprites (shadow, three level digits, backing); a floating number's three digits.
		/// </summary>
		static void Shape(string path, GameObject prefab)
		{
			if (path.StartsWith("Prefabs/Player/") && !path.Contains("/Hit") && !path.EndsWith("/Status"))
			{
				foreach (string part in new[] {"OmbrePlayer", "AnimatedFlame", "PlayerLevel", "PlayerLevel2", "PlayerLevel3"})
					StandIn.AddPart(prefab, part).AddComponent<tk2dSprite>();
			}
			else if (path.StartsWith("Prefabs/Mobs/Zone") || path.StartsWith("Prefabs/Numbers/"))
			{
				prefab.AddComponent<tk2dSprite>();
				int parts = path.StartsWith("Prefabs/Mobs/") ? 4 : 3;
				for (int i = 1; i <= parts; i++)
					StandIn.AddPart(prefab, "Sprite" + i).AddComponent<tk2dSprite>();
			}
		}
	}
}
