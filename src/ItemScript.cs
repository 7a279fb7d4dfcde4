/*
 * At Start, fills the item list with one icon for each item the player owns.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemScript : MonoBehaviour {

    // アイテム一覧ウィンドウ
    [SerializeField] private GameObject ItemListWindowObj = null;
    // アイテムアイコンの親
    [SerializeField] private GameObject ItemContentObj = null;

    private string selectItem = string.Empty;
    private string matchItem = string.Empty;
    private bool isUseMode = true;

    // Use this for initialization
    void Start()
    {
        CreateItemIcon();
    }

    /// <summary>
    /// 所持アイテムのアイコン作成
    /// </summary>
    private void CreateItemIcon()
    {
        // Owned items fill slots "1", "2" and so on in dictionary order. ItemContentObj therefore
        // needs at least as many numbered children as there are owned items, since a missing slot
        // throws.
        int count = 0;
        Dictionary<string, bool> hasItemDic = GameData.Instance.GetHasItemDic();
        foreach (string item in hasItemDic.Keys) {
            if (!hasItemDic[item]) {
                continue;
            }

            GameObject icon = ItemContentObj.transform.FindChild((count + 1).ToString()).gameObject;
            // アトラス1に無い場合はアトラス2
            if (!SetAtlasSprite.SetSprite(icon, "UI/ItemAtlas1", "icon_" + item, false)) {
                SetAtlasSprite.SetSprite(icon, "UI/ItemAtlas2", "icon_" + item, false);
            }
            // After this, the slot carries the item key as its name instead of its number.
            icon.name = item;
            count++;
        }
    }
}
