/*
 * Toggles a poster between two displays: Start shows the dot group, and each OnTapStar call plays
 * a sound and swaps which of the dot and star groups is active.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GimmickClosetStarPosterScript : MonoBehaviour
{
    [SerializeField] GameObject _StarGrp;
    [SerializeField] GameObject _DotGrp;

    /// <summary>
    /// False while the dots are shown and true while the stars are shown; it flips after each tap.
    /// </summary>
    bool _sts;
    //===============================================================================================
    //! メソッド
    //===============================================================================================
    void Start()
    {
        _DotGrp.SetActive(true);
    }


    public void OnTapStar()
    {
        SoundManager.Instance.PlaySE(define.SoundSwitch2, 1.0f);

        if (_sts)
        {
            _DotGrp.SetActive(true);
            _StarGrp.SetActive(false);
        }
        else
        {
            _DotGrp.SetActive(false);
            _StarGrp.SetActive(true);
        }
        _sts = !_sts;
    }
}
