/*
 * Reads and writes SaveData as JSON in two files: savedata.json for the normal data and
 * slotdata.json for the slot. IncludeFields is needed because SaveData keeps its data in public
 * fields, which System.Text.Json otherwise skips. Saving serializes the savedata of the GameData
 * component on the same object.
 */
using UnityEngine;
using System.IO;
using System.Text.Json;

/// <summary>
/// セーブデータの読み書き。GameDataと同じオブジェクトに付ける
/// 通常のデータとスロットのデータをpersistentDataPathにそれぞれ一つのファイルで持つ
/// </summary>
public class SaveDataManager : MonoBehaviour
{
	private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

	private string FilePath(bool isSlot)
	{
		return Path.Combine(Application.persistentDataPath, isSlot ? "slotdata.json" : "savedata.json");
	}

	/// <summary>
	/// 通常のデータがなければ新しいデータを返す。スロットのデータがなければnull
	/// </summary>
	public global::SaveData LoadData(bool isSlot)
	{
		if (!File.Exists(FilePath(isSlot))) {
			// A missing normal file yields a fresh SaveData with its defaults, while a missing
			// slot file yields null to mark that no slot save exists.
			return isSlot ? null : new global::SaveData();
		}
		return JsonSerializer.Deserialize<global::SaveData>(File.ReadAllText(FilePath(isSlot)), options);
	}

	/// <summary>
	/// GameDataの今のデータを書き出す
	/// </summary>
	public void SaveData(bool isSlot)
	{
		File.WriteAllText(FilePath(isSlot), JsonSerializer.Serialize(GetComponent<GameData>().savedata, options));
	}
}
