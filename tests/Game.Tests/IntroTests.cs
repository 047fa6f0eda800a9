/*
 * Tests of the Intro scene: the first screen, options and class choices that must survive a
 * restart, the void mode lock, help pages, the locked tooltip, and each mode button's scene.
 * Restart builds a new Play on the same GAME_DATA_DIR, so what the first run saved is read back.
 * Shown checks whether an object with that name is found.
 */
using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class IntroTests
	{
		static bool Shown(string name) => GameObject.Find(name) != null;

		// The same data folder, started again.
		static Play Restart() => new Play("Intro", Environment.GetEnvironmentVariable("GAME_DATA_DIR"));

		[Fact]
		public void OpenTheGameShowsVersionGuestWarriorAndMusic()
		{
			var g = new Play("Intro");
			var said = g.Do("show");
			Assert.Contains("NumVersion: v 1.15", said);
			Assert.Contains("AccountName: GUEST", said);
			// The music line is printed when the scene opens, before this Do call, so it is read
			// from Output.
			Assert.Contains("music: MusicIntro", g.Output);
			Assert.True(Shown("warriorSelected") && Shown("onMale") && Shown("archerUnselect"));
			Assert.False(Shown("accountName2"));
		}

		[Fact]
		public void OptionsAreSavedOnCloseAndKeptAfterARestart()
		{
			var g = new Play("Intro");
			// Escape opens the menu, where both sliders and the cursor effect are set and the
			// board style changed. The second Escape must close the menu and leave SFX at 0.3.
			g.Do("key Escape", "slide soundSlide 0.3", "slide musicSlide 0.5", "toggle cursoreffect off", "send ChangeStyle");
			Assert.Contains("txtStyle: BOARD STYLE", g.Output);
			g.Do("key Escape");
			Assert.False(Shown("mainMenuIntro"));
			Assert.Equal(0.3f, AudioController.CategoryVolumes["SFX"]);

			// A fresh start must show the saved style, music level and cursor setting once the
			// main menu is opened.
			var said = Restart().Do("send MainMenu", "show");
			Assert.Contains("txtStyle: BOARD STYLE", said);
			Assert.Equal(0.5f, GameObject.Find("musicSlide").GetComponent<tk2dUIScrollbar>().Value);
			Assert.False(GameObject.Find("cursoreffect").GetComponent<tk2dUIToggleButton>().IsOn);
		}

		[Fact]
		public void ChosenClassAndGenderAreShownAndSaved()
		{
			new Play("Intro").Do("send SelectClass 3", "send ChangeSex 1");
			Assert.Equal("Mage", GlobalData.PLAYER_CLASS);
			Assert.True(Shown("magefSelected") && Shown("onFemale") && Shown("warrior"));

			// Restart alone must bring back Mage and female, with the male and plain mage choices
			// no longer shown.
			Restart();
			Assert.Equal("Mage", GlobalData.PLAYER_CLASS);
			Assert.True(Shown("magefSelected") && Shown("onFemale"));
			Assert.False(Shown("mageSelected") || Shown("onMale"));
		}

		[Fact]
		public void VoidNeedsItsUnlock()
		{
			var g = new Play("Intro");
			// With void locked, pressing it plays NotGood and keeps the classic button. Unlocking
			// it through GlobalData lets the same press switch modes.
			Assert.Contains("sound: NotGood", g.Do("send SetVoid"));
			Assert.True(Shown("classicbutton") && !Shown("voidbutton") && !GlobalData.VOID);

			GlobalData.VOID_ENABLED = true;
			Assert.Contains("sound: Slide", g.Do("send SetVoid"));
			Assert.True(Shown("voidbutton") && !Shown("classicbutton") && GlobalData.VOID);
		}

		[Fact]
		public void HelpPagesTurnBothWaysAndClose()
		{
			var g = new Play("Intro");
			g.Do("send Help");
			Assert.True(Shown("INFO1") && !Shown("fondSquare"));
			// ClickMore 1 moves to page 2 and ClickLess 2 back to page 1. ClickLess on page 1
			// wraps round to INFO5.
			g.Do("send ClickMore 1");
			Assert.True(Shown("INFO2") && !Shown("INFO1"));
			Assert.Contains("less: 1", g.Do("send ClickLess 2"));
			Assert.True(Shown("INFO1") && !Shown("INFO2"));
			g.Do("send ClickLess 1");
			Assert.True(Shown("INFO5") && !Shown("INFO1"));
			g.Do("send ToCancel");
			Assert.False(IntroManager.questionAsk);
		}

		[Fact]
		public void ExplainShowsTheLockedTooltipWhilePuzzleIsLocked()
		{
			// On a fresh profile the puzzle is locked, so Explain 2 must create the locked tooltip
			// Explain2b.
			new Play("Intro").Do("send Explain 2");
			Assert.True(Shown("Explain2b(Clone)"));
		}

		/// <summary>
		/// A null scene means the button must be refused with NotGood. For example, puzzle is
		/// refused at level 1 but opens its level select at 5, and rogue-like is tried at 9.
		/// </summary>
		[Theory]
		[InlineData(1, "StartPuzzle", null)]
		[InlineData(5, "StartPuzzle", "SelectLevelPuzzle1")]
		[InlineData(1, "StartRPG", "DiceSelect")]
		[InlineData(9, "StartRogueLike", "DungeonBoardROGUE")]
		[InlineData(1, "StartEditor", "Editor")]
		[InlineData(1, "StartLevel", "SelectGameType")]
		[InlineData(1, "Continue", "SelectPerso")]
		[InlineData(1, "Credits", "Credit")]
		[InlineData(1, "HallOfFame", "HallOfFame")]
		public void ModeButtonsLoadTheirScenesOnceUnlocked(int levelReached, string button, string scene)
		{
			var g = new Play("Intro");
			GlobalData.LevelReached[1] = levelReached;
			// Intro is loaded again after LevelReached[1] is set, so the button is pressed in a
			// scene started with that value.
			var said = g.Do("load Intro", "send " + button);
			if (scene == null) Assert.Contains("sound: NotGood", said);
			else Assert.Contains("scene: " + scene, said);
		}
	}
}
