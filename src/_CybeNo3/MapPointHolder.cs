/*
 * Places an icon on the map for every MapaPoint in the scene each time this object is enabled. It
 * reuses pooled icons and hides any that are left over. Icon positions are fixed at that moment.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapPointHolder : MonoBehaviour {
    public Sprite[] sprites;
    public GameObject iconPrefab;
    List<GameObject> icons;

    public enum MapPointType {
        Player,
        Elka,
        Invisible
    }

    public float cx = -88;
    public float cy = 43.5f;
    public float kx = -0.54473686f;
    public float ky = 0.54210526f;

    private void Awake() {
        icons = new List<GameObject>();
    }
    /// <summary>
    /// Linear conversion from world x and z to map coordinates: the world origin lands at (-88,
    /// 43.5), and world x = 100 lands at map x ≈ -142.5.
    /// </summary>
    public Vector3 GlobalToMap(Vector3 v) {
        return new Vector3(v.x * kx + cx, v.z * ky + cy, 0);
    }
    private void OnEnable() {
        MapaPoint[] stats = FindObjectsOfType<MapaPoint>();
        for (int i = 0; i < stats.Length; i++) {
            MapaPoint stat = stats[i];
            if (icons.Count == i) {
                GameObject icon = Instantiate(iconPrefab);
                icon.transform.SetParent(transform);
                icons.Add(icon);
            }
            // The sprites array must follow MapPointType order: Player, Elka, Invisible.
            icons[i].GetComponent<Image>().sprite = sprites[(int)stat.type];
            icons[i].transform.localPosition = GlobalToMap(stat.transform.position);
            if (stat.type == MapPointType.Player) {
                // The player icon takes the negated yaw; other icons are flipped 180° about x.
                icons[i].transform.localEulerAngles = new Vector3(0, 0, -stat.transform.localEulerAngles.y);
            } else {
                icons[i].transform.localEulerAngles = new Vector3(180, 0, 0);
            }

        }
        for (int i = 0; i < icons.Count; i++)
            icons[i].SetActive(i < stats.Length);
    }
}
