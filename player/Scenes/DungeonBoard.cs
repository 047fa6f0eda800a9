using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>The puzzle board: GameManager on GAMEMANAGER, the HUD (UIManager) on UIMANAGER, the sprite camera
		/// (camSprite with an AlignedCamera child), the UI camera, the panels and the objects the board finds by name.
		/// Started with no level chosen, it plays the campaign's "Level 1" as the level list would.</summary>
		[Scene("DungeonBoard")]
		public static void DungeonBoard()
		{
			if (GlobalData.dungeonLayersTXT == "")
			{
				GlobalData.DUNGEON_MODE = 1;
				GlobalData.GameState = "PUZZLE";
				GlobalData.numberLevelToLoad = 1;
				GlobalData.levelToLoad = "Level 1";
				LoadLevelo.LoadGameLevelToTxtAsset(GlobalData.levelToLoad);
			}
			StandIn.Prefab = BoardPrefab;
			var gm = new GameObject("GAMEMANAGER").AddComponent<GameManager>();
			gm.camSprite = new GameObject("camSprite");
			// cells span (64X, 64Y) to (64X+64, 64Y+64) on this board
			Host.CellOnScreen = (x, y) => Host.Through(gm.camSprite.transform.position, x + 0.5f, y + 0.5f);
			var aligned = new GameObject("AlignedCamera");
			aligned.transform.parent = gm.camSprite.transform;
			aligned.AddComponent<AlignedCamera>();
			gm.camUI = new GameObject("camUI");
			gm.camUI.AddComponent<tk2dCamera>();
			gm.infoSpot = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				gm.infoSpot[i] = new GameObject("InfoSpot" + (i + 1));
				gm.infoSpot[i].AddComponent<tk2dTextMesh>().text = "HELP " + (i + 1) + "/4";
				gm.infoSpot[i].SetActive(false);
			}
			foreach (string name in new[] { "Selector", "FondNoir", "PlayerLifeBar", "PlayerManaBar" }) new GameObject(name);
			new GameObject("LevelName").AddComponent<tk2dTextMesh>();
			new GameObject("LevelDescription").AddComponent<tk2dTextMesh>();
			new GameObject("UIMANAGER").AddComponent<UIManager>();
		}

		// The parts the board finds in its prefabs: the player's shadow, flame and level digits; a mob's and a
		// floating number's digit sprites (the mob's 0-4 are tinted in a fight).
		static void BoardPrefab(string path, GameObject prefab)
		{
			if (path.StartsWith("Prefabs/Player/") && prefab.name != "Status" && !prefab.name.StartsWith("Hit"))
				foreach (string part in new[] { "OmbrePlayer", "AnimatedFlame", "PlayerLevel", "PlayerLevel2", "PlayerLevel3" })
					StandIn.Part(prefab, part).AddComponent<tk2dSprite>();
			else if ((path.StartsWith("Prefabs/Mobs/Zone") || path.StartsWith("Prefabs/Numbers/")))
			{
				prefab.AddComponent<tk2dSprite>();
				for (int i = 1; i <= 4; i++) StandIn.Part(prefab, "Digit" + i).AddComponent<tk2dSprite>();
			}
		}
	}
}
