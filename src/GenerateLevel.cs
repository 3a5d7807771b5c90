/*
 * Spawns level sections on a timer and keeps only the recent ones. A coroutine instantiates a
 * random prefab from the first three section entries at z = zPos and then waits waitTime seconds.
 * Update trims the oldest half of the sections once eight exist.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class GenerateLevel : MonoBehaviour
{
    private List<GameObject> sectionMemory = new List<GameObject>();
    public GameObject[] section;

    private GameObject[] tmp = new GameObject[7];
    
    public bool generateSection = false;
    public int zPos = 130;
    private int secNum;
    private int sectionLength;
    public int waitTime;
    private int generationLimit = 8;
    private int counter;
    private int generationCutOff = 2;
    private void Update()
    {
        // generateSection stays true while the coroutine waits, so only one spawn runs per
        // waitTime interval.
        if (!generateSection)
        {
            generateSection = true;
            StartCoroutine(GenerateSection());
        }

        // With a limit of 8 and a cut-off of 2, reaching 8 sections destroys and removes the first
        // 4 and drops counter to 4. The next trim comes after 4 more spawns.
        if (counter == generationLimit)
        {
            counter /= generationCutOff;
            for(int i = 0; i < (generationLimit/generationCutOff); i++)
            {
                Destroy(sectionMemory[i]);
            }
            sectionMemory.RemoveRange(0,generationLimit/generationCutOff);
        }
    }

    IEnumerator GenerateSection()
    {
        secNum = Random.Range(0, 3);
        GameObject g = Instantiate(section[secNum], new Vector3(0,-5, zPos),Quaternion.identity);
        sectionMemory.Add(g);
        counter++;
        yield return new WaitForSeconds(waitTime);
        generateSection = false;

    }


}
