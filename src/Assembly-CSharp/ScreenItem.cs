/*
 * Holds editor-set references to a percentage text, a fill image and a tool image; it has no
 * behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenItem : MonoBehaviour
{
	public Text PercentText;
	public Image FillArea;
	public Image ToolImage;
}
