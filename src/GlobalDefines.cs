/*
 * Holds scene names as static strings, plus the enums for item kinds, player states and enemy
 * states used across the game.
 */
using UnityEngine;

public class GlobalDefines
{
    /// <summary>
    /// These are static fields, not constants, so the values can be changed at run time.
    /// </summary>
    public static string SCENE_TITLE        = "01_Title";
    public static string SCENE_INTRO_PLAY   = "02_IntroPlay";
    public static string SCENE_PLAY         = "03_GamePlay";
}

/// <summary>
/// Kinds of drop. Model_Item indexes its sprites by the value and draws 0 to 3 at random, so the
/// order matters; 0 is bullets.
/// </summary>
public enum ItemType
{
    Bullet,
    Food,
    Health,
    Armor,
    Coin,
    StageItem,
}

public enum PlayerState
{
    Idle,
    FrontRun,
    Attack,
    Damage,
    Dead,
}

public enum EnermyState
{
    Idle,
    Walk,
    Attack,
    Dead,
}
