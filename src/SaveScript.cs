/*
 * Save popup. OnSave writes the slot and then closes through the UIManager on UICanvas, just as
 * OnClose does.
 */
using UnityEngine;

/// <summary>
/// セーブポップ。スロットにセーブする
/// </summary>
public class SaveScript : MonoBehaviour
{
	public void OnSave()
	{
		GameData.Instance.SaveSlot();
		OnClose();
	}

	public void OnClose()
	{
		GameObject.Find("UICanvas").GetComponent<UIManager>().ClosePopup(gameObject);
	}
}
