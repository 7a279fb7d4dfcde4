/*
 * Controls picture frame slot "1" on the stage. Start draws whatever picture GameData stores for
 * that slot, and OnFrame opens a popup chosen by the selected item. Each popup receives a callback
 * through its func field, and the callback updates GameData's picture map and item flags and
 * redraws the slot. Pictures that are taken down or replaced go back to the inventory through
 * SetItemFlg, and the bar item removes the frame itself.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class OneFrameScript : PictureFrameScript {
    // Use this for initialization
    void Start()
    {
        Dictionary<string, string> pictureDic = GameData.Instance.GetPictureDic();
        SetPictureSprite("1");
    }

    // 額縁イベント
    public void OnFrame()
    {
        // The frame ignores taps while touches are disabled, for example while the moving puzzle
        // is open.
        if(!GameData.Instance.CanTouchFlg) {
            return;
        }

        // 現在のステージの取得
        string stageNo = GameData.Instance.GetNowPlaceKey();

        // 絵画の場合
        if (isPicture(GameData.Instance.SetItem)) {
            // Selecting any of the four picture items offers to hang that picture in slot "1".
            GameObject popObj = CreateSetingPicturePop();
            popObj.GetComponent<SetPicturePopupScript>().func = SelectPopupCallback;
            popObj.GetComponent<SetPicturePopupScript>().SetPicture();

        }
        // 額縁削除の場合
        else if(GameData.Instance.SetItem.Equals("item_bar")) {
            GameObject popObj = CreateRemoveFramePop();
            popObj.GetComponent<SetPicturePopupScript>().func = SelectRemoevFramePopupCallback;
            popObj.GetComponent<SetPicturePopupScript>().RemoeveFrame();
        } else {
            // 絵画が掛かっている場合
            Dictionary<string, string> pictureDic = GameData.Instance.GetPictureDic();
            // With no usable item selected, a hanging picture can be taken down, while an empty
            // frame only sets a text event.
            if (string.Empty != pictureDic["1"]) {
                // 外す処理
                GameObject popObj = CreateRemovePicturePop();
                popObj.GetComponent<SetPicturePopupScript>().func = SelectRemovePopupCallback;
                popObj.GetComponent<SetPicturePopupScript>().RemovePicture("1");
            } else {
                // テキスト表示
                GameObject.Find("Manager").GetComponent<EventManager>().SetEvent("TEXT_EXHIBITION_II_ONE_FRAME");
            }
        }

    }

    //---------------------------------
    // CALLBACK
    //---------------------------------
    /// <summary>
    /// 絵画をセットするポップアップ
    /// </summary>
    private void SelectPopupCallback(bool isYes)
    {
        // 警告リセットなし
        if (!isYes) {
            return;
        }

        Dictionary<string, string> pictureDic = GameData.Instance.GetPictureDic();
        // アイテムを戻す
        if (string.Empty != pictureDic["1"]) {
            // A picture that is already hanging goes back to the items first, so replacing it does
            // not lose it.
            GameData.Instance.SetItemFlg(pictureDic["1"]);
        }

        SoundManager.Instance.PlaySE(define.SoundPuzzleClear, 1.0f);
        // 上書き
        GameData.Instance.SetPictureDic("1", GameData.Instance.SetItem);

        // The redraw comes after SetPictureDic because SetPictureSprite reads the stored key.
        SetPictureSprite("1");

        // アイテムを消す
        GameObject.Find("Manager").GetComponent<EventManager>().DeleteItem(GameData.Instance.SetItem, false);

    }

    /// <summary>
    /// 絵画を外すポップアップ
    /// </summary>
	private void SelectRemovePopupCallback(bool isYes)
    {
        // 警告リセットなし
        if (!isYes ) {
            return;
        }

        // 絵画非表示
        transform.FindChild("FRAME/Picture1").GetComponent<Image>().enabled = false;

        // アイテム復活
        Dictionary<string, string> pictureDic = GameData.Instance.GetPictureDic();
        // The item flag is restored before the slot is cleared, since the key is read from the
        // slot.
        GameData.Instance.SetItemFlg(pictureDic["1"]);

        // 絵画削除
        GameData.Instance.SetPictureDic("1", string.Empty);
    }

    /// <summary>
    /// 額縁を外すポップアップ
    /// </summary>
    private void SelectRemoevFramePopupCallback(bool isYes)
    {
        // 警告リセットなし
        if (!isYes) {
            return;
        }

        // 掛かっている絵画を外す
        Dictionary<string, string> pictureDic = GameData.Instance.GetPictureDic();
        // Any hanging picture goes back to the items before the frame is taken, so it is not lost
        // along with the frame.
        if (string.Empty != pictureDic["1"]) {
            GameData.Instance.SetItemFlg(pictureDic["1"]);
            GameData.Instance.SetPictureDic("1", string.Empty);
        }

        GameData.Instance.SetEventFlg("FLG_EXHIBITION_II_GET_ONE_FRAME");

        // パネルイベント
        if (GameObject.Find("Manager").GetComponent<EventManager>().SetEvent("EVENT_EXHIBITION_II_GET_ONE_FRAME")) {
            GameObject.Find("Manager").GetComponent<EventManager>().StartEvent();
        }
    }
}
