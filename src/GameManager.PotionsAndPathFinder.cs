/*
 * Draws floating life numbers over the player or the active mob from digit sprites, steps through
 * four info spots, picks the player's face and tint from fight and status state, puts out a fire
 * tile when the ice spell is used, and holds a grid pathfinder. The number methods split a value
 * into decimal digits and set sprite ids on child tk2dSprite slots of a spawned prefab, storing
 * the slots in the shared multiScriptLife field. stopFire rewrites the level layers and marks the
 * tile free in world, so later searches can pass it. PathFinder searches a World grid padded with
 * a blocked border, keeps SearchNode entries in a cost-sorted list and returns a chain linked
 * through next.
 */
using UnityEngine;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Spawns a life-change number over the player. A negative life gives red digits from prefab 4,
    /// zero or positive gives green from prefab 5, and type 1 forces blue from prefab 20. Any type
    /// other than -1 also spawns a hit effect from player prefab 3 + type.
    /// </summary>
    void DrinkMe(int life, int type)
    {
        bool _greaterHundred = false;
        bool _greaterTen = false;

        // Mathf.Sign returns 1 for zero, so a life of 0 is shown in green.
        string color = (Mathf.Sign(life) == -1 ? "Red" : "Green");
        int numberType = (color == "Red" ? 4 : 5);

        if (type == 1)
        {
            color = "Blue";
            numberType = 20;
        }

        // counterlife runs 1, 2, then resets to 0 at the end, so spawned displays alternate
        // between the names lifeNumber1 and lifeNumber2.
        counterlife += 1;

        GameObject numberDisplay = Instantiate(GameData.inBoardPrefabs[numberType], player.transform.position, transform.rotation) as GameObject;
        numberDisplay.transform.position = new Vector3(player.transform.position.x - 8, player.transform.position.y + 16, -10);

        numberDisplay.name = "lifeNumber" + counterlife;
        numberName = "lifeNumber" + counterlife;

        // Red values are negated so the digit maths below works on a positive number; for example,
        // -47 becomes 47.
        life = (color == "Red" ? -life : life);
        if (type != -1)
        {
            hitPlayer = Instantiate(LevelData.playerPrefabs[3 + type], player.transform.position, transform.rotation) as GameObject;
            hitPlayer.name = "hitPlayer";
            hitPlayerName = "hitPlayer";
        }
        // Only three decimal digits are taken, so 1234 shows as 234. For 47 this gives units 7,
        // dizaines 4 and hundreds 0.
        int units = (life) % 10;
        int dizaines = (life / 10) % 10;
        int hundreds = (life / 100) % 10;

        // These flags are true when that digit is zero. For 47, _greaterHundred is true and
        // _greaterTen is false, so the two-digit branch is used.
        if (dizaines < 1)
        {
            _greaterTen = true;
        }
        if (hundreds < 1)
        {
            _greaterHundred = true;
        }
        // Slots 1 to 3 are filled from left to right and slot 0 is not written. Three digits use
        // slots 1, 2 and 3, two digits use slots 1 and 2, and one digit uses slot 1. Sprite names
        // look like GreenNumber7.
        multiScriptLife = numberDisplay.GetComponentsInChildren<tk2dSprite>();

        if (!_greaterHundred)
        {
            int _spriteUnits = multiScriptLife[3].GetSpriteIdByName(color + "Number" + units);
            multiScriptLife[3].spriteId = _spriteUnits;

            int _spritedizaines = multiScriptLife[2].GetSpriteIdByName(color + "Number" + dizaines);
            multiScriptLife[2].spriteId = _spritedizaines;

            int _spritehundreds = multiScriptLife[1].GetSpriteIdByName(color + "Number" + hundreds);
            multiScriptLife[1].spriteId = _spritehundreds;
        }
        else
        {
            // With a zero hundreds digit and a non-zero tens digit, the tens digit goes to slot 1
            // and the units digit to slot 2. A value such as 5 falls to the single-slot case.
            if (!_greaterTen)
            {
                int _spriteUnits = multiScriptLife[2].GetSpriteIdByName(color + "Number" + units);
                multiScriptLife[2].spriteId = _spriteUnits;

                int _spritedizaines = multiScriptLife[1].GetSpriteIdByName(color + "Number" + dizaines);
                multiScriptLife[1].spriteId = _spritedizaines;
            }
            else
            {
                int _spriteUnits = multiScriptLife[1].GetSpriteIdByName(color + "Number" + units);
                multiScriptLife[1].spriteId = _spriteUnits;
            }
        }

        if (counterlife == 2)
            counterlife = 0;

    }

    /// <summary>
    /// Shows a green heal number under the active mob, 9 units below its position instead of 16
    /// above. It has no counter, no name and no hit effect, and otherwise uses the same
    /// digit-to-slot layout as DrinkMe.
    /// </summary>
    void HealMob(int life)
    {
        bool _greaterHundred = false;
        bool _greaterTen = false;

        string color = "Green";
        int numberType = 5;

        GameObject numberDisplay = Instantiate(GameData.inBoardPrefabs[numberType], activeMob.transform.position, transform.rotation) as GameObject;
        numberDisplay.transform.position = new Vector3(activeMob.transform.position.x - 8, activeMob.transform.position.y - 9, -10);


        int units = (life) % 10;
        int dizaines = (life / 10) % 10;
        int hundreds = (life / 100) % 10;

        if (dizaines < 1)
        {
            _greaterTen = true;
        }
        if (hundreds < 1)
        {
            _greaterHundred = true;
        }
        multiScriptLife = numberDisplay.GetComponentsInChildren<tk2dSprite>();

        if (!_greaterHundred)
        {
            int _spriteUnits = multiScriptLife[3].GetSpriteIdByName(color + "Number" + units);
            multiScriptLife[3].spriteId = _spriteUnits;

            int _spritedizaines = multiScriptLife[2].GetSpriteIdByName(color + "Number" + dizaines);
            multiScriptLife[2].spriteId = _spritedizaines;

            int _spritehundreds = multiScriptLife[1].GetSpriteIdByName(color + "Number" + hundreds);
            multiScriptLife[1].spriteId = _spritehundreds;
        }
        else
        {
            if (!_greaterTen)
            {
                int _spriteUnits = multiScriptLife[2].GetSpriteIdByName(color + "Number" + units);
                multiScriptLife[2].spriteId = _spriteUnits;

                int _spritedizaines = multiScriptLife[1].GetSpriteIdByName(color + "Number" + dizaines);
                multiScriptLife[1].spriteId = _spritedizaines;
            }
            else
            {
                int _spriteUnits = multiScriptLife[1].GetSpriteIdByName(color + "Number" + units);
                multiScriptLife[1].spriteId = _spriteUnits;
            }
        }
    }
    /// <summary>
    /// Each call hides the current info spot and shows the next, with a toggle sound. After index 3
    /// is hidden the counter reaches 4, and then input is unlocked and the black overlay is hidden
    /// instead.
    /// </summary>
    void OffInfo()
    {
        infoSpot[infoCompteur].SetActive(false);
        infoCompteur += 1;
        if (infoCompteur == 4)
        {
            GlobalData.questionAsk = false;
            cantRun = false;
            cantHitKey = false;
            cantClick = false;
            fondNoirTotal.SetActive(false);
        }
        else
        {
            AudioController.Play("Toggle");
            infoSpot[infoCompteur].SetActive(true);
        }
    }

    /// <summary>
    /// Chooses a face sprite from numIDFace[class, gender, action]. Gender is 1 only for exactly
    /// "Female".
    /// </summary>
    void initFace()
    {
        int _gender = 0;

        if (GlobalData.PLAYER_GENDER == "Female")
        {
            _gender = 1;
        }

        int _action =0;

        // Action index: fight with poison gives 4, fight with weakness gives 5, fight alone gives
        // 1, poison gives 2, weakness gives 3, and anything else gives 0. Poison is checked before
        // weakness, so it wins when both are active.
        if (inFight & GlobalData.POISON_FORCE > 0)
        {
            _action =4;
        }
        else if (inFight & GlobalData.WEAKNESS_FORCE > 0)
        {
            _action =5;
        }
        else
        if (inFight)
        {
            _action = 1;
        }

        else if (GlobalData.POISON_FORCE > 0)
        {
            _action =2;
        }

        else if (GlobalData.WEAKNESS_FORCE > 0)
        {
            _action = 3;
        }

        playerFace.spriteId = numIDFace[GlobalData.PLAYER_CLASSNUM, _gender, _action];

    }

    /// <summary>
    /// Tints the player sprite green for poison, red for weakness or white otherwise, then
    /// refreshes the face so both reflect the same status. Nothing happens while player is null.
    /// </summary>
    void ColorRarityPlayer()
    {
        if (player != null)
        {
            if (GlobalData.POISON_FORCE > 0)
            {
                player.GetComponent<tk2dSprite>().color = new Color(0.3f, 1, 0.3f, 1.0f);
            }
            else if (GlobalData.WEAKNESS_FORCE > 0)
            {
                player.GetComponent<tk2dSprite>().color = new Color(1f, 0.3f, 0.3f, 1);
            }
            else
                player.GetComponent<tk2dSprite>().color = Color.white;

            initFace();
        }
    }

    /// <summary>
    /// Takes grid coordinates; one tile is 64 world units, so tile (3, 2) is placed at world
    /// position (192, 128).
    /// </summary>
    void stopFire(int iciX, int iciY)
    {
        float worldX = iciX * 64f;
        float worldY = iciY * 64f;
        
        UIManager.Instance.iceActivated.SetActive(false);
        AudioController.Play("IceSpell");
        // Invoke finds soundOffFire by name, so renaming that method silently stops the delayed
        // sound.
        Invoke("soundOffFire", 1f);
        GameObject ice =GameObject.Find("IceFlame");
        Destroy(ice);
        GlobalData.IceSpell = false;

        GameObject iceSpellEffect = Instantiate(GameData.effectsPrefabs[2], transform.position, transform.rotation) as GameObject;
        iceSpellEffect.transform.position = new Vector3(worldX,worldY, -4f);
        iceSpellEffect.name = "IceSpellEffect";
        // Clears the tile in the object, tile and special-tile layers. The false passed to
        // MarkPosition marks it as not blocked for the pathfinder.
        LevelData.dataObjectsLayer[iciX, iciY] = "0-0-0-1";
        LevelData.dataTilesLayer[iciX, iciY] = false;
        LevelData.dataSpecialTilesLayer[iciX, iciY] = 0;
        world.MarkPosition(new Point3D(iciX, iciY, 0), false);
        for (int i = (iciX - 1); i < (iciX + 1); i++)
        {
            for (int j = (iciY - 1); j < (iciY + 1); j++)
            {
                // Covers i from iciX-1 to iciX and j from iciY-1 to iciY.
                Destroy(fireLayer[i, j]);
            }
        }
        // Walls are redrawn only after the layers are cleared, so DrawQuadWalls reads the updated
        // tile.
        DrawQuadWalls(iciX, iciY, 2);
        print(iciX + "/" + iciY + " : obj :" + LevelData.dataObjectsLayer[iciX, iciY]);
    }

    void soundOffFire()
    {
        AudioController.Play("FireOff");
    }

    /// <summary>
    /// Passing -1 as type shows the plusB value in green without spawning a hit effect.
    /// </summary>
    void ShowAfterLife()
    {
        AudioController.Play("Heal");
        DrinkMe(plusB, -1);
        UIManager.Instance.ShowOverLife(plusB);
    }

    void ShowParticle(int numi)
    {

        CursorParticle.SetActive(true);
        CursorParticle.renderer.material.mainTexture = cursorTextures[numi];
    }

    /// <summary>
    /// Unlocks mouse and keyboard input; cantRun is left unchanged.
    /// </summary>
    void CanGO()
    {
        cantClick = false;
        cantHitKey = false;
    }
    #region pathfinding
    /// <summary>
    /// Integer grid coordinate. Equality compares X, Y and Z through EqualsSS, and the hash comes
    /// from the same three values, so equal points give equal hashes.
    /// </summary>
    public class Point3D
    {
        public int X;
        public int Y;
        public int Z;

        public Point3D(int X, int Y, int Z)
        {
            this.X = X;
            this.Y = Y;
            this.Z = Z;
        }

        /// <summary>
        /// Builds the sum of two points; the pathfinder uses it to apply a neighbour offset.
        /// </summary>
        public Point3D(Point3D p1, Point3D p2)
        {
            this.X = p1.X + p2.X;
            this.Y = p1.Y + p2.Y;
            this.Z = p1.Z + p2.Z;
        }

        public static Point3D Zero = new Point3D(0, 0, 0);

        /// <summary>
        /// Squared Euclidean distance; for example, (0,0,0) to (1,1,0) gives 2.
        /// </summary>
        public int GetDistanceSquared(Point3D point)
        {
            int dx = X - point.X;
            int dy = Y - point.Y;
            int dz = Z - point.Z;
            return dx * dx + dy * dy + dz * dz;
        }

        public bool EqualsSS(Point3D p)
        {
            return p.X == X && p.Z == Z && p.Y == Y;
        }

        public override int GetHashCode()
        {
            return (X + " " + Y + " " + Z).GetHashCode();
        }

        public override string ToString()
        {
            return X + ", " + Y + ", " + Z;
        }

        public static bool operator ==(Point3D one, Point3D two)
        {
            return one.EqualsSS(two);
        }

        public static bool operator !=(Point3D one, Point3D two)
        {
            return !one.EqualsSS(two);
        }

        public static Point3D operator +(Point3D one, Point3D two)
        {
            return new Point3D(one.X + two.X, one.Y + two.Y, one.Z + two.Z);
        }

        public static Point3D operator -(Point3D one, Point3D two)
        {
            return new Point3D(one.X - two.X, one.Y - two.Y, one.Z - two.Z);
        }

    }

    /// <summary>
    /// Blocked-cell grid with a one-cell border on every side. Callers use coordinates from 0 up to
    /// width-1, height-1 and depth-1, while the stored array is two cells larger in each dimension.
    /// </summary>
    public class World
    {
        // добавляем по полю вокруг
        int sx, sy, sz;
        // смещение начала
        int offsetIdx;

        // непроходимое пространство
        bool[] worldBlocked;

        public World(int width, int height)
            : this(width, height, 1)
        {
        }

        public World(int width, int height, int depth)
        {
            sx = width + 2;
            sy = height + 2;
            sz = depth + 2;
            // Shifts caller coordinate (0,0,0) to padded cell (1,1,1). For width 10 and height 8:
            // sx = 12, sy = 10, sz = 3, and offsetIdx = 1 + 11*12 = 133.
            offsetIdx = 1 + (1 + 1 * sy) * sx;
            worldBlocked = new bool[sx * sy * sz];

            // The constructor blocks all six border faces using raw padded coordinates. Any
            // neighbour at -1 or at the size therefore reads as blocked, which keeps searches
            // inside the grid.
            for (int x = 0; x < sx; x++)
            {
                for (int y = 0; y < sy; y++)
                {
                    MarkPositionEx(new Point3D(x, y, 0), true);
                    MarkPositionEx(new Point3D(x, y, sz - 1), true);
                }
            }
            for (int y = 0; y < sy; y++)
            {
                for (int z = 0; z < sz; z++)
                {
                    MarkPositionEx(new Point3D(0, y, z), true);
                    MarkPositionEx(new Point3D(sx - 1, y, z), true);
                }
            }
            for (int z = 0; z < sz; z++)
            {
                for (int x = 0; x < sx; x++)
                {
                    MarkPositionEx(new Point3D(x, 0, z), true);
                    MarkPositionEx(new Point3D(x, sy - 1, z), true);
                }
            }
        }

        /// <summary>
        /// Right, Top and Back return the caller's width, height and depth, because the padding is
        /// subtracted back out.
        /// </summary>
        public int Left { get { return 0; } }
        public int Right { get { return -2 + sx; } }
        public int Bottom { get { return 0; } }
        public int Top { get { return -2 + sy; } }
        public int Front { get { return 0; } }
        public int Back { get { return -2 + sz; } }

        /// <summary>
        /// true blocks a cell and false frees it. The offset means the caller passes unpadded
        /// coordinates.
        /// </summary>
        public void MarkPosition(Point3D position, bool value)
        {
            worldBlocked[offsetIdx + position.X + (position.Y + position.Z * sy) * sx] = value;
        }

        /// <summary>
        /// Uses raw padded coordinates; it is only used to set up the border.
        /// </summary>
        private void MarkPositionEx(Point3D position, bool value)
        {
            worldBlocked[position.X + (position.Y + position.Z * sy) * sx] = value;
        }

        public bool PositionIsFree(Point3D position)
        {
            return !worldBlocked[offsetIdx + position.X + (position.Y + position.Z * sy) * sx];
        }
    }
    /// <summary>
    /// A singly linked list kept in ascending cost order through nextListElem, rather than a tree
    /// heap. Each insert walks the list.
    /// </summary>
    public class MinHeap
    {
        private SearchNode listHead;

        public MinHeap()
        {
        }

        public bool HasNext()
        {
            return listHead != null;
        }

        /// <summary>
        /// An item with cost equal to or below the head's cost becomes the new head. Otherwise it
        /// goes after the last node with a strictly lower cost, which places it ahead of older
        /// nodes with equal cost.
        /// </summary>
        public void Add(SearchNode item)
        {
            if (listHead == null)
            {
                listHead = item;
                return;
            }
            if (item.cost <= listHead.cost)
            {
                item.nextListElem = listHead;
                listHead = item;
                return;
            }
            SearchNode cur = listHead;
            while (cur.nextListElem != null && cur.nextListElem.cost < item.cost)
            {
                cur = cur.nextListElem;
            }
            item.nextListElem = cur.nextListElem;
            cur.nextListElem = item;
        }

        /// <summary>
        /// Check HasNext first; on an empty list listHead is null and this dereference throws.
        /// </summary>
        public SearchNode ExtractFirst()
        {
            SearchNode first = listHead;
            listHead = listHead.nextListElem;
            return first;
        }
    }

    public static class PathFinder
    {
        /// <summary>
        /// Four orthogonal steps in the X-Y plane, each with cost 1; Z never changes during a
        /// search.
        /// </summary>
        private static Surr[] surrounding = new Surr[] 
        { 
            new Surr(0, -1, 0),
            new Surr(1, 0, 0),
            new Surr(0, 1, 0),
            new Surr(-1, 0, 0),
        };

        private class Surr
        {
            public Point3D Point;
            public int Cost;
            public Surr(int x, int y, int z)
            {
                Point = new Point3D(x, y, z);
                Cost = x * x + y * y + z * z;
            }
        }

        public static SearchNode FindPath(World world, Point3D start, Point3D end)
        {
            // почему задом наперёд? А потому, что уже готовый маршрут 
            // можно пройти с конца (проще и быстрее хранится)
            return FindPathReversed(world, end, start);
        }

        /// <summary>
        /// Priority is the steps taken plus the squared distance to end. For example, 3 steps with
        /// an offset of (2,1) gives 3 + 5 = 8. The search returns null when the list empties
        /// without reaching end.
        /// </summary>
        private static SearchNode FindPathReversed(World world, Point3D start, Point3D end)
        {
            SearchNode head = new SearchNode(start, 0, 0, null);
            MinHeap container = new MinHeap();
            container.Add(head);
            
            // этот массив хранит информацию о просмотренных позициях
            int right = world.Right;
            int top = world.Top;
            int back = world.Back;
            // Indexed in unpadded coordinates with width right and height top, so it matches the
            // World interior.
            bool[] visited = new bool[right * top * back];
            visited[start.X + (start.Y + start.Z * top) * right] = true;
            while (container.HasNext())
            {
                SearchNode node = container.ExtractFirst();

                // A squared distance of 3 or less means the node is on end, beside it or diagonal
                // to it, so the search stops next to the target even if the target cell is
                // blocked. The returned node holds end and links back through next, so following
                // next from it leads to the search start.
                if (node.position.GetDistanceSquared(end) <= 3)
                {
                    return new SearchNode(end, node.pathCost + 1, node.cost + 1, node);
                }
                for (int i = 0; i < surrounding.Length; i++)
                {
                    Surr s = surrounding[i];
                    Point3D point = new Point3D(node.position, s.Point);
                    // A cell is marked as visited when it is queued, not when it is extracted, so
                    // each cell enters the list at most once.
                    int hash = point.X + (point.Y + point.Z * top) * right;
                    if (world.PositionIsFree(point) && !visited[hash])
                    {
                        visited[hash] = true;
                        int pathCost = node.pathCost + s.Cost;
                        int cost = pathCost + point.GetDistanceSquared(end);
                        SearchNode child = new SearchNode(point, cost, pathCost, node);
                        container.Add(child);
                    }
                }
            }
            // failed finding path
            return null;
        }
    }

    /// <summary>
    /// Search record. cost orders the list, pathCost counts steps, next points one step back toward
    /// the search start, which is the caller's end, and nextListElem is used only by MinHeap.
    /// </summary>
    public class SearchNode
    {
        public Point3D position;
        public int cost;
        public int pathCost;
        public SearchNode next;
        public SearchNode nextListElem;

        public SearchNode(Point3D position, int cost, int pathCost, SearchNode next)
        {
            this.position = position;
            this.cost = cost;
            this.pathCost = pathCost;
            this.next = next;
        }
    }
    #endregion

}
