/*
 * Runs the settings popup. Start finds the BGM and SE buttons, caches the movie manager and
 * UIManager, shows sprites that match the saved GameData flags and turns on the portal banner.
 * OnBgm and OnSe flip those flags, and the sprites with them; for BGM this also stops or restarts
 * both the main and room tracks. OnTop fades out, schedules the Top scene one second later and
 * closes the popup through UIManager. _uim must be set by Start before any close or top button
 * runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;

public class ConfigScript : MonoBehaviour {

	[SerializeField]
	GameObject TopPopObj;
	[SerializeField]
	GameObject BgmObj;
	[SerializeField]
	GameObject SeObj;
	[SerializeField]
	GameObject _portalBanner;
	bool isStart = true;
	AdfurikunMovieManager _amm;
	UIManager _uim;
	
	void Start () {
		// それぞれのオブジェクトを取得して格納
		BgmObj = transform.FindChild ("BgmBtn").gameObject;
		SeObj = transform.FindChild ("SeBtn").gameObject;

		// AMMオブジェクトを取得
		_amm = GameObject.Find("AdfurikunMovieManager").gameObject.GetComponent<AdfurikunMovieManager>();
		_uim = GameObject.Find("UICanvas").GetComponent<UIManager>();

		// BGM の設定
		if(GameData.Instance.IsBGM == true){
			SetAtlasSprite.SetSprite(BgmObj, "UI/MainUIAtlas", "config_bgm_on");
		}else{
			SetAtlasSprite.SetSprite(BgmObj, "UI/MainUIAtlas", "config_bgm_off");
		}
		
		// SE の設定
		if(GameData.Instance.IsSE == true){
			SetAtlasSprite.SetSprite(SeObj, "UI/MainUIAtlas", "config_se_on");
		}else{
			SetAtlasSprite.SetSprite(SeObj, "UI/MainUIAtlas", "config_se_off");
		}

		// バナーを表示させる
		_portalBanner.SetActive(true);

		isStart = false;

	}

	// BGMボタンが押された時の処理
	public void OnBgm(){
		// SE再生
		SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1f);

		// 現在のBGMの設定を変更
		if(GameData.Instance.IsBGM == true){
			GameData.Instance.IsBGM = false;

			// BGM停止
			SoundManager.Instance.StopBGM();
			SoundManager.Instance.StopRoomBGM();

			SetAtlasSprite.SetSprite(BgmObj, "UI/MainUIAtlas", "config_bgm_off");
		}else{
			GameData.Instance.IsBGM = true;
			
			// BGM再生
			SoundManager.Instance.PlayBGM("stop", 0);
			SoundManager.Instance.PlayRoomBGM("stop", 0);

			SetAtlasSprite.SetSprite(BgmObj, "UI/MainUIAtlas", "config_bgm_on");
		}
	}
	
	// SEボタンが押された時の処理
	public void OnSe(){
		// SE再生
		SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1f);

		// 現在のSEの設定を変更
		if(GameData.Instance.IsSE == true){
			GameData.Instance.IsSE = false;
			SetAtlasSprite.SetSprite(SeObj, "UI/MainUIAtlas", "config_se_off");
		}else{
			GameData.Instance.IsSE = true;
			SetAtlasSprite.SetSprite(SeObj, "UI/MainUIAtlas", "config_se_on");
		}
	}
	
	// ポータルボタンが押された時の処理
	public void OnPortal(){
		// SE再生
		SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1f);
		
		Application.OpenURL("http://games.example/portal/public/index/?ctg=3&from=hole2");
	}

	//トップボタンが押された時の処理
	public void OnTop(){
		// SE再生
		SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1f);

		// フェードアウト処理
		GameObject FadeOutObj = (GameObject)Instantiate(Resources.Load ("Prefabs/Common/PREFAB_FADE_OUT"), Vector3.zero, Quaternion.identity);
		FadeOutObj.name = "FADE_OUT";
		FadeOutObj.transform.SetParent(GameObject.Find("UICanvas").transform, false);

		// 1秒後にトップへ
		Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ => {
			// TOPシーンへ遷移
			GlobalObject.LoadLevelWithString(define.SceneNameTop, string.Empty);
		});

		// メニューを閉じる
		OnClose();
	}
	
	// 閉じるボタンが押された時の処理
	public void OnClose(){
		// SE再生
		SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1f);

		// 戻るボタンの処理を呼び出し
		_uim.ClosePopup(gameObject);
	}
	
	// 「ユーザID」の表示形を整える
	void SetUserID(){
		// Shows "No:" followed by the stored user_id, or an empty label when PlayerPrefs has no
		// such key.
		if(PlayerPrefs.HasKey("user_id")){
			transform.FindChild("UserID").GetComponent<Text>().text = "No:"+PlayerPrefs.GetString("user_id");
		}else{
			transform.FindChild("UserID").GetComponent<Text>().text = "";
		}
	}
}
