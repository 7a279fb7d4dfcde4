/*
 * Runs a phone keypad form that works like the PC password form. OnTap appends each key's name to
 * the form Text, and the text is cleared once it reaches 8 characters. OnTapCommit requests the
 * configured event on an exact match with correctStr and clears the form otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GimmickInputSmartPhoneScript : MonoBehaviour
{
    StageMainManager _smm;
    [SerializeField] public GameObject padGroup;
    [SerializeField] public GameObject returnBtn;
    [SerializeField] public GameObject formObj;
    [SerializeField] public string eventName;
    EventManager em;

    [SerializeField] public string correctStr = "#872#";

    //===============================================================================================
    //! メソッド
    //===============================================================================================
    void Start ()
    {
        em = GameObject.Find("Manager").GetComponent<EventManager>();
        // Both components are read from the same Manager object; for stage 39, the expected entry
        // is replaced by "-".
        _smm = GameObject.Find("Manager").GetComponent<StageMainManager>();
        if (_smm.stageNo == 39)
        {
            correctStr = "-";
        }

        InitForm();
    }

    //! フォームの初期状態に戻す
    private void InitForm()
    {
        // formObj itself carries the Text component, rather than a child named Text.
        formObj.GetComponent<Text>().text = string.Empty;
    }

    //! クリアアクション
    private void ClearInput()
    {
        Debug.Log("Clear Input :");

        if (em.SetEvent(eventName))
        {
            em.StartEvent();
            Destroy(gameObject);
        }
    }

    public void OnTap(GameObject tObj)
    {
        formObj.GetComponent<Text>().text += tObj.name;
        SoundManager.Instance.PlaySE(define.SoundInputPc, 1.0f);

        //フォームの初期化
        if (8 <= formObj.GetComponent<Text>().text.Length)
        {
            // As in the PC form, text that reaches 8 characters is wiped, so only entries of up to
            // 7 characters can be committed.
            InitForm();
        }
    }

    public void OnTapCommit()
    {
        SoundManager.Instance.PlaySE(define.SoundInputPc, 1.0f);

        if (formObj.GetComponent<Text>().text.Equals(correctStr))
        {
            ClearInput();
        }
        else
        {
            InitForm();
        }
    }
}
