/*
 * Rolls a map's weather: rain and fog each switch on independently with a 50% chance, and fog that
 * comes on starts drifting.
 */
using UnityEngine;
using System;

public class Controller_Map : MonoBehaviour
{
    public GameObject objRain;
    public GameObject objFog;

    public void InitMapData()
    {
        objRain.SetActive(false);
        objFog.SetActive(false);

        if (UnityEngine.Random.value < 0.5f)
        {
            objRain.SetActive(true);
        }

        if (UnityEngine.Random.value < 0.5f)
        {
            objFog.SetActive(true);
            objFog.GetComponent<Controller_Fog>().InitData();
        }
    }
}
