public partial class GameManagerRPG : UnityEngine.MonoBehaviour
{
	private enum MobType { basic, elemental, vampiric, magical, poisonous, undead, hidden };

	public partial class World
	{
		/// <summary>
		/// Pads each dimension by two so the grid gets a one-cell border on every side; callers
		/// pass interior coordinates from 0 to width-1 (and so on), and the border keeps a position
		/// one step outside that range inside the array.
		/// </summary>
		public World(int width, int height, int depth)
		{
			this.sx = width + 2;
			this.sy = height + 2;
			this.sz = depth + 2;
			// Flat index of padded cell (1,1,1), added to interior coordinates to shift them onto
			// the padded grid; for width, height and depth of 3, sx = sy = 5 and offsetIdx = 1 +
			// (1 + 5) * 5 = 31.
			this.offsetIdx = 1 + (1 + 1 * this.sy) * this.sx;
			this.worldBlocked = new bool[this.sx * this.sy * this.sz];

			// The three loop pairs mark all six faces of the padded box as blocked, so
			// PositionIsFree reports false for any position one step outside the interior.
			for (int x = 0; x < this.sx; x++)
			{
				for (int y = 0; y < this.sy; y++)
				{
					MarkPositionEx(new Point3D(x, y, 0), true);
					MarkPositionEx(new Point3D(x, y, this.sz - 1), true);
				}
			}

			for (int y = 0; y < this.sy; y++)
			{
				for (int z = 0; z < this.sz; z++)
				{
					MarkPositionEx(new Point3D(0, y, z), true);
					MarkPositionEx(new Point3D(this.sx - 1, y, z), true);
				}
			}

			for (int z = 0; z < this.sz; z++)
			{
				for (int x = 0; x < this.sx; x++)
				{
					MarkPositionEx(new Point3D(x, 0, z), true);
					MarkPositionEx(new Point3D(x, this.sy - 1, z), true);
				}
			}
		}

		public int Left
		{
			get { return 0; }
		}

		/// <summary>
		/// Returns width, not the last x index; PathFinder uses Right, Top and Back as the interior
		/// sizes.
		/// </summary>
		public int Right
		{
			get { return this.sx - 2; }
		}

		public int Bottom
		{
			get { return 0; }
		}

		public int Top
		{
			get { return this.sy - 2; }
		}

		public int Front
		{
			get { return 0; }
		}

		public int Back
		{
			get { return this.sz - 2; }
		}

		public void MarkPosition(Point3D position, bool value)
		{
			this.worldBlocked[this.offsetIdx + position.X + (position.Y + position.Z * this.sy) * this.sx] = value;
		}

		private void MarkPositionEx(Point3D position, bool value)
		{
			this.worldBlocked[position.X + (position.Y + position.Z * this.sy) * this.sx] = value;
		}

		public bool PositionIsFree(Point3D position)
		{
			return !this.worldBlocked[this.offsetIdx + position.X + (position.Y + position.Z * this.sy) * this.sx];
		}
	}

	/// <summary>
	/// Despite the name, this is a singly linked list kept in ascending cost order, so Add walks
	/// the list and ExtractFirst takes the head in constant time.
	/// </summary>
	public class MinHeap
	{
		public MinHeap()
		{
		}

		public bool HasNext()
		{
			return this.listHead != null;
		}

		public void Add(SearchNode item)
		{
			if (this.listHead == null)
			{
				this.listHead = item;
			}
			else
			{
				if (item.cost <= this.listHead.cost)
				{
					item.nextListElem = this.listHead;
					this.listHead = item;
				}
				else
				{
					SearchNode node;
					// Stops before the first node whose cost is not below the item's, so among
					// equal costs the new item goes first, as it does at the head.
					for (node = this.listHead; node.nextListElem != null && node.nextListElem.cost < item.cost; node = node.nextListElem)
					{
					}

					item.nextListElem = node.nextListElem;
					node.nextListElem = item;
				}
			}
		}

		/// <summary>
		/// Requires a non-empty list: listHead is dereferenced unconditionally, so check HasNext
		/// first.
		/// </summary>
		public SearchNode ExtractFirst()
		{
			SearchNode res = this.listHead;
			this.listHead = this.listHead.nextListElem;
			return res;
		}

		private SearchNode listHead;
	}

	public static class PathFinder
	{
		class Surr
		{
			public Surr(int x, int y, int z)
			{
				Point = new Point3D(x, y, z);
				Cost = x * x + y * y + z * z;
			}

			public Point3D Point;
			public int Cost;
		}

		/// <summary>
		/// Four unit steps in the x-y plane, each with Cost 1; z never changes.
		/// </summary>
		private static Surr[] surrounding =
		{
			new Surr(0, -1, 0),
			new Surr(1, 0, 0),
			new Surr(0, 1, 0),
			new Surr(-1, 0, 0),
		};

		/// <summary>
		/// Searches from end back to start, so the returned node sits at start and following next
		/// leads toward end; null means no route.
		/// </summary>
		public static SearchNode FindPath(World world, Point3D start, Point3D end)
		{
			return FindPathReversed(world, end, start);
		}

		private static SearchNode FindPathReversed(World world, Point3D start, Point3D end)
		{
			SearchNode initialNode = new SearchNode(start, 0, 0, null);
			MinHeap heap = new MinHeap();
			heap.Add(initialNode);

			int sx = world.Right;
			int sy = world.Top;
			int sz = world.Back;

			// Cells are marked when queued, so each interior cell enters the list at most once and
			// the first route that reaches it is kept.
			bool[] proc = new bool[sx * sy * sz];
			proc[start.X + (start.Y + start.Z * sy) * sx] = true;

			while (heap.HasNext())
			{
				SearchNode node = heap.ExtractFirst();
				if (node.position.GetDistanceSquared(end) <= 3)
					return new SearchNode(end, node.pathCost + 1, node.cost + 1, node);

				for (int i = 0; i < surrounding.Length; i++)
				{
					Surr surr = surrounding[i];
					Point3D position = new Point3D(node.position, surr.Point);
					int index = position.X + (position.Y + position.Z * sy) * sx;
					// PositionIsFree is evaluated first, so border cells, whose index can fall
					// outside proc, never reach the proc lookup.
					if (world.PositionIsFree(position) && !proc[index])
					{
						proc[index] = true;
						int pathCost = node.pathCost + surr.Cost;
						int cost = pathCost + position.GetDistanceSquared(end);
						SearchNode nextNode = new SearchNode(position, cost, pathCost, node);
						heap.Add(nextNode);
					}
				}
			}

			return null;
		}
	}

	public class SearchNode
	{
		public SearchNode(Point3D position, int cost, int pathCost, SearchNode next)
		{
			this.position = position;
			this.cost = cost;
			this.pathCost = pathCost;
			this.next = next;
		}

		public Point3D position;
		public int cost;
		public int pathCost;
		public SearchNode next;
		public SearchNode nextListElem;
	}
}
