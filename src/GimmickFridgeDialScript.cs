/*
 * Runs a three-dial number lock. OnTap receives a dial index from 0 to 2, advances that dial's
 * digit from 0 to 9 with wraparound, rotates the child DIAL_n to the angle for the new digit and
 * plays the optional tap sound. When all digits match correctList, the three dial buttons are
 * disabled and the configured event is requested; if it is accepted, this object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UniRx;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GimmickFridgeDialScript : MonoBehaviour
{
    [SerializeField] GameObject _leftDial;
    [SerializeField] GameObject _centerDial;
    [SerializeField] GameObject _rightDial;

    /// <summary>
    /// Gives the Z rotation per digit, 36 degrees per step, so ten digits make a full turn.
    /// </summary>
    [SerializeField] public readonly Dictionary<int, float> rotateValue = new Dictionary<int, float>
    {
        {0,   0},
        {1, -36},
        {2, -72},
        {3, -108},
        {4, -144},
        {5, -180},
        {6, -216},
        {7, -252},
        {8, -288},
        {9, -324}
    };

    /// <summary>
    /// With the Inspector defaults, tapping dial 0 twice, dial 1 four times and dial 2 eight times
    /// matches this table.
    /// </summary>
    [SerializeField] public List<int> correctList = new List<int> { 2, 4, 8 };  //正解table
    [SerializeField] public List<int> inputOrder = new List<int> { 0, 0, 0 };
    [SerializeField] public string eventName;
    [SerializeField] string _seTapStr;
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

    public void OnTap(int order)
    {
        Debug.Log("dial no :" + order);
        int id = 0;
        // 9 wraps to 0; any other digit goes up by one.
        if (inputOrder[order] == 9)
        {
            id = 0;
        }
        else
        {
            id = inputOrder[order] + 1;
        }

        // The tap sound is skipped when _seTapStr is left empty.
        if (!string.IsNullOrEmpty(_seTapStr))
        {
            SoundManager.Instance.PlaySE(_seTapStr, 1.0f);
        }
        inputOrder[order] = id;
        float rotVal = rotateValue[id];
        // The child name uses the 1-based dial number, so order 0 rotates DIAL_1.
        GameObject dialObj = transform.FindChild("DIAL_" + (order+ 1).ToString()).gameObject;
        dialObj.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, rotVal));

        if (JudgeCurrect())
        {
            _leftDial.GetComponent<Button>().enabled = false;
            _centerDial.GetComponent<Button>().enabled = false;
            _rightDial.GetComponent<Button>().enabled = false;

            if (em.SetEvent(eventName))
            {
                em.StartEvent();
                Destroy(gameObject);
            }
        }
    }
}
