/*
 * Tests of account handling on the Intro scene, run by sending command scripts through Play and
 * checking the printed lines, PlayerPrefs and GlobalData. Most tests start from Registered, which
 * signs anna up and then waits for the reload. They then cover logging out and back in, a refused
 * duplicate name, renaming through the panel or the dialog, and resetting or converting saved
 * progress. Each Do call returns what that call printed, while Output holds everything printed so
 * far.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class AccountTests
	{
		/// <summary>
		/// The sign-up script: opens the register panel, types the name and the same password
		/// twice, then validates. LogInWorksAfterATakenNameWasRefused runs it a second time to try
		/// the name again.
		/// </summary>
		static readonly string[] register = { "send SignIn", "type playerUserNameRegisterInput anna",
			"type playerPasswordRegisterInput secret", "type playerPasswordRegister2Input secret", "send RegisterValidate" };

		// A game whose player has just registered as anna (the intro has reloaded).
		static Play Registered()
		{
			var g = new Play("Intro");
			g.Do(register);
			// Waiting 1.5 seconds before returning is what lets the callers see "scene: Intro" and
			// the logged-in name.
			g.Do("wait 1.5");
			return g;
		}

		[Fact]
		public void RegisterLogsTheNewNameInAfterTheReload()
		{
			// Registered throws away what its own Do calls returned, so the registration lines are
			// read from Output.
			var said = Registered().Output;
			Assert.Contains("infoRegister: Connecting...", said);
			Assert.Contains("scene: Intro", said);
			// The label shows the name in capitals, while PlayerPrefs keeps it exactly as typed.
			Assert.Contains("accountName2: ANNA", said);
			Assert.Equal("anna", PlayerPrefs.GetString("PLAYER_NAME"));
		}

		/// <summary>
		/// Each row makes one mistake: a space in the name, a confirmation that differs only in
		/// case, or a three-letter password. The expected text includes the line breaks the label
		/// shows.
		/// </summary>
		[Theory]
		[InlineData("an na", "secret", "secret", "Username not valid")]
		[InlineData("anna", "secret", "secreT", "The Password doesn't\n match")]
		[InlineData("anna", "sec", "sec", "Password too short \n 4 characters minimum")]
		public void RegisterMistakesShowARedMessage(string name, string password, string again, string message)
		{
			var g = new Play("Intro");
			// The quotes keep "an na" as one argument despite its space.
			var said = g.Do("send SignIn", "type playerUserNameRegisterInput \"" + name + "\"", "type playerPasswordRegisterInput " + password,
				"type playerPasswordRegister2Input " + again, "send RegisterValidate");
			Assert.Contains("infoRegister: " + message, said);
			Assert.Contains("sound: NotGood", said);
			Assert.Equal(Color.red, GameObject.Find("infoRegister").GetComponent<tk2dTextMesh>().color);
		}

		[Fact]
		public void LogInChecksThePasswordWithTheServer()
		{
			var g = Registered();
			g.Do("send LogOut", "send LogIn", "type playerEmailLoginInput anna", "type playerPasswordLoginInput wrong");
			// The wrong password is tried first in the same game, so the second attempt below only
			// retypes the password and keeps the typed name.
			Assert.Contains("infoLogin: Wrong username or password.", g.Do("send LogInValidate"));
			var said = g.Do("type playerPasswordLoginInput secret", "send LogInValidate", "show");
			Assert.Contains("scene: Intro", said);
			Assert.Contains("accountName2: ANNA", said);
			// After logging in, PLAYER_ID holds the user name itself.
			Assert.Equal("anna", GlobalData.PLAYER_ID);
		}

		[Fact]
		public void LogInWorksAfterATakenNameWasRefused()
		{
			var g = Registered();
			g.Do("send LogOut");
			// Registering anna again after logging out must be refused. Cancelling that panel must
			// then leave login working.
			Assert.Contains("already taken", g.Do(register));
			var said = g.Do("send ToCancelRegister", "send LogIn", "type playerEmailLoginInput anna", "type playerPasswordLoginInput secret", "send LogInValidate");
			Assert.Contains("accountName2: ANNA", said);
		}

		[Fact]
		public void LogOutGoesBackToGuest()
		{
			var said = Registered().Do("send LogOut", "show");
			Assert.Contains("AccountName: GUEST", said);
			// Only the text from the "current scene" heading of show onwards is searched. If that
			// heading is missing, IndexOf gives -1 and Substring throws.
			Assert.DoesNotContain("accountName2: ANNA", said.Substring(said.IndexOf("current scene")));
			Assert.Equal("Guest", PlayerPrefs.GetString("PLAYER_ID"));
		}

		[Fact]
		public void ChangeNameThroughTheEditPanel()
		{
			var said = Registered().Do("send ChangeName", "type playerUserNameEdit bob", "send EditValidate");
			Assert.Contains("accountName2: BOB", said);
			// GameObject converts to false when it is null, so this checks that the edit panel is
			// no longer found.
			Assert.False(GameObject.Find("editPanel"));
			Assert.Equal("bob", PlayerPrefs.GetString("PLAYER_NAME"));
		}

		[Fact]
		public void ChangeNameThroughTheDialog()
		{
			var g = Registered();
			Assert.Contains("gui window: Change Username", g.Do("send ChangeName", "show"));
			// The dialog's "New name" field is filled, its OK button is pressed, and after a short
			// wait the window must be gone.
			var said = g.Do("field \"New name\" carl", "gui OK", "wait 0.1", "show");
			Assert.Contains("accountName2: CARL", said);
			Assert.DoesNotContain("gui window", said);
			Assert.Equal("carl", PlayerPrefs.GetString("PLAYER_NAME"));
		}

		[Fact]
		public void ResetProgressLocksTheClassesAgain()
		{
			var g = Registered();
			// Progress is raised directly before the reset, so the reset has something to undo:
			// level 12 back to 1 and class 2 locked again.
			GlobalData.LevelReached[1] = 12;
			GlobalData.ClassUnlocked[2] = true;
			var said = g.Do("send ChangeName", "toggle playerReset on", "send ResetValidate", "wait 1.5");
			Assert.Contains("sound: Reset", said);
			Assert.Contains("scene: Intro", said);
			Assert.Equal(1, GlobalData.LevelReached[1]);
			Assert.False(GlobalData.ClassUnlocked[2]);
			Assert.True(GameObject.Find("priestUnselect"));
		}

		[Fact]
		public void ConvertTakesTheProfileSavedBeforeAccounts()
		{
			var g = Registered();
			// Progress saved under the old unprefixed keys as comma lists. The convert must load
			// "1,12,1,1" so that LevelReached[1] is 12, and must store it again under PLAYER_ID +
			// ".LevelReached".
			PlayerPrefs.SetString("LevelReached", "1,12,1,1");
			PlayerPrefs.SetString("ClassUnlocked", "1,1,1,0,0");
			g.Do("send ChangeName", "toggle profileConvert on", "send ResetValidate", "wait 1.5");
			Assert.Equal(12, GlobalData.LevelReached[1]);
			Assert.True(GameObject.Find("priest") && GlobalData.ROGUE_ENABLED);
			Assert.Equal("1,12,1,1", PlayerPrefs.GetString(GlobalData.PLAYER_ID + ".LevelReached"));
		}
	}
}
