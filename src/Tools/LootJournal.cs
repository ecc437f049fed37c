/*
 * Shows short loot messages on screen, each a prefab instance stacked downward under this object.
 * AddText creates and places an entry that expires after two seconds of unscaled time and caps the
 * list at six entries. Update removes expired entries and restacks the rest. A message's list
 * index is its row, so every removal is followed by UpdatePositions.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class LootJournal : MonoBehaviour
{
	private static LootJournal _instance;

	/// <summary>
	/// Lazily found singleton; the first access searches the scene.
	/// </summary>
	public static LootJournal Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<LootJournal>();
			}
			return _instance;
		}
	}

	public Object lootJournalItem;
	
	public List<LootMessage> messages;
	/// <summary>
	/// A seventh message pushes out the oldest.
	/// </summary>
	private float MAX_MESSAGES_SIZE = 6;

	public float slowUpdateRate = 1;

	void Start()
	{
		messages = new List<LootMessage>();
	}

	void Update()
	{
		if (gameObject.activeInHierarchy)
		{
			bool fUpdate = false;
			for (int i = 0; i < messages.Count; i++)
			{
				if (messages[i].time < Time.unscaledTime)
				{
					// The i-- after the call makes the loop revisit the index that the next
					// message slides into.
					DeleteItem(i--);
					fUpdate = true;
				}
			}
			if (fUpdate)
			{
				UpdatePositions();
			}
		}
	}

	/// <summary>
	/// Удалить запись(i) 
	/// </summary>
	public void DeleteItem(int i)
	{
		Destroy(messages[i].screenObject);
		messages.RemoveAt(i);
		i--;
	}

	/// <summary>
	/// Обновление позиции для всех записей
	/// </summary>
	public void UpdatePositions()
	{
		for (int i = 0; i < messages.Count; i++)
		{
			// Row i sits i entry-heights below the top, e.g. with 40-unit entries the third
			// message (i = 2) goes to y = -80.
			messages[i].screenObject.transform.localPosition = new Vector3(0, -i * messages[i].screenObject.GetComponent<RectTransform>().sizeDelta.y);
		}
	}

	/// <summary>
	/// Добавление текста в журнал
	/// </summary>
	public void AddText(string str, Sprite image = null)
	{
		// настройка записи
		GameObject obj = (GameObject)Instantiate(lootJournalItem, Vector3.zero, Quaternion.identity);
		obj.GetComponent<LootJournalItem>().text.text = str;
		if (image == null) 
		{
			// Without an icon, the text stretches to the left edge and the icon's container is
			// hidden.
			Vector2 textMin = obj.GetComponent<LootJournalItem>().text.GetComponent<RectTransform>().offsetMin;
			textMin.x = 0;
			obj.GetComponent<LootJournalItem>().text.GetComponent<RectTransform>().offsetMin = textMin;
			obj.GetComponent<LootJournalItem>().imag.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			obj.GetComponent<LootJournalItem>().imag.sprite = image;
		}

		// установка на позицию
		obj.transform.SetParent(transform);
		obj.transform.localPosition = new Vector3(0, -messages.Count * obj.GetComponent<RectTransform>().sizeDelta.y);
		obj.transform.localScale = Vector3.one;

		// сохранение
		LootMessage lootMessage = new LootMessage();
		lootMessage.text = str;
		// Unscaled time keeps expiry running when the time scale is changed.
		lootMessage.time = Time.unscaledTime + 2;
		lootMessage.screenObject = obj;
		messages.Add(lootMessage);

		// удаление если много записей
		if (messages.Count > MAX_MESSAGES_SIZE)
		{
			DeleteItem(0);
			UpdatePositions();
		}
		// Runs the expiry check at once instead of waiting for the next frame.
		Update();
	}
}
