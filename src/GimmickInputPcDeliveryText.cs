/*
 * Sets the attached Text once at start: the Japanese label when the system language is Japanese,
 * and the English label for every other language.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 配達完了の表示をシステム言語に合わせて切り替える処理
/// </summary>
public class GimmickInputPcDeliveryText : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

        if(Application.systemLanguage == SystemLanguage.Japanese)
        {
            GetComponent<Text>().text = "配達完了";
        }
        else
        {
            GetComponent<Text>().text = "Delivery complete";
        }
    }
}
