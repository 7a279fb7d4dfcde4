/*
 * Controls the in-stage header and item footer. Header buttons open one popup at a time, tracked
 * in OpenPopup. CheckCreateHeaderPopup blocks touch through CanTouchFlg. It returns false when the
 * same popup is already open, so the button closes it instead, and otherwise destroys any other
 * open popup. ClosePopup destroys the tracked popup and restores touch 0.1 seconds later. The
 * footer shows each owned item that has a slot, enlarging the one stored in GameData.SetItem, and
 * SelectItem toggles that selection.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UniRx;
/// <summary>
/// H8 uI manager.
/// ヘッダー、フッターのUIマネージャー
/// </summary>
public class UIManager : MonoBehaviour {

    [SerializeField]
    private GameObject SetItemIcon; // 使用中アイテムアイコン

    [SerializeField]
    private GameObject MagatamaCountObj; // 勾玉表示

    [SerializeField]
    private GameObject HeaderObj;

    [SerializeField]
    private GameObject SaveBtn;

    [SerializeField]
    private GameObject Ads;

    [SerializeField]
    private GameObject ItemFooter;

    [SerializeField]
    private GameObject ItemFooterContent;

    [SerializeField]
    private GameObject OpenPopup;

    /// <summary>
    /// Each header popup is named with one of these strings, and CheckCreateHeaderPopup compares
    /// OpenPopup's name against them to detect a repeated tap.
    /// </summary>
    private string BtnItem = "ItemPop";
    private string BtnArchive = "ArchivePop";
    private string BtnConfig = "ConfigPop";
    private string BtnHint = "HintPop";
    private string BtnSave = "SavePop";
    private string BtnBackSelect = "BackSelectPop";

    private string usedItem = string.Empty;

    /// <summary>
    /// Sibling index of Header, read once in Start; a popup inserted there comes before Header
    /// among its siblings, so Header renders on top of it.
    /// </summary>
    private int displayIndex;
    
    /// <summary>
    /// Read only by ClosePopup(GameObject); it starts true and nothing in this class changes it.
    /// </summary>
    private bool isTouch = true;

    // Use this for initialization
    void Start () {
        displayIndex = transform.FindChild("Header").GetSiblingIndex();
        SetSaveBtn();
    }

    /// <summary>
    /// ヘッダーを表示する
    /// </summary>
    public void DisplayHeader(){

        HeaderObj.SetActive (true);
    }

    /// <summary>
    /// ステージ番号を表示する
    /// </summary>
    /// <param name="sNo">Stage number.</param>
    public void DisplayStageNo(int sNo){

        GameObject Num = HeaderObj.transform.FindChild ("StageNo/Num").gameObject;
   
        // The tens digit comes from integer math: 23 gives (23/10)%10 = 2, and 23%10 = 3 for the
        // ones.
        SetAtlasSprite.SetSprite(Num.transform.FindChild ("10").gameObject, "UI/NumberAtlas_1","stage_num_" + (sNo/10)%10, false);

        // Below 10 the tens image is hidden, so 7 shows as a single digit.
        if ( 10 > sNo) {
                  
            Debug.Log("s num:"+sNo);

            Num.transform.FindChild ("10").gameObject.SetActive (false);
        }

        SetAtlasSprite.SetSprite(Num.transform.FindChild ("1").gameObject, "UI/NumberAtlas_1","stage_num_" + sNo%10, false);

	}

    /// <summary>
    /// ヘッダーのボタンが押された時のポップアップウインドウの生成をチェック
    /// </summary>
    /// <returns><c>true</c>, if create header popup was checked, <c>false</c> otherwise.</returns>
    /// <param name="btnName">Button name.</param>
    private bool CheckCreateHeaderPopup(string btnName){
        // Touch stays blocked until a ClosePopup call with touch restore turns it back on.
        GameData.Instance.CanTouchFlg = false;
        SoundManager.Instance.PlaySE(define.SoundOpenMenu, 1);

        if(BtnItem == btnName){

            // Each branch returns false only when the open popup has the requested name, meaning
            // this tap should close it.
            if (null != OpenPopup && OpenPopup.name.Equals (BtnItem)) {
                    return false;
            }
        }
        else if( BtnArchive == btnName){

            if( null != OpenPopup && OpenPopup.name.Equals (BtnArchive)){
                return false;
            }
        }
        else if( BtnHint == btnName){

            if( null != OpenPopup && OpenPopup.name.Equals (BtnHint)){
                return false;
            }
        }
        else if( BtnConfig == btnName ){
            if( null != OpenPopup && OpenPopup.name.Equals (BtnConfig)){
                return false;
            }

        }
        else if( BtnSave == btnName ){
            if( null != OpenPopup && OpenPopup.name.Equals (BtnSave)){
                return false;
            }
        }
        else if( BtnBackSelect == btnName ){
            if( null != OpenPopup && OpenPopup.name.Equals (BtnBackSelect)){
                return false;
            }
        }

        // Any other open popup is destroyed so only one header popup exists at a time; a name not
        // in the list also reaches this point.
        if (null != OpenPopup) {
            Destroy (OpenPopup);
        }

        OpenPopup = null;

        return true;
    }

    /// <summary>
    /// フッター表示
    /// </summary>
    public void DisplayFooter(){
        
        // All icons are hidden first, so items no longer owned disappear on each refresh.
        foreach (Transform child in ItemFooterContent.transform){
            child.gameObject.transform.FindChild ("Image").gameObject.SetActive (false);
        }
        
        int itemCnt = 0;
        Dictionary<string, bool> hasItemDic = GameData.Instance.GetHasItemDic();

        foreach (string key in hasItemDic.Keys) {
            
            if (hasItemDic[key]) {

                // Owned items with no matching footer slot are skipped.
                if( null == ItemFooterContent.transform.FindChild(key+"/Image")){
                    continue;
                }

                GameObject itemObj =  ItemFooterContent.transform.FindChild(key+"/Image").gameObject;

                if (GameData.Instance.SetItem.Equals (key) ) {

                    // The selected item uses its "_set" icon, looked up in the first atlas and
                    // then the second, and its slot is scaled to 1.2.
                    if( !SetAtlasSprite.SetSprite(itemObj, "UI/ItemAtlas1","icon_"+key+"_set", false) ){
                         SetAtlasSprite.SetSprite(itemObj, "UI/ItemAtlas2","icon_"+key+"_set", false);
                    }
                        ItemFooterContent.transform.FindChild(key).gameObject.transform.localScale = new Vector3 (1.2f, 1.2f, 1.2f);
                }else{
                    if( !SetAtlasSprite.SetSprite(itemObj, "UI/ItemAtlas1","icon_"+key, false) ){
                        SetAtlasSprite.SetSprite(itemObj, "UI/ItemAtlas2","icon_"+key, false);
                    }
                    ItemFooterContent.transform.FindChild(key).gameObject.transform.localScale = new Vector3 (1, 1, 1);
                }

                itemObj.SetActive (true);
                ++itemCnt;

            }
        }
    }

    public void SelectItem(GameObject obj){

        // Slots with an inactive image hold no owned item, so taps on them are ignored.
        if(!obj.transform.FindChild("Image").gameObject.activeSelf){
            return;
            }

        // Tapping the selected item again clears the selection without a sound.
        if(GameData.Instance.SetItem.Equals(obj.name)){
            GameData.Instance.SetItem = String.Empty;
            DisplayFooter();
            return;
        }

        SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1);

        GameData.Instance.SetItem = obj.name;
        DisplayFooter();
    }
		
	/// <summary>
	/// ヘッダーのアイテムボタンイベント
	/// </summary>
	public void OnMenuItem(){

        if (!GameData.Instance.CanPushUIFlg) {
            return;
        }

		// A false result means the item popup was already open, so this tap closes it.
		if (!CheckCreateHeaderPopup (BtnItem)) {
						// メニューを閉じる
						if (!IsUsedItemEvent ()) {
								ClosePopup ();
						} else {
								ClosePopup ();
						}
		} else {
            // The item held when the menu opens is remembered in usedItem.
            usedItem = GameData.Instance.SetItem;
						// メニュー表示
						var itemPop = Instantiate(Resources.Load<GameObject>("Prefabs/UI/ItemPop"),Vector3.zero,Quaternion.identity)as GameObject;
						itemPop.transform.SetParent(this.transform,false);
				
						itemPop.name = BtnItem;
				
						itemPop.transform.SetSiblingIndex(displayIndex);

						OpenPopup = itemPop;
				}

	}
		
	/// <summary>
	/// ヘッダーのシュウイボタンイベント
	/// </summary>
	public void OnArchive(){

        if (!GameData.Instance.CanPushUIFlg) {
            return;
        }

		// A false result means the archive popup was already open, so this tap closes it.
		if (!CheckCreateHeaderPopup (BtnArchive)) {
						// 収集を閉じる
				ClosePopup ();
		} else {
						// 収集表示
						var archivePop = Instantiate(Resources.Load<GameObject>("Prefabs/UI/ArchivePop"),Vector3.zero,Quaternion.identity)as GameObject;
						archivePop.transform.SetParent(this.transform,false);
				
						archivePop.name = BtnArchive;
				
						archivePop.transform.SetSiblingIndex(displayIndex);

						OpenPopup = archivePop;
				}

	}
		
    /// <summary>
    /// コンフィグボタン
    /// </summary>
    public void OnConfig(){

        if (!GameData.Instance.CanPushUIFlg) {
            return;
        }

        SoundManager.Instance.PlaySE(define.SoundOpenMenu, 1);

        if (!CheckCreateHeaderPopup (BtnConfig)) {
            // コンフィグを閉じる
            ClosePopup ();
        } else {
            // コンフィグ
            var configPop = Instantiate(Resources.Load<GameObject>("Prefabs/UI/ConfigPop"),Vector3.zero,Quaternion.identity)as GameObject;
            // Config, back-select and hint popups are not moved to displayIndex, so they stay last
            // among siblings and draw above the header.
            configPop.transform.SetParent(this.transform,false);
            
            configPop.name = BtnConfig;

            OpenPopup = configPop;
        }  

    }

    /// <summary>
    /// バックステージボタン
    /// </summary>
    public void OnSelectScene(){

        if (!GameData.Instance.CanPushUIFlg) {
            return;
        }

        SoundManager.Instance.PlaySE(define.SoundOpenMenu, 1);

        if (!CheckCreateHeaderPopup (BtnBackSelect)) {
            ClosePopup ();

        } else {
            // バックステージ
            var backSelectPop = Instantiate(Resources.Load<GameObject>("Prefabs/UI/BackSelectPop"),Vector3.zero,Quaternion.identity)as GameObject;
            backSelectPop.transform.SetParent(this.transform,false);
            
            backSelectPop.name = BtnBackSelect;
            
            OpenPopup = backSelectPop;
        }  
        
    }

    /// <summary>
    /// ヘッダーのヒントボタンイベント
    /// </summary>
    public void OnHint(){
        
        if (!GameData.Instance.CanPushUIFlg) {
                return;
        }

        SoundManager.Instance.PlaySE(define.SoundOpenMenu, 1);

        if (!CheckCreateHeaderPopup (BtnHint)) {
            // ヒントを閉じる
            ClosePopup ();
        } else {
            // ヒント表示
            var popupHint = Instantiate(Resources.Load<GameObject>("Prefabs/UI/HintPop"),Vector3.zero,Quaternion.identity)as GameObject;
            popupHint.transform.SetParent(this.transform,false);
            
            popupHint.name = BtnHint;

            OpenPopup = popupHint;
        }
        
    }

    public void DisplayShop(){
        // Opens the hint popup directly, behind the header, without the toggle check OnHint uses.
        var popupHint = Instantiate(Resources.Load<GameObject>("Prefabs/UI/HintPop"),Vector3.zero,Quaternion.identity)as GameObject;
        popupHint.transform.SetParent(this.transform,false);
        popupHint.name = BtnHint;
        popupHint.transform.SetSiblingIndex(displayIndex);

        OpenPopup = popupHint;
    }
    
    /// <summary>
    /// ヘッダーのセーブボタンイベント
    /// </summary>
    public void OnSave(){

        if (!GameData.Instance.CanPushUIFlg) {
            return;
        }

        if (!CheckCreateHeaderPopup (BtnSave)) {
            // セーブを閉じる
            ClosePopup ();
        } else {
            var savePop = Instantiate(Resources.Load<GameObject>("Prefabs/UI/SavePop"),Vector3.zero,Quaternion.identity)as GameObject;

            savePop.transform.SetParent(this.transform,false);
            savePop.name = BtnSave;
            savePop.transform.SetSiblingIndex(displayIndex);

            OpenPopup = savePop;
        }
        
    }


    public void OnMovie(){

        // The play is reported to analytics as coming from the header before the reward video is
        // requested.
        GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendAdsPlay("Header");
        GameObject.Find("UnityAds").GetComponent<UnityAdsScript>().ShowRewardVideo();
    }

    /// <summary>
    /// 使用中アイテムアイコンを表示する
    /// </summary>
    public void SetUseItemIcon(){
    }

    /// <summary>
    /// 使用中のアイテムアイコンを非表示にする
    /// </summary>
    public void UnDisplayItemIcon(){
        SetItemIcon.SetActive (false);
    }

    public bool IsUsedItemEvent(){

        return false;
    }

    /// <summary>
    /// ポップアップを閉じる
    /// </summary>
    public void ClosePopup(bool isTouch = true){

        if (null != OpenPopup) {
            Destroy (OpenPopup);
        }
        OpenPopup = null;

        if (isTouch) {
            SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1);
            // Touch comes back after a 0.1 second delay rather than at once.
            Observable.Timer(System.TimeSpan.FromSeconds(0.1f)).Subscribe(_ =>{
                GameData.Instance.CanTouchFlg = true;
            });
        }
    }

    /// <summary>
    /// ポップアップを閉じる(オブジェクトを指定する場合)
    /// </summary>
    /// <param name="obj">Object.</param>
    public void ClosePopup(GameObject obj){
        
        // Destroys the given object and the tracked popup; BackSelectScript passes the popup
        // itself here.
        if (null != obj) {
            Destroy (obj);
        }

        if (null != OpenPopup) {
            Destroy (OpenPopup);
        }
        OpenPopup = null;
        
        if (isTouch) {
            SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1);
            Observable.Timer(System.TimeSpan.FromSeconds(0.1f)).Subscribe(_ =>{
                GameData.Instance.CanTouchFlg = true;
            });
        }
    }

    public void SetSaveBtn(){
        // The save button is only switched on here, for players who bought ad removal; otherwise
        // it keeps its scene state.
        if (GameData.Instance.IsPurchaseAds) {
            SaveBtn.SetActive(true);
        }

    }
}
