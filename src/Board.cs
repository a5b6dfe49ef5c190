/*
 * Stores the puzzle grid as two flat row-major arrays: an int value and a blocked flag per tile,
 * addressed through Index2D. The getters treat any tile off the grid as blocked with value 0,
 * which the scan loops elsewhere rely on to stop at the edge. The setters do no bounds check,
 * except SetInitialBlocked. SetOriginals snapshots both arrays, and RevertToOriginals copies that
 * snapshot back, so it requires an earlier SetOriginals call with arrays of the same length.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "Board01", menuName = "Boards/Board", order = 1)]
public class Board : ScriptableObject
{
    /// <summary>
    /// Class-wide settings. Of these, only Gap is read here, in ToWorldCoord; indexing and bounds
    /// use the instance width and height.
    /// </summary>
    public static int Width = 9;
    public static int Height = 9;
    public static float Gap = 1;
    public int width = 9;
    public int height = 9;
    /// <summary>
    /// Tile (x, z) lives at index z * width + x.
    /// </summary>
    public int[] Values;
    /// <summary>
    /// Edited through SetInitialBlocked rather than the inspector. SetInitialBlockedToBlocked reads
    /// it inverted.
    /// </summary>
    [HideInInspector]
    public bool[] InitialBlocked;
    public bool[] Blocked;

    private int[] OriginalValues;
    private bool[] OriginalBlocked;
    
    /// <summary>
    /// Copies element by element, so later edits to Values and Blocked do not alter the snapshot.
    /// </summary>
    public void SetOriginals()
    {
        OriginalValues = new int[Values.Length];
        for (int i = 0; i < Values.Length; i++)
        {
            OriginalValues[i] = Values[i];
        }
        OriginalBlocked = new bool[Blocked.Length];
        for (int i = 0; i < Blocked.Length; i++)
        {
            OriginalBlocked[i] = Blocked[i];
        }
    }

    public void RevertToOriginals()
    {
        for (int i = 0; i < Values.Length; i++)
        {
            Values[i] = OriginalValues[i];
        }
        for (int i = 0; i < Blocked.Length; i++)
        {
            Blocked[i] = OriginalBlocked[i];
        }
    }
    public void OnEnable()
    {
        // Each time the asset is enabled, Values is replaced by width * height zeros, so tile
        // values are rebuilt at runtime by the placed objects.
        Values = new int[width * height];
        
    }

    public void SetInitialBlockedToBlocked()
    {
        for (int i = 0; i < Blocked.Length; i++)
        {
            // Inverted copy: an InitialBlocked entry of true yields an open tile, and false yields
            // a blocked one.
            Blocked[i] = !InitialBlocked[i];
        }
    }

    public void SetBlocked(Vector2Int coord, bool value)
    {
        Blocked[Index2D(coord.x, coord.y)] = value;
    }
    public void SetBlocked(int x, int z, bool value)
    {
        Blocked[Index2D(x, z)] = value;
    }

    public bool GetBlocked(Vector2Int coord)
    {
        // Off-grid coordinates count as blocked, so the board edge acts as a wall.
        if (coord.x < 0 || coord.y < 0 || coord.x > width - 1 || coord.y > height - 1)
        {
            return true;
        }
        return Blocked[Index2D(coord.x, coord.y)];
    }

    public bool GetBlocked(int x, int z)
    {
        if (x < 0 || z < 0 || x > width - 1 || z > height - 1)
        {
            return true;
        }
        return Blocked[Index2D(x, z)];
    }

    public void SetValue(Vector2Int coord, int value)
    {
        Values[Index2D(coord.x, coord.y)] = value;
    }

    public void SetValue(int x, int z, int value)
    {
        Values[Index2D(x, z)] = value;
    }

    public int GetValue(Vector2Int coord)
    {
        // Off-grid tiles read as value 0. Together with GetBlocked, this makes the grid edge look
        // like a blocked, empty tile.
        if (coord.x < 0 || coord.y < 0 || coord.x > width - 1 || coord.y > height - 1)
        {
            return 0;
        }
        return Values[Index2D(coord.x, coord.y)];
    }

    public int GetValue(int x, int z)
    {
        if (x < 0 || z < 0 || x > width - 1 || z > height - 1)
        {
            return 0;
        }
        return Values[Index2D(x, z)];
    }

    public bool GetInitialBlocked(int x, int z)
    {
        // Off-grid reads return false here, the opposite of GetBlocked.
        if (x > width - 1 || z > height - 1 || x < 0 || z < 0)
        {
            return false;
        }
        return InitialBlocked[Index2D(x, z)];
    }

    public void SetInitialBlocked(int x, int z, bool value)
    {
        if (x > width - 1 || z > height - 1 || x < 0 || z < 0)
        {
            return;
        }
        InitialBlocked[Index2D(x, z)] = value;
    }


    /// <summary>
    /// Example: with width 9, tile (2, 3) maps to 3 * 9 + 2 = 29.
    /// </summary>
    public int Index2D(int x, int z)
    {
        return z * width + x;
    }

    public static Vector3 ToWorldCoord(int x, int z)
    {
        // Returns the tile's centre. With Gap 1, tile (2, 3) gives (2.5, 0, 3.5).
        return new Vector3(x * Gap + 0.5f, 0, z * Gap + 0.5f);
    }
}
