/*
 * Runs the in-game review popup. Start sets the prompt by system language, and each star tap
 * stores a score and recolours the stars. ClickCommit sends a high score to the store page and
 * answers a low score with a thank-you text, and any score above zero marks GameData.IsReview.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;

public class ReviewScript : MonoBehaviour
{
    // 親子構造UI制御用
    [SerializeField]
    private GameObject _behindPopup = null;
    // recommendType
    [SerializeField]
    private string _reTy = string.Empty;
    // レビュースコア
    [SerializeField]
    private int _rScore = 0;
    // stars
    [SerializeField]
    private GameObject _stars = null;
    // btn
    [SerializeField]
    private GameObject _commitBtn = null;
    // text
    [SerializeField]
    private GameObject _description = null;

    // アドフリくん動画
    private AdfurikunMovieManager amm = null;

    //　ポータルバナー
    [SerializeField] private GameObject _portalBanner = null;

    // Use this for initialization
    void Start()
    {
        if (Application.systemLanguage == SystemLanguage.Japanese) {
            _description.GetComponent<Text>().text = "「脱出ゲーム The Hole2」\nの評価にご協力ください！";
        } else {
            _description.GetComponent<Text>().text = "Please review esc game The Hole2.";
        }
        amm = GameObject.Find("AdfurikunMovieManager").gameObject.GetComponent<AdfurikunMovieManager>();
        _portalBanner.SetActive(true);
    }

    public void ClickClosePopup()
    {
        ClickCloseButton();
    }

    public void ClickStar(int score)
    {
        _commitBtn.SetActive(true);
        this._rScore = score;
        // すべての星を灰色に
        foreach (Transform trans in _stars.transform) {
            // Every star is reset to grey first, so lowering the score also clears the stars above
            // it.
            SetAtlasSprite.SetSprite(trans.gameObject, "UI/MainUIAtlas", "review_star_2", false);
        }
        // タップした星までをオレンジ色に
        foreach (Transform trans in _stars.transform) {
            // Star children must be named by integers, since int.Parse throws otherwise. For score
            // 3 with stars "1" to "5", stars 1, 2 and 3 turn orange.
            if (score >= int.Parse(trans.gameObject.name)) {
                SetAtlasSprite.SetSprite(trans.gameObject, "UI/MainUIAtlas", "review_star_1", false);
            }
        }
    }

    public void ClickCommit()
    {
        // 0 以下は入力されていないことを意味する
        if (0 >= this._rScore) {
            // Nothing is recorded until a star has been tapped, because _rScore starts at 0.
            return;
        } else if (4 <= this._rScore) {
            // 4以上はストアへ
            string url = "market://details?id=example.app.TheHole2";
            Application.OpenURL(url);
            Debug.Log("url:" + url);

            // Destroy is deferred to the end of the frame, so IsReview below is still set.
            this.ClickClosePopup();
        } else {
            // 書き込んだ内容をサーバーへ送信
            _stars.SetActive(false);
            _commitBtn.SetActive(false);
            string resultStr = string.Empty;
            if (Application.systemLanguage == SystemLanguage.Japanese) {
                _description.GetComponent<Text>().text = "送信中…";
                resultStr = "ご意見ありがとうございます\nゲームの改善に役立てます！";
            } else {
                _description.GetComponent<Text>().text = "Sending…";
                resultStr = "Thank you for your review!";
            }
            // 少し遅らせてテキスト変更
            Observable.Return(_description).Delay(TimeSpan.FromMilliseconds(500)).Subscribe(p => {
                // UniRx delays this swap by 500 ms, so "Sending…" shows briefly before resultStr,
                // captured by the lambda, replaces it.
                p.GetComponent<Text>().text = resultStr;
            });
        }
        GameData.Instance.IsReview = true;
    }

    public void ClickCloseButton()
    {
        SoundManager.Instance.PlaySE(define.SoundOpenMenu, 1.0f);
        Destroy(this.gameObject);
    }
}
