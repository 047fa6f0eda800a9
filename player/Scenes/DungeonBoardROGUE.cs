using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The rogue-like board: GAMEMANAGER with the board, the dice tables and the HUD (the RPG
		/// board's texts and panels); the start and warning panels; the dice and power frames; the
		/// camera; the floor's title texts and bars. Started directly, it begins a new run as
		/// IntroManager.StartRogueLike leaves things.
		/// </summary>
		[Scene("DungeonBoardROGUE")]
		public static void DungeonBoardROGUE()
		{
			GlobalData.GameState = "ROGUE";
			GlobalData.DUNGEON_MODE = 3;
			Host.CellOnScreen = Host.ThroughBasePos;
			// the board's prefab parts; creatures have a mob's
			StandIn.Prefab = (path, prefab) => BoardPrefab(path.Replace("Prefabs/CreaturesZone", "Prefabs/Mobs/Zone"), prefab);

			GameManagerROGUE board = new GameObject("GAMEMANAGER").AddComponent<GameManagerROGUE>();
			board.gameObject.AddComponent<GameRPGData>();
			UIManagerROGUE ui = board.gameObject.AddComponent<UIManagerROGUE>();
			RpgHud(ui);
			ui.winPanel.AddComponent<tk2dButton>();

			board.startInfos = Panel("StartInfos", "A NEW RUN: 125 FLOORS, A DRAGON LAIR EVERY 31, THE DEMON AT THE END: OffInfo");
			board.NameAtStart = Panel("NameAtStart", GlobalData.PLAYER_NAME.ToUpper() + " THE " + GlobalData.PLAYER_CLASS.ToUpper());
			board.fondNoirTotal = Panel("FondNoirTotal", "");
			board.warningBoss = Panel("WarningBoss", "A LAIR: THE BOSS OF THE ZONE WAITS HERE");
			board.warningZone = Panel("WarningZone", "A NEW ZONE: STRONGER MONSTERS");
			board.mainMenuIntro = Panel("MainMenu", "MENU: ToMainMenu | ToRestart");
			foreach (string title in new[] { "LevelName", "LevelDescription", "FondNoir" })
				RpgText(title);
			new GameObject("PlayerLifeBar");
			new GameObject("PlayerManaBar");

			// the four dice and their anchors, the three power frames
			for (int i = 0; i < 9; i++)
			{
				board.dice[i] = new GameObject(i < 4 ? "Die" + i : "DieSpot" + i);
				if (i < 4) board.dice[i].AddComponent<Renderer>();
				if (i >= 3) continue;
				board.cadreP[i] = new GameObject("PowerFrame" + i);
				board.percentPower[i] = RpgText("PowerCharge" + i);
			}
			board.camSprite = new GameObject("camSprite");
			new GameObject("BoardCamera").AddComponent<AlignedCamera>().transform.parent = board.camSprite.transform;
		}

		static GameObject Panel(string name, string text)
		{
			GameObject panel = RpgPanel(name);
			panel.GetComponent<tk2dTextMesh>().text = text;
			return panel;
		}
	}
}
