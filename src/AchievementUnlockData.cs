/*
 * Serializable record pairing an achievement type with a from and to index.
 */
using System;
using UnityEngine;

[Serializable]
public struct AchievementUnlockData {

    public AchievementType Type;
    public int FromIndex;
    public int ToIndex;
}
