/*
 * Scatters device prefabs on Awake, placing one device at each object tagged "deviceSpawner" in a
 * random order.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelSpecificSettings : MonoBehaviour
{
    public GameObject[] allDevices;
    List<GameObject> allDeviceSpawners = new List<GameObject>();

    void Awake()
    {
        setAllDeviceSpawners();
    }

    void setAllDeviceSpawners()
    {
        foreach(GameObject deviceSpawner in GameObject.FindGameObjectsWithTag("deviceSpawner"))
        {
            allDeviceSpawners.Add(deviceSpawner);
        }
        int i = 0;
        // A random spawner is picked and then removed, so each spawner is used exactly once.
        // allDevices is read in order, so it needs at least as many entries as there are spawners.
        while(allDeviceSpawners.Count != 0)
        {
            GameObject spawner = allDeviceSpawners[UnityEngine.Random.Range(0, allDeviceSpawners.Count)];
            Instantiate(allDevices[i], spawner.transform.position, spawner.transform.rotation);
            i++;
            allDeviceSpawners.Remove(spawner);
        }
    }
}
