/*
 * Serializable progress record holding the selected item, scene string, string-keyed flag and
 * count dictionaries, counters and settings. SaveDataManager writes it as JSON, and GameData holds
 * the live copy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// セーブデータ
/// GameDataが読み書きする進行状況のすべて。SaveDataManagerがファイルに書き出す
/// </summary>
[Serializable]
public class SaveData
{
	public string setItem = string.Empty;
	public string scene = string.Empty;

	public Dictionary<string, bool> hasItemDic = new Dictionary<string, bool>();
	public Dictionary<string, bool> eventFlgDic = new Dictionary<string, bool>();
	public Dictionary<string, bool> hasArchiveDic = new Dictionary<string, bool>();
	public Dictionary<string, bool> readFileDic = new Dictionary<string, bool>();
	public Dictionary<string, bool> releaseHintDic = new Dictionary<string, bool>();
	public Dictionary<string, string> pictureDic = new Dictionary<string, string>();
	/// <summary>
	/// The values here are bit sets of clear types, since EventManager's StageClear ORs 1 and 2
	/// into them.
	/// </summary>
	public Dictionary<string, int> clearStageDic = new Dictionary<string, int>();

	public int playroomEnterCount;
	public int freeMagatama;
	public int payMagatama;
	public int pictureTouchCount;
	public int sculptureTouchCount;
	public int clearCount;

	public bool isBGM = true;
	public bool isSE = true;
	public bool isVIBRATE = true;
	public bool isDisplayAds;
	public bool isPurchaseAds;
	public bool isReview;
	public DateTime adsTime;

	/// <summary>
	/// セーブとは別にPlayerPrefsに置いた数値
	/// </summary>
	public static int GetInt(string key)
	{
		return PlayerPrefs.GetInt(key);
	}
}
