/*
 * These tests check the game-type menu. Each start button plays a click, sets GameState and
 * DUNGEON_MODE, and loads its scene. Escape and Back both return to the intro, the wheel steps the
 * camera's field of view, and the backgrounds are scaled to the screen when the scene loads.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SelectGameTypeTests
	{
		[Theory]
		[InlineData("StartPuzzle", "PUZZLE", 1, "SelectLevel")]
		[InlineData("StartRPG", "RPG", 2, "SelectLevel")]
		[InlineData("StartRogueLike", "ROGUE", 3, "DungeonBoardROGUE")]
		public void GameTypeButtonSetsModeAndLoadsItsScene(string button, string state, int mode, string scene)
		{
			var g = new Play("SelectGameType");
			var said = g.Do("send " + button, "show");
			Assert.Contains("sound: Click", said);
			Assert.Contains("scene: " + scene, said);
			Assert.Contains("GameState " + state + " DUNGEON_MODE " + mode, said);
		}

		[Theory]
		[InlineData("key Escape")]
		[InlineData("send Back")]
		public void EscapeAndBackGoToIntro(string command)
		{
			var g = new Play("SelectGameType");
			Assert.Contains("scene: Intro", g.Do(command));
		}

		[Fact]
		public void ScrollWheelStepsThroughTheThreeZooms()
		{
			var g = new Play("SelectGameType");
			// Scrolling down past the widest view stays at 120. Scrolling up then steps 120, 60,
			// 20.
			Assert.Contains("fieldOfView 120", g.Do("scroll -1", "show"));
			Assert.Contains("fieldOfView 120", g.Do("scroll -1", "show"));
			Assert.Contains("fieldOfView 60", g.Do("scroll 1", "show"));
			Assert.Contains("fieldOfView 20", g.Do("scroll 1", "show"));
		}

		[Fact]
		public void BackgroundsFitTheScreenInAwake()
		{
			new Play("SelectGameType");
			// The expected sizes come from a 1366 by 768 screen. 1408 is 1366 rounded up to 22 ×
			// 64, and 384 is half of 768. Fond's texture repeats 1366/64, about 21.3 times across.
			Assert.Equal(new Vector3(1366, 768, 1), GameObject.Find("FondMod").transform.localScale);
			Assert.Equal(new Vector3(1408, 384, 1), GameObject.Find("FondDOWN").transform.localScale);
			Assert.Equal(new Vector2(1366 / 64f, 12), GameObject.Find("Fond").GetComponent<Renderer>().material.mainTextureScale);
		}
	}
}
