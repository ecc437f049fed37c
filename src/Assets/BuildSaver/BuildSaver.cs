/*
 * Saves placed buildings in PlayerPrefs and rebuilds them when the scene starts. Start reads
 * BuildCount and, for each index, the item type, position and Euler angles. It then instantiates
 * that type's prefab from ItemsSetup and passes the new transform to AddBuild. AddBuild stores a
 * Build in the builds list and writes it under the index it got in that list, then updates
 * BuildCount. While builds starts empty, the entry read at index i is added at index i again, so
 * loading rewrites the same keys with the same values.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildSaver : MonoBehaviour
{
    public List<Build> builds = new List<Build>();

    // постройки прошлой игры ставятся заново из префабов своих предметов
    void Start()
    {
        // A missing key gives 0, so a first run restores nothing.
        int count = PlayerPrefs.GetInt("BuildCount", 0);
        for (int i = 0; i < count; i++)
        {
            ItemType type = (ItemType)PlayerPrefs.GetInt("BuildType" + i);
            Vector3 position = new Vector3(PlayerPrefs.GetFloat("BuildX" + i), PlayerPrefs.GetFloat("BuildY" + i), PlayerPrefs.GetFloat("BuildZ" + i));
            Quaternion rotation = Quaternion.Euler(PlayerPrefs.GetFloat("BuildA" + i), PlayerPrefs.GetFloat("BuildB" + i), PlayerPrefs.GetFloat("BuildC" + i));
            AddBuild(type, Instantiate(ItemsSetup.Instance.itemsDictionary[type].prefab, position, rotation).transform);
        }
    }

    public void AddBuild(ItemType type, Transform tr)
    {
        Build build = new Build();
        build.it = type;
        build.x = tr.position.x;
        build.y = tr.position.y;
        build.z = tr.position.z;
        build.a = tr.eulerAngles.x;
        build.b = tr.eulerAngles.y;
        build.c = tr.eulerAngles.z;
        build.G_O = tr.gameObject;
        builds.Add(build);

        // Every key is suffixed with this index; for example, the third build writes BuildX2,
        // BuildA2 and so on.
        int i = builds.Count - 1;
        PlayerPrefs.SetInt("BuildCount", builds.Count);
        PlayerPrefs.SetInt("BuildType" + i, (int)type);
        PlayerPrefs.SetFloat("BuildX" + i, build.x);
        PlayerPrefs.SetFloat("BuildY" + i, build.y);
        PlayerPrefs.SetFloat("BuildZ" + i, build.z);
        PlayerPrefs.SetFloat("BuildA" + i, build.a);
        PlayerPrefs.SetFloat("BuildB" + i, build.b);
        PlayerPrefs.SetFloat("BuildC" + i, build.c);
    }
}
