/*
 * Runs a stove puzzle with a lid and one rotating dial. OnTapLid moves the lid aside, disables its
 * button and unlocks the stove. Each OnTapStove call then advances the dial through four positions
 * and rotates it to the matching angle. When inputOrder equals correctList, the fire and a
 * blocking object are shown and the configured event is requested.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UniRx;
using UnityEngine.SceneManagement;
using DG.Tweening;


public class GimmickCookCurryScript : MonoBehaviour
{
    [SerializeField] GameObject _lidObj;
    [SerializeField] GameObject _dialObj;
    [SerializeField] GameObject _dummy;
    [SerializeField] GameObject _fire;

    /// <summary>
    /// Set only by OnTapLid; until then, OnTapStove returns without doing anything.
    /// </summary>
    bool _lidSt;

    /// <summary>
    /// Gives the Z rotation for each dial position from 1 to 4, a quarter turn apart starting at
    /// -45 degrees.
    /// </summary>
    public readonly Dictionary<int, float> rotateValue = new Dictionary<int, float>
    {
        {1, -45},
        {2, -135},
        {3, -225},
        {4, -315}
    };

    /// <summary>
    /// OnTapStove needs inputOrder to have at least one element and reads and writes only the
    /// first.
    /// </summary>
    [SerializeField] public List<int> correctList = new List<int> { };  //正解table
    [SerializeField] public List<int> inputOrder = new List<int> { };
    [SerializeField] public string eventName;
    EventManager em;
    //===============================================================================================
    //! メソッド
    //===============================================================================================
    void Start ()
    {
        em = GameObject.Find("Manager").GetComponent<EventManager>();
	}


    //! 正解処理
    private bool JudgeCurrect()
    {
        bool ret = false;
        int idx = 0;
        int cnt = 0;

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

    //===============================================================================================
    //! ガスコンロ用　タップ処理
    //===============================================================================================
    public void OnTapStove()
    {
        //ふたをあけてないと動かない
        if(!_lidSt) { return; }

        //dialを回す
        int setNo = inputOrder[0];

        // Cycles 1, 2, 3, 4 and back to 1; an Inspector starting value of 0 becomes 1 on the first
        // tap.
        if(setNo == 4)
        {
            setNo = 1;
        }
        else
        {
            setNo++;
        }

        float rotVal = rotateValue[setNo];
        _dialObj.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, rotVal));
        inputOrder[0] = setNo;
        SoundManager.Instance.PlaySE(define.SoundDial, 1.0f);

        //正解かの判定
        if (inputOrder.Count == correctList.Count && JudgeCurrect())
        {
            // Reached only when both lists have the same length and every element matches.
            _dummy.SetActive(true);
            _fire.SetActive(true);
            if (em.SetEvent(eventName))
            {
                em.StartEvent();
            }
        }
    }
    //===============================================================================================
    //! ふた用　タップ処理
    //===============================================================================================
    public void OnTapLid()
    {
        // The lid is moved to a fixed local position and its Button is disabled, so it can be
        // opened only once.
        _lidObj.transform.localPosition = new Vector3(-250, 100, 0);
        _lidObj.GetComponent<Button>().enabled = false;
        _lidSt = true;
        SoundManager.Instance.PlaySE(define.SoundOpenBox, 1.0f);
    }
}
