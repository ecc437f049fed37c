/*
 * Lazily resolved singleton that holds UI references such as the vehicle exit button.
 */
using UnityEngine;

public class Main : MonoBehaviour {

    private static Main instance;

    [Header("Кнопки")]
    public GameObject ButtonExitFromVehicle;

    /// <summary>
    /// The first access searches the scene and creates a new Main object only if none is found;
    /// both outcomes are logged.
    /// </summary>
    public static Main Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType<Main>();
                if (instance == null) {
                    GameObject mainObject = new GameObject("Main");
                    instance = mainObject.AddComponent<Main>();
                    Debug.Log("<color=blue>Объект Main создан</color>");
                } else {
                    Debug.Log("<color=blue>Объект Main уже существует</color>");
                }
            }
            return instance;
        }
    }
}
