/*
 * Lists three ordering choices: two diagonal sweeps and a spiral.
 */
using UnityEngine;

public enum CurtainOrderType {

    TopLeftToBottomRight,
    BottomLeftToTopRight,
    Spiral
}
