/*
 * Menu button handlers: load a scene by its name, or open a URL.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    public void LoadLevel(string levelName)
    {
		SceneManager.LoadScene(levelName);
    }

    public void OpenGameURL(string sURL)
    {
        Application.OpenURL(sURL);
    }
}
