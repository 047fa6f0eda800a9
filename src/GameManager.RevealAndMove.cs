/*
 * Moves the player one step on the grid and uncovers the dark cells in the 3x3 block around a
 * cell. movePosition rewrites the object layer at the old and new cells, stores the new position
 * in GlobalData and on the player transform, then calls testQuadDark, which reads that stored
 * position. testQuadDark applies any pending fire damage once; then, for each still-dark cell, it
 * destroys the dark object, spawns a shatter effect, clears the flag, may call world.MarkPosition
 * and may heal the player. testQuadDark2 does the same reveal around any given cell, without the
 * fire damage. Each cell calls testValues2 first, because the shared indexValues2 and values2
 * fields it fills are read right after, and the sounds play once per call, after all nine cells.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public partial class GameManager : MonoBehaviour
{
	/// <summary>
	/// Reveals the 3x3 block centred on the player's stored grid position. Cells go in a fixed
	/// order: centre, left, right, then the y-1 row from left to right, then the y+1 row from left
	/// to right. Healing is checked per cell against the current life, so the order decides which
	/// cells heal.
	/// </summary>
	private void testQuadDark()
	{
		// Read from GlobalData, so movePosition must update PlayerPosX/Y before calling this
		// method, or the old surroundings would be revealed.
		int x = GlobalData.PlayerPosX;
		int y = GlobalData.PlayerPosY;

		// Neighbour coordinates are used directly as array indices with no bounds check. The
		// centre must therefore be at least one cell in from every edge of dataDarksLayer and
		// darksLayer. For centre (0, y), xRightLeft is -1 and the lookup throws.
		int xRightLeft = x - 1;
		int xRightRight = x + 1;
		int yTopTop = y - 1;
		int yTopBot = y + 1;
		// Adds up the heal amounts granted during this call. It only decides whether the healing
		// sound plays; a zone whose HealTiles entry is 0 leaves it at 0 even when cells are
		// uncovered.
		int sumOfGive = 0;
		// Set by any uncovered cell so the discovery sound plays once per call, not once per cell.
		bool soundDark = false;
		// The pending fire damage is taken once and the flag is cleared, so the next call skips
		// it. It is subtracted before any healing below, so the same call's reveals can partly
		// offset it.
		if (firstFireDamages)
		{
			// Zone-based tables are indexed with DUNGEON_ZONE - 1, so zone 1 reads row 0.
			// DUNGEON_ZONE must be at least 1 for every table access in this file. This
			// subtraction has no clamp, so life can drop below the heal clamp's lower bound here.
			GlobalData.PLAYER_LIFE = GlobalData.PLAYER_LIFE - LevelData.DamageFire[GlobalData.DUNGEON_ZONE - 1, 0];
			firstFireDamages = false;
		}

		// Centre cell. The dataDarksLayer flag is the authority for each cell, and darksLayer at
		// the same index must still hold its GameObject while the flag is true.
		if (LevelData.dataDarksLayer[x, y])
		{
			soundDark = true;
			// DestroyImmediate removes the dark object at once, within this frame, rather than at
			// the end of it.
			Object.DestroyImmediate(darksLayer[x, y]);

			// The effect is spawned at this manager's transform and then moved onto the cell. Only
			// the assignment on the next line decides where it appears.
			var shatter = Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation) as GameObject;
			// Grid to world uses 64 units per cell with z fixed at -4. Cell (3, 5) becomes (192,
			// 320, -4).
			shatter.transform.position = new Vector3((x * 64), (y * 64), -4f);
			// The "shatter" tag lets these spawned effects be found and removed by tag later.
			shatter.tag = "shatter";

			// Clearing the flag makes each cell reveal only once. A later call over the same cell
			// skips it, with no second heal or effect.
			LevelData.dataDarksLayer[x, y] = false;

			// Must run before the condition below, because indexValues2 and values2 are shared
			// fields that still hold the previous cell's data until refilled.
			testValues2(x, y);
			// The cell reaches world.MarkPosition(…, false) only when there is no tile at it, the
			// first field is neither MOB nor WALL, and it is not an ITEM whose value is 0–5 or
			// 8–15. For example, ITEM with value 6 or 7 still passes, while ITEM 12 does not.
			if (!LevelData.dataTilesLayer[x, y] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL"
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5))
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15)))
			{
				world.MarkPosition(new Point3D(x, y, 0), false);
			}

			// Healing is checked per cell against the current life. Once a cell brings life up to
			// the maximum, the remaining cells in the block grant nothing and add nothing to
			// sumOfGive.
			if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
			{
				sumOfGive = sumOfGive + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
				// Clamped between -DamageTiles and PLAYER_LIFEMAX. With life 8, max 10 and heal 3,
				// the result is clamp(11, -d, 10) = 10, so a second revealed cell sees 10 < 10 as
				// false and does not heal.
				GlobalData.PLAYER_LIFE =
					Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1],
						-LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);
				// Runs only for cells that actually granted a heal, so a cell revealed at full
				// life skips it.
				ModifLifeTile(x, y);
			}
		}

		// Left neighbour (x-1, y): the same steps as the centre cell.
		if (LevelData.dataDarksLayer[xRightLeft, y])
		{
			soundDark = true;
			Object.DestroyImmediate(darksLayer[xRightLeft, y]);

			var shatter = Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation) as GameObject;
			shatter.transform.position = new Vector3((xRightLeft * 64), (y * 64), -4f);
			shatter.tag = "shatter";

			LevelData.dataDarksLayer[xRightLeft, y] = false;

			testValues2(xRightLeft, y);
			if (!LevelData.dataTilesLayer[xRightLeft, y] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL"
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5))
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15)))
			{
				world.MarkPosition(new Point3D(xRightLeft, y, 0), false);
			}

			if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
			{
				sumOfGive = sumOfGive + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
				GlobalData.PLAYER_LIFE =
					Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1],
						-LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);
				ModifLifeTile(xRightLeft, y);
			}
		}

		// Right neighbour (x+1, y).
		if (LevelData.dataDarksLayer[xRightRight, y])
		{
			soundDark = true;
			Object.DestroyImmediate(darksLayer[xRightRight, y]);

			var shatter = Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation) as GameObject;
			shatter.transform.position = new Vector3((xRightRight * 64), (y * 64), -4f);
			shatter.tag = "shatter";

			LevelData.dataDarksLayer[xRightRight, y] = false;

			testValues2(xRightRight, y);
			if (!LevelData.dataTilesLayer[xRightRight, y] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL"
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5))
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15)))
			{
				world.MarkPosition(new Point3D(xRightRight, y, 0), false);
			}

			if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
			{
				sumOfGive = sumOfGive + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
				GlobalData.PLAYER_LIFE =
					Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1],
						-LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);
				ModifLifeTile(xRightRight, y);
			}
		}

		// Row y-1 starts here: first (x-1, y-1), then (x, y-1) and (x+1, y-1) in the next two
		// blocks.
		if (LevelData.dataDarksLayer[xRightLeft, yTopTop])
		{
			soundDark = true;
			Object.DestroyImmediate(darksLayer[xRightLeft, yTopTop]);

			var shatter = Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation) as GameObject;
			shatter.transform.position = new Vector3((xRightLeft * 64), (yTopTop * 64), -4f);
			shatter.tag = "shatter";

			LevelData.dataDarksLayer[xRightLeft, yTopTop] = false;

			testValues2(xRightLeft, yTopTop);
			if (!LevelData.dataTilesLayer[xRightLeft, yTopTop] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL"
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5))
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15)))
			{
				world.MarkPosition(new Point3D(xRightLeft, yTopTop, 0), false);
			}

			if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
			{
				sumOfGive = sumOfGive + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
				GlobalData.PLAYER_LIFE =
					Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1],
						-LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);
				ModifLifeTile(xRightLeft, yTopTop);
			}
		}
		// Cell directly at (x, y-1).
		if (LevelData.dataDarksLayer[x, yTopTop])
		{
			soundDark = true;
			Object.DestroyImmediate(darksLayer[x, yTopTop]);

			var shatter = Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation) as GameObject;
			shatter.transform.position = new Vector3((x * 64), (yTopTop * 64), -4f);
			shatter.tag = "shatter";

			LevelData.dataDarksLayer[x, yTopTop] = false;

			testValues2(x, yTopTop);
			if (!LevelData.dataTilesLayer[x, yTopTop] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL"
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5))
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15)))
			{
				world.MarkPosition(new Point3D(x, yTopTop, 0), false);
			}

			if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
			{
				sumOfGive = sumOfGive + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
				GlobalData.PLAYER_LIFE =
					Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1],
						-LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);
				ModifLifeTile(x, yTopTop);
			}
		}
		// Cell (x+1, y-1), last of the y-1 row.
		if (LevelData.dataDarksLayer[xRightRight, yTopTop])
		{
			soundDark = true;
			Object.DestroyImmediate(darksLayer[xRightRight, yTopTop]);

			var shatter = Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation) as GameObject;
			shatter.transform.position = new Vector3((xRightRight * 64), (yTopTop * 64), -4f);
			shatter.tag = "shatter";

			LevelData.dataDarksLayer[xRightRight, yTopTop] = false;

			testValues2(xRightRight, yTopTop);
			if (!LevelData.dataTilesLayer[xRightRight, yTopTop] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL"
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5))
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15)))
			{
				world.MarkPosition(new Point3D(xRightRight, yTopTop, 0), false);
			}

			if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
			{
				sumOfGive = sumOfGive + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
				GlobalData.PLAYER_LIFE =
					Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1],
						-LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);
				ModifLifeTile(xRightRight, yTopTop);
			}
		}

		// Row y+1 starts here: (x-1, y+1), then (x, y+1) and (x+1, y+1).
		if (LevelData.dataDarksLayer[xRightLeft, yTopBot])
		{
			soundDark = true;
			Object.DestroyImmediate(darksLayer[xRightLeft, yTopBot]);

			var shatter = Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation) as GameObject;
			shatter.transform.position = new Vector3((xRightLeft * 64), (yTopBot * 64), -4f);
			shatter.tag = "shatter";

			LevelData.dataDarksLayer[xRightLeft, yTopBot] = false;

			testValues2(xRightLeft, yTopBot);
			if (!LevelData.dataTilesLayer[xRightLeft, yTopBot] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL"
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5))
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15)))
			{
				world.MarkPosition(new Point3D(xRightLeft, yTopBot, 0), false);
			}

			if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
			{
				sumOfGive = sumOfGive + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
				GlobalData.PLAYER_LIFE =
					Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1],
						-LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);
				ModifLifeTile(xRightLeft, yTopBot);
			}
		}
		// Cell directly at (x, y+1).
		if (LevelData.dataDarksLayer[x, yTopBot])
		{
			soundDark = true;
			Object.DestroyImmediate(darksLayer[x, yTopBot]);

			var shatter = Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation) as GameObject;
			shatter.transform.position = new Vector3((x * 64), (yTopBot * 64), -4f);
			shatter.tag = "shatter";

			LevelData.dataDarksLayer[x, yTopBot] = false;

			testValues2(x, yTopBot);
			if (!LevelData.dataTilesLayer[x, yTopBot] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL"
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5))
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15)))
			{
				world.MarkPosition(new Point3D(x, yTopBot, 0), false);
			}

			if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
			{
				sumOfGive = sumOfGive + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
				GlobalData.PLAYER_LIFE =
					Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1],
						-LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);
				ModifLifeTile(x, yTopBot);
			}
		}
		// Cell (x+1, y+1), the ninth and last cell checked.
		if (LevelData.dataDarksLayer[xRightRight, yTopBot])
		{
			soundDark = true;
			Object.DestroyImmediate(darksLayer[xRightRight, yTopBot]);

			var shatter = Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation) as GameObject;
			shatter.transform.position = new Vector3((xRightRight * 64), (yTopBot * 64), -4f);
			shatter.tag = "shatter";

			LevelData.dataDarksLayer[xRightRight, yTopBot] = false;

			testValues2(xRightRight, yTopBot);
			if (!LevelData.dataTilesLayer[xRightRight, yTopBot] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL"
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5))
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15)))
			{
				world.MarkPosition(new Point3D(xRightRight, yTopBot, 0), false);
			}

			if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
			{
				sumOfGive = sumOfGive + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
				GlobalData.PLAYER_LIFE =
					Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1],
						-LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);
				ModifLifeTile(xRightRight, yTopBot);
			}
		}
		// The healing sound needs both a non-zero heal total and nothurt still true. If nothurt is
		// false on entry, heals still apply but play no sound.
		if (sumOfGive != 0 && nothurt)
		{
			AudioController.Play("HealingTile");
		}
		// Plays once if any of the nine cells was uncovered, however many there were.
		if (soundDark)
		{
			AudioController.Play("DiscoverDark");
		}
		// nothurt is set back to true on every call, so a false value mutes the healing sound for
		// one call only.
		nothurt = true;
	}

	/// <summary>
	/// Same nine-cell reveal as testQuadDark, but centred on (goX, goY) instead of the player's
	/// stored position, and without the one-time fire damage step. The same edge precondition
	/// applies: goX and goY must be at least one cell in from every array border.
	/// </summary>
	private void testQuadDark2(int goX, int goY)
	{
		int x = goX;
		int y = goY;

		int xRightLeft = x - 1;
		int xRightRight = x + 1;
		int yTopTop = y - 1;
		int yTopBot = y + 1;

		int sumOfGive = 0;
		bool soundDark = false;

		// Centre cell (goX, goY). From here on the order of cells, heal checks and testValues2
		// calls is the same as in testQuadDark.
		if (LevelData.dataDarksLayer[x, y])
		{
			soundDark = true;
			Object.DestroyImmediate(darksLayer[x, y]);

			var shatter = Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation) as GameObject;
			shatter.transform.position = new Vector3((x * 64), (y * 64), -4f);
			shatter.tag = "shatter";
			// The flag is cleared after the shatter effect spawns but before testValues2 runs. The
			// order of these steps is the same as in testQuadDark.
			LevelData.dataDarksLayer[x, y] = false;

			testValues2(x, y);
			if (!LevelData.dataTilesLayer[x, y] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL"
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5))
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15)))
			{
				world.MarkPosition(new Point3D(x, y, 0), false);
			}

			if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
			{
				sumOfGive = sumOfGive + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
				GlobalData.PLAYER_LIFE =
					Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1],
						-LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);
				ModifLifeTile(x, y);
			}
		}

		// Left neighbour; the remaining eight blocks repeat the centre cell's steps for each
		// neighbour in turn.
		if (LevelData.dataDarksLayer[xRightLeft, y])
		{
			soundDark = true;
			Object.DestroyImmediate(darksLayer[xRightLeft, y]);

			var shatter = Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation) as GameObject;
			shatter.transform.position = new Vector3((xRightLeft * 64), (y * 64), -4f);
			shatter.tag = "shatter";
			LevelData.dataDarksLayer[xRightLeft, y] = false;

			testValues2(xRightLeft, y);
			if (!LevelData.dataTilesLayer[xRightLeft, y] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL"
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5))
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15)))
			{
				world.MarkPosition(new Point3D(xRightLeft, y, 0), false);
			}

			if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
			{
				sumOfGive = sumOfGive + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
				GlobalData.PLAYER_LIFE =
					Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1],
						-LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);
				ModifLifeTile(xRightLeft, y);
			}
		}

		if (LevelData.dataDarksLayer[xRightRight, y])
		{
			soundDark = true;
			Object.DestroyImmediate(darksLayer[xRightRight, y]);

			var shatter = Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation) as GameObject;
			shatter.transform.position = new Vector3((xRightRight * 64), (y * 64), -4f);
			shatter.tag = "shatter";
			LevelData.dataDarksLayer[xRightRight, y] = false;

			testValues2(xRightRight, y);
			if (!LevelData.dataTilesLayer[xRightRight, y] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL"
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5))
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15)))
			{
				world.MarkPosition(new Point3D(xRightRight, y, 0), false);
			}

			if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
			{
				sumOfGive = sumOfGive + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
				GlobalData.PLAYER_LIFE =
					Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1],
						-LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);
				ModifLifeTile(xRightRight, y);
			}
		}

		// Row goY-1, from left to right across the next three blocks.
		if (LevelData.dataDarksLayer[xRightLeft, yTopTop])
		{
			soundDark = true;
			Object.DestroyImmediate(darksLayer[xRightLeft, yTopTop]);

			var shatter = Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation) as GameObject;
			shatter.transform.position = new Vector3((xRightLeft * 64), (yTopTop * 64), -4f);
			shatter.tag = "shatter";
			LevelData.dataDarksLayer[xRightLeft, yTopTop] = false;

			testValues2(xRightLeft, yTopTop);
			if (!LevelData.dataTilesLayer[xRightLeft, yTopTop] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL"
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5))
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15)))
			{
				world.MarkPosition(new Point3D(xRightLeft, yTopTop, 0), false);
			}

			if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
			{
				sumOfGive = sumOfGive + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
				GlobalData.PLAYER_LIFE =
					Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1],
						-LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);
				ModifLifeTile(xRightLeft, yTopTop);
			}
		}
		if (LevelData.dataDarksLayer[x, yTopTop])
		{
			soundDark = true;
			Object.DestroyImmediate(darksLayer[x, yTopTop]);

			var shatter = Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation) as GameObject;
			shatter.transform.position = new Vector3((x * 64), (yTopTop * 64), -4f);
			shatter.tag = "shatter";
			LevelData.dataDarksLayer[x, yTopTop] = false;

			testValues2(x, yTopTop);
			if (!LevelData.dataTilesLayer[x, yTopTop] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL"
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5))
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15)))
			{
				world.MarkPosition(new Point3D(x, yTopTop, 0), false);
			}

			if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
			{
				sumOfGive = sumOfGive + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
				GlobalData.PLAYER_LIFE =
					Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1],
						-LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);
				ModifLifeTile(x, yTopTop);
			}
		}
		if (LevelData.dataDarksLayer[xRightRight, yTopTop])
		{
			soundDark = true;
			Object.DestroyImmediate(darksLayer[xRightRight, yTopTop]);

			var shatter = Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation) as GameObject;
			shatter.transform.position = new Vector3((xRightRight * 64), (yTopTop * 64), -4f);
			shatter.tag = "shatter";
			LevelData.dataDarksLayer[xRightRight, yTopTop] = false;

			testValues2(xRightRight, yTopTop);
			if (!LevelData.dataTilesLayer[xRightRight, yTopTop] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL"
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5))
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15)))
			{
				world.MarkPosition(new Point3D(xRightRight, yTopTop, 0), false);
			}

			if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
			{
				sumOfGive = sumOfGive + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
				GlobalData.PLAYER_LIFE =
					Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1],
						-LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);
				ModifLifeTile(xRightRight, yTopTop);
			}
		}

		// Row goY+1, from left to right across the last three blocks.
		if (LevelData.dataDarksLayer[xRightLeft, yTopBot])
		{
			soundDark = true;
			Object.DestroyImmediate(darksLayer[xRightLeft, yTopBot]);

			var shatter = Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation) as GameObject;
			shatter.transform.position = new Vector3((xRightLeft * 64), (yTopBot * 64), -4f);
			shatter.tag = "shatter";
			LevelData.dataDarksLayer[xRightLeft, yTopBot] = false;

			testValues2(xRightLeft, yTopBot);
			if (!LevelData.dataTilesLayer[xRightLeft, yTopBot] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL"
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5))
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15)))
			{
				world.MarkPosition(new Point3D(xRightLeft, yTopBot, 0), false);
			}

			if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
			{
				sumOfGive = sumOfGive + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
				GlobalData.PLAYER_LIFE =
					Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1],
						-LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);
				ModifLifeTile(xRightLeft, yTopBot);
			}
		}
		if (LevelData.dataDarksLayer[x, yTopBot])
		{
			soundDark = true;
			Object.DestroyImmediate(darksLayer[x, yTopBot]);

			var shatter = Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation) as GameObject;
			shatter.transform.position = new Vector3((x * 64), (yTopBot * 64), -4f);
			shatter.tag = "shatter";
			LevelData.dataDarksLayer[x, yTopBot] = false;

			testValues2(x, yTopBot);
			if (!LevelData.dataTilesLayer[x, yTopBot] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL"
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5))
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15)))
			{
				world.MarkPosition(new Point3D(x, yTopBot, 0), false);
			}

			if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
			{
				sumOfGive = sumOfGive + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
				GlobalData.PLAYER_LIFE =
					Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1],
						-LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);
				ModifLifeTile(x, yTopBot);
			}
		}
		if (LevelData.dataDarksLayer[xRightRight, yTopBot])
		{
			soundDark = true;
			Object.DestroyImmediate(darksLayer[xRightRight, yTopBot]);

			var shatter = Instantiate(GameData.effectsPrefabs[3], transform.position, transform.rotation) as GameObject;
			shatter.transform.position = new Vector3((xRightRight * 64), (yTopBot * 64), -4f);
			shatter.tag = "shatter";
			LevelData.dataDarksLayer[xRightRight, yTopBot] = false;

			testValues2(xRightRight, yTopBot);
			if (!LevelData.dataTilesLayer[xRightRight, yTopBot] && indexValues2[0] != "MOB" && indexValues2[0] != "WALL"
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 0 && values2[1] <= 5))
				&& !(indexValues2[0] == "ITEM" && (values2[1] >= 8 && values2[1] <= 15)))
			{
				world.MarkPosition(new Point3D(xRightRight, yTopBot, 0), false);
			}

			if (GlobalData.PLAYER_LIFE < GlobalData.PLAYER_LIFEMAX)
			{
				sumOfGive = sumOfGive + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1];
				GlobalData.PLAYER_LIFE =
					Mathf.Clamp(GlobalData.PLAYER_LIFE + LevelData.HealTiles[GlobalData.DUNGEON_ZONE - 1],
						-LevelData.DamageTiles[GlobalData.DUNGEON_ZONE - 1], GlobalData.PLAYER_LIFEMAX);
				ModifLifeTile(xRightRight, yTopBot);
			}
		}
		// The same sound rules as testQuadDark: the heal sound needs a non-zero total and nothurt
		// true.
		if (sumOfGive != 0 && nothurt)
		{
			AudioController.Play("HealingTile");
		}
		if (soundDark)
		{
			AudioController.Play("DiscoverDark");
		}
		// Also resets nothurt to true, so either reveal method ends the one-call mute.
		nothurt = true;
	}

	/// <summary>
	/// Moves the player to grid cell (movex, movey) and then reveals around it. The target is not
	/// checked here for adjacency, walls or bounds, so callers must pass a valid cell. The camera
	/// update at the end runs even when cantClick blocks the move.
	/// </summary>
	private void movePosition(int movex, int movey)
	{
		// While cantClick is true, no state changes at all: no sound, no layer writes and no
		// position change, only MoveCam.
		if (!cantClick)
		{
			AudioController.Play("BruitsdePas");
			// Removes every object tagged "path" before the move.
			DestroyTagObjects("path");

			// Pixel position for the new cell, at 64 units per cell. Cell (2, 4) becomes (128,
			// 256).
			float posx = (movex * 64);
			float posy = (movey * 64);
			// Reads the old cell before PlayerPosX/Y are overwritten below. Moving this after the
			// position update would inspect the target instead.
			testIndex(GlobalData.PlayerPosX, GlobalData.PlayerPosY);
			// The old cell is reset to "0-0-0-1" unless it holds ITEM 6–10, ITEM 17–23 or WALL
			// 2–3, which keep their entry. int.Parse runs only after the first field matches,
			// because && short-circuits, so other entries never have their second field parsed.
			if (!(indexTest[0] == "ITEM" && int.Parse(indexTest[1]) >= 6 && int.Parse(indexTest[1]) <= 10)
				&& !(indexTest[0] == "ITEM" && int.Parse(indexTest[1]) >= 17 && int.Parse(indexTest[1]) <= 23)
				&& !(indexTest[0] == "WALL" && int.Parse(indexTest[1]) >= 2 && int.Parse(indexTest[1]) <= 3))
			{
				// Overwrites whatever string was at the old position, which removes the player
				// marker from the object layer.
				LevelData.dataObjectsLayer[GlobalData.PlayerPosX, GlobalData.PlayerPosY] = "0-0-0-1";
			}
			// testIndex refills the same indexTest field, so the old cell's result is gone after
			// this call.
			testIndex(movex, movey);
			if (!(indexTest[0] == "ITEM" && int.Parse(indexTest[1]) >= 6 && int.Parse(indexTest[1]) <= 10)
				&& !(indexTest[0] == "ITEM" && int.Parse(indexTest[1]) >= 17 && int.Parse(indexTest[1]) <= 23)
				&& !(indexTest[0] == "WALL" && int.Parse(indexTest[1]) >= 2 && int.Parse(indexTest[1]) <= 3))
			{
				// The player marker is written only if the target is not one of the same excluded
				// ITEM or WALL ranges. On those cells the object entry stays and the marker is not
				// written, although the position still moves.
				LevelData.dataObjectsLayer[movex, movey] = "PLAYER-0-1-0";
			}
			// Must come before testQuadDark, which reads these fields to pick the block to reveal.
			GlobalData.PlayerPosX = movex;
			GlobalData.PlayerPosY = movey;
			// The z value comes from GlobalData.calcZ for the target cell rather than a fixed
			// depth.
			player.transform.position = new Vector3(posx, posy, GlobalData.calcZ(movex, movey));
			// Reveal and any heal or fire damage happen after the move, so the life values shown
			// by the UI calls below already include them.
			testQuadDark();
			// Refreshes both the life display and the life bar after the life changes from
			// testQuadDark.
			UIManager.Instance.UpdateLife();
			UIManager.Instance.UpdateLifeBar();
		}
		// Outside the cantClick check, so the camera is updated on every call.
		MoveCam();
	}
}
