/*
 * Marks a tapped item icon as selected by playing a sound and tinting the icon to half brightness.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemIconScript : MonoBehaviour {

    public void OnItemIcon()
    {
        SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1.0f);

        // 選択していることを表すために暗く
        GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        
    }

    private void DestroyIcon()
    {
        Destroy(this.gameObject);
    }
}
