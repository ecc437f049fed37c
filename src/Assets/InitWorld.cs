/*
 * Instantiates every assigned prefab once, during Awake at scene load.
 */
using UnityEngine;

public class InitWorld : MonoBehaviour
{
	public Object[] prefabs;

    void Awake()
    {
        foreach(Object prefab in prefabs)
        {
            Instantiate(prefab);
        }
    }
}
