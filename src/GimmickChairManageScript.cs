/*
 * Runs a one-step lift gimmick: LeftUpChair pushes a lift count of 3 into the Animator's "status"
 * parameter and plays a sound. FinishAnim is called when the animation ends and fires the
 * configured event once that count has been reached.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GimmickChairManageScript : MonoBehaviour
{
    [SerializeField] GameObject _chair;
    [SerializeField] int _leftupCnt;

    Animator _anim;
    [SerializeField] public string eventName;
    EventManager em;

    //===============================================================================================
    //! メソッド
    //===============================================================================================
    //!---------------------------------------
    //! Unity
    //!---------------------------------------
    void OnEnable()
    {

    }

    void OnDisable()
    {
    }

    // Use this for initialization
    void Start()
    {
        _anim = GetComponent<Animator>();
        // Start needs a scene object named Manager that carries an EventManager, and it must run
        // before FinishAnim uses em.
        em = GameObject.Find("Manager").GetComponent<EventManager>();
    }

    //! 座布団をもちあげる
    public void LeftUpChair()
    {
        _leftupCnt = 3;
        _anim.SetInteger("status", _leftupCnt);
        SoundManager.Instance.PlaySE(define.SoundLiftUp, 1.0f);
    }

    //! 座布団のアニメーション完了
    public void FinishAnim()
    {
        Debug.Log("Left up count is " + _leftupCnt);
        if (_leftupCnt >= 3)
        {
            // The object is destroyed only when SetEvent accepts the event; otherwise it stays,
            // and a later FinishAnim call can try again.
            if (em.SetEvent(eventName))
            {
                em.StartEvent();
                Destroy(gameObject);
            }
        }
    }

}
