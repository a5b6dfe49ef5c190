/*
 * Converts between board cells and world positions on the XZ plane.
 */
using UnityEngine;

public static class MathExtensions
{
    /* EXTENSIONS */

    public static Vector3 ToWorldPosition(this Vector2Int boardPosition)
    {
        // Adds 0.5 to place the point at the cell centre: (2,3) becomes (2.5, 0, 3.5).
        return new Vector3(boardPosition.x + 0.5f, 0, boardPosition.y + 0.5f);
    }

    public static Vector2Int ToBoardVector2(this Vector3 position)
    {
        // The casts truncate toward zero, so 2.7 maps to 2 and -0.3 maps to 0.
        return new Vector2Int((int)position.x, (int)position.z);
    }

	public static Vector2 ToVector2XZ(this Vector3 v)
	{
		return new Vector2(v.x, v.z);
	}
}
