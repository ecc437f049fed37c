// Stand-in of the maker's analytics SDK wrappers (Flurry): each call only says what it was asked to record.
using UnityEngine;

public class GBNFlurry
{
    static GBNFlurry _instance;
    public static GBNFlurry Instance => _instance ?? (_instance = new GBNFlurry());
    public void pSetEventStr(string name) => Debug.Log("analytics: " + name);
}

public class LANRIDORFlurry : MonoBehaviour
{
    static LANRIDORFlurry _instance;
    public static LANRIDORFlurry Instance => _instance ? _instance : (_instance = FindObjectOfType<LANRIDORFlurry>());
    public void pSetEventNameKeyVal(string name, string key, string value) => Debug.Log("analytics: " + name + " " + key + "=" + value);
    public void pSetEventKeyVal(string key, string value) => Debug.Log("analytics: " + key + "=" + value);
}

namespace Analytics
{
    public class MonoSingleton<T> where T : new()
    {
        static T _instance;
        public static T Instance => _instance == null ? (_instance = new T()) : _instance;
    }

    public class Flurry
    {
        public void BeginLogEvent(string name) => Debug.Log("analytics: begin " + name);
        public void EndLogEvent(string name) => Debug.Log("analytics: end " + name);
    }
}
