using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Скрипт пробег по имеющимся кнопкам(перечитывает их) 
/// и меняет у них задний фон
/// </summary>
public class CraftButtonSwicth : MonoBehaviour 
{
	public Image[] buttons_Image;
	public Sprite ActiveImage;
	public Sprite InActiveImage;

	public void OnClick(float active) 
	{
		for (int i = 0; i < buttons_Image.Length; i++) 
		{
			if (active == i) 
			{
				buttons_Image[i].sprite = ActiveImage;
			}
			else 
			{
				buttons_Image[i].sprite = InActiveImage;
			}
		}
	}
}
