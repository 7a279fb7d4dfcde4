/*
 * Runs a keyboard password form. Start labels each key with its GameObject name and clears the
 * form. OnTap appends the tapped key's name to the form text, and OnTapReturn compares that text
 * with correctStr. A match requests the configured event and, if it is accepted, destroys this
 * object; a mismatch clears the form.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GimmickInputPcScript : MonoBehaviour
{
    [SerializeField] public GameObject keyGroup;
    [SerializeField] public GameObject returnBtn;
    [SerializeField] public GameObject formObj;
    [SerializeField] public string eventName;
    EventManager em;

    [SerializeField] public string correctStr = string.Empty;

    //===============================================================================================
    //! メソッド
    //===============================================================================================
    void Start ()
    {
        em = GameObject.Find("Manager").GetComponent<EventManager>();

        //ボタンにnameからラベルをつける
        foreach (Transform childTransform in keyGroup.transform)
        {
            // Each key's visible label is its object name, which is also the text OnTap appends.
            childTransform.gameObject.transform.FindChild("Text").GetComponent<Text>().text = childTransform.gameObject.name;
        }

        InitForm();
    }

    //! フォームの初期状態に戻す
    private void InitForm()
    {
        formObj.transform.FindChild("Text").GetComponent<Text>().text = string.Empty;
    }

    //! クリアアクション
    private void ClearInput()
    {
        Debug.Log("Clear Input :");

        if (em.SetEvent(eventName))
        {
            em.StartEvent();
            // The object is destroyed only when SetEvent accepts the event; otherwise the form
            // keeps its text.
            Destroy(gameObject);
        }
    }

    public void OnTap(GameObject tObj)
    {
        formObj.transform.FindChild("Text").GetComponent<Text>().text += tObj.name;
        SoundManager.Instance.PlaySE(define.SoundInputPc, 1.0f);

        //フォームの初期化
        if (8 <= formObj.transform.FindChild("Text").GetComponent<Text>().text.Length)
        {
            // The text is cleared as soon as it reaches 8 characters, so an answer of up to 7
            // characters can be submitted but one of 8 or more cannot.
            InitForm();
        }
    }

    public void OnTapReturn()
    {
        SoundManager.Instance.PlaySE(define.SoundInputPc, 1.0f);

        if (formObj.transform.FindChild("Text").GetComponent<Text>().text.Equals(correctStr))
        {
            ClearInput();
        }
        else
        {
            // Any mismatch clears the form, so each attempt starts from empty.
            InitForm();
        }
    }
}
