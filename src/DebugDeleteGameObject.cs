/*
 * Deactivates every object in the serialized list when DeleteObject is called; the list is empty
 * by default.
 */
using UnityEngine;

/// <summary>
/// エディタで確認用に置いた表示をゲーム開始時に非表示にする
/// </summary>
public class DebugDeleteGameObject : MonoBehaviour
{
	[SerializeField] private GameObject[] _debugObjects = new GameObject[0];

	public void DeleteObject()
	{
		foreach (GameObject obj in _debugObjects) {
			obj.SetActive(false);
		}
	}
}
