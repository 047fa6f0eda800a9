/*
 * Runs the game-mode menu. On start it plays menu music and applies the saved volumes. Each Start
 * method records a mode in GlobalData, setting GameMode, GameState and DUNGEON_MODE together,
 * before it loads the next scene. Pressing Escape, which is checked every frame, or calling Back
 * returns to the Intro scene.
 */
using UnityEngine;

public class GameModeManager : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
		AudioController.PlayMusic("MusicSelect");

		AudioController.SetCategoryVolume("Music", GlobalData.MusicVolume);
		AudioController.SetCategoryVolume("SFX", GlobalData.SoundVolume);

		float x = -(Mathf.RoundToInt((Screen.width - 1366) / 64.0f) * 64.0f + 128);
		float y = -(Mathf.RoundToInt((Screen.height - 768) / 64.0f) * 64.0f + 128);
	} // Start()

	private void StartPuzzle()
	{
		AudioController.Play("Click");

		GlobalData.GameMode = "NORMAL";
		GlobalData.GameState = "PUZZLE";
		GlobalData.DUNGEON_MODE = 1;

		Application.LoadLevel("SelectLevel");
	} // StartPuzzle()

	private void StartRPG()
	{
		AudioController.Play("Click");

		GlobalData.GameMode = "NORMAL";
		GlobalData.GameState = "RPG";
		GlobalData.DUNGEON_MODE = 2;

		Application.LoadLevel("SelectLevel");
	} // StartRPG()

	private void StartRogueLike()
	{
		AudioController.Play("Click");

		GlobalData.GameMode = "NORMAL";
		GlobalData.GameState = "ROGUE";
		GlobalData.DUNGEON_MODE = 3;
		// Rogue mode loads its board directly instead of SelectLevel.
		Application.LoadLevel("DungeonBoardROGUE");
	} // StartRogueLike()

	// Update is called once per frame
	public void Update()
	{
		KeysTest();
	} // Update()

	private void KeysTest()
	{
		// GetKey stays true while the key is held, not only on the first press.
		if (Input.GetKey(KeyCode.Escape))
		{
			Application.LoadLevel("Intro");
		}
	} // KeysTest()

	private void Back()
	{
		Application.LoadLevel("Intro");
	} // Back()

} // class GameModeManager
