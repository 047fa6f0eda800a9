using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static class EditorScene
		{
			/// <summary>
			/// The level editor: EDITORMANAGER, the tool panels and menu buttons it finds by name in Awake
			/// (all active then), the ones it finds later, its two cameras, the hidden menus and the
			/// publish panel whose inputs show what is typed in the labels the editor reads.
			/// </summary>
			[Scene("Editor")]
			public static void Editor()
			{
				StandIn.Prefab = Shape;
				Host.CellOnScreen = Host.ThroughBasePos;
				EditorManager editor = new GameObject("EDITORMANAGER").AddComponent<EditorManager>();
				GameObject[] F(string names, GameObject parent = null, bool active = true) => Fields(editor, names, parent, active);
				void Texts(GameObject parent, string names) { foreach (GameObject g in F(names, parent)) g.AddComponent<tk2dTextMesh>(); }
				F("Selector Trash Try Type Size Floor Mode Zone FONDEraser1 FONDEraser4 FondPencilSelected FondPencilSelectedOff FondEraserSelected FondEraserSelectedOff");
				F("DungeonType DungeonSize DungeonFloor DungeonMode DungeonZone", new GameObject("AnchorUR"));
				F("Pencil", F("PencilPos", new GameObject("PencilPosition"))[0]);
				F("Eraser", F("EraserPos", new GameObject("EraserPosition"))[0]);

				editor.pencilPos = F("PencilAPos PencilBPos PencilCPos PencilDPos FondPencilSelector", new GameObject("FondPencilDropDown"))[..4];
				editor.eraserPos = F("EraserAPos EraserBPos FondEraserSelector", new GameObject("FondEraserDropDown"))[..2];

				F("tile1 tile2 tile3 tile4", new GameObject("FONDPencil1"));
				F("bigtile1 bigtile2 bigtile3 bigtile4", new GameObject("FONDPencil4"));

				GameObject mobs = new GameObject("FONDMob");
				F("mob1Loc mob2Loc mob3Loc but1 PlaceMobInfo RandomOff LimitedOff NoRandomShow OnClick LevelNum1 LevelNum2 LevelNum3", mobs);
				F("mob1", editor.mob1Loc); F("mob2", editor.mob2Loc); F("mob3", editor.mob3Loc);
				Texts(mobs, "TextLevelMobs TextToPlaceMobs MobCurrentHP MobCurrentATT MobCurrentDEF DrainLife PoisonEfect");
				GameObject items = new GameObject("FONDItem");
				F("obj1 obj2 obj3 but2 PlaceItemInfo RandomOffItem LimitedOffItem NoRandomShowItem", items);
				Texts(items, "TextToPlaceObjs");

				F("AlignedCamera", F("camSprite")[0])[0].AddComponent<AlignedCamera>();
				F("camUI")[0].AddComponent<tk2dCamera>();

				// Menus and panels hidden until opened.
				F("fondNoir myLoading", null, false);
				F("txtStyle icoStyle soundSlide musicSlide", F("mainMenuIntro", null, false)[0]);
				F("publishButton", F("mainMenuSave", null, false)[0]);
				F("infoPublish textPublishMapName textPublishMapDescription publishInput", F("publishPanel", null, false)[0]);
				Typed(editor.textPublishMapName);
				editor.publishInput.inputLabel = editor.textPublishMapDescription;
			}

			// A text field: what is typed into it shows in its own label.
			static void Typed(tk2dTextMesh label)
			{
				label.gameObject.AddComponent<tk2dUITextInput>().inputLabel = label;
			}

			// The parts the editor finds in its prefabs, by the prefab's name.
			static readonly Dictionary<string, string> prefabParts = new Dictionary<string, string>
			{
				["Editor11"] = "SpriteYes SpriteNo",
				["Editor13"] = "Type1 Type2 Type3 Type4 Type5 Type6 PositionType",
				["Editor15"] = "Size1 Size2 Size3 PositionSize",
				["Editor23"] = "QUESTION ToCancel1 More1",
				["Editor24"] = "QUESTION ToCancel2 More2",
				["Editor33"] = "Floor1 Floor2 PositionFloor",
				["Editor35"] = "Mode1 Mode2 PositionMode",
				["Editor37"] = "Zone1 Zone2 Zone3 Zone4 PositionZone",
			};

			/// <summary>
			/// Shapes the prefabs: the player and the mobs as on the board; the dialogs' buttons; the save
			/// and load dialogs holding their script with its fields on parts, the name and description
			/// typed into their labels; the sign's text panel with its text input.
			/// </summary>
			static void Shape(string path, GameObject prefab)
			{
				string name = path.Substring(path.LastIndexOf('/') + 1);
				if (name == "SaveMenu" || name == "LoadMenu")
				{
					Component script = prefab.AddComponent(name == "SaveMenu" ? typeof(FileManagerSave) : typeof(FileManagerLoad));
					foreach (FieldInfo f in script.GetType().GetFields())
					{
						GameObject part = StandIn.Part(prefab, f.Name);
						f.SetValue(script, f.FieldType == typeof(GameObject) ? part : (object)part.GetComponent(f.FieldType));
						if (f.Name == "slotName" || f.Name == "slotDescription") Typed((tk2dTextMesh)f.GetValue(script));
					}
					return;
				}
				if (name == "BigPanel")
					prefab.AddComponent<SignPanel>().textInput = StandIn.Part(prefab, "SignText").AddComponent<tk2dUITextInput>();
				else if (prefabParts.TryGetValue(name, out string parts))
					foreach (string part in parts.Split(' ')) StandIn.Part(prefab, part);
				else
					BoardPrefab(path, prefab);
			}
		}
	}
}
