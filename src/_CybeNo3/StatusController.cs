/*
 * Scene singleton that keeps one UI entry per status string under its own transform; duplicate
 * adds are ignored, and a removal destroys the entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatusController : MonoBehaviour {

    private static StatusController _instance;

    [Header("References")]
    public Object statusPrefab;

    [Header("byScripts")]
    List<StatusItem> statuses = new List<StatusItem>();

    public static StatusController Instance {
        get {
            // Found by a scene search on first access; stays null if there is none.
            if (_instance == null) {
                _instance = FindObjectOfType<StatusController>();
            }
            return _instance;
        }
    }

    public void AddStatus(string status) {
        if (!statuses.Exists(x => x.name == status)) {
            // The prefab must carry a StatusItem; Init renames the object to the status, which is
            // what the name lookups match.
            StatusItem statusItem = ((GameObject)Instantiate(statusPrefab, Vector3.zero, Quaternion.identity)).GetComponent<StatusItem>();
            statusItem.Init(status);
            statusItem.transform.SetParent(transform);
            statusItem.transform.localScale = Vector3.one;
            statuses.Add(statusItem);
        }
    }
    public void RemoveStatus(string status) {
        // Removing an unknown status does nothing.
        StatusItem statusItem = statuses.Find(x => x.name == status);
        if (statusItem) {
            statuses.Remove(statusItem);
            Destroy(statusItem.gameObject);
        }
    }
}
