using System.Collections.Generic;
using UnityEngine;

public class BuildSaver : MonoBehaviour
{
    public List<Build> builds = new List<Build>();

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
    }
}
