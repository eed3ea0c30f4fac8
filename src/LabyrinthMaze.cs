/*
 * Builds a grid maze of linked tiles, where a null neighbour link is a wall, and scores it for
 * navigation. The constructor rounds the size up to even numbers and calls CreateMaze. CreateMaze
 * carves passages outward from a random seed tile, knocks out extra walls, joins the four centre
 * tiles into a room and picks an exit on the border. It then fills five score slots per tile by
 * walking outward from a start tile: slots 0 to 3 from random tiles and slot 4 from the exit. The
 * shared _BFSqueue is empty between walks, because each walk ends only when the queue drains.
 */
using System;
using System.Collections.Generic;
using System.Linq;


public class LabyrinthTile
{
    /// <summary>
    /// Neighbour links: a non-null link is an open passage, null is a wall, and a link to the tile
    /// itself marks the exit.
    /// </summary>
    private LabyrinthTile _up, _down, _right, _left;
    /// <summary>
    /// Five score slots, one per walk, chosen by the valueIndex given to BFS.
    /// </summary>
    private int[] _values;

    //using for making the maze
    private bool _vistied;

    public LabyrinthTile()
    {
        _up = null;
        _down = null;
        _right = null;
        _left = null;
        _vistied = false;
        // int.MinValue marks a slot as unscored; BFSScoreSet treats only that value as not yet
        // reached.
        _values = new int[5] { int.MinValue, int.MinValue, int.MinValue, int.MinValue, int.MinValue };
    }

    public LabyrinthTile Up
    { get { return _up; } set { _up = value; } }
    public LabyrinthTile Down { get { return _down; } set { _down = value; } }
    public LabyrinthTile Left { get { return _left; } set { _left = value; } }
    public LabyrinthTile Right { get { return _right; } set { _right = value; } }
    public bool Visited { get { return _vistied; } set { _vistied = value; } }

    public int[] Values
    { get { return _values; } set { _values = value; } }
}
public class LabyrinthMaze
{
    private int _width;
    private int _height;

    //tiles for my maze
    private LabyrinthTile[] _tiles;

    // for bfs
    private List<LabyrinthTile> _BFSqueue;

    /// <summary>
    /// Index of the exit tile on the border, set once by CreateMaze and used as the start of the
    /// slot 4 walk.
    /// </summary>
    public int GoalIndex { get; set; }


    public LabyrinthMaze(int width,int height,Random random)
    {
        _width = width;
        _height = height;

        //make sure we don't have problems with the middle
        if (_width % 2 != 0)
        {
            // Rounding up to even gives an exact 2x2 centre; for example 7 by 5 becomes 8 by 6,
            // with centre tiles at x 3..4, y 2..3.
            _width++;
        }
        if (_height % 2 != 0)
        {
            _height++;
        }
        // Tiles are stored row by row, so tile i sits at x = i % _width, y = i / _width.
        _tiles = new LabyrinthTile[_width * _height];
        _BFSqueue = new List<LabyrinthTile>();

        CreateMaze(random);
    }

    public int GetWidth()
    { return _width; }
    public int GetHeight()
    { return _height; }
    public LabyrinthTile[] GetTiles()
    { return _tiles; }

    /// <summary>
    /// Moves a tile index from openList to the end of buffer and marks the tile visited; removing
    /// an index not in openList does nothing.
    /// </summary>
    public void AddToBuffer(int ind, List<int> buffer, List<int> openList)
    {
        openList.Remove(ind);
        buffer.Add(ind);
        _tiles[ind].Visited = true;
    }

    private void CreateMaze(Random random)
    {
        bool[] visitedTiles = new bool[_tiles.Length];
        int generated = 0;

        for (int i = 0; i < _tiles.Length; i++)
        {
            _tiles[i] = new LabyrinthTile();
            visitedTiles[i] = false;
        }

        List<int> buffer = new List<int>();
        // Growth starts from one random tile, marked visited so it is never carved into again.
        buffer.Add(random.Next(_tiles.Length));
        _tiles[buffer[0]].Visited = true;

        int tile = 0;
        // The seed tile is not counted in generated, so the loop normally stops because the buffer
        // empties after every tile has been reached.
        while (generated != _tiles.Length && buffer.Count > 0)
        {
            tile = buffer.First();

            for (int j = 0; j < 4; j++)
            {
                int ind = AdjacentTile(tile, j);
                if (ind != -1 && !_tiles[ind].Visited)
                {
                    // Each newly reached neighbour gets a two-way passage to the current tile, so
                    // every tile joins the maze exactly once and the passages form a tree.
                    DeleteWall(j, tile, ind);
                    _tiles[ind].Visited = true;
                    // Inserting at a random position, rather than appending, shuffles the order in
                    // which tiles are expanded and varies the branching shape.
                    buffer.Insert(random.Next(buffer.Count), ind);
                    generated++;
                }
            }

            buffer.Remove(tile);
        }

        // Adds up to _width random extra openings, creating loops; a pick that points off the grid
        // or at an existing passage changes nothing.
        for (int i = 0; i < _width; i++)
        {
            int ind = random.Next(_tiles.Length);
            int direction = random.Next(4);
            var adjacent = AdjacentTile(ind, direction);
            if (adjacent != -1)
            {
                DeleteWall(direction, ind, adjacent);
            }
        }

        // Links the four centre tiles both ways to open a room; with width 8 and height 6 these
        // are indices 19, 20, 27 and 28.
        _tiles[index(_width / 2 - 1, _height / 2 - 1)].Right = _tiles[index(_width / 2, _height / 2 - 1)];
        _tiles[index(_width / 2 - 1, _height / 2 - 1)].Down = _tiles[index(_width / 2 - 1, _height / 2)];

        _tiles[index(_width / 2, _height / 2 - 1)].Down = _tiles[index(_width / 2, _height / 2)];
        _tiles[index(_width / 2, _height / 2 - 1)].Left = _tiles[index(_width / 2 - 1, _height / 2 - 1)];

        _tiles[index(_width / 2 - 1, _height / 2)].Up = _tiles[index(_width / 2 - 1, _height / 2 - 1)];
        _tiles[index(_width / 2 - 1, _height / 2)].Right = _tiles[index(_width / 2, _height / 2)];

        _tiles[index(_width / 2, _height / 2)].Up = _tiles[index(_width / 2, _height / 2 - 1)];
        _tiles[index(_width / 2, _height / 2)].Left = _tiles[index(_width / 2 - 1, _height / 2)];

        // Direction 0 puts the exit on the top row, 1 on the bottom row, 2 on the left column and
        // 3 on the right column.
        int direct = random.Next(4);
        if (direct == 0)
        {
            int randomX = random.Next(_width);
            GoalIndex = index(randomX, 0);
            // The outward link points back to the tile itself instead of null, which opens the
            // border wall without leaving the grid.
            _tiles[index(randomX, 0)].Up = _tiles[index(randomX, 0)];
        }
        else if (direct == 1)
        {
            int randomX = random.Next(_width);
            GoalIndex = index(randomX, _height - 1);
            _tiles[index(randomX, _height - 1)].Down = _tiles[index(randomX, _height - 1)];
        }
        else if (direct == 2)
        {
            int randomY = random.Next(_height);
            GoalIndex = index(0, randomY);
            _tiles[index(0, randomY)].Left = _tiles[index(0, randomY)];
        }
        else
        {
            int randomY = random.Next(_height);
            GoalIndex = index(_width - 1, randomY);
            _tiles[index(_width - 1, randomY)].Right = _tiles[index(_width - 1, randomY)];
        }

        // The four random start tiles may repeat or be the exit; each walk writes its own slot.
        for (int i = 0; i < 4; i++)
        {
            BFS(_tiles[random.Next(_tiles.Length)], i);
        }
        BFS(_tiles[GoalIndex], 4);
    }

    /// <summary>
    /// Direction codes are 0 right, 1 down, 2 left, 3 up; both tiles get matching links so a
    /// passage works in both directions.
    /// </summary>
    private void DeleteWall(int _direction, int _current, int _adjacentTile)
    {
        switch (_direction)
        {
            case 0:
                _tiles[_current].Right = _tiles[_adjacentTile];
                _tiles[_adjacentTile].Left = _tiles[_current];
                break;
            case 1:
                _tiles[_current].Down = _tiles[_adjacentTile];
                _tiles[_adjacentTile].Up = _tiles[_current];
                break;
            case 2:
                _tiles[_current].Left = _tiles[_adjacentTile];
                _tiles[_adjacentTile].Right = _tiles[_current];
                break;
            case 3:
                _tiles[_current].Up = _tiles[_adjacentTile];
                _tiles[_adjacentTile].Down = _tiles[_current];
                break;
        }
    }
    #region labyrinth-Bfs

    /// <summary>
    /// Clears one slot on every tile, then scores outward from head; tiles that no passage reaches
    /// keep int.MinValue.
    /// </summary>
    public void BFS(LabyrinthTile head, int valueIndex)
    {
        for (int i = 0; i < _tiles.Length; i++)
        {
            _tiles[i].Values[valueIndex] = int.MinValue;
        }

        BFSScoreSet(head, 0, valueIndex);
    }

    /// <summary>
    /// Scores head, queues its unscored neighbours, then recurses on the front of the queue with a
    /// score one lower. The score falls by one per processed queue entry, not per step of distance,
    /// so head gets 0, the next tile taken gets -1, and so on.
    /// </summary>
    private void BFSScoreSet(LabyrinthTile head, int score, int valueIndex)
    {
        if (head.Values[valueIndex] == int.MinValue)
        {
            head.Values[valueIndex] = score;
            if (head.Up != null && head.Up.Values[valueIndex] == int.MinValue)
            {
                _BFSqueue.Add(head.Up);
            }
            if (head.Down != null && head.Down.Values[valueIndex] == int.MinValue)
            {
                _BFSqueue.Add(head.Down);
            }
            if (head.Left != null && head.Left.Values[valueIndex] == int.MinValue)
            {
                _BFSqueue.Add(head.Left);
            }
            if (head.Right != null && head.Right.Values[valueIndex] == int.MinValue)
            {
                _BFSqueue.Add(head.Right);
            }
        }
        // On the first call head is not in the queue, so this removes nothing; later calls remove
        // the front entry. A tile queued twice is skipped when it comes up again but still uses up
        // one score.
        _BFSqueue.Remove(head);
        if (_BFSqueue.Count == 0)
        {
            return;
        }

        BFSScoreSet(_BFSqueue[0], score - 1, valueIndex);
    }
    #endregion

    /// <summary>
    /// Returns the neighbour index in the given direction, or -1 past the border; with width 8,
    /// tile 15 (x 7, y 1) gives -1 for direction 0 and 14 for direction 2.
    /// </summary>
    private int AdjacentTile(int tile, int direction)
    {

        if ((tile % _width == 0 && direction == 2)
            || (tile % _width == _width - 1 && direction == 0)
            || (tile / _width == 0 && direction == 3)
            || (tile / _width == _height - 1 && direction == 1))
        {
            return -1;
        }
        switch (direction)
        {
            case 0:
                return index(tile % _width + 1, tile / _width);
            case 1:
                return index(tile % _width, tile / _width + 1);
            case 2:
                return index(tile % _width - 1, tile / _width);
            default:
                return index(tile % _width, tile / _width - 1);
        }
    }

    /// <summary>
    /// True for any tile on the outer row or column.
    /// </summary>
    private bool IsEdge(int tile)
    {
        return tile / _width == 0 || tile / _width == _height - 1 || tile % _width == 0 || tile % _width == _width - 1;
    }
    /// <summary>
    /// Row-major index: with width 8, x 3 and y 2 give 19.
    /// </summary>
    private int index(int x, int y)
    {
        return y * _width + x;
    }
}
