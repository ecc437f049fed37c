/*
 * Tags a scene object with a map point type.
 */
using UnityEngine;

public class MapaPoint : MonoBehaviour {
    public MapPointHolder.MapPointType type;
}
