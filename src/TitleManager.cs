/*
 * Runs the title screen. Start builds it only when the scene argument is SceneOptTop, the option
 * SelectManager passes when returning to the title. Building it clears the input flags, starts the
 * top BGM, adds the title prefab and plays a fade-in. Button handlers then start a new game,
 * continue, load a save or open the hint pop-up. New game and continue finish their work after a
 * UniRx timer.
 */
using UnityEngine;
using UniRx;

using System;

/// <summary>
/// タイトルクラス
/// </summary>
public class TitleManager : MonoBehaviour
{
    private void Start ()
    {
        string args = GlobalObject.getInstance ().StringParam;

        // 初回
        // 一部例外で初回の場合タイトルBAKCで被ることもあるからそのケア
        if (args.Equals (define.SceneOptTop)) {
            InitSetting ();
            CreateTitlePrefab ();
            FadeIn ();
        }
    }

    /// <summary>
    /// 初期設定を行う
    /// </summary>
    private void InitSetting ()
    {
        // ユーザーがタップしたらセットする
        GameData.Instance.CanTouchFlg = false;
        GameData.Instance.CanPushUIFlg = false;

        // BGMの再生
        SoundManager.Instance.StopBGM ();
        // Both music sources are stopped, so PlayRoomBGM finds the room source idle and starts the
        // top BGM from the beginning.
        SoundManager.Instance.StopRoomBGM();
        SoundManager.Instance.PlayRoomBGM (define.SoundTopBGM, 1.0f);
    }

    /// <summary>
    /// フェードインを行う
    /// </summary>
    private void FadeIn ()
    {
        GameObject fadeInPrefab = Instantiate (Resources.Load<GameObject> ("Prefabs/Common/PREFAB_LONG_FADE_IN"),
                                               Vector3.zero,
                                               Quaternion.identity) as GameObject;
        fadeInPrefab.name = "PREFAB_LONG_FADE_IN";
        fadeInPrefab.transform.SetParent (GameObject.Find ("UICanvas").transform, false);
    }

    /// <summary>
    /// UI
    /// </summary>
    private void CreateTitlePrefab ()
    {
        GameObject titlePrefab = Instantiate (Resources.Load<GameObject> ("Prefabs/Title/TitlePrefab"),
                                              Vector3.zero,
                                              Quaternion.identity) as GameObject;
        // LoadSaveData finds this object by the path "UICanvas/TitlePrefab", so the name must stay
        // as it is.
        titlePrefab.name = "TitlePrefab";
        titlePrefab.transform.SetParent (GameObject.Find ("UICanvas").transform, false);
    }

    /// <summary>
    /// つづきから　ボタン押したとき
    /// </summary>
    public void StartContinue ()
    {
        GameObject prefab = Instantiate (Resources.Load<GameObject> ("Prefabs/Common/DUMMY"),
                                               Vector3.zero,
                                               Quaternion.identity) as GameObject;
        prefab.name = "DUMMY";
        prefab.transform.SetParent (GameObject.Find ("UICanvas").transform, false);

        // The DUMMY object stays on the canvas for 2.5 s. EventManager.InitSetting then runs on
        // this GameObject, which must carry an EventManager, and the object is destroyed.
        Observable.Timer (System.TimeSpan.FromSeconds (2.5)).Subscribe(_ => {
            GetComponent<EventManager>().InitSetting ();
            Destroy (prefab);
        });
    }

    public void DisplayShop ()
    {
        GameObject obj =  Instantiate (Resources.Load<GameObject> ("Prefabs/UI/HintPop"),
                                       Vector3.zero,
                                       Quaternion.identity) as GameObject;
        obj.transform.SetParent (GameObject.Find ("UICanvas").transform, false);
        obj.name = "HintPop";
    }

    public void StartNewGame ()
    {
        // 遅延処理をして回りのオブジェクトの削除の時間を作る
        // BGMのフェードアウト
        // SE再生 SMバグ対応

        // フェードOUT開始
        SoundManager.Instance.FadeOut();
        SoundManager.Instance.PlaySE (define.SoundGetItem, 1f);

        // データを初期化
        GameData.Instance.InitAllData ();

        // データをセットしてから無料クリスタルの初期化
        GameData.Instance.InitFreeMagatamaData ();
        
        // フェードアウト
        GameObject fadeOutPrefab = Instantiate (Resources.Load<GameObject> ("Prefabs/Common/PREFAB_FADE_OUT"),
                                                Vector3.zero,
                                                Quaternion.identity) as GameObject;
        fadeOutPrefab.name = "FADE_OUT";
        fadeOutPrefab.transform.SetParent (GameObject.Find ("UICanvas").transform, false);
        
        // 遅延処理
        Observable.Timer (System.TimeSpan.FromSeconds (2d)).Subscribe(_ => {
            // If SceneOptNewGame is not a number, StageMainManager.Start takes the stage from
            // GameData.GetSceneNo.
            GlobalObject.LoadLevelWithString (define.SceneNameGame, define.SceneOptNewGame);
        });
    }

    /// <summary>
    /// ロードボタンを押されたときに使われるメソッド
    /// </summary>
    public void LoadSaveData ()
    {
        // When LoadSlot returns false, only the error pop-up appears. On success, the title's
        // game-start handler runs first, then the background is set up, then the sphere.
        if (!GameData.Instance.LoadSlot ()) {
			
            // ポップ表示
            GameObject errorPopPrefab = Instantiate (Resources.Load<GameObject> ("Prefabs/Title/SaveLoadErrorPop"),
                                                      Vector3.zero,
                                                      Quaternion.identity) as GameObject;
            errorPopPrefab.name = "SaveLoadErrorPop";
            errorPopPrefab.transform.SetParent (GameObject.Find ("UICanvas").transform, false);
        } else {
            GameObject.Find ("UICanvas/TitlePrefab").GetComponent<TitleScript> ().OnGameStart ();
            GetComponent<EventManager> ().SetBackgroundView ();
            GetComponent<EventManager> ().SetBackgroundView ();
            GameObject.Find ("PanoramaView/InSphere").GetComponent<InSphareManager> ().SetInSphare ();
        }
    }
}
