using UnityEngine;

namespace Player
{
	public static class DungeonBoardROGUEScene
	{
		/// <summary>
		/// The rogue-like board: GAMEMANAGER with the board, the dice tables and the HUD (its texts and
		/// panels are the placeholders named after its fields); the start, warning and win/death
		/// panels; the dice and power frames; the camera; the floor's title texts and bars. Started
		/// directly, it begins a new run as IntroManager.StartRogueLike leaves things.
		/// </summary>
		[Scene("DungeonBoardROGUE")]
		public static void DungeonBoardROGUE()
		{
			GlobalData.GameState = "ROGUE";
			GlobalData.DUNGEON_MODE = 3;
			StandIn.Prefab = Shape;

			GameManagerROGUE board = new GameObject("GAMEMANAGER").AddComponent<GameManagerROGUE>();
			board.gameObject.AddComponent<GameRPGData>();
			UIManagerROGUE ui = board.gameObject.AddComponent<UIManagerROGUE>();
			ui.winPanel = Panel("WinPanel", "");
			ui.winPanel.AddComponent<tk2dButton>();
			ui.deathPanel = Panel("DeathPanel", "");

			board.startInfos = Panel("StartInfos", "A NEW RUN: 125 FLOORS, A DRAGON LAIR EVERY 31, THE DEMON AT THE END: OffInfo");
			board.NameAtStart = Panel("NameAtStart", GlobalData.PLAYER_NAME.ToUpper() + " THE " + GlobalData.PLAYER_CLASS.ToUpper());
			board.fondNoirTotal = Panel("FondNoirTotal", "");
			board.warningBoss = Panel("WarningBoss", "A LAIR: THE BOSS OF THE ZONE WAITS HERE");
			board.warningZone = Panel("WarningZone", "A NEW ZONE: STRONGER MONSTERS");
			board.mainMenuIntro = Panel("MainMenu", "MENU: ToMainMenu | ToRestart");
			foreach (string title in new[] { "LevelName", "LevelDescription", "FondNoir" })
				new GameObject(title).AddComponent<tk2dTextMesh>();
			new GameObject("PlayerLifeBar");
			new GameObject("PlayerManaBar");

			for (int i = 0; i < 9; i++)
			{
				board.dice[i] = new GameObject(i < 4 ? "Die" + i : "DieSpot" + i);
				if (i < 4) board.dice[i].AddComponent<Renderer>();
			}
			for (int i = 0; i < 3; i++)
			{
				board.cadreP[i] = new GameObject("PowerFrame" + i);
				board.percentPower[i] = new GameObject("PowerCharge" + i).AddComponent<tk2dTextMesh>();
			}
			board.camSprite = new GameObject("camSprite");
			new GameObject("BoardCamera").AddComponent<AlignedCamera>().transform.parent = board.camSprite.transform;
		}

		static GameObject Panel(string name, string text)
		{
			GameObject panel = new GameObject(name);
			panel.AddComponent<tk2dTextMesh>().text = text;
			panel.SetActive(false);
			return panel;
		}

		/// <summary>
		/// The parts the board finds in its prefabs: the player's shadow, flame and level digits; a
		/// creature's sprite with its level digits; a floating number's digits.
		/// </summary>
		static void Shape(string path, GameObject prefab)
		{
			bool hero = path.StartsWith("Prefabs/Player/") && !path.Contains("/Hit") && !path.EndsWith("/Status");
			bool digits = path.StartsWith("Prefabs/CreaturesZone") || path.StartsWith("Prefabs/Numbers/");
			if (digits) prefab.AddComponent<tk2dSprite>();
			string[] parts = hero ? new[] { "OmbrePlayer", "AnimatedFlame", "PlayerLevel", "PlayerLevel2", "PlayerLevel3" }
				: digits ? new[] { "Digit1", "Digit2", "Digit3", "Backing" } : new string[0];
			foreach (string part in parts) StandIn.Part(prefab, part).AddComponent<tk2dSprite>();
		}
	}
}
