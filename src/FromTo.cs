/*
 * Describes a row or column segment between two board cells, with checks for its orientation, for
 * whether a cell lies on it and for where two segments cross.
 */
using UnityEngine;

[System.Serializable]
public struct FromTo
{
    /* FIELD */

    public Vector2Int From;
    public Vector2Int To;


    
    /* CONSTRUCTOR */

    public FromTo(Vector2Int from, Vector2Int to)
    {
        From = from;
        To = to;
    }



    /* PROPERTY */

    public bool IsSame
    {
        get { return From == To; }
    }

    public bool IsHorizontal
    {
        get { return From.y == To.y; }
    }

    public bool IsVertical
    {
        get { return From.x == To.x; }
    }



	/* FUNCTIONS */

	public bool IsHorizontallyInRange(Vector2Int coord)
	{
		// Range checks assume From is not greater than To on the axis that varies; if they are
		// reversed, no coordinate is in range.
		return (coord.y == From.y) && (coord.x >= From.x) && (coord.x <= To.x); 
	}

    public bool IsVerticallyInRange(Vector2Int coord)
	{
		return (coord.x == From.x) && (coord.y >= From.y) && (coord.y <= To.y); 
	}

	public static Vector2Int CrossCoord(FromTo a, FromTo b)
	{
		Vector2Int noCross = new Vector2Int(-1, -1);
		// Also returns (-1, -1) whenever either segment is a single cell, because such a segment
		// counts as both horizontal and vertical.
		if (a.IsHorizontal && b.IsHorizontal || a.IsVertical && b.IsVertical) {
			return noCross;
		}
		
		if (a.IsHorizontal && b.IsVertical) {
			// Example: (1,2)-(4,2) against (3,0)-(3,5) walks x from 1 to 4 and returns (3,2).
			for (int i = a.From.x; i <= a.To.x; i++) {
				Vector2Int pos = new Vector2Int(i, a.From.y);
				if (b.IsVerticallyInRange(pos)) {
					return pos;
				}
			}
		} else if (a.IsVertical && b.IsHorizontal) {
			for (int i = a.From.y; i <= a.To.y; i++) {
				Vector2Int pos = new Vector2Int(a.From.x, i);
				if (b.IsHorizontallyInRange(pos)) {
					return pos;
				}
			}
		}

		return noCross;
	}



    /* OPRATOR OVERRIDING */

    public static bool operator ==(FromTo a, FromTo b)
    {
        return a.From == b.From && a.To == b.To;
    }

    public static bool operator !=(FromTo a, FromTo b)
    {
        return !(a == b);
    }
}
