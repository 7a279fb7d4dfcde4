/*
 * Runs a pencil sharpener that must be used three times. Each tap on the hole increments rubCnt
 * and plays the insertion animation and sound, as long as the pencil is the selected item and no
 * animation is playing. A UniRx timer calls FinishPencilAnim after one second. That method hides
 * the pencil and shows the shavings sprite for the current count, and on the third use ClearAction
 * fires the configured event.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GimmickDeskPencilSharpenerScript : MonoBehaviour
{
    [SerializeField] public GameObject tapObj;

    [SerializeField] GameObject _insertPencil;
    [SerializeField] GameObject _kasuObj;

    public int rubCnt;
    [SerializeField] bool _isAnim;
    [SerializeField] public string eventName;
    EventManager em;

    //===============================================================================================
    //! メソッド
    //===============================================================================================
    void Start ()
    {
        em = GameObject.Find("Manager").GetComponent<EventManager>();
    }

    //===============================================================================================
    //! えんぴつかすタップ時処理 
    //===============================================================================================
    public void OnTapPencilHole()
    {
        if(!GameData.Instance.SetItem.Equals("item_pencil"))
        {
            return;
        }

        // _isAnim blocks taps during the one-second animation, so rubCnt rises at most once per
        // cycle.
        if (_isAnim)
        {
            return;
        }

        rubCnt++;
        _insertPencil.SetActive(true);
        _isAnim = true;

        _insertPencil.GetComponent<Animator>().Play("Anim_sharpener_pencil", 0, 0.0f);
        SoundManager.Instance.PlaySE(define.SoundAutoSharpener, 1.0f);

        Observable.Timer(TimeSpan.FromSeconds(1f))
            .Subscribe(_ =>
            {
                FinishPencilAnim();
            });

    }

    public void FinishPencilAnim()
    {
        _isAnim = false;
        _insertPencil.SetActive(false);
        _kasuObj.SetActive(true);
        // The sprite name is built from the count; for example, rubCnt 2 selects
        // desk_kezuri_kasu02.
        SetAtlasSprite.SetSprite(_kasuObj, "Event/DeskAtlas_3", "desk_kezuri_kasu0" + rubCnt.ToString(), false);
        if (rubCnt == 3)
        {
            ClearAction();
        }
    }

    public void ClearAction()
    {
        // The object is destroyed only when SetEvent accepts the event.
        if (em.SetEvent(eventName))
        {
            em.StartEvent();
            Destroy(gameObject);
        }
    }
}
