/*
 * Shared base for picture-frame objects such as OneFrameScript. It maps picture item keys to frame
 * sprites and builds the confirm popups that subclasses wire to callbacks. Popup prefabs are
 * loaded from a folder named by the current place key and attached to UICanvas.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class PictureFrameScript : MonoBehaviour {
    //  額縁にセットする絵画項目
    public void SetPictureSprite(string no)
    {
        Dictionary<string, string> pictureDic = GameData.Instance.GetPictureDic();

        // Slot "no" must exist in the picture map, and an empty entry hides FRAME/Picture<no>.
        if (string.Empty == pictureDic[no]) {
            transform.FindChild("FRAME/Picture" + no).GetComponent<Image>().enabled = false;
            return;
        }

        // 画像設定
        string pictureNo = string.Empty;
        // For example, "item_picture_dogroom" gives the suffix "04", so the sprite drawn is
        // "exhibition_two_frame_04". An unknown key hides the image and leaves pictureNo empty,
        // which makes the method return below.
        switch (pictureDic[no]) {
            case "item_picture_portrait":
                pictureNo = "06";
                break;
            case "item_picture_dogroom":
                pictureNo = "04";
                break;
            case "item_picture_crucifixion":
                pictureNo = "05";
                break;
            case "item_picture_playroom":
                pictureNo = "07";
                break;
            default:
                transform.FindChild("FRAME/Picture" + no).GetComponent<Image>().enabled = false;
                break;
        }
        if (string.Empty == pictureNo) {
            return;
        }
        transform.FindChild("FRAME/Picture" + no).GetComponent<Image>().enabled = true;
        SetAtlasSprite.SetSprite(transform.FindChild("FRAME/Picture" + no).gameObject, "Event/ExhibitionIIAtlas1", "exhibition_two_frame_" + pictureNo, false);
    }

    /// <summary>
    /// どの絵画か
    /// </summary>
    public bool isPicture(string item)
    {
        // Lists the same four keys as the switch in SetPictureSprite, so both places need the same
        // set of picture items.
        if (item.Equals("item_picture_portrait")) {
            return true;
        } else if (item.Equals("item_picture_dogroom")) {
            return true;
        } else if (item.Equals("item_picture_crucifixion")) {
            return true;
        } else if (item.Equals("item_picture_playroom")) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 絵画セットポップアップ作成
    /// </summary>
    public GameObject CreateSetingPicturePop()
    {
        // 現在のステージの取得
        string stageNo = GameData.Instance.GetNowPlaceKey();

        // The path is "Prefabs/<place key>/PREFAB_SET_PICTURE_POPUP", so each place that uses
        // frames needs its own copy of the prefab.
        GameObject Obj = Instantiate(Resources.Load<GameObject>("Prefabs/" + stageNo + "/PREFAB_SET_PICTURE_POPUP"), Vector3.zero, Quaternion.identity) as GameObject;
        // Renamed to drop the "(Clone)" suffix that Instantiate adds.
        Obj.name = "PREFAB_SET_PICTURE_POPUP";
        // Passing worldPositionStays as false keeps the prefab's local layout under the canvas.
        Obj.transform.SetParent(GameObject.Find("UICanvas").transform, false);
        return Obj;
    }

    /// <summary>
    /// 額縁削除ポップアップ作成
    /// </summary>
    public GameObject CreateRemoveFramePop()
    {
        // 現在のステージの取得
        string stageNo = GameData.Instance.GetNowPlaceKey();
        // Follows the same loading pattern with the remove-frame prefab, and the caller sets the
        // callback on the returned object.
        GameObject Obj = Instantiate(Resources.Load<GameObject>("Prefabs/" + stageNo + "/PREFAB_REMOVE_FRAME_POPUP"), Vector3.zero, Quaternion.identity) as GameObject;
        Obj.name = "PREFAB_REMOVE_FRAME_POPUP";
        Obj.transform.SetParent(GameObject.Find("UICanvas").transform, false);
        return Obj;
    }

    /// <summary>
    /// 絵画削除のポップアップ作成
    /// </summary>
    public GameObject CreateRemovePicturePop()
    {
        // 現在のステージの取得
        string stageNo = GameData.Instance.GetNowPlaceKey();

        // Follows the same pattern for the remove-picture prefab.
        GameObject Obj = Instantiate(Resources.Load<GameObject>("Prefabs/" + stageNo + "/PREFAB_REMOVE_PICTURE_POPUP"), Vector3.zero, Quaternion.identity) as GameObject;
        Obj.name = "PREFAB_REMOVE_PICTURE_POPUP";
        Obj.transform.SetParent(GameObject.Find("UICanvas").transform, false);
        return Obj;
    }
}
