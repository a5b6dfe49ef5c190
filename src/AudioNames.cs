/*
 * Groups the string keys that the audio players look up. Music and Sfx key their tables by each
 * AudioVariable asset's name, so every string here must equal an asset name exactly, or the lookup
 * silently does nothing.
 */
using UnityEngine;

/// <summary>
/// BGMの名前を管理する
/// </summary>
public static class Bgms
{
    /// <summary>
    /// Keys for Music.Play, Stop and IsPlaying.
    /// </summary>
    public static string InGame01 = "InGame01";
    public static string InGame02 = "InGame02";
    public static string Title = "Title";
}

/// <summary>
/// SEの名前を管理する
/// </summary>
public static class Sfxs
{
    /// <summary>
    /// Keys for Sfx; BoardMover plays GroupStartSlide when a drag begins and GroupEndSlide when the
    /// snap starts.
    /// </summary>
    public static string AppearBox = "AppearBox";
    public static string AppearShape01 = "AppearShape01";
    public static string AppearShape02 = "AppearShape02";
    public static string AppearShape03 = "AppearShape03";
    public static string ChangeShape = "ChangeShape";
    public static string ChangeShapeCorrect = "ChangeShapeCorrect";
    public static string GroupEndSlide = "GroupEndSlide";
    public static string GroupStartSlide = "GroupStartSlide";
    public static string SelectScroll = "SelectScroll";
    public static string StageClear = "StageClear";
    public static string StageSelect = "StageSelect";
}

/// <summary>
/// SE_Systemの名前を管理する
/// </summary>
public static class SystemSfxs
{
    /// <summary>
    /// Keys for SystemSfx, which plays everything through a single AudioSource.
    /// </summary>
    public static string UIBackButton = "UIBackButton";
    public static string UIMute = "UIMute";
    public static string UIParentClose = "UIParentClose";
    public static string UIParentOpen = "UIParentOpen";
    public static string UIReset = "UIReset";
}
