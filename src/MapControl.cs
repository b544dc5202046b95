/*
 * Scrolls six background layers to the left and spawns random prefabs at the right edge. Each
 * FixedUpdate moves a layer's A and B pieces by that layer's mapSpeed. When a piece passes x
 * -25.96, it is placed 25.96 to the right of its partner, so the pair repeats endlessly. Start
 * launches two separate endless coroutines: one spawns objects in two height bands and the other
 * spawns car prefabs.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class MapControl : MonoBehaviour
{
    /// <summary>
    /// Per-layer speeds in units per second, where index 0 to 5 maps to Map_01 to Map_06. The array
    /// needs at least six entries or FixedUpdate throws.
    /// </summary>
    public float[] mapSpeed;

    public GameObject Map_01_A, Map_01_B, Map_02_A, Map_02_B, Map_03_A, Map_03_B, Map_04_A, Map_04_B, Map_05_A, Map_05_B, Map_06_A, Map_06_B;
    public GameObject[] objects;
    public GameObject[] objectCar;
    void FixedUpdate()
    {
        // Translate defaults to the object's own space, while the wrap checks below read world
        // position. Both pieces of a layer share one speed, so the spacing between them stays
        // fixed.
        Map_01_A.transform.Translate(Vector3.left * mapSpeed[0] * Time.fixedDeltaTime);
        Map_01_B.transform.Translate(Vector3.left * mapSpeed[0] * Time.fixedDeltaTime);

        Map_02_A.transform.Translate(Vector3.left * mapSpeed[1] * Time.fixedDeltaTime);
        Map_02_B.transform.Translate(Vector3.left * mapSpeed[1] * Time.fixedDeltaTime);

        Map_03_A.transform.Translate(Vector3.left * mapSpeed[2] * Time.fixedDeltaTime);
        Map_03_B.transform.Translate(Vector3.left * mapSpeed[2] * Time.fixedDeltaTime);

        Map_04_A.transform.Translate(Vector3.left * mapSpeed[3] * Time.fixedDeltaTime);
        Map_04_B.transform.Translate(Vector3.left * mapSpeed[3] * Time.fixedDeltaTime);

        Map_05_A.transform.Translate(Vector3.left * mapSpeed[4] * Time.fixedDeltaTime);
        Map_05_B.transform.Translate(Vector3.left * mapSpeed[4] * Time.fixedDeltaTime);

        Map_06_A.transform.Translate(Vector3.left * mapSpeed[5] * Time.fixedDeltaTime);
        Map_06_B.transform.Translate(Vector3.left * mapSpeed[5] * Time.fixedDeltaTime);


        // Wraps the piece to the far side of its partner. For example, A at -26.00 with B at 0.00
        // moves A to 25.96.
        if (Map_01_A.transform.position.x < -25.96)
        {
            Vector3 temp = Map_01_A.transform.position;
            temp.x = Map_01_B.transform.position.x + 25.96f;
            Map_01_A.transform.position = temp;
        }

        if (Map_01_B.transform.position.x < -25.96)
        {
            Vector3 temp = Map_01_B.transform.position;
            temp.x = Map_01_A.transform.position.x + 25.96f;
            Map_01_B.transform.position = temp;
        }



        // Layers 2 to 6 use the same wrap with the same 25.96 spacing, whatever their speeds.
        if (Map_02_A.transform.position.x < -25.96)
        {
            Vector3 temp = Map_02_A.transform.position;
            temp.x = Map_02_B.transform.position.x + 25.96f;
            Map_02_A.transform.position = temp;
        }

        if (Map_02_B.transform.position.x < -25.96)
        {
            Vector3 temp = Map_02_B.transform.position;
            temp.x = Map_02_A.transform.position.x + 25.96f;
            Map_02_B.transform.position = temp;
        }

        if (Map_03_A.transform.position.x < -25.96)
        {
            Vector3 temp = Map_03_A.transform.position;
            temp.x = Map_03_B.transform.position.x + 25.96f;
            Map_03_A.transform.position = temp;
        }

        if (Map_03_B.transform.position.x < -25.96)
        {
            Vector3 temp = Map_03_B.transform.position;
            temp.x = Map_03_A.transform.position.x + 25.96f;
            Map_03_B.transform.position = temp;
        }

        if (Map_04_A.transform.position.x < -25.96)
        {
            Vector3 temp = Map_04_A.transform.position;
            temp.x = Map_04_B.transform.position.x + 25.96f;
            Map_04_A.transform.position = temp;
        }
        if (Map_04_B.transform.position.x < -25.96)
        {
            Vector3 temp = Map_04_B.transform.position;
            temp.x = Map_04_A.transform.position.x + 25.96f;
            Map_04_B.transform.position = temp;
        }
        if (Map_05_A.transform.position.x < -25.96)
        {
            Vector3 temp = Map_05_A.transform.position;
            temp.x = Map_05_B.transform.position.x + 25.96f;
            Map_05_A.transform.position = temp;
        }
        if (Map_05_B.transform.position.x < -25.96)
        {
            Vector3 temp = Map_05_B.transform.position;
            temp.x = Map_05_A.transform.position.x + 25.96f;
            Map_05_B.transform.position = temp;
        }
        if (Map_06_A.transform.position.x < -25.96)
        {
            Vector3 temp = Map_06_A.transform.position;
            temp.x = Map_06_B.transform.position.x + 25.96f;
            Map_06_A.transform.position = temp;
        }
        if (Map_06_B.transform.position.x < -25.96)
        {
            Vector3 temp = Map_06_B.transform.position;
            temp.x = Map_06_A.transform.position.x + 25.96f;
            Map_06_B.transform.position = temp;
        }
    }

    /// <summary>
    /// Both spawners run side by side with no shared state, each on its own random timer.
    /// </summary>
    void Start()
    {
        StartCoroutine(ObjectLoad());
        StartCoroutine(ObjectLoadCar());
    }

    /// <summary>
    /// Every 0.1 to 0.8 s, picks one of two bands with an integer Range(0, 2), which returns 0 or
    /// 1. It then spawns a random entry of objects at x 8.85, so objects needs at least one entry.
    /// </summary>
    IEnumerator ObjectLoad()
    {

        while (true)
        {

            yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.8f));
            int pos = UnityEngine.Random.Range(0, 2);
            // A value of 1 spawns in the upper band at z 0.2, and 0 spawns in the lower band at z
            // -0.14.
            if(pos != 0)
            {
                int index = UnityEngine.Random.Range(0, objects.Length);

                Instantiate(objects[index], new Vector3(8.85f, UnityEngine.Random.Range(-1.9f, -1.46f), .2f), Quaternion.identity);
            }
            else
            {
                int index = UnityEngine.Random.Range(0, objects.Length);

                Instantiate(objects[index], new Vector3(8.85f, UnityEngine.Random.Range(-3.37f, -2.9f), -.14f), Quaternion.identity);
            }

        }
    }

    /// <summary>
    /// Picks the prefab before the 2 to 5 s wait and spawns it at y 0 once the wait ends. objectCar
    /// needs at least one entry.
    /// </summary>
    IEnumerator ObjectLoadCar()
    {
        while (true)
        {
            int index = UnityEngine.Random.Range(0, objectCar.Length);
            yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 5f));

            // Element 0 of objectCar spawns at z 0.2 and every other element at z -0.14, the same
            // two z values that ObjectLoad uses.
            if (index != 0)
            {
                Instantiate(objectCar[index], new Vector3(8.85f, 0f, -.14f), Quaternion.identity);
            }
            else
            {
                Instantiate(objectCar[index], new Vector3(8.85f, 0f, .2f), Quaternion.identity);
            }

        }
    }
}
