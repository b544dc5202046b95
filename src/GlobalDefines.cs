using UnityEngine;

public class GlobalDefines
{
    public static string SCENE_TITLE        = "01_Title";
    public static string SCENE_INTRO_PLAY   = "02_IntroPlay";
    public static string SCENE_PLAY         = "03_GamePlay";
}
