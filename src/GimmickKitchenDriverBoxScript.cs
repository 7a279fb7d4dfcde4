/*
 * Runs a screw-removal gimmick: while the driver is the selected item, each tapped screw is hidden
 * and counted. The configured event is requested when the count reaches 4.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GimmickKitchenDriverBoxScript : MonoBehaviour
{
    [SerializeField] GameObject _nejiGroup;

    int unlockCnt;
    [SerializeField] public string eventName;
    EventManager em;
    //===============================================================================================
    //! メソッド
    //===============================================================================================
    void Start ()
    {
        em = GameObject.Find("Manager").GetComponent<EventManager>();

    }

    public void OnTapNeji(GameObject obj)
    {
        if (!GameData.Instance.SetItem.Equals("item_driver"))
        {
            return;
        }

        SoundManager.Instance.PlaySE(define.SoundNeji, 1.0f);
        // The screw is hidden after it is tapped, so reaching the count takes four separate
        // screws.
        obj.SetActive(false);

        unlockCnt++;

        if (unlockCnt == 4)
        {
            if (em.SetEvent(eventName))
            {
                em.StartEvent();
            }
        }
    }

}
