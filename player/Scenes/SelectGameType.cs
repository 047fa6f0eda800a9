using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>Game-type select: GameModeManager takes the buttons' messages; the camera zooms; backgrounds fit the screen.</summary>
		[Scene("SelectGameType")]
		public static void SelectGameType()
		{
			new GameObject("GUIMANAGER").AddComponent<GameModeManager>();
			Camera.main.gameObject.AddComponent<CameraZoom>();
			new GameObject("Fond").AddComponent<CalculduFond3>();
			new GameObject("FondUP").AddComponent<CalculduFondUP>();
			new GameObject("FondDOWN").AddComponent<CalculduFondDOWN>();
			new GameObject("FondMod").AddComponent<CalculduFondMod>();
		}
	}
}
