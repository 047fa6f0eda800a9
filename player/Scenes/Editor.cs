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
				Parts(null, "Selector Trash Try Type Size Floor Mode Zone FONDEraser1 FONDEraser4 FondPencilSelected FondPencilSelectedOff FondEraserSelected FondEraserSelectedOff");
				Parts(new GameObject("AnchorUR"), "DungeonType DungeonSize DungeonFloor DungeonMode DungeonZone");
				Parts(Part("PencilPos", new GameObject("PencilPosition")), "Pencil");
				Parts(Part("EraserPos", new GameObject("EraserPosition")), "Eraser");

				GameObject pencils = new GameObject("FondPencilDropDown");
				editor.pencilPos = Parts(pencils, "PencilAPos PencilBPos PencilCPos PencilDPos FondPencilSelector", 4);
				GameObject erasers = new GameObject("FondEraserDropDown");
				editor.eraserPos = Parts(erasers, "EraserAPos EraserBPos FondEraserSelector", 2);

				GameObject[] tiles = Parts(new GameObject("FONDPencil1"), "tile1 tile2 tile3 tile4");
				editor.tile1 = tiles[0]; editor.tile2 = tiles[1]; editor.tile3 = tiles[2]; editor.tile4 = tiles[3];
				tiles = Parts(new GameObject("FONDPencil4"), "bigtile1 bigtile2 bigtile3 bigtile4");
				editor.bigtile1 = tiles[0]; editor.bigtile2 = tiles[1]; editor.bigtile3 = tiles[2]; editor.bigtile4 = tiles[3];

				GameObject mobs = new GameObject("FONDMob");
				GameObject[] m = Parts(mobs, "mob1Loc mob2Loc mob3Loc but1 PlaceMobInfo RandomOff LimitedOff NoRandomShow OnClick LevelNum1 LevelNum2 LevelNum3");
				editor.mob1Loc = m[0]; editor.mob2Loc = m[1]; editor.mob3Loc = m[2]; editor.but1 = m[3];
				editor.mob1 = Part("mob1", m[0]); editor.mob2 = Part("mob2", m[1]); editor.mob3 = Part("mob3", m[2]);
				Texts(mobs, "TextLevelMobs TextToPlaceMobs MobCurrentHP MobCurrentATT MobCurrentDEF DrainLife PoisonEfect");
				GameObject items = new GameObject("FONDItem");
				m = Parts(items, "obj1 obj2 obj3 but2 PlaceItemInfo RandomOffItem LimitedOffItem NoRandomShowItem");
				editor.obj1 = m[0]; editor.obj2 = m[1]; editor.obj3 = m[2]; editor.but2 = m[3];
				Texts(items, "TextToPlaceObjs");

				editor.camSprite = new GameObject("camSprite");
				Part("AlignedCamera", editor.camSprite).AddComponent<AlignedCamera>();
				editor.camUI = new GameObject("camUI");
				editor.camUI.AddComponent<tk2dCamera>();

				// Menus and panels hidden until opened.
				editor.fondNoir = Hidden("fondNoir");
				editor.myLoading = Hidden("myLoading");
				editor.mainMenuIntro = Hidden("mainMenuIntro");
				GameObject[] options = Parts(editor.mainMenuIntro, "txtStyle icoStyle soundSlide musicSlide");
				editor.txtStyle = options[0].AddComponent<tk2dTextMesh>();
				editor.icoStyle = options[1].AddComponent<tk2dSprite>();
				editor.soundSlide = options[2].AddComponent<tk2dUIScrollbar>();
				editor.musicSlide = options[3].AddComponent<tk2dUIScrollbar>();
				editor.mainMenuSave = Hidden("mainMenuSave");
				editor.publishButton = Part("publishButton", editor.mainMenuSave);
				editor.publishPanel = new GameObject("publishPanel");
				tk2dTextMesh[] t = Texts(editor.publishPanel, "infoPublish textPublishMapName textPublishMapDescription");
				editor.infoPublish = t[0]; editor.textPublishMapName = t[1]; editor.textPublishMapDescription = t[2];
				Typed(t[1]);
				editor.publishInput = Part("publishInput", editor.publishPanel).AddComponent<tk2dUITextInput>();
				editor.publishInput.inputLabel = t[2];
				editor.publishPanel.SetActive(false);
			}

			static GameObject Part(string name, GameObject parent)
			{
				GameObject part = new GameObject(name);
				if (parent != null) part.transform.parent = parent.transform;
				return part;
			}

			// The first COUNT of them are returned (all by default).
			static GameObject[] Parts(GameObject parent, string names, int count = -1)
			{
				var made = new List<GameObject>();
				foreach (string name in names.Split(' ')) made.Add(Part(name, parent));
				return made.GetRange(0, count < 0 ? made.Count : count).ToArray();
			}

			static tk2dTextMesh[] Texts(GameObject parent, string names)
			{
				var texts = new List<tk2dTextMesh>();
				foreach (GameObject g in Parts(parent, names)) texts.Add(g.AddComponent<tk2dTextMesh>());
				return texts.ToArray();
			}

			static GameObject Hidden(string name)
			{
				GameObject g = new GameObject(name);
				g.SetActive(false);
				return g;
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
