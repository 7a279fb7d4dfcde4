using UnityEngine;

public class ReviewMailScript : MonoBehaviour {

    public void OnYes()
    {
        SoundManager.Instance.PlaySE(define.SoundOpenMenu, 1.0f);
        // メール送信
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
        Destroy(this.gameObject);
    }

    public void OnNo()
    {
		SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1.0f);
		Destroy(this.gameObject);
    }
}
