/*
 * Keeps a single persistent GameData object that loads the game's data tables from Resources, adds
 * default entries for any missing keys to the loaded save, and exposes lookups and setters over
 * both. Awake makes the first instance the static Instance, restores the save through the
 * SaveDataManager on the same GameObject, runs SetInitData and keeps the object across scene
 * loads, while any later copy destroys itself. Most setters write into savedata and then call
 * SaveData(false) at once, whereas the lookup dictionaries built from the tables are only filled
 * at startup. LoadSlot swaps savedata for a slot record after carrying player-wide values over
 * into it. The define class holds static constants for event effect names, sound ids, scene names
 * and stage limits, and AchievementManager is reached by name when every archive has been
 * collected.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine.UI;

public class GameData : MonoBehaviour
{
	//インスタンス
	private static GameData instance = null;
	/// <summary>
	/// The live save record that every persistent getter and setter below reads or writes; LoadSlot
	/// replaces the whole object with a merged slot record.
	/// </summary>
	public SaveData savedata;
	/// <summary>
	/// Fetched in Awake before the singleton check, so even a duplicate that is about to be
	/// destroyed looks it up. Calls pass false for the current save and true for the slot, as
	/// SaveSlot and LoadSlot show.
	/// </summary>
	private SaveDataManager dataManager;	

    /// <summary>
    /// Held in memory only; unlike IsDisplayAds and IsPurchaseAds it is never written to savedata,
    /// so it starts as false again on every launch.
    /// </summary>
    private bool isAds = false;
    /// <summary>
    /// canPushUI and canTouch are only exposed through CanPushUIFlg and CanTouchFlg; GameData never
    /// reads them itself and they are not saved.
    /// </summary>
    private bool canPushUI = true;
    private bool canTouch = true;

    /*Xml取得用変数*/
    private Dictionary<string, SceneData.Param> sceneDataDic = new Dictionary<string, SceneData.Param>();
    /// <summary>
    /// These lookup tables are filled once in SetInitData and keyed by each row's key, except that
    /// events use name and hints and achievements use no. When two rows share a key, the first one
    /// wins and later ones are skipped.
    /// </summary>
    private Dictionary<string, ItemData.Param> itemDataDic = new Dictionary<string, ItemData.Param>();
    private Dictionary<string, ArchiveData.Param> archiveDataDic = new Dictionary<string, ArchiveData.Param>();
    private Dictionary<string, PlaceData.Param> placeDataDic = new Dictionary<string, PlaceData.Param>();
    private Dictionary<string, EventNameData.Param> eventDataDic = new Dictionary<string, EventNameData.Param>();
    private Dictionary<string, HintData.Param> hintDic = new Dictionary<string, HintData.Param>();
    private Dictionary<string, AchievementData.Param> achievementDic = new Dictionary<string, AchievementData.Param>();


	//インスタンス取得
	public static GameData Instance {
		get {
			return instance;
		}
	}

	void Awake()
	{
        // Runs on every Awake, including for a duplicate that is destroyed a few lines later.
        Application.targetFrameRate = 60;

        dataManager = gameObject.GetComponent<SaveDataManager>();
		// SetInitData has to run after LoadData, because it adds the missing default entries into
		// the dictionaries of the save that was just loaded. DontDestroyOnLoad keeps this object
		// through scene changes. A GameData in a newly loaded scene then finds instance already
		// set and destroys its whole GameObject, including the SaveDataManager attached to it.
		if (instance == null) {
			instance = this;

			//ｾｰﾌﾞﾃﾞｰﾀからの復元
			savedata = gameObject.GetComponent<SaveDataManager>().LoadData(false);

			//ｾｰﾌﾞﾃﾞｰﾀがなければそれそれ作る
			SetInitData();

			//シーンを跨いで生き残るように
			DontDestroyOnLoad (gameObject);
		} 
        else {
			
			//生き残らせない
			Destroy(gameObject);
		}



	}

    void Update()
    {
        //バックキー
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                return;
            }
                
			

        }
        
    }



    public bool CanPushUIFlg
    {
        get { return canPushUI; }
        set { canPushUI = value; }
    }

    public bool CanTouchFlg
    {
        get { return canTouch; }
        set { canTouch = value; }
    }


    /// <summary>
    /// 所持しているアイテム
    /// </summary>
    public string SetItem
    {
        // Holds the stored item key. Assigning it saves at once, and InitAllData sets it back to
        // an empty string.
        get { return savedata.setItem; }
        set { 
			savedata.setItem = value; 
			dataManager.SaveData(false);
		}
    }

	/// <summary>
	/// アイテムのコメント内容
	/// </summary>
	/// <returns>The item detail contents.</returns>
	public string GetItemDetailContents(string itemName) {
		// An unknown key logs an error and returns an empty string instead of throwing.
		// SetItemDuplicateByStage parses this same contents field as a stage number.
		if (itemDataDic.ContainsKey (itemName)) {
			return itemDataDic [itemName].contents;			
		} else {
			Debug.LogError("Xmlにアイテムがない:" + itemName);
			return string.Empty;
		}
	}

	/// <summary>
	/// アイテムの名前
	/// </summary>
	/// <returns>The item detail name.</returns>
	public string GetItemDetailName(string itemName) {
		// This reads the same item row as GetItemDetailContents but returns its name column; an
		// unknown key again gives an empty string.
		if (itemDataDic.ContainsKey (itemName)) {
			return itemDataDic [itemName].name;			
		} else {
			Debug.LogError("Xmlにアイテムがない:" + itemName);
			return string.Empty;
		}
	}


    /// <summary>
    /// Xmlフィアルからゲームに必要なデータをもらう
    /// </summary>
    public void SetInitData()
    {       
        /***********************
         * シーンデータ
         * *********************/

        SceneData sceneData = Resources.Load<SceneData>("Xml/Data/SceneData");
        // Every add in this method is guarded by ContainsKey, so calling it again adds nothing and
        // never overwrites save values that already exist, such as flags that are already true.
        // Only keys that are new to the tables get default entries. Resources.Load returns null
        // when an asset is absent, and the foreach would then throw.
        foreach (SceneData.Param param in sceneData.list)
        {
            if (sceneDataDic.ContainsKey(param.key) == false)
                sceneDataDic.Add(param.key, param);
        }



        /***********************
         * アイテムデータ
         * *********************/

        ItemData itemData = Resources.Load<ItemData>("Xml/Data/ItemData");
        foreach (ItemData.Param param in itemData.list)
        {
            if (itemDataDic.ContainsKey(param.key) == false) 
                itemDataDic.Add(param.key, param);	            
            
			// Each item key not yet in the save gets a false entry, which lets GetHasItem index
			// hasItemDic without checking first.
			if (savedata.hasItemDic.ContainsKey(param.key) == false) {
				if (param.key.Equals ("item_sketchbook")) {
					savedata.hasItemDic.Add (param.key, false);
				} else {
					savedata.hasItemDic.Add (param.key, false);
				}
			}
        }


        /**********************
         * イベントデータ
         * ********************/

        EventNameData eventData = Resources.Load<EventNameData>("Xml/Data/EventNameData");
        // Event rows are keyed by name rather than by key. GetTextEventContext, GetActiveEventFlg,
        // GetActiveEventNotFlg and GetEventScene look them up by that name.
        foreach (EventNameData.Param param in eventData.list)
        {
            if (eventDataDic.ContainsKey(param.name) == false)
                eventDataDic.Add(param.name, param);
        }

        /*************************
         * プレイスデータ
         * ***********************/

        PlaceData placeData = Resources.Load<PlaceData>("Xml/Data/PlaceData");
        foreach (PlaceData.Param param in placeData.list)
        {
            if (placeDataDic.ContainsKey(param.key) == false)
                placeDataDic.Add(param.key, param);
        }

        //フラグデータから初期化する
        FlgData flgData = Resources.Load<FlgData>("Xml/Data/FlgData");
        // FlgData rows only seed eventFlgDic with false. The table itself is not kept, so flag
        // keys that exist only in the save are still accepted by SetEventFlg.
        foreach (FlgData.Param param in flgData.list)
        {
            if (savedata.eventFlgDic.ContainsKey(param.key) == false)
                savedata.eventFlgDic.Add(param.key, false);
        }

        //アーカイブデータ
        ArchiveData archiveData = Resources.Load<ArchiveData>("Xml/Data/ArchiveData");
        // Each archive key seeds two save dictionaries, hasArchiveDic for collected and
        // readFileDic for read, and both start as false for new keys.
        foreach (ArchiveData.Param param in archiveData.list)
        {
            if (archiveDataDic.ContainsKey(param.key) == false)
                archiveDataDic.Add(param.key, param);

            if (savedata.hasArchiveDic.ContainsKey(param.key) == false)
                savedata.hasArchiveDic.Add(param.key, false);

            if (savedata.readFileDic.ContainsKey(param.key) == false)
                savedata.readFileDic.Add(param.key,false);
            
        }

        //ヒント
        HintData hintData = Resources.Load<HintData>("Xml/Data/HintData");
        // Hints are keyed by no. releaseHintDic gets a false entry for each hint number it does
        // not already have.
        foreach (HintData.Param param in hintData.list)
        {
            if (hintDic.ContainsKey(param.no) == false)
                hintDic.Add(param.no, param);

            if (savedata.releaseHintDic.ContainsKey(param.no) == false)
                savedata.releaseHintDic.Add(param.no, false);
        }

        //実績
        AchievementData achDdata = Resources.Load<AchievementData>("Xml/Data/AchievementData");
        // Achievements are kept for lookup only; no save entry is created for them here.
        foreach (AchievementData.Param param in achDdata.list)
        {
            if (achievementDic.ContainsKey(param.no) == false)
                achievementDic.Add(param.no, param);
        }

        //絵のナンバー
        for (int i = 1; i < 5; i++) {
            // Picture slots use the keys "1" to "4", because i runs from 1 while i < 5. Each new
            // slot starts as an empty string, and SetPictureDic accepts only these keys.
            if (savedata.pictureDic.ContainsKey(i.ToString()) == false)
                savedata.pictureDic.Add(i.ToString(),string.Empty);
        }

        //ステージクリア
		for (int i = 1; i <= define.MaxStageCount; i++) {
            // Clear entries use the keys "1" to define.MaxStageCount, which is "1".."30" with the
            // shown constant. Each new entry starts at 0, the value that GetClearStageCount and
            // IsExistExtraPlay treat as not played.
            if(savedata.clearStageDic.ContainsKey(i.ToString())==false)
				savedata.clearStageDic.Add(i.ToString(),0);
        }
        
    }

    /// <summary>
    /// シーンの辞書を返す
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, SceneData.Param> GetSceneDic()
    {
        // Returns the table itself rather than a copy, so a caller that changes it changes what
        // GameData sees.
        return sceneDataDic;
    }
    /// <summary>
    /// 今のシーン
    /// </summary>
    public string SceneString
    {
        // The value is a key into sceneDataDic. GetNowPlaceKey, GetSceneSpriteNo and GetSceneNo
        // index with it directly, so a value that is not in the scene table makes them throw
        // KeyNotFoundException.
        get { return savedata.scene; }
        set { 
			savedata.scene = value; 
			dataManager.SaveData(false);
		}
    }

    /// <summary>
    /// 水槽部屋に入った回数
    /// </summary>
    public int PlayroomEnterCount
    {
        get { return savedata.playroomEnterCount; }
        set { 
            // Values above 5 are stored as 5, so 7 becomes 5. There is no lower bound, so 0 or a
            // negative number is stored as given. InitAllData sets it to 1.
            if(5 < value)
            {
                savedata.playroomEnterCount = 5;
            }
            else
            {
                savedata.playroomEnterCount = value;
            }
			
			dataManager.SaveData(false);
		}
    }





    /// <summary>
    /// 遷移先の場所
    /// </summary>
    /// <returns></returns>
    public string GetNowPlaceKey()
    {
        // The place key is the current scene row's eventPrefabFolder, and GetPlaceSceneArray
        // groups scenes by the same field.
        string nowKey = sceneDataDic[savedata.scene].eventPrefabFolder;

        if (placeDataDic.ContainsKey(nowKey))
        {            
            return nowKey;
        }
        else
        {
            return nowKey;

        }

    }
    /// <summary>
    /// 今のシーンのスプライト抑える
    /// </summary>
    /// <returns>The scene sprite no.</returns>
    public string GetSceneSpriteNo()
    {
        return sceneDataDic[savedata.scene].spriteInfo;
    }

    /// <summary>
    /// 今のシーンのステージ番号
    /// </summary>
    public int GetSceneNo()
    {
        // no is the scene's number, and GetPlaceSceneArray keys its result by it.
        return sceneDataDic[savedata.scene].no;
    }

    /// <summary>
    /// 今持っているアイテムの辞書を取得
    /// </summary>
    /// <returns></returns>
    public Dictionary<string,bool> GetHasItemDic(){
        // Returns the save's own dictionary, so callers see later SetItemFlg and DeleteItemFlg
        // changes and can also change it without a save.
        return savedata.hasItemDic;
    }

    /// <summary>
    /// あるアイテムに対するフラグ
    /// </summary>
    /// <returns></returns>
    public bool GetHasItem(string key)
    {
        // Indexes without a check, so an unknown key throws KeyNotFoundException, unlike the
        // checked setters below.
        return savedata.hasItemDic[key];
    }

    /// <summary>
    /// 文章一文をもらう
    /// </summary>
    /// <returns></returns>
    public string GetTextEventContext(string key)
    {
        
        // A missing key is only logged with Debug.Log, not as an error, and an empty string is
        // returned.
        if (eventDataDic.ContainsKey(key))
        {
            
            return eventDataDic[key].contexts;     
        }
        Debug.Log("あれーテキストキーないよー:" + key);        

        return string.Empty;
    }

    /// <summary>
    /// アイテムを所持したよ
    /// </summary>
    public void SetItemFlg(string itemName)
    {
        // An unknown item is logged and not added, so only item keys seeded from ItemData can
        // become true.
        if (savedata.hasItemDic.ContainsKey(itemName))
        {
            savedata.hasItemDic[itemName] = true;
			dataManager.SaveData(false);
        }else{
            Debug.LogError("アイテムフラグない:" + itemName);
        }

    }

    /// <summary>
    /// 所持アイテム削除
    /// </summary>
    /// <param name="itemName">Item name.</param>
    public void DeleteItemFlg(string itemName)
    {
        if (savedata.hasItemDic.ContainsKey(itemName))
        {
            savedata.hasItemDic[itemName] = false;
			dataManager.SaveData(false);
        }else{
            Debug.LogError("アイテムフラグない:" + itemName);
        }
    }

    /// <summary>
    /// ステージに応じて、アイテムをすべて所持済みにする
    /// </summary>
    public void SetItemDuplicateByStage(int stageNo)
    {
        // Matching keys are gathered in a first pass and written to the save in a second pass.
        List<string> keys = new List<string>();
        foreach (KeyValuePair<string, ItemData.Param> param in itemDataDic)
        {
            // The item's contents field is read as a stage number here; an item whose contents is
            // not an integer is skipped. Items with a number below stageNo are marked as owned.
            // Example: stageNo 4 marks items whose number is 1, 2 or 3.
            int itemStageNo;
            if(int.TryParse(param.Value.contents, out itemStageNo) && stageNo > itemStageNo)
            {
                keys.Add(param.Value.key);
                Debug.Log("Add item:" + param.Value.key);
            }
        }

        // Only keys already in hasItemDic are set. One save follows the loop instead of one save
        // per item.
        foreach(string key in keys)
        {            
            if (savedata.hasItemDic.ContainsKey(key))
            {
                savedata.hasItemDic[key] = true;
            }
        }

		dataManager.SaveData(false);
    }

    /// <summary>
    /// フラグを1にする 
    /// </summary>
    public void SetEventFlg(string flgName)
    {
        // On success the flag is saved first and then passed to SendAnalytics. An unknown flag is
        // logged and neither added nor saved.
        if (savedata.eventFlgDic.ContainsKey(flgName))
        {
            savedata.eventFlgDic[flgName] = true;
			dataManager.SaveData(false);
            SendAnalytics(flgName);
        }else{
            Debug.LogError("イベントフラグない:" + flgName);
        }
    }
    /// <summary>
    /// フラグを0にする
    /// </summary>
    public void SetNonActiveEventFlg(string flgName)
    {
        if (savedata.eventFlgDic.ContainsKey(flgName))
        {
            savedata.eventFlgDic[flgName] = false;
			dataManager.SaveData(false);
        }else{
            Debug.LogError("イベントフラグない:" + flgName);
        }
    }

    /// <summary>
    /// フラグが立っているかどうか
    /// </summary>
    public bool GetEventFlg(string flgName)
    {
        // An unknown flag gives false after logging, and IsSceneDecisionFlg passes that false on,
        // which blocks the scene.
        if (savedata.eventFlgDic.ContainsKey(flgName))
        {
            return savedata.eventFlgDic[flgName];
        }else{
            Debug.LogError("イベントフラグない:" + flgName);
            return false;
        }
    }

    /// <summary>
    /// イベントフラグ取得対象の辞書にあるキーならば　立っていないはずのフラグを返してきます
    /// </summary>
    /// <returns>The active event flg.</returns>
    /// <param name="key">Key.</param>
    public string GetActiveEventNotFlg(string key)
    {
        // Returns the flag that must not be set. The result is empty when the key is unknown or
        // the field is null, and unlike GetActiveEventFlg nothing is logged.
        if (eventDataDic.ContainsKey(key))
        {
            if(eventDataDic[key].conditionFlgInNothing != null)
                return eventDataDic[key].conditionFlgInNothing;
            
        }
        return string.Empty;
    }
    /// <summary>
    /// イベントフラグ取得対象の辞書にあるキーならば　立っているはずのフラグを返してきます
    /// </summary>
    /// <returns>The active event flg.</returns>
    /// <param name="key">Key.</param>
    public string GetActiveEventFlg(string key)
    {
        if (eventDataDic.ContainsKey(key))
        {
            if(eventDataDic[key].conditionFlg != null)
                return eventDataDic[key].conditionFlg;
            
        }else{
            // The keys "YES" and "NO" are expected to be absent from the event table, so they are
            // not logged as errors.
            if(key.Equals("YES") == false && key.Equals("NO") == false)
                Debug.LogError("あれーキーないよー:" + key);
        }

        return string.Empty;

    }

    /// <summary>
    /// シーンデータの切り替えようのデータを取得する
    /// </summary>
    /// <returns>The event scene.</returns>
    public string[] GetEventScene(string key)
    {
        // An unknown key gives null rather than an empty array, so callers must check for null
        // before using the result.
        if (eventDataDic.ContainsKey(key))
        {
            return eventDataDic[key].sceneArray;
        }else{
            return null;
        }
    }

    /// <summary>
    /// データを一掃する
    /// </summary>
    public void InitAllData()
    {
        //アイテム関連
        SetItem = string.Empty;
        

        //水槽部屋入出数
        PlayroomEnterCount = 1;

        //シーン
        SceneString = "SCENE_HOLE_NO_1"; //最初に入るシーンの指定
        // SetItem, PlayroomEnterCount and SceneString have each been saved through their setters
        // by this point; the first scene is always SCENE_HOLE_NO_1.
        Debug.Log("scene:" + SceneString);
        //フラグ
        InitFlgData();
		// InitFlgData, InitItemData and InitAchievementData only change memory. The
		// PictureTouchCount and SculptureTouchCount setters below save, and that save also writes
		// these resets. ClearCount, clear stages, hints and magatama counts are left untouched.
		InitItemData();
        InitAchievementData();
        

        //絵のナンバーの初期化
        PictureTouchCount = 0;
        SculptureTouchCount = 0;
        // The keys are copied into a list before the loop, since assigning values while
        // enumerating the dictionary's own Keys would invalidate the enumerator. The picture and
        // read-file resets come after the last save in this method, so they reach storage only
        // with the next save.
        List<string> pictureKeys = new List<string>(savedata.pictureDic.Keys);
        foreach (string key in pictureKeys)
        {
            savedata.pictureDic[key] = string.Empty;
        }

        //アーカイブ読んだよフラグ
        List<string> readFileKeys = new List<string>(savedata.readFileDic.Keys);
        foreach (string key in readFileKeys)
        {
            savedata.readFileDic[key] = false;
        }
    }

    /// <summary>
    /// Zeroes only the free count; payMagatama is not changed.
    /// </summary>
    public void InitFreeMagatamaData()
    {
        savedata.freeMagatama = 0;

		dataManager.SaveData(false);
    }	

    /// <summary>
    /// フラグの初期化
    /// </summary>
    public void InitFlgData()
    {
        // No SaveData call is made here, so the reset is written by whichever save comes next.
        List<string> keys = new List<string>(savedata.eventFlgDic.Keys);
        foreach (string key in keys)
        {
            savedata.eventFlgDic[key] = false;
        }
    }
    /// <summary>
    /// Like InitFlgData, except that FLG_TUTORIAL_1 and FLG_TUTORIAL_4 keep their current values.
    /// Nothing is saved here either.
    /// </summary>
    public void InitFlgDataNotTutorial()
    {
        List<string> keys = new List<string>(savedata.eventFlgDic.Keys);
        foreach (string key in keys)
        {
            if (key.Equals("FLG_TUTORIAL_1"))
            {
                continue;
            }
            else if (key.Equals("FLG_TUTORIAL_4") == true)
            {
                continue;
            }
            savedata.eventFlgDic[key] = false;
        }
    }

    public void InitItemData()
    {
        List<string> keys = new List<string>(savedata.hasItemDic.Keys);
        foreach (string key in keys)
        {
            savedata.hasItemDic[key] = false;
            // Logs each cleared item key with Debug.Log.
            Debug.Log("del:" + key);
        }
    }

    public void InitAchievementData()
    {
        // Clears hasArchiveDic, the collected-archive flags that SetArchiveGet sets.
        // achievementDic and readFileDic are not touched.
        List<string> keys = new List<string>(savedata.hasArchiveDic.Keys);
        foreach (string key in keys)
        {
            savedata.hasArchiveDic[key] = false;
        }
    }

    /// <summary>
    /// アーカイブを読んだかどうかのフラグ
    /// </summary>
    /// <param name="fileName">File name.</param>
    public void SetArchiveGet(string fileName)
    {
        // After a successful set, which is saved, achievement "18" is unlocked only when every
        // archive entry in the save is true.
        if (archiveDataDic.ContainsKey(fileName))
        {
            savedata.hasArchiveDic[fileName] = true;
            dataManager.SaveData(false);

            // Any false value returns early. With ten archives, the unlock happens only on the
            // call that sets the last one, and it runs again on every later call once all of them
            // are true.
            foreach(bool b in savedata.hasArchiveDic.Values)
            {
                if (b == false)
                    return;
            }

            // Finds the object named GameData by name. The call throws if there is no such object
            // or it has no AchievementManager.
            GameObject.Find("GameData").GetComponent<AchievementManager>().UnLockAchievement("18");

        }else{
            Debug.LogError("アーカイブフラグない:" + fileName);
        }
    }

    public Dictionary<string,ArchiveData.Param> GetArchiveDic()
    {
        return archiveDataDic;
    }

    public bool GetArchiveData(string fileName)
    {
        // A missing key gives false without logging, unlike ReadFile.
        if (savedata.hasArchiveDic.ContainsKey(fileName))
            return savedata.hasArchiveDic[fileName];
        else
            return false;
    }

    /// <summary>
    /// ファイル
    /// </summary>
    public bool ReadFile(string no)
    {
        // readFileDic has the same keys as hasArchiveDic but tracks reading, not collecting. An
        // unknown key logs an error and gives false.
        if (savedata.readFileDic.ContainsKey(no))
            return savedata.readFileDic[no];
        else
        {
            Debug.LogError("アーカイブない:" + no);
            return false;
        }
    }
    public void SetReadFile(string no)
    {
        if (savedata.readFileDic.ContainsKey(no))
        {
            // Only archive keys seeded in SetInitData can be marked; an unknown key is logged and
            // nothing is saved.
            savedata.readFileDic[no] = true;
			dataManager.SaveData(false);
        }
        else
        {
            Debug.LogError("アーカイブない:" + no);
        }
    }


    /// <summary>
    /// 渡されたデータベースのキーと対応した場所から見れる　
    /// </summary>
    /// <returns>The place scene array.</returns>
    /// <param name="placeName">Place name.</param>
    public Dictionary<int, string> GetPlaceSceneArray(string placeName)
    {
        // Collects the scenes whose eventPrefabFolder equals placeName, keyed by their no. For
        // example, scenes A (no 1) and B (no 2) in place "room" give {1:"A", 2:"B"}. Two scenes in
        // one place with the same no make Add throw ArgumentException, and a null placeName throws
        // at Equals.
        Dictionary<int, string> resultDic = new Dictionary<int, string>();
        
        foreach (string sceneName in sceneDataDic.Keys)
        {
            if (placeName.Equals(sceneDataDic[sceneName].eventPrefabFolder))
            {

                resultDic.Add(sceneDataDic[sceneName].no, sceneName);
            }
        }

        return resultDic;
    }

    /// <summary>
    /// そのシーンにいってもいいのかどうか
    /// </summary>
    /// <returns><c>true</c>, if scene decision flg was used, <c>false</c> otherwise.</returns>
    /// <param name="sceneName">Scene name.</param>
    public bool IsSceneDecisionFlg(string sceneName)
    {
        // A null or empty condition allows the scene. An unknown scene is logged and still
        // allowed. Otherwise the result is GetEventFlg for the condition flag, which is false for
        // an unknown flag.
        if (sceneDataDic.ContainsKey(sceneName))
        {
            string flgKey = sceneDataDic[sceneName].conditionFlg;

            if (flgKey == null || string.Empty == flgKey)
                return true;

            return GetEventFlg(flgKey);

        }
        else
        {
            Debug.LogError("そのシーンないっす");
            return true;
        }
    }


    /// <summary>
    /// This method and the three after it read the matchItem, matchedItemName, matchedEvent and
    /// isDeleteInMatch columns of one item row. An unknown item gives an empty string or false, and
    /// only GetMatchItemEvent logs that as an error.
    /// </summary>
    public string GetMatchItemKey(string itemName)
    {
        if (itemDataDic.ContainsKey(itemName))
        {
            return itemDataDic[itemName].matchItem;
        }
        else
        {
            Debug.Log("アイテムない:" + itemName);
            return string.Empty;
        }
    }

    public string GetMatchedItemKey(string itemName)
    {
        if (itemDataDic.ContainsKey(itemName))
        {
            return itemDataDic[itemName].matchedItemName;
        }
        else
        {
            Debug.Log("アイテムない:" + itemName);
            return string.Empty;
        }
    }


    public string GetMatchItemEvent(string itemName)
    {
        if (itemDataDic.ContainsKey(itemName))
        {
            return itemDataDic[itemName].matchedEvent;
        }
        else
        {
            Debug.LogError("アイテムフラグない:" + itemName);
            return string.Empty;
        }
    }

    public bool IsDeleteMatchedItem(string itemName)
    {
        if (itemDataDic.ContainsKey(itemName))
        {
            return itemDataDic[itemName].isDeleteInMatch;
        }
        else
        {
            Debug.Log("アイテムない:" + itemName);
            return false;
        }
    }

    //クリアデータ

    /// <summary>
    /// クリアステージをゲットする
    /// </summary>
    /// <returns>The clear flg.</returns>
    public int GetClearStageByNo(string no)
    {
        // An unknown stage key logs an error and gives 0, the same value as a stage that has not
        // been played.
        if (savedata.clearStageDic.ContainsKey(no))
        {
            return savedata.clearStageDic[no];
        }
        else
        {
            Debug.LogError("クリアデータがない:" + no);
            return 0;
        }
    }
    /// <summary>
    /// クリアフラグ
    /// </summary>
    public void SetClearStage(string no, int st)
    {
        // An unknown stage is logged and then added with the given value. That branch does not
        // call SaveData, so the new entry is written only with the next save.
        if (savedata.clearStageDic.ContainsKey(no))
        {
            savedata.clearStageDic[no] = st;
			dataManager.SaveData(false);
        }
        else
        {
            Debug.LogError("クリアデータがない:" + no);
            savedata.clearStageDic.Add(no, st);
        }
    }

    /// <summary>
    /// そのステージを遊んだ記録(クリアデータ)があるかどうか
    /// </summary>
    public bool IsExistExtraPlay(int no)
    {
        int st;
        // The int is turned into its string key, so 5 becomes "5". A missing key or a value of 0
        // gives false.
        return savedata.clearStageDic.TryGetValue(no.ToString(), out st) && 0 < st;
    }

    /// <summary>
    /// クリアしたステージ数
    /// </summary>
    /// <returns></returns>
    public int GetClearStageCount()
    {
        int result = 0;
        foreach (KeyValuePair<string, int> param in savedata.clearStageDic)
        {
            // Counts every entry above 0 whatever its clear type, so {1:2, 2:0, 3:1} gives 2.
            if (0 < param.Value)
                result += 1;
        }
        return result;
    }
    /// <summary>
    /// Counts stages whose value equals clearType and also every stage with value 3, so value 3
    /// counts for any clearType.
    /// </summary>
    public int GetClearStageCount(int clearType)
    {
        int result = 0;
        foreach (KeyValuePair<string, int> param in savedata.clearStageDic)
        {
            // For example, the values 1, 2, 3 and 0 with clearType 1 count the 1 and the 3, which
            // gives 2.
            if (clearType == param.Value || param.Value == 3)
                result += 1;
        }
        return result;
    }

    /// <summary>
    /// BGMが鳴っているかどうか
    /// </summary>
    /// <value><c>true</c> if this instance is BG m; otherwise, <c>false</c>.</value>
    public bool IsBGM
    {
        // The sound and vibrate settings are saved on every set, and LoadSlot carries them over
        // from the current save into the loaded slot.
        get { return savedata.isBGM; }
        set { 
            savedata.isBGM = value;
			dataManager.SaveData(false);
		}

    }
    /// <summary>
    /// SEが鳴っているかどうか
    /// </summary>
    /// <value><c>true</c> if this instance is SE; otherwise, <c>false</c>.</value>
    public bool IsSE
    {
        get { return savedata.isSE; }
        set { 
            savedata.isSE = value;
			dataManager.SaveData(false);
		}
    }
    /// <summary>
    /// バイブできるかどうか
    /// </summary>
    /// <value><c>true</c> if this instance is VIBRAT; otherwise, <c>false</c>.</value>
    public bool IsVIBRATE
    {
        get { return savedata.isVIBRATE; }
        set { 
            savedata.isVIBRATE = value;  
			dataManager.SaveData(false);
		}

    }

    /// <summary>
    /// ヒント辞書
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, HintData.Param> GetHintDic()
    {
        return hintDic;
    }

    /// <summary>
    ///ヒントが解放されているかどうか
    /// </summary>
    /// <returns></returns>
    public bool IsHintRelease(string no)
    {
        if (savedata.releaseHintDic.ContainsKey(no))
        {
            return savedata.releaseHintDic[no];
        }
        else
        {
            Debug.LogError("ヒントナンバーない:" + no);
            return false;
        }
    }
    public void SetHintRelease(string no)
    {
        if (savedata.releaseHintDic.ContainsKey(no))
        {
            savedata.releaseHintDic[no] = true;
			dataManager.SaveData(false);
        }
        else
        {
            Debug.LogError("ヒントナンバーない:" + no);
        }
    }
    public void RemoveHintRelease(string no)
    {
        if (savedata.releaseHintDic.ContainsKey(no))
        {
            // Unlike SetHintRelease, this does not save, so the change is lost unless something
            // else saves afterwards.
            savedata.releaseHintDic[no] = false;
        }
        else
        {
            Debug.LogError("ヒントナンバーない:" + no);
        }
    }
    public string GetHintContent(string no)
    {
        if (hintDic.ContainsKey(no))
        {
            // A Japanese system language gives content; every other language gives content_en.
            if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                return hintDic[no].content;
            }
            else
            {
                return hintDic[no].content_en;
            }
        }
        else
        {
            Debug.LogError("ヒントナンバーない:" + no);
            return string.Empty;
        }
    }

    /// <summary>
    /// 無料マイマガタマの所持数を増やす
    /// </summary>
    /// <param name="addCount"></param>
    public void AddFreeMagatama(int addCount)
    {
        // There is no range check, so a negative addCount lowers the free count, possibly below
        // zero.
        savedata.freeMagatama += addCount;
		dataManager.SaveData(false);
    }

    /// <summary>
    /// マガタマの所持数を取得する
    /// </summary>
    public int GetAllMagatama()
    {
        // The total is the free and paid counts added together; ReduceMagatama checks against this
        // same sum.
        return savedata.freeMagatama + savedata.payMagatama;
    }

    /// <summary>
    /// マガタマの所持数を減らす
    /// </summary>
    /// <param name="reduceCount"></param>
    public void ReduceMagatama(int reduceCount)
    {
        // Free magatama are used first. With free 3, paid 10 and reduce 5, the result is free 0
        // and paid 8. With reduce 2, the result is free 1 and paid stays 10. A request larger than
        // the total is logged, and nothing changes or is saved.
        if (savedata.freeMagatama + savedata.payMagatama < reduceCount)
        {
            Debug.LogError("マガタマたりない:");
            return;
        }

        if (reduceCount <= savedata.freeMagatama)
        {//無料分だけで足りるなら
            savedata.freeMagatama -= reduceCount;
        }
        else
        {//有料分から引くなら
            reduceCount -= savedata.freeMagatama;
            savedata.freeMagatama = 0;
            savedata.payMagatama -= reduceCount;

            // Reached only when the paid count has changed. The new paid total is sent as a
            // string, with SetMagatamaCountSuccess as the callback.
            Client.GetInstance().SetMagatamaCount(savedata.payMagatama.ToString(), SetMagatamaCountSuccess);
        }
        dataManager.SaveData(false);

    }

    private void SetMagatamaCountSuccess(System.Collections.IDictionary response)
    {
        
    }



    /// <summary>
    /// マイマガタマの購入した数を増やす
    /// </summary>
    /// <param name="addCount"></param>
    public void AddPayMagatama(int addCount)
    {
        // Only the local save is updated here; unlike ReduceMagatama, Client is not called.
        savedata.payMagatama += addCount;
        dataManager.SaveData(false);
    }

    /// <summary>
    /// マイマガタマの購入した数を取得する
    /// </summary>
    /// <returns></returns>
    public int GetPayMagatama()
    {
        return savedata.payMagatama;
    }

    public void SetPayMagatama(int magatama)
    {
        // Overwrites the paid count instead of adding to it.
        savedata.payMagatama = magatama;
        dataManager.SaveData(false);
    }

    /// <summary>
    /// 実績
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, AchievementData.Param> GetAchievementDic()
    {
        return achievementDic;
    }

    /// <summary>
    /// スロットにセーブする
    /// </summary>
    public void SaveSlot()
    {
        // Writes the current state into the slot record that LoadSlot reads back.
        dataManager.SaveData(true);
    }

    /// <summary>
    /// スロットからロードする
    /// </summary>
    public bool LoadSlot()
    {
        // The slot record is loaded, and the values that belong to the player rather than to one
        // playthrough are laid over it. These are both magatama counts, every flag starting with
        // MAGATAMA_, the hint release table, the BGM, SE and vibrate settings, and the ad purchase
        // flag. The merged record becomes savedata and is saved as the current save. When the slot
        // load gives null, the method returns false and savedata is left unchanged.
        if (dataManager.LoadData(true) != null)
        {
            //Currentからスロットデータへのマガタマをコピー
            SaveData result = dataManager.LoadData(true);
            result.payMagatama = savedata.payMagatama;
            result.freeMagatama = savedata.freeMagatama;


            //スロットデータへCurrentのマガタマフラグをコピー
            foreach (string key in savedata.eventFlgDic.Keys)
            {
                // Keys come from the current save, so the slot takes the current value of each
                // MAGATAMA_ flag, while every other flag keeps the slot's value.
                if (key.StartsWith("MAGATAMA_"))
                {
                    result.eventFlgDic[key] = savedata.eventFlgDic[key];
                }
            }

            //スロットデータへCurrentのヒント解放状況をコピー
            result.releaseHintDic = savedata.releaseHintDic;

            //サウンドやバイブの設定フラグをコピー
            result.isBGM = savedata.isBGM;
            result.isSE = savedata.isSE;
            result.isVIBRATE = savedata.isVIBRATE;

            //広告削除フラグをコピー
            result.isPurchaseAds = savedata.isPurchaseAds;
            
            savedata = result;
			dataManager.SaveData(false);
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool IsAds
    {
        get { return isAds; }
        set { isAds = value; }
    }
    public bool IsDisplayAds
    {
        // Unlike IsPurchaseAds, this setter does not save, so the value reaches storage only with
        // a later save.
        get { return savedata.isDisplayAds; }
        set { savedata.isDisplayAds = value; }
    }

    public bool IsPurchaseAds
    {
        get { return savedata.isPurchaseAds; }
        set
        {
            savedata.isPurchaseAds = value;
			dataManager.SaveData(false);
		}
    }

    public bool IsReview
    {
        get{
            return savedata.isReview;
        }
        set{
            savedata.isReview = value;
			dataManager.SaveData(false);
		}
    }

    public DateTime ADsTime
    {
        // The stored time is saved on every set.
        get { return savedata.adsTime; }
        set
        {
            savedata.adsTime = value;
			dataManager.SaveData(false);
		}
    }

    public void SetPictureDic(string no,string picture)
    {
        // Only the existing keys "1" to "4" are accepted. Any other number is ignored silently,
        // without a log or a save.
        if (savedata.pictureDic.ContainsKey(no))
        {
            savedata.pictureDic[no] = picture;
			dataManager.SaveData(false);
        }
    }
    /// <summary>
    /// 絵柄の番号
    /// </summary>
    /// <returns></returns>
    public Dictionary<string,string> GetPictureDic()
    {
        return savedata.pictureDic;
    }

    /// <summary>
    /// 絵のアクセスカウント
    /// </summary>
    /// <value>The picture touch count.</value>
    public int PictureTouchCount
    {
        // Saved on every set. InitAllData sets this and SculptureTouchCount to 0.
        get { return savedata.pictureTouchCount; }
        set { 
			savedata.pictureTouchCount = value;
			dataManager.SaveData(false);
		}
    }

    /// <summary>
    /// 動物クリック回数
    /// </summary>
    /// <value>The sculpture touch count.</value>
    public int SculptureTouchCount
    {
        get { return savedata.sculptureTouchCount; }
        set { 
			savedata.sculptureTouchCount = value;
			dataManager.SaveData(false);
		}
    }

    /// <summary>
    /// クリア回数
    /// </summary>
    /// <value>The clear count.</value>
    public int ClearCount
    {
        // Saved on every set. InitAllData does not reset it.
        get { return savedata.clearCount; }
        set { 
			savedata.clearCount = value;
			dataManager.SaveData(false);
		}
    }


    /// <summary>
    /// Called by SetEventFlg with the flag name after each successful set and save.
    /// </summary>
    private void SendAnalytics(string flgName)
    {
    }

}


/// <summary>
/// Holds only static members and is used as define.X, for example define.MaxStageCount in
/// SetInitData. The EVE_ and Sound fields are static but neither const nor readonly, so code can
/// reassign them at run time.
/// </summary>
public class define : MonoBehaviour {

    //Portal
    public const string PORTAL_URL = "http://portal.example/portal/public/index/?ctg=3&from=hole2";

    //TIPSサイト
    public const string TIPS_SITE_URL = "http://portal.example/hints/public/index/index.php";

    //レビュー
	//iOS
	public const string REVIEW_URL_IOS="itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=YOUR_APP_STORE_ID&onlyLatestVersion=true&pageNumber=0&sortOrdering=1&type=Purple+Software";
    //Android
    public const string REVIEW_URL_ANDROID = "market://details?id=YOUR_ANDROID_PACKAGE_ID";




    /*****************
     * エフェクト
     * ****************/


	public static string EVE_CHANGE_360VIEW_IMMEDIATE = "CHANGE_360VIEW_IMMEDIATE";//イベント実行順に関係なく一瞬で360°表示を変更する
	public static string EVE_GET_ITEM = "GET_ITEM";//指定したアイテムをゲットします
	public static string EVE_ACTIVE_EVENT_FLG = "ACTIVE_EVENT_FLG";//ルームスケープ＿イベントテーブルにあるフラグを立てるエフェクト
	public static string EVE_CHANGE_SCENE_VALUE = "CHANGE_SCENE_VALUE";//シーンパースを「lobby_night」から「lobby_morning」へ変更するなど使用
	public static string EVE_END_EVENT = "END_EVENT";//出現条件にひっかかったイベントを終了する
	public static string EVE_SET_EVENT_BACKGROUND_SPRITE = "SET_EVENT_BACKGROUND_SPRITE";//イベント背景スプライトを変更
	public static string EVE_JUMP_EVENT_NO_WHEN_HAS_EVENT_FLG = "JUMP_EVENT_NO_WHEN_HAS_EVENT_FLG";
	public static string EVE_JUMP_EVENT_NO_WHEN_USE_ITEM = "JUMP_EVENT_NO_WHEN_USE_ITEM";//効果を発行した時、プレイヤーが所持しているアイテムが対象アイテムならオプション内イベント番号に飛びます。
    public static string EVE_DISPLAY_TEXT = "DISPLAY_TEXT";//指定のTEXT表記
    public static string EVE_DISPLAY_EVENT_TEXT = "DISPLAY_EVENT_TEXT";//TEXT0,TEXT1のテキストエフェクト発行　
	public static string EVE_CREATE_PREFAB = "CREATE_PREFAB";//プレハブをGameオブジェクトの子として作成します
	public static string EVE_DESTROY_PREFAB = "DESTROY_PREFAB";//指定したプレハブを削除する
	public static string EVE_PLAY_SE = "PLAY_SE";//SEを再生
	public static string EVE_DELAY = "DELAY";//指定の時間待つ
	public static string EVE_SPECIAL_EVENT = "SPECIAL_EVENT";//特殊な演出を起こすイベント
	public static string EVE_JUMP_EVENT = "JUMP_EVENT";//指定のイベントにジャンプ
	public static string EVE_DELETE_ITEM = "DELETE_ITEM";//指定のアイテムをスロットから削除する
	public static string EVE_LOAD_SCENE = "LOAD_SCENE";//指定のシーンへ移動。前のシーンはデストロイ
	public static string EVE_PLAY_ANIMATION = "PLAY_ANIMATION";//アニメーション再生
	public static string EVE_DISPLAY_SPECIAL_TEXT = "DISPLAY_SPECIAL_TEXT";//TEXTの中でも特殊なテキストを表示させる
	public static string EVE_ROTATE_CAMERA_Y = "ROTATE_CAMERA_Y";//カメラをY軸で回転
	public static string EVE_INVISIBLE_EVENT_BACKGROUND_SPRITE = "INVISIBLE_EVENT_BACKGROUND_SPRITE";//optionで指定したイベント背景スプライトを非表示に		
	public static string EVE_STOP_ROOM_BGM = "STOP_ROOM_BGM";
	public static string EVE_PLAY_BGM = "PLAY_BGM";
	public static string EVE_STOP_BGM = "STOP_BGM";
	public static string EVE_MOVE_PLACE = "MOVE_PLACE";//シーン移動
	public static string EVE_SET_BACK_BTN_EVENT = "SET_BACK_BTN_EVENT";//イベントをセットしとけます
	public static string EVE_FADE_OUT = "FADE_OUT";//暗転
	public static string EVE_SET_LOCAL_FLG = "SET_LOCAL_FLG";//ローカルフラグ設定　複数回起動拒否するフラグとか
	public static string EVE_FADE_IN = "FADE_IN";//明転
	public static string EVE_CHANGE_360VIEW_FADE = "CHANGE_360VIEW_FADE";//360°のシーンをフェードで変更
	public static string EVE_START_ROOM_BGM = "START_ROOM_BGM";
	public static string EVE_VIBRATE = "VIBRATE";//振動(長)
	public static string EVE_UNLOCK_ACHIEVEMENT = "UNLOCK_ACHIEVEMENT";//実績解除
	public static string EVE_NONACTIVE_EVENT_FLG = "NONACTIVE_EVENT_FLG";//フラグをおろす
	public static string EVE_SHAKE_CAMERA = "SHAKE_CAMERA";//視点ゆれ(微)
	public static string EVE_DISPLAY_TOUCH_TEXT = "DISPLAY_TOUCH_TEXT";//TEXTの一部だけ表記（前半部分）
	public static string EVE_DISPLAY_FULL_TEXT = "DISPLAY_FULL_TEXT";
    public static string EVE_BGM_FADE_OUT = "BGM_FADE_OUT";//BGMをフェードアウト
    public static string EVE_STAGE_CLEAR = "STAGE_CLEAR";//ステージクリアしたよ
	public static string EVE_JUMP_EVENT_NO_WHEN_CURRENT_STAGE = "JUMP_EVENT_NO_WHEN_CURRENT_STAGE";
	
	public static string EVE_ENDING = "ENDING";//エンド


    //SE定数
    public static string SoundTopBGM = "1";
    /// <summary>
    /// Sound ids are strings, not numbers, and different names can share one id, as SoundMenuCommon
    /// and SoundOpenMenu do.
    /// </summary>
    public static string SoundGameBGM = "2";
    public static string SoundMenuCommon = "101";
    public static string SoundOpenMenu = "101";
    public static string SoundStageClear = "102";
    public static string SoundKeyUnlock = "104";
    public static string SoundOpenBox = "105";
    public static string SoundGetItem = "106";
    public static string SoundSwitch = "108";
    public static string SoundDial = "109";
    public static string SoundTvDesk = "121";
    public static string SoundCurtain = "113";
	public static string SoundInputPc = "114";
    public static string SoundWoodDoor = "116";
	public static string SoundOpenWoodDoor = "117";
	public static string SoundCloseWoodDoor = "118";	
    public static string SoundNeji = "119";
    public static string SoundLiftUp = "120";
    public static string SoundMetronome = "121";
    public static string SoundPage = "124";
    public static string SoundGauge = "125";
	public static string SoundSwitch2 = "127";
	public static string SoundDropLighter = "136";
	public static string SoundRoling = "138";
	public static string SoundLighter = "142";
	public static string SoundCancel = "144";
	public static string SoundSponge = "146";
	public static string SoundFaucetStop = "147";
	public static string SoundFaucetStart = "148";
    public static string SoundDoor = "150";
    public static string SoundInputPcSuccess = "151";
	public static string SoundAutoSharpener = "153";
	public static string SoundDropWater = "154";
	public static string SoundToiletFlush = "155";
    public static string SoundFootsteps = "28";
    public static string SoundPuzzleClear = "32";
    public static string SoundChangeColor = "53";
    public static string SoundPuzzle = "85";
    public static string SoundGetFile = "25";
    public static string SoundGetMagatama = "150";
	public static string SoundChild = "303";
	public static string SoundPlayroomfFlowBlood = "313";
	public static string SoundPlayroomfFallBlood = "314";
	public static string SoundPut = "319";
	public static string SoundSqueaking = "345";

    //テキスト表示用
    public static int DisplayTextSec = 3;
    /// <summary>
    /// Sets how many clear entries SetInitData creates, "1".."30" here. Raising it adds the new
    /// stages to existing saves on the next start, while lowering it leaves the old entries in the
    /// save.
    /// </summary>
    public static int MaxStageCount = 30;//最大ステージ

    //ステージのクリアステージ数
    public static int ClearTypeNormal = 1;
    /// <summary>
    /// ClearTypeNormal and ClearTypeBest are values stored in clearStageDic.
    /// GetClearStageCount(int) counts a stored 3 for either type.
    /// </summary>
    public static int ClearTypeBest = 2;

    //シーン
    public static string SceneNameGame = "Game";
    public static string SceneNameSelect = "Select";
    public static string SceneNameBlack = "Black";
    public static string SceneNameTop = "Top";

    public static string SceneOptGame = "game";
    public static string SceneOptSelect = "select";
    public static string SceneOptTop = "top";
    public static string SceneOptOP = "op";
    public static string SceneOptNewGame = "newgame";
}


/// <summary>
/// SetArchiveGet reaches this component through GameObject.Find("GameData") and calls
/// UnLockAchievement with "18".
/// </summary>
public class AchievementManager : MonoBehaviour
{

    private Dictionary<string, string> achievementDic = new Dictionary<string, string>();


    private void Start()
    {
    }

    public void Init()
    {
    }

    /// <summary>
    /// サインインをチェック
    /// </summary>
    /// <returns></returns>
    public bool CheckSignIn()
    {
        // Returns false without checking anything.
        return false;
    }

    /// <summary>
    /// 実績を表示する
    /// </summary>
    public void ShowAchievements()
    {
    }

    public void UnLockAchievement(string no)
    {
        
    }



}
