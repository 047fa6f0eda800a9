using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>The title screen: IntroManager on GUIMANAGER with its panels (accounts, log in, register, edit with
		/// the ChangeName dialog, options menu, LAN), the class portraits (shown by Start), the mode buttons and the
		/// objects it finds by name; the help pages, the online browser and the network manager as prefabs.</summary>
		[Scene("Intro")]
		public static void Intro()
		{
			var m = new GameObject("GUIMANAGER").AddComponent<IntroManager>();
			GameObject F(string names, GameObject parent = null, bool active = true) => Fields(m, names, parent, active)[^1];
			m.version = new GameObject("NumVersion");
			m.buttonOnline = new GameObject("ONLINE");
			m.mainMenuButton = new GameObject("Menu");
			m.infoButton = new GameObject("Help");
			var accounts = F("accounts");
			F("accountName", accounts).name = "AccountName";
			F("accountNameB", accounts);
			F("accountName2 accountName2B", F("accountslogged"));
			var multi = F("multiPanel", null, false);
			F("multiClientIPInput icoMulti", multi);
			F("txtAlertMulti", multi, false);
			F("infoLogin playerEmailLoginInput playerPasswordLoginInput", F("logInPanel", null, false));
			F("infoRegister playerUserNameRegisterInput playerPasswordRegisterInput playerPasswordRegister2Input playerNewStart", F("registerPanel", null, false));
			var edit = F("editPanel", null, false);
			F("infoEdit playerUserNameEdit playerUserBlankName playerReset profileConvert", edit);
			// The ChangeName dialog has no maker in the sources: it stands in the edit panel as "HoldGUI", so it shows with it.
			var dialog = new GameObject("HoldGUI");
			dialog.transform.parent = edit.transform;
			dialog.AddComponent<ChangeName>().style = new GUIStyle();
			F("txtStyle icoStyle soundSlide musicSlide showdiceroll clickdicebar cursoreffect showfightdetails", F("mainMenuIntro"));
			F("warrior warriorSelected warriorf warriorfSelected archer archerSelected archerf archerfSelected archerUnselect " +
				"priest priestSelected priestf priestfSelected priestUnselect mage mageSelected magef magefSelected mageUnselect " +
				"thief thiefSelected thieff thieffSelected thiefUnselect onMale onFemale", null, false);
			F("fondSquare classicbutton voidbutton dicebutton buttonPlayAdventure buttonPlayPuzzle buttonPlayRogue buttonEditor middleAnchor myRef myRef2 myRef3");
			m.PuzzleButton = m.buttonPlayPuzzle.GetComponent<tk2dSprite>();
			m.RogueButton = m.buttonPlayRogue.GetComponent<tk2dSprite>();
			StandIn.Prefab = (path, prefab) =>
			{
				int n = path.StartsWith("Prefabs/Intro/Help") ? path[^1] - '0' : 0;
				if (n > 0) foreach (var part in new[] { "ToCancel", "More", "Less" }) StandIn.Part(prefab, part + n);
				if (path == "Prefabs/Online/SearchOnlineManager")
				{
					prefab.AddComponent<SearchOnline>().preview = StandIn.Part(prefab, "Preview");
					prefab.AddComponent<SearchSpecific>().style = new GUIStyle();
				}
				if (path == "Prefabs/Intro/NetworkManager") prefab.AddComponent<GameOnLan>();
			};
		}

		/// <summary>Field for each of the space-separated NAMES, in order.</summary>
		static GameObject[] Fields(MonoBehaviour owner, string names, GameObject parent = null, bool active = true)
		{
			var made = new System.Collections.Generic.List<GameObject>();
			foreach (var n in names.Split(' ')) made.Add(Field(owner, n, parent, active));
			return made.ToArray();
		}

		/// <summary>Makes an object named NAME (under PARENT, active or not) and points OWNER's public field NAME at it,
		/// or at its component when the field is of a component type.</summary>
		static GameObject Field(MonoBehaviour owner, string name, GameObject parent = null, bool active = true)
		{
			var g = new GameObject(name);
			if (parent != null) g.transform.parent = parent.transform;
			g.SetActive(active);
			var f = owner.GetType().GetField(name);
			f?.SetValue(owner, f.FieldType == typeof(GameObject) ? g : g.GetComponent(f.FieldType));
			return g;
		}
	}
}
