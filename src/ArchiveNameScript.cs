/*
 * Button for one archive entry: a tap hands its object name, the entry key, to
 * ArchiveScript.SelectAechive.
 */
using UnityEngine;
using UnityEngine.UI;


public class ArchiveNameScript : MonoBehaviour {

    /// <summary>
    /// 収集ファイル名のボタンイベント
    /// </summary>
    public void OnArchiveName(){
        SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1);
        GameObject.Find("UICanvas/ArchivePop").GetComponent<ArchiveScript>().SelectAechive(this.transform.name);
    }

    public void InteractableBtn(){
        // Used for entries not yet obtained, so the button stops responding and shows no badge.
        GetComponent<Button>().interactable = false;
        transform.FindChild("New").GetComponent<Image>().enabled = false;
    }

    public void NotDisplayNewIcon(){
        transform.FindChild("New").GetComponent<Image>().enabled = false;
    }

}
