/*
 * Extension that floors a float to a tile index, so -0.5 maps to -1, not 0.
 */
using UnityEngine;

public static class MathUtils
{
    public static int ToTileInt(this float f) {

        return f < 0 ? Mathf.FloorToInt(f) : (int)f;
    }
}
