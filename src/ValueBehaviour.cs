/*
 * A single tile's positive integer value that writes itself into StageScene.s_board, at its
 * current tile or a given one. CleanToTileMap zeroes only the current tile, so it must run before
 * the object moves away.
 */
using UnityEngine;

[SelectionBase]
public class ValueBehaviour : MonoBehaviour
{
    [SerializeField]
    private int _value = 1;
    public int Value => _value;

    public Vector2Int Coord => transform.position.ToBoardVector2();

    void Awake()
    {
        if (_value <= 0)
        {
            // Only logs the error; the value is kept and still written to the board.
            Debug.LogError("Value Less then zero is not allowed");
        }

    }

    public void SetToTileMap()
    {
        // Uses the tile under the current transform position.
        StageScene.s_board.SetValue(Coord, _value);
    }

    public void SetToTileMap(Vector2Int coord)
    {
        StageScene.s_board.SetValue(coord, _value);
    }

    /// <summary>
    /// Used by the snap routine to write the value at the destination tile while the object is
    /// still moving.
    /// </summary>
    public void SetToTileMap(int x, int z)
    {
        StageScene.s_board.SetValue(x, z, _value);
    }

    public void CleanToTileMap()
    {
        StageScene.s_board.SetValue(Coord, 0);
    }
}
