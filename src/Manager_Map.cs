/*
 * Shows the map for the current city, hiding every map first, then asks it to roll its weather.
 */
using UnityEngine;
using DG.Tweening;

public class Manager_Map : MonoBehaviour
{
    public GameObject[] objMaps;
    public GameObject objCurrentMap;

    void Start()
    {

    }

    public void InitMap()
    {
        DisableMap();
        // Cities 1, 7 and 13 all pick objMaps[1]; indexes up to 5 are read.
        int mapIndex = Controller_Game.Instance.currentCity % 6;
        objCurrentMap = objMaps[mapIndex];
        objCurrentMap.SetActive(true);
        SetWeather();
    }

    public void SetWeather()
    {
        objCurrentMap.SendMessage("InitMapData",SendMessageOptions.DontRequireReceiver);
    }

    void DisableMap()
    {
        for (int i = 0; i < objMaps.Length; i++)
        {
            objMaps[i].SetActive(false);
        }
    }
}
