/*
 * Plans and runs one stage's enemy wave. Start caches ten stage rows from Controller_Game's stage
 * table. ResetData picks a row by the current city, derives gold, drop rates and a shuffled list
 * of enemy pool indices, and activates a random number of barrels. It then starts the SpawnEnermy
 * coroutine, which hands each list entry in turn to Manager_MemoryPooling at a random screen edge.
 * The public rate, gold and flag fields hold the results of that setup for other code to read;
 * being NonSerialized, the inspector never overrides them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Google2u;

public class Manager_Enermy : MonoBehaviour
{
    [System.NonSerialized]
    public bool bStart;
    [System.NonSerialized]
    public int totalCountEnermy = 20, countEnermy = 0;
    [System.NonSerialized]
    public float rateDropItem = 1f;
    [System.NonSerialized]
    public float rateCityItem = 1f;
    [System.NonSerialized]
    public int totalGold = 1000, perGold = 100;
    [System.NonSerialized]
    public float rateAddGold = 0.1f;

    public BarrelObject[] barrels;
    List<int> indexBarrels = new List<int>();
    int maxRespawnTime = 5;
    [System.NonSerialized]
    public bool bCityItem, bLastEnermy;
    [System.NonSerialized]
    public Google2u.stageRow selectedDB;

    /// <summary>
    /// Pool indices of the wave's enemies in spawn order. SpawnEnermy reads it by countEnermy, so
    /// its length must be at least totalCountEnermy; GenerateEnermyList ensures this by resetting
    /// the count to the list length.
    /// </summary>
    List<int> listIndexEnermy = new List<int>();
    /// <summary>
    /// Ten rows, filled from the keys STAGE_1 to STAGE_10 by GetDataFromDB.
    /// </summary>
    Google2u.stageRow[] dbStages = new Google2u.stageRow[10];

    void Start()
    {
        GetDataFromDB();
    }

    /// <summary>
    /// Must run before GenerateEnermyList, which indexes dbStages; Start calls it.
    /// </summary>
    public void GetDataFromDB()
    {
        for(int i =0; i < dbStages.Length; i++)
        {
            dbStages[i] = Controller_Game.Instance.dbStage.GetRow("STAGE_" + (i+1));
        }
    }

    public void ResetData()
    {
        bStart = true;
        // Builds the list before the coroutine starts, because the coroutine's first step already
        // reads it.
        GenerateEnermyList();
        int _cityCount = Controller_Game.Instance.currentCity;
        if (_cityCount <= 2)
        {
            maxRespawnTime = 3;
        }
        else
        {
            maxRespawnTime = 3;
        }

        countEnermy = 0;
        bLastEnermy = false;

        InitBarrels();

        // String-started coroutines can only be stopped by name. Stopping first leaves a single
        // spawn loop running even if ResetData is called mid-wave.
        StopCoroutine("SpawnEnermy");
        StartCoroutine("SpawnEnermy");
    }

    IEnumerator SpawnEnermy()
    {
        while (bStart)
        {
            // Spawns at x = 11 or x = -11 with equal chance, at a random height between -2.5 and
            // -0.7.
            Vector3 _pos;
            if (Random.value > 0.5f)
            {
                _pos = new Vector3(11f, Random.Range(-0.7f, -2.5f), 0);
            }
            else
            {
                _pos = new Vector3(-11f, Random.Range(-0.7f, -2.5f), 0);
            }

            // Raised just before the last enemy is handed to the pool, e.g. with 12 enemies when
            // countEnermy is 11.
            if (totalCountEnermy == countEnermy+1)
            {
                bLastEnermy = true;
            }

            Manager_MemoryPooling.Instance.NewItem_EnermyIndex(_pos, listIndexEnermy[countEnermy]);
            countEnermy++;

            // Ends the loop after the last spawn; clearing the public bStart from outside also
            // stops it at the next pass.
            if (totalCountEnermy <= countEnermy)
            {
                bStart = false;
            }

            // The integer overload of Random.Range excludes the max. ResetData sets maxRespawnTime
            // to 3 for every city, so each wait is 1 or 2 seconds.
            yield return new WaitForSeconds(Random.Range(1, maxRespawnTime));
        }
    }

    void InitBarrels()
    {
        // _rate in 0..999 maps to a barrel count: 500-999 none (50%), 250-499 one (25%), 100-249
        // two (15%), 10-99 three (9%), 5-9 four and 0-4 five (0.5% each).
        int _rate = Random.Range(0, 1000);
        int _barrelCount = 0;
        if (_rate < 500 && _rate >= 250)
        {
            _barrelCount = 1;
        }
        else if (_rate < 250 && _rate >= 100)
        {
            _barrelCount = 2;
        }
        else if (_rate < 100 && _rate >= 10)
        {
            _barrelCount = 3;
        }
        else if (_rate < 10 && _rate >= 5)
        {
            _barrelCount = 4;
        }
        else if (_rate < 5)
        {
            _barrelCount = 5;
        }

        // Every barrel is hidden first. Then _barrelCount distinct ones are drawn without
        // replacement from indexBarrels and reset; with fewer barrels than the count, all of them
        // are reset.
        indexBarrels.Clear();
        for (int i = 0; i < barrels.Length; i++)
        {
            indexBarrels.Add(i);
            barrels[i].gameObject.SetActive(false);
        }
        int _remove = 0;
        for (int i = 0; i < barrels.Length; i++)
        {
            if(i < _barrelCount)
            {
                _remove = indexBarrels[Random.Range(0, indexBarrels.Count)];
                barrels[_remove].ResetData();
                indexBarrels.Remove(_remove);
            }
        }
    }

    void GenerateEnermyList()
    {
        int _city = Controller_Game.Instance.currentCity;
        int _dbIndex = 0;
        // City 1 picks among stages 1-3, city 2 among 1-6, city 3 among 1-9, and any other city
        // among all ten, since integer Random.Range excludes the max.
        if (_city == 1)
        {
            _dbIndex = Random.Range(0, 3);
            selectedDB = dbStages[_dbIndex];
        }
        else if (_city == 2)
        {
            _dbIndex = Random.Range(0, 6);
            selectedDB = dbStages[_dbIndex];
        }
        else if (_city == 3)
        {
            _dbIndex = Random.Range(0, 9);
            selectedDB = dbStages[_dbIndex];
        }
        else
        {
            _dbIndex = Random.Range(0, dbStages.Length);
            selectedDB = dbStages[_dbIndex];
        }
        
        rateDropItem = selectedDB._item_rate;
        rateCityItem = selectedDB._caritem_rate;
        totalGold = selectedDB._gold;
        rateAddGold = selectedDB._gold_add;
        
        bCityItem = false;
        // rateCityItem acts as a probability against Random.value in [0,1]; at 1 the item always
        // appears.
        if (Random.value <= rateCityItem)
        {
            bCityItem = true;
        }
        // The +1 makes _mon_cnt_max itself a possible count.
        totalCountEnermy = Random.Range(selectedDB._mon_cnt_min, selectedDB._mon_cnt_max + 1);
        // Gold grows by rateAddGold per city after the first. E.g. 1000 gold in city 3 at rate 0.1
        // gives 1000 + 1000*2*0.1 = 1200; with 20 enemies perGold is 60.
        totalGold = totalGold + (int)(((float)totalGold) * (_city - 1) * rateAddGold);

        perGold = (int)(((float)totalGold) / ((float)totalCountEnermy));
        

        listIndexEnermy.Clear();
        int _sum = 0;
        int _plus = 0;
        int _plusCount = 0;
        int _monIndex = 0;
        // Each filled slot adds floor(totalCountEnermy * rate) copies of its monster's pool index,
        // e.g. 10 enemies at rate 0.55 give 5.
        if (selectedDB._mon1 != -1)
        {
            _plus = (int)(totalCountEnermy * selectedDB._mon1_rate);
            _monIndex = Manager_MemoryPooling.Instance.GetIndex_Enermy(selectedDB._mon1);
            for (int i = 0; i < _plus; i++)
            {
                listIndexEnermy.Add(_monIndex);
            }
            _sum += _plus;
        }
        if (selectedDB._mon2 != -1)
        {
            _plus = (int)(totalCountEnermy * selectedDB._mon2_rate);
            _monIndex = Manager_MemoryPooling.Instance.GetIndex_Enermy(selectedDB._mon2);
            for (int i = 0; i < _plus; i++)
            {
                listIndexEnermy.Add(_monIndex);
            }
            _sum += _plus;
        }
        else
        {
            // When a slot is empty (-1), the shortfall is filled with the previous type, once.
            if (totalCountEnermy != _sum)
            {
                // E.g. with 10 enemies, slot 1 giving 5 and slot 2 empty, five more of slot 1's
                // index are added and _sum reaches 10, so later empty slots add nothing. If slot 1
                // is empty too, _monIndex is still 0 here.
                _plusCount = totalCountEnermy - _sum;
                for (int i = 0; i < _plusCount; i++)
                {
                    listIndexEnermy.Add(_monIndex);
                }
                _sum += _plusCount;
            }
        }
        if (selectedDB._mon3 != -1)
        {
            _plus = (int)(totalCountEnermy * selectedDB._mon3_rate);
            _monIndex = Manager_MemoryPooling.Instance.GetIndex_Enermy(selectedDB._mon3);
            for (int i = 0; i < _plus; i++)
            {
                listIndexEnermy.Add(_monIndex);
            }
            _sum += _plus;
        }
        else
        {
            if (totalCountEnermy != _sum)
            {
                _plusCount = totalCountEnermy - _sum;
                for (int i = 0; i < _plusCount; i++)
                {
                    listIndexEnermy.Add(_monIndex);
                }
                _sum += _plusCount;
            }
        }
        if (selectedDB._mon4 != -1)
        {
            _plus = (int)(totalCountEnermy * selectedDB._mon4_rate);
            _monIndex = Manager_MemoryPooling.Instance.GetIndex_Enermy(selectedDB._mon4);
            for (int i = 0; i < _plus; i++)
            {
                listIndexEnermy.Add(_monIndex);
            }
            _sum += _plus;
        }
        else
        {
            if (totalCountEnermy != _sum)
            {
                _plusCount = totalCountEnermy - _sum;
                for (int i = 0; i < _plusCount; i++)
                {
                    listIndexEnermy.Add(_monIndex);
                }
                _sum += _plusCount;
            }
        }
        if (selectedDB._mon5 != -1)
        {
            _plus = (int)(totalCountEnermy * selectedDB._mon5_rate);
            _monIndex = Manager_MemoryPooling.Instance.GetIndex_Enermy(selectedDB._mon5);
            for (int i = 0; i < _plus; i++)
            {
                listIndexEnermy.Add(_monIndex);
            }
            _sum += _plus;
        }
        else
        {
            if (totalCountEnermy != _sum)
            {
                _plusCount = totalCountEnermy - _sum;
                for (int i = 0; i < _plusCount; i++)
                {
                    listIndexEnermy.Add(_monIndex);
                }
            }
        }

        //Fisher-Yates shuffle
        int _temp = 0;
        int _rand = 0;
        for (int i = 0; i < listIndexEnermy.Count; i++)
        {
            _temp = listIndexEnermy[i];
            // With ints, Random.Range(i, Count) picks from i to Count-1, so an element may stay in
            // place.
            _rand = Random.Range(i, listIndexEnermy.Count);
            listIndexEnermy[i] = listIndexEnermy[_rand];
            listIndexEnermy[_rand] = _temp;
        }

        // Truncation can leave the list shorter than the rolled count when all slots are filled;
        // e.g. rates 0.5 and 0.5 on 7 give 3 + 3 = 6. Resetting the count keeps SpawnEnermy within
        // the list.
        totalCountEnermy = listIndexEnermy.Count;
    }

}
