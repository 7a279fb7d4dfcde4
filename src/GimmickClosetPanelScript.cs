/*
 * Implements a three-dial letter lock. Each dial holds a value from 1 to 26 in inputOrder, shows
 * it as a letter through mojiMap, and OnTap steps the tapped dial up or down with wraparound.
 * After every tap the whole input is compared with correctList. On a match, a blocking object is
 * shown, the lid Animator is enabled and, one second later through a UniRx timer, FinishAnim fires
 * the configured event. When the save data reports the extra play as unavailable, Start blanks the
 * dials and shows the blocking object instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UniRx;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GimmickClosetPanelScript : MonoBehaviour
{
    [SerializeField] GameObject _dummy;
    [SerializeField] GameObject _lid;
    [SerializeField] GameObject _leftDial;
    [SerializeField] GameObject _centerDial;
    [SerializeField] GameObject _rightDial;

    /// <summary>
    /// Maps dial values 1 through 26 to the letters A through Z; other values have no entry, so
    /// inputOrder must stay within 1 to 26.
    /// </summary>
    [SerializeField] public readonly Dictionary<int, string> mojiMap = new Dictionary<int, string>
    {
        {1, "A"},
        {2, "B"},
        {3, "C"},
        {4, "D"},
        {5, "E"},
        {6, "F"},
        {7, "G"},
        {8, "H"},
        {9, "I"},
        {10, "J"},
        {11, "K"},
        {12, "L"},
        {13, "M"},
        {14, "N"},
        {15, "O"},
        {16, "P"},
        {17, "Q"},
        {18, "R"},
        {19, "S"},
        {20, "T"},
        {21, "U"},
        {22, "V"},
        {23, "W"},
        {24, "X"},
        {25, "Y"},
        {26, "Z"}
    };

    [SerializeField] public List<int> correctList = new List<int> { 3, 21, 20 };  //正解table
    /// <summary>
    /// Holds the current dial values, indexed by dial number minus one; each starts at 1, which
    /// shows as A.
    /// </summary>
    [SerializeField] public List<int> inputOrder = new List<int> { 1, 1, 1 };
    [SerializeField] public string eventName;
    EventManager em;

    //===============================================================================================
    //! メソッド
    //===============================================================================================
    void Start()
    {
        int exstId = SaveData.GetInt("extra_id");
        // isPlay decides whether the dials start usable; when it is false, SetNotPlay replaces
        // each label with "-" and activates _dummy.
        bool isPlay = GameData.Instance.IsExistExtraPlay(exstId);
        em = GameObject.Find("Manager").GetComponent<EventManager>();

        if(!isPlay)
        {
            SetNotPlay();
        }

    }

    void SetNotPlay()
    {
        _leftDial.transform.FindChild("Text").gameObject.GetComponent<Text>().text = "-";
        _centerDial.transform.FindChild("Text").gameObject.GetComponent<Text>().text = "-";
        _rightDial.transform.FindChild("Text").gameObject.GetComponent<Text>().text = "-";

        _dummy.SetActive(true);
    }


    //===============================================================================================
    //! 正解処理
    //===============================================================================================
    //! 正解処理
    private bool JudgeCurrect()
    {
        bool ret = false;
        int idx = 0;
        int cnt = 0;

        // Counts the positions where inputOrder equals correctList at the same index. The result
        // is true only when every position matches; for example, inputs 3, 21, 20 against the
        // default table give cnt 3 and true.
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
    //! 空集団用　タップ処理
    //===============================================================================================
    public void OnTap(GameObject obj)
    {
        // The dial index comes from the tapped button's parent name, so the parents must be named
        // with integers; a parent named "2" gives dialNo 1.
        int dialNo = int.Parse(obj.transform.parent.gameObject.name) - 1;
        Debug.Log("dial no :" + dialNo);
        SoundManager.Instance.PlaySE(define.SoundDial, 1.0f);

        int id = 0;
        // A button named Up increments and any other name decrements; both wrap, so Up from 26
        // gives 1 and the other button from 1 gives 26.
        if (obj.name.Equals("Up"))
        {
            if(inputOrder[dialNo] == 26)
            {
                id = 1;
            }
            else
            {
                id = inputOrder[dialNo] + 1;
            }
        }
        else 
        {
            if (inputOrder[dialNo] == 1)
            {
                id = 26;
            }
            else
            {
                id = inputOrder[dialNo] - 1;
            }
        }

        inputOrder[dialNo] = id;
        // The label is the Text child of the same parent and is refreshed from mojiMap with the
        // new value.
        obj.transform.parent.gameObject.transform.FindChild("Text").gameObject.GetComponent<Text>().text = mojiMap[id];

        if (JudgeCurrect())
        {
            // _dummy is activated before the lid opens, and the event is requested one second
            // later rather than immediately.
            _dummy.SetActive(true);

            _lid.GetComponent<Animator>().enabled = true;
            Observable.Timer(TimeSpan.FromSeconds(1f))
                .Subscribe(_ =>
                {
                    FinishAnim();
                });
        }
    }

    //!  アニメーション完了後の処理
    public void FinishAnim()
    {
        if (em.SetEvent(eventName))
        {
            em.StartEvent();
        }
    }
}
