/*
 * Runs a two-burner cooking counter. Tapping an empty burner spends one unit of fuel and lights
 * it, and tapping a burner that is cooking clears it and adds its yield to _cakeCnt: 2 for the
 * left burner, 3 for the right. The fuel and count labels are refreshed after each change, and the
 * dish shows children whose numeric names do not exceed the count. When the count reaches exactly
 * 19, the configured event is fired and, if it is accepted, this object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GimmickCookCakeScript : MonoBehaviour
{
    [SerializeField] public GameObject leftObj;
    [SerializeField] public GameObject rightObj;
    [SerializeField] GameObject _uiCake;
    [SerializeField] GameObject _uiFuel;
    /// <summary>
    /// Holds the fuel left; each lighting costs one and lighting stops at 0, so the default of 8
    /// allows eight lightings.
    /// </summary>
    [SerializeField] int _fuel = 8;
    [SerializeField] GameObject _dish;
    [SerializeField] GameObject _fireLeft;
    [SerializeField] GameObject _fireRight;
    [SerializeField] int _cakeCnt;
    [SerializeField] public string eventName;
    EventManager em;
    //===============================================================================================
    //! メソッド
    //===============================================================================================
    // Use this for initialization
    void Start ()
    {
        em = GameObject.Find("Manager").GetComponent<EventManager>();

        InitDispCookCount();
        InitDispFuel();
	}

    void InitDispFuel()
    {
        //UI構成
        _uiFuel.transform.FindChild("Text").GetComponent<Text>().text = "×" + _fuel.ToString();
    }

    void InitDispCookCount()
    {
        //UI構成
        _uiCake.transform.FindChild("Text").GetComponent<Text>().text =  "×" + _cakeCnt.ToString();
    }

    void InitDispResultCake()
    {
        //UI構成
        foreach(Transform trnCake in _dish.transform)
        {
            // Dish children must be named with integers; with _cakeCnt at 5, children "1" through
            // "5" are activated. Children are never deactivated here.
            if (int.Parse(trnCake.gameObject.name) <= _cakeCnt)
            {
                trnCake.gameObject.SetActive(true);
            }
        }
    }


    private bool JudgeCurrect()
    {
        bool ret = false;

        // Only exactly 19 wins, so yields of 2 and 3 must be combined; for example, five right
        // burns (15) and two left burns (4) use 7 of the 8 fuel.
        if(_cakeCnt == 19)
        {
            ret = true;
        }

        return ret;
    }
    //===============================================================================================
    //! 正解処理
    //===============================================================================================
    public void OnTap(GameObject tObj)
    {
        //焼いているかの判定
        bool isCake = tObj.transform.FindChild("Cake").gameObject.activeSelf;

        //焼いてるとき
        if (isCake)
        {
            // Collecting hides every child of the burner, including Cake, so the next tap on it
            // lights it again.
            foreach (Transform trn in tObj.transform)
            {
                trn.gameObject.SetActive(false);
            }

            //焼く数の決定
            if (tObj.name.Equals("TapLeft"))
            {
                // TapLeft yields 2; any other burner name yields 3.
                _cakeCnt += 2;
                _fireLeft.SetActive(false);
            }
            else
            {
                _cakeCnt += 3;
                _fireRight.SetActive(false);
            }
            InitDispCookCount();
            InitDispResultCake();
            SoundManager.Instance.PlaySE(define.SoundDial, 1.0f);

        }
        else //セットしたとき
        {
            //燃料の残量　0のとき終了
            if(_fuel == 0)
            {
                // With no fuel left, an empty burner cannot be lit, but burners that are cooking
                // can still be collected.
                return;
            }

            _fuel--;
            InitDispFuel();

            //fire セットしたガスエリア専用アニメ
            foreach (Transform trn in tObj.transform)
            {
                trn.gameObject.SetActive(true);
            }

            //火をつける
            if (tObj.name.Equals("TapLeft"))
            {
                _fireLeft.SetActive(true);
            }
            else
            {
                _fireRight.SetActive(true);
            }
        }

        // The check runs after both branches, although only a collection changes the count.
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
