/*
 * Handles taps on the picture slots of a large frame, using PictureFrameScript's popups and sprite
 * helpers. OnFrame stores the tapped slot in selectNo. Then, depending on the item held in
 * GameData.SetItem, it opens a popup to put a picture in, to remove the whole frame, or to take a
 * picture out. Each popup calls back into one of the private handlers, which read selectNo. Slot
 * contents live in GameData's picture dictionary, where an empty string marks an empty slot.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BigFrameScript : PictureFrameScript {


    /// <summary>
    /// Slot from the last OnFrame call; the callbacks rely on it still naming that slot when the
    /// popup answers.
    /// </summary>
    private string selectNo = "1";

	// Use this for initialization
	void Start () {
        Dictionary<string, string> dic = GameData.Instance.GetPictureDic();

        foreach (string key in dic.Keys) {
            SetPictureSprite(key);
        }

	}

    public void OnFrame(string no){

        // Taps are ignored while UI touch is blocked, for example while a header popup is open.
        if (!GameData.Instance.CanTouchFlg) {
            return;
        }

        selectNo = no;

        // A held picture is checked first, then the bar item; with any other item only the slot's
        // content decides.
        if (isPicture(GameData.Instance.SetItem)) {

            GameObject select = CreateSetingPicturePop();
            select.GetComponent<SetPicturePopupScript>().func = SelectPopupBigFrameCallback;
            select.GetComponent<SetPicturePopupScript>().SetBigFramePicture(no);

        } else if (GameData.Instance.SetItem.Equals("item_bar")) {
            GameObject select = CreateRemoveFramePop();
            select.GetComponent<SetPicturePopupScript>().func = SelectRemoevBigFramePopupCallback;
            select.GetComponent<SetPicturePopupScript>().RemoeveFrame();
        } else {
            Dictionary<string, string> dic = GameData.Instance.GetPictureDic();

            if(string.Empty != dic[no]){

                GameObject select = CreateRemovePicturePop();
                select.GetComponent<SetPicturePopupScript>().func = SelectRemovePopupCallback;
                select.GetComponent<SetPicturePopupScript>().RemovePicture(selectNo);
            }else{

                // With no usable item and an empty slot, only a message event is set.
                GameObject.Find("Manager").GetComponent<EventManager>().SetEvent("TEXT_EXHIBITION_II_BIG_FRAME");
            }
        }


    }

    /// <summary>
    /// 額縁をセットする処理の処理
    /// </summary>
    /// <param name="isYes">If set to <c>true</c> is yes.</param>
    private void SelectPopupBigFrameCallback(bool isYes){

        if (isYes) {

            Dictionary<string, string> dic = GameData.Instance.GetPictureDic();

            // A slot that already holds a picture hands it back through SetItemFlg before being
            // overwritten.
            if(string.Empty != dic[selectNo]){
                GameData.Instance.SetItemFlg(dic[selectNo]);
            }


            // The slot is written before DeleteItem, which receives the held item's name read from
            // SetItem.
            GameData.Instance.SetPictureDic(selectNo, GameData.Instance.SetItem);
            SoundManager.Instance.PlaySE(define.SoundPuzzleClear, 1);
            SetPictureSprite(selectNo);

            GameObject.Find("Manager").GetComponent<EventManager>().DeleteItem(GameData.Instance.SetItem, false);

        }
    }

    /// <summary>
    /// デカ額縁を消す処理
    /// </summary>
    /// <param name="isYes">If set to <c>true</c> is yes.</param>
    private void SelectRemoevBigFramePopupCallback(bool isYes){
        
        if (isYes) {
            
            Dictionary<string, string> dic = GameData.Instance.GetPictureDic();
            // The keys are copied first, so the loop does not enumerate the dictionary's own key
            // collection while slots are cleared.
            List<string> keyList = new  List<string>(dic.Keys);

            foreach (string key in keyList) {

                if( string.Empty != dic[key]){

                    // 外した額縁を取得
                    GameData.Instance.SetItemFlg(dic[key]);

                    // 写真を外す
                    GameData.Instance.SetPictureDic(key,string.Empty);
                }
            }

            // The flags move the stage from "big frame set" to "one frame obtained" before the
            // event that hands over the frame.
            GameData.Instance.SetNonActiveEventFlg("FLG_EXHIBITION_II_SET_BIG_FRAME");
            GameData.Instance.SetEventFlg("FLG_EXHIBITION_II_GET_ONE_FRAME");

            // ビッグフレームゲットイベントを発動
            if (GameObject.Find("Manager").GetComponent<EventManager>().SetEvent("EVENT_EXHIBITION_II_GET_BIG_FRAME")) {
                GameObject.Find("Manager").GetComponent<EventManager>().StartEvent();
            }
        }
    }
        

    /// <summary>
    /// 写真を外す確認時の処理
    /// </summary>
    /// <param name="isYes">If set to <c>true</c> is yes.</param>
    private void SelectRemovePopupCallback(bool isYes){
        
        if (isYes) {

            // The slot's image is hidden directly instead of being refreshed through
            // SetPictureSprite.
            transform.FindChild("FRAME/Picture" + selectNo).GetComponent<Image>().enabled = false;

            Dictionary<string, string> dic = GameData.Instance.GetPictureDic();
            // The picture goes back to the player before the slot is cleared to an empty string.
            GameData.Instance.SetItemFlg(dic[selectNo]);

            GameData.Instance.SetPictureDic(selectNo, string.Empty);

        }
    }

   
}
