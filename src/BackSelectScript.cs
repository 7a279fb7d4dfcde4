/*
 * Confirmation popup for leaving a stage for the stage select screen. Start fills the question and
 * notice in Japanese or English according to the system language. OnYes fades out, switches to the
 * title BGM and, after one second, loads the select scene on the page that holds the current
 * stage. Both OnClose and OnYes close the popup through UIManager.
 */
using UnityEngine;
using System;
using UniRx;
using UnityEngine.UI;


/// <summary>
/// 戻るステージセレクトボタンの処理
/// </summary>
public class BackSelectScript : MonoBehaviour {
    
    private AdfurikunMovieManager _amm;

    private UIManager _uim;

    [SerializeField]
    private GameObject _question;  //「ステージセレクトに戻りますか」

    [SerializeField]
    private GameObject _notice;   //途中までのデータが消去されます

    [SerializeField]
    private GameObject _portalBanner;  // ポータルバナー

    void Start () {
        _amm = GameObject.Find("AdfurikunMovieManager").gameObject.GetComponent<AdfurikunMovieManager>();
        _uim= GameObject.Find("UICanvas").GetComponent<UIManager>();

        string question1 = String.Empty;
        string question2 = String.Empty;
        
        // Any system language other than Japanese gets the English text.
        if(SystemLanguage.Japanese == Application.systemLanguage){
            question1 = "ステージセレクトに戻ります\nよろしいですか？";
            question2 = "* 途中までのデータが消去されます";

        }else{
            question1 = "Return to select stage.\nIs it OK?";
            question2 = "* Data on this stage disappears.";
        }

        _question.GetComponent<Text>().text = question1;
        _notice.GetComponent<Text>().text = question2;

        _portalBanner.SetActive(true);
	}
	
    /// <summary>
    /// オプションを閉じる
    /// </summary>
    public void OnClose(){
        SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1);
        // Passes this popup explicitly, so it is destroyed along with whatever UIManager tracks as
        // open.
        _uim.ClosePopup (this.gameObject);
    }

    public void OnYes(){
        SoundManager.Instance.PlaySE(define.SoundOpenMenu, 1);
        
        GameObject fadeOutPrefab = Instantiate(Resources.Load<GameObject>("Prefabs/Common/PREFAB_FADE_OUT"), Vector3.zero, Quaternion.identity) as GameObject ;
        fadeOutPrefab.name = "FADE_OUT";

        // 親をUICanvasに
        fadeOutPrefab.transform.SetParent(GameObject.Find("UICanvas").transform, false);

        // Stages are grouped ten per page: stage 15 fails 10 >= 15, passes 20 >= 15 and gets page
        // 2; stage 40 gets page 4.
        int page = 1;
        if (10 >= GameObject.Find ("Manager").GetComponent<StageMainManager> ().stageNo) {
            page = 1;
        } else if (20 >= GameObject.Find ("Manager").GetComponent<StageMainManager> ().stageNo) {
            page = 2;
        } else if (30 >= GameObject.Find ("Manager").GetComponent<StageMainManager> ().stageNo) {
            page = 3;
        }else if (40 >= GameObject.Find ("Manager").GetComponent<StageMainManager> ().stageNo) {
            page = 4;
        }

        // The subscription is not bound to this object, so the OnClose call below, which destroys
        // this popup, does not cancel the scene load.
        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_=>{
            GlobalObject.LoadLevelWithString(define.SceneNameSelect,page.ToString());
        });

        SoundManager.Instance.StopRoomBGM ();
        SoundManager.Instance.PlayRoomBGM (define.SoundTopBGM, 1);

        OnClose ();
    }
}
