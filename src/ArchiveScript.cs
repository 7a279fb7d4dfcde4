/*
 * Builds the archive list popup and opens entries from it. Start creates one ArchiveName button
 * per entry from GameData, showing the title for obtained entries and a disabled "????" for the
 * rest. Obtained buttons are named by their key, so taps come back as that key. SelectAechive
 * hides the list, marks the entry read and spawns a text or image detail popup under this object.
 * CloseArchiveDetail, called from that popup, shows the list again. The ad object is shown only
 * while ads are not purchased.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ArchiveScript : MonoBehaviour {

    [SerializeField]
    private GameObject Content; 

    [SerializeField]
    private GameObject ArchiveListObj;

    [SerializeField]
    private GameObject CloseBtnObj;

    [SerializeField]
    private GameObject AdObject;

    /// <summary>
    /// Archive entries by key, loaded once in Start and reused by SelectAechive for titles, format
    /// and contents.
    /// </summary>
    private Dictionary<string, ArchiveData.Param> dic;
    

	void Start () {
        dic = GameData.Instance.GetArchiveDic();
    
        foreach (string key in dic.Keys) {
            GameObject archiveName = Instantiate(Resources.Load<GameObject>("Prefabs/UI/ArchiveName"), Vector3.zero, Quaternion.identity) as GameObject;
            archiveName.transform.SetParent(Content.transform, false);

            if (GameData.Instance.GetArchiveData(key)) {
                archiveName.transform.FindChild("Text").GetComponent<Text>().text = dic[key].title;
                // This name is the key ArchiveNameScript later hands back and the one the "/New"
                // path lookup uses.
                archiveName.name = key;

                // Entries already read lose their "New" badge; unread ones keep it.
                if (GameData.Instance.ReadFile(key)) {
                    archiveName.GetComponent<ArchiveNameScript>().NotDisplayNewIcon();
                }
            }else{
                archiveName.transform.FindChild("Text").GetComponent<Text>().text = "????";
                archiveName.GetComponent<ArchiveNameScript>().InteractableBtn();
                }
        }

        if (GameData.Instance.IsPurchaseAds) {
            AdObject.SetActive(false);
        } else {
            AdObject.SetActive(true);
        }
	}


    /// <summary>
    /// 収集ファイルを選択する
    /// </summary>
    /// <param name="fileName">File name.</param>
    public void SelectAechive(string fileName){

        ArchiveListObj.SetActive (false);
        CloseBtnObj.SetActive (false);
        if (!GameData.Instance.IsPurchaseAds) {
            AdObject.SetActive(false);
        }

        GameData.Instance.SetReadFile(fileName);
        // Finds the tapped button by its key name under Content and hides its badge at once,
        // matching the read flag just saved.
        Content.transform.FindChild(fileName + "/New").GetComponent<Image>().enabled = false;

        // The format field picks the prefab: TEXT uses the text detail, IMAGE the image detail.
        if (dic[fileName].format.Equals ("TEXT")) {
            var popup = Instantiate (Resources.Load<GameObject> ("Prefabs/UI/ArchiveTextDetail"), Vector3.zero, Quaternion.identity) as GameObject;
            popup.transform.SetParent (this.transform, false);
            
            popup.transform.FindChild ("ArchiveTextTitle").GetComponent<Text> ().text = "【" + dic[fileName].title + "】\n";
            popup.GetComponent<ArchiveDetailScript>().SetDetail(dic[fileName].contents,fileName);

        } else if (dic[fileName].format.Equals ("IMAGE")) {
            var popup = Instantiate (Resources.Load<GameObject> ("Prefabs/UI/ArchiveImageDetail"), Vector3.zero, Quaternion.identity) as GameObject;
            popup.transform.SetParent (this.transform, false);

            // For this one entry the sprite name differs from the key, and viewing it sets a menu
            // event flag the first time.
            string uutuwaString = fileName;
            if (fileName.Equals ("file_ghoulian_1")) {
                    uutuwaString = "file_ghoulian_2";
                
                if( !GameData.Instance.GetEventFlg("FLG_MENU_VIEW_GHOULIAN")){
                    GameData.Instance.SetEventFlg("FLG_MENU_VIEW_GHOULIAN");
                }
            }

            popup.transform.FindChild ("ArchiveTextTitle").GetComponent<Text> ().text = "【" + dic[fileName].title + "】\n";
            // Image entries also pass their contents through SetDetail's comma paging; only the
            // sprite name can differ from the key.
            popup.GetComponent<ArchiveDetailScript>().SetDetail(dic[fileName].contents,uutuwaString);
        }
    }

    /// <summary>
    /// 収集ファイルのポップアップを閉じる
    /// </summary>
    public void CloseArchiveDetail(){
        SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1);

        // Undoes what SelectAechive hid; the ad comes back only when ads are not purchased.
        ArchiveListObj.SetActive (true);
        CloseBtnObj.SetActive (true);

        if (!GameData.Instance.IsPurchaseAds) {
            AdObject.SetActive(true);
        }
    }

    /// <summary>
    /// 収集ポップを閉じるボタンが押された時に呼ばれるイベント
    /// </summary>
    public void OnCloseArchivePopup(){

        // Calls the no-argument ClosePopup, which destroys the popup UIManager tracks as open and
        // restores touch.
        GameObject.Find("UICanvas").GetComponent<UIManager>().ClosePopup();

    }
}
