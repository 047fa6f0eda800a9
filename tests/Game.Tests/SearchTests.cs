/*
 * Each test drives a scene through the Play harness by sending scripted commands, then checks the
 * text that Do returns along with static fields on SearchOnline and GlobalData. Most tests start
 * from Online, which names a player before opening the online browser. The guest test sends
 * StartOnline without setting a player and expects the login message instead. The last test
 * attaches its own component to try the selection list on its own.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SearchTests
	{
		// The intro with a logged-in player and the online browser opened.
		static Play Online(out string said)
		{
			var g = new Play("Intro");
			// Both globals are set before "load Intro", so StartOnline already finds a named
			// player when it is sent.
			GlobalData.PLAYER_ID = GlobalData.PLAYER_NAME = "anna";
			said = g.Do("load Intro", "send StartOnline", "show");
			return g;
		}

		[Fact]
		public void OkHandsTheThreeFieldsToTheBrowser()
		{
			var g = Online(out string said);
			Assert.Contains("gui window: Specific Search", said);
			// The intro's play button is hidden while the browser is open. A later test checks
			// that it comes back.
			Assert.False(GameObject.Find("buttonPlayAdventure"));
			said = g.Do("field \"Map ID\" 12", "field \"Map Name\" castle", "field \"Map Creator\" bob", "gui OK", "show");
			Assert.Contains("sound: Click", said);
			Assert.DoesNotContain("Specific Search", said);
			// Each dialog field goes into its own static, and "Map ID" goes to MapCode.
			Assert.Equal(("12", "castle", "bob"), (SearchOnline.MapCode, SearchOnline.MapName, SearchOnline.MapCreator));
			Assert.True(GlobalData.SearchSpecific);
		}

		[Fact]
		public void PublishedMapIsFoundPreviewedAndPlayedOnItsBoard()
		{
			var g = new Play("Editor");
			GlobalData.PLAYER_ID = GlobalData.PLAYER_NAME = "anna";
			// This publishes a map from the editor with one clicked cell at 3 3, then searches for
			// it by exact name from the intro.
			g.Do("send ToCancel", "click 3 3", "send ShowPublish", "type textPublishMapName castlemoat", "send PublishValidate", "frames 2",
				"load Intro", "send StartOnline", "field \"Map Name\" castlemoat", "gui OK", "wait 0.1");
			// One click on the result row shows its preview. The second click on the same row,
			// below, opens the map.
			string said = g.Do("gui \"castlemoat by anna\"", "frames 2", "show");
			Assert.Contains("Preview: texture: 53 grey, 0 red, 0 blue, 139 white", said);
			said = g.Do("gui \"castlemoat by anna\"", "wait 0.2", "show");
			Assert.Contains("scene: DungeonBoardRPG", said);
			Assert.Contains("LevelName: castlemoat", said);
			// Row 3 of the dumped board is expected to show the cell clicked in the editor.
			Assert.Contains("  3 #,,#,", said);
			// Restarting reloads the same published level and does not fall back to another one.
			Assert.Contains("LevelName: castlemoat", g.Do("send ToRestart"));
		}

		[Fact]
		public void SearchThatMatchesNothingSaysSo()
		{
			var said = Online(out _).Do("field \"Map Name\" nothing", "gui OK", "wait 0.1", "show");
			Assert.Contains("gui label: No map matches this search.", said);
			Assert.DoesNotContain("gui row:", said);
		}

		[Fact]
		public void CancelClosesTheDialog()
		{
			var said = Online(out _).Do("field \"Map Name\" castle", "gui Cancel", "show");
			Assert.Contains("sound: SubClick", said);
			Assert.DoesNotContain("Specific Search", said);
			Assert.True(SearchOnline.endOfLoading);
			// Cancel ends loading but leaves both search flags unset.
			Assert.False(SearchOnline.SpecificSearchFilled || GlobalData.SearchSpecific);
		}

		[Fact]
		public void ClosingTheBrowserGivesTheIntroItsButtonsBack()
		{
			var g = Online(out _);
			// Both the Cancel click and the HoldGUI ToCancel message come before the intro buttons
			// are checked.
			g.Do("gui Cancel", "send HoldGUI ToCancel");
			Assert.True(GameObject.Find("buttonPlayAdventure"));
			Assert.False(GameObject.Find("HoldGUI"));
		}

		[Fact]
		public void GuestIsAskedToLogInFirst()
		{
			var said = new Play("Intro").Do("send StartOnline", "show");
			Assert.Contains("sound: NotGood", said);
			Assert.Contains("infoLogin: Log in to use the online", said);
			Assert.DoesNotContain("Specific Search", said);
		}

		/// <summary>
		/// Each OnGUI pass redraws three rows, keeps the returned index in selected and records the
		/// index given to the open callback in opened. A value of -1 means none yet.
		/// </summary>
		class LevelList : MonoBehaviour
		{
			public int selected = -1, opened = -1;
			void OnGUI() => selected = GUILayoutx.SelectionList(selected, new[] { "Level 1", "Level 2", "Level 3" }, i => opened = i);
		}

		[Fact]
		public void SelectionListSelectsOnAPressAndOpensOnADoublePress()
		{
			var g = new Play("ThrowDice");
			var list = new GameObject("List").AddComponent<LevelList>();
			Assert.Contains("gui row: Level 3", g.Do("gui \"Level 2\"", "show"));
			// The first press on "Level 2" selects index 1 without opening it.
			Assert.Equal((1, -1), (list.selected, list.opened));
			// A second press on the already selected row opens it.
			g.Do("gui \"Level 2\"");
			Assert.Equal((1, 1), (list.selected, list.opened));
		}
	}
}
