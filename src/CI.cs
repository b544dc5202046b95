/*
 * Switches to the title scene, replacing the current scene, when LoadTitle is called.
 */
using UnityEngine;
using DG.Tweening;

public class CI : MonoBehaviour {

    public void LoadTitle()
    {
	UnityEngine.SceneManagement.SceneManager.LoadScene(GlobalDefines.SCENE_TITLE);
    }

}
