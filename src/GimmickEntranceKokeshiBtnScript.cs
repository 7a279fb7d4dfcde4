/*
 * Runs a three-gauge button puzzle. Each of the three buttons adds fixed amounts to the three
 * counters in inputOrder, and each gauge lights its lamps up to its counter. If any counter goes
 * past 7, all counters reset to 0. After each tap the counters are compared with currentOrder; on
 * a match the configured event is requested and, if it is accepted, this object is destroyed.
 * InitStatus turns every lamp off.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UniRx;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GimmickEntranceKokeshiBtnScript : MonoBehaviour
{
    [SerializeField] GameObject _leftObj;
    [SerializeField] GameObject _centerObj;
    [SerializeField] GameObject _rightObj;
    [SerializeField] public int tapCount;
    [SerializeField] public string eventName;
    /// <summary>
    /// Holds the target counter values, set in the Inspector; JudgeCurrect compares inputOrder
    /// against it index by index.
    /// </summary>
    [SerializeField] public List<int> currentOrder = new List<int> { };
    /// <summary>
    /// Holds the left, center and right counters; the methods here index it at 0, 1 and 2, so it
    /// needs three elements.
    /// </summary>
    [SerializeField] public List<int> inputOrder = new List<int> { };
    EventManager em;

    //===============================================================================================
    //! メソッド
    //===============================================================================================
    void Start()
    {
        em = GameObject.Find("Manager").GetComponent<EventManager>();
    }

    /// <summary>
    /// Switches a lamp between the on and off sprites of the same atlas.
    /// </summary>
    private void ChangeBtnSprite(bool st, GameObject obj)
    {
        if (st)
        {
            SetAtlasSprite.SetSprite(obj, "Event/TvAtlas_1", "tv_on", false);
        }
        else
        {
            SetAtlasSprite.SetSprite(obj, "Event/TvAtlas_1", "tv_off", false);
        }
    }

    private void ResetData()
    {
        inputOrder[0] = 0;
        inputOrder[1] = 0;
        inputOrder[2] = 0;
    }

    //! ゲージの点灯を更新する
    private void UpdateGaugeLump()
    {
        //左
        GameObject left = _leftObj.transform.FindChild("Gauge").gameObject;
        foreach (Transform childTransform in left.transform)
        {
            // A lamp whose numeric name is at most the counter is lit; with a counter of 3, lamps
            // named 1 to 3 are on and higher ones are off. Lamp children must be named with
            // integers.
            if (inputOrder[0] < int.Parse(childTransform.gameObject.name))
            {
                ChangeBtnSprite(false, childTransform.gameObject);
            }
            else
            {
                ChangeBtnSprite(true, childTransform.gameObject);
            }
        }
        //中
        GameObject center = _centerObj.transform.FindChild("Gauge").gameObject;
        foreach (Transform childTransform in center.transform)
        {
            if (inputOrder[1] < int.Parse(childTransform.gameObject.name))
            {
                ChangeBtnSprite(false, childTransform.gameObject);
            }
            else
            {
                ChangeBtnSprite(true, childTransform.gameObject);
            }
        }
        //右
        GameObject right = _rightObj.transform.FindChild("Gauge").gameObject;
        foreach (Transform childTransform in right.transform)
        {
            if (inputOrder[2] < int.Parse(childTransform.gameObject.name))
            {
                ChangeBtnSprite(false, childTransform.gameObject);
            }
            else
            {
                ChangeBtnSprite(true, childTransform.gameObject);
            }
        }
    }


    //! 正解処理
    private bool JudgeCurrect()
    {
        bool ret = false;
        int idx = 0;
        int cnt = 0;

        // True only when every counter equals currentOrder at the same index.
        foreach (int inId in inputOrder)
        {
            if (inId == currentOrder[idx])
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

    //! ゲージを消す
    public void InitStatus()
    {
        GameObject left = _leftObj.transform.FindChild("Gauge").gameObject;
        foreach (Transform childTransform in left.transform)
        {
                ChangeBtnSprite(false, childTransform.gameObject);
        }
        //中
        GameObject center = _centerObj.transform.FindChild("Gauge").gameObject;
        foreach (Transform childTransform in center.transform)
        {
            ChangeBtnSprite(false, childTransform.gameObject);
        }
        //右
        GameObject right = _rightObj.transform.FindChild("Gauge").gameObject;
        foreach (Transform childTransform in right.transform)
        {
            ChangeBtnSprite(false, childTransform.gameObject);
        }

    }

    public void OnTapBtn(GameObject obj)
    { 
        // The button is identified by its parent's name; any other parent name changes no counter
        // but still plays the sound and runs the checks.
        string objName = obj.transform.parent.gameObject.name;
        SoundManager.Instance.PlaySE(define.SoundDial, 1.0f);

        if (objName.Equals("Left"))
        {
            // Starting from 0, 0, 0, a Left tap followed by two Right taps gives 4, 1, 0.
            inputOrder[0] += 2;
            inputOrder[1] += 1;
        }
        else if (objName.Equals("Center"))
        {
            inputOrder[2] += 1;
        }
        else if (objName.Equals("Right"))
        {
            inputOrder[0] += 1;
        }

        bool isSuccess = true;
        // Any counter above 7 clears all three; for example, the left counter at 6 plus a Left tap
        // reaches 8, and everything resets to 0.
        foreach (int num in inputOrder)
        {
            if (7 < num)
            {
                isSuccess = false;
            }
        }

        if (!isSuccess)
        {
            ResetData();
        }

        // The lamps are refreshed after any reset so they show the cleared counters.
        UpdateGaugeLump();

        if (JudgeCurrect())
        {
            if (em.SetEvent(eventName))
            {
                em.StartEvent();
                Destroy(gameObject);
            }
        }
    }


}
