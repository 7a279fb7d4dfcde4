using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text;
using System;

public class HintScript : MonoBehaviour
{
    // ステージメインマネージャ
    private StageMainManager _smm = null;
    private AdfurikunMovieManager _amm = null;
	// UIマネージャ
	private UIManager _uim = null;

	// ヒントリストオブジェクト
	[SerializeField] private GameObject HintListObj = null;
	// ヒント内容オブジェクト
	[SerializeField] private GameObject HintContentsObj = null;
	// ショップオブジェクト
	[SerializeField] private GameObject ShopObj = null;
    //　ポータルバナー
    [SerializeField] private GameObject _portalBanner = null;

    // 選択しているヒントのNo
    private string selectNo;
    // 購入したかどうか
    private bool isPurchase = false;

    // Use this for initialization
    void Start()
    {
        _smm = GameObject.Find("Manager").GetComponent<StageMainManager>();
        _amm = GameObject.Find("AdfurikunMovieManager").gameObject.GetComponent<AdfurikunMovieManager>();
        _uim = GameObject.Find("UICanvas").GetComponent<UIManager>();

        DisplayHint();
        _portalBanner.SetActive(true);
    }

    //--------------------------------
    // EVENT
    //--------------------------------
    /// <summary>
    /// メールボタンイベント
    /// </summary>
    public void OnMail()
    {
        string os = "Other";
#if UNITY_ANDROID || UNITY_STANDALONE_OSX || UNITY_EDITOR_OSX
        os = "Android";
#elif UNITY_IOS
        os = "iOS";
#endif

        string userMsg = "\n\n\n\n\n\n\n\n\n\n\n\n" +
                         "※下記はユーザー様の情報を確認する為に利用しております。\n" +
                         "絶対に変更しないで下さい。\n" +
                         "----\n" +
                         "ID:" + PlayerPrefs.GetString("user_id") + "\n" +
                         "UA:" + os + "\n" +
                         "----";

        string url = string.Format("mailto:{0}?subject={1}&body={2}",
									WWW.EscapeURL("support@game-studio.example"),
									WWW.EscapeURL("プレイルームお問い合わせ"),
									WWW.EscapeURL(userMsg));
        Application.OpenURL(url);
    }

    /// <summary>
    /// 動画を見て視聴ボタンイベント
    /// </summary>
    public void OnMovie()
    {
		GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendAdsPlay("Hint");
        // UnityAds
        GameObject.Find("UnityAds").GetComponent<UnityAdsScript>().ShowRewardVideo();
    }

    /// <summary>
    /// ヒント外部サイトボタンイベント
    /// </summary>
    public void OnTipsSite()
    {
        Application.OpenURL("http://game-studio.example/hints/public/index/index.php");
    }

    /// <summary>
    /// ヒントの表示
    /// </summary>
    public void DisplayHint()
    {
        // ヒントデータ取得
        Dictionary<string, HintData.Param> hintDic = GameData.Instance.GetHintDic();

        // ヒントの表示
        int count = 1;
        foreach (string n in hintDic.Keys) {
            // 現在のステージのみ表示
            if (!_smm.stageNo.ToString().Equals(hintDic[n].stage)) {
                continue;
            }

            Transform hTrans = HintListObj.transform.FindChild("Hint" + count.ToString());
            if (null == hTrans) {
                continue;
            }
            GameObject hObj = hTrans.gameObject;
            hObj.SetActive(true);
            hObj.GetComponent<HintTitleScript>().DisplayInfo(n, this.gameObject);
            count++;
        }
    }

    /// <summary>
    /// 選択しているヒントNoのセット
    /// </summary>
    public void SetSelectNo(string n)
    {
        selectNo = n;
    }

    /// <summary>
    /// 選択しているヒントNoの取得
    /// </summary>
    public string GetSelectNo()
    {
        return selectNo;
    }

    /// <summary>
    /// ヒント内容表示
    /// </summary>
    public void DisplayHintContents(string no)
    {
        selectNo = no;
        HintListObj.SetActive(false);
        HintContentsObj.SetActive(true);

        // テキスト設定
        HintContentsObj.transform.FindChild("Text").GetComponent<Text>().text = GameData.Instance.GetHintContent(no);
    }

    /// <summary>
    /// ヒント開放確認ポップ表示
    /// </summary>
    public void DisplayMagatamaConfirmationPop(string no)
    {

    }

    /// <summary>
    /// 動画ボタン：所持数が足りない場合
    /// </summary>
    public void OnMovieBtn(int idx)
    {
        GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendMagatamaEvent(selectNo);
        _amm.PlayAdfurikunMovieReward(idx);
    }

    /// <summary>
    /// ヒント内容クローズ
    /// </summary>
    public void OnCloseHintContents()
    {
		SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1.0f);
		// リスト表示
		HintListObj.SetActive(true);
		// 中身非表示
		HintContentsObj.SetActive(false);
    }

	/// <summary>
	/// クローズボタン
	/// </summary>
	public void OnClose()
	{
		SoundManager.Instance.PlaySE(define.SoundOpenMenu, 1.0f);
		_uim.ClosePopup(this.gameObject);
	}
}
