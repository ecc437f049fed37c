using System.Collections;
using UnityEngine;

public static class CoroutineUtil
{
    /// <summary>
    /// Ждёт реальные секунды, не зависящие от Time.timeScale
    /// </summary>
    public static IEnumerator WaitForRealSeconds(float time)
    {
        float end = Time.realtimeSinceStartup + time;
        while (Time.realtimeSinceStartup < end)
        {
            yield return null;
        }
    }
}
