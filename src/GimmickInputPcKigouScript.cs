/*
 * Runs a symbol-entry gimmick. Each button, named by its 1-based position, cycles its own value
 * from 1 to 9 in inputOrder and shows the matching sprite on the image of the same name in
 * _kigouGrp. After every tap the values are compared with correctList, and on a match ClearAction
 * requests the configured event.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UniRx;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GimmickInputPcKigouScript : MonoBehaviour
{
    [SerializeField] GameObject _kigouGrp;
    [SerializeField] public string eventName;
    EventManager em;

    [SerializeField] public List<int> correctList = new List<int> { };  //正解table
    [SerializeField] public List<int> inputOrder = new List<int> { };

    //===============================================================================================
    //! メソッド
    //===============================================================================================
    void Start ()
    {
        em = GameObject.Find("Manager").GetComponent<EventManager>();
	}

    private bool JudgeCurrect()
    {
        bool ret = false;
        int idx = 0;
        int cnt = 0;

        // True only when every entry equals correctList at the same index.
        foreach (int inId in inputOrder)
        {
            if (inId == correctList[idx])
            {
                cnt++;
            }
            idx++;
        }

        if (inputOrder.Count == cnt)
        {
            ret = true;
        }
        else
        {
            ret = false;
        }

        return ret;
    }


    //! 入力を記録する
    public void OnTap(GameObject obj)
    {
        // Button names must be integers; a button named "1" updates inputOrder[0], and the same
        // name locates its image.
        int dialNo = int.Parse(obj.name) - 1;
        Debug.Log("btn no :" + dialNo);
        SoundManager.Instance.PlaySE(define.SoundInputPc, 1.0f);

        int id = 0;
        // 9 wraps to 1; an Inspector starting value of 0 becomes 1 on the first tap.
        if (inputOrder[dialNo] == 9)
        {
            id = 1;
        }
        else
        {
            id = inputOrder[dialNo] + 1;
        }

        inputOrder[dialNo] = id;

        GameObject imgObj = _kigouGrp.transform.FindChild(obj.name).gameObject;
        // The sprite name appends the new value; for example, value 4 selects desk_pc_up_4.
        SetAtlasSprite.SetSprite(imgObj, "Event/DeskAtlas_2", "desk_pc_up_" + id, false);

        if (JudgeCurrect())
        {
            ClearAction();
        }
    }


    //! 条件が合った時の処理
    public void ClearAction()
    {
        if (em.SetEvent(eventName))
        {
            em.StartEvent();
        }
    }

}
