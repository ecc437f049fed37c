/*
 * Every frame, it shows the shared BoxPack's current and maximum size as "current / max" in this
 * object's Text. The text turns red when the pack is full.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoxCounter : MonoBehaviour
{
    public float CoafSize = 1.000005f;
    private Text text;
    private bool cantloot;
    private float t;
    private float cupT;

    void Start()
    {
        text = GetComponent<Text>();
    }

    private void Update()
    {
        UpdateCount();
    }

    public void UpdateCount()
    {
        // The comparison is strict, so 9 / 10 stays white and 10 / 10 turns red.
        if (BoxPack.Instance.CurrentSize < BoxPack.Instance.MaxSize)
        {
            text.color = Color.white;
        }
        else
        {
            text.color = Color.red;
            cantloot = true;
            t = 4;
            cupT = t / 2;
        }

        text.text = string.Format("{0} / {1}", BoxPack.Instance.CurrentSize, BoxPack.Instance.MaxSize);
    }
}
